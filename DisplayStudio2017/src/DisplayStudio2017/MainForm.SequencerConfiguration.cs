/*
 * Keeps the timeline strips in step with the display and sequencer lists, and loads sequencer
 * settings, scenes, subroutines and command codes from INI files under Utils.DATA_FOLDER. It also
 * handles several menu, tab and library actions of the main form. A timeline label is tied to its
 * DisplejObjekat only by sharing the same child index, so each add, rename, move and removal must
 * reach both panels in the same order. The loaders rebuild the form's lists on each call and read
 * a value only for keys that Utils.GetKeys reports in that section.
 */
using LORSATRO;
using MDY = System.Text.RegularExpressions;
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
using Task = System.Threading.Tasks.Task;
using Thread = System.Threading.Thread;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Relabels library items in one pass over flpLibrary. Text items get sTextName. Embedded
        /// transitions are named by their order of appearance among embedded transitions, not by
        /// IndeksUgradjenogPrelaza. Every control in flpLibrary is cast to LibraryObjekat.
        /// </summary>
        public void IzmeniImenaUgradjenihPrelazaiTekstova()
        {
            // Counts only embedded transitions, so other items between them do not use up names
            // from sEmbeddedWipeName.
            int ConsecutiveEmbeddedWipeOrder = 0;
            for (int i = 0; i < flpLibrary.Controls.Count; i++)
            {
                LibraryObjekat objekat = (LibraryObjekat)flpLibrary.Controls[i];
                if (objekat.TipElementa == "Tekst")
                {
                    objekat.Labela.Text = sTextName;
                }
                // A transition counts as embedded when it has no media index (IndeksMedija below
                // 0) but does have an embedded index. The single & evaluates all three tests.
                if (objekat.TipElementa == "Prelaz" & objekat.IndeksMedija < 0 & objekat.IndeksUgradjenogPrelaza >= 0)
                {
                    // Names run out after sEmbeddedWipeName.Length items. With three names, the
                    // fifth embedded transition has counter 4 and takes the else branch.
                    if (ConsecutiveEmbeddedWipeOrder < sEmbeddedWipeName.Length)
                    {
                        objekat.Labela.Text = sEmbeddedWipeName[ConsecutiveEmbeddedWipeOrder];
                    }
                    else
                    {
                        // The fallback is sEmbeddedWipe, a space and the zero-based counter, for
                        // example sEmbeddedWipe + " 4" for the fifth embedded transition.
                        objekat.Labela.Text = sEmbeddedWipe + " " + ConsecutiveEmbeddedWipeOrder.ToString();
                    }
                    ConsecutiveEmbeddedWipeOrder++;
                }
            }
        }

        /// <summary>
        /// Opens the Excel-table upload dialog modally. The addresses and timeout are filled in
        /// only when the Ethernet setting is on; otherwise the dialog keeps its own values.
        /// </summary>
        private void writeExcelTableToDisplayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpisExcelTabeleuDisplej UETD = new UpisExcelTabeleuDisplej();
            if (DisplayStudio2017.Properties.Settings.Default.bEthernet)
            {
                // In single-display mode only the current address is sent as a one-element array.
                // Otherwise the whole device address array is passed.
                if (displejmod == DisplejMod.Single)
                {
                    UETD.sIPAdrese = new string[] { sCurrentIPAddress };
                }
                else
                {
                    UETD.sIPAdrese = sDeviceIPaddresses;
                }
                UETD.iTCPTimeout = iTCPTimeout;
            }
            UETD.ShowDialog();
        }
        /// <summary>
        /// Builds one timeline label for a display or sequencer object and appends it to the end of
        /// the matching strip. Its index there must equal the object's index in its own panel,
        /// because every later lookup is by index.
        /// </summary>
        private void UbaciLabeluNaVremenskuLiniju(DisplejObjekat displejobjekat)
        {
            Label labela = new Label();

            // AutoSize is off so that Width alone carries the duration scale set below.
            labela.AutoSize = false;
            labela.BackColor = Color.LightSkyBlue;

            // lblText holds a duration such as "2.5 s". The " s" suffix is removed, and
            // double.TryParse reads the rest with the current culture.
            string sDuzinaTrajanja = displejobjekat.lblText.Text.Replace(" s", "");
            double dDuzina = 1;
            bool bDuzina = double.TryParse(sDuzinaTrajanja, out dDuzina);
            // Width is seconds times pixels per second. For example, 2.5 with
            // iSirinaJediniceVremenskeLinije = 40 gives 100 px. Text that does not parse gives
            // width 0, because TryParse writes 0 on failure and replaces the initial 1.
            labela.Width = (int)(dDuzina * iSirinaJediniceVremenskeLinije);
            labela.Height = 15;
            labela.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labela.Text = displejobjekat.Ime.Text;
            labela.TextAlign = ContentAlignment.MiddleCenter;
            labela.Cursor = Cursors.Default;
            // Each label gets its own tooltip with the full name, since a narrow fixed-width label
            // can cut the name off.
            System.Windows.Forms.ToolTip ToolTip1 = new System.Windows.Forms.ToolTip();

            ToolTip1.AutoPopDelay = 5000;
            ToolTip1.InitialDelay = 100;
            ToolTip1.ReshowDelay = 100;
            ToolTip1.ShowAlways = true;

            ToolTip1.SetToolTip(labela, labela.Text);
            FlowLayoutPanel flpVremenskaLinija = flpDisplejVremenskaLinija;
            // Sequencer effects go to the sequencer strip and every other type goes to the display
            // strip, so the target depends on the object, not on the caller.
            if (displejobjekat.TipElementa == "SekvencerEfekat")
            {
                flpVremenskaLinija = flpSekvencerVremenskaLinija;
            }
            // Adding a control must happen on the thread that owns the panel. Calls from another
            // thread are marshalled with Invoke, which waits until the add is done.
            if (flpVremenskaLinija.InvokeRequired)
            {
                flpVremenskaLinija.Invoke(new MethodInvoker(delegate
                {
                    flpVremenskaLinija.Controls.Add(labela);
                }));
            }
            else
                flpVremenskaLinija.Controls.Add(labela);
        }
        /// <summary>
        /// Updates the width and text of an existing label after the object's duration or name
        /// changed. The label is found at the object's index in its parent panel, so the object
        /// must still sit at the index its label has.
        /// </summary>
        private void IzmeniLabeluNaVremenskojLiniji(DisplejObjekat displejobjekat)
        {
            FlowLayoutPanel flpPanel = (FlowLayoutPanel)displejobjekat.Parent;
            int iRB = flpPanel.Controls.IndexOf(displejobjekat);
            // Unlike the insert path, double.Parse is used below, so a duration text that is not a
            // number throws here instead of giving width 0.
            if (displejobjekat.TipElementa != "SekvencerEfekat")
            {
                Label labela = (Label)flpDisplejVremenskaLinija.Controls[iRB];
                string sDuzinaTrajanja = displejobjekat.lblText.Text.Replace(" s", "");
                labela.Width = (int)(double.Parse(sDuzinaTrajanja) * iSirinaJediniceVremenskeLinije);
                labela.Text = displejobjekat.Ime.Text;
            }
            else
            {
                // Sekvencer objekat
                Label labela = (Label)flpSekvencerVremenskaLinija.Controls[iRB];
                string sDuzinaTrajanja = displejobjekat.lblText.Text.Replace(" s", "");
                labela.Width = (int)(double.Parse(sDuzinaTrajanja) * iSirinaJediniceVremenskeLinije);
                labela.Text = displejobjekat.Ime.Text;
            }
        }
        /// <summary>
        /// Moves a display label to iNovaPozicija. The label is found by the object's current
        /// index, so call this before the object itself moves in its panel; after the move the
        /// lookup would hit a different label.
        /// </summary>
        private void IzmeniPozicijuLabeleNaVremenskojLiniji(DisplejObjekat displejobjekat, int iNovaPozicija)
        {
            FlowLayoutPanel flpPanel = (FlowLayoutPanel)displejobjekat.Parent;
            int iRB = flpPanel.Controls.IndexOf(displejobjekat);
            Label labela = (Label)flpDisplejVremenskaLinija.Controls[iRB];
            flpDisplejVremenskaLinija.Controls.SetChildIndex(labela, iNovaPozicija);
        }
        /// <summary>
        /// The sequencer-strip twin of the method above, with the same rule: call it while the
        /// object is still at its old index.
        /// </summary>
        private void IzmeniPozicijuLabeleNaSekvencerVremenskojLiniji(DisplejObjekat displejobjekat, int iNovaPozicija)
        {
            FlowLayoutPanel flpPanel = (FlowLayoutPanel)displejobjekat.Parent;
            int iRB = flpPanel.Controls.IndexOf(displejobjekat);
            Label labela = (Label)flpSekvencerVremenskaLinija.Controls[iRB];
            flpSekvencerVremenskaLinija.Controls.SetChildIndex(labela, iNovaPozicija);
        }
        /// <summary>
        /// Rebuilds the display strip from every object in flp, in flp's order, so label index i
        /// matches object i again. The strip is hidden during the rebuild and shown afterwards, so
        /// the partly filled strip is never displayed.
        /// </summary>
        private void DodajLabeleNaVremenskuLiniju(FlowLayoutPanel flp)
        {
            flpDisplejVremenskaLinija.Visible = false;
            flpDisplejVremenskaLinija.Controls.Clear();
            for (int i = 0; i < flp.Controls.Count; i++)
            {
                DisplejObjekat displejObjekat = (DisplejObjekat)flp.Controls[i];
                // Each object's label goes to the strip chosen by its TipElementa, so this rebuild
                // fills flpDisplejVremenskaLinija only as far as flp holds objects other than
                // sequencer effects.
                UbaciLabeluNaVremenskuLiniju(displejObjekat);
            }
            flpDisplejVremenskaLinija.Visible = true;
        }
        /// <summary>
        /// Same rebuild for the sequencer strip. Only objects of type SekvencerEfekat land on it,
        /// because the insert method chooses the strip per object.
        /// </summary>
        private void DodajLabeleNaSekvencerVremenskuLiniju(FlowLayoutPanel flp)
        {
            flpSekvencerVremenskaLinija.Visible = false;
            flpSekvencerVremenskaLinija.Controls.Clear();
            for (int i = 0; i < flp.Controls.Count; i++)
            {
                DisplejObjekat displejObjekat = (DisplejObjekat)flp.Controls[i];
                UbaciLabeluNaVremenskuLiniju(displejObjekat);
            }
            flpSekvencerVremenskaLinija.Visible = true;
        }
        /// <summary>
        /// Removes the display label at the object's index. Call it before the object leaves its
        /// parent panel: Parent is read here, and IndexOf gives -1 once the object is gone.
        /// </summary>
        private void UkloniLabeluSaVremenskeLinije(DisplejObjekat displejobjekat)
        {
            FlowLayoutPanel flpPanel = (FlowLayoutPanel)displejobjekat.Parent;
            int iRB = flpPanel.Controls.IndexOf(displejobjekat);
            // Skips removal when the object is not found (-1) or the strip has fewer labels than
            // that index, so a strip out of step is left as it is.
            if ((iRB >= 0) & (flpDisplejVremenskaLinija.Controls.Count > iRB))
            {
                flpDisplejVremenskaLinija.Controls.RemoveAt(iRB);
            }
        }
        /// <summary>
        /// Sequencer-strip twin of the method above. Like it, it must run while the object is still
        /// in its parent panel.
        /// </summary>
        private void UkloniLabeluSaSekvencerVremenskeLinije(DisplejObjekat displejobjekat)
        {
            FlowLayoutPanel flpPanel = (FlowLayoutPanel)displejobjekat.Parent;
            int iRB = flpPanel.Controls.IndexOf(displejobjekat);
            if (iRB >= 0)
            {
                flpSekvencerVremenskaLinija.Controls.RemoveAt(iRB);
            }
        }
        /// <summary>
        /// Opens the sequencer channel drawing dialog modally and passes the form's bKrst flag as
        /// bOblikKrsta before showing it.
        /// </summary>
        private void sequencerChannelsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CrtanjeKanalaSekvencera ksek = new CrtanjeKanalaSekvencera();
            ksek.bOblikKrsta = bKrst;
            ksek.ShowDialog();
        }
        /// <summary>
        /// Loads the selected sequencer configuration from its Configuration.ini: general settings,
        /// then scenes as byte arrays of channel values, then subroutines with their commands,
        /// labels and parameters. Scenes are sized by the channel count, so the Configuration
        /// section must be read first.
        /// </summary>
        public void UcitajKonfiguracijuSekvencera()
        {
            string sDefaultString = "???";
            // The folder number is padded to two digits. For example, iSekvencerKonfiguracija = 3
            // gives ...\BW Sequences\Configuration03\Configuration.ini.
            string sPutanja = Utils.DATA_FOLDER + @"\BW Sequences\Configuration" + iSekvencerKonfiguracija.ToString().PadLeft(2, '0') + @"\Configuration.ini";
            // These defaults apply when a key is missing, since every value below is read only if
            // its key is listed in the section.
            bShowDisplayInSequencerMode = true;
            bShowSequencesInSequencerMode = true;
            iSequencerPeriod = 1000;
            iSequencerPeriod100ms = 100;

            List<string> listaKategorija = Utils.GetCategories(sPutanja);
            string sKategorija = "Configuration";
            List<string> listaKljuceva = Utils.GetKeys(sPutanja, sKategorija);
            foreach (string sKljuc in listaKljuceva)
            {
                if (sKljuc == "NumberOfChannels")
                {
                    string sBrojKanalaSekvencera = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                    // If the text is not a number, TryParse stores 0. The scene arrays built below
                    // then have no channels.
                    int.TryParse(sBrojKanalaSekvencera, out iBrojKanalaSekvencera);
                }
                if (sKljuc == "ShowDisplay")
                {
                    string sPokaziDisplej = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                    int iPokaziDisplej = 1;
                    // A value that does not parse also yields 0 here, because TryParse overwrites
                    // the initial 1. Only a present key whose value is 0 or not numeric hides the
                    // display.
                    int.TryParse(sPokaziDisplej, out iPokaziDisplej);
                    if (iPokaziDisplej == 0)
                    {
                        bShowDisplayInSequencerMode = false;
                    }
                }
                if (sKljuc == "ShowSequences")
                {
                    string sPokaziSekvence = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                    int iPokaziSekvence = 1;
                    int.TryParse(sPokaziSekvence, out iPokaziSekvence);
                    if (iPokaziSekvence == 0)
                    {
                        bShowSequencesInSequencerMode = false;
                    }
                }
                if (sKljuc == "SequencerPeriod(ms)")
                {
                    string sSequencerPeriod = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                    int iTmpSequencerPeriod = 1000;
                    int.TryParse(sSequencerPeriod, out iTmpSequencerPeriod);
                    // A missing key keeps the 1000 set above. A present key always replaces it
                    // with the parsed result, which is 0 when the text is not a number.
                    iSequencerPeriod = iTmpSequencerPeriod;
                }
                if (sKljuc == "SequencerPeriod100ms(ms)")
                {
                    string sSequencerPeriod100ms = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                    int iTmpSequencerPeriod100ms = 1000;
                    int.TryParse(sSequencerPeriod100ms, out iTmpSequencerPeriod100ms);
                    iSequencerPeriod100ms = iTmpSequencerPeriod100ms;
                }
            }
            listaKategorija = Utils.GetCategories(sPutanja);
            sKategorija = "Scenes";
            listaKljuceva = Utils.GetKeys(sPutanja, sKategorija);
            foreach (string sKljuc in listaKljuceva)
            {
                if (sKljuc == "Number")
                {
                    string sBrojScena = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                    bool bBrojScena = int.TryParse(sBrojScena, out iBrojScena);
                }
            }
            // A fresh list, so scenes from a previous configuration do not remain.
            listaScene = new List<byte[]>();
            for (int i = 0; i < iBrojScena; i++)
            {
                // Scene sections are named Scene0, Scene1 and so on, up to iBrojScena - 1. Only
                // sections with a Channels key add an entry to listaScene.
                sKategorija = "Scene" + i.ToString();
                listaKljuceva = Utils.GetKeys(sPutanja, sKategorija);
                // Channels that the scene string does not supply stay 0.
                byte[] bScena = new byte[iBrojKanalaSekvencera];
                foreach (string sKljuc in listaKljuceva)
                {
                    if (sKljuc == "Channels")
                    {
                        string sScena = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                        int RB = 0;
                        // Values are peeled off one comma at a time until the string has no comma
                        // or every channel is filled; extra values are ignored. For example,
                        // "10,20,30" with 4 channels stores 10 and 20 here.
                        while (sScena.Contains(",") & RB < iBrojKanalaSekvencera)
                        {
                            string sVrednostKanala = sScena.Substring(0, sScena.IndexOf(","));
                            byte.TryParse(sVrednostKanala, out bScena[RB]);
                            sScena = sScena.Substring(sScena.IndexOf(",") + 1);
                            RB++;
                        }
                        // Takes the value after the last comma. In the example, 30 goes to index 2
                        // and index 3 stays 0. An empty or non-numeric part stores 0, since
                        // TryParse writes 0 on failure.
                        if ((sScena.Length > 0) & (RB < iBrojKanalaSekvencera))
                        {
                            byte.TryParse(sScena, out bScena[RB]);
                        }
                        listaScene.Add(bScena);
                    }
                }
            }

            // Reset so that a missing Number key loads no subroutines.
            iBrojPodprograma = 0;
            listaKategorija = Utils.GetCategories(sPutanja);
            sKategorija = "Subroutines";
            listaKljuceva = Utils.GetKeys(sPutanja, sKategorija);
            foreach (string sKljuc in listaKljuceva)
            {
                if (sKljuc == "Number")
                {
                    string sBrojPodprograma = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                    bool bBrojPodprograma = int.TryParse(sBrojPodprograma, out iBrojPodprograma);
                }
            }
            listaPodprogrami = new List<SekvencerPodprogram>();
            for (int i = 0; i < iBrojPodprograma; i++)
            {
                SekvencerPodprogram podprogram = new SekvencerPodprogram();
                // Every subroutine gets the same fixed number of parameter slots, whatever the
                // file defines.
                podprogram.BrojParametara = iMaksimalniBrojParametaraSekvencera;
                sKategorija = "Subroutine" + i.ToString();
                listaKljuceva = Utils.GetKeys(sPutanja, sKategorija);
                foreach (string sKljuc in listaKljuceva)
                {
                    if (sKljuc == "Name")
                    {
                        podprogram.Ime = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                    }
                }
                int CI = 0;
                podprogram.Komande = new List<string>();
                podprogram.Labele = new List<string>();
                // Commands are keys C0, C1, ... read in order until the first missing number, so a
                // gap ends the list and later keys are not read.
                while (listaKljuceva.Contains("C" + CI.ToString()))
                {
                    string sKomanda = Utils.GetIniFileString(sPutanja, sKategorija, "C" + CI.ToString(), sDefaultString);
                    podprogram.Komande.Add(sKomanda);
                    // A command starting with "L:" in either case marks a label. For example, "L:
                    // start " gives the label "start".
                    if (sKomanda.Length >= 2 && sKomanda.Substring(0, 2).ToUpper() == "L:")
                    {
                        string sLabela = sKomanda.Substring(2);
                        char[] charsToTrim = { ' ' };
                        sLabela = sLabela.TrimStart(charsToTrim);
                        sLabela = sLabela.TrimEnd(charsToTrim);
                        podprogram.Labele.Add(sLabela);
                    }
                    else
                    {
                        // Non-label commands add an empty string, which keeps Labele index-aligned
                        // with Komande.
                        podprogram.Labele.Add("");
                    }
                    CI++;
                }
                podprogram.ParametarTekstovi = new string[iMaksimalniBrojParametaraSekvencera];
                podprogram.ParametarVrednosti = new int[iMaksimalniBrojParametaraSekvencera];
                podprogram.ParametarMinimumi = new int[iMaksimalniBrojParametaraSekvencera];
                podprogram.ParametarMaksimumi = new int[iMaksimalniBrojParametaraSekvencera];
                // Each slot starts with value -1, minimum 0 and maximum 255, and any of these may
                // be overridden by keys P<n>.Text, .Value, .Minimum and .Maximum.
                for (int CP = 0; CP < iMaksimalniBrojParametaraSekvencera; CP++)
                {
                    podprogram.ParametarVrednosti[CP] = -1;
                    podprogram.ParametarMinimumi[CP] = 0;
                    podprogram.ParametarMaksimumi[CP] = 255;
                    foreach (string sKljuc in listaKljuceva)
                    {
                        // The key is upper-cased before comparing, and only the suffix literal is
                        // upper-cased, which is enough since "P" and the digits do not change. So
                        // "p0.text" and "P0.Text" both match slot 0.
                        if (sKljuc.ToUpper() == "P" + CP.ToString() + ".Text".ToUpper())
                        {
                            podprogram.ParametarTekstovi[CP] = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                        }
                        if (sKljuc.ToUpper() == "P" + CP.ToString() + ".Value".ToUpper())
                        {
                            string sParametarVrednost = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                            // TryParse writes straight into the array. A Value key that does not
                            // parse therefore stores 0, not the -1 default.
                            bool bParametarVrednost = int.TryParse(sParametarVrednost, out podprogram.ParametarVrednosti[CP]);
                        }
                        if (sKljuc.ToUpper() == "P" + CP.ToString() + ".Minimum".ToUpper())
                        {
                            string sParametarMinimum = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                            bool bParametarMinimum = int.TryParse(sParametarMinimum, out podprogram.ParametarMinimumi[CP]);
                        }
                        if (sKljuc.ToUpper() == "P" + CP.ToString() + ".Maximum".ToUpper())
                        {
                            string sParametarMaksimum = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultString);
                            bool bParametarMaksimum = int.TryParse(sParametarMaksimum, out podprogram.ParametarMaksimumi[CP]);
                        }
                    }
                    // -1 means no Value key was given. A parameter that has a Text gets its
                    // minimum instead; for example, P1.Text with P1.Minimum=10 and no P1.Value
                    // yields value 10. Slots without Text keep -1.
                    if (podprogram.ParametarTekstovi[CP] != null)
                    {
                        if (podprogram.ParametarVrednosti[CP] == -1)
                        {
                            podprogram.ParametarVrednosti[CP] = podprogram.ParametarMinimumi[CP];
                        }
                    }
                }
                // The optional D key gives the duration formula text, and Comment gives a free
                // comment. Both are left unset when absent.
                if (listaKljuceva.Contains("D"))
                {
                    string kljuc = @"D";
                    podprogram.FormulaZaTrajanje = Utils.GetIniFileString(sPutanja, sKategorija, kljuc, sDefaultString);
                }
                if (listaKljuceva.Contains("Comment"))
                {
                    string kljuc = @"Comment";
                    podprogram.Komentar = Utils.GetIniFileString(sPutanja, sKategorija, kljuc, sDefaultString);
                }
                listaPodprogrami.Add(podprogram);
            }
        }
        /// <summary>
        /// Collects the Name from the Configuration section of each subfolder's Configuration.ini
        /// under BW Sequences, in the order GetDirectories returns. Subfolders without a Name key
        /// add nothing.
        /// </summary>
        private void UcitajImenaSekvencerskihKonfiguracija()
        {
            listaImenaSekvencerskihKonfiguracija.Clear();
            string sPutanja = Utils.DATA_FOLDER + @"\BW Sequences\";
            // The folder is created first, so a fresh install lists an empty set instead of
            // failing on a missing directory.
            if (!System.IO.Directory.Exists(sPutanja)) System.IO.Directory.CreateDirectory(sPutanja);
            DirectoryInfo dInfo = new DirectoryInfo(sPutanja);
            DirectoryInfo[] dsubIA = dInfo.GetDirectories();
            string sDefaultString = "???";
            for (int i = 0; i < dsubIA.Length; i++)
            {
                string sDirName = dsubIA[i].FullName + @"\Configuration.ini";
                List<string> listaKategorija = Utils.GetCategories(sDirName);
                string sKategorija = "Configuration";
                List<string> listaKljuceva = Utils.GetKeys(sDirName, sKategorija);
                foreach (string sKljuc in listaKljuceva)
                {
                    if (sKljuc == "Name")
                    {
                        listaImenaSekvencerskihKonfiguracija.Add(Utils.GetIniFileString(sDirName, sKategorija, sKljuc, sDefaultString));
                    }
                }

            }
        }

        /// <summary>
        /// Opens a non-modal editor in play-list mode, preloaded with the play-list text from
        /// Exchange.
        /// </summary>
        private void tsmiEditSequencePlayList_Click(object sender, EventArgs e)
        {
            Editor ed = new Editor(this);
            ed.bPlayListIzmene = true;
            ed.Text = Exchange.sValritoNaslov;
            ed.etEditor.Text = Exchange.sValritoListaSekvenci;
            ed.Show();
        }

        /// <summary>
        /// Same editor in sequence mode, preloaded with the sequence text from Exchange.
        /// bPlayListIzmene tells the two modes apart.
        /// </summary>
        private void tsmiEditSequences_Click(object sender, EventArgs e)
        {
            Editor ed = new Editor(this);
            ed.bPlayListIzmene = false;
            ed.Text = Exchange.sValritoNaslov;
            ed.etEditor.Text = Exchange.sValritoSekvenceZaEditor;
            ed.Show();
        }

        /// <summary>
        /// Reads command names and byte codes from SequencerCommands.ini. Each command has a name
        /// key and a matching ...Value key. Names are appended to listaKomandi and codes to
        /// listaVrednostiKomandi in the order the keys come, so the two lists pair up by position
        /// only when the keys follow the same order.
        /// </summary>
        public void UcitajSekvencerKomande()
        {
            string sDefaultFileName = "???";
            string sPutanja = Utils.DATA_FOLDER + @"\BW Sequences\SequencerCommands.ini";
#pragma warning disable 0219
            List<string> listaKategorija = Utils.GetCategories(sPutanja);
#pragma warning restore 0219
            // Both lists are replaced on each call, so commands from an earlier load do not
            // remain.
            listaKomandi = new List<string>();
            listaVrednostiKomandi = new List<byte>();
            listaKomandi.Clear();
            string sKategorija = "Commands";
            List<string> listaKljuceva = Utils.GetKeys(sPutanja, sKategorija);
            foreach (string sKljuc in listaKljuceva)
            {
                if (sKljuc == "CommandSetChannel")
                {
                    sCommandSetChannel = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandSetChannel);
                }
                else if (sKljuc == "CommandSetChannelValue")
                {
                    string sCommandSetChannelValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    // A code that does not parse is stored as 0, because TryParse writes 0 on
                    // failure.
                    byte.TryParse(sCommandSetChannelValue, out bCommandSetChannel);
                    listaVrednostiKomandi.Add(bCommandSetChannel);
                }
                else if (sKljuc == "CommandEndOfSequence")
                {
                    sCommandEndOfSequence = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandEndOfSequence);
                }
                else if (sKljuc == "CommandEndOfSequenceValue")
                {
                    string sCommandEndOfSequenceValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandEndOfSequenceValue, out bCommandEndOfSequence);
                    listaVrednostiKomandi.Add(bCommandEndOfSequence);
                }
                else if (sKljuc == "CommandGoBack")
                {
                    sCommandGoBack = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandGoBack);
                }
                else if (sKljuc == "CommandGoBackValue")
                {
                    string sCommandGoBackValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandGoBackValue, out bCommandGoBack);
                    listaVrednostiKomandi.Add(bCommandGoBack);
                }
                else if (sKljuc == "CommandFadeInAll")
                {
                    sCommandFadeInAll = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandFadeInAll);
                }
                else if (sKljuc == "CommandFadeInAllValue")
                {
                    string sCommandFadeInAllValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandFadeInAllValue, out bCommandFadeInAll);
                    listaVrednostiKomandi.Add(bCommandFadeInAll);
                }
                else if (sKljuc == "CommandGoto")
                {
                    sCommandGoto = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandGoto);
                }
                else if (sKljuc == "CommandGotoValue")
                {
                    string sCommandGotoValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandGotoValue, out bCommandGoto);
                    listaVrednostiKomandi.Add(bCommandGoto);
                }
                else if (sKljuc == "CommandIfTimer1Sec")
                {
                    sCommandIfTimer1Sec = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandIfTimer1Sec);
                }
                else if (sKljuc == "CommandIfTimer1SecValue")
                {
                    string sCommandIfTimer1SecValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandIfTimer1SecValue, out bCommandIfTimer1Sec);
                    listaVrednostiKomandi.Add(bCommandIfTimer1Sec);
                }
                else if (sKljuc == "CommandFadeInScene")
                {
                    sCommandFadeInScene = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandFadeInScene);
                }
                else if (sKljuc == "CommandFadeInSceneValue")
                {
                    string sCommandFadeInSceneValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandFadeInSceneValue, out bCommandFadeInScene);
                    listaVrednostiKomandi.Add(bCommandFadeInScene);
                }
                else if (sKljuc == "CommandFadeOutScene")
                {
                    sCommandFadeOutScene = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandFadeOutScene);
                }
                else if (sKljuc == "CommandFadeOutSceneValue")
                {
                    string sCommandFadeOutSceneValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandFadeOutSceneValue, out bCommandFadeOutScene);
                    listaVrednostiKomandi.Add(bCommandFadeOutScene);
                }
                else if (sKljuc == "CommandCall")
                {
                    sCommandCall = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandCall);
                }
                else if (sKljuc == "CommandCallValue")
                {
                    string sCommandCallValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandCallValue, out bCommandCall);
                    listaVrednostiKomandi.Add(bCommandCall);
                }
                else if (sKljuc == "CommandRollChannels")
                {
                    sCommandRollChannels = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandRollChannels);
                }
                else if (sKljuc == "CommandRollChannelsValue")
                {
                    string sCommandRollChannelsValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandRollChannelsValue, out bCommandRollChannels);
                    listaVrednostiKomandi.Add(bCommandRollChannels);
                }
                else if (sKljuc == "CommandMoveChannels")
                {
                    sCommandMoveChannels = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandMoveChannels);
                }
                else if (sKljuc == "CommandMoveChannelsValue")
                {
                    string sCommandMoveChannelsValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandMoveChannelsValue, out bCommandMoveChannels);
                    listaVrednostiKomandi.Add(bCommandMoveChannels);
                }
                else if (sKljuc == "CommandSetScene")
                {
                    sCommandSetScene = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandSetScene);
                }
                else if (sKljuc == "CommandSetSceneValue")
                {
                    string sCommandSetSceneValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandSetSceneValue, out bCommandSetScene);
                    listaVrednostiKomandi.Add(bCommandSetScene);
                }
                else if (sKljuc == "CommandFadeInRange")
                {
                    sCommandFadeInRange = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandFadeInRange);
                }
                else if (sKljuc == "CommandFadeInRangeValue")
                {
                    string sCommandFadeInRangeValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandFadeInRangeValue, out bCommandFadeInRange);
                    listaVrednostiKomandi.Add(bCommandFadeInRange);
                }
                else if (sKljuc == "CommandFadeScene")
                {
                    sCommandFadeScene = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandFadeScene);
                }
                else if (sKljuc == "CommandFadeSceneValue")
                {
                    string sCommandFadeSceneValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandFadeSceneValue, out bCommandFadeScene);
                    listaVrednostiKomandi.Add(bCommandFadeScene);
                }
                else if (sKljuc == "CommandShift3Channels")
                {
                    sCommandShift3Channels = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandShift3Channels);
                }
                else if (sKljuc == "CommandShift3ChannelsValue")
                {
                    string sCommandShift3ChannelsValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandShift3ChannelsValue, out bCommandShift3Channels);
                    listaVrednostiKomandi.Add(bCommandShift3Channels);
                }
                else if (sKljuc == "CommandSetSequencerPeriod")
                {
                    sCommandSetSequencerPeriod = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandSetSequencerPeriod);
                }
                else if (sKljuc == "CommandSetSequencerPeriodValue")
                {
                    string sCommandSetSequencerPeriodValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandSetSequencerPeriodValue, out bCommandSetSequencerPeriod);
                    listaVrednostiKomandi.Add(bCommandSetSequencerPeriod);
                }
                else if (sKljuc == "CommandSetTimer")
                {
                    sCommandSetTimer = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandSetTimer);
                }
                else if (sKljuc == "CommandSetTimerValue")
                {
                    string sCommandSetTimerValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandSetTimerValue, out bCommandSetTimer);
                    listaVrednostiKomandi.Add(bCommandSetTimer);
                }
                else if (sKljuc == "CommandSetParameter")
                {
                    sCommandSetParameter = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandSetParameter);
                }
                else if (sKljuc == "CommandSetParameterValue")
                {
                    string sCommandSetParameterValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandSetParameterValue, out bCommandSetParameter);
                    listaVrednostiKomandi.Add(bCommandSetParameter);
                }
                else if (sKljuc == "CommandSetTimer100ms")
                {
                    sCommandSetTimer100ms = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandSetTimer100ms);
                }
                else if (sKljuc == "CommandSetTimer100msValue")
                {
                    string sCommandSetTimer100msValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandSetTimer100msValue, out bCommandSetTimer100ms);
                    listaVrednostiKomandi.Add(bCommandSetTimer100ms);
                }
                else if (sKljuc == "CommandIfTimer100ms")
                {
                    sCommandIfTimer100ms = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandIfTimer100ms);
                }
                else if (sKljuc == "CommandIfTimer100msValue")
                {
                    string sCommandIfTimer100msValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandIfTimer100msValue, out bCommandIfTimer100ms);
                    listaVrednostiKomandi.Add(bCommandIfTimer100ms);
                }
                else if (sKljuc == "CommandCheckChannelValueAndJumpIfNotInRange")
                {
                    sCommandCheckChannelValueAndJumpIfNotInRange = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandCheckChannelValueAndJumpIfNotInRange);
                }
                else if (sKljuc == "CommandCheckChannelValueAndJumpIfNotInRangeValue")
                {
                    string sCommandCheckChannelValueAndJumpIfNotInRangeValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandCheckChannelValueAndJumpIfNotInRangeValue, out bCommandCheckChannelValueAndJumpIfNotInRange);
                    listaVrednostiKomandi.Add(bCommandCheckChannelValueAndJumpIfNotInRange);
                }
                else if (sKljuc == "CommandDecVariableAndJumpIfNotZero")
                {
                    sCommandDecVariableAndJumpIfNotZero = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandDecVariableAndJumpIfNotZero);
                }
                else if (sKljuc == "CommandDecVariableAndJumpIfNotZeroValue")
                {
                    string sCommandDecVariableAndJumpIfNotZeroValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandDecVariableAndJumpIfNotZeroValue, out bCommandDecVariableAndJumpIfNotZero);
                    listaVrednostiKomandi.Add(bCommandDecVariableAndJumpIfNotZero);
                }
                else if (sKljuc == "CommandSetFadeIn")
                {
                    sCommandSetFadeIn = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandSetFadeIn);
                }
                else if (sKljuc == "CommandSetFadeInValue")
                {
                    string sCommandSetFadeInValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandSetFadeInValue, out bCommandSetFadeIn);
                    listaVrednostiKomandi.Add(bCommandSetFadeIn);
                }
                else if (sKljuc == "CommandSetFadeOut")
                {
                    sCommandSetFadeOut = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    listaKomandi.Add(sCommandSetFadeOut);
                }
                else if (sKljuc == "CommandSetFadeOutValue")
                {
                    string sCommandSetFadeOutValue = Utils.GetIniFileString(sPutanja, sKategorija, sKljuc, sDefaultFileName);
                    byte.TryParse(sCommandSetFadeOutValue, out bCommandSetFadeOut);
                    listaVrednostiKomandi.Add(bCommandSetFadeOut);
                }
            }
            // A second pass: for six of the commands, the code is taken from listaVrednostiKomandi
            // at the position where that command's name sits in listaKomandi. This replaces the
            // codes parsed directly above. If two names are equal, the last matching position
            // wins.
            for (int i = 0; i < listaKomandi.Count; i++)
            {
                if (sCommandSetSequencerPeriod == listaKomandi[i])
                {
                    bCommandSetSequencerPeriod = listaVrednostiKomandi[i];
                }
                if (sCommandSetTimer == listaKomandi[i])
                {
                    bCommandSetTimer = listaVrednostiKomandi[i];
                }
                if (sCommandSetParameter == listaKomandi[i])
                {
                    bCommandSetParameter = listaVrednostiKomandi[i];
                }
                if (sCommandCall == listaKomandi[i])
                {
                    bCommandCall = listaVrednostiKomandi[i];
                }
                if (sCommandGoto == listaKomandi[i])
                {
                    bCommandGoto = listaVrednostiKomandi[i];
                }
                if (sCommandEndOfSequence == listaKomandi[i])
                {
                    bCommandEndOfSequence = listaVrednostiKomandi[i];
                }
            }
        }
        /// <summary>
        /// Creates the Sequences tree node and the Sequencer tab, fills the tab with an inner tab
        /// control holding the sequencer lists, and adds the tab to tabProject.
        /// </summary>
        public void UbaciSekvencerNodiTab()
        {
            tnSekvence = new TreeListViewItem(sSequences);
            tnSekvence.Name = "NodeSequences";

            tabSequencer = new TabPageCaptionDisplay();
            tabSequencer.Text = sSequences;
            tabSequencer.Name = "Sequencer";
            tabSequencer.UseVisualStyleBackColor = true;
            tabSequencer.Padding = new System.Windows.Forms.Padding(3);
            // The caption placeholder is added to the page before the filling tab control.
            tabSequencer.Controls.Add(tbxTabCaptionPlaceHolderSekvencer);

            // Its first page is the sequencer list that goes with the main list.
            tabControlSekvencer = new TabControlSequencer();
            tabControlSekvencer.Dock = DockStyle.Fill;
            tabControlSekvencer.Name = "tabControlSekvencer";
            // Handlers are attached before DodajSekvencerListu, so selection changes caused while
            // the first list is added already reach tabControlSekvencer_SelectedIndexChanged.
            tabControlSekvencer.SelectedIndexChanged += tabControlSekvencer_SelectedIndexChanged;
            tabControlSekvencer.MouseClick += tabControlSekvencer_MouseClick;
            tabSequencer.Controls.Add(tabControlSekvencer);
            DodajSekvencerListu();
            tabProject.TabPages.Add(tabSequencer);
        }
        /// <summary>
        /// On a right click over a tab header, that tab is selected and cmsTabovi opens at the
        /// click point. Clicks outside every header do nothing.
        /// </summary>
        private void tabControlTimeline_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                int r = GetTabIndex(e.Location, tabControlTimeline);
                if (r != -1)
                {
                    tabControlTimeline.SelectedIndex = r;
                    cmsTabovi.Show(tabControlTimeline, e.Location);
                }
            }
        }
        /// <summary>
        /// Same behaviour for the sequencer tab control. Both handlers share the same context menu,
        /// which therefore acts on whichever control was clicked last.
        /// </summary>
        private void tabControlSekvencer_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                int r = GetTabIndex(e.Location, tabControlSekvencer);
                if (r != -1)
                {
                    tabControlSekvencer.SelectedIndex = r;
                    cmsTabovi.Show(tabControlSekvencer, e.Location);
                }
            }
        }
        /// <summary>
        /// Returns the index of the first tab whose header rectangle contains p, or -1 if none
        /// does. Both tab controls are passed here as TabControlReorder.
        /// </summary>
        private int GetTabIndex(Point p, TabControlReorder tabControl)
        {
            int ret = -1;
            for (int i = 0; i < tabControl.TabCount; ++i)
            {
                if (tabControl.GetTabRect(i).Contains(p)) return i;
            }
            return ret;
        }

        /// <summary>
        /// Formats a log line with the address and block count, each written in decimal padded to
        /// four digits and in hex. For example, address 300 and length 16 give "...0300(0x012C)
        /// Number of blocks: 0016(0x0010)". PadLeft does not shorten longer values, so 12345 stays
        /// five digits.
        /// </summary>
        private string UpisiVerifikujEksternuMemorijuLog(string sPocetak, int iAdresa, int iDuzina)
        {
            return sPocetak + iAdresa.ToString().PadLeft(4, '0') + @"(0x" + iAdresa.ToString("X4") + @") Number of blocks: " + iDuzina.ToString().PadLeft(4, '0') + @"(0x" + iDuzina.ToString("X4") + @")";
        }
        /// <summary>
        /// Same layout as the external-memory line, but the count is labelled as bytes.
        /// </summary>
        private string UpisiVerifikujInternuMemorijuLog(string sPocetak, int iAdresa, int iDuzina)
        {
            return sPocetak + iAdresa.ToString().PadLeft(4, '0') + @"(0x" + iAdresa.ToString("X4") + @") Number of bytes: " + iDuzina.ToString().PadLeft(4, '0') + @"(0x" + iDuzina.ToString("X4") + @")";
        }
        /// <summary>
        /// Sorts by name the library folder of the right-clicked item's kind that has an order.txt
        /// (the highlighted folder first, if it is of that kind), shown on the Files tab; without
        /// such a folder, the highlighted folder.
        /// </summary>
        private void AranzirajImenaMedijauLibrary(bool bAscending)
        {
            // Without a right-clicked library item, the kind is an empty string, and the folder
            // search below then falls back to getSelectedFolder unless some folder's element type
            // is also empty.
            string sVrsta = POLibrary == null ? "" : POLibrary.TipElementa;
            // OrderBy on !Highlight puts highlighted folders first (false sorts before true).
            // OrderBy is stable, so folders otherwise keep their control order. A folder qualifies
            // if it has order.txt and its type maps to the same element type as the clicked item.
            DMVFolder folder = flData.Controls.OfType<DMVFolder>().OrderBy(f => !f.Highlight)
                .FirstOrDefault(f => File.Exists(Path.Combine(f.Path, "order.txt")) && new DMVFile { FileType = f.Type }.elementType() == sVrsta) ?? getSelectedFolder();
            // Neither a matching folder nor a selected folder exists, so nothing is sorted.
            if (folder == null) return;
            // The chosen folder is passed to f_WasClicked as the sender, as a click on it would,
            // before its order.txt is sorted.
            f_WasClicked(folder, EventArgs.Empty);
            sortInTxtFile(bAscending, folder.Path, folder.Type);
        }
        private void ascendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AranzirajImenaMedijauLibrary(true);
        }
        private void descendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AranzirajImenaMedijauLibrary(false);
        }
    }
}
