/*
 * Configures a group of displays reached over UDP/IP: it finds devices by broadcast, gives each
 * display an address in a grid, reads resolution and other parameters from the devices, and writes
 * the result into mainform and the application settings. The constructor builds the controls and
 * loads translated texts from INI files. Search fills the address list that sDeviceIPaddresses and
 * the grid's combo column share, and OsveziTabelu then lays out one row per display. Both Get From
 * Displays and OK first copy the grid into sDeviceIPaddresses and reject duplicates.
 * GetFromDisplays fills the form from the first display and compares every display's size;
 * PamtiKonfiguraciju applies the form to mainform, which must be set before OK is pressed.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

using System.Text;
using System.Threading;
using System.Windows.Forms;

using System.Text.RegularExpressions;
using System.IO;
using DisplayStudio2011.Properties;
using System.Drawing.Drawing2D;


#endregion

namespace DisplayStudio2011
{
    public partial class CommunicationMulti : Form
    {
        
        #region Deklaracije
        /// <summary>
        /// Set together with iSignCFG by GetFromDisplays, only when a display reports "Sign CFG"
        /// while the color type is RGB; PamtiKonfiguraciju copies both to mainform and calls
        /// UpisiTRSRGB.
        /// </summary>
        public bool bTRS = false;
        public int iSignCFG = -1;


        /// <summary>
        /// Receives every value on OK; PamtiKonfiguraciju dereferences it without a check, so
        /// whoever opens this form must assign it first.
        /// </summary>
        public MainForm mainform;
        /// <summary>
        /// Filled from the first display's "Large font support" value and copied to mainform on OK;
        /// when false, OK warns if the project already uses a wide font.
        /// </summary>
        public bool bWideFonts = true;
        /// <summary>
        /// Parsed from the display's "SeqVersion"; a value of 2 or more makes PamtiKonfiguraciju
        /// switch mainform into sequencer mode, anything lower switches it out.
        /// </summary>
        public decimal dSekvencerVerzija = 1;
        /// <summary>
        /// Trimmed "Device type" text from the first display; PamtiKonfiguraciju looks it up in
        /// mainform's list of sequencer configuration names.
        /// </summary>
        public string sSekvencerKonfiguracijaIme = "";
        /// <summary>
        /// Chosen pixel color, taken from the display's "Pixels color" or the color dialog; the
        /// dialog never stores pure black here.
        /// </summary>
        public Color BojaPiksela = Color.White;
        /// <summary>
        /// Color depth and number of basic colors as read from the first display; only the pairs
        /// 1/1, 8/1 and 24/3 select an entry in cmbColorType.
        /// </summary>
        public int iDubinaBoje = 1;
        public int iBrojOsnovnihBoja = 1;

        /// <summary>
        /// Frame timing read from the displays and passed to mainform unchanged at the end of
        /// PamtiKonfiguraciju.
        /// </summary>
        public int iFramePeriod = 128;
        public int iFramePeriodRatio = 1;

        /// <summary>
        /// Read from Settings.ini in Prevedi; it picks the lng_ file name and is passed to the
        /// control translator.
        /// </summary>
        private string sLanguage;
        /// <summary>
        /// Created anew for each search and closed once no more replies are waiting.
        /// </summary>
        private UdpClient udpSearch;
        /// <summary>
        /// Shared list of addresses: the search fills it from the found devices, the grid
        /// overwrites it with one entry per row, and OsveziTabelu and GetFromDisplays read it. It
        /// is public so the opener can set it before the form is shown.
        /// </summary>
        public string[] sDeviceIPaddresses;

        /// <summary>
        /// The search request goes to the broadcast address on port 1898.
        /// </summary>
        IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Broadcast, 1898);
        /// <summary>
        /// Passed by ref to Receive, which overwrites it with the sender of each reply.
        /// </summary>
        IPEndPoint RemoteIpEndPoint2 = new IPEndPoint(IPAddress.Any, 1898);

        /// <summary>
        /// Results of the last address check and the last resolution read; once bIsteRezolucije is
        /// true, OK applies the form without querying the displays again.
        /// </summary>
        private bool bDobreAdrese;
        private bool bIsteRezolucije;
        /// <summary>
        /// Set in PamtiKonfiguraciju when the sequencer tab was added or another sequencer
        /// configuration was selected; it forces the full refresh and lets sequencer lists be
        /// cleared.
        /// </summary>
        private bool bSekvencerKonfiguracijaPromenjena;

        /// <summary>
        /// English defaults for every message; Prevedi replaces each one whose key appears in the
        /// Strings section of the language file.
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
        private string sThisDeviceIsNOTDisplay = "This device is NOT display";
        private string sWideFontsNotSupported = "This project contains wide fonts which are not supported by connected display. Please remove wide fonts from Fonts line";
        private string sNotAllowed = "Not allowed";
        private string sDisplayAddressesColumnHeaderText = "Display Addresses";
        private string sSequencerConfiguration = "Sequencer configuration";
        private string sSequencerConfigurationDontExist = "Sequencer configuration don't exist";
        private string sUsingSequencerConfiguration = "Using sequencer configuration";
        
        #endregion

        #region MCDLL

        /// <summary>
        /// Win32 INI reader. With a null section and key it lists all section names, and with only
        /// a null key it lists the section's keys; each name ends in a null character.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(
          string lpAppName,
          string lpKeyName,
          string lpDefault,
          string lpReturnString,
          int nSize,
          string lpFilename);

        /// <summary>
        /// Win32 INI writer, declared next to the reader.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(
          string lpAppName,
          string lpKeyName,
          string lpString,
          string lpFilename);

        /// <summary>
        /// categoryの取得
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            // buf is filled with spaces and read back after the call. For sections Settings and
            // Strings it becomes "Settings\0Strings\0\0" followed by spaces, so splitting on '\0'
            // gives Settings, Strings, an empty entry and the space tail; the last two are
            // removed.
            string buf = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, buf, 65536, iniFile);
            List<string> result = new List<string>(buf.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }
        /// <summary>
        /// keyの取得
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            // Same parsing as GetCategories but with half the buffer, for the key names of one
            // section; the key names come back in file order.
            string buf = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, buf, 32768, iniFile);
            List<string> result = new List<string>(buf.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }
        /// <summary>
        /// keyに対する値を取得
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            // Only the text before the first null character is the value; defaultValue comes back
            // when the key is missing.
            string buf = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, buf, 1024, iniFile);
            return buf.Split('\0')[0];
        } 
        #endregion

        #region Program



        #region Form1

        /// <summary>
        /// Translation has to run after InitializeComponent because it renames the controls and the
        /// grid column just created.
        /// </summary>
        public CommunicationMulti()
        {
            InitializeComponent();

            Prevedi();
        }

        /// <summary>
        /// Loads UI texts in two steps: Settings.ini beside the executable picks the language and
        /// the translation mode, then lng_&lt;language&gt;.ini supplies the window title, the
        /// column header and the message strings. Keys not in the lists below are ignored.
        /// </summary>
        private void Prevedi()
        {
            // Default handed to every INI lookup; since only keys that were just listed are looked
            // up, it comes back only if a read fails.
            string buffer = "???";


            //Učitavanje podataka iz INI fajla
            string project_path = Path.GetDirectoryName(Application.ExecutablePath);
            string file_name = project_path + "\\Settings.ini";

            //Učitavanje Settings.ini fajla
            List<string> categories = GetCategories(file_name);

            // Keys are handled in file order, so "Language" must appear before "Identifiers";
            // otherwise the translator is called before sLanguage is set.
            List<string> Keys = GetKeys(file_name, "Settings");
            foreach (string s in Keys)
            {
                if (s == "Language")
                {
                    sLanguage = GetIniFileString(file_name, "Settings", s, buffer);
                }

                // "1" labels the controls with their identifiers through Prevod.Identifikatori;
                // any other value translates them into sLanguage.
                if (s == "Identifiers")
                {
                    //Prevođenje objekata
                    if (GetIniFileString(file_name, "Settings", s, buffer) == "1")
                    {
                        Prevod id = new Prevod();
                        id.Identifikatori(Controls);
                    }
                    else
                    {
                        Prevod p = new Prevod();
                        p.Prevedi(sLanguage, Controls);
                    }
                }

            }

            //Učitavanje lng fajla
            file_name = project_path + "\\lng_" + sLanguage + ".ini";
            categories = GetCategories(file_name);

            Keys = GetKeys(file_name, "Strings");
            foreach (string s in Keys)
            {
                // Each known key overwrites one text; keys missing from the file leave the English
                // default in place.
                if (s == "sMultiDisplayConfiguration")
                {
                    this.Text = GetIniFileString(file_name, "Strings", s, buffer);
                }

                if (s == "sMultiDisplayConfigurationColumn")
                {
                    dgvDisplayAddresses.Columns[0].HeaderText = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sSuccess")
                {
                    sSuccess = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sError")
                {
                    sError = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sDisplayConfigurationCorrectlySet")
                {
                    sDisplayConfigurationCorrectlySet = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sDisplaysDontHaveEqualResolutions")
                {
                    sDisplaysDontHaveEqualResolutions = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sDisplaysCantHaveSameAddresses")
                {
                    sDisplaysCantHaveSameAddresses = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sDisplayResolutionIs")
                {
                    sDisplayResolutionIs = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sCantConnectToDisplay")
                {
                    sCantConnectToDisplay = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sNoParameters")
                {
                    sNoParameters = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sCantOpenSocket")
                {
                    sCantOpenSocket = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sNoActiveEthernetInterface")
                {
                    sNoActiveEthernetInterface = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sThisDeviceIsNOTDisplay")
                {
                    sThisDeviceIsNOTDisplay = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sWideFontsNotSupported")
                {
                    sWideFontsNotSupported = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sNotAllowed")
                {
                    sNotAllowed = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sDisplayAddressesColumnHeaderText")
                {
                    sDisplayAddressesColumnHeaderText = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sSequencerConfiguration")
                {
                    sSequencerConfiguration = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sSequencerConfigurationDontExist")
                {
                    sSequencerConfigurationDontExist = GetIniFileString(file_name, "Strings", s, buffer);
                }
                if (s == "sUsingSequencerConfiguration")
                {
                    sUsingSequencerConfiguration = GetIniFileString(file_name, "Strings", s, buffer);
                }
            }

            // Runs after the loop, so the header ends up as sDisplayAddressesColumnHeaderText
            // (translated or default), replacing any value set from
            // sMultiDisplayConfigurationColumn.
            dgvDisplayAddresses.Columns[0].HeaderText = sDisplayAddressesColumnHeaderText;

            return;
        }

        /// <summary>
        /// The order matters: the search fills the combo items, OsveziIPAdrese copies them into
        /// sDeviceIPaddresses, and OsveziTabelu rebuilds the grid from that array.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchDevices();
            OsveziIPAdrese();
            OsveziTabelu();
        }

        /// <summary>
        /// Clears the grid and the address list, broadcasts a 20-byte zero request, waits 300 ms
        /// and then reads every reply already waiting. Each reply's bytes 8–11 become the listed
        /// address; a reply whose MAC text is all zeros is skipped, and an address already listed
        /// is not added twice.
        /// </summary>
        private void SearchDevices()
        {
            if (dgvDisplayAddresses.Rows.Count > 0)
            {
                // The rows are cleared before the items because each cell value must stay in the
                // combo column's item list.
                dgvDisplayAddresses.Rows.Clear();
            }
            DisplaysAddresses.Items.Clear();

            //Slanje UDP broadcast poruke za pretragu ip adrese
            try
            {
                udpSearch = new UdpClient();
                byte[] sBroadcast = new Byte[20];

                udpSearch.Send(sBroadcast, sBroadcast.Length, RemoteIpEndPoint);
                string sReceive, MAC2, SA = string.Empty, SM = string.Empty, G = string.Empty, Decimalni = string.Empty;
                byte[] bSA = new byte[4];
                byte[] bSM = new byte[4];
                byte[] bG = new byte[4];
                // Only replies that arrive within this wait or while reading are collected; the
                // loop stops as soon as nothing is pending.
                Thread.Sleep(300);
                do
                {
                    if (udpSearch.Available > 0)
                    {
                        // A reply shorter than 20 bytes makes the indexing below throw, which ends
                        // the search in the catch with the socket message.
                        byte[] bytes = udpSearch.Receive(ref RemoteIpEndPoint2);
                        sReceive = ByteArrayToHexString(bytes);
                        bSA[0] = bytes[8];
                        bSA[1] = bytes[9];
                        bSA[2] = bytes[10];
                        bSA[3] = bytes[11];
                        bSM[0] = bytes[16];
                        bSM[1] = bytes[17];
                        bSM[2] = bytes[18];
                        bSM[3] = bytes[19];
                        bG[0] = bytes[12];
                        bG[1] = bytes[13];
                        bG[2] = bytes[14];
                        bG[3] = bytes[15];
                        // The hex string uses three characters per byte, so characters 6 to 22 are
                        // bytes 2–7 written as "XX-XX-XX-XX-XX-XX".
                        MAC2 = sReceive.Substring(6, 17);
                        sReceive = ByteArrayToDecimalAdressString(bSA);
                        SA = sReceive;
                        sReceive = ByteArrayToDecimalAdressString(bSM);
                        SM = sReceive;
                        sReceive = ByteArrayToDecimalAdressString(bG);
                        G = sReceive;
                        // Decimalni, SM and G are built but only the address reaches the list.
                        Decimalni = "MAC: " + MAC2 +
                                    "  IP: " + SA + " SM: " +
                                    SM + " G: " + G;

                        string sIP = SA;


                        if (MAC2 != "00-00-00-00-00-00")
                        {
                            if (!DisplaysAddresses.Items.Contains(sIP))
                            {
                                // Inserting at Count appends, so the list keeps the order in which
                                // the replies arrived.
                                DisplaysAddresses.Items.Insert(DisplaysAddresses.Items.Count, sIP);
                            }
                        }
                        
                    }

                } while (udpSearch.Available > 0);
                udpSearch.Close();
            }
            catch
            {
                // Any exception from the socket work or from parsing a reply lands here, and the
                // list keeps whatever was added before it.
                MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private string ByteArrayToDecimalAdressString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
            {
                sb.Append(Convert.ToString(b, 10).PadRight(4, '.'));
            }
            sb.Replace("..", ".");
            sb.Replace("..", ".");
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Each byte becomes two hex digits and a dash, so 0x0A gives "0A-"; the result keeps a
        /// trailing dash, which the search ignores when taking the MAC text.
        /// </summary>
        private string ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
            {
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, '-'));
            }
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Copies the combo items in order, so sDeviceIPaddresses matches the search result.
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
        /// Changing the number of displays rebuilds the whole grid, so addresses already chosen by
        /// hand are replaced from sDeviceIPaddresses.
        /// </summary>
        private void numDisplays_ValueChanged(object sender, EventArgs e)
        {
            OsveziTabelu();
        }

        /// <summary>
        /// Rebuilds the combo items from sDeviceIPaddresses and creates numDisplays rows numbered
        /// from 1. Row i gets address i when one exists, otherwise the first address; with 3
        /// displays and 2 addresses the third row repeats the first, which the duplicate check
        /// rejects until the user changes it. With no addresses the extra cells stay empty.
        /// sDeviceIPaddresses must not be null, since Shown calls this.
        /// </summary>
        public void OsveziTabelu()
        {
            if (dgvDisplayAddresses.Rows.Count > 0)
            {
                dgvDisplayAddresses.Rows.Clear();
            }
            DisplaysAddresses.Items.Clear();
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                DisplaysAddresses.Items.Add(sDeviceIPaddresses[i]);
            }

            // Rows.Add with a count adds that many empty rows; numDisplays has a minimum of 1, so
            // at least one row exists.
            dgvDisplayAddresses.Rows.Add((int)numDisplays.Value);
            for (int i = 0; i < (int)numDisplays.Value; i++)
            {
                dgvDisplayAddresses.Rows[i].HeaderCell.Value = (i + 1).ToString();

                if(i < sDeviceIPaddresses.Length)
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
        /// Copies the grid into sDeviceIPaddresses and rejects duplicates first. If the resolutions
        /// were already confirmed it saves and closes; otherwise it reads the displays, and it
        /// saves only when they agree.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            #region Adrese iz konfiguracije displeja
            UcitajAdreseizKonfiguracijeDispleja();
            #endregion

            #region Provera da li su sve adrese jedinstvene
            bDobreAdrese = ProveriAdrese();
            #endregion

            #region ProveraRezolucije
            if (bDobreAdrese == true)
            {
                if (bIsteRezolucije == true)
                {
                    PamtiKonfiguraciju();

                    this.Close();
                }
                else
                {
                    bIsteRezolucije = GetFromDisplays();
                    if (bIsteRezolucije == true)
                    {
                        PamtiKonfiguraciju();

                        MessageBox.Show(sDisplayResolutionIs + " " + numDisplayWidth.Value.ToString() + "x" + numDisplayHeight.Value.ToString(),
                            sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        this.Close();
                    }
                    else
                    {
                        // GetFromDisplays has already shown this message on failure, so it appears
                        // twice on that path.
                        MessageBox.Show(sDisplaysDontHaveEqualResolutions, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                MessageBox.Show(sDisplaysCantHaveSameAddresses, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } 
            #endregion
        }

        /// <summary>
        /// Applies the form's values to mainform in a fixed order: sequencer mode, font support,
        /// library loading, active panel format, addresses, resolution, pixel color, cross shape,
        /// segments, color type, TRS and timing. It ends with the refresh that those changes need
        /// and with writing the display configuration.
        /// </summary>
        private void PamtiKonfiguraciju()
        {
            bSekvencerKonfiguracijaPromenjena = false;

            bool bNalazenjeKfg = false;
            // The sequencer commands are loaded before the version decides whether sequencer mode
            // is turned on or off.
            mainform.UcitajSekvencerKomande();
            mainform.dSekvencerVerzija = dSekvencerVerzija;
            if (dSekvencerVerzija >= 2)
            {
                if (mainform.bSekvencerMod == false)
                {
                    // The sequencer tab is added only when mainform was not in sequencer mode;
                    // that also counts as a configuration change, so the refresh below rebuilds
                    // the sequencer lists.
                    mainform.UbaciSekvencerNodiTab();
                    mainform.PodesiTabTextBoxSekvencer();

                    bSekvencerKonfiguracijaPromenjena = true;
                }

                // The name read from the display is looked up among mainform's configuration
                // names; a match that differs from the current name switches mainform to that
                // index.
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

                        bNalazenjeKfg = true;

                        // A new TopMost form is the owner, so the message box appears above other
                        // windows.
                        Form ff = new Form();
                        ff.TopMost = true;

                        MessageBox.Show(ff, sSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }
                }

                // With no match, mainform keeps its current sequencer configuration, and the
                // warning names both the requested and the kept configuration.
                if (bNalazenjeKfg == false)
                {
                    Form ff = new Form();
                    ff.TopMost = true;

                    MessageBox.Show(ff, sSequencerConfigurationDontExist + ": " + sSekvencerKonfiguracijaIme + ". " + sUsingSequencerConfiguration + ": " + mainform.sSekvencerKonfiguracijaIme,
                        sSequencerConfigurationDontExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                if (bSekvencerKonfiguracijaPromenjena == true)
                {
                    mainform.UcitajKonfiguracijuSekvencera();
                }

                mainform.bSekvencerMod = true;
            }
            else
            {
                // For versions below 2, leaving sequencer mode removes its subprograms, disposes
                // the tab and removes the tree node.
                if (mainform.bSekvencerMod == true)
                {
                    mainform.IzbaciSekvencerPodprogrameIzListe();

                    mainform.tabSequencer.Dispose();
                    mainform.tnSekvence.Remove();
                }

                mainform.bSekvencerMod = false;
            }

            mainform.bWideFonts = bWideFonts;
            if (bWideFonts == false)
            {
                // Wide fonts stay in the project; the user is only warned to remove them.
                if (mainform.PostojiSirokiFont() == true)
                {
                    MessageBox.Show(sWideFontsNotSupported, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            mainform.bLoadFromLibrary = cbLoadFromLibrary.Checked;

            Settings.Default.FormatActivePanel = (int)numFormatActivePanel.Value;
            mainform.iFormatAktivnihPanela = (int)numFormatActivePanel.Value;

            // This form always sets up a 1×1 arrangement and passes the number of displays
            // separately.
            mainform.iNumofHorizontalDisplays = 1;
            mainform.iNumofVerticalDisplays = 1;

            mainform.iNumOfDisplays = (int)numDisplays.Value;
            mainform.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
            sDeviceIPaddresses.CopyTo(mainform.sDeviceIPaddresses, 0);
            // The grid has at least one row, so index 0 exists; the first display is mainform's
            // current address.
            mainform.sCurrentIPAddress = sDeviceIPaddresses[0];

            bool bPromena = false;
            // Only a change of width or height sets bPromena, which later triggers the full
            // refresh. The split unit size below is saved every time.
            if (Settings.Default.SirinaDispleja != (int)numDisplayWidth.Value || Settings.Default.VisinaDispleja != (int)numDisplayHeight.Value)
            {
                bPromena = true;
                Settings.Default.SirinaDispleja = (int)numDisplayWidth.Value;
                Settings.Default.VisinaDispleja = (int)numDisplayHeight.Value;
            }

            Settings.Default.SirinaDisplejaSplitJedinica = (int)numDisplayWidth.Value;
            Settings.Default.VisinaDisplejaSplitJedinica = (int)numDisplayHeight.Value;

            Settings.Default.Save();

            bool bBoja = false;
            // Only R, G and B are compared, so a change of alpha alone does not count.
            if ((mainform.BojaPiksela.R != BojaPiksela.R) || (mainform.BojaPiksela.G != BojaPiksela.G) || (mainform.BojaPiksela.B != BojaPiksela.B))
            {
                mainform.BojaPiksela = BojaPiksela;
                bBoja = true;
            }

            // For RGB the color is forced to white after the comparison above, so bBoja still
            // reflects the color picked in the form.
            if (cmbColorType.Text == "RGB")
            {
                mainform.BojaPiksela = Color.FromArgb(255, 255, 255);
            }

            bool bOblikKrsta = false;
            if (mainform.bKrst != cbOblikKrsta.Checked)
            {
                mainform.bKrst = cbOblikKrsta.Checked;
                bOblikKrsta = true;
            }

            mainform.iSirinaSegmenta = (int)numVerticalSegmentsWidth.Value;
            mainform.iVisinaSegmenta = (int)numHorizontalSegmentsHeight.Value;

            // Segmentation is off only when both segment sizes are 0; a single non-zero size turns
            // it on.
            if (mainform.iSirinaSegmenta == 0 && mainform.iVisinaSegmenta == 0)
            {
                mainform.bSegmentacijaDispleja = false;
            }
            else
            {
                mainform.bSegmentacijaDispleja = true;
            }

            bool bDisplayColorType = false;
            // Each color type sets a fixed depth and number of basic colors: BW 1/1, Grayscale
            // 8/1, RGB 24/3; the same pair also goes into the "Ocitano" fields.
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

            // The color type counts as changed only when it differs from the saved setting; then
            // it is saved and passed to the display through UpisiDisplayColorType.
            if (Settings.Default.TipDispleja != cmbColorType.Text)
            {
                Settings.Default.TipDispleja = cmbColorType.Text;

                Settings.Default.Save();
                
                bDisplayColorType = true;

                mainform.UpisiDisplayColorType();
            }



            mainform.bTRS = bTRS;
            mainform.iSignCFG = iSignCFG;
            mainform.UpisiTRSRGB();


            // TRS configuration and gamma correction apply only to RGB displays.
            if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                if (mainform.bTRS == true)
                {
                    mainform.UcitajTRS_RGBKonfiguraciju();
                }
                mainform.RacunajGammaKorekciju();
            }


            // A new resolution, sequencer configuration or color type needs the full refresh with
            // the main loop stopped; otherwise a new pixel color or cross shape only needs the
            // images redrawn.
            if (bPromena || bSekvencerKonfiguracijaPromenjena || bDisplayColorType == true)
            {
                mainform.UgasiMainLoop();

                if (bSekvencerKonfiguracijaPromenjena == false)
                {
                    // The flag keeps the sequencer lists during the refresh when the configuration
                    // did not change; it is reset right after so later refreshes clear them again.
                    mainform.bNeBrisiSekvencerskeListe = true;
                }

                mainform.OsveziZaNovuRezoluciju();

                mainform.bNeBrisiSekvencerskeListe = false;

                mainform.UkljuciMainLoop();

                // Clearing and then restoring the selected tree node makes the selection change
                // again for the same node after the refresh.
                TreeNode tn = mainform.tvElements.SelectedNode;
                mainform.tvElements.SelectedNode = null;
                mainform.tvElements.SelectedNode = tn;

                mainform.PripremiAktivniPaneliTabelu();
            }
            else if (bBoja || bOblikKrsta)
            {
                mainform.PromeniSlikeuLibrary();
                mainform.PromeniBojuPikselaiOblikAnimacijePrelazi();
                mainform.PromeniSlikeiTekstPaneleuProjektu();
            }

            mainform.iFramePeriod = iFramePeriod;
            mainform.iFramePeriodRatio = iFramePeriodRatio;

            mainform.WriteDisplaysConfiguration();
        }

        /// <summary>
        /// Takes one entry per grid row. An empty cell leaves null in the array; two empty rows
        /// then count as duplicates in ProveriAdrese.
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
            this.Close();
        }

        /// <summary>
        /// Same checks as OK, but it only reads the displays into the form without saving, so a
        /// later OK can skip the read.
        /// </summary>
        private void btnGetFromDisplay_Click(object sender, EventArgs e)
        {
            #region Adrese iz Tabele
            UcitajAdreseizKonfiguracijeDispleja();
            #endregion

            #region Provera da li su sve adrese jedinstvene
            bDobreAdrese = ProveriAdrese();
            #endregion

            #region Čitanje Dimenzija i Provera Rezolucija
            if (bDobreAdrese == true)
            {
                bIsteRezolucije = GetFromDisplays();
                if (bIsteRezolucije == true)
                {
                    MessageBox.Show(sDisplayResolutionIs + " " + numDisplayWidth.Value.ToString() + "x" + numDisplayHeight.Value.ToString(), sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(sDisplaysCantHaveSameAddresses, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            #endregion
        }

        /// <summary>
        /// Compares every pair in both orders, n×n checks; any equal pair, null included, makes the
        /// result false. The local variable hides the field of the same name.
        /// </summary>
        private bool ProveriAdrese()
        {
            bool bDobreAdrese = true;

            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                for (int j = 0; j < sDeviceIPaddresses.Length; j++)
                {
                    if (i != j)
                    {
                        if (sDeviceIPaddresses[i] == sDeviceIPaddresses[j])
                        {
                            bDobreAdrese = false;
                        }
                    }
                }
            }

            return bDobreAdrese;
        }

        /// <summary>
        /// Queries each address in order and stops at the first display that cannot be reached or
        /// that reports a different size. Only the first display fills the form's settings; every
        /// display is checked against the first display's width and height. It returns true only
        /// when all agree and leaves the agreed size in the width and height fields.
        /// </summary>
        private bool GetFromDisplays()
        {
            bool bIsteRezolucije = true;

            int iWidth = 0, iHeight = 0, iWidthHelp = 0, iHeightHelp = 0;

            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                // A fresh Parametri object per address holds only that device's parameter list.
                Parametri parametri = new Parametri();

                parametri.DeviceIPAddress = sDeviceIPaddresses[i];

                bool bIsConnected = parametri.OcitajParametre();

                if (bIsConnected == true)
                {
                    if (i == 0)
                    {
                        if (parametri.VrednostParametra("Large font support") != null)
                        {
                            int iVrednost;

                            // A missing, non-numeric or zero "Large font support" value means wide
                            // fonts are not supported.
                            if (int.TryParse(parametri.VrednostParametra("Large font support"), out iVrednost) && iVrednost > 0)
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
                            bWideFonts = false;
                        }

                        if (parametri.VrednostParametra("Table:Active panels in CODE mem") != null)
                        {
                            // The number of elements is read from the parameter two positions
                            // after the table entry. More than 100 selects format 3, otherwise 2,
                            // which matches the 2–3 range of numFormatActivePanel; for example 150
                            // gives 3.
                            int iIndex = parametri.RedniBrojParametra("Table:Active panels in CODE mem");

                            String sValue = parametri.VrednostParametra(iIndex + 2);

                            if (sValue != null)
                            {
                                int iNumElements = 0;
                                if (Int32.TryParse(sValue, out iNumElements) == true)
                                {
                                    if (iNumElements > 100)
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

                        #region Width i Height
                        if (parametri.VrednostParametra("Display width") != null && parametri.VrednostParametra("Display height") != null)
                        {
                            numDisplayWidth.Value = decimal.Parse(parametri.VrednostParametra("Display width"));
                            numDisplayHeight.Value = decimal.Parse(parametri.VrednostParametra("Display height"));
                        }
                        else
                        {
                            // A first device without width and height is taken as not being a
                            // display; the method returns at once, without the mismatch message at
                            // the end.
                            MessageBox.Show(sThisDeviceIsNOTDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        } 
                        #endregion

                        #region Segmentacija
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
                        #endregion

                        #region Boja Piksela i Oblik Krsta
                        if (parametri.VrednostParametra("Pixels color") != null)
                        {
                            String sBojaPiksela = parametri.VrednostParametra("Pixels color");
                            // The hex text gives the bytes in R, G, B order; "FF8000" gives the
                            // color 255,128,0.
                            byte[] arrBojaPiksela = HexStringToByteArray(sBojaPiksela);
                            BojaPiksela = Color.FromArgb(arrBojaPiksela[0], arrBojaPiksela[1], arrBojaPiksela[2]);

                            btnPixelColor.BackColor = BojaPiksela;
                        }

                        if (parametri.VrednostParametra("Display cross shape") != null)
                        {
                            // Only the value 1 turns the cross shape on; any other value, or no
                            // value, turns it off.
                            if (Int32.Parse(parametri.VrednostParametra("Display cross shape")) == 1)
                                cbOblikKrsta.Checked = true;
                            else
                                cbOblikKrsta.Checked = false;
                        }
                        else
                        {
                            cbOblikKrsta.Checked = false;
                        } 
                        #endregion

                        #region Sequencer
                        if (parametri.VrednostParametra("SeqVersion") != null)
                        {
                            dSekvencerVerzija = 1;

                            string sSekVer = parametri.VrednostParametra("SeqVersion");
                            if (sSekVer.Contains(".") == true)
                            {
                                // Both parts are parsed as whole numbers, so the result does not
                                // depend on the culture's decimal separator: "2.1" gives 2 + 1/10
                                // = 2.1, "1.10" gives 1 + 10/100. Version 2 or higher enables
                                // sequencer mode when applied.
                                string sGlavniBroj = sSekVer.Substring(0, sSekVer.IndexOf("."));
                                string sDecimalniBroj = sSekVer.Substring(sSekVer.IndexOf(".") + 1);
                                dSekvencerVerzija = decimal.Parse(sGlavniBroj) + decimal.Parse(sDecimalniBroj) / (decimal)Math.Pow(10, sDecimalniBroj.Length);
                            }
                            else
                            {
                                dSekvencerVerzija = decimal.Parse(sSekVer);
                            }
                        }
                        else
                        {
                            dSekvencerVerzija = 1;
                        }

                        // The two-argument lookup's result, trimmed, becomes the sequencer
                        // configuration name; if it is absent, the previous name is kept.
                        if (parametri.VrednostParametra("Device type", "Sequencer") != null)
                        {
                            sSekvencerKonfiguracijaIme = parametri.VrednostParametra("Device type", "Sequencer");
                            sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme.Trim();
                        }

                        #endregion


                        #region Bit Depth

                        if (parametri.VrednostParametra("Color depth") != null)
                        {
                            iDubinaBoje = Int32.Parse(parametri.VrednostParametra("Color depth"));
                        }

                        if (parametri.VrednostParametra("Basic color number") != null)
                        {
                            iBrojOsnovnihBoja = Int32.Parse(parametri.VrednostParametra("Basic color number"));
                        }


                        // Only these three depth and color-count pairs select a color type; any
                        // other pair leaves cmbColorType as it was.
                        if(iDubinaBoje == 1 && iBrojOsnovnihBoja == 1)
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
                        

                        #endregion

                    }

                    #region Provera Dimenzija
                    // A later display that reports no width or height keeps the previous display's
                    // values and therefore passes the comparison.
                    if (parametri.VrednostParametra("Display width") != null && parametri.VrednostParametra("Display height") != null)
                    {
                        iWidth = Int32.Parse(parametri.VrednostParametra("Display width"));
                        iHeight = Int32.Parse(parametri.VrednostParametra("Display height"));
                    }
                    if (i == 0)
                    {
                        iWidthHelp = iWidth;
                        iHeightHelp = iHeight;
                    }
                    if (i > 0)
                    {
                        if (iWidth != iWidthHelp || iHeight != iHeightHelp)
                        {
                            bIsteRezolucije = false;
                            break;
                        }
                        else
                        {
                            iWidthHelp = iWidth;
                            iHeightHelp = iHeight;
                        }
                    } 
                    #endregion

                    #region FramePeriod and FramePeriodRatio
                    // Read from every connected display in turn, so the last display read supplies
                    // the values.
                    if (parametri.VrednostParametra("Frame period") != null)
                    {
                        iFramePeriod = Int32.Parse(parametri.VrednostParametra("Frame period"));
                    }
                    if (parametri.VrednostParametra("Frame period ratio") != null)
                    {
                        iFramePeriodRatio = Int32.Parse(parametri.VrednostParametra("Frame period ratio"));
                    } 
                    #endregion

                    #region TRS
                    // Checked for every display; cmbColorType has already been set from the first
                    // display, so a later display's value overwrites iSignCFG.
                    if (parametri.VrednostParametra("Sign CFG") != null && cmbColorType.Text == "RGB")
                    {
                        iSignCFG = Int32.Parse(parametri.VrednostParametra("Sign CFG"));
                        bTRS = true;
                    }
                    #endregion
                }
                else
                {
                    // A failed connection shows the address, then one message for each failure
                    // flag Parametri set, and ends the loop as a mismatch.
                    MessageBox.Show(sCantConnectToDisplay + " " + sDeviceIPaddresses[i], sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (parametri.bNoParameters == true)
                    {
                        MessageBox.Show(sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (parametri.bCantOpenSocket == true)
                    {
                        MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (parametri.bNoActiveEthernetInterface == true)
                    {
                        MessageBox.Show(sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    bIsteRezolucije = false;
                    break;
                }
            }
            if (bIsteRezolucije == true)
            {
                // On success the fields get the last display's size, which equals the first's.
                numDisplayWidth.Value = iWidth;
                numDisplayHeight.Value = iHeight;
            }
            else
            {
                MessageBox.Show(sDisplaysDontHaveEqualResolutions, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return bIsteRezolucije;
        } 
        #endregion 

        #endregion

        #region HexString u ByteArray
        /// <summary>
        /// Spaces are removed first, so "0A 1B" gives the bytes 0x0A, 0x1B. Empty text, an odd
        /// number of digits or a non-hex character gives null.
        /// </summary>
        private byte[] HexStringToByteArray(String s)
        {
            s = s.Replace(" ", "");
            // The buffer is sized before the checks; s.Length / 2 rounds down, but odd lengths are
            // rejected anyway.
            byte[] buffer = new byte[s.Length / 2];
            if (s == "" || s.Length % 2 != 0)
            {
                buffer = null;
            }
            else
            {
                Regex r = new Regex(@"^[A-Fa-f0-9]*$");  // contains only HEX characters
                if (r.IsMatch(s))
                {
                    for (int i = 0; i < s.Length; i += 2)
                    {
                        buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
                    }
                }
                else
                {
                    buffer = null;
                }
            }

            return buffer;
        }
        #endregion

        /// <summary>
        /// KeyPreview is set on the form, so Escape closes it even when a child control has focus.
        /// </summary>
        private void CommunicationMulti_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Built on Shown rather than in the constructor, so values the opener sets after
        /// construction, such as sDeviceIPaddresses and numDisplays, are used.
        /// </summary>
        private void CommunicationMulti_Shown(object sender, EventArgs e)
        {
            OsveziTabelu();
        }

        /// <summary>
        /// Handling this event replaces the grid's default error dialog with one showing only
        /// sError, for example when a cell value is not in the column's item list.
        /// </summary>
        private void dgvDisplayAddresses_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(sError);
        }

        /// <summary>
        /// Opens a color dialog preset to the current color and stores the choice if the user
        /// confirms it.
        /// </summary>
        private void btnPixelColor_Click(object sender, EventArgs e)
        {
            ColorDialog MyDialog = new ColorDialog();
            MyDialog.Color = BojaPiksela;
            MyDialog.AllowFullOpen = true;
            MyDialog.FullOpen = true;

            if (MyDialog.ShowDialog() == DialogResult.OK)
            {
                BojaPiksela = MyDialog.Color;
                btnPixelColor.BackColor = BojaPiksela;

                // The button shows the chosen color, but pure black is stored as 1,1,1, so
                // BojaPiksela is never 0,0,0.
                if (BojaPiksela.R == 0 && BojaPiksela.G == 0 && BojaPiksela.B == 0)
                {
                    BojaPiksela = Color.FromArgb(1, 1, 1);
                }
            }
        }

        /// <summary>
        /// Rounds the width down to a multiple of 4; 13 becomes 12. Since the minimum is 4, the
        /// result never drops below it.
        /// </summary>
        private void numDisplayWidth_Validating(object sender, CancelEventArgs e)
        {
            numDisplayWidth.Value = numDisplayWidth.Value - numDisplayWidth.Value % 4;
        }

        /// <summary>
        /// Compares with the enum name, so the "RGB" item text must match MainForm.TipDispleja.RGB.
        /// The pixel color row is hidden for RGB because OK sets the color to white for that type.
        /// </summary>
        private void cmbColorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbColorType.Text == MainForm.TipDispleja.RGB.ToString())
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
