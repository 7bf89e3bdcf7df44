/*
 * Describes an axis-aligned area by Size, Position plus PositionOff, and Pivot, and works out its
 * edges, corners and tests from them on each read, with nothing cached. Each edge is the offset
 * position shifted by Size times the pivot share on that side, so changing any field moves every
 * derived value at once. The corner properties, the contain and overlap tests, GetRandomPosInRect
 * and SplitRect all build on xMin, xMax, yMin and yMax.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Origami.Collections
{
    /// <summary>
    /// <para>比原Rect类功能更多（分支方法较多，轻微影响CPU性能）</para>
    /// </summary>
    public class ORectEx
    {
        /// <summary>
        /// 区域的大小
        /// </summary>
        public Vector2 Size = Vector2.zero;

        /// <summary>
        /// 区域的坐标
        /// </summary>
        public Vector2 Position = Vector2.zero;

        /// <summary>
        /// 区域坐标的偏移
        /// </summary>
        public Vector2 PositionOff = Vector2.zero;

        /// <summary>
        /// <para>区域的轴心坐标</para>
        /// <para>以左下角为【0,0】至右上角【1,1】</para>
        /// <para>只影响获取XY等属性的时候，实际修改时无影响</para>
        /// </summary>
        public Vector2 Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Keeps the default pivot (0.5, 0.5), so position is the center: position (10, 10) and
        /// size (4, 2) span x 8 to 12 and y 9 to 11.
        /// </summary>
        public ORectEx(Vector2 position, Vector2 size)
        {
            Size = size;
            Position = position;
        }

        public ORectEx(Vector2 position, Vector2 size,Vector2 pivot)
        {
            Size = size;
            Position = position;
            Pivot = pivot;
        }

        /// <summary>
        /// 返回矩形 size * 轴心偏移的坐标
        /// </summary>
        public Vector2 GetPostion(Vector2 pivot)
        {
            // Measures the fraction from the lower-left corner: with the rect above, (0, 0) gives
            // (8, 9) and (1, 1) gives (12, 11).
            return new Vector2(xMin + Size.x * pivot.x, yMin + Size.y * pivot.y);
        }

        public float Width
        {
            get
            {
                return Size.x;
            }
        }

        public float Height
        {
            get
            {
                return Size.y;
            }
        }

        /// <summary>
        /// Ignores Pivot, unlike xMin and xMax, so it is the center only when Pivot.x is 0.5; y
        /// works the same way.
        /// </summary>
        public float x
        {
            get
            {
                return Position.x + PositionOff.x ;
            }
        }

        public float xMax
        {
            get
            {
                return Position.x + PositionOff.x + Size.x * (1 - Pivot.x);
            }
        }

        public float xMin
        {
            get
            {
                return Position.x + PositionOff.x - Size.x * Pivot.x;
            }
        }

        public float y
        {
            get
            {
                return Position.y + PositionOff.y;
            }
        }
		
		public float yMax
        {
            get
            {
                return Position.y + PositionOff.y + Size.y * (1 - Pivot.y);
            }
        }
		
        public float yMin
        {
            get
            {
                return Position.y + PositionOff.y - Size.y * Pivot.y;
            }
        }

        #region Vector2 重组属性

        public Vector2 Max
        {
            get
            {
                return new Vector2(xMax, yMax);
            }
        }

        public Vector2 Min
        {
            get
            {
                return new Vector2(xMin, yMin);
            }
        }

        /// <summary>
        /// Corners assume y grows upward: UpLeft pairs the smallest x with the largest y.
        /// </summary>
        public Vector2 UpLeft
        {
            get
            {
                return new Vector2(xMin, yMax);
            }
        }

        public Vector2 UpRight
        {
            get
            {
                return Max;
            }
        }

        public Vector2 LeftDown
        {
            get
            {
                return Min;
            }
        }

        public Vector2 RightDown
        {
            get
            {
                return new Vector2(xMax, yMin);
            }
        }
        #endregion

        /// <summary>
        /// 判断是否包含 包括边
        /// </summary>
        public bool ContainsPos(Vector2 pos)
        {
            // Comparisons are not strict, so points on an edge count as inside.
            if (xMin > pos.x)
                return false;
            if (xMax < pos.x)
                return false;

            if (yMin > pos.y)
                return false;
            if (yMax < pos.y)
                return false;

            return true;
        }

        /// <summary>
        /// 判断矩形区域 是否包含另外矩形的点（一个点也不重合为0 ， 四个点都重合为4）
        /// </summary>
        public int ContainsRect(ORectEx rc)
        {
            // For example, this is 4 when rc lies wholly inside, while a thin rc crossing straight
            // through can give 0 even though the rects overlap.
            int ret = 0;
            if (ContainsPos(rc.UpLeft))
                ret += 1;
            if (ContainsPos(rc.UpRight))
                ret += 1;

            if (ContainsPos(rc.LeftDown))
                ret += 1;
            if (ContainsPos(rc.RightDown))
                ret += 1;

            return ret;
        }

        /// <summary>
        /// 矩形区域是否重叠 若有一点重叠即为重叠
        /// </summary>
        public bool OverlapRect(ORectEx rc)
        {
            // Fails only when one rect lies strictly past the other on an axis, so a shared edge
            // or corner counts as overlap.
            if (xMin > rc.xMax)
                return false;
            if (xMax < rc.xMin)
                return false;

            if (yMin > rc.yMax)
                return false;
            if (yMax < rc.yMin)
                return false;

            return true;
        }

        /// <summary>
        /// 返回矩形里面任意一个坐标
        /// </summary>
        public Vector2 GetRandomPosInRect()
        {
            return new Vector2(Random.Range(xMin, xMax), Random.Range(yMin, yMax));
        }

        /// <summary>
        /// 分割矩形
        /// </summary>
        /// <param name="widthNum">宽割成几份</param>
        /// <param name="heightNum">高割成几份</param>
        public List<ORectEx> SplitRect(int widthNum, int heightNum)
        {
            List<ORectEx> ret = new List<ORectEx>();

            // A zero or negative count skips the loops below and returns an empty list.
            Vector2 size = new Vector2(Width / widthNum, Height / heightNum);

            // Columns are in the outer loop, so column w, row h is at index w * heightNum + h.
            for (int w = 0; w < widthNum; w++)
            {
                for (int h = 0; h < heightNum; h++)
                {
                    // Offsets by the pivot so the cell's xMin is xMin + w * size.x: xMin 8, width
                    // 4 and widthNum 2 give cells from 8 to 10 and from 10 to 12.
                    Vector2 pos = new Vector2(xMin + (w+Pivot.x) * size.x, yMin + (h + Pivot.y) * size.y);

                    // Cells copy the pivot but keep a zero PositionOff, as this rect's offset is
                    // already included in xMin and yMin.
                    ret.Add(new ORectEx(pos, size, Pivot));
                }
            }

            return ret;
        }
    }
}
