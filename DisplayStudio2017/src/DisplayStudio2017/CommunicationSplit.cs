/*
 * Configures a display built from several matrix units: the user chooses a grid of columns and
 * rows, finds units on the network with a UDP broadcast, and assigns one address to each grid
 * cell. The constructor loads the message texts from Settings.ini and a language file. Search
 * fills sDeviceIPaddresses with the addresses found and rebuilds the grid of combos. OK and Get
 * From Displays first read the grid back into that same array, one entry per cell, reject
 * duplicate addresses, and query every unit through Parametri, taking the detailed settings from
 * the first unit and requiring every unit to report the same resolution. On success OK writes
 * sizes, colour type, sequencer and TRS settings into mainform, saves the application settings and
 * closes, so mainform must be assigned before OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Dialog that finds matrix units by UDP broadcast, assigns one address per grid cell, and
    /// reads and checks each unit's settings before applying the combined layout to the main form.
    /// </summary>
    public class CommunicationSplit : Form
    {

        /// <summary>
        /// Unicode profile API for reading and writing, used on Settings.ini and the lng_ files in
        /// Utils.DATA_FOLDER.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);
        /// <summary>
        /// Stays -1, and bTRS stays false, unless an RGB unit reports "Sign CFG".
        /// </summary>
        public int iSignCFG = -1;
        public bool bTRS = false;


        /// <summary>
        /// Target of PamtiKonfiguraciju, which dereferences it throughout, so the caller assigns it
        /// before the dialog can apply anything.
        /// </summary>
        public MainForm mainform;

        /// <summary>
        /// A new client is created for each search, bound to the chosen host address, and closed
        /// once the reply queue is drained.
        /// </summary>
        UdpClient udpSearch;

        /// <summary>
        /// Stays null until the Language key is read. It selects both the control translation and
        /// the lng_ file name.
        /// </summary>
        private string sLanguage = null;
        /// <summary>
        /// Built-in English texts. Each one is replaced only when the language file has a key of
        /// the same name, so a missing key keeps its default.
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
        /// <summary>
        /// These three texts are used only by the sequencer messages in PamtiKonfiguraciju.
        /// </summary>
        private string sSequencerConfiguration = "Sequencer configuration";
        private string sSequencerConfigurationDontExist = "Sequencer configuration don't exist";
        private string sUsingSequencerConfiguration = "Using sequencer configuration";
        /// <summary>
        /// The probe goes to the broadcast address on port 1898. The second endpoint accepts
        /// replies from any sender, and each Receive overwrites it with that sender's address.
        /// </summary>
        private IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Broadcast, 1898);
        private IPEndPoint RemoteIpEndPoint2 = new IPEndPoint(IPAddress.Any, 1898);


        /// <summary>
        /// Fixed preview cell width in pixels. The cell height is derived from it on every draw.
        /// </summary>
        int iPreviewWidth = 150;
        int iPreviewHeight = 0;
        /// <summary>
        /// Both are zeroed at the start of each draw and used as loop starts, so every draw
        /// rebuilds all cells. At the end they hold the drawn grid size.
        /// </summary>
        int iKolone = 0;
        int iRedovi = 0;

        /// <summary>
        /// After a search this holds one entry per unit found; after OK or Get From Displays, one
        /// per grid cell in grid index order.
        /// </summary>
        public string[] sDeviceIPaddresses = null;
        /// <summary>
        /// Search results in arrival order, each address once. The list is cleared at the start of
        /// each search and copied into sDeviceIPaddresses by OsveziIPAdrese.
        /// </summary>
        List<string> sListIPaddresses = new List<string>();
        /// <summary>
        /// Result of the latest duplicate-address check.
        /// </summary>
        bool bDobreAdrese = false;
        /// <summary>
        /// Holds the result of the latest GetFromDisplays call and is changed nowhere else.
        /// </summary>
        bool bIsteRezolucije = false;
        /// <summary>
        /// Starts true and keeps that value until a first unit has been read by GetFromDisplays.
        /// </summary>
        public bool bWideFonts = true;

        /// <summary>
        /// The picked or read pixel colour. PamtiKonfiguraciju copies it to the main form only when
        /// an R, G or B component differs, and for RGB it is then replaced by white.
        /// </summary>
        public Color BojaPiksela = Color.White;

        /// <summary>
        /// Defaults to 1. A value of 2 or more read from the first unit puts the main form into
        /// sequencer mode.
        /// </summary>
        public decimal dSekvencerVerzija = 1;
        /// <summary>
        /// The trimmed value read with the keys "Device type" and "Sequencer". It stays as it was
        /// when that read returns null.
        /// </summary>
        public string sSekvencerKonfiguracijaIme = "";
        /// <summary>
        /// Set in PamtiKonfiguraciju when sequencer mode is newly entered or the configuration name
        /// changes. It decides whether the sequencer configuration is reloaded and whether the
        /// sequencer lists are cleared during the resolution refresh.
        /// </summary>
        bool bSekvencerKonfiguracijaPromenjena = false;

        /// <summary>
        /// The defaults of 1 and 1 correspond to BW.
        /// </summary>
        public int iDubinaBoje = 1;
        public int iBrojOsnovnihBoja = 1;

        /// <summary>
        /// Default frame timing, used until a unit reports "Frame period" or "Frame period ratio".
        /// Both values are handed to the main form at the end of PamtiKonfiguraciju.
        /// </summary>
        public int iFramePeriod = 128;
        public int iFramePeriodRatio = 1;

        /// <summary>
        /// Prevedi runs after InitializeComponent because it translates the Controls that the
        /// designer created. It also sets the window Text, which the designer sets too, so the
        /// reverse order would lose the translated title.
        /// </summary>
        public CommunicationSplit()
        {
            InitializeComponent();
            Prevedi();
        }

        /// <summary>
        /// Reads in two passes. First the [Settings] section of Settings.ini gives the language and
        /// the identifier mode, then the [Strings] section of lng_&lt;language&gt;.ini gives the
        /// title and the message texts.
        /// </summary>
        private void Prevedi()
        {
            #region Citaj Prevod
            //citaj podesavanja
            string Res_default = "???";
            string exeFolder = Utils.DATA_FOLDER;
            string iniFile = exeFolder + @"\Settings.ini";
            List<string> cats = GetCategories(iniFile);
            // Key names of the [Settings] section, in file order.
            List<string> keys = GetKeys(iniFile, "Settings");
            foreach (string key in keys)
            {
                // Keys are visited in file order, so Language must come before Identifiers;
                // otherwise translation runs with sLanguage still null.
                if (key == "Language")
                {
                    // If Language appears more than once, each later occurrence overwrites the
                    // value.
                    sLanguage = GetIniFileString(iniFile, "Settings", key, Res_default);
                }

                if (key == "Identifiers")
                {
                    // When Identifiers is "1", Prevod.Identifikatori is applied to the controls
                    // instead of translating them into sLanguage.
                    if (GetIniFileString(iniFile, "Settings", key, Res_default) == "1")
                    {
                        Prevod p = new Prevod();
                        p.Identifikatori(Controls);
                    }
                    else
                    {
                        Prevod p = new Prevod();
                        p.Prevedi(sLanguage, Controls);
                    }
                }
            }
            // The language file name comes from the Language key, e.g. Language=English reads
            // lng_English.ini.
            iniFile = exeFolder + @"\lng_" + sLanguage + ".ini";
            cats = GetCategories(iniFile);
            // Each key is compared with every known name. Unknown keys are ignored, and a key
            // repeated in the file is simply read again.
            keys = GetKeys(iniFile, "Strings");
            foreach (string key in keys)
            {
                if (key == "sSplitDisplayConfiguration")
                {
                    // The dialog title.
                    Text = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sSuccess")
                {
                    sSuccess = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sError")
                {
                    sError = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sDisplayConfigurationCorrectlySet")
                {
                    sDisplayConfigurationCorrectlySet = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sDisplaysDontHaveEqualResolutions")
                {
                    sDisplaysDontHaveEqualResolutions = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sDisplaysCantHaveSameAddresses")
                {
                    sDisplaysCantHaveSameAddresses = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sDisplayResolutionIs")
                {
                    sDisplayResolutionIs = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sCantConnectToDisplay")
                {
                    sCantConnectToDisplay = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sNoParameters")
                {
                    sNoParameters = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sCantOpenSocket")
                {
                    sCantOpenSocket = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sNoActiveEthernetInterface")
                {
                    sNoActiveEthernetInterface = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if(key == "sThisDeviceIsNOTDisplay")
                {
                    sThisDeviceIsNOTDisplay = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sWideFontsNotSupported")
                {
                    sWideFontsNotSupported = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sNotAllowed")
                {
                    sNotAllowed = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sSequencerConfiguration")
                {
                    sSequencerConfiguration = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sSequencerConfigurationDontExist")
                {
                    sSequencerConfigurationDontExist = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
                if (key == "sUsingSequencerConfiguration")
                {
                    sUsingSequencerConfiguration = GetIniFileString(iniFile, "Strings", key, Res_default);
                }
            }
            #endregion
        }

        /// <summary>
        /// Passing null for both section and key makes the profile API list every section name in
        /// the file.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            // This buffer size supports a maximum return value of 64 * 1024
            string returnbuffer = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, returnbuffer, 65536, iniFile);
            // The API writes the names separated by nulls plus one extra null, and the rest of the
            // buffer keeps its spaces. Splitting yields the names, an empty entry and the space
            // padding, and RemoveRange drops those last two.
            List<string> result = new List<string>(returnbuffer.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// Same buffer scheme with a 32768-character buffer. A null key makes the API list the key
        /// names of the given section.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string returnbuffer = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, returnbuffer, 32768, iniFile);
            List<string> result = new List<string>(returnbuffer.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// The API cuts a value to fit the 1024-character buffer, so at most 1023 characters come
        /// back.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string returnbuffer = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnbuffer, 1024, iniFile);
            // The value is the text up to the first null; the padding after it is dropped.
            return returnbuffer.Split('\0')[0];
        }

        #region Promeni_polja

        /// <summary>
        /// A row-count change updates the unit count (e.g. 2 rows × 3 columns = 6) and the totals,
        /// then rebuilds the address grid in the new shape.
        /// </summary>
        private void numVertical_ValueChanged(object sender, EventArgs e)
        {
            // Effective resolution = unit size × count along that axis, e.g. 128 × 3 = 384 wide.
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
            IscrtajDispleje();
        }

        /// <summary>
        /// Same updates as a row change, driven by the column count.
        /// </summary>
        private void numHorizontal_ValueChanged(object sender, EventArgs e)
        {
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
            IscrtajDispleje();
        }

        /// <summary>
        /// Runs when the user edits the value, when Validating rounds it, and when GetFromDisplays
        /// assigns it.
        /// </summary>
        private void numDisplayWidth_ValueChanged(object sender, EventArgs e)
        {
            // Width and height changes update the totals but do not redraw the grid.
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
        }

        /// <summary>
        /// Height has no rounding rule; only width is forced to a multiple of 4.
        /// </summary>
        private void numDisplayHeight_ValueChanged(object sender, EventArgs e)
        {
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Rebuilds the address grid with one black panel per unit, placed by column and row, each
        /// holding a combo that lists every known address. It is public and is also called after
        /// each search.
        /// </summary>
        public void IscrtajDispleje()
        {
            // Old cells and their selections are dropped, so a selection survives a redraw only
            // through sDeviceIPaddresses.
            panelPreview.Controls.Clear();
            iKolone = 0;
            iRedovi = 0;
            // Kolone
            for (int i = iKolone; i < numHorizontal.Value; i++)
            {
                // Redovi
                for (int j = iRedovi; j < numVertical.Value; j++)
                {
                    Panel display = new Panel();
                    display.BackColor = Color.Black;
                    // The preview keeps the unit's aspect ratio at 150 px wide: a 128×32 unit
                    // gives 150 / 4 = 37 px. Heights under 20 are raised to 25.
                    iPreviewHeight = (int)(iPreviewWidth / ((double)numDisplayWidth.Value / (double)numDisplayHeight.Value));
                    if (iPreviewHeight < 20)
                    {
                        iPreviewHeight = 25;
                    }
                    display.Size = new Size(iPreviewWidth, iPreviewHeight);
                    // Cells are spaced by their size plus 5 px. With 150×37 cells, column 2 row 1
                    // sits at (2 × 155, 1 × 42) = (310, 42).
                    display.Location = new Point(i * (iPreviewWidth + 5), j * (iPreviewHeight + 5));

                    ComboBox cmbDisplay = new ComboBox();
                    cmbDisplay.BackColor = Color.Black;
                    cmbDisplay.ForeColor = Color.White;
                    // sDeviceIPaddresses must be set before drawing, by a search or by the caller.
                    // Every combo lists all the addresses.
                    for (int k = 0; k < sDeviceIPaddresses.Length; k++)
                    {
                        cmbDisplay.Items.Add(sDeviceIPaddresses[k]);
                    }
                    // Cells are created column by column, so index = column × rows + row; with 3
                    // rows, column 1 row 2 is index 5. Panels are added in the same order, which
                    // is the order UcitajAdreseizKonfiguracijeDispleja reads them back in.
                    int iIndex = i * (int)numVertical.Value + j;
                    if (iIndex < sDeviceIPaddresses.Length)
                    {
                        cmbDisplay.SelectedItem = sDeviceIPaddresses[iIndex];
                    }
                    else
                    {
                        // Every cell beyond the found addresses preselects the last address. The
                        // grid then holds duplicates until the user reassigns them, and
                        // ProveriAdrese rejects it.
                        if (sDeviceIPaddresses.Length > 0)
                        {
                            cmbDisplay.SelectedItem = sDeviceIPaddresses[sDeviceIPaddresses.Length - 1];
                        }
                    }
                    cmbDisplay.KeyPress += new KeyPressEventHandler(cmbDisplay_KeyPress);
                    cmbDisplay.Size = new Size(iPreviewWidth, iPreviewHeight / 2);
                    cmbDisplay.Location = new Point(0, 0);

                    display.Controls.Add(cmbDisplay);

                    panelPreview.Controls.Add(display);
                }
            }
            iKolone = (int)numHorizontal.Value;
            iRedovi = (int)numVertical.Value;
        }

        private void cmbDisplay_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallowing keys stops typing, so a cell can only hold an address from the list or
            // stay empty.
            e.Handled = true;
        }

        /// <summary>
        /// OK requires distinct addresses and equal resolutions; any failure keeps the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The grid is read back first, so the checks use the selections currently shown rather
            // than the search result.
            UcitajAdreseizKonfiguracijeDispleja();
            bDobreAdrese = ProveriAdrese();
            if (bDobreAdrese)
            {
                // An earlier successful Get From Displays leaves bIsteRezolucije true, and then
                // the units are not queried again.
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
                        // The success message shows the effective totals, e.g. 384x64 for a 3 × 2
                        // grid of 128 × 32 units.
                        MessageBox.Show(sDisplayResolutionIs + " " + labEffectiveDisplayWidth.Text + "x" + labEffectiveDisplayHeight.Text, sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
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
        /// Applies the dialog to the main form. Sequencer commands and mode are settled first, then
        /// size, colour and TRS settings. Only then is the main loop stopped around
        /// OsveziZaNovuRezoluciju, so the refresh sees the new values.
        /// </summary>
        private void PamtiKonfiguraciju()
        {
            // Cleared so the flag reflects only this apply.
            bSekvencerKonfiguracijaPromenjena = false;
            bool bSekvencerKonfiguracijaIstaKaoNaDisplejima = false;
            mainform.UcitajSekvencerKomande();
            mainform.dSekvencerVerzija = dSekvencerVerzija;
            // A version of 2 or more turns sequencer mode on. Below 2 the mode is turned off, and
            // its UI is removed if it was on.
            if (dSekvencerVerzija >= 2)
            {
                //Treba podeseiti korisnicki interface
                if (!mainform.bSekvencerMod) //kako bi se izbegle promene na formi za pamcenje sekvencerKonfiguracije
                {
                    // Entering the mode adds its tree node and tab, and marks the configuration as
                    // changed so it is loaded further down.
                    mainform.UbaciSekvencerNodiTab();
                    mainform.PodesiTabTextBoxSekvencer();
                    bSekvencerKonfiguracijaPromenjena = true;
                }
                // Linear search of the main form's configuration names for the name read from the
                // first unit; the first match ends the search.
                for (int i = 0; i < mainform.listaImenaSekvencerskihKonfiguracija.Count; i++)
                {
                    // Switches the main form's sequencer configuration only when the name read
                    // from the first unit is in its list and differs from the current one.
                    if (sSekvencerKonfiguracijaIme == mainform.listaImenaSekvencerskihKonfiguracija[i])
                    {
                        if (sSekvencerKonfiguracijaIme != mainform.sSekvencerKonfiguracijaIme)
                        {
                            bSekvencerKonfiguracijaPromenjena = true;
                            mainform.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                            // Name and index are updated together so both refer to the same list
                            // entry.
                            mainform.iSekvencerKonfiguracija = i;
                        }
                        bSekvencerKonfiguracijaIstaKaoNaDisplejima = true;
                        // A new top-most form is used as owner so the message box shows above
                        // other windows.
                        Form frmFocusForm = new Form();
                        frmFocusForm.TopMost = true;
                        MessageBox.Show(frmFocusForm, sSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    }
                }
                // When the unit's name is not in the list, the main form keeps its current
                // configuration and the warning names both.
                if (!bSekvencerKonfiguracijaIstaKaoNaDisplejima)
                {
                    Form frmFocusForm = new Form();
                    frmFocusForm.TopMost = true;
                    MessageBox.Show(frmFocusForm, sSequencerConfigurationDontExist + ": " + sSekvencerKonfiguracijaIme + ". " + sUsingSequencerConfiguration + ": " + mainform.sSekvencerKonfiguracijaIme, sSequencerConfigurationDontExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // Loading runs only when the mode was just entered or the name changed; otherwise
                // the current sequencer configuration is kept.
                if (bSekvencerKonfiguracijaPromenjena)
                {
                    mainform.UcitajKonfiguracijuSekvencera();
                }
                mainform.bSekvencerMod = true;
            }
            else
            {
                // Leaving sequencer mode removes its subprograms, tab and tree node; this runs
                // only if the mode was on.
                if (mainform.bSekvencerMod)
                {
                    mainform.IzbaciSekvencerPodprogrameIzListe();
                    mainform.tabSequencer.Dispose();
                    mainform.tnSekvence.Remove();
                }
                mainform.bSekvencerMod = false;
            }
            // Grid shape and unit count go to the main form, where the count is columns × rows,
            // e.g. 3 × 2 = 6.
            mainform.iNumofHorizontalDisplays = (int)numHorizontal.Value;
            mainform.iNumofVerticalDisplays = (int)numVertical.Value;
            mainform.iNumOfDisplays = (int)numHorizontal.Value * (int)numVertical.Value;
            // The main form gets its own array, so rebuilding this dialog's array later does not
            // replace the main form's entries.
            mainform.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
            sDeviceIPaddresses.CopyTo(mainform.sDeviceIPaddresses, 0);
            // The address of the first grid cell (column 0, row 0) becomes the current one.
            MainForm.sCurrentIPAddress = sDeviceIPaddresses[0];
            // Effective size is stored only when it changed, while the unit size and Save run
            // every time.
            if ((Properties.Settings.Default.SirinaDispleja != int.Parse(labEffectiveDisplayWidth.Text)) |
                (Properties.Settings.Default.VisinaDispleja != int.Parse(labEffectiveDisplayHeight.Text)))
            {
                // The label texts are parsed back to numbers. Only the ValueChanged handlers and
                // the designer defaults "4" and "1" write them, so they always hold integers.
                Properties.Settings.Default.SirinaDispleja = int.Parse(labEffectiveDisplayWidth.Text);
                Properties.Settings.Default.VisinaDispleja = int.Parse(labEffectiveDisplayHeight.Text);
            } 
            Properties.Settings.Default.SirinaDisplejaSplitJedinica = (int)numDisplayWidth.Value;
            Properties.Settings.Default.VisinaDisplejaSplitJedinica = (int)numDisplayHeight.Value;
            Properties.Settings.Default.Save();

            // Only R, G and B are compared, so a colour that differs only in alpha does not
            // replace the main form's colour.
            if ((mainform.BojaPiksela.R != BojaPiksela.R) |
                (mainform.BojaPiksela.G != BojaPiksela.G) |
                (mainform.BojaPiksela.B != BojaPiksela.B))
            {
                mainform.BojaPiksela = BojaPiksela;
            }
            // RGB always uses white as the pixel colour in the main form, overriding the picked
            // colour.
            if (cmbColorType.Text == "RGB")
            {
                mainform.BojaPiksela = Color.FromArgb(255, 255, 255);
            }
            if (mainform.bKrst != cbOblikKrsta.Checked)
            {
                mainform.bKrst = cbOblikKrsta.Checked;
            }

            // The segment sizes come straight from the numeric fields, which GetFromDisplays fills
            // from the first unit or sets to 0.
            mainform.iSirinaSegmenta = (int)numVerticalSegmentsWidth.Value;
            mainform.iVisinaSegmenta = (int)numHorizontalSegmentsHeight.Value;
            // Segmentation is off only when both segment sizes are 0.
            if (mainform.iSirinaSegmenta == 0 && mainform.iVisinaSegmenta == 0)
            {
                mainform.bSegmentacijaDispleja = false;
            }
            else
            {
                mainform.bSegmentacijaDispleja = true;
            }


            // Each colour type fixes both the working and the read-back depth and basic colour
            // count: BW 1/1, Grayscale 8/1, RGB 24/3.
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
            // The setting is saved and the main form notified only when the type differs from the
            // stored one.
            if (Properties.Settings.Default.TipDispleja != cmbColorType.Text)
            {
                Properties.Settings.Default.TipDispleja = cmbColorType.Text;
                Properties.Settings.Default.Save();
                mainform.UpisiDisplayColorType();
            }
            // When no RGB unit reported Sign CFG, these still hold their initial values of false
            // and -1.
            mainform.bTRS = bTRS;
            mainform.iSignCFG = iSignCFG;
            mainform.UpisiTRSRGB();
            // For RGB the TRS configuration is loaded only when TRS is on, while gamma correction
            // is computed for every RGB display.
            if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                if (mainform.bTRS)
                {
                    mainform.UcitajTRS_RGBKonfiguraciju();
                }
                mainform.RacunajGammaKorekciju();
            }

            mainform.UgasiMainLoop();
            // bNeBrisiSekvencerskeListe is set only for the refresh and cleared right after.
            // Sequencer lists survive the resolution refresh unless the sequencer configuration
            // changed.
            if (!bSekvencerKonfiguracijaPromenjena)
                mainform.bNeBrisiSekvencerskeListe = true;
            mainform.OsveziZaNovuRezoluciju();
            mainform.bNeBrisiSekvencerskeListe = false;
            mainform.UkljuciMainLoop();
            // Frame timing is set after the main loop restarts and before
            // WriteDisplaysConfiguration.
            mainform.iFramePeriod = iFramePeriod;
            mainform.iFramePeriodRatio = iFramePeriodRatio;
            mainform.WriteDisplaysConfiguration();
        }

        /// <summary>
        /// Relies on panelPreview holding only cell panels, each with its combo as the first child,
        /// in the order IscrtajDispleje added them.
        /// </summary>
        private void UcitajAdreseizKonfiguracijeDispleja()
        {
            // Rebuilds the address array from the grid, one entry per cell, in grid index order,
            // replacing the search result. A cell with no selection leaves a null entry.
            sDeviceIPaddresses = new string[panelPreview.Controls.Count];
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                Panel p = (Panel)panelPreview.Controls[i];
                ComboBox c = (ComboBox)p.Controls[0];
                if (c.Text.Length > 0)
                {
                    sDeviceIPaddresses[i] = c.Text;
                }
            }
        }

        /// <summary>
        /// Closing here skips PamtiKonfiguraciju, so the main form is left unchanged.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void numVertical_ValueChanged_1(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Search, copy the results into sDeviceIPaddresses, then redraw so every cell lists the
        /// units found. After a failed search the grid still shows whatever was collected before
        /// the failure.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchDevices();
            OsveziIPAdrese();
            IscrtajDispleje();
        }

        /// <summary>
        /// Sends one broadcast probe and collects the device addresses found in the replies into
        /// sListIPaddresses.
        /// </summary>
        private void SearchDevices()
        {
            sListIPaddresses.Clear();
            try
            {
                // cmbHostIp must hold a parseable local address. Binding to it with port 0 picks a
                // free port, and the broadcast goes out from that interface. A parse or bind
                // failure ends in the catch.
                IPEndPoint LocalIpEndPoint = new IPEndPoint(IPAddress.Parse(cmbHostIp.Text), 0);
                udpSearch = new UdpClient(LocalIpEndPoint);//ovde se nalazila greska kada nema fizicke IP adrese
                Byte[] sendBytes = new Byte[20];
                // The probe is 20 zero bytes broadcast to UDP port 1898.
                udpSearch.Send(sendBytes, sendBytes.Length, RemoteIpEndPoint);
                string sRecord = string.Empty;
                string MACadress = string.Empty;
                string DeviceIPaddress = string.Empty;
                string SubnetMask = string.Empty;
                string GateWayIP = string.Empty;
                string ComPacket = string.Empty;
                string sIP = string.Empty;
                // Four-byte buffers for IP, gateway and mask, overwritten for each reply.
                Byte[] bytes = new Byte[4];
                Byte[] bytesM = new Byte[4];
                Byte[] bytesG = new Byte[4];
                // The code waits 300 ms once so replies can arrive. The loop then only drains what
                // is already queued and stops when Available is zero, so units that answer later
                // are not listed.
                System.Threading.Thread.Sleep(300);

                do
                {
                    // This check is needed because the do body runs once even when nothing is
                    // queued.
                    if (udpSearch.Available > 0)
                    {
                        // Receive sets RemoteIpEndPoint2 to the sender, but the address listed is
                        // the one carried inside the payload.
                        Byte[] receivedBytes = udpSearch.Receive(ref RemoteIpEndPoint2);
                        sRecord = ByteArrayToHexString(receivedBytes);
                        // The reply layout used here is bytes 8-11 for the device IP, 12-15 for
                        // the gateway and 16-19 for the subnet mask. A reply shorter than 20 bytes
                        // throws, and the catch below reports it as a socket error.
                        bytes[0] = receivedBytes[8];
                        bytes[1] = receivedBytes[9];
                        bytes[2] = receivedBytes[10];
                        bytes[3] = receivedBytes[11];
                        bytesG[0] = receivedBytes[12];
                        bytesG[1] = receivedBytes[13];
                        bytesG[2] = receivedBytes[14];
                        bytesG[3] = receivedBytes[15];
                        bytesM[0] = receivedBytes[16];
                        bytesM[1] = receivedBytes[17];
                        bytesM[2] = receivedBytes[18];
                        bytesM[3] = receivedBytes[19];
                        // In the hex text each byte takes three characters "XX-". Offset 6 is
                        // therefore byte 2, and 17 characters cover bytes 2 to 7, the six MAC
                        // bytes without the trailing dash.
                        MACadress = sRecord.Substring(6, 17);
                        sRecord = ByteArrayToDecimalAdressString(bytes);
                        DeviceIPaddress = sRecord;
                        sRecord = ByteArrayToDecimalAdressString(bytesM);
                        SubnetMask = sRecord;
                        sRecord = ByteArrayToDecimalAdressString(bytesG);
                        GateWayIP = sRecord;
                        ComPacket = "MAC: " + MACadress + "  IP: " + DeviceIPaddress + " SM: " + SubnetMask + " G: " + GateWayIP;
                        sIP = DeviceIPaddress;
                        // A reply with an all-zero MAC is not counted as a unit. Addresses are
                        // listed once each, in arrival order.
                        if (MACadress != "00-00-00-00-00-00")
                        {
                            if (!sListIPaddresses.Contains(sIP))
                            {
                                sListIPaddresses.Add(sIP);
                            }
                        }
                    }
                }
                while (udpSearch.Available != 0);
                udpSearch.Close();
            }
            catch
            {
                // Addresses collected before the exception stay in sListIPaddresses and are still
                // shown by the caller.
                MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private string ByteArrayToDecimalAdressString(Byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 10).PadRight(4, '.'));
            // One pass turns the three dots after a one-digit byte into two, so the second pass is
            // needed.
            sb.Replace("..", ".");
            sb.Replace("..", ".");
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Each byte becomes two uppercase hex digits and a dash, e.g. 0x0A, 0xFF gives "0A-FF-"
        /// with the trailing dash kept. SearchDevices relies on this fixed three-character stride.
        /// </summary>
        private string ByteArrayToHexString(Byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, '-'));
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Copies the search list into a new array, replacing any per-cell assignment. An empty
        /// search gives an empty array, and then no cell gets a preselection.
        /// </summary>
        private void OsveziIPAdrese()
        {
            sDeviceIPaddresses = new string[sListIPaddresses.Count];
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                sDeviceIPaddresses[i] = sListIPaddresses[i].ToString();
            }
        }

        /// <summary>
        /// Runs the same checks as OK without applying anything. A failed read has already shown
        /// its own message.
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
                    MessageBox.Show(sDisplayResolutionIs + " " + labEffectiveDisplayWidth.Text + "x" + labEffectiveDisplayHeight.Text, sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(sDisplaysCantHaveSameAddresses, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Compares every ordered pair, so n cells take n × (n − 1) comparisons, e.g. 12 for 4
        /// cells. Any equal pair makes the result false.
        /// </summary>
        private bool ProveriAdrese()
        {
            bool bOK = true;
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                for (int j = 0; j < sDeviceIPaddresses.Length; j++)
                {
                    if (i != j)
                    {
                        // Two empty cells compare equal as nulls and also fail the check. The
                        // result is true for zero or one cell.
                        if (sDeviceIPaddresses[i] == sDeviceIPaddresses[j])
                        {
                            bOK = false;
                        }
                    }
                }
            }
            return bOK;
        }

        /// <summary>
        /// Queries each grid address in order, fills the dialog fields from the first unit, and
        /// requires all units to report the same width and height. It returns false at the first
        /// unreachable unit or mismatch and then shows the unequal-resolution message itself.
        /// </summary>
        private bool GetFromDisplays()
        {
            bool bOK = true;
            // If a later unit reports no width or height, these keep the previous unit's values,
            // and that unit then passes the comparison.
            int iSirina = 0;
            int iVisina = 0;
            int iSirinaPrethodna = 0;
            int iVisinaPrethodna = 0;

            // Indexes follow the grid order, so unit 0 is column 0, row 0.
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                // A new Parametri is used for each unit, and DeviceIPAddress is set before
                // OcitajParametre.
                Parametri cp = new Parametri();
                cp.DeviceIPAddress = sDeviceIPaddresses[i];
                bool bOK1 = cp.OcitajParametre();
                if (bOK1)
                {
                    // Only the first unit supplies the detail settings: fonts, panel format,
                    // segments, colour, cross shape, sequencer and colour type. Every unit is then
                    // checked for matching width and height.
                    if (i == 0) //mozda nema svaki displej uvek odgovarajuce parametre...
                    {
                        if (cp.VrednostParametra("Large font support") != null)
                        {
                            // Wide fonts count as supported only when the parameter's value is
                            // a number greater than 0.
                            int iVrednost;
                            if (int.TryParse(cp.VrednostParametra("Large font support"), out iVrednost) && iVrednost > 0)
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

                        // Without the table parameter, numFormatActivePanel keeps its current
                        // value.
                        if (cp.VrednostParametra("Table:Active panels in CODE mem") != null)
                        {
                            int iRB = cp.RedniBrojParametra("Table:Active panels in CODE mem");
                            // Reads the entry two positions after the table parameter; a value
                            // above 100 selects format 3, otherwise 2. A non-numeric value leaves
                            // the format unchanged.
                            string sChar = cp.VrednostParametra(iRB + 2);
                            if (sChar != null)
                            {
                                int iChar = 0;
                                bool bChar = int.TryParse(sChar, out iChar);
                                if (bChar)
                                {
                                    if (iChar > 100)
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

                        // A first unit without width and height is rejected as not a display. The
                        // method returns false at once, without the unequal-resolution message.
                        if (cp.VrednostParametra("Display width") != null &&
                            cp.VrednostParametra("Display height") != null)
                        {
                            // Assigning a value outside the control's range (4 to 10000 for width,
                            // 1 to 10000 for height) throws ArgumentOutOfRangeException. A width
                            // that is not a multiple of 4 is accepted here, because rounding
                            // happens only in Validating.
                            numDisplayWidth.Value = decimal.Parse(cp.VrednostParametra("Display width"));
                            numDisplayHeight.Value = decimal.Parse(cp.VrednostParametra("Display height"));
                        }
                        else
                        {
                            MessageBox.Show(sThisDeviceIsNOTDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        // A missing segment size becomes 0; with both at 0, PamtiKonfiguraciju
                        // turns segmentation off.
                        if (cp.VrednostParametra("Vertical segments width") != null)
                        {
                            numVerticalSegmentsWidth.Value = decimal.Parse(cp.VrednostParametra("Vertical segments width"));
                        }
                        else
                        {
                            numVerticalSegmentsWidth.Value = 0;
                        }

                        if (cp.VrednostParametra("Horizontal segments height") != null)
                        {
                            numHorizontalSegmentsHeight.Value = decimal.Parse(cp.VrednostParametra("Horizontal segments height"));
                        }
                        else
                        {
                            numHorizontalSegmentsHeight.Value = 0;
                        }

                        if (cp.VrednostParametra("Pixels color") != null)
                        {
                            string sBojaPiksela = cp.VrednostParametra("Pixels color");
                            // Hex text with spaces is accepted, e.g. "FF 80 00" gives R 255, G
                            // 128, B 0. At least three bytes are needed.
                            byte[] sC = HexStringToByteArray(sBojaPiksela);
                            BojaPiksela = Color.FromArgb((int)sC[0], (int)sC[1], (int)sC[2]);
                            btnPixelColor.BackColor = BojaPiksela;
                        }
                        else
                        {
                        }

                        // Only the value 1 checks the box; any other number clears it.
                        if (cp.VrednostParametra("Display cross shape") != null)
                        {
                            if (int.Parse(cp.VrednostParametra("Display cross shape")) == 1)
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

                        if (cp.VrednostParametra("SeqVersion") != null)
                        {
                            // Reset to 1 before parsing, so a value from an earlier read does not
                            // remain.
                            dSekvencerVerzija = 1;
                            string sVerzija= cp.VrednostParametra("SeqVersion");
                            if (sVerzija.Contains("."))
                            {
                                string sDecimalnIDeo = sVerzija.Substring(0, sVerzija.IndexOf("."));
                                string sRazlomljeniDeo = sVerzija.Substring(sVerzija.IndexOf(".") + 1);
                                // The integer and fraction parts are parsed separately and the
                                // fraction is divided by 10 per digit, e.g. "2.5" gives 2 + 5/10 = 2.5.
                                // Version 2 and above switches the editor to sequencer mode in
                                // PamtiKonfiguraciju.
                                dSekvencerVerzija = decimal.Parse(sDecimalnIDeo) + decimal.Parse(sRazlomljeniDeo) / (decimal)Math.Pow(10, sRazlomljeniDeo.Length);
                            }
                            else
                            {
                                dSekvencerVerzija = decimal.Parse(sVerzija);
                            }
                        }
                        else
                        {
                            dSekvencerVerzija = 1;
                        }

                        // When the read returns null, the previous name stays in place.
                        if (cp.VrednostParametra("Device type", "Sequencer") != null)
                        {
                            sSekvencerKonfiguracijaIme = cp.VrednostParametra("Device type", "Sequencer");
                            sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme.Trim();
                        }

                        // Depth and basic colour count keep their previous values when the unit
                        // omits them.
                        if (cp.VrednostParametra("Color depth") != null)
                        {
                            iDubinaBoje = int.Parse(cp.VrednostParametra("Color depth"));
                        }

                        if (cp.VrednostParametra("Basic color number") != null)
                        {
                            iBrojOsnovnihBoja = int.Parse(cp.VrednostParametra("Basic color number"));
                        }

                        // Only these three depth and basic-colour pairs map to a colour type; any
                        // other pair leaves cmbColorType as it was.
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


                    // Width and height are read from every unit, the first one included.
                    if (cp.VrednostParametra("Display width") != null &&
                        cp.VrednostParametra("Display height") != null)
                    {
                        iSirina = int.Parse(cp.VrednostParametra("Display width"));
                        iVisina = int.Parse(cp.VrednostParametra("Display height"));
                    }
                    // The first unit becomes the reference for the comparison.
                    if (i == 0)
                    {
                        iSirinaPrethodna = iSirina;
                        iVisinaPrethodna = iVisina;
                    }
                    if (i > 0)
                    {
                        // Width and height are compared with the previous unit, and the first
                        // mismatch stops the loop with false.
                        if (iSirina != iSirinaPrethodna | iVisina != iVisinaPrethodna)
                        {
                            bOK = false;
                            break;
                        }
                        else
                        {
                            iSirinaPrethodna = iSirina;
                            iVisinaPrethodna = iVisina;
                        }
                    }

                    // Frame period and ratio are read from every unit, so the last unit read wins.
                    if (cp.VrednostParametra("Frame period") != null)
                    {
                        iFramePeriod = int.Parse(cp.VrednostParametra("Frame period"));
                    }

                    if (cp.VrednostParametra("Frame period ratio") != null)
                    {
                        iFramePeriodRatio = int.Parse(cp.VrednostParametra("Frame period ratio"));
                    }

                    if (cp.VrednostParametra("Sign CFG") != null)
                    {
                        // Sign CFG and TRS are taken only when the colour type is RGB; that type
                        // was set from the first unit earlier in this loop.
                        if (cmbColorType.Text == "RGB")
                        {
                            iSignCFG = int.Parse(cp.VrednostParametra("Sign CFG"));
                            bTRS = true;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(sCantConnectToDisplay + " " + sDeviceIPaddresses[i], sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After the generic message, the flags set by Parametri add the specific
                    // cause.
                    if (cp.bNoParameters)
                    {
                        MessageBox.Show(sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (cp.bCantOpenSocket)
                    {
                        MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (cp.bNoActiveEthernetInterface)
                    {
                        MessageBox.Show(sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // Any unit that cannot be read ends the loop, and later units are not
                    // contacted.
                    bOK = false;
                    break;
                }

            }
            if (bOK)
            {
                // All units matched, so the last unit's size is the per-unit size. Setting these
                // raises ValueChanged and refreshes the effective totals.
                numDisplayWidth.Value = iSirina;
                numDisplayHeight.Value = iVisina;
            }
            else
            {
                // Shown for both a size mismatch and an unreadable unit, after any connection
                // messages.
                MessageBox.Show(sDisplaysDontHaveEqualResolutions, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bOK;

        }

        /// <summary>
        /// Removes spaces, then returns null for empty or odd-length text or any character that is
        /// not a hex digit. Otherwise each pair of digits becomes one byte, e.g. "0A ff" gives 10
        /// and 255.
        /// </summary>
        private byte[] HexStringToByteArray(string s)
        {
            s = s.Replace(" ", "");
            byte[] buffer = new byte[s.Length / 2];
            if (s == "" || s.Length % 2 != 0)
            {
                buffer = null;
            }
            else
            {
                Regex r = new Regex(@"^[A-Fa-f0-9]*$");
                if (r.IsMatch(s))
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
        #endregion

        private void CommunicationSplit_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Escape closes the dialog from any focused control.
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Opens the full colour picker preset to the current colour. Cancel leaves both the colour
        /// and the button unchanged.
        /// </summary>
        private void btnPixelColor_Click(object sender, EventArgs e)
        {
            ColorDialog diag = new ColorDialog();
            diag.Color = BojaPiksela;
            diag.AllowFullOpen = true;
            diag.FullOpen = true;
            if (diag.ShowDialog() == DialogResult.OK)
            {
                BojaPiksela = diag.Color;
                btnPixelColor.BackColor = BojaPiksela;
                // The stored colour is never pure black: 0,0,0 becomes 1,1,1, while the button
                // still shows the chosen black.
                if ((BojaPiksela.R == 0) && (BojaPiksela.G == 0) && (BojaPiksela.B == 0))
                {
                    BojaPiksela = Color.FromArgb(1, 1, 1);
                }
            }
        }

        private void numDisplayWidth_Validating(object sender, CancelEventArgs e)
        {
            // Rounds down to a multiple of 4, e.g. 130 becomes 128. The minimum of 4 keeps the
            // result at 4 or more.
            numDisplayWidth.Value = numDisplayWidth.Value - (numDisplayWidth.Value % 4);
        }

        private void cmbColorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Compares with the enum name, which matches the "RGB" combo item. The colour picker
            // is hidden for RGB because PamtiKonfiguraciju forces white there.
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
        /// InitializeComponent never assigns this container, so Dispose disposes only the base form
        /// and its controls.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private GroupBox gbDisplay;
        private Label lDisplayHeight;
        private Label lDisplayWidth;
        private GroupBox gbDisplayMatrix;
        private Label lNumHorizontal;
        private Label lNumVertical;
        private GroupBox gbEffectiveDisplay;
        private Label lNumofDisplaysDescription;
        private Label lNumofDisplays;
        private GroupBox gbEffectiveResolution;
        private Label lEffectiveDisplayHeight;
        private Label lEffectiveDisplayWidth;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// These numeric fields are public and can be set from outside before the dialog is shown;
        /// assigning them raises the same ValueChanged handlers.
        /// </summary>
        public NumericUpDown numDisplayHeight;
        public NumericUpDown numDisplayWidth;
        public NumericUpDown numHorizontal;
        public NumericUpDown numVertical;
        private Panel panelPreview;
        private GroupBox gbDisplayAddresses;
        private Button btnSearch;
        private Button btnGetFromDisplay;
        public CheckBox cbLoadFromLibrary;
        private Label lLoadFromLibrary;
        public NumericUpDown numFormatActivePanel;
        private Label lFormatActivePanel;
        private Label lPixelColor;
        private Label lDisplayCrossShape;
        public NumericUpDown numHorizontalSegmentsHeight;
        public NumericUpDown numVerticalSegmentsWidth;
        private Label lHorizontalSegmentsHeight;
        private Label lVerticalSegmentsWidth;
        public CheckBox cbOblikKrsta;
        public Button btnPixelColor;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel4;
        private FlowLayoutPanel flowLayoutPanel5;
        private FlowLayoutPanel flowLayoutPanel3;
        private FlowLayoutPanel flowLayoutPanel7;
        private FlowLayoutPanel flowLayoutPanel9;
        private FlowLayoutPanel flpPixelColor;
        private FlowLayoutPanel flowLayoutPanel6;
        private FlowLayoutPanel flowLayoutPanel11;
        private FlowLayoutPanel flowLayoutPanel10;
        private FlowLayoutPanel flowLayoutPanel12;
        private FlowLayoutPanel flowLayoutPanel13;
        private Label lColorType;
        /// <summary>
        /// A DropDownList holding BW, Grayscale and RGB. PamtiKonfiguraciju and GetFromDisplays
        /// compare its Text with these exact strings.
        /// </summary>
        public ComboBox cmbColorType;
        /// <summary>
        /// The effective totals are shown as text and parsed back into integers by
        /// PamtiKonfiguraciju.
        /// </summary>
        public Label labEffectiveDisplayHeight;
        public Label labEffectiveDisplayWidth;
        private GroupBox groupBox1;
        /// <summary>
        /// Public and editable. No items are added in this class, so its text comes from the caller
        /// or from the user.
        /// </summary>
        public ComboBox cmbHostIp;

        /// <summary>
        /// numDisplayWidth steps by 4 from 4, matching the Validating rounding, and both grid
        /// counts have a minimum of 1.
        /// </summary>
        private void InitializeComponent()
        {
            gbDisplay = new GroupBox();
            flowLayoutPanel13 = new FlowLayoutPanel();
            lColorType = new Label();
            cmbColorType = new ComboBox();
            flowLayoutPanel4 = new FlowLayoutPanel();
            lDisplayHeight = new Label();
            numDisplayHeight = new NumericUpDown();
            flowLayoutPanel7 = new FlowLayoutPanel();
            lHorizontalSegmentsHeight = new Label();
            numHorizontalSegmentsHeight = new NumericUpDown();
            flowLayoutPanel9 = new FlowLayoutPanel();
            lDisplayCrossShape = new Label();
            cbOblikKrsta = new CheckBox();
            flpPixelColor = new FlowLayoutPanel();
            lPixelColor = new Label();
            btnPixelColor = new Button();
            flowLayoutPanel6 = new FlowLayoutPanel();
            lVerticalSegmentsWidth = new Label();
            numVerticalSegmentsWidth = new NumericUpDown();
            flowLayoutPanel5 = new FlowLayoutPanel();
            lFormatActivePanel = new Label();
            numFormatActivePanel = new NumericUpDown();
            flowLayoutPanel3 = new FlowLayoutPanel();
            lDisplayWidth = new Label();
            numDisplayWidth = new NumericUpDown();
            btnGetFromDisplay = new Button();
            cbLoadFromLibrary = new CheckBox();
            lLoadFromLibrary = new Label();
            gbDisplayMatrix = new GroupBox();
            flowLayoutPanel1 = new FlowLayoutPanel();
            lNumVertical = new Label();
            numVertical = new NumericUpDown();
            flowLayoutPanel2 = new FlowLayoutPanel();
            lNumHorizontal = new Label();
            numHorizontal = new NumericUpDown();
            gbEffectiveDisplay = new GroupBox();
            gbEffectiveResolution = new GroupBox();
            flowLayoutPanel11 = new FlowLayoutPanel();
            lEffectiveDisplayWidth = new Label();
            labEffectiveDisplayWidth = new Label();
            flowLayoutPanel12 = new FlowLayoutPanel();
            lEffectiveDisplayHeight = new Label();
            labEffectiveDisplayHeight = new Label();
            flowLayoutPanel10 = new FlowLayoutPanel();
            lNumofDisplaysDescription = new Label();
            lNumofDisplays = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            panelPreview = new Panel();
            gbDisplayAddresses = new GroupBox();
            btnSearch = new Button();
            groupBox1 = new GroupBox();
            cmbHostIp = new ComboBox();
            gbDisplay.SuspendLayout();
            flowLayoutPanel13.SuspendLayout();
            flowLayoutPanel4.SuspendLayout();
            ((ISupportInitialize)numDisplayHeight).BeginInit();
            flowLayoutPanel7.SuspendLayout();
            ((ISupportInitialize)numHorizontalSegmentsHeight).BeginInit();
            flowLayoutPanel9.SuspendLayout();
            flpPixelColor.SuspendLayout();
            flowLayoutPanel6.SuspendLayout();
            ((ISupportInitialize)numVerticalSegmentsWidth).BeginInit();
            flowLayoutPanel5.SuspendLayout();
            ((ISupportInitialize)numFormatActivePanel).BeginInit();
            flowLayoutPanel3.SuspendLayout();
            ((ISupportInitialize)numDisplayWidth).BeginInit();
            gbDisplayMatrix.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)numVertical).BeginInit();
            flowLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)numHorizontal).BeginInit();
            gbEffectiveDisplay.SuspendLayout();
            gbEffectiveResolution.SuspendLayout();
            flowLayoutPanel11.SuspendLayout();
            flowLayoutPanel12.SuspendLayout();
            flowLayoutPanel10.SuspendLayout();
            gbDisplayAddresses.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // gbDisplay
            // 
            gbDisplay.Controls.Add(flowLayoutPanel13);
            gbDisplay.Controls.Add(flowLayoutPanel4);
            gbDisplay.Controls.Add(flowLayoutPanel7);
            gbDisplay.Controls.Add(flowLayoutPanel9);
            gbDisplay.Controls.Add(flpPixelColor);
            gbDisplay.Controls.Add(flowLayoutPanel6);
            gbDisplay.Controls.Add(flowLayoutPanel5);
            gbDisplay.Controls.Add(flowLayoutPanel3);
            gbDisplay.Controls.Add(btnGetFromDisplay);
            gbDisplay.Location = new Point(3, 2);
            gbDisplay.Name = "gbDisplay";
            gbDisplay.Size = new Size(240, 288);
            gbDisplay.TabIndex = 0;
            gbDisplay.TabStop = false;
            gbDisplay.Text = "Displays Resolution";
            // 
            // flowLayoutPanel13
            // 
            flowLayoutPanel13.Controls.Add(lColorType);
            flowLayoutPanel13.Controls.Add(cmbColorType);
            flowLayoutPanel13.Location = new Point(9, 224);
            flowLayoutPanel13.Name = "flowLayoutPanel13";
            flowLayoutPanel13.Size = new Size(225, 28);
            flowLayoutPanel13.TabIndex = 54;
            // 
            // lColorType
            // 
            lColorType.Location = new Point(3, 3);
            lColorType.Margin = new Padding(3, 3, 3, 0);
            lColorType.Name = "lColorType";
            lColorType.Size = new Size(116, 23);
            lColorType.TabIndex = 40;
            lColorType.Text = "Color Type:";
            // 
            // cmbColorType
            // 
            cmbColorType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbColorType.FormattingEnabled = true;
            cmbColorType.Items.AddRange(new object[] { "BW", "Grayscale", "RGB" });
            cmbColorType.Location = new Point(125, 3);
            cmbColorType.Name = "cmbColorType";
            cmbColorType.Size = new Size(94, 21);
            cmbColorType.TabIndex = 41;
            cmbColorType.SelectedIndexChanged += new EventHandler(cmbColorType_SelectedIndexChanged);
            // 
            // flowLayoutPanel4
            // 
            flowLayoutPanel4.Controls.Add(lDisplayHeight);
            flowLayoutPanel4.Controls.Add(numDisplayHeight);
            flowLayoutPanel4.Location = new Point(9, 47);
            flowLayoutPanel4.Name = "flowLayoutPanel4";
            flowLayoutPanel4.Size = new Size(225, 28);
            flowLayoutPanel4.TabIndex = 45;
            // 
            // lDisplayHeight
            // 
            lDisplayHeight.Location = new Point(3, 3);
            lDisplayHeight.Margin = new Padding(3, 3, 3, 0);
            lDisplayHeight.Name = "lDisplayHeight";
            lDisplayHeight.Size = new Size(135, 20);
            lDisplayHeight.TabIndex = 5;
            lDisplayHeight.Text = "Height (Pixels):";
            // 
            // numDisplayHeight
            // 
            numDisplayHeight.Location = new Point(144, 3);
            numDisplayHeight.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numDisplayHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numDisplayHeight.Name = "numDisplayHeight";
            numDisplayHeight.Size = new Size(75, 20);
            numDisplayHeight.TabIndex = 7;
            numDisplayHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            numDisplayHeight.ValueChanged += new EventHandler(numDisplayHeight_ValueChanged);
            // 
            // flowLayoutPanel7
            // 
            flowLayoutPanel7.Controls.Add(lHorizontalSegmentsHeight);
            flowLayoutPanel7.Controls.Add(numHorizontalSegmentsHeight);
            flowLayoutPanel7.Location = new Point(9, 137);
            flowLayoutPanel7.Name = "flowLayoutPanel7";
            flowLayoutPanel7.Size = new Size(225, 28);
            flowLayoutPanel7.TabIndex = 51;
            // 
            // lHorizontalSegmentsHeight
            // 
            lHorizontalSegmentsHeight.Location = new Point(3, 3);
            lHorizontalSegmentsHeight.Margin = new Padding(3, 3, 3, 0);
            lHorizontalSegmentsHeight.Name = "lHorizontalSegmentsHeight";
            lHorizontalSegmentsHeight.Size = new Size(170, 21);
            lHorizontalSegmentsHeight.TabIndex = 49;
            lHorizontalSegmentsHeight.Text = "Horizontal Segments Height:";
            // 
            // numHorizontalSegmentsHeight
            // 
            numHorizontalSegmentsHeight.Location = new Point(179, 3);
            numHorizontalSegmentsHeight.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numHorizontalSegmentsHeight.Name = "numHorizontalSegmentsHeight";
            numHorizontalSegmentsHeight.Size = new Size(39, 20);
            numHorizontalSegmentsHeight.TabIndex = 51;
            numHorizontalSegmentsHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // flowLayoutPanel9
            // 
            flowLayoutPanel9.Controls.Add(lDisplayCrossShape);
            flowLayoutPanel9.Controls.Add(cbOblikKrsta);
            flowLayoutPanel9.Location = new Point(9, 195);
            flowLayoutPanel9.Name = "flowLayoutPanel9";
            flowLayoutPanel9.Size = new Size(225, 28);
            flowLayoutPanel9.TabIndex = 53;
            // 
            // lDisplayCrossShape
            // 
            lDisplayCrossShape.Location = new Point(3, 3);
            lDisplayCrossShape.Margin = new Padding(3, 3, 3, 0);
            lDisplayCrossShape.Name = "lDisplayCrossShape";
            lDisplayCrossShape.Size = new Size(176, 23);
            lDisplayCrossShape.TabIndex = 48;
            lDisplayCrossShape.Text = "Display Cross Shape:";
            // 
            // cbOblikKrsta
            // 
            cbOblikKrsta.AutoSize = true;
            cbOblikKrsta.Location = new Point(185, 3);
            cbOblikKrsta.Name = "cbOblikKrsta";
            cbOblikKrsta.Size = new Size(15, 14);
            cbOblikKrsta.TabIndex = 46;
            cbOblikKrsta.UseVisualStyleBackColor = true;
            // 
            // flpPixelColor
            // 
            flpPixelColor.Controls.Add(lPixelColor);
            flpPixelColor.Controls.Add(btnPixelColor);
            flpPixelColor.Location = new Point(9, 166);
            flpPixelColor.Name = "flpPixelColor";
            flpPixelColor.Size = new Size(225, 28);
            flpPixelColor.TabIndex = 52;
            // 
            // lPixelColor
            // 
            lPixelColor.Location = new Point(3, 3);
            lPixelColor.Margin = new Padding(3, 3, 3, 0);
            lPixelColor.Name = "lPixelColor";
            lPixelColor.Size = new Size(170, 23);
            lPixelColor.TabIndex = 52;
            lPixelColor.Text = "Pixels Color:";
            // 
            // btnPixelColor
            // 
            btnPixelColor.Location = new Point(179, 3);
            btnPixelColor.Name = "btnPixelColor";
            btnPixelColor.Size = new Size(37, 23);
            btnPixelColor.TabIndex = 45;
            btnPixelColor.UseVisualStyleBackColor = true;
            btnPixelColor.Click += new EventHandler(btnPixelColor_Click);
            // 
            // flowLayoutPanel6
            // 
            flowLayoutPanel6.Controls.Add(lVerticalSegmentsWidth);
            flowLayoutPanel6.Controls.Add(numVerticalSegmentsWidth);
            flowLayoutPanel6.Location = new Point(9, 107);
            flowLayoutPanel6.Name = "flowLayoutPanel6";
            flowLayoutPanel6.Size = new Size(225, 28);
            flowLayoutPanel6.TabIndex = 47;
            // 
            // lVerticalSegmentsWidth
            // 
            lVerticalSegmentsWidth.Location = new Point(3, 3);
            lVerticalSegmentsWidth.Margin = new Padding(3, 3, 3, 0);
            lVerticalSegmentsWidth.Name = "lVerticalSegmentsWidth";
            lVerticalSegmentsWidth.Size = new Size(170, 20);
            lVerticalSegmentsWidth.TabIndex = 47;
            lVerticalSegmentsWidth.Text = "Vertical Segments Width:";
            // 
            // numVerticalSegmentsWidth
            // 
            numVerticalSegmentsWidth.Location = new Point(179, 3);
            numVerticalSegmentsWidth.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numVerticalSegmentsWidth.Name = "numVerticalSegmentsWidth";
            numVerticalSegmentsWidth.Size = new Size(39, 20);
            numVerticalSegmentsWidth.TabIndex = 50;
            numVerticalSegmentsWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // flowLayoutPanel5
            // 
            flowLayoutPanel5.Controls.Add(lFormatActivePanel);
            flowLayoutPanel5.Controls.Add(numFormatActivePanel);
            flowLayoutPanel5.Location = new Point(9, 77);
            flowLayoutPanel5.Name = "flowLayoutPanel5";
            flowLayoutPanel5.Size = new Size(225, 28);
            flowLayoutPanel5.TabIndex = 46;
            // 
            // lFormatActivePanel
            // 
            lFormatActivePanel.Location = new Point(3, 3);
            lFormatActivePanel.Margin = new Padding(3, 3, 3, 0);
            lFormatActivePanel.Name = "lFormatActivePanel";
            lFormatActivePanel.Size = new Size(170, 20);
            lFormatActivePanel.TabIndex = 38;
            lFormatActivePanel.Text = "Active Panel Format:";
            // 
            // numFormatActivePanel
            // 
            numFormatActivePanel.Location = new Point(179, 3);
            numFormatActivePanel.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
            numFormatActivePanel.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            numFormatActivePanel.Name = "numFormatActivePanel";
            numFormatActivePanel.Size = new Size(39, 20);
            numFormatActivePanel.TabIndex = 39;
            numFormatActivePanel.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // flowLayoutPanel3
            // 
            flowLayoutPanel3.Controls.Add(lDisplayWidth);
            flowLayoutPanel3.Controls.Add(numDisplayWidth);
            flowLayoutPanel3.Location = new Point(9, 17);
            flowLayoutPanel3.Name = "flowLayoutPanel3";
            flowLayoutPanel3.Size = new Size(225, 28);
            flowLayoutPanel3.TabIndex = 44;
            // 
            // lDisplayWidth
            // 
            lDisplayWidth.Location = new Point(3, 3);
            lDisplayWidth.Margin = new Padding(3, 3, 3, 0);
            lDisplayWidth.Name = "lDisplayWidth";
            lDisplayWidth.Size = new Size(135, 22);
            lDisplayWidth.TabIndex = 4;
            lDisplayWidth.Text = "Width (Pixels):";
            // 
            // numDisplayWidth
            // 
            numDisplayWidth.Increment = new decimal(new int[] { 4, 0, 0, 0 });
            numDisplayWidth.Location = new Point(144, 3);
            numDisplayWidth.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numDisplayWidth.Minimum = new decimal(new int[] { 4, 0, 0, 0 });
            numDisplayWidth.Name = "numDisplayWidth";
            numDisplayWidth.Size = new Size(75, 20);
            numDisplayWidth.TabIndex = 6;
            numDisplayWidth.Value = new decimal(new int[] { 4, 0, 0, 0 });
            numDisplayWidth.ValueChanged += new EventHandler(numDisplayWidth_ValueChanged);
            numDisplayWidth.Validating += new CancelEventHandler(numDisplayWidth_Validating);
            // 
            // btnGetFromDisplay
            // 
            btnGetFromDisplay.Location = new Point(40, 258);
            btnGetFromDisplay.Name = "btnGetFromDisplay";
            btnGetFromDisplay.Size = new Size(121, 23);
            btnGetFromDisplay.TabIndex = 34;
            btnGetFromDisplay.Text = "Get From Displays";
            btnGetFromDisplay.UseVisualStyleBackColor = true;
            btnGetFromDisplay.Click += new EventHandler(btnGetFromDisplay_Click);
            // 
            // cbLoadFromLibrary
            // 
            cbLoadFromLibrary.AutoSize = true;
            cbLoadFromLibrary.Location = new Point(351, 255);
            cbLoadFromLibrary.Name = "cbLoadFromLibrary";
            cbLoadFromLibrary.Size = new Size(15, 14);
            cbLoadFromLibrary.TabIndex = 41;
            cbLoadFromLibrary.UseVisualStyleBackColor = true;
            // 
            // lLoadFromLibrary
            // 
            lLoadFromLibrary.AutoSize = true;
            lLoadFromLibrary.Location = new Point(285, 239);
            lLoadFromLibrary.Name = "lLoadFromLibrary";
            lLoadFromLibrary.Size = new Size(140, 13);
            lLoadFromLibrary.TabIndex = 40;
            lLoadFromLibrary.Text = "Load All Media From Library:";
            // 
            // gbDisplayMatrix
            // 
            gbDisplayMatrix.Controls.Add(flowLayoutPanel1);
            gbDisplayMatrix.Controls.Add(flowLayoutPanel2);
            gbDisplayMatrix.Location = new Point(249, 2);
            gbDisplayMatrix.Name = "gbDisplayMatrix";
            gbDisplayMatrix.Size = new Size(210, 86);
            gbDisplayMatrix.TabIndex = 8;
            gbDisplayMatrix.TabStop = false;
            gbDisplayMatrix.Text = "Display Matrix";
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(lNumVertical);
            flowLayoutPanel1.Controls.Add(numVertical);
            flowLayoutPanel1.Location = new Point(9, 19);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(195, 28);
            flowLayoutPanel1.TabIndex = 42;
            // 
            // lNumVertical
            // 
            lNumVertical.Location = new Point(3, 3);
            lNumVertical.Margin = new Padding(3, 3, 3, 0);
            lNumVertical.Name = "lNumVertical";
            lNumVertical.Size = new Size(134, 23);
            lNumVertical.TabIndex = 4;
            lNumVertical.Text = "Vertical Displays:";
            // 
            // numVertical
            // 
            numVertical.Location = new Point(143, 3);
            numVertical.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numVertical.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numVertical.Name = "numVertical";
            numVertical.Size = new Size(41, 20);
            numVertical.TabIndex = 6;
            numVertical.Value = new decimal(new int[] { 1, 0, 0, 0 });
            numVertical.ValueChanged += new EventHandler(numVertical_ValueChanged);
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.Controls.Add(lNumHorizontal);
            flowLayoutPanel2.Controls.Add(numHorizontal);
            flowLayoutPanel2.Location = new Point(9, 48);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new Size(195, 28);
            flowLayoutPanel2.TabIndex = 43;
            // 
            // lNumHorizontal
            // 
            lNumHorizontal.Location = new Point(3, 3);
            lNumHorizontal.Margin = new Padding(3, 3, 3, 0);
            lNumHorizontal.Name = "lNumHorizontal";
            lNumHorizontal.Size = new Size(134, 20);
            lNumHorizontal.TabIndex = 5;
            lNumHorizontal.Text = "Horizontal Displays:";
            // 
            // numHorizontal
            // 
            numHorizontal.Location = new Point(143, 3);
            numHorizontal.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            numHorizontal.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numHorizontal.Name = "numHorizontal";
            numHorizontal.Size = new Size(41, 20);
            numHorizontal.TabIndex = 7;
            numHorizontal.Value = new decimal(new int[] { 1, 0, 0, 0 });
            numHorizontal.ValueChanged += new EventHandler(numHorizontal_ValueChanged);
            // 
            // gbEffectiveDisplay
            // 
            gbEffectiveDisplay.Controls.Add(gbEffectiveResolution);
            gbEffectiveDisplay.Controls.Add(flowLayoutPanel10);
            gbEffectiveDisplay.Location = new Point(3, 296);
            gbEffectiveDisplay.Name = "gbEffectiveDisplay";
            gbEffectiveDisplay.Size = new Size(363, 118);
            gbEffectiveDisplay.TabIndex = 9;
            gbEffectiveDisplay.TabStop = false;
            gbEffectiveDisplay.Text = "Effective display";
            // 
            // gbEffectiveResolution
            // 
            gbEffectiveResolution.Controls.Add(flowLayoutPanel11);
            gbEffectiveResolution.Controls.Add(flowLayoutPanel12);
            gbEffectiveResolution.Location = new Point(214, 19);
            gbEffectiveResolution.Name = "gbEffectiveResolution";
            gbEffectiveResolution.Size = new Size(132, 86);
            gbEffectiveResolution.TabIndex = 8;
            gbEffectiveResolution.TabStop = false;
            gbEffectiveResolution.Text = "Effective Resolution";
            // 
            // flowLayoutPanel11
            // 
            flowLayoutPanel11.Controls.Add(lEffectiveDisplayWidth);
            flowLayoutPanel11.Controls.Add(labEffectiveDisplayWidth);
            flowLayoutPanel11.Location = new Point(18, 19);
            flowLayoutPanel11.Name = "flowLayoutPanel11";
            flowLayoutPanel11.Size = new Size(96, 28);
            flowLayoutPanel11.TabIndex = 55;
            // 
            // lEffectiveDisplayWidth
            // 
            lEffectiveDisplayWidth.Location = new Point(3, 3);
            lEffectiveDisplayWidth.Margin = new Padding(3, 3, 3, 0);
            lEffectiveDisplayWidth.Name = "lEffectiveDisplayWidth";
            lEffectiveDisplayWidth.Size = new Size(41, 23);
            lEffectiveDisplayWidth.TabIndex = 4;
            lEffectiveDisplayWidth.Text = "Width:";
            // 
            // labEffectiveDisplayWidth
            // 
            labEffectiveDisplayWidth.Location = new Point(50, 3);
            labEffectiveDisplayWidth.Margin = new Padding(3, 3, 3, 0);
            labEffectiveDisplayWidth.Name = "labEffectiveDisplayWidth";
            labEffectiveDisplayWidth.Size = new Size(37, 23);
            labEffectiveDisplayWidth.TabIndex = 6;
            labEffectiveDisplayWidth.Text = "4";
            // 
            // flowLayoutPanel12
            // 
            flowLayoutPanel12.Controls.Add(lEffectiveDisplayHeight);
            flowLayoutPanel12.Controls.Add(labEffectiveDisplayHeight);
            flowLayoutPanel12.Location = new Point(18, 53);
            flowLayoutPanel12.Name = "flowLayoutPanel12";
            flowLayoutPanel12.Size = new Size(96, 28);
            flowLayoutPanel12.TabIndex = 56;
            // 
            // lEffectiveDisplayHeight
            // 
            lEffectiveDisplayHeight.Location = new Point(3, 3);
            lEffectiveDisplayHeight.Margin = new Padding(3, 3, 3, 0);
            lEffectiveDisplayHeight.Name = "lEffectiveDisplayHeight";
            lEffectiveDisplayHeight.Size = new Size(41, 23);
            lEffectiveDisplayHeight.TabIndex = 5;
            lEffectiveDisplayHeight.Text = "Height:";
            // 
            // labEffectiveDisplayHeight
            // 
            labEffectiveDisplayHeight.Location = new Point(50, 3);
            labEffectiveDisplayHeight.Margin = new Padding(3, 3, 3, 0);
            labEffectiveDisplayHeight.Name = "labEffectiveDisplayHeight";
            labEffectiveDisplayHeight.Size = new Size(37, 23);
            labEffectiveDisplayHeight.TabIndex = 7;
            labEffectiveDisplayHeight.Text = "1";
            // 
            // flowLayoutPanel10
            // 
            flowLayoutPanel10.Controls.Add(lNumofDisplaysDescription);
            flowLayoutPanel10.Controls.Add(lNumofDisplays);
            flowLayoutPanel10.Location = new Point(6, 45);
            flowLayoutPanel10.Name = "flowLayoutPanel10";
            flowLayoutPanel10.Size = new Size(195, 33);
            flowLayoutPanel10.TabIndex = 54;
            // 
            // lNumofDisplaysDescription
            // 
            lNumofDisplaysDescription.Location = new Point(3, 5);
            lNumofDisplaysDescription.Margin = new Padding(3, 5, 3, 0);
            lNumofDisplaysDescription.Name = "lNumofDisplaysDescription";
            lNumofDisplaysDescription.Size = new Size(130, 23);
            lNumofDisplaysDescription.TabIndex = 4;
            lNumofDisplaysDescription.Text = "Number of Displays:";
            // 
            // lNumofDisplays
            // 
            lNumofDisplays.BorderStyle = BorderStyle.FixedSingle;
            lNumofDisplays.Location = new Point(139, 5);
            lNumofDisplays.Margin = new Padding(3, 5, 3, 0);
            lNumofDisplays.Name = "lNumofDisplays";
            lNumofDisplays.Size = new Size(43, 23);
            lNumofDisplays.TabIndex = 9;
            lNumofDisplays.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnOK
            // 
            btnOK.Location = new Point(43, 420);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 11;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(170, 420);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 12;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // panelPreview
            // 
            panelPreview.AutoScroll = true;
            panelPreview.Dock = DockStyle.Fill;
            panelPreview.Location = new Point(3, 16);
            panelPreview.Name = "panelPreview";
            panelPreview.Size = new Size(479, 380);
            panelPreview.TabIndex = 13;
            // 
            // gbDisplayAddresses
            // 
            gbDisplayAddresses.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gbDisplayAddresses.Controls.Add(panelPreview);
            gbDisplayAddresses.Location = new Point(465, 2);
            gbDisplayAddresses.Name = "gbDisplayAddresses";
            gbDisplayAddresses.Size = new Size(485, 399);
            gbDisplayAddresses.TabIndex = 9;
            gbDisplayAddresses.TabStop = false;
            gbDisplayAddresses.Text = "Display Addresses";
            // 
            // btnSearch
            // 
            btnSearch.Location = new Point(288, 153);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(140, 25);
            btnSearch.TabIndex = 21;
            btnSearch.Text = "Search Displays";
            btnSearch.UseVisualStyleBackColor = true;
            btnSearch.Click += new EventHandler(btnSearch_Click);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(cmbHostIp);
            groupBox1.Location = new Point(252, 101);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(210, 46);
            groupBox1.TabIndex = 44;
            groupBox1.TabStop = false;
            groupBox1.Text = "Host IP address";
            // 
            // cmbHostIp
            // 
            cmbHostIp.FormattingEnabled = true;
            cmbHostIp.Location = new Point(12, 19);
            cmbHostIp.Name = "cmbHostIp";
            cmbHostIp.Size = new Size(178, 21);
            cmbHostIp.TabIndex = 0;
            // 
            // CommunicationSplit
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.WhiteSmoke;
            ClientSize = new Size(962, 448);
            Controls.Add(groupBox1);
            Controls.Add(cbLoadFromLibrary);
            Controls.Add(btnSearch);
            Controls.Add(lLoadFromLibrary);
            Controls.Add(gbDisplayAddresses);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(gbEffectiveDisplay);
            Controls.Add(gbDisplayMatrix);
            Controls.Add(gbDisplay);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            KeyPreview = true;
            Name = "CommunicationSplit";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Split Display Configuration";
            KeyDown += new KeyEventHandler(CommunicationSplit_KeyDown);
            gbDisplay.ResumeLayout(false);
            flowLayoutPanel13.ResumeLayout(false);
            flowLayoutPanel4.ResumeLayout(false);
            ((ISupportInitialize)numDisplayHeight).EndInit();
            flowLayoutPanel7.ResumeLayout(false);
            ((ISupportInitialize)numHorizontalSegmentsHeight).EndInit();
            flowLayoutPanel9.ResumeLayout(false);
            flowLayoutPanel9.PerformLayout();
            flpPixelColor.ResumeLayout(false);
            flowLayoutPanel6.ResumeLayout(false);
            ((ISupportInitialize)numVerticalSegmentsWidth).EndInit();
            flowLayoutPanel5.ResumeLayout(false);
            ((ISupportInitialize)numFormatActivePanel).EndInit();
            flowLayoutPanel3.ResumeLayout(false);
            ((ISupportInitialize)numDisplayWidth).EndInit();
            gbDisplayMatrix.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)numVertical).EndInit();
            flowLayoutPanel2.ResumeLayout(false);
            ((ISupportInitialize)numHorizontal).EndInit();
            gbEffectiveDisplay.ResumeLayout(false);
            gbEffectiveResolution.ResumeLayout(false);
            flowLayoutPanel11.ResumeLayout(false);
            flowLayoutPanel12.ResumeLayout(false);
            flowLayoutPanel10.ResumeLayout(false);
            gbDisplayAddresses.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
