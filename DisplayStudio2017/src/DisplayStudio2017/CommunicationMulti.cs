/*
 * Sets up a group of networked displays: it finds them with a UDP broadcast from the chosen host
 * address, lets each grid row pick one found address, reads resolution and other settings from
 * every display, and writes the result into the main form and the application settings. The Search
 * button runs SearchDevices, OsveziIPAdrese and OsveziTabelu, which pass addresses along through
 * the combo column's item list and sDeviceIPaddresses. OK and Get From Displays read the grid back
 * into that array, reject duplicates and call GetFromDisplays; OK then finishes in
 * PamtiKonfiguraciju. Control texts and messages come from Settings.ini and a per-language ini
 * file at construction. The caller must set mainform and sDeviceIPaddresses before showing the
 * form, because Shown rebuilds the grid from the array and OK writes into mainform.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using LORSATRO;

namespace DisplayStudio2017
{
    public partial class CommunicationMulti : Form
    {
        /// <summary>
        /// Unicode ("W") Win32 INI reader. When the section or key argument is null it lists names
        /// instead of returning one value. It writes its result into the passed string's character
        /// buffer, which is why the helpers below pre-size that string with spaces.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Main window that PamtiKonfiguraciju writes every setting into; it must be assigned
        /// before OK is pressed.
        /// </summary>
        public MainForm mainform = null;
        /// <summary>
        /// Socket for a single search; SearchDevices creates it and closes it after the receive
        /// loop.
        /// </summary>
        private UdpClient udpSearch = null;

        /// <summary>
        /// Target of the search probe: the limited broadcast address on port 1898.
        /// </summary>
        IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Broadcast, 1898);
        /// <summary>
        /// Each Receive overwrites this with the replying device's endpoint; it starts as any
        /// address on port 1898.
        /// </summary>
        IPEndPoint RemoteIpEndPoint2 = new IPEndPoint(IPAddress.Any, 1898);
        /// <summary>
        /// Address list shared by search, grid and OK. OsveziIPAdrese fills it from found devices.
        /// UcitajAdreseizKonfiguracijeDispleja replaces it with one entry per grid row, null for an
        /// empty cell. OsveziTabelu reads it, so it must not be null when the form is shown.
        /// </summary>
        public string[] sDeviceIPaddresses = null;
        /// <summary>
        /// Result of the last ProveriAdrese call.
        /// </summary>
        private bool bDobreAdrese = false;
        /// <summary>
        /// Set by GetFromDisplays. It stays true after a successful Get From Displays, so a later
        /// OK saves without reading the displays again.
        /// </summary>
        private bool bIsteRezolucije = false;

        /// <summary>
        /// Sign CFG value, read only when the color type is RGB; -1 until then. PamtiKonfiguraciju
        /// copies it to mainform together with bTRS.
        /// </summary>
        public int iSignCFG = -1;
        /// <summary>
        /// Turned true by GetFromDisplays when an RGB display reports Sign CFG; nothing in this
        /// form sets it back to false.
        /// </summary>
        public bool bTRS = false;

        //Language strings
        private string sLanguage = null;

        /// <summary>
        /// English defaults. Prevedi replaces each one whose key exists in the language file's
        /// Strings section.
        /// </summary>
        private string sSuccess = "Success";
        private string sError = "Error";
        private string sDisplayConfigurationCorrectlySet = "Display configuration correctly set";
        private string sDisplaysDontHaveEqualResolutions = "Displays don't have equal resolutions";
        private string sDisplaysCantHaveSameAddresses = "Displays can't have same addresses!";
        private string sDisplayResolutionIs = "Display resolution is";
        private string sCantConnectToDisplay = "Can't connect to display";
        private string sNoParameters = "No device detected";
        private string sCantOpenSocket = "Can't open socket! Socket already used or no active ethernet interface";
        private string sNoActiveEthernetInterface = "No active ethernet interface";
        private string sThisDeviceIsNOTDisplay = "This device is not matrix display";
        private string sWideFontsNotSupported = "This project contains wide fonts which are not supported by connected display. Please remove wide fonts from Fonts line";
        private string sNotAllowed = "Not allowed";
        private string sDisplayAddressesColumnHeaderText = "Display Addresses";

        private string sSequencerConfiguration = "Sequencer configuration";
        private string sSequencerConfigurationDontExist = "Sequencer configuration don't exist";
        private string sUsingSequencerConfiguration = "Using sequencer configuration";

        /// <summary>
        /// Set from the first display by GetFromDisplays; public so the caller can check it.
        /// </summary>
        public bool bWideFonts = true;

        /// <summary>
        /// Pixel color picked in the dialog or read from the first display. PamtiKonfiguraciju
        /// compares only its R, G and B with the main form's color.
        /// </summary>
        public Color BojaPiksela = Color.White;

        /// <summary>
        /// Sequencer version from the first display, 1 when not reported. PamtiKonfiguraciju
        /// switches the main form into sequencer mode for 2 or more.
        /// </summary>
        public decimal dSekvencerVerzija = 1;
        /// <summary>
        /// Trimmed "Device type"/"Sequencer" value, matched by exact string against the main form's
        /// configuration names.
        /// </summary>
        public string sSekvencerKonfiguracijaIme = "";
        /// <summary>
        /// Set by PamtiKonfiguraciju when sequencer mode is entered or another configuration is
        /// selected. When true, the main form reloads its sequencer configuration and does not keep
        /// its sequencer lists during the refresh.
        /// </summary>
        private bool bSekvencerKonfiguracijaPromenjena = false;
        /// <summary>
        /// Color depth and base color count from the first display; GetFromDisplays maps 1/1, 8/1
        /// and 24/3 to BW, Grayscale and RGB.
        /// </summary>
        public int iDubinaBoje = 1;
        public int iBrojOsnovnihBoja = 1;
        /// <summary>
        /// Frame timing read from the displays and copied to the main form at the end of
        /// PamtiKonfiguraciju; with several displays the last one read wins.
        /// </summary>
        public int iFramePeriod = 128;
        public int iFramePeriodRatio = 1;

        public CommunicationMulti()
        {
            // The controls must exist before Prevedi, which sets the form text and the grid column
            // header.
            InitializeComponent();
            Prevedi();
        }

        /// <summary>
        /// Translates the controls and loads the message strings. It reads the Settings section of
        /// Settings.ini in file order, then the Strings section of the language file.
        /// </summary>
        private void Prevedi()
        {
            // Returned by the INI reader when a value cannot be found.
            string ERROR = "???";
            string dataFolder = Utils.DATA_FOLDER;

            string iniFile = dataFolder + @"\Settings.ini";
            List<string> categories = GetCategories(iniFile);
            List<string> keys = GetKeys(iniFile, "Settings");
            foreach (string key in keys)
            {
                // Keys are handled in file order, so Language must come before Identifiers.
                // Otherwise sLanguage is still null when the controls are translated below.
                if (key == "Language")
                {
                    sLanguage = GetIniFileString(iniFile, "Settings", key, ERROR);
                }

                if (key == "Identifiers")
                {
                    // With "1" the Identifikatori path runs; any other value translates the
                    // controls into sLanguage.
                    if (GetIniFileString(iniFile, "Settings", key, ERROR) == "1")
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

            // Language file name, e.g. Language=English gives lng_English.ini in the data folder.
            iniFile = dataFolder + @"\lng_" + sLanguage + ".ini";

            categories = GetCategories(iniFile);

            // Only keys present in Strings are read; a missing key keeps the English default field
            // value.
            keys = GetKeys(iniFile, "Strings");
            foreach (string key in keys)
            {
                if (key == "sMultiDisplayConfiguration")
                {
                    Text = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sMultiDisplayConfigurationColumn")
                {
                    // This header is overwritten at the end of the method, so the
                    // sDisplayAddressesColumnHeaderText key decides the final header.
                    dgvDisplayAddresses.Columns[0].HeaderText = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sSuccess")
                {
                    sSuccess = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sError")
                {
                    sError = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sDisplayConfigurationCorrectlySet")
                {
                    sDisplayConfigurationCorrectlySet = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sDisplaysDontHaveEqualResolutions")
                {
                    sDisplaysDontHaveEqualResolutions = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sDisplaysCantHaveSameAddresses")
                {
                    sDisplaysCantHaveSameAddresses = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sDisplayResolutionIs")
                {
                    sDisplayResolutionIs = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sCantConnectToDisplay")
                {
                    sCantConnectToDisplay = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sNoParameters")
                {
                    sNoParameters = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sCantOpenSocket")
                {
                    sCantOpenSocket = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sNoActiveEthernetInterface")
                {
                    sNoActiveEthernetInterface = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sThisDeviceIsNOTDisplay")
                {
                    sThisDeviceIsNOTDisplay = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sWideFontsNotSupported")
                {
                    sWideFontsNotSupported = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sNotAllowed")
                {
                    sNotAllowed = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sDisplayAddressesColumnHeaderText")
                {
                    sDisplayAddressesColumnHeaderText = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sSequencerConfiguration")
                {
                    sSequencerConfiguration = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sSequencerConfigurationDontExist")
                {
                    sSequencerConfigurationDontExist = GetIniFileString(iniFile, "Strings", key, ERROR);
                }

                if (key == "sUsingSequencerConfiguration")
                {
                    sUsingSequencerConfiguration = GetIniFileString(iniFile, "Strings", key, ERROR);
                }
            }

            // Runs after the loop, so the header always ends up as
            // sDisplayAddressesColumnHeaderText, whether that came from the file or is the
            // default.
            dgvDisplayAddresses.Columns[0].HeaderText = sDisplayAddressesColumnHeaderText;
        }

        /// <summary>
        /// Returns section names. The API ends each name with a null and adds a final null, and the
        /// unused space padding stays after that. Splitting on null therefore gives the names, then
        /// an empty string, then the padding.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            string buf = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, buf, 65536, iniFile);
            List<string> sections = new List<string>(buf.Split('\0'));
            sections.RemoveRange(sections.Count - 2, 2); // remove the last 2 entries that come out empty
            return sections;
        }

        /// <summary>
        /// Same scheme as GetCategories, but lists the key names of one section in a 32768-char
        /// buffer.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string buf = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, buf, 32768, iniFile);
            List<string> entries = new List<string>(buf.Split('\0'));
            entries.RemoveRange(entries.Count - 2, 2); // remove the last 2 entries that come out empty
            return entries;
        }

        /// <summary>
        /// Reads one value of up to 1023 characters: the text before the first null. defaultValue
        /// comes back when the key is missing.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string buf = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, buf, 1024, iniFile);
            return buf.Split('\0')[0];
        }

        /// <summary>
        /// The order matters: SearchDevices fills the combo column items, OsveziIPAdrese copies
        /// them into sDeviceIPaddresses, and OsveziTabelu rebuilds the rows from that array.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchDevices();
            OsveziIPAdrese();
            OsveziTabelu();
        }

        /// <summary>
        /// Broadcasts a probe from the host address in cmbHostIp and collects each replying
        /// device's IP into the combo column's item list. The list is rebuilt from scratch, so
        /// devices that do not answer drop out.
        /// </summary>
        private void SearchDevices()
        {
            if (dgvDisplayAddresses.Rows.Count > 0)
            {
                dgvDisplayAddresses.Rows.Clear();
            }
            DisplaysAddresses.Items.Clear();
            try
            {
                // An unparsable host address throws here and lands in the catch. Port 0 lets the
                // system choose the local port.
                IPEndPoint localIpEndPoint = new IPEndPoint(IPAddress.Parse(cmbHostIp.Text), 0);
                udpSearch = new UdpClient(localIpEndPoint);
                // The probe is 20 zero bytes.
                byte[] pogreska = new byte[20];
                udpSearch.Send(pogreska, pogreska.Length, RemoteIpEndPoint);

                string stringica = string.Empty;
                string macpretraga = string.Empty;
                string ippretraga = string.Empty;
                string submrezapretraga = string.Empty;
                string gatewaypretraga = string.Empty;
                string display_reply = string.Empty;
                string ipadresappend = string.Empty;

                byte[] ipbyte = new byte[4];
                byte[] maskbyte = new byte[4];
                byte[] gatewaybyte = new byte[4];

                // Replies are awaited for only these 300 ms. The loop then drains what has arrived
                // and stops as soon as nothing is pending, so a device answering later is not
                // listed.
                System.Threading.Thread.Sleep(300);
                do
                {
                    if ((udpSearch.Available) > 0)
                    {
                        // Reply layout used below: bytes 2–7 MAC, 8–11 IP, 12–15 gateway, 16–19
                        // subnet mask. A reply shorter than 20 bytes throws and ends the search in
                        // the catch.
                        byte[] recdata = udpSearch.Receive(ref RemoteIpEndPoint2);

                        stringica = ByteArrayToHexString(recdata);
                        ipbyte[0] = recdata[8];
                        ipbyte[1] = recdata[9];
                        ipbyte[2] = recdata[10];
                        ipbyte[3] = recdata[11];
                        gatewaybyte[0] = recdata[12];
                        gatewaybyte[1] = recdata[13];
                        gatewaybyte[2] = recdata[14];
                        gatewaybyte[3] = recdata[15];
                        maskbyte[0] = recdata[16];
                        maskbyte[1] = recdata[17];
                        maskbyte[2] = recdata[18];
                        maskbyte[3] = recdata[19];
                        // In the hex string every byte takes three characters "XX-". Offset 6
                        // skips bytes 0–1, and 17 characters cover the six MAC bytes without the
                        // final dash.
                        macpretraga = stringica.Substring(6, 17);
                        stringica = ByteArrayToDecimalAdressString(ipbyte);
                        ippretraga = stringica;
                        stringica = ByteArrayToDecimalAdressString(maskbyte);
                        submrezapretraga = stringica;
                        stringica = ByteArrayToDecimalAdressString(gatewaybyte);
                        gatewaypretraga = stringica;

                        display_reply = "MAC: " + macpretraga + "  IP: " + ippretraga + " SM: " + submrezapretraga + " G: " + gatewaypretraga;
                        ipadresappend = ippretraga;

                        // Replies with an all-zero MAC are ignored, and an IP already in the list
                        // is added only once.
                        if (macpretraga != "00-00-00-00-00-00")
                        {
                            if (!DisplaysAddresses.Items.Contains(ipadresappend))
                            {
                                DisplaysAddresses.Items.Insert(DisplaysAddresses.Items.Count, ipadresappend);
                            }
                        }
                    }
                }
                while ((udpSearch.Available) != 0);
                udpSearch.Close();
            }
            catch
            {
                // Every failure here (bad host address, bind, send, receive or a short reply)
                // shows this same socket message.
                MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Pads each byte to four characters with dots, then collapses the extra dots. Example
        /// {192,168,1,10}: "192.168.1...10.." becomes "192.168.1..10." after the first Replace,
        /// "192.168.1.10." after the second, and the last dot is then removed.
        /// </summary>
        private string ByteArrayToDecimalAdressString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 10).PadRight(4, '.'));
            sb.Replace("..", ".");
            sb.Replace("..", ".");
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Each byte becomes two uppercase hex digits plus a dash, e.g. {0x0A,0xFF} gives "0A-FF-".
        /// </summary>
        private string ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, '-'));
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Copies the combo items in order; when no device was found the array is empty, not null.
        /// </summary>
        private void OsveziIPAdrese()
        {
            sDeviceIPaddresses = new string[DisplaysAddresses.Items.Count];
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                sDeviceIPaddresses[i] = DisplaysAddresses.Items[i].ToString();
            }
        }

        /// <summary>
        /// Changing the count rebuilds every row from sDeviceIPaddresses, which replaces any manual
        /// choices in the grid.
        /// </summary>
        private void numDisplays_ValueChanged(object sender, EventArgs e)
        {
            OsveziTabelu();
        }

        /// <summary>
        /// Makes one row per display with 1-based row headers. Row i gets address i, and rows
        /// beyond the list get the first address. Example: 2 addresses and 4 displays give A, B, A,
        /// A. With no addresses the cells stay empty.
        /// </summary>
        public void OsveziTabelu()
        {
            if (dgvDisplayAddresses.Rows.Count > 0)
            {
                dgvDisplayAddresses.Rows.Clear();
            }

            // The column's choices mirror sDeviceIPaddresses, so each value put into a cell below
            // is one of those choices.
            DisplaysAddresses.Items.Clear();

            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                DisplaysAddresses.Items.Add(sDeviceIPaddresses[i]);
            }

            // Adds that many empty rows at once; AllowUserToAddRows is false, so the row count
            // equals numDisplays.
            dgvDisplayAddresses.Rows.Add((int)(numDisplays.Value));
            for (int i = 0; i < (int)numDisplays.Value; i++)
            {
                dgvDisplayAddresses.Rows[i].HeaderCell.Value = (i + 1).ToString();

                if (i < sDeviceIPaddresses.Length)
                {
                    dgvDisplayAddresses.Rows[i].Cells[0].Value = DisplaysAddresses.Items[i].ToString();
                }
                else
                {
                    if (DisplaysAddresses.Items.Count > 0)
                    {
                        dgvDisplayAddresses.Rows[i].Cells[0].Value = DisplaysAddresses.Items[0].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Saves only when all row addresses differ and the displays' resolutions agree, reading
        /// them first unless an earlier Get From Displays already succeeded.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            UcitajAdreseizKonfiguracijeDispleja();
            bDobreAdrese = ProveriAdrese();
            if (bDobreAdrese)
            {
                // bIsteRezolucije can still be true from an earlier Get From Displays in this
                // form; in that case the displays are not read again.
                if (bIsteRezolucije)
                {
                    PamtiKonfiguraciju();
                    Close();
                }
                else
                {
                    bIsteRezolucije = GetFromDisplays();
                    if (bIsteRezolucije)
                    {
                        PamtiKonfiguraciju();
                        MessageBox.Show(sDisplayResolutionIs + " " + numDisplayWidth.Value.ToString() + "x" + numDisplayHeight.Value.ToString(), sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Close();
                    }
                    else
                    {
                        MessageBox.Show(sDisplaysDontHaveEqualResolutions, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                MessageBox.Show(sDisplaysCantHaveSameAddresses, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Pushes everything read or chosen here into the main form: sequencer mode and
        /// configuration, addresses, resolution, color settings, TRS and gamma data, and frame
        /// timing. It then refreshes the main form with its main loop stopped.
        /// </summary>
        private void PamtiKonfiguraciju()
        {
            bSekvencerKonfiguracijaPromenjena = false;
            bool bSekvencerKonfiguracijaPronadjena = false;

            // Sequencer commands are loaded before the mode is decided below.
            mainform.UcitajSekvencerKomande();
            mainform.dSekvencerVerzija = dSekvencerVerzija;

            if (dSekvencerVerzija >= 2)
            {
                // The sequencer tab is added only on switching into the mode, and that switch
                // alone counts as a configuration change.
                if (!mainform.bSekvencerMod)
                {
                    mainform.UbaciSekvencerNodiTab();
                    mainform.PodesiTabTextBoxSekvencer();
                    bSekvencerKonfiguracijaPromenjena = true;
                }

                // Exact-name lookup. A matching name that differs from the current one becomes the
                // main form's configuration, and its index is stored too.
                for (int i = 0; i < mainform.listaImenaSekvencerskihKonfiguracija.Count; i++)
                {
                    if (sSekvencerKonfiguracijaIme == mainform.listaImenaSekvencerskihKonfiguracija[i])
                    {
                        if (sSekvencerKonfiguracijaIme != mainform.sSekvencerKonfiguracijaIme)
                        {
                            bSekvencerKonfiguracijaPromenjena = true;
                            mainform.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                            mainform.iSekvencerKonfiguracija = i;
                        }

                        bSekvencerKonfiguracijaPronadjena = true;
                        // A TopMost owner keeps the message box above other windows.
                        Form showmessagebox = new Form() { TopMost = true };
                        MessageBox.Show(showmessagebox, sSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }
                }

                // When no name matches, the main form keeps its current configuration, which the
                // warning names.
                if (!bSekvencerKonfiguracijaPronadjena)
                {
                    Form showmessagebox = new Form() { TopMost = true };
                    MessageBox.Show(showmessagebox, sSequencerConfigurationDontExist + ": " + sSekvencerKonfiguracijaIme + ". " + sUsingSequencerConfiguration + ": " + mainform.sSekvencerKonfiguracijaIme, sSequencerConfigurationDontExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                if (bSekvencerKonfiguracijaPromenjena)
                {
                    mainform.UcitajKonfiguracijuSekvencera();
                }
                mainform.bSekvencerMod = true;
            }
            else
            {
                // Leaving sequencer mode removes the sequencer subprograms, disposes the tab and
                // removes its tree node, but only when the mode was on.
                if (mainform.bSekvencerMod)
                {
                    mainform.IzbaciSekvencerPodprogrameIzListe();
                    mainform.tabSequencer.Dispose();
                    mainform.tnSekvence.Remove();
                }
                mainform.bSekvencerMod = false;
            }

            //PAMTI SVE ADRESE NA MESTU U FORMI GDE SU SE UCITALE PA IH TAKO I PREUZIMA
            mainform.iNumofHorizontalDisplays = 1;
            // The layout counts are fixed to 1; the number of displays comes from numDisplays.
            mainform.iNumofVerticalDisplays = 1;
            mainform.iNumOfDisplays = (int)numDisplays.Value;
            // The main form gets its own array, so later changes to sDeviceIPaddresses here do not
            // alter it.
            mainform.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
            sDeviceIPaddresses.CopyTo(mainform.sDeviceIPaddresses, 0);
            // The first row's address becomes the current one; numDisplays has a minimum of 1, so
            // the grid has at least one row.
            MainForm.sCurrentIPAddress = sDeviceIPaddresses[0];

            bool bPromenjena_VelikaSlikaialiAnimacija_Rezolucija = false;
            // Only a change of width or height marks the resolution as changed; the split-unit
            // sizes below are written every time.
            if (Properties.Settings.Default.SirinaDispleja != (int)numDisplayWidth.Value || Properties.Settings.Default.VisinaDispleja != (int)numDisplayHeight.Value)
            {
                bPromenjena_VelikaSlikaialiAnimacija_Rezolucija = true;
                Properties.Settings.Default.SirinaDispleja = (int)numDisplayWidth.Value;
                Properties.Settings.Default.VisinaDispleja = (int)numDisplayHeight.Value;
            }
            Properties.Settings.Default.SirinaDisplejaSplitJedinica = (int)numDisplayWidth.Value;
            Properties.Settings.Default.VisinaDisplejaSplitJedinica = (int)numDisplayHeight.Value;
            Properties.Settings.Default.Save();

            bool bPromenjenaBojaPiksela = false;
            bool bPromenjenObliKrsta = false;

            // Alpha is ignored; only R, G and B are compared.
            if (mainform.BojaPiksela.R != BojaPiksela.R || mainform.BojaPiksela.G != BojaPiksela.G || mainform.BojaPiksela.B != BojaPiksela.B)
            {
                mainform.BojaPiksela = BojaPiksela;
                bPromenjenaBojaPiksela = true;
            }

            // For RGB the main form color is forced to white. This runs after the change check, so
            // bPromenjenaBojaPiksela still reflects the picked color.
            if (cmbColorType.Text == "RGB")
            {
                mainform.BojaPiksela = System.Drawing.Color.FromArgb(255, 255, 255);
            }

            if (mainform.bKrst != cbOblikKrsta.Checked)
            {
                mainform.bKrst = cbOblikKrsta.Checked;
                bPromenjenObliKrsta = true;
            }

            mainform.iSirinaSegmenta = (int)numVerticalSegmentsWidth.Value;
            mainform.iVisinaSegmenta = (int)numHorizontalSegmentsHeight.Value;
            // Segmentation is off only when both values are 0; for example 0 and 3 turn it on.
            if (mainform.iSirinaSegmenta == 0 && mainform.iVisinaSegmenta == 0)
            {
                mainform.bSegmentacijaDispleja = false;
            }
            else
            {
                mainform.bSegmentacijaDispleja = true;
            }

            bool bPromenjenaDubinaBoje = false;
            // The combo is a DropDownList of BW, Grayscale and RGB, so exactly one of these three
            // branches runs.
            if (cmbColorType.Text == "BW")
            {
                mainform.tipdispleja = MainForm.TipDispleja.BW;
                mainform.iDubinaBoje = 1;
                mainform.iBrojOsnovnihBoja = 1;

                mainform.iDubinaBojeOcitano = 1;
                mainform.iBrojOsnovnihBojaOcitano = 1;
            }
            if (cmbColorType.Text == "Grayscale")
            {
                mainform.tipdispleja = MainForm.TipDispleja.Grayscale;
                mainform.iDubinaBoje = 8;
                mainform.iBrojOsnovnihBoja = 1;

                mainform.iDubinaBojeOcitano = 8;
                mainform.iBrojOsnovnihBojaOcitano = 1;
            }
            if (cmbColorType.Text == "RGB")
            {
                mainform.tipdispleja = MainForm.TipDispleja.RGB;
                mainform.iDubinaBoje = 24;
                mainform.iBrojOsnovnihBoja = 3;

                mainform.iDubinaBojeOcitano = 24;
                mainform.iBrojOsnovnihBojaOcitano = 3;
            }
            // The setting is saved and the main form told only when the type differs from the
            // stored one.
            if (Properties.Settings.Default.TipDispleja != cmbColorType.Text)
            {
                Properties.Settings.Default.TipDispleja = cmbColorType.Text;
                Properties.Settings.Default.Save();
                bPromenjenaDubinaBoje = true;
                mainform.UpisiDisplayColorType();
            }

            mainform.bTRS = bTRS;
            mainform.iSignCFG = iSignCFG;
            // Runs after both TRS values have been copied.
            mainform.UpisiTRSRGB();

            // For RGB, the TRS configuration is loaded only when a display reported Sign CFG,
            // while the gamma tables are recomputed every time.
            if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                if (mainform.bTRS)
                {
                    mainform.UcitajTRS_RGBKonfiguraciju();
                }

                //POSTAVI GAMMA KOREKCIONE NIZOVE ZA R, G I B
                mainform.RacunajGammaKorekciju();
            }

            if (bPromenjena_VelikaSlikaialiAnimacija_Rezolucija || bSekvencerKonfiguracijaPromenjena || bPromenjenaDubinaBoje || true)
            {
                // The main loop is stopped for the refresh and restarted afterwards.
                mainform.UgasiMainLoop();
                // The sequencer lists are kept during the refresh unless the configuration
                // changed. The flag is reset right after, so later refreshes behave normally.
                if (!bSekvencerKonfiguracijaPromenjena)
                {
                    mainform.bNeBrisiSekvencerskeListe = true;
                }
                mainform.OsveziZaNovuRezoluciju();//OBAVEZNO PRE POMERANJA BITMAPE IZ GDIPLUSA, JER OVO ZA DODELU MENJA REFERENCU (PO CEMU NAKNADNO NE REAGUJE) JER JE GDI PLUS BITMAPE MORA BITI OBAVEZNO +1 VEĆA BITMAPA ZBOG disposne() mehanizma
                mainform.bNeBrisiSekvencerskeListe = false;
                mainform.UkljuciMainLoop();
            }
            else
            {
                if (bPromenjenaBojaPiksela || bPromenjenObliKrsta)
                {
                    mainform.PromeniSlikeuLibrary();
                    mainform.PromeniBojuPikselaiOblikAnimacijePrelazi();
                    mainform.PromeniSlikeiTekstPaneleuProjektu();
                }
            }

            // Frame timing is set after the refresh, just before everything is written by
            // WriteDisplaysConfiguration.
            mainform.iFramePeriod = iFramePeriod;
            mainform.iFramePeriodRatio = iFramePeriodRatio;

            mainform.WriteDisplaysConfiguration();
        }

        /// <summary>
        /// Rebuilds the array from the grid, one entry per row; a row with an empty cell leaves a
        /// null entry.
        /// </summary>
        private void UcitajAdreseizKonfiguracijeDispleja()
        {
            sDeviceIPaddresses = new string[dgvDisplayAddresses.Rows.Count];
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                if (dgvDisplayAddresses.Rows[i].Cells[0].Value != null)
                {
                    sDeviceIPaddresses[i] = dgvDisplayAddresses.Rows[i].Cells[0].Value.ToString();
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs the same checks as OK but only fills the form fields; nothing is written to the
        /// main form. On success, bIsteRezolucije lets a later OK save straight away.
        /// </summary>
        private void btnGetFromDisplay_Click(object sender, EventArgs e)
        {
            UcitajAdreseizKonfiguracijeDispleja();
            bDobreAdrese = ProveriAdrese();
            if (bDobreAdrese)
            {
                bIsteRezolucije = GetFromDisplays();
                if (bIsteRezolucije)
                {
                    MessageBox.Show(sDisplayResolutionIs + " " + numDisplayWidth.Value.ToString() + "x" + numDisplayHeight.Value.ToString(), sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(sDisplaysCantHaveSameAddresses, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Compares every pair of entries in both orders and returns false if any two are equal.
        /// Two empty rows count as equal, since both entries are null; for example {A, null, null}
        /// gives false.
        /// </summary>
        private bool ProveriAdrese()
        {
            bool NistaNeIstoJedino = true;
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                for (int t = 0; t < sDeviceIPaddresses.Length; t++)
                {
                    if (i != t)
                    {
                        if (sDeviceIPaddresses[i] == sDeviceIPaddresses[t])
                        {
                            NistaNeIstoJedino = false;
                        }
                    }
                }
            }
            return NistaNeIstoJedino;
        }

        //CITA REZOLUCIJU SA SVAKOG DISPLEJA I VRACA TRUE AKO SU SVI ISTI
        private bool GetFromDisplays()
        {
            // This local hides the field of the same name; the callers store the returned value in
            // the field.
            bool bIsteRezolucije = true;
            // The reference is the previous display's size. Because each display must equal its
            // predecessor, all of them equal the first.
            int ReferentnaSirina = 0;
            int ReferentnaVisina = 0;
            int brojacSirina = 0;
            int brojacVisina = 0;
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {

                // A new reader per address. A false result from OcitajParametre is explained by
                // the bNoParameters, bCantOpenSocket and bNoActiveEthernetInterface flags handled
                // in the else branch.
                Parametri parametri = new Parametri();
                parametri.DeviceIPAddress = sDeviceIPaddresses[i];

                bool bOcitaoSusubParametri = parametri.OcitajParametre();

                if (bOcitaoSusubParametri)
                {

                    // Only the first display fills the form settings; later displays are checked
                    // for size and supply frame timing and Sign CFG.
                    if (i == 0)
                    {

                        if (parametri.VrednostParametra("Large font support") != null)
                        {
                            int vrednostParametra;
                            // bWideFonts is true only when the parameter's value is a number
                            // greater than zero.
                            if (int.TryParse(parametri.VrednostParametra("Large font support"), out vrednostParametra) && vrednostParametra > 0)
                            {
                                bWideFonts = true;
                            }
                            else
                            {
                                bWideFonts = false;
                            }
                        }
                        else
                        {
                            bWideFonts = false;    //ocito bas kao main form, ako protokol javi da ne postoji, onda ne postoji, nema punjenja
                        }

                        if (parametri.VrednostParametra("Table:Active panels in CODE mem") != null)
                        {
                            // The value two positions after the table's parameter number decides
                            // the format: over 100 gives 3, otherwise 2, e.g. 150 gives 3. An
                            // unparsable value leaves the field unchanged.
                            int brojParametraIliTabele = parametri.RedniBrojParametra("Table:Active panels in CODE mem");
                            string stavkaTabele3 = parametri.VrednostParametra(brojParametraIliTabele + 2);
                            if (stavkaTabele3 != null)
                            {
                                int vrednostParametraIliStavkeTabele = 0;
                                bool result = int.TryParse(stavkaTabele3, out vrednostParametraIliStavkeTabele);
                                if (result)
                                {
                                    if (vrednostParametraIliStavkeTabele > 100)
                                    {
                                        numFormatActivePanel.Value = 3;
                                    }
                                    else
                                    {
                                        numFormatActivePanel.Value = 2;
                                    }
                                }
                            }
                        }

                        if (parametri.VrednostParametra("Display width") != null && parametri.VrednostParametra("Display height") != null)
                        {
                            numDisplayWidth.Value = decimal.Parse(parametri.VrednostParametra("Display width"));
                            numDisplayHeight.Value = decimal.Parse(parametri.VrednostParametra("Display height"));
                        }
                        else
                        {
                            // Without width and height the method returns at once, so the mismatch
                            // message at the end is not shown.
                            MessageBox.Show(sThisDeviceIsNOTDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        // A missing segment parameter becomes 0; with both at 0,
                        // PamtiKonfiguraciju turns segmentation off.
                        if (parametri.VrednostParametra("Vertical segments width") != null)
                        {
                            numVerticalSegmentsWidth.Value = decimal.Parse(parametri.VrednostParametra("Vertical segments width"));
                        }
                        else
                        {
                            numVerticalSegmentsWidth.Value = 0;
                        }
                        if (parametri.VrednostParametra("Horizontal segments height") != null)
                        {
                            numHorizontalSegmentsHeight.Value = decimal.Parse(parametri.VrednostParametra("Horizontal segments height"));
                        }
                        else
                        {
                            numHorizontalSegmentsHeight.Value = 0;
                        }

                        if (parametri.VrednostParametra("Pixels color") != null)
                        {
                            // Read as a hex string, e.g. "FF8000" gives R 255, G 128, B 0.
                            string ime = parametri.VrednostParametra("Pixels color");//24*3
                            byte[] boja = HexStringToByteArray(ime);
                            BojaPiksela = Color.FromArgb(boja[0], boja[1], boja[2]);//29.4.17 OVO JE UOPSTE NAPRAVLJENO BEZ PROVERE
                            btnPixelColor.BackColor = BojaPiksela;
                        }

                        if (parametri.VrednostParametra("Display cross shape") != null)
                        {
                            // Only the value 1 checks the box.
                            if (int.Parse(parametri.VrednostParametra("Display cross shape")) == 1)
                            {
                                cbOblikKrsta.Checked = true;
                            }
                            else
                            {
                                cbOblikKrsta.Checked = false;
                            }
                        }
                        else
                        {
                            cbOblikKrsta.Checked = false;   //ZA STARE VERZIJE DISPLEJA, PREVIDJA
                        }

                        //SEQUENCER VERZIJA
                        if (parametri.VrednostParametra("SeqVersion") != null)
                        {
                            // More examples: "2.05" gives 2 + 5/100 = 2.05, and "3" gives 3.
                            dSekvencerVerzija = 1;
                            string sstr = parametri.VrednostParametra("SeqVersion");
                            if (sstr.Contains("."))
                            {
                                string sstr1 = sstr.Substring(0, sstr.IndexOf("."));
                                string sstr2 = sstr.Substring(sstr.IndexOf(".") + 1);
                                // The part after the point is divided by 10 per digit, e.g. "2.1"
                                // gives 2 + 1/10 = 2.1. PamtiKonfiguraciju treats 2 or more as
                                // sequencer mode.
                                dSekvencerVerzija = decimal.Parse(sstr1) + decimal.Parse(sstr2) / (decimal)Math.Pow(10, sstr2.Length);
                            }
                            else
                            {
                                dSekvencerVerzija = decimal.Parse(sstr);
                            }
                        }
                        else
                        {
                            dSekvencerVerzija = 1;
                        }

                        // Two-argument lookup; when the value is absent, the name keeps its
                        // previous value.
                        if (parametri.VrednostParametra("Device type", "Sequencer") != null)
                        {
                            sSekvencerKonfiguracijaIme = parametri.VrednostParametra("Device type", "Sequencer");
                            sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme.Trim();
                        }



                        //DUBINA BOJE
                        if (parametri.VrednostParametra("Color depth") != null)
                        {
                            iDubinaBoje = int.Parse(parametri.VrednostParametra("Color depth"));
                        }
                        if (parametri.VrednostParametra("Basic color number") != null)
                        {
                            iBrojOsnovnihBoja = int.Parse(parametri.VrednostParametra("Basic color number"));
                        }

                        // Any other depth and count pair leaves the combo text as it was.
                        if (iDubinaBoje == 1 && iBrojOsnovnihBoja == 1)
                        {
                            cmbColorType.Text = "BW";
                        }
                        if (iDubinaBoje == 8 && iBrojOsnovnihBoja == 1)
                        {
                            cmbColorType.Text = "Grayscale";
                        }
                        if (iDubinaBoje == 24 && iBrojOsnovnihBoja == 3)
                        {
                            cmbColorType.Text = "RGB";
                        }
                    }

                    // Every display's size, the first included, is read here for the comparison. A
                    // later display that reports no size keeps the previous counts, so it does not
                    // count as a mismatch.
                    if (parametri.VrednostParametra("Display width") != null && parametri.VrednostParametra("Display height") != null)
                    {
                        brojacSirina = int.Parse(parametri.VrednostParametra("Display width"));
                        brojacVisina = int.Parse(parametri.VrednostParametra("Display height"));
                    }

                    if (i == 0)
                    {
                        ReferentnaSirina = brojacSirina;
                        ReferentnaVisina = brojacVisina;
                    }

                    // Example: 96x16, 96x16, 128x16 — the third differs, the loop stops and the
                    // result is false.
                    if (i > 0)
                    {
                        if (brojacSirina != ReferentnaSirina || brojacVisina != ReferentnaVisina)
                        {
                            bIsteRezolucije = false;
                            break;
                        }
                        ReferentnaSirina = brojacSirina;
                        ReferentnaVisina = brojacVisina;
                    }

                    // Read from every display, so the last one read wins.
                    if (parametri.VrednostParametra("Frame period") != null)
                    {
                        iFramePeriod = int.Parse(parametri.VrednostParametra("Frame period"));
                    }
                    if (parametri.VrednostParametra("Frame period ratio") != null)
                    {
                        iFramePeriodRatio = int.Parse(parametri.VrednostParametra("Frame period ratio"));
                    }

                    // Used only when the combo shows RGB, which the first display has already set.
                    if (parametri.VrednostParametra("Sign CFG") != null)
                    {
                        if (cmbColorType.Text == "RGB")
                        {
                            iSignCFG = int.Parse(parametri.VrednostParametra("Sign CFG"));
                            bTRS = true;
                        }
                    }
                }
                else
                {
                    // Shows the failing address first, then one message per raised flag. The loop
                    // stops at the first unreachable display, and the mismatch message below is
                    // shown as well.
                    MessageBox.Show(sCantConnectToDisplay + " " + sDeviceIPaddresses[i], sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (parametri.bNoParameters)
                    {
                        MessageBox.Show(sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (parametri.bCantOpenSocket)
                    {
                        MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (parametri.bNoActiveEthernetInterface)
                    {
                        MessageBox.Show(sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    bIsteRezolucije = false;
                    break;
                }
            }
            // On success the fields end at the last display's size, which equals the first's.
            if (bIsteRezolucije)
            {
                numDisplayWidth.Value = brojacSirina;
                numDisplayHeight.Value = brojacVisina;
            }
            else
            {
                MessageBox.Show(sDisplaysDontHaveEqualResolutions, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bIsteRezolucije;
        }

        /// <summary>
        /// Spaces are removed first, so "FF 80 00" gives {255,128,0}. Empty, odd-length or non-hex
        /// input returns null.
        /// </summary>
        private byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            // The buffer is allocated before the checks and replaced by null when the input is
            // rejected.
            byte[] buffer = new byte[s.Length / 2];
            if (s == "")
            {
                buffer = null;
            }
            else
            {

                if (s.Length % 2 != 0)
                {
                    buffer = null;
                }
                else
                {
                    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^[A-Fa-f0-9]*$");

                    if (r.IsMatch(s, 0))
                    {
                        for (int i = 0; i < s.Length; i += 2)
                            buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
                    }
                    else
                    {
                        buffer = null;
                    }
                }
            }
            return buffer;
        }

        /// <summary>
        /// The form's KeyPreview is on, so Escape reaches this handler even when a child control
        /// has focus.
        /// </summary>
        private void CommunicationMulti_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// The grid is filled from sDeviceIPaddresses, which the caller must have set before
        /// showing the form.
        /// </summary>
        private void CommunicationMulti_Shown(object sender, EventArgs e)
        {
            OsveziTabelu();
        }

        /// <summary>
        /// Shows only the generic error text. Handling the event keeps the grid's default error
        /// dialog from appearing.
        /// </summary>
        private void dgvDisplayAddresses_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(sError);
        }

        /// <summary>
        /// The dialog opens at the current color. A pure black choice is stored as (1,1,1), while
        /// the button still shows the black that was picked.
        /// </summary>
        private void btnPixelColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog1 = new ColorDialog();
            colorDialog1.Color = BojaPiksela;
            colorDialog1.AllowFullOpen = true;
            colorDialog1.FullOpen = true;

            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                BojaPiksela = colorDialog1.Color;
                btnPixelColor.BackColor = BojaPiksela;
                if (BojaPiksela.R == 0 && BojaPiksela.G == 0 && BojaPiksela.B == 0)
                {
                    BojaPiksela = Color.FromArgb(1, 1, 1);
                }
            }
        }

        /// <summary>
        /// Rounds down to a multiple of 4, e.g. 130 becomes 128. The minimum is 4, so the result
        /// stays in range.
        /// </summary>
        private void numDisplayWidth_Validating(object sender, CancelEventArgs e)
        {
            numDisplayWidth.Value = numDisplayWidth.Value - numDisplayWidth.Value % 4;
        }

        /// <summary>
        /// Hides the pixel color row for RGB, where PamtiKonfiguraciju sets the main form color to
        /// white anyway.
        /// </summary>
        private void cmbColorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(cmbColorType.Text == MainForm.TipDispleja.RGB.ToString())
            {
                flpPixelColor.Visible = false;
            }
            else
            {
                flpPixelColor.Visible = true;
            }
        }
    }
}
