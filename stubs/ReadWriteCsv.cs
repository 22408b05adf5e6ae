// Stand-in for Jonathan Wood's "Reading and Writing CSV Files" classes (namespace ReadWriteCsv):
// comma separated rows, fields with commas, quotes or line breaks quoted, quotes doubled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ReadWriteCsv
{
    /// <summary>One CSV row: its fields.</summary>
    public class CsvRow : List<string>
    {
    }

    public class CsvFileWriter : StreamWriter
    {
        public CsvFileWriter(Stream stream) : base(stream) { }
        public CsvFileWriter(string filename) : base(filename) { }

        public void WriteRow(CsvRow row)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < row.Count; i++)
            {
                if (i > 0) sb.Append(',');
                string f = row[i] ?? "";
                if (f.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 || (f.Length > 0 && (f[0] == ' ' || f[f.Length - 1] == ' ')))
                    sb.Append('"').Append(f.Replace("\"", "\"\"")).Append('"');
                else
                    sb.Append(f);
            }
            WriteLine(sb.ToString());
        }
    }

    public class CsvFileReader : StreamReader
    {
        public CsvFileReader(Stream stream) : base(stream) { }
        public CsvFileReader(string filename) : base(filename) { }

        /// <summary>Fills row with the fields of the next line; false at the end of the file.</summary>
        public bool ReadRow(CsvRow row)
        {
            string line = ReadLine();
            if (line == null) return false;
            row.Clear();
            var field = new StringBuilder();
            int pos = 0;
            while (true)
            {
                field.Clear();
                if (pos < line.Length && line[pos] == '"')
                {
                    pos++;
                    while (true)
                    {
                        if (pos >= line.Length)
                        {
                            // A quoted field goes on over the line break.
                            string more = ReadLine();
                            if (more == null) break;
                            field.Append('\n');
                            line = more;
                            pos = 0;
                            continue;
                        }
                        if (line[pos] == '"')
                        {
                            if (pos + 1 < line.Length && line[pos + 1] == '"') { field.Append('"'); pos += 2; continue; }
                            pos++;
                            break;
                        }
                        field.Append(line[pos++]);
                    }
                    while (pos < line.Length && line[pos] != ',') field.Append(line[pos++]);
                }
                else
                {
                    while (pos < line.Length && line[pos] != ',') field.Append(line[pos++]);
                }
                row.Add(field.ToString());
                if (pos >= line.Length) break;
                pos++; // the comma
            }
            return true;
        }
    }
}
