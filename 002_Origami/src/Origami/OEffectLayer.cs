/*
 * Puts every Canvas under the object, inactive ones included, on one sorting order, and can
 * restore the earlier orders.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Origami
{
    //特效层级: 设置其下所有 Canvas 的排序, ResetLayer 还原
    public class OEffectLayer : MonoBehaviour
    {
        private Dictionary<Canvas, int> _old = new Dictionary<Canvas, int>();
        private int _layer;

        public int Layer
        {
            get { return _layer; }
            set
            {
                _layer = value;
                foreach (Canvas c in GetComponentsInChildren<Canvas>(true))
                {
                    // Only the first order seen for each canvas is kept, so setting Layer twice
                    // still restores the original value.
                    if (!_old.ContainsKey(c))
                    {
                        _old.Add(c, c.sortingOrder);
                    }
                    c.sortingOrder = value;
                }
            }
        }

        public void ResetLayer()
        {
            foreach (var kv in _old)
            {
                // Canvases destroyed since then compare equal to null and are skipped.
                if (kv.Key != null)
                {
                    kv.Key.sortingOrder = kv.Value;
                }
            }
            _old.Clear();
        }
    }
}
