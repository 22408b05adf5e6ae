/*
 * Helper members of the parameter form: a pass-through to MainForm.ValidSOH, a conversion of a
 * one-row Excel range to strings, and an export that fills the workbook ExcelFajl through Excel
 * interop and saves it under a new name. The export reads the parameter list parametri and the
 * per-table collections sTableNames, sTparNamesTables, sTparValuesTables, sTparTypesTables,
 * boolTableReadSuccesses, iRowNumbers and iRowLengths, all indexed by table, plus bDataTables,
 * which holds only the tables that were read. Progress goes to dzc.lbReport, and the finally block
 * closes dzc, quits Excel and restores the thread culture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class ParametriForma_v2 : Form
    {
        /// <summary>
        /// Returns MainForm.ValidSOH's answer for the same bytes unchanged.
        /// </summary>
        private bool ValidSOH(byte[] ulaz)
        {
            return MainForm.ValidSOH(ulaz);
        }

        /// <summary>
        /// Value2 of a one-row range (a 1-based two-dimensional array) as texts; empty cells
        /// become "".
        /// </summary>
        private string[] ConvertToStringArray(System.Array values)
        {
            // values.Length counts every cell, so for a one-row range it equals the column count.
            // Example: a 1×3 range holding "a", null and 5 gives "a", "" and "5".
            string[] theArray = new string[values.Length];
            for (int i = 1; i <= values.Length; i++)
            {
                if (values.GetValue(1, i) == null)
                    theArray[i - 1] = "";
                else
                    theArray[i - 1] = values.GetValue(1, i).ToString();
            }
            return theArray;
        }

        /// <summary>
        /// Fills the workbook ExcelFajl with the Parameters sheet (the layout
        /// RestoreParametersFromExcel reads) and one sheet per table: its Tpar rows, then the
        /// table bytes, one device row per sheet row (the layout UpisTabele reads). Then asks
        /// where to save it; ExcelFajl itself is not overwritten.
        /// </summary>
        private void WriteToExcelSheet()
        {
            // Cleared first so that the open-file prompt in the finally block appears only after a
            // save made by this call.
            bSuccess = false;
            string sFilename = null;

            Excel.Application xlApp = new Excel.Application();

            // The thread culture is switched to en-US for the interop calls. The saved culture is
            // put back in the finally block.
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            Excel.Workbook wb = null;
            Excel.Sheets wss = null;
            Excel.Worksheet ws = null;

            try
            {
                // ExcelFajl acts as the template. It is only filled here and is written out later
                // through SaveAs under a name the user picks.
                wb = xlApp.Workbooks.Open(ExcelFajl, 0, false, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);
                wss = wb.Worksheets;
                DodajuListBoxReport(dzc.lbReport, "Writing parameters...");
                SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

                string sSheetName = "Parameters";
                // The sheet name is matched without regard to case. With no match, the loop leaves
                // ws on the last sheet, and the check below then adds a new sheet.
                for (int j = 1; j <= wss.Count; j++)
                {
                    ws = (Excel.Worksheet)wss[j];
                    if (ws.Name.ToUpper() == sSheetName.ToUpper())
                        break;
                }
                if (ws.Name.ToUpper() != sSheetName.ToUpper())
                {
                    ws = (Excel.Worksheet)wss.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    ws.Name = sSheetName;
                }
                // The Parameters sheet is cleared whether it was found or just added, so rows from
                // an earlier export never remain.
                ws.Cells.ClearContents();

                // Header row, then one row per parameter; a Char[] value is one byte per cell
                // from column 6 on.
                object[,] data1 = new object[1 + parametri.UkupnoParametara(), 20];
                data1[0, 0] = "Number";
                data1[0, 1] = "Name";
                data1[0, 2] = "Group";
                data1[0, 3] = "Editable";
                data1[0, 4] = "Type";
                data1[0, 5] = "Value";
                for (int k = 0; k < parametri.UkupnoParametara(); k++)
                {
                    // Row k + 1 is used because row 0 holds the header.
                    data1[1 + k, 0] = parametri.parametar[k].RedniBroj;
                    data1[1 + k, 1] = parametri.parametar[k].Ime;
                    data1[1 + k, 2] = parametri.parametar[k].Grupa;
                    data1[1 + k, 3] = parametri.parametar[k].Promenljiv.ToString();
                    data1[1 + k, 4] = parametri.parametar[k].Tip;
                    if (parametri.parametar[k].Tip == "Char[]")
                    {
                        // Vrednost holds two hex digits per byte. For example, "41FF" puts 65 in
                        // column 6 and 255 in column 7. An odd trailing digit is dropped by the
                        // integer division. With 20 columns, at most 15 bytes fit.
                        for (int i = 0; i < parametri.parametar[k].Vrednost.Length / 2; i++)
                            data1[1 + k, 5 + i] = Int32.Parse(parametri.parametar[k].Vrednost.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                        // Skips the plain Value write, which would otherwise overwrite the first
                        // byte in column 6.
                        continue;
                    }
                    data1[1 + k, 5] = parametri.parametar[k].Vrednost;
                }
                // The range spans exactly the dimensions of data1, so a single Value2 assignment
                // writes the header and every parameter row in one interop call.
                Excel.Range range1 = ws.Range[ws.Cells[1, 1], ws.Cells[1 + parametri.UkupnoParametara(), 20]];
                range1.Value2 = data1;
                ws.Columns.AutoFit();

                // bDataTables holds only the tables that were read, in table order.
                int iProcitana = 0;
                for (int i = 0; i < sTableNames.Count; i++)
                {
                    // The sheet is named by the text after "Table:", with characters Excel does
                    // not allow in sheet names replaced by '_'.
                    sSheetName = sTableNames[i].Substring(sTableNames[i].IndexOf("Table:") + 6);
                    foreach (char c in ":\\/?*[]")
                        sSheetName = sSheetName.Replace(c, '_');

                    DodajuListBoxReport(dzc.lbReport, "Writing tables: " + sSheetName);
                    SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

                    for (int k = 1; k <= wss.Count; k++)
                    {
                        ws = (Excel.Worksheet)wss[k];
                        if (ws.Name.ToUpper() == sSheetName.ToUpper())
                            break;
                    }
                    // If no sheet matches, a sheet is added. A matching sheet is cleared instead,
                    // since a newly added sheet is already empty.
                    if (ws.Name.ToUpper() != sSheetName.ToUpper())
                    {
                        ws = (Excel.Worksheet)wss.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        ws.Name = sSheetName;
                    }
                    else
                        ws.Cells.ClearContents();

                    // These three lists line up row by row for table i.
                    List<string> sImenaTparametara = sTparNamesTables[i];
                    List<string> sVrednostTparametara = sTparValuesTables[i];
                    List<string> sTipoviTparametara = sTparTypesTables[i];

                    // One row per Tpar parameter: its name without the "TparN:" prefix, then its
                    // value (a Char[] value one byte per cell).
                    int iRowCounter = sImenaTparametara.Count;
                    // Column 1 holds the name and columns 2 to 16 hold the value, leaving room for
                    // at most 15 Char[] bytes.
                    object[,] data2 = new object[iRowCounter, 16];
                    for (int j1 = 0; j1 < iRowCounter; j1++)
                    {
                        // Drops exactly six characters. For example, "Tpar1:Width" gives "Width".
                        data2[j1, 0] = sImenaTparametara[j1].Substring(6);
                        if (sTipoviTparametara[j1] != "Char[]")
                            data2[j1, 1] = sVrednostTparametara[j1];
                        else
                            for (int j2 = 0; j2 < sVrednostTparametara[j1].Length / 2; j2++)
                                data2[j1, 1 + j2] = Int32.Parse(sVrednostTparametara[j1].Substring(j2 * 2, 2), System.Globalization.NumberStyles.HexNumber);
                    }
                    // A table without Tpar rows is skipped here, because Cells[0, 16] does not
                    // exist.
                    if (iRowCounter > 0)
                    {
                        Excel.Range range2 = ws.Range[ws.Cells[1, 1], ws.Cells[iRowCounter, 16]];
                        range2.Value2 = data2;
                    }

                    // Only a read table consumes an entry of bDataTables, so iProcitana advances
                    // only in this branch. This keeps the two sequences in step.
                    if (boolTableReadSuccesses[i])
                    {
                        byte[] bTable = bDataTables[iProcitana++];
                        // The bytes are laid out row by row, with iRowLengths[i] bytes per row.
                        // With a row length of 4, byte 9 lands at row 2, column 1 (counting from
                        // zero), because 9 = 2·4 + 1.
                        data2 = new object[iRowNumbers[i], iRowLengths[i]];
                        for (int m = 0; m < iRowNumbers[i]; m++)
                            for (int m1 = 0; m1 < iRowLengths[i]; m1++)
                                data2[m, m1] = bTable[m * iRowLengths[i] + m1];

                        // The bytes start below the Tpar rows. With 3 Tpar rows and 2 table rows,
                        // they fill sheet rows 4 to 5.
                        Excel.Range range2 = ws.Range[ws.Cells[1 + iRowCounter, 1], ws.Cells[iRowNumbers[i] + iRowCounter, iRowLengths[i]]];
                        range2.Value2 = data2;
                        ws.Columns.AutoFit();
                    }
                }

                // Template.xls gives Template_<yyyyMMdd_HHmmss>.xls.
                sFilename = ExcelFajl.Substring(0, ExcelFajl.Length - 4) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xls";

                SaveFileDialog sfd = new SaveFileDialog();
                sfd.AddExtension = true;
                sfd.CheckFileExists = false;
                sfd.CheckPathExists = true;
                sfd.DefaultExt = "xls";
                sfd.FileName = sFilename;
                sfd.Filter = "Excel file (*.xls)|*.xls";
                sfd.FilterIndex = 1;
                // Zadnjifolder keeps the folder of the last save. Before any save, the dialog
                // opens in the user's documents folder.
                if (Zadnjifolder.Length > 0)
                    sfd.InitialDirectory = Zadnjifolder;
                else
                    sfd.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                sfd.OverwritePrompt = true;
                sfd.ValidateNames = true;
                sfd.Title = "Save As...";
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    // The inner finally restores the cursor even if SaveAs throws. That exception
                    // then reaches the outer catch.
                    Cursor currentcur = this.Cursor;
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        // The folder is remembered before SaveAs, so it is kept even when the save
                        // fails.
                        Zadnjifolder = Path.GetDirectoryName(sfd.FileName);
                        sFilename = sfd.FileName;
                        wb.SaveAs(sFilename, Excel.XlFileFormat.xlWorkbookNormal, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        // This is set only after SaveAs returns. A failed save therefore never
                        // leads to the open-file prompt.
                        bSuccess = true;

                        DodajuListBoxReport(dzc.lbReport, sDataSuccessfullyWrittenToExcelFile);
                        SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                        MessageBox.Show(sDataSuccessfullyWrittenToExcelFile + ": " + sFilename, sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    finally
                    {
                        this.Cursor = currentcur;
                    }
                }
                else
                {
                    // Cancelling the dialog is only reported in the list, without a message box.
                    DodajuListBoxReport(dzc.lbReport, sDataNOTWrittenToExcelFile);
                    SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                }
            }
            catch
            {
                // This catches any exception from opening the workbook onward, including a failed
                // SaveAs.
                DodajuListBoxReport(dzc.lbReport, sDataNOTWrittenToExcelFile);
                SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                MessageBox.Show(sDataNOTWrittenToExcelFile, sFailure, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // These steps run in every outcome and before the open-file prompt, so Excel is
                // already quit and the culture restored when the saved file is opened.
                IskljuciDijalog(dzc);
                xlApp.Quit();
                System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;

                // The saved file opens in the program the system associates with it.
                if (bSuccess && MessageBox.Show(sDoYouWantToOpenExcelFile + ": " + sFilename + "?", sOpenFile, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(sFilename);
                    }
                    catch (Exception ex)
                    {
                        // A failure to open the file is only shown. The export has already
                        // succeeded at this point.
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }
    }
}
