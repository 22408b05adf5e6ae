/*
 * Shows a device's parameters in a tree view and lets the user refresh or change them. A
 * background task creates one LORSATROController, chosen by the connection type in the settings,
 * and asks it for the parameters. The controller's ParametersProcessed event either rebuilds the
 * whole tree in setParamModel or writes the new values into the existing nodes in
 * refreshParamModel. The refresh flag, parametriV2 and modelParameters carry state between those
 * calls, so a full build has to happen before an in-place refresh can work. Tree updates go
 * through Invoke, which lets them run from the background task. Further handlers validate user
 * input and route a chosen file path to the Excel code.
 */
using BrightIdeasSoftware;
using LORSATRO;
using Excel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class ParametriForma_v2 : Form
    {
        private Button btnRefresh;
        private TextBox tbValue;
        private Button btnClose;
        private Label labelValue;
        private TextBox tbParameter;
        private Label labelParameter;
        private Label labelType;
        private TextBox tbType;
        private Button btnSetValue;
        private CheckBox cbHex;
        private Label labelNumber;
        private TextBox tbNumber;
        private ContextMenuStrip cms;
        private Label labelEditabile;
        private TextBox tbEditabile;
        private ImageList imageList1;
        private Button btnViewTable;
        private OpenFileDialog openFileDialog1;
        private DisplejObjekat displejObjekat1;
        private BrightIdeasSoftware.TreeListView tlvParameters;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exportToExcelToolStripMenuItem;
        private ToolStripMenuItem saveAllToolStripMenuItem;
        private TextBox textBox1;
        private Label lblSearch;
        private Button button1;
        private Button button2;
        private Button button3;
        private ToolStripMenuItem saveParametersToTextFileToolStripMenuItem;
        private Label label1;
        private IContainer components = null;

        /// <summary>
        /// Win32 SetWindowTheme from uxtheme.dll, which applies a visual theme name and id list to
        /// the window with the given handle.
        /// </summary>
        [DllImport("uxtheme.dll", EntryPoint = "SetWindowTheme", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        private ProjectProgress opensaveprojectprogress = new ProjectProgress();
        private ThreadStart tsOpenProjectProgres = null;
        private Thread tredOpenProjectProgres = null;
        private string Zadnjifolder = "";
        private string ZadnjiFolderZaSveTabele = "";
        private new DijalogZaCekanje dzc;
        private string ExcelFajl = "";
        public bool UpisuToku = false;
        private Excel.Application xlApp = null;
        private Excel.Workbook xlWorkBook = null;
        private Excel.Sheets sheets = null;
        private Excel.Worksheet newSheet = null;
        private object misValue = System.Reflection.Missing.Value;
        private List<string> sTableNames = new List<string>();
        private List<int> iStartingAddresses = new List<int>();
        private List<int> iRowLengths = new List<int>();
        private List<int> iRowNumbers = new List<int>();
        private List<List<string>> sTparNamesTables = new List<List<string>>();    //Parameter names
        private List<List<string>> sTparValuesTables = new List<List<string>>();   //Parameter values
        private List<List<string>> sTparTypesTables = new List<List<string>>();    //Parameter types
        private List<byte[]> bDataTables = new List<byte[]>();
        private List<bool> boolTableReadSuccesses = new List<bool>();
        private List<Parametar_v2> listap = null;
        private string pathSveTabele = "";
        private int ExcelSheetNo = 1;
        private int indexList = -1;
        private PleaseWait_v2 pleaseW = null;
        private List<KeyValuePair<string, string>> neupisaneTabeleIRazlozi = new List<KeyValuePair<string, string>>();
        private bool bNoAnswer = false;
        private int iPacketSize = 246;
        private int bytes = 0;
        private NetworkStream stream = null;
        private TcpClient tcpclient;
        public int iTCPTimeout = 5000;
        private byte[] bOcitaj = null;
        private bool bSuccess = false;

        /// <summary>
        /// Caption and message texts. They are plain instance fields, so they can be reassigned at
        /// runtime, and the column headers built in setParamModel read them at build time.
        /// </summary>
        private string Index1 = "Index";
        private string Name1 = "Name";
        private string Value1 = "Value";
        private string Type1 = "Type";
        private string Editable1 = "Editable";
        private string Changeable1 = "Changeable";
        private string Constant1 = "Constant";
        private string sParametersFrom = "Parameters from";
        private string sError = "Error";
        private string sSuccess = "Success";
        private string sFailure = "Failure";
        private string sParameterCouldNotBeChanged = "Parameter could not be changed!";
        private string sNoParameters = "No parameters detected";
        private string sSpecifyExcelFile = "Please specify Excel file";
        private string sExcelFileDontExist = "Excel file don't exist";
        private string sSpecifyIPAddress = "You must specify IP address";
        private string sColumnNo = "No";
        private string sColumnParameter = "Parameter";
        private string sColumnValue = "Value";
        private string sColumnEdit = "Editable";
        private string sColumnType = "Type";
        private string sColumnConstant = "Constant";
        private string sCantOpenCOMPort = "Can't open COM port";
        private string sDataSuccessfullyWrittenToExcelFile = "Data succesfully written to Excel file";
        private string sDataNOTWrittenToExcelFile = "Data NOT written to Excel file";
        private string sOpenFile = "Open File?";
        private string sDoYouWantToOpenExcelFile = "Do you want to open Excel file";
        private string sAnswerNotValid = "Answer NOT valid";
        private string sComPortAlreadyUsed = "COM Port already used";
        private string sCantOpenPort = "Can't open port ";
        private string sCantOpenSocket = "Can't open socket! Socket probably already used.";
        private string sNoActiveEthernetInterface = "No active ethernet interface";
        private string sTCPError = "TCP Error";
        private string sCantConnecttoTCPPort = "Could not connect to TCP port on device! IP address:";
        private string sCantSendDatatoTCPPort = "Could not send data to TCP port on device! IP address:";
        private string sCantCloseTCPPort = "Could not close TCP port! Device IP address:";
        private string sExcel2003OrNewerMustBeInstalled = "Excel 2003 or newer must be installed";
        private string sParametersTableMissing = "Parameters table missing from Excel file";
        private string sRestoreParametersFromFile = "Are you sure you want to restore parameters from file?";
        private string sRestoreParametersFromFileCaption = "Restore parameters";
        private string sParametersFromFileRestored = "Parameters restored";
        private string sParametersFromFileRestoredCaption = "Parameters restored";
        private string sLoadingDeviceAt = "Loading Device at";
        private string sRestoringParameters = "Restoring parameters";
        private string sLanguage = null;
        public bool bOcitaoUspesno = false;
        private bool bHandled = false;
        /// <summary>
        /// UDP endpoints on port 1898: the first targets the broadcast address and the second
        /// matches any address.
        /// </summary>
        IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Broadcast, 1898);
        IPEndPoint RemoteIpEndPoint2 = new IPEndPoint(IPAddress.Any, 1898);
        private ListView.SelectedListViewItemCollection indeksiItem = null;
        private ListViewItem TLVitem = null;
        private Parametri parametri = null;
        private bool jesteTabela = false;

        private string serialNumber = "";

        /// <summary>
        /// Created on the first call to requestDeviceParameters and reused after that, so the
        /// connection type is fixed by the settings in force at that first call.
        /// </summary>
        private LORSATROController apiContoller = null;
        /// <summary>
        /// Set by the Refresh button and cleared by ptt_ParametersProcessed only after a successful
        /// in-place refresh.
        /// </summary>
        private bool refresh = false;
        /// <summary>
        /// The parameter set processed most recently. It starts as an empty instance rather than
        /// null, so the count comparison in ptt_ParametersProcessed can run on the first reply.
        /// </summary>
        private Parametri_v2 parametriV2 = new Parametri_v2();
        /// <summary>
        /// Root group nodes of the tree. The value is null until setParamModel has run once, and
        /// refreshParamModel iterates it, so a full build must come first.
        /// </summary>
        private List<ModelParameter> modelParameters = null;
        /// <summary>
        /// Passed to the controller as Ptt_Encoding on every request.
        /// </summary>
        private string enkoding = "ASCII";
        private int enkodingIndex = 0;
        List<KeyValuePair<int, string>> indexValueParamList = new List<KeyValuePair<int, string>>();


        /// <summary>
        /// InitializeComponent has to run before the other steps, because Prevedi and the title
        /// assignment work on controls and fields that it prepares.
        /// </summary>
        public ParametriForma_v2(string serialNumber = "")
        {
            InitializeComponent();
            Prevedi();
            this.serialNumber = serialNumber;
            string s = "";
            // The title names the endpoint in use: the IP address for Ethernet, otherwise the
            // serial port name. A serial number is appended only when one was given.
            if (Properties.Settings.Default.bEthernet)
            {
                s = sParametersFrom + " " + Properties.Settings.Default.IPAddress;
            }
            else
            {
                s = sParametersFrom + " " + Properties.Settings.Default.PortName;
            }
            if (serialNumber != "") s = s + " (SN: " + serialNumber + ")";
            this.Text = s;
            Zadnjifolder = Properties.Settings.Default.Zadnjifolder;
            ExcelFajl = Properties.Settings.Default.ExcelFileName;
            // When the saved Excel folder is null or no longer exists, the user's Documents folder
            // is used.
            if (Properties.Settings.Default.ZadnjifolderExcel != null && Directory.Exists(Properties.Settings.Default.ZadnjifolderExcel))
            {
                ZadnjiFolderZaSveTabele = Properties.Settings.Default.ZadnjifolderExcel;
            }
            else
                ZadnjiFolderZaSveTabele = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // With no last folder and no Excel file name saved, the template in the data folder
            // becomes the default file.
            if (Zadnjifolder.Length == 0 & ExcelFajl.Length == 0)
            {
                ExcelFajl = Utils.DATA_FOLDER + "\\Template.xls";
            }
        }

        /// <summary>
        /// Copies each incoming value onto the tree node with the same index. Every group is
        /// searched for every parameter, so the cost is parameters times groups. The repaint is
        /// marshalled to the UI thread, and PrenesiVrednostiIzTabele runs after all values are in
        /// place.
        /// </summary>
        private void refreshParamModel(Parametri_v2 parametri)
        {
            foreach (Parametar_v2 par in parametri.ParamList)
            {
                foreach (ModelParameter mp in modelParameters)  // za svaku grupu parametara
                {
                    ModelParameter p = mp.FindByIndex(par.Index.ToString());
                    if (p != null)
                        p.Value = par.ParamValue;
                }
            }
            tlvParameters.Invoke(new MethodInvoker(() => {
                tlvParameters.Refresh();
            }));
            PrenesiVrednostiIzTabele();
        }

        private bool OsveziParametre()
        {
            bool sva3parametra = false;
            return sva3parametra;
        }

        /// <summary>
        /// True only when the text contains "(", a later ")", and text left between them after the
        /// trimming below. For "Mode(On,Off)" the part after "(" is "On,Off)", the last ")" is at
        /// 6, and Substring(0, 5) gives "On,Of", so the result is true. For "X()" the length
        /// becomes Max(0, -1) = 0, so the result is false.
        /// </summary>
        private bool ParametarImaOpcije(string ulaz)
        {
            bool rez = false;
            if (ulaz.Contains("("))
            {
                ulaz = ulaz.Substring(ulaz.IndexOf("(") + 1);
                if (ulaz.Contains(")"))
                {
                    ulaz = ulaz.Substring(0, Math.Max(0, ulaz.LastIndexOf(")") - 1));
                    if (ulaz.Length > 0)
                    {
                        rez = true;
                    }
                }
            }
            return rez;
        }

        /// <summary>
        /// Cuts the text after the first "(" and drops its last character, which is expected to be
        /// ")", then splits on commas. "Mode(On,Off)" gives ["On", "Off"]. Spaces are not trimmed,
        /// so "On, Off" yields " Off". Call this only after ParametarImaOpcije has returned true.
        /// </summary>
        private String[] OpcijeParametra(string ulaz)
        {
            String[] rezultat = null;
            ulaz = ulaz.Substring(ulaz.IndexOf("(") + 1);
            ulaz = ulaz.Substring(0, ulaz.Length - 1);
            if (ulaz.Contains(","))
            {
                rezultat = ulaz.Split(',');
            }
            else
            {
                rezultat = new string[1];
                rezultat[0] = ulaz;
            }
            return rezultat;
        }

        private void listViewParametri_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On a serial connection the port is closed and the loop spins until IsOpen reports false
        /// before the form closes. Ethernet connections skip this step.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (!Properties.Settings.Default.bEthernet)
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.Close();
                    while (SerijskaKom.comport.IsOpen) ;
                }
            }
            Close();
        }

        /// <summary>
        /// With Hex checked this asks for the full parameter set; otherwise it asks the controller
        /// only to update. Both paths set refresh, so the reply may be applied in place.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (cbHex.Checked)
            {
                refresh = true;
                requestDeviceParameters(false);
            }
            else
            {
                refresh = true;
                requestDeviceParameters(true);
            }
        }

        /// <summary>
        /// Runs on a thread-pool task so the form stays responsive. The controller is chosen in
        /// priority order: Ethernet (IP, port 51812), then WiFi, then Bluetooth address, and
        /// otherwise serial baud rate and port name.
        /// </summary>
        public void requestDeviceParameters(bool update = false)
        {
            Task.Run(() =>
            {
                if (apiContoller == null)
                {
                    if (Properties.Settings.Default.bEthernet)
                    {
                        apiContoller = new LORSATRO.LORSATROController(Properties.Settings.Default.IPAddress, 51812, MainForm.UDP51812_BUFFER_SIZE);
                    }
                    else if (Properties.Settings.Default.bWiFi)
                    {
                        apiContoller = new LORSATRO.LORSATROController(300);
                    }
                    else if (Properties.Settings.Default.bBluetooth)
                    {
                        apiContoller = new LORSATRO.LORSATROController(Properties.Settings.Default.Bluetooth_Address);
                    }
                    else
                    {
                        apiContoller = new LORSATRO.LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, MainForm.SERIAL_BUFFER_SIZE);
                    }
                }
                // Removing each handler before adding it keeps repeated requests from subscribing
                // twice, which would otherwise process every reply more than once.
                apiContoller.ParametersProcessed -= ptt_ParametersProcessed;
                apiContoller.ParametersProcessed += ptt_ParametersProcessed;
                apiContoller.Error -= mt_Error;
                apiContoller.Error += mt_Error;
                // Encoding and the Hex checkbox state are pushed on every call, so a change in
                // either takes effect on the next request.
                apiContoller.Ptt_Encoding = enkoding;
                apiContoller.Ptt_HexView = cbHex.Checked;
                if (update)
                    apiContoller.updateParameters();
                else
                    apiContoller.requestParametersAll();
            });
        }

        /// <summary>
        /// Looks the parameter up by Index, then writes through ParamList[exParam.Index]. That
        /// relies on each parameter's Index equalling its position in the list. After the write the
        /// whole tree is refreshed.
        /// </summary>
        void ptt_VerifiedParamReceived(Parametar_v2 p)
        {
            if (this.parametriV2 != null)
            {
                Parametar_v2 exParam = this.parametriV2.ParamList.Find(x => x.Index.Equals(p.Index));
                if (exParam != null)
                {
                    this.parametriV2.ParamList[exParam.Index].ParamValue = p.ParamValue;
                    refreshParamModel(this.parametriV2);
                }
            }
        }

        private void ptt_Error(string errorMessage)
        {
            MessageBox.Show(errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        private void mt_Error(string errorMessage, LORSATROController.ErrorCode errCode)
        {
            MessageBox.Show(errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// An in-place refresh happens only when refresh was requested and the new set has as many
        /// parameters as the stored one. For example, 120 stored and 120 received updates the
        /// values in place, while 120 stored and 118 received rebuilds the tree and leaves refresh
        /// set. In both cases the received set becomes the current one.
        /// </summary>
        private void ptt_ParametersProcessed(Parametri_v2 processedParams)
        {
            if (this.refresh && this.parametriV2 != null && (this.parametriV2.ParamList.Count == processedParams.ParamList.Count))
            {
                    refreshParamModel(processedParams);
                    this.refresh = false;
            }
            else
            {
                setParamModel(processedParams.ParamList);
            }
            this.parametriV2 = processedParams;
        }

        private void client_udpTimeout()
        {
            MessageBox.Show("Connection timed out", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public Parametri_v2 ParametriV2
        {
            get
            {
                return parametriV2;
            }

            set
            {
                parametriV2 = value;
            }
        }

        /// <summary>
        /// Rebuilds the columns and the hierarchy from scratch on the UI thread. Each column's
        /// AspectName selects the ModelParameter property it displays.
        /// </summary>
        public void setParamModel(List<Parametar_v2> paramList)
        {
            tlvParameters.Invoke(new MethodInvoker(() => {
                tlvParameters.Clear();
                tlvParameters.AllColumns.Clear();
                tlvParameters.Items.Clear();
                var column = new OLVColumn();
                column.Text = Index1;
                column.AspectName = "Index";
                tlvParameters.AllColumns.Add(column);
                tlvParameters.AllColumns[0].Width = 150;
                var column1 = new OLVColumn();
                column1.Text = Name1;
                column1.AspectName = "Name";
                tlvParameters.AllColumns.Add(column1);
                tlvParameters.AllColumns[1].Width = 150;
                var column2 = new OLVColumn();
                column2.Text = Value1;
                column2.AspectName = "Value";
                tlvParameters.AllColumns.Add(column2);
                tlvParameters.AllColumns[2].Width = 90;
                var column3 = new OLVColumn();
                column3.Text = Type1;
                column3.AspectName = "Type";
                tlvParameters.AllColumns.Add(column3);
                tlvParameters.AllColumns[3].Width = 50;
                var column4 = new OLVColumn();
                column4.Text = Editable1;
                column4.AspectName = Editable1;
                tlvParameters.AllColumns.Add(column4);
                tlvParameters.AllColumns[4].Width = 40;
                var column5 = new OLVColumn();
                column5.Text = Changeable1;
                column5.AspectName = "Changeable";
                tlvParameters.AllColumns.Add(column5);
                tlvParameters.AllColumns[5].Width = 60;
                var column6 = new OLVColumn();
                column6.Text = Constant1;
                column6.AspectName = "Constant";
                tlvParameters.AllColumns.Add(column6);
                tlvParameters.AllColumns[6].Width = 60;
                tlvParameters.RebuildColumns();
                // These getters assume every tree object is a ModelParameter. A node can be
                // expanded only when it has children.
                tlvParameters.CanExpandGetter =
                                delegate (Object x)
                                {
                                    return ((ModelParameter)x).Children.Count > 0;
                                };
                tlvParameters.ChildrenGetter =
                    delegate (Object x)
                    {
                        return ((ModelParameter)x).Children;
                    };
                tlvParameters.ParentGetter =
                    delegate (Object x)
                    {
                        return ((ModelParameter)x).Parent;
                    };
                modelParameters = new List<ModelParameter>();
                tlvParameters.UseFiltering = true;
                tlvParameters.ModelFilter = null;
                tlvParameters.HierarchicalCheckboxes = false;
                // A new group node is started whenever Group differs from the previous parameter's
                // group. Parameters must arrive sorted by group, or a group that recurs later
                // shows up as a second node.
                string prevGroup = "";
                bool isTable = false;
                for (int i = 0; i < paramList.Count; i++)
                {
                    if (paramList[i].Group != prevGroup)
                    {
                        modelParameters.Add(new ModelParameter(paramList[i].Group));
                        prevGroup = paramList[i].Group;
                    }
                    string type = getParameterArrayTypeWithLength(paramList[i]);    //tu je tip parametra sa dimenzijom
                    // A parameter with options becomes a child named with the text before "(", and
                    // the option text becomes its single grandchild. Such parameters always go
                    // directly under the group, even inside a table.
                    if (ParametarImaOpcije(paramList[i].Name))
                    {
                        string name = paramList[i].Name.Substring(0, paramList[i].Name.IndexOf('('));
                        // The length drops the "(" and the final character. For "Mode(On,Off)",
                        // name is "Mode" (4 characters), the length is 12 - 4 - 2 = 6 starting at
                        // index 5, and the result is "On,Off".
                        string restlName = paramList[i].Name.Substring(paramList[i].Name.IndexOf('(') + 1, paramList[i].Name.Length - name.Length - 2);
                        modelParameters[modelParameters.Count - 1].AddChild(new ModelParameter(paramList[i].Index.ToString(), name, paramList[i].ParamValue,
                            type, paramList[i].Editable, paramList[i].Changeable, paramList[i].Constant));
                        int index = modelParameters[modelParameters.Count - 1].Children.Count - 1;
                        modelParameters[modelParameters.Count - 1].Children[index].AddChild(new ModelParameter(restlName));
                    }
                    else
                    {
                        // Once a name starting with "Table-" has been added at group level, the
                        // following parameters are nested under it. This continues up to and
                        // including one whose name starts with "TEND", which ends the table.
                        if (!isTable)
                        {
                            modelParameters[modelParameters.Count - 1].AddChild(new ModelParameter(paramList[i].Index.ToString(), paramList[i].Name,
                                paramList[i].ParamValue, type, paramList[i].Editable, paramList[i].Changeable, paramList[i].Constant));
                        }
                        else
                        {
                            int index = modelParameters[modelParameters.Count - 1].Children.Count - 1;
                            modelParameters[modelParameters.Count - 1].Children[index].AddChild(new ModelParameter(paramList[i].Index.ToString(),
                                paramList[i].Name, paramList[i].ParamValue, type, paramList[i].Editable, paramList[i].Changeable, paramList[i].Constant));
                            if (paramList[i].Name.StartsWith("TEND")) isTable = false;
                        }
                        if (paramList[i].Name.StartsWith("Table-")) isTable = true;
                    }
                }
                // Assigning Roots makes the tree view display the new hierarchy.
                tlvParameters.Roots = modelParameters;
            }));
        }

        /// <summary>
        /// Swallowing every key press makes this box read-only to typing.
        /// </summary>
        private void tbParameter_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void tbType_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// bHandled decides whether typing in the value box is blocked.
        /// </summary>
        private void tbValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (bHandled)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Invoke from the UI thread runs synchronously, so index and value are ready on the next
        /// line. If tbNumber is not a number, index stays 0.
        /// </summary>
        private void btnSetValue_Click(object sender, EventArgs e)
        {
            int index = 0;
            tbNumber.Invoke(new MethodInvoker(() => { Int32.TryParse(tbNumber.Text, out index); }));
            string value = "";
            string pomString = "";
            // In decimal mode a leading lowercase "0x" is removed and the rest is passed on
            // unparsed.
            if (!cbHex.Checked)
            {
                tbValue.Invoke(new MethodInvoker(() => { value = tbValue.Text; }));
                pomString = value;
                if (value.StartsWith("0x")) value = value.Substring(2);
            }
            else
            {
                tbValue.Invoke(new MethodInvoker(() => { pomString = tbValue.Text; }));
                pomString = pomString.ToUpper();
                // In Hex mode the type comes from sub-item 4 of the selected row. If nothing is
                // selected, or the type is neither integer nor String, value stays empty and an
                // empty string is sent.
                if (indeksiItem != null)
                {
                    if (indeksiItem.Count > 0)
                    {
                        TLVitem = indeksiItem[0];
                        if ((TLVitem.SubItems[4].Text == "Uchar") | (TLVitem.SubItems[4].Text == "Schar") | (TLVitem.SubItems[4].Text == "Uint") | (TLVitem.SubItems[4].Text == "Sint") | (TLVitem.SubItems[4].Text == "Ulong") | (TLVitem.SubItems[4].Text == "Slong"))
                        {
                            string pomHexConverter = pomString;
                            if (pomHexConverter.StartsWith("0X")) pomHexConverter = pomHexConverter.Substring(2);
                            // Hex input is read as unsigned, e.g. "0x1F" becomes "31"; signed types
                            // keep the 32-bit two's complement reading, so "FFFFFFFF" is -1 there.
                            uint iHexConverter;
                            if (!uint.TryParse(pomHexConverter, System.Globalization.NumberStyles.HexNumber, null, out iHexConverter))
                            {
                                MessageBox.Show(sParameterCouldNotBeChanged, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            value = TLVitem.SubItems[4].Text.StartsWith("S") ? unchecked((int)iHexConverter).ToString() : iHexConverter.ToString();
                        }
                        else if (TLVitem.SubItems[4].Text == "String")
                        {
                            value = pomString;
                        }
                    }
                }
            }
            // Both modes end here with the parsed index and the text value. Only a failed hex
            // parse returns earlier.
            changePramValue(index, value);
        }

        public bool PromeniVrednost()
        {
            bool bPromenjeneVrednostiParam = false;
            return bPromenjeneVrednostiParam;
        }

        /// <summary>
        /// Checks in order that a file name is set, that the file exists, and, on Ethernet, that an
        /// IP address is configured. Only then does it show the wait dialog and call LoadValues.
        /// Each failure shows one error box and stops.
        /// </summary>
        private void UpamtiuExcelFajl()
        {
            if (ExcelFajl.Length == 0)
            {
                MessageBox.Show(sSpecifyExcelFile, sError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            else
                if (!System.IO.File.Exists(ExcelFajl))
            {
                MessageBox.Show(sExcelFileDontExist, sError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            else
            {
                if (Properties.Settings.Default.bEthernet)
                {
                    if (Properties.Settings.Default.IPAddress.Length > 0)
                    {
                        PokreniDijalogZaCekanje();
                        LoadValues();
                    }
                    else
                    {
                        MessageBox.Show(sSpecifyIPAddress, sError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
                else
                {
                    PokreniDijalogZaCekanje();
                    LoadValues();
                }
            }
        }

        /// <summary>
        /// Asks for an .xls target, starting in the last used folder or in Documents, and hands the
        /// chosen path to ParameterstoExcel.
        /// </summary>
        private void SaveDialog()
        {
            System.Windows.Forms.SaveFileDialog SaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            SaveFileDialog1.AddExtension = true;
            SaveFileDialog1.CheckFileExists = false;
            SaveFileDialog1.CheckPathExists = true;
            SaveFileDialog1.DefaultExt = "xls";
            SaveFileDialog1.FileName = "Parameters";
            SaveFileDialog1.Filter = "Excel file (*.xls)|*.xls";
            SaveFileDialog1.FilterIndex = 1;
            if (Zadnjifolder.Length > 0)
            {
                SaveFileDialog1.InitialDirectory = Zadnjifolder;
            }
            else
            {
                SaveFileDialog1.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            SaveFileDialog1.OverwritePrompt = true;
            SaveFileDialog1.ValidateNames = true;
            SaveFileDialog1.Title = "Save Project As...";
            System.Windows.Forms.DialogResult result = SaveFileDialog1.ShowDialog(this);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Forms.Cursor oldCursor = this.Cursor;
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                try
                {
                    // The folder is remembered before the export runs, so the next dialog opens
                    // there even if the export throws.
                    Zadnjifolder = Path.GetDirectoryName(SaveFileDialog1.FileName);
                    string savEx = Path.GetExtension(SaveFileDialog1.FileName);
                    ParameterstoExcel(SaveFileDialog1.FileName);
                }
                catch
                {
                    // Exceptions reach the caller unchanged. The finally block still restores the
                    // cursor.
                    throw;
                }
                finally
                {
                    this.Cursor = oldCursor;
                }
            }
        }

    }
}
