/*
 * Switches the main form between the display-studio editing mode and an active-panels mode. In
 * active-panels mode a grid lists every numbered $R/$C marker found in the text of each timeline
 * list. Default column settings come from the ActivePanels section of Settings.ini beside the
 * executable. Each entry into active-panels mode rebuilds the grid from a fresh marker scan,
 * taking per-marker settings from aktivnipaneliBuffer when a matching entry exists and from the
 * ini defaults otherwise. Leaving the mode copies the edited grid back into that buffer, so the
 * buffer carries the user's settings across mode switches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Loads the ActivePanels defaults: on/off flags for which grid columns are shown, and
        /// default values for new rows. A flag key changes its field only when the value is exactly
        /// "1" or "0"; any other text keeps the field's current value. The *Value keys go through
        /// int.Parse, so a non-numeric entry throws. Those values are later used as item indexes
        /// into the grid's combo columns, so they must fall inside each column's item list.
        /// </summary>
        void PripremiTabeluAktivnihPanelaPocetneVrednosti()
        {
            // Passed as the default argument of every GetIniFileString lookup below.
            string pString = "???";

            // Settings.ini is read from the folder of the running executable, not from the current
            // directory.
            string sFileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\Settings.ini";
            GetCategories(sFileName);
            string pSection = "ActivePanels";

            // Each key in the section is handled only by the branch whose name it equals exactly,
            // case included; keys with no branch are ignored here, apart from the TextRowNValue
            // keys read after this loop.
            List<string> lista = GetKeys(sFileName, pSection);

            foreach (string keys in lista)
            {
                if (keys == "Panel")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bPanelColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bPanelColumnActive = false; }
                }
                if (keys == "List")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bListColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bListColumnActive = false; }
                }
                if (keys == "Show")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bShowColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bShowColumnActive = false; }
                }
                if (keys == "ShowValue")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bShowValue = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bShowValue = false; }
                }
                if (keys == "Wipe")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bWipeColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bWipeColumnActive = false; }
                }
                if (keys == "WipeValue")
                {
                    // WipeValue later indexes the wipe column, where 0 is the "No wipe" entry.
                    iWipeValue = int.Parse(GetIniFileString(sFileName, pSection, keys, pString));
                }
                if (keys == "Wipespeed")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bWipespeedColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bWipespeedColumnActive = false; }
                }
                if (keys == "WipespeedValue")
                {
                    iWipespeedValue = int.Parse(GetIniFileString(sFileName, pSection, keys, pString));
                }
                if (keys == "Effect")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bEffectColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bEffectColumnActive = false; }
                }
                if (keys == "EffectValue")
                {
                    // EffectValue later indexes the effect column: 0 to 4 are the built-in
                    // effects, higher values are effect media.
                    iEffectValue = int.Parse(GetIniFileString(sFileName, pSection, keys, pString));
                }
                if (keys == "Rollingspeed")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bRollingspeedColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bRollingspeedColumnActive = false; }
                }
                if (keys == "RollingspeedValue")
                {
                    iRollingSpeedValue = int.Parse(GetIniFileString(sFileName, pSection, keys, pString));
                }
                if (keys == "Font")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bFontColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bFontColumnActive = false; }
                }
                if (keys == "FontValue")
                {
                    // FontValue later indexes the font column, whose items follow the order of the
                    // flpFonts controls.
                    iFontValue = int.Parse(GetIniFileString(sFileName, pSection, keys, pString));
                }
                if (keys == "Zoom")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bZoomColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bZoomColumnActive = false; }
                }
                if (keys == "ZoomValue")
                {
                    iZoomValue = int.Parse(GetIniFileString(sFileName, pSection, keys, pString));
                }
                if (keys == "Freeze")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bFreezeColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bFreezeColumnActive = false; }
                }
                if (keys == "FreezeValue")
                {
                    iFreezeValue = int.Parse(GetIniFileString(sFileName, pSection, keys, pString));
                }
                if (keys == "Loop")
                {
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "1")
                    { bLoopColumnActive = true; }
                    if (GetIniFileString(sFileName, pSection, keys, pString) == "0")
                    { bLoopColumnActive = false; }
                }
                if (keys == "LoopValue")
                {
                    iLoopValue = int.Parse(GetIniFileString(sFileName, pSection, keys, pString));
                }
            }

            // Reads TextRow1Value, TextRow2Value and so on while the next key exists, so numbering
            // must be consecutive: with keys for 1, 2 and 4, only the first two are read. Values
            // are appended to sTextRowValue in that order and later fill the text rows of new
            // panels by position.
            for (int i = 1; lista.Contains("TextRow" + i.ToString() + "Value"); i++)
            {
                string TextRowValue = "TextRow" + i.ToString() + "Value";
                sTextRowValue.Add(GetIniFileString(sFileName, pSection, TextRowValue, pString));
            }

            // Columns 0 through 10 are the fixed settings columns; these indexes match the cell
            // indexes used when rows are filled and when they are read back into the buffer.
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[0].Visible = bPanelColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[1].Visible = bListColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[2].Visible = bShowColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[3].Visible = bWipeColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[4].Visible = bWipespeedColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[5].Visible = bEffectColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[6].Visible = bRollingspeedColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[7].Visible = bFontColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[8].Visible = bZoomColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[9].Visible = bFreezeColumnActive;
            aktivnipanelikontrola.dgvAktivniPaneli.Columns[10].Visible = bLoopColumnActive;
        }

        /// <summary>
        /// Mode toggle. When leaving active-panels mode with rows present, the current cell is
        /// selected before the switch. The visibility of panelPodlogaDisplayStudio is the mode flag
        /// itself: visible means display-studio mode.
        /// </summary>
        void DisplayStudioAktivniPaneliModRada_Click(object sender, EventArgs e)
        {
            if (modrada == ModRada.AktivniPaneli)
            {
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                { aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true; }
            }

            panelPodlogaDisplayStudio.Visible = !panelPodlogaDisplayStudio.Visible;
            if (panelPodlogaDisplayStudio.Visible)
            {
                prebaciUDisplayStudioMod();
            }
            else
            {
                prebaciUActivPanelMod();
            }
        }

        /// <summary>
        /// Leaves active-panels mode: hides the active-panel controls, saves the grid, sets the
        /// mode, icon and toolbar, and only then restarts the main loop.
        /// </summary>
        void prebaciUDisplayStudioMod()
        {
            aktivnipanelikontrola.Visible = false;

            tsTextRows.Visible = false;
            tsTextRowsLabel.Visible = false;
            tsAktivniPaneliTime.Visible = false;
            tsAktivniPaneliDate.Visible = false;
            tsAktivniPaneliTemperature.Visible = false;

            // Must run before the grid is next rebuilt, because PripremiAktivniPaneliTabelu clears
            // every row and restores settings only from aktivnipaneliBuffer.
            UpamtiTabeluuBafer();

            modrada = ModRada.DisplejStudio;
            // The button's icon and tooltip always point to the mode it will switch to next.
            tsDisplayStudioAktivniPaneliModRada.Image = DisplayStudio2011.Properties.Resources.rightArrow;
            tsDisplayStudioAktivniPaneliModRada.ToolTipText = sSwitchtoActivePanelsmode;
            tsAddNewList.Visible = true;
            tsRemoveList.Visible = true;
            tsScheduler.Visible = true;
            UkljuciMainLoop();
        }

        /// <summary>
        /// Enters active-panels mode from the toggle. The main loop is stopped before any control
        /// changes. The text-row choices are rebuilt and the font encodings refreshed before the
        /// grid is rebuilt.
        /// </summary>
        void prebaciUActivPanelMod()
        {
            UgasiMainLoop();

            aktivnipanelikontrola.Visible = true;
            tsTextRows.Visible = true;
            tsTextRowsLabel.Visible = true;
            tsAktivniPaneliTime.Visible = true;
            tsAktivniPaneliDate.Visible = true;
            tsAktivniPaneliTemperature.Visible = true;

            modrada = ModRada.AktivniPaneli;
            tsDisplayStudioAktivniPaneliModRada.Image = DisplayStudio2011.Properties.Resources.Play_Icon;
            tsDisplayStudioAktivniPaneliModRada.ToolTipText = sSwitchtoDisplayStudiomode;
            tsAddNewList.Visible = false;
            tsRemoveList.Visible = false;
            tsScheduler.Visible = false;

            // Text-row choices run from 1 to VisinaDispleja / 7 with integer division: a value of
            // 32 gives 4 items, "1" to "4". iBrojRedovaTekstaAP - 1 is used as the item index, so
            // it must be between 1 and that count.
            int maxno = DisplayStudio2011.Properties.Settings.Default.VisinaDispleja / 7;
            tsTextRows.Items.Clear();
            for (int i = 0; i < maxno; i++)
            {
                tsTextRows.Items.Add((i + 1).ToString());
            }
            tsTextRows.SelectedIndex = iBrojRedovaTekstaAP - 1;

            // Stores the FontEncoding of each flpFonts control in control order, so position n
            // here belongs to the same font as item n of the grid's font column, which is built
            // from the same controls.
            iFontEncodingsFlpFonts.Clear();
            for (int i = 0; i < flpFonts.Controls.Count; i++)
            {
                DisplejObjekat displejObjekat = (DisplejObjekat)flpFonts.Controls[i];
                iFontEncodingsFlpFonts.Add(displejObjekat.FontEncoding);
            }

            PripremiAktivniPaneliTabelu();
        }

        /// <summary>
        /// Same setup as prebaciUActivPanelMod, but it hides the studio panel directly instead of
        /// going through the toggle. This path does not stop the main loop, save the grid, or
        /// refresh iFontEncodingsFlpFonts.
        /// </summary>
        void PrebaciuAktivniPaneliMod()
        {
            panelPodlogaDisplayStudio.Visible = false;

            aktivnipanelikontrola.Visible = true;
            tsTextRows.Visible = true;
            tsTextRowsLabel.Visible = true;
            tsAktivniPaneliTime.Visible = true;
            tsAktivniPaneliDate.Visible = true;
            tsAktivniPaneliTemperature.Visible = true;

            modrada = ModRada.AktivniPaneli;
            tsDisplayStudioAktivniPaneliModRada.Image = DisplayStudio2011.Properties.Resources.Play_Icon;
            tsDisplayStudioAktivniPaneliModRada.ToolTipText = sSwitchtoDisplayStudiomode;
            tsAddNewList.Visible = false;
            tsRemoveList.Visible = false;
            tsScheduler.Visible = false;

            int maxno = DisplayStudio2011.Properties.Settings.Default.VisinaDispleja / 7;
            tsTextRows.Items.Clear();
            for (int i = 0; i < maxno; i++)
            {
                tsTextRows.Items.Add((i + 1).ToString());
            }
            tsTextRows.SelectedIndex = iBrojRedovaTekstaAP - 1;

            PripremiAktivniPaneliTabelu();
        }

        /// <summary>
        /// Rebuilds the active-panels grid. Combo columns 3, 5 and 7 are refilled here; columns 4,
        /// 6 and 8 keep the items they already have. Every stored setting is an index into these
        /// item lists, so the order in which items are added fixes what each saved number means.
        /// Every timeline list is then scanned, and one row is added per distinct (type, number)
        /// marker, in order of first appearance.
        /// </summary>
        public void PripremiAktivniPaneliTabelu()
        {
            MedijiuProjektu();

            DataGridViewComboBoxColumn ComboColumn_3 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[3];
            ComboColumn_3.Items.Clear();
            // Index 0 means no wipe, and embedded wipe i lands at index i + 1. It takes its name
            // from sEmbeddedWipeName when one exists, otherwise from sEmbeddedWipe plus its
            // 1-based number.
            ComboColumn_3.Items.Add("No wipe");
            for (int i = 0; i < iBrojUgradjenihPrelaza; i++)
            {
                if (i < sEmbeddedWipeName.Length)
                { ComboColumn_3.Items.Add(sEmbeddedWipeName[i]); }
                else
                {
                    ComboColumn_3.Items.Add(sEmbeddedWipe + " " + (i + 1).ToString());
                }
            }

            DataGridViewComboBoxColumn ComboColumn_5 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[5];
            ComboColumn_5.Items.Clear();
            // The five built-in effects occupy indexes 0 to 4; effect media follow from index 5.
            ComboColumn_5.Items.Add("Static text");
            ComboColumn_5.Items.Add("Blinking text");
            ComboColumn_5.Items.Add("Roll R2L");
            ComboColumn_5.Items.Add("Down to up scroll");
            ComboColumn_5.Items.Add("Roll L2R");

            // Media of kind 3 extend the effect list and media of kind 2 extend the wipe list,
            // after the built-ins and in sNizMedija order. The shown name drops the first three
            // characters and everything from the last dot. For "ab_Name.bmp", LastIndexOf gives 7,
            // length becomes 11 - 7 = 4, and Substring(3, 11 - 3 - 4) yields "Name".
            for (int i = 0; i < sNizMedija.Length; i++)
            {
                if (iVrstaMedija[i] == 3)
                {
                    int length = sNizMedija[i].LastIndexOf(".");
                    length = sNizMedija[i].Length - length;
                    ComboColumn_5.Items.Add(sNizMedija[i].Substring(3, sNizMedija[i].Length - 3 - length));
                }
                if (iVrstaMedija[i] == 2)
                {
                    int length = sNizMedija[i].LastIndexOf(".");
                    length = sNizMedija[i].Length - length;
                    ComboColumn_3.Items.Add(sNizMedija[i].Substring(3, sNizMedija[i].Length - 3 - length));
                }
            }

            DataGridViewComboBoxColumn ComboColumn_7 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[7];
            ComboColumn_7.Items.Clear();
            // Font names are cut the same way as media names, one item per flpFonts control, so a
            // Font value of n means the n-th control of flpFonts.
            for (int i = 0; i < flpFonts.Controls.Count; i++)
            {
                DisplejObjekat displejObjekat = (DisplejObjekat)flpFonts.Controls[i];
                int length = displejObjekat.FontFile.LastIndexOf(".");
                length = displejObjekat.FontFile.Length - length;
                ComboColumn_7.Items.Add(displejObjekat.FontFile.Substring(3, displejObjekat.FontFile.Length - 3 - length));
            }

            // Three parallel lists hold one entry per distinct marker: its number, its type (1 for
            // $R, 2 for $C), and the indexes of the timeline tabs where it appears. A tab index is
            // added once per occurrence, so a marker used twice in one tab lists that tab twice.
            List<int> ListRedniBrojevi = new List<int>();
            List<int> ListTip = new List<int>();
            List<List<int>> ListPojavljivanjePrema = new List<List<int>>();
            // Each tab page is one list. Its first control is taken as the flow panel holding that
            // list's display objects, and every control in it is cast to DisplejObjekat.
            for (int i = 0; i < tabControlTimeline.TabPages.Count; i++)
            {
                FlowLayoutPanel displejpodloga = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                for (int j = 0; j < displejpodloga.Controls.Count; j++)
                {
                    DisplejObjekat displejObjekat = (DisplejObjekat)displejpodloga.Controls[j];
                    if (displejObjekat.TipElementa == "Tekst")
                    {
                        for (int k = 0; k < displejObjekat.Textobjects.Count; k++)
                        {
                            if (displejObjekat.Textobjects[k].Tip == "Text")
                            {
                                // Only the first "$R" in a text is considered, and a text
                                // containing "$R" is never checked for "$C".
                                if (displejObjekat.Textobjects[k].Text.Contains("$R"))
                                {
                                    int pos = displejObjekat.Textobjects[k].Text.IndexOf("$R");
                                    // This length check guarantees iFormatAktivnihPanela characters
                                    // after the "$R" marker. The substring that follows takes
                                    // iFormatAktivnihPanela characters.
                                    if (displejObjekat.Textobjects[k].Text.Length >= (pos + 2 + iFormatAktivnihPanela))
                                    {
                                        // Exactly iFormatAktivnihPanela characters form the
                                        // number. With a width of 3, "Hi $R012" gives pos 3, and
                                        // Substring(5, 3) = "012" parses to 12. Text that does not
                                        // parse as an int is skipped.
                                        string lista = displejObjekat.Textobjects[k].Text.Substring(pos + 2, iFormatAktivnihPanela);
                                        int redni = 0;
                                        if (int.TryParse(lista, out redni))
                                        {
                                            bool postoji = false;
                                            int r = 0;
                                            // Linear search over the markers found so far. On a
                                            // match, r is left at the matching index, so the tab
                                            // is added to that marker's list.
                                            for (r = 0; r < ListRedniBrojevi.Count; r++)
                                            {
                                                if (ListRedniBrojevi[r] == redni & ListTip[r] == 1)
                                                {
                                                    postoji = true;
                                                    break;
                                                }
                                            }
                                            if (postoji)
                                            {
                                                ListPojavljivanjePrema[r].Add(i);
                                            }
                                            else
                                            {
                                                ListRedniBrojevi.Add(redni);
                                                ListTip.Add(1);
                                                List<int> nova = new List<int>();
                                                nova.Add(i);
                                                ListPojavljivanjePrema.Add(nova);
                                            }
                                        }
                                    }
                                }
                                else if (displejObjekat.Textobjects[k].Text.Contains("$C"))
                                {
                                    // Same handling as the $R branch, recording type 2 instead of
                                    // 1, so an $R and a $C marker with the same number stay
                                    // separate rows.
                                    int pos = displejObjekat.Textobjects[k].Text.IndexOf("$C");
                                    if (displejObjekat.Textobjects[k].Text.Length >= (pos + 2 + iFormatAktivnihPanela))
                                    {
                                        string lista = displejObjekat.Textobjects[k].Text.Substring(pos + 2, iFormatAktivnihPanela);
                                        int redni = 0;
                                        if (int.TryParse(lista, out redni))
                                        {
                                            bool postoji = false;
                                            int r = 0;
                                            for (r = 0; r < ListRedniBrojevi.Count; r++)
                                            {
                                                if (ListRedniBrojevi[r] == redni & ListTip[r] == 2)
                                                {
                                                    postoji = true;
                                                    break;
                                                }
                                            }
                                            if (postoji)
                                            {
                                                ListPojavljivanjePrema[r].Add(i);
                                            }
                                            else
                                            {
                                                ListRedniBrojevi.Add(redni);
                                                ListTip.Add(2);
                                                List<int> nova = new List<int>();
                                                nova.Add(i);
                                                ListPojavljivanjePrema.Add(nova);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Clearing every row means the rows added below take indexes 0, 1, ... in marker
            // order, which is why Rows[i] addresses the row just added for marker i.
            aktivnipanelikontrola.dgvAktivniPaneli.Rows.Clear();
            DataGridViewComboBoxColumn ComboColumn_4 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[4];
            DataGridViewComboBoxColumn ComboColumn_6 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[6];
            DataGridViewComboBoxColumn ComboColumn_8 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[8];

            // Runs only on the first build, and only if the buffer is empty. It creates one buffer
            // entry per marker, all from the ini defaults, so buffer index i matches row i in this
            // branch.
            if (bPrvoPokretanje & aktivnipaneliBuffer.Count == 0)
            {
                for (int i = 0; i < ListRedniBrojevi.Count; i++)
                {
                    AktivniPanel novi = new AktivniPanel();
                    novi.Aktivan = bShowValue;
                    novi.Effect = iEffectValue;
                    novi.Font = iFontValue;
                    novi.Freeze = iFreezeValue;
                    for (int j = 0; j < ListPojavljivanjePrema[i].Count; j++)
                    {
                        // Tab index t is shown as "List" + (t + 1), so the first tab is List1.
                        novi.Liste.Add("List" + (ListPojavljivanjePrema[i][j] + 1).ToString());
                    }
                    novi.Loop = iLoopValue;
                    novi.RedniBroj = ListRedniBrojevi[i];
                    // Text rows take the ini TextRow values by position, and "Text" for any
                    // position beyond them.
                    for (int j = 0; j < iBrojRedovaTekstaAP; j++)
                    {
                        if (j < sTextRowValue.Count)
                        { novi.RedoviTeksta.Add(sTextRowValue[j]); }
                        else
                        { novi.RedoviTeksta.Add("Text"); }
                    }
                    novi.RollingSpeed = iRollingSpeedValue;
                    novi.Tip = ListTip[i];
                    novi.Wipe = iWipeValue;
                    novi.WipeSpeed = iWipespeedValue;
                    novi.Zoom = iZoomValue;
                    aktivnipaneliBuffer.Add(novi);
                }
                for (int i = 0; i < ListRedniBrojevi.Count; i++)
                {
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows.Add(1);
                    string letter = "";
                    if (ListTip[i] == 1) { letter = "R"; }
                    if (ListTip[i] == 2) { letter = "C"; }
                    // The marker cell is the type letter plus the number padded with zeros to the
                    // marker width: type 1, number 12 and width 3 give "R012". UpamtiTabeluuBafer
                    // parses this cell back to find the buffer entry.
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[0].Value = letter + aktivnipaneliBuffer[i].RedniBroj.ToString().PadLeft(iFormatAktivnihPanela, '0');
                    string list = "";
                    for (int j = 0; j < aktivnipaneliBuffer[i].Liste.Count; j++)
                    {
                        if (j > 0) { list += ","; }
                        list += aktivnipaneliBuffer[i].Liste[j];
                    }
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[1].Value = list;
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[2].Value = bShowValue;
                    // Cells 3 to 8 get combo items chosen by index, so each default must be
                    // smaller than its column's item count or the Items indexer throws.
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[3].Value = ComboColumn_3.Items[iWipeValue];
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[4].Value = ComboColumn_4.Items[iWipespeedValue];
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[5].Value = ComboColumn_5.Items[iEffectValue];
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[6].Value = ComboColumn_6.Items[iRollingSpeedValue];
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[7].Value = ComboColumn_7.Items[iFontValue];
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[8].Value = ComboColumn_8.Items[iZoomValue];
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[9].Value = iFreezeValue.ToString();
                    aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[10].Value = iLoopValue.ToString();
                    // Text cells start at column 11, one per text row, so the grid needs at least
                    // 11 + iBrojRedovaTekstaAP columns.
                    for (int j = 0; j < iBrojRedovaTekstaAP; j++)
                    {
                        if (j < sTextRowValue.Count)
                        {
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + j].Value = sTextRowValue[j];
                        }
                        else
                        {
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + j].Value = "Text";
                        }
                    }
                }
            }
            else
            {
                // On later builds each marker takes its settings from the buffer entry with the
                // same number and type, while its list of tabs is always recomputed from the
                // current scan. Buffer entries whose marker was not found in this scan stay in the
                // buffer but get no row.
                for (int i = 0; i < ListRedniBrojevi.Count; i++)
                {
                    bool postoji = false;
                    for (int j = 0; j < aktivnipaneliBuffer.Count; j++)
                    {
                        if (ListRedniBrojevi[i] == aktivnipaneliBuffer[j].RedniBroj & ListTip[i] == aktivnipaneliBuffer[j].Tip)
                        {
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows.Add(1);
                            string letter = "";
                            if (ListTip[i] == 1) { letter = "R"; }
                            if (ListTip[i] == 2) { letter = "C"; }
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[0].Value = letter + aktivnipaneliBuffer[j].RedniBroj.ToString().PadLeft(iFormatAktivnihPanela, '0');
                            string list = "";
                            // The entry's Liste is replaced, so tabs where the marker no longer
                            // appears drop out of both the buffer and the cell.
                            aktivnipaneliBuffer[j].Liste.Clear();
                            for (int k = 0; k < ListPojavljivanjePrema[i].Count; k++)
                            {
                                if (k > 0) { list += ","; }
                                aktivnipaneliBuffer[j].Liste.Add("List" + (ListPojavljivanjePrema[i][k] + 1).ToString());
                                list += aktivnipaneliBuffer[j].Liste[k];
                            }
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[1].Value = list;
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[2].Value = aktivnipaneliBuffer[j].Aktivan;
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[3].Value = ComboColumn_3.Items[aktivnipaneliBuffer[j].Wipe];
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[4].Value = ComboColumn_4.Items[aktivnipaneliBuffer[j].WipeSpeed];
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[5].Value = ComboColumn_5.Items[aktivnipaneliBuffer[j].Effect];
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[6].Value = ComboColumn_6.Items[aktivnipaneliBuffer[j].RollingSpeed];
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[7].Value = ComboColumn_7.Items[aktivnipaneliBuffer[j].Font];
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[8].Value = ComboColumn_8.Items[aktivnipaneliBuffer[j].Zoom];
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[9].Value = aktivnipaneliBuffer[j].Freeze.ToString();
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[10].Value = aktivnipaneliBuffer[j].Loop.ToString();
                            // RedoviTeksta is read by index up to the current text-row count, so
                            // the entry must hold at least that many rows.
                            for (int k = 0; k < iBrojRedovaTekstaAP; k++)
                            {
                                aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + k].Value = aktivnipaneliBuffer[j].RedoviTeksta[k];
                            }
                            postoji = true;
                            break;
                        }
                    }
                    // A marker with no buffer entry gets a new entry built from the ini defaults,
                    // appended at the end of the buffer; br - 1 is its index.
                    if (!postoji)
                    {
                        AktivniPanel novi = new AktivniPanel();
                        novi.Aktivan = bShowValue;
                        novi.Effect = iEffectValue;
                        novi.Font = iFontValue;
                        novi.Freeze = iFreezeValue;
                        for (int j = 0; j < ListPojavljivanjePrema[i].Count; j++)
                        {
                            novi.Liste.Add("List" + (ListPojavljivanjePrema[i][j] + 1).ToString());
                        }
                        novi.Loop = iLoopValue;
                        novi.RedniBroj = ListRedniBrojevi[i];
                        for (int j = 0; j < iBrojRedovaTekstaAP; j++)
                        {
                            if (j < sTextRowValue.Count)
                            { novi.RedoviTeksta.Add(sTextRowValue[j]); }
                            else
                            { novi.RedoviTeksta.Add("Text"); }
                        }
                        novi.RollingSpeed = iRollingSpeedValue;
                        novi.Tip = ListTip[i];
                        novi.Wipe = iWipeValue;
                        novi.WipeSpeed = iWipespeedValue;
                        novi.Zoom = iZoomValue;
                        aktivnipaneliBuffer.Add(novi);
                        int br = aktivnipaneliBuffer.Count;

                        aktivnipanelikontrola.dgvAktivniPaneli.Rows.Add(1);
                        string letter = "";
                        if (ListTip[i] == 1) { letter = "R"; }
                        if (ListTip[i] == 2) { letter = "C"; }
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[0].Value = letter + aktivnipaneliBuffer[br - 1].RedniBroj.ToString().PadLeft(iFormatAktivnihPanela, '0');
                        string list = "";
                        for (int j = 0; j < aktivnipaneliBuffer[br - 1].Liste.Count; j++)
                        {
                            if (j > 0) { list += ","; }
                            list += aktivnipaneliBuffer[br - 1].Liste[j];
                        }
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[1].Value = list;
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[2].Value = bShowValue;
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[3].Value = ComboColumn_3.Items[iWipeValue];
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[4].Value = ComboColumn_4.Items[iWipespeedValue];
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[5].Value = ComboColumn_5.Items[iEffectValue];
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[6].Value = ComboColumn_6.Items[iRollingSpeedValue];
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[7].Value = ComboColumn_7.Items[iFontValue];
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[8].Value = ComboColumn_8.Items[iZoomValue];
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[9].Value = iFreezeValue.ToString();
                        aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[10].Value = iLoopValue.ToString();
                        for (int j = 0; j < iBrojRedovaTekstaAP; j++)
                        {
                            if (j < sTextRowValue.Count)
                            {
                                aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + j].Value = sTextRowValue[j];
                            }
                            else
                            {
                                aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + j].Value = "Text";
                            }
                        }
                    }
                }
            }
            aktivnipanelikontrola.dgvAktivniPaneli.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            // After the first build, every later call takes the buffer branch, even when the
            // buffer is empty.
            bPrvoPokretanje = false;
        }

       /// <summary>
       /// Copies each grid row's edits into the buffer entry with the same type and number,
       /// reversing how PripremiAktivniPaneliTabelu fills the cells. A row whose marker matches no
       /// entry changes nothing.
       /// </summary>
       void UpamtiTabeluuBafer()
       {
           int iBrojRedovaTabele = aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count;
           for (int i = 0; i < iBrojRedovaTabele; i++)
           {
               // The marker cell is parsed back: "R012" gives type 1 and number 12 through
               // int.Parse("012"). A first letter other than R or C gives type 0, which no entry
               // created in this code has.
               string sPrvaCelija = aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[0].Value.ToString();
               for (int j = 0; j < aktivnipaneliBuffer.Count; j++)
               {
                   string sPrvoSlovoUTabeli = sPrvaCelija[0].ToString();
                   int TipueTabeli = 0;
                   if (sPrvoSlovoUTabeli == "R") { TipueTabeli = 1; }
                   if (sPrvoSlovoUTabeli == "C") { TipueTabeli = 2; }
                   string sStvarniBrojUTabeli = sPrvaCelija.Substring(1);
                   int BrojueTabeli = int.Parse(sStvarniBrojUTabeli);
                   if (BrojueTabeli == aktivnipaneliBuffer[j].RedniBroj & TipueTabeli == aktivnipaneliBuffer[j].Tip)
                   {
                       // The check cell is compared by its text, so only a value whose ToString is
                       // "True" counts as shown.
                       if (aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[2].Value.ToString() == "True")
                       { aktivnipaneliBuffer[j].Aktivan = true; }
                       else
                       { aktivnipaneliBuffer[j].Aktivan = false; }
                       DataGridViewComboBoxColumn ComboColumn_3 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[3];
                       // Each combo cell is stored as the index of its item in the column's
                       // current list; a value not in that list gives -1.
                       aktivnipaneliBuffer[j].Wipe = ComboColumn_3.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[3].Value);
                       DataGridViewComboBoxColumn ComboColumn_4 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[4];
                       aktivnipaneliBuffer[j].WipeSpeed = ComboColumn_4.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[4].Value);
                       DataGridViewComboBoxColumn ComboColumn_5 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[5];
                       aktivnipaneliBuffer[j].Effect = ComboColumn_5.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[5].Value);
                       DataGridViewComboBoxColumn ComboColumn_6 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[6];
                       aktivnipaneliBuffer[j].RollingSpeed = ComboColumn_6.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[6].Value);
                       DataGridViewComboBoxColumn ComboColumn_7 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[7];
                       aktivnipaneliBuffer[j].Font = ComboColumn_7.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[7].Value);
                       DataGridViewComboBoxColumn ComboColumn_8 = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[8];
                       aktivnipaneliBuffer[j].Zoom = ComboColumn_8.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[8].Value);
                       // The Freeze and Loop cells go through int.Parse, so text that is not a
                       // whole number throws.
                       aktivnipaneliBuffer[j].Freeze = int.Parse(aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[9].Value.ToString());
                       aktivnipaneliBuffer[j].Loop = int.Parse(aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[10].Value.ToString());
                       // Text rows are rebuilt to exactly the current row count, and an empty cell
                       // is stored as "".
                       aktivnipaneliBuffer[j].RedoviTeksta.Clear();
                       for (int k = 0; k < iBrojRedovaTekstaAP; k++)
                       {
                           if (aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + k].Value != null)
                           {
                               aktivnipaneliBuffer[j].RedoviTeksta.Add(aktivnipanelikontrola.dgvAktivniPaneli.Rows[i].Cells[11 + k].Value.ToString());
                           }
                           else
                           {
                               aktivnipaneliBuffer[j].RedoviTeksta.Add("");
                           }
                       }
                   }
               }
           }
       }
    }
}
