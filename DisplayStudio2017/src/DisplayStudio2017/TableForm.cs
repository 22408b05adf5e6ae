/*
 * Shows one device table in a grid and moves its contents between the device, the grid and Excel
 * files. The constructor picks a LORSATROController from the saved connection settings and hooks
 * its events. readTable or readTablePart asks the controller for records, and ptt_TableProcessed
 * receives the reply from the controller's thread. It optionally dumps implicit tables to a text
 * file, then uses Invoke to build the grid (setTableModel) or update it (refreshTable). The Change
 * buttons send cell text back with the record offset firstRecInd and the chosen encoding. Export
 * fills a 2-D array from formatedTable and writes it through Excel interop, while import converts
 * a spreadsheet to bytes and writes the whole table from offset 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Diagnostics;
using LORSATRO;


namespace DisplayStudio2017
{
    public partial class TableForm : Form
    {
        #region VARIJABLE
        /// <summary>
        /// Folder offered in the Excel save dialog. It comes from the saved setting when that
        /// folder still exists, otherwise from the user's Personal folder, and it is written back
        /// to the settings after an export and when the form closes.
        /// </summary>
        private string ZadnjiFolderExcel_Table = null;

        /// <summary>
        /// Passed to DeviceTable.convertTableValuesToBytes during an Excel import; in this form it
        /// is assigned only through the Parametri setter.
        /// </summary>
        private Parametri_v2 parametri = null;
        public Parametri_v2 Parametri 
        { 
            get{ return parametri; }
            set{ parametri = value; }
        }
        /// <summary>
        /// The device table being shown. Its Index addresses every controller request, and its
        /// ParametersLoaded, RecordsNum, Periodic and isImplicit steer reading, writing and
        /// dumping.
        /// </summary>
        private DeviceTable table = null;
        public DeviceTable Table
        {
            get { return table; }
            set { table = value; }
        }
        private ParametersAndTablesTool ptt;
        /// <summary>
        /// Connection to the device, chosen in the constructor. Every read and write goes through
        /// it, and its events call back into this form on whatever thread raises them.
        /// </summary>
        private LORSATROController api_controller;
        private Excel.Application xlApp;
        private Excel.Workbook xlWorkBook;
        private Excel.Worksheet xlWorkSheet = null;
        private string pathTabela;
        /// <summary>
        /// Missing.Value fills the optional COM arguments left out of the Excel calls.
        /// </summary>
        private object misValue = System.Reflection.Missing.Value;
        private List<KeyValuePair<string, string>> columns = new List<KeyValuePair<string, string>>();
        private List<KeyValuePair<int, int>> remainingTableCommands = new List<KeyValuePair<int, int>>();
        private Queue<SetTableCommand> setCommandQueue = new Queue<SetTableCommand>();
        /// <summary>
        /// Set by the Refresh and encoding buttons before readTable, so the next reply updates the
        /// existing grid rows instead of appending a new set. ptt_TableProcessed clears it once
        /// that reply is handled.
        /// </summary>
        private bool refreshT = false;
        /// <summary>
        /// Last table handed to the grid. Export_Table_To_Excel reads its names and values, so an
        /// export needs a reply to have arrived first.
        /// </summary>
        private FormatedTable formatedTable = null;
        /// <summary>
        /// Record number shown in grid row 0: 0 after readTable, or firstRec after readTablePart.
        /// Grid row r stands for record r + firstRecInd when rows are labelled and cells written
        /// back; with firstRecInd 200, grid row 3 is record 203.
        /// </summary>
        private int firstRecInd = 0;
        /// <summary>
        /// When true, Export_Table_To_Excel writes a layout with a "Bib" header row and no title,
        /// and konfigurisiInterfejs hides the Import button.
        /// </summary>
        public bool BIBs = false;

        Stopwatch sw = null;
        /// <summary>
        /// Serial number placed at the front of the suggested export file name when it is not null.
        /// </summary>
        string SN = "";
        /// <summary>
        /// Created only for reads of 100 or more records; ptt_TableProcessed closes it and sets
        /// this field back to null.
        /// </summary>
        ProgressBarSimple progressBar = null;
        /// <summary>
        /// Encoding name copied into api_controller.Ptt_Encoding before each read and each write.
        /// It starts as "ASCII", which matches the label text the designer sets.
        /// </summary>
        private string enkoding = "ASCII";
        /// <summary>
        /// Selection index handed to SelectEncodingForm, so the dialog opens on the current choice.
        /// </summary>
        private int enkodingIndex = 0;
        private string encodingName = "";
        public string Enkoding
        {
            get { return enkoding; }
            set { enkoding = value; }
        }
        public int EnkodingIndex
        {
            get { return enkodingIndex; }
            set { enkodingIndex = value; }
        }
        public string EncodingName
        {
            get { return encodingName; }
            // Setting this also writes the name into the encoding label, so it has to happen on
            // the UI thread after InitializeComponent.
            set
            {
                encodingName = value;
                lbEncoding.Text = encodingName;
            }
        }
        /// <summary>
        /// Please-wait window shown during an Excel import. ptt_TableQueueChanged closes it when
        /// the controller raises Finished.
        /// </summary>
        private PleaseWait_v2 pleaseWaitImportExcel = null;

        /// <summary>
        /// Parallel lists filled by addRangeBtn_Click: cellSelection[k] is the (row, column) whose
        /// text is cellValues[k]. changeFromToBtn_Click sends and then empties both, and
        /// ClearFromToBtn_Click only empties them.
        /// </summary>
        private List<KeyValuePair<int, int>> cellSelection = new List<KeyValuePair<int, int>>();
        private List<string> cellValues = new List<string>();

        #endregion

        /// <summary>
        /// Builds the form for one table: serialNumber feeds the export file name, and BIBs chooses
        /// the export layout and the visible buttons. Nothing is read from the device here; a
        /// caller starts reading with readTable or readTablePart.
        /// </summary>
        public TableForm(DeviceTable table, string serialNumber, bool BIBs = false)
        {
            this.table = table;
            InitializeComponent();
            // Runs after InitializeComponent because it overwrites texts the designer has just
            // set.
            Prevedi();
            // The table is read before the form is shown, and its replies reach the grid through
            // Invoke from LORSATRO's thread, which needs the window's handle.
            CreateHandle();
            // The last Excel folder is reused only if it still exists on disk.
            if (DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel != null && System.IO.Directory.Exists(DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel))
            {
                ZadnjiFolderExcel_Table = DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel;
            }
            else
                ZadnjiFolderExcel_Table = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // The transport is picked in this order: Ethernet, then WiFi, then Bluetooth, and a
            // serial port when none of the three flags is set. Only the first true flag counts,
            // and Ethernet uses port 51812.
            if (Properties.Settings.Default.bEthernet)
                api_controller = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, MainForm.UDP51812_BUFFER_SIZE);
            else if (Properties.Settings.Default.bWiFi)
                api_controller = new LORSATROController(300);
            else if (Properties.Settings.Default.bBluetooth)
                api_controller = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
            else
                api_controller = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, MainForm.SERIAL_BUFFER_SIZE);

            
            // These handlers stay attached for the controller's lifetime. TableProgress is
            // attached for each large read, and Finished for each import.
            api_controller.TableProcessed += ptt_TableProcessed;
            api_controller.TableBytesWritten += mt_TableBytesWritten;
            api_controller.Error += mt_Error;
            api_controller.TableFieldAcquired += ptt_tableFieldAcquired;
            api_controller.TableFieldSet += ptt_TableFieldSet;

            this.SN = serialNumber;
            this.BIBs = BIBs;

            // konfigurisiInterfejs reads BIBs, so it has to run after the assignment above.
            konfigurisiInterfejs();
        }
        /// <summary>
        /// Answer to the request sent by GetFieldBtn_Click; i and j are shown as the controller
        /// reports them.
        /// </summary>
        private void ptt_tableFieldAcquired(int i, int j, string value)
        {
            MessageBox.Show("The value from field: " + i + " " + j + " is: " + value);
        }
        /// <summary>
        /// Only reports the finished write; the grid is not re-read afterwards.
        /// </summary>
        private void mt_TableBytesWritten()
        {
            MessageBox.Show("Table has been written !");
        }
        /// <summary>
        /// Applies the UI language. It reads Languages\Settings.ini under Utils.DATA_FOLDER for the
        /// Language and Identifiers keys, then sets the form title and the texts of the listed
        /// labels and buttons from the Strings section of lng_&lt;language&gt;.ini. A control whose
        /// key is absent keeps its designer text.
        /// </summary>
        private void Prevedi()
        {
            //VAZNO******
            string odbacen = "???";
            //uzimanje prvo imena foldera gde su fajlovi za date jezike
            string putanjaJeziciFolder = Utils.DATA_FOLDER + "\\Languages";
            string imeFajla = putanjaJeziciFolder + "\\Settings.ini";
            string jezik = null;
            //citanje podataka o jezicima za odredjivanje jezika koji ce se koristiti i postavka za identifikatore
            List<string> nazivi = Utils.GetCategories(imeFajla);
            List<string> promenljive = Utils.GetKeys(imeFajla, "Settings");
            foreach (string promenljiva in promenljive)
            {
                if (promenljiva == "Language")
                {
                    // jezik is assigned only here. The Identifiers branch below and the language
                    // file name both use it, so they see a value only when Language comes earlier
                    // in the key list than Identifiers.
                    jezik = Utils.GetIniFileString(imeFajla, "Settings", promenljiva, odbacen);
                }
                if (promenljiva == "Identifiers")
                {
                    // The value "1" makes Prevod show identifiers instead of translated texts.
                    if (Utils.GetIniFileString(imeFajla, "Settings", promenljiva, odbacen) == "1")
                    {
                        //ako je postavljena promenljiva na 1 onda se prosledjuju identifikatori
                        Prevod prevod = new Prevod();
                        prevod.Identifikatori(this.Controls);
                    }
                    else
                    {
                        //u suprotnom se prevodi formular prema postavleom jeziku
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(jezik, this.Controls);
                    }
                }
            }
            //otvaranje selektovanog fajla za jezik da se preuzmu vrednosti na selektovane kontrole
            imeFajla = putanjaJeziciFolder + "\\lng_" + jezik + ".ini";
            //preuzimanje naziva
            nazivi = Utils.GetCategories(imeFajla);
            // Each key in the Strings section is matched against a fixed control name, with
            // TableForm standing for the window title. odbacen is passed as the default value for
            // every lookup.
            promenljive = Utils.GetKeys(imeFajla, "Strings");
            foreach (string promenljiva in promenljive)
            {
                if (promenljiva == "TableForm")
                {
                    Text = Utils.GetIniFileString(imeFajla, "Strings",
                      promenljiva, odbacen);
                }
                if (promenljiva == "lblEncoding")
                {
                    lblEncoding.Text = Utils.GetIniFileString(imeFajla,
                        "Strings", promenljiva, odbacen);
                }
                if (promenljiva == "lblDescription")
                {
                    lblDescription.Text = Utils.GetIniFileString(imeFajla,
                        "Strings", promenljiva, odbacen);
                }
                if (promenljiva == "btnChangeAll")
                {
                    btnChangeAll.Text = Utils.GetIniFileString(imeFajla,
                        "Strings", promenljiva, odbacen);
                }
                if (promenljiva == "btnChangeCell")
                {
                    btnChangeCell.Text = Utils.GetIniFileString(imeFajla,
                        "Strings", promenljiva, odbacen);
                }
                if (promenljiva == "btnRefresh")
                {
                    btnRefresh.Text = Utils.GetIniFileString(imeFajla,
                        "Strings", promenljiva, odbacen);
                }
                if (promenljiva == "btnEncoding")
                {
                    btnEncoding.Text = Utils.GetIniFileString(imeFajla,
                        "Strings", promenljiva, odbacen);
                }
                if (promenljiva == "btnImportFromExcel")
                {
                    btnImportFromExcel.Text = Utils.GetIniFileString(imeFajla,
                        "Strings", promenljiva, odbacen);
                }
                if (promenljiva == "btnExportToExcel")
                {
                    btnExportToExcel.Text = Utils.GetIniFileString(imeFajla,
                        "Strings", promenljiva, odbacen);
                }
            }
        }
        private void ptt_TableFieldSet(bool success)
        {
            // Only a failure is reported; a successful write is silent.
            if (!success)
                MessageBox.Show("Table field not set");
        }
        private void ptt_TableFieldVerified(int i, int j, string value)
        {
            Invoke((MethodInvoker)delegate
            {
                changeTableField(i, j, value);
            });
        }
        private void TableForm_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The title set here is reused as the dump file prefix and the Excel sheet name and title.
        /// It is also compared with "DISK" to choose the dump format.
        /// </summary>
        public void setData(DeviceTable table)
        {
            Text = table.Name;
        }
        private void TableForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The folder is saved whatever the close reason.
            DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel = ZadnjiFolderExcel_Table;
            DisplayStudio2017.Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Sends one field write per selected cell, with the grid row offset by the first read
        /// record and the column as the device position. The encoding is set first so the text is
        /// converted with it.
        /// </summary>
        private void btnChangeCell_Click(object sender, EventArgs e)
        {
            api_controller.Ptt_Encoding = enkoding;
            foreach (DataGridViewCell cell in dgvTable.SelectedCells)
            {
                // Grid values come from FormatedTable.getValues as strings, so the string cast
                // holds for cells filled by a read. Each selected cell costs one controller call.
                api_controller.setTableField(table.Index, (string)cell.Value, cell.RowIndex + firstRecInd, cell.ColumnIndex);
            }
        }
        /// <summary>
        /// Reads all RecordsNum records starting at record 0. The reply arrives later in
        /// ptt_TableProcessed, where refreshT decides whether the grid is rebuilt or updated. A
        /// failed check only shows a message box.
        /// </summary>
        internal void readTable()
        {
            if (table.ParametersLoaded)
            {
                if (api_controller != null)
                {
                    api_controller.Ptt_Encoding = enkoding;
                    firstRecInd = 0;
                    // Reads of 100 records or more get a progress bar.
                    if (table.RecordsNum >= 100)
                    {
                        // Removing the handler before adding it leaves exactly one subscription,
                        // even if an earlier read's handler is still attached, so each percentage
                        // is applied once.
                        api_controller.TableProgress -= Ptt_TableProgress;
                        api_controller.TableProgress += Ptt_TableProgress;
                        progressBar = new ProgressBarSimple();
                        progressBar.StartPosition = FormStartPosition.CenterParent;
                        progressBar.Show();
                    }
                    api_controller.requestTable(table.Index, 0, table.RecordsNum);
                }
                else
                    MessageBox.Show("Unexpected error.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                MessageBox.Show("Table parameters invalid.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        private void Ptt_TableProgress(int percent)
        {
            // Invoke runs the update on the progress bar's thread, whichever thread raises the
            // event.
            progressBar.Invoke((MethodInvoker)delegate
            {
                progressBar.setPercent(percent);
                progressBar.BringToFront();
            });
        }
        /// <summary>
        /// Reads recNum records starting at firstRec. firstRecInd is set before the request so that
        /// the reply's rows are labelled and written back with that offset. No progress bar is
        /// shown for these reads.
        /// </summary>
        public void readTablePart(int firstRec, int recNum)
        {
            if (table.ParametersLoaded)
            {
                if (api_controller != null)
                {
                    firstRecInd = firstRec;
                    api_controller.Ptt_Encoding = enkoding;
                    api_controller.requestTable(table.Index, firstRec, recNum);
                }
                else
                    MessageBox.Show("Unexpected error.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                MessageBox.Show("Table parameters invalid.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        private void ptt_TableProcessed(FormatedTable processedTable)
        {
            if (table.isImplicit())
            {
                try
                {
                    string fileName = Text + "_dump_" +
                        DateTime.Now.ToString("ddMM_HHmmss") + ".txt";
                    using (StreamWriter sw = new StreamWriter(Utils.DATA_FOLDER + @"\" + fileName, false))
                    {

                        // The first cell of each row holds byte values separated by ';'; for
                        // example "1;255;16" gives 0x01 0xFF 0x10. Tables other than DISK get one
                        // hex line written each time at least 256 bytes have gathered.
                        if (Text != "DISK")
                        {
                            List<byte> bytes = new List<byte>();
                            foreach (string[] row in processedTable.Rows)
                            {
                                string[] bstr = row[0].Split(';');
                                foreach (string st in bstr)
                                    bytes.Add(Convert.ToByte(int.Parse(st)));

                                if (bytes.Count >= 256)
                                {
                                    sw.WriteLine(Utils.byteArrayToHexStringWithSpaces(bytes.ToArray()));
                                    bytes.Clear();
                                }
                            }
                        }
                        else
                        {
                            // For DISK the bytes are grouped the same way, and Blocks[k] is the
                            // k-th group of the reply.
                            List<byte[]> Blocks = new List<byte[]>();

                            List<byte> bytes = new List<byte>();
                            foreach (string[] row in processedTable.Rows)
                            {
                                string[] bstr = row[0].Split(';');
                                foreach (string st in bstr)
                                    bytes.Add(Convert.ToByte(int.Parse(st)));

                                if (bytes.Count >= 256)
                                {
                                    Blocks.Add(bytes.ToArray());
                                    bytes.Clear();
                                }
                            }

                            // The FAT chain starts at the first byte of block 0 after index 0 that
                            // equals 0xFE, and that byte's index is used as the first FAT block
                            // number. For example, if res[3] is 0xFE, the chain starts at block 3.
                            List<int> FAT_blocks = new List<int>();
                            byte[] res = Blocks[0];
                            int i = -1;
                            for (int j = 1; j < res.Length; j++)
                            {
                                if (res[j] == 0xFE)
                                {
                                    i = j;
                                    break;
                                }
                            }

                            if (i >= 0)
                            {
                                // Each FAT block holds the next block number big-endian in bytes
                                // 254 and 255; 0x00 0x07 gives 7. The walk stops at 0 or at a
                                // number beyond the blocks read.
                                while (i != 0)
                                {
                                    FAT_blocks.Add(i);

                                    byte[] bts = null;
                                    if (i < Blocks.Count)
                                        bts = Blocks[i];
                                    else
                                        break;

                                    i = bts[254] * 256 + bts[255];
                                }
                            }

                            for (int k = 0; k < Blocks.Count; k++)
                            {
                                byte[] current = Blocks[k];
                                // Every block is printed as <decimal>(0x<hex>): <bytes>, numbered
                                // from firstRecInd / 8. With firstRecInd 16, block 0 is labelled
                                // 0002(0x0002).
                                int n = k + firstRecInd / 8;

                                string res_str = n.ToString().PadLeft(4, '0') + "(0x" + n.ToString("X4") + "): " + Utils.byteArrayToHexStringWithSpaces(current);
                                sw.Write(res_str + "\r\n");

                                // FAT blocks also get a listing: bytes 0–1 give the previous
                                // block, 14 entries of 18 bytes fill offsets 2 to 253 (2 + 14 × 18
                                // = 254), and bytes 254–255 give the next block.
                                if (FAT_blocks.Contains(k))
                                {
                                    string str = "\r\nFAT block " + n.ToString().PadLeft(4, '0') + "(0x" + n.ToString("X4") + ")\r\n";
                                    byte[] fat_bytes = new byte[2];
                                    byte[] temp_bytes = new byte[18];
                                    Buffer.BlockCopy(current, 0, fat_bytes, 0, 2);

                                    str += "Prev FAT block: " + Utils.byteArrayToHexStringWithSpaces(fat_bytes) + "\r\n";

                                    // wildCard is true when the previous entry's eighth character
                                    // was '~'. Such an entry shows characters 0–7 and 9–17 of its
                                    // bytes instead of an 8-character name followed by type and
                                    // address.
                                    bool wildCard = false;
                                    for (int j = 0; j < 14; j++)
                                    {
                                        Buffer.BlockCopy(current, 2 + (j * 18), temp_bytes, 0, 18);
                                        string temp_str = ASCIIEncoding.ASCII.GetString(temp_bytes);

                                        if (wildCard)
                                            temp_str = temp_str.Substring(0, 8) + temp_str.Substring(9, 9);
                                        else
                                            temp_str = temp_str.Substring(0, 8);

                                        str += Utils.byteArrayToHexStringWithSpaces(temp_bytes) + " ---------- " + temp_str;

                                        // Entry byte 8 is printed as the type and bytes 9–10 as a
                                        // big-endian address; 0x01 0x2C gives 300.
                                        if (!wildCard)
                                            str += " --- type: " + temp_bytes[8].ToString() + ", addr: " + (temp_bytes[9] * 256 + temp_bytes[10]).ToString();

                                        str += "\r\n";


                                        if (temp_str.ToCharArray()[7] == '~')
                                            wildCard = true;
                                        else
                                            wildCard = false;
                                    }

                                    Buffer.BlockCopy(current, 254, fat_bytes, 0, 2);
                                    str += "Next FAT block: " + Utils.byteArrayToHexStringWithSpaces(fat_bytes) + "\r\n";

                                    sw.Write(str + "\r\n");
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Dump errors, such as a row that does not parse as bytes or a DISK reply with
                    // no full block, are shown here, and the grid is still filled below.
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // refreshT chooses between updating the existing rows and appending a new set. It is
            // reset here, so the next read appends again unless a button sets the flag.
            if (!refreshT)
            {
                Invoke((MethodInvoker)delegate
                {
                    setTableModel(processedTable);
                });
            }
            else
            {
                refreshT = false;
                Invoke((MethodInvoker)delegate
                {
                    refreshTable(processedTable);
                });
            }

            if (progressBar != null)
            {
                // The bar is copied to a local and the field set to null before closing. A later
                // small read therefore starts with no bar, and Ptt_TableProgress is detached.
                ProgressBarSimple closingBar = progressBar;
                progressBar = null;
                api_controller.TableProgress -= Ptt_TableProgress;
                closingBar.Invoke((MethodInvoker)delegate
                {
                    closingBar.Close();
                });
            }
        }
        /// <summary>
        /// Updates the grid in place from a reply with the same column count; used after Refresh or
        /// an encoding change. Columns are renamed where needed, and rows are overwritten, added by
        /// cloning row 0, or removed to match RowCount. If the column counts differ, the grid stays
        /// unchanged while formatedTable is still replaced.
        /// </summary>
        private void refreshTable(FormatedTable fTable)
        {
            if (fTable == null) return;
            formatedTable = fTable;
            string[][] values = fTable.getValues();
            if (values == null) return;
            if (fTable.ColumnCount == dgvTable.Columns.Count)//broj kolona mora ostati isti
            {
                for (int i = 0; i < fTable.ColumnCount; i++)
                {
                    if (dgvTable.Columns[i].Name != fTable.ColumnNames[i] || dgvTable.Columns[i].HeaderText != fTable.ColumnNames[i])
                    {
                        dgvTable.Columns[i].Name = fTable.ColumnNames[i];
                        dgvTable.Columns[i].HeaderText = fTable.ColumnNames[i];
                    }
                }
                for (int i = 0; i < fTable.RowCount; i++)
                {
                    // Rows.Count includes the grid's trailing new-row line, so Count - 1 is the
                    // number of data rows.
                    if (i < dgvTable.Rows.Count - 1)
                    {
                        
                        if (fTable.RowNames != null && i < fTable.RowNames.Length)
                        {
                            dgvTable.Rows[i].HeaderCell.Value = fTable.RowNames[i];
                        }
                        else
                        {
                            dgvTable.Rows[i].HeaderCell.Value = (firstRecInd + i).ToString();
                        }

                        for (int j = 0; j < fTable.ColumnCount; j++)
                            dgvTable.Rows[i].Cells[j].Value = values[i][j];
                    }
                    else
                    {
                        // Rows beyond the current data rows are cloned from row 0 to get matching
                        // cells.
                        DataGridViewRow row = (DataGridViewRow)dgvTable.Rows[0].Clone();
                        if (fTable.RowNames != null && i < fTable.RowNames.Length)
                            row.HeaderCell.Value = fTable.RowNames[i];
                        else
                            row.HeaderCell.Value = (firstRecInd + i).ToString();

                        for (int j = 0; j < fTable.ColumnCount; j++)
                            row.Cells[j].Value = values[i][j];
                        dgvTable.Rows.Add(row);
                    }
                }
                // Extra rows are removed from the end back down to RowCount. With 5 data rows
                // (Count 6) and RowCount 3, indices 4 and then 3 are removed.
                if (dgvTable.Rows.Count - 1 > fTable.RowCount)
                {
                    for (int i = dgvTable.Rows.Count - 2; i >= fTable.RowCount; i--)
                        dgvTable.Rows.RemoveAt(i);
                }
                dgvTable.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);

            }
        }
        private void ptt_Error(string errorMessage)
        {
            MessageBox.Show(errorMessage, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        private void mt_Error(string errorMessage, LORSATROController.ErrorCode err)
        {
            // The error code is not used; every controller error is shown in the same way.
            MessageBox.Show(errorMessage, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        private void changeTableField(int i, int j, string value)
        {
            // Indices outside the grid are ignored by the empty catch.
            try
            {
                dgvTable.Rows[i].Cells[j].Value = value;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds the grid from a reply. Columns are added until the grid has ColumnCount of them,
        /// then one row is appended per table row, labelled with RowNames[i] when present or with
        /// firstRecInd + i (firstRecInd 200, i = 3 gives "203"). Rows go after any already in the
        /// grid.
        /// </summary>
        private void setTableModel(FormatedTable fTable)
        {
            if (fTable == null) return;
            formatedTable = fTable;
            string[][] values = fTable.getValues();
            if (values == null) return;
            // Under Mono, sizing the columns to their cells while one is added reads cells that the
            // rows do not have yet, so the sizing waits until the columns are in.
            dgvTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            for (int i = 0; i < fTable.ColumnCount; i++)
            {
                if (dgvTable.Columns.Count < fTable.ColumnCount)
                    dgvTable.Columns.Add(fTable.ColumnNames[i], fTable.ColumnNames[i]);
            }
            dgvTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            for (int i = 0; i < fTable.RowCount; i++)
            {
                // When the grid is empty, row 0 is the new-row line, so cloning it still gives one
                // cell per column.
                DataGridViewRow row = (DataGridViewRow)dgvTable.Rows[0].Clone();
                if (fTable.RowNames != null && i < fTable.RowNames.Length)
                    row.HeaderCell.Value = fTable.RowNames[i];
                else
                    row.HeaderCell.Value = (firstRecInd + i).ToString();

                for (int j = 0; j < fTable.ColumnCount; j++)
                    row.Cells[j].Value = values[i][j];
                dgvTable.Rows.Add(row);
            }
            // Under Mono a clone of row 0 keeps its selected first cell, which then paints blank and
            // would be written by Change.
            dgvTable.ClearSelection();
            dgvTable.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);
            // Sorting is off so that each grid row index stays tied to its record number, which
            // the write buttons rely on.
            foreach (DataGridViewColumn dc in dgvTable.Columns)
                dc.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // The flag makes the coming reply update the current rows instead of appending.
            refreshT = true;
            readTable();
        }
        private void btExport_To_Excel_Click(object sender, EventArgs e)
        {
            // Asks for an .xls path, exports formatedTable to it through Excel, and then offers to
            // open the file.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.AddExtension = true;
            saveFileDialog1.CheckFileExists = false;
            saveFileDialog1.CheckPathExists = true;
            saveFileDialog1.Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls";
            saveFileDialog1.DefaultExt = "xls";
            saveFileDialog1.FilterIndex = 1;
            // Spaces and characters not allowed in file names become '_'. Serial 123 and title
            // "Tab 1/2" give SN_123_Tab_1_2_<yyMMdd_HHmmss>.
            if (SN != null)
                saveFileDialog1.FileName = "SN_" + SN + "_" + Text.Replace(" ", "_").Replace("/", "_").Replace(":", "_").Replace("\\", "_").Replace("?", "_").Replace("*", "_").Replace("[", "_").Replace("]", "_") + "_" + DateTime.Now.ToString("yyMMdd_HHmmss");
            else
                saveFileDialog1.FileName = Text.Replace(" ", "_").Replace("/", "_").Replace(":", "_").Replace("\\", "_").Replace("?", "_").Replace("*", "_").Replace("[", "_").Replace("]", "_") + "_" + DateTime.Now.ToString("yyMMdd_HHmmss");


            if (DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel != null && System.IO.Directory.Exists(DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel))
            {
                ZadnjiFolderExcel_Table = DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel;
                saveFileDialog1.InitialDirectory = ZadnjiFolderExcel_Table;
            }
            else
            {
                ZadnjiFolderExcel_Table = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog1.InitialDirectory = ZadnjiFolderExcel_Table;
            }
            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.ValidateNames = true;
            saveFileDialog1.Title = "Save As...";
            DialogResult result = saveFileDialog1.ShowDialog(this);
            // The please-wait window appears only after OK, while the export runs.
            PleaseWait_v2 pleaseWaitForSave = new PleaseWait_v2(); //Hour glass
            if (result == DialogResult.OK)
            {
                pleaseWaitForSave.Show();
                Export_Table_To_Excel(saveFileDialog1.FileName);
                pleaseWaitForSave.Close();
                // pathTabela is set by Export_Table_To_Excel before it saves.
                OpenFileQuestion(pathTabela);
            }
        }
        /// <summary>
        /// Asks whether to open the saved file and opens it through the shell; a failure to start
        /// is shown as a message.
        /// </summary>
        private void OpenFileQuestion(string path)
        {
            DialogResult dr = MessageBox.Show("Excel file is created in: " + ZadnjiFolderExcel_Table + "\n\nOpen now?", "Saving successful", MessageBoxButtons.YesNo);
            switch (dr)
            {
                case DialogResult.Yes:
                    try
                    {
                        System.Diagnostics.Process.Start(path);
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    break;
                case DialogResult.No:
                    break;
            }

        }
        /// <summary>
        /// Writes formatedTable into a new first sheet of the workbook at checkPath and saves it in
        /// .xls format. Without BIBs the layout is the title merged in row 1, column names in row 2
        /// from column B, data from row 3, and row labels in column A. COM objects are released in
        /// the inner finally, and if something fails outside the save, Excel is quit and the
        /// exception rethrown.
        /// </summary>
        private void Export_Table_To_Excel(string checkPath)
        {
            // The UI thread's culture stays changed after the export.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InstalledUICulture;
            xlApp = new Excel.Application();
            try
            {

            // An existing file is opened and gains a new sheet, so repeated exports to one path
            // keep the earlier sheets.
            if (System.IO.File.Exists(checkPath))
                xlWorkBook = xlApp.Workbooks.Open(checkPath);
            else
                xlWorkBook = xlApp.Workbooks.Add(misValue);

            xlWorkSheet = (Excel.Worksheet)xlWorkBook.Worksheets[1];
            Excel.Sheets xlWorkSheets = xlWorkBook.Sheets;
            int numSheets = xlWorkBook.Sheets.Count;
            // The new sheet is inserted before the existing first sheet.
            xlWorkSheet = (Excel.Worksheet)xlWorkSheets.Add(xlWorkSheets[1],
                                        System.Type.Missing, System.Type.Missing, System.Type.Missing);
            string txt = Text;
            // Each existing sheet whose name equals the title adds a '1' in front. With a sheet
            // "T" present, the new name becomes "1T".
            foreach (Excel.Worksheet item in xlApp.Sheets)
            {
                if (item.Name == txt)
                    txt = "1" + txt;
            }
            int count = txt.Length;
            // 31 characters is Excel's limit for sheet names.
            if (count > 31)
                txt = txt.Substring(0, 31);
            if (txt.Contains(":") || txt.Contains("/") || txt.Contains("\\") || txt.Contains("?") || txt.Contains("*") || txt.Contains("[") || txt.Contains("]"))
            {
                txt = txt.Replace("/", "_")
                                 .Replace(":", "_")
                                 .Replace("\\", "_")
                                 .Replace("?", "_")
                                 .Replace("*", "_")
                                 .Replace("[", "_")
                                 .Replace("]", "_");
            }
            xlWorkSheet.Name = txt;

            // The extra row and column hold headers: array[0, c+1] is column c's name, array[r+1,
            // 0] is row r's label, and array[r+1, c+1] is its value.
            object[,] array = new object[formatedTable.RowCount + 1, formatedTable.ColumnCount + 1];

            if (!BIBs)
            {
                for (int i = 1; i < formatedTable.ColumnCount + 1; i++)
                {
                    array[0, i] = formatedTable.ColumnNames[i - 1].ToString();
                    // Header cells in sheet row 2, from column B onward, are coloured.
                    Excel.Range p1 = xlWorkSheet.Cells[2, i + 1];
                    Excel.Range p2 = xlWorkSheet.Cells[2, i + 1];
                    (xlWorkSheet.Range[p1, p2]).Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);
                }
            }
            string value = "";
            string[][] values = formatedTable.getValues();
            bool nastaviSaStringovima = false;
            Excel.Range c1 = xlWorkSheet.Cells[2, 1];
            // The whole array goes into the block that starts at A2, with RowCount + 1 rows and
            // ColumnCount + 1 columns; 4 rows and 3 columns fill A2:D6.
            Excel.Range exrng = c1.Resize[formatedTable.RowCount + 1, formatedTable.ColumnCount + 1];
            int rowIndex = 0;
            // With BIBs, table row 0 is skipped and row r goes to array row r - 1. Table row 1
            // thus lands in sheet row 2, under the header row written separately below.
            if (BIBs)
                rowIndex = 1;
            for (int r = rowIndex; r < formatedTable.RowCount; r++)
            {
                for (int c = 0; c < formatedTable.ColumnCount; c++)
                {
                    value = values[r][c];
                    if (value != null)
                    {
                        // A value of 255 or more characters switches the whole block's columns to
                        // General instead of text.
                        if (value.Length >= 255)
                            nastaviSaStringovima = true;
                        // NUL characters are stripped before the values reach Excel.
                        if (value.Contains("\0"))
                            while (value.Contains("\0"))
                                value = value.Replace("\0", "");
                    }
                    else
                        value = "";
                    if (!BIBs)
                        array[r + 1, c + 1] = value;
                    else
                        array[r - 1, c + 1] = value;
                }
            }
            int upisi2 = 1;
            // Row labels are the RowNames when present, with null names skipped so later names
            // move up; otherwise they are 0, 1, 2 and so on. With BIBs the numbers start at row 1,
            // and i = 1 goes to array row 0 to match the shifted data.
            if (formatedTable.RowNames != null && !BIBs)
            {
                foreach (var name in formatedTable.RowNames)
                {
                    if (name != null)
                    {
                        string b = name.ToString();
                        int count1 = b.Length;
                        array[upisi2, 0] = b;
                        upisi2++;
                    }
                }
            }
            else
            {
                for (int i = 0; i != formatedTable.RowCount; i++)
                {
                    string b = i.ToString();
                    if(!BIBs)
                        array[upisi2, 0] = b;
                    else
                    {
                        if (upisi2 > 1)
                            array[upisi2 - 2, 0] = b;
                    }
                    upisi2++;
                }
            }
            // "@" is Excel's text format, which keeps values such as 007 as typed.
            if (!nastaviSaStringovima)
                exrng.EntireColumn.NumberFormat = "@";
            else
                exrng.EntireColumn.NumberFormat = "General";
            exrng.Value = array;
            exrng.Columns.AutoFit();
            if (!BIBs)
            {
                xlWorkSheet.Cells[1, 1] = Text;
                // The title is merged across ColumnCount + 1 columns, from A1 to the last data
                // column.
                xlWorkSheet.Range[xlWorkSheet.Cells[1, 1], xlWorkSheet.Cells[1, formatedTable.ColumnCount + 1]].Merge();
                xlWorkSheet.Range[xlWorkSheet.Cells[1, 1], xlWorkSheet.Cells[1, formatedTable.ColumnCount + 1]].Font.Size = 12;
            }
            else
            {
                // BIB layout: A1 holds "Bib", and the coloured column names start at B1.
                xlWorkSheet.Cells[1, 1] = "Bib";
                for (int j = 1; j < formatedTable.ColumnCount + 1; j++)
                {
                    xlWorkSheet.Cells[1, j + 1] = formatedTable.ColumnNames[j - 1].ToString();
                    Excel.Range p1 = xlWorkSheet.Cells[1, j + 1];
                    Excel.Range p2 = xlWorkSheet.Cells[1, j + 1];
                    (xlWorkSheet.Range[p1, p2]).Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);
                }
            }
            Excel.Range first1 = xlWorkSheet.Cells[2, 1];
            // Column A is coloured from row 2 to dgvTable.Rows.Count + 1. With 5 data rows plus
            // the new-row line this is A2:A7, which covers the header row and the five data rows.
            Excel.Range end1 = xlWorkSheet.Cells[dgvTable.Rows.Count + 1, 1];
            var p = xlWorkSheet.Range[first1, end1];
            p.Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);

            // The folder and path are stored before saving, so the settings and the later open
            // prompt use this path even if SaveAs reports an error.
            ZadnjiFolderExcel_Table = System.IO.Path.GetDirectoryName(checkPath);
            pathTabela = checkPath;
            DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel = ZadnjiFolderExcel_Table;
            DisplayStudio2017.Properties.Settings.Default.Save();
            // With alerts off, Excel overwrites an existing file without its own prompt; the save
            // dialog has already asked.
            xlApp.DisplayAlerts = false;

            try
            {
                // xlWorkbookNormal writes the .xls format that the dialog offers.
                xlWorkBook.SaveAs(pathTabela, Excel.XlFileFormat.xlWorkbookNormal, misValue, misValue, misValue,
                                misValue, Excel.XlSaveAsAccessMode.xlExclusive, misValue, misValue, misValue, misValue, misValue);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // This one COM error code gets its own message, and other save errors show the
                // exception text. None is rethrown, so the caller still offers to open the file.
                if (ex.ErrorCode == -2146827284)
                {
                    MessageBox.Show("Ovaj dokument je otvoren. Mora prvo da se zatvori.");
                }
                else
                    MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The workbook is closed with changes saved and Excel quit, then the sheet,
                // workbook and application references are released in that order.
                xlWorkBook.Close(true, misValue, misValue);
                xlApp.Quit();

                releaseObject(xlWorkSheet);
                releaseObject(xlWorkBook);
                releaseObject(xlApp);
            }
            }
            catch
            {
                // Reached when an error is thrown outside the inner catch, such as an Excel call
                // failing while cells are filled. Excel is quit without prompts, and the exception
                // passes to the caller.
                xlApp.DisplayAlerts = false;
                xlApp.Quit();
                xlWorkSheet = null;
                xlWorkBook = null;
                releaseObject(xlApp);
                throw;
            }
        }
        /// <summary>
        /// Exports straight from the grid cell by cell rather than from formatedTable. Column
        /// headers go in row 2, values from row 3 and row header labels in column A, and column
        /// widths follow the longest text.
        /// </summary>
        private void Export_Table_To_ExcelPravaVerzija(string checkPath)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InstalledUICulture;
            xlApp = new Excel.Application();

            if (System.IO.File.Exists(checkPath))
                xlWorkBook = xlApp.Workbooks.Open(checkPath);
            else
                xlWorkBook = xlApp.Workbooks.Add(misValue);

            xlWorkSheet = (Excel.Worksheet)xlWorkBook.Worksheets[1];
            Excel.Sheets xlWorkSheets = xlWorkBook.Sheets;
            int numSheets = xlWorkBook.Sheets.Count;

            xlWorkSheet = (Excel.Worksheet)xlWorkSheets.Add(xlWorkSheets[1],
                                        System.Type.Missing, System.Type.Missing, System.Type.Missing);
            // The sheet name drops the first six characters of the title, so the title needs at
            // least six.
            string checkName = Text.Remove(0, 6);
            foreach (Excel.Worksheet item in xlApp.Sheets)
            {
                if (item.Name == checkName)
                    checkName = "1" + checkName;
            }
            int count = checkName.Length;
            if (count > 31)
                checkName = checkName.Substring(0, 31);
            if (checkName.Contains(":") || checkName.Contains("/") || checkName.Contains("\\") || checkName.Contains("?") || checkName.Contains("*") || checkName.Contains("[") || checkName.Contains("]"))
            {
                checkName = checkName.Replace("/", "_")
                                .Replace(":", "_")
                                .Replace("\\", "_")
                                .Replace("?", "_")
                                .Replace("*", "_")
                                .Replace("[", "_")
                                .Replace("]", "_");
            }
            xlWorkSheet.Name = checkName;
            int maximum = 0;

            for (int i = 1; i < dgvTable.Columns.Count + 1; i++)
            {
                String name = dgvTable.Columns[i - 1].HeaderText;
                int count1 = name.Length;
                xlWorkSheet.Cells[2, i + 1] = name;
                if (count1 > maximum)
                    maximum = count1;
                String value = "";
                // Count - 1 leaves out the grid's new-row line.
                for (int j = 0; j < dgvTable.Rows.Count - 1; j++)
                {
                    DataGridViewCell r = dgvTable[i - 1, j];
                    if (r.Value != null)
                    {
                        value = r.Value.ToString();
                        if (r.Value.ToString().Length != 0)
                        {
                            int newInt;
                            // A value that is not an Int32 or that has a leading zero sets its
                            // whole column to text format, and one longer than 255 characters sets
                            // it to General. A later cell in the same column can change the format
                            // again.
                            bool success = Int32.TryParse(value, out newInt);
                            if (!success)
                            {
                                xlWorkSheet.Range[xlWorkSheet.Cells[j + 2, i + 1], xlWorkSheet.Cells[j + 2, i + 1]].EntireColumn.NumberFormat = "@";
                            }
                            if (value.Length > 1 && value.StartsWith("0"))
                            {
                                xlWorkSheet.Range[xlWorkSheet.Cells[j + 2, i + 1], xlWorkSheet.Cells[j + 2, i + 1]].EntireColumn.NumberFormat = "@";
                            }
                            if(value.Length > 255)
                            {
                                xlWorkSheet.Range[xlWorkSheet.Cells[j + 2, i + 1], xlWorkSheet.Cells[j + 2, i + 1]].EntireColumn.NumberFormat = "General";
                            }
                            if (value.Contains("\0"))
                                while (value.Contains("\0"))
                                    value = value.Replace("\0", "");
                        }
                        if (value.Length > maximum)
                            maximum = value.Length;
                    }
                    else
                    {
                        value = "";
                    }
                    xlWorkSheet.Cells[j + 3, i + 1] = value;
                }
                // Widths are capped at 250 characters plus 5.
                if (maximum > 250)
                    maximum = 250;
                xlWorkSheet.get_Range(xlWorkSheet.Cells[2, i + 1], xlWorkSheet.Cells[2, i + 1]).EntireColumn.ColumnWidth = maximum + 5;
                xlWorkSheet.get_Range(xlWorkSheet.Cells[2, i + 1], xlWorkSheet.Cells[2, i + 1]).Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);
            }
            xlWorkSheet.Cells[1, 1] = Text;
            xlWorkSheet.Range[xlWorkSheet.Cells[1, 1], xlWorkSheet.Cells[1, dgvTable.ColumnCount + 1]].Merge();
            xlWorkSheet.Range[xlWorkSheet.Cells[1, 1], xlWorkSheet.Cells[1, dgvTable.ColumnCount + 1]].Font.Size = 12;
            int m1 = 2;
            maximum = 0;
            // Only non-null header values are written, so later labels move up when one is null.
            foreach (DataGridViewRow h in dgvTable.Rows)
            {
                if (h.HeaderCell.Value != null)
                {
                    string value = h.HeaderCell.Value.ToString();
                    int count12 = value.Length;
                    if (count12 > maximum)
                        maximum = count12;
                    xlWorkSheet.Cells[m1 + 1, 1] = value;
                    m1++;
                }
            }
            // A label width above 255 is set to 245 before 10 is added.
            if (maximum > 255)
                maximum = 245;
            xlWorkSheet.Range["A1", "A1"].EntireColumn.ColumnWidth = maximum + 10;
            Excel.Range first1 = xlWorkSheet.Cells[2, 1];
            Excel.Range end1 = xlWorkSheet.Cells[dgvTable.Rows.Count + 1, 1];
            var p = xlWorkSheet.Range[first1, end1];
            p.Interior.Color = ColorTranslator.ToOle(Color.BurlyWood);
            ZadnjiFolderExcel_Table = System.IO.Path.GetDirectoryName(checkPath);
            pathTabela = checkPath;
            DisplayStudio2017.Properties.Settings.Default.ZadnjifolderExcel = ZadnjiFolderExcel_Table;
            DisplayStudio2017.Properties.Settings.Default.Save();
            xlApp.DisplayAlerts = false;
            try
            {
                xlWorkBook.SaveAs(pathTabela, Excel.XlFileFormat.xlWorkbookNormal, misValue, misValue, misValue,
                                misValue, Excel.XlSaveAsAccessMode.xlExclusive, misValue, misValue, misValue, misValue, misValue);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                if (ex.ErrorCode == -2146827284)
                {
                    MessageBox.Show("Ovaj dokument je otvoren. Mora prvo da se zatvori.");
                }
                else
                    MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                sw.Stop();
                MessageBox.Show("proslo je " + sw.Elapsed.TotalMilliseconds);
                xlWorkBook.Close(true, misValue, misValue);
                xlApp.Quit();

                releaseObject(xlWorkSheet);
                releaseObject(xlWorkBook);
                releaseObject(xlApp);
            }
        }
        /// <summary>
        /// Releases one COM reference, then forces a collection and waits for finalizers. A failure
        /// to release is shown as a message, not thrown.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show("Exception Occured while releasing object " + ex.ToString());
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Writes every data cell in one setTableBytes call, skipping the new-row line and, for
        /// periodic tables, the last column. Cells are gathered row by row, left to right, as (row
        /// + firstRecInd, column) pairs with their texts in a parallel array.
        /// </summary>
        private void btnChangeAll_Click_1(object sender, EventArgs e)
        {
            api_controller.Ptt_Encoding = enkoding;
            List<KeyValuePair<int, int>> selectedCells = new List<KeyValuePair<int, int>>();
            List<String> values = new List<string>();
            foreach (DataGridViewRow row in dgvTable.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.RowIndex >= dgvTable.Rows.Count - 1
                        || (table.Periodic && cell.ColumnIndex >= dgvTable.Columns.Count - 1))
                        continue;

                    selectedCells.Add(new KeyValuePair<int, int>(cell.RowIndex + firstRecInd, cell.ColumnIndex));
                    values.Add((String)cell.Value);
                }
            }
            api_controller.setTableBytes(table.Index, selectedCells.ToArray(), values.ToArray());
        }
        private void button1_Click(object sender, EventArgs e)
        {
            // On OK the new encoding is stored and shown, and the table is re-read in refresh mode
            // so the grid shows values decoded with it. On cancel nothing changes.
            SelectEncodingForm selectEncodingForm = new SelectEncodingForm();
            selectEncodingForm.index = enkodingIndex;
            DialogResult drEncoding = selectEncodingForm.ShowDialog();
            if (drEncoding == DialogResult.OK)
            {
                enkoding = selectEncodingForm.Encoding;
                enkodingIndex = selectEncodingForm.index;
                EncodingName = selectEncodingForm.EncodingFullName;
                refreshT = true;
                readTable();
            }
        }
        private void label1_Click(object sender, EventArgs e)
        {
        }

        private void changeFromToBtn_Click(object sender, EventArgs e)
        {
            // Sends every range gathered by Add Selection in one call and then empties the lists.
            // The text box keeps its listing until Clear is pressed.
            api_controller.setTableFieldsDisconitguous(table.Index, cellSelection.ToArray(), cellValues.ToArray());
            cellSelection.Clear();
            cellValues.Clear();
        }

        /// <summary>
        /// Adds the cells from (fromRow, fromColumn) to (toRow, toColumn) in reading order. The
        /// first row runs from fromColumn to the last column, middle rows are taken whole, and the
        /// last row runs from column 0 to toColumn; equal rows give fromColumn to toColumn. With 4
        /// columns, (1,2)-(3,1) adds 8 cells. Indices are grid indices without firstRecInd, and
        /// values are captured now.
        /// </summary>
        private void addRangeBtn_Click(object sender, EventArgs e)
        {
            int rows_from = (int)fromRowTb.Value, cols_from = (int)fromColumnTb.Value;
            int rows_to = (int)toRowTb.Value, cols_to = (int)toColumnTb.Value;
            api_controller.Ptt_Encoding = enkoding;
            // The range text is appended even when toRow is below fromRow, in which case no cells
            // are added.
            selectedRangeTb.Text += "(" + rows_from + ", " + cols_from + ") - (" + rows_to + ", " + cols_to + ");";
            for (int i = rows_from; i <= rows_to; i++)
            {
                if (rows_from == rows_to)
                {
                    for (int j = cols_from; j <= cols_to; j++)
                    {
                        DataGridViewCell cell = dgvTable.Rows[i].Cells[j];
                        cellValues.Add((string)cell.Value);
                        cellSelection.Add(new KeyValuePair<int, int>(i, j));
                    }
                }
                else
                {
                    if (i == rows_from)
                    {
                        for (int j = cols_from; j < dgvTable.ColumnCount; j++)
                        {
                            DataGridViewCell cell = dgvTable.Rows[i].Cells[j];
                            cellValues.Add((string)cell.Value);
                            cellSelection.Add(new KeyValuePair<int, int>(i, j));
                        }
                    }
                    else if (i == rows_to)
                    {
                        for (int j = 0; j <= cols_to; j++)
                        {
                            DataGridViewCell cell = dgvTable.Rows[i].Cells[j];
                            cellValues.Add((string)cell.Value);
                            cellSelection.Add(new KeyValuePair<int, int>(i, j));
                        }
                    }
                    else
                    {
                        for (int j = 0; j < dgvTable.ColumnCount; j++)
                        {
                            DataGridViewCell cell = dgvTable.Rows[i].Cells[j];
                            cellValues.Add((string)cell.Value);
                            cellSelection.Add(new KeyValuePair<int, int>(i, j));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports from Excel. It reads rows from a chosen file and lets the user pick the
        /// encoding. DeviceTable.convertTableValuesToBytes turns the rows into bytes, which one
        /// setTableBytes call writes to the table from offset 0.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            List<string> columnNames = null;
            List<string[]> rows = null;

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.FileName = "*.xls";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Only one please-wait window is kept; an earlier one is closed first.
                if (pleaseWaitImportExcel != null)
                    pleaseWaitImportExcel.Close();
                pleaseWaitImportExcel = new PleaseWait_v2();
                pleaseWaitImportExcel.Show();
                // 2 and 3 are the sheet rows where Export_Table_To_Excel puts the column names and
                // the first data row.
                columnNames = DeviceTable.readTableColumnNamesFromFormatedExcel(openFileDialog1.FileName, 2);
                rows = DeviceTable.readTableRowsFromFormatedExcel(openFileDialog1.FileName, 3, "B");
            }
            // A cancelled file dialog leaves rows null and also ends here.
            if (rows == null || rows.Count == 0)
            {
                MessageBox.Show("No values read from file.", "File empty", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                string[][] values = new string[rows.Count][];
                for (int i = 0; i < rows.Count; i++)
                    values[i] = rows[i];

                SelectEncodingForm selectEncodingForm = new SelectEncodingForm();
                selectEncodingForm.index = enkodingIndex;
                DialogResult drEncoding = selectEncodingForm.ShowDialog();
                // Cancelling the encoding dialog keeps the current encoding for the conversion.
                if (drEncoding == DialogResult.OK)
                {
                    enkoding = selectEncodingForm.Encoding;
                    enkodingIndex = selectEncodingForm.index;
                    lbEncoding.Text = selectEncodingForm.EncodingFullName;
                }

                var bytes = DeviceTable.convertTableValuesToBytes(values, table, parametri, enkoding);
                // The converter returns nested byte arrays, which are flattened in order into one
                // buffer.
                List<byte> finalBytes = new List<byte>();
                foreach (var sresult in bytes)
                {
                    foreach (var result in sresult)
                        finalBytes.AddRange(result);
                }
                // Finished closes the please-wait window through ptt_TableQueueChanged; this
                // handler is attached on each import.
                api_controller.Finished += ptt_TableQueueChanged;
                api_controller.setTableBytes(table.Index, 0, finalBytes.ToArray());
            }
        }
        private void ptt_TableQueueChanged()
        {
            // Runs on whatever thread raises Finished. Invoke closes the window on its own thread,
            // and any error while closing is ignored.
            if (pleaseWaitImportExcel.IsHandleCreated)
            {
                pleaseWaitImportExcel.Invoke((MethodInvoker)delegate
                {
                    try
                    {
                        pleaseWaitImportExcel.Close();
                    }
                    catch { }
                });
            }
        }

        private void ClearFromToBtn_Click(object sender, EventArgs e)
        {
            // Also empties the range listing, unlike changeFromToBtn_Click.
            cellSelection.Clear();
            cellValues.Clear();
            selectedRangeTb.Clear();
        }
        private void konfigurisiInterfejs()
        {
            // The test group's visibility comes from Konfigurator.testTableRangeCommandsGbEnable;
            // BIB tables have no Import button.
            TestRangeGb.Visible = Konfigurator.testTableRangeCommandsGbEnable;
            if (BIBs)
            {
                btnImportFromExcel.Visible = false;
            }
        }

        private void GetFieldBtn_Click(object sender, EventArgs e)
        {
            // Asks for the single field at (fromRow, fromColumn), and the answer arrives in
            // ptt_tableFieldAcquired. The row is used as given, without firstRecInd.
            int rows_from = (int)fromRowTb.Value, cols_from = (int)fromColumnTb.Value;
            api_controller.requestTableField(table.Index, rows_from, cols_from);
        }
    }
}
