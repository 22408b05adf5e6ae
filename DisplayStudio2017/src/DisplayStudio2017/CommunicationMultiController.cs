/*
 * Implements a dialog that configures a grid of networked displays driven as one picture. The user
 * picks a local host address, searches with a UDP broadcast, and assigns one discovered address to
 * each cell of a horizontal-by-vertical preview grid. The order is column by column: cell
 * K*vertical+R. The same order is used by sDeviceIPaddresses, the preview panels and the
 * per-display width and height arrays. Get From Displays reads resolution, color and sequencer
 * parameters from the devices into the form's controls and fields. OK checks the addresses, then
 * copies everything into mainform and the application settings and restarts mainform's main loop.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Net; //  Using string to IP
using System.Net.Sockets;  // Using Sockets
using System.Text;   // Using Encodings
using System.Text.RegularExpressions;    // Using String functions and regular expresions
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;
using DisplayStudio2017.Properties;

namespace DisplayStudio2017
{
    public partial class CommunicationMultiController : Form
    {
        /// <summary>
        /// Owning main window that PamtiKonfiguraciju writes the configuration into; it must be
        /// assigned before OK is clicked, because that method dereferences it throughout.
        /// </summary>
        public MainForm mainform;

        #region variables
        /// <summary>
        /// Socket used only inside SearchDevices; it is recreated and closed on every search.
        /// </summary>
        private UdpClient udpSearch;
        /// <summary>
        /// Destination of the discovery request: the limited broadcast address on port 1898.
        /// </summary>
        private IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Broadcast, 1898);
        /// <summary>
        /// Passed by reference to Receive, which replaces it with the sender of each reply; its
        /// starting value only accepts any address on the port.
        /// </summary>
        private IPEndPoint RemoteIpEndPoint2 = new IPEndPoint(IPAddress.Any, 1898);

        /// <summary>
        /// Fixed pixel width of each preview tile; the tile height is derived from it and the
        /// display aspect ratio in IscrtajDispleje.
        /// </summary>
        private int iPreviewWidth = 150;
        private int iPreviewHeight = 0;
        /// <summary>
        /// Grid size drawn last; IscrtajDispleje resets both to zero before drawing and stores the
        /// new column and row counts afterwards.
        /// </summary>
        private int iKolone = 0;
        private int iRedovi = 0;

        /// <summary>
        /// One entry per grid cell in column-major order; an entry is null when its cell is set to
        /// "Not connected" or left blank, and IscrtajDispleje needs this to be non-null because it
        /// reads its Length.
        /// </summary>
        public string[] sDeviceIPaddresses = null;
        public string sControllerIPAdress = null;
        /// <summary>
        /// Addresses found by the last search, each kept once, in the order the replies arrived.
        /// </summary>
        private List<string> sListIPaddresses = new List<string>();

        /// <summary>
        /// Result of the last ProveriAdrese call.
        /// </summary>
        private bool bDobreAdrese = false;
        /// <summary>
        /// Result of the last GetFromDisplays call; btnOK_Click only shows the resolution message
        /// when it is false.
        /// </summary>
        private bool bIsteRezolucije = false;
        private string sLanguage = null;
        public bool bWideFonts = true;
        /// <summary>
        /// Pixel color read from the first display or chosen in the color dialog; only its RGB
        /// parts are compared with mainform's color.
        /// </summary>
        public Color BojaPiksela = Color.White;


        /// <summary>
        /// English defaults for the dialog's messages; Prevedi replaces each one found in the
        /// language file.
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
        private string sSequencerConfiguration = "Sequencer configuration";
        private string sSequencerConfigurationDontExist = "Sequencer configuration don't exist";
        private string sUsingSequencerConfiguration = "Using sequencer configuration";

        /// <summary>
        /// Sign CFG value read from a device, passed to mainform; it stays -1 unless an RGB device
        /// reports one.
        /// </summary>
        public int iSignCFG = -1;
        public bool bTRS = false;

        // Sekvencer
        public decimal dSekvencerVerzija = 1;
        /// <summary>
        /// Sequencer configuration name reported by the first display, trimmed; PamtiKonfiguraciju
        /// looks it up in mainform's list of names.
        /// </summary>
        public string sSekvencerKonfiguracijaIme = "";
        /// <summary>
        /// Set in PamtiKonfiguraciju when the sequencer was just switched on or a different
        /// configuration was chosen; it decides whether mainform reloads the sequencer
        /// configuration and whether the sequencer lists survive the refresh.
        /// </summary>
        private bool bSekvencerKonfiguracijaPromenjena = false;
        #endregion

        public CommunicationMultiController()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Translates the form from two INI files. It reads Language and Identifiers from the
        /// [Settings] section of Settings.ini in the data folder, then the messages from the
        /// [Strings] section of lng_&lt;language&gt;.ini.
        /// </summary>
        private void Prevedi()
        {
            string DefaultValue = "???";
            string s = Utils.DATA_FOLDER;
            string path = s + "\\Settings.ini";
            List<string> Categories = GetCategories(path);
            List<string> Keys = GetKeys(path, "Settings");

            // The keys are handled in file order, so Language must come before Identifiers;
            // otherwise Prevod.Prevedi receives the language that was current before, which starts
            // as null.
            foreach (string key in Keys)
            {
                if (key == "Language")
                {
                    sLanguage = GetIniFileString(path, "Settings", key, DefaultValue);
                }
                if (key == "Identifiers")
                {
                    // A value of "1" labels the controls with identifiers instead of translated
                    // text.
                    if (GetIniFileString(path, "Settings", key, DefaultValue) == "1")
                    {
                        Prevod P = new Prevod();
                        P.Identifikatori(this.Controls);
                        P = null;
                    }
                    else
                    {
                        Prevod P = new Prevod();
                        P.Prevedi(sLanguage, this.Controls);
                        P = null;
                    }
                }
            }
            // The language file name is built from the language just read, for example a Language
            // value of "en" gives lng_en.ini.
            path = s + "\\lng_" + sLanguage + ".ini";
            Categories = GetCategories(path);
            Keys = GetKeys(path, "Strings");

            // Strings missing from the file keep their English defaults; a key that is listed but
            // cannot be read gets "???".
            foreach (string key in Keys)
            {

                if (key == "sSplitDisplayConfiguration")
                {
                    this.Text = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sSuccess")
                {
                    sSuccess = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sError")
                {
                    sError = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sDisplayConfigurationCorrectlySet")
                {
                    sDisplayConfigurationCorrectlySet = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sDisplaysDontHaveEqualResolutions")
                {
                    sDisplaysDontHaveEqualResolutions = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sDisplaysCantHaveSameAddresses")
                {
                    sDisplaysCantHaveSameAddresses = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sDisplayResolutionIs")
                {
                    sDisplayResolutionIs = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sCantConnectToDisplay")
                {
                    sCantConnectToDisplay = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sNoParameters")
                {
                    sNoParameters = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sCantOpenSocket")
                {
                    sCantOpenSocket = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sNoActiveEthernetInterface")
                {
                    sNoActiveEthernetInterface = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sThisDeviceIsNOTDisplay")
                {
                    sThisDeviceIsNOTDisplay = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sWideFontsNotSupported")
                {
                    sWideFontsNotSupported = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sNotAllowed")
                {
                    sNotAllowed = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sSequencerConfiguration")
                {
                    sSequencerConfiguration = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sSequencerConfigurationDontExist")
                {
                    sSequencerConfigurationDontExist = GetIniFileString(path, "Strings", key, DefaultValue);
                }
                if (key == "sUsingSequencerConfiguration")
                {
                    sUsingSequencerConfiguration = GetIniFileString(path, "Strings", key, DefaultValue);
                }
            }
        }

        #region INI functions
        /// <summary>
        /// With a null section and key, GetPrivateProfileString lists all section names, and with a
        /// null key it lists the keys of one section, in both cases as a list of strings ending in
        /// a null character followed by one more null.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW",
           SetLastError = true,
            CharSet = CharSet.Unicode, ExactSpelling = true,
            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(
            string lpAppName, string lpKeyName, string lpDefault,
            string lpReturnString, int nSize, string lpFilename);
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW",
           SetLastError = true,
            CharSet = CharSet.Unicode, ExactSpelling = true,
            CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(
            string lpAppName, string lpKeyName, string lpString, string lpFilename);
        /// <summary>
        /// Returns the section names of iniFile by splitting the list at the null characters.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            string returnString = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, returnString, 65536, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            // The buffer starts as 65536 spaces, so "a\0b\0\0" at its start splits into "a", "b",
            // an empty string and the remaining spaces; dropping the last two entries leaves just
            // "a" and "b".
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }
        /// <summary>
        /// Same as GetCategories, but lists the keys of one section into a buffer of 32768
        /// characters.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string returnString = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }
        /// <summary>
        /// Reads one value of up to 1024 characters, or defaultValue when the key is not there.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category,
                                               string key, string defaultValue)
        {
            string returnString = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnString,
                                    1024, iniFile);
            // Keeps only the text before the first null character, dropping the unused space
            // padding.
            return returnString.Split('\0')[0];
        }
        #endregion

        #region Display Controls Functions
        /// <summary>
        /// Recomputes the derived totals and rebuilds the preview grid. For 128x32 displays with 3
        /// horizontal and 2 vertical this shows 6 displays and an effective 384x64.
        /// </summary>
        private void numVertical_ValueChanged(object sender, EventArgs e)
        {
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            tbEffectiveWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            tbEffectiveHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
            IscrtajDispleje();
        }
        private void numHorizontal_ValueChanged(object sender, EventArgs e)
        {
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            tbEffectiveWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            tbEffectiveHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
            IscrtajDispleje();
        }
        /// <summary>
        /// Only the totals are recomputed here; the width and height handlers leave the preview
        /// tiles as they are.
        /// </summary>
        private void numDisplayWidth_ValueChanged(object sender, EventArgs e)
        {
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            tbEffectiveWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            tbEffectiveHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
        }
        private void numDisplayHeight_ValueChanged(object sender, EventArgs e)
        {
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            tbEffectiveWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            tbEffectiveHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
        }
        private void button2_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the preview as one black tile per display, column by column. Each tile holds a
        /// combo listing every known address plus "Not connected", so the panel order matches the
        /// column-major address order read back by UcitajAdreseizKonfiguracijeDispleja.
        /// </summary>
        public void IscrtajDispleje()
        {
            panelPreview.Controls.Clear();
            iKolone = 0;
            iRedovi = 0;

            for (int K = iKolone; K < numHorizontal.Value; K++)
            {
                for (int R = iRedovi; R < numVertical.Value; R++)
                {
                    Panel p = new Panel();
                    p.BackColor = Color.Black;
                    // The tile height keeps the display's aspect ratio: 150 / (128 / 32) = 37.5,
                    // truncated to 37. A thin display such as 256x16 gives 9, which is below 20
                    // and is replaced by 25.
                    iPreviewHeight = (int)(iPreviewWidth/(((double)numDisplayWidth.Value)/((double)numDisplayHeight.Value)));
                    if (iPreviewHeight < 20)
                        iPreviewHeight = 25;
                    p.Size = new Size(iPreviewWidth,iPreviewHeight);
                    // Tiles are spaced with a 5-pixel gap: the tile in column K and row R starts
                    // at K*155 across and R*(height+5) down.
                    p.Location = new Point(K * (iPreviewWidth + 5), R * (iPreviewHeight + 5));

                    ComboBox cmb = new ComboBox();
                    cmb.BackColor = Color.Black;
                    cmb.ForeColor = Color.White;
                    for (int I = 0; I < sDeviceIPaddresses.Length; I++)
                    {
                        cmb.Items.Add(sDeviceIPaddresses[I]);                        
                    }
                    cmb.Items.Add("Not connected");
                    // Column-major index of this cell, for example column 1, row 0 of a grid 2
                    // high is cell 2.
                    int iDispleja = K * (int)numVertical.Value + R;
                    if (iDispleja < sDeviceIPaddresses.Length)
					{
                        cmb.SelectedItem = sDeviceIPaddresses[K*(int)numVertical.Value+R];
					}
                    else
					{
                        // Cells beyond the known addresses preselect the last one; with no
                        // addresses at all nothing is selected.
                        if(sDeviceIPaddresses.Length != 0)
						{
                            cmb.SelectedItem = sDeviceIPaddresses[sDeviceIPaddresses.Length-1];
                        }
                    }
                    cmb.Size = new Size(iPreviewWidth, iPreviewHeight / 2);
                    cmb.Location = new Point(0, 0);
                    p.Controls.Add(cmb);
                    panelPreview.Controls.Add(p);
                }
            }
            // Records the drawn grid size; both counters are zeroed again on the next call, so
            // every call redraws all tiles.
            iKolone = (int)numHorizontal.Value;
            iRedovi = (int)numVertical.Value;
            if (sDeviceIPaddresses!= null)
            {
                // The controller list is refilled with all device addresses and set to the first
                // one only when at least one exists.
                if (sDeviceIPaddresses.Length > 0)
                {
                    cmbMasterAddress.Items.Clear();
                    cmbMasterAddress.Items.AddRange(sDeviceIPaddresses);
                    cmbMasterAddress.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// Marks every key press as handled, so typed characters are discarded.
        /// </summary>
        private void cmbDisplay_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
        #endregion

        #region Button Events
        /// <summary>
        /// Saves the configuration when the cell addresses are all distinct and none equals the
        /// controller address; otherwise an error message is shown and the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The controller address is taken first because ProveriAdrese compares every cell
            // against it.
            sControllerIPAdress = (string)cmbMasterAddress.SelectedItem;
            UcitajAdreseizKonfiguracijeDispleja();
            bDobreAdrese = ProveriAdrese();
            if (bDobreAdrese)
            {
                if (bIsteRezolucije == true)
                {
                    // When PamtiKonfiguraciju rejects the resolution it returns false and the
                    // dialog stays open.
                    if (!PamtiKonfiguraciju()) return;
                    this.Close();
                }
                else
                {
                    if(!PamtiKonfiguraciju()) return;
                    // The effective resolution is announced only when the last GetFromDisplays did
                    // not return true.
                    MessageBox.Show(sDisplayResolutionIs + " " + tbEffectiveWidth.Text + "x" + tbEffectiveHeight.Text, sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.Close();
                }
            }
            else
            {
                MessageBox.Show(sDisplaysCantHaveSameAddresses, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Pushes the whole dialog state into mainform and the saved settings and returns false,
        /// with nothing written past the sequencer step, when the single and effective resolutions
        /// do not fit together.
        /// </summary>
        private bool PamtiKonfiguraciju()
        {
            bSekvencerKonfiguracijaPromenjena = false;
            bool pronaden = false;
            mainform.UcitajSekvencerKomande();  // sve sekvencer komande mogu da se putuju dokle u glavnoj formi
            mainform.dSekvencerVerzija = dSekvencerVerzija;
            // Sequencer version 2 or higher turns on the sequencer with a named configuration;
            // lower versions turn sequencer mode off.
            if (dSekvencerVerzija >= 2)// verzija koja podrzava ime konfiguracije
            {
                // When sequencer mode was off, the sequencer tab is added first and the change
                // flag is set so the configuration is reloaded below.
                if (!mainform.bSekvencerMod) //sekvencer mod nije aktivan pa se bukvalno dodaje sekvencer svuda i postavljaju konfiguracije i kreira set komanda
                {
                    mainform.UbaciSekvencerNodiTab();
                    mainform.PodesiTabTextBoxSekvencer();
                    bSekvencerKonfiguracijaPromenjena = true;
                }
                // sequencer konfiguracija ima najvisi prioritet posle svih parametara od uredjaja i  promeni se i u editovani sekvencer tab
                for (int i = 0; i < mainform.listaImenaSekvencerskihKonfiguracija.Count; i++) //prodji kroz listu imena koja je u glavnoj formi ucitana iz CFG fajla
                {
                    // A matching name selects that configuration by name and index in mainform;
                    // matching the one already active changes nothing except the message.
                    if (sSekvencerKonfiguracijaIme == mainform.listaImenaSekvencerskihKonfiguracija[i])
                    {
                        if (sSekvencerKonfiguracijaIme != mainform.sSekvencerKonfiguracijaIme)
                        {
                            bSekvencerKonfiguracijaPromenjena = true;   // konfiguracija sekvencera selktovana sekvencerska konfiguraciona lista nece biti cisitina nego obrisana te nece biti ubacena reinicijalizacija sekvencera
                            mainform.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                            mainform.iSekvencerKonfiguracija = i;
                        }
                        pronaden = true;
                        // Passes a new form with TopMost set as the owner of the message box.
                        Form forma = new Form{TopMost=true};
                        MessageBox.Show(forma,sSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break; // izaji jer je pronaden i iranjen
                    }
                }
                // An unknown name only warns; mainform keeps the configuration it already had.
                if (!pronaden)
                {
                    Form forma = new Form{TopMost=true};
                    MessageBox.Show(forma,sSequencerConfigurationDontExist + ": "  + sSekvencerKonfiguracijaIme + ". " + sUsingSequencerConfiguration + ": " + mainform.sSekvencerKonfiguracijaIme, sSequencerConfigurationDontExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if (bSekvencerKonfiguracijaPromenjena)
                {
                    mainform.UcitajKonfiguracijuSekvencera();
                }
                mainform.bSekvencerMod = true;
            }
            else
            {
                // Going back to a version below 2 removes the sequencer subprograms, the sequencer
                // tab and its tree node, but only if the mode was on.
                if (mainform.bSekvencerMod)
                {
                    mainform.IzbaciSekvencerPodprogrameIzListe(); // izvaga sve podprograme Sequencera koje je dodao sekvencer u pozadini
                    mainform.tabSequencer.Dispose(); //ugasi sekvencer TAB
                    mainform.tnSekvence.Remove();
                }
                mainform.bSekvencerMod = false;
            }

            Settings.Default.FormatActivePanel = (int)numFormatActivePanel.Value;
            mainform.iNumofHorizontalDisplays = (int)numHorizontal.Value;
            mainform.iNumofVerticalDisplays = (int)numVertical.Value;
            mainform.iNumOfDisplays = (int)numHorizontal.Value * (int)numVertical.Value;
            // mainform receives its own copy of the address array; the first cell becomes the
            // current address.
            mainform.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
            sDeviceIPaddresses.CopyTo(mainform.sDeviceIPaddresses, 0);
            MainForm.sCurrentIPAddress = sDeviceIPaddresses[0];
            mainform.sMasterIPAddress = sControllerIPAdress;

            int iEffectiveWidth = 0;
            int.TryParse(tbEffectiveWidth.Text, out iEffectiveWidth);
            int iEffectiveHeight = 0;
            int.TryParse(tbEffectiveHeight.Text, out iEffectiveHeight);
            int iSingleWidth = 0;
            int.TryParse(tbSingleWidth.Text, out iSingleWidth);
            int iSingleHeight = 0;
            int.TryParse(tbSingleHeight.Text, out iSingleHeight);

            //proracun za nepravilne matrice - dodela pojedinacne i skupne sirine i visine
            int iLastWidth = iEffectiveWidth - ((int)numHorizontal.Value - 1) * iSingleWidth;
            // Handles grids whose last column or last row differs from the rest: with an effective
            // width of 160, a single width of 64 and 2 columns, the last column is 160 - 64 = 96
            // wide.
            int iLastHeight = iEffectiveHeight - ((int)numVertical.Value - 1) * iSingleHeight;
            // A blank or unparsable single size gives 0 and is rejected here, as is an effective
            // size too small for the other columns or rows.
            if (iSingleWidth <= 0 || iLastWidth <= 0 || iSingleHeight <= 0 || iLastHeight <= 0)
            {
                MessageBox.Show("Invalid resolution enetered.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // One width and one height per cell in the same column-major order as the addresses;
            // only cells in the last column get the last width, and only cells in the last row get
            // the last height.
            List<int> ListSirina = new List<int>();
            List<int> ListVisina = new List<int>();
            for (int iK = 0; iK < numHorizontal.Value; iK++)
            {
                for (int iR = 0; iR < numVertical.Value; iR++)
                {
                    if (iK == (int)numHorizontal.Value - 1)
                        ListSirina.Add(iLastWidth);
                    else
                        ListSirina.Add(iSingleWidth);
                    if (iR == (int)numVertical.Value - 1)
                        ListVisina.Add(iLastHeight);
                    else
                        ListVisina.Add(iSingleHeight);
                }
            }
            mainform.iNizSirinaDispleja = ListSirina.ToArray();
            mainform.iNizVisinaDispleja = ListVisina.ToArray();


            // PROVERA DA LI JE SE IZMENILA REZOLUCIJA DA SE RESETUJU FAJLOVI

            bool temp = false; // ako se nije promenila rezolucija
            // The effective size is saved only when it differs from the stored one.
            if (!((Settings.Default.SirinaDispleja == int.Parse(tbEffectiveWidth.Text)) && (Settings.Default.VisinaDispleja == int.Parse(tbEffectiveHeight.Text))))
            {
                temp = true;
                Settings.Default.SirinaDispleja = int.Parse(tbEffectiveWidth.Text);
                Settings.Default.VisinaDispleja = int.Parse(tbEffectiveHeight.Text);
            }

            Settings.Default.SirinaDisplejaSplitJedinica = (int)numDisplayWidth.Value;
            Settings.Default.VisinaDisplejaSplitJedinica = (int)numDisplayHeight.Value;
            // A new collection replaces the saved address list, so null entries for unconnected
            // cells are stored too; btnSearch_Click later uses this list to restore the
            // selections.
            Settings.Default.IPAddressesMultiController = new StringCollection();
            Settings.Default.IPAddressesMultiController.AddRange(sDeviceIPaddresses);
            Settings.Default.IPAddressController = sControllerIPAdress;

            Settings.Default.Save();

            //proveri da li je pixel color izmenjena
            bool bPixelColor = false;
            bool bKrst = false;
            // Only the R, G and B parts are compared, so a change of alpha alone leaves mainform's
            // color as it was.
            if (!((mainform.BojaPiksela.R == BojaPiksela.R) && (mainform.BojaPiksela.G == BojaPiksela.G) && (mainform.BojaPiksela.B == BojaPiksela.B)))
            {
                mainform.BojaPiksela = BojaPiksela;
                bPixelColor = true;
            }
            // For RGB displays mainform's pixel color is always forced to white, whatever was
            // picked.
            if (cmbColorType.Text == "RGB")
            {
                mainform.BojaPiksela = Color.FromArgb(255, 255, 255);
            }

            if (mainform.bKrst != cbOblikKrsta.Checked)
            {
                mainform.bKrst = cbOblikKrsta.Checked;
                bKrst = true;
            }
            mainform.iSirinaSegmenta = (int)numVerticalSegmentsWidth.Value;
            mainform.iVisinaSegmenta = (int)numHorizontalSegmentsHeight.Value;
            // Segmentation is on when either segment size is nonzero.
            if (mainform.iSirinaSegmenta == 0 && mainform.iVisinaSegmenta == 0)
            {
                mainform.bSegmentacijaDispleja = false;
            }
            else
            {
                mainform.bSegmentacijaDispleja = true;
            }

            bool bColorType = false;
            // The color type text decides the depth and number of base colors: BW is 1 and 1,
            // Grayscale 8 and 1, RGB 24 and 3. Any other text leaves mainform's values unchanged.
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

            // The color type is saved and written to mainform only when it differs from the stored
            // setting.
            if (Settings.Default.TipDispleja != cmbColorType.Text)
            {
                Settings.Default.TipDispleja = cmbColorType.Text;
                Settings.Default.Save();
                bColorType = true;
                mainform.UpisiDisplayColorType();
            }

            mainform.bTRS = bTRS;
            mainform.iSignCFG = iSignCFG;
            mainform.UpisiTRSRGB();
            // Gamma correction is recomputed only for RGB displays, after the TRS configuration is
            // loaded when one is reported.
            if(mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                if (mainform.bTRS)
                {
                    mainform.UcitajTRS_RGBKonfiguraciju();
                }
                mainform.RacunajGammaKorekciju();
            }
            // The main loop is stopped before the refresh for the new resolution and started again
            // after it.
            mainform.UgasiMainLoop();
            // When the sequencer configuration did not change, mainform is told to keep its
            // sequencer lists during this one refresh; the flag is cleared right afterwards.
            if(!bSekvencerKonfiguracijaPromenjena) // da se spreci brisanje sekvencera i komandi logoa
            {
                mainform.bNeBrisiSekvencerskeListe = true; // nemoj da brises sekvencerksa liste koje u tom momentu ne koristi
            }
            mainform.OsveziZaNovuRezoluciju();// uvek ubij mainloop pored ubijanja se i promsna boja bitmape
            mainform.bNeBrisiSekvencerskeListe = false; // vrati na false koristenje listi u sekcnerskom modu
            mainform.UkljuciMainLoop();
            // The frame timing values come from the last display read in GetFromDisplays, or keep
            // their defaults of 128 and 1.
            mainform.iFramePeriod = iFramePeriod;
            mainform.iFramePeriodRatio = iFramePeriodRatio;
            mainform.WriteDisplaysConfiguration();
            return true;
        }
        /// <summary>
        /// Rebuilds sDeviceIPaddresses from the preview combos in panel order. A cell whose text is
        /// empty or contains "Not connected" stays null.
        /// </summary>
        private void UcitajAdreseizKonfiguracijeDispleja()
        {
            sDeviceIPaddresses = new string[panelPreview.Controls.Count];
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                Panel p = (Panel)panelPreview.Controls[i];
                ComboBox cmb = (ComboBox)p.Controls[0];
                if (cmb.Text.Length > 0)
                {
                    if (!cmb.Text.Contains("Not connected"))
                    {
                        sDeviceIPaddresses[i] = cmb.Text;
                    }
                }
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        /// <summary>
        /// Empty handler.
        /// </summary>
        private void numVertical_ValueChanged_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Searches the network, rebuilds the address list and the preview, then restores the
        /// selections saved by the last OK from the settings.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchDevices();
            OsveziIPAdrese();
            IscrtajDispleje();

            //== Selektuj izabrane uredjaja iz kolekcije
            StringCollection scIpAdreseKonrolera = Settings.Default.IPAddressesMultiController;
           
            string sIpAdresaMatricnogKontrolera = Settings.Default.IPAddressController;
            if (scIpAdreseKonrolera != null)
            {
                int iHorizontalnihDisplaya = System.Convert.ToInt32(numHorizontal.Value);
                int iVerticalnihDisplay = System.Convert.ToInt32(numVertical.Value);
                int iNumOfDispalays = iHorizontalnihDisplaya * iVerticalnihDisplay;
                //== Uslov da se poklapa broj IP adresa u kolekciji i broja prikazanih displaya
                if (iNumOfDispalays == scIpAdreseKonrolera.Count)
                {
                    for (int j = 0; j < iVerticalnihDisplay; j++)
                    {
                        for (int i = 0; i < iHorizontalnihDisplaya; i++)
                        {
                            // j + i*vertical is the same column-major index used for the panels
                            // and the saved list: column i, row j.
                            Panel p = (Panel)panelPreview.Controls[j + i * iVerticalnihDisplay];
                            ComboBox cmbOdabrano = (ComboBox)p.Controls[0];

                            if (scIpAdreseKonrolera[j + i * iVerticalnihDisplay] != null)
                            {
                                string sIpUKolekciji = scIpAdreseKonrolera[j + i * iVerticalnihDisplay].ToString();

                                // An address that was not found in this search gives -1 and leaves
                                // that cell's default selection.
                                int iBrojIpAdresuUComboBoxu = cmbOdabrano.Items.IndexOf(sIpUKolekciji);
                                if (iBrojIpAdresuUComboBoxu >= 0)
                                    cmbOdabrano.SelectedIndex = iBrojIpAdresuUComboBoxu;
                            }
                        }
                    }
                }
            }
            //== Selektuj IP matricni kontroler
            if(sIpAdresaMatricnogKontrolera != null)
            {
                
                // The controller is reselected only when its saved address is among the addresses
                // found.
                int iIndexOfIpAdaresa = cmbMasterAddress.Items.IndexOf(sIpAdresaMatricnogKontrolera);
                if (iIndexOfIpAdaresa >= 0)
                    cmbMasterAddress.SelectedIndex = iIndexOfIpAdaresa;
            }
        }
        /// <summary>
        /// API searching:
        /// Search for the API devices on the network.
        /// </summary>
        private void SearchDevices()
        {
            // Broadcasts a 20-byte request of zeros from the host address in cmbHostIp and
            // collects the IP address of every distinct replying device into sListIPaddresses.
            sListIPaddresses.Clear();
            try
            {
                // Port 0 lets the system pick a free local port on the chosen interface; text that
                // is not an address throws and ends in the socket error message below.
                IPEndPoint pep1 = new IPEndPoint(IPAddress.Parse(cmbHostIp.Text), 0);
                udpSearch = new UdpClient(pep1);
                byte[] searchRequest = new byte[20];
                udpSearch.Send(searchRequest, searchRequest.Length, RemoteIpEndPoint);

                string sReceivedDataInString = string.Empty;
                string sMACAdress = string.Empty;
                string sIPAdress = string.Empty;
                string sSubnetMask = string.Empty;
                string sGateway = string.Empty;
                string sNewPacketString = string.Empty;
                string sNewIPAddress = string.Empty;
                byte[] baIPAdress = new byte[4];
                byte[] baSubnetMask = new byte[4];
                byte[] baGateway = new byte[4];

                // Waits 300 ms so the replies can arrive before the first Available check.
                System.Threading.Thread.Sleep(300);

                // Reads every reply already queued; the loop ends as soon as the queue is empty,
                // so replies that arrive later are not collected and a search with no replies ends
                // after one pass.
                do
                {
                    if (udpSearch.Available > 0)
                    {
                        // A reply must be at least 20 bytes long. Bytes 8-11 hold the IP address,
                        // 12-15 the gateway and 16-19 the subnet mask; a shorter reply throws and
                        // is caught below.
                        byte[] baMatrcLabelReceived = udpSearch.Receive(ref RemoteIpEndPoint2); // waiting for answer
                        sReceivedDataInString = ByteArrayToHexString(baMatrcLabelReceived);  // for dispaly
                        baIPAdress[0] = baMatrcLabelReceived[8];
                        baIPAdress[1] = baMatrcLabelReceived[9];
                        baIPAdress[2] = baMatrcLabelReceived[10];
                        baIPAdress[3] = baMatrcLabelReceived[11];
                        baGateway[0] = baMatrcLabelReceived[12];
                        baGateway[1] = baMatrcLabelReceived[13];
                        baGateway[2] = baMatrcLabelReceived[14];
                        baGateway[3] = baMatrcLabelReceived[15];
                        baSubnetMask[0] = baMatrcLabelReceived[16];
                        baSubnetMask[1] = baMatrcLabelReceived[17];
                        baSubnetMask[2] = baMatrcLabelReceived[18];
                        baSubnetMask[3] = baMatrcLabelReceived[19];

                        // Each byte takes three characters in the hex string, so offset 6 and
                        // length 17 cover bytes 2 to 7 as a dashed MAC address.
                        sMACAdress = sReceivedDataInString.Substring(6, 17);
                        sNewIPAddress = ByteArrayToDecimalAdressString(baIPAdress);
                        sIPAdress = sNewIPAddress;
                        sNewIPAddress = ByteArrayToDecimalAdressString(baSubnetMask);
                        sSubnetMask = sNewIPAddress;
                        sNewIPAddress = ByteArrayToDecimalAdressString(baGateway);
                        sGateway = sNewIPAddress;

                        sNewPacketString = "MAC: " + sMACAdress + "  IP: " + sIPAdress + " SM: " + sSubnetMask + " G: " + sGateway;
                        // Replies with an all-zero MAC address are ignored, and an address already
                        // in the list is not added twice.
                        if (sMACAdress != "00-00-00-00-00-00")
                        {
                            sNewIPAddress = sIPAdress;
                            if (!sListIPaddresses.Contains(sNewIPAddress))
                            {
                                sListIPaddresses.Add(sNewIPAddress);
                            }
                        }
                        
                    }
                } while (udpSearch.Available != 0);   // Waiting for all Responses devices
                
                udpSearch.Close();
            }
            catch
            {
                MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Formats bytes as a dotted decimal address. Each number is padded on the right with dots
        /// to four characters, so {10, 0, 5, 200} gives "10..0...5...200.". Two passes of replacing
        /// ".." with "." give "10.0..5..200." and then "10.0.5.200.", and the trailing dot is
        /// removed.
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
        /// Formats each byte as two upper-case hex digits followed by a dash, so {0x0A, 0xFF} gives
        /// "0A-FF-" with a trailing dash.
        /// </summary>
        private string ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, '-'));
            return sb.ToString().ToUpper();
        }
        /// <summary>
        /// Copies the found addresses into sDeviceIPaddresses. When none were found, the controller
        /// list is emptied here, because IscrtajDispleje refills it only when addresses exist.
        /// </summary>
        private void OsveziIPAdrese()
        {
            sDeviceIPaddresses = new string[sListIPaddresses.Count];
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                sDeviceIPaddresses[i] = sListIPaddresses[i].ToString();
            }
            if(sDeviceIPaddresses.Length == 0)
            {
                cmbMasterAddress.Items.Clear();
                if (cmbMasterAddress.Items.Count == 0) cmbMasterAddress.Text = "";
            }

        }
        
        /// <summary>
        /// Reads every assigned display and fills the resolution boxes. The effective width is the
        /// sum of the top display of each column, and the effective height is the sum of the first
        /// column.
        /// </summary>
        private void btnGetFromDisplay_Click(object sender, EventArgs e)
        {
            UcitajAdreseizKonfiguracijeDispleja();
            bDobreAdrese = ProveriAdrese();
            if (bDobreAdrese)
            {
                // GetFromDisplays sets numDisplayWidth and numDisplayHeight, whose handlers write
                // simple products into the effective boxes; the sums below then overwrite them.
                bIsteRezolucije = GetFromDisplays();
                int iEffectiveWidth = 0;
                // Steps by the vertical count to visit the top cell of each column. With 2 columns
                // of 2, widths {64, 64, 96, 96} give 64 + 96 = 160.
                for (int i = 0; i < numHorizontal.Value * numVertical.Value; i += System.Convert.ToInt32(numVertical.Value))
                    iEffectiveWidth += iNizSirinaDispleja[i];
                int iEffectiveHeight = 0;
                for (int i = 0; i < numVertical.Value; i++)
                    iEffectiveHeight += iNizVisinaDispleja[i];
                tbEffectiveWidth.Text = iEffectiveWidth.ToString();
                tbEffectiveHeight.Text = iEffectiveHeight.ToString();
                tbSingleWidth.Text = iNizSirinaDispleja[0].ToString();
                tbSingleHeight.Text = iNizVisinaDispleja[0].ToString();
            }
            else
            {
                MessageBox.Show(sDisplaysCantHaveSameAddresses, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns false when a non-null cell address equals the controller address or appears in
        /// another cell; null cells are skipped, so several unconnected cells are allowed.
        /// </summary>
        private bool ProveriAdrese()
        {
            bool bKonacno = true;
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                if(sDeviceIPaddresses[i] != null)
				{
                    // sControllerIPAdress holds whatever was last assigned to it; btnOK_Click sets
                    // it from cmbMasterAddress just before calling this method.
                    if (sDeviceIPaddresses[i] == sControllerIPAdress)
                    {
                        bKonacno = false;
                        break;
                    }
                    for (int j = 0; j < sDeviceIPaddresses.Length; j++)
                    {
                        if (i != j)
                        {
                            if (sDeviceIPaddresses[i] == sDeviceIPaddresses[j])
                            {
                                bKonacno = false;
                                break;
                            }
                        }
                    }
                }
            }
            return bKonacno;
        }

        /// <summary>
        /// Color depth and base color count read from the first display and turned into the color
        /// type text.
        /// </summary>
        public int iDubinaBoje = 1;
        public int iBrojOsnovnihBoja = 1;
        /// <summary>
        /// Frame timing read from the displays; every display that reports it overwrites the
        /// previous value.
        /// </summary>
        public int iFramePeriod = 128;
        public int iFramePeriodRatio = 1;
        /// <summary>
        /// Per-cell resolutions filled by GetFromDisplays in column-major order and summed by
        /// btnGetFromDisplay_Click.
        /// </summary>
        private int[] iNizVisinaDispleja = null;
        private int[] iNizSirinaDispleja = null;
        /// <summary>
        /// Reads the parameters of each assigned display in cell order. The first display sets the
        /// dialog's settings: fonts, panel format, resolution, segments, pixel color, cross shape,
        /// sequencer and color type. Every display adds its own width and height to the arrays. It
        /// stops and returns false at the first display that cannot be read.
        /// </summary>
        private bool GetFromDisplays()
        {
            bool bResult = true;
            int iSirina = 0;
            int iVisina = 0;
            int iPrvaSirina = 0;
            int iPrvaVisina = 0;
            iNizSirinaDispleja = new int[sDeviceIPaddresses.Length];
            iNizVisinaDispleja = new int[sDeviceIPaddresses.Length];
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                // An unassigned cell takes the resolution of cell 0, which is read first because
                // the loop runs in index order.
                if (sDeviceIPaddresses[i] != null)  // u slucaju kada ima neukljucen uredjaj koji je na sredini 
                {
                    Parametri P = new Parametri();
                    P.DeviceIPAddress = sDeviceIPaddresses[i];
                    bool bRead = P.OcitajParametre();
                    if (bRead)
                    {
                        if (i == 0)
                        {
                            if (P.VrednostParametra("Large font support") != null)
                            {
                                int iVrednostLargeFonts;
                                // Wide fonts are on only when the entry's value is above 0. A
                                // missing entry turns them off.
                                if (int.TryParse(P.VrednostParametra("Large font support"), out iVrednostLargeFonts) && iVrednostLargeFonts > 0)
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
                            if (P.VrednostParametra("Table:Active panels in CODE mem") != null)
                            {
                                int iRedniBrojActivePanel = P.RedniBrojParametra("Table:Active panels in CODE mem");
                                // The format value is taken from the entry two positions after the
                                // table's own entry; a value above 100 selects format 3 and any
                                // other number format 2.
                                string sActivePanelFormat = P.VrednostParametra(iRedniBrojActivePanel + 2);
                                if (sActivePanelFormat != null)
                                {
                                    int iParsedValue = 0;
                                    bool bParse = int.TryParse(sActivePanelFormat, out iParsedValue);
                                    if (bParse)
                                    {
                                        if (iParsedValue > 100)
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
                            // The first display must report both width and height; otherwise it is
                            // treated as not being a display, and the method returns false without
                            // filling the remaining cells.
                            if (P.VrednostParametra("Display width") != null && P.VrednostParametra("Display height") != null)
                            {
                                numDisplayWidth.Value = decimal.Parse(P.VrednostParametra("Display width"));
                                numDisplayHeight.Value = decimal.Parse(P.VrednostParametra("Display height"));
                            }
                            else
                            {
                                MessageBox.Show(sThisDeviceIsNOTDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                            if (P.VrednostParametra("Vertical segments width") != null)
                            {
                                numVerticalSegmentsWidth.Value = decimal.Parse(P.VrednostParametra("Vertical segments width"));
                            }
                            else
                            {
                                numVerticalSegmentsWidth.Value = 0;
                            }
                            if (P.VrednostParametra("Horizontal segments height") != null)
                            {
                                numHorizontalSegmentsHeight.Value = decimal.Parse(P.VrednostParametra("Horizontal segments height"));
                            }
                            else
                            {
                                numHorizontalSegmentsHeight.Value = 0;
                            }
                            if (P.VrednostParametra("Pixels color") != null)
                            {
                                string sBojaPiksela = P.VrednostParametra("Pixels color");
                                // The color is given as hex text, for example "FF8000" becomes red
                                // 255, green 128, blue 0.
                                byte[] listBojaPiksela = HexStringToByteArray(sBojaPiksela);
                                BojaPiksela = Color.FromArgb(listBojaPiksela[0], listBojaPiksela[1], listBojaPiksela[2]);

                                btnPixelColor.BackColor = BojaPiksela;
                            }
                            if (P.VrednostParametra("Display cross shape") != null)
                            {
                                if (int.Parse(P.VrednostParametra("Display cross shape")) == 1)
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
                                cbOblikKrsta.Checked = false;
                            }
                            // A missing or unversioned entry counts as version 1, which turns
                            // sequencer mode off in PamtiKonfiguraciju.
                            if (P.VrednostParametra("SeqVersion") != null)
                            {
                                dSekvencerVerzija = 1;
                                string sSekvencerVerzija = P.VrednostParametra("SeqVersion");
                                if (sSekvencerVerzija.Contains("."))
                                {
                                    string sPrviBroj = sSekvencerVerzija.Substring(0, sSekvencerVerzija.IndexOf("."));
                                    string sPreostaliBroj = sSekvencerVerzija.Substring(sSekvencerVerzija.IndexOf(".") + 1);
                                    // The part after the dot is divided by 10 per digit, so "2.3"
                                    // becomes 2.3 and "2" stays 2. Version 2 and above turns on the
                                    // named sequencer configuration in PamtiKonfiguraciju.
                                    dSekvencerVerzija = decimal.Parse(sPrviBroj) + decimal.Parse(sPreostaliBroj) / (decimal)Math.Pow(10, sPreostaliBroj.Length);
                                }
                                else
                                {
                                    dSekvencerVerzija = decimal.Parse(sSekvencerVerzija);
                                }
                            }
                            else
                            {
                                dSekvencerVerzija = 1;
                            }
                            if (P.VrednostParametra("Device type", "Sequencer") != null)
                            {
                                sSekvencerKonfiguracijaIme = P.VrednostParametra("Device type", "Sequencer");
                                sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme.Trim(); // ukoni razne razmake na pocetku i kraju stringa
                            }

                            if (P.VrednostParametra("Color depth") != null)
                            {
                                iDubinaBoje = int.Parse(P.VrednostParametra("Color depth"));
                            }
                            if (P.VrednostParametra("Basic color number") != null)
                            {
                                iBrojOsnovnihBoja = int.Parse(P.VrednostParametra("Basic color number"));
                            }
                            // Only the three known combinations set the color type; any other
                            // depth and count leaves the combo as it was.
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
                        if (P.VrednostParametra("Display width") != null && P.VrednostParametra("Display height") != null)
                        {
                            iSirina = int.Parse(P.VrednostParametra("Display width"));
                            iNizSirinaDispleja[i] = iSirina;
                            iVisina = int.Parse(P.VrednostParametra("Display height"));
                            iNizVisinaDispleja[i] = iVisina;
                        }
                        // The first display's size is kept in iPrvaSirina and iPrvaVisina.
                        if (i == 0)
                        {
                            iPrvaSirina = iSirina;
                            iPrvaVisina = iVisina;
                        }
                        if (P.VrednostParametra("Frame period") != null)
                        {
                            iFramePeriod = int.Parse(P.VrednostParametra("Frame period"));
                        }
                        if (P.VrednostParametra("Frame period ratio") != null)
                        {
                            iFramePeriodRatio = int.Parse(P.VrednostParametra("Frame period ratio"));
                        }
                        // The Sign CFG value is only taken while the color type is RGB, and taking
                        // it turns TRS on.
                        if (P.VrednostParametra("Sign CFG") != null)
                        {
                            if(cmbColorType.Text == "RGB")
							{
                                iSignCFG = int.Parse(P.VrednostParametra("Sign CFG"));
                                bTRS = true;
							}
                        }
                    }
                    else
                    {
                        // One message names the failed address, then one more message is shown for
                        // each failure reason the reader reports.
                        MessageBox.Show(sCantConnectToDisplay + " " + sDeviceIPaddresses[i], sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        if (P.bNoParameters)
                        {
                            MessageBox.Show(sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        if (P.bCantOpenSocket)
                        {
                            MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        if (P.bNoActiveEthernetInterface)
                        {
                            MessageBox.Show(sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        bResult = false;
                        break;
                    }
                }
                else
                {
                    iSirina = iNizSirinaDispleja[0];
                    iVisina = iNizVisinaDispleja[0];
                    iNizSirinaDispleja[i] = iSirina;
                    iNizVisinaDispleja[i] = iVisina;
                }
            }
            // The size controls end up with the resolution of the last cell processed, and setting
            // them fires their ValueChanged handlers.
            numDisplayWidth.Value = (decimal)iSirina;
            numDisplayHeight.Value = (decimal)iVisina;
            return bResult;
        }

        /// <summary>
        /// Turns hex text into bytes after removing spaces, for example "0A FF" becomes {10, 255}.
        /// It returns null for empty text, an odd number of digits or any character that is not a
        /// hex digit.
        /// </summary>
        private byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            if (s == "" || (s.Length % 2 != 0))
            {
                buffer = null;
            }
            else
            {
                Regex rgx = new Regex("^[A-Fa-f0-9]*$");
                if (rgx.IsMatch(s))
                {
                    for (int i = 0; i < s.Length; i += 2)
                        buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
                }
                else
                {
                    buffer = null;
                }
            }
            return buffer;
        }
        
        /// <summary>
        /// KeyPreview is set on the form, so Escape closes the dialog even while a child control
        /// has focus.
        /// </summary>
        private void CommunicationSplit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Lets the user pick the pixel color, starting from the current one, and shows the choice
        /// on the button.
        /// </summary>
        private void btnPixelColor_Click(object sender, EventArgs e)
        {

            ColorDialog colorDialog = new ColorDialog();
            colorDialog.Color = BojaPiksela;
            colorDialog.AllowFullOpen = true;
            colorDialog.FullOpen = true;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                BojaPiksela = colorDialog.Color;
                btnPixelColor.BackColor = BojaPiksela;
                // Pure black is stored as (1, 1, 1), while the button keeps showing the black that
                // was picked.
                if (BojaPiksela.R == 0 && BojaPiksela.G == 0 && BojaPiksela.B == 0)
                {
                    BojaPiksela = Color.FromArgb(1, 1, 1);
                }
            }
        }

        /// <summary>
        /// Rounds the width down to a multiple of 4 when the control loses focus, for example 130
        /// becomes 128; the minimum of 4 keeps it from reaching zero.
        /// </summary>
        private void numDisplayWidth_Validating(object sender, CancelEventArgs e)
        {
            numDisplayWidth.Value = numDisplayWidth.Value - numDisplayWidth.Value % 4;
        }

        /// <summary>
        /// The pixel color row is hidden for RGB, whose pixel color PamtiKonfiguraciju always sets
        /// to white; the text is compared with the enum member's name.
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

        /// <summary>
        /// Empty handler for the controller combo.
        /// </summary>
        private void cmbMasterAddress_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Empty handler for the form's Load event.
        /// </summary>
        private void CommunicationMultiController_Load(object sender, EventArgs e)
        {

        }
    }
}
