/*
 * RawImage that can force one alpha value onto every vertex of its mesh, and exposes gray state,
 * colour alpha and material through IUIMeshAlpha. MeshAlpha is applied while the mesh is built,
 * while Alpha changes the Graphic colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Origami
{
    /// <summary>
    /// <para>UI RawImage</para>
    /// </summary>
    public class ORawImage : RawImage, IUIMeshAlpha
    {
        /// <summary>
        /// Changing this through IsUseMeshAlpha does not rebuild the mesh; the change shows on the
        /// next rebuild.
        /// </summary>
        [SerializeField]
        [Tooltip("是否启用网格透明度调整")]
        protected bool _enableAlpha = false;

        [Range(0, 1)]
        [SerializeField]
        protected float _alpha = 1.0f;

        public bool IsUseMeshAlpha
        {
            get
            {
                return _enableAlpha;
            }

            set
            {
                _enableAlpha = value;
            }
        }

        public float MeshAlpha
        {
            get
            {
                return _alpha;
            }

            set
            {
                _alpha = value;
                // Rebuilds the mesh so the new value reaches OnPopulateMesh.
                UpdateGeometry();
            }
        }

        protected override void OnPopulateMesh( VertexHelper vh)
        {
            base.OnPopulateMesh(vh);
            if (!_enableAlpha)
            {
                return;
            }
            //将vertex提取成流
            List<UIVertex> vs = new List<UIVertex>();
            // The stream is a flat triangle list, six vertices for a plain quad, which is why it
            // is re-added with AddUIVertexTriangleStream after Clear.
            vh.GetUIVertexStream(vs);

            List<UIVertex> result = new List<UIVertex>();
            //如果网格不规范，会导致渲染错乱
            for (int i = 0; i < vs.Count; i++)
            {
                UIVertex old = vs[i];
                // The byte is truncated, so 0.5 gives 127, and it replaces the alpha the base pass
                // wrote.
                old.color.a = (byte)(_alpha * 255);
                result.Add(old);
            }
            vh.Clear();
            vh.AddUIVertexTriangleStream(result);
        }


        public bool IsGray
        {
            get
            {
                return OGUIData.GetGrayState(material);
            }
            set
            {
                // The gray state lives in the material, so the material OGUIData returns is
                // assigned back.
                material = OGUIData.SetGrayState(value, material);
            }
        }

        public float Alpha
        {
            get
            {
                return color.a;
            }
            set
            {
                color = new Color(color.r, color.g, color.b, value);
            }
        }

        public Material UIMaterial
        {
            get
            {
                return material;
            }
            set
            {
                material = value;
            }
        }
    }
}
