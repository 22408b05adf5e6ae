/*
 * Shows a device's parameters in a grouped tree, lets the user change one value at a time, and
 * moves parameters and memory tables between the device and Excel or CSV files. Every operation
 * after the first read (refresh, edit, save, restore, table writing) works through the Parametri
 * object in the parametri field, so OcitajParametre or LoadValues must run first. LoadValues also
 * reads each table's bytes packet by packet over TCP or the shared serial port. It fills a set of
 * parallel per-table lists and passes them to WriteToExcelSheet. Restores read rows back from a
 * sheet or CSV file and send the editable values to the device, while a progress window runs on
 * its own thread. Captions and messages start in English, and Prevedi replaces them from language
 * ini files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Excel=Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO.Ports;
using System.Net.Sockets;
using System.Net;


namespace DisplayStudio2011
{
    /// <summary>
    /// Summary description for Parametri.
    /// </summary>
    public partial class ParametriForma : System.Windows.Forms.Form
    {
        /// <summary>
        /// Progress window shown during restores. UkljuciProgres sets this field to null, and the
        /// worker thread then assigns a new instance, so code should not keep a reference to it
        /// from one restore to the next.
        /// </summary>
        ProjectProgress opensaveprojectprogress = new ProjectProgress();
        /// <summary>
        /// Start delegate and thread that host the progress window. UkljuciProgres and UgasiProgres
        /// check IsAlive to decide whether a window is still open.
        /// </summary>
        private ThreadStart tsOpenProjectProgres = null;
        private Thread tredOpenProjectProgres = null;
        /// <summary>
        /// Last folder chosen in any file dialog here. Each dialog opens in this folder, or in the
        /// user's documents folder while the field is empty. The constructor loads it from
        /// settings.
        /// </summary>
        private string Zadnjifolder = "";
        /// <summary>
        /// Path of the Excel template that LoadValues and WriteToExcelSheet use and that is passed
        /// to the table dialog. btnBrowseTemplateFile_Click sets it, and Parametri_FormClosing
        /// stores it back in the user settings.
        /// </summary>
        private string ExcelFajl = "";
        /// <summary>
        /// Wait dialog created by PokreniDijalogZaCekanje. LoadValues and WriteToExcelSheet log
        /// their progress into its lbReport list and close the dialog when they finish or fail.
        /// </summary>
        private DijalogZaCekanje dzc;
        /// <summary>
        /// Names of the parameters whose name contains "Table:", in device order. This list and the
        /// other per-table lists below (addresses, row sizes, Tpar names, values and types, data
        /// and success flags) are parallel, so index i in each describes the same table. LoadValues
        /// clears them all together before each read.
        /// </summary>
        private List<string> sTableNames = new List<string>();
        /// <summary>
        /// Table addresses, parsed as hex from each table parameter's value. LoadValues picks the
        /// memory kind from the part above 16 bits and then replaces each entry with its low 16
        /// bits.
        /// </summary>
        private List<int> iStartingAddresses = new List<int>();
        /// <summary>
        /// Largest payload per read request. LoadValues resets it to 246 on each run. When the
        /// device reports "Max packet size", it uses that value minus the 9 framing bytes instead,
        /// so a reported 255 gives 246.
        /// </summary>
        int iPacketSize = 246;
        /// <summary>
        /// Row length in bytes and row count for each table, taken from the two parameters that
        /// follow each table parameter. Their product is the table's size in bytes.
        /// </summary>
        List<int> iRowLenghts = new List<int>();
        List<int> iRowNumbers = new List<int>();
        /// <summary>
        /// For each table, the names, values and types of the "Tpar...:" parameters that follow it.
        /// WriteToExcelSheet writes them at the top of that table's sheet.
        /// </summary>
        private List<List<String>> sTparNamesTables = new List<List<string>>();
        private List<List<String>> sTparValuesTables = new List<List<string>>();
        private List<List<String>> sTparTypesTables = new List<List<string>>();
        /// <summary>
        /// Raw bytes for each table, in table order. WriteToExcelSheet reads an entry only where
        /// the matching boolTableReadSuccesses flag is true.
        /// </summary>
        private List<byte[]> bDataTables = new List<byte[]>();
        private List<bool> boolTableReadSuccesses = new List<bool>();
        /// <summary>
        /// Read timeout for the TCP stream, in milliseconds. A read that exceeds it throws
        /// IOException, and LoadValues treats that as an empty reply.
        /// </summary>
        public int iTCPTimeout = 5000;
        public bool UpisuToku = false;
        /// <summary>
        /// Set when a packet gets no valid reply. LoadValues clears it for each table, and the
        /// serial path also uses it as its retry condition.
        /// </summary>
        bool bNoAnswer = false;
        /// <summary>
        /// Number of reply bytes received so far for the current TCP request.
        /// </summary>
        private int bytes = 0;
        private NetworkStream stream;
        private TcpClient tcpclient;
        /// <summary>
        /// Reply buffer for the current packet, replaced on every request. An empty array stands
        /// for no reply.
        /// </summary>
        private byte[] bOcitaj;
        /// <summary>
        /// Set only after WriteToExcelSheet has saved the workbook. Its finally block then offers
        /// to open the saved file.
        /// </summary>
        private bool bSuccess = false;
        public bool bOcitaoUspesno;
        /// <summary>
        /// True when the selected row's value column shows "-". tbValue_KeyPress then drops every
        /// key.
        /// </summary>
        private bool bHandled;
        /// <summary>
        /// Current selection of the tree, re-read by the selection, edit and hex handlers.
        /// cbHex_CheckedChanged uses it to convert the value box.
        /// </summary>
        private ListView.SelectedListViewItemCollection indeksiItem;
        /// <summary>
        /// Number of the selected parameter, taken from the row's first column. PromeniVrednost
        /// uses it as an index into parametri.parametar, so it relies on each parameter's number
        /// equalling its position in that array.
        /// </summary>
        private int iBrParametra;
        private ListViewItem TLVitem;
        /// <summary>
        /// Holds the last parameters read from the device. OcitajParametre and LoadValues each
        /// create a new instance, and every other operation uses whichever one is current.
        /// </summary>
        private Parametri parametri;

        /// <summary>
        /// Language name that Prevedi reads from Settings.ini. It selects the
        /// lng_&lt;language&gt;.ini file for the strings below.
        /// </summary>
        string sLanguage;
        /// <summary>
        /// English defaults for captions and messages. Prevedi overwrites each one whose key
        /// appears in the Strings section of the language file; the others keep these values.
        /// </summary>
        string sParametersFrom = "Parameters from";
        string sError = "Error";
        string sSuccess = "Success";
        string sFailure = "Failure";
        string sParameterCouldNotBeChanged = "Parameter could not be changed!";
        string sNoParameters = "No parameters detected";
        string sSpecifyExcelFile = "Please specify Excel file";
        string sExcelFileDontExist = "Excel file don't exist";
        string sSpecifyIPAddress = "You must specify IP address";
        string sColumnNo="No";
        string sColumnParameter="Parameter";
        string sColumnValue="Value";
        string sColumnEdit="Edit";
        string sColumnType="Type";
        string sCantOpenCOMPort="Can't open COM port";
        string sDataSuccessfullyWrittenToExcelFile="Data succesfully written to Excel file";
        string sDataNOTWrittenToExcelFile = "Data NOT written to Excel file";
        string sOpenFile = "Open File?";
        string sDoYouWantToOpenExcelFile = "Do you want to open Excel file";
        string sAnswerNotValid="Answer NOT valid";
        string sComPortAlreadyUsed="COM Port already used";
        string sCantOpenPort="Can't open port ";
        string sCantOpenSocket = "Can't open socket! Socket probably already used.";
        string sNoActiveEthernetInterface="No active ethernet interface";
        string sTCPError="TCP Error";
        string sCantConnecttoTCPPort="Could not connect to TCP port on device! IP address:";
        string sCantSendDatatoTCPPort="Could not send data to TCP port on device! IP address:";
        string sCantCloseTCPPort="Could not close TCP port! Device IP address:";
        string sExcel2003OrNewerMustBeInstalled = "Excel 2003 or newer must be installed";
        string sParametersTableMissing="Parameters table missing from Excel file";

        string sRestoreParametersFromFile="Are you sure you want to restore parameters from file?";
        string sRestoreParametersFromFileCaption="Restore parameters";
        string sParametersFromFileRestored = "Parameters restored";
        string sParametersFromFileRestoredCaption="Parameters restored";

        string sLoadingDeviceAt="Loading Device at";
        string sRestoringParameters = "Restoring parameters";

        private IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Broadcast, 1898);
        private IPEndPoint RemoteIpEndPoint2 = new IPEndPoint(IPAddress.Any, 1898);

        /// <summary>
        /// Win32 ini reader that writes into a buffer supplied by the caller. With a null section
        /// or key it fills the buffer with null-separated names, which GetCategories and GetKeys
        /// split.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Rebuilds the whole tree from a fresh device read and returns whether the read succeeded.
        /// Each group becomes a bold, expanded top-level row. Each parameter becomes a child row
        /// with exactly five cells (No, Name, Value, Edit, Type), and the options in its name
        /// become grandchild rows with two cells. Other handlers rely on this shape: a row with
        /// five sub-items is how they tell a parameter apart from a group or option row.
        /// </summary>
        public bool OcitajParametre()
        {
            // Both the control and its item list are cleared, so the five columns added next are
            // the only ones, at indices 0 to 4. The rest of the class reads the value from
            // sub-item 2 and the type from sub-item 4.
            tlvParametri.Clear();
            tlvParametri.Items.Clear();

            tlvParametri.Columns.Add(sColumnNo);
            tlvParametri.Columns[0].Width = 150;
            tlvParametri.Columns.Add(sColumnParameter);
            tlvParametri.Columns[1].Width = 250;
            tlvParametri.Columns.Add(sColumnValue);
            tlvParametri.Columns[2].Width = 120;
            tlvParametri.Columns.Add(sColumnEdit);
            tlvParametri.Columns[3].Width = 40;
            tlvParametri.Columns.Add(sColumnType);
            tlvParametri.Columns[4].Width = 50;

            // The new object replaces any earlier one, so later edits, saves and refreshes all use
            // this read.
            parametri = new Parametri();
            if (Properties.Settings.Default.bEthernet)
            {
                parametri.DeviceIPAddress = Properties.Settings.Default.IPAddress;
            }
            bool ok = parametri.OcitajParametre();
            if (ok)
            {
                tlvParametri.Sorting = SortOrder.None;
                string sHelp = "";
                TreeListViewItem parentNode = null;
                // A new group row starts whenever a parameter's group name differs from the
                // previous parameter's. A group that appears again after another group therefore
                // gets a second top-level row with the same name.
                for (int i = 0; i < parametri.UkupnoParametara(); i++)
                {
                    if (parametri.parametar[i].Grupa != sHelp)
                    {
                        parentNode = new TreeListViewItem(parametri.parametar[i].Grupa);
                        parentNode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                        parentNode.Expand();
                        tlvParametri.Items.Add(parentNode);
                        sHelp = parametri.parametar[i].Grupa;
                    }
                    // The first cell holds the parameter number as text, and OsveziParametre later
                    // finds rows by comparing against this text.
                    TreeListViewItem item = new TreeListViewItem(parametri.parametar[i].RedniBroj.ToString());
                    
                    // A name with options shows only the part before the first '(' in the Name
                    // column, and each option is listed beneath it. For "Mode(On,Off)" the row
                    // shows "Mode", and its children hold "On" and "Off".
                    if(ParametarImaOpcije(parametri.parametar[i].Ime))
                    {
                        int indexOpenBrace = parametri.parametar[i].Ime.IndexOf("(");
                        item.SubItems.Add(parametri.parametar[i].Ime.Substring(0, indexOpenBrace)); //dodaj ime bez opcija parametra
                        string[] options = OpcijeParametra(parametri.parametar[i].Ime);
                        TreeListViewItem subItem = null;
                        // Options are added from last to first. Each has an empty first cell and
                        // the option text indented by five spaces.
                        for (int j=options.Length-1;j>=0;j--)
                        {
                            subItem = new TreeListViewItem("");
                            subItem.SubItems.Add("     " + options[j]);
                            item.Items.Add(subItem);
                        }
                    }
                    else
                    {
                        item.SubItems.Add(parametri.parametar[i].Ime);
                    }


                    item.SubItems.Add(parametri.parametar[i].Vrednost);
                    // Editable parameters show "+" and fixed ones show "-".
                    // PrenesiVrednostiIzTabele disables the Change button for rows marked "-".
                    if (parametri.parametar[i].Promenljiv)
                    {
                        item.SubItems.Add("+");
                    }
                    else
                    {
                        item.SubItems.Add("-");
                    }
                    item.SubItems.Add(parametri.parametar[i].Tip);
                    parentNode.Items.Add(item);
                }
            }
            else
            {
                // Each failure flag set by the read gets its own message box, so more than one box
                // can appear. The no-parameters box gets a new top-most Form as its owner.
                if (parametri.bNoParameters)
                {
                    Form f = new Form();
                    f.TopMost = true;
                    MessageBox.Show(f, sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bComPortAlreadyUsed)
                {
                    MessageBox.Show(sComPortAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bCantOpenPort)
                {
                    MessageBox.Show(sCantOpenPort + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bCantOpenSocket)
                {
                    MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bNoActiveEthernetInterface)
                {
                    MessageBox.Show(sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return ok;
        }
        /// <summary>
        /// Re-reads the values from the device into the existing tree without rebuilding it. For
        /// each parameter it finds the group row with the same text, then the child row whose
        /// number and option-free name match. It rewrites only the Value cell, in decimal or in hex
        /// depending on cbHex. It uses the parametri object from an earlier OcitajParametre or
        /// LoadValues call.
        /// </summary>
        private bool OsveziParametre()
        {
            if (Properties.Settings.Default.bEthernet)
            {
                parametri.DeviceIPAddress = Properties.Settings.Default.IPAddress;
            }
            bool ok = parametri.OcitajParametre();
            if (ok)
            {
                for (int i = 0; i < parametri.UkupnoParametara(); i++)
                {
                    for (int j = 0; j < tlvParametri.Items.Count; j++)
                    {
                        // A parameter with a null group matches the first top-level row. After the
                        // first matching group row has been searched, the break at the end stops
                        // the group search, whether or not the parameter was found.
                        if (tlvParametri.Items[j].Text == parametri.parametar[i].Grupa|parametri.parametar[i].Grupa==null)
                        {
                            for (int k = 0; k < tlvParametri.Items[j].Items.Count; k++)
                            {
                                if (tlvParametri.Items[j].Items[k].SubItems[0].Text==parametri.parametar[i].RedniBroj.ToString())
                                {
                                    string sTreeViewIme = tlvParametri.Items[j].Items[k].SubItems[1].Text;
                                    string sParametarIme = parametri.parametar[i].Ime;
                                    // Names from the device may carry options. Cutting at the
                                    // first '(' gives the same text that OcitajParametre put into
                                    // the Name column.
                                    if (sParametarIme.Contains("(") & sParametarIme.Contains(")"))
                                    {
                                        int indeksOpcija = sParametarIme.IndexOf("(");
                                        sParametarIme = sParametarIme.Substring(0, indeksOpcija); //ako ime parametra sadrzi opcije, izbaci ih iz imena od prve zagrade '('
                                    }
                                    
                                    if (sTreeViewIme == sParametarIme)
                                    {
                                        if (!cbHex.Checked)
                                        {
                                            tlvParametri.Items[j].Items[k].SubItems[2].Text = parametri.parametar[i].Vrednost;
                                        }
                                        else
                                        {
                                            // The hex width follows the type: two digits for Uchar
                                            // and Schar, four for Uint and Sint, eight for Ulong
                                            // and Slong. For example, 200 shows as "C8" and 1000
                                            // as "03E8". Char[], String and Time values are copied
                                            // unchanged.
                                            if (tlvParametri.Items[j].Items[k].SubItems[4].Text == "Uchar" | tlvParametri.Items[j].Items[k].SubItems[4].Text == "Schar")
                                            {
                                                int x = Int32.Parse(parametri.parametar[i].Vrednost);
                                                string sHex = x.ToString("X2");
                                                tlvParametri.Items[j].Items[k].SubItems[2].Text = sHex;
                                            }
                                            if (tlvParametri.Items[j].Items[k].SubItems[4].Text == "Uint" | tlvParametri.Items[j].Items[k].SubItems[4].Text == "Sint")
                                            {
                                                int x = Int32.Parse(parametri.parametar[i].Vrednost);
                                                string sHex = x.ToString("X4");
                                                tlvParametri.Items[j].Items[k].SubItems[2].Text = sHex;
                                            }
                                            if (tlvParametri.Items[j].Items[k].SubItems[4].Text == "Ulong" | tlvParametri.Items[j].Items[k].SubItems[4].Text == "Slong")
                                            {
                                                int x = Int32.Parse(parametri.parametar[i].Vrednost);
                                                string sHex = x.ToString("X8");
                                                tlvParametri.Items[j].Items[k].SubItems[2].Text = sHex;
                                            }
                                            if (tlvParametri.Items[j].Items[k].SubItems[4].Text == "Char[]" | tlvParametri.Items[j].Items[k].SubItems[4].Text == "String" | tlvParametri.Items[j].Items[k].SubItems[4].Text == "Time")
                                            {
                                                tlvParametri.Items[j].Items[k].SubItems[2].Text = parametri.parametar[i].Vrednost;
                                            }

                                        }
                                        // Stops at the first matching row, so each parameter
                                        // updates only one row.
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }

                // Reloads the edit boxes so they show the refreshed value of the selected row.
                // With nothing selected, that call changes nothing.
                PrenesiVrednostiIzTabele();
            }
            else
            {
                // Failures are reported as in OcitajParametre, with one box per flag that was set.
                if (parametri.bNoParameters)
                {
                    MessageBox.Show(sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bComPortAlreadyUsed)
                {
                    MessageBox.Show(sComPortAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bCantOpenPort)
                {
                    MessageBox.Show(sCantOpenPort + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bCantOpenSocket)
                {
                    MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (parametri.bNoActiveEthernetInterface)
                {
                    MessageBox.Show(sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return ok;
        }
        /// <summary>
        /// Tests whether a name carries options in parentheses. It keeps the text after the first
        /// '(' and, if a ')' follows, cuts it one character before the last ')'. "Mode(On,Off)"
        /// becomes "On,Of", which is not empty, so the result is true. "Mode()" and "Mode(A)" both
        /// leave an empty string and give false, so a name needs more than one character between
        /// the brackets to count as having options.
        /// </summary>
        private bool ParametarImaOpcije(string ulaz)
        {
            bool izlaz = false;
            if (ulaz.Contains("("))
            {
                ulaz = ulaz.Substring(ulaz.IndexOf("(") + 1); //pocni nakon prve '('
                if (ulaz.Contains(")"))
                {
                    ulaz = ulaz.Substring(0, Math.Max(0, ulaz.LastIndexOf(")") - 1));
                    if (ulaz.Length > 0)
                    {
                        izlaz = true;
                    }
                }
            }
            return izlaz;
        }
        /// <summary>
        /// Splits the options of a name that ParametarImaOpcije has accepted. It takes the text
        /// after the first '(', drops the last character, which is expected to be the closing ')',
        /// and splits on commas, so "Mode(On,Off)" gives {"On", "Off"}. Text without a comma
        /// becomes a one-element array. Spaces after commas stay part of the option text.
        /// </summary>
        private string[] OpcijeParametra(string ulaz)
        {
            string[] izlaz = null;
            ulaz = ulaz.Substring(ulaz.IndexOf("(") + 1); //pocni nakon prve '('
            ulaz = ulaz.Substring(0, ulaz.Length - 1); //izbaci ')' na kraju stringa
            if (ulaz.Contains(","))
            {
                izlaz = ulaz.Split(new char[] { ',' });
            }
            else
            {
                izlaz = new string[1];
                izlaz[0] = ulaz;
            }
            return izlaz;
        }
        
        private void listViewParametri_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// In serial mode the shared port is closed, and the loop spins until IsOpen turns false.
        /// Close then raises FormClosing, which checks the port again and saves the template path.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (!Properties.Settings.Default.bEthernet)
                if (SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.Close();
                    while (SerijskaKom.comport.IsOpen)
                    {
                     // wait for port to close   
                    }
                }
            this.Close();
        }

        /// <summary>
        /// Refresh updates values in place through OsveziParametre; it does not rebuild the tree.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            OsveziParametre();
        }
        /// <summary>
        /// Marking every key as handled stops the user from typing into the parameter name box,
        /// which only displays the selected row.
        /// </summary>
        private void tbParameter_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled=true;
        }

        /// <summary>
        /// The type box is kept from being typed into in the same way as the name box.
        /// </summary>
        private void tbType_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// The value box accepts typing unless the selected row's value is "-", which
        /// PrenesiVrednostiIzTabele records in bHandled.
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
        /// Sends the edited value only when the selection is a parameter row, that is, a row with
        /// five cells; group and option rows are ignored. On failure, each error flag that
        /// Parametri set produces its own message.
        /// </summary>
        private void btnSetValue_Click(object sender, EventArgs e)
        {
            indeksiItem = tlvParametri.SelectedItems;

            if (indeksiItem.Count > 0)
            {
                TLVitem = indeksiItem[0];
                if(TLVitem.SubItems.Count == 5)
                {
                    bool ok = PromeniVrednost();
                    if (!ok)
                    {
                        if (parametri.bCantOpenSocket)
                        {
                            MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        if (parametri.bParameterCouldNotBeChanged)
                        {
                            MessageBox.Show(sParameterCouldNotBeChanged, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        if (parametri.bComPortAlreadyUsed)
                        {
                            MessageBox.Show(sComPortAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        if (parametri.bAnswerNotValid)
                        {
                            MessageBox.Show(sAnswerNotValid, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends tbValue to the device for the parameter numbered in tbNumber, then shows the
        /// stored value in the selected row. In decimal mode the text is sent as typed. In hex mode
        /// numeric text is parsed as hex first, and Char[] text is sent unchanged. The display step
        /// reads parametar[iBrParametra] and formats it with the same hex widths used elsewhere.
        /// Returns the result of IzmeniVrednost, or false when the hex text does not parse.
        /// </summary>
        public bool PromeniVrednost()
        {
            bool bRVal = false;
            if (!cbHex.Checked)
            {
                bRVal = parametri.IzmeniVrednost(Int32.Parse(tbNumber.Text), tbValue.Text);
            }
            else
            {
                if (tbType.Text!="Char[]")
                {
                    // Hex input is read as unsigned; signed types keep the 32-bit two's complement
                    // reading, so "FFFFFFFB" is -5 there.
                    uint iHex;
                    if (!uint.TryParse(tbValue.Text, System.Globalization.NumberStyles.HexNumber, null, out iHex))
                    {
                        MessageBox.Show(sParameterCouldNotBeChanged, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Text that is not valid hex, such as "G1", stops here with a message, and
                        // nothing is sent to the device.
                        return false;
                    }
                    bRVal = parametri.IzmeniVrednost(Int32.Parse(tbNumber.Text), tbType.Text.StartsWith("S") ? unchecked((int)iHex).ToString() : iHex.ToString());
                }
                else
                {
                    bRVal = parametri.IzmeniVrednost(Int32.Parse(tbNumber.Text), tbValue.Text);
                }
            }

            // The selection is read again and its first item is used, so this method needs a
            // selected row; btnSetValue_Click checks for one before calling it.
            indeksiItem = tlvParametri.SelectedItems;

            TLVitem = indeksiItem[0];

            if (!cbHex.Checked)
            {
                TLVitem.SubItems[2].Text = parametri.parametar[iBrParametra].Vrednost;
            }
            else
            {
                if (tbType.Text != "Char[]")
                {
                    if (tbType.Text == "Uchar" | tbType.Text == "Schar")
                    {
                        TLVitem.SubItems[2].Text = Int32.Parse(parametri.parametar[iBrParametra].Vrednost).ToString("X2");
                    }
                    // For example, a stored Uint value of 4660 displays as "1234".
                    if (tbType.Text == "Uint" | tbType.Text == "Sint")
                    {
                        TLVitem.SubItems[2].Text = Int32.Parse(parametri.parametar[iBrParametra].Vrednost).ToString("X4");
                    }
                    if (tbType.Text == "Ulong" | tbType.Text == "Slong")
                    {
                        TLVitem.SubItems[2].Text = Int32.Parse(parametri.parametar[iBrParametra].Vrednost).ToString("X8");
                    }
                }
                else
                {
                    TLVitem.SubItems[2].Text = parametri.parametar[iBrParametra].Vrednost;
                }
            }

            return bRVal;
        }

        /// <summary>
        /// Saves the current parameters to a file the user chooses. The extension picks the writer:
        /// .csv goes to UpisiUCSVFajl, and .xls, .xlsx or anything else goes to
        /// WriteParameterstoExcelFile. The finally block restores the cursor even when a writer
        /// throws, and the exception then passes on to the caller.
        /// </summary>
        private void btnSavetoFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.AddExtension = true;
            sfd.CheckFileExists = false;
            sfd.CheckPathExists = true;
            sfd.DefaultExt = "xls";
            sfd.FileName = "Parameters";
            sfd.Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls|Microsoft Excel file (2007-2010)(*.xlsx)|*.xlsx|Comma separated values file (*.csv)|*.csv";
            sfd.FilterIndex = 1;
            // Dialogs open in the last folder used, or in the user's documents folder until a
            // folder has been chosen.
            if ((Zadnjifolder.Length > 0))
            {
                sfd.InitialDirectory = Zadnjifolder;
            }
            else
            {
                sfd.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            sfd.OverwritePrompt = true;
            sfd.ValidateNames = true;
            sfd.Title = "Save As...";
            DialogResult r = sfd.ShowDialog(this);

            if (r == DialogResult.OK)
            {                
                Cursor currentcur = this.Cursor;
                try
                {                
                    this.Cursor = Cursors.WaitCursor;

                    // The folder is remembered before writing, so it is kept even if the write
                    // fails.
                    Zadnjifolder = Path.GetDirectoryName(sfd.FileName);

                    // Path.GetExtension keeps the original case, so a name ending in ".CSV" falls
                    // to the default branch and is written as Excel.
                    switch (Path.GetExtension(sfd.FileName))
                    {
                        case ".xls":
                            WriteParameterstoExcelFile(sfd.FileName);
                            break;
                        case ".xlsx":
                            WriteParameterstoExcelFile(sfd.FileName);
                            break;
                        case ".csv":
                            UpisiUCSVFajl(sfd.FileName);
                            break;
                        default:
                            WriteParameterstoExcelFile(sfd.FileName);
                            break;
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    this.Cursor = currentcur;
                }
            }
        }

        /// <summary>
        /// Checks that a template path is set and exists, and in Ethernet mode that an IP address
        /// is set. It then opens the wait dialog and runs LoadValues. The dialog must exist first,
        /// because LoadValues writes its progress into dzc.lbReport.
        /// </summary>
        private void UpamtiuExcelFajl()
        {                
            if (ExcelFajl.Length == 0)
            {
                MessageBox.Show(sSpecifyExcelFile, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!File.Exists(ExcelFajl))
            {
                MessageBox.Show(sExcelFileDontExist, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (Properties.Settings.Default.bEthernet)
            {
                if (Properties.Settings.Default.IPAddress.Length > 0)
                {
                    PokreniDijalogZaCekanje();
                    LoadValues();
                }
                else
                {
                    MessageBox.Show(sSpecifyIPAddress, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                PokreniDijalogZaCekanje();
                LoadValues();
            }
        }

        /// <summary>
        /// Asks for a .xls file name and writes the parameters through WriteParameterstoExcelFile.
        /// Unlike btnSavetoFile_Click, it offers no CSV or .xlsx choice.
        /// </summary>
        private void SaveDialog()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.AddExtension = true;
            sfd.CheckFileExists = false;
            sfd.CheckPathExists = true;
            sfd.DefaultExt = "xls";
            sfd.FileName = "Parameters";
            sfd.Filter = "Excel file (*.xls)|*.xls";
            sfd.FilterIndex = 1;
            if ((Zadnjifolder.Length > 0))
            {
                sfd.InitialDirectory = Zadnjifolder;
            }
            else
            {
                sfd.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }
            sfd.OverwritePrompt = true;
            sfd.ValidateNames = true;
            sfd.Title = "Save Project As...";
            DialogResult r = sfd.ShowDialog(this);

            if (r == DialogResult.OK)
            {
                Cursor currentcur = this.Cursor;
                try
                {
                    this.Cursor = Cursors.WaitCursor;

                    Zadnjifolder = Path.GetDirectoryName(sfd.FileName);
                    string sExt = Path.GetExtension(sfd.FileName);

                    WriteParameterstoExcelFile(sfd.FileName);

                }
                catch
                {
                    throw;
                }
                finally
                {
                    this.Cursor = currentcur;
                }
            }
        }

        /// <summary>
        /// Writes the Parameters sheet to sFileName. Any exception is reported, and Excel is still
        /// quit and released.
        /// </summary>
        private void WriteParameterstoExcelFile(string sFileName)
        {
            // A new Excel instance is started for each save.
            Excel.Application xlApp = new Excel.Application();

            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Excel calls run under the en-US culture, so values passed to Excel are formatted the
            // same way on every machine. The user's own culture is put back in the finally block.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            Excel.Workbook wb = null;
            Excel.Sheets wss = null;
            Excel.Worksheet ws = null;

            try
            {
            // An existing file is opened so its other sheets survive; only the Parameters sheet is
            // rewritten. A file that does not exist yet starts as a new workbook with one sheet.
            if (File.Exists(sFileName))
            {
                string filename = sFileName;
                wb = xlApp.Workbooks.Open(filename, 0, false, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);
            }
            else
            {
            wb = xlApp.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            }

            wss = wb.Worksheets;
                string sTableParameters = "Parameters";
                // The sheet lookup ignores case. When no sheet matches, ws is left on the last
                // sheet, so the test after the loop decides whether to add a new Parameters sheet.
                for (int j = 1; j <= wss.Count; j++)
                {
                    ws = (Excel.Worksheet)wss[j];
                    if (ws.Name.ToUpper() == sTableParameters.ToUpper())
                    {
                        break;
                    }
                }
                if (ws.Name.ToUpper() != sTableParameters.ToUpper())
                {
                    ws = (Excel.Worksheet)wss.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    ws.Name = sTableParameters;
                }
                // Old contents are cleared so that rows from a longer earlier save do not remain
                // below the new ones.
                ws.Cells.ClearContents();

                // One header row plus one row per parameter, 20 columns wide. Columns 1 to 5 hold
                // the number, name, group, editable flag and type, and values start in column 6. A
                // Char[] value is hex text split into pairs, with one decimal byte per cell, so
                // "0A1F" puts 10 and 31 into columns 6 and 7. There is room for 15 bytes; a longer
                // value indexes outside the array and ends in the catch below without saving.
                object[,] data = new object[1 + parametri.UkupnoParametara(), 20];
                data[0, 0] = "Number";
                data[0, 1] = "Name";
                data[0, 2] = "Group";
                data[0, 3] = "Editable";
                data[0, 4] = "Type";
                data[0, 5] = "Value";

                for (int i = 0; i < parametri.UkupnoParametara(); i++)
                {
                    data[1 + i, 0] = parametri.parametar[i].RedniBroj;
                    data[1 + i, 1] = parametri.parametar[i].Ime;
                    data[1 + i, 2] = parametri.parametar[i].Grupa;
                    // The editable flag is written with bool.ToString, giving "True" or "False".
                    // Both restore methods compare against "True".
                    data[1 + i, 3] = parametri.parametar[i].Promenljiv.ToString();
                    data[1 + i, 4] = parametri.parametar[i].Tip;
                    if (parametri.parametar[i].Tip == "Char[]")
                    {
                        for (int j = 0; j < parametri.parametar[i].Vrednost.Length / 2; j++)
                        {
                            data[1 + i, 5 + j] = Int32.Parse(parametri.parametar[i].Vrednost.Substring(j * 2, 2), System.Globalization.NumberStyles.HexNumber);
                        }
                        continue;
                    }
                    data[1 + i, 5] = parametri.parametar[i].Vrednost;
                }

                // The whole block is written with one Value2 assignment instead of cell by cell.
                // The range must match the array size: rows 1 to count+1 and columns 1 to 20.
                Excel.Range range = ws.get_Range(ws.Cells[1, 1], ws.Cells[1 + parametri.UkupnoParametara(), 20]);
                range.Value2 = data;

                ws.Columns.AutoFit();
                // The format follows the extension: .xlsx is saved as Open XML, and any other name
                // in the older .xls format.
                wb.SaveAs(sFileName, Path.GetExtension(sFileName).ToLower() == ".xlsx" ? Excel.XlFileFormat.xlOpenXMLWorkbook : Excel.XlFileFormat.xlWorkbookNormal, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;

                // Excel is quit first, and then the Sheets, Workbook and Application references
                // are released, in that order.
                xlApp.Quit();

                if (wss != null) releaseObject(wss);
                if (wb != null) releaseObject(wb);
                releaseObject(xlApp);
            }
        }

        /// <summary>
        /// Releases a COM reference and forces a garbage collection, showing any release error in a
        /// message box. Setting obj to null clears only this method's parameter, not the caller's
        /// variable.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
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
            }
        }

        private void WriteParameterstoCSVFile(string sFilename)
        {
        }

        /// <summary>
        /// Switches every numeric value in the tree, and the value box of the selected parameter
        /// row, between decimal and hex. Checking the box turns decimal text into hex of the type's
        /// width. Unchecking it parses the hex back to decimal. Only the two levels under the root
        /// are visited, which are group rows and their parameter rows; option rows below them are
        /// left as they are.
        /// </summary>
        private void cbHex_CheckedChanged(object sender, EventArgs e)
        {
            if (cbHex.Checked)
            {
                if (!(indeksiItem == null) && indeksiItem.Count > 0)
                {
                    TLVitem = indeksiItem[0];
                    if (TLVitem.SubItems.Count == 5)
                    {
                        if (TLVitem.SubItems[4].Text == "Uchar" | TLVitem.SubItems[4].Text == "Schar")
                        {
                            // Int32.ToString("X2") gives at least two digits, but all eight for a
                            // negative number, so a Schar of -5 shows as "FFFFFFFB".
                            int x = Int32.Parse(TLVitem.SubItems[2].Text);
                            tbValue.Text = x.ToString("X2");
                        }
                        if (TLVitem.SubItems[4].Text == "Uint" | TLVitem.SubItems[4].Text == "Sint")
                        {
                            int x = Int32.Parse(TLVitem.SubItems[2].Text);
                            tbValue.Text = x.ToString("X4");
                        }
                        if (TLVitem.SubItems[4].Text == "Ulong" | TLVitem.SubItems[4].Text == "Slong")
                        {
                            // Ulong values can exceed Int32, so they are parsed as Int64 and cut
                            // to 32 bits before formatting: 4000000000 becomes "EE6B2800".
                            int x = unchecked((int)Int64.Parse(TLVitem.SubItems[2].Text));
                            tbValue.Text = x.ToString("X8");
                        }
                    }
                }

                for (int i = 0; i < tlvParametri.Items.Count; i++)
                {
                    for (int j = 0; j < tlvParametri.Items[i].Items.Count; j++)
                    {
                        if (tlvParametri.Items[i].Items[j].SubItems[4].Text == "Uchar" | tlvParametri.Items[i].Items[j].SubItems[4].Text == "Schar")
                        {
                            int x = Int32.Parse(tlvParametri.Items[i].Items[j].SubItems[2].Text);
                            string sHex = x.ToString("X2");
                            tlvParametri.Items[i].Items[j].SubItems[2].Text = sHex;
                        }
                        if (tlvParametri.Items[i].Items[j].SubItems[4].Text == "Uint" | tlvParametri.Items[i].Items[j].SubItems[4].Text == "Sint")
                        {
                            int x = Int32.Parse(tlvParametri.Items[i].Items[j].SubItems[2].Text);
                            string sHex = x.ToString("X4");
                            tlvParametri.Items[i].Items[j].SubItems[2].Text = sHex;
                        }
                        if (tlvParametri.Items[i].Items[j].SubItems[4].Text == "Ulong" | tlvParametri.Items[i].Items[j].SubItems[4].Text == "Slong")
                        {
                            int x = unchecked((int)Int64.Parse(tlvParametri.Items[i].Items[j].SubItems[2].Text));
                            string sHex = x.ToString("X8");
                            tlvParametri.Items[i].Items[j].SubItems[2].Text = sHex;
                        }
                    }
                }

            }
            else
            {
                if (!(indeksiItem == null) && indeksiItem.Count > 0)
                {
                    TLVitem = indeksiItem[0];
                    // Char[], String, Time and IPAddress values are never shown in hex, so they are not
                    // parsed here.
                    if (TLVitem.SubItems.Count == 5 && TLVitem.SubItems[4].Text != "Char[]" & TLVitem.SubItems[4].Text != "String" & TLVitem.SubItems[4].Text != "Time" & TLVitem.SubItems[4].Text != "IPAddress")
                    {
                        // Converts the box back from hex, so "C8" gives "200".
                        int x = Int32.Parse(TLVitem.SubItems[2].Text, System.Globalization.NumberStyles.HexNumber);
                        tbValue.Text = x.ToString();
                    }
                }

                for (int i = 0; i < tlvParametri.Items.Count; i++)
                {
                    for (int j = 0; j < tlvParametri.Items[i].Items.Count; j++)
                    {
                        if (tlvParametri.Items[i].Items[j].SubItems[4].Text == "Uchar" | tlvParametri.Items[i].Items[j].SubItems[4].Text == "Schar" | tlvParametri.Items[i].Items[j].SubItems[4].Text == "Uint" | tlvParametri.Items[i].Items[j].SubItems[4].Text == "Sint" | tlvParametri.Items[i].Items[j].SubItems[4].Text == "Ulong" | tlvParametri.Items[i].Items[j].SubItems[4].Text == "Slong")
                        {
                            // Only the six numeric types are parsed back; text, time and address
                            // values keep their text.
                            int x = Int32.Parse(tlvParametri.Items[i].Items[j].SubItems[2].Text, System.Globalization.NumberStyles.HexNumber);
                            tlvParametri.Items[i].Items[j].SubItems[2].Text = x.ToString();
                        }
                    }
                }
            }
        }

        private void btnReadfromFile_Click(object sender, EventArgs e)
        {
            StreamReader r = new StreamReader("par.csv");

        }

        private void rbSerial_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rbEthernet_CheckedChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Builds a seven-byte request: a fixed lead byte, a constant 1, the command, three zero
        /// bytes and a checksum. The checksum adds the first six bytes in a byte, so the sum wraps
        /// at 256, and keeps only the low seven bits. For command 3 the sum is 213 + 1 + 3 = 217,
        /// and 217 &amp; 0x7F = 89.
        /// </summary>
        byte[] ENQbyte(int komanda)
        {
            byte[] enqbyte = new byte[7];
            enqbyte[0] = 213;
            enqbyte[1] = 1;
            enqbyte[2] = (byte)komanda;
            enqbyte[3] = 0;
            enqbyte[4] = 0;
            enqbyte[5] = 0;

            byte enqbyte6 = 0;
            for (int i = 0; i < 6; i++)
            {
                enqbyte6 += enqbyte[i];
            }
            enqbyte6 &= 0x7F;
            enqbyte[6] = enqbyte6;

            return enqbyte;
        }
        /// <summary>
        /// Builds a framed request. The frame holds a lead byte, a constant 1, the command, the
        /// payload length in two bytes (high first), the number or address in two bytes (high
        /// first), the payload, and a two-byte checksum, so it is always payload length + 9 bytes
        /// long. The checksum is the sum of all earlier bytes modulo 65536, high byte first. For a
        /// 2-byte payload and address 258, bytes 3–4 are 0 and 2, and bytes 5–6 are 1 and 2.
        /// </summary>
        byte[] SOHbyte(int komanda, int brojparametra, byte[] ulaz)
        {
            byte[] sohraw = new byte[ulaz.Length + 9];
            sohraw[0] = 209;
            sohraw[1] = 1;
            sohraw[2] = (byte)komanda;
            sohraw[3] = (byte)(ulaz.Length / 256);
            sohraw[4] = (byte)(ulaz.Length % 256);
            sohraw[5] = (byte)(brojparametra / 256);
            sohraw[6] = (byte)(brojparametra % 256);
            int i;
            for (i = 0; i < ulaz.Length; i++)
                sohraw[i + 7] = ulaz[i];

            int sohraw_crc = 0;
            for (i = 0; i < sohraw.Length - 2; i++)
                sohraw_crc += sohraw[i];
            sohraw_crc %= 65536;
            sohraw[sohraw.Length - 2] = (byte)(sohraw_crc / 256);
            sohraw[sohraw.Length - 1] = (byte)(sohraw_crc % 256);
            return sohraw;
        }
        /// <summary>
        /// Runs on every close, including the Close button and the window's own close box. It
        /// closes the serial port in serial mode, then stores the template path in the user
        /// settings and saves them.
        /// </summary>
        private void Parametri_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!Properties.Settings.Default.bEthernet)
                if (SerijskaKom.comport.IsOpen)
                {
                    SerijskaKom.comport.Close();
                    while (SerijskaKom.comport.IsOpen)
                    {
                        // wait for port to close   
                    }
                }

            Properties.Settings.Default.ExcelFileName = ExcelFajl;
            Properties.Settings.Default.Save();

        }

        private void btnChangePassword_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Applies the user's language. Settings.ini next to the executable names the language. Its
        /// Identifiers key chooses between Prevod.Identifikatori (value "1") and Prevod.Prevedi for
        /// the form's controls. Then lng_&lt;language&gt;.ini supplies captions and messages from
        /// its Strings section. Keys are handled in the order the file returns them, so Language
        /// must come before Identifiers for Prevedi to receive the language.
        /// </summary>
        private void Prevedi()
        {
            string sNaziviIndeksa = "???";
            string folder = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            string iniFile = folder + @"\Settings.ini";
            List<string> sCategories = GetCategories(iniFile);
            List<string> sKeys = GetKeys(iniFile, "Settings"); //Sve opcije iz ini file
            foreach (string ini in sKeys) //za svaku opciju 
            {
                if (ini == "Language")
                {
                    sLanguage = GetIniFileString(iniFile, "Settings", ini, sNaziviIndeksa); //daj mi jezik programa
                }
                if (ini == "Identifiers")
                {
                    if (GetIniFileString(iniFile, "Settings", ini, sNaziviIndeksa) == "1")
                    {
                        Prevod pid = new Prevod();
                        pid.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod pr = new Prevod();
                        pr.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // Only keys present in this file replace the English defaults; any key that is absent
            // leaves the default string in place.
            iniFile = folder + @"\lng_" + sLanguage + ".ini";
            sCategories = GetCategories(iniFile);
            sKeys = GetKeys(iniFile, "Strings");

            foreach (string ini in sKeys)
            {

                if (ini == "sParametersForm")
                {
                    this.Text = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sParametersFrom")
                {
                    sParametersFrom = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sSuccess")
                {
                    sSuccess = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sFailure")
                {
                    sFailure = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sColumnNo")
                {
                    sColumnNo = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sColumnParameter")
                {
                    sColumnParameter = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sColumnValue")
                {
                    sColumnValue = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sColumnEdit")
                {
                    sColumnEdit = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sColumnType")
                {
                    sColumnType = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sParameterCouldNotBeChanged")
                {
                    sParameterCouldNotBeChanged = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sNoParameters")
                {
                    sNoParameters = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sError")
                {
                    sError = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sCantOpenCOMPort")
                {
                    sCantOpenCOMPort = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sDataSuccessfullyWrittenToExcelFile")
                {
                    sDataSuccessfullyWrittenToExcelFile = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sDataNOTWrittenToExcelFile")
                {
                    sDataNOTWrittenToExcelFile = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sOpenFile")
                {
                    sOpenFile = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sDoYouWantToOpenExcelFile")
                {
                    sDoYouWantToOpenExcelFile = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sAnswerNotValid")
                {
                    sAnswerNotValid = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sComPortAlreadyUsed")
                {
                    sComPortAlreadyUsed = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sCantOpenPort")
                {
                    sCantOpenPort = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sCantOpenSocket")
                {
                    sCantOpenSocket = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                // A second spelling of the same key also sets sComPortAlreadyUsed. When both
                // spellings appear, the one read later wins.
                if (ini == "sComportAlreadyUsed")
                {
                    sComPortAlreadyUsed = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sNoActiveEthernetInterface")
                {
                    sNoActiveEthernetInterface = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sTCPError")
                {
                    sTCPError = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sCantConnecttoTCPPort")
                {
                    sCantConnecttoTCPPort = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sCantSendDatatoTCPPort")
                {
                    sCantSendDatatoTCPPort = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sCantCloseTCPPort")
                {
                    sCantCloseTCPPort = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sSpecifyExcelFile")
                {
                    sSpecifyExcelFile = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sExcelFileDontExist")
                {
                    sExcelFileDontExist = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sParametersTableMissing")
                {
                    sParametersTableMissing = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sRestoreParametersFromFile")
                {
                    sRestoreParametersFromFile = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sRestoreParametersFromFileCaption")
                {
                    sRestoreParametersFromFileCaption = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                // The language file uses the keys sParametersFromRestored and
                // sParametersFromRestoredCaption, and they fill the two ...FileRestored fields.
                if (ini == "sParametersFromRestored")
                {
                    sParametersFromFileRestored = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sParametersFromRestoredCaption")
                {
                    sParametersFromFileRestoredCaption = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sLoadingDeviceAt")
                {
                    sLoadingDeviceAt = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
                if (ini == "sRestoringParameters")
                {
                    sRestoringParameters = GetIniFileString(iniFile, "Strings", ini, sNaziviIndeksa);
                }
            }
        }

        /// <summary>
        /// Returns the section names of an ini file. The API fills the 65536-character buffer with
        /// names, each ended by a null, plus one extra null after the last name; the remaining
        /// spaces stay as they were. Splitting "A\0B\0\0   " on nulls gives A, B, an empty string
        /// and the leftover spaces, and RemoveRange drops those last two.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            string lpReturnValue = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, lpReturnValue, 65536, iniFile);
            string returnValue = lpReturnValue;
            List<string> Categories = new List<string>(returnValue.Split(new char[1] { '\0' }));
            Categories.RemoveRange(Categories.Count - 2, 2);
            return Categories;
        }
        /// <summary>
        /// Splits the key names of one section the same way GetCategories splits section names,
        /// using a 32768-character buffer.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string lpReturnValue = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, lpReturnValue, 32768, iniFile);
            string returnValue = lpReturnValue;
            List<string> keys = new List<string>(returnValue.Split(new char[1] { '\0' }));
            keys.RemoveRange(keys.Count - 2, 2);
            return keys;
        }
        /// <summary>
        /// Reads one value into a 1024-character buffer and keeps the text before the first null.
        /// When the key is missing, the API returns the supplied default.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string lpReturnValue = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, lpReturnValue, 1024, iniFile);
            string returnValue = lpReturnValue;
            return returnValue.Split(new char[1] { '\0' })[0];
        }

        /// <summary>
        /// The number box is kept from being typed into, like the name box.
        /// </summary>
        private void tbNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The edit-flag box is kept from being typed into, like the name box.
        /// </summary>
        private void tbEditabile_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Any change of selection, including clearing it, reloads the edit boxes.
        /// </summary>
        private void tlvParametri_SelectedIndexChanged(object sender, EventArgs e)
        {
            PrenesiVrednostiIzTabele();
        }
        /// <summary>
        /// Copies the selected row into the edit boxes and sets up editing. A parameter row (five
        /// cells) fills the number, name, value, edit flag and type, and enables Change only for
        /// rows marked "+". It also records iBrParametra and sizes tbValue.MaxLength to the longest
        /// decimal text of the type, for example 3 for Uchar ("255") and 11 for Slong
        /// ("-2147483648"). Group and option rows clear the boxes and disable Change. With nothing
        /// selected, indeksiItem[0] throws, and the empty catch leaves the boxes as they were.
        /// </summary>
        private void PrenesiVrednostiIzTabele()
        {
            try
            {
                indeksiItem = tlvParametri.SelectedItems;

                TLVitem = indeksiItem[0];
                if (TLVitem.SubItems.Count == 5)
                {
                    tbNumber.Text = TLVitem.SubItems[0].Text;
                    tbParameter.Text = TLVitem.SubItems[1].Text;
                    tbValue.Text = TLVitem.SubItems[2].Text;
                    if (TLVitem.SubItems[3].Text == "-")
                    {
                        btnSetValue.Enabled = false;
                        tbValue.BackColor = SystemColors.Control;
                    }
                    else
                    {
                        btnSetValue.Enabled = true;
                        tbValue.BackColor = System.Drawing.SystemColors.Window;
                    }
                    tbEditabile.Text = TLVitem.SubItems[3].Text;
                    tbType.Text = TLVitem.SubItems[4].Text;
                    iBrParametra = Int32.Parse(TLVitem.SubItems[0].Text);
                    // A value of "-" marks a value the user may not type into; bHandled makes
                    // tbValue_KeyPress drop every key.
                    if (TLVitem.SubItems[2].Text == "-")
                    {
                        bHandled = true;
                    }
                    else
                    {
                        bHandled = false;
                        // Types not listed here, such as Char[], keep the MaxLength set for the
                        // previous selection.
                        if (TLVitem.SubItems[4].Text == "Uchar")
                        {
                            tbValue.MaxLength = 3;
                        }
                        if (TLVitem.SubItems[4].Text == "Schar")
                        {
                            tbValue.MaxLength = 4;
                        }
                        if (TLVitem.SubItems[4].Text == "IPAddress")
                        {
                            tbValue.MaxLength = 15;
                        }
                        if (TLVitem.SubItems[4].Text == "Uint")
                        {
                            tbValue.MaxLength = 5;
                        }
                        if (TLVitem.SubItems[4].Text == "Sint")
                        {
                            tbValue.MaxLength = 6;
                        }
                        if (TLVitem.SubItems[4].Text == "Ulong")
                        {
                            tbValue.MaxLength = 10;
                        }
                        if (TLVitem.SubItems[4].Text == "Slong")
                        {
                            tbValue.MaxLength = 11;
                        }
                        if (TLVitem.SubItems[4].Text == "String")
                        {
                            tbValue.MaxLength = 15;
                        }
                        if (TLVitem.SubItems[4].Text == "Time")
                        {
                            tbValue.MaxLength = 18;
                        }
                    }
                }
                else
                {
                    tbNumber.Text = "";
                    tbParameter.Text = "";
                    tbValue.Text = "";
                    btnSetValue.Enabled = false;
                    tbValue.BackColor = System.Drawing.SystemColors.Control;
                    tbEditabile.Text = "";
                    tbType.Text = "";
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Handler of the "Save using template" button. It lets the user pick an Excel template,
        /// stores the file in ExcelFajl and its folder in Zadnjifolder, then reads the device and
        /// fills the template through UpamtiuExcelFajl. An exception raised during the read lands
        /// in the catch, which closes the wait dialog if one exists and shows the message.
        /// </summary>
        private void btnBrowseTemplateFile_Click(object sender, EventArgs e)
        {
            DialogResult r;
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;
                ofd.DefaultExt = "xls";
                ofd.FileName = "";
                ofd.Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls|Microsoft Excel file (2007-2010)(*.xlsx)|*.xlsx";
                ofd.FilterIndex = 1;
                if ((Zadnjifolder.Length > 0))
                {
                    ofd.InitialDirectory = Zadnjifolder;
                }
                else
                {
                    ofd.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                ofd.ValidateNames = true;
                ofd.Title = "Open file...";
                r = ofd.ShowDialog(this);
                if ((r == DialogResult.OK))
                {
                    Cursor currentcur = this.Cursor;
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        Zadnjifolder = Path.GetDirectoryName(ofd.FileName);
                        ExcelFajl = ofd.FileName;
                        UpamtiuExcelFajl();
                    }
                    catch (Exception ex)
                    {
                        // dzc is null only until the first wait dialog has been created in this
                        // form.
                        if (dzc != null)
                        {
                            IskljuciDijalog(dzc);
                        }
                        MessageBox.Show(ex.Message, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        
                    }
                    finally
                    {
                        this.Cursor = currentcur;
                    }
                }
        }

        /// <summary>
        /// Runs the same checks and read as UpamtiuExcelFajl, except that a non-empty IP address
        /// leads straight to the read in either connection mode.
        /// </summary>
        private void btnSaveToFile_Click(object sender, EventArgs e)
        {
            if (ExcelFajl.Length == 0)
            {
                MessageBox.Show(sSpecifyExcelFile, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!File.Exists(ExcelFajl))
            {
                MessageBox.Show(sExcelFileDontExist, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (Properties.Settings.Default.IPAddress.Length > 0)
            {
                PokreniDijalogZaCekanje();
                LoadValues();
            }

            else if (Properties.Settings.Default.bEthernet)
            {
                if (Properties.Settings.Default.IPAddress.Length > 0)
                {
                    PokreniDijalogZaCekanje();
                    LoadValues();
                }
                else
                {
                    MessageBox.Show(sSpecifyIPAddress, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                PokreniDijalogZaCekanje();
                LoadValues();
            }
        }
        /// <summary>
        /// Shows the wait dialog without blocking and paints it at once with Refresh. LoadValues
        /// then keeps this same thread busy, so no paint messages are handled in the meantime.
        /// </summary>
        private void PokreniDijalogZaCekanje()
        {
            dzc = new DijalogZaCekanje();
            dzc.pf = this;
            dzc.Show();
            dzc.Refresh();
        }

        /// <summary>
        /// Closes the wait dialog on the thread that owns it. From another thread the call is
        /// passed with Invoke and runs this method again there. The list-box and form helpers below
        /// follow the same pattern.
        /// </summary>
        private delegate void IskljuciDijalogDelegate(DijalogZaCekanje field);
        private void IskljuciDijalog(DijalogZaCekanje field)
        {
            if (field.InvokeRequired)
            {
                IskljuciDijalogDelegate d = new IskljuciDijalogDelegate(IskljuciDijalog);
                field.Invoke(d, new object[] { field });
            }
            else
            {
                field.Close();
            }
        }

        /// <summary>
        /// Empties the wait dialog's report list on its owning thread.
        /// </summary>
        private delegate void OcistiListBoxReportDelegate(ListBox field);
        private void OcistiListBoxReport(ListBox field)
        {
            if (field.InvokeRequired)
            {
                OcistiListBoxReportDelegate d = new OcistiListBoxReportDelegate(OcistiListBoxReport);
                field.Invoke(d, new object[] { field });
            }
            else
            {
                field.Items.Clear();
            }
        }

        /// <summary>
        /// Adds one line to the report list. LoadValues and WriteToExcelSheet follow each call with
        /// SelektujItemuListBoxReport on the last index, so the newest line stays selected.
        /// </summary>
        private delegate void DodajuListBoxReportDelegate(ListBox field, string item);
        private void DodajuListBoxReport(ListBox field, string item)
        {
            if (field.InvokeRequired)
            {
                DodajuListBoxReportDelegate d = new DodajuListBoxReportDelegate(DodajuListBoxReport);
                field.Invoke(d, new object[] { field, item });
            }
            else
            {
                field.Items.Add(item);
            }
        }

        private delegate void SelektujItemuListBoxReportDelegate(ListBox field, int index);
        private void SelektujItemuListBoxReport(ListBox field, int index)
        {
            if (field.InvokeRequired)
            {
                SelektujItemuListBoxReportDelegate d = new SelektujItemuListBoxReportDelegate(SelektujItemuListBoxReport);
                field.Invoke(d, new object[] { field, index });
            }
            else
            {
                field.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Repaints a list box on its owning thread.
        /// </summary>
        private delegate void OsveziListBoxReportDelegate(ListBox field);
        private void OsveziListBoxReport(ListBox field)
        {
            if (field.InvokeRequired)
            {
                OsveziListBoxReportDelegate d = new OsveziListBoxReportDelegate(OsveziListBoxReport);
                field.Invoke(d, new object[] { field });
            }
            else
            {
                field.Refresh();
            }
        }
        /// <summary>
        /// Shows the wait dialog on its owning thread.
        /// </summary>
        private delegate void PrikaziFormuDelegate(DijalogZaCekanje field);
        private void PrikaziFormu(DijalogZaCekanje field)
        {
            if (field.InvokeRequired)
            {
                PrikaziFormuDelegate d = new PrikaziFormuDelegate(PrikaziFormu);
                field.Invoke(d, new object[] { field });
            }
            else
            {
                field.Show();
            }
        }
        /// <summary>
        /// Reads the full parameter list and every table from the device, then writes them into the
        /// template through WriteToExcelSheet. Tables are found among the parameters by name. A
        /// parameter whose name contains "Table:" holds the table address in hex, the next two hold
        /// the row length and row count, and the run of "Tpar...:" parameters after them describes
        /// the table. Each table is read in packets of at most iPacketSize bytes. Its bytes are
        /// kept only when every packet got a valid reply. dzc must already exist.
        /// </summary>
        private void LoadValues()
        {
            OcistiListBoxReport(dzc.lbReport);
            sTableNames.Clear();
            iStartingAddresses.Clear();
            iRowLenghts.Clear();
            iRowNumbers.Clear();
            sTparNamesTables.Clear();
            sTparValuesTables.Clear();
            sTparTypesTables.Clear();
            bDataTables.Clear();
            boolTableReadSuccesses.Clear();
            


                // A fresh Parametri object replaces the one behind the tree, so later refreshes,
                // saves and edits all use this read.
                parametri = new Parametri();
                parametri.DeviceIPAddress = Properties.Settings.Default.IPAddress;

                DodajuListBoxReport(dzc.lbReport, "Reading parameters...");
                SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);


                bool ok = parametri.OcitajParametre();

                if (ok)
                {
                    DodajuListBoxReport(dzc.lbReport, "Parameters successfully read");
                    SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

                    iPacketSize = 246;
                    string sHelp = parametri.VrednostParametra("Max packet size");
                    if (sHelp != null)
                    {
                        // The device's maximum packet size includes 9 bytes of framing, which are
                        // subtracted to get the payload limit.
                        iPacketSize = Int32.Parse(sHelp) - 9;
                    }

                    //pronadji sve tabele
                    List<int> iOffsetUredjaja = new List<int>();
                    int iBrojParametara = parametri.UkupnoParametara();

                    for (int i = 0; i < iBrojParametara; i++)
                    {
                        if (parametri.ImeParametra(i).Contains("Table:"))
                        {
                            sTableNames.Add(parametri.ImeParametra(i));
                            iOffsetUredjaja.Add(i);
                            // The table address is stored in the parameter value as hex text.
                            int iAdresa = Int32.Parse(parametri.VrednostParametra(i), System.Globalization.NumberStyles.HexNumber);
                            iStartingAddresses.Add(iAdresa);
                        }
                    }

                    bool bOpenPortOk = true;


                    if (Properties.Settings.Default.bEthernet) //otvori TCP/IP port
                    {
                        bytes = 0;

                        stream = null;
                        try
                        {
                            // Connects to the device on the fixed TCP port 51200. Any failure
                            // closes the wait dialog, reports the address and skips every table
                            // read.
                            tcpclient = new TcpClient(Properties.Settings.Default.IPAddress, 51200);
                            stream = tcpclient.GetStream();
                            stream.ReadTimeout = iTCPTimeout;
                        }
                        catch
                        {
                            bOpenPortOk = false;
                            IskljuciDijalog(dzc);
                            MessageBox.Show(sCantConnecttoTCPPort+" "+Properties.Settings.Default.IPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    if (!Properties.Settings.Default.bEthernet) //otvori com port
                    {
                        // An already open port is reused with its current settings. Otherwise the
                        // port is set to 8 data bits, one stop bit, no parity, and the saved port
                        // name and baud rate.
                        if (!SerijskaKom.comport.IsOpen)
                        {
                            SerijskaKom.comport.DataBits = 8;
                            SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                            SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
                            SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                            SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;
                            try
                            {
                                SerijskaKom.comport.Open();
                            }
                            catch
                            {
                                MessageBox.Show(sComPortAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                        // Checked after the open attempt, so that a failed open or a port that is
                        // still closed for any other reason stops the table reads. The message
                        // appears after the wait dialog closes.
                        if (!SerijskaKom.comport.IsOpen)
                        {
                            DodajuListBoxReport(dzc.lbReport, sCantOpenCOMPort);
                            SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                            bOpenPortOk = false;
                            IskljuciDijalog(dzc);
                            MessageBox.Show(sCantOpenCOMPort + " " + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }


                    //prebaci tabele i parametre

                    if (bOpenPortOk)
                    {

                        for (int iTableNumber = 0; iTableNumber < sTableNames.Count; iTableNumber++)
                        {
                            DodajuListBoxReport(dzc.lbReport, "Reading " + sTableNames[iTableNumber]);
                            SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

                            // The two parameters straight after a table parameter hold its row
                            // length and row count as decimal text.
                            iRowLenghts.Add(Int32.Parse(parametri.VrednostParametra(iOffsetUredjaja[iTableNumber] + 1)));
                            iRowNumbers.Add(Int32.Parse(parametri.VrednostParametra(iOffsetUredjaja[iTableNumber] + 2)));
                            List<String> sHelp1 = new List<string>();
                            List<String> sHelp2 = new List<string>();
                            List<String> sHelp3 = new List<string>();
                            int j = iOffsetUredjaja[iTableNumber] + 3;
                            int F3brojaca = 0;
                            // Collects the consecutive parameters whose names contain both "Tpar"
                            // and ":". The first parameter with another name, or the end of the
                            // list, ends the table's description.
                            while (j < iBrojParametara && (parametri.ImeParametra(j).Contains("Tpar") && parametri.ImeParametra(j).Contains(":")))
                            {
                                sHelp1.Add(parametri.ImeParametra(j));
                                sHelp2.Add(parametri.VrednostParametra(j));
                                sHelp3.Add(parametri.parametar[j].Tip);
                                j++;
                                F3brojaca++;
                            }
                            sTparNamesTables.Add(sHelp1);
                            sTparValuesTables.Add(sHelp2);
                            sTparTypesTables.Add(sHelp3);
                            bool bAdressOk = true;
                            // The part of the address above 16 bits selects the memory kind: 255
                            // gives iMem 0, 240 gives 1, and 1 gives 2. Any other value leaves -1
                            // and command 0. For example, address 0xFF1234 divides to 255, so
                            // command 3 is used, and the address sent becomes 0x1234 after the %=
                            // below.
                            int iMem = -1; //0-flash,1-eeprom,2-sram
                            if (iStartingAddresses[iTableNumber] / 65536 == 255) iMem = 0;
                            if (iStartingAddresses[iTableNumber] / 65536 == 240) iMem = 1;
                            if (iStartingAddresses[iTableNumber] / 65536 == 1) iMem = 2;
                            if (iStartingAddresses[iTableNumber] != -1)
                            {
                                bAdressOk = true;
                                // Only the low 16 bits are kept, because SOHbyte puts the address
                                // into two bytes.
                                iStartingAddresses[iTableNumber] %= 65536;
                            }
                            if (bAdressOk)
                            {
                                // The table's size is the row length times the row count, and n is
                                // the number of packets. With 20 rows of 30 bytes, 600 bytes need
                                // n = ceil(600 / 246) = 3 requests, of 246, 246 and 108 bytes, at
                                // addresses start, start + 246 and start + 492.
                                byte[] bData = new byte[iRowLenghts[iTableNumber] * iRowNumbers[iTableNumber]];
                                int n = (int)Math.Ceiling((decimal)bData.Length / iPacketSize);
                                int iCmd = 0;
                                if (iMem == 0) iCmd = 3;
                                if (iMem == 1) iCmd = 4;
                                if (iMem == 2) iCmd = 6;
                                bNoAnswer = false;
                                bool bTabelaNepotpuna = false;
                                for (int i = 0; i < n; i++)
                                {
                                    int iTmpLen = 0;
                                    byte[] tmpbyte = null;
                                    // Only the last packet can be short; its length is whatever
                                    // remains after the full packets. Each request's payload is
                                    // just the wanted byte count in two bytes, high first.
                                    if (i == n - 1)
                                    {
                                        iTmpLen = bData.Length - i * iPacketSize;
                                        byte[] sohlen1 = new byte[2];
                                        sohlen1[0] = (byte)(iTmpLen / 256);
                                        sohlen1[1] = (byte)(iTmpLen % 256);
                                        tmpbyte = SOHbyte(iCmd, iStartingAddresses[iTableNumber] + i * iPacketSize, sohlen1);
                                    }
                                    else
                                    {
                                        iTmpLen = iPacketSize;
                                        byte[] sohlen1 = new byte[2];
                                        sohlen1[0] = (byte)(iPacketSize / 256);
                                        sohlen1[1] = (byte)(iPacketSize % 256);
                                        tmpbyte = SOHbyte(iCmd, iStartingAddresses[iTableNumber] + i * iPacketSize, sohlen1);
                                    }
                                    if (Properties.Settings.Default.bEthernet) // za TCP/IP port
                                    {
                                        try
                                        {
                                            // Read can return fewer bytes than asked for, so the
                                            // loop keeps filling the rest of the buffer until it
                                            // is full or Read returns 0 when the connection
                                            // closes.
                                            stream.Write(tmpbyte, 0, tmpbyte.Length);
                                            // The reply buffer is sized to the full expected reply
                                            // (payload + 9). When the read completes, the length test
                                            // below passes by construction, and acceptance rests on ValidSOH.
                                            bOcitaj = new byte[iTmpLen + 9];
                                            bytes = 0;
                                            int iProcitano = 1;
                                            while (bytes < bOcitaj.Length && iProcitano > 0)
                                            {
                                                iProcitano = stream.Read(bOcitaj, bytes, bOcitaj.Length - bytes);
                                                bytes += iProcitano;
                                            }
                                        }
                                        catch (IOException)
                                        {
                                            // A timeout or socket error during the exchange leaves
                                            // an empty reply, which fails the check below and
                                            // marks the table incomplete.
                                            bOcitaj = new byte[0];
                                        }
                                    }
                                    if (!Properties.Settings.Default.bEthernet) // za com port
                                    {
                                        bOcitaj = new byte[0];
                                        // Serial exchange: the request is sent up to 8 times.
                                        // After each send, the code waits for the write buffer to
                                        // drain, then polls up to 10 times at 100 ms for the full
                                        // reply length, so one attempt waits about a second. An
                                        // attempt whose reply does not fully arrive counts as
                                        // failed, and the first complete one ends the loop.
                                        if (SerijskaKom.comport.IsOpen)
                                        {
                                            bNoAnswer = true;
                                            int l = 0;
                                            while (bNoAnswer && l < 8)
                                            {
                                                SerijskaKom.comport.Write(tmpbyte, 0, tmpbyte.Length);
                                                do
                                                {
                                                } while (SerijskaKom.comport.BytesToWrite > 0);
                                                int j1;
                                                for (j1 = 0; SerijskaKom.comport.BytesToRead < iTmpLen + 9 & j1 < 10; j1++)
                                                {
                                                    Thread.Sleep(100);
                                                }
                                                if (j1 >= 10)
                                                    l++;
                                                else
                                                    bNoAnswer = false;
                                            }
                                            // Whatever has arrived is read, even after all
                                            // attempts failed, so a short or overlong reply
                                            // reaches the length check below and is rejected
                                            // there.
                                            if (SerijskaKom.comport.BytesToRead > 0)
                                            {
                                                bOcitaj = new byte[SerijskaKom.comport.BytesToRead];
                                                SerijskaKom.comport.Read(bOcitaj, 0, bOcitaj.Length);
                                            }
                                        }
                                    }

                                    // The reply's payload starts after the 7-byte header and is
                                    // copied to this packet's offset in bData, i * iPacketSize.
                                    if (bOcitaj.Length == iTmpLen + 9 && ValidSOH(bOcitaj))
                                    {
                                        byte[] bTmp = new byte[iTmpLen];
                                        for (int k = 0; k < bTmp.Length; k++)
                                        {
                                            bTmp[k] = bOcitaj[k + 7];
                                        }
                                        bTmp.CopyTo(bData, i * iPacketSize);
                                    }
                                    else
                                    {
                                        // A bad packet does not stop the loop. The remaining
                                        // packets are still requested, and the table is stored as
                                        // failed afterwards.
                                        bNoAnswer = true;
                                        bTabelaNepotpuna = true;
                                    }
                                }//end for int i

                                // boolTableReadSuccesses and bDataTables each get one entry per
                                // table; a table whose packets did not all pass is stored as null.
                                if (!bNoAnswer && !bTabelaNepotpuna)
                                {
                                    //sada memorisi ocitane tabele u listu
                                    bDataTables.Add(bData);
                                    boolTableReadSuccesses.Add(true);
                                }
                                else
                                {
                                        boolTableReadSuccesses.Add(false);
                                        bDataTables.Add(null);
                                        DodajuListBoxReport(dzc.lbReport, "Can't read table: " + sTableNames[iTableNumber]);
                                        SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                                }
                            }
                            else
                            {
                                DodajuListBoxReport(dzc.lbReport, "Can't read table: " + sTableNames[iTableNumber]);
                                SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                            }
                        }

                        // The connection is closed once, after all tables, so every table shares
                        // one TCP session or one opening of the serial port.
                        if (Properties.Settings.Default.bEthernet)
                        {
                            try
                            {
                                tcpclient.Close();
                            }
                            catch
                            {
                                MessageBox.Show(sCantCloseTCPPort+" "+Properties.Settings.Default.IPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                        if (!Properties.Settings.Default.bEthernet)
                        {
                            if (SerijskaKom.comport.IsOpen)
                            {
                                SerijskaKom.comport.Close();
                                while (SerijskaKom.comport.IsOpen)
                                {
                                    // wait for port to close 
                                }
                            }
                        }
                        // WriteToExcelSheet handles its own errors once Excel has started. An
                        // exception that reaches this catch, such as one raised while starting
                        // Excel, is reported as Excel not being installed.
                        try
                        {
                            WriteToExcelSheet();
                        }
                        catch
                        {
                            IskljuciDijalog(dzc);
                            MessageBox.Show(sExcel2003OrNewerMustBeInstalled, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                    // The parameter read failed. The wait dialog is closed before the messages
                    // appear, and each flag that was set gets its own message.
                    IskljuciDijalog(dzc);                    
                    if (parametri.bNoParameters)
                    {
                        MessageBox.Show(sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (parametri.bComPortAlreadyUsed)
                    {
                        MessageBox.Show(sComPortAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (parametri.bCantOpenPort)
                    {
                        MessageBox.Show(sCantOpenPort + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (parametri.bCantOpenSocket)
                    {
                        MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (parametri.bNoActiveEthernetInterface)
                    {
                        MessageBox.Show(sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
        }
        /// <summary>
        /// Fills the template in ExcelFajl with the last read and saves it under a name the user
        /// picks. It rewrites the Parameters sheet the way WriteParameterstoExcelFile does. It then
        /// gives each table its own sheet, with the Tpar rows at the top and the table's bytes
        /// directly below them: one byte per cell, one table row per sheet row. The save dialog is
        /// prefilled with the template name plus a timestamp.
        /// </summary>
        private void WriteToExcelSheet()
        {
            bSuccess = false;
            string sFilename = null;

            Excel.Application xlApp = new Excel.Application();
            string filename = ExcelFajl;

            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            Excel.Workbook wb = null;
            Excel.Sheets wss = null;
            Excel.Worksheet ws = null;

            try
            {
            wb = xlApp.Workbooks.Open(filename, 0,
                 Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                 Type.Missing,
                 Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            // Automatic recalculation is switched off while cells are written, and the workbook is
            // recalculated once when it is saved.
            xlApp.Calculation = Excel.XlCalculation.xlCalculationManual;
            xlApp.CalculateBeforeSave = true;

            wss = wb.Worksheets;
                string sTableParameters = "";

                DodajuListBoxReport(dzc.lbReport, "Writing parameters...");
                SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

                sTableParameters = "Parameters";
                for (int j = 1; j <= wss.Count; j++)
                {
                    ws = (Excel.Worksheet)wss[j];
                    if (ws.Name.ToUpper() == sTableParameters.ToUpper())
                    {
                        break;
                    }
                }
                if (ws.Name.ToUpper()!=sTableParameters.ToUpper())
                {
                    ws = (Excel.Worksheet)wss.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    ws.Name = sTableParameters;
                }
                ws.Cells.ClearContents();

                object[,] data1 = new object[1 + parametri.UkupnoParametara(), 20];
                data1[0, 0] = "Number";
                data1[0, 1] = "Name";
                data1[0, 2] = "Group";
                data1[0, 3] = "Editable";
                data1[0, 4] = "Type";
                data1[0, 5] = "Value";

                for (int k = 0; k < parametri.UkupnoParametara(); k++)
                {
                    data1[1 + k, 0] = parametri.parametar[k].RedniBroj;
                    data1[1 + k, 1] = parametri.parametar[k].Ime;
                    data1[1 + k, 2] = parametri.parametar[k].Grupa;
                    data1[1 + k, 3] = parametri.parametar[k].Promenljiv.ToString();
                    data1[1 + k, 4] = parametri.parametar[k].Tip;
                    if (parametri.parametar[k].Tip == "Char[]")
                    {
                        for (int i = 0; i < parametri.parametar[k].Vrednost.Length / 2; i++)
                        {
                            data1[1 + k, 5 + i] = Int32.Parse(parametri.parametar[k].Vrednost.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                        }
                        continue;
                    }
                    data1[1 + k, 5] = parametri.parametar[k].Vrednost;
                }

                Excel.Range range1 = ws.get_Range(ws.Cells[1, 1], ws.Cells[1 + parametri.UkupnoParametara(), 20]);
                range1.Value2 = data1;

                ws.Columns.AutoFit();

                //sada upisi tabele
                for (int i = 0; i < sTableNames.Count; i++)
                {
                    // The sheet name is the text after "Table:", with the characters Excel does
                    // not allow in sheet names (: \ / ? * [ ]) replaced by '_', so "Table:A/B"
                    // gives a sheet named "A_B".
                    int j = sTableNames[i].IndexOf("Table:");
                    sTableParameters = sTableNames[i].Substring(j + 6);
                    if (sTableParameters.Contains(":")) sTableParameters = sTableParameters.Replace(':', '_');
                    if (sTableParameters.Contains("\\")) sTableParameters = sTableParameters.Replace('\\', '_');
                    if (sTableParameters.Contains("/")) sTableParameters = sTableParameters.Replace('/', '_');
                    if (sTableParameters.Contains("?")) sTableParameters = sTableParameters.Replace('?', '_');
                    if (sTableParameters.Contains("*")) sTableParameters = sTableParameters.Replace('*', '_');
                    if (sTableParameters.Contains("[")) sTableParameters = sTableParameters.Replace('[', '_');
                    if (sTableParameters.Contains("]")) sTableParameters = sTableParameters.Replace(']', '_');

                    DodajuListBoxReport(dzc.lbReport, "Writing tables: " + sTableParameters);
                    SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);

                    for (int k = 1; k <= wss.Count; k++)
                    {
                        ws = (Excel.Worksheet)wss[k];
                        if (ws.Name.ToUpper() == sTableParameters.ToUpper())
                        {
                            break;
                        }
                    }
                    // An existing sheet with that name is cleared and reused; otherwise a new
                    // sheet is added.
                    if (ws.Name.ToUpper() != sTableParameters.ToUpper())
                    {
                        ws = (Excel.Worksheet)wss.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        ws.Name = sTableParameters;
                    }
                    else
                    {
                        ws.Cells.ClearContents();
                    }

                    List<String> sImenaTparametara = sTparNamesTables[i];
                    List<String> sVrednostTparametara = sTparValuesTables[i];
                    List<String> sTipoviTparametara = sTparTypesTables[i];

                    int iRowCounter = 0;

                    // One row per Tpar parameter, 16 columns wide. Column 1 holds the name without
                    // its first six characters, and column 2 holds the value. A Char[] value
                    // instead puts one decimal byte per cell from column 2 on, with room for 15
                    // bytes. A name such as "Tpar1:Gain" is shown as "Gain".
                    object[,] data2 = new object[sImenaTparametara.Count, 16];
                    for (int j1 = 0; j1 < sImenaTparametara.Count; j1++)
                    {
                        // j1 and iRowCounter advance together, so iRowCounter both indexes the
                        // lists and ends up as the row count.
                        data2[iRowCounter, 0] = sImenaTparametara[iRowCounter].Substring(6);
                        if (sTipoviTparametara[iRowCounter] != "Char[]")
                        {
                            data2[iRowCounter, 1] = sVrednostTparametara[iRowCounter];
                        }
                        else
                        {
                            for (int j2 = 0; j2 < sVrednostTparametara[iRowCounter].Length / 2; j2++)
                            {
                                data2[iRowCounter, 1 + j2] = Int32.Parse(sVrednostTparametara[iRowCounter].Substring(j2 * 2, 2), System.Globalization.NumberStyles.HexNumber);
                            }
                        }
                        iRowCounter++;
                    }

                    // With no Tpar rows, nothing is written here, and the table bytes start in row
                    // 1.
                    if (iRowCounter > 0)
                    {
                        Excel.Range range2 = ws.get_Range(ws.Cells[1, 1], ws.Cells[iRowCounter, 16]);
                        range2.Value2 = data2;
                    }

                    //sada upisi data;
                    if (boolTableReadSuccesses[i])
                    {
                        // Reached only for tables whose packets all passed; failed tables keep
                        // only their Tpar rows. Byte (m - 1) * rowLength + (m1 - 1) goes to row m,
                        // column m1 below the Tpar rows. With rows of 30 bytes, sheet row
                        // iRowCounter + 2, column 1 holds byte 30.
                        byte[] bTable = bDataTables[i];
                        data2 = new object[iRowNumbers[i], iRowLenghts[i]];

                        for (int m = 1; m <= iRowNumbers[i]; m++)
                        {
                            for (int m1 = 1; m1 <= iRowLenghts[i]; m1++)
                            {
                                data2[m - 1, m1 - 1] = bTable[(m - 1) * iRowLenghts[i] + m1 - 1];
                            }
                        }

                        Excel.Range range2 = ws.get_Range(ws.Cells[1 + iRowCounter, 1], ws.Cells[iRowNumbers[i] + iRowCounter, iRowLenghts[i]]);
                        range2.Value2 = data2;

                        ws.Columns.AutoFit();
                    }
                }
                string sDateTimeFormat = "yyyyMMdd_HHmmss";
                string sSnimiTrenutniDateTime = DateTime.Now.ToString(sDateTimeFormat);
                // The suggested name drops the template's last four characters and adds "_", the
                // current time as yyyyMMdd_HHmmss, and ".xls", so "Template.xls" becomes
                // "Template_" followed by the timestamp and ".xls".
                string sFileExtension = ExcelFajl.Substring(0, ExcelFajl.Length - 4);
                sFilename = sFileExtension + "_" + sSnimiTrenutniDateTime + ".xls";

                SaveFileDialog sfd = new SaveFileDialog();
                sfd.AddExtension = true;
                sfd.CheckFileExists = false;
                sfd.CheckPathExists = true;
                sfd.DefaultExt = "xls";
                sfd.FileName = sFilename;
                sfd.Filter = "Excel file (*.xls)|*.xls";
                sfd.FilterIndex = 1;
                if ((Zadnjifolder.Length > 0))
                {
                    sfd.InitialDirectory = Zadnjifolder;
                }
                else
                {
                    sfd.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                sfd.OverwritePrompt = true;
                sfd.ValidateNames = true;
                sfd.Title = "Save As...";
                DialogResult r = sfd.ShowDialog(this);
                if (r == DialogResult.OK)
                {
                    Cursor currentcur = this.Cursor;
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;

                        Zadnjifolder = Path.GetDirectoryName(sfd.FileName);
                        string sExt = Path.GetExtension(sfd.FileName);

                        sFilename = sfd.FileName;
                        // Saved in the older .xls format whatever extension was typed.
                        wb.SaveAs(sFilename, Excel.XlFileFormat.xlWorkbookNormal, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                        bSuccess = true;

                        DodajuListBoxReport(dzc.lbReport, sDataSuccessfullyWrittenToExcelFile);
                        SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                        MessageBox.Show(sDataSuccessfullyWrittenToExcelFile + ": " + sFilename, sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch
                    {
                        // A failed SaveAs passes on to the outer catch, which logs and reports it;
                        // the cursor is restored first.
                        throw;
                    }
                    finally
                    {
                        this.Cursor = currentcur;
                    }
                }
                else
                {
                    // Cancelling the dialog only logs that nothing was written.
                    DodajuListBoxReport(dzc.lbReport, sDataNOTWrittenToExcelFile);
                    SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                }
            }
            catch
            {
                DodajuListBoxReport(dzc.lbReport, sDataNOTWrittenToExcelFile);
                SelektujItemuListBoxReport(dzc.lbReport, dzc.lbReport.Items.Count - 1);
                MessageBox.Show(sDataNOTWrittenToExcelFile, sFailure, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Cleanup always closes the wait dialog and quits Excel. Only after a successful
                // save is the user asked to open the file, which starts a separate, visible Excel
                // instance that this method does not quit. The culture is restored last.
                IskljuciDijalog(dzc);

                xlApp.Quit();

                if (wss != null) releaseObject(wss);
                if (wb != null) releaseObject(wb);
                releaseObject(xlApp);

                if (bSuccess)
                {
                    DialogResult r = MessageBox.Show(sDoYouWantToOpenExcelFile + ": " + sFilename + "?", sOpenFile, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (r == DialogResult.Yes)
                    {
                        xlApp = new Excel.Application();
                        xlApp.Visible = true;

                        wb = xlApp.Workbooks.Open(sFilename, 0, false, 5, "", "", false,
                            Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);
                    }
                }
                System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }
        /// <summary>
        /// Checks a reply frame laid out like SOHbyte's. It needs at least 9 bytes, the same lead
        /// byte, and a length field in bytes 3 and 4 equal to the total length minus 9. The last
        /// two bytes must equal the sum of all earlier bytes modulo 65536. For an 11-byte reply,
        /// bytes 3 and 4 must be 0 and 2, and if the first nine bytes sum to 1000, the last two
        /// must be 3 and 232.
        /// </summary>
        private bool ValidSOH(byte[] ulaz)
        {
            bool izlaz = true;
            if (ulaz.Length >= 9 && ulaz[0] == 209)
            {
                int iDuzinaUlaza = ulaz[3] * 256 + ulaz[4];
                if (iDuzinaUlaza == ulaz.Length - 9)
                {
                    int crc = 0;
                    for (int i = 0; i < ulaz.Length - 2; i++)
                    {
                        crc += ulaz[i];
                    }
                    int crc2 = ulaz[ulaz.Length - 2] * 256 + ulaz[ulaz.Length - 1];
                    crc %= 65536;
                    if (crc != crc2)
                    {
                        izlaz = false;
                    }
                }
                else
                {
                    izlaz = false;
                }
            }
            else
            {
                izlaz = false;
            }
            return izlaz;
        }

        /// <summary>
        /// Writes the same columns as the Excel export, one CSV row per parameter after a header
        /// row. Char[] values become one decimal byte per field, so a row can have more than six
        /// fields. RestoreParametersFromCSV accepts this layout.
        /// </summary>
        private void UpisiUCSVFajl(string sFajl)
        {
            ReadWriteCsv.CsvFileWriter sw = new ReadWriteCsv.CsvFileWriter(sFajl);
            ReadWriteCsv.CsvRow r;
            List<String> pom;

            pom = new List<string>();
            pom.Add("Number");
            pom.Add("Name");
            pom.Add("Group");
            pom.Add("Editable");
            pom.Add("Type");
            pom.Add("Value");
            r = new ReadWriteCsv.CsvRow();
            r.AddRange(pom);
            sw.WriteRow(r);
            int i;
            for (int j = 0; j < parametri.UkupnoParametara(); j++)
            {
                pom = new List<string>();
                pom.Add(parametri.parametar[j].RedniBroj.ToString());
                pom.Add(parametri.parametar[j].Ime);
                pom.Add(parametri.parametar[j].Grupa);
                pom.Add(parametri.parametar[j].Promenljiv.ToString());
                pom.Add(parametri.parametar[j].Tip);
                if (parametri.parametar[j].Tip != "Char[]")
                {
                    pom.Add(parametri.parametar[j].Vrednost);
                }
                else
                {
                    for (i = 0; i < parametri.parametar[j].Vrednost.Length / 2; i++)
                    {
                        pom.Add(Int32.Parse(parametri.parametar[j].Vrednost.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber).ToString());
                    }
                }
                r = new ReadWriteCsv.CsvRow();
                r.AddRange(pom);
                sw.WriteRow(r);
            }
            sw.Close();
        }

        /// <summary>
        /// Asks for confirmation before any file is chosen or any value is sent.
        /// </summary>
        private void btnRestoreParametersFromFile_Click(object sender, EventArgs e)
        {
            DialogResult dlgRes = MessageBox.Show(sRestoreParametersFromFile, sRestoreParametersFromFileCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dlgRes == System.Windows.Forms.DialogResult.Yes)
            {
                OpenFiletoRestoreParameters();
            }
        }
        /// <summary>
        /// Lets the user pick a saved file and restores from it. .csv goes to
        /// RestoreParametersFromCSV, and every other extension goes to RestoreParametersFromExcel.
        /// The wait cursor is shown around the restore.
        /// </summary>
        private void OpenFiletoRestoreParameters()
        {
            DialogResult r;
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;
                ofd.DefaultExt = "xls";
                ofd.FileName = "Parameters";
                ofd.Filter = "Microsoft Excel file ('97-2003)(*.xls)|*.xls|Microsoft Excel file (2007-2010)(*.xlsx)|*.xlsx|Comma separated values file (*.csv)|*.csv";
                ofd.FilterIndex = 1;
                if ((Zadnjifolder.Length > 0))
                {
                    ofd.InitialDirectory = Zadnjifolder;
                }
                else
                {
                    ofd.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                ofd.ValidateNames = true;
                ofd.Title = "Open File...";
                r = ofd.ShowDialog(this);
                if ((r == DialogResult.OK))
                {
                    Cursor currentcur = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    Zadnjifolder = Path.GetDirectoryName(ofd.FileName);

                    switch (Path.GetExtension(ofd.FileName))
                    {
                        case ".xls":
                            RestoreParametersFromExcel(ofd.FileName);
                            break;
                        case ".xlsx":
                            RestoreParametersFromExcel(ofd.FileName);
                            break;
                        case ".csv":
                            RestoreParametersFromCSV(ofd.FileName);
                            break;
                        default:
                            RestoreParametersFromExcel(ofd.FileName);
                            break;
                    }
                    this.Cursor = currentcur;
                }
        }
        /// <summary>
        /// Turns one worksheet row read through Value2 into strings. Value2 of a multi-cell range
        /// returns a two-dimensional array indexed from 1, so the cells of the single row are read
        /// with GetValue(1, i) for i from 1 to Length. An empty cell gives "". Numbers arrive as
        /// doubles and are formatted by ToString, so a cell holding 5 becomes "5" under the en-US
        /// culture the caller sets.
        /// </summary>
        private string[] ConvertToStringArray(System.Array values)
        {

            // create a new string array 
            string[] theArray = new string[values.Length];

            // loop through the 2-D System.Array and populate 1-D String Array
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
        /// Restores editable parameters from the Parameters sheet of a workbook written by the
        /// export methods. Row 1 must be the header Number, Name, Group, Editable, Type, Value.
        /// Rows are read down the sheet until the first one with an empty cell among the first five
        /// columns. A row is sent only when Editable is "True" and its type is not Time, and the
        /// device matches it by name and group. Afterwards the tree is refreshed from the device,
        /// so this needs parametri from an earlier read.
        /// </summary>
        private void RestoreParametersFromExcel(string sFajl)
        {
            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook wb = null;

            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            Excel.Sheets wss = null;
            Excel.Worksheet ws = null;

            try
            {
            string filename = sFajl;
            wb = xlApp.Workbooks.Open(filename, 0, false, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);

            wss = wb.Worksheets;
                string sTableParameters = "Parameters";

                for (int j = 1; j <= wss.Count; j++)
                {
                    ws = (Excel.Worksheet)wss[j];
                    if (ws.Name.ToUpper() == sTableParameters.ToUpper())
                    {
                        break;
                    }
                }
                // Without a Parameters sheet nothing is sent; the finally block still quits Excel
                // and releases it.
                if (!(ws.Name.ToUpper() == sTableParameters.ToUpper()))
                {
                    MessageBox.Show(sParametersTableMissing, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                bool doRestore = true;

                // The progress window runs on its own thread and is updated through the Invoke
                // helpers. Its maximum is 255 and the position is capped there, so from 254 data
                // rows on the bar stays full.
                UkljuciProgres();
                if (Properties.Settings.Default.bEthernet)
                {
                    PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " " + Properties.Settings.Default.IPAddress);
                }
                else
                {
                    PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " " + Properties.Settings.Default.PortName);
                }
                int iProgres = 0;
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, 255);
                PromeniLabelu(opensaveprojectprogress.labelStatus, sRestoringParameters);

                while (doRestore)
                {
                    // Each pass reads columns 1 to 20 of row iProgres + 1, so the header is row 1
                    // and iProgres counts the rows already accepted.
                    Excel.Range range1 = ws.get_Range(ws.Cells[1 + iProgres, 1], ws.Cells[1 + iProgres, 20]);
                    System.Array values = (System.Array)range1.Cells.Value2;
                    string[] sSheetRow = ConvertToStringArray(values);

                    if (iProgres == 0)
                    {
                        if (sSheetRow[0] == "Number" && sSheetRow[1] == "Name" && sSheetRow[2] == "Group" && sSheetRow[3] == "Editable" && sSheetRow[4] == "Type" && sSheetRow[5] == "Value")// validate excel sheet
                        {
                            iProgres++;
                        }
                        else
                        {
                            doRestore = false;
                        }
                    }
                    else
                    {
                        // An empty cell among Number, Name, Group, Editable and Type marks the end
                        // of the data.
                        if (sSheetRow[0] != "" && sSheetRow[1] != "" && sSheetRow[2] != "" && sSheetRow[3] != "" && sSheetRow[4] != "" )
                        {
                            iProgres++;
                            if (sSheetRow[3] == "True" && sSheetRow[4] != "Time")// prepisi podatke
                            {
                                if (sSheetRow[4] != "Char[]")
                                {
                                    parametri.IzmeniVrednost(sSheetRow[1], sSheetRow[2], sSheetRow[5]);
                                }
                                else
                                {
                                    // Char[] bytes are joined back into hex text, two digits each,
                                    // up to the first empty cell. Cells holding 10 and 31 give
                                    // "0A1F", the same text the export split them from.
                                    string sVrednost = "";
                                    for (int i = 5; i < sSheetRow.Length; i++)
                                    {
                                        if (sSheetRow[i] == "")
                                        {
                                            break;
                                        }
                                        string shex = Int32.Parse(sSheetRow[i]).ToString("X2");
                                        sVrednost += shex;
                                    }
                                    parametri.IzmeniVrednost(sSheetRow[1], sSheetRow[2], sVrednost);
                                }
                            }
                        }
                        else
                        {
                            doRestore = false;
                        }

                    }
                    PromeniProgresbar(opensaveprojectprogress.pbProgress, Math.Min(iProgres, 255));
                }
                UgasiProgres();
                // Waits half a second after closing the progress window before showing the
                // completion message and reading the values back.
                System.Threading.Thread.Sleep(500);
                MessageBox.Show(sParametersFromFileRestored, sParametersFromFileRestoredCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                OsveziParametre();
            }
            catch (Exception ex)
            {
                UgasiProgres();
                MessageBox.Show(ex.Message, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
                
                xlApp.Quit();

                if (wss != null) releaseObject(wss);
                if (wb != null) releaseObject(wb);
                releaseObject(xlApp);
            }
        }
        /// <summary>
        /// Restores parameters from a CSV file with one of two headers. For the layout written by
        /// UpisiUCSVFajl, rows whose Editable is "True" and whose type is not Time are sent by name
        /// and group, with Char[] bytes joined back into hex text. For a layout headed Category,
        /// Name, Type, Value, HexValue, Edit, rows whose Edit is "Y" and whose type is not "date"
        /// are sent, with the group taken from Category. Rows with fewer than six fields are
        /// skipped, and the header must have exactly six fields.
        /// </summary>
        private void RestoreParametersFromCSV(string sFajl)
        {
            ReadWriteCsv.CsvRow r = null;
            using (ReadWriteCsv.CsvFileReader reader = new ReadWriteCsv.CsvFileReader(sFajl))
            {
                r = new ReadWriteCsv.CsvRow();
                if (reader.ReadRow(r))
                {
                    UkljuciProgres();
                    if (Properties.Settings.Default.bEthernet)
                    {
                        PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " " + Properties.Settings.Default.IPAddress);
                    }
                    else
                    {
                        PromeniFormCaption(opensaveprojectprogress, sLoadingDeviceAt + " " + Properties.Settings.Default.PortName);
                    }
                    int iProgres = 0;
                    PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                    PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, 255);
                    PromeniLabelu(opensaveprojectprogress.labelStatus, sRestoringParameters);

                    if (r.Count == 6)
                    {
                        if (r[0] == "Number" && r[1] == "Name" && r[2] == "Group" && r[3] == "Editable" && r[4] == "Type" && r[5] == "Value")
                        {
                            while (reader.ReadRow(r))
                            {
                                if (r.Count >= 6 && r[3] == "True" && r[4] != "Time")
                                {
                                    if (r[4] != "Char[]")
                                    {
                                        parametri.IzmeniVrednost(r[1], r[2], r[5]);
                                    }
                                    else
                                    {
                                        string sVrednost = "";
                                        for (int i = 5; i < r.Count; i++)
                                        {
                                            if (r[i] == "")
                                            {
                                                break;
                                            }
                                            string shex = Int32.Parse(r[i]).ToString("X2");
                                            sVrednost += shex;
                                        }
                                        parametri.IzmeniVrednost(r[1], r[2], sVrednost);
                                    }
                                }
                                // Progress counts every data row, whether sent or skipped, capped
                                // at the bar maximum of 255.
                                iProgres++;
                                PromeniProgresbar(opensaveprojectprogress.pbProgress, Math.Min(iProgres, 255));
                            }
                            UgasiProgres();
                            System.Threading.Thread.Sleep(500);
                            MessageBox.Show(sParametersFromFileRestored, sParametersFromFileRestoredCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            OsveziParametre();
                        }
                        else if (r[0] == "Category" && r[1] == "Name" && r[2] == "Type" && r[3] == "Value" && r[4] == "HexValue" && r[5] == "Edit")
                        {
                            while (reader.ReadRow(r))
                            {
                                if (r.Count >= 6 && r[5] == "Y" && r[2] != "date")
                                {
                                    parametri.IzmeniVrednost(r[1], r[0], r[3]);
                                }
                                iProgres++;
                                PromeniProgresbar(opensaveprojectprogress.pbProgress, Math.Min(iProgres, 255));
                            }
                            UgasiProgres();
                            System.Threading.Thread.Sleep(500);
                            MessageBox.Show(sParametersFromFileRestored, sParametersFromFileRestoredCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            OsveziParametre();
                        }
                        else
                        {
                            // Neither header matched, so the progress window is closed and nothing
                            // is sent.
                            UgasiProgres();
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                }
            }
        }
        private void ParametriForma_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The progress dialog runs ShowDialog on its own thread, so it keeps its own message loop
        /// while the restore runs on the UI thread. Any earlier one is closed first. The wait
        /// returns once the thread has shown the progress window.
        /// </summary>
        public void UkljuciProgres()
        {
            if (tredOpenProjectProgres != null && tredOpenProjectProgres.IsAlive)
            {
                UgasiProgres();
            }

            // Clearing the field first means the wait below can only finish after the new thread
            // has assigned its own window.
            opensaveprojectprogress = null;
            tsOpenProjectProgres = new ThreadStart(OpenProjectProgres);
            tredOpenProjectProgres = new Thread(tsOpenProjectProgres);
            tredOpenProjectProgres.Start();
            while (!tredOpenProjectProgres.IsAlive) ;
            // The window's handle must exist before the Invoke helpers are used. InvokeRequired
            // reports false for a control whose handle has not been created, so calls would then
            // run on this thread. The loop also ends if the thread exits early.
            while (tredOpenProjectProgres.IsAlive && (opensaveprojectprogress == null || !opensaveprojectprogress.IsHandleCreated))
                Thread.Sleep(1);

        }

        /// <summary>
        /// Closes the progress window on its own thread, so its ShowDialog returns and the thread
        /// ends. Any exception is swallowed.
        /// </summary>
        public void UgasiProgres()
        {
            try
            {
                if (tredOpenProjectProgres != null && tredOpenProjectProgres.IsAlive)
                {
                    IskljuciFormu(opensaveprojectprogress);
                }
                
            }
            catch
            { }
        }
        /// <summary>
        /// Thread body: creates the window on this thread and runs its modal loop here until the
        /// window is closed.
        /// </summary>
        void OpenProjectProgres()
        {
            opensaveprojectprogress = new ProjectProgress();
            opensaveprojectprogress.ShowDialog();
        }

        #region Izvlacenje form elemenata tredova
        private delegate void IskljuciFormuDelegate(Form field);
        /// <summary>
        /// Closes a form on the thread that owns it, using Invoke when called from another thread.
        /// A ThreadAbortException raised during Close is ignored.
        /// </summary>
        private void IskljuciFormu(Form field)
        {
            if (field.InvokeRequired)
            {
                IskljuciFormuDelegate d = new IskljuciFormuDelegate(IskljuciFormu);
                field.Invoke(d, new object[] { field });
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
        private delegate void PromeniFormCaptionDelegate(Form field, string text);
        /// <summary>
        /// Sets a form's caption on its owning thread; the restore methods use it for the progress
        /// window's title.
        /// </summary>
        private void PromeniFormCaption(Form field, string text)
        {
            if (field.InvokeRequired)
            {
                PromeniFormCaptionDelegate d = new PromeniFormCaptionDelegate(PromeniFormCaption);
                field.Invoke(d, new object[] { field, text });
            }
            else
            {
                field.Text = text;
            }
        }
        private delegate void PromeniLabeluDelegate(Label field, string text);
        /// <summary>
        /// Sets a label's text on its owning thread; used for the progress window's status line.
        /// </summary>
        private void PromeniLabelu(Label field, string text)
        {
            if (field.InvokeRequired)
            {
                PromeniLabeluDelegate d = new PromeniLabeluDelegate(PromeniLabelu);
                field.Invoke(d, new object[] { field, text });
            }
            else
            {
                field.Text = text;
            }
        }
        private delegate void PromeniProgresbarDelegate(ProgressBar field, int value);
        /// <summary>
        /// Sets a progress bar's position on its owning thread. The value must lie inside the bar's
        /// range, which the restore methods keep by setting the maximum to 255 and capping at 255.
        /// </summary>
        private void PromeniProgresbar(ProgressBar field, int value)
        {
            if (field.InvokeRequired)
            {
                PromeniProgresbarDelegate d = new PromeniProgresbarDelegate(PromeniProgresbar);
                field.Invoke(d, new object[] { field, value });
            }
            else
            {
                field.Value = value;
            }
        }
        private delegate void PromeniProgresbarMaximumDelegate(ProgressBar field, int maximum);
        /// <summary>
        /// Sets a progress bar's maximum on its owning thread.
        /// </summary>
        private void PromeniProgresbarMaximum(ProgressBar field, int maximum)
        {
            if (field.InvokeRequired)
            {
                PromeniProgresbarMaximumDelegate d = new PromeniProgresbarMaximumDelegate(PromeniProgresbarMaximum);
                field.Invoke(d, new object[] { field, maximum });
            }
            else
            {
                field.Maximum = maximum;
            }
        }
        #endregion

        /// <summary>
        /// Opens the table-writing dialog with the template path and the current table names. The
        /// names come from parameters whose name contains "Table:", with the first six characters
        /// removed, so "Table:Gains" is listed as "Gains". The first name is preselected when any
        /// exist, and the template is loaded before the dialog is shown. This needs parametri from
        /// an earlier read.
        /// </summary>
        private void btnWriteTable_Click(object sender, EventArgs e)
        {
            UpisTabele ut = new UpisTabele();

            #region Povadjenje informacija o tabelama iz Maintab-a - Selekcija tabele

            ut.sExcelFajl = ExcelFajl;
            ut.cmbTabelaUredjaj.Items.Clear();
            for (int i = 0; i < parametri.UkupnoParametara(); i++)
            {
                if (parametri.parametar[i].Ime.Contains("Table:"))
                {
                    ut.cmbTabelaUredjaj.Items.Add(parametri.parametar[i].Ime.Substring(6));
                }
            }
            if (ut.cmbTabelaUredjaj.Items.Count > 0)
            {
                ut.cmbTabelaUredjaj.SelectedIndex = 0;
            }
            #endregion
            ut.UcitajExcelFajl();
            ut.ShowDialog();
        }
    }
}
