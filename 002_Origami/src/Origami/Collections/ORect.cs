/*
 * Axis-aligned rectangle whose Position is the point at the Pivot fraction of its extent, so with
 * the default pivot (0.5, 0.5) Position is the centre. Every edge, corner and containment test is
 * worked out on demand from Size, Position and Pivot through xMin/xMax/yMin/yMax, so changing any
 * public field moves all of them at once. The split methods build new rectangles that share this
 * pivot and tile the same area, and random sampling draws inside the same bounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Origami.Collections
{
	/// <summary>
	/// 此矩形表示数据符号。
	/// 与实际Position接近
	/// 需要数值类的话可以把这个类继承Rect
	/// 或直接更换成Rect
	/// 自定义pivot
	/// </summary>
	public class ORect
	{
		/// <summary>
		/// 大小
		/// </summary>
		public Vector2 Size = Vector2.zero;

		/// <summary>
		/// 坐标
		/// </summary>
		public Vector2 Position = Vector2.zero;

		/// <summary>
		/// 中心坐标
		/// </summary>
		public Vector2 Pivot = new Vector2 (0.5f, 0.5f);

		/// <summary>
		/// 全量构造
		/// </summary>
		public ORect (Vector2 position, Vector2 size)
		{
			Size = size;
			Position = position;
		}

		/// <summary>
		/// 全量构造
		/// </summary>
		public ORect (float x, float y, float width, float height)
		{
			Size = new Vector2 (width, height);
			Position = new Vector2 (x, y);
		}

		/// <summary>
		/// 全量构造
		/// </summary>
		public ORect (Vector2 position, Vector2 size, Vector2 pivot)
		{
			Size = size;
			Position = position;
			Pivot = pivot;
		}

		/// <summary>
		/// 以pivot坐标方式获得坐标
		/// </summary>
		public Vector2 GetPostion (Vector2 pivot)
		{
			// Reads a point at any fraction of the box, whatever the stored Pivot is: (0,0) gives
			// Min and (1,1) gives Max. Example: Position (10,10), Size (4,2) and Pivot (0.5,0.5)
			// give xMin 8 and yMin 9, so GetPostion((1,0)) returns (12,9).
			return new Vector2 (this.xMin + this.Size.x * pivot.x, this.yMin + this.Size.y * pivot.y);
		}

		public float Width {
			get {
				return Size.x;
			}
		}

		public float Height {
			get {
				return Size.y;
			}
		}

		public float x {
			get {
				return this.Position.x;
			}
		}

		public float xMax {
			get {
				// The Pivot share of the width lies left of Position and the rest lies right of
				// it; with Position.x 10, width 4 and Pivot.x 0.25, xMin is 9 and xMax is 13.
				return Position.x + Size.x * (1 - Pivot.x);
			}
		}

		public float xMin {
			get {
				return Position.x - Size.x * Pivot.x;
			}
		}

		public float y {
			get {
				return this.Position.y;
			}
		}

		public float yMax {
			get {
				return Position.y + Size.y * (1 - Pivot.y);
			}
		}

		public float yMin {
			get {
				return Position.y - Size.y * Pivot.y;
			}
		}

		public Vector2 Max {
			get {
				return new Vector2 (this.xMax, this.yMax);
			}
		}

		public Vector2 Min {
			get {
				return new Vector2 (this.xMin, this.yMin);
			}
		}

		public Vector2 UpLeft {
			get {
				return new Vector2 (this.xMin, this.yMax);
			}
		}

		public Vector2 UpRight {
			get {
				return this.Max;
			}
		}

		public Vector2 LeftDown {
			get {
				return this.Min;
			}
		}

		public Vector2 RightDown {
			get {
				return new Vector2 (this.xMax, this.yMin);
			}
		}

		/// <summary>
		/// 判断坐标是否在区域内
		/// </summary>
		public bool ContainsPos (Vector2 pos)
		{
			// Bounds are inclusive, so a point on any edge or corner counts as inside.
			if (xMin > pos.x) {
				return false;
			}
			if (xMax < pos.x) {
				return false;
			}

			if (yMin > pos.y) {
				return false;
			}
			if (yMax < pos.y) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 判断区域是否属性另一个区域内
		/// 返回1代表内有一个点在区域内
		/// 返回2代表两个点在区域内
		/// 这种情况下几乎相交
		/// 返回4代表包含内另一个区域内
		/// </summary>
		public int ContainsRect (ORect rc)
		{
			// Counts how many of rc's four corners pass ContainsPos, giving 0 to 4. A result of 4
			// means rc lies fully inside this rectangle. A result of 0 can still mean the two
			// overlap, for example when rc is larger and surrounds this one.
			int result = 0;
			if (ContainsPos (rc.UpLeft)) {
				result++;
			}
			if (ContainsPos (rc.UpRight)) {
				result++;
			}
			if (ContainsPos (rc.LeftDown)) {
				result++;
			}
			if (ContainsPos (rc.RightDown)) {
				result++;
			}

			return result;
		}

		/// <summary>
		/// 包含另一个x方向的区域
		/// </summary>
		public bool ContainsX (ORect rc)
		{
			// Checks only the horizontal extent; the vertical extents are ignored.
			return rc.xMin >= this.xMin && rc.xMax <= this.xMax;
		}

		/// <summary>
		/// 包含另一个y方向的区域
		/// </summary>
		public bool ContainsY (ORect rc)
		{
			return rc.yMin >= this.yMin && rc.yMax <= this.yMax;
		}

		/// <summary>
		/// 覆盖区域
		/// </summary>
		public bool OverlapRect (ORect rc)
		{
			// The rectangles overlap unless one lies wholly to one side of the other on some axis.
			// Shared edges count as overlap because the comparisons are strict.
			if (xMin > rc.xMax) {
				return false;
			}
			if (xMax < rc.xMin) {
				return false;
			}

			if (yMin > rc.yMax) {
				return false;
			}
			if (yMax < rc.yMin) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 覆盖区域x方向
		/// </summary>
		public bool xOverlapRect (ORect rc)
		{
			if (xMin > rc.xMax) {
				return false;
			}
			if (xMax < rc.xMin) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// 覆盖区域y方向
		/// </summary>
		public bool yOverlapRect (ORect rc)
		{
			if (yMin > rc.yMax) {
				return false;
			}
			if (yMax < rc.yMin) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 随机一个区域内的坐标
		/// </summary>
		public Vector2 GetRandomPosInRect ()
		{
			// Unity's float Random.Range includes both ends, so a point on the boundary can be
			// returned.
			return new Vector2 (Random.Range (this.xMin, this.xMax), Random.Range (this.yMin, this.yMax));
		}

		/// <summary>
		/// 均分该区域
		/// </summary>
		public List<ORect> SplitRect (int widthNum, int heightNum)
		{
			List<ORect> list = new List<ORect> ();
			//新Rect的大小
			Vector2 newSize = new Vector2 (Width / widthNum, Height / heightNum);
			for (int x = 0; x < widthNum; x++) {
				for (int y = 0; y < heightNum; y++) {
					//新矩形坐标
					Vector2 newPos = new Vector2 (xMin + (x + Pivot.x) * newSize.x, yMin + (y + Pivot.y) * newSize.y);
					list.Add (new ORect (newPos, newSize, this.Pivot));
				}
			}
			return list;
		}

		/// <summary>
		/// 按宽度百分比均分该区域
		/// </summary>
		public List<ORect> SplitRectWidth (float widthPer)
		{
			// The fraction is clamped to 0..1, so both parts are always returned and their widths
			// sum to Width; at 0 or 1 one part has zero width.
			widthPer = Mathf.Clamp01 (widthPer);
			List<ORect> list = new List<ORect> ();

			{//左边矩形
				//新Rect的大小
				Vector2 newSize = new Vector2 (Width * widthPer, Height);
				//新矩形坐标
				Vector2 newPos = new Vector2 (xMin + (Pivot.x) * newSize.x, yMin + (Pivot.y) * newSize.y);
				list.Add (new ORect (newPos, newSize, this.Pivot));
			}

			{//右边矩形
				//新Rect的大小
				Vector2 newSize = new Vector2 (Width * (1 - widthPer), Height);
				//新矩形坐标
				Vector2 newPos = new Vector2 (xMin + (Width - newSize.x) + (Pivot.x) * newSize.x, yMin + (Pivot.y) * newSize.y);
				list.Add (new ORect (newPos, newSize, this.Pivot));
			}

			return list;
		}

		/// <summary>
		/// 按高度百分比均分该区域
		/// </summary>
		public List<ORect> SplitRectHeight (float heightPer)
		{
			// Works like SplitRectWidth on the vertical axis; the list holds the lower part first,
			// then the upper one.
			heightPer = Mathf.Clamp01 (heightPer);
			List<ORect> list = new List<ORect> ();
			{//下边矩形
				//新Rect的大小
				Vector2 newSize = new Vector2 (Width, Height * heightPer);
				//新矩形坐标
				Vector2 newPos = new Vector2 (xMin + (Pivot.x) * newSize.x, yMin + (Pivot.y) * newSize.y);
				list.Add (new ORect (newPos, newSize, this.Pivot));
			}

			{//上边矩形
				//新Rect的大小
				Vector2 newSize = new Vector2 (Width, Height * (1 - heightPer));
				//新矩形坐标
				Vector2 newPos = new Vector2 (xMin + (Pivot.x) * newSize.x, yMin + (Height - newSize.y) + (Pivot.y) * newSize.y);
				list.Add (new ORect (newPos, newSize, this.Pivot));
			}
			return list;
		}

		/// <summary>
		/// 对象转为字符串格式
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[Position={0}, Size={1}, Pivot={2}]", Position, Size, Pivot);
		}
	}
}
