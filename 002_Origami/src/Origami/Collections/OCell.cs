/*
 * Holds a table of T as a list of rows, built from an existing list of lists or by splitting a
 * string into rows and then into cells. The indexer, row removal and sub-table methods count rows
 * and columns from 1 and subtract 1 before reaching the inner lists. AddRow enforces width: once a
 * first row exists, a row of another length is dropped without notice. The table can be written
 * back to a string with chosen separators, or converted cell by cell to another element type.
 */
using System.Collections.Generic;
using System.Text;
using System;

namespace Origami.Collections
{
    /// <summary>
    /// 单元格
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class OCell<T>
    {
        /// <summary>
        /// The outer list holds rows and each inner list holds the cells of one row; the first row
        /// fixes ColumnCount.
        /// </summary>
        List<List<T>> _cell = new List<List<T>>();

        public OCell() { }

        /// <summary>
        /// Keeps the given list itself, without copying it and without the width check that AddRow
        /// applies.
        /// </summary>
        public OCell(List<List<T>> data)
        {
            _cell = data;
        }

        public OCell(string data, string row, string column)
        {
            CreatCellByString(data, column, row);
        }

        public OCell(string data, string row, string column, StringSplitOptions stringSplitOption)
        {
            CreatCellByString(data, column, row, stringSplitOption);
        }



        /// <summary>
        /// Splits the text into rows, then each row into cells of T through OList.CreateList. Rows
        /// that are empty strings are skipped, which matters when the split option keeps empty
        /// entries. Each row goes through AddRow, so a row whose cell count differs from the first
        /// row's is discarded.
        /// </summary>
        void CreatCellByString(string data, string column, string row, StringSplitOptions stringSplitOption = StringSplitOptions.RemoveEmptyEntries)
        {
            var rows = data.Split(new string[] { row }, stringSplitOption);
            for (int i = 0; i < rows.Length; i++)
            {
                if (rows[i] == string.Empty)
                    continue;
                var cell = OList.CreateList<T>(rows[i], new string[] { column }, stringSplitOption);
                AddRow(cell);
            }
        }

        /// <summary>
        /// One-based: this[1, 1] reaches _cell[0][0], and an index of 0 or less throws from the
        /// list.
        /// </summary>
        public T this[int rowNum, int columnNum]
        {
            get { return _cell[rowNum - 1][columnNum - 1]; }
            set { _cell[rowNum - 1][columnNum - 1] = value; }
        }

        /// <summary>
        /// 取子表 第一行为1
        /// </summary>
        /// <param name="startRow"></param>
        /// <returns></returns>
        public OCell<T> SubTableByIndex(int startRow)
        {
            // startRow is one-based and is shifted to a zero-based index before it is passed to
            // OList.
            return new OCell<T>(OList.SubListByIndex(_cell, startRow - 1));
        }

        public OCell<T> SubTableByIndex(int startRow, int endRow)
        {
            return new OCell<T>(OList.SubListByIndex(_cell, startRow - 1, endRow - 1));
        }

        public OCell<T> SubTableByNum(int startRow, int count)
        {
            return new OCell<T>(OList.SubListByNum(_cell, startRow - 1, count));
        }

        public int ColumnCount
        {
            get
            {
                // Width is read from the first row only, so rows supplied through the list
                // constructor may have other lengths.
                if (RowCount > 0)
                {
                    return _cell[0].Count;
                }
                return 0;
            }
        }
        public int RowCount { get { return _cell.Count; } }

        public void AddRow(params T[] values)
        {
            AddRow(new List<T>(values));
        }

        public void AddRow(List<T> values)
        {
            var columnCount = ColumnCount;
            // A row is added only when the table is empty or the row's length equals ColumnCount.
            // For example, in a 3-column table a 2-item row is ignored and the method still
            // returns normally.
            if (columnCount == 0 || values.Count == columnCount)
            {
                _cell.Add(values);
            }
        }

        public void Clear()
        {
            _cell.Clear();
        }

        public void RemoveRowAt(int rowNum)
        {
            _cell.RemoveAt(rowNum - 1);
        }

        /// <summary>
        /// Puts k between the cells of a row and r between rows, with no separator after the last
        /// cell or the last row. Rows [1,2] and [3] with k "," and r ";" give "1,2;3", and an empty
        /// table gives an empty string.
        /// </summary>
        public string CellToString(string k, string r)
        {
            if (RowCount == 0)
                return string.Empty;
            var stringBuilder = new StringBuilder();
            var rowMinIndex = _cell.Count - 1;
            for (int i = 0; i < _cell.Count; i++)
            {
                var row = _cell[i];
                var minIndex = row.Count - 1;
                for (int j = 0; j < row.Count; j++)
                {
                    var elem = row[j];
                    stringBuilder.Append(elem);
                    if (j == minIndex)
                        continue;
                    stringBuilder.Append(k);
                }
                if (i == rowMinIndex)
                    continue;
                stringBuilder.Append(r);
            }
            return stringBuilder.ToString();
        }

        public string CellToString(string k, string r, string format)
        {
            if (RowCount == 0)
                return string.Empty;
            var stringBuilder = new StringBuilder();
            var rowMinIndex = _cell.Count - 1;
            for (int i = 0; i < _cell.Count; i++)
            {
                var row = _cell[i];
                var minIndex = row.Count - 1;
                for (int j = 0; j < row.Count; j++)
                {
                    var elem = row[j];
                    // Each cell is written through AppendFormat, so format must contain a
                    // placeholder such as "{0:F2}" for the cell's value to appear.
                    stringBuilder.AppendFormat(format, elem);
                    if (j == minIndex)
                        continue;
                    stringBuilder.Append(k);
                }
                if (i == rowMinIndex)
                    continue;
                stringBuilder.Append(r);
            }
            return stringBuilder.ToString();
        }

        public OCell<T2> CellToType<T2>()
        {
            var newOCell = new OCell<T2>();
            var type = typeof(T2);
            for (int i = 0; i < _cell.Count; i++)
            {
                var newList = new List<T2>();
                for (int j = 0; j < _cell[i].Count; j++)
                {
                    var value = _cell[i][j];
                    // Convert.ChangeType throws when a value cannot become T2. The new rows go
                    // through AddRow, so the width rule also applies to the copy.
                    newList.Add((T2)Convert.ChangeType(value, type));
                }
                newOCell.AddRow(newList);
            }
            return newOCell;
        }

        public List<List<T>> CellToList()
        {
            // Returns the inner list itself, so changes made to it change this table.
            return _cell;
        }
    }
}
