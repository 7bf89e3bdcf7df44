/*
 * Static helpers build dictionaries from parallel lists or delimited strings, turn them back into
 * lists or joined text, convert key and value types with Convert.ChangeType, and filter entries by
 * predicate, without modifying the collections they are given. ODictList maps each key to a list
 * of values, creating that list on the first Add for the key.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Origami.Collections
{
    public class ODict
    {
        public ODict()
        {
            
        }

        #region CreateDict

        /// <summary>
        /// Pairs key[i] with value[i] for each index of key: a shorter value list throws, extra
        /// values are ignored, and a repeated key makes Add throw.
        /// </summary>
        public static Dictionary<TKey, TValue> CreateDict<TKey, TValue>(List<TKey> key, List<TValue> value)
        {
            Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
            for (int i = 0; i < key.Count; i++)
            {
                result.Add(key[i], value[i]);
            }
            return result;
        }

        /// <summary>
        /// Defaults to trimming and dropping empty entries; "a=1; b=2" with r ";" and k "=" gives
        /// {a:1, b:2}.
        /// </summary>
        public static Dictionary<TKey, TValue> CreateDict<TKey, TValue>(string data, string r, string k)
        {
            return CreatDictByString<TKey, TValue>(data, r, k, true, StringSplitOptions.RemoveEmptyEntries);
        }

        public static Dictionary<TKey, TValue> CreateDict<TKey, TValue>(string data, string r, string k, StringSplitOptions stringSplitOption)
        {
            return CreatDictByString<TKey, TValue>(data, r, k, true, stringSplitOption);
        }

        public static Dictionary<TKey, TValue> CreateDict<TKey, TValue>(string data, string r, string k, bool trim, StringSplitOptions stringSplitOption)
        {
            return CreatDictByString<TKey, TValue>(data, r, k, trim, stringSplitOption);
        }

        /// <summary>
        /// 从字符串创建
        /// </summary>
        private static Dictionary<TKey, TValue> CreatDictByString<TKey, TValue>(string data, string r, string k, bool trim, StringSplitOptions stringSplitOption)
        {
            Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
            string[] tempResult = data.Split(new string[] { r }, stringSplitOption);
            var keyType = typeof(TKey);
            var valueType = typeof(TValue);
            int count = tempResult.Length;


            if (trim)
            {
                for (int i = 0; i < count; i++)
                {
                    if (string.IsNullOrEmpty(tempResult[i])) continue;
                    // This split only checks that text sits on both sides of k; with
                    // RemoveEmptyEntries, "a=" and "=5" are skipped.
                    string[] str = tempResult[i].Split(new string[] { k }, stringSplitOption);
                    if (str.Length < 2) continue;
                    // Cuts at the first k only, so "x=y=z" gives key "x" and value "y=z"; trimming
                    // comes after the cut.
                    string key = tempResult[i].Substring(0, tempResult[i].IndexOf(k)).Trim();
                    string value = tempResult[i].Substring(tempResult[i].IndexOf(k) + k.Length).Trim();
                    // A piece that does not convert to TKey or TValue, or a repeated key, throws
                    // and aborts the whole call.
                    result.Add((TKey)Convert.ChangeType(key, keyType), (TValue)Convert.ChangeType(value, valueType));
                }
            }
            else
            {
                // Untrimmed, " a" and "a" become different keys.
                for (int i = 0; i < count; i++)
                {
                    if (string.IsNullOrEmpty(tempResult[i])) continue;
                    string[] str = tempResult[i].Split(new string[] { k }, stringSplitOption);
                    if (str.Length < 2) continue;
                    string key = tempResult[i].Substring(0, tempResult[i].IndexOf(k));
                    string value = tempResult[i].Substring(tempResult[i].IndexOf(k) + k.Length);
                    result.Add((TKey)Convert.ChangeType(key, keyType), (TValue)Convert.ChangeType(value, valueType));

                }
            }

            return result;
        }
        #endregion

        #region KeyToList

        /// <summary>
        /// 所有的键转化为List
        /// </summary>
        public static List<TKey> KeyToList<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
            // Entries come in dictionary enumeration order, as in ValueToList, so for an unchanged
            // dictionary both lists pair up by index.
            var result = new List<TKey>();
            foreach (var item in dict)
            {
                result.Add(item.Key);
            }
            return result;
        }

        /// <summary>
        /// 所有的值转化为List
        /// </summary>
        public static List<TValue> ValueToList<TKey, TValue>(Dictionary<TKey, TValue> dict)
        {
            var result = new List<TValue>();
            foreach (var item in dict)
            {
                result.Add(item.Value);
            }
            return result;
        }

        #endregion


        /// <summary>
        /// 将字典拼接成字符串
        /// </summary>
        public static string DictToString<TKey, TValue>(Dictionary<TKey, TValue> dict, string k, string r)
        {
            // num counts the entries left, so r is not written after the last pair: {a:1, b:2}
            // with k "=" and r "&" gives "a=1&b=2". Note k comes before r here, the reverse of
            // CreateDict.
            int num = dict.Count;
            if (num == 0) return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (var item in dict)
            {
                num--;
                sb.Append(item.Key);
                sb.Append(k);
                sb.Append(item.Value);
                if (num == 0) continue;
                sb.Append(r);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 将字典拼接成字符串(带格式)
        /// </summary>
        public static string DictToString<TKey, TValue>(Dictionary<TKey, TValue> dict, string k, string r, string format)
        {
            int num = dict.Count;
            if (num == 0) return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (var item in dict)
            {
                num--;
                // format, which should contain {0}, is applied to key and value separately:
                // "'{0}'" gives "'a'='1'".
                sb.AppendFormat(format, item.Key);
                sb.Append(k);
                sb.AppendFormat(format, item.Value);
                if (num == 0) continue;
                sb.Append(r);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 将字典转换为type字典
        /// </summary>
        public static void DictToType<TKey, TValue, TKey2, TValue2>(Dictionary<TKey, TValue> dict, ref Dictionary<TKey2, TValue2> result)
        {
            // result is replaced only after every entry converts; a failed conversion, or two keys
            // converting to the same value, throws and leaves result unchanged.
            Dictionary<TKey2, TValue2> temp = new Dictionary<TKey2, TValue2>();
            Type key2Type = typeof(TKey2);
            Type value2Type = typeof(TValue2);
            foreach (var item in dict)
            {
                temp.Add((TKey2)Convert.ChangeType(item.Key, key2Type), (TValue2)Convert.ChangeType(item.Value, value2Type));
            }
            result = temp;
        }

        /// <summary>
        /// 根据筛选条件创建 一个 子列表
        /// </summary>
        public static Dictionary<TKey, TValue> SubDictByFun<TKey, TValue>(Dictionary<TKey, TValue> dict, Func<TKey, TValue, bool> ac)
        {
            // ac is called once per entry; entries for which it returns true are copied.
            Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
            foreach (var item in dict)
            {
                if (ac(item.Key, item.Value))
                {
                    result.Add(item.Key, item.Value);
                }
            }
            return result;
        }
    }


    public class ODictList<K, V>
    {
        /// <summary>
        /// Public and kept by reference: the dictionary given to the constructor is the one Add and
        /// Set modify.
        /// </summary>
        public Dictionary<K, List<V>> _data = new Dictionary<K, List<V>>();

        public ODictList()
        {

        }

        public ODictList(Dictionary<K, List<V>> d)
        {
            _data = d;
        }

        public List<V> this[K k]
        {
            // Returns the stored list itself; an absent key throws KeyNotFoundException rather
            // than giving an empty list.
            get { return _data[k]; }
        }

        public void Add(K key, V value)
        {
            List<V> list;
            // Later calls for this key append to this same list.
            if (_data.TryGetValue(key, out list) == false)
            {
                list = new List<V>();
                _data.Add(key, list);
            }
            list.Add(value);
        }


        /// <summary>
        /// A single V argument binds to the overload above; zero values still create an empty list
        /// for the key.
        /// </summary>
        public void Add(K key, params V[] values)
        {
            List<V> list;
            if (_data.TryGetValue(key, out list) == false)
            {
                list = new List<V>();
                _data.Add(key, list);
            }

            for (int i = 0; i < values.Length; i++)
            {
                list.Add(values[i]);
            }
        }

        public void Add(K key, List<V> values)
        {
            List<V> list;
            if (_data.TryGetValue(key, out list) == false)
            {
                list = new List<V>();
                _data.Add(key, list);
            }

            // Copies the items into the map's own list, whereas Set stores the given list itself,
            // so later edits to that list show in the map.
            list.AddRange(values);
        }

        public void Set(K key, List<V> values)
        {
             if (_data.ContainsKey(key))
            {
                _data[key] = values;
            }else
            {
                _data.Add(key, values);
            }
        }

        public bool ContainsKey(K k)
        {
            return _data.ContainsKey(k);
        }
    }
}
