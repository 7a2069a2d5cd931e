// Stand-in for Microsoft Excel's interop assembly: Excel, the host program behind it, can't run here.
// It holds only the members that OldFileFinder calls; a workbook keeps the cells written to it
// and SaveAs writes them to a file as comma-separated lines, row 1 first: CSV is the only format it knows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass
    {
        public ApplicationClass()
        {
            Workbooks = new Workbooks(this);
        }

        public ApplicationClass Application { get { return this; } }
        public Workbooks Workbooks { get; private set; }
        public Workbook ActiveWorkbook { get; internal set; }
        public bool DisplayAlerts { get; set; }
        public Range Columns { get { return ActiveWorkbook.Sheet; } }
        public Range Cells { get { return ActiveWorkbook.Sheet; } }

        public void Quit()
        {
            ActiveWorkbook = null;
        }
    }

    public class Workbooks
    {
        private readonly ApplicationClass application;

        internal Workbooks(ApplicationClass application)
        {
            this.application = application;
        }

        public Workbook Add(object template)
        {
            application.ActiveWorkbook = new Workbook();
            return application.ActiveWorkbook;
        }
    }

    public class Workbook
    {
        internal readonly Range Sheet = new Range();

        public bool Saved { get; set; }

        public void SaveAs(object Filename, object FileFormat)
        {
            if (!XlFileFormat.xlCSV.Equals(FileFormat)) {
                throw new NotSupportedException("This stand-in saves only comma-separated text.");
            }
            int lastRow = Sheet.Values.Keys.Select(cell => cell.Item1).DefaultIfEmpty(0).Max();
            int lastColumn = Sheet.Values.Keys.Select(cell => cell.Item2).DefaultIfEmpty(0).Max();
            List<string> lines = new List<string>();
            for (int row = 1; row <= lastRow; row++) {
                List<string> fields = new List<string>();
                for (int column = 1; column <= lastColumn; column++) {
                    object value;
                    Sheet.Values.TryGetValue(Tuple.Create(row, column), out value);
                    string text = Convert.ToString(value);
                    if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0) {
                        text = "\"" + text.Replace("\"", "\"\"") + "\"";
                    }
                    fields.Add(text);
                }
                lines.Add(string.Join(",", fields));
            }
            File.WriteAllLines(Filename.ToString(), lines);
        }
    }

    public enum XlFileFormat
    {
        xlCSV
    }

    public class Range
    {
        internal readonly Dictionary<Tuple<int, int>, object> Values = new Dictionary<Tuple<int, int>, object>();

        /// <summary>
        /// Setting ColumnWidth only stores the value here, and the saved CSV carries no width; in
        /// Excel it resizes the columns.
        /// </summary>
        public object ColumnWidth { get; set; }

        /// <summary>
        /// Reading a cell gives its stored value, or null when it was never set, while Excel gives
        /// a Range object for that cell.
        /// </summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get {
                object value;
                Values.TryGetValue(Tuple.Create(Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex)), out value);
                return value;
            }
            set { Values[Tuple.Create(Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex))] = value; }
        }
    }
}
