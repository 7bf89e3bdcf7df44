/*
 * Holds a quad as six UIVertex values forming two triangles and splits it into strips along x,
 * blending color and uv0 at each cut. Create builds the six-vertex layout from four corners.
 * CutXAutoSort sorts the cut positions and hands them to CutX, which calls CutXAlone on the
 * remaining right-hand piece for each cut inside the span. CreateNew builds every output vertex
 * afresh from UIVertex.simpleVert.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Origami.Collections
{
    /// <summary>
    /// OUI顶点矩形
    /// </summary>
    public class OUIVertexRect
    {
        public UIVertex _p0;
        public UIVertex _p1;
        public UIVertex _p2;
        public UIVertex _p3;

        public UIVertex _p4;
        public UIVertex _p5;

        private List<UIVertex> _uIs = new List<UIVertex>();

        /// <summary>
        /// 六个顶点（两个三角形）
        /// </summary>
        public OUIVertexRect(UIVertex p0, UIVertex p1, UIVertex p2, UIVertex p3, UIVertex p4, UIVertex p5)
        {
            _p0 = p0;
            _p1 = p1;
            _p2 = p2;
            _p3 = p3;

            _p4 = p4;
            _p5 = p5;
        }

        public static OUIVertexRect Create(UIVertex p0, UIVertex p1, UIVertex p2, UIVertex p3)
        {
            // Repeats p2 and p0 so the six vertices form triangles p0, p1, p2 and p2, p3, p0; as a
            // result _p3 equals _p2, _p5 equals _p0, and the fourth corner sits in _p4.
            return new OUIVertexRect(p0,p1,p2,p2,p3,p0);
        }

        /// <summary>
        /// 按X剪断 返回一个左边的数组 
        /// </summary>
        public List<OUIVertexRect> CutX(params float[] xPos)
        {
            List<OUIVertexRect> l = new List<OUIVertexRect>();
            OUIVertexRect rest = this;
            for (int i = 0; i < xPos.Length; i++)
            {
                // The cut is made only where the point lies inside this rect's own _p1 to _p2 span.
                // Cut points must be ascending, which is why CutXAutoSort sorts them first.
                if (_p1.position.x < xPos[i] && _p2.position.x > xPos[i])
                {
                    List<OUIVertexRect> parts = rest.CutXAlone(xPos[i]);
                    l.Add(parts[0]);
                    // Later cuts go to the right-hand remainder, whose _p1 to _p2 span starts at
                    // this cut.
                    rest = parts[1];
                }
            }

            // Only left pieces are returned, so the part right of the last cut is not in the list;
            // with no cut inside the span the list is empty.
            return l;
        }

        List<OUIVertexRect> CutXAlone(float xPos)
        {
            List<OUIVertexRect> l = new List<OUIVertexRect>();

            // Fraction of the way from _p1 to _p2 in x: _p1.x 0, _p2.x 10 and xPos 4 give 0.4,
            // which then blends color and uv0 along both the _p1 to _p2 and _p0 to _p4 edges.
            float lerp = (xPos - _p1.position.x) / (_p2.position.x - _p1.position.x);

            // The left piece keeps _p0 and _p1 and ends on two new vertices at xPos, at the
            // heights of _p1 and _p0.
            l.Add(OUIVertexRect.Create(CreateNew(_p0), CreateNew(_p1),
                CreateNew(new Vector3(xPos, _p1.position.y, _p1.position.z), ((Color)_p1.color) + (((Color)_p2.color) - ((Color)_p1.color)) * lerp, _p1.uv0 + (_p2.uv0 - _p1.uv0) * lerp),
                CreateNew(new Vector3(xPos, _p0.position.y, _p0.position.z), ((Color)_p0.color) + (((Color)_p4.color) - ((Color)_p0.color)) * lerp, _p0.uv0 + (_p4.uv0 - _p0.uv0) * lerp)));

            // The right piece starts on the same two cut vertices and keeps _p2 and _p4, so it can
            // be cut again further right.
            l.Add(OUIVertexRect.Create(CreateNew(new Vector3(xPos, _p0.position.y, _p0.position.z), ((Color)_p0.color) + (((Color)_p4.color) - ((Color)_p0.color)) * lerp, _p0.uv0 + (_p4.uv0 - _p0.uv0) * lerp),
                CreateNew(new Vector3(xPos, _p1.position.y, _p1.position.z), ((Color)_p1.color) + (((Color)_p2.color) - ((Color)_p1.color)) * lerp, _p1.uv0 + (_p2.uv0 - _p1.uv0) * lerp),
                CreateNew(_p2), CreateNew(_p4)));


            return l;
        }

        /// <summary>
        /// 先把X坐标从小到大排序 再按X剪断
        /// </summary>
        public List<OUIVertexRect> CutXAutoSort(params float[] xPos)
        {
            List<float> f = new List<float>();
            for (int i = 0; i < xPos.Length; i++)
            {
                f.Add(xPos[i]);
            }

            // Sorts a copy in ascending order, so the caller's array is left unchanged.
            f.Sort((float a, float b) =>
            {
                return a.CompareTo(b);
            });

            return CutX(f.ToArray());
        }

        UIVertex CreateNew(UIVertex v)
        {
            return CreateNew(v.position, v.color, v.uv0);
        }

        UIVertex CreateNew(Vector3 pos, Color color, Vector2 uv)
        {
            // Only position, color and uv0 are set, so other channels take the simpleVert
            // defaults.
            UIVertex v = UIVertex.simpleVert;
            v.position = pos;
            v.color = color;
            v.uv0 = uv;
            return v;
        }
    }
}
