// Stand-in for UnityEngine's Canvas and UnityEngine.UI.GraphicRaycaster (engine not on this machine):
// nothing is drawn or ray-cast here, the draw order is only kept.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public bool overrideSorting;
    }
}

namespace UnityEngine.UI
{
    public class GraphicRaycaster : EventSystems.UIBehaviour
    {
    }
}
