/*
 * Exports the form's parameters and tables to Excel through COM interop, exports parameters to a
 * text file, and handles the parameter tree's search, expand and encoding controls. The Excel path
 * shares the fields xlApp, xlWorkBook, sheets, newSheet, misValue and pathSveTabele. One of the
 * OtvoriExcel overloads must run first to create the application, workbook and sheets collection.
 * All_To_Excel or another writer then adds sheets through them, and ZatvoriExcel saves, closes and
 * releases the same objects, so it must come last. The save dialogs remember their folder in the
 * ZadnjifolderExcel setting and reuse it for the next dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using BrightIdeasSoftware;
using System.IO;
using System.Threading;
using System.Globalization;
using DisplayStudio2017;
using System.Data.SqlClient;
using Excel;
using LORSATRO;

namespace DisplayStudio2017
{
    public partial class ParametriForma_v2 : Form
    {
        /// <summary>
        /// Writes one FormatedTable to a new sheet inserted before sheet k, named after
        /// listap[indexList]. Row 1 holds the full table name as a merged title, row 2 holds the
        /// column headers, and column A holds the row labels. All cell values go in one set_Value
        /// call from a 2D array rather than cell by cell. Requires OtvoriExcel to have set xlApp
        /// and sheets.
        /// </summary>
        public void All_To_Excel(int k, FormatedTable processedTable)
        {
            // Uses the installed UI culture for the thread so that Excel interop formats and
            // parses values in that culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InstalledUICulture;

            try
            {
                #region MojiPokusatiValuesExcel

                // Assigns the new sheet to the shared newSheet field, which ZatvoriExcel later
                // releases.
                newSheet = (Excel.Worksheet)sheets.Add(sheets.get__Default(k), Type.Missing, Type.Missing, Type.Missing);
                //gurao sam TableName => dodao .Remove(0,6) na kraju
                string tName = listap[indexList].Name.Remove(0,6);

                int tNameLength = tName.Length;
                // Excel limits sheet names to 31 characters.
                if (tNameLength > 31) tName = tName.Substring(0, 31);

                // Excel rejects sheet names containing : / \ ? * [ or ], so each of these is
                // replaced with an underscore before the name is checked and assigned.
                if (tName.Contains(":") || tName.Contains("/") || tName.Contains("\\") || tName.Contains("?") || tName.Contains("*") || tName.Contains("[") || tName.Contains("]"))
                {
                    tName = tName.Replace("/", "_").Replace(":", "_").Replace("\\", "_").Replace("?", "_").Replace("*", "_").Replace("[", "_").Replace("]", "_");
                }

                //proveravamo da ne dodajemo na ime vec postojeci naziv tabele, ako postoji dodajemo najveci broj koji sledi na ime sheet-a
                int maxIndex = -1;

                // An existing sheet with exactly the same name sets maxIndex to 0, or to its first
                // character if that is a digit. Example: tName "Speed" with an existing sheet
                // "Speed" gives index 0, then maxIndex 1, and the new name becomes "1_Speed".
                // Names starting with "T" reach the else branch, which also yields 0 on an exact
                // match.
                foreach (Excel.Worksheet item in xlApp.Sheets)
                {
                    bool x = item.Name.StartsWith("T");

                    if ((!x && item.Name.Equals(tName)))
                    {
                        string temp = item.Name.Substring(0, 1);
                        int index;
                        if (!int.TryParse(temp, out index)) index = 0;
                        if (index > maxIndex)
                            maxIndex = index;
                    }
                    else
                    if (item.Name == tName)
                        maxIndex = 0;
                }

                if (maxIndex != -1)
                {
                    maxIndex++;
                    // A full-length name is cut to 30 characters before the number and underscore
                    // are prefixed.
                    if (tName.Length == 31)
                    {
                        tName = maxIndex + "_" + tName.Substring(0, 30);
                    }
                    else
                        tName = maxIndex + "_" + tName;
                }
                newSheet.Name = tName;

                int ir = 0;

                // Row 0 holds the headers and column 0 holds the row labels, so cell [0,0] stays
                // null. The array has exactly the shape of the range resized below.
                object[,] lista = new object[processedTable.RowCount + 1, processedTable.ColumnCount + 1];

                for (int i = 1; i < processedTable.ColumnCount + 1; i++)
                {
                    lista[0, i] = processedTable.ColumnNames[i - 1].ToString();
                    // Both corners are the same cell, so each header cell in sheet row 2 is
                    // coloured individually.
                    Excel.Range i1 = newSheet.Cells[2, i + 1];
                    Excel.Range i2 = newSheet.Cells[2, i + 1];
                    ((Excel._Worksheet)newSheet).get_Range(i1, i2).Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);
                }
                string value = "";


                string[][] vrednosti = processedTable.getValues();
                bool tooMuchChar = false;

                // The data block starts at A2, leaving row 1 free for the title, and is sized
                // RowCount+1 by ColumnCount+1 to match lista.
                Excel.Range range = (Excel.Range)(newSheet.Cells[2, 1]);
                range = range.Resize(processedTable.RowCount + 1, processedTable.ColumnCount + 1);

                for (int i = 0; i < processedTable.RowCount; i++)
                {
                    for (int j = 0; j < processedTable.ColumnCount; j++)
                    {
                        // Null values become empty strings, and embedded null characters are
                        // stripped. Any value of 255 or more characters sets tooMuchChar for the
                        // whole table.
                        value = vrednosti[i][j];
                        if (value != null)
                        {
                            if (value.Length >= 255)
                                tooMuchChar = true;

                            if (value.Contains("\0"))
                                while (value.Contains("\0"))
                                {
                                    value = value.Replace("\0", "");
                                }
                        }
                        else
                            value = "";

                        lista[i + 1, j + 1] = value;
                    }
                }

                //ovde dobijamo broj sa kojim krece upis header-a
                int countRow = 1;
                // Non-null row names fill column 0 from row 1 downward; null names are skipped, so
                // later names move up. Without RowNames, the labels are the indices 0 to
                // RowCount-1. lista has room for RowCount labels.
                if (processedTable.RowNames != null)
                {
                    foreach (string rowName in processedTable.RowNames)
                    {
                        if (rowName != null)
                        {
                            string val = rowName.ToString();
                            int length = val.Length;
                            lista[countRow, 0] = val;
                            countRow++;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j != processedTable.RowCount; j++)
                    {
                        string val = j.ToString();
                        lista[countRow, 0] = val;
                        countRow++;
                    }
                }

                // The number format is set before the values are written. Text format "@" keeps
                // strings such as "007" as typed. If any value reached 255 characters, the whole
                // block uses General instead.
                if (!tooMuchChar)
                    range.EntireColumn.NumberFormat = "@";
                else
                    range.EntireColumn.NumberFormat = "General";

                range.set_Value(Excel.XlRangeValueDataType.xlRangeValueDefault, lista);

                // The title uses the full name, including the six characters removed for the sheet
                // name.
                newSheet.Cells[1, 1] = listap[indexList].Name;

                // The title is merged across every column of the data block, including the label
                // column.
                newSheet.get_Range(newSheet.Cells[1, 1], newSheet.Cells[1, processedTable.ColumnCount + 1]).Merge(Type.Missing);
                newSheet.get_Range(newSheet.Cells[1, 1], newSheet.Cells[1, processedTable.ColumnCount + 1]).Font.Size = 12;

                range.Columns.AutoFit();

                // Colours the label column from the header row to the last data row.
                Excel.Range i3 = newSheet.Cells[2, 1];
                Excel.Range i4 = newSheet.Cells[processedTable.RowCount + 2, 1];
                ((Excel._Worksheet)newSheet).get_Range(i3, i4).Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);

                xlApp.DisplayAlerts = false;
                #endregion
            }

            finally
            {

            }
        }

        /// <summary>
        /// With k equal to 1 a new empty workbook is created; any other k opens the existing file
        /// at pathSveTabele. The caller must set pathSveTabele beforehand.
        /// </summary>
        private void OtvoriExcel(int k)
        {
            xlApp = new Excel.Application();

            if (k == 1)
                xlWorkBook = xlApp.Workbooks.Add(misValue);
            else
                xlWorkBook = xlApp.Workbooks.Open(pathSveTabele, 0, false, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);

            sheets = xlWorkBook.Sheets;
        }

        /// <summary>
        /// Opens the given file if it exists, otherwise starts a new workbook. Only the parameter
        /// is checked here, while ZatvoriExcel saves using the pathSveTabele field.
        /// </summary>
        private void OtvoriExcel(string pathSveTabele)
        {
            xlApp = new Excel.Application();

            if (File.Exists(pathSveTabele))
                xlWorkBook = xlApp.Workbooks.Open(pathSveTabele, 0, false, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);
            else
                xlWorkBook = xlApp.Workbooks.Add(misValue);

            sheets = xlWorkBook.Sheets;
        }

        /// <summary>
        /// Always starts a new empty workbook in a new Excel instance.
        /// </summary>
        private void OtvoriExcel()
        {
            xlApp = new Excel.Application();

            xlWorkBook = xlApp.Workbooks.Add(misValue);

            sheets = xlWorkBook.Sheets;
        }

        /// <summary>
        /// k equal to -100 always does a plain Save, and k equal to 1 saves as pathSveTabele in the
        /// classic workbook format. The workbook is then closed without saving again, and Excel
        /// quits. The COM objects are released child first: sheet, sheets, workbook, application.
        /// </summary>
        private void ZatvoriExcel(int k)
        {
            if (k == -100)
            {
                xlWorkBook.Save();
            }
            else
            {
                if (k == 1)
                    xlWorkBook.SaveAs(pathSveTabele, Excel.XlFileFormat.xlWorkbookNormal, misValue, misValue, misValue, misValue, Excel.XlSaveAsAccessMode.xlExclusive, misValue, misValue, misValue, misValue, misValue);
                else
                    xlWorkBook.Save();
            }

            xlApp.DisplayAlerts = false;

            xlWorkBook.Close(false, null, null);
            xlApp.Quit();

            releaseObject(newSheet);
            releaseObject(sheets);
            releaseObject(xlWorkBook);
            releaseObject(xlApp);

        }

        /// <summary>
        /// Closes the wait dialog from any thread: off the UI thread, the call re-enters itself
        /// through Invoke on pw's thread, and that second call closes it.
        /// </summary>
        private void IskljuciDijalog(PleaseWait_v2 pw)
        {
            if (pw.InvokeRequired)
            {
                pw.Invoke(new MethodInvoker(
                delegate { this.IskljuciDijalog(pw); }));
                return;
            }
            else
            {
                pw.Close();
            }
        }

        #region AllToExcel - 02.03.2012

        private void button2_Click(object sender, EventArgs e)
        {
            tlvParameters.ExpandAll();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            tlvParameters.CollapseAll();
        }

        /// <summary>
        /// Expands every node first so that matches inside collapsed branches can be shown. The
        /// filter is re-created on every keystroke, and the same filter drives the highlight
        /// renderer.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            tlvParameters.ExpandAll();
            TextMatchFilter filter = TextMatchFilter.Contains(tlvParameters, textBox1.Text);
            tlvParameters.ModelFilter = filter;
            tlvParameters.DefaultRenderer = new HighlightTextRenderer(filter);
        }

        /// <summary>
        /// Clearing the text raises TextChanged, which reapplies the filter with empty text.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            textBox1.Text = "";
        }

        /// <summary>
        /// A key typed in the tree starts a search. The text is replaced with that character and
        /// focus moves to the search box. The caret is placed after it so further typing appends.
        /// </summary>
        private void tlvParameters_KeyPress(object sender, KeyPressEventArgs e)
        {
            textBox1.Text = e.KeyChar.ToString();
            this.ActiveControl = textBox1;
            textBox1.SelectionStart = 1;
        }

        #region Parameters export
        private void saveParametersToTextFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog();

            sf.AddExtension = true;
            sf.CheckFileExists = false;
            sf.CheckPathExists = true;
            sf.DefaultExt = "txt";
            // The suggested name is "Parameters_", the serial number, and a yyMMdd_HHmmss
            // timestamp.
            sf.FileName = "Parameters_" + serialNumber + "_" + DateTime.Now.ToString("yyMMdd_HHmmss");
            sf.Filter = "txt files (*.txt)|*.txt";

            // Starts in the last used export folder if it still exists, otherwise in the user's
            // documents folder.
            if (Properties.Settings.Default.ZadnjifolderExcel != null && Directory.Exists(Properties.Settings.Default.ZadnjifolderExcel))
            {
                ZadnjiFolderZaSveTabele = Properties.Settings.Default.ZadnjifolderExcel;
                sf.InitialDirectory = ZadnjiFolderZaSveTabele;
            }
            else
            {
                ZadnjiFolderZaSveTabele = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                sf.InitialDirectory = ZadnjiFolderZaSveTabele;
            }
            sf.OverwritePrompt = true;
            sf.ValidateNames = true;
            sf.Title = "Save As...";

            DialogResult dr = sf.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                Cursor previousCursor = Cursor;
                Cursor = Cursors.WaitCursor;
                try
                {

                    // The chosen folder is saved in the settings right away, so it is remembered
                    // even if the export later fails.
                    ZadnjiFolderZaSveTabele = System.IO.Path.GetDirectoryName(sf.FileName);
                    Zadnjifolder = System.IO.Path.GetDirectoryName(sf.FileName);
                    DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel = ZadnjiFolderZaSveTabele;
                    DisplayStudio2017.Properties.Settings.Default.Save();

                    // The local serialNumber hides the field and holds the full chosen path, which
                    // is what ParametersToTxt receives.
                    string serialNumber = sf.FileName;

                    PleaseWait_v2 pw = new PleaseWait_v2();
                    pw.Show();

                    ParametersToTxt(serialNumber);
                    // The wait dialog is closed only on success; an exception from ParametersToTxt
                    // leaves it open and is rethrown. Only the cursor is restored in finally.
                    pw.Close();
                }
                catch
                {
                    throw;
                }
                finally
                {
                    Cursor = previousCursor;
                }
            }

        }
        #endregion
        #region Multiple params methods
        /// <summary>
        /// Puts the array length right after the first '['. Example: Type "int[]" with
        /// valueLengthOfArray() returning 8 gives "int[8]". A type without '[' is returned
        /// unchanged.
        /// </summary>
        private string getParameterArrayTypeWithLength(Parametar_v2 param)
        {
            string arrayType = param.Type;

            if (param.Type.IndexOf('[') != -1)
            {
                string arrayLength = param.valueLengthOfArray().ToString();

                int indexOfBracket = param.Type.IndexOf('[');
                arrayType = arrayType.Insert(indexOfBracket + 1, arrayLength);
            }

            return arrayType;
        }
        private void AddMultipleParamsBtn_Click(object sender, EventArgs e)
        {
        }
        private void ClearMultipleParamsBtn_Click(object sender, EventArgs e)
        {
        }
        #endregion
        #endregion
        private void tlvParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            PrenesiVrednostiIzTabele();
        }

        #region export

        /// <summary>
        /// Exports the parameters to a new workbook. The sequence is OtvoriExcel(), then
        /// ParameterstoExcel, then ZatvoriExcel(-100), which forces a plain Save instead of SaveAs.
        /// After the file is closed, OpenFileQuestion receives the chosen path.
        /// </summary>
        private void exportToExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog();

            sf.AddExtension = true;
            sf.CheckFileExists = false;
            sf.CheckPathExists = true;
            sf.DefaultExt = "xls";
            sf.FileName = "Parameters_" + serialNumber + "_" + DateTime.Now.ToString("yyMMdd_HHmmss");
            sf.Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls";

            if (Properties.Settings.Default.ZadnjifolderExcel != null && Directory.Exists(Properties.Settings.Default.ZadnjifolderExcel))
            {
                ZadnjiFolderZaSveTabele = Properties.Settings.Default.ZadnjifolderExcel;
                sf.InitialDirectory = ZadnjiFolderZaSveTabele;
            }
            else
            {
                ZadnjiFolderZaSveTabele = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                sf.InitialDirectory = ZadnjiFolderZaSveTabele;
            }
            sf.OverwritePrompt = true;
            sf.ValidateNames = true;
            sf.Title = "Save As...";

            DialogResult dr = sf.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                Cursor previousCursor = Cursor;
                Cursor = Cursors.WaitCursor;
                try
                {

                    ZadnjiFolderZaSveTabele = System.IO.Path.GetDirectoryName(sf.FileName);
                    Zadnjifolder = System.IO.Path.GetDirectoryName(sf.FileName);
                    DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel = ZadnjiFolderZaSveTabele;
                    DisplayStudio2017.Properties.Settings.Default.Save();

                    // The local serialNumber holds the chosen file path, not the serial number
                    // used in the suggested name above.
                    string serialNumber = sf.FileName;

                    PleaseWait_v2 pw = new PleaseWait_v2();
                    pw.Show();
                    OtvoriExcel();
                    ParameterstoExcel(serialNumber);
                    ZatvoriExcel(-100);
                    pw.Close();

                    OpenFileQuestion(serialNumber);
                }
                catch
                {
                    throw;
                }
                finally
                {
                    Cursor = previousCursor;
                }
            }
        }
        /// <summary>
        /// Unlike the other export handlers, exceptions here are caught and shown in a message box
        /// instead of being rethrown.
        /// </summary>
        private void saveAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                #region
                SaveFileDialog sf = new SaveFileDialog();

                sf.AddExtension = true;
                sf.CheckFileExists = false;
                sf.CheckPathExists = true;
                sf.Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls";
                sf.DefaultExt = "xls";
                sf.FilterIndex = 1;

                string sn = serialNumber;
                // When a serial number is known, the suggested name starts with "SN_" and the
                // serial.
                if (sn != null)
                    sf.FileName = "SN_" + sn + "_Parameters_and_Tables_" + DateTime.Now.ToString("yyMMdd_HHmmss");
                else
                    sf.FileName = "Parameters_and_Tables_" + DateTime.Now.ToString("yyMMdd_HHmmss");

                if (Properties.Settings.Default.ZadnjifolderExcel != null && Directory.Exists(Properties.Settings.Default.ZadnjifolderExcel))
                {
                    ZadnjiFolderZaSveTabele = Properties.Settings.Default.ZadnjifolderExcel;
                    sf.InitialDirectory = ZadnjiFolderZaSveTabele;
                }
                else
                {
                    ZadnjiFolderZaSveTabele = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    sf.InitialDirectory = ZadnjiFolderZaSveTabele;
                }
                sf.OverwritePrompt = true;
                sf.ValidateNames = true;
                sf.Title = "Save As...";

                DialogResult dr = sf.ShowDialog(this);

                if (dr == DialogResult.OK)
                {
                    ZadnjiFolderZaSveTabele = System.IO.Path.GetDirectoryName(sf.FileName);
                    Zadnjifolder = System.IO.Path.GetDirectoryName(sf.FileName);
                    DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel = ZadnjiFolderZaSveTabele;
                    DisplayStudio2017.Properties.Settings.Default.Save();

                    // The path is stored in pathSveTabele, the field that OtvoriExcel(int) opens
                    // and ZatvoriExcel(1) saves to, before Export_To_Excel runs.
                    pathSveTabele = sf.FileName;
                    Export_To_Excel(pathSveTabele);
                }
                #endregion

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region encoding combo
        /// <summary>
        /// The selection dialog opens at the current encoding index. Only OK copies the chosen
        /// encoding and index back; cancelling keeps the previous choice.
        /// </summary>
        private void encodingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectEncodingForm sef = new SelectEncodingForm();
            sef.index = enkodingIndex;

            if (sef.ShowDialog() == DialogResult.OK)
            {
                enkoding = sef.Encoding;
                enkodingIndex = sef.index;
            }
        }
        #endregion

        private void btnEncoding_Click(object sender, EventArgs e)
        {
            
        }
    }
}
