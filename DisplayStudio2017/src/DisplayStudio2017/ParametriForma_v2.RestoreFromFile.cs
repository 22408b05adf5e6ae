/*
 * Restores device parameter values from a spreadsheet or CSV file, shows a progress window on its
 * own thread, and exports the device's tables and parameters to Excel. Both restore paths check a
 * header row and then hand each editable row's name, group and value to parametri.IzmeniVrednost.
 * They finish by calling OsveziParametre. Between UkljuciProgres and UgasiProgres, the Promeni
 * helpers marshal each update onto the progress thread. The export is a chain: Export_To_Excel
 * requests the first "Table-" table, and each TableProcessed event writes a sheet and requests the
 * next. After the last table, or on an error, the parameters and an error sheet are written and
 * Excel is closed, using the shared fields indexList, listap, ExcelSheetNo and pleaseW.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using LORSATRO;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using ReadWriteCsv;

namespace DisplayStudio2017
{
    public partial class ParametriForma_v2 : Form
    {
        #region RestoreParametersFromFile

        /// <summary>
        /// Reads the sheet named "Parameters", matched without regard to case, one 20-column row at
        /// a time from the top. The first row must be the header, and reading stops at the first
        /// row with an empty cell among its first five columns. Any exception is caught below, and
        /// the finally block always runs.
        /// </summary>
        private void RestoreParametersFromExcel(String sFajl)
        {
            Excel.Application appMS = new Excel.Application();
            Excel.Workbook wbMS = null;
            // Saved before the switch to en-US, so the finally block can restore the caller's
            // culture however the method exits.
            System.Globalization.CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            Excel.Sheets workSheets = null;
            Excel.Worksheet currentSheetMs = null;

            try
            {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            //excel ocekuje username,password ali se koriste default vrednosti (prazan string) u ovom pozivu                  
            string path = sFajl;
            wbMS = appMS.Workbooks.Open(path, 0, false, 5,
                                              "", "",
                                              false, Excel.XlPlatform.xlWindows, "",
                                              true, false, 0, true, false, false);


            if (wbMS == null)
                return;
            workSheets = wbMS.Worksheets;

                String sSheetName = "Parameters";

                // If no name matches, currentSheetMs is left on the last sheet, so the name is
                // tested again below. For sheets "Info" and "parameters", the loop breaks at i =
                // 2.
                for (int i = 1; i <= workSheets.Count; i++)
                {
                    currentSheetMs = workSheets[i];
                    if (currentSheetMs.Name.ToUpper() == sSheetName.ToUpper())
                        break;

                }

                if (currentSheetMs.Name.ToUpper() != sSheetName.ToUpper())
                {
                    MessageBox.Show(sParametersTableMissing, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    Boolean bNastavak = true;
                    UkljuciProgres();
                    if (Properties.Settings.Default.bEthernet)
                        PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " "
                                           + Properties.Settings.Default.IPAddress);
                    else
                        PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " "
                                           + Properties.Settings.Default.PortName);

                    // i serves as both the row offset (sheet row 1 + i) and the progress count.
                    int i = 0;
                    PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                    PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, 255);
                    PromeniLabelu(opensaveprojectprogress.labelStatus, sRestoringParameters);

                    while (bNastavak)
                    {
                        // Covers columns 1 to 20 of one sheet row, enough for a Char[] value
                        // spread over up to 15 byte cells.
                        Excel.Range myRange = currentSheetMs.Range[currentSheetMs.Cells[1 + i, 1], currentSheetMs.Cells[1 + i, 20]];

                        Array myValues = (Array)myRange.Cells.Value2;

                        String[] strArray = ConvertToStringArray(myValues);
                        // Row 0 must hold the six header titles. Otherwise bNastavak goes false
                        // and no row is applied.
                        if (i == 0)
                        {
                            if (strArray[0] == "Number" &&
                                strArray[1] == "Name" &&
                                strArray[2] == "Group" &&
                                strArray[3] == "Editable" &&
                                strArray[4] == "Type" &&
                                strArray[5] == "Value")
                                i++;
                            else {
                                bNastavak = false;
                            }
                        }
                        else
                        {
                            // The Value column may be empty, but an empty cell in any of the first
                            // five columns ends the read, so a blank line stops the restore.
                            if (strArray[0] != "" && strArray[1] != "" && strArray[2] != "" && strArray[3] != "" && strArray[4] != "")
                            {
                                // Incremented before the filters below, so rows that are skipped
                                // still move the read to the next sheet row; without this the loop
                                // would reread the same row forever.
                                i++;
                                // Only rows marked Editable "True" whose type is not "Time" are
                                // applied.
                                if (strArray[3] == "True" && strArray[4] != "Time")
                                    if (!strArray[4].Contains("Char[") )
                                    {
                                        parametri.IzmeniVrednost(strArray[1], strArray[2], strArray[5]);  
                                    }
                                    else
                                    {
                                        // Each byte cell is parsed as a decimal integer and
                                        // appended as uppercase hex of at least two digits. For
                                        // example, cells "72", "105", "" give "48" + "69" =
                                        // "4869", and 300 gives "12C". A non-numeric cell makes
                                        // int.Parse throw, which ends the restore in the catch
                                        // block.
                                        string newval = "";
                                        for (int ia = 5; ia < strArray.Length; ia++)
                                        {
                                            if (strArray[ia] != "")
                                            {
                                                string val = int.Parse(strArray[ia]).ToString("X2");
                                                newval += val;
                                            }
                                            else
                                                break;
                                        }
                                        parametri.IzmeniVrednost(strArray[1], strArray[2], newval);  
                                    }
                            }
                            else
                            {
                                bNastavak = false;
                            }
                        }
                        // Capped at 255 because the maximum was set to 255, and a ProgressBar
                        // throws when Value exceeds Maximum.
                        PromeniProgresbar(opensaveprojectprogress.pbProgress, Math.Min(i, 255));
                    }
                    UgasiProgres();
                    Thread.Sleep(500);


                    MessageBox.Show(sParametersFromFileRestored, sParametersFromFileRestoredCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    bool bOK = OsveziParametre();
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the restore, closes the progress window and shows the error. The
                // finally block still runs, so the culture is restored and Excel is closed.
                UgasiProgres();
                MessageBox.Show(ex.Message, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;//error
            }


            finally
            {
                // Runs on success, early return and exception alike. releaseObject is called for
                // the COM objects that were obtained, and the null checks cover a failure before
                // they were set.
                System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
                appMS.Quit();
                if (workSheets != null)
                    releaseObject(workSheets);
                if (wbMS != null)
                    releaseObject(wbMS);
                releaseObject(appMS);
            }
        }

        /// <summary>
        /// Accepts two layouts, chosen by a header of exactly six fields. The first is
        /// Number/Name/Group/Editable/Type/Value, and the second is
        /// Category/Name/Type/Value/HexValue/Edit. An empty file does nothing and opens no progress
        /// window. Exceptions from reading or parsing are not caught here and leave the method.
        /// </summary>
        private void RestoreParametersFromCSV(String sFajl)
        {
            CsvRow csvLine = null;
            using (CsvFileReader csvReader = new CsvFileReader(sFajl))
            {
                // A single CsvRow is reused, and each ReadRow fills it again.
                csvLine = new CsvRow();
                
                if (csvReader.ReadRow(csvLine))
                {
                    
                    UkljuciProgres();
                    if (Properties.Settings.Default.bEthernet)
                        PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " "
                                           + Properties.Settings.Default.IPAddress);
                    else
                        PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " "
                                           + Properties.Settings.Default.PortName);

                    int i = 0;//Header has been read
                    
                    PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                    PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, 255);
                    PromeniLabelu(opensaveprojectprogress.labelStatus, sRestoringParameters);

                    if (csvLine.Count == 6)
                    {
                        if (csvLine[0] == "Number" &&
                                csvLine[1] == "Name" &&
                                csvLine[2] == "Group" &&
                                csvLine[3] == "Editable" &&
                                csvLine[4] == "Type" &&
                                csvLine[5] == "Value")
                        {
                            while (csvReader.ReadRow(csvLine))
                            {
                                // The Count check skips rows with fewer than six fields rather
                                // than indexing past their end. Skipped rows are still counted for
                                // progress.
                                if (csvLine.Count >= 6 && csvLine[3] == "True" && csvLine[4] != "Time")
                                    if (!csvLine[4].Contains("Char["))
                                    {
                                        parametri.IzmeniVrednost(csvLine[1], csvLine[2], csvLine[5]);
                                    }
                                    else
                                    {
                                        string newval = "";
                                        // All fields from the sixth to the end of the row are byte
                                        // values. As in the Excel path, reading stops at the
                                        // first empty field.
                                        for (int ia = 5; ia < csvLine.Count; ia++)
                                        {
                                            if (csvLine[ia] == "")
                                                break;
                                            string val = int.Parse(csvLine[ia]).ToString("X2");
                                            newval += val;
                                        }
                                        parametri.IzmeniVrednost(csvLine[1], csvLine[2], newval);
                                    }
                                i++;
                                PromeniProgresbar(opensaveprojectprogress.pbProgress, Math.Min(i, 255));
                            }
                            UgasiProgres();
                            Thread.Sleep(500);


                            MessageBox.Show(sParametersFromFileRestored, sParametersFromFileRestoredCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            bool bOK = OsveziParametre();
                        }
                        else if (csvLine[0] == "Category" &&
                                csvLine[1] == "Name" &&
                                csvLine[2] == "Type" &&
                                csvLine[3] == "Value" &&
                                csvLine[4] == "HexValue" &&
                                csvLine[5] == "Edit")
                        {
                            while (csvReader.ReadRow(csvLine))
                            {
                                if (csvLine.Count >= 6 && csvLine[5] == "Y" && csvLine[2] != "date")
                                        parametri.IzmeniVrednost(csvLine[1], csvLine[0], csvLine[3]);
                                    
                                i++;
                                PromeniProgresbar(opensaveprojectprogress.pbProgress, Math.Min(i, 255));
                            }
                            UgasiProgres();
                            Thread.Sleep(500);


                            MessageBox.Show(sParametersFromFileRestored, sParametersFromFileRestoredCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            bool bOK = OsveziParametre();
                        }
                        else
                        {
                            UgasiProgres();
                            Thread.Sleep(500);
                        }
                    }
                }
            }
        }



        #endregion
        #region WindowsForms

        private void ParametriForma_Load(object sender, EventArgs e)
        {
        }


        #region OpenCloseProgress

        /// <summary>
        /// Any window still open is closed first. opensaveprojectprogress is then set to null, so
        /// the wait below finds the new window rather than the old one. The second wait also ends
        /// if the thread dies before its window exists.
        /// </summary>
        public void UkljuciProgres()
        {
            if (tredOpenProjectProgres != null && tredOpenProjectProgres.IsAlive)
                UgasiProgres();

            opensaveprojectprogress = null;
            tsOpenProjectProgres = new ThreadStart(OpenProjectProgres);
            tredOpenProjectProgres = new Thread(tsOpenProjectProgres);
            tredOpenProjectProgres.Start();
            // Waits until the new thread has created and shown the progress window before the
            // caller starts updating it.
            while (!tredOpenProjectProgres.IsAlive) { }
            while (tredOpenProjectProgres.IsAlive && (opensaveprojectprogress == null || !opensaveprojectprogress.IsHandleCreated))
                Thread.Sleep(1);

        }

        /// <summary>
        /// Closing the modal window ends ShowDialog, which lets the progress thread finish.
        /// Exceptions are swallowed so that callers inside catch blocks still reach their error
        /// message.
        /// </summary>
        public void UgasiProgres()
        {


            try
            {
                if (tredOpenProjectProgres != null)
                    if (tredOpenProjectProgres.IsAlive)
                        IskljuciFormu(opensaveprojectprogress);


            }
            catch { }


            return;

        }

        /// <summary>
        /// ShowDialog runs a message loop on this thread, so the window belongs to it, and every
        /// other thread must reach it through Invoke.
        /// </summary>
        private void OpenProjectProgres()
        {

            opensaveprojectprogress = new ProjectProgress();
            opensaveprojectprogress.ShowDialog();

        }

        #endregion

        #region ThreadPreventingLabel

        /// <summary>
        /// Called from another thread, this runs itself again on the window's thread through
        /// Invoke, where InvokeRequired is false and Close can run.
        /// </summary>
        private void IskljuciFormu(Form field)
        {

            if (field.InvokeRequired)
                field.Invoke(new MethodInvoker(delegate
                {
                    IskljuciFormu(field);
                }));
            else
            {
                try
                {
                    field.Close();
                }
                catch (ThreadAbortException)
                {
                    return;
                }

            }
        }

        /// <summary>
        /// Uses the same Invoke pattern as IskljuciFormu. Invoke is synchronous, so the caller
        /// waits until the caption is set.
        /// </summary>
        private void PromeniFormCaption(Form field, String text)
        {
            if (field.InvokeRequired)
                field.Invoke(new MethodInvoker(delegate
                {
                    PromeniFormCaption(field, text);
                }));
            else
                field.Text = text;
        }

        /// <summary>
        /// Uses the same synchronous Invoke pattern, applied to a label on the progress window.
        /// </summary>
        private void PromeniLabelu(Label field, String text)
        {
            if (field.InvokeRequired)
                field.Invoke(new MethodInvoker(delegate
                {
                    PromeniLabelu(field, text);
                }));
            else
                field.Text = text;
        }

        /// <summary>
        /// Uses the same synchronous Invoke pattern. Callers keep value within 0 to Maximum.
        /// </summary>
        private void PromeniProgresbar(ProgressBar field, int value)
        {
            if (field.InvokeRequired)
                field.Invoke(new MethodInvoker(delegate
                {
                    PromeniProgresbar(field, value);
                }));
            else
                field.Value = value;
        }

        /// <summary>
        /// Uses the same synchronous Invoke pattern. It is called before any value is set, so the
        /// later values up to 255 fit.
        /// </summary>
        private void PromeniProgresbarMaximum(ProgressBar field, int maximum)
        {
            if (field.InvokeRequired)
                field.Invoke(new MethodInvoker(delegate
                {
                    PromeniProgresbarMaximum(field, maximum);
                }));
            else
                field.Maximum = maximum;
        }
        #endregion

        #region Buttons


        /// <summary>
        /// Lists every "Table:" or "Table-" parameter in the combo box, selects the first one if
        /// any, loads ExcelFajl and shows the dialog modally.
        /// </summary>
        private void btnWriteTable_Click(object sender, EventArgs e)
        {
            UpisTabele uptabelef = new UpisTabele();
            uptabelef.sExcelFajl = ExcelFajl;

            uptabelef.cmbTabelaUredjaj.Items.Clear();
            foreach (Parametar_v2 p in parametriV2.ParamList)
            {
                if (p.Name.StartsWith("Table:") || p.Name.StartsWith("Table-"))
                {
                    // Removes the first six characters, which is the length of "Table:", leaving
                    // the table name for the combo box, as UpisTabele finds it on the device.
                    uptabelef.cmbTabelaUredjaj.Items.Add(p.Name.Substring(6));
                }
            }
            if (uptabelef.cmbTabelaUredjaj.Items.Count > 0)
                uptabelef.cmbTabelaUredjaj.SelectedIndex = 0;
            uptabelef.UcitajExcelFajl();
            uptabelef.ShowDialog();
            return;
        }

        /// <summary>
        /// Does nothing for an unknown index or for the Cloud "Connect at" parameter. The result
        /// arrives later through ptt_ParameterSet, and errors arrive through mt_Error.
        /// </summary>
        private void changePramValue(int index, string value)
        {
            Parametar_v2 lp = parametriV2.ParamList.Find(x => x.Index.Equals(index));
            if (lp == null || (lp.Group.Equals("Cloud") && lp.Name.Equals("Connect at")))
                return;

            // Each handler is removed before it is added. Removing a delegate that is not attached
            // does nothing, so repeated calls leave exactly one subscription.
            apiContoller.Error -= new LORSATROController.ErrorOccurred(mt_Error);
            apiContoller.Error += new LORSATROController.ErrorOccurred(mt_Error);

            apiContoller.ParameterSet -= new LORSATROController.PttParamSetReceived(ptt_ParameterSet);
            apiContoller.ParameterSet += new LORSATROController.PttParamSetReceived(ptt_ParameterSet);

            apiContoller.ParamVerified -= new LORSATROController.PttParamVerified(ptt_VerifiedParamReceived);
            apiContoller.ParamVerified += new LORSATROController.PttParamVerified(ptt_VerifiedParamReceived);



            apiContoller.Ptt_Encoding = enkoding;
            apiContoller.setParameter(index, value);
        }

        /// <summary>
        /// Only a failure is reported, and success is silent.
        /// </summary>
        void ptt_ParameterSet(bool success)
        {
            if (!success)
                System.Windows.Forms.MessageBox.Show("Error setting parameter.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }


        private void btnViewTable_Click(object sender, EventArgs e)
        {
            int pttIndex = 0;
            // If tbNumber does not hold an integer, TryParse leaves pttIndex at 0, so index 0 is
            // looked up.
            tbNumber.Invoke((MethodInvoker)delegate { int.TryParse(tbNumber.Text, out pttIndex); });
            Parametar_v2 selectedPtt = parametriV2.ParamList.Find(x => x.Index.Equals(pttIndex));
            // Opens a table window only for names containing "Table-", and reads the table before
            // the window is shown without blocking the form.
            if (selectedPtt != null && selectedPtt.Name.Contains("Table-"))
            {
                DeviceTable dtb = new DeviceTable(parametriV2, pttIndex);
                TableForm tbForm = new TableForm(dtb, serialNumber, false);

                tbForm.Text = selectedPtt.Name;
                tbForm.Parametri = parametriV2;
                tbForm.Enkoding = enkoding;
                tbForm.EnkodingIndex = enkodingIndex;
                tbForm.readTable();
                tbForm.Show();
            }
        }



        #endregion




        private void btExportToExcel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Resets the chain so that indexList starts before the first table and tables are written
        /// from sheet 1. If no controller exists, one is made from the settings, checked in order:
        /// Ethernet, then WiFi, then Bluetooth, and serial otherwise.
        /// </summary>
        private void Export_To_Excel(string pathSveTabele)
        {
            indexList = -1;
            ExcelSheetNo = 1;



            if (apiContoller == null)
            {
                if (Properties.Settings.Default.bEthernet)
                    apiContoller = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, MainForm.UDP51812_BUFFER_SIZE);
                else if (Properties.Settings.Default.bWiFi)
                    apiContoller = new LORSATROController(300);
                else if (Properties.Settings.Default.bBluetooth)
                    apiContoller = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
                else
                    apiContoller = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, MainForm.SERIAL_BUFFER_SIZE);
            }

            apiContoller.TableProcessed -= new LORSATROController.TableProcessingFinished(pttExcel_TableProcessed);
            apiContoller.TableProcessed += new LORSATROController.TableProcessingFinished(pttExcel_TableProcessed);

            apiContoller.Error -= new LORSATROController.ErrorOccurred(mt_Excel_Error);
            apiContoller.Error += new LORSATROController.ErrorOccurred(mt_Excel_Error);



            // Only "Table-" parameters are exported. "Table:" names, which the write dialog does
            // list, are left out.
            listap = parametriV2.ParamList.FindAll(x => x.Name.StartsWith("Table-"));

            pleaseW = new PleaseWait_v2();
            pleaseW.Show();

            OtvoriExcel();

            // Moves from -1 to 0, the first table, or to 0 = Count when the list is empty.
            indexList++;
            // If the device has no tables, no request is sent, so the parameters are written and
            // the dialog and Excel are closed here instead of in the TableProcessed handler.
            if (indexList < listap.Count)
            {
                ProcessNextTable(indexList);
            }
            else
            {
                ParameterstoExcel(pathSveTabele);
                IskljuciDijalog(pleaseW);
                ZatvoriExcel(-100);
                OpenFileQuestion(pathSveTabele);
            }
        }

        /// <summary>
        /// Runs as the controller's Error handler during the export.
        /// </summary>
        void mt_Excel_Error(string errorMessage, LORSATROController.ErrorCode errorCode)
        {
            MessageBox.Show(errorMessage, "Error when exporting to Excel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // An error stops the table chain, so an export under way ends here: the parameters
            // and the failed table's error are written, and the dialog and Excel are closed.
            if (listap != null && indexList < listap.Count)
            {
                neupisaneTabeleIRazlozi.Add(new KeyValuePair<String, String>(listap[indexList].Name, errorMessage));
                // Setting indexList to listap.Count makes the guard above false for any later
                // error, so the closing steps run only once.
                indexList = listap.Count;
                try
                {
                    ParameterstoExcel(pathSveTabele);
                }
                catch (Exception e1)
                { neupisaneTabeleIRazlozi.Add(new KeyValuePair<String, String>("Parameters", e1.Message)); }
                makeErrorSheet();
                IskljuciDijalog(pleaseW);
                ZatvoriExcel(-100);
            }
        }

        /// <summary>
        /// Requests the table at listap[indexList], reading the shared field rather than the
        /// argument. The reply arrives in pttExcel_TableProcessed, which calls this again for the
        /// next table.
        /// </summary>
        private void ProcessNextTable(int index)
        {
            DeviceTable dtb = new DeviceTable(parametriV2, listap[indexList].Index);

            apiContoller.requestTable(dtb.Index, 0, dtb.RecordsNum);
        }
        void pttExcel_Error(string errorMessage)
        {
            MessageBox.Show(errorMessage, "Error when exporting to Excel", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// ExcelSheetNo advances only when a sheet is written, so a failed table leaves no gap. For
        /// tables A, B and C where B fails, A goes to sheet 1, B's error is recorded, and C goes to
        /// sheet 2.
        /// </summary>
        private void pttExcel_TableProcessed(FormatedTable processedTable)
        {

            try
            {
                All_To_Excel(ExcelSheetNo, processedTable);
                                ExcelSheetNo++;
            }
            catch (Exception e1)
            {
                neupisaneTabeleIRazlozi.Add(new KeyValuePair<String, String>(listap[indexList].Name, e1.Message));
            }

            indexList++;
            if (indexList < listap.Count)
                ProcessNextTable(indexList);
            else
            {
                try
                {
                    ParameterstoExcel(pathSveTabele);
                }
                catch (Exception e1)
                { neupisaneTabeleIRazlozi.Add(new KeyValuePair<String, String>("Parameters", e1.Message)); }

                // The error sheet is added only when a table or the parameters could not be
                // written.
                if (neupisaneTabeleIRazlozi.Count != 0)
                    makeErrorSheet();


                IskljuciDijalog(pleaseW);
                ZatvoriExcel(-100);

                OpenFileQuestion(pathSveTabele);
            }
        }

        #endregion
    }
}
