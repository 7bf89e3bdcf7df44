/*
 * Places the active children of a UI object one after another in a chosen direction, starting a
 * new row or column after a fixed count or once a length limit is passed, and can then shift all
 * children to centre the block. Sort picks the count path or the length path from the serialized
 * settings and stores the returned extent in o_Size. SortCenter then reads that stored size, so it
 * must run after the layout step. The public static SortByNum and SortByLong overloads turn a
 * Forward value into corner points and pass them to private workers. The workers walk the children
 * in hierarchy order, set each localPosition through ORect, and fold every placed slot into a
 * running maximum with CompSize.
 */
using UnityEngine;
using UnityEngine.UI;
using Origami.Collections;

namespace Origami
{
    /// <summary>   
    /// 适用于以独立子物体递次摆放情形   自动xy摆放子物体       
    /// </summary>   
    public class OSort : MonoBehaviour
    {
        /// <summary>
        /// Picks the mode in Sort: true wraps after o_MaxNum active children, false wraps once a
        /// line passes o_MaxWidth.
        /// </summary>
        [SerializeField]
        protected bool o_IsNum;//以行/列数量递推    
        /// <summary>
        /// Number of active children per line in count mode; zero or a negative value makes the
        /// workers put every active child in one line with no wrap.
        /// </summary>
        [SerializeField]
        protected int o_MaxNum;//行/列数量    
        /// <summary>
        /// True gives every child the same o_CellSize slot and also steps lines by that size; false
        /// uses each child's own sizeDelta as its slot and o_LineWidth as the step between lines.
        /// </summary>
        [SerializeField]
        protected bool o_IsUseCell;
        /// <summary>
        /// When set, SortCenter moves the children by half of o_Size.x, with the sign taken from
        /// the direction.
        /// </summary>
        [SerializeField]
        protected bool o_IsCenterX;
        /// <summary>
        /// When set, SortCenter moves the children by half of o_Size.y, with the sign taken from
        /// the direction.
        /// </summary>
        [SerializeField]
        protected bool o_IsCenterY;
        /// <summary>
        /// Used only by the length path, where it is compared with the sign-free coordinate of the
        /// next slot's start along the line axis.
        /// </summary>
        [SerializeField]
        protected float o_MaxWidth = 200;
        [SerializeField]
        protected Forward o_Forward = Forward.RightDown;
        /// <summary>
        /// Line step when o_IsUseCell is false; the workers read the next line's start from a
        /// lineWidth-by-lineWidth square, so the step does not depend on the children's sizes.
        /// </summary>
        [SerializeField]
        protected float o_LineWidth = 50;
        /// <summary>
        /// Slot size when o_IsUseCell is true, used both for each child's slot and for the step to
        /// the next line.
        /// </summary>
        [SerializeField]
        protected Vector2 o_CellSize = new Vector2(50, 50);
        /// <summary>
        /// Extent from the last Sort: the largest absolute x and y reached by any slot's maxNext
        /// corner, measured from the parent's origin.
        /// </summary>
        [SerializeField]
        protected Vector2 o_Size = Vector2.zero;
        public bool IsNum
        {
            get { return o_IsNum; }
            set { o_IsNum = value; }
        }
        public bool IsUseCell
        {
            get { return o_IsUseCell; }
            set { o_IsUseCell = value; }
        }
        public float MaxWidth//最大横向/纵向宽度     
        {
            get { return o_MaxWidth; }
            set { o_MaxWidth = value; }
        }
        public int MaxNum//最大行/列数量     
        {
            get { return o_MaxNum; }
            set { o_MaxNum = value; }
        }
        public Forward SortForward//递次摆放方向     
        {
            get { return o_Forward; }
            set { o_Forward = value; }
        }
        public float LineWidth//行列宽度    
        {
            get { return o_LineWidth; }
            set { o_LineWidth = value; }
        }
        public Vector2 CellSize//单元尺寸     
        {
            get { return o_CellSize; }
            set { o_CellSize = value; }
        }
        public bool IsCenterX
        {
            get { return o_IsCenterX; }
            set { o_IsCenterX = value; }
        }
        public bool IsCenterY
        {
            get { return o_IsCenterY; }
            set { o_IsCenterY = value; }
        }
        /// <summary>
        /// Setting Size moves nothing; Sort clears and overwrites it before SortCenter reads it, so
        /// a value set here only changes what is read back.
        /// </summary>
        public Vector2 Size
        {
            get { return o_Size; }
            set { o_Size = value; }
        }

        /// <summary>
        /// The order is fixed: clear the size, lay out and store the extent, then centre, because
        /// SortCenter works from the stored extent.
        /// </summary>
        public void Sort()
        {
            // With no children, both workers also return zero, so SortCenter then adds a zero
            // shift.
            o_Size = Vector2.zero;
            if (o_IsNum)
            {
                // The returned extent must be stored before SortCenter runs, since that method
                // reads o_Size and not a parameter.
                o_Size = SortPosByMaxNum();
                SortCenter();
            }
            else
            {
                o_Size = SortPosByMaxWidth();
                SortCenter();
            }
        }
        /// <summary>
        /// Moves every child by half the stored extent on each enabled axis. Example: o_Size (300,
        /// 100) with both flags set gives (150, 50); for RightDown that becomes (-150, 50), and
        /// this is added to each child's localPosition.
        /// </summary>
        private void SortCenter()
        {
            Vector3 postion = new Vector3(IsCenterX ? 0.5f * o_Size.x : 0, IsCenterY ? 0.5f * o_Size.y : 0, 0);
            // Any direction containing Left keeps +x and any containing Right flips it; Up flips y
            // and Down keeps it. A value outside the enum leaves the unsigned half sizes.
            switch (SortForward)
            {
                case Forward.UpLeft:
                    postion = new Vector2(postion.x, -postion.y);
                    break;
                case Forward.UpRight:
                    postion = new Vector2(-postion.x, -postion.y);
                    break;
                case Forward.DownLeft:
                    postion = new Vector2(postion.x, postion.y);
                    break;
                case Forward.DownRight:
                    postion = new Vector2(-postion.x, postion.y);
                    break;
                case Forward.LeftUp:
                    postion = new Vector2(postion.x, -postion.y);
                    break;
                case Forward.LeftDown:
                    postion = new Vector2(postion.x, postion.y);
                    break;
                case Forward.RightUp:
                    postion = new Vector2(-postion.x, -postion.y);
                    break;
                case Forward.RightDown:
                    postion = new Vector2(-postion.x, postion.y);
                    break;
                default:
                    break;
            }
            // This loop covers every child, active or not, while the workers place only active
            // ones, so an inactive child's position gains one more shift on each Sort.
            for (int i = 0; i < transform.childCount; i++)
            {
                var t = transform.GetChild(i);
                t.localPosition = t.localPosition + postion;
            }
        }

        /// <summary>   
        /// 递次摆放 以行列数量_适用于父物体非自动调节尺寸状态下的子物体摆放      
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸    
        /// </returns>   
        private Vector2 SortPosByMaxNum()
        {
            // In cell mode all slots share o_CellSize; otherwise each child's sizeDelta is its
            // slot and o_LineWidth is the line step.
            if (o_IsUseCell)
                return SortByNum(transform, o_Forward, o_MaxNum, o_CellSize);
            else
                return SortByNum(transform, o_Forward, o_MaxNum, o_LineWidth);
        }
        /// <summary>   
        /// 递次摆放 以行列宽度_适用于父物体非自动调节尺寸状态下的子物体摆放       
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸    
        /// </returns>   
        private Vector2 SortPosByMaxWidth()
        {
            // Same choice of overload as the count path, but wrapping is decided by o_MaxWidth
            // instead of a count.
            if (o_IsUseCell)
                return SortByLong(transform, o_Forward, o_MaxWidth, o_CellSize);
            else
                return SortByLong(transform, o_Forward, o_MaxWidth, o_LineWidth);
        }

        /// <summary>
        /// Corners with components 0 or 1, shared by every direction mapping below; they are
        /// static, so all instances read the same values.
        /// </summary>
        private static Vector2 point00 = Vector2.zero;
        private static Vector2 point10 = new Vector2(1, 0);
        private static Vector2 point01 = new Vector2(0, 1);
        private static Vector2 point11 = Vector2.one;
        /// <summary>
        /// Each value maps to one set of corners in the four public dispatchers and to one sign
        /// pair in SortCenter; an unlisted value makes the dispatchers return a zero size without
        /// moving any child.
        /// </summary>
        public enum Forward
        {
            UpLeft = 0,//向上排列后准备向左排列    
            UpRight = 1,//向上排列后准备向右排列    
            DownLeft = 2,//向下排列后准备向左排列    
            DownRight = 3,//向下排列后准备向右排列    
            LeftUp = 4,//向左排列后准备向上排列    
            LeftDown = 5,//向左排列后准备向下排列    
            RightUp = 6,//向右排列后准备向上排列    
            RightDown = 7,//向右排列后准备向下排列    
        }
        /// <summary>   
        /// 递次摆放 以行列数量   
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸   
        /// </returns>   
        /// <param name="sortForward">   
        /// 递次摆放方向,0:向上排列后向左, 1:向上排列后向右,2:向下排列后向左,3:向下排列后向右,4:向左排列后向上,5:向左排列后向下,6:向右排列后向上,   
        /// 7:向右排列后向下    
        /// </param>   
        /// <param name="maxNum">   
        /// 行列数量    
        /// </param>   
        /// <param name="cellSize">   
        /// 物体中心点与物体中心点的距离    
        /// </param>   
        public static Vector2 SortByNum(Transform t, Forward sortForward, int maxNum, Vector2 cellSize)
        {

            // A direction is encoded only as four corners: pivot is passed to ORect with each
            // slot's position, pivotNext gives the next slot's position, nextStart gives the next
            // line's start from the line's first slot, and maxNext is folded into the extent. For
            // RightDown these are (0,1), (1,1), (0,0) and (1,0).
            switch (sortForward)
            {
                case Forward.UpLeft:
                    return SortByNum(t, point10, point11, point00, point01, maxNum, cellSize);
                case Forward.UpRight:
                    return SortByNum(t, point00, point01, point10, point11, maxNum, cellSize);
                case Forward.DownLeft:
                    return SortByNum(t, point11, point10, point01, point00, maxNum, cellSize);
                case Forward.DownRight:
                    return SortByNum(t, point01, point00, point11, point10, maxNum, cellSize);
                case Forward.LeftUp:
                    return SortByNum(t, point10, point00, point11, point01, maxNum, cellSize);
                case Forward.LeftDown:
                    return SortByNum(t, point11, point01, point10, point00, maxNum, cellSize);
                case Forward.RightUp:
                    return SortByNum(t, point00, point10, point01, point11, maxNum, cellSize);
                case Forward.RightDown:
                    return SortByNum(t, point01, point11, point00, point10, maxNum, cellSize);
                default:
                    return Vector2.zero;
            }
        }
        /// <summary>   
        /// 递次摆放 以行列数量   
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸    
        /// </returns>   
        /// <param name="pivot">   
        /// 换行时条件    
        /// </param>   
        /// <param name="pivotNext">   
        /// 换行后跳转    
        /// </param>   
        /// <param name="nextStart">   
        /// 行/列第二个数据的位置    
        /// </param>   
        /// <param name="maxNext">   
        /// 最大值尺寸判断条件    
        /// </param>   
        /// <param name="maxNum">   
        /// 最大行/列数量    
        /// </param>   
        /// <param name="cellSize">   
        /// 单元格尺寸    
        /// </param>   
        private static Vector2 SortByNum(Transform t, Vector2 pivot, Vector2 pivotNext, Vector2 nextStart, Vector2 maxNext, int maxNum, Vector2 cellSize)
        {
            // No children means nothing to place, and the extent is zero.
            if (t.childCount == 0)
            {
                return Vector2.zero;
            }
            Vector2 _offset = Vector2.zero;
            Vector2 _pos = _offset;
            Vector2 _GridMax = _offset;
            // A positive maxNum wraps lines; otherwise every active child goes into one unbroken
            // line.
            if (maxNum > 0)
            {
                int count = maxNum;
                for (int i = 0; i < t.childCount; i++)
                {
                    // Each child must carry a RectTransform, since its gameObject is read at once;
                    // inactive children are skipped and use up neither a slot nor the count.
                    RectTransform _rectTrans = t.GetChild(i).GetComponent<RectTransform>();
                    if (!_rectTrans.gameObject.activeSelf)
                        continue;
                    // The slot is built at the running position with the fixed cell size, and the
                    // child's own pivot is the point read from it for localPosition.
                    var rect = new ORect(_pos, cellSize, pivot);
                    _rectTrans.localPosition = rect.GetPostion(_rectTrans.pivot);
                    // Folds the slot's maxNext corner into the extent as absolute values.
                    _GridMax = CompSize(_GridMax, rect.GetPostion(maxNext));
                    // Example with maxNum 3: the first three active children share a line; after
                    // the third, count reaches zero, and the fourth child starts at the new line's
                    // start.
                    count--;
                    if (count == 0)
                    {
                        // The next line is stepped from the slot at the current line's start
                        // (_offset), not from the last slot, so each line begins beside the
                        // previous line's first slot.
                        ORect rect_p = new ORect(_offset, cellSize, pivot);
                        _offset = rect_p.GetPostion(nextStart);
                        _pos = _offset;
                        // Resetting the count here keeps every later line at maxNum children; only
                        // the last line can hold fewer.
                        count = maxNum;
                    }
                    else
                        _pos = rect.GetPostion(pivotNext);
                }
            }
            else
            {
                // With no wrap, each slot's pivotNext corner becomes the next slot's position.
                for (int i = 0; i < t.childCount; i++)
                {
                    RectTransform _rectTrans = t.GetChild(i).GetComponent<RectTransform>();
                    if (!_rectTrans.gameObject.activeSelf)
                        continue;
                    var rect = new ORect(_pos, cellSize, pivot);
                    _pos = rect.GetPostion(pivotNext);
                    _rectTrans.localPosition = rect.GetPostion(_rectTrans.pivot);
                    _GridMax = CompSize(_GridMax, rect.GetPostion(maxNext));
                }
            }
            // Largest absolute x and y over all placed slots, or zero if no child was active.
            return _GridMax;

        }

        /// <summary>   
        /// 递次摆放 以行列数量   
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸    
        /// </returns>   
        /// <param name="sortForward">   
        /// 递次摆放方向,0:向上排列后向左, 1:向上排列后向右,2:向下排列后向左,3:向下排列后向右,4:向左排列后向上,5:向左排列后向下,6:向右排列后向上,   
        /// 7:向右排列后向下    
        /// </param>   
        /// <param name="maxNum">   
        /// 行列数量    
        /// </param>   
        /// <param name="lineWidth">   
        /// 物体中心点与物体中心点的距离    
        /// </param>   
        public static Vector2 SortByNum(Transform t, Forward sortForward, int maxNum, float lineWidth)
        {
            // Uses the same corner mapping as the cell-size overload; only the worker's slot sizes
            // differ.
            switch (sortForward)
            {
                case Forward.UpLeft:
                    return SortByNum(t, point10, point11, point00, point01, maxNum, lineWidth);
                case Forward.UpRight:
                    return SortByNum(t, point00, point01, point10, point11, maxNum, lineWidth);
                case Forward.DownLeft:
                    return SortByNum(t, point11, point10, point01, point00, maxNum, lineWidth);
                case Forward.DownRight:
                    return SortByNum(t, point01, point00, point11, point10, maxNum, lineWidth);
                case Forward.LeftUp:
                    return SortByNum(t, point10, point00, point11, point01, maxNum, lineWidth);
                case Forward.LeftDown:
                    return SortByNum(t, point11, point01, point10, point00, maxNum, lineWidth);
                case Forward.RightUp:
                    return SortByNum(t, point00, point10, point01, point11, maxNum, lineWidth);
                case Forward.RightDown:
                    return SortByNum(t, point01, point11, point00, point10, maxNum, lineWidth);
                default:
                    return Vector2.zero;
            }
        }
        /// <summary>   
        /// 递次摆放 以行列数量   
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸    
        /// </returns>   
        /// <param name="pivot">   
        /// 换行时条件    
        /// </param>   
        /// <param name="pivotNext">   
        /// 换行后跳转    
        /// </param>   
        /// <param name="nextStart">   
        /// 行/列第二个数据的位置    
        /// </param> /// <param name="maxNext">   
        /// 最大值尺寸判断条件    
        /// </param>   
        /// <param name="maxNum">   
        /// 最大行/列数量    
        /// </param>   
        /// <param name="lineWidth">   
        /// 物体中心点与下个物体中心点的距离    
        /// </param>   
        private static Vector2 SortByNum(Transform t, Vector2 pivot, Vector2 pivotNext, Vector2 nextStart, Vector2 maxNext, int maxNum, float lineWidth)
        {
            if (t.childCount == 0)
            {
                return Vector2.zero;
            }
            Vector2 _offset = Vector2.zero;
            Vector2 _pos = _offset;
            Vector2 _GridMax = _offset;
            // Same count logic as the cell-size worker; only the slot and line-step sizes differ.
            if (maxNum > 0)
            {
                int count = maxNum;
                for (int i = 0; i < t.childCount; i++)
                {
                    RectTransform _rectTrans = t.GetChild(i).GetComponent<RectTransform>();
                    if (!_rectTrans.gameObject.activeSelf)
                        continue;
                    // The slot uses the child's own sizeDelta, so the position of the next slot
                    // depends on the size of each child.
                    var rect = new ORect(_pos, _rectTrans.sizeDelta, pivot);
                    _rectTrans.localPosition = rect.GetPostion(_rectTrans.pivot);
                    _GridMax = CompSize(_GridMax, rect.GetPostion(maxNext));
                    count--;
                    if (count == 0)
                    {
                        // The line step uses a lineWidth square from the line's first slot, so the
                        // spacing between lines ignores the children's sizes.
                        ORect rect_p = new ORect(_offset, Vector2.one * lineWidth, pivot);
                        _offset = rect_p.GetPostion(nextStart);
                        _pos = _offset;
                        count = maxNum;
                    }
                    else
                        _pos = rect.GetPostion(pivotNext);
                }
            }
            else
            {
                // No wrap: children follow one another by their own sizes in a single line.
                for (int i = 0; i < t.childCount; i++)
                {
                    RectTransform _rectTrans = t.GetChild(i).GetComponent<RectTransform>();
                    if (!_rectTrans.gameObject.activeSelf)
                        continue;
                    var rect = new ORect(_pos, _rectTrans.sizeDelta, pivot);
                    _pos = rect.GetPostion(pivotNext);
                    _rectTrans.localPosition = rect.GetPostion(_rectTrans.pivot);
                    _GridMax = CompSize(_GridMax, rect.GetPostion(maxNext));
                }
            }

            // Largest absolute extent reached, or zero when every child is inactive.
            return _GridMax;
        }

        /// <summary>   
        /// 递次摆放 以行列宽度   
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸    
        /// </returns>   
        /// <param name="sortForward">   
        /// 递次摆放方向,0:向上排列后向左, 1:向上排列后向右,2:向下排列后向左,3:向下排列后向右,4:向左排列后向上,5:向左排列后向下,6:向右排列后向上,   
        /// 7:向右排列后向下    
        /// </param>   
        /// <param name="maxWidth">   
        /// 行列宽度    
        /// </param>   
        /// <param name="cellSize">   
        /// 物体中心点与物体中心点的距离    
        /// </param>   
        public static Vector2 SortByLong(Transform t, Forward sortForward, float maxWidth, Vector2 cellSize)
        {
            // Adds lineMaxForward: (0,1) for Up and Down directions, so the length test reads y,
            // and (1,0) for Left and Right, so it reads x.
            switch (sortForward)
            {
                case Forward.UpLeft:
                    return SortByLong(t, point10, point11, point00, point01, point01, maxWidth, cellSize);
                case Forward.UpRight:
                    return SortByLong(t, point00, point01, point10, point11, point01, maxWidth, cellSize);
                case Forward.DownLeft:
                    return SortByLong(t, point11, point10, point01, point00, point01, maxWidth, cellSize);
                case Forward.DownRight:
                    return SortByLong(t, point01, point00, point11, point10, point01, maxWidth, cellSize);
                case Forward.LeftUp:
                    return SortByLong(t, point10, point00, point11, point01, point10, maxWidth, cellSize);
                case Forward.LeftDown:
                    return SortByLong(t, point11, point01, point10, point00, point10, maxWidth, cellSize);
                case Forward.RightUp:
                    return SortByLong(t, point00, point10, point01, point11, point10, maxWidth, cellSize);
                case Forward.RightDown:
                    return SortByLong(t, point01, point11, point00, point10, point10, maxWidth, cellSize);
                default:
                    return Vector2.zero;
            }

        }
        /// <summary>   
        /// 递次摆放 以行列的长度   
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸    
        /// </returns>   
        /// <param name="pivot">   
        /// 换行时条件    
        /// </param>   
        /// <param name="pivotNext">   
        /// 换行后跳转    
        /// </param>   
        /// <param name="nextStart">   
        /// 行/列第二个数据的位置    
        /// </param> /// <param name="maxNext">   
        /// 最大值尺寸判断条件    
        /// </param>   
        /// <param name="lineMaxForward">   
        /// 行列长度递加方向    
        /// </param>   
        /// <param name="maxWidth">   
        /// 最大行列长度    
        /// </param>   
        /// <param name="cellSize">   
        /// 物体中心点与物体中心点的距离    
        /// </param>   
        private static Vector2 SortByLong(Transform t, Vector2 pivot, Vector2 pivotNext, Vector2 nextStart, Vector2 maxNext, Vector2 lineMaxForward, float maxWidth, Vector2 cellSize)
        {
            if (t.childCount == 0)
            {
                return Vector2.zero;
            }
            Vector2 _offset = Vector2.zero;
            Vector2 _pos = _offset;
            // IsFirst marks the first slot of a line, which is placed without the length test. A
            // child longer than maxWidth therefore still takes a line of its own instead of
            // wrapping again and again.
            bool IsFirst = true;
            Vector2 _TabMax = _offset;
            for (int i = 0; i < t.childCount; i++)
            {
                RectTransform _rectTrans = t.GetChild(i).GetComponent<RectTransform>();
                if (!_rectTrans.gameObject.activeSelf)
                    continue;
                // The slot is built with the fixed cell size, and _pos moves on at once to where
                // the next slot would start, before the test below uses it.
                ORect rect_p = new ORect(_pos, cellSize, pivot);
                _pos = rect_p.GetPostion(pivotNext);
                if (IsFirst == true)
                {
                    _rectTrans.localPosition = rect_p.GetPostion(_rectTrans.pivot);
                    IsFirst = false;
                    // The first slot of each line also counts toward the extent, including a slot
                    // that passes maxWidth on its own.
                    _TabMax = CompSize(_TabMax, rect_p.GetPostion(maxNext));
                }
                else
                {
                    // Example with lineMaxForward (1,0) and maxWidth 200: a next-start point of
                    // (-240, 30) gives 240 + 0 = 240, which is above 200, so the line wraps. Only
                    // the sign-free coordinate on the line axis counts.
                    if (Mathf.Abs(_pos.x * lineMaxForward.x) + Mathf.Abs(_pos.y * lineMaxForward.y) > maxWidth)
                    {
                        // The next line's start is read at nextStart from a cell-sized slot at the
                        // current line's start.
                        ORect rect_N = new ORect(_offset, cellSize, pivot);
                        _offset = rect_N.GetPostion(nextStart);
                        _pos = _offset;
                        IsFirst = true;
                        // Stepping i back makes the loop handle the same child again at the new
                        // line's start, where IsFirst makes sure it is placed.
                        --i;
                    }
                    else
                    {
                        // The child fits, so it keeps the slot that was already built.
                        _rectTrans.localPosition = rect_p.GetPostion(_rectTrans.pivot);
                        _TabMax = CompSize(_TabMax, rect_p.GetPostion(maxNext));
                    }
                }
            }
            // Largest absolute extent over all placed slots.
            return _TabMax;
        }

        /// <summary>   
        /// 递次摆放 以行列宽度   
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸    
        /// </returns>   
        /// <param name="sortForward">   
        /// 递次摆放方向,0:向上排列后向左, 1:向上排列后向右,2:向下排列后向左,3:向下排列后向右,4:向左排列后向上,5:向左排列后向下,6:向右排列后向上,   
        /// 7:向右排列后向下    
        /// </param>   
        /// <param name="maxWidth">   
        /// 行列的长度    
        /// </param>   
        /// <param name="lineWidth">   
        /// 物体中心点与物体中心点的距离    
        /// </param>   
        public static Vector2 SortByLong(Transform t, Forward sortForward, float maxWidth, float lineWidth)
        {

            // Same mapping as the cell-size length overload, including the line axis in the fifth
            // argument.
            switch (sortForward)
            {
                case Forward.UpLeft:
                    return SortByLong(t, point10, point11, point00, point01, point01, maxWidth, lineWidth);
                case Forward.UpRight:
                    return SortByLong(t, point00, point01, point10, point11, point01, maxWidth, lineWidth);
                case Forward.DownLeft:
                    return SortByLong(t, point11, point10, point01, point00, point01, maxWidth, lineWidth);
                case Forward.DownRight:
                    return SortByLong(t, point01, point00, point11, point10, point01, maxWidth, lineWidth);
                case Forward.LeftUp:
                    return SortByLong(t, point10, point00, point11, point01, point10, maxWidth, lineWidth);
                case Forward.LeftDown:
                    return SortByLong(t, point11, point01, point10, point00, point10, maxWidth, lineWidth);
                case Forward.RightUp:
                    return SortByLong(t, point00, point10, point01, point11, point10, maxWidth, lineWidth);
                case Forward.RightDown:
                    return SortByLong(t, point01, point11, point00, point10, point10, maxWidth, lineWidth);
                default:
                    return Vector2.zero;
            }
        }
        /// <summary>   
        /// 递次摆放 以行列长度   
        /// </summary>   
        /// <returns>   
        /// 排列区域尺寸    
        /// </returns>   
        /// <param name="pivot">   
        /// 换行时条件    
        /// </param>   
        /// <param name="pivotNext">   
        /// 换行后跳转    
        /// </param>   
        /// <param name="nextStart">   
        /// 行/列第二个数据的位置    
        /// </param> /// <param name="maxNext">   
        /// 最大值尺寸判断条件    
        /// </param>   
        /// <param name="lineMaxForward">   
        /// 行列长度递加方向    
        /// </param>   
        /// <param name="maxWidth">   
        /// 最大行列长度    
        /// </param>   
        /// <param name="lineWidth">   
        /// 物体中心点与物体中心点的距离    
        /// </param>   
        private static Vector2 SortByLong(Transform t, Vector2 pivot, Vector2 pivotNext, Vector2 nextStart, Vector2 maxNext, Vector2 lineMaxForward, float maxWidth, float lineWidth)
        {
            if (t.childCount == 0)
            {
                return Vector2.zero;
            }
            Vector2 _offset = Vector2.zero;
            Vector2 _pos = _offset;
            bool IsFirst = true;
            Vector2 _TabMax = _offset;
            for (int i = 0; i < t.childCount; i++)
            {
                RectTransform _rectTrans = t.GetChild(i).GetComponent<RectTransform>();
                if (!_rectTrans.gameObject.activeSelf)
                    continue;
                // The slot uses the child's sizeDelta, so the length test depends on each child's
                // own size.
                ORect rect_p = new ORect(_pos, _rectTrans.sizeDelta, pivot);
                _pos = rect_p.GetPostion(pivotNext);
                if (IsFirst)
                {
                    _rectTrans.localPosition = rect_p.GetPostion(_rectTrans.pivot);
                    IsFirst = false;
                    _TabMax = CompSize(_TabMax, rect_p.GetPostion(maxNext));
                }
                else
                {
                    if (Mathf.Abs(_pos.x * lineMaxForward.x) + Mathf.Abs(_pos.y * lineMaxForward.y) > maxWidth)
                    {
                        // When a line wraps, the step is a lineWidth square taken from the line's
                        // first slot, whatever the children's sizes are.
                        ORect rect_N = new ORect(_offset, Vector2.one * lineWidth, pivot);
                        _offset = rect_N.GetPostion(nextStart);
                        _pos = _offset;
                        IsFirst = true;
                        // Stepping i back retries the same child as the first slot of the new
                        // line.
                        --i;
                    }
                    else
                    {
                        _rectTrans.localPosition = rect_p.GetPostion(_rectTrans.pivot);
                        _TabMax = CompSize(_TabMax, rect_p.GetPostion(maxNext));
                    }
                }
            }
            // Largest absolute extent, or zero if no child was active.
            return _TabMax;
        }

        #region 递次摆放辅助函数

        /// <summary>   
        /// 比较当前数据的尺寸    
        /// </summary>   
        /// <param name="old">   
        /// 原始数据    
        /// </param>   
        /// <param name="item">   
        /// 实际数据    
        /// </param>   
        private static Vector2 CompSize(Vector2 old, Vector2 item)
        {
            // Example: old (100, 40) and item (-150, 30) give (150, 40). The components of old
            // stay non-negative because every worker starts it at zero.
            if (Mathf.Abs(item.x) > old.x)
            {
                old.x = Mathf.Abs(item.x);
            }
            if (Mathf.Abs(item.y) > old.y)
            {
                old.y = Mathf.Abs(item.y);
            }
            return old;
        }
        #endregion
    }
}
