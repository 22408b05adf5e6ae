/*
 * Loads a numbered list of names, countries and clubs from an .xls or .xlsx sheet into a grid and
 * writes it into the memory of one or more display devices over TCP or a serial port. Opening a
 * file fills the grid, sorts it by the number column and flattens it into four index-aligned
 * lists, filling gaps with blanks. The write button then runs UpisuDisplej once per device.
 * UpisuDisplej reads the device's parameters. When list lengths and addresses are known, it packs
 * each list into fixed-width records and sends them as checksummed memory frames. When only the
 * name count is known, it sends one numbered text message per entry over UDP, then a closing
 * command over TCP. A progress dialog on its own thread is updated through Invoke helpers while
 * the UI thread blocks, and translated texts, the encoding and the last folder come from INI files
 * and application settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ExcelDataReader;


namespace DisplayStudio2017
{
    /// <summary>
    /// Holds the loaded rows in four parallel lists and the current TCP client or serial port
    /// between OtvoriKomunikaciju and ZatvoriKomunikaciju. A write must open, send and close in
    /// that order, because SaljiPodatke writes to whichever channel the open step left ready.
    /// </summary>
    public class UpisExcelTabeleuDisplej : Form
    {
        /// <summary>
        /// Created fresh by each TCP open and closed by ZatvoriKomunikaciju. OtvoriKomunikaciju
        /// also closes a leftover one when a connection to remote port 51200 is still listed on
        /// this machine.
        /// </summary>
        TcpClient tcpclient = null;
        /// <summary>
        /// Bound to the Int32-typed copy of the first worksheet. Its rows, sorted by number, are
        /// what OcitajExcelTabelu reads into the lists.
        /// </summary>
        private DataGridView dgwExcelTabela;
        private Button btnOpenFile;
        private Button btnWriteToDisplay;
        /// <summary>
        /// When checked, every device slot is written, padding past the sheet's end with blanks,
        /// and an empty grid may still be written.
        /// </summary>
        private CheckBox cbFullErase;
        /// <summary>
        /// When checked, writes target the second half of each device list, which holds brojImena /
        /// 2 records.
        /// </summary>
        private CheckBox cbAuxiliaryList;
        private Button btnClose;
        /// <summary>
        /// The selected index plus 1250 is the Windows code page used to encode the text sent to
        /// the device.
        /// </summary>
        private ComboBox cmbEncoding;
        private Label lEncoding;

        /// <summary>
        /// Native INI reader. It lists section names when both section and key are null, lists key
        /// names when only the key is null, and reads one value when both are given. Results are
        /// written into the preallocated string buffer passed in.
        /// </summary>
        [DllImport("KERNEL32.DLL", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        //strings for translation
        string sExcelTableToDisplayString1 = "There is";
        /// <summary>
        /// Strings 1 to 3 are joined with the slot count into the over-capacity warning. With 100
        /// slots this gives "There is 100 in memory, so only first 100 will be loaded to display".
        /// String 4 replaces string 2 for the auxiliary list.
        /// </summary>
        string sExcelTableToDisplayString2 = "in memory, so only first";
        string sExcelTableToDisplayString3 = "will be loaded to display";
        string sExcelTableToDisplayString4 = "in memory for auxillary list, so only first";
        /// <summary>
        /// Each default below is replaced by Prevedi when the language file has a key of the same
        /// name.
        /// </summary>
        string sError = "Error";
        string sSuccess = "Success";
        string sWarning = "Warning";
        string sCantOpenCOMPort = "Can't open COM port";
        string sComportAlreadyUsed = "Comport already used";
        string sCantConnecttoTCPPort = "Could not connect to TCP port on device! IP address:";
        string sTCPError = "TCP Error";
        string sCantCloseTCPPort = "Could not close TCP port! Device IP address:";
        string sErrorInCommunication = "Error in communication";
        string sReadingParameters = "Reading parameters";
        string sNoParameters = "No parameters detected";
        string sCantOpenPort = "Can't open port ";
        string sNoActiveEthernetInterface = "No active ethernet interface";
        string sCantOpenSocket = "Can't open socket! Socket already used or no active ethernet interface.";
        string sCantSendDatatoTCPPort = "Could not send data to TCP port on device! IP address:";
        string sValueInWrongFormat = "Value in wrong format";
        string sLoadingDeviceAt = "Loading Device at";
        string sMissingParameters = "Some of display parameters are missing";
        string sMissingParametersCaption = "Missing parameters";
        string sExcelTableDataSuccessfullyWritten = "Excel table data successfully written";
        string sWritingNames = "Writing names";
        string sWritingCountries = "Writing countries";
        string sWritingClubs = "Writing clubs";
        string sFileUsedByAnotherProcess = "File used by another process";
        string sErrorinExcelTableFormat = "Error in Excel table format";
        //end of strings
        string sLanguage = null; //for translation

        /// <summary>
        /// Filled by comport_DataReceived with whatever bytes were waiting at that moment; each
        /// event replaces the whole array.
        /// </summary>
        byte[] bReceivedCOM = new byte[0]; //received from COM port
        /// <summary>
        /// Count returned by the last serial Read; it can be smaller than the array length.
        /// </summary>
        int iProcitano = 0; //number of bytes received

        /// <summary>
        /// Device currently being written. The Ethernet loop in btnWriteToDisplay_Click sets it
        /// before each UpisuDisplej call, and OtvoriKomunikaciju, the UDP client and the error
        /// messages all read it.
        /// </summary>
        string sCurrentIPAddress = "10.10.10.10"; //current IP address of device for loading

        /// <summary>
        /// UkljuciProgres replaces this with an instance created on the progress thread, so other
        /// code reaches its controls only through the Invoke helpers.
        /// </summary>
        ProjectProgress opensaveprojectprogress = new ProjectProgress();
        ThreadStart tsOpenProjectProgres = null;
        Thread tredOpenProjectProgres = null;

        /// <summary>
        /// Per-list memory selector for names, countries and clubs, taken from the high part of the
        /// Table:... parameters and turned into a frame command by SaljiPodatke. Because it is a
        /// field, a device that gives a decimal address or an unmatched high part keeps the value
        /// left by the previous device. Before any device has been read, every slot is 0.
        /// </summary>
        int[] iMemoryType = new int[3]; //memory type of display
        //0 - internal
        //1 - extension
        //2 - directly addressed

        //ETH-COM settings
        public string[] sIPAdrese = null;

        int iPort = 51200;
        /// <summary>
        /// UDP port for the per-entry text messages sent when only the name count is known.
        /// </summary>
        int iPortZaStariProtokol = 51700;
        /// <summary>
        /// Maximum payload per memory frame and also the unit of progress steps, so a 600-byte list
        /// counts as 3 steps (256, 256 and 88 bytes).
        /// </summary>
        int iPacketSize = 256;

        /// <summary>
        /// Stream of the current TCP connection, set by OtvoriKomunikaciju with a read timeout.
        /// SaljiPodatke and the closing command use it for write-then-read exchanges.
        /// </summary>
        NetworkStream stream = null;

        /// <summary>
        /// Used both as the connect wait, converted to seconds (5000 becomes 5.0), and as the
        /// stream's ReadTimeout for each reply.
        /// </summary>
        public int iTCPTimeout = 5000; // in miliseconds

        /// <summary>
        /// Index-aligned with the three text lists below. After OcitajExcelTabelu, position i holds
        /// number i, so all four lists can be cut to the same count for the device slots.
        /// </summary>
        List<int> iRedniBrojevi = new List<int>(); //read numbers indices
        List<string> sImena = new List<string>(); //read names
        List<string> sZemlje = new List<string>(); //read countries
        List<string> sKlubovi = new List<string>(); //read clubs

        /// <summary>
        /// Folder of the last opened sheet. The constructor restores it from settings, and it is
        /// saved back when the form closes.
        /// </summary>
        public string Zadnjifolder = "";

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Prevedi runs after InitializeComponent because it walks the created controls and
        /// replaces the form caption.
        /// </summary>
        public UpisExcelTabeleuDisplej()
        {
            InitializeComponent();
            Prevedi();

            // A stored code page maps back to the combo index as codepage - 1250, so 1252 selects
            // index 2. Anything lower, such as an unset 0, selects the first entry. Setting
            // SelectedIndex fires cmbEncoding_SelectedIndexChanged, which saves the code page
            // straight back to settings.
            if (Properties.Settings.Default.Enkoding >= 1250)
            {
                cmbEncoding.SelectedIndex = Properties.Settings.Default.Enkoding - 1250;
            }
            else
            {
                cmbEncoding.SelectedIndex = 0;
            }

            Zadnjifolder = Properties.Settings.Default.ZadnjiFolderExcelTable;
        }
        /// <summary>
        /// Runs in two passes. First, the Settings section of Settings.ini gives the language and
        /// whether controls show identifiers instead of translated text. Second, the Strings
        /// section of lng_&lt;language&gt;.ini overrides the caption and each message field whose
        /// key matches. Keys absent from the language file leave the English defaults in place.
        /// </summary>
        private void Prevedi()
        {
            string sDefault = "???";
            string sContentFolder = Utils.DATA_FOLDER;
            string sIniFile = sContentFolder + @"\Settings.ini";

            List<string> slCategories = GetCategories(sIniFile); //file name

            List<string> slKeys = GetKeys(sIniFile, "Settings"); //category name

            foreach (string sKey in slKeys) //keys
            {
                // The language is only known to the Identifiers branch if the Language key is
                // enumerated before Identifiers; until then sLanguage is still null.
                if (sKey == "Language")
                {
                    sLanguage = GetIniFileString(sIniFile, "Settings", sKey, sDefault); //read value
                }
                if (sKey == "Identifiers")
                {
                    if (GetIniFileString(sIniFile, "Settings", sKey, sDefault) == "1") //read value
                    {
                        Prevod prevod = new Prevod();
                        prevod.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // The language file is named from the value read above; for Language=English it would
            // be lng_English.ini.
            sIniFile = sContentFolder + @"\" + "lng_" + sLanguage + ".ini";

            slCategories = GetCategories(sIniFile); //file name

            slKeys = GetKeys(sIniFile, "Strings"); //category name

            foreach (string sKey in slKeys) //keys
            {
                if (sKey == "sExcelTableToDisplay")
                {
                    this.Text = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }

                if (sKey == "sError")
                {
                    sError = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sSuccess")
                {
                    sSuccess = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sWarning")
                {
                    sWarning = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sCantOpenCOMPort")
                {
                    sCantOpenCOMPort = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sComportAlreadyUsed")
                {
                    sComportAlreadyUsed = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sCantOpenPort")
                {
                    sCantOpenPort = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sCantOpenSocket")
                {
                    sCantOpenSocket = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sNoActiveEthernetInterface")
                {
                    sNoActiveEthernetInterface = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sTCPError")
                {
                    sTCPError = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sCantConnecttoTCPPort")
                {
                    sCantConnecttoTCPPort = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sCantSendDatatoTCPPort")
                {
                    sCantSendDatatoTCPPort = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sCantCloseTCPPort")
                {
                    sCantCloseTCPPort = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sErrorInCommunication")
                {
                    sErrorInCommunication = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sNoParameters")
                {
                    sNoParameters = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sReadingParameters")
                {
                    sReadingParameters = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sValueInWrongFormat")
                {
                    sValueInWrongFormat = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sLoadingDeviceAt")
                {
                    sLoadingDeviceAt = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sMissingParameters")
                {
                    sMissingParameters = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sMissingParametersCaption")
                {
                    sMissingParametersCaption = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sExcelTableDataSuccessfullyWritten")
                {
                    sExcelTableDataSuccessfullyWritten = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sWritingNames")
                {
                    sWritingNames = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sWritingCountries")
                {
                    sWritingCountries = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sWritingClubs")
                {
                    sWritingClubs = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sFileUsedByAnotherProcess")
                {
                    sFileUsedByAnotherProcess = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sErrorinExcelTableFormat")
                {
                    sErrorinExcelTableFormat = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sExcelTableToDisplayString1")
                {
                    sExcelTableToDisplayString1 = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sExcelTableToDisplayString2")
                {
                    sExcelTableToDisplayString2 = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sExcelTableToDisplayString3")
                {
                    sExcelTableToDisplayString3 = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
                if (sKey == "sExcelTableToDisplayString4")
                {
                    sExcelTableToDisplayString4 = GetIniFileString(sIniFile, "Strings", sKey, sDefault); //read value
                }
            }
        }

        #region Read From INI Files

        /// <summary>
        /// Lists section names. The buffer starts as 65536 spaces, and the API writes the names
        /// separated by nulls, ends them with a second null and leaves the spaces after. Splitting
        /// "Settings\0\0   ..." gives ["Settings", "", "   ..."], and dropping the last two
        /// elements leaves ["Settings"].
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            int bufferSize = 8192 * 8; //65536
            string returnedString = new string(' ', bufferSize); //preallocate
            GetPrivateProfileString(null, null, null, returnedString, bufferSize, iniFile); //NULL, NULL, NULL = catergory list
            List<string> categories = new List<string>(returnedString.Split('\0')); //Split along the nulls - output
            categories.RemoveRange(categories.Count - 2, 2); //remove the empty part of the list - always get 2 nulls in output
            return categories;
        }

        /// <summary>
        /// Same null-separated parsing as GetCategories. Because the section is given, the API
        /// returns that section's key names instead, into a 32768-character buffer.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            int bufferSize = 8192*4;
            string returnedString = new string(' ', bufferSize); //preallocate
            GetPrivateProfileString(category, null, null, returnedString, bufferSize, iniFile); //cat, NULL, NULL = key list
            List<string> keys = new List<string>(returnedString.Split('\0')); //Split along the nulls
            keys.RemoveRange(keys.Count - 2, 2); //remove the empty part of the list - always get 2 nulls in output
            return keys;
        }

        /// <summary>
        /// Reads one value into a 1024-character buffer. The API null-terminates it, so the text
        /// before the first null is the value, or defaultValue when the key is absent.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            int bufferSize = 1024;
            string value = new string(' ', bufferSize); //preallocate
            GetPrivateProfileString(category, key, defaultValue, value, bufferSize, iniFile);
            return value.Split('\0')[0];
        }

        #endregion Read From INI Files

        #region Excel table

        /// <summary>
        /// Replaces the grid contents with the first worksheet of the file and rebuilds the lists.
        /// Any failure while opening the file or creating the reader is reported as the file being
        /// in use. Failures while reading, retyping or sorting are reported as a table-format
        /// error. A path that does not exist does nothing and leaves the grid as it was.
        /// </summary>
        private void UcitajExcelFajl(string sExcelFajl) 
        {
            if (File.Exists(sExcelFajl))
            {
                // DataSource is cleared first because the rows of a data-bound grid cannot be
                // cleared directly.
                dgwExcelTabela.DataSource = null; 
                dgwExcelTabela.Rows.Clear();

                // The extension is the text after the last dot, compared case-insensitively below.
                // Any extension other than XLS or XLSX leaves excelReader null, so the read in the
                // second try throws and the format error is shown.
                string fileExtension = sExcelFajl.Substring(sExcelFajl.LastIndexOf(".") + 1);

                bool bFileRead = false;
                FileStream stream = null;
                IExcelDataReader excelReader=null;
                try
                {
                    // This local stream hides the NetworkStream field of the same name inside this
                    // method.
                    stream = new FileStream(sExcelFajl, FileMode.Open, FileAccess.Read);

                    if (fileExtension.ToUpper() == "XLS")
                    {
                        excelReader = ExcelReaderFactory.CreateBinaryReader(stream);
                    }
                    if (fileExtension.ToUpper() == "XLSX")
                    {
                        System.Threading.Thread.Sleep(100); //delay for filestream
                        excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                    }
                    bFileRead = true;
                }
                catch
                {
                    bFileRead = false;
                    MessageBox.Show(sFileUsedByAnotherProcess, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (bFileRead)
                {
                    try
                    {
                        DataSet result;
                        // With UseHeaderRow, the first sheet row becomes the column names, so data
                        // starts at the second row.
                        using (excelReader) result = excelReader.AsDataSet(new ExcelDataSetConfiguration { ConfigureDataTable = r => new ExcelDataTableConfiguration { UseHeaderRow = true } });

                        DataTable dt = result.Tables[0];

                        // Clone copies only the schema, which lets the first column be retyped to
                        // Int32 before any row is imported. ImportRow then stores each
                        // first-column value as an Int32, so the grid sorts that column
                        // numerically.
                        DataTable dt1 = dt.Clone();

                        dt1.Columns[0].DataType = typeof(Int32);

                        foreach (DataRow row in dt.Rows)
                        {
                            dt1.ImportRow(row);
                        }

                        dgwExcelTabela.DataSource = dt1;

                        dgwExcelTabela.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                        dgwExcelTabela.AutoResizeRows(DataGridViewAutoSizeRowsMode.AllCells);

                        // Programmatic sort mode stops header clicks from re-sorting the grid. The
                        // single Sort call orders rows by number ascending, which
                        // OcitajExcelTabelu relies on.
                        for (int i = 0; i < dgwExcelTabela.ColumnCount; i++)
                        {
                            dgwExcelTabela.Columns[i].SortMode = DataGridViewColumnSortMode.Programmatic;
                            if (i == 0)
                            {
                                dgwExcelTabela.Sort(dgwExcelTabela.Columns[0], ListSortDirection.Ascending);
                            }
                        }

                        //Read Excel File
                        OcitajExcelTabelu();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(sErrorinExcelTableFormat + "\n" + ex.Message, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        /// <summary>
        /// Walks the sorted grid and rebuilds the four lists so that position i stands for number
        /// i. A number larger than the last one taken first adds blank entries for the skipped
        /// numbers, then one entry with the row's columns 1 to 3. A number equal to or below the
        /// last one, including repeats, is ignored, and so is a row with an empty number cell.
        /// </summary>
        private void OcitajExcelTabelu()
        {
            iRedniBrojevi.Clear();
            sImena.Clear();
            sZemlje.Clear();
            sKlubovi.Clear();

            // Starting at -1 makes 0 the first number that can be taken. A sheet that starts at 2
            // first gets blank entries for 0 and 1, and negative numbers are never taken.
            int iPrivremeniBroj = -1;

            for (int i = 0; i < dgwExcelTabela.Rows.Count; i++)
            {
                if (dgwExcelTabela.Rows[i].Cells[0].Value != null && !(dgwExcelTabela.Rows[i].Cells[0].Value is DBNull))
                {
                    string sRedniBroj = dgwExcelTabela.Rows[i].Cells[0].Value.ToString();
                    int iRedniBroj = int.Parse(sRedniBroj);
                    if (iRedniBroj > iPrivremeniBroj)
                    {
                        // Trace with last number 0 and next row 3: the loop runs 3 times. j = 0
                        // and 1 add blank entries numbered 1 and 2, and j = 2 adds number 3 with
                        // that row's name, country and club.
                        for (int j = 0; j < (iRedniBroj - iPrivremeniBroj); j++)
                        {
                            if (j < iRedniBroj - iPrivremeniBroj - 1)
                            {
                                iRedniBrojevi.Add(iPrivremeniBroj + j + 1);
                                sImena.Add("");
                                sZemlje.Add("");
                                sKlubovi.Add("");
                            }
                            else
                            {
                                iRedniBrojevi.Add(iRedniBroj);
                                // A sheet with fewer than four columns still adds an empty string
                                // for each missing column, so all lists stay the same length. An
                                // empty sheet cell arrives as DBNull, whose text is empty.
                                if (dgwExcelTabela.ColumnCount > 1)
                                {
                                    if (dgwExcelTabela.Rows[i].Cells[1].Value != null)
                                    {
                                        sImena.Add(dgwExcelTabela.Rows[i].Cells[1].Value.ToString());
                                    }
                                    else
                                    {
                                        sImena.Add("");
                                    }
                                }
                                else
                                {
                                    sImena.Add("");
                                }
                                if (dgwExcelTabela.ColumnCount > 2)
                                {
                                    if (dgwExcelTabela.Rows[i].Cells[2].Value != null)
                                    {
                                        sZemlje.Add(dgwExcelTabela.Rows[i].Cells[2].Value.ToString());
                                    }
                                    else
                                    {
                                        sZemlje.Add("");
                                    }
                                }
                                else
                                {
                                    sZemlje.Add("");
                                }
                                if (dgwExcelTabela.ColumnCount > 3)
                                {
                                    if (dgwExcelTabela.Rows[i].Cells[3].Value != null)
                                    {
                                        sKlubovi.Add(dgwExcelTabela.Rows[i].Cells[3].Value.ToString());
                                    }
                                    else
                                    {
                                        sKlubovi.Add("");
                                    }
                                }
                                else
                                {
                                    sKlubovi.Add("");
                                }
                            }
                        }
                        iPrivremeniBroj = iRedniBroj;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Writes when the grid has rows, or when it is empty but Full Erase is checked so blank
        /// records clear the device. With Ethernet, each address in sIPAdrese is written in turn
        /// and the progress caption names it; a null sIPAdrese writes nothing. Otherwise the single
        /// serial device named in settings is written.
        /// </summary>
        private void btnWriteToDisplay_Click(object sender, EventArgs e)
        {
            if (dgwExcelTabela.Rows.Count > 0 | (dgwExcelTabela.Rows.Count == 0 & cbFullErase.Checked))
            {
                if (Properties.Settings.Default.bEthernet)
                {
                    if (sIPAdrese != null)
                    {
                        UkljuciProgres();

                        bool IPOK = true;
                        for (int i = 0; i < sIPAdrese.Length; i++)
                        {
                            // UpisuDisplej and the communication methods take their target from
                            // this field, so it must be set before each call.
                            sCurrentIPAddress = sIPAdrese[i];
                            PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " " + sCurrentIPAddress);

                            bool b = UpisuDisplej();

                            if (!b)
                            {
                                IPOK = false;
                            }
                        }
                        // Errors while closing the progress dialog are ignored.
                        try
                        {
                            UgasiProgres();
                            Thread.Sleep(500);
                        }
                        catch
                        {

                        }
                    }                        
                }
                else
                {
                    UkljuciProgres();
                    PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " " + Properties.Settings.Default.PortName);

                    bool b = UpisuDisplej();

                    UgasiProgres();
                }
            }
        }

        /// <summary>
        /// Returns true only when a write reaches its final step: after ZatvoriKomunikaciju on the
        /// memory-frame path, or after the TCP command on the text path. The frame path needs the
        /// name count, three field lengths and three list addresses, looked up in that order. Once
        /// one is missing, the later lookups are skipped.
        /// </summary>
        private bool UpisuDisplej()
        {
            bool bReturn = false;

            PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
            PromeniLabelu(opensaveprojectprogress.labelStatus, sReadingParameters);

            Parametri prc = new Parametri();
            if (Properties.Settings.Default.bEthernet)
            {
                PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " " + sCurrentIPAddress);
                prc.DeviceIPAddress = sCurrentIPAddress;
            }
            else
            {
                PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " " + Properties.Settings.Default.PortName);
            }
            // Parameter reading reports its failure causes through flags on prc, and each flag
            // that is set shows its own message in the final else branch.
            bool bOK = prc.OcitajParametre();

            if (bOK)
            {
                bool parametar = false;
                bool bNamesMemory = false;
                int brojImena = 0;
                int iDuzinaImena = 0;
                int iDuzinaZemalja = 0;
                int iDuzinaKlubova = 0;
                int iAdresaListeImena = 0;
                int iAdresaListeZemalja = 0;
                int iAdresaListeKlubova = 0;


                // The name count decides what can be written at all. If it is found, the per-entry
                // text path stays available even when later parameters are missing. If it is
                // absent, nothing is written.
                if (prc.VrednostParametra("Number of names in memory") != null)
                {
                    brojImena = int.Parse(prc.VrednostParametra("Number of names in memory"));
                    bNamesMemory = true;
                }
                else
                {
                    parametar = true;
                }
                if (!parametar)
                {
                    if (prc.VrednostParametra("Name len") != null)
                    {
                        iDuzinaImena = int.Parse(prc.VrednostParametra("Name len"));
                    }
                    else
                    {
                        parametar = true;
                    }
                }
                if (!parametar)
                {
                    if (prc.VrednostParametra("Nation len") != null)
                    {
                        iDuzinaZemalja = int.Parse(prc.VrednostParametra("Nation len"));
                    }
                    else
                    {
                        parametar = true;
                    }
                }
                if (!parametar)
                {
                    if (prc.VrednostParametra("Club len") != null)
                    {
                        iDuzinaKlubova = int.Parse(prc.VrednostParametra("Club len"));
                    }
                    else
                    {
                        parametar = true;
                    }
                }
                if (!parametar)
                {
                    // A decimal "Name list adr" takes priority. Otherwise "Table:Names" is parsed
                    // as hex: the part above the low 16 bits selects the memory, and the low 16
                    // bits give the address. For FF0120, 0xFF0120 / 0x10000 = 0xFF selects
                    // internal memory, and 0xFF0120 % 0x10000 = 0x120 = 288 is the address.
                    if (prc.VrednostParametra("Name list adr") != null)
                    {
                        iAdresaListeImena = int.Parse(prc.VrednostParametra("Name list adr"));
                    }
                    else
                    {
                        if (prc.VrednostParametra("Table:Names") != null)
                        {
                            int iPom = int.Parse(prc.VrednostParametra("Table:Names"), System.Globalization.NumberStyles.HexNumber);
                            if ((iPom / 0x10000) == 0xff)
                            {
                                iMemoryType[0] = 0; //internal
                            }
                            if ((iPom / 0x10000) == 0xf0)
                            {
                                iMemoryType[0] = 1; //extension
                            }
                            if ((iPom / 0x10000) == 0x1)
                            {
                                iMemoryType[0] = 2; //directly addressed
                            }

                            // A table value that parses to -1, such as FFFFFFFF, matches no memory
                            // selector and leaves the address at 0.
                            if (iPom != -1)
                            {
                                iAdresaListeImena = iPom % 0x10000;
                            }
                        }
                        else
                        {
                            parametar = true;
                        }
                    }
                }
                if (!parametar)
                {
                    // Countries use the same decimal-then-table lookup as names and store their
                    // selector in slot 1.
                    if (prc.VrednostParametra("Nation list adr") != null)
                    {
                        iAdresaListeZemalja = int.Parse(prc.VrednostParametra("Nation list adr"));
                    }
                    else
                    {
                        if (prc.VrednostParametra("Table:Nations") != null)
                        {
                            int iPom = int.Parse(prc.VrednostParametra("Table:Nations"), System.Globalization.NumberStyles.HexNumber);
                            if ((iPom / 0x10000) == 0xff)
                            {
                                iMemoryType[1] = 0; //internal
                            }
                            if ((iPom / 0x10000) == 0xf0)
                            {
                                iMemoryType[1] = 1; //extension
                            }
                            if ((iPom / 0x10000) == 0x1)
                            {
                                iMemoryType[1] = 2; //directly addressed
                            }

                            if (iPom != -1)
                            {
                                iAdresaListeZemalja = iPom % 0x10000;
                            }
                        }
                        else
                        {
                            parametar = true;
                        }
                    }
                }
                if (!parametar)
                {
                    // Clubs use the same lookup and store their selector in slot 2.
                    if (prc.VrednostParametra("Club list adr") != null)
                    {
                        iAdresaListeKlubova = int.Parse(prc.VrednostParametra("Club list adr"));
                    }
                    else
                    {
                        if (prc.VrednostParametra("Table:Clubs") != null)
                        {
                            int iPom = int.Parse(prc.VrednostParametra("Table:Clubs"), System.Globalization.NumberStyles.HexNumber);
                            if ((iPom / 0x10000) == 0xff)
                            {
                                iMemoryType[2] = 0; //internal
                            }
                            if ((iPom / 0x10000) == 0xf0)
                            {
                                iMemoryType[2] = 1; //extension
                            }
                            if ((iPom / 0x10000) == 0x1)
                            {
                                iMemoryType[2] = 2; //directly addressed
                            }

                            if (iPom != -1)
                            {
                                iAdresaListeKlubova = iPom % 0x10000;
                            }
                        }
                        else
                        {
                            parametar = true;
                        }
                    }
                }

                // All parameters were found. Each list becomes one fixed-width block with record i
                // at offset i × field length, which is then encoded and sent as memory frames.
                if (!parametar)
                {
                    //upis podataka u displej
                    PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingNames);

                    string s1 = "", s2 = "", s3 = "";

                    bool boolKom;
                    // Full Erase writes every slot the device has (brojImena, or half of it for
                    // the auxiliary list), so old records past the sheet's end are overwritten
                    // with blanks. Without it, only the sheet's entries are sent, capped at the
                    // slot count.
                    if (cbFullErase.Checked)
                    {
                        if (!cbAuxiliaryList.Checked)
                        {
                            // The warning only informs the user; writing continues with the first
                            // brojImena entries.
                            if (iRedniBrojevi.Count > brojImena)
                            {
                                System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                                MessageBox.Show(f, sExcelTableToDisplayString1 + " " + brojImena.ToString() + " " + sExcelTableToDisplayString2 + " " + brojImena.ToString() + " " + sExcelTableToDisplayString3, sWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            for (int i = 0; i < brojImena; i++)
                            {
                                // Past the sheet's last entry, each slot gets a blank record of
                                // the full field length.
                                if (i < sImena.Count)
                                {
                                    string sime = sImena[i];
                                    // Each record is cut or padded to exactly the field length.
                                    // With length 4, "Anderson" becomes "Ande" and "Li" becomes
                                    // "Li  ".
                                    if (sImena[i].Length > iDuzinaImena)
                                    {
                                        sime = sime.Substring(0, iDuzinaImena);
                                    }
                                    s1 += sime.PadRight(iDuzinaImena, ' ');
                                }
                                else
                                {
                                    s1 += "".PadRight(iDuzinaImena, ' ');
                                }
                            }
                            for (int i = 0; i < brojImena; i++)
                            {
                                if (i < sZemlje.Count)
                                {
                                    string sime = sZemlje[i];
                                    if (sZemlje[i].Length > iDuzinaZemalja)
                                    {
                                        sime = sime.Substring(0, iDuzinaZemalja);
                                    }
                                    s2 += sime.PadRight(iDuzinaZemalja, ' ');
                                }
                                else
                                {
                                    s2 += "".PadRight(iDuzinaZemalja, ' ');
                                }
                            }
                            for (int i = 0; i < brojImena; i++)
                            {
                                if (i < sKlubovi.Count)
                                {
                                    string sime = sKlubovi[i];
                                    if (sKlubovi[i].Length > iDuzinaKlubova)
                                    {
                                        sime = sime.Substring(0, iDuzinaKlubova);
                                    }
                                    s3 += sime.PadRight(iDuzinaKlubova, ' ');
                                }
                                else
                                {
                                    s3 += "".PadRight(iDuzinaKlubova, ' ');
                                }
                            }
                        }
                        else
                        {
                            // The auxiliary list is the second half of each device list, so only
                            // brojImena / 2 records fit; with 100 slots, 50 are written.
                            if (iRedniBrojevi.Count > brojImena / 2)
                            {
                                System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                                MessageBox.Show(f, sExcelTableToDisplayString1 + " " + (brojImena / 2).ToString() + " " + sExcelTableToDisplayString4 + " " + (brojImena / 2).ToString() + " " + sExcelTableToDisplayString3, sWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            for (int i = 0; i < brojImena / 2; i++)
                            {
                                if (i < sImena.Count)
                                {
                                    string sime = sImena[i];
                                    if (sImena[i].Length > iDuzinaImena)
                                    {
                                        sime = sime.Substring(0, iDuzinaImena);
                                    }
                                    s1 += sime.PadRight(iDuzinaImena, ' ');
                                }
                                else
                                {
                                    s1 += "".PadRight(iDuzinaImena, ' ');
                                }
                            }
                            for (int i = 0; i < brojImena / 2; i++)
                            {
                                if (i < sZemlje.Count)
                                {
                                    string sime = sZemlje[i];
                                    if (sZemlje[i].Length > iDuzinaZemalja)
                                    {
                                        sime = sime.Substring(0, iDuzinaZemalja);
                                    }
                                    s2 += sime.PadRight(iDuzinaZemalja, ' ');
                                }
                                else
                                {
                                    s2 += "".PadRight(iDuzinaZemalja, ' ');
                                }
                            }
                            for (int i = 0; i < brojImena / 2; i++)
                            {
                                if (i < sKlubovi.Count)
                                {
                                    string sime = sKlubovi[i];
                                    if (sKlubovi[i].Length > iDuzinaKlubova)
                                    {
                                        sime = sime.Substring(0, iDuzinaKlubova);
                                    }
                                    s3 += sime.PadRight(iDuzinaKlubova, ' ');
                                }
                                else
                                {
                                    s3 += "".PadRight(iDuzinaKlubova, ' ');
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!cbAuxiliaryList.Checked)
                        {
                            int iUpisano = 0;
                            // iUpisano is the smaller of the sheet entry count and the slot count.
                            // Because the lists are index-aligned, indexing all three by i stays
                            // within range.
                            if (iRedniBrojevi.Count <= brojImena)
                            {
                                iUpisano = iRedniBrojevi.Count;
                            }
                            else
                            {
                                iUpisano = brojImena;
                                System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                                MessageBox.Show(f, sExcelTableToDisplayString1 + " " + brojImena.ToString() + " " + sExcelTableToDisplayString2 + " " + brojImena.ToString() + " " + sExcelTableToDisplayString3, sWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            for (int i = 0; i < iUpisano; i++)
                            {
                                string sime = sImena[i];
                                if (sImena[i].Length > iDuzinaImena)
                                {
                                    sime = sime.Substring(0, iDuzinaImena);
                                }
                                s1 += sime.PadRight(iDuzinaImena, ' ');
                            }
                            for (int i = 0; i < iUpisano; i++)
                            {
                                string sime = sZemlje[i];
                                if (sZemlje[i].Length > iDuzinaZemalja)
                                {
                                    sime = sime.Substring(0, iDuzinaZemalja);
                                }
                                s2 += sime.PadRight(iDuzinaZemalja, ' ');
                            }
                            for (int i = 0; i < iUpisano; i++)
                            {
                                string sime = sKlubovi[i];
                                if (sKlubovi[i].Length > iDuzinaKlubova)
                                {
                                    sime = sime.Substring(0, iDuzinaKlubova);
                                }
                                s3 += sime.PadRight(iDuzinaKlubova, ' ');
                            }
                        }
                        else
                        {
                            int iUpisano = 0;
                            if (iRedniBrojevi.Count <= brojImena / 2)
                            {
                                iUpisano = iRedniBrojevi.Count;
                            }
                            else
                            {
                                iUpisano = brojImena / 2;
                                System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                                MessageBox.Show(f, sExcelTableToDisplayString1 + " " + (brojImena / 2).ToString() + " " + sExcelTableToDisplayString4 + " " + (brojImena / 2).ToString() + " " + sExcelTableToDisplayString3, sWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            for (int i = 0; i < iUpisano; i++)
                            {
                                string sime = sImena[i];
                                if (sImena[i].Length > iDuzinaImena)
                                {
                                    sime = sime.Substring(0, iDuzinaImena);
                                }
                                s1 += sime.PadRight(iDuzinaImena, ' ');
                            }
                            for (int i = 0; i < iUpisano; i++)
                            {
                                string sime = sZemlje[i];
                                if (sZemlje[i].Length > iDuzinaZemalja)
                                {
                                    sime = sime.Substring(0, iDuzinaZemalja);
                                }
                                s2 += sime.PadRight(iDuzinaZemalja, ' ');
                            }
                            for (int i = 0; i < iUpisano; i++)
                            {
                                string sime = sKlubovi[i];
                                if (sKlubovi[i].Length > iDuzinaKlubova)
                                {
                                    sime = sime.Substring(0, iDuzinaKlubova);
                                }
                                s3 += sime.PadRight(iDuzinaKlubova, ' ');
                            }
                        }

                    }

                    // OtvoriKomunikaciju returns true on failure, so the frames are sent only when
                    // the channel opened.
                    boolKom = OtvoriKomunikaciju();
                    if (!boolKom)
                    {
                        Encoding win1250 = null;
                        // The combo index maps to code page 1250 + index, so index 2 gives 1252,
                        // and a computed 1259 uses iso-8859-3. These are single-byte code pages,
                        // so the character-based field widths above are also byte widths.
                        if ((cmbEncoding.SelectedIndex + 1250) == 1259)
                        {
                            win1250 = Encoding.GetEncoding("iso-8859-3"); //iso-8859-3
                        }
                        else
                        {
                            win1250 = Encoding.GetEncoding((cmbEncoding.SelectedIndex + 1250));
                        }

                        byte[] b1 = win1250.GetBytes(s1);
                        byte[] b2 = win1250.GetBytes(s2);
                        byte[] b3 = win1250.GetBytes(s3);

                        // Counts frames for the progress bar the same way SaljiPodatke splits each
                        // block, as (length - 1) / iPacketSize + 1. So 512 bytes give 2 frames and
                        // 513 give 3.
                        int iDelova = ((b1.Length - 1) / iPacketSize + 1);
                        iDelova += ((b2.Length - 1) / iPacketSize + 1);
                        iDelova += ((b3.Length - 1) / iPacketSize + 1);

                        PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                        PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, iDelova);
                        if (!cbAuxiliaryList.Checked)
                        {
                            SaljiPodatke(b1, iAdresaListeImena, iMemoryType[0]);
                            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingCountries);
                            SaljiPodatke(b2, iAdresaListeZemalja, iMemoryType[1]);
                            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingClubs);
                            SaljiPodatke(b3, iAdresaListeKlubova, iMemoryType[2]);
                        }
                        else
                        {
                            // Auxiliary records start after the first half of each list. With 100
                            // slots and name length 20, the names block goes to address + 20 × 100
                            // / 2 = address + 1000.
                            SaljiPodatke(b1, iAdresaListeImena + iDuzinaImena * brojImena / 2, iMemoryType[0]);
                            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingCountries);
                            SaljiPodatke(b2, iAdresaListeZemalja + iDuzinaZemalja * brojImena / 2, iMemoryType[1]);
                            PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingClubs);
                            SaljiPodatke(b3, iAdresaListeKlubova + iDuzinaKlubova * brojImena / 2, iMemoryType[2]);
                        }

                        ZatvoriKomunikaciju();
                        PromeniLabelu(opensaveprojectprogress.labelStatus, sSuccess);

                        bReturn = true;
                    }
                }
                else
                {
                    // The name count is known but a later parameter is missing, so entries are
                    // sent as text messages instead of memory frames. Numbering starts at
                    // brojImena, or at 3 × brojImena / 2 for the auxiliary list.
                    if (bNamesMemory)
                    {
                        PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingNames);

                        List<string> slReci = new List<string>();
                        List<string> slDrzave = new List<string>();
                        List<string> slKlubovi = new List<string>();
                        if (cbFullErase.Checked)
                        {
                            if (!cbAuxiliaryList.Checked)
                            {
                                if (iRedniBrojevi.Count > brojImena)
                                {
                                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                                    MessageBox.Show(f, sExcelTableToDisplayString1 + " " + brojImena.ToString() + " " + sExcelTableToDisplayString2 + " " + brojImena.ToString() + " " + sExcelTableToDisplayString3, sWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                for (int i = 0; i < brojImena; i++)
                                {
                                    if (i < sImena.Count)
                                    {
                                        // A name message is "C", the number padded to three
                                        // digits, the text and a null. With 100 slots, entry 5 is
                                        // number 105 and becomes "C105<name>\0".
                                        int iNumer = brojImena + i;
                                        string sred = iNumer.ToString().PadLeft(3, '0');
                                        slReci.Add("C" + sred + sImena[i] + "\0");
                                    }
                                    else
                                    {
                                        int iNumer = brojImena + i;
                                        string sred = iNumer.ToString().PadLeft(3, '0');
                                        slReci.Add("C" + sred + "\0");
                                    }
                                }
                                for (int i = 0; i < brojImena; i++)
                                {
                                    if (i < sZemlje.Count)
                                    {
                                        // A country message folds the hundreds into a letter
                                        // counted from 'A' (65) and keeps two digits, so number
                                        // 105 gives "CB05<country>\0". Clubs use the same scheme
                                        // counted from 'a' (97), giving "Cb05<club>\0".
                                        char cIndex = (char)((brojImena + i) / 100 + 65);
                                        int iNumer = (brojImena + i) % 100;
                                        string sred = iNumer.ToString().PadLeft(2, '0');
                                        slDrzave.Add("C" + cIndex + sred + sZemlje[i] + "\0");
                                    }
                                    else
                                    {
                                        char cIndex = (char)((brojImena + i) / 100 + 65);
                                        int iNumer = (brojImena + i) % 100;
                                        string sred = iNumer.ToString().PadLeft(2, '0');
                                        slDrzave.Add("C" + cIndex + sred + "\0");
                                    }
                                }
                                for (int i = 0; i < brojImena; i++)
                                {
                                    if (i < sKlubovi.Count)
                                    {
                                        char cIndex = (char)((brojImena + i) / 100 + 97);
                                        int iNumer = (brojImena + i) % 100;
                                        string sred = iNumer.ToString().PadLeft(2, '0');
                                        slKlubovi.Add("C" + cIndex + sred + sKlubovi[i] + "\0");
                                    }
                                    else
                                    {
                                        char cIndex = (char)((brojImena + i) / 100 + 97);
                                        int iNumer = (brojImena + i) % 100;
                                        string sred = iNumer.ToString().PadLeft(2, '0');
                                        slKlubovi.Add("C" + cIndex + sred + "\0");
                                    }
                                }
                            }
                            else
                            {
                                if (iRedniBrojevi.Count > brojImena / 2)
                                {
                                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                                    MessageBox.Show(f, sExcelTableToDisplayString1 + " " + (brojImena / 2).ToString() + " " + sExcelTableToDisplayString4 + " " + (brojImena / 2).ToString() + " " + sExcelTableToDisplayString3, sWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                for (int i = 0; i < brojImena / 2; i++)
                                {
                                    if (i < sImena.Count)
                                    {
                                        // With 100 slots, auxiliary numbering starts at 3 × 100 /
                                        // 2 = 150, so entry 0 becomes "C150..." for its name and
                                        // "CB50..." for its country.
                                        int iNumer = (3 * brojImena / 2) + i;
                                        string sred = iNumer.ToString().PadLeft(3, '0');
                                        slReci.Add("C" + sred + sImena[i] + "\0");
                                    }
                                    else
                                    {
                                        int iNumer = (3 * brojImena / 2) + i;
                                        string sred = iNumer.ToString().PadLeft(3, '0');
                                        slReci.Add("C" + sred + "\0");
                                    }
                                }
                                for (int i = 0; i < brojImena / 2; i++)
                                {
                                    if (i < sZemlje.Count)
                                    {
                                        char cIndex = (char)(((3 * brojImena / 2) + i) / 100 + 65);
                                        int iNumer = ((3 * brojImena / 2) + i) % 100;
                                        string sred = iNumer.ToString().PadLeft(2, '0');
                                        slDrzave.Add("C" + cIndex + sred + sZemlje[i] + "\0");
                                    }
                                    else
                                    {
                                        char cIndex = (char)(((3 * brojImena / 2) + i) / 100 + 65);
                                        int iNumer = ((3 * brojImena / 2) + i) % 100;
                                        string sred = iNumer.ToString().PadLeft(2, '0');
                                        slDrzave.Add("C" + cIndex + sred + "\0");
                                    }
                                }
                                for (int i = 0; i < brojImena / 2; i++)
                                {
                                    if (i < sKlubovi.Count)
                                    {
                                        char cIndex = (char)(((3 * brojImena / 2) + i) / 100 + 97);
                                        int iNumer = ((3 * brojImena / 2) + i) % 100;
                                        string sred = iNumer.ToString().PadLeft(2, '0');
                                        slKlubovi.Add("C" + cIndex + sred + sKlubovi[i] + "\0");
                                    }
                                    else
                                    {
                                        char cIndex = (char)(((3 * brojImena / 2) + i) / 100 + 97);
                                        int iNumer = ((3 * brojImena / 2) + i) % 100;
                                        string sred = iNumer.ToString().PadLeft(2, '0');
                                        slKlubovi.Add("C" + cIndex + sred + "\0");
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!cbAuxiliaryList.Checked)
                            {
                                int iUpisano = 0;
                                if (iRedniBrojevi.Count <= brojImena)
                                {
                                    iUpisano = iRedniBrojevi.Count;
                                }
                                else
                                {
                                    iUpisano = brojImena;
                                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                                    MessageBox.Show(f, sExcelTableToDisplayString1 + " " + brojImena.ToString() + " " + sExcelTableToDisplayString2 + " " + brojImena.ToString() + " " + sExcelTableToDisplayString3, sWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                // Without Full Erase, only sheet entries are numbered and sent,
                                // covering numbers brojImena up to brojImena + iUpisano - 1.
                                for (int i = 0; i < iUpisano; i++)
                                {
                                    int iNumer = brojImena + i;
                                    string sred = iNumer.ToString().PadLeft(3, '0');
                                    slReci.Add("C" + sred + sImena[i] + "\0");
                                }
                                for (int i = 0; i < iUpisano; i++)
                                {
                                    char cIndex = (char)((brojImena + i) / 100 + 65);
                                    int iNumer = (brojImena + i) % 100;
                                    string sred = iNumer.ToString().PadLeft(2, '0');
                                    slDrzave.Add("C" + cIndex + sred + sZemlje[i] + "\0");
                                }
                                for (int i = 0; i < iUpisano; i++)
                                {
                                    char cIndex = (char)((brojImena + i) / 100 + 97);
                                    int iNumer = (brojImena + i) % 100;
                                    string sred = iNumer.ToString().PadLeft(2, '0');
                                    slKlubovi.Add("C" + cIndex + sred + sKlubovi[i] + "\0");
                                }
                            }
                            else
                            {
                                int iUpisano = 0;
                                if (iRedniBrojevi.Count <= brojImena / 2)
                                {
                                    iUpisano = iRedniBrojevi.Count;
                                }
                                else
                                {
                                    iUpisano = brojImena / 2;
                                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                                    MessageBox.Show(f, sExcelTableToDisplayString1 + " " + (brojImena / 2).ToString() + " " + sExcelTableToDisplayString4 + " " + (brojImena / 2).ToString() + " " + sExcelTableToDisplayString3, sWarning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                for (int i = 0; i < iUpisano; i++)
                                {
                                    int iNumer = (3 * brojImena / 2) + i;
                                    string sred = iNumer.ToString().PadLeft(3, '0');
                                    slReci.Add("C" + sred + sImena[i] + "\0");
                                }
                                for (int i = 0; i < iUpisano; i++)
                                {
                                    char cIndex = (char)(((3 * brojImena / 2) + i) / 100 + 65);
                                    int iNumer = ((3 * brojImena / 2) + i) % 100;
                                    string sred = iNumer.ToString().PadLeft(2, '0');
                                    slDrzave.Add("C" + cIndex + sred + sZemlje[i] + "\0");
                                }
                                for (int i = 0; i < iUpisano; i++)
                                {
                                    char cIndex = (char)(((3 * brojImena / 2) + i) / 100 + 97);
                                    int iNumer = ((3 * brojImena / 2) + i) % 100;
                                    string sred = iNumer.ToString().PadLeft(2, '0');
                                    slKlubovi.Add("C" + cIndex + sred + sKlubovi[i] + "\0");
                                }
                            }

                        }

                        // Progress counts entries, with one step per name, country and club
                        // triple.
                        PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, slReci.Count);
                        PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);

                        if (Properties.Settings.Default.bEthernet)
                        {
                            // A single UDP client to port 51700 on the current device carries all
                            // messages. The loop runs on the names count, which matches the other
                            // two lists because all three were built with the same count.
                            UdpClient klijent = new UdpClient(sCurrentIPAddress, iPortZaStariProtokol); //UDP Port

                            Encoding win1250 = null;
                            if ((cmbEncoding.SelectedIndex + 1250) == 1259)
                            {
                                win1250 = Encoding.GetEncoding("iso-8859-3"); //iso-8859-3
                            }
                            else
                            {
                                win1250 = Encoding.GetEncoding((cmbEncoding.SelectedIndex + 1250));
                            }

                            byte[] b = null;

                            for (int i = 0; i < slReci.Count; i++)
                            {
                                b = win1250.GetBytes(slReci[i]);
                                klijent.Send(b, b.Length);
                                // The pause after each datagram grows with its size as (bytes + 1)
                                // × 10 ms, so a 12-byte message waits 130 ms.
                                System.Threading.Thread.Sleep((b.Length + 1) * 10);
                                b = win1250.GetBytes(slDrzave[i]);
                                klijent.Send(b, b.Length);
                                System.Threading.Thread.Sleep((b.Length + 1) * 10);
                                b = win1250.GetBytes(slKlubovi[i]);
                                klijent.Send(b, b.Length);
                                System.Threading.Thread.Sleep((b.Length + 1) * 10);
                                PromeniProgresbar(opensaveprojectprogress.pbProgress, opensaveprojectprogress.pbProgress.Value + 1);
                            }

                            klijent.Close();

                            // After the texts, one 7-byte command frame goes over TCP, and a reply
                            // of up to 7 bytes is awaited before the connection is closed.
                            bool boolKom = OtvoriKomunikaciju();
                            if (!boolKom)
                            {
                                // ENQbyte(0x08, 0x01, 0x01) gives D5 01 08 01 00 01, followed by
                                // the check byte: the sum 0xE0 masked to 7 bits, which is 0x60.
                                b = ENQbyte(0x08, 0x01, 0x01); //upisujemo parametar u EProto format
                                //posalji niz bajtova preko TCP protokola
                                try
                                {
                                    stream.Write(b, 0, b.Length);

                                    byte[] bRead = new byte[512];
                                    int iRead = stream.Read(bRead, 0, 7); //cekamo odgovor od kontrolera
                                }
                                catch
                                {
                                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                                    MessageBox.Show(f, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }

                                ZatvoriKomunikaciju();
                                PromeniLabelu(opensaveprojectprogress.labelStatus, sSuccess);
                                bReturn = true;
                            }
                        }
                        else
                        {
                            //rs-422   
                        }
                    }
                    else
                    {
                        // Without the name count neither format can be built, so nothing is sent
                        // to the device.
                        PromeniLabelu(opensaveprojectprogress.labelStatus, sMissingParameters);
                        System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                        MessageBox.Show(f, sMissingParameters, sMissingParametersCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                // Several flags can be set at once, and each set flag shows its own message box.
                PromeniLabelu(opensaveprojectprogress.labelStatus, sErrorInCommunication);
                if (prc.bNoParameters)
                {
                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                    MessageBox.Show(f, sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                if (prc.bComPortAlreadyUsed)
                {
                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                    MessageBox.Show(f, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (prc.bCantOpenPort)
                {
                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                    MessageBox.Show(f, sCantOpenPort + " " + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (prc.bCantOpenSocket)
                {
                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                    MessageBox.Show(f, sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (prc.bNoActiveEthernetInterface)
                {
                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                    MessageBox.Show(f, sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Splits a block into frames of at most iPacketSize bytes. Frame i carries the bytes
        /// starting at i × iPacketSize, is addressed iAdresa + i × iPacketSize, and advances the
        /// progress bar by one. Over TCP each frame waits for a reply within the stream's read
        /// timeout, and a failure shows a message before moving on to the next frame. Over serial,
        /// frames are written back to back without reading a reply.
        /// </summary>
        private void SaljiPodatke(byte[] bPodaci, int iAdresa, int iTipMemorije)
        {
            int iKomanda = 0;
            // 600 bytes give 3 frames of 256, 256 and 88 bytes at offsets 0, 256 and 512. An empty
            // block still gives one frame with no payload, because (0 - 1) / 256 truncates to 0.
            int iDelova = ((bPodaci.Length - 1) / iPacketSize + 1);
            for (int i = 0; i < iDelova; i++)
            {
                byte[] bUlaz = null;
                if (i == iDelova - 1)
                {
                    bUlaz = new byte[bPodaci.Length - i * iPacketSize];
                }
                else
                {
                    bUlaz = new byte[iPacketSize];
                }
                for (int j = 0; j < bUlaz.Length; j++)
                {
                    bUlaz[j] = bPodaci[i * iPacketSize + j];
                }
                // Memory selector to command byte: 0 gives 0x02, 1 gives 0x01 and 2 gives 0x05.
                if (iTipMemorije == 0)
                {
                    iKomanda = 0x02;
                }
                if (iTipMemorije == 1)
                {
                    iKomanda = 0x01;
                }
                if (iTipMemorije == 2)
                {
                    iKomanda = 0x05;
                }

                byte[] b = SOHbyte(iKomanda, iAdresa + i * iPacketSize, bUlaz);

                if (Properties.Settings.Default.bEthernet)
                {
                    //posalji niz bajtova preko TCP protokola
                    try
                    {
                        stream.Write(b, 0, b.Length);

                        // The read blocks until reply bytes arrive or ReadTimeout expires, so each
                        // frame is sent only after the previous exchange has finished.
                        byte[] bRead = new byte[512];
                        //pogledaj kako je prosao upis u memoriju
                        int iRead = stream.Read(bRead, 0, 7); //cekamo odgovor od kontrolera
                    }
                    catch
                    {
                        System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                        MessageBox.Show(f, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    //stara procedura RS
                    SerijskaKom.comport.Write(b, 0, b.Length);
                }
                PromeniProgresbar(opensaveprojectprogress.pbProgress, opensaveprojectprogress.pbProgress.Value + 1);
            }

        }

        /// <summary>
        /// Builds a frame of payload length + 9 bytes: two header bytes, the command, the payload
        /// length and the address (each high byte first), the payload, then a 16-bit sum of all
        /// preceding bytes, high byte first. A 256-byte payload at address 0x0300 gives length
        /// bytes 01 00, address bytes 03 00 and a 265-byte frame. Only the low 16 bits of the
        /// address reach the frame, because parametar / 256 is cast to a byte.
        /// </summary>
        private byte[] SOHbyte(int komanda, int parametar, byte[] ulaz) //funkcija sa parametrima formira proper b1,b2..bn 
        {
            byte[] bPomocni = new byte[ulaz.Length + 9];

            bPomocni[0] = 0xd1; //Start Of Header (SOH)
            bPomocni[1] = 0x01;
            bPomocni[2] = (byte)komanda; //dodeli bajt za komandu proslednjen kroz parametar
            bPomocni[3] = (byte)(ulaz.Length / 256); //LEN
            bPomocni[4] = (byte)(ulaz.Length % 256);
            bPomocni[5] = (byte)(parametar / 256); //parametar
            bPomocni[6] = (byte)(parametar % 256);
            for (int j = 0; j < ulaz.Length; j++)
            {
                bPomocni[j + 7] = ulaz[j];
            }
            int check;
            check = 0;
            // The sum covers every byte except the two checksum bytes at the end, and % 65536
            // keeps it to 16 bits.
            for (int j = 0; j < bPomocni.Length - 2; j++)
            {
                check += bPomocni[j];
            }
            check %= 65536;
            bPomocni[bPomocni.Length - 2] = (byte)(check / 256);
            bPomocni[bPomocni.Length - 1] = (byte)(check % 256);
            return bPomocni;
        }

        /// <summary>
        /// Builds a fixed 7-byte frame: two header bytes, the command, one value byte, a 16-bit
        /// number high byte first, and a check byte that is the byte sum of the first six bytes
        /// kept to 7 bits. Adding into a byte wraps at 256 before the mask, which gives the same
        /// result as masking the full sum.
        /// </summary>
        private byte[] ENQbyte(int komanda, int vrednost, int lista)
        {
            byte[] bPomocni = new byte[7];
            bPomocni[0] = 0xd5; //EProto header
            bPomocni[1] = 0x01;
            bPomocni[2] = (byte)komanda; //dodeli bajt za komandu proslednjen kroz parametar
            bPomocni[3] = (byte)vrednost; //vrednost
            bPomocni[4] = (byte)(lista / 256); //LEN
            bPomocni[5] = (byte)(lista % 256);
            byte check = (byte)0x00; //check bajt
            for (int j = 0; j < 6; j++)
            {
                check += bPomocni[j];
            }
            check &= 0x7f; //7-bitni
            bPomocni[6] = check;
            return bPomocni;
        }

        #region Progress Bar

        /// <summary>
        /// The progress dialog runs on its own thread with its own message loop, so it keeps
        /// repainting while the UI thread is blocked in sends and sleeps. Any running dialog is
        /// closed first. The loop spins until the new thread's progress form has its window, which
        /// the callers invoke on (a closed form keeps its window a moment after Close returns).
        /// </summary>
        public void UkljuciProgres() //crta progres bar
        {
            // An earlier dialog that is still running is closed before a new one starts.
            if (tredOpenProjectProgres != null)
            {
                if (tredOpenProjectProgres.IsAlive)
                {
                    UgasiProgres();
                }
            }
            tsOpenProjectProgres = new ThreadStart(OpenProjectProgres);
            tredOpenProjectProgres = new Thread(tsOpenProjectProgres);
            // Clearing the field before Start makes the wait below see only the form created by
            // the new thread.
            opensaveprojectprogress = null;
            tredOpenProjectProgres.Start();
            while (opensaveprojectprogress == null || !opensaveprojectprogress.IsHandleCreated) ;
        }
        /// <summary>
        /// Closes the dialog on its own thread through IskljuciFormu, which ends ShowDialog and
        /// with it the progress thread. Exceptions are swallowed, and with no thread started
        /// nothing happens.
        /// </summary>
        public void UgasiProgres()
        {
            try
            {
                if (tredOpenProjectProgres != null)
                {
                    if (tredOpenProjectProgres.IsAlive)
                    {
                        IskljuciFormu(opensaveprojectprogress);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Thread body. The dialog is created here so its window belongs to this thread, and
        /// ShowDialog runs its message loop until the dialog is closed; then the thread ends.
        /// </summary>
        void OpenProjectProgres()  //thread za resavanje progres bara u cross mode-u
        {
            opensaveprojectprogress = new ProjectProgress();
            opensaveprojectprogress.ShowDialog();
        }

        /// <summary>
        /// Close must run on the thread that created the form, so from any other thread the call is
        /// re-posted through Invoke, which blocks until it has run. A ThreadAbortException thrown
        /// during Close is ignored.
        /// </summary>
        private void IskljuciFormu(Form field)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate { IskljuciFormu(field); }));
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
        /// Uses the same marshalling as IskljuciFormu, as do the helpers below, because these
        /// controls live on the progress thread while writes run on the UI thread.
        /// </summary>
        private void PromeniFormCaption(Form field, string text) //obezbedjuje upis stringa u naslov forme
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate { PromeniFormCaption(field, text); }));
            }
            else
            {
                field.Text = text;
            }
        }

        private void PromeniLabelu(Label field, string text) //obezbedjuje upis stringa u labelu
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate { PromeniLabelu(field, text); }));
            }
            else
            {
                field.Text = text;
            }
        }
        /// <summary>
        /// Value must lie between the bar's Minimum and Maximum, so callers set Maximum to the
        /// total step count before stepping.
        /// </summary>
        private void PromeniProgresbar(ProgressBar field, int value) //obezbedjuje cross thread uspostavljanje value
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate { PromeniProgresbar(field, value); }));
            }
            else
            {
                field.Value = value;
            }
        }

        private void PromeniProgresbarMaximum(ProgressBar field, int maximum) //obezbedjuje cross thread uspostavljanje maximuma
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new MethodInvoker(delegate { PromeniProgresbarMaximum(field, maximum); }));
            }
            else
            {
                field.Maximum = maximum;
            }
        }
        #endregion

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the file picker in the remembered folder, or in Documents when none is stored, and
        /// loads the chosen sheet under a wait cursor. The folder is remembered before loading, so
        /// it is kept even if the sheet then fails to load.
        /// </summary>
        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            DialogResult dr;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            dialog.DefaultExt = "xls";
            dialog.FileName = "";
            // Filter index 1 selects the .xls pair by default. These two extensions are the only
            // ones UcitajExcelFajl creates a reader for.
            dialog.Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls|Microsoft Excel file (2007-2010)(*.xlsx)|*.xlsx";
            dialog.FilterIndex = 1; //upload xls files
            if (Zadnjifolder.Length > 0)
            {
                dialog.InitialDirectory = Zadnjifolder;
            }
            else
            {
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            dialog.ValidateNames = true;
            dialog.Title = "Open File...";
            dr = dialog.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                Cursor tempKursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                Zadnjifolder = System.IO.Path.GetDirectoryName(dialog.FileName);

                UcitajExcelFajl(dialog.FileName);

                this.Cursor = tempKursor;
            }
        }

        private void dgwExcelTabela_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dgwExcelTabela_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
        }

        private void dgwExcelTabela_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void dgwExcelTabela_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
        }

        private void dgwExcelTabela_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
        }

        /// <summary>
        /// Raised when a cell value cannot be shown or converted. Only errors in the first, numeric
        /// column show a message; errors in other columns show nothing.
        /// </summary>
        private void dgwExcelTabela_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                MessageBox.Show(sValueInWrongFormat, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores the code page rather than the index (index 3 becomes 1253), matching the mapping
        /// the constructor reverses and UpisuDisplej uses.
        /// </summary>
        private void cmbEncoding_SelectedIndexChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.Enkoding = (cmbEncoding.SelectedIndex + 1250);
            Properties.Settings.Default.Save();
        }

        #region Communication Open Close

        /// <summary>
        /// Returns false when the channel is open and true when it failed, after showing a message.
        /// For serial, a closed port is set to 8 data bits, one stop bit and no parity, with name
        /// and speed from settings. For TCP, it connects to sCurrentIPAddress on port 51200 within
        /// iTCPTimeout and keeps the stream.
        /// </summary>
        private bool OtvoriKomunikaciju()
        {
            bool bReturn = false;
            if (!Properties.Settings.Default.bEthernet)
            {
                if (!SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits = (StopBits)System.Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity = (Parity)System.Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                    SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;
                    // Paired with the removal in ZatvoriKomunikaciju, which runs only while the
                    // port is open.
                    SerijskaKom.comport.DataReceived += comport_DataReceived;
                    try
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                        MessageBox.Show(f, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Checked again after the open attempt, so a failed open shows both the in-use
                // message and the cannot-open message.
                if (!SerijskaKom.comport.IsOpen)
                {
                    bReturn = true;
                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                    MessageBox.Show(f, sCantOpenCOMPort + " " + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                //TcpPort
                try
                {
                    // If a connection to remote port 51200 is still listed on this machine, the
                    // previous client is closed before a new one is created.
                    if (!(this.CheckIsPortAvailable(51200))) //595 - tcpclient je korisnik dobar ako 51200 nije free, jer svi drugi su unused ili time wait status
                    {
                        if (tcpclient != null)
                        {
                            tcpclient.Close();
                        }
                    }

                    // Converted to seconds for TimeSpan.FromSeconds, so 5000 ms becomes 5.0.
                    double timeout = iTCPTimeout / 1000.0;

                    tcpclient = new TcpClient();
                    IAsyncResult result = tcpclient.BeginConnect(sCurrentIPAddress, 51200, null, null);

                    WaitHandle wait_handle = result.AsyncWaitHandle;

                    try
                    {
                        // A timeout closes the client and throws, so the outer catch reports it
                        // like any other connect failure and returns true. A refused connection
                        // completes the wait, but GetStream then throws and ends in the same
                        // catch.
                        if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeout), false))
                        {
                            tcpclient.Close();
                            throw new TimeoutException();
                        }

                        stream = tcpclient.GetStream();
                        stream.ReadTimeout = iTCPTimeout;
                        bReturn = false;
                    }
                    finally
                    {
                    }
                }
                catch
                {
                    bReturn = true;
                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                    MessageBox.Show(f, sCantConnecttoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Closes the TCP client when Ethernet is selected. It then closes the serial port whenever
        /// that port is open, whatever the mode, detaching the receive handler first.
        /// </summary>
        private void ZatvoriKomunikaciju()
        {
            if (Properties.Settings.Default.bEthernet)
            {
                //TcpPort
                try
                {
                    tcpclient.Close();
                }
                catch
                {
                    System.Windows.Forms.Form f = new System.Windows.Forms.Form() { TopMost = true };
                    MessageBox.Show(f, sCantCloseTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (SerijskaKom.comport.IsOpen)
            {
                SerijskaKom.comport.DataReceived -= comport_DataReceived;
                SerijskaKom.comport.Close();
            }
        }

        /// <summary>
        /// Scans this machine's active TCP connections and returns false when any of them has the
        /// given remote port. Listening sockets are not part of this list.
        /// </summary>
        private bool CheckIsPortAvailable(int port)
        {
            bool isAvailable = true;
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

            TcpConnectionInformation[] activeTcpConnections = ipGlobalProperties.GetActiveTcpConnections();

            foreach (TcpConnectionInformation connection in activeTcpConnections)
            {
                if (connection.RemoteEndPoint.Port == port)
                {
                    isAvailable = false;
                    break;
                }
            }
            return isAvailable;
        }

        #endregion Communication

        /// <summary>
        /// Runs on the serial port's own event thread. Each call replaces the buffer with the bytes
        /// waiting at that moment.
        /// </summary>
        private void comport_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            bReceivedCOM = new byte[SerijskaKom.comport.BytesToRead];
            iProcitano = SerijskaKom.comport.Read(bReceivedCOM, 0, bReceivedCOM.Length);
        }

        /// <summary>
        /// Saves the last folder so the next opening of this form starts there.
        /// </summary>
        private void UpisExcelTabeleuDisplej_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.ZadnjiFolderExcelTable = Zadnjifolder;
            Properties.Settings.Default.Save();
        }

        #region Auto Generated

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The encoding items are listed in code-page order from 1250 to 1258, so item index + 1250
        /// is the code page used elsewhere. The grid is read-only and allows no user-added or
        /// deleted rows, so its contents change only when a file is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpisExcelTabeleuDisplej));
            this.dgwExcelTabela = new System.Windows.Forms.DataGridView();
            this.btnOpenFile = new System.Windows.Forms.Button();
            this.btnWriteToDisplay = new System.Windows.Forms.Button();
            this.cbFullErase = new System.Windows.Forms.CheckBox();
            this.cbAuxiliaryList = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.cmbEncoding = new System.Windows.Forms.ComboBox();
            this.lEncoding = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgwExcelTabela)).BeginInit();
            this.SuspendLayout();
            // 
            // dgwExcelTabela
            // 
            this.dgwExcelTabela.AllowUserToAddRows = false;
            this.dgwExcelTabela.AllowUserToDeleteRows = false;
            this.dgwExcelTabela.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgwExcelTabela.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwExcelTabela.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgwExcelTabela.Location = new System.Drawing.Point(4, 4);
            this.dgwExcelTabela.Name = "dgwExcelTabela";
            this.dgwExcelTabela.ReadOnly = true;
            this.dgwExcelTabela.RowHeadersVisible = false;
            this.dgwExcelTabela.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgwExcelTabela.Size = new System.Drawing.Size(509, 437);
            this.dgwExcelTabela.TabIndex = 0;
            this.dgwExcelTabela.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgwExcelTabela_CellValueChanged);
            this.dgwExcelTabela.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgwExcelTabela_CellValidated);
            this.dgwExcelTabela.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgwExcelTabela_CellValueNeeded);
            this.dgwExcelTabela.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgwExcelTabela_CellValidating);
            this.dgwExcelTabela.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgwExcelTabela_CellValuePushed);
            this.dgwExcelTabela.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgwExcelTabela_DataError);
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOpenFile.Location = new System.Drawing.Point(4, 447);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new System.Drawing.Size(95, 23);
            this.btnOpenFile.TabIndex = 1;
            this.btnOpenFile.Text = "Open File";
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
            // 
            // btnWriteToDisplay
            // 
            this.btnWriteToDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnWriteToDisplay.Location = new System.Drawing.Point(105, 447);
            this.btnWriteToDisplay.Name = "btnWriteToDisplay";
            this.btnWriteToDisplay.Size = new System.Drawing.Size(126, 23);
            this.btnWriteToDisplay.TabIndex = 2;
            this.btnWriteToDisplay.Text = "Write to Display";
            this.btnWriteToDisplay.UseVisualStyleBackColor = true;
            this.btnWriteToDisplay.Click += new System.EventHandler(this.btnWriteToDisplay_Click);
            // 
            // cbFullErase
            // 
            this.cbFullErase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbFullErase.AutoSize = true;
            this.cbFullErase.Location = new System.Drawing.Point(4, 500);
            this.cbFullErase.Name = "cbFullErase";
            this.cbFullErase.Size = new System.Drawing.Size(72, 17);
            this.cbFullErase.TabIndex = 3;
            this.cbFullErase.Text = "Full Erase";
            this.cbFullErase.UseVisualStyleBackColor = true;
            // 
            // cbAuxiliaryList
            // 
            this.cbAuxiliaryList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbAuxiliaryList.AutoSize = true;
            this.cbAuxiliaryList.Location = new System.Drawing.Point(4, 476);
            this.cbAuxiliaryList.Name = "cbAuxiliaryList";
            this.cbAuxiliaryList.Size = new System.Drawing.Size(119, 17);
            this.cbAuxiliaryList.TabIndex = 4;
            this.cbAuxiliaryList.Text = "Load as auxiliary list";
            this.cbAuxiliaryList.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(438, 494);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // cmbEncoding
            // 
            this.cmbEncoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEncoding.DropDownWidth = 250;
            this.cmbEncoding.FormattingEnabled = true;
            this.cmbEncoding.Items.AddRange(new object[] {
            "Central European (Windows-1250)",
            "Cyrilic (Windows-1251)",
            "Western European (Windows-1252)",
            "Greek (Windows-1253)",
            "Turkish (Windows-1254)",
            "Hebrew (Windows-1255)",
            "Arabic (Windows-1256)",
            "Baltic (Windows-1257)",
            "Vietnamese (Windows-1258)"});
            this.cmbEncoding.Location = new System.Drawing.Point(284, 467);
            this.cmbEncoding.Name = "cmbEncoding";
            this.cmbEncoding.Size = new System.Drawing.Size(229, 21);
            this.cmbEncoding.TabIndex = 6;
            this.cmbEncoding.SelectedIndexChanged += new System.EventHandler(this.cmbEncoding_SelectedIndexChanged);
            // 
            // lEncoding
            // 
            this.lEncoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lEncoding.AutoSize = true;
            this.lEncoding.Location = new System.Drawing.Point(281, 451);
            this.lEncoding.Name = "lEncoding";
            this.lEncoding.Size = new System.Drawing.Size(55, 13);
            this.lEncoding.TabIndex = 7;
            this.lEncoding.Text = "Encoding:";
            // 
            // UpisExcelTabeleuDisplej
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(517, 524);
            this.Controls.Add(this.lEncoding);
            this.Controls.Add(this.cmbEncoding);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.cbAuxiliaryList);
            this.Controls.Add(this.cbFullErase);
            this.Controls.Add(this.btnWriteToDisplay);
            this.Controls.Add(this.btnOpenFile);
            this.Controls.Add(this.dgwExcelTabela);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UpisExcelTabeleuDisplej";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Excel Table to Display";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpisExcelTabeleuDisplej_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgwExcelTabela)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Auto Generated
    }
}
