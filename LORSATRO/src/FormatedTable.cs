using System.Collections.Generic;

namespace LORSATRO
{
    /// <summary>
    /// A device table decoded into text: one string a cell, rows in the order read, column names
    /// from the table's C: parameters, and row names from its R: parameters (null when it has
    /// none).
    /// </summary>
    public class FormatedTable
    {
        private readonly List<string[]> rows;

        public FormatedTable(string[] columnNames, string[] rowNames, List<string[]> rows)
        {
            ColumnNames = columnNames;
            RowNames = rowNames;
            this.rows = rows;
        }

        public string[] ColumnNames { get; }
        public string[] RowNames { get; }
        public int ColumnCount { get { return ColumnNames.Length; } }
        public int RowCount { get { return rows.Count; } }
        public IEnumerable<string[]> Rows { get { return rows; } }

        public string[][] getValues()
        {
            return rows.ToArray();
        }
    }
}
