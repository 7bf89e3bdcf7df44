/*
 * Keeps string key/value settings in a dictionary filled by splitting text into lines and each
 * line into a key and a value, and writes them back to a file in the same layout. Load and Create
 * read from a path only when the file exists. LoadByData replaces the whole dictionary and
 * remembers the two separators, and Save reuses them, so a file is written with whichever
 * separators were last loaded. Typed getters and Set overloads convert between the stored strings
 * and numbers, booleans, dates, enums and Unity vectors and colours. The getters fall back to the
 * caller's default when the key is absent.
 */
using Origami.IO;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

namespace Origami.Collections
{
    /// <summary>
    /// 配置
    /// keyValue配置器
    /// 可单文件存储
    /// key value
    /// r分割行
    /// p分割key
    /// </summary>
    public class OConfig
    {
        /// <summary>
        /// This is the file used by ReLoad and by the parameterless Save; Load, Create and
        /// Save(path) set it.
        /// </summary>
        public string Path;

        Dictionary<string, string> dictConfig = new Dictionary<string, string>();
        /// <summary>
        /// These are the row and key/value separators. The defaults match the short LoadByData
        /// overload, and every LoadByData call replaces them.
        /// </summary>
        string _r = "\r\n";
        string _p = ":";

        public OConfig()
        {

        }

        /// <summary>
        /// 通过文件初始
        /// </summary>
        /// <param name="path"></param>
        public void Load(string path)
        {
            // Path is stored even when the file is missing, so a later Save writes the file there.
            // A missing file leaves the current entries untouched.
            Path = path;
            if (OFile.ExistsPath(path))
                LoadByData(OTextFile.ReadToEnd(path));
        }

        public OConfig ReLoad()
        {
            if (OFile.ExistsPath(Path))
                LoadByData(OTextFile.ReadToEnd(Path));
            return this;
        }

        public void LoadByData(string data)
        {
            LoadByData(data, "\r\n", ":");
        }

        public void LoadByData(string data, string row, string pro)
        {
            _r = row;
            _p = pro;
            // The dictionary is replaced rather than merged, so any entries Set before this call
            // are lost.
            dictConfig = ODict.CreateDict<string, string>(data, _r, _p);
        }

        public static OConfig Create(string path)
        {
            OConfig config = new OConfig();
            config.Path = path;
            config.Load(path);
            return config;
        }
        public static OConfig CreateByData(string data)
        {
            OConfig config = new OConfig();
            config.LoadByData(data);
            return config;
        }


        #region 通用方法
        public int Count
        {
            get
            {
                return dictConfig.Count;
            }
        }

        public bool Has(string key)
        {
            return dictConfig.ContainsKey(key);
        }

        public void Remove(string key)
        {
            if (Has(key))
            {
                dictConfig.Remove(key);
            }
        }
        public void Remove(List<string> keys)
        {
            for (int i = 0; i < keys.Count; i++)
            {
                Remove(keys[i]);
            }
        }

        public void Remove(params string[] keys)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                Remove(keys[i]);
            }
        }

        /// <summary>
        /// 筛选key后直接清除
        /// </summary>
        /// <param name="clearFn"></param>
        public void Remove(Func<string, bool> clearFn)
        {
            // Keys are collected first and removed afterwards, because removing from a Dictionary
            // while enumerating it throws InvalidOperationException.
            var list = new List<string>();
            foreach (var kvp in dictConfig)
            {
                if (clearFn(kvp.Key))
                {
                    list.Add(kvp.Key);
                }
            }
            Remove(list);
        }

        public void Clear()
        {
            dictConfig.Clear();
        }

        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetString(string key, string def = "")
        {
            string val = string.Empty;
            // Any stored value, even an empty string, replaces def, so def is returned only when
            // the key is absent.
            if (dictConfig.TryGetValue(key, out val))
            {
                def = val;
            }
            return def;
        }

        public void Set(string key, string value)
        {
            string val = value;
            // Overwrites an existing key instead of calling Add, which would throw on a duplicate.
            // Every typed Set overload ends here.
            if (dictConfig.ContainsKey(key))
            {
                dictConfig[key] = val;
            }
            else
            {
                dictConfig.Add(key, val);
            }
        }

        /// <summary>
        /// 获取布尔值  不存在为true
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool GetBool(string key, bool def = true)
        {
            string val = string.Empty;

            if (dictConfig.TryGetValue(key, out val))
            {
                // TryParse writes to def even when parsing fails, so a stored value such as "yes"
                // returns false rather than the caller's default. The default survives only for a
                // missing key.
                bool.TryParse(val, out def);
            }
            return def;
        }

        public void Set(string key, bool value)
        {
            Set(key, Convert.ToString(value));
        }

        /// <summary>
        /// 获取整形数值  INT
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public int GetInt(string key, int def = 0)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                // As with GetBool, a stored value that fails to parse yields 0 rather than def;
                // for example, "12a" with def 5 returns 0.
                int.TryParse(val, out def);
            }
            return def;
        }

        public void Set(string key, int value)
        {
            string val = Convert.ToString(value);
            Set(key, val);
        }

        /// <summary>
        /// 获取长整数  long
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public long GetLong(string key, long def = 0)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                long.TryParse(val, out def);
            }
            return def;
        }
        public void Set(string key, long value)
        {
            Set(key, Convert.ToString(value));
        }

        /// <summary>
        /// 获取浮点数值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public float GetFloat(string key, float def = 0)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                // Parses with the current culture, matching Set(float), which also formats with
                // the current culture. An unparseable value gives 0.
                float.TryParse(val, out def);
            }
            return def;
        }

        public void Set(string key, float value)
        {
            Set(key, Convert.ToString(value));
        }

        /// <summary>
        /// 获取双精度浮点数值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public double GetDouble(string key, double def = 0)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                double.TryParse(val, out def);
            }
            return def;
        }
        public void Set(string key, double value)
        {
            Set(key, Convert.ToString(value));
        }

        /// <summary>
        /// 获取时间
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public DateTime GetDateTime(string key, DateTime def)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                // An unparseable stored value gives DateTime.MinValue instead of def.
                DateTime.TryParse(val, out def);
            }
            return def;
        }
        public void Set(string key, DateTime value)
        {
            // Convert.ToString formats the date with the current culture, and DateTime.TryParse in
            // GetDateTime reads that format back.
            string val = Convert.ToString(value);
            Set(key, val);
        }

        /// <summary>
        /// 获取信息 不存在则默认
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public T GetEnum<T>(string key, T def)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                // Unlike the TryParse-based getters, Enum.Parse here is case-sensitive and throws
                // ArgumentException for a name that is not a member of T.
                def = (T)Enum.Parse(typeof(T), val);
            }
            return def;
        }

        public void Set<T>(string key, T value)
        {
            // Stores the member name through Enum.GetName, which requires T to be an enum type.
            Set(key, Enum.GetName(typeof(T), value));
        }

        /// <summary>
        /// 获取String列表
        /// </summary>
        /// <param name="key"></param>
        /// <param name="sp"></param>
        /// <returns></returns>
        public List<string> GetListString(string key, string sp)
        {
            List<string> vs = new List<string>();
            // A missing key yields an empty string and so an empty list. Empty pieces between
            // repeated separators are dropped, so "a,,b" split on "," gives [a, b].
            var temps = GetString(key).Split(new string[] { sp }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < temps.Length; i++)
            {
                vs.Add(temps[i]);
            }
            return vs;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save(string path, bool hasSpace = false)
        {
            Path = path;
            Save(hasSpace);
        }
        public void Save(bool hasSpace = false)
        {
            OFile file = new OFile(Path);
            file.CreateDir();
            //创建文件夹
            if (hasSpace)
            {
                // Pads the key separator with spaces, so with _p ":" a line is written as "size :
                // 3" instead of "size:3".
                OTextFile.Write(Path, ODict.DictToString(dictConfig, " " + _p + " ", _r));
            }
            else
            {
                OTextFile.Write(Path, ODict.DictToString(dictConfig, _p, _r));
            }
        }

        #endregion

        #region Unity
        public Vector2 GetVector2(string key, Vector2 def)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                var vs = val.Split(',');
                // Expects "x,y". The components are trimmed and parsed with the invariant culture,
                // and a value with fewer than two parts throws IndexOutOfRangeException.
                def = new Vector2(Convert.ToSingle(vs[0].Trim(), CultureInfo.InvariantCulture), Convert.ToSingle(vs[1].Trim(), CultureInfo.InvariantCulture));
            }
            return def;
        }
        public void Set(string key, Vector2 value)
        {
            // The invariant culture keeps the decimal mark a '.', so it cannot clash with the ','
            // that separates the components, as a comma decimal mark would.
            Set(key, string.Format(CultureInfo.InvariantCulture, "{0},{1}", value.x, value.y));
        }

        public Vector3 GetVector3(string key, Vector3 def)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                var vs = val.Split(',');
                // Expects "x,y,z" and follows the same parsing rules as GetVector2.
                def = new Vector3(Convert.ToSingle(vs[0].Trim(), CultureInfo.InvariantCulture), Convert.ToSingle(vs[1].Trim(), CultureInfo.InvariantCulture), Convert.ToSingle(vs[2].Trim(), CultureInfo.InvariantCulture));
            }
            return def;
        }
        public void Set(string key, Vector3 value)
        {
            Set(key, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", value.x, value.y, value.z));
        }

        public Vector2Int GetVector2Int(string key, Vector2Int def)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                var vs = val.Split(',');
                // The integers are parsed with Convert.ToInt32 without a culture; Set(Vector2Int)
                // writes plain "x,y" to match.
                def = new Vector2Int(Convert.ToInt32(vs[0].Trim()), Convert.ToInt32(vs[1].Trim()));
            }
            return def;
        }
        public void Set(string key, Vector2Int value)
        {
            Set(key, value.x + "," + value.y);
        }

        public Vector3Int GetVector3Int(string key, Vector3Int def)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                var vs = val.Split(',');
                def = new Vector3Int(Convert.ToInt32(vs[0].Trim()), Convert.ToInt32(vs[1].Trim()), Convert.ToInt32(vs[2].Trim()));
            }
            return def;
        }
        public void Set(string key, Vector3Int value)
        {
            Set(key, value.x + "," + value.y + "," + value.z);
        }

        public Color GetColor(string key, Color def)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                var vs = val.Split(',');
                // Expects four float components r,g,b,a in the invariant format that Set(Color)
                // writes.
                def = new Color(Convert.ToSingle(vs[0].Trim(), CultureInfo.InvariantCulture), Convert.ToSingle(vs[1].Trim(), CultureInfo.InvariantCulture), Convert.ToSingle(vs[2].Trim(), CultureInfo.InvariantCulture), Convert.ToSingle(vs[3].Trim(), CultureInfo.InvariantCulture));
            }
            return def;
        }
        public void Set(string key, Color value)
        {
            Set(key, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", value.r, value.g, value.b, value.a));
        }

        public Color32 GetColor32(string key, Color32 def)
        {
            string val = string.Empty;
            if (dictConfig.TryGetValue(key, out val))
            {
                var vs = val.Split(',');
                // Each component is parsed as an int and then cast to byte. In an unchecked
                // context an out-of-range number wraps, so 300 becomes 44.
                def = new Color32((byte)Convert.ToInt32(vs[0].Trim()), (byte)Convert.ToInt32(vs[1].Trim()), (byte)Convert.ToInt32(vs[2].Trim()), (byte)Convert.ToInt32(vs[3].Trim()));
            }
            return def;
        }
        public void Set(string key, Color32 value)
        {
            // Joins the byte components as "r,g,b,a", which GetColor32 splits back apart.
            Set(key, value.r + "," + value.g + "," + value.b + "," + value.a);
        }

        #endregion
    }
}
