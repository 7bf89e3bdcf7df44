/*
 * Stores a table column by column: each key names a column and maps to a list of values, and a row
 * is the set of entries at the same position across all columns. Rows are added whole, and the
 * public row and column numbers start at 1 and are shifted to list indexes internally. Tables can
 * be built from key lists, nested lists, an OCell, or a delimited string whose first row is the
 * header, and can be written back to text, sliced by row range, converted to other key and value
 * types, or turned into an OCell.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Origami.Collections
{
    public class OTable<TKey, TValue>
    {
        /// <summary>
        /// _keys fixes the column order while _table holds the values; both must name the same
        /// keys, which InitTable sets up.
        /// </summary>
        List<TKey> _keys = new List<TKey>();
        Dictionary<TKey, List<TValue>> _table = new Dictionary<TKey, List<TValue>>();

        public OTable(List<TKey> keys)
        {
            InitTable(keys);
        }

        public OTable(List<TKey> keys, OCell<TValue> datas)
            : this(keys)
        {
            AddRows(datas);
        }

        public OTable(List<TKey> keys, List<List<TValue>> datas)
           : this(keys)
        {
            AddRows(datas);
        }

        /// <summary>
        /// The string constructors pass RemoveEmptyEntries to the splitting helpers unless another
        /// option is given.
        /// </summary>
        public OTable(string allinfo, string rowSub, string columnSub)
        {
            CreatTableByString(allinfo, rowSub, columnSub, StringSplitOptions.RemoveEmptyEntries);
        }

        public OTable(string allinfo, string rowSub, string columnSub, StringSplitOptions stringSplitOption)
        {
            CreatTableByString(allinfo, rowSub, columnSub, stringSplitOption);
        }

        void CreatTableByString(string allinfo, string rowSub, string columnSub, StringSplitOptions stringSplitOption)
        {
            // The header is everything before the first rowSub and content starts right after it.
            // With no rowSub the table stays with no columns.
            int index = allinfo.IndexOf(rowSub);
            if (index < 0)
            {
                return;
            }
            string title = allinfo.Substring(0, index);
            string content = allinfo.Substring(index + rowSub.Length);

            InitTable(OList.CreateList<TKey>(title, new string[] { columnSub }, stringSplitOption));
            AddRows(new OCell<TValue>(content, rowSub, columnSub, stringSplitOption));
        }


        /// <summary>
        /// Keeps the caller's list itself as _keys rather than a copy, so the sliced tables built
        /// from _keys share it. A duplicate key makes Dictionary.Add throw ArgumentException, as
        /// does calling this again with a key already present.
        /// </summary>
        public void InitTable(List<TKey> keys)
        {
            _keys = keys;
            for (int i = 0; i < _keys.Count; i++)
            {
                _table.Add(_keys[i], new List<TValue>());
            }
        }

        public List<TKey> Keys
        {
            get
            {
                return _keys;
            }
        }

        public void AddRow(List<TValue> rowValue)
        {
            // A row whose length differs from the column count is ignored without error, so a row
            // is never stored in only some columns.
            if (rowValue.Count != ColumnCount)
            {
                return;
            }
            else
            {
                for (int i = 0; i < _keys.Count; i++)
                {
                    _table[_keys[i]].Add(rowValue[i]);
                }
            }
        }

        public void AddRows(List<List<TValue>> rowDatas)
        {
            for (int i = 0; i < rowDatas.Count; i ++ )
            {
                AddRow(rowDatas[i]);
            }
        }

        public void AddRows(OCell<TValue> rowData)
        {
            AddRows(rowData.CellToList());
        }

        /// <summary>
        /// rowNum is 1-based; each column drops its entry at rowNum - 1, so the row leaves every
        /// column and later rows shift up by one.
        /// </summary>
        public void RemoveRowAt(int rowNum)
        {
            for (int i = 0; i < _keys.Count; i++)
            {
                _table[_keys[i]].RemoveAt(rowNum - 1);
            }
        }

        /// <summary>
        /// Empties every column but keeps the keys, so ColumnCount is unchanged and RowCount
        /// becomes 0.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < _keys.Count; i++)
            {
                _table[_keys[i]].Clear();
            }
        }

        /// <summary>
        /// 计算行数(注意，默认计算第一列的行数)
        /// </summary>
        public int RowCount
        {
            get
            {
                // With no columns there is no first column to measure, so 0 is returned.
                if (_keys.Count == 0)
                {
                    return 0;
                }
                return _table[_keys[0]].Count;
            }
        }

        public int ColumnCount
        {
            get
            {
                return _keys.Count;
            }
        }

        /// <summary>
        /// rowNum is 1-based and values come out in key order, so GetRow(1) lists the first entry
        /// of every column.
        /// </summary>
        public List<TValue> GetRow(int rowNum)
        {
            List<TValue> listValue = new List<TValue>();
            for (int i = 0; i < _keys.Count; i++)
            {
                listValue.Add(this[_keys[i],rowNum]);
            }
            return listValue;
        }

        /// <summary>
        ///按列名,获取单值
        /// </summary>
        /// <param name="key">列名</param>
        /// <param name="rowNum">行id</param>
        /// <returns></returns>
        public TValue this[TKey key,int rowNum]
        {
            get
            {
                return _table[key][rowNum - 1];
            }
            set 
            {
                _table[key][rowNum - 1] = value;
            }
        }

        /// <summary>
        /// Both numbers are 1-based and the row comes first, unlike the key indexer: this[2, 3]
        /// reads the second value of the third column.
        /// </summary>
        public TValue this[int rowNum,int columnNum]
        {
            get
            {
                    return _table[_keys[columnNum - 1]][rowNum - 1];
            }
            set 
            {
                _table[_keys[columnNum - 1]][rowNum - 1] = value; 
            }
        }



        /// <summary>
        /// startRow is 1-based and is turned into an index before OList slices each column; every
        /// SubTable method gives the new table the same key list instance.
        /// </summary>
        public OTable<TKey, TValue> SubTableByIndex(int startRow)
        {
            OTable<TKey, TValue> newTable = new OTable<TKey, TValue>(_keys);
            for (int i = 0; i < _keys.Count; i++)
            {
                List<TValue> list = _table[_keys[i]];
                newTable._table[_keys[i]] = OList.SubListByIndex(list, startRow - 1);
            }
            return newTable;
        }

        public OTable<TKey, TValue> SubTableByIndex(int startRow, int endRow)
        {
            OTable<TKey, TValue> newTable = new OTable<TKey, TValue>(_keys);
            for (int i = 0; i < _keys.Count; i++)
            {
                List<TValue> list = _table[_keys[i]];
                newTable._table[_keys[i]] = OList.SubListByIndex(list, startRow - 1, endRow - 1);
            }
            return newTable;
        }

        public OTable<TKey, TValue> SubTableByNum(int startRow, int count)
        {
            OTable<TKey, TValue> newTable = new OTable<TKey, TValue>(_keys);
            for (int i = 0; i < _keys.Count; i++)
            {
                List<TValue> list = _table[_keys[i]];
                newTable._table[_keys[i]] = OList.SubListByNum(list, startRow - 1, count);
            }
            return newTable;
        }

        /// <summary>
        /// k separates cells and r separates rows, with neither after the last one: keys A,B and
        /// rows (1,2),(3,4) with "," and ";" and a title give "A,B;1,2;3,4". With a title and no
        /// rows the text ends with r.
        /// </summary>
        public string TableToString(string k,string r,bool hasTitle = false)
        {
            if (_keys.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder tempSb = new StringBuilder();

            if(hasTitle)
            {
                int lenj1 = _keys.Count - 1;
                for (int j = 0; j < _keys.Count; j++)
                {
                    TKey t = _keys[j];
                    tempSb.Append(t);
                    if(j != lenj1 )
                        tempSb.Append(k);
                }

                tempSb.Append(r);
            }


            int lenInfo = RowCount - 1;
            for (int i = 0; i < RowCount; i++)
            {
                int lenj = _keys.Count-1;
                for (int j = 0; j < _keys.Count; j++)
                {
                    var item = _table[_keys[j]][i];
                    tempSb.Append(item);
                    if (j!= lenj)
                    tempSb.Append(k);
                }
                if(i != lenInfo)
                tempSb.Append(r);
            }
            return tempSb.ToString();
        }

        /// <summary>
        /// Same layout, but each key and cell goes through AppendFormat, which receives it as {0};
        /// the format "[{0}]" turns a title row into "[A],[B]".
        /// </summary>
        public string TableToString(string k, string r,string format, bool hasTitle = false)
        {
            if (_keys.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder tempSb = new StringBuilder();

            if (hasTitle)
            {
                int lenj1 = _keys.Count - 1;
                for (int j = 0; j < _keys.Count; j++)
                {
                    TKey t = _keys[j];
                    tempSb.AppendFormat(format, t);
                    if (j != lenj1)
                        tempSb.Append(k);
                }

                tempSb.Append(r);
            }

            int lenInfo = RowCount - 1;
            for (int i = 0; i < RowCount; i++)
            {
                int lenj = _keys.Count - 1;
                for (int j = 0; j < _keys.Count; j++)
                {
                    var item = _table[_keys[j]][i];
                    tempSb.AppendFormat(format, item);
                    if (j != lenj)
                        tempSb.Append(k);
                }
                if (i != lenInfo)
                    tempSb.Append(r);
            }
            return tempSb.ToString();
        }

        /// <summary>
        /// Converts the key list and each column with OList.ListToType, pairing the i-th converted
        /// key with the i-th original column, so key order decides which column lands under which
        /// new key; converted keys that collide make the new table's constructor throw.
        /// </summary>
        public OTable<TKey2,TValue2> TableToType<TKey2, TValue2>()
        {
            List<TKey2> list = null;
            OList.ListToType<TKey, TKey2>(_keys, ref list);
            OTable<TKey2, TValue2> newTable = new OTable<TKey2, TValue2>(list);
            for (int i = 0; i < newTable._keys.Count; i++)
            {
                List<TValue2> listT;
                listT = newTable._table[newTable._keys[i]];
                OList.ListToType<TValue, TValue2>(_table[_keys[i]], ref listT);
                newTable._table[newTable._keys[i]] = listT;
            }
            return newTable;
        }

        public OCell<TValue> TableToCell()
        {
            OCell<TValue> temp = new OCell<TValue>();
            for (int i = 0; i < RowCount; i++)
            {
                // GetRow is 1-based, hence i + 1.
                temp.AddRow(GetRow(i + 1));
            }
            return temp ;
        }
    }
}
