using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;

namespace Origami.Collections
{
    public class OString
    {
        static MatchEvaluator hk;
        protected string o_data = string.Empty;
        public OString(string d)
        {
            o_data = d;
        }
        public static string Substring(string info,string start)
        {
            return Substring(info,start,string.Empty);
        }
        /// <summary>
        /// Uses the last occurrence of both markers: for "a[b]c[d]e" with "[" and "]", _start is 5
        /// + 1 = 6 and _end is 7, giving "d". An empty or absent start reads from the beginning, an
        /// empty or absent end reads to the end, and an end that lies before the start gives an
        /// empty string.
        /// </summary>
        public static string Substring(string info, string start,string end)
        {
            int _start = start == string.Empty? -1 :  info.LastIndexOf(start);
            int _end = end == string.Empty? -1 : info.LastIndexOf(end);

            if (_start < 0)
            {
                _start = 0;
            }
            else
            {
                _start += start.Length;
            }

            if (_end<0)
            {
                _end = info.Length;
            }

            if (_end < _start)
            {
                return string.Empty;
            }

            return info.Substring(_start, _end - _start);
        }

        /// <summary>
        /// Swaps every occurrence of the whole start+inner+end span, not only the last one: in
        /// "x=[1];y=[1]" with "[" and "]" both spans change.
        /// </summary>
        public static string Replace(string info,string start,string end,string newInfo)
        {
            string replace = Substring(info, start, end);
            return info.Replace(start + replace + end, start + newInfo + end);
        }



        /// <summary>
        /// 是否有中文
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool HasCN(string s)
        {
            foreach (char c in s)
            {
                if (c >= 0x4e00 && c <= 0x9fa5)
                return true;
            }
            return false; 
        }


        public static string ToChinese(string cod)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < cod.Length; i+=6)
            {
                sb.Append(ToCn(cod.Substring(i, 6)));
            }
            return sb.ToString();
        }

        private static string ToCn(string cod)
        {
            Regex regex = new Regex(@"\\u(\w{4})");
            string result = regex.Replace(cod, m =>
            {
                string value = m.Groups[1].Value;
                string b = ((char)int.Parse(value, NumberStyles.HexNumber)).ToString();
                return b;
            });
            return result;
        }


        /// <summary>
        /// 把汉字转换成Unicode码的形式
        /// </summary>
        /// <param name="chinese">要转换的字符</param>
        /// <returns>Unicode码形式，格式，\u1234\u1234</returns>
        public static string ToUnicode(string chinese)
        {
            byte[] array = Encoding.Unicode.GetBytes(chinese);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < array.Length; i += 2)
            {
                stringBuilder.AppendFormat("\\u{0}{1}", array[i + 1].ToString("x").PadLeft(2, '0'), array[i].ToString("x").PadLeft(2, '0'));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Accepts only true or false text, in any letter case; anything else throws
        /// FormatException.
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
        /// The integer converters use the current culture and throw FormatException on empty or
        /// non-numeric text and OverflowException when the value is out of range.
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
        /// The invariant culture makes "1.5" parse the same on locales that use a comma as decimal
        /// separator.
        /// </summary>
        public static Single ToSingle(string s)
        {
            return Convert.ToSingle(s, CultureInfo.InvariantCulture);
        }

        public static List<OString> ToList(string s,string p)
        {
            List<OString> data = new List<OString>();
            // Null or empty input gives an empty list, not one empty item; otherwise
            // StringSplitOptions.None keeps empty items, so "a||b" split on "|" gives three.
            if (string.IsNullOrEmpty(s))
            {
                return data;
            }
            string[] array = s.Split(new string[] { p }, StringSplitOptions.None);
            for (int i = 0; i < array.Length; i++)
            {
                data.Add(new OString(array[i]));
            }
            return data;
        }

        /// <summary>
        /// Has no empty check: null data throws, and an empty string gives one entry without pro,
        /// which is skipped.
        /// </summary>
        public static Dictionary<string,OString> ToDict(string data,string p,string pro)
        {
            string[] array = data.Split(new string[] { p }, StringSplitOptions.None);
            Dictionary<string, OString> dict = new Dictionary<string, OString>();
            for (int i = 0; i < array.Length; i ++)
            {
                // Splits each entry at its first pro, so "a=1;b=x=2" with ";" and "=" maps a to
                // "1" and b to "x=2"; entries without pro are dropped.
                int index = array[i].IndexOf(pro);
                if (index < 0)
                {
                    continue;
                }
                // The value starts one character after the match, so pro is treated as one
                // character long; a repeated key makes Dictionary.Add throw ArgumentException.
                dict.Add(array[i].Substring(0, index), new OString(array[i].Substring(index + 1)));
            }
            return dict;
        }

        public static OString_Data ToKeyData(string data, string p, string pro)
       {
           return new OString_Data(ToDict(data,p,pro));
       }

        public static List<string> ToListString(string s, string p)
        {
            List<string> data = new List<string>();
            if (string.IsNullOrEmpty(s))
            {
                return data;
            }
            string[] array = s.Split(new string[] { p }, StringSplitOptions.None);
            for (int i = 0; i < array.Length; i++)
            {
                data.Add(array[i]);
            }
            return data;
        }

        public static List<Single> ToListSingle(string s, string p)
        {
            List<Single> data = new List<Single>();
            if (string.IsNullOrEmpty(s))
            {
                return data;
            }
            string[] array = s.Split(new string[] { p }, StringSplitOptions.None);
            for (int i = 0; i < array.Length; i++)
            {
                // One empty or malformed item, such as the middle of "1||2", makes the whole call
                // throw; ToListInt32 behaves the same.
                data.Add(ToSingle(array[i]));
            }
            return data;
        }

        public static List<int> ToListInt32(string s, string p)
        {
            List<int> data = new List<int>();
            if (string.IsNullOrEmpty(s))
            {
                return data;
            }
            string[] array = s.Split(new string[] { p }, StringSplitOptions.None);
            for (int i = 0; i < array.Length; i++)
            {
                data.Add(ToInt32(array[i]));
            }
            return data;
        }

        public List<OString> ToList(string p)
        {
            return ToList(o_data, p);
        }

        public int ToInt32()
        {
            return ToInt32(o_data);
        }

        public short ToInt16()
        {
            return ToInt16(o_data);
        }

        public long ToInt64()
        {
            return ToInt64(o_data);
        }

        public float ToSingle()
        {
            return ToSingle(o_data);
        }

        public bool ToBoolean()
        {
            return ToBoolean(o_data);
        }

        public override string ToString()
        {
            return o_data;
        }

        public List<string> ToListString(string p)
        {
            return ToListString(o_data, p);
        }

        public List<Single> ToListSingle(string p)
        {
            return ToListSingle(o_data, p);
        }

        public List<int> ToListInt32(string p)
        {
            return ToListInt32(o_data, p);
        }

        public Dictionary<string, OString> ToDict(string p,string pro)
        {
            return ToDict(o_data, p, pro);
        }

        public OString_Data ToKeyData(string p, string pro)
        {
            return ToKeyData(o_data, p, pro);
        }
    }

    /// <summary>
    /// o_data is the dictionary passed in, not a copy, so changes through either reference show in
    /// both.
    /// </summary>
    public class OString_Data
    {

        public Dictionary<string,OString> o_data;
        public OString_Data(Dictionary<string,OString> data)
        {
            o_data = data;
        }
        public int DataNum
        {
            get
            {
                return o_data.Count;
            }
        }

        OString _temp;
        /// <summary>
        /// Each Get overload returns def when the key is missing or maps to null; otherwise it
        /// parses the stored text with the converter for def's type, so bad text throws instead of
        /// falling back. With {"hp":"10"}, Get("hp", 0) gives 10 and Get("mp", 5) gives 5.
        /// </summary>
        public int Get(string k,int def)
        {
            _temp = null;
            o_data.TryGetValue(k, out _temp);
            if(_temp != null)
            {
                def = _temp.ToInt32();
            }
            return def;
        }
        public Int64 Get(string k, Int64 def)
        {
            _temp = null;
            o_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToInt64();
            }
            return def;
        }

        public short Get(string k, short def)
        {
            _temp = null;
            o_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToInt16();
            }
            return def;
        }

        public bool Get(string k, bool def)
        {
            _temp = null;
            o_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToBoolean();
            }
            return def;
        }

        /// <summary>
        /// List overloads split on sp, "|" by default, so "1|2|3" gives [1,2,3]; a stored empty
        /// string gives an empty list, not def.
        /// </summary>
        public List<int> Get(string k, List<int> def, string sp = "|")
        {
            _temp = null;
            o_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToListInt32(sp);
            }
            return def;
        }

        public List<Single> Get(string k, List<Single> def, string sp = "|")
        {
            _temp = null;
            o_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToListSingle(sp);
            }
            return def;
        }

        public List<string> Get(string k, List<string> def, string sp = "|")
        {
            _temp = null;
            o_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToListString(sp);
            }
            return def;
        }

        public Single Get(string k, Single def)
        {
            _temp = null;
            o_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToSingle();
            }
            return def;
        }

        public string Get(string k, string def)
        {
            _temp = null;
            o_data.TryGetValue(k, out _temp);
            if (_temp != null)
            {
                def = _temp.ToString();
            }
            return def;
        }
    }
}
