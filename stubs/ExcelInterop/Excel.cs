// Stand-in for Microsoft.Office.Interop.Excel, the interop assembly of the Excel host program,
// which cannot be had here. A workbook keeps the text written into its cells; SaveCopyAs writes
// them to the file as comma-separated lines, one line per row. Formatting is accepted and not kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet = -4167 }
    public enum XlHAlign { xlHAlignCenter = -4108 }
    public enum XlVAlign { xlVAlignCenter = -4108 }

    public class Application
    {
        private readonly Workbooks _workbooks = new Workbooks();
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get { return _workbooks; } }
        public void Quit() { }
    }

    public class Workbooks
    {
        public Workbook Add(object template) { return new Workbook(); }
        public void Close() { }
    }

    public class Workbook
    {
        private readonly Sheets _worksheets = new Sheets();
        public bool Saved { get; set; }
        public Sheets Worksheets { get { return _worksheets; } }

        /// <summary>Writes every sheet's cells to the file, rows in order, blank cells empty.</summary>
        public void SaveCopyAs(object fileName)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Worksheet sheet in _worksheets.Items)
            {
                var cells = sheet.Values;
                int rows = cells.Count == 0 ? 0 : cells.Keys.Max(k => k.Item1);
                int cols = cells.Count == 0 ? 0 : cells.Keys.Max(k => k.Item2);
                for (int r = 1; r <= rows; r++)
                {
                    string[] line = new string[cols];
                    for (int c = 1; c <= cols; c++)
                    {
                        string v;
                        cells.TryGetValue(Tuple.Create(r, c), out v);
                        line[c - 1] = v != null && (v.Contains(",") || v.Contains("\"")) ? "\"" + v.Replace("\"", "\"\"") + "\"" : v;
                    }
                    sb.Append(string.Join(",", line)).Append("\r\n");
                }
            }
            File.WriteAllText(fileName.ToString(), sb.ToString(), Encoding.UTF8);
        }

        public void Close(object saveChanges, object fileName, object routeWorkbook) { }
    }

    /// <summary>The sheets of a workbook, numbered from 1; a new workbook has one.</summary>
    public class Sheets
    {
        internal readonly List<Worksheet> Items = new List<Worksheet> { new Worksheet() };
        public object this[object index] { get { return Items[Convert.ToInt32(index) - 1]; } }
    }

    public class Worksheet
    {
        internal readonly Dictionary<Tuple<int, int>, string> Values = new Dictionary<Tuple<int, int>, string>();
        public string Name { get; set; }
        public Range Cells { get { return new Range(this, 0, 0); } }
    }

    /// <summary>One cell (row and column from 1), or all cells of a sheet (row and column 0).</summary>
    public class Range
    {
        private readonly Worksheet _sheet;
        private readonly int _row, _column;
        private readonly Interior _interior = new Interior();
        private readonly Font _font = new Font();

        internal Range(Worksheet sheet, int row, int column) { _sheet = sheet; _row = row; _column = column; }

        /// <summary>Reading gives the cell; assigning stores the value as the cell's text.</summary>
        public dynamic this[object row, object column]
        {
            get { return new Range(_sheet, Convert.ToInt32(row) + _row, Convert.ToInt32(column) + _column); }
            set { _sheet.Values[Tuple.Create(Convert.ToInt32(row) + _row, Convert.ToInt32(column) + _column)] = Convert.ToString((object)value); }
        }

        public Range Columns { get { return this; } }
        public Interior Interior { get { return _interior; } }
        public Font Font { get { return _font; } }
        public object HorizontalAlignment { get; set; }
        public object VerticalAlignment { get; set; }
        public object AutoFit() { return true; }
    }

    public class Interior
    {
        public object ColorIndex { get; set; }
    }

    public class Font
    {
        public object Bold { get; set; }
        public object Color { get; set; }
        public object Name { get; set; }
        public object Size { get; set; }
    }
}
