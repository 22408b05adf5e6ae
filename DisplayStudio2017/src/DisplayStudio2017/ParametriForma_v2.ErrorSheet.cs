/*
 * Adds an "Errors" sheet in front of the workbook's first sheet and lists each entry of
 * neupisaneTabeleIRazlozi on it as an ordinal, a table name and the error text. Then it saves the
 * workbook to pathSveTabele. The sheet is filled from one array in a single write, styled, and
 * saved with Excel alerts turned off. COM and other failures are shown in a message box instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq.Expressions;
using Excel;

namespace DisplayStudio2017
{
    public partial class ParametriForma_v2 : Form
    {
        /// <summary>
        /// pravi Excel sa neupisanim tabelama koje se  u sta ce se pisati greske
        /// </summary>
        private void makeErrorSheet()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InstalledUICulture;

            try
            {
                // The new sheet goes before the current first sheet, and the newSheet field keeps
                // a reference to it.
                newSheet = sheets.Add(sheets[1]);

                newSheet.Name = "Errors";

                // The array has one header row plus one row per entry. Its three columns hold the
                // ordinal, the table name and the error, and the header's first cell stays null.
                object[,] newSheetArray = new object[neupisaneTabeleIRazlozi.Count + 1, 3];

                Excel.Range range = newSheet.Cells[1, 1];
                range = range.Resize[neupisaneTabeleIRazlozi.Count + 1, 3];

                int indexRow = 1, indexColumn = 0;


                newSheetArray[0, 1] = "Table";
                newSheetArray[0, 2] = "Error";
                
                newSheet.Range[newSheet.Cells[1, 1], newSheet.Cells[1, 3]].Interior.Color = System.Drawing.ColorTranslator.ToOle(Color.BurlyWood);

                foreach (KeyValuePair<string,string> par in neupisaneTabeleIRazlozi)
                {
                    // Ordinals start at zero, so the first entry shows "0" on sheet row 2.
                    newSheetArray[indexRow, indexColumn] = (indexRow - 1).ToString();
                    indexColumn++;
                    newSheetArray[indexRow, indexColumn] = par.Key;
                    indexColumn++;
                    newSheetArray[indexRow, indexColumn] = par.Value;

                    indexRow++;
                    indexColumn = 0;
                }

                // Text format is set before the write, so Excel stores names and ordinals as typed
                // text rather than converting them.
                range.EntireColumn.NumberFormat = "@";

                range.Value[Excel.XlRangeValueDataType.xlRangeValueDefault] = newSheetArray;

                range.Columns.AutoFit();
                
                // indexRow ends at Count+1, so this colors column A of every written row. For
                // example, two entries color A1:A3.
                newSheet.Range[newSheet.Cells[1, 1], newSheet.Cells[indexRow, 1]].Interior.Color = System.Drawing.ColorTranslator.ToOle(Color.BurlyWood);

                // This stops Excel from prompting, for example to confirm overwriting an existing
                // file, during SaveAs.
                xlApp.DisplayAlerts = false;


                xlWorkBook.SaveAs(pathSveTabele, Excel.XlFileFormat.xlWorkbookNormal, misValue, misValue, misValue, misValue, Excel.XlSaveAsAccessMode.xlExclusive, misValue, misValue, misValue, misValue, misValue);
            }
            catch (COMException cx)
            {
                // ErrorCode is a signed int, so it is cast to compare against the unsigned
                // HRESULT. This code gets a message saying the document is open and must be closed
                // first.
                if ((uint)cx.ErrorCode == 0x800A03EC)
                {
                    MessageBox.Show("Ovaj dokument je otvoren. Mora prvo da se zatvori.");
                }
                else
                    MessageBox.Show(cx.Message);

                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                return;
            }
            finally
            { }

        }
    }
}
