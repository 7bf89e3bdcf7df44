// Stand-in for UnityEngine's MeshRenderer (the Unity engine is not on this machine): its materials, read as a copy of the array as the engine gives it.
namespace UnityEngine
{
    public class MeshRenderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        public Material[] materials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); }
        }
    }
}
