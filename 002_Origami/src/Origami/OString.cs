/*
 * Parses delimited text into numbers, booleans, lists, vectors, colours and key-value maps.
 * OString holds one raw string and passes each instance call to the static parser of the same
 * name. ToDict and ToKeyData split the text into pieces, cut each piece at a key marker and wrap
 * every value in its own OString. OString_Data then looks up keys and converts each value to the
 * type of the default passed in. Integers and booleans go through Convert with the current
 * culture, while floats always use the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Origami
{
    public class OString
    {
        /// <summary>
        /// Raw text that every instance conversion works on; the constructor stores it as given.
        /// </summary>
        protected string m_data = string.Empty;

        public OString(string d)
        {
            this.m_data = d;
        }

        #region 与格式匹配_


        /// <summary>
        /// Convert accepts "True" or "false" in any case and gives false for null; other text, such
        /// as "1", throws FormatException.
        /// </summary>
        public static bool ToBoolean(string s)
        {
            return Convert.ToBoolean(s);
        }
        public static Int16 ToInt16(string s)
        {
            return Convert.ToInt16(s);
        }
        /// <summary>
        /// Null gives 0; non-numeric text throws FormatException and out-of-range text throws
        /// OverflowException. The 16-bit and 64-bit variants differ only in range.
        /// </summary>
        public static Int32 ToInt32(string s)
        {
            return Convert.ToInt32(s);
        }
        public static Int64 ToInt64(string s)
        {
            return Convert.ToInt64(s);
        }
        /// <summary>
        /// The invariant culture means "." is always the decimal separator, whatever the machine's
        /// locale.
        /// </summary>
        public static float ToSingle(string s)
        {
            return Convert.ToSingle(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null or empty input returns an empty list, not a list with one empty item. Empty pieces
        /// are kept: "a||b" split on "|" gives "a", "" and "b".
        /// </summary>
        public static List<OString> ToList(string s, string p)
        {
            List<OString> ret = new List<OString>();
            if (string.IsNullOrEmpty(s))
            {
                return ret;
            }

            string[] _tModelID = s.Split(new string[] { p }, StringSplitOptions.None);
            for (int i = 0; i < _tModelID.Length; i++)
            {

                ret.Add(new OString(_tModelID[i]));
            }
            return ret;
        }
        /// <summary>
        /// data must not be null, since Split is called on it directly. Example: "hp=10;name=a"
        /// with p ";" and pro "=" gives hp → "10" and name → "a". Pieces without pro are skipped,
        /// and a repeated key makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public static Dictionary<string, OString> ToDict(string data, string p, string pro)
        {
            string[] _tModelID = data.Split(new string[] { p }, StringSplitOptions.None);
            Dictionary<string, OString> _dict = new Dictionary<string, OString>();
            for (int i = 0; i < _tModelID.Length; i++)
            {
                // Only the first pro counts, so "a=b=c" gives key "a" and value "b=c"; the value
                // starts one character after the marker's index.
                int index = _tModelID[i].IndexOf(pro);
                if (index < 0)
                    continue;
                string key = _tModelID[i].Substring(0, index);
                string value = _tModelID[i].Substring(index + 1);
                _dict.Add(key, new OString(value));
            }
            return _dict;
        }

        public static OString_Data ToKeyData(string data, string p, string pro)
        {
            return new OString_Data(ToDict(data, p, pro));
        }

        public static List<string> ToListString(string s, string p)
        {
            List<string> ret = new List<string>();
            if (string.IsNullOrEmpty(s))
            {
                return ret;
            }

            string[] _tModelID = s.Split(new string[] { p }, StringSplitOptions.None);
            for (int i = 0; i < _tModelID.Length; i++)
            {

                ret.Add(_tModelID[i]);
            }
            return ret;
        }
        /// <summary>
        /// Each piece goes through ToSingle, so an empty piece, such as the middle of "1||2",
        /// throws FormatException.
        /// </summary>
        public static List<float> ToListSingle(string s, string p)
        {
            List<float> ret = new List<float>();
            if (string.IsNullOrEmpty(s))
            {
                return ret;
            }

            string[] _tModelID = s.Split(new string[] { p }, StringSplitOptions.None);
            for (int i = 0; i < _tModelID.Length; i++)
            {

                ret.Add(OString.ToSingle(_tModelID[i]));
            }
            return ret;
        }
        /// <summary>
        /// Each piece is parsed with the current culture through ToInt32, so spaces around numbers
        /// are accepted but empty pieces throw.
        /// </summary>
        public static List<int> ToListInt32(string s, string p)
        {
            List<int> ret = new List<int>();

            if (string.IsNullOrEmpty(s))
            {
                return ret;
            }

            string[] _tModelID = s.Split(new string[] { p }, StringSplitOptions.None);
            for (int i = 0; i < _tModelID.Length; i++)
            {
                ret.Add(OString.ToInt32(_tModelID[i]));
            }
            return ret;
        }
        /// <summary>
        /// Needs at least two pieces; extra pieces are ignored, and fewer make the list indexer
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public static UnityEngine.Vector2 ToVector2(string s, string p)
        {
            var t = OString.ToListSingle(s, p);
            return new Vector2(t[0], t[1]);
        }
        public static UnityEngine.Vector3 ToVector3(string s, string p)
        {
            var t = OString.ToListSingle(s, p);
            return new Vector3(t[0], t[1], t[2]);
        }
        /// <summary>
        /// Components are integers from 0 to 255, divided by 255: "255,128,0" gives (1, about
        /// 0.502, 0) with alpha 1. A fourth piece sets alpha, and any later pieces are ignored.
        /// </summary>
        public static UnityEngine.Color ToColor(string s, string p)
        {
            var t = OString.ToListInt32(s, p);
            if (t.Count > 3)
            {
                return new UnityEngine.Color(t[0] / 255f, t[1] / 255f, t[2] / 255f, t[3] / 255f);
            }
            return new UnityEngine.Color(t[0] / 255f, t[1] / 255f, t[2] / 255f, 1f);
        }
        public List<OString> ToList(string p)
        {
            return OString.ToList(this.m_data, p);
        }
        public int ToInt32()
        {
            return OString.ToInt32(this.m_data);
        }
        public Int16 ToInt16()
        {
            return OString.ToInt16(this.m_data);
        }
        public Int64 ToInt64()
        {
            return OString.ToInt64(this.m_data);
        }
        public float ToSingle()
        {
            return OString.ToSingle(this.m_data);
        }
        public bool ToBoolean()
        {
            return OString.ToBoolean(this.m_data);
        }
        public override string ToString()
        {
            return this.m_data;
        }

        public List<string> ToListString(string p)
        {
            return ToListString(m_data, p);
        }
        public List<float> ToListSingle(string p)
        {
            return OString.ToListSingle(this.m_data, p);
        }
        public List<int> ToListInt32(string p)
        {
            return OString.ToListInt32(this.m_data, p);
        }
        public Vector2 ToVector2(string p)
        {
            return OString.ToVector2(this.m_data, p);
        }
        public Vector3 ToVector3(string p)
        {
            return OString.ToVector3(this.m_data, p);
        }
        public Color ToColor(string p)
        {
            return OString.ToColor(this.m_data, p);
        }

        public Dictionary<string, OString> ToDict(string p, string pro)
        {
            return ToDict(this.m_data, p, pro);
        }
        public OString_Data ToKeyData(string p, string pro)
        {
            return ToKeyData(this.m_data, p, pro);
        }
        #endregion
    }


    /// <summary>
    /// Typed lookups over a parsed map. Each Get returns def only when the key is missing; a value
    /// that is present but malformed throws from its conversion and does not fall back to def.
    /// </summary>
    public class OString_Data
    {
        /// <summary>
        /// Holds the same dictionary object the caller passed in, so changes made through either
        /// reference are seen by the other.
        /// </summary>
        public Dictionary<string, OString> m_data;
        /// <summary>
        /// Scratch slot reused by every Get and set to null before each lookup.
        /// </summary>
        private OString _temp;
        public OString_Data(Dictionary<string, OString> data)
        {
            m_data = data;
        }
        public int DataNum
        {
            get { return m_data.Count; }
        }
        public int Get(string k, int def)
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToInt32();
            }
            return def;
        }
        public long Get(string k, long def)
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToInt64();
            }
            return def;
        }
        public Int16 Get(string k, Int16 def)
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToInt16();
            }
            return def;
        }
        public bool Get(string k, bool def)
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToBoolean();
            }
            return def;
        }
        /// <summary>
        /// Colour and vector lookups default to "," between parts, and list lookups default to "|".
        /// </summary>
        public Color Get(string k, Color def, string sp = ",")
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToColor(sp);
            }
            return def;
        }
        public List<int> Get(string k, List<int> def, string sp = "|")
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToListInt32(sp);
            }
            return def;
        }
        public List<float> Get(string k, List<float> def, string sp = "|")
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToListSingle(sp);
            }
            return def;
        }
        public List<string> Get(string k, List<string> def, string sp = "|")
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToListString(sp);
            }
            return def;
        }
        public float Get(string k, float def)
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToSingle();
            }
            return def;
        }
        /// <summary>
        /// Returns the stored text unchanged, so a key with an empty value yields an empty string
        /// and not def.
        /// </summary>
        public string Get(string k, string def)
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToString();
            }
            return def;
        }
        public Vector2 Get(string k, Vector2 def, string sp = ",")
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToVector2(sp);
            }
            return def;
        }
        public Vector3 Get(string k, Vector3 def, string sp = ",")
        {
            _temp = null;
            m_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToVector3(sp);
            }
            return def;
        }
    }
}
