/*
 * Extends the UGUI Image with atlas-based sprite lookup, a per-vertex alpha override, mirroring, a
 * clipped directional fill and an optional polygon hit test. Each mesh rebuild runs through
 * OnPopulateMesh. The base Image builds its vertices, then the alpha override, the mirror and the
 * fill each read the whole triangle stream, rewrite it and put it back in that order, so each step
 * sees the previous step's output. The mirror, fill and mesh alpha setters call UpdateGeometry so
 * their changes get rebuilt. Atlas and SpriteName share the cached atlas reference, and the
 * collider properties share one cached PolygonCollider2D.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Origami
{
    public class OImage : Image, IUIMeshAlpha
    {
        /// <summary>
        /// Serialized reference to the GameObject that carries the OAtlas. _atlas is only a cache,
        /// filled from this object the first time Atlas is read.
        /// </summary>
        [SerializeField]
        public GameObject _atlasObject;
        protected OAtlas _atlas;

        /// <summary>
        /// Turns on the per-vertex alpha override in OnPopulateMesh. When false, the vertex colours
        /// keep whatever the base Image wrote.
        /// </summary>
        [SerializeField]
        [Tooltip("是否启用网格透明度调整")]
        protected bool _enableAlpha;


        /// <summary>
        /// The inspector limits this to 0..1, but MeshAlpha and Alpha pass values through without
        /// clamping.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        protected float _alpha = 1;

        public OAtlas Atlas
        {
            // The cached component wins if it is set. Otherwise it is read from _atlasObject and
            // cached, so once the cache is filled, changing _atlasObject alone is not seen here.
            get
            {

                if (_atlas != null)
                {
                    return _atlas;
                }

                if (_atlasObject != null)
                {
                    _atlas = _atlasObject.GetComponent<OAtlas>();
                }



                return _atlas;
            }
            // Keeps _atlasObject in step with the new atlas, then looks the current sprite up
            // again by name in the new atlas. With a null atlas this leaves the image with no
            // sprite.
            set
            {
                _atlas = value;

                if (_atlas != null)
                {
                    _atlasObject = _atlas.gameObject;
                }
                else
                {
                    _atlasObject = null;
                }

                if (sprite != null)
                {
                    SpriteName = sprite.name;
                }
            }
        }


        public string SpriteName
        {
            get
            {
                // An image without a sprite reports an empty name.
                return sprite == null ? string.Empty : sprite.name;
            }


            // Looks the name up through the atlas's GetSprite, and clears the sprite when there is
            // no atlas. What comes back for an unknown name is decided by OAtlas.
            set
            {
                if (Atlas != null)
                {
                    sprite = Atlas.GetSprite(value);
                }
                else
                {
                    sprite = null;
                }
            }
        }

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

            // Setting this rebuilds the mesh, but the value only reaches the vertices while
            // _enableAlpha is set.
            set
            {
                _alpha = value;
                UpdateGeometry();
            }
        }




        /// <summary>
        /// Mirror mode, applied after the alpha pass and before the fill.
        /// </summary>
        [SerializeField]
        protected Symmetric o_Symmetric;

        public Symmetric SpriteSymmetric
        {
            get
            {
                return o_Symmetric;
            }
            set
            {
                o_Symmetric = value;
                UpdateGeometry();
            }
        }

        public enum Symmetric
        {
            None,
            /// <summary>
            /// Horizontal flips x about the rect centre, Vertical flips y, and All flips both.
            /// </summary>
            Horizontal,
            Vertical,
            All,
        }


        /// <summary>
        /// Reflects every vertex position across the centre of the RectTransform's rect and leaves
        /// the UVs alone, so the sprite is drawn mirrored in place. The reflection is x' = x - 2(x
        /// - c) = 2c - x. For example, xMin -50 and width 100 give c = 0, so a vertex at x = 30
        /// moves to -30. Each mode reads the stream into a new list and replaces the helper's
        /// contents; None leaves the mesh as it is.
        /// </summary>
        private void PopulateSymmetric(VertexHelper vh)
        {
            switch(o_Symmetric)
            {
                case Symmetric.None: break;
                case Symmetric.Horizontal:
                    RectTransform r_Rect = rectTransform;
                    float r_HorizontalcenterPoint = r_Rect.rect.xMin + r_Rect.rect.width * 0.5f;
                    List<UIVertex> r_HorizontalStream = new List<UIVertex>();
                    vh.GetUIVertexStream(r_HorizontalStream);
                    List<UIVertex> r_NewHorizontalStream = new List<UIVertex>();
                    for(int i = 0;i < r_HorizontalStream.Count; i++)
                    {
                        UIVertex r_Vertex = r_HorizontalStream[i];
                        r_Vertex.position = new Vector3(r_Vertex.position.x - 2 * (r_Vertex.position.x - r_HorizontalcenterPoint), r_Vertex.position.y,r_Vertex.position.z);
                        r_NewHorizontalStream.Add(r_Vertex);
                    }
                    vh.Clear();
                    vh.AddUIVertexTriangleStream(r_NewHorizontalStream);
                    break;
                case Symmetric.Vertical:
                    RectTransform r_VerticalRect = rectTransform;
                    float r_VerticalcenterPoint = r_VerticalRect.rect.yMin + r_VerticalRect.rect.height * 0.5f;
                    List<UIVertex> r_Stream = new List<UIVertex>();
                    vh.GetUIVertexStream(r_Stream);
                    List<UIVertex> r_NewVerticalStream = new List<UIVertex>();
                    for (int i = 0; i < r_Stream.Count; i++)
                    {
                        UIVertex r_Vertex = r_Stream[i];
                        r_Vertex.position = new Vector3(r_Vertex.position.x, r_Vertex.position.y - 2 * (r_Vertex.position.y - r_VerticalcenterPoint), r_Vertex.position.z);
                        r_NewVerticalStream.Add(r_Vertex);
                    }
                    vh.Clear();
                    vh.AddUIVertexTriangleStream(r_NewVerticalStream);

                    break;
                // Flipping both axes equals a 180 degree turn about the rect centre.
                case Symmetric.All:
                    RectTransform r_AllCenter = rectTransform;
                    float r_AllXCenterPoint = r_AllCenter.rect.xMin + r_AllCenter.rect.width * 0.5f;
                    float r_AllyCenterPoint = r_AllCenter.rect.yMin + r_AllCenter.rect.height * 0.5f;
                    List<UIVertex> r_AllStream = new List<UIVertex>();
                    vh.GetUIVertexStream(r_AllStream);
                    List<UIVertex> r_NewAllStream = new List<UIVertex>();
                    for (int i = 0; i < r_AllStream.Count; i++)
                    {
                        UIVertex r_Vertex = r_AllStream[i];
                        r_Vertex.position = new Vector3(r_Vertex.position.x - 2 * (r_Vertex.position.x - r_AllXCenterPoint), r_Vertex.position.y - 2 * (r_Vertex.position.y - r_AllyCenterPoint), r_Vertex.position.z);
                        r_NewAllStream.Add(r_Vertex);
                    }
                    vh.Clear();
                    vh.AddUIVertexTriangleStream(r_NewAllStream);

                    break;
            }
        }

        /// <summary>
        /// The gray state is read from and applied to the material through OGUIData. The setter
        /// stores whatever material that call returns.
        /// </summary>
        public bool IsGray
        {
            get { return OGUIData.GetGrayState(material); }
            set
            {
                material = OGUIData.SetGrayState(value, material);
            }
        }

        /// <summary>
        /// The order matters because the mirror and the fill read positions written by the steps
        /// before them, so the fill cut is applied to the already mirrored mesh.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            base.OnPopulateMesh(vh);
            if (_enableAlpha)
            {
                // Rebuilds the stream with each vertex's alpha set to _alpha scaled to a byte. For
                // example, 0.5 gives (byte)127.5 = 127. Red, green and blue are kept, so this
                // replaces the alpha that came from color rather than multiplying it.
                List<UIVertex> stream = new List<UIVertex>();
                vh.GetUIVertexStream(stream);

                List<UIVertex> newStream = new List<UIVertex>();
                for (int i = 0; i < stream.Count; i++)
                {
                    UIVertex vertex = stream[i];
                    vertex.color.a = (byte)(_alpha * 255);
                    newStream.Add(vertex);
                }
                vh.Clear();
                vh.AddUIVertexTriangleStream(newStream);
            }
            PopulateSymmetric(vh);

            PopulateFill(vh);
        }

        /// <summary>
        /// Direction of the clipped fill. For example, LeftToRight keeps the left part, which grows
        /// to the right as FillValue rises.
        /// </summary>
        public enum EmFillForward
        {
            None,
            LeftToRight,
            RightToLeft,
            TopToButtom,
            ButtomToTop,

        }

        [SerializeField]
        protected EmFillForward o_FillForward;

        public EmFillForward FillForward
        {
            get
            {
                return o_FillForward;
            }
            set
            {
                o_FillForward = value;
                UpdateGeometry();
            }
        }

        /// <summary>
        /// Fraction of the rect that the fill keeps. 1 keeps the whole rect.
        /// </summary>
        [Range(0, 1)]
        [SerializeField]
        protected float o_FillValue = 1;

        public float FillValue
        {
            get
            {
                return o_FillValue;
            }
            set
            {
                o_FillValue = value;
                UpdateGeometry();
            }
        }

        /// <summary>
        /// Only Simple and Sliced images are clipped; other image types, and None, leave the mesh
        /// unchanged. Each run of six vertices in the triangle stream is treated as one quad, with
        /// vertex i at the low corner and i+2 at the opposite corner, and those two are used to
        /// interpolate UVs. A quad wholly outside the kept part is dropped. A quad crossing the cut
        /// has its outside vertices moved onto the cut line with a matching UV, so the sprite is
        /// cropped rather than squeezed.
        /// </summary>
        private void PopulateFill(VertexHelper vh)
        {
            switch (type)
            {
                case Type.Simple:
                case Type.Sliced:
                    switch (o_FillForward)
                    {
                        case EmFillForward.None: break;
                        case EmFillForward.LeftToRight:

                            List<UIVertex> r_Stream = new List<UIVertex>();
                            vh.GetUIVertexStream(r_Stream);
                            RectTransform r_Rect = rectTransform;
                            // Cut line in local space. For example, xMin -50, width 100 and
                            // FillValue 0.3 give -20.
                            float r_PointX = r_Rect.rect.xMin + r_Rect.rect.width * o_FillValue;
                            List<UIVertex> nr_Stream = new List<UIVertex>();
                            for (int i = 0; i < r_Stream.Count; i += 6)
                            {
                                UIVertex r_Point = r_Stream[i];
                                // If the quad's low-x corner is at or past the cut, the whole quad
                                // is outside and is dropped.
                                if (r_Point.position.x >= r_PointX)
                                {
                                    continue;
                                }

                                for (int j = 0; j < 6; j++)
                                {
                                    UIVertex r_Check = r_Stream[i + j];
                                    if (r_Check.position.x >= r_PointX)
                                    {
                                        UIVertex r_NewSurface = r_Stream[i + j];
                                        // Linear UV at the cut. For a quad spanning x -50..50 with
                                        // uv.x 0..1 and the cut at -20, this gives 0 + 1 * (30 /
                                        // 100) = 0.3.
                                        r_NewSurface.uv0.x = (r_Stream[i].uv0.x) + ((r_Stream[i + 2].uv0.x) - (r_Stream[i].uv0.x)) * ((r_PointX - r_Stream[i].position.x) / (r_Stream[i + 2].position.x - r_Stream[i].position.x));
                                        r_NewSurface.position.x = r_PointX;
                                        nr_Stream.Add(r_NewSurface);
                                    }
                                    else
                                    {
                                        nr_Stream.Add(r_Stream[i + j]);
                                    }
                                }

                            }
                            vh.Clear();
                            vh.AddUIVertexTriangleStream(nr_Stream);
                            break;
                        case EmFillForward.RightToLeft:
                            List<UIVertex> r_Stream_B = new List<UIVertex>();
                            vh.GetUIVertexStream(r_Stream_B);

                            RectTransform r_Rect_B = rectTransform;
                            // Keeps the right part, with the cut FillValue of the width in from
                            // the right edge. For example, xMin -50, width 100 and FillValue 0.3
                            // give 20, keeping 20..50.
                            float r_PointX_B = r_Rect_B.rect.xMin + r_Rect_B.rect.width * (1 - o_FillValue);
                            List<UIVertex> r_Stream_B2 = new List<UIVertex>();
                            for (int i = 0; i < r_Stream_B.Count; i += 6)
                            {
                                // Here a quad is outside when its high-x corner (vertex i+2) lies
                                // at or left of the cut.
                                UIVertex r_Point = r_Stream_B[i + 2];
                                if (r_Point.position.x <= r_PointX_B)
                                {
                                    continue;
                                }

                                for (int j = 0; j < 6; j++)
                                {
                                    UIVertex r_Check_B = r_Stream_B[i + j];
                                    if (r_Check_B.position.x <= r_PointX_B)
                                    {
                                        UIVertex r_NewSurface_B = r_Stream_B[i + j];
                                        r_NewSurface_B.uv0.x = (r_Stream_B[i].uv0.x) + ((r_Stream_B[i + 2].uv0.x) - (r_Stream_B[i].uv0.x)) * ((r_PointX_B - r_Stream_B[i].position.x) / (r_Stream_B[i + 2].position.x - r_Stream_B[i].position.x));
                                        r_NewSurface_B.position.x = r_PointX_B;
                                        r_Stream_B2.Add(r_NewSurface_B);
                                    }
                                    else
                                    {
                                        r_Stream_B2.Add(r_Stream_B[i + j]);
                                    }
                                }

                            }
                            vh.Clear();
                            vh.AddUIVertexTriangleStream(r_Stream_B2);
                            break;
                        case EmFillForward.TopToButtom:
                            List<UIVertex> r_Stream_C = new List<UIVertex>();
                            vh.GetUIVertexStream(r_Stream_C);
                            RectTransform r_Rect_C = rectTransform;
                            // Keeps the top part, with the cut FillValue of the height down from
                            // the top. Quads whose high-y corner is at or below the cut are
                            // dropped.
                            float r_PointX_C = r_Rect_C.rect.yMin + r_Rect_C.rect.height * (1 - o_FillValue);
                            List<UIVertex> r_Stream_C2 = new List<UIVertex>();
                            for (int i = 0; i < r_Stream_C.Count; i += 6)
                            {
                                UIVertex r_Point = r_Stream_C[i + 2];
                                if (r_Point.position.y <= r_PointX_C)
                                {
                                    continue;
                                }

                                for (int j = 0; j < 6; j++)
                                {
                                    UIVertex r_Check_B = r_Stream_C[i + j];
                                    if (r_Check_B.position.y <= r_PointX_C)
                                    {
                                        UIVertex r_NewSurface_B = r_Stream_C[i + j];
                                        r_NewSurface_B.uv0.y = (r_Stream_C[i].uv0.y) + ((r_Stream_C[i + 2].uv0.y) - (r_Stream_C[i].uv0.y)) * ((r_PointX_C - r_Stream_C[i].position.y) / (r_Stream_C[i + 2].position.y - r_Stream_C[i].position.y));
                                        r_NewSurface_B.position.y = r_PointX_C;
                                        r_Stream_C2.Add(r_NewSurface_B);
                                    }
                                    else
                                    {
                                        r_Stream_C2.Add(r_Stream_C[i + j]);
                                    }
                                }

                            }
                            vh.Clear();
                            vh.AddUIVertexTriangleStream(r_Stream_C2);
                            break;
                        case EmFillForward.ButtomToTop:
                            List<UIVertex> r_Stream_D = new List<UIVertex>();
                            vh.GetUIVertexStream(r_Stream_D);
                            RectTransform r_Rect_D = rectTransform;
                            // Keeps the bottom part, with the cut FillValue of the height up from
                            // yMin. Quads whose low-y corner is at or above the cut are dropped.
                            float r_PointX_D = r_Rect_D.rect.yMin + r_Rect_D.rect.height * (o_FillValue);
                            List<UIVertex> r_Stream_D2 = new List<UIVertex>();
                            for (int i = 0; i < r_Stream_D.Count; i += 6)
                            {
                                UIVertex r_Point = r_Stream_D[i];
                                if (r_Point.position.y >= r_PointX_D)
                                {
                                    continue;
                                }

                                for (int j = 0; j < 6; j++)
                                {
                                    UIVertex r_Check_B = r_Stream_D[i + j];
                                    if (r_Check_B.position.y >= r_PointX_D)
                                    {
                                        UIVertex r_NewSurface_B = r_Stream_D[i + j];
                                        r_NewSurface_B.uv0.y = (r_Stream_D[i].uv0.y) + ((r_Stream_D[i + 2].uv0.y) - (r_Stream_D[i].uv0.y)) * ((r_PointX_D - r_Stream_D[i].position.y) / (r_Stream_D[i + 2].position.y - r_Stream_D[i].position.y));
                                        r_NewSurface_B.position.y = r_PointX_D;
                                        r_Stream_D2.Add(r_NewSurface_B);
                                    }
                                    else
                                    {
                                        r_Stream_D2.Add(r_Stream_D[i + j]);
                                    }
                                }

                            }
                            vh.Clear();
                            vh.AddUIVertexTriangleStream(r_Stream_D2);
                            break;
                    }
                    break;
            }
        }


        [SerializeField]
        protected PolygonCollider2D o_PolygonCollider2D;

        /// <summary>
        /// Cached collider shared with IsUsePolygonCollider2D and the raycast test. Assigning it
        /// does not enable or disable the component.
        /// </summary>
        public PolygonCollider2D PolygonCollider
        {
            get
            {
                return o_PolygonCollider2D;
            }
            set
            {
                o_PolygonCollider2D = value;
            }
        }

        public bool IsUsePolygonCollider2D
        {
            get
            {
                // Reading fills an empty cache from this GameObject. The result is true only when
                // a collider exists and is enabled.
                if (o_PolygonCollider2D == null)
                {
                    o_PolygonCollider2D = GetComponent<PolygonCollider2D>();
                }
                return o_PolygonCollider2D != null && o_PolygonCollider2D.enabled;
            }
            set
            {
                // Turning this on with an empty cache takes the collider already on this
                // GameObject, or adds one if there is none. With a cached collider it just enables
                // that collider.
                if (value)
                {
                    if (o_PolygonCollider2D == null)
                    {
                        o_PolygonCollider2D = GetComponent<PolygonCollider2D>();

                        if (o_PolygonCollider2D == null)
                        {
                            o_PolygonCollider2D = gameObject.AddComponent<PolygonCollider2D>();
                        }
                    }
                    else
                    {
                        o_PolygonCollider2D.enabled = value;
                    }
                }
                else
                {
                    // Turning this off reads the collider from this GameObject again, replacing
                    // the cache, and disables it if one is found.
                    o_PolygonCollider2D = GetComponent<PolygonCollider2D>();
                    if (o_PolygonCollider2D != null)
                    {
                        o_PolygonCollider2D.enabled = value;
                    }
                }
            }
        }

        public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            if (IsUsePolygonCollider2D)
            {
                // The collider lives in world space, so the screen point is converted with the
                // event camera first; without one (overlay canvas) the screen point is the world
                // point. The sprite's pixels play no part in this test.
                return o_PolygonCollider2D.OverlapPoint(eventCamera != null ? (Vector2)eventCamera.ScreenToWorldPoint(screenPoint) : screenPoint);
            }
            return base.IsRaycastLocationValid(screenPoint, eventCamera);
        }





        /// <summary>
        /// If the atlas is the same (compared through the cached field, not the lazy getter) and a
        /// sprite is already set, only the sprite is swapped, and only when the name differs.
        /// Otherwise the atlas is replaced first, which looks the old sprite name up again, and
        /// then the requested name is looked up.
        /// </summary>
        public void SetAtlas(OAtlas o, string spriteName)
        {
            if (_atlas == o && sprite != null)
            {
                if (sprite.name.CompareTo(spriteName) != 0)
                {
                    SpriteName = spriteName;
                }

                return;
            }

            Atlas = o;
            SpriteName = spriteName;

        }

        public float Alpha
        {
            get
            {
                // Reads the mesh alpha while the override is on, otherwise the colour's alpha.
                return _enableAlpha ? _alpha : color.a;
            }

            set
            {
                // With the override on, both the mesh alpha and color.a are updated. The colour
                // alpha then has no visible effect, because the override replaces the vertex
                // alpha.
                if (_enableAlpha)
                {
                    MeshAlpha = value;
                }






                color = new Color(color.r, color.g, color.b, value);
            }
        }

        public Material UIMaterial
        {
            get
            {
                // Passes straight through to the Graphic material.
                return material;
            }

            set
            {
                material = value;
            }
        }
    }
}
