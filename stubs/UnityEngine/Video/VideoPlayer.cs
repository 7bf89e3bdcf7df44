// Stand-in for UnityEngine.Video.VideoPlayer and UnityEngine.RenderTexture (engine not on this machine):
// no video is decoded; the player keeps the texture it would draw into.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public RenderTexture targetTexture;
    }
}
