// Stand-in for UnityEngine.SceneManagement (the Unity engine is not on this machine): LoadScene opens a scene held in a
// loaded asset bundle (entry "<name>.unity", a plain layout) and puts its objects into the running scene.
using System.Text;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            foreach (AssetBundle ab in AssetBundle._loaded)
            {
                if (ab._files.TryGetValue(sceneName + ".unity", out byte[] b))
                {
                    GameObject root = Resources.ParseLayout(Encoding.UTF8.GetString(b));
                    Object.Instantiate(root).name = root.name;
                    return;
                }
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
        }
    }
}
