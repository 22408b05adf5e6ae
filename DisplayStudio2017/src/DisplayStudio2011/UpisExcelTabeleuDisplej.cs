/*
 * Loads a numbered table of names, nations and clubs from an Excel sheet into a grid and uploads
 * it to one or more display devices. UcitajExcelFajl reads and sorts the first worksheet, and
 * OcitajExcelTabelu turns the rows into four parallel lists held in fields. On Write to Display,
 * UkljuciProgres starts a progress dialog on its own thread. UpisuDisplej then reads the device
 * parameters and either sends fixed-width blocks as SOH frames through SaljiPodatke over serial or
 * TCP, or sends per-entry text records over UDP followed by an ENQ frame. Dialog updates go
 * through Invoke helpers, and Prevedi loads message texts from INI files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DisplayStudio2011.Properties;
using Excel;

namespace DisplayStudio2011
{
    /// <summary>
    /// The form keeps its shared state in fields: the loaded sheet as four parallel lists, the open
    /// serial or TCP link, and the progress dialog. The load path fills the lists and the write
    /// path reads them. The communication helpers open and close the link around each device's
    /// upload. Uploads run on the UI thread, while the progress dialog runs on its own thread and
    /// is touched only through Invoke.
    /// </summary>
    public class UpisExcelTabeleuDisplej : Form
    {
        /// <summary>
        /// This is the Unicode entry point for reading INI files. The helpers below pass a
        /// space-filled string as lpReturnString and then split that same string, so they depend on
        /// the call writing its result into that string's buffer.
        /// </summary>
        [DllImport("KERNEL32.DLL", CharSet=CharSet.Unicode, SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall, EntryPoint="GetPrivateProfileStringW")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);
        /// <summary>
        /// Sets English defaults for every message string and the protocol constants, builds the
        /// controls, lets Prevedi replace texts, and then restores the saved encoding and last
        /// folder. InitializeComponent must run before Prevedi, which walks base.Controls and sets
        /// the caption. It must also run before the combo index is set, because the combo and its
        /// items are created there.
        /// </summary>
        public UpisExcelTabeleuDisplej()
        {
            // The four sExcelTableToDisplayString parts are joined with the device capacity to
            // form the over-capacity warning. With nameCount 100 the main-list text reads "There
            // is 100 in memory, so only first 100 will be loaded to display". The auxiliary
            // warning uses part 4 in place of part 2, with half the count.
            this.sExcelTableToDisplayString1 = "There is";
            this.sExcelTableToDisplayString2 = "in memory, so only first";
            this.sExcelTableToDisplayString3 = "will be loaded to display";
            this.sExcelTableToDisplayString4 = "in memory for auxillary list, so only first";
            this.sError = "Error";
            this.sSuccess = "Success";
            this.sWarning = "Warning";
            this.sCantOpenCOMPort = "Can't open COM port";
            this.sComportAlreadyUsed = "Comport already used";
            this.sCantConnecttoTCPPort = "Could not connect to TCP port on device! IP address:";
            this.sTCPError = "TCP Error";
            this.sCantCloseTCPPort = "Could not close TCP port! Device IP address:";
            this.sErrorInCommunication = "Error in communication";
            this.sReadingParameters = "Reading parameters";
            this.sNoParameters = "No parameters detected";
            this.sCantOpenPort = "Can't open port ";
            this.sNoActiveEthernetInterface = "No active ethernet interface";
            this.sCantOpenSocket = "Can't open socket! Socket already used or no active ethernet interface.";
            this.sCantSendDatatoTCPPort = "Could not send data to TCP port on device! IP address:";
            this.sValueInWrongFormat = "Value in wrong format";
            this.sLoadingDeviceAt = "Loading Device at";
            this.sMissingParameters = "Some of display parameters are missing";
            this.sMissingParametersCaption = "Missing parameters";
            this.sExcelTableDataSuccessfullyWritten = "Excel table data successfully written";
            this.sWritingNames = "Writing names";
            this.sWritingCountries = "Writing countries";
            this.sWritingClubs = "Writing clubs";
            this.sFileUsedByAnotherProcess = "File used by another process";
            this.sErrorinExcelTableFormat = "Error in Excel table format";
            // The buffer starts as an empty array, not null, so the field holds a valid array
            // before any serial data arrives.
            this.bReceivedCOM = new byte[0];
            this.sCurrentIPAddress = "10.10.10.10";
            this.opensaveprojectprogress = new ProjectProgress();
            // There is one memory type per table: names, nations and clubs. Starting at 0 means a
            // table whose type is never set is written with SOH command 2, because SaljiPodatke
            // maps type 0 to command 2.
            this.iMemoryType = new int[3];
            this.iPort = 0xc800;
            this.iPortZaStariProtokol = 51700;
            // Each SOH frame carries at most 256 data bytes plus 9 framing bytes, so a full frame
            // is 265 bytes long.
            this.iPacketSize = 0x100;
            // The value is in milliseconds. It limits the TCP connect and is also the stream's
            // read timeout. It is public, so a caller can change it before an upload.
            // OtvoriKomunikaciju divides it by 1000, giving 5 seconds with this value.
            this.iTCPTimeout = 5000;
            this.components = null;
            // The four lists start empty, so a write before any file is loaded sees zero entries.
            // Only full erase then sends anything, and what it sends is blank records.
            this.iRedniBrojevi = new List<int>();
            this.sImena = new List<string>();
            this.sZemlje = new List<string>();
            this.sKlubovi = new List<string>();
            this.Zadnjifolder = "";
            this.InitializeComponent();
            this.Prevedi();
            // The setting stores the code page itself. Subtracting 1250 gives the combo index, so
            // 1252 selects "Western European". Values below 1250 fall back to the first entry.
            if (Settings.Default.Enkoding >= 0x4e2)
            {
                this.cmbEncoding.SelectedIndex = Settings.Default.Enkoding - 0x4e2;
            }
            else
            {
                this.cmbEncoding.SelectedIndex = 0;
            }
            // The folder is copied into the field once here and written back to the settings only
            // when the form closes.
            this.Zadnjifolder = Settings.Default.ZadnjiFolderExcelTable;
        }

        /// <summary>
        /// Closing the form raises FormClosing, which stores the last used folder in the settings.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            // The filter lists .xls first and FilterIndex 1 selects it, so .xlsx files appear only
            // after the user switches the filter. CheckFileExists makes the dialog refuse names of
            // files that do not exist.
            OpenFileDialog dialog = new OpenFileDialog {
                CheckFileExists = true,
                CheckPathExists = true,
                DefaultExt = "xls",
                FileName = "",
                Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls|Microsoft Excel file (2007-2010)(*.xlsx)|*.xlsx",
                FilterIndex = 1
            };
            // The last used folder is remembered across sessions through FormClosing. With none,
            // the dialog starts in Documents.
            if (this.Zadnjifolder.Length > 0)
            {
                dialog.InitialDirectory = this.Zadnjifolder;
            }
            else
            {
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            dialog.ValidateNames = true;
            dialog.Title = "Open File...";
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // The load runs synchronously on the UI thread. The wait cursor stays until
                // UcitajExcelFajl returns, and then the saved cursor is put back.
                Cursor current = base.Cursor;
                base.Cursor = Cursors.WaitCursor;
                // The folder is recorded before loading, so it is remembered even when the file
                // then fails to open or parse.
                this.Zadnjifolder = Path.GetDirectoryName(dialog.FileName);
                this.UcitajExcelFajl(dialog.FileName);
                base.Cursor = current;
            }
        }

        /// <summary>
        /// Returns false as soon as any active TCP connection on the machine uses the given remote
        /// port, whichever host that connection goes to. Local ports and listening sockets are not
        /// examined. With no active connections the result is true.
        /// </summary>
        private bool CheckIsPortAvailable(int port)
        {
            bool available = true;
            IPGlobalProperties iPGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            foreach (TcpConnectionInformation information in iPGlobalProperties.GetActiveTcpConnections())
            {
                if (information.RemoteEndPoint.Port == port)
                {
                    available = false;
                    break;
                }
            }
            return available;
        }

        private void cmbEncoding_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setting SelectedIndex in the constructor also lands here, so the chosen code page is
            // saved at once.
            Settings.Default.Enkoding = this.cmbEncoding.SelectedIndex + 0x4e2;
            // Save persists the choice immediately instead of waiting for FormClosing.
            Settings.Default.Save();
        }

        private void comport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // This runs on the serial port's event thread. Each event replaces the buffer, so only
            // the latest chunk read is kept.
            this.bReceivedCOM = new byte[SerijskaKom.comport.BytesToRead];
            // Read returns the number of bytes it copied, and that count is stored in iProcitano
            // beside the buffer.
            this.iProcitano = SerijskaKom.comport.Read(this.bReceivedCOM, 0, this.bReceivedCOM.Length);
        }

        /// <summary>
        /// This is the standard dispose pattern: the component container is disposed only on an
        /// explicit Dispose, not from a finalizer. The constructor sets components to null and
        /// InitializeComponent does not create it, so the check skips it here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ENQ frame is 7 bytes: 0xD5, 1, command, value, list high byte, list low byte, then
        /// the checksum. The checksum is the byte sum of the first six bytes, masked to 7 bits. For
        /// example, (8, 1, 1) sums to 224 = 0xE0, which gives 0x60. Only the low 16 bits of lista
        /// are sent.
        /// </summary>
        private byte[] ENQbyte(int komanda, int vrednost, int lista)
        {
            byte checksum = 0;
            byte[] buffer = new byte[7];
            buffer[0] = 0xd5;
            buffer[1] = 1;
            buffer[2] = (byte) komanda;
            buffer[3] = (byte) vrednost;
            // The list number is split into a high and a low byte. List 1, as sent after the UDP
            // records, gives 0x00 and 0x01.
            buffer[4] = (byte) (lista / 0x100);
            buffer[5] = (byte) (lista % 0x100);
            for (int i = 0; i < 6; i++)
            {
                checksum = (byte) (checksum + buffer[i]);
            }
            checksum = (byte) (checksum & 0x7f);
            buffer[6] = checksum;
            return buffer;
        }

        /// <summary>
        /// Returns the section names of iniFile, read through a 65536-character buffer.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            // Called with a null section, the API returns all section names, each ended by NUL,
            // with an extra NUL after the last. The split uses a single NUL char.
            string lpReturnString = new string(' ', 0x10000);
            GetPrivateProfileString(null, null, null, lpReturnString, 0x10000, iniFile);
            List<string> list = new List<string>(lpReturnString.Split(new char[1]));
            // The last two pieces are the empty string between the final NULs and the unused
            // space-filled tail of the buffer.
            list.RemoveRange(list.Count - 2, 2);
            return list;
        }

        /// <summary>
        /// Returns the key names of one section. Passing the section with a null key makes the API
        /// list that section's keys in the same NUL-separated form as GetCategories, so the same
        /// split and the same removal of the last two pieces apply. The buffer holds 32768
        /// characters.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string lpReturnString = new string(' ', 0x8000);
            GetPrivateProfileString(category, null, null, lpReturnString, 0x8000, iniFile);
            List<string> list = new List<string>(lpReturnString.Split(new char[1]));
            list.RemoveRange(list.Count - 2, 2);
            return list;
        }

        /// <summary>
        /// Returns the value of one key, or defaultValue when the key is not found, read through a
        /// 1024-character buffer.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string lpReturnString = new string(' ', 0x400);
            GetPrivateProfileString(category, key, defaultValue, lpReturnString, 0x400, iniFile);
            // Only the text before the first NUL is the value. The rest is the buffer's space
            // filler.
            return lpReturnString.Split(new char[1])[0];
        }

        /// <summary>
        /// Closes a form that may belong to another thread. Closing the progress dialog also ends
        /// its ShowDialog call, so OpenProjectProgres returns and its thread can finish.
        /// </summary>
        private void IskljuciFormu(Form field)
        {
            // The dialog lives on its own thread, so Close is marshalled there. A
            // ThreadAbortException raised while closing is swallowed.
            if (field.InvokeRequired)
            {
                // Invoke blocks until the dialog's thread has run the nested call, so the caller
                // goes on only after Close has been issued. On that thread InvokeRequired is
                // false, so the nested call takes the else branch.
                field.Invoke(new MethodInvoker(delegate {
                    this.IskljuciFormu(field);
                }));
            }
            else
            {
                try
                {
                    field.Close();
                }
                catch (ThreadAbortException)
                {
                }
            }
        }

        /// <summary>
        /// Builds the controls in designer style. The grid is anchored on all sides, is read-only
        /// and has no row headers, and users cannot add or delete rows, so its rows come only from
        /// a loaded table. The nine combo items run in code-page order from 1250 to 1258, which the
        /// index-plus-1250 mapping used elsewhere relies on. The other controls are anchored to the
        /// bottom edge so they stay below the grid when the form is resized.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(UpisExcelTabeleuDisplej));
            this.dgwExcelTabela = new DataGridView();
            this.btnOpenFile = new Button();
            this.btnWriteToDisplay = new Button();
            this.cbFullErase = new CheckBox();
            this.cbAuxiliaryList = new CheckBox();
            this.btnClose = new Button();
            this.cmbEncoding = new ComboBox();
            this.lEncoding = new Label();
            ((ISupportInitialize) this.dgwExcelTabela).BeginInit();
            base.SuspendLayout();
            this.dgwExcelTabela.AllowUserToAddRows = false;
            this.dgwExcelTabela.AllowUserToDeleteRows = false;
            this.dgwExcelTabela.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
            this.dgwExcelTabela.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwExcelTabela.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dgwExcelTabela.Location = new Point(4, 4);
            this.dgwExcelTabela.Name = "dgwExcelTabela";
            this.dgwExcelTabela.ReadOnly = true;
            this.dgwExcelTabela.RowHeadersVisible = false;
            this.dgwExcelTabela.RowTemplate.Resizable = DataGridViewTriState.False;
            this.dgwExcelTabela.Size = new Size(0x1fd, 0x1b5);
            this.dgwExcelTabela.TabIndex = 0;
            this.dgwExcelTabela.CellValueChanged += new DataGridViewCellEventHandler(this.dgwExcelTabela_CellValueChanged);
            this.dgwExcelTabela.CellValidated += new DataGridViewCellEventHandler(this.dgwExcelTabela_CellValidated);
            this.dgwExcelTabela.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dgwExcelTabela_CellValueNeeded);
            this.dgwExcelTabela.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgwExcelTabela_CellValidating);
            this.dgwExcelTabela.CellValuePushed += new DataGridViewCellValueEventHandler(this.dgwExcelTabela_CellValuePushed);
            this.dgwExcelTabela.DataError += new DataGridViewDataErrorEventHandler(this.dgwExcelTabela_DataError);
            this.btnOpenFile.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.btnOpenFile.Location = new Point(4, 0x1bf);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new Size(0x5f, 0x17);
            this.btnOpenFile.TabIndex = 1;
            this.btnOpenFile.Text = "Open File";
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Click += new EventHandler(this.btnOpenFile_Click);
            this.btnWriteToDisplay.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.btnWriteToDisplay.Location = new Point(0x69, 0x1bf);
            this.btnWriteToDisplay.Name = "btnWriteToDisplay";
            this.btnWriteToDisplay.Size = new Size(0x7e, 0x17);
            this.btnWriteToDisplay.TabIndex = 2;
            this.btnWriteToDisplay.Text = "Write to Display";
            this.btnWriteToDisplay.UseVisualStyleBackColor = true;
            this.btnWriteToDisplay.Click += new EventHandler(this.btnWriteToDisplay_Click);
            this.cbFullErase.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.cbFullErase.AutoSize = true;
            this.cbFullErase.Location = new Point(4, 500);
            this.cbFullErase.Name = "cbFullErase";
            this.cbFullErase.Size = new Size(0x48, 0x11);
            this.cbFullErase.TabIndex = 3;
            this.cbFullErase.Text = "Full Erase";
            this.cbFullErase.UseVisualStyleBackColor = true;
            this.cbAuxiliaryList.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.cbAuxiliaryList.AutoSize = true;
            this.cbAuxiliaryList.Location = new Point(4, 0x1dc);
            this.cbAuxiliaryList.Name = "cbAuxiliaryList";
            this.cbAuxiliaryList.Size = new Size(0x77, 0x11);
            this.cbAuxiliaryList.TabIndex = 4;
            this.cbAuxiliaryList.Text = "Load as auxiliary list";
            this.cbAuxiliaryList.UseVisualStyleBackColor = true;
            this.btnClose.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            this.btnClose.Location = new Point(0x1b6, 0x1ee);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(0x4b, 0x17);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.cmbEncoding.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.cmbEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbEncoding.DropDownWidth = 250;
            this.cmbEncoding.FormattingEnabled = true;
            this.cmbEncoding.Items.AddRange(new object[] { "Central European (Windows-1250)", "Cyrilic (Windows-1251)", "Western European (Windows-1252)", "Greek (Windows-1253)", "Turkish (Windows-1254)", "Hebrew (Windows-1255)", "Arabic (Windows-1256)", "Baltic (Windows-1257)", "Vietnamese (Windows-1258)" });
            this.cmbEncoding.Location = new Point(0x11c, 0x1d3);
            this.cmbEncoding.Name = "cmbEncoding";
            this.cmbEncoding.Size = new Size(0xe5, 0x15);
            this.cmbEncoding.TabIndex = 6;
            this.cmbEncoding.SelectedIndexChanged += new EventHandler(this.cmbEncoding_SelectedIndexChanged);
            this.lEncoding.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.lEncoding.AutoSize = true;
            this.lEncoding.Location = new Point(0x119, 0x1c3);
            this.lEncoding.Name = "lEncoding";
            this.lEncoding.Size = new Size(0x37, 13);
            this.lEncoding.TabIndex = 7;
            this.lEncoding.Text = "Encoding:";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.WhiteSmoke;
            base.ClientSize = new Size(0x205, 0x20c);
            base.Controls.Add(this.lEncoding);
            base.Controls.Add(this.cmbEncoding);
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.cbAuxiliaryList);
            base.Controls.Add(this.cbFullErase);
            base.Controls.Add(this.btnWriteToDisplay);
            base.Controls.Add(this.btnOpenFile);
            base.Controls.Add(this.dgwExcelTabela);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.Name = "UpisExcelTabeleuDisplej";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Excel Table to Display";
            base.FormClosing += new FormClosingEventHandler(this.UpisExcelTabeleuDisplej_FormClosing);
            ((ISupportInitialize) this.dgwExcelTabela).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Turns the grid, in its current sorted order, into the parallel lists iRedniBrojevi,
        /// sImena, sZemlje and sKlubovi that both write protocols read. Columns 0 to 3 are taken as
        /// start number, name, nation and club.
        /// </summary>
        private void OcitajExcelTabelu()
        {
            // The lists are cleared first, so a new load replaces the previous one even when the
            // new sheet has fewer rows.
            this.iRedniBrojevi.Clear();
            this.sImena.Clear();
            this.sZemlje.Clear();
            this.sKlubovi.Clear();
            // Starting below zero lets a row numbered 0 land at index 0 with no filler. A first
            // row numbered 3 gives a span of 4, so fillers 0, 1 and 2 are added before entry 3.
            int lastNumber = -1;
            // The four lists always end with equal length. The write paths index sImena, sZemlje
            // and sKlubovi with the same counter and depend on this.
            for (int i = 0; i < this.dgwExcelTabela.Rows.Count; i++)
            {
                // A row whose start-number cell is empty, either null or DBNull, adds nothing and
                // leaves lastNumber unchanged.
                if ((this.dgwExcelTabela.Rows[i].Cells[0].Value != null) && !(this.dgwExcelTabela.Rows[i].Cells[0].Value is DBNull))
                {
                    // Entries are kept dense so that list index equals start number, with a start
                    // number of 0 at index 0. Gaps are filled with empty entries. A number not
                    // greater than the last kept one is skipped, so duplicates and negatives never
                    // enter. For example, rows numbered 2, 3, 3, 5 yield indices 0 to 5, with 0, 1
                    // and 4 blank and the second 3 dropped. int.Parse throws on a non-integer
                    // cell, and the load's catch reports it.
                    int number = int.Parse(this.dgwExcelTabela.Rows[i].Cells[0].Value.ToString());
                    if (number > lastNumber)
                    {
                        // The loop runs number - lastNumber times. Every pass but the last adds a
                        // blank filler numbered lastNumber + j + 1, and the last pass adds the row
                        // itself. A lone row numbered 1000 therefore produces 1001 entries.
                        for (int j = 0; j < (number - lastNumber); j++)
                        {
                            if (j < ((number - lastNumber) - 1))
                            {
                                this.iRedniBrojevi.Add((lastNumber + j) + 1);
                                this.sImena.Add("");
                                this.sZemlje.Add("");
                                this.sKlubovi.Add("");
                            }
                            else
                            {
                                this.iRedniBrojevi.Add(number);
                                // Each text column is read only when the grid has that column and
                                // the cell is not null, so a sheet with fewer than four columns
                                // still loads, with blanks. A DBNull cell passes the null test,
                                // and its ToString gives an empty string.
                                if ((this.dgwExcelTabela.ColumnCount > 1) && (this.dgwExcelTabela.Rows[i].Cells[1].Value != null))
                                {
                                    this.sImena.Add(this.dgwExcelTabela.Rows[i].Cells[1].Value.ToString());
                                }
                                else
                                {
                                    this.sImena.Add("");
                                }
                                if ((this.dgwExcelTabela.ColumnCount > 2) && (this.dgwExcelTabela.Rows[i].Cells[2].Value != null))
                                {
                                    this.sZemlje.Add(this.dgwExcelTabela.Rows[i].Cells[2].Value.ToString());
                                }
                                else
                                {
                                    this.sZemlje.Add("");
                                }
                                if ((this.dgwExcelTabela.ColumnCount > 3) && (this.dgwExcelTabela.Rows[i].Cells[3].Value != null))
                                {
                                    this.sKlubovi.Add(this.dgwExcelTabela.Rows[i].Cells[3].Value.ToString());
                                }
                                else
                                {
                                    this.sKlubovi.Add("");
                                }
                            }
                        }
                        // lastNumber moves only when a row is kept. That is what makes later
                        // duplicates and lower numbers fail the test above.
                        lastNumber = number;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the helper thread started by UkljuciProgres. It stores a new dialog in the
        /// shared field before showing it, which is the change UkljuciProgres waits for. It then
        /// blocks in ShowDialog until IskljuciFormu closes the dialog.
        /// </summary>
        private void OpenProjectProgres()
        {
            this.opensaveprojectprogress = new ProjectProgress();
            this.opensaveprojectprogress.ShowDialog();
        }

        /// <summary>
        /// Opens the link for one device as Settings.Default.bEthernet selects: the shared serial
        /// port, or a TcpClient to sCurrentIPAddress on port 51200 whose stream is kept for later
        /// writes and reads. The result is an error flag, and false means the link is ready.
        /// UpisuDisplej pairs each successful call with ZatvoriKomunikaciju.
        /// </summary>
        private bool OtvoriKomunikaciju()
        {
            bool error = false;
            if (!Settings.Default.bEthernet)
            {
                // An already open COM port is reused unchanged: it is neither reconfigured nor
                // given another DataReceived handler. A failed Open gets two messages, one here
                // and one below.
                if (!SerijskaKom.comport.IsOpen)
                {
                    // The port is set to 8 data bits, one stop bit and no parity, with name and
                    // baud rate from the settings. Changing PortName on an open SerialPort throws,
                    // so configuration happens only inside this closed-port branch.
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits = (StopBits) Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity = (Parity) Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName = Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate = Settings.Default.BaudRate;
                    SerijskaKom.comport.DataReceived += new SerialDataReceivedEventHandler(this.comport_DataReceived);
                    try
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        // A new TopMost owner makes the message appear above other windows,
                        // including the progress dialog on the other thread.
                        MessageBox.Show(new Form { 
                            TopMost=true
                        }, this.sComportAlreadyUsed, this.sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                if (!SerijskaKom.comport.IsOpen)
                {
                    error = true;
                    MessageBox.Show(new Form { 
                        TopMost=true
                    }, this.sError, this.sCantOpenCOMPort + " " + SerijskaKom.comport.PortName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // The serial path returns here and never reaches the TCP code below.
                return error;
            }
            try
            {
                // Any active connection on this machine to remote port 51200 counts as busy, not
                // only one to this device. In that case the previous client is closed before
                // reconnecting.
                if (!this.CheckIsPortAvailable(51200) && (this.tcpclient != null))
                {
                    // The old client is closed only when the port looks busy. Otherwise the field
                    // is simply replaced by the new client created next.
                    this.tcpclient.Close();
                }
                double timeoutSeconds = ((double) this.iTCPTimeout) / 1000;
                this.tcpclient = new TcpClient();
                // BeginConnect with a wait bounds the connect time to iTCPTimeout. For example,
                // 5000 ms gives 5 seconds. A timeout closes the client and ends in the catch
                // below.
                IAsyncResult result = this.tcpclient.BeginConnect(this.sCurrentIPAddress, 51200, null, null);
                WaitHandle asyncWaitHandle = result.AsyncWaitHandle;
                if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeoutSeconds), false))
                {
                    this.tcpclient.Close();
                    throw new TimeoutException();
                }
                this.stream = this.tcpclient.GetStream();
                // Each Read on the stream now fails after iTCPTimeout milliseconds without data. A
                // silent device therefore makes Read throw into the callers' catch blocks instead
                // of blocking without end.
                this.stream.ReadTimeout = this.iTCPTimeout;
                return false;
            }
            catch
            {
                error = true;
                MessageBox.Show(new Form { 
                    TopMost=true
                }, this.sCantConnecttoTCPPort + " " + this.sCurrentIPAddress, this.sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return error;
        }

        /// <summary>
        /// Sets a form caption from any thread. Off the form's thread it calls itself again through
        /// Invoke, which waits until the form's thread has set the text. PromeniLabelu,
        /// PromeniProgresbar and PromeniProgresbarMaximum follow the same pattern for their
        /// controls.
        /// </summary>
        private void PromeniFormCaption(Form field, string text)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate {
                    this.PromeniFormCaption(field, text);
                }));
            }
            else
            {
                field.Text = text;
            }
        }

        private void PromeniLabelu(Label field, string text)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate {
                    this.PromeniLabelu(field, text);
                }));
            }
            else
            {
                field.Text = text;
            }
        }

        /// <summary>
        /// ProgressBar.Value must stay between Minimum and Maximum, or the setter throws.
        /// UpisuDisplej sets Maximum to the packet or record total before sending, and each send
        /// step adds exactly one.
        /// </summary>
        private void PromeniProgresbar(ProgressBar field, int value)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate {
                    this.PromeniProgresbar(field, value);
                }));
            }
            else
            {
                field.Value = value;
            }
        }

        /// <summary>
        /// This is called before each send phase, so that Maximum matches the number of steps that
        /// follow.
        /// </summary>
        private void PromeniProgresbarMaximum(ProgressBar field, int maximum)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate {
                    this.PromeniProgresbarMaximum(field, maximum);
                }));
            }
            else
            {
                field.Maximum = maximum;
            }
        }

        /// <summary>
        /// Loads the interface language. Settings.ini beside the executable supplies the language
        /// name and the Identifiers switch, and the controls are translated through Prevod. Then
        /// lng_&lt;language&gt;.ini supplies the message strings from its Strings section.
        /// </summary>
        private void Prevedi()
        {
            // The API returns this text in place of a value when the looked-up key is not found.
            string defaultValue = "???";
            string directoryName = Path.GetDirectoryName(Application.ExecutablePath);
            string iniFile = directoryName + @"\Settings.ini";
            GetCategories(iniFile);
            // Keys are handled in file order. "Language" must come before "Identifiers" for the
            // translation to use it. With no "Language" key the name is null and the file below
            // becomes "lng_.ini".
            foreach (string key in GetKeys(iniFile, "Settings"))
            {
                // Keys are compared exactly as GetKeys returns them, so a key written with
                // different letter case matches neither test.
                if (key == "Language")
                {
                    this.sLanguage = GetIniFileString(iniFile, "Settings", key, defaultValue);
                }
                if (key == "Identifiers")
                {
                    // Identifiers=1 shows control identifiers instead of translated text.
                    if (GetIniFileString(iniFile, "Settings", key, defaultValue) == "1")
                    {
                        // With Identifiers=1 the controls are passed to Identifikatori and no
                        // language text is applied to them. The message strings below are still
                        // loaded from the language file.
                        new Prevod().Identifikatori(base.Controls);
                    }
                    else
                    {
                        new Prevod().Prevedi(this.sLanguage, base.Controls);
                    }
                }
            }
            // The language file name is built from sLanguage. For example, Language=English gives
            // lng_English.ini in the executable's folder.
            iniFile = directoryName + @"\lng_" + this.sLanguage + ".ini";
            GetCategories(iniFile);
            // Only keys present in the language file replace the English defaults set in the
            // constructor.
            foreach (string key in GetKeys(iniFile, "Strings"))
            {
                if (key == "sExcelTableToDisplay")
                {
                    // This key sets the form caption directly instead of a field.
                    this.Text = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sError")
                {
                    this.sError = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sSuccess")
                {
                    this.sSuccess = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sWarning")
                {
                    this.sWarning = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sCantOpenCOMPort")
                {
                    this.sCantOpenCOMPort = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sComportAlreadyUsed")
                {
                    this.sComportAlreadyUsed = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sCantOpenPort")
                {
                    this.sCantOpenPort = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sCantOpenSocket")
                {
                    this.sCantOpenSocket = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sNoActiveEthernetInterface")
                {
                    this.sNoActiveEthernetInterface = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sTCPError")
                {
                    this.sTCPError = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sCantConnecttoTCPPort")
                {
                    this.sCantConnecttoTCPPort = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sCantSendDatatoTCPPort")
                {
                    this.sCantSendDatatoTCPPort = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sCantCloseTCPPort")
                {
                    this.sCantCloseTCPPort = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sErrorInCommunication")
                {
                    this.sErrorInCommunication = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sNoParameters")
                {
                    this.sNoParameters = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sReadingParameters")
                {
                    this.sReadingParameters = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sValueInWrongFormat")
                {
                    this.sValueInWrongFormat = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sLoadingDeviceAt")
                {
                    this.sLoadingDeviceAt = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sMissingParameters")
                {
                    this.sMissingParameters = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sMissingParametersCaption")
                {
                    this.sMissingParametersCaption = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sExcelTableDataSuccessfullyWritten")
                {
                    this.sExcelTableDataSuccessfullyWritten = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sWritingNames")
                {
                    this.sWritingNames = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sWritingCountries")
                {
                    this.sWritingCountries = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sWritingClubs")
                {
                    this.sWritingClubs = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sFileUsedByAnotherProcess")
                {
                    this.sFileUsedByAnotherProcess = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sErrorinExcelTableFormat")
                {
                    this.sErrorinExcelTableFormat = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sExcelTableToDisplayString1")
                {
                    this.sExcelTableToDisplayString1 = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sExcelTableToDisplayString2")
                {
                    this.sExcelTableToDisplayString2 = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sExcelTableToDisplayString3")
                {
                    this.sExcelTableToDisplayString3 = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
                if (key == "sExcelTableToDisplayString4")
                {
                    this.sExcelTableToDisplayString4 = GetIniFileString(iniFile, "Strings", key, defaultValue);
                }
            }
        }

        /// <summary>
        /// Writes one byte block into device memory as SOH frames, starting at iAdresa, over the
        /// link that OtvoriKomunikaciju opened. It adds one progress step per frame.
        /// </summary>
        private void SaljiPodatke(byte[] bPodaci, int iAdresa, int iTipMemorije)
        {
            int komanda = 0;
            // The data is cut into iPacketSize chunks, and each chunk is written at its own
            // address offset. For example, 600 bytes go out as 256, 256 and 88 at addr, addr+256
            // and addr+512. An empty array still gives one packet, because -1 / 256 is 0 in C#,
            // and that packet has zero payload.
            int packetCount = ((bPodaci.Length - 1) / this.iPacketSize) + 1;
            for (int i = 0; i < packetCount; i++)
            {
                byte[] ulaz = null;
                if (i == (packetCount - 1))
                {
                    // The last packet takes whatever remains. A block of exactly 512 bytes gives
                    // packetCount 2 and a full last packet of 512 - 256 = 256 bytes, with no empty
                    // third packet.
                    ulaz = new byte[bPodaci.Length - (i * this.iPacketSize)];
                }
                else
                {
                    ulaz = new byte[this.iPacketSize];
                }
                for (int j = 0; j < ulaz.Length; j++)
                {
                    ulaz[j] = bPodaci[(i * this.iPacketSize) + j];
                }
                // The memory type maps to the SOH command: type 0 to 2, type 1 to 1, type 2 to 5.
                // Any other value leaves the command at 0.
                if (iTipMemorije == 0)
                {
                    komanda = 2;
                }
                if (iTipMemorije == 1)
                {
                    komanda = 1;
                }
                if (iTipMemorije == 2)
                {
                    komanda = 5;
                }
                // Each frame's address is the block start plus its offset. The memory-type command
                // is the same for every frame of one block.
                byte[] packet = this.SOHbyte(komanda, iAdresa + (i * this.iPacketSize), ulaz);
                if (Settings.Default.bEthernet)
                {
                    try
                    {
                        // Over Ethernet each packet waits for up to 7 reply bytes before the next
                        // one, paced by the stream's ReadTimeout. A failure shows a message and
                        // the loop goes on with the next packet. Over serial nothing is awaited.
                        this.stream.Write(packet, 0, packet.Length);
                        byte[] answer = new byte[0x200];
                        this.stream.Read(answer, 0, 7);
                    }
                    catch
                    {
                        MessageBox.Show(new Form { 
                            TopMost=true
                        }, this.sCantSendDatatoTCPPort + " " + this.sCurrentIPAddress, this.sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                else
                {
                    // Serial frames are written back to back with no reply read, so their pace is
                    // set by the port's write alone.
                    SerijskaKom.comport.Write(packet, 0, packet.Length);
                }
                // Progress moves after each packet whether or not the send succeeded.
                this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, this.opensaveprojectprogress.pbProgress.Value + 1);
            }
        }

        [DllImport("KERNEL32.DLL", CharSet=CharSet.Unicode, SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall, EntryPoint="WritePrivateProfileStringW")]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// The grid handlers from here to CellValuePushed are wired in InitializeComponent and have
        /// empty bodies.
        /// </summary>
        private void dgwExcelTabela_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dgwExcelTabela_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
        }

        private void dgwExcelTabela_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// CellValueNeeded and CellValuePushed are raised only in virtual mode, which
        /// InitializeComponent does not enable for this grid.
        /// </summary>
        private void dgwExcelTabela_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
        }

        private void dgwExcelTabela_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
        }

        /// <summary>
        /// Only first-column errors are reported, since that column holds the int start numbers.
        /// </summary>
        private void dgwExcelTabela_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Because a DataError handler is attached, the grid does not show its own error
            // dialog. Errors in other columns therefore pass without any message.
            if (e.ColumnIndex == 0)
            {
                MessageBox.Show(this.sValueInWrongFormat, this.sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The SOH frame is 0xD1, 1, command, payload length (2 bytes, big-endian), address (2
        /// bytes, big-endian), the payload, then a 16-bit big-endian checksum. The checksum is the
        /// sum of all earlier bytes modulo 65536. The frame is always 9 bytes longer than the
        /// payload.
        /// </summary>
        private byte[] SOHbyte(int komanda, int parametar, byte[] ulaz)
        {
            int checksum = 0;
            // The frame has nine fixed bytes: seven header bytes before the payload and two
            // checksum bytes after it. A 256-byte payload makes a 265-byte frame.
            byte[] buffer = new byte[ulaz.Length + 9];
            buffer[0] = 0xd1;
            buffer[1] = 1;
            buffer[2] = (byte) komanda;
            // The payload length is split into a high and a low byte. A length of 256 gives 0x01,
            // 0x00, and 88 gives 0x00, 0x58.
            buffer[3] = (byte) (ulaz.Length / 0x100);
            buffer[4] = (byte) (ulaz.Length % 0x100);
            // The byte casts keep only the low 16 bits of the address. A start address plus packet
            // offset above 0xFFFF wraps on the wire.
            buffer[5] = (byte) (parametar / 0x100);
            buffer[6] = (byte) (parametar % 0x100);
            for (int i = 0; i < ulaz.Length; i++)
            {
                buffer[i + 7] = ulaz[i];
            }
            // The sum covers the header and payload and stops before the two checksum slots, which
            // still hold zero.
            for (int j = 0; j < (buffer.Length - 2); j++)
            {
                checksum = checksum + buffer[j];
            }
            // For example, command 2, address 0x10 and payload 0x41 sum to 294 = 0x0126, so the
            // last two bytes are 0x01, 0x26.
            checksum = checksum % 0x10000;
            buffer[buffer.Length - 2] = (byte) (checksum / 0x100);
            buffer[buffer.Length - 1] = (byte) (checksum % 0x100);
            return buffer;
        }

        /// <summary>
        /// Closes the progress dialog if its thread is still running. Any exception is swallowed,
        /// so a dialog that is already closing does not stop the caller.
        /// </summary>
        public void UgasiProgres()
        {
            try
            {
                if ((this.tredOpenProjectProgres != null) && this.tredOpenProjectProgres.IsAlive)
                {
                    this.IskljuciFormu(this.opensaveprojectprogress);
                }
            }
            catch
            {
            }
        }

        public void UkljuciProgres()
        {
            // A dialog still running from an earlier call is closed before a new one starts.
            if ((this.tredOpenProjectProgres != null) && this.tredOpenProjectProgres.IsAlive)
            {
                this.UgasiProgres();
            }
            // The progress dialog runs modally on its own thread, so this thread is free to
            // upload. All updates to it go through the Invoke helpers.
            ProjectProgress previous = this.opensaveprojectprogress;
            // The new thread runs OpenProjectProgres, which replaces opensaveprojectprogress with
            // a new dialog. The old reference kept in previous is how the wait below detects that
            // replacement.
            this.tsOpenProjectProgres = new ThreadStart(this.OpenProjectProgres);
            this.tredOpenProjectProgres = new Thread(this.tsOpenProjectProgres);
            this.tredOpenProjectProgres.Start();
            // The spin waits until the new thread has created the new progress dialog's window
            // before the caller touches the progress dialog.
            do
            {
                Thread.Sleep(1);
            }
            while (this.tredOpenProjectProgres.IsAlive && ((this.opensaveprojectprogress == previous) || !this.opensaveprojectprogress.IsHandleCreated));
        }

        /// <summary>
        /// Writes the last used folder to the user settings, so the next session's open dialog
        /// starts there.
        /// </summary>
        private void UpisExcelTabeleuDisplej_FormClosing(object sender, FormClosingEventArgs e)
        {
            Settings.Default.ZadnjiFolderExcelTable = this.Zadnjifolder;
            Settings.Default.Save();
        }

        /// <summary>
        /// Loads the first worksheet of an .xls or .xlsx file into the grid, sorts it by start
        /// number and rebuilds the lists. A path that does not exist returns at once, with no
        /// message, and leaves the grid untouched.
        /// </summary>
        private void UcitajExcelFajl(string sExcelFajl)
        {
            if (File.Exists(sExcelFajl))
            {
                // The grid is emptied before opening, so a failed load leaves it blank.
                this.dgwExcelTabela.DataSource = null;
                this.dgwExcelTabela.Rows.Clear();
                // The type comes from the text after the last dot, compared case-insensitively, so
                // "xlsx" and "XLSX" both select the OpenXml reader.
                string extension = sExcelFajl.Substring(sExcelFajl.LastIndexOf(".") + 1);
                bool opened = false;
                FileStream stream = null;
                IExcelDataReader reader = null;
                try
                {
                    // Opening with read access fails when another process holds the file locked.
                    // That failure, or any failure while creating the reader, lands in the catch
                    // below with the file-in-use message.
                    stream = new FileStream(sExcelFajl, FileMode.Open, FileAccess.Read);
                    // An extension other than XLS or XLSX leaves reader null. The next block then
                    // throws on it and reports the table-format error.
                    if (extension.ToUpper() == "XLS")
                    {
                        reader = ExcelReaderFactory.CreateBinaryReader(stream);
                    }
                    if (extension.ToUpper() == "XLSX")
                    {
                        Thread.Sleep(100);
                        reader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                    }
                    stream.Close();
                    opened = true;
                }
                catch
                {
                    opened = false;
                    MessageBox.Show(this.sFileUsedByAnotherProcess, this.sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                if (!opened)
                {
                    return;
                }
                try
                {
                    // The first sheet row supplies the column headers and is never read as data.
                    reader.IsFirstRowAsColumnNames = true;
                    DataSet set = reader.AsDataSet();
                    DataTable table = set.Tables[0];
                    // Clone copies the columns but no rows. A DataColumn's type can be changed
                    // only while its table holds no data, so the type change is made on the empty
                    // clone and the rows are imported afterwards.
                    DataTable typedTable = table.Clone();
                    // The first column is retyped to int so the grid sorts it numerically. As
                    // text, "10" would sort before "9".
                    typedTable.Columns[0].DataType = typeof(int);
                    foreach (DataRow row in table.Rows)
                    {
                        typedTable.ImportRow(row);
                    }
                    // Binding to the typed table replaces whatever rows the grid showed before.
                    this.dgwExcelTabela.DataSource = typedTable;
                    this.dgwExcelTabela.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                    this.dgwExcelTabela.AutoResizeRows(DataGridViewAutoSizeRowsMode.AllCells);
                    for (int i = 0; i < this.dgwExcelTabela.ColumnCount; i++)
                    {
                        // Programmatic sort mode stops a header click from re-sorting the grid by
                        // itself. The order on screen then stays the one the lists were built
                        // from.
                        this.dgwExcelTabela.Columns[i].SortMode = DataGridViewColumnSortMode.Programmatic;
                        if (i == 0)
                        {
                            // Sorting by the start-number column must happen before
                            // OcitajExcelTabelu. Otherwise any row whose number is lower than an
                            // earlier row's number would be dropped by the "greater than last"
                            // rule.
                            this.dgwExcelTabela.Sort(this.dgwExcelTabela.Columns[0], ListSortDirection.Ascending);
                        }
                    }
                    this.OcitajExcelTabelu();
                }
                catch
                {
                    MessageBox.Show(this.sErrorinExcelTableFormat, this.sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Uploads the lists to one device, either the one at sCurrentIPAddress or the one on the
        /// configured COM port, and reports progress in the dialog. It reads the device parameters
        /// first. Table addresses select fixed-width blocks sent by SaljiPodatke, while a name
        /// count alone selects text records. It returns true only after one of the two writes has
        /// finished its link session.
        /// </summary>
        private bool UpisuDisplej()
        {
            bool written = false;
            // The bar and the status are reset for this device, because btnWriteToDisplay calls
            // this method once per address with the same dialog.
            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
            this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sReadingParameters);
            Parametri parametri = new Parametri();
            if (Settings.Default.bEthernet)
            {
                this.PromeniFormCaption(this.opensaveprojectprogress, this.sLoadingDeviceAt + " " + this.sCurrentIPAddress);
                // Over Ethernet the parameter reader is pointed at the current device. Over serial
                // it is given no address here.
                parametri.DeviceIPAddress = this.sCurrentIPAddress;
            }
            else
            {
                this.PromeniFormCaption(this.opensaveprojectprogress, this.sLoadingDeviceAt + " " + Settings.Default.PortName);
            }
            // All writing depends on the device's parameter read succeeding first. On failure,
            // every error flag set by Parametri is shown in turn.
            if (parametri.OcitajParametre())
            {
                bool missing = false;
                bool hasNameCount = false;
                int nameCount = 0;
                int nameLen = 0;
                int nationLen = 0;
                int clubLen = 0;
                int nameAddress = 0;
                int nationAddress = 0;
                int clubAddress = 0;
                // Both protocols need the name count. Without it nothing is written and the
                // missing-parameters message is shown.
                if (parametri.VrednostParametra("Number of names in memory") != null)
                {
                    nameCount = int.Parse(parametri.VrednostParametra("Number of names in memory"));
                    hasNameCount = true;
                }
                else
                {
                    missing = true;
                }
                // Each later parameter is looked up only while nothing is missing. The first
                // absent one skips the rest and routes the write to the command protocol below.
                if (!missing)
                {
                    if (parametri.VrednostParametra("Name len") != null)
                    {
                        nameLen = int.Parse(parametri.VrednostParametra("Name len"));
                    }
                    else
                    {
                        missing = true;
                    }
                }
                if (!missing)
                {
                    if (parametri.VrednostParametra("Nation len") != null)
                    {
                        nationLen = int.Parse(parametri.VrednostParametra("Nation len"));
                    }
                    else
                    {
                        missing = true;
                    }
                }
                if (!missing)
                {
                    if (parametri.VrednostParametra("Club len") != null)
                    {
                        clubLen = int.Parse(parametri.VrednostParametra("Club len"));
                    }
                    else
                    {
                        missing = true;
                    }
                }
                if (!missing)
                {
                    // A decimal "Name list adr" takes priority and gives only the address, leaving
                    // iMemoryType[0] as it was. Only the hex "Table:Names" form also sets the
                    // memory type.
                    if (parametri.VrednostParametra("Name list adr") != null)
                    {
                        nameAddress = int.Parse(parametri.VrednostParametra("Name list adr"));
                    }
                    else if (parametri.VrednostParametra("Table:Names") != null)
                    {
                        // "Table:" values are hex. The part above the low 16 bits selects the
                        // memory type (0xFF gives 0, 0xF0 gives 1, 0x01 gives 2), and the low 16
                        // bits give the address. For example, "F01234" gives type 1 at 0x1234. Any
                        // other upper part leaves the type from the previous read, since
                        // iMemoryType lives in the field.
                        int nameTable = int.Parse(parametri.VrednostParametra("Table:Names"), NumberStyles.HexNumber);
                        // For example, "010200" divides to 1, so the names table is written as
                        // memory type 2, with command 5, at address 0x0200.
                        if ((nameTable / 0x10000) == 0xff)
                        {
                            this.iMemoryType[0] = 0;
                        }
                        if ((nameTable / 0x10000) == 240)
                        {
                            this.iMemoryType[0] = 1;
                        }
                        if ((nameTable / 0x10000) == 1)
                        {
                            this.iMemoryType[0] = 2;
                        }
                        // "FFFFFFFF" parses to -1. It matches no memory type (-1 / 0x10000 is 0)
                        // and leaves the address at 0.
                        if (nameTable != -1)
                        {
                            nameAddress = nameTable % 0x10000;
                        }
                    }
                    else
                    {
                        missing = true;
                    }
                }
                if (!missing)
                {
                    // Nations follow the same rules as names and write their type into
                    // iMemoryType[1].
                    if (parametri.VrednostParametra("Nation list adr") != null)
                    {
                        nationAddress = int.Parse(parametri.VrednostParametra("Nation list adr"));
                    }
                    else if (parametri.VrednostParametra("Table:Nations") != null)
                    {
                        int nationTable = int.Parse(parametri.VrednostParametra("Table:Nations"), NumberStyles.HexNumber);
                        if ((nationTable / 0x10000) == 0xff)
                        {
                            this.iMemoryType[1] = 0;
                        }
                        if ((nationTable / 0x10000) == 240)
                        {
                            this.iMemoryType[1] = 1;
                        }
                        if ((nationTable / 0x10000) == 1)
                        {
                            this.iMemoryType[1] = 2;
                        }
                        if (nationTable != -1)
                        {
                            nationAddress = nationTable % 0x10000;
                        }
                    }
                    else
                    {
                        missing = true;
                    }
                }
                if (!missing)
                {
                    // Clubs follow the same rules and write their type into iMemoryType[2].
                    if (parametri.VrednostParametra("Club list adr") != null)
                    {
                        clubAddress = int.Parse(parametri.VrednostParametra("Club list adr"));
                    }
                    else if (parametri.VrednostParametra("Table:Clubs") != null)
                    {
                        int clubTable = int.Parse(parametri.VrednostParametra("Table:Clubs"), NumberStyles.HexNumber);
                        if ((clubTable / 0x10000) == 0xff)
                        {
                            this.iMemoryType[2] = 0;
                        }
                        if ((clubTable / 0x10000) == 240)
                        {
                            this.iMemoryType[2] = 1;
                        }
                        if ((clubTable / 0x10000) == 1)
                        {
                            this.iMemoryType[2] = 2;
                        }
                        if (clubTable != -1)
                        {
                            clubAddress = clubTable % 0x10000;
                        }
                    }
                    else
                    {
                        missing = true;
                    }
                }
                // All six table parameters are present here. The lists are packed into three
                // fixed-width text blocks, one per field, and written straight into device memory.
                if (!missing)
                {
                    this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sWritingNames);
                    string names = "";
                    string nations = "";
                    string clubs = "";
                    // With full erase, every slot up to the device's count is written, and rows
                    // past the sheet are blank-padded. This is why an empty grid can be sent to
                    // clear the list. Without full erase, only as many slots as were loaded are
                    // written.
                    if (this.cbFullErase.Checked)
                    {
                        if (!this.cbAuxiliaryList.Checked)
                        {
                            // The warning only informs. The loop below still stops at nameCount,
                            // so entries past it are not sent.
                            if (this.iRedniBrojevi.Count > nameCount)
                            {
                                MessageBox.Show(new Form { 
                                    TopMost=true
                                }, this.sExcelTableToDisplayString1 + " " + nameCount.ToString() + " " + this.sExcelTableToDisplayString2 + " " + nameCount.ToString() + " " + this.sExcelTableToDisplayString3, this.sWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            // With full erase the block always has nameCount slots. For example,
                            // 30 loaded entries and nameCount 100 give 30 filled slots and 70
                            // slots of spaces.
                            for (int i = 0; i < nameCount; i++)
                            {
                                if (i < this.sImena.Count)
                                {
                                    string name = this.sImena[i];
                                    // Each field is cut or space-padded to exactly its length in
                                    // characters. Code pages 1250–1258 are single-byte, so the
                                    // block is nameCount * nameLen bytes. For example, 100 names
                                    // of length 20 give 2000 bytes.
                                    if (this.sImena[i].Length > nameLen)
                                    {
                                        name = name.Substring(0, nameLen);
                                    }
                                    names = names + name.PadRight(nameLen, ' ');
                                }
                                else
                                {
                                    names = names + "".PadRight(nameLen, ' ');
                                }
                            }
                            for (int j = 0; j < nameCount; j++)
                            {
                                if (j < this.sZemlje.Count)
                                {
                                    string nation = this.sZemlje[j];
                                    if (this.sZemlje[j].Length > nationLen)
                                    {
                                        nation = nation.Substring(0, nationLen);
                                    }
                                    nations = nations + nation.PadRight(nationLen, ' ');
                                }
                                else
                                {
                                    nations = nations + "".PadRight(nationLen, ' ');
                                }
                            }
                            for (int k = 0; k < nameCount; k++)
                            {
                                if (k < this.sKlubovi.Count)
                                {
                                    string club = this.sKlubovi[k];
                                    if (this.sKlubovi[k].Length > clubLen)
                                    {
                                        club = club.Substring(0, clubLen);
                                    }
                                    clubs = clubs + club.PadRight(clubLen, ' ');
                                }
                                else
                                {
                                    clubs = clubs + "".PadRight(clubLen, ' ');
                                }
                            }
                        }
                        else
                        {
                            // In the auxiliary list only half the device's name count is
                            // available. A sheet longer than that is cut to the first nameCount /
                            // 2 entries after the warning.
                            if (this.iRedniBrojevi.Count > (nameCount / 2))
                            {
                                MessageBox.Show(new Form { 
                                    TopMost=true
                                }, this.sExcelTableToDisplayString1 + " " + (nameCount / 2).ToString() + " " + this.sExcelTableToDisplayString4 + " " + (nameCount / 2).ToString() + " " + this.sExcelTableToDisplayString3, this.sWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            // Half the count uses integer division, so nameCount 101 gives 50
                            // auxiliary slots.
                            for (int m = 0; m < (nameCount / 2); m++)
                            {
                                if (m < this.sImena.Count)
                                {
                                    string name = this.sImena[m];
                                    if (this.sImena[m].Length > nameLen)
                                    {
                                        name = name.Substring(0, nameLen);
                                    }
                                    names = names + name.PadRight(nameLen, ' ');
                                }
                                else
                                {
                                    names = names + "".PadRight(nameLen, ' ');
                                }
                            }
                            for (int n = 0; n < (nameCount / 2); n++)
                            {
                                if (n < this.sZemlje.Count)
                                {
                                    string nation = this.sZemlje[n];
                                    if (this.sZemlje[n].Length > nationLen)
                                    {
                                        nation = nation.Substring(0, nationLen);
                                    }
                                    nations = nations + nation.PadRight(nationLen, ' ');
                                }
                                else
                                {
                                    nations = nations + "".PadRight(nationLen, ' ');
                                }
                            }
                            for (int k = 0; k < (nameCount / 2); k++)
                            {
                                if (k < this.sKlubovi.Count)
                                {
                                    string club = this.sKlubovi[k];
                                    if (this.sKlubovi[k].Length > clubLen)
                                    {
                                        club = club.Substring(0, clubLen);
                                    }
                                    clubs = clubs + club.PadRight(clubLen, ' ');
                                }
                                else
                                {
                                    clubs = clubs + "".PadRight(clubLen, ' ');
                                }
                            }
                        }
                    }
                    else if (!this.cbAuxiliaryList.Checked)
                    {
                        // Without full erase the count is the smaller of the loaded entries and
                        // the device capacity. Only that many slots are written, and the slots
                        // beyond it are not written.
                        int count = 0;
                        if (this.iRedniBrojevi.Count <= nameCount)
                        {
                            count = this.iRedniBrojevi.Count;
                        }
                        else
                        {
                            count = nameCount;
                            MessageBox.Show(new Form { 
                                TopMost=true
                            }, this.sExcelTableToDisplayString1 + " " + nameCount.ToString() + " " + this.sExcelTableToDisplayString2 + " " + nameCount.ToString() + " " + this.sExcelTableToDisplayString3, this.sWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // count never exceeds iRedniBrojevi.Count, which equals the length of the
                        // other three lists, so these indexes stay in range.
                        for (int i = 0; i < count; i++)
                        {
                            string name = this.sImena[i];
                            if (this.sImena[i].Length > nameLen)
                            {
                                name = name.Substring(0, nameLen);
                            }
                            names = names + name.PadRight(nameLen, ' ');
                        }
                        for (int j = 0; j < count; j++)
                        {
                            string nation = this.sZemlje[j];
                            if (this.sZemlje[j].Length > nationLen)
                            {
                                nation = nation.Substring(0, nationLen);
                            }
                            nations = nations + nation.PadRight(nationLen, ' ');
                        }
                        for (int k = 0; k < count; k++)
                        {
                            string club = this.sKlubovi[k];
                            if (this.sKlubovi[k].Length > clubLen)
                            {
                                club = club.Substring(0, clubLen);
                            }
                            clubs = clubs + club.PadRight(clubLen, ' ');
                        }
                    }
                    else
                    {
                        // Without full erase the auxiliary limit is half the device count, as in
                        // the full-erase branch.
                        int count = 0;
                        if (this.iRedniBrojevi.Count <= (nameCount / 2))
                        {
                            count = this.iRedniBrojevi.Count;
                        }
                        else
                        {
                            count = nameCount / 2;
                            MessageBox.Show(new Form { 
                                TopMost=true
                            }, this.sExcelTableToDisplayString1 + " " + (nameCount / 2).ToString() + " " + this.sExcelTableToDisplayString4 + " " + (nameCount / 2).ToString() + " " + this.sExcelTableToDisplayString3, this.sWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        for (int i = 0; i < count; i++)
                        {
                            string name = this.sImena[i];
                            if (this.sImena[i].Length > nameLen)
                            {
                                name = name.Substring(0, nameLen);
                            }
                            names = names + name.PadRight(nameLen, ' ');
                        }
                        for (int j = 0; j < count; j++)
                        {
                            string nation = this.sZemlje[j];
                            if (this.sZemlje[j].Length > nationLen)
                            {
                                nation = nation.Substring(0, nationLen);
                            }
                            nations = nations + nation.PadRight(nationLen, ' ');
                        }
                        for (int k = 0; k < count; k++)
                        {
                            string club = this.sKlubovi[k];
                            if (this.sKlubovi[k].Length > clubLen)
                            {
                                club = club.Substring(0, clubLen);
                            }
                            clubs = clubs + club.PadRight(clubLen, ' ');
                        }
                    }
                    // OtvoriKomunikaciju returns true on failure, so this block runs only when the
                    // port or socket opened.
                    if (!this.OtvoriKomunikaciju())
                    {
                        // The code page is combo index plus 1250, matching the combo order. For
                        // example, index 2 gives Windows-1252.
                        Encoding encoding = Encoding.GetEncoding(this.cmbEncoding.SelectedIndex + 0x4e2);
                        // All three strings are converted with the same code page.
                        byte[] nameBytes = encoding.GetBytes(names);
                        byte[] nationBytes = encoding.GetBytes(nations);
                        byte[] clubBytes = encoding.GetBytes(clubs);
                        // The total packet count is the sum of three separate ceilings, one per
                        // byte block, each (length - 1) / iPacketSize + 1. For example, 2000, 600
                        // and 3000 bytes give 8 + 3 + 12 = 23 packets. This matches the number of
                        // progress steps that SaljiPodatke takes across the three calls.
                        int packetCount = (((((nameBytes.Length - 1) / this.iPacketSize) + 1) + ((nationBytes.Length - 1) / this.iPacketSize)) + 1) + ((clubBytes.Length - 1) / this.iPacketSize) + 1;
                        // The bar is reset and its Maximum set to the total before any packet goes
                        // out, so each SaljiPodatke step stays within range.
                        this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
                        this.PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, packetCount);
                        if (!this.cbAuxiliaryList.Checked)
                        {
                            // Names, nations and clubs go out in that order, each to its own
                            // address with its own memory type, over the single link opened above.
                            this.SaljiPodatke(nameBytes, nameAddress, this.iMemoryType[0]);
                            this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sWritingCountries);
                            this.SaljiPodatke(nationBytes, nationAddress, this.iMemoryType[1]);
                            this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sWritingClubs);
                            this.SaljiPodatke(clubBytes, clubAddress, this.iMemoryType[2]);
                        }
                        else
                        {
                            // The auxiliary list fills the upper half of each memory table. Its
                            // start is the table address plus half the table's byte size. For
                            // example, nameCount 200 and nameLen 20 put auxiliary names at
                            // nameAddress + 2000, with room for 100 entries.
                            this.SaljiPodatke(nameBytes, nameAddress + ((nameLen * nameCount) / 2), this.iMemoryType[0]);
                            this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sWritingCountries);
                            this.SaljiPodatke(nationBytes, nationAddress + ((nationLen * nameCount) / 2), this.iMemoryType[1]);
                            this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sWritingClubs);
                            this.SaljiPodatke(clubBytes, clubAddress + ((clubLen * nameCount) / 2), this.iMemoryType[2]);
                        }
                        // The link is closed before the status is set to success, so each device
                        // in a multi-device upload opens its own session.
                        this.ZatvoriKomunikaciju();
                        this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sSuccess);
                        written = true;
                    }
                }
                else if (hasNameCount)
                {
                    // This command protocol is used when the name count is known but a later table
                    // parameter is missing. Each entry becomes three NUL-ended text records, for
                    // name, nation and club, addressed by slot number instead of memory address.
                    this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sWritingNames);
                    List<string> nameCommands = new List<string>();
                    List<string> nationCommands = new List<string>();
                    List<string> clubCommands = new List<string>();
                    if (this.cbFullErase.Checked)
                    {
                        if (!this.cbAuxiliaryList.Checked)
                        {
                            // As in the table path, the warning does not stop the loops, which
                            // write exactly nameCount records of each kind.
                            if (this.iRedniBrojevi.Count > nameCount)
                            {
                                MessageBox.Show(new Form { 
                                    TopMost=true
                                }, this.sExcelTableToDisplayString1 + " " + nameCount.ToString() + " " + this.sExcelTableToDisplayString2 + " " + nameCount.ToString() + " " + this.sExcelTableToDisplayString3, this.sWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            for (int i = 0; i < nameCount; i++)
                            {
                                if (i < this.sImena.Count)
                                {
                                    // This is the command-protocol name record: "C", the slot
                                    // number padded to at least three digits, the text, then a
                                    // NUL. The main list uses slots nameCount to 2*nameCount-1.
                                    // With nameCount 100, entry 5 becomes "C105". PadLeft never
                                    // shortens, so slot 1000 and above give four digits.
                                    int position = nameCount + i;
                                    string number = position.ToString().PadLeft(3, '0');
                                    nameCommands.Add("C" + number + this.sImena[i] + "\0");
                                }
                                else
                                {
                                    // Past the loaded entries a record with no text is sent, which
                                    // is how full erase blanks the remaining slots. With nameCount
                                    // 100 and 30 entries, slots 130 to 199 get records such as
                                    // "C130" followed only by the NUL.
                                    int position = nameCount + i;
                                    string number = position.ToString().PadLeft(3, '0');
                                    nameCommands.Add("C" + number + "\0");
                                }
                            }
                            for (int j = 0; j < nameCount; j++)
                            {
                                if (j < this.sZemlje.Count)
                                {
                                    // Nation records write the slot as a letter plus two digits.
                                    // The letter is 'A' plus slot / 100, and the digits are slot %
                                    // 100. With nameCount 100, entry 5 is slot 105 and becomes
                                    // "CB05".
                                    char letter = (char) (((nameCount + j) / 100) + 0x41);
                                    int rest = (nameCount + j) % 100;
                                    string number = rest.ToString().PadLeft(2, '0');
                                    nationCommands.Add(string.Concat(new object[] { "C", letter, number, this.sZemlje[j], "\0" }));
                                }
                                else
                                {
                                    char letter = (char) (((nameCount + j) / 100) + 0x41);
                                    int rest = (nameCount + j) % 100;
                                    string number = rest.ToString().PadLeft(2, '0');
                                    nationCommands.Add("C" + letter + number + "\0");
                                }
                            }
                            for (int k = 0; k < nameCount; k++)
                            {
                                if (k < this.sKlubovi.Count)
                                {
                                    // Club records use the same slot split as nations but start
                                    // the letter at lowercase 'a'. Slot 105 becomes "Cb05", so
                                    // nation and club records for one slot differ only in letter
                                    // case.
                                    char letter = (char) (((nameCount + k) / 100) + 0x61);
                                    int rest = (nameCount + k) % 100;
                                    string number = rest.ToString().PadLeft(2, '0');
                                    clubCommands.Add(string.Concat(new object[] { "C", letter, number, this.sKlubovi[k], "\0" }));
                                }
                                else
                                {
                                    char letter = (char) (((nameCount + k) / 100) + 0x61);
                                    int rest = (nameCount + k) % 100;
                                    string number = rest.ToString().PadLeft(2, '0');
                                    clubCommands.Add("C" + letter + number + "\0");
                                }
                            }
                        }
                        else
                        {
                            if (this.iRedniBrojevi.Count > (nameCount / 2))
                            {
                                MessageBox.Show(new Form { 
                                    TopMost=true
                                }, this.sExcelTableToDisplayString1 + " " + (nameCount / 2).ToString() + " " + this.sExcelTableToDisplayString4 + " " + (nameCount / 2).ToString() + " " + this.sExcelTableToDisplayString3, this.sWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                            for (int i = 0; i < (nameCount / 2); i++)
                            {
                                if (i < this.sImena.Count)
                                {
                                    // Auxiliary slots start at 3*nameCount/2, after the main
                                    // block. With nameCount 100, entry 0 is slot 150: name "C150",
                                    // nation "CB50", club "Cb50".
                                    int position = ((3 * nameCount) / 2) + i;
                                    string number = position.ToString().PadLeft(3, '0');
                                    nameCommands.Add("C" + number + this.sImena[i] + "\0");
                                }
                                else
                                {
                                    int position = ((3 * nameCount) / 2) + i;
                                    string number = position.ToString().PadLeft(3, '0');
                                    nameCommands.Add("C" + number + "\0");
                                }
                            }
                            for (int j = 0; j < (nameCount / 2); j++)
                            {
                                if (j < this.sZemlje.Count)
                                {
                                    char letter = (char) (((((3 * nameCount) / 2) + j) / 100) + 0x41);
                                    int rest = (((3 * nameCount) / 2) + j) % 100;
                                    string number = rest.ToString().PadLeft(2, '0');
                                    nationCommands.Add(string.Concat(new object[] { "C", letter, number, this.sZemlje[j], "\0" }));
                                }
                                else
                                {
                                    char letter = (char) (((((3 * nameCount) / 2) + j) / 100) + 0x41);
                                    int rest = (((3 * nameCount) / 2) + j) % 100;
                                    string number = rest.ToString().PadLeft(2, '0');
                                    nationCommands.Add("C" + letter + number + "\0");
                                }
                            }
                            for (int k = 0; k < (nameCount / 2); k++)
                            {
                                if (k < this.sKlubovi.Count)
                                {
                                    char letter = (char) (((((3 * nameCount) / 2) + k) / 100) + 0x61);
                                    int rest = (((3 * nameCount) / 2) + k) % 100;
                                    string number = rest.ToString().PadLeft(2, '0');
                                    clubCommands.Add(string.Concat(new object[] { "C", letter, number, this.sKlubovi[k], "\0" }));
                                }
                                else
                                {
                                    char letter = (char) (((((3 * nameCount) / 2) + k) / 100) + 0x61);
                                    int rest = (((3 * nameCount) / 2) + k) % 100;
                                    string number = rest.ToString().PadLeft(2, '0');
                                    clubCommands.Add("C" + letter + number + "\0");
                                }
                            }
                        }
                    }
                    else if (!this.cbAuxiliaryList.Checked)
                    {
                        int count = 0;
                        if (this.iRedniBrojevi.Count <= nameCount)
                        {
                            count = this.iRedniBrojevi.Count;
                        }
                        else
                        {
                            count = nameCount;
                            MessageBox.Show(new Form { 
                                TopMost=true
                            }, this.sExcelTableToDisplayString1 + " " + nameCount.ToString() + " " + this.sExcelTableToDisplayString2 + " " + nameCount.ToString() + " " + this.sExcelTableToDisplayString3, this.sWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // Without full erase only the loaded entries, up to the limit, get
                        // records, so the other slots receive nothing.
                        for (int i = 0; i < count; i++)
                        {
                            int position = nameCount + i;
                            string number = position.ToString().PadLeft(3, '0');
                            nameCommands.Add("C" + number + this.sImena[i] + "\0");
                        }
                        for (int j = 0; j < count; j++)
                        {
                            char letter = (char) (((nameCount + j) / 100) + 0x41);
                            int rest = (nameCount + j) % 100;
                            string number = rest.ToString().PadLeft(2, '0');
                            nationCommands.Add(string.Concat(new object[] { "C", letter, number, this.sZemlje[j], "\0" }));
                        }
                        for (int k = 0; k < count; k++)
                        {
                            char letter = (char) (((nameCount + k) / 100) + 0x61);
                            int rest = (nameCount + k) % 100;
                            string number = rest.ToString().PadLeft(2, '0');
                            clubCommands.Add(string.Concat(new object[] { "C", letter, number, this.sKlubovi[k], "\0" }));
                        }
                    }
                    else
                    {
                        int count = 0;
                        if (this.iRedniBrojevi.Count <= (nameCount / 2))
                        {
                            count = this.iRedniBrojevi.Count;
                        }
                        else
                        {
                            count = nameCount / 2;
                            MessageBox.Show(new Form { 
                                TopMost=true
                            }, this.sExcelTableToDisplayString1 + " " + (nameCount / 2).ToString() + " " + this.sExcelTableToDisplayString4 + " " + (nameCount / 2).ToString() + " " + this.sExcelTableToDisplayString3, this.sWarning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        for (int i = 0; i < count; i++)
                        {
                            int position = ((3 * nameCount) / 2) + i;
                            string number = position.ToString().PadLeft(3, '0');
                            nameCommands.Add("C" + number + this.sImena[i] + "\0");
                        }
                        for (int j = 0; j < count; j++)
                        {
                            char letter = (char) (((((3 * nameCount) / 2) + j) / 100) + 0x41);
                            int rest = (((3 * nameCount) / 2) + j) % 100;
                            string number = rest.ToString().PadLeft(2, '0');
                            nationCommands.Add(string.Concat(new object[] { "C", letter, number, this.sZemlje[j], "\0" }));
                        }
                        for (int k = 0; k < count; k++)
                        {
                            char letter = (char) (((((3 * nameCount) / 2) + k) / 100) + 0x61);
                            int rest = (((3 * nameCount) / 2) + k) % 100;
                            string number = rest.ToString().PadLeft(2, '0');
                            clubCommands.Add(string.Concat(new object[] { "C", letter, number, this.sKlubovi[k], "\0" }));
                        }
                    }
                    // There is one progress step per entry, and each step covers that entry's
                    // three datagrams.
                    this.PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, nameCommands.Count);
                    this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
                    if (Settings.Default.bEthernet)
                    {
                        // The client is bound to the device's address and the command port, so
                        // Send needs no endpoint. No reply is read for these datagrams, so the
                        // delays are their only pacing.
                        UdpClient udpClient = new UdpClient(this.sCurrentIPAddress, this.iPortZaStariProtokol);
                        Encoding encoding = Encoding.GetEncoding(this.cmbEncoding.SelectedIndex + 0x4e2);
                        byte[] data = null;
                        // The three command lists are indexed by the same i. This relies on every
                        // branch above adding exactly one name, one nation and one club record per
                        // entry.
                        for (int i = 0; i < nameCommands.Count; i++)
                        {
                            data = encoding.GetBytes(nameCommands[i]);
                            udpClient.Send(data, data.Length);
                            // After each datagram the loop waits 10 ms per byte plus 10 ms. For
                            // example, a 30-byte command waits 310 ms, so a long list takes
                            // seconds per entry.
                            Thread.Sleep((int) ((data.Length + 1) * 10));
                            data = encoding.GetBytes(nationCommands[i]);
                            udpClient.Send(data, data.Length);
                            Thread.Sleep((int) ((data.Length + 1) * 10));
                            data = encoding.GetBytes(clubCommands[i]);
                            udpClient.Send(data, data.Length);
                            Thread.Sleep((int) ((data.Length + 1) * 10));
                            this.PromeniProgresbar(this.opensaveprojectprogress.pbProgress, this.opensaveprojectprogress.pbProgress.Value + 1);
                        }
                        // The UDP socket is closed before the TCP session below opens.
                        udpClient.Close();
                        // After the UDP records, a TCP session sends one ENQ frame with command 8,
                        // value 1, list 1. Up to 7 reply bytes are read but not inspected. A send
                        // failure only shows a message, and the status still becomes success.
                        if (!this.OtvoriKomunikaciju())
                        {
                            data = this.ENQbyte(8, 1, 1);
                            try
                            {
                                this.stream.Write(data, 0, data.Length);
                                byte[] answer = new byte[0x200];
                                this.stream.Read(answer, 0, 7);
                            }
                            catch
                            {
                                MessageBox.Show(new Form { 
                                    TopMost=true
                                }, this.sCantSendDatatoTCPPort + " " + this.sCurrentIPAddress, this.sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                            this.ZatvoriKomunikaciju();
                            this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sSuccess);
                            written = true;
                        }
                    }
                }
                else
                {
                    // This branch is reached when even the name count is missing.
                    this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sMissingParameters);
                    MessageBox.Show(new Form { 
                        TopMost=true
                    }, this.sMissingParameters, this.sMissingParametersCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                // The status label shows the communication error before the individual messages
                // appear.
                this.PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sErrorInCommunication);
                if (parametri.bNoParameters)
                {
                    MessageBox.Show(new Form { 
                        TopMost=true
                    }, this.sNoParameters, this.sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                if (parametri.bComPortAlreadyUsed)
                {
                    MessageBox.Show(new Form { 
                        TopMost=true
                    }, this.sComportAlreadyUsed, this.sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                if (parametri.bCantOpenPort)
                {
                    MessageBox.Show(new Form { 
                        TopMost=true
                    }, this.sCantOpenPort + " " + SerijskaKom.comport.PortName, this.sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                if (parametri.bCantOpenSocket)
                {
                    MessageBox.Show(new Form { 
                        TopMost=true
                    }, this.sCantOpenSocket, this.sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                if (parametri.bNoActiveEthernetInterface)
                {
                    MessageBox.Show(new Form { 
                        TopMost=true
                    }, this.sNoActiveEthernetInterface, this.sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            return written;
        }

        /// <summary>
        /// Ends the session that OtvoriKomunikaciju opened. Over Ethernet it closes the TCP client.
        /// The serial port is closed whenever it is open, in either mode.
        /// </summary>
        private void ZatvoriKomunikaciju()
        {
            if (Settings.Default.bEthernet)
            {
                try
                {
                    this.tcpclient.Close();
                }
                catch
                {
                    MessageBox.Show(new Form { 
                        TopMost=true
                    }, this.sCantCloseTCPPort + " " + this.sCurrentIPAddress, this.sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            if (SerijskaKom.comport.IsOpen)
            {
                // The handler is detached before closing because every open of a closed port
                // attaches it again.
                SerijskaKom.comport.DataReceived -= new SerialDataReceivedEventHandler(this.comport_DataReceived);
                SerijskaKom.comport.Close();
            }
        }

        /// <summary>
        /// The upload runs synchronously on the UI thread, so the form does not respond until it
        /// ends. Progress is visible only in the dialog, which runs on its own thread.
        /// </summary>
        private void btnWriteToDisplay_Click(object sender, EventArgs e)
        {
            // Writing is allowed with an empty grid only when full erase is checked, which then
            // sends blank records.
            if ((this.dgwExcelTabela.Rows.Count > 0) | ((this.dgwExcelTabela.Rows.Count == 0) & this.cbFullErase.Checked))
            {
                if (Settings.Default.bEthernet)
                {
                    if (this.sIPAdrese != null)
                    {
                        this.UkljuciProgres();
                        // Each address in sIPAdrese gets the full upload in turn under one
                        // progress dialog. A null array sends nothing.
                        for (int i = 0; i < this.sIPAdrese.Length; i++)
                        {
                            // sCurrentIPAddress is the per-device input read by UpisuDisplej,
                            // OtvoriKomunikaciju and the error messages, so it must be set before
                            // each call.
                            this.sCurrentIPAddress = this.sIPAdrese[i];
                            this.PromeniFormCaption(this.opensaveprojectprogress, this.sLoadingDeviceAt + " " + this.sCurrentIPAddress);
                            this.UpisuDisplej();
                        }
                        try
                        {
                            this.UgasiProgres();
                            Thread.Sleep(500);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // Over serial exactly one upload runs, with the COM port name in the dialog
                    // caption.
                    this.UkljuciProgres();
                    this.PromeniFormCaption(this.opensaveprojectprogress, this.sLoadingDeviceAt + " " + Settings.Default.PortName);
                    this.UpisuDisplej();
                    this.UgasiProgres();
                }
            }
        }

        /// <summary>
        /// This is the designer container. The constructor sets it to null and InitializeComponent
        /// does not create it.
        /// </summary>
        private IContainer components;
        private DataGridView dgwExcelTabela;
        private Button btnOpenFile;
        private Button btnWriteToDisplay;
        private CheckBox cbFullErase;
        private CheckBox cbAuxiliaryList;
        private Button btnClose;
        private ComboBox cmbEncoding;
        private Label lEncoding;
        /// <summary>
        /// Prevedi reads this language name from Settings.ini, and it also forms the language file
        /// name.
        /// </summary>
        private string sLanguage;
        private int iProcitano;
        /// <summary>
        /// These hold the thread and start delegate of the progress dialog. UkljuciProgres and
        /// UgasiProgres test IsAlive to decide whether a dialog is still running.
        /// </summary>
        private ThreadStart tsOpenProjectProgres;
        private Thread tredOpenProjectProgres;
        /// <summary>
        /// These are the target device addresses used over Ethernet, one upload per entry.
        /// </summary>
        public string[] sIPAdrese;
        /// <summary>
        /// The TCP client and its stream belong to the current device. OtvoriKomunikaciju creates
        /// them, and SaljiPodatke and the ENQ write use them until ZatvoriKomunikaciju closes the
        /// client.
        /// </summary>
        private NetworkStream stream;
        private TcpClient tcpclient;
        /// <summary>
        /// These message texts get English defaults in the constructor, and Prevedi replaces them
        /// from the language file.
        /// </summary>
        private string sExcelTableToDisplayString1;
        private string sExcelTableToDisplayString2;
        private string sExcelTableToDisplayString3;
        private string sExcelTableToDisplayString4;
        private string sError;
        private string sSuccess;
        private string sWarning;
        private string sCantOpenCOMPort;
        private string sComportAlreadyUsed;
        private string sCantConnecttoTCPPort;
        private string sTCPError;
        private string sCantCloseTCPPort;
        private string sErrorInCommunication;
        private string sReadingParameters;
        private string sNoParameters;
        private string sCantOpenPort;
        private string sNoActiveEthernetInterface;
        private string sCantOpenSocket;
        private string sCantSendDatatoTCPPort;
        private string sValueInWrongFormat;
        private string sLoadingDeviceAt;
        private string sMissingParameters;
        private string sMissingParametersCaption;
        private string sExcelTableDataSuccessfullyWritten;
        private string sWritingNames;
        private string sWritingCountries;
        private string sWritingClubs;
        private string sFileUsedByAnotherProcess;
        private string sErrorinExcelTableFormat;
        /// <summary>
        /// This holds the latest chunk read from the serial port by comport_DataReceived, with its
        /// length in iProcitano.
        /// </summary>
        private byte[] bReceivedCOM;
        /// <summary>
        /// This is the address of the device being written. btnWriteToDisplay sets it from
        /// sIPAdrese before each UpisuDisplej call.
        /// </summary>
        private string sCurrentIPAddress;
        public int iTCPTimeout;
        /// <summary>
        /// This is the current progress dialog. The instance created in the constructor is replaced
        /// by OpenProjectProgres each time a progress thread starts, and the upload reaches it only
        /// through the Invoke helpers.
        /// </summary>
        private ProjectProgress opensaveprojectprogress;
        /// <summary>
        /// These are the memory types of the names, nations and clubs tables, in that order, each
        /// 0..2. They keep their values between reads.
        /// </summary>
        private int[] iMemoryType;
        private int iPort;
        /// <summary>
        /// This is the UDP port for the command protocol.
        /// </summary>
        private int iPortZaStariProtokol;
        /// <summary>
        /// This is the most payload bytes per SOH frame.
        /// </summary>
        private int iPacketSize;
        /// <summary>
        /// These are parallel lists indexed by start number, filled by OcitajExcelTabelu.
        /// </summary>
        private List<int> iRedniBrojevi;
        private List<string> sImena;
        private List<string> sZemlje;
        private List<string> sKlubovi;
        /// <summary>
        /// This is the folder of the last opened sheet. It is saved to the settings on close, and
        /// an empty value sends the open dialog to Documents.
        /// </summary>
        public string Zadnjifolder;
    }
}
