/*
 * Exports the form's parameter list, parametriV2.ParamList, either as fixed-width lines in a text
 * file or as a new "Parameters" worksheet saved with the workbook, and can then offer to open a
 * result. Both export methods first switch the current thread's culture to the installed UI
 * culture, which governs the formatting done afterwards. The Excel export uses the form's sheets,
 * xlApp, xlWorkBook and misValue fields, so a workbook must already be open in them before it is
 * called.
 */
using LORSATRO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace DisplayStudio2017
{
    public partial class ParametriForma_v2 : Form
    {
        private void ParametersToTxt(string pathParameters)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InstalledUICulture;      //  for replacing DecimalSeparatr with dot
            StreamWriter swParameters = null;

            try
            {
                // Creating the writer overwrites any existing file at the path.
                swParameters = new System.IO.StreamWriter(pathParameters);
                List<Parametar_v2> listParametara = parametriV2.ParamList;
                foreach (Parametar_v2 item in listParametara)
                {
                    // Each field is right-aligned in its width and padded on the left, never
                    // truncated: a Name of "Speed" becomes 85 spaces followed by "Speed", while a
                    // name longer than 90 characters pushes the later columns right.
                    swParameters.WriteLine("{0,90}  {1,40}  {2,10}  {3,30}", item.Name, item.Group.ToUpper(), item.Type.ToUpper(), item.ParamValue);
                }
            }
            finally
            {
                // The null check covers a failed StreamWriter constructor; Close flushes the
                // buffer and releases the file even when a write throws.
                if (swParameters != null) swParameters.Close();
            }
        }

        private void ParameterstoExcel(string pathParameters)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InstalledUICulture;      //  for replacing DecimalSeparatr with dot
            try
            {
                // Passing sheets[1] as the Before argument inserts the new sheet as the first tab,
                // since Excel collections are 1-based.
                newSheet = (Excel.Worksheet)sheets.Add(sheets[1], Type.Missing, Type.Missing, Type.Missing);
                newSheet.Name = "Parameters";
                // The title spans columns A to I, the same nine columns as the table below it.
                newSheet.Range[newSheet.Cells[1, 1], newSheet.Cells[1, 9]].Merge();
                newSheet.Range[newSheet.Cells[1, 1], newSheet.Cells[1, 9]].Font.Size = 14;
                newSheet.Range[newSheet.Cells[1, 1], newSheet.Cells[1, 9]].Font.Bold = true;
                newSheet.Cells[1, 1] = "Parameters_" + serialNumber;

                List<Parametar_v2> listParametara = parametriV2.ParamList;
                // The extra row holds the headers, so three parameters give a 4 x 9 array written
                // to A2:I5.
                object[,] paramValues = new object[listParametara.Count + 1, 9];
                Excel.Range ExlRng = newSheet.Cells[2, 1];
                ExlRng = (Excel.Range)ExlRng.Resize[listParametara.Count + 1, 9];

                paramValues[0, 0] = this.sColumnNo;
                paramValues[0, 1] = this.sColumnParameter;
                paramValues[0, 2] = "Group";
                paramValues[0, 3] = this.sColumnValue;
                paramValues[0, 4] = this.sColumnEdit;
                paramValues[0, 5] = this.sColumnConstant;
                paramValues[0, 6] = this.sColumnType;
                paramValues[0, 7] = "Length";
                paramValues[0, 8] = "Help";

                Excel.Range rowcol0 = newSheet.Cells[2, 1];
                Excel.Range rowcol1 = newSheet.Cells[2, 9];
                newSheet.Range[rowcol0, rowcol1].Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);

                // Data starts at array row 1 because row 0 holds the headers; iColumn goes back to
                // 0 after each parameter.
                int iRow = 1;
                int iColumn = 0;
                foreach (Parametar_v2 item in listParametara)
                {
                    paramValues[iRow, iColumn] = item.Index.ToString();
                    iColumn++;
                    paramValues[iRow, iColumn] = item.Name;
                    iColumn++;
                    paramValues[iRow, iColumn] = item.Group;
                    iColumn++;
                    paramValues[iRow, iColumn] = item.ParamValue;
                    iColumn++;
                    // Flags are written as "+" or "-" rather than as booleans.
                    if (item.Editable == true) paramValues[iRow, iColumn] = "+"; else paramValues[iRow, iColumn] = "-";
                    iColumn++;
                    if (item.Constant == true) paramValues[iRow, iColumn] = "+"; else paramValues[iRow, iColumn] = "-";
                    iColumn++;
                    paramValues[iRow, iColumn] = item.Type;
                    iColumn++;
                    paramValues[iRow, iColumn] = item.valueLengthInBytes().ToString();
                    iColumn++;
                    paramValues[iRow, iColumn] = item.Help;
                    iColumn++;
                    iRow++;
                    iColumn = 0;
                }
                // Text format must be set before the values are assigned, or Excel would convert
                // strings such as indexes and values to numbers or dates.
                ExlRng.EntireColumn.NumberFormat = "@";
                // One bulk assignment writes the whole array in a single COM call instead of one
                // call per cell.
                ExlRng.Value = paramValues;
                ExlRng.Columns.AutoFit();
                rowcol0 = newSheet.Cells[2, 1];
                // After the loop iRow equals Count + 1, so with three parameters A2:A5 is shaded,
                // covering the header and every index cell.
                rowcol1 = newSheet.Cells[iRow + 1, 1];
                newSheet.Range[rowcol0, rowcol1].Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);
                // Suppressing alerts stops Excel from asking before it overwrites an existing file
                // at the path.
                xlApp.DisplayAlerts = false;
                xlWorkBook.SaveAs(pathParameters, Excel.XlFileFormat.xlWorkbookNormal, misValue, misValue,
                        misValue, misValue, Excel.XlSaveAsAccessMode.xlExclusive,
                        misValue, misValue, misValue, misValue, misValue);
            }
            finally
            {
            }
        }

        #region download GUI
        private void OpenFileQuestion(string path)
        {
            // Choosing Yes hands the path to the shell, which opens it with the program associated
            // with its file type; choosing No does nothing.
            switch (MessageBox.Show("Excel file is created in: " + ZadnjiFolderZaSveTabele + "\n\nOpen now?", "Saving successful", MessageBoxButtons.YesNo))
            {
                case DialogResult.Yes:
                    {
                        try
                        {
                            Process.Start(path);
                        }
                        catch (System.Runtime.InteropServices.COMException COMex)
                        {
                            MessageBox.Show(COMex.Message);
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    break;
                case DialogResult.No:
                    break;
            }
        }
        #endregion
    }
}
