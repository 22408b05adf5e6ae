/*
 * Runs a dialog for a split display built from a grid of identical units: the user sets unit pixel
 * size, columns and rows, segments, colour type and pixel colour, and picks one network address
 * per grid tile. Addresses come from a UDP broadcast search: SearchDevices gathers them,
 * OsveziIPAdrese copies them into sDeviceIPaddresses, and IscrtajDispleje offers them in one combo
 * box per tile. On OK or Get From Displays, UcitajAdreseizKonfiguracijeDispleja reads the boxes
 * back in column-major order and ProveriAdrese rejects repeats. GetFromDisplays then queries each
 * unit through Parametri, taking unit settings from the first unit and requiring equal sizes from
 * all of them. PamtiKonfiguraciju pushes the results into the MainForm held in mainform, which
 * must be assigned beforehand, and into saved settings, choosing a full or a light refresh from
 * what changed. Prevedi translates the controls and messages from INI files when the dialog is
 * created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using DisplayStudio2011.Properties;
using System.Text.RegularExpressions;

namespace DisplayStudio2011
{
    /// <summary>
    /// Dialog that edits the split-display layout and per-unit settings, reads them from the units
    /// on the network and writes the result into MainForm when OK succeeds.
    /// </summary>
    public class CommunicationSplit : Form
    {
        #region Inicijalizacija i deklaracije promenljivih

        // Definisanje propertija forme
        public bool bTRS;
        /// <summary>
        /// Editor form that PamtiKonfiguraciju reads and writes. The dialog never assigns it
        /// itself, so whoever creates the dialog must set it before OK can succeed, or the first
        /// mainform access fails.
        /// </summary>
        public MainForm mainform;
        /// <summary>
        /// Set by Prevedi from the Language key of the Settings section and then used to build the
        /// name of the language file that supplies the message strings.
        /// </summary>
        private string sLanguage;
        /// <summary>
        /// A new client is created by each SearchDevices call. It sends the broadcast request,
        /// reads the queued replies and is closed once the reply loop ends.
        /// </summary>
        private UdpClient udpSearch;
        /// <summary>
        /// Recomputed for every tile in IscrtajDispleje from the unit aspect ratio. All tiles in
        /// one grid share the same value because it depends only on the unit width and height.
        /// </summary>
        private int iPreviewHeight;
        /// <summary>
        /// Reset to 0 at the start of IscrtajDispleje and set to the column count at its end. The
        /// drawing loops start from this value, so it must be 0 while the grid is built.
        /// </summary>
        private int iKolone;
        /// <summary>
        /// Row counterpart of iKolone: 0 while the tiles are built, the row count afterwards.
        /// </summary>
        private int iRedovi;
        /// <summary>
        /// One address per grid tile in column-major order after
        /// UcitajAdreseizKonfiguracijeDispleja, or the raw search results after OsveziIPAdrese.
        /// Entries are null where a tile's box was empty, and PamtiKonfiguraciju copies the array
        /// into MainForm.
        /// </summary>
        public string[] sDeviceIPaddresses;
        /// <summary>
        /// Result of the last ProveriAdrese call; true means no two tiles share an address.
        /// </summary>
        private bool bDobreAdrese;
        /// <summary>
        /// Changed only by GetFromDisplays results. Edits to the grid or to the sizes made after a
        /// successful read do not reset it, so OK then saves without querying the units again.
        /// </summary>
        private bool bIsteRezolucije;
        /// <summary>
        /// Cleared at the start of every PamtiKonfiguraciju. It is set when sequencer mode is
        /// entered or the configuration name changes, and it forces the full refresh and keeps the
        /// sequencer lists from being preserved.
        /// </summary>
        private bool bSekvencerKonfiguracijaPromenjena;
        /// <summary>
        /// Stays -1 unless an RGB display reports a Sign CFG.
        /// </summary>
        public int iSignCFG = -1;

        /// <summary>
        /// English defaults for every message box. Prevedi overwrites each one whose key appears in
        /// the language file; strings without a key keep these values.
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
        private string sSequencerConfiguration = "Sequencer configuration";
        private string sSequencerConfigurationDontExist = "Sequencer configuration don't exist";
        private string sUsingSequencerConfiguration = "Using sequencer configuration";

        /// <summary>
        /// Search requests go out as a broadcast on port 1898. Receive overwrites RemoteIpEndPoint2
        /// with each sender.
        /// </summary>
        private IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Broadcast, 1898);
        private IPEndPoint RemoteIpEndPoint2 = new IPEndPoint(IPAddress.Any, 1898);
        /// <summary>
        /// Fixed tile width in pixels. Tiles are placed at multiples of this width plus 5 px of
        /// spacing.
        /// </summary>
        private int iPreviewWidth = 150;
        /// <summary>
        /// Filled by SearchDevices, with each IP listed once, and copied into sDeviceIPaddresses by
        /// OsveziIPAdrese.
        /// </summary>
        private List<string> sListIPaddresses = new List<string>();
        /// <summary>
        /// Starts true. GetFromDisplays sets it from the first unit's Large font support entry:
        /// true only for a positive integer, false when the entry is missing or not a positive
        /// number.
        /// </summary>
        public bool bWideFonts = true;
        /// <summary>
        /// Pixel colour chosen with the colour button or read from the first unit.
        /// PamtiKonfiguraciju compares it with the editor's colour by R, G and B to decide whether
        /// images need redrawing.
        /// </summary>
        public Color BojaPiksela = Color.White;
        /// <summary>
        /// Stays 1 unless the first unit reports SeqVersion. PamtiKonfiguraciju switches sequencer
        /// mode on for values of 2 or more.
        /// </summary>
        public decimal dSekvencerVerzija = 1;
        /// <summary>
        /// Trimmed Device type value from the first unit. It stays empty when no unit has reported
        /// one, and in that case it matches only an empty name in the editor's configuration list.
        /// </summary>
        public string sSekvencerKonfiguracijaIme = "";
        /// <summary>
        /// Colour depth and basic colour count from the first unit. The pairs 1/1, 8/1 and 24/3
        /// select BW, Grayscale and RGB in cmbColorType.
        /// </summary>
        public int iDubinaBoje = 1;
        public int iBrojOsnovnihBoja = 1;
        /// <summary>
        /// Defaults used when the displays do not report a frame period or ratio.
        /// </summary>
        public int iFramePeriod = 128;
        public int iFramePeriodRatio = 1;

        /// <summary>
        /// The controls are built before Prevedi runs, because Prevedi passes this.Controls to
        /// Prevod and sets this.Text.
        /// </summary>
        public CommunicationSplit()
        {
            InitializeComponent();
            Prevedi();
        }

        /// <summary>
        /// Reads the language and the identifier mode from Settings.ini next to the executable,
        /// hands the controls to Prevod, then loads the message strings from
        /// lng_&lt;language&gt;.ini. Each key is matched by exact name, and keys that match nothing
        /// are skipped. "???" is passed as the fallback to every lookup.
        /// </summary>
        private void Prevedi()
        {
            string sPodrazumevano = "???";
            string sFolder = Path.GetDirectoryName(Application.ExecutablePath);
            string sIniFajl = sFolder + "\\Settings.ini";
            GetCategories(sIniFajl);
            List<string> kljucevi = GetKeys(sIniFajl, "Settings");
            foreach (string kljuc in kljucevi)
            {
                // Language must be read before Identifiers in the order GetKeys returns them.
                // Otherwise Prevedi gets a null language.
                if (kljuc == "Language")
                {
                    sLanguage = GetIniFileString(sIniFajl, "Settings", kljuc, sPodrazumevano);
                }
                if (kljuc == "Identifiers")
                {
                    // A value of exactly "1" selects Identifikatori. Any other value, including
                    // the "???" fallback, calls Prevedi on Prevod with whatever sLanguage holds at
                    // that moment.
                    if (GetIniFileString(sIniFajl, "Settings", kljuc, sPodrazumevano) == "1")
                    {
                        Prevod prevodIdentifikatori = new Prevod();
                        prevodIdentifikatori.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(sLanguage, this.Controls);
                    }
                }
            }
            // Without a Language key sLanguage stays null and the path becomes "lng_.ini". Strings
            // with no key in that file keep their English defaults.
            sIniFajl = sFolder + "\\lng_" + sLanguage + ".ini";
            GetCategories(sIniFajl);
            kljucevi = GetKeys(sIniFajl, "Strings");
            foreach (string kljuc in kljucevi)
            {
                // Each key is compared against every known name in turn. The caption comes from
                // sSplitDisplayConfiguration; without that key the caption set in
                // InitializeComponent stays.
                if (kljuc == "sSplitDisplayConfiguration")
                {
                    this.Text = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sSuccess")
                {
                    sSuccess = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sError")
                {
                    sError = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sDisplayConfigurationCorrectlySet")
                {
                    sDisplayConfigurationCorrectlySet = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sDisplaysDontHaveEqualResolutions")
                {
                    sDisplaysDontHaveEqualResolutions = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sDisplaysCantHaveSameAddresses")
                {
                    sDisplaysCantHaveSameAddresses = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sDisplayResolutionIs")
                {
                    sDisplayResolutionIs = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sCantConnectToDisplay")
                {
                    sCantConnectToDisplay = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sNoParameters")
                {
                    sNoParameters = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sCantOpenSocket")
                {
                    sCantOpenSocket = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sNoActiveEthernetInterface")
                {
                    sNoActiveEthernetInterface = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sThisDeviceIsNOTDisplay")
                {
                    sThisDeviceIsNOTDisplay = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sWideFontsNotSupported")
                {
                    sWideFontsNotSupported = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sNotAllowed")
                {
                    sNotAllowed = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sSequencerConfiguration")
                {
                    sSequencerConfiguration = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sSequencerConfigurationDontExist")
                {
                    sSequencerConfigurationDontExist = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
                if (kljuc == "sUsingSequencerConfiguration")
                {
                    sUsingSequencerConfiguration = GetIniFileString(sIniFajl, "Strings", kljuc, sPodrazumevano);
                }
            }
        }

        #region INI Settings

        //Deklaracija funkcija
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode, EntryPoint = "GetPrivateProfileStringW", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode, EntryPoint = "WritePrivateProfileStringW", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Vraca imena svih kategorija iz INI fajla u listu
        /// </summary>
        /// <param name="iniFile">Putanja do nekog ini fajla</param>
        /// <returns></returns>
        private static List<string> GetCategories(string iniFile)
        {
            // A 65536-character buffer of spaces receives the section names. The result is read
            // back from the same string instance that was passed as lpReturnString.
            string ret_string = new string(' ', 65536);
            // Passing null for both section and key makes the call list every section name instead
            // of looking up a value.
            GetPrivateProfileString(null, null, null, ret_string, 65536, iniFile);
            string returned_string = ret_string;
            List<string> result = new List<string>(returned_string.Split('\0'));
            // The native call writes a NUL-separated list ending in a double NUL into ret_string,
            // padded with spaces. Splitting "A\0B\0\0   " gives ["A","B","","   "], and dropping
            // the last two leaves ["A","B"]. If Split yields fewer than two parts, RemoveRange
            // throws.
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// Vraca kljuceve u okviru odredjene kategorije
        /// </summary>
        /// <param name="iniFile">Putanja do ini fajla</param>
        /// <param name="category">Ime kategorije</param>
        /// <returns></returns>
        private static List<string> GetKeys(string iniFile, string category)
        {
            // Same pattern as GetCategories with a 32768-character buffer. A null key asks for
            // every key name in the given section, in file order.
            string ret_string = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, ret_string, 32768, iniFile);
            string returned_string = ret_string;
            List<string> result = new List<string>(returned_string.Split('\0'));
            // Drops the empty part after the double NUL and the space padding, as in
            // GetCategories. A section with keys A and B yields ["A","B"].
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// Vraca string vrednost, za neki kljuc u nekoj kategoriji
        /// </summary>
        /// <param name="iniFile">Putanja do ini fajla</param>
        /// <param name="category">Ime kategorije</param>
        /// <param name="key">Naziv kljuca za koji se uzima vrednost</param>
        /// <param name="defaultValue">Podrazumevana vrednost u slucaju da ne moze da se procita vrednost</param>
        /// <returns></returns>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            // The 1024-character buffer bounds the returned value length.
            string ret_string = new string(' ', 1024);
            // defaultValue is copied into the buffer when the key or the file is missing, so
            // callers get "???" rather than an empty string in that case.
            GetPrivateProfileString(category, key, defaultValue, ret_string, 1024, iniFile);
            string returned_string = ret_string;
            // Only the text before the first NUL is the value. The rest of the 1024-character
            // buffer is still space padding.
            return returned_string.Split('\0')[0];
        }

        #endregion

        // Definicija event handlera za Display height,Display width, displays matrix, display preview pri promeni------------------
        #region Preview event handleri
        private void numVertical_ValueChanged(object sender, EventArgs e)
        {
            // For example, a 128-pixel-wide unit with 3 units across gives an effective width of
            // 384.
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
            // The matrix changed, so every tile and combo box is rebuilt. Choices made in the old
            // boxes are lost unless they were read back into sDeviceIPaddresses first.
            IscrtajDispleje();

        }
        /// <summary>
        /// Same label updates as numVertical_ValueChanged, followed by a full rebuild of the
        /// preview tiles.
        /// </summary>
        private void numHorizontal_ValueChanged(object sender, EventArgs e)
        {
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
            IscrtajDispleje();
        }
        /// <summary>
        /// Unlike the matrix handlers, this does not redraw the preview, so tile proportions update
        /// on the next rebuild.
        /// </summary>
        private void numDisplayWidth_ValueChanged(object sender, EventArgs e)
        {
            lNumofDisplays.Text = (numVertical.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayWidth.Text = (numDisplayWidth.Value * numHorizontal.Value).ToString();
            labEffectiveDisplayHeight.Text = (numDisplayHeight.Value * numVertical.Value).ToString();
        }
        /// <summary>
        /// Like the width handler, this updates only the labels; the tiles keep their old
        /// proportions until a matrix change or a search redraws them.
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
        /// Builds one black tile per grid cell inside panelPreview, each holding a combo box with
        /// all known addresses and one preselected entry. It reads sDeviceIPaddresses but never
        /// writes it; UcitajAdreseizKonfiguracijeDispleja later turns the tiles back into the
        /// array.
        /// </summary>
        public void IscrtajDispleje()
        {

            // The preview is rebuilt from scratch each time, so earlier address choices are
            // replaced by the array contents.
            panelPreview.Controls.Clear();
            // The loops below start from iKolone and iRedovi, so both must be 0 here for every
            // column and row to be drawn.
            iKolone = 0;
            iRedovi = 0;

            // The outer loop walks columns and the inner loop rows, so tiles enter
            // panelPreview.Controls column by column.
            for (int i = iKolone; i < numHorizontal.Value; i++)
            {
                for (int j = iRedovi; j < numVertical.Value; j++)
                {
                    Panel panelDisplay = new Panel();
                    panelDisplay.BackColor = Color.Black;
                    // Tile height keeps the unit's aspect ratio at a fixed 150 px width. For a
                    // 128x32 unit, 150 / (128/32) = 37 px.
                    iPreviewHeight = (int) (iPreviewWidth /( (double)numDisplayWidth.Value / (double)numDisplayHeight.Value));
                    // Very flat units would give unusably thin tiles, so anything under 20 px is
                    // raised to 25 px.
                    if (iPreviewHeight < 20)
                    {
                        iPreviewHeight = 25;
                    }
                    // Every tile in one grid gets the same size, because the height depends only
                    // on the unit width and height.
                    panelDisplay.Size = new Size(iPreviewWidth, iPreviewHeight);
                    // Tiles are 5 px apart. For 128x32 units (37 px tiles), column 2, row 1 sits
                    // at (2*155, 1*42) = (310, 42).
                    panelDisplay.Location = new Point(i * (iPreviewWidth + 5), j * (iPreviewHeight + 5));
                  

                    // The box keeps the default drop-down style, but cmbDisplay_KeyPress discards
                    // typed characters, so its value comes from the address list or stays empty.
                    ComboBox cmbDisplay = new ComboBox();
                    cmbDisplay.BackColor = Color.Black;
                    cmbDisplay.ForeColor = Color.White;
                    // Assumes sDeviceIPaddresses is not null. Every box lists all known addresses.
                    for (int k = 0; k < sDeviceIPaddresses.Length; k++)
                    {
                        cmbDisplay.Items.Add(sDeviceIPaddresses[k]);
                    }
                    // This index must match the order UcitajAdreseizKonfiguracijeDispleja reads
                    // panelPreview.Controls back. Panels are added column by column, so with 3
                    // rows, column 1 row 2 is index 1*3+2 = 5.
                    int iIndex = i*(int)numVertical.Value +j;
                    if (iIndex < sDeviceIPaddresses.Length)
                    {
                        cmbDisplay.SelectedItem = sDeviceIPaddresses[iIndex];
                    }
                    else
                    {
                        // With no known addresses every box stays empty, and
                        // UcitajAdreseizKonfiguracijeDispleja stores null for each tile.
                        if (sDeviceIPaddresses.Length > 0)
                        {
                            // A unit with no address of its own gets the last address preselected.
                            // That repeats an address, so ProveriAdrese rejects the grid until the
                            // user changes it.
                            cmbDisplay.SelectedItem = sDeviceIPaddresses[sDeviceIPaddresses.Length - 1];
                        }
                    }
                    cmbDisplay.KeyPress += new KeyPressEventHandler(cmbDisplay_KeyPress);
                    cmbDisplay.Size = new Size(iPreviewWidth, iPreviewHeight/2);
                    cmbDisplay.Location = new Point(0, 0);

                    // The combo box is the tile's only child, which is why
                    // UcitajAdreseizKonfiguracijeDispleja can read it as Controls[0].
                    panelDisplay.Controls.Add(cmbDisplay);
                    panelPreview.Controls.Add(panelDisplay);
                }

            }
            // The next call resets both to 0 before its loops, so these values hold the drawn grid
            // size only between calls.
            iKolone = (int)numHorizontal.Value;
            iRedovi = (int)numVertical.Value;
        }
        private void cmbDisplay_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typed characters are discarded, so addresses are picked from the list.
            e.Handled = true;
        }
        #endregion

        #region OK & Groupbox Display Addresses
        /// <summary>
        /// Reads the grid addresses, rejects duplicates, and then either saves at once or queries
        /// the units first. The dialog closes only after PamtiKonfiguraciju has run; on any failure
        /// it stays open with the user's edits.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Pri pritisku OK-button          
            // 1. Prvo se uzimaju IP adrese u niz
            UcitajAdreseizKonfiguracijeDispleja();
            // 2. Zatim se proverava da li se neke adrese ponavljaju
            bDobreAdrese = ProveriAdrese();
            // 3. Ako nema ponavljajucih adresa
            if (bDobreAdrese == true)
            {
                // A successful "Get From Displays" earlier leaves bIsteRezolucije true, so OK
                // saves without querying the units again.
                if (bIsteRezolucije == true)
                {
                    PamtiKonfiguraciju();
                    this.Close();
                }
                else
                {
                    // Ako nisu jednake rezolucije
                    bIsteRezolucije = GetFromDisplays();
                    if (bIsteRezolucije)
                    {
                        PamtiKonfiguraciju();
                        // The effective-size labels shown here already reflect the unit size that
                        // GetFromDisplays wrote back into the numeric boxes.
                        MessageBox.Show(sDisplayResolutionIs + " " + labEffectiveDisplayWidth.Text + "x" + labEffectiveDisplayHeight.Text, sSuccess , MessageBoxButtons.OK, MessageBoxIcon.Asterisk); 
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show(sDisplaysDontHaveEqualResolutions, sError,MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // 3. Ako postoji adresa koja se ponavlja onda se ispisuje greska na ekran;
            else
            {
                MessageBox.Show(sDisplaysCantHaveSameAddresses, sError,MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Applies the dialog's values to MainForm and the saved settings. It refreshes only the
        /// parts whose values changed.
        /// </summary>
        private void PamtiKonfiguraciju()
        {
            //-------------------------------------------------------------------------------
            //Provera da li je promenjena sekvencerska konfiguracija
            bSekvencerKonfiguracijaPromenjena = false;
            // Set when the name reported by the display is found in the editor's list, whether or
            // not it differs from the current configuration.
            bool bSekvencerKonfiguracijaPostoji = false;
            // UcitajSekvencerKomande runs on every save, before the version decides whether
            // sequencer mode is on.
            mainform.UcitajSekvencerKomande();
            // The version is copied to the editor in both branches below, whether sequencer mode
            // ends up on or off.
            mainform.dSekvencerVerzija = dSekvencerVerzija;
            // A sequencer version of 2 or more turns sequencer mode on. A lower version turns it
            // off and removes the sequencer node and tab if they were present.
            if (dSekvencerVerzija >= 2)
            {
                // Entering sequencer mode for the first time adds the node and tab and counts as a
                // changed sequencer configuration.
                if (!mainform.bSekvencerMod) 
                {
                    mainform.UbaciSekvencerNodiTab();
                    mainform.PodesiTabTextBoxSekvencer();
                    bSekvencerKonfiguracijaPromenjena = true;
                }
                // Linear search with ordinal, case-sensitive string comparison. The first matching
                // name wins, and its index becomes the configuration index.
                for (int i = 0; i < mainform.listaImenaSekvencerskihKonfiguracija.Count; i++)
                {
                    if (sSekvencerKonfiguracijaIme == mainform.listaImenaSekvencerskihKonfiguracija[i])
                    {
                        // The editor switches configuration, and stores its index, only when the
                        // name reported by the display differs from the current one.
                        if (sSekvencerKonfiguracijaIme != mainform.sSekvencerKonfiguracijaIme)
                        {
                            //Upisuje da je promenjena sekvencerska konfiguracija 
                            bSekvencerKonfiguracijaPromenjena = true;
                            mainform.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                            mainform.iSekvencerKonfiguracija = i;

                        }
                        // The information box appears for every match, even when the configuration
                        // did not change.
                        bSekvencerKonfiguracijaPostoji = true;
                        // The owner form is TopMost so the message box shows above other windows.
                        Form poruka = new Form();
                        poruka.TopMost = true;
                        MessageBox.Show(poruka, sSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfiguration, MessageBoxButtons.OK,MessageBoxIcon.Information);
                        break; //>> izlazak iz FOR
                    }
                }
                // If the display's configuration name is not in the editor's list, the current
                // configuration stays in use and the user is warned.
                if (!bSekvencerKonfiguracijaPostoji) 
                {
                    Form poruka = new Form();
                    poruka.TopMost = true;
                    MessageBox.Show(poruka, sSequencerConfigurationDontExist + ": " + sSekvencerKonfiguracijaIme + ". " + sUsingSequencerConfiguration + ": " + mainform.sSekvencerKonfiguracijaIme, sSequencerConfigurationDontExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Reloads the sequencer configuration only after the name and index have been
                // updated, or after sequencer mode has just been entered.
                if (bSekvencerKonfiguracijaPromenjena)
                {
                    mainform.UcitajKonfiguracijuSekvencera();
                }
                // Set after the checks above, because the first-entry test needs the old value of
                // bSekvencerMod.
                mainform.bSekvencerMod = true;
                
            }
            else
            {
                // Only a form that was already in sequencer mode has the node and tab to remove.
                // Subprograms are removed from the list first, then the tab is disposed and the
                // tree node removed.
                if (mainform.bSekvencerMod)
                {
                    mainform.IzbaciSekvencerPodprogrameIzListe();
                    mainform.tabSequencer.Dispose();
                    mainform.tnSekvence.Remove();
                }
                mainform.bSekvencerMod = false;
            }


            //-------------------------------------------------------------------------------
            mainform.bWideFonts = bWideFonts;
            // This is only a warning; the unsupported setting is still stored and the dialog still
            // closes.
            if ((!bWideFonts) && (mainform.PostojiSirokiFont()))
            {
                MessageBox.Show(sWideFontsNotSupported, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The library checkbox is taken exactly as the user left it; no unit value feeds it.
            mainform.bLoadFromLibrary = cbLoadFromLibrary.Checked;
            // The format is stored in Settings here, but it is persisted only by the Save call
            // after the sizes, together with them.
            Settings.Default.FormatActivePanel = (int)numFormatActivePanel.Value;
            mainform.iFormatAktivnihPanela = (int)numFormatActivePanel.Value;
            mainform.iNumofHorizontalDisplays = (int)numHorizontal.Value;
            mainform.iNumofVerticalDisplays = (int)numVertical.Value;
            // For example, 3 units across by 2 down gives 6 units.
            mainform.iNumOfDisplays = (int)numHorizontal.Value * (int)numVertical.Value;
            // The editor gets its own copy of the address array, not a shared reference.
            mainform.sDeviceIPaddresses = new string[this.sDeviceIPaddresses.Length];
            sDeviceIPaddresses.CopyTo(mainform.sDeviceIPaddresses, 0);
            // The editor's current address is the first unit's, which is column 0, row 0 of the
            // grid.
            mainform.sCurrentIPAddress = sDeviceIPaddresses[0];
            // Set when the total resolution differs from the one saved in Settings. It is one of
            // the three triggers for the full refresh below.
            bool bUpisiKonfigDisplay = false;
            // A full refresh is triggered only when the total size changes. Per-unit size changes
            // that keep the same total only update the saved unit size.
            if ((Settings.Default.SirinaDispleja != int.Parse(labEffectiveDisplayWidth.Text)) || 
                (Settings.Default.VisinaDispleja != int.Parse(labEffectiveDisplayHeight.Text)))
            {
                // Example: 3 units of 128 across and 2 of 32 down give 384x64. If Settings held
                // 256x64 the width differs, so both totals are saved and a full refresh follows.
                // The labels parse as integers because they are always products of whole numbers.
                bUpisiKonfigDisplay = true;
                Settings.Default.SirinaDispleja = int.Parse(labEffectiveDisplayWidth.Text);
                Settings.Default.VisinaDispleja = int.Parse(labEffectiveDisplayHeight.Text);
            }
            // The per-unit size is saved on every OK, whether or not it changed.
            Settings.Default.SirinaDisplejaSplitJedinica = (int)numDisplayWidth.Value;
            Settings.Default.VisinaDisplejaSplitJedinica = (int)numDisplayHeight.Value;
            // One Save persists the panel format, the total size and the unit size together.
            Settings.Default.Save();

            // Both flags are raised together everywhere below, so either one alone decides whether
            // the light refresh runs.
            bool bSlikeiTekstUProjryQRcode = false;
            bool bPromeniBojuPikselaiOblikKrsta = false;
            // Only R, G and B are compared, so a change in alpha alone is not detected.
            if ((mainform.BojaPiksela.R != BojaPiksela.R)
                | (mainform.BojaPiksela.G != BojaPiksela.G)
                | (mainform.BojaPiksela.B != BojaPiksela.B))
            {
                // For an RGB colour type this value is replaced by white just below, after the
                // change flags are already set.
                mainform.BojaPiksela = BojaPiksela;
                bSlikeiTekstUProjryQRcode = true;
                bPromeniBojuPikselaiOblikKrsta = true;
            }
            // RGB displays always use white. This runs after the comparison above, so it does not
            // set the change flags.
            if (cmbColorType.Text == "RGB")
            {
                mainform.BojaPiksela = Color.FromArgb(255, 255, 255);
            }
            // The cross shape change is found by comparing with the editor's current flag, and the
            // new value is copied only when they differ.
            if ((mainform.bKrst != cbOblikKrsta.Checked))
            {
                mainform.bKrst = cbOblikKrsta.Checked;
                bSlikeiTekstUProjryQRcode = true;
                bPromeniBojuPikselaiOblikKrsta = true;
            }

            // Segment sizes are copied as whole numbers. For example, 8 and 0 still turn
            // segmentation on, while 0 and 0 turn it off.
            mainform.iSirinaSegmenta = (int)numVerticalSegmentsWidth.Value;
            mainform.iVisinaSegmenta = (int)numHorizontalSegmentsHeight.Value;

            // Segmentation is off only when both segment sizes are zero. One non-zero size is
            // enough to turn it on.
            if ((mainform.iSirinaSegmenta == 0) && (mainform.iVisinaSegmenta == 0))
            {
                mainform.bSegmentacijaDispleja = false;
            }
            else
            {
                mainform.bSegmentacijaDispleja = true;
            }
            // Set only when the saved colour type changes. It joins the resolution and sequencer
            // flags in the full-refresh test.
            bool bKonfigurCVetObojen = false;
            // Each type writes both the working values and the Ocitano values: BW 1/1, Grayscale
            // 8/1, RGB 24/3. Text matching none of the three, such as an empty selection, leaves
            // the editor's previous type and depths.
            if (cmbColorType.Text == MainForm.TipDispleja.BW.ToString())
            {
                mainform.tipdispleja = MainForm.TipDispleja.BW;
                mainform.iDubinaBoje = 1;
                mainform.iBrojOsnovnihBoja = 1;
                mainform.iDubinaBojeOcitano = 1;
                mainform.iBrojOsnovnihBojaOcitano = 1;
            }
            if (cmbColorType.Text == MainForm.TipDispleja.Grayscale.ToString())
            {
                mainform.tipdispleja = MainForm.TipDispleja.Grayscale;
                mainform.iDubinaBoje = 8;
                mainform.iBrojOsnovnihBoja = 1;
                mainform.iDubinaBojeOcitano = 8;
                mainform.iBrojOsnovnihBojaOcitano = 1;
            }
            if (cmbColorType.Text == MainForm.TipDispleja.RGB.ToString())
            {
                mainform.tipdispleja = MainForm.TipDispleja.RGB;
                mainform.iDubinaBoje = 24;
                mainform.iBrojOsnovnihBoja = 3;
                mainform.iDubinaBojeOcitano = 24;
                mainform.iBrojOsnovnihBojaOcitano = 3;
            }
            // The colour type is persisted, and UpisiDisplayColorType called, only when it differs
            // from the saved type.
            if (Settings.Default.TipDispleja != cmbColorType.Text)
            {
                // This Save is separate from the earlier one, so the colour type is persisted only
                // when it changes.
                Settings.Default.TipDispleja = cmbColorType.Text;
                Settings.Default.Save();
                bKonfigurCVetObojen = true;
                mainform.UpisiDisplayColorType();
            }
            // bTRS and iSignCFG are copied and UpisiTRSRGB runs on every save, even when the
            // colour type is not RGB.
            mainform.bTRS = this.bTRS;
            mainform.iSignCFG = this.iSignCFG;
            mainform.UpisiTRSRGB();
            // For RGB, the TRS configuration is loaded first when bTRS is set, and gamma
            // correction is recalculated after it.
            if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                if (mainform.bTRS)
                {
                    mainform.UcitajTRS_RGBKonfiguraciju();
                }
                mainform.RacunajGammaKorekciju();
            }

            // Changes to resolution, sequencer configuration or colour type need a full refresh
            // with the main loop stopped. Otherwise only pixel colour or cross shape changes
            // redraw images, in the else branch.
            if (bUpisiKonfigDisplay | bSekvencerKonfiguracijaPromenjena | bKonfigurCVetObojen)
            {
                // The main loop is stopped before OsveziZaNovuRezoluciju and restarted right after
                // it. The tree reselection and the active-panel table rebuild follow the restart.
                mainform.UgasiMainLoop();
                // The sequencer lists are kept through the refresh unless the sequencer
                // configuration itself changed. The flag is cleared straight after.
                if (!bSekvencerKonfiguracijaPromenjena)
                {
                    mainform.bNeBrisiSekvencerskeListe = true;
                }
                mainform.OsveziZaNovuRezoluciju();
                mainform.bNeBrisiSekvencerskeListe = false;
                mainform.UkljuciMainLoop();
                TreeNode TvNode = mainform.tvElements.SelectedNode;
                // Clearing the selection first makes the reassignment of the same node a real
                // selection change.
                mainform.tvElements.SelectedNode = null;
                mainform.tvElements.SelectedNode = TvNode;
                mainform.PripremiAktivniPaneliTabelu();
            }
            else
            {
                // The three Promeni calls run only when the pixel colour or the cross shape
                // differed from the editor's values; otherwise nothing is redrawn.
                if (bSlikeiTekstUProjryQRcode | bPromeniBojuPikselaiOblikKrsta)
                {
                    mainform.PromeniSlikeuLibrary();
                    mainform.PromeniBojuPikselaiOblikAnimacijePrelazi();
                    mainform.PromeniSlikeiTekstPaneleuProjektu();
                }
            }

            // Frame period and ratio are set just before WriteDisplaysConfiguration, which is the
            // last step.
            mainform.iFramePeriod = this.iFramePeriod;
            mainform.iFramePeriodRatio = this.iFramePeriodRatio;
            // WriteDisplaysConfiguration runs on every successful save, after either refresh
            // branch has finished.
            mainform.WriteDisplaysConfiguration();
        }
        /// <summary>
        /// Rebuilds sDeviceIPaddresses from the tiles in panelPreview.Controls order, which is the
        /// column-major order IscrtajDispleje added them in. The array length equals the tile
        /// count, so a grid larger than the search results yields more entries than addresses were
        /// found.
        /// </summary>
        private void UcitajAdreseizKonfiguracijeDispleja()
        {
            // A fresh string array starts with all entries null, which is what an empty box leaves
            // behind.
            sDeviceIPaddresses = new string[panelPreview.Controls.Count];
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                Panel displayPreviewPanel = (Panel)panelPreview.Controls[i];
                // Each child must be a Panel whose first control is the address ComboBox, as
                // IscrtajDispleje builds them. An empty box leaves a null entry in the array.
                ComboBox cmbDisplayIPaddress = (ComboBox)displayPreviewPanel.Controls[0];
                if (cmbDisplayIPaddress.Text.Length > 0)
                {
                    this.sDeviceIPaddresses[i] = cmbDisplayIPaddress.Text;
                }
            }
        }
        #endregion
        /// <summary>
        /// Closing this way skips PamtiKonfiguraciju, so MainForm and the saved settings are left
        /// as they were.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void numVertical_ValueChanged_1(object sender, EventArgs e)
        {

        }
        #region Serach Devices
        /// <summary>
        /// Found addresses replace the earlier list, and the grid is rebuilt with them in reply
        /// order.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // The search must finish before OsveziIPAdrese copies its list, and the copy must
            // happen before the grid is rebuilt from sDeviceIPaddresses.
            SearchDevices();
            OsveziIPAdrese();
            IscrtajDispleje();
        }

        /// <summary>
        /// Broadcasts a 20-byte request, waits, then drains the queued replies and turns each into
        /// a dotted IP string. Any exception, including a reply shorter than 20 bytes, shows the
        /// socket message; addresses added before the failure stay in the list.
        /// </summary>
        private void SearchDevices()
        {
            // Cleared first, so the search results replace earlier ones rather than adding to
            // them.
            sListIPaddresses.Clear();
            try
            {
                udpSearch = new UdpClient();
                // The same variable is later reassigned to each received reply.
                byte[] buffer = new byte[20];
                udpSearch.Send(buffer, buffer.Length, RemoteIpEndPoint);
                string returnData = string.Empty;
                string MACaddress = string.Empty;
                string IPaddress = string.Empty;
                string SubnetMask = string.Empty;
                string GatewayIP = string.Empty;
                byte[] temp = new byte[4];
                byte[] tempMask = new byte[4];
                byte[] gatewayIP = new byte[4];
                // Replies are collected only after this 300 ms wait. The loop ends as soon as
                // nothing is queued, so a reply arriving after the queue drains is not listed.
                System.Threading.Thread.Sleep(300);
                // The do-while tests Available after each Receive, so the first moment with
                // nothing queued ends the search.
                do
                {
                    if (udpSearch.Available > 0)
                    {
                        // Receive blocks until a datagram arrives, but the Available check above
                        // means one is already queued. RemoteIpEndPoint2 is overwritten with the
                        // sender.
                        buffer=udpSearch.Receive(ref RemoteIpEndPoint2);
                        // Hex text of the whole reply, used only to cut out the MAC.
                        returnData = ByteArrayToHexString(buffer);
                        // Reply layout as read here: bytes 8-11 are the IP, 12-15 the gateway and
                        // 16-19 the mask. A reply shorter than 20 bytes throws and ends up in the
                        // socket error message below.
                        temp[0] = buffer[8];
                        temp[1] = buffer[9];
                        temp[2] = buffer[10];
                        temp[3] = buffer[11];
                        gatewayIP[0] = buffer[12];
                        gatewayIP[1] = buffer[13];
                        gatewayIP[2] = buffer[14];
                        gatewayIP[3] = buffer[15];
                        tempMask[0] = buffer[16];
                        tempMask[1] = buffer[17];
                        tempMask[2] = buffer[18];
                        tempMask[3] = buffer[19];
                        // The hex string uses three characters per byte ("XX-"). Starting at index
                        // 6 and taking 17 characters covers bytes 2-7 as "XX-XX-XX-XX-XX-XX".
                        MACaddress = returnData.Substring(6, 17);
                        // returnData is reused for each converted address: IP, then mask, then
                        // gateway.
                        returnData = ByteArrayToDecimalAdressString(temp);
                        IPaddress = returnData;
                        returnData = ByteArrayToDecimalAdressString(tempMask);
                        SubnetMask = returnData;
                        returnData = ByteArrayToDecimalAdressString(gatewayIP);
                        GatewayIP = returnData;
                        // Only the dotted IP is stored in the list.
                        string DeviceDescription = IPaddress;
                        // Replies with an all-zero MAC are ignored. A repeated IP is listed once,
                        // in the order of first arrival.
                        if ((MACaddress != ("00-00-00-00-00-00")) && (!sListIPaddresses.Contains(DeviceDescription)))
                        {
                            this.sListIPaddresses.Add(DeviceDescription);
                        }
                    }
                } while (udpSearch.Available != 0);
                udpSearch.Close();
            }
            catch
            {
                MessageBox.Show(sCantOpenSocket, sError,MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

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
        /// Two hex digits plus a dash for every byte, including the last, in upper case.
        /// {0x0A,0xFF} gives "0A-FF-", so byte n starts at character 3n.
        /// </summary>
        private string ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, '-'));
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// An empty search gives an empty array, and the next grid then has empty boxes.
        /// </summary>
        private void OsveziIPAdrese()
        {
            // Addresses keep the order their replies arrived in.
            this.sDeviceIPaddresses = new string[this.sListIPaddresses.Count];
            for (int i = 0; i < this.sDeviceIPaddresses.Length; i++)
            {
                this.sDeviceIPaddresses[i] = this.sListIPaddresses[i].ToString();

            }
        }
        #endregion

        /// <summary>
        /// Runs the same address checks as OK, then queries the units without saving or closing. A
        /// successful read leaves bIsteRezolucije true, so a later OK saves without querying again.
        /// </summary>
        private void btnGetFromDisplay_Click(object sender, EventArgs e)
        {
            UcitajAdreseizKonfiguracijeDispleja();
            // 2. Zatim se proverava da li se neke adrese ponavljaju
            bDobreAdrese = ProveriAdrese();
            // 3. Ako nema ponavljajucih adresa
            if (bDobreAdrese == true)
            {
                bIsteRezolucije = GetFromDisplays();
                if (bIsteRezolucije)
                {
                    MessageBox.Show(sDisplayResolutionIs + " " + labEffectiveDisplayWidth.Text + "x" + labEffectiveDisplayHeight.Text, sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); 
                }
            }
            // 3. Ako postoji adresa koja se ponavlja onda se ispisuje greska na ekran;
            else
            {
                MessageBox.Show(sDisplaysCantHaveSameAddresses, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Compares every ordered pair, so n addresses cost n*(n-1) comparisons, and any equal pair
        /// gives false. Example: {A, B, A} fails at i=0, j=2.
        /// </summary>
        private bool ProveriAdrese()
        {
            bool bDobreAdrese = true;
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                for (int j = 0; j < sDeviceIPaddresses.Length; j++)
                {
                    // Two units with no address both hold null and compare equal, so they count as
                    // a duplicate. An empty or one-element array always passes.
                    if ((i != j) && (sDeviceIPaddresses[i] == sDeviceIPaddresses[j]))
                    {
                        // The loops keep running after a match, but the result is already fixed at
                        // false.
                        bDobreAdrese = false;
                    }
                }
            }
            return bDobreAdrese;
        }

        /// <summary>
        /// Reads the settings of every unit in grid order. Returns true only if all were reached
        /// and report the same width and height.
        /// </summary>
        private bool GetFromDisplays()
        {
            // Stays true until a unit cannot be reached, the first unit lacks a size, or a later
            // unit differs in size.
            bool bDobrePostavljanjeVrednosti = true;
            int iSirinaDispleja = 0;
            int iVisinaDispleja = 0;
            // Reference size taken from the first unit.
            int iDispSirinaPoredjenje = 0;
            int iDispVisinaPoredjenje = 0;
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                // A new Parametri is used per unit, and its address is set before OcitajParametre
                // is called.
                Parametri parametriIzTabele = new Parametri();
                parametriIzTabele.DeviceIPAddress = sDeviceIPaddresses[i];
                bool bDobrePokusaj = parametriIzTabele.OcitajParametre();
                if (bDobrePokusaj)
                {
                    // Only the first unit supplies the unit settings (fonts, panel format, size,
                    // segments, colour, cross shape, sequencer data). Later units are only checked
                    // for the same resolution.
                    if (i == 0)
                    {
                        // A missing entry counts as no wide font support.
                        if (parametriIzTabele.VrednostParametra("Large font support") != null)
                        {
                            int iVrednost;
                            // For example, "1" gives true, while "0" or "abc" gives false.
                            if (int.TryParse(parametriIzTabele.VrednostParametra("Large font support"), out iVrednost) && iVrednost > 0)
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
                        if (parametriIzTabele.VrednostParametra("Table:Active panels in CODE mem") != null)
                        {
                            // The entry's position is looked up first, so the value two positions
                            // after it can be read by index.
                            int iRedniBroj = parametriIzTabele.RedniBrojParametra("Table:Active panels in CODE mem");
                            // The format value is read two entries after the "Table:Active panels
                            // in CODE mem" entry. Values above 100 select format 3, anything else
                            // format 2, which matches the 2..3 range of numFormatActivePanel.
                            string sFormatAktivnogPaneasaTabele = parametriIzTabele.VrednostParametra(iRedniBroj + 2);
                            if (sFormatAktivnogPaneasaTabele != null)
                            {
                                int iFormat = 0;
                                bool bPostojiFormat = int.TryParse(sFormatAktivnogPaneasaTabele, out iFormat);
                                if (bPostojiFormat)
                                {
                                    if (iFormat > 100)
                                    {
                                        // For example, a table value of 120 selects format 3 and
                                        // 64 selects format 2.
                                        numFormatActivePanel.Value = 3;
                                    }
                                    else
                                    {
                                        numFormatActivePanel.Value = 2;
                                    }
                                }
                            }
                        }

                        // Both sizes must be present on the first unit. Otherwise it is treated as
                        // not a display and the loop stops before any later unit is read.
                        if (parametriIzTabele.VrednostParametra("Display width") != null &&
                            parametriIzTabele.VrednostParametra("Display height") != null)
                        {
                            // decimal.Parse throws on non-numeric text. A value outside 1..10000
                            // (4..10000 for width) makes NumericUpDown throw. Setting Value fires
                            // ValueChanged, which refreshes the effective-size labels.
                            numDisplayWidth.Value = decimal.Parse(parametriIzTabele.VrednostParametra("Display width"));
                            numDisplayHeight.Value = decimal.Parse(parametriIzTabele.VrednostParametra("Display height"));
                        }
                        else
                        {
                            MessageBox.Show(sThisDeviceIsNOTDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            bDobrePostavljanjeVrednosti = false;
                            break; //>> izlazak iz FOR
                        }

                        // Missing segment entries set the boxes to 0. When both are missing,
                        // PamtiKonfiguraciju turns segmentation off.
                        if (parametriIzTabele.VrednostParametra("Vertical segments width") != null)
                        {
                            numVerticalSegmentsWidth.Value = decimal.Parse(parametriIzTabele.VrednostParametra("Vertical segments width"));
                        }
                        else
                        {
                            numVerticalSegmentsWidth.Value = 0;
                        }

                        if (parametriIzTabele.VrednostParametra("Horizontal segments height") != null)
                        {
                            numHorizontalSegmentsHeight.Value = decimal.Parse(parametriIzTabele.VrednostParametra("Horizontal segments height"));
                        }
                        else
                        {
                            numHorizontalSegmentsHeight.Value = 0;
                        }

                        // Without this entry the dialog keeps its current BojaPiksela and button
                        // colour.
                        if (parametriIzTabele.VrednostParametra("Pixels color") != null)
                        {
                            string sStringBojaPiksela = parametriIzTabele.VrednostParametra("Pixels color");
                            byte[] bBajtoviBojaPiksela = HexStringToByteArray(sStringBojaPiksela);
                            // HexStringToByteArray returns null on odd-length or non-hex text.
                            // Fewer than three bytes also fails here, so the colour must be at
                            // least 6 hex digits.
                            BojaPiksela = Color.FromArgb(bBajtoviBojaPiksela[0], bBajtoviBojaPiksela[1], bBajtoviBojaPiksela[2]);
                            this.btnPixelColor.BackColor = BojaPiksela;
                        }

                        if (parametriIzTabele.VrednostParametra("Display cross shape") != null)
                        {
                            // Only exactly 1 checks the box. int.Parse throws on text that is not
                            // a number.
                            if (int.Parse(parametriIzTabele.VrednostParametra("Display cross shape")) == 1)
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

                        if (parametriIzTabele.VrednostParametra("SeqVersion") != null)
                        {
                            dSekvencerVerzija = 1;
                            string sVerzija = parametriIzTabele.VrednostParametra("SeqVersion");
                            if (sVerzija.Contains("."))
                            {
                                string veliki = sVerzija.Substring(0, sVerzija.IndexOf("."));
                                string mali = sVerzija.Substring(sVerzija.IndexOf(".") + 1);
                                // The part after the dot is divided by 10 per digit, so "2.3" gives
                                // 2 + 3/10 = 2.3. A version of 2 or more enables sequencer mode in
                                // PamtiKonfiguraciju.
                                dSekvencerVerzija = decimal.Parse(veliki) + decimal.Parse(mali) / (decimal)Math.Pow(10, mali.Length);
                            }
                            else
                            {
                                // A version without a dot is parsed whole; for example "3" gives
                                // 3.
                                dSekvencerVerzija = decimal.Parse(sVerzija);
                            }
                        }
                        else
                        {
                            dSekvencerVerzija = 1;
                        }

                        // When the entry is absent, the name from an earlier read, or the empty
                        // default, is kept.
                        if (parametriIzTabele.VrednostParametra("Device type", "Sequencer") != null)
                        {
                            sSekvencerKonfiguracijaIme = parametriIzTabele.VrednostParametra("Device type", "Sequencer");
                            sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme.Trim();
                        }
                        // When absent, the previous depth is kept, so an earlier read or the
                        // default 1 decides the colour type below.
                        if (parametriIzTabele.VrednostParametra("Color depth") != null)
                        {
                            iDubinaBoje = int.Parse(parametriIzTabele.VrednostParametra("Color depth"));
                        }
                        if (parametriIzTabele.VrednostParametra("Basic color number") != null)
                        {
                            iBrojOsnovnihBoja = int.Parse(parametriIzTabele.VrednostParametra("Basic color number"));
                        }
                        // Only these three depth/colour-count pairs change the colour type. Any
                        // other pair leaves the combo as it was. The pairs mirror the ones
                        // PamtiKonfiguraciju writes back.
                        if ((iDubinaBoje == 1) && (iBrojOsnovnihBoja == 1))
                        {
                            cmbColorType.Text = "BW";
                        }
                        if ((iDubinaBoje == 8) && (iBrojOsnovnihBoja == 1))
                        {
                            cmbColorType.Text = "Grayscale";
                        }
                        if ((iDubinaBoje == 24) && (iBrojOsnovnihBoja == 3))
                        {
                            cmbColorType.Text = "RGB";
                        }
                        
                    }
                    // Both size lookups run because of the non-short-circuit &. If a unit reports
                    // no size, the variables keep the previous unit's numbers and so pass the
                    // comparison.
                    if ((parametriIzTabele.VrednostParametra("Display width") != null) &
                       (parametriIzTabele.VrednostParametra("Display height") != null))
                    { iSirinaDispleja = int.Parse(parametriIzTabele.VrednostParametra("Display width"));
                    iVisinaDispleja = int.Parse(parametriIzTabele.VrednostParametra("Display height"));
                    }
                    //Za svaki sledeci ovde da ako nisu iste rezolucije da prekine korak petlje i kaze da nije dobro
                    if (i == 0)
                    {
                        // The first unit's size becomes the reference for every later unit.
                        iDispSirinaPoredjenje = iSirinaDispleja;
                        iDispVisinaPoredjenje = iVisinaDispleja;
                    }
                    // From the second unit on, each size is compared with the reference. The
                    // reference always equals the first unit's size, because a mismatch ends the
                    // loop.
                    if (i > 0)
                    {
                        // The first mismatch stops the loop. Units after it are neither contacted
                        // nor read.
                        if ((iSirinaDispleja != iDispSirinaPoredjenje) || (iVisinaDispleja != iDispVisinaPoredjenje))
                        {
                            bDobrePostavljanjeVrednosti = false;
                            break;
                        }

                        else
                        {
                            iDispSirinaPoredjenje = iSirinaDispleja;
                            iDispVisinaPoredjenje = iVisinaDispleja;
                        }
                    }
                    
                    // Frame period, ratio and Sign CFG are read from every unit that passes, so
                    // the last unit read wins.
                    if (parametriIzTabele.VrednostParametra("Frame period") != null)
                    {
                        // A unit without Frame period leaves the value from an earlier unit, or
                        // the default 128.
                        iFramePeriod = int.Parse(parametriIzTabele.VrednostParametra("Frame period"));
                    }
                    if (parametriIzTabele.VrednostParametra("Frame period ratio") != null)
                    {
                        iFramePeriodRatio = int.Parse(parametriIzTabele.VrednostParametra("Frame period ratio"));
                    }
                    // cmbColorType was set from the first unit's pair in this call, or keeps its
                    // earlier selection when that pair matched none of the three.
                    if (parametriIzTabele.VrednostParametra("Sign CFG") != null)
                    {
                        // Sign CFG is taken only when the colour type, already set from the first
                        // unit, is RGB. bTRS is only ever set to true here, never cleared.
                        if (cmbColorType.Text == MainForm.TipDispleja.RGB.ToString())
                        {
                            iSignCFG = int.Parse(parametriIzTabele.VrednostParametra("Sign CFG"));
                            bTRS = true;
                        }
                    }

                }
                else
                {
                    // The failing unit's address is named first. Then each cause flag set on the
                    // Parametri instance adds its own message box.
                    MessageBox.Show(sCantConnectToDisplay + " " + sDeviceIPaddresses[i], sError,MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    if (parametriIzTabele.bNoParameters)
                    {
                        MessageBox.Show(sNoParameters, sError,MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    if (parametriIzTabele.bCantOpenSocket)
                    {
                        MessageBox.Show(sCantOpenSocket, sError,MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    if (parametriIzTabele.bNoActiveEthernetInterface)
                    {
                        MessageBox.Show(sNoActiveEthernetInterface, sError,MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    // Any unreachable unit stops the loop. The "not equal resolutions" message
                    // below is then shown as well, after the connection messages.
                    bDobrePostavljanjeVrednosti = false;
                    break; //>> izlazak iz FOR
                }
            }
            if (bDobrePostavljanjeVrednosti == true)
            {
                // On success all units share the first unit's size, which is written back here.
                numDisplayWidth.Value = iSirinaDispleja;
                numDisplayHeight.Value = iVisinaDispleja;
            }
            else
            {
                MessageBox.Show(sDisplaysDontHaveEqualResolutions, sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return (bDobrePostavljanjeVrednosti);
        }

        private byte[] HexStringToByteArray(string s)
        {
            // Spaces are ignored, so "FF 80 00" gives {255,128,0}. Empty, odd-length or non-hex
            // input returns null.
            s = s.Replace(" ", "");
            // Allocated before the checks. An odd length rounds down here, but that buffer is then
            // dropped in favour of null.
            byte[] buffer = new byte[s.Length / 2];
            if ((s == "") || (s.Length % 2 != 0))
            {
                buffer = null;
            }
            else
            {
                // The pattern admits only hex digits; empty input was already ruled out by the
                // length check above.
                Regex r = new Regex(@"^[A-Fa-f0-9]*$");
                if (r.IsMatch(s))
                {
                    // Each pair of characters becomes one byte, so "1A" gives 26.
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
        /// KeyPreview is on, so Escape reaches the form even when a child control has focus.
        /// Modifier keys change KeyData, so Shift+Escape does not close the dialog.
        /// </summary>
        private void CommunicationSplit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
                this.Close();
        }

        /// <summary>
        /// The picker opens on the current colour. Cancelling it changes neither BojaPiksela nor
        /// the button.
        /// </summary>
        private void btnPixelColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            dlg.Color = BojaPiksela;
            dlg.AllowFullOpen = true;
            dlg.FullOpen = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.BojaPiksela = dlg.Color;
                // The button shows the colour as picked, before black is replaced below.
                this.btnPixelColor.BackColor = BojaPiksela;
                //Za crnu boju se postavlja boja koja je skoroCrna ali svetlija da bi se mogao odabrati AllOf(тоже он что и All off в нашем проге)
                if ((BojaPiksela.R == 0) && (BojaPiksela.G == 0) && (BojaPiksela.B == 0))
                {
                    BojaPiksela = Color.FromArgb(1,1,1);
                }
            }
        }

        private void numDisplayWidth_Validating(object sender, CancelEventArgs e)
        {
            // Rounds down to a multiple of 4, matching the increment and minimum of 4; for example
            // 130 becomes 128.
            numDisplayWidth.Value -= numDisplayWidth.Value % 4;
        }
        #endregion

        /// <summary>
        /// Fires when the user picks a type and also when GetFromDisplays sets the Text to a
        /// different listed item.
        /// </summary>
        private void cmbColorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The colour row is hidden for RGB because PamtiKonfiguraciju forces white for that
            // type.
            if (cmbColorType.Text == MainForm.TipDispleja.RGB.ToString())
            {
                flpPixelColor.Visible = false;
            }
            else
            {
                flpPixelColor.Visible = true;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// No code here assigns it, so Dispose releases it only when it has been set.
        /// </summary>
        private IContainer components = null;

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
        /// These numeric boxes are public, so code outside the dialog can read or preset the unit
        /// size and grid before showing it.
        /// </summary>
        public NumericUpDown numDisplayHeight;
        public NumericUpDown numDisplayWidth;
        public NumericUpDown numHorizontal;
        public NumericUpDown numVertical;
        /// <summary>
        /// Holds only the tiles built by IscrtajDispleje. The order of its children defines the
        /// order of the address array.
        /// </summary>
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
        /// <summary>
        /// Hidden by cmbColorType_SelectedIndexChanged when RGB is selected.
        /// </summary>
        private FlowLayoutPanel flpPixelColor;
        private FlowLayoutPanel flowLayoutPanel6;
        private FlowLayoutPanel flowLayoutPanel11;
        private FlowLayoutPanel flowLayoutPanel10;
        private FlowLayoutPanel flowLayoutPanel12;
        private FlowLayoutPanel flowLayoutPanel13;
        private Label lColorType;
        /// <summary>
        /// DropDownList with the items BW, Grayscale and RGB. The code compares its Text both with
        /// these literals and with MainForm.TipDispleja names.
        /// </summary>
        public ComboBox cmbColorType;
        /// <summary>
        /// PamtiKonfiguraciju parses this text with int.Parse, so it must always hold a plain
        /// integer, as the ValueChanged handlers write it.
        /// </summary>
        public Label labEffectiveDisplayHeight;
        public Label labEffectiveDisplayWidth;

        /// <summary>
        /// Disposes the designer container when present, then lets the base form release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls. The ranges set here bound every value GetFromDisplays writes:
        /// unit width 4..10000 in steps of 4, height 1..10000, panel format 2..3, grid counts
        /// 1..10000 and segments 0..10000. A value outside its range makes the NumericUpDown throw.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbDisplay = new GroupBox();
            this.flowLayoutPanel13 = new FlowLayoutPanel();
            this.lColorType = new Label();
            this.cmbColorType = new ComboBox();
            this.flowLayoutPanel4 = new FlowLayoutPanel();
            this.lDisplayHeight = new Label();
            this.numDisplayHeight = new NumericUpDown();
            this.flowLayoutPanel7 = new FlowLayoutPanel();
            this.lHorizontalSegmentsHeight = new Label();
            this.numHorizontalSegmentsHeight = new NumericUpDown();
            this.flowLayoutPanel9 = new FlowLayoutPanel();
            this.lDisplayCrossShape = new Label();
            this.cbOblikKrsta = new CheckBox();
            this.flpPixelColor = new FlowLayoutPanel();
            this.lPixelColor = new Label();
            this.btnPixelColor = new Button();
            this.flowLayoutPanel6 = new FlowLayoutPanel();
            this.lVerticalSegmentsWidth = new Label();
            this.numVerticalSegmentsWidth = new NumericUpDown();
            this.flowLayoutPanel5 = new FlowLayoutPanel();
            this.lFormatActivePanel = new Label();
            this.numFormatActivePanel = new NumericUpDown();
            this.flowLayoutPanel3 = new FlowLayoutPanel();
            this.lDisplayWidth = new Label();
            this.numDisplayWidth = new NumericUpDown();
            this.btnGetFromDisplay = new Button();
            this.cbLoadFromLibrary = new CheckBox();
            this.lLoadFromLibrary = new Label();
            this.gbDisplayMatrix = new GroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.lNumVertical = new Label();
            this.numVertical = new NumericUpDown();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.lNumHorizontal = new Label();
            this.numHorizontal = new NumericUpDown();
            this.gbEffectiveDisplay = new GroupBox();
            this.gbEffectiveResolution = new GroupBox();
            this.flowLayoutPanel11 = new FlowLayoutPanel();
            this.lEffectiveDisplayWidth = new Label();
            this.labEffectiveDisplayWidth = new Label();
            this.flowLayoutPanel12 = new FlowLayoutPanel();
            this.lEffectiveDisplayHeight = new Label();
            this.labEffectiveDisplayHeight = new Label();
            this.flowLayoutPanel10 = new FlowLayoutPanel();
            this.lNumofDisplaysDescription = new Label();
            this.lNumofDisplays = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.panelPreview = new Panel();
            this.gbDisplayAddresses = new GroupBox();
            this.btnSearch = new Button();
            this.gbDisplay.SuspendLayout();
            this.flowLayoutPanel13.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            ((ISupportInitialize)(this.numDisplayHeight)).BeginInit();
            this.flowLayoutPanel7.SuspendLayout();
            ((ISupportInitialize)(this.numHorizontalSegmentsHeight)).BeginInit();
            this.flowLayoutPanel9.SuspendLayout();
            this.flpPixelColor.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            ((ISupportInitialize)(this.numVerticalSegmentsWidth)).BeginInit();
            this.flowLayoutPanel5.SuspendLayout();
            ((ISupportInitialize)(this.numFormatActivePanel)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            ((ISupportInitialize)(this.numDisplayWidth)).BeginInit();
            this.gbDisplayMatrix.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.numVertical)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)(this.numHorizontal)).BeginInit();
            this.gbEffectiveDisplay.SuspendLayout();
            this.gbEffectiveResolution.SuspendLayout();
            this.flowLayoutPanel11.SuspendLayout();
            this.flowLayoutPanel12.SuspendLayout();
            this.flowLayoutPanel10.SuspendLayout();
            this.gbDisplayAddresses.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDisplay
            // 
            this.gbDisplay.Controls.Add(this.flowLayoutPanel13);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel4);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel7);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel9);
            this.gbDisplay.Controls.Add(this.flpPixelColor);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel6);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel5);
            this.gbDisplay.Controls.Add(this.flowLayoutPanel3);
            this.gbDisplay.Controls.Add(this.btnGetFromDisplay);
            this.gbDisplay.Location = new Point(3, 2);
            this.gbDisplay.Name = "gbDisplay";
            this.gbDisplay.Size = new Size(240, 288);
            this.gbDisplay.TabIndex = 0;
            this.gbDisplay.TabStop = false;
            this.gbDisplay.Text = "Displays Resolution";
            // 
            // flowLayoutPanel13
            // 
            this.flowLayoutPanel13.Controls.Add(this.lColorType);
            this.flowLayoutPanel13.Controls.Add(this.cmbColorType);
            this.flowLayoutPanel13.Location = new Point(9, 224);
            this.flowLayoutPanel13.Name = "flowLayoutPanel13";
            this.flowLayoutPanel13.Size = new Size(225, 28);
            this.flowLayoutPanel13.TabIndex = 54;
            // 
            // lColorType
            // 
            this.lColorType.Location = new Point(3, 3);
            this.lColorType.Margin = new Padding(3, 3, 3, 0);
            this.lColorType.Name = "lColorType";
            this.lColorType.Size = new Size(116, 23);
            this.lColorType.TabIndex = 40;
            this.lColorType.Text = "Color Type:";
            // 
            // cmbColorType
            // 
            this.cmbColorType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbColorType.FormattingEnabled = true;
            this.cmbColorType.Items.AddRange(new object[] {
            "BW",
            "Grayscale",
            "RGB"});
            this.cmbColorType.Location = new Point(125, 3);
            this.cmbColorType.Name = "cmbColorType";
            this.cmbColorType.Size = new Size(94, 21);
            this.cmbColorType.TabIndex = 41;
            this.cmbColorType.SelectedIndexChanged += new EventHandler(this.cmbColorType_SelectedIndexChanged);
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.lDisplayHeight);
            this.flowLayoutPanel4.Controls.Add(this.numDisplayHeight);
            this.flowLayoutPanel4.Location = new Point(9, 47);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new Size(225, 28);
            this.flowLayoutPanel4.TabIndex = 45;
            // 
            // lDisplayHeight
            // 
            this.lDisplayHeight.Location = new Point(3, 3);
            this.lDisplayHeight.Margin = new Padding(3, 3, 3, 0);
            this.lDisplayHeight.Name = "lDisplayHeight";
            this.lDisplayHeight.Size = new Size(135, 20);
            this.lDisplayHeight.TabIndex = 5;
            this.lDisplayHeight.Text = "Height (Pixels):";
            // 
            // numDisplayHeight
            // 
            this.numDisplayHeight.Location = new Point(144, 3);
            this.numDisplayHeight.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numDisplayHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numDisplayHeight.Name = "numDisplayHeight";
            this.numDisplayHeight.Size = new Size(75, 20);
            this.numDisplayHeight.TabIndex = 7;
            this.numDisplayHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numDisplayHeight.ValueChanged += new EventHandler(this.numDisplayHeight_ValueChanged);
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.Controls.Add(this.lHorizontalSegmentsHeight);
            this.flowLayoutPanel7.Controls.Add(this.numHorizontalSegmentsHeight);
            this.flowLayoutPanel7.Location = new Point(9, 137);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new Size(225, 28);
            this.flowLayoutPanel7.TabIndex = 51;
            // 
            // lHorizontalSegmentsHeight
            // 
            this.lHorizontalSegmentsHeight.Location = new Point(3, 3);
            this.lHorizontalSegmentsHeight.Margin = new Padding(3, 3, 3, 0);
            this.lHorizontalSegmentsHeight.Name = "lHorizontalSegmentsHeight";
            this.lHorizontalSegmentsHeight.Size = new Size(170, 21);
            this.lHorizontalSegmentsHeight.TabIndex = 49;
            this.lHorizontalSegmentsHeight.Text = "Horizontal Segments Height:";
            // 
            // numHorizontalSegmentsHeight
            // 
            this.numHorizontalSegmentsHeight.Location = new Point(179, 3);
            this.numHorizontalSegmentsHeight.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numHorizontalSegmentsHeight.Name = "numHorizontalSegmentsHeight";
            this.numHorizontalSegmentsHeight.Size = new Size(39, 20);
            this.numHorizontalSegmentsHeight.TabIndex = 51;
            this.numHorizontalSegmentsHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // flowLayoutPanel9
            // 
            this.flowLayoutPanel9.Controls.Add(this.lDisplayCrossShape);
            this.flowLayoutPanel9.Controls.Add(this.cbOblikKrsta);
            this.flowLayoutPanel9.Location = new Point(9, 195);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.flowLayoutPanel9.Size = new Size(225, 28);
            this.flowLayoutPanel9.TabIndex = 53;
            // 
            // lDisplayCrossShape
            // 
            this.lDisplayCrossShape.Location = new Point(3, 3);
            this.lDisplayCrossShape.Margin = new Padding(3, 3, 3, 0);
            this.lDisplayCrossShape.Name = "lDisplayCrossShape";
            this.lDisplayCrossShape.Size = new Size(176, 23);
            this.lDisplayCrossShape.TabIndex = 48;
            this.lDisplayCrossShape.Text = "Display Cross Shape:";
            // 
            // cbOblikKrsta
            // 
            this.cbOblikKrsta.AutoSize = true;
            this.cbOblikKrsta.Location = new Point(185, 3);
            this.cbOblikKrsta.Name = "cbOblikKrsta";
            this.cbOblikKrsta.Size = new Size(15, 14);
            this.cbOblikKrsta.TabIndex = 46;
            this.cbOblikKrsta.UseVisualStyleBackColor = true;
            // 
            // flpPixelColor
            // 
            this.flpPixelColor.Controls.Add(this.lPixelColor);
            this.flpPixelColor.Controls.Add(this.btnPixelColor);
            this.flpPixelColor.Location = new Point(9, 166);
            this.flpPixelColor.Name = "flpPixelColor";
            this.flpPixelColor.Size = new Size(225, 28);
            this.flpPixelColor.TabIndex = 52;
            // 
            // lPixelColor
            // 
            this.lPixelColor.Location = new Point(3, 3);
            this.lPixelColor.Margin = new Padding(3, 3, 3, 0);
            this.lPixelColor.Name = "lPixelColor";
            this.lPixelColor.Size = new Size(170, 23);
            this.lPixelColor.TabIndex = 52;
            this.lPixelColor.Text = "Pixels Color:";
            // 
            // btnPixelColor
            // 
            this.btnPixelColor.Location = new Point(179, 3);
            this.btnPixelColor.Name = "btnPixelColor";
            this.btnPixelColor.Size = new Size(37, 23);
            this.btnPixelColor.TabIndex = 45;
            this.btnPixelColor.UseVisualStyleBackColor = true;
            this.btnPixelColor.Click += new EventHandler(this.btnPixelColor_Click);
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.Controls.Add(this.lVerticalSegmentsWidth);
            this.flowLayoutPanel6.Controls.Add(this.numVerticalSegmentsWidth);
            this.flowLayoutPanel6.Location = new Point(9, 107);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new Size(225, 28);
            this.flowLayoutPanel6.TabIndex = 47;
            // 
            // lVerticalSegmentsWidth
            // 
            this.lVerticalSegmentsWidth.Location = new Point(3, 3);
            this.lVerticalSegmentsWidth.Margin = new Padding(3, 3, 3, 0);
            this.lVerticalSegmentsWidth.Name = "lVerticalSegmentsWidth";
            this.lVerticalSegmentsWidth.Size = new Size(170, 20);
            this.lVerticalSegmentsWidth.TabIndex = 47;
            this.lVerticalSegmentsWidth.Text = "Vertical Segments Width:";
            // 
            // numVerticalSegmentsWidth
            // 
            this.numVerticalSegmentsWidth.Location = new Point(179, 3);
            this.numVerticalSegmentsWidth.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numVerticalSegmentsWidth.Name = "numVerticalSegmentsWidth";
            this.numVerticalSegmentsWidth.Size = new Size(39, 20);
            this.numVerticalSegmentsWidth.TabIndex = 50;
            this.numVerticalSegmentsWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.lFormatActivePanel);
            this.flowLayoutPanel5.Controls.Add(this.numFormatActivePanel);
            this.flowLayoutPanel5.Location = new Point(9, 77);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new Size(225, 28);
            this.flowLayoutPanel5.TabIndex = 46;
            // 
            // lFormatActivePanel
            // 
            this.lFormatActivePanel.Location = new Point(3, 3);
            this.lFormatActivePanel.Margin = new Padding(3, 3, 3, 0);
            this.lFormatActivePanel.Name = "lFormatActivePanel";
            this.lFormatActivePanel.Size = new Size(170, 20);
            this.lFormatActivePanel.TabIndex = 38;
            this.lFormatActivePanel.Text = "Active Panel Format:";
            // 
            // numFormatActivePanel
            // 
            this.numFormatActivePanel.Location = new Point(179, 3);
            this.numFormatActivePanel.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
            this.numFormatActivePanel.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numFormatActivePanel.Name = "numFormatActivePanel";
            this.numFormatActivePanel.Size = new Size(39, 20);
            this.numFormatActivePanel.TabIndex = 39;
            this.numFormatActivePanel.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.lDisplayWidth);
            this.flowLayoutPanel3.Controls.Add(this.numDisplayWidth);
            this.flowLayoutPanel3.Location = new Point(9, 17);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new Size(225, 28);
            this.flowLayoutPanel3.TabIndex = 44;
            // 
            // lDisplayWidth
            // 
            this.lDisplayWidth.Location = new Point(3, 3);
            this.lDisplayWidth.Margin = new Padding(3, 3, 3, 0);
            this.lDisplayWidth.Name = "lDisplayWidth";
            this.lDisplayWidth.Size = new Size(135, 22);
            this.lDisplayWidth.TabIndex = 4;
            this.lDisplayWidth.Text = "Width (Pixels):";
            // 
            // numDisplayWidth
            // 
            this.numDisplayWidth.Increment = new decimal(new int[] { 4, 0, 0, 0 });
            this.numDisplayWidth.Location = new Point(144, 3);
            this.numDisplayWidth.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numDisplayWidth.Minimum = new decimal(new int[] { 4, 0, 0, 0 });
            this.numDisplayWidth.Name = "numDisplayWidth";
            this.numDisplayWidth.Size = new Size(75, 20);
            this.numDisplayWidth.TabIndex = 6;
            this.numDisplayWidth.Value = new decimal(new int[] { 4, 0, 0, 0 });
            this.numDisplayWidth.ValueChanged += new EventHandler(this.numDisplayWidth_ValueChanged);
            this.numDisplayWidth.Validating += new CancelEventHandler(this.numDisplayWidth_Validating);
            // 
            // btnGetFromDisplay
            // 
            this.btnGetFromDisplay.Location = new Point(40, 258);
            this.btnGetFromDisplay.Name = "btnGetFromDisplay";
            this.btnGetFromDisplay.Size = new Size(121, 23);
            this.btnGetFromDisplay.TabIndex = 34;
            this.btnGetFromDisplay.Text = "Get From Displays";
            this.btnGetFromDisplay.UseVisualStyleBackColor = true;
            this.btnGetFromDisplay.Click += new EventHandler(this.btnGetFromDisplay_Click);
            // 
            // cbLoadFromLibrary
            // 
            this.cbLoadFromLibrary.AutoSize = true;
            this.cbLoadFromLibrary.Location = new Point(351, 155);
            this.cbLoadFromLibrary.Name = "cbLoadFromLibrary";
            this.cbLoadFromLibrary.Size = new Size(15, 14);
            this.cbLoadFromLibrary.TabIndex = 41;
            this.cbLoadFromLibrary.UseVisualStyleBackColor = true;
            // 
            // lLoadFromLibrary
            // 
            this.lLoadFromLibrary.AutoSize = true;
            this.lLoadFromLibrary.Location = new Point(285, 139);
            this.lLoadFromLibrary.Name = "lLoadFromLibrary";
            this.lLoadFromLibrary.Size = new Size(140, 13);
            this.lLoadFromLibrary.TabIndex = 40;
            this.lLoadFromLibrary.Text = "Load All Media From Library:";
            // 
            // gbDisplayMatrix
            // 
            this.gbDisplayMatrix.Controls.Add(this.flowLayoutPanel1);
            this.gbDisplayMatrix.Controls.Add(this.flowLayoutPanel2);
            this.gbDisplayMatrix.Location = new Point(249, 2);
            this.gbDisplayMatrix.Name = "gbDisplayMatrix";
            this.gbDisplayMatrix.Size = new Size(210, 86);
            this.gbDisplayMatrix.TabIndex = 8;
            this.gbDisplayMatrix.TabStop = false;
            this.gbDisplayMatrix.Text = "Display Matrix";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lNumVertical);
            this.flowLayoutPanel1.Controls.Add(this.numVertical);
            this.flowLayoutPanel1.Location = new Point(9, 19);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(195, 28);
            this.flowLayoutPanel1.TabIndex = 42;
            // 
            // lNumVertical
            // 
            this.lNumVertical.Location = new Point(3, 3);
            this.lNumVertical.Margin = new Padding(3, 3, 3, 0);
            this.lNumVertical.Name = "lNumVertical";
            this.lNumVertical.Size = new Size(134, 23);
            this.lNumVertical.TabIndex = 4;
            this.lNumVertical.Text = "Vertical Displays:";
            // 
            // numVertical
            // 
            this.numVertical.Location = new Point(143, 3);
            this.numVertical.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numVertical.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numVertical.Name = "numVertical";
            this.numVertical.Size = new Size(41, 20);
            this.numVertical.TabIndex = 6;
            this.numVertical.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numVertical.ValueChanged += new EventHandler(this.numVertical_ValueChanged);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.lNumHorizontal);
            this.flowLayoutPanel2.Controls.Add(this.numHorizontal);
            this.flowLayoutPanel2.Location = new Point(9, 48);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new Size(195, 28);
            this.flowLayoutPanel2.TabIndex = 43;
            // 
            // lNumHorizontal
            // 
            this.lNumHorizontal.Location = new Point(3, 3);
            this.lNumHorizontal.Margin = new Padding(3, 3, 3, 0);
            this.lNumHorizontal.Name = "lNumHorizontal";
            this.lNumHorizontal.Size = new Size(134, 20);
            this.lNumHorizontal.TabIndex = 5;
            this.lNumHorizontal.Text = "Horizontal Displays:";
            // 
            // numHorizontal
            // 
            this.numHorizontal.Location = new Point(143, 3);
            this.numHorizontal.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numHorizontal.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numHorizontal.Name = "numHorizontal";
            this.numHorizontal.Size = new Size(41, 20);
            this.numHorizontal.TabIndex = 7;
            this.numHorizontal.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numHorizontal.ValueChanged += new EventHandler(this.numHorizontal_ValueChanged);
            // 
            // gbEffectiveDisplay
            // 
            this.gbEffectiveDisplay.Controls.Add(this.gbEffectiveResolution);
            this.gbEffectiveDisplay.Controls.Add(this.flowLayoutPanel10);
            this.gbEffectiveDisplay.Location = new Point(3, 296);
            this.gbEffectiveDisplay.Name = "gbEffectiveDisplay";
            this.gbEffectiveDisplay.Size = new Size(363, 118);
            this.gbEffectiveDisplay.TabIndex = 9;
            this.gbEffectiveDisplay.TabStop = false;
            this.gbEffectiveDisplay.Text = "Effective display";
            // 
            // gbEffectiveResolution
            // 
            this.gbEffectiveResolution.Controls.Add(this.flowLayoutPanel11);
            this.gbEffectiveResolution.Controls.Add(this.flowLayoutPanel12);
            this.gbEffectiveResolution.Location = new Point(214, 19);
            this.gbEffectiveResolution.Name = "gbEffectiveResolution";
            this.gbEffectiveResolution.Size = new Size(132, 86);
            this.gbEffectiveResolution.TabIndex = 8;
            this.gbEffectiveResolution.TabStop = false;
            this.gbEffectiveResolution.Text = "Effective Resolution";
            // 
            // flowLayoutPanel11
            // 
            this.flowLayoutPanel11.Controls.Add(this.lEffectiveDisplayWidth);
            this.flowLayoutPanel11.Controls.Add(this.labEffectiveDisplayWidth);
            this.flowLayoutPanel11.Location = new Point(18, 19);
            this.flowLayoutPanel11.Name = "flowLayoutPanel11";
            this.flowLayoutPanel11.Size = new Size(96, 28);
            this.flowLayoutPanel11.TabIndex = 55;
            // 
            // lEffectiveDisplayWidth
            // 
            this.lEffectiveDisplayWidth.Location = new Point(3, 3);
            this.lEffectiveDisplayWidth.Margin = new Padding(3, 3, 3, 0);
            this.lEffectiveDisplayWidth.Name = "lEffectiveDisplayWidth";
            this.lEffectiveDisplayWidth.Size = new Size(41, 23);
            this.lEffectiveDisplayWidth.TabIndex = 4;
            this.lEffectiveDisplayWidth.Text = "Width:";
            // 
            // labEffectiveDisplayWidth
            // 
            this.labEffectiveDisplayWidth.Location = new Point(50, 3);
            this.labEffectiveDisplayWidth.Margin = new Padding(3, 3, 3, 0);
            this.labEffectiveDisplayWidth.Name = "labEffectiveDisplayWidth";
            this.labEffectiveDisplayWidth.Size = new Size(37, 23);
            this.labEffectiveDisplayWidth.TabIndex = 6;
            this.labEffectiveDisplayWidth.Text = "4";
            // 
            // flowLayoutPanel12
            // 
            this.flowLayoutPanel12.Controls.Add(this.lEffectiveDisplayHeight);
            this.flowLayoutPanel12.Controls.Add(this.labEffectiveDisplayHeight);
            this.flowLayoutPanel12.Location = new Point(18, 53);
            this.flowLayoutPanel12.Name = "flowLayoutPanel12";
            this.flowLayoutPanel12.Size = new Size(96, 28);
            this.flowLayoutPanel12.TabIndex = 56;
            // 
            // lEffectiveDisplayHeight
            // 
            this.lEffectiveDisplayHeight.Location = new Point(3, 3);
            this.lEffectiveDisplayHeight.Margin = new Padding(3, 3, 3, 0);
            this.lEffectiveDisplayHeight.Name = "lEffectiveDisplayHeight";
            this.lEffectiveDisplayHeight.Size = new Size(41, 23);
            this.lEffectiveDisplayHeight.TabIndex = 5;
            this.lEffectiveDisplayHeight.Text = "Height:";
            // 
            // labEffectiveDisplayHeight
            // 
            this.labEffectiveDisplayHeight.Location = new Point(50, 3);
            this.labEffectiveDisplayHeight.Margin = new Padding(3, 3, 3, 0);
            this.labEffectiveDisplayHeight.Name = "labEffectiveDisplayHeight";
            this.labEffectiveDisplayHeight.Size = new Size(37, 23);
            this.labEffectiveDisplayHeight.TabIndex = 7;
            this.labEffectiveDisplayHeight.Text = "1";
            // 
            // flowLayoutPanel10
            // 
            this.flowLayoutPanel10.Controls.Add(this.lNumofDisplaysDescription);
            this.flowLayoutPanel10.Controls.Add(this.lNumofDisplays);
            this.flowLayoutPanel10.Location = new Point(6, 45);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            this.flowLayoutPanel10.Size = new Size(195, 33);
            this.flowLayoutPanel10.TabIndex = 54;
            // 
            // lNumofDisplaysDescription
            // 
            this.lNumofDisplaysDescription.Location = new Point(3, 5);
            this.lNumofDisplaysDescription.Margin = new Padding(3, 5, 3, 0);
            this.lNumofDisplaysDescription.Name = "lNumofDisplaysDescription";
            this.lNumofDisplaysDescription.Size = new Size(130, 23);
            this.lNumofDisplaysDescription.TabIndex = 4;
            this.lNumofDisplaysDescription.Text = "Number of Displays:";
            // 
            // lNumofDisplays
            // 
            this.lNumofDisplays.BorderStyle = BorderStyle.FixedSingle;
            this.lNumofDisplays.Location = new Point(139, 5);
            this.lNumofDisplays.Margin = new Padding(3, 5, 3, 0);
            this.lNumofDisplays.Name = "lNumofDisplays";
            this.lNumofDisplays.Size = new Size(43, 23);
            this.lNumofDisplays.TabIndex = 9;
            this.lNumofDisplays.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(43, 420);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(170, 420);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // panelPreview
            // 
            this.panelPreview.AutoScroll = true;
            this.panelPreview.Dock = DockStyle.Fill;
            this.panelPreview.Location = new Point(3, 16);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new Size(479, 380);
            this.panelPreview.TabIndex = 13;
            // 
            // gbDisplayAddresses
            // 
            this.gbDisplayAddresses.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.gbDisplayAddresses.Controls.Add(this.panelPreview);
            this.gbDisplayAddresses.Location = new Point(465, 2);
            this.gbDisplayAddresses.Name = "gbDisplayAddresses";
            this.gbDisplayAddresses.Size = new Size(485, 399);
            this.gbDisplayAddresses.TabIndex = 9;
            this.gbDisplayAddresses.TabStop = false;
            this.gbDisplayAddresses.Text = "Display Addresses";
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new Point(288, 94);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(140, 25);
            this.btnSearch.TabIndex = 21;
            this.btnSearch.Text = "Search Displays";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // CommunicationSplit
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(962, 448);
            this.Controls.Add(this.cbLoadFromLibrary);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lLoadFromLibrary);
            this.Controls.Add(this.gbDisplayAddresses);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbEffectiveDisplay);
            this.Controls.Add(this.gbDisplayMatrix);
            this.Controls.Add(this.gbDisplay);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "CommunicationSplit";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Split Display Configuration";
            this.KeyDown += new KeyEventHandler(this.CommunicationSplit_KeyDown);
            this.gbDisplay.ResumeLayout(false);
            this.flowLayoutPanel13.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            ((ISupportInitialize)(this.numDisplayHeight)).EndInit();
            this.flowLayoutPanel7.ResumeLayout(false);
            ((ISupportInitialize)(this.numHorizontalSegmentsHeight)).EndInit();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.flpPixelColor.ResumeLayout(false);
            this.flowLayoutPanel6.ResumeLayout(false);
            ((ISupportInitialize)(this.numVerticalSegmentsWidth)).EndInit();
            this.flowLayoutPanel5.ResumeLayout(false);
            ((ISupportInitialize)(this.numFormatActivePanel)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            ((ISupportInitialize)(this.numDisplayWidth)).EndInit();
            this.gbDisplayMatrix.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.numVertical)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            ((ISupportInitialize)(this.numHorizontal)).EndInit();
            this.gbEffectiveDisplay.ResumeLayout(false);
            this.gbEffectiveResolution.ResumeLayout(false);
            this.flowLayoutPanel11.ResumeLayout(false);
            this.flowLayoutPanel12.ResumeLayout(false);
            this.flowLayoutPanel10.ResumeLayout(false);
            this.gbDisplayAddresses.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
