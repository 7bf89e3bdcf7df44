/*
 * Static helpers build lists from arrays or delimited strings, take index ranges or filtered
 * subsets, remove duplicates, convert element types, join elements into text, map a list to a
 * dictionary, and binary-search with a predicate. RemoveSame and Remove change the list they are
 * given; the rest return new lists, strings or indexes. FindHalf keeps its search range in an ORow
 * pair that GetHalf narrows recursively.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace Origami.Collections
{
    public class OList
    {

        public OList()
        {

        }

        #region CreateList
        /// <summary>
        /// 构建List（数组）
        /// </summary>
        public static List<T> CreateList<T>(T[] vs)
        {
            List<T> result = new List<T>();
            for (int i = 0; i < vs.Length; i++)
            {
                result.Add(vs[i]);
            }
            return result;
        }
        /// <summary>
        ///  从字符串中创建列表(自定义分割条件)
        /// </summary>
        public static List<T> CreateList<T>(string strList, string[] c, StringSplitOptions stringSplitOption)
        {
            return CreateListByString<T>(strList, c, stringSplitOption);
        }

        public static List<T> CreateList<T>(string strList, string c, StringSplitOptions stringSplitOption)
        {
            return CreateListByString<T>(strList, new string[] { c }, stringSplitOption);
        }

        /// <summary>
        /// Several separators may be given, and empty pieces are dropped:
        /// CreateList&lt;int&gt;("1,2;;3", ",", ";") gives [1, 2, 3].
        /// </summary>
        public static List<T> CreateList<T>(string strList, params string[] c)
        {
            return CreateListByString<T>(strList, c, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 从字符串创建
        /// </summary>
        private static List<T> CreateListByString<T>(string strList, string[] c, StringSplitOptions stringSplitOption)
        {
            List<T> result = new List<T>();
            string[] temp = strList.Split(c, stringSplitOption);
            Type ttype = typeof(T);
            for (int i = 0; i < temp.Length; i++)
            {
                string value = temp[i];
                // ChangeType throws on a piece that does not parse as T; with
                // StringSplitOptions.None an empty piece reaches here and fails for numeric T.
                result.Add((T)Convert.ChangeType(value , ttype));
            }
            return result;
        }
        #endregion

        #region SubList
        public static List<T> SubListByNum<T>(List<T> list, int startIndex, int num)
        {
            // The count becomes an inclusive end: start 2 and num 3 read indexes 2 to 4; num 0 or
            // less yields an empty list.
            return SubListByIndex<T>(list, startIndex, startIndex + num - 1);
        }

        public static List<T> SubListByIndex<T>(List<T> list, int startIndex)
        {
            return SubListByIndex<T>(list, startIndex, list.Count - 1);
        }

        public static List<T> SubListByIndex<T>(List<T> list, int startIndex, int endIndex)
        {
            List<T> result = new List<T>();

            // Out-of-range bounds are clamped rather than thrown: with 5 items, (3, 10) returns
            // items 3 and 4, and (7, 10) or any start above the end returns nothing.
            if (endIndex >= list.Count) endIndex = list.Count - 1;
            if (startIndex < 0) startIndex = 0;

            for (int i = startIndex; i < endIndex + 1; i++)
            {
                result.Add(list[i]);
            }

            return result;
        }

        /// <summary>
        /// 根据筛选条件创建 一个 子列表
        /// </summary>
        public static List<T> SubListByFun<T>(List<T> list, Func<T, bool> ac)
        {
            List<T> result = new List<T>();
      
            for (int i = 0; i < list.Count; i++)
            {
                if (ac(list[i])) result.Add(list[i]);
            }
            return result;
        }
        #endregion

        #region Remove
        public static void RemoveSame<T>(List<T> list)
        {
            HashSet<T> dict = new HashSet<T>();
            int i = 0;
            // i advances only when an element is kept, since RemoveAt shifts the next one into
            // slot i; first occurrences survive, so [1, 2, 1, 3, 2] becomes [1, 2, 3].
            while (i < list.Count)
            {
                T t = list[i];
                if (dict.Contains(t))
                {
                    list.RemoveAt(i);
                }
                else
                {
                    dict.Add(t);
                    i++;
                }
            }
        }

        /// <summary>
        /// 寻找相同对象并删除(使用自定义方法获得用于比较的值)
        /// </summary>
        public static void Remove<T, K>(List<T> fs, Func<T, K> func)
        {
            Dictionary<K, T> dict = new Dictionary<K, T>();
            for (int i = 0; i < fs.Count; i++)
            {
                T item = fs[i];
                // Keeps the first element for each func value; func runs twice per kept element,
                // and a null key makes the Dictionary throw.
                if (!dict.ContainsKey(func(item)))
                {
                    dict.Add(func(item), item);
                }
                else
                {
                    fs.RemoveAt(i);
                    // Steps back so the element RemoveAt shifted into slot i is checked next.
                    i--;
                }
            }
        }
        #endregion

        #region ListToOther

        public static void ListToType<T, T2>(List<T> list, ref List<T2> result)
        {
            // result is assigned only after every element converts, so a failed ChangeType leaves
            // the caller's list as it was.
            List<T2> temp = new List<T2>();
            Type type = typeof(T2);
            for (int i = 0; i < list.Count; i++)
            {
                temp.Add((T2)Convert.ChangeType(list[i], type));
            }
            result = temp;
        }

        /// <summary>
        /// 列表翻译
        /// </summary>
        public static List<T2> ListToType<T, T2>(List<T> list, Func<T, T2> convertFn)
        {
            List<T2> result = new List<T2>();
            for (int i = 0; i < list.Count; i++)
            {
                result.Add(convertFn(list[i]));
            }
            return result;
        }
        #endregion

        #region ListToString

        /// <summary>
        /// 列表转换成字符串
        /// </summary>
        public static string ListToString<T>(List<T> list)
        {
            return ListToString<T>(list, string.Empty);
        }

        /// <summary>
        /// 列表转换成字符串(带分隔符)
        /// </summary>
        public static string ListToString<T>(List<T> list, string format)
        {
            // format is the separator written between elements, not after the last;
            // ListToString(list) passes an empty one, concatenating them.
            int num = list.Count;
            if (num == 0) return string.Empty;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < num; i++)
            {
                sb.Append(list[i]);
                if (i == num - 1) continue;
                sb.Append(format);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 列表转换成字符串
        /// </summary>
        public static string ListToString<T>(List<T> list, string c, string format)
        {
            int num = list.Count;
            if (num == 0) return string.Empty;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < num; i++)
            {
                // format should contain {0}; [1, 2] with c "," and format "[{0}]" gives "[1],[2]".
                sb.AppendFormat(format, list[i]);
                if (i == num - 1) continue;
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 将一个List转为字典
        /// </summary>
        public static Dictionary<K, T> ListToDict<K, T>(List<T> list, Func<T, K> getKey)
        {
            Dictionary<K, T> result = new Dictionary<K, T>();
            for (int i = 0; i < list.Count; i++)
            {
                T t = list[i];
                K k = getKey(t);
                // Two elements with the same key make Add throw.
                result.Add(k, t);
            }
            return result;
        }
        #endregion

        #region Order


        /// <summary>
        /// 已有序列表的二分查找
        /// </summary>
        /// <param name="list">索引升序排列</param>
        /// <param name="condition">判断条件</param>
        public static int FindHalf<T>(List<T> list, Func<T, bool> condition)
        {
            // Starts with the whole list as the range. For a single-element or empty list, 0 is
            // returned.
            ORow<int, int> d = new ORow<int, int>(0, list.Count - 1);
            // If condition holds for a leading run and fails after it, the result is the first
            // failing index; if it holds everywhere, the last index is returned.
            if (list.Count > 0) GetHalf(list, condition, ref d);
            return d.V1;
        }


        private static void GetHalf<T>(List<T> list, Func<T, bool> condition, ref ORow<int, int> d)
        {

            // For two adjacent indexes half equals V1 and only V1 is tested; if it passes, the
            // answer is V2 untested. [1, 3, 5, 7, 9] with x <= 5: (0,4) tests 5 giving (2,4),
            // tests 7 giving (2,3), tests 5 and ends at 3.
            int sect = d.V2 - d.V1;
            int half = d.V1 + (sect >> 1);
            if (sect == 1)
            {
                if (condition(list[half]))
                {
                    d.V1 = d.V2;
                }
                else
                {
                    d.V2 = d.V1;
                }
            }
            else
            {
                // A passing midpoint becomes the low bound and a failing one the high bound,
                // roughly halving the range each call.
                if (condition(list[half]))
                {
                    d.V1 = half;
                }
                else
                {
                    d.V2 = half;
                }
            }

            // Stops once the bounds meet; recursion depth grows with the logarithm of the list
            // length.
            if (d.V1 != d.V2) GetHalf(list, condition, ref d);
        }
        #endregion
    }
}
