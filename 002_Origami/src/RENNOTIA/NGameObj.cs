/*
 * Reparents a transform while keeping its local values, then resets its local position to zero and
 * its scale to one.
 */
using UnityEngine;

namespace RENNOTIA
{
    //物体工具
    public class NGameObj
    {
        //挂到父物体下, 位置归零
        public static void AddChild_Pos0(Transform parent, Transform child)
        {
            child.SetParent(parent, false);
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.one;
        }
    }
}
