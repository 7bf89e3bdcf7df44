/*
 * Marks a material as gray by wrapping it in a private Material subclass that remembers the
 * source. Asking for gray on a material that is already gray returns it unchanged. Clearing gray
 * returns the stored source, or the argument itself when it was not gray.
 */
using UnityEngine;

namespace Origami
{
    /// <summary>
    /// 置灰: 灰色外观是一个材质, 记着原来的材质, 取消置灰时还回去
    /// </summary>
    public static class OGUIData
    {
        class GrayMaterial : Material
        {
            public Material _src;
        }

        public static bool GetGrayState(Material m)
        {
            return m is GrayMaterial;
        }
        public static Material SetGrayState(bool isGray, Material m)
        {
            GrayMaterial g = m as GrayMaterial;
            if (isGray)
            {
                return g != null ? g : new GrayMaterial { name = "Gray", _src = m };
            }
            return g != null ? g._src : m;
        }
    }
}
