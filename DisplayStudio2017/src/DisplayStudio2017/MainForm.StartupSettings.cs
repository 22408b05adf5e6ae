/*
 * Prepares the main form for use at startup and after display changes. It copies persisted
 * settings into the shared communication timing fields of LORSATRO.Utils, reads sections of
 * Settings.ini under Utils.DATA_FOLDER into settings and form fields, and writes the display type
 * and TRS values back to that file. Folder and media-button handlers link the file panel to device
 * download, upload and deletion, and device work runs only when the connected flag is set.
 * OsveziZaNovuRezoluciju rereads width and height from settings before it recomputes the
 * transition scaling and the BMP templates for frame extraction, and UcitajBiblioteku rereads them
 * to find and load the per-resolution media library. Most state lives in fields of the partial
 * MainForm class that these methods share.
 */
using LORSATRO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;


namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Copies the persisted retry counts, timeouts, delays and the WiFi address from
        /// Properties.Settings into the static fields of LORSATRO.Utils, so every user of those
        /// fields sees the same values.
        /// </summary>
        void LoadTimers()
        {                       
            // The explicit ushort casts keep only the low 16 bits in the default unchecked
            // context. A stored 70000, for example, becomes 70000 - 65536 = 4464.
            LORSATRO.Utils.UDP_resend_num = (ushort)Properties.Settings.Default.U_RetNum;
            LORSATRO.Utils.UDP_timeout = (ushort)Properties.Settings.Default.U_RetTimer;
            LORSATRO.Utils.TCP_resend_num = (ushort)Properties.Settings.Default.T_RetNum;
            LORSATRO.Utils.TCP_timeout = (ushort)Properties.Settings.Default.T_RetTimer;
            LORSATRO.Utils.Serial_resend_num = (ushort)Properties.Settings.Default.S_RetNum;
            LORSATRO.Utils.Serial_timeout = (ushort)Properties.Settings.Default.S_RetTimer;
            LORSATRO.Utils.Shorter_serial_timeout = (ushort)Properties.Settings.Default.S_ShortTimer;            
            LORSATRO.Utils.WRITE_FILE_DELAY = (ushort)Properties.Settings.Default.Write_File_Delay;
            LORSATRO.Utils.WRITE_TABLE_DELAY = (ushort)Properties.Settings.Default.Write_table_Delay;
            LORSATRO.Utils.TCP_DELAY = (ushort)Properties.Settings.Default.TCP_Delay;
            // The delay switch and the WiFi address are copied as they are, with no cast.
            LORSATRO.Utils.WRITE_DELAY_ON = Properties.Settings.Default.Write_Delay_On;
            LORSATRO.Utils.WIFI_ADDRESS = Properties.Settings.Default.WiFiIPAddress;
        }

        /// <summary>
        /// Shows or hides the debug, serial-number and open-project-v2 menu items from the matching
        /// Konfigurator flags.
        /// </summary>
        private void konfigurisiInterfejs()
        {
            debugToolStripMenuItem.Visible = Konfigurator.debugDropDownFlag;
            serialNumberToolStripMenuItem.Visible = Konfigurator.serialNumFlag;
            opendds2ProjectToolStripMenuItem.Visible = Konfigurator.openDDSv2ButtonEnable;
        }

        /// <summary>
        /// Opens the file-panel editor for the clicked media button, using the path and type the
        /// button carries.
        /// </summary>
        void B_WasClicked(object sender, EventArgs e)
        {
            // The sender must be a DMVMediaPanelButton. Any other control makes this cast throw
            // InvalidCastException.
            DMVMediaPanelButton b = (DMVMediaPanelButton)sender;
            loadFilesPanelEditor(b.Path, b.Type);
        }

        /// <summary>
        /// Deletes only the files directly inside the folder. Subfolders and their contents stay.
        /// DirectoryInfo.GetFiles throws if the folder does not exist.
        /// </summary>
        void emptyFolder(string path)
        {
            DirectoryInfo di = new DirectoryInfo(path);

            foreach (FileInfo file in di.GetFiles())
            {
                file.Delete();
            }
        }



        /// <summary>
        /// Downloads a folder's files from the device while a progress form shows the progress. If
        /// no device is connected, a localized warning is shown instead.
        /// </summary>
        void f_Download(object sender, EventArgs e)
        {
            if (connected)
            {
                DMVFolder b = (DMVFolder)sender;
                // The progress thread starts first. The download then runs on the calling thread,
                // and the later progress updates go through UvecajProgressBar, which copes with
                // the form not existing yet.
                tsLoadFromDisplayProgres = new ThreadStart(LoadFromDisplayProgres);
                tredLoadFromDisplayProgres = new Thread(tsLoadFromDisplayProgres);
                tredLoadFromDisplayProgres.Start();
                downloadFiles(b.Path, b.Type, true, null, false);
                // Progress goes to 75 once the download returns and to 100 after the optional
                // reload.
                UvecajProgressBar(75);
                // The file list is reloaded only when the downloaded folder is the highlighted
                // one, so the panel never switches to a different folder.
                if (b.Highlight)
                {
                    loadFiles(b.Path, b.Type);
                }
                UvecajProgressBar(100);
                // The progress form is closed after it reaches 100.
                IskljuciFormu(loadfromdisplayform);
            }
            else
            {
                string message = "Please connect to device first.";
                string caption = NOT_CONNECTED;

                // The English text serves as the fallback when the language file has no entry for
                // the key. The same applies to the caption.
                message = Utils.findWordInLanguageFile("not_connected_message", message);
                caption = Utils.findWordInLanguageFile("not_connected_message_title", caption);

                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Sets the progress bar value on loadfromdisplayform from any thread. It does nothing
        /// while the form is null.
        /// </summary>
        public void UvecajProgressBar(int val)
        {
            if (loadfromdisplayform == null) return;
            // Calls from another thread are sent to the form's own thread through Invoke, which
            // runs this method again there and waits for it.
            if (loadfromdisplayform.InvokeRequired) loadfromdisplayform.Invoke((MethodInvoker)(() => { UvecajProgressBar(val); } ));
            else
            {
                // Any exception from setting the value is swallowed, such as a value outside the
                // bar's range or a form that has already been disposed.
                try
                {
                    if (loadfromdisplayform != null) loadfromdisplayform.pbProgress.Value = val;
                }
                catch { }
            }
        }

        /// <summary>
        /// Removes every element listed in the folder's order.txt from the timeline, then deletes
        /// the folder's files and reloads its view.
        /// </summary>
        void f_DeleteAll(object sender, EventArgs e)
        {
            DMVFolder folder = (DMVFolder)sender;
            string path = Path.Combine(folder.Path, "order.txt");
            // Without order.txt nothing is deleted, neither timeline elements nor files.
            if (!File.Exists(path)) return;
            int length = File.ReadAllLines(path).Length;
            // Each line of order.txt stands for one index. A file with 3 lines calls the delete
            // for indices 0, 1 and 2 in that order.
            for (int i = 0; i < length; i++)
            {
                DeleteSpecificElementstFromTimeline(i, folder.Type);
            }
            // The files are deleted only after the timeline entries, and the list is then reloaded
            // from the now empty folder.
            emptyFolder(folder.Path);
            loadFiles(folder.Path, folder.Type);
        }

        /// <summary>
        /// Uploads the sender folder's files to the device when connected. Otherwise it shows the
        /// same localized warning as f_Download.
        /// </summary>
        void f_Upload(object sender, EventArgs e)
        {
            if (connected)
            {
                DMVFolder folder = (DMVFolder)sender;
                uploadFiles(folder.Path, folder.Type, null, true, false);
            }
            else
            {
                string message = "Please connect to device first.";
                string caption = NOT_CONNECTED;

                message = Utils.findWordInLanguageFile("not_connected_message", message);
                caption = Utils.findWordInLanguageFile("not_connected_message_title", caption);

                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Makes the clicked folder the only highlighted one and loads its files into the panel.
        /// </summary>
        void f_WasClicked(object sender, EventArgs e)
        {
            // Every control in flData must be a DMVFolder. Any other control makes the foreach
            // cast throw.
            foreach (DMVFolder df in flData.Controls)
            {
                df.Highlight = false;
            }
            DMVFolder b = (DMVFolder)sender;
            b.Highlight = true;
            loadFiles(b.Path, b.Type);
        }

        /// <summary>
        /// Opens a project from the recent-files menu and first offers to save the current one if
        /// bSaveProject is set.
        /// </summary>
        private void OnMruFile(int number, string filename)
        {
            if (bSaveProject)
            {
                DialogResult dr = MessageBox.Show(sSaveProjectQuestion, sSaveProject, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                // Yes saves through a dialog and then opens the selected project. No opens it
                // without saving. Cancel does nothing.
                if (dr == DialogResult.Yes)
                {
                    OdrediFolder("Projekat");
                    SaveFileDialog svd = new SaveFileDialog();
                    svd.Filter = ".ddsx files | *.ddsx";
                    svd.FilterIndex = 2;
                    svd.RestoreDirectory = true;

                    // The project opens even when the save dialog is cancelled, because the open
                    // call sits outside this check.
                    if (svd.ShowDialog() == DialogResult.OK)
                    {
                        saveDDSx(svd.FileName);
                    }
                    SetZadnjiFolder_Nesto("Projekat");
                    OpenProjectFromMRU(number, filename);
                }
                else if (dr == DialogResult.No)
                {
                    OpenProjectFromMRU(number, filename);
                }
            }
            else
            {
                OpenProjectFromMRU(number, filename);
            }
        }

        private void OpenProjectFromMRU(int number, string filename)
        {
            // The entry is moved to the top of the recent list first. If the file no longer
            // exists, the same entry, now the first, is then removed.
            mruMenu.SetFirstFile(number);
            if (File.Exists(filename))
            {
                // The project's directory becomes the last-used project folder before the file is
                // opened.
                tempZaFolder = true;
                ZadnjiFolder_Atribut = Path.GetDirectoryName(filename);
                SetZadnjiFolder_Nesto("Projekat");
                openDDSx(filename);
            }
            else
            {
                mruMenu.RemoveFile(0);
            }
        }

        /// <summary>
        /// Only toggles the menu check mark. The checked state is read elsewhere.
        /// </summary>
        private void menuClearRegistryOnExit_Click(object sender, EventArgs e)
        {
            menuClearRegistryOnExit.Checked = !menuClearRegistryOnExit.Checked;
        }

        private void PodesiSirokeFontove()
        {
        }

       /// <summary>
       /// Reads the [Initial] section of Settings.ini and, if LoadDDSonStart is nonzero, opens the
       /// project file named there at startup.
       /// </summary>
       private void PodesiModRada()
        {
            string sNotFound = "???";
            string DATA_FOLDER = Utils.DATA_FOLDER;
            string sINIFajl = DATA_FOLDER + "\\Settings.ini";
            bool bLoad = false;
            string sFilePath = "";
            string sFileName = "";

            List<string> sCategories = Utils.GetCategories(sINIFajl);
            string section = "Initial";
            List<string> keyList = Utils.GetKeys(sINIFajl, section);

            // Only keys that are present in the section are checked. Keys that are absent keep the
            // defaults above, so an absent LoadDDSonStart means no load.
            foreach (string key in keyList)
            {
                if (key == "LoadDDSonStart")
                {
                    // A value that is not a number, such as "???", makes int.Parse throw. Any
                    // nonzero number enables loading.
                    int iLoad = int.Parse(Utils.GetIniFileString(sINIFajl, section, key, sNotFound));
                    if (iLoad == 0)
                    {
                        bLoad = false;
                    }
                    else
                    {
                        bLoad = true;
                    }
                }
                if (key == "DDSFilePath")
                {
                    sFilePath = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                }
                if (key == "DDSFileName")
                {
                    sFileName = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                }
                if (key == "DisplayTypeLocked")
                {
                    if (Utils.GetIniFileString(sINIFajl, section, key, sNotFound) == "1")
                    {
                    }
                }
            }

            if (bLoad)
            {
                // An empty path falls back to DATA_FOLDER. With the name "a.ddsx", the file opened
                // is DATA_FOLDER + "\\a.ddsx".
                if (sFilePath.Length == 0)
                {
                    sFilePath = DATA_FOLDER;
                }
                // If DDSFileName is missing, the path ends in a backslash, File.Exists returns
                // false and the error box is shown.
                if (File.Exists(sFilePath + "\\" + sFileName))
                {
                    openDDSx(sFilePath + "\\" + sFileName);
                }
                else
                {
                    MessageBox.Show(sFileDontExist, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Reads ColorType from the [Displays] section of Settings.ini into tipdispleja and the
        /// TipDispleja setting. The setting defaults to "BW" and is saved before the file is read.
        /// </summary>
        private void PodesiDisplayColorType()
        {
            Properties.Settings.Default.TipDispleja = "BW";
            Properties.Settings.Default.Save();

            string sNotFound = "???";
            string DATA_FOLDER = Utils.DATA_FOLDER;
            string sINIFajl = DATA_FOLDER + "\\Settings.ini";
            // The display mode is reset to Single on every call, whatever the file contains.
            displejmod = DisplejMod.Single;

            List<string> sCategories = Utils.GetCategories(sINIFajl);
            string section = "Displays";
            List<string> keyList = Utils.GetKeys(sINIFajl, section);

            // A missing ColorType key leaves the setting at "BW" and leaves tipdispleja unchanged.
            foreach (string key in keyList)
            {
                if (key == "ColorType")
                {
                    string vrednost = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                    if (vrednost == "BW")
                    {
                        // The value "BW" selects the BW display type in memory, and the setting
                        // keeps the text "BW".
                        tipdispleja = TipDispleja.BW;
                        Properties.Settings.Default.TipDispleja = "BW";
                    }

                    // The BW test stands apart from this if/else-if chain, so at most one of the
                    // three matches. An unknown value leaves tipdispleja as it was and the setting
                    // at "BW".
                    if (vrednost == "Grayscale")
                    {
                        tipdispleja = TipDispleja.Grayscale;
                        Properties.Settings.Default.TipDispleja = "Grayscale";
                    }
                    else if (vrednost == "RGB")
                    {
                        tipdispleja = TipDispleja.RGB;
                        Properties.Settings.Default.TipDispleja = "RGB";
                    }

                    // Saves on every ColorType key found, including keys with unknown values.
                    Properties.Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Writes the current TipDispleja setting to [Displays] ColorType in Settings.ini, which is
        /// the value PodesiDisplayColorType reads back.
        /// </summary>
        public void UpisiDisplayColorType()
        {
            string sINIFajl = Utils.DATA_FOLDER + "\\Settings.ini";
           
            Utils.WritePrivateProfileString("Displays", "ColorType", Properties.Settings.Default.TipDispleja, sINIFajl);
        }

        /// <summary>
        /// Stores the TRS flag in [Displays] as "1" or "0". Sign CFG is written only when TRS is
        /// on.
        /// </summary>
        public void UpisiTRSRGB()
        {
            string sINIFajl = Utils.DATA_FOLDER + "\\Settings.ini";

            if (bTRS)
            {
                Utils.WritePrivateProfileString("Displays", "TRS", "1", sINIFajl);
                Utils.WritePrivateProfileString("Displays", "Sign CFG", iSignCFG.ToString(), sINIFajl);
            }
            else
            {
                // With TRS off, Sign CFG is not written, so any value saved before stays in the
                // file.
                Utils.WritePrivateProfileString("Displays", "TRS", "0", sINIFajl);
            }
        }

        /// <summary>
        /// Sets and saves the BaudRate setting from [CommunicationParameters] SerialBaudRate, or
        /// 19200 when that key is absent.
        /// </summary>
        private void PodesiBrzinuSerijskeKomunikacije()
        {
            string sNotFound = "???";
            string DATA_FOLDER = Utils.DATA_FOLDER;
            string sINIFajl = DATA_FOLDER + "\\Settings.ini";

            List<string> sCategories = Utils.GetCategories(sINIFajl);
            string section = "CommunicationParameters";
            List<string> keyList = Utils.GetKeys(sINIFajl, section);

            foreach (string key in keyList)
            {
                // A value that is not a number makes int.Parse throw before anything is saved.
                if (key == "SerialBaudRate")
                {
                    int iPostavka = int.Parse(Utils.GetIniFileString(sINIFajl, section, key, sNotFound));
                    Properties.Settings.Default.BaudRate = iPostavka;
                }
            }

            // The default is used only when the key is absent. A key that is present always takes
            // its parsed value.
            if (!keyList.Contains("SerialBaudRate"))
            {
                Properties.Settings.Default.BaudRate = 19200;
            }

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Reads the [OneWireCommunication] section. It turns one-wire mode on when OneWireMode is
        /// "1" and then loads the memory layout values for that mode.
        /// </summary>
        private void PodesiOneWireCommunication()
        {
            string sNotFound = "???";
            string DATA_FOLDER = Utils.DATA_FOLDER;
            string sINIFajl = DATA_FOLDER + "\\Settings.ini";
            List<string> sCategories = Utils.GetCategories(sINIFajl);
            string section = "OneWireCommunication";
            List<string> keyList = Utils.GetKeys(sINIFajl, section);

            foreach (string key in keyList)
            {               
                // The loop stops at the first OneWireMode key. Any value other than "1" leaves
                // bOneWireCommunication as it was, because this method only ever sets it to true.
                if (key == "OneWireMode")
                {
                    string OneWireMode = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                    if (OneWireMode == "1")
                    {
                        bOneWireCommunication = true;
                    }
                    break;                   
                }                
            }
            // The address, count and size keys are read only in one-wire mode. Keys not present
            // leave their fields unchanged.
            if (bOneWireCommunication)
            {
                string sBroj = "";
                bool vratio;
                foreach (string key in keyList)
                {
                    if (key == "OneWireTimeout")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iOneWireTimeout = 20;
                        // int.TryParse writes 0 to its out variable when it fails, so each field
                        // set in this loop ends up 0 when its value is not a valid integer.
                        vratio = int.TryParse(sBroj, out iOneWireTimeout);
                    }
                    if (key == "ListPointersAddr")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iListPointersAddr = 0;
                        vratio = int.TryParse(sBroj, out iListPointersAddr);
                    }
                    if (key == "ListPointersCount")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iListPointersCount = 0;
                        vratio = int.TryParse(sBroj, out iListPointersCount);
                    }
                    if (key == "ListPanelsAddr")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iListPanelsAddr = 0;
                        vratio = int.TryParse(sBroj, out iListPanelsAddr);
                    }
                    if (key == "ListPanelsCount")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iListPanelsCount = 0;
                        vratio = int.TryParse(sBroj, out iListPanelsCount);
                    }
                    if (key == "IntFlashAddr")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iIntFlashAddr = 0;
                        vratio = int.TryParse(sBroj, out iIntFlashAddr);
                    }
                    if (key == "IntFlashSize")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iIntFlashSize = 0;
                        vratio = int.TryParse(sBroj, out iIntFlashSize);
                    }
                    if (key == "FlashSize")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iFlashSize = 0;
                        vratio = int.TryParse(sBroj, out iFlashSize);
                    }
                    if (key == "FontFlashAddr")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iFontFlashAddr = 0;
                        vratio = int.TryParse(sBroj, out iFontFlashAddr);
                    }
                    if (key == "FontTableAddr")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iFontTableAddr = 0;
                        vratio = int.TryParse(sBroj, out iFontTableAddr);
                    }
                    if (key == "FontTableCount")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iFontTableCount = 0;
                        vratio = int.TryParse(sBroj, out iFontTableCount);
                    }
                    if (key == "FontRAMAddr")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iFontRAMAddr = 0;
                        vratio = int.TryParse(sBroj, out iFontRAMAddr);
                    }
                    if (key == "ListTimersAddr")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iListTimersAddr = 0;
                        vratio = int.TryParse(sBroj, out iListTimersAddr);
                    }
                    if (key == "ListTimersCount")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iListTimersCount = 0;
                        vratio = int.TryParse(sBroj, out iListTimersCount);
                    }
                    if (key == "MaxPacketSize")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iPacketSize = 0;
                        vratio = int.TryParse(sBroj, out iPacketSize);
                    }
                    if (key == "LoadStatusRBR")
                    {
                        sBroj = Utils.GetIniFileString(sINIFajl, section, key, sNotFound);
                        iLoadStatusRBR = 0;
                        vratio = int.TryParse(sBroj, out iLoadStatusRBR);
                    }

                }

                // The display size that one-wire mode reads comes from the saved width and height
                // settings.
                iOcitanaSirina = Properties.Settings.Default.SirinaDispleja;
                iOcitanaVisina = Properties.Settings.Default.VisinaDispleja;
            }
        }

        /// <summary>
        /// Uses code page 1252 as the default text encoding.
        /// </summary>
        private void PodesiEnkoding()
        {
            defaultEnkoding = Encoding.GetEncoding(1252);
        }

        /// <summary>
        /// Scrolls the selected timeline tab sideways in 50-pixel steps. Wheel down moves left,
        /// wheel up moves right.
        /// </summary>
        private void MainForm_MouseWheel(object sender, MouseEventArgs e)
        {
            // The first control on the selected tab must be a FlowLayoutPanel. Otherwise the cast
            // throws.
            FlowLayoutPanel flowlayoutpaneltimeline = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            // A step left happens only when iXScroll is at least 50, so a position that starts at
            // 0 or more never goes below 0.
            if (e.Delta < 0)
            {
                if (iXScroll >= 50)
                {
                    iXScroll = iXScroll - 50;
                    flowlayoutpaneltimeline.AutoScrollPosition = new Point(iXScroll, 0);
                }
            }
            else
            {
                // A step right is allowed while iXScroll is at most the panel width, so the
                // position can reach width + 50. A 300-wide panel at 300, for example, moves to
                // 350.
                if (iXScroll <= flowlayoutpaneltimeline.Width)
                {
                    iXScroll = iXScroll + 50;
                    flowlayoutpaneltimeline.AutoScrollPosition = new Point(iXScroll, 0);
                }
            }
        }

        /// <summary>
        /// Compares the display size with the DisplejObjekat image size and derives a divisor,
        /// centring offsets and flags that scale the transition-animation preview. Display width
        /// and height must be positive, because the enlarge branch divides by them.
        /// </summary>
        private void OdredjivanjeUvelicanjaZaPrikazAnimacijePrelaza()
        {
            DisplejObjekat displejobjekat = new DisplejObjekat();
            iSirinaSlikaDO = displejobjekat.Slika.Width;
            iVisinaSlikaDO = displejobjekat.Slika.Height;
            iSirinaDisplejObjekta = displejobjekat.Width;
            iMargineDisplejObjekta = (displejobjekat.Margin.Left + displejobjekat.Margin.Right);

            // The non-short-circuit | evaluates both comparisons. Neither has side effects, so the
            // result is the same as with ||.
            if (iSirinaDispleja > iSirinaSlikaDO | iVisinaDispleja > iVisinaSlikaDO) //Sirina ili Visina displeja je veca od slike dovoljno velike da stane jedan simbol na ekran, smanjuje se slika
            {
                int iZabaSirina = 0;
                int iZabaVisina = 0;

                if (iSirinaDispleja > iSirinaSlikaDO)
                {
                    iZabaSirina = iSirinaDispleja / iSirinaSlikaDO;
                }
                if (iVisinaDispleja > iVisinaSlikaDO)
                {
                    iZabaVisina = iVisinaDispleja / iVisinaSlikaDO;
                }
                // Shrinking uses the larger ratio. With an image of 128x64 and a display of
                // 192x32, the width ratio is 192/128 = 1, the height ratio stays 0, and the
                // divisor is 1.
                iDeliteljAnimacijePrelazi = Math.Max(iZabaSirina, iZabaVisina);
                // The offsets centre the reduced display in the image. Continuing the example, X =
                // (128 - 192/2)/2 = 16 and Y = (64 - 32/2)/2 = 24.
                iPomerajX = (iSirinaSlikaDO - (iSirinaDispleja / (iDeliteljAnimacijePrelazi + 1))) / 2;
                iPomerajY = (iVisinaSlikaDO - (iVisinaDispleja / (iDeliteljAnimacijePrelazi + 1))) / 2;
                bIzmeniDimenzijeAnimacijePrelazi = true;
                bUmanji = true;

            }
            else if (iSirinaDispleja < iSirinaSlikaDO | iVisinaDispleja < iVisinaSlikaDO) //Sirina ili Visina displeja je manja od slike dovoljno velike da stane vise simbola na ekran, uvecava se slika
            {
                // This branch is reached only when the display is no larger in either dimension
                // and smaller in at least one. The ratios here count how many extra display copies
                // fit.
                int iZabaSirina = 0;
                int iZabaVisina = 0;

                if (iSirinaDispleja < iSirinaSlikaDO)
                {
                    iZabaSirina = iSirinaSlikaDO / iSirinaDispleja - 1;
                }
                if (iVisinaDispleja < iVisinaSlikaDO)
                {
                    iZabaVisina = iVisinaSlikaDO / iVisinaDispleja - 1;
                }
                // Enlarging uses the smaller ratio. A display of 32x16 in a 128x64 image gives
                // min(128/32 - 1, 64/16 - 1) = 3. A display of 64x64 gives min(1, 0) = 0, because
                // the equal height keeps its ratio at 0.
                iDeliteljAnimacijePrelazi = Math.Min(iZabaSirina, iZabaVisina);

                // For 32x16 the offsets are (128 - 32*4)/2 = 0 and (64 - 16*4)/2 = 0. For 64x64
                // with divisor 0 they are X = (128 - 64)/2 = 32 and Y = 0.
                iPomerajX = (iSirinaSlikaDO - (iSirinaDispleja * (iDeliteljAnimacijePrelazi + 1))) / 2;
                iPomerajY = (iVisinaSlikaDO - (iVisinaDispleja * (iDeliteljAnimacijePrelazi + 1))) / 2;
                // A divisor of 0 means no whole enlargement fits, so the dimensions are left
                // unchanged.
                if (iDeliteljAnimacijePrelazi > 0)
                {
                    bIzmeniDimenzijeAnimacijePrelazi = true;
                }
                else
                {
                    bIzmeniDimenzijeAnimacijePrelazi = false;
                }
                bUmanji = false;
            }
            else //Sirina ili Visina displeja je ista kao slike, dimenzije se ne menjaju
            {
                // Reached only when the display exactly matches the image size, so no scaling or
                // offset is needed.
                iPomerajX = 0;
                iPomerajY = 0;
                iDeliteljAnimacijePrelazi = 0;
                bIzmeniDimenzijeAnimacijePrelazi = false;
                bUmanji = false;
            }
        }

        /// <summary>
        /// Works out the padded row width for frame extraction and builds a blank 24-bit BMP at
        /// display size, whose saved bytes are kept in buffIzdvajanjeFrejma.
        /// </summary>
        private void PripremiIzdvajanjeFrejmova()
        {
            if (tipdispleja == TipDispleja.BW)
            {
                // BW rounds the width up to a multiple of 32 and the other types to a multiple of
                // 4. A width of 100 gives 128 for BW and 100 otherwise, and 101 gives 104 for
                // Grayscale and RGB.
                iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling(iSirinaDispleja / 32.0) * 32.0);
            }
            else if (tipdispleja == TipDispleja.Grayscale) 
            {
                iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling(iSirinaDispleja / 4.0) * 4.0);
            }
            else if (tipdispleja == TipDispleja.RGB) 
            {
                iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling(iSirinaDispleja / 4.0) * 4.0);
            }

            // The bitmap uses the real display width. The padded width is stored only in
            // iBitmapSirinaIzdvajanjeFrejma.
            FrameIzdvajanjeFrejma = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
            msIzdvajanjeFrejma = new MemoryStream();
            FrameIzdvajanjeFrejma.Save(msIzdvajanjeFrejma, ImageFormat.Bmp);
            // The buffer holds the whole BMP file, headers and pixel data alike, and
            // msIzdvajanjeFrejma is kept in its field.
            buffIzdvajanjeFrejma = msIzdvajanjeFrejma.ToArray();
        }

        /// <summary>
        /// Builds a blank BMP file at display size whose pixel format follows the display type: 1
        /// bit for BW, 8-bit indexed for Grayscale, 24 bit for RGB. Its bytes go into
        /// buffIzdvajanjeFrejmaSaPromenomVelicine.
        /// </summary>
        private void PripremiIzdvajanjeFrejmovaSaPromenomVelicine()
        {
            if (tipdispleja == TipDispleja.BW)
            {
                Bitmap BitmapGif = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format1bppIndexed);
                MemoryStream mem = new MemoryStream();
                BitmapGif.Save(mem, ImageFormat.Bmp);
                buffIzdvajanjeFrejmaSaPromenomVelicine = mem.ToArray();
                mem.Dispose();
            }
            else if (tipdispleja == TipDispleja.Grayscale) 
            {
                Bitmap BitmapGif = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format8bppIndexed);

                MemoryStream mem = new MemoryStream();
                BitmapGif.Save(mem, ImageFormat.Bmp);
                buffIzdvajanjeFrejmaSaPromenomVelicine = mem.ToArray();

                // This rewrites the 8-bit palette as a grey ramp. It assumes a 14-byte file header
                // and a 40-byte info header, so the palette starts at byte 54, and each entry is 4
                // bytes in blue, green, red, reserved order. Entry 10, for example, becomes blue
                // 10, green 10, red 10.
                for (int j = 0; j < 256; j++)
                {
                    buffIzdvajanjeFrejmaSaPromenomVelicine[54 + (4 * j)] = (byte)(j);
                    buffIzdvajanjeFrejmaSaPromenomVelicine[54 + (4 * j) + 1] = (byte)(j);
                    buffIzdvajanjeFrejmaSaPromenomVelicine[54 + (4 * j) + 2] = (byte)(j);
                }
                mem.Dispose();
            }
            else if (tipdispleja == TipDispleja.RGB) 
            {
                Bitmap BitmapGif = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                MemoryStream mem = new MemoryStream();
                BitmapGif.Save(mem, ImageFormat.Bmp);
                buffIzdvajanjeFrejmaSaPromenomVelicine = mem.ToArray();
                mem.Dispose();
            }
        }

        /// <summary>
        /// Applies a new display resolution. It rereads the sizes from settings, rebuilds the
        /// scaling values and BMP templates, adjusts the list counter and marks the paste buffer as
        /// belonging to the old resolution.
        /// </summary>
        public void OsveziZaNovuRezoluciju()
        {
            iVisinaDispleja = Properties.Settings.Default.VisinaDispleja;
            iSirinaDispleja = Properties.Settings.Default.SirinaDispleja;
            iVisinaDisplejaSplitJedinica = Properties.Settings.Default.VisinaDisplejaSplitJedinica;
            iSirinaDisplejaSplitJedinica = Properties.Settings.Default.SirinaDisplejaSplitJedinica;

            // These three calls use the iSirinaDispleja and iVisinaDispleja just read, so they
            // must come after the assignments above.
            OdredjivanjeUvelicanjaZaPrikazAnimacijePrelaza();
            PripremiIzdvajanjeFrejmova();
            PripremiIzdvajanjeFrejmovaSaPromenomVelicine();

            // The loop goes over every timeline tab except the first, from last to second, and
            // lowers iBrojacListi once for each. With 4 tabs it is lowered by 3.
            for (int tabcounter = tabControlTimeline.TabPages.Count - 1; tabcounter >= 1; tabcounter--)
            {
                FlowLayoutPanel fl = (FlowLayoutPanel)tabControlTimeline.TabPages[tabcounter].Controls[0];
                if (bSekvencerMod)
                {
                    if (!bNeBrisiSekvencerskeListe)
                    {
                        if (tabControlSekvencer.TabPages.Count == tabControlTimeline.TabPages.Count)
                        {
                            FlowLayoutPanel flSekvencerskeListe = (FlowLayoutPanel)tabControlSekvencer.TabPages[tabcounter].Controls[0];
                        }
                    }
                }
                iBrojacListi = iBrojacListi-1;
            }

            // At least one timeline tab must exist, and its first control must be a
            // FlowLayoutPanel. Otherwise this line throws.
            FlowLayoutPanel flowlayoutpaneltimeline = (FlowLayoutPanel)tabControlTimeline.TabPages[0].Controls[0];
            if (bSekvencerMod)
            {
                if (!bNeBrisiSekvencerskeListe)
                {
                    FlowLayoutPanel flowlayoutpanelsekvencerskelisteprva = (FlowLayoutPanel)tabControlSekvencer.TabPages[0].Controls[0];
                }
            }

            // Set so that content copied before the resolution change can be told apart from
            // content copied after it.
            bPasteBufferPromenjenaRezolucija = true;            
        }

        /// <summary>
        /// Loads the media library for the current display type and resolution. It lists images,
        /// floating images, animations and wipes, creates any missing folders, converts each set,
        /// and then applies PromeniBojuPikselaiOblikAnimacijePrelazi.
        /// </summary>
        public void UcitajBiblioteku() 
        {
            iVisinaDispleja = Properties.Settings.Default.VisinaDispleja;
            iSirinaDispleja = Properties.Settings.Default.SirinaDispleja;
            iVisinaDisplejaSplitJedinica = Properties.Settings.Default.VisinaDisplejaSplitJedinica;
            iSirinaDisplejaSplitJedinica = Properties.Settings.Default.SirinaDisplejaSplitJedinica;
            string s = Properties.Settings.Default.TipDispleja;

            // The library folder is DATA_FOLDER\type\WIDTHxHEIGHT. For RGB at 128x64 it is
            // DATA_FOLDER\RGB\128x64.
            sPutanja = Utils.DATA_FOLDER + "\\" + s + "\\" + iSirinaDispleja.ToString() + "x" + iVisinaDispleja.ToString();
            if (Directory.Exists(sPutanja))
            {
                string putanjaSlike = sPutanja + "\\Images\\";
                string putanjaPlivajucihSlika = sPutanja + "\\FloatingImages";
                string putanjaAnimacija = sPutanja + "\\Animations\\";
                string putanjaPrelaza = sPutanja + "\\Wipes\\";
                iBrojSlika = 0;
                iBrojPlivajucihSlika = 0;
                iBrojAnimacija = 0;
                iBrojPrelaza = 0;

                if (Directory.Exists(putanjaSlike))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(putanjaSlike);
                    fajloviSlike = dirInfo.GetFiles("*.bmp");

                    // When ProveriFajlove returns true, the .bmp listing is read again and that
                    // fresh list replaces the first one.
                    bool bFileIsGood = ProveriFajlove(fajloviSlike);
                    if (bFileIsGood)
                    {
                        fajloviSlike = dirInfo.GetFiles("*.bmp");
                    }

                    // The sort below only reorders the array, so the count can be taken before it.
                    iBrojSlika = fajloviSlike.Length;

                    // This insertion-style sort puts the oldest creation time first. For times
                    // [t3, t1, t2] the pass with i = 0 gives [t1, t3, t2] and the pass with i = 1
                    // gives [t1, t2, t3]. Files with equal times are not swapped.
                    for (int i = 0; i < fajloviSlike.Length - 1; i++)
                    {
                        for (int j = i + 1; j > 0; j--)
                        {
                            if (DateTime.Compare(fajloviSlike[j - 1].CreationTime, fajloviSlike[j].CreationTime) > 0)
                            {
                                FileInfo fi = fajloviSlike[j - 1];
                                fajloviSlike[j - 1] = fajloviSlike[j];
                                fajloviSlike[j] = fi;
                            }
                        }
                    }
                }
                else
                {
                    Directory.CreateDirectory(putanjaSlike);
                    // A missing folder is created empty and its array is set to null, not an empty
                    // array.
                    fajloviSlike = null;
                }

                if (Directory.Exists(putanjaPlivajucihSlika))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(putanjaPlivajucihSlika);
                    // The first listing takes every file. When the check passes, it is replaced by
                    // the .bmp files only.
                    fajloviPlivajuceSlike = dirInfo.GetFiles();

                    bool bFileIsGood = ProveriFajlove(fajloviPlivajuceSlike);
                    if (bFileIsGood)
                    {
                        fajloviPlivajuceSlike = dirInfo.GetFiles("*.bmp");
                    }

                    iBrojPlivajucihSlika = fajloviPlivajuceSlike.Length;

                    for (int i = 0; i < fajloviPlivajuceSlike.Length - 1; i++)
                    {
                        for (int j = i + 1; j > 0; j--)
                        {
                            if (DateTime.Compare(fajloviPlivajuceSlike[j - 1].CreationTime, fajloviPlivajuceSlike[j].CreationTime) > 0)
                            {
                                FileInfo fi = fajloviPlivajuceSlike[j - 1];
                                fajloviPlivajuceSlike[j - 1] = fajloviPlivajuceSlike[j];
                                fajloviPlivajuceSlike[j] = fi;
                            }
                        }
                    }


                    // Floating images are appended after the ordinary images in fajloviSlike. The
                    // ?? covers a null image array, which happens when the Images folder was just
                    // created.
                    List<FileInfo> lista = new List<FileInfo>(fajloviSlike ?? new FileInfo[0]);
                    lista.AddRange(fajloviPlivajuceSlike);
                    fajloviSlike = lista.ToArray();

                    // iBrojSlika then counts both sets together, and iBrojPlivajucihSlika still
                    // holds only the floating part.
                    iBrojSlika += iBrojPlivajucihSlika;
                }
                else
                {
                    Directory.CreateDirectory(putanjaPlivajucihSlika);
                    fajloviPlivajuceSlike = null;
                }

                if (Directory.Exists(putanjaAnimacija))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(putanjaAnimacija);
                    // Animations, and wipes below, are not sorted. They stay in the order GetFiles
                    // returns.
                    fajloviAnimacije = dirInfo.GetFiles("*.gif");

                    bool bFileIsNotGood = ProveriFajlove(fajloviAnimacije);
                    if (bFileIsNotGood)
                    {
                        fajloviAnimacije = dirInfo.GetFiles("*.gif");
                    }

                    iBrojAnimacija = fajloviAnimacije.Length;
                }
                else
                {
                    Directory.CreateDirectory(putanjaAnimacija);
                    fajloviAnimacije = null;
                }

                if (Directory.Exists(putanjaPrelaza))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(putanjaPrelaza);
                    fajloviPrelazi = dirInfo.GetFiles("*.gif");

                    bool bFileIsNotGood = ProveriFajlove(fajloviPrelazi);
                    if (bFileIsNotGood)
                    {
                        fajloviPrelazi = dirInfo.GetFiles("*.gif");
                    }

                    iBrojPrelaza = fajloviPrelazi.Length;
                }
                else
                {
                    Directory.CreateDirectory(putanjaPrelaza);
                    fajloviPrelazi = null;
                }
                // The conversions run only after every array and count has been set, including the
                // null arrays of newly created folders.
                KonvertujSlike();
                KonvertujAnimacije();
                KonvertujPrelaze();
            }
            else
            {
                // With no folder for this resolution, the whole tree is created, every array is
                // null and every count is 0 before the conversions run.
                Directory.CreateDirectory(sPutanja);
                string putanjaSlike = sPutanja + "\\Images";
                string putanjaPlivajucihSlika = sPutanja + "\\FloatingImages";
                string putanjaAnimacija = sPutanja + "\\Animations";
                string putanjaPrelaza = sPutanja + "\\Wipes";
                Directory.CreateDirectory(putanjaSlike);
                Directory.CreateDirectory(putanjaPlivajucihSlika);
                Directory.CreateDirectory(putanjaAnimacija);
                Directory.CreateDirectory(putanjaPrelaza);

                fajloviSlike = null;
                fajloviPlivajuceSlike = null;
                fajloviAnimacije = null;
                fajloviPrelazi = null;
                iBrojSlika = 0;
                iBrojPlivajucihSlika = 0;
                iBrojAnimacija = 0;
                iBrojPrelaza = 0;
                KonvertujSlike();
                KonvertujAnimacije();
                KonvertujPrelaze();
            }
            // This runs in both branches, after the conversions.
            PromeniBojuPikselaiOblikAnimacijePrelazi();
        }

        private bool ProveriFajlove(System.IO.FileInfo[] fajlovi)
        {
            return true;
        }
    }
}
