/*
 * Marks a GameObject with a string through an OTag component: Set adds the component when needed
 * and overwrites any earlier value, and Has returns false without the component and otherwise
 * needs an exact, case-sensitive match.
 */
using UnityEngine;

namespace Origami.Help
{
    /// <summary>
    /// 没什么卵用的标签组建 使用标签可以减少排查的困难
    /// 用字符串而不是数字 因为字符串代表一定的含义，可以直接从值上看到
    /// </summary>
    public class OTag:MonoBehaviour
    {
        public string Value = string.Empty;

        public static void Set(GameObject g,string tag)
        {
            OTag t = g.GetComponent<OTag>();
            if(t == null)
            {
                t = g.AddComponent<OTag>();
            }
            t.Value = tag;
        }

        public static bool Has(GameObject g, string tag)
        {
            OTag t = g.GetComponent<OTag>();
            if(t == null)
            {
                return false;
            }
            return t.Value == tag;
        }
    }
}
