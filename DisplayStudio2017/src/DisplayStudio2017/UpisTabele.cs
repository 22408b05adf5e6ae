using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using LORSATRO;

namespace DisplayStudio2017
{
    /// <summary>
    /// Writes one device table from a sheet of the Excel template sExcelFajl. The sheet has the
    /// layout the parameters form saves: rows of table parameters (a name in column A), then one
    /// row per record with one byte value per cell. The device's parameters are read first to
    /// find the table's record size and count; the bytes then go out with setTableBytes.
    /// </summary>
    public partial class UpisTabele : Form
    {
        public string sExcelFajl = "";

        private LORSATROController mt = null;
        private string sTabela = "";
        private string sList = "";

        public UpisTabele()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the sheets of sExcelFajl and selects the one named like the selected device
        /// table.
        /// </summary>
        public void UcitajExcelFajl()
        {
            cmbListExcel.Items.Clear();
            lblExcelFajl.Text = sExcelFajl;
            if (!File.Exists(sExcelFajl))
            {
                lblStatus.Text = "Excel file not found.";
                return;
            }

            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook wb = xlApp.Workbooks.Open(sExcelFajl, 0, true, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);
            Excel.Sheets wss = wb.Worksheets;
            for (int j = 1; j <= wss.Count; j++)
            {
                cmbListExcel.Items.Add(((Excel.Worksheet)wss[j]).Name);
            }
            wb.Close(false, null, null);
            xlApp.Quit();

            IzaberiList();
        }

        /// <summary>
        /// Sheet names are table names with : \ / ? * [ ] replaced by '_', as the parameters form
        /// saves them.
        /// </summary>
        private static string ImeLista(string sTabela)
        {
            foreach (char c in new char[] { ':', '\\', '/', '?', '*', '[', ']' })
                sTabela = sTabela.Replace(c, '_');
            return sTabela;
        }

        private void IzaberiList()
        {
            if (cmbTabelaUredjaj.SelectedItem == null)
                return;
            string ime = ImeLista(cmbTabelaUredjaj.SelectedItem.ToString()).ToUpper();
            for (int i = 0; i < cmbListExcel.Items.Count; i++)
            {
                if (cmbListExcel.Items[i].ToString().ToUpper() == ime)
                {
                    cmbListExcel.SelectedIndex = i;
                    return;
                }
            }
        }

        private void cmbTabelaUredjaj_SelectedIndexChanged(object sender, EventArgs e)
        {
            IzaberiList();
        }

        private void btnUpisi_Click(object sender, EventArgs e)
        {
            if (cmbTabelaUredjaj.SelectedItem == null || cmbListExcel.SelectedItem == null)
            {
                MessageBox.Show("Select the device table and the Excel sheet.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            sTabela = cmbTabelaUredjaj.SelectedItem.ToString();
            sList = cmbListExcel.SelectedItem.ToString();
            btnUpisi.Enabled = false;
            PromeniStatus("Reading parameters...");

            if (Properties.Settings.Default.bEthernet)
                mt = new LORSATROController(Properties.Settings.Default.IPAddress, 51812);
            else if (Properties.Settings.Default.bWiFi)
                mt = new LORSATROController(300);
            else if (Properties.Settings.Default.bBluetooth)
                mt = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
            else
                mt = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, MainForm.SERIAL_BUFFER_SIZE);

            mt.ParametersProcessed += mt_ParametersProcessed;
            mt.TableBytesWritten += mt_TableBytesWritten;
            mt.Error += mt_Error;
            mt.requestParametersAll();
        }

        private void mt_ParametersProcessed(Parametri_v2 parametri)
        {
            // Table parameters are named "Table:" or "Table-" followed by the table name.
            int tpt = parametri.ParamList.FindIndex(p => p.Name != null && p.Name.StartsWith("Table") && p.Name.Length > 6 && p.Name.Substring(6) == sTabela);
            if (tpt < 0)
            {
                Zavrsi("Table " + sTabela + " not found on the device.", false);
                return;
            }
            DeviceTable dt = new DeviceTable(parametri, tpt);
            if (!dt.ParametersLoaded || dt.RecordSize <= 0)
            {
                Zavrsi("Table parameters invalid.", false);
                return;
            }

            byte[] data;
            try
            {
                data = ProcitajList(dt.RecordSize, dt.RecordsNum);
            }
            catch (Exception ex)
            {
                Zavrsi("Error in Excel table format: " + ex.Message, false);
                return;
            }
            if (data.Length == 0)
            {
                Zavrsi("No records in sheet " + sList + ".", false);
                return;
            }

            PromeniStatus("Writing " + (data.Length / dt.RecordSize).ToString() + " records...");
            mt.setTableBytes(dt.Index, 0, data);
        }

        /// <summary>
        /// Reads the records of the chosen sheet: leading rows whose first cell is not a number
        /// (the table parameters) are skipped, then up to recordsNum rows are read until the
        /// first empty one, recordSize byte cells each; empty cells give 0.
        /// </summary>
        private byte[] ProcitajList(int recordSize, int recordsNum)
        {
            List<byte> bajtovi = new List<byte>();
            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook wb = xlApp.Workbooks.Open(sExcelFajl, 0, true, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);
            try
            {
                Excel.Sheets wss = wb.Worksheets;
                Excel.Worksheet ws = null;
                for (int j = 1; j <= wss.Count; j++)
                {
                    if (((Excel.Worksheet)wss[j]).Name == sList)
                        ws = (Excel.Worksheet)wss[j];
                }
                if (ws == null)
                    throw new Exception("sheet " + sList + " not found");

                bool bPodaci = false;
                int iZapisa = 0;
                for (int red = 1; iZapisa < recordsNum; red++)
                {
                    Excel.Range range = ws.Range[ws.Cells[red, 1], ws.Cells[red, recordSize]];
                    object o = range.Cells.Value2;
                    // A one-cell range gives the value itself instead of an array.
                    Array vrednosti = o as Array;
                    if (vrednosti == null)
                    {
                        vrednosti = new object[1, 1];
                        vrednosti.SetValue(o, 0, 0);
                    }
                    int r = vrednosti.GetLowerBound(0);
                    int k = vrednosti.GetLowerBound(1);
                    object prva = vrednosti.GetValue(r, k);
                    double d;
                    bool bBroj = prva != null && double.TryParse(Convert.ToString(prva, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                    if (!bPodaci)
                    {
                        // Past the parameter rows the first numeric row starts the records; an
                        // empty row before any record means the sheet has none.
                        if (prva == null)
                            break;
                        if (!bBroj)
                            continue;
                        bPodaci = true;
                    }
                    if (prva == null)
                        break;
                    for (int c = 0; c < recordSize; c++)
                    {
                        object v = vrednosti.GetValue(r, k + c);
                        bajtovi.Add(v == null ? (byte)0 : Convert.ToByte(Convert.ToDouble(v, CultureInfo.InvariantCulture)));
                    }
                    iZapisa++;
                }
            }
            finally
            {
                wb.Close(false, null, null);
                xlApp.Quit();
            }
            return bajtovi.ToArray();
        }

        private void mt_TableBytesWritten()
        {
            Zavrsi("Table " + sTabela + " written.", true);
        }

        private void mt_Error(string errorMessage, LORSATROController.ErrorCode errorCode = default(LORSATROController.ErrorCode))
        {
            Zavrsi(errorMessage, false);
        }

        private void Zavrsi(string poruka, bool uspeh)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate { Zavrsi(poruka, uspeh); }));
                return;
            }
            if (mt != null)
            {
                mt.ParametersProcessed -= mt_ParametersProcessed;
                mt.TableBytesWritten -= mt_TableBytesWritten;
                mt.Error -= mt_Error;
                mt = null;
            }
            lblStatus.Text = poruka;
            btnUpisi.Enabled = true;
            MessageBox.Show(poruka, uspeh ? "Success" : "Error", MessageBoxButtons.OK, uspeh ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        private void PromeniStatus(string tekst)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(delegate { PromeniStatus(tekst); }));
                return;
            }
            lblStatus.Text = tekst;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
