// Stand-in for the ExcelDataReader.DataSet package (namespace ExcelDataReader): AsDataSet, which
// reads every sheet of an ExcelDataReader 3.x reader into a DataTable of a DataSet.
using System;
using System.Data;

namespace ExcelDataReader
{
    public class ExcelDataTableConfiguration
    {
        /// <summary>The first row gives the column names instead of being data.</summary>
        public bool UseHeaderRow { get; set; }
    }

    public class ExcelDataSetConfiguration
    {
        /// <summary>Called for each sheet, with the reader on that sheet.</summary>
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader self, ExcelDataSetConfiguration configuration = null)
        {
            var result = new DataSet();
            self.Reset();
            do
            {
                var tableConfig = configuration != null && configuration.ConfigureDataTable != null
                    ? configuration.ConfigureDataTable(self) : new ExcelDataTableConfiguration();
                var table = new DataTable(self.Name);
                bool first = true;
                while (self.Read())
                {
                    if (first)
                    {
                        for (int i = 0; i < self.FieldCount; i++)
                        {
                            object v = tableConfig.UseHeaderRow ? self.GetValue(i) : null;
                            string name = v == null || Convert.ToString(v).Length == 0 ? "Column" + i : Convert.ToString(v);
                            // Repeated header names get a number, as columns must have distinct names.
                            string unique = name;
                            for (int n = 1; table.Columns.Contains(unique); n++) unique = name + "_" + n;
                            table.Columns.Add(unique, typeof(object));
                        }
                        first = false;
                        if (tableConfig.UseHeaderRow) continue;
                    }
                    var row = table.NewRow();
                    for (int i = 0; i < Math.Min(self.FieldCount, table.Columns.Count); i++)
                        row[i] = self.GetValue(i) ?? DBNull.Value;
                    table.Rows.Add(row);
                }
                result.Tables.Add(table);
            }
            while (self.NextResult());
            result.AcceptChanges();
            return result;
        }
    }
}
