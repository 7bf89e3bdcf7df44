// Stand-in for BehaviorDesigner's ExternalBehaviorTree (the plugin is not on this machine): a blank asset, loaded by name.
namespace BehaviorDesigner.Runtime
{
    public class ExternalBehaviorTree : UnityEngine.Object
    {
    }
}
