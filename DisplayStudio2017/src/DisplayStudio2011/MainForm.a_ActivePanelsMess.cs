/*
 * Keeps a grid of active panels in step with two panel lists and sends it to a display. Each grid
 * row holds a type-and-number id, an active flag, combo-box choices, freeze, loop and a variable
 * number of text rows. UpamtiAPTabeluuINIFajl copies the grid into aktivnipaneliBuffer and writes
 * numbered INI sections, and UcitajAPTabeluizINIFajla reads those sections back into that buffer.
 * PripremiAPBufferZaUpis copies the grid into aktivnipaneliBufferZaUpis, which
 * LoadDisplayAktivniPaneli encodes as one string per panel and sends through PosaljiAPString over
 * UDP or a serial port. iBrojRedovaTekstaAP is shared by all of them and sets how many text
 * columns follow the eleven fixed ones.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Data;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;
using System.Drawing.Imaging;
using System.Threading;
using System.IO.Ports;
using JockerSoft.Media;
using ExpEvalTest;
using System.Windows.Forms.TreeListView;
using System.Linq;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Copies every grid row back into its matching aktivnipaneliBuffer entry, then writes that
        /// entry to iniFile as a section named ActivePanel0, ActivePanel1 and so on. Sections are
        /// numbered by j, which advances only on a match, so a grid row with no buffer entry is not
        /// stored and leaves no gap. The reader stops at the first missing section number. If two
        /// buffer entries share a type and number, the row is written once for each of them.
        /// </summary>
        private void UpamtiAPTabeluuINIFajl(string iniFile)
        {
            // The row count is written first, under ActivePanels, so the reader can rebuild the
            // text columns before it fills in the panels.
            WritePrivateProfileString("ActivePanels", "TextRows", iBrojRedovaTekstaAP.ToString(), iniFile);
            int iAPRows = aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count;
            int j=0;
            // The progress bar is set up only when there is at least one row; with an empty grid
            // the loop below does not run either.
            if (iAPRows > 0)
            {
                PromeniLabelu(opensaveprojectprogress.labelStatus, sWritingProjectActivePanels);
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, iAPRows);
            }
            for (int k = 0; k < iAPRows; k++)
            {
                // Cell 0 holds the id: a type letter followed by the number, e.g. "C12" gives type
                // 2 and number 12 below. A letter other than R or C gives type 0, and a
                // non-numeric rest makes int.Parse throw.
                string tip_redni = aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[0].Value.ToString();
                for (int l = 0; l < aktivnipaneliBuffer.Count; l++)
                {
                    string sTipCell = tip_redni[0].ToString();
                    int iTipValue = 0;
                    if (sTipCell == "R")
                    {
                        iTipValue = 1;
                    }
                    if (sTipCell == "C")
                    {
                        iTipValue = 2;
                    }
                    string sNumerCell = tip_redni.Substring(1);
                    int iNumberValue = int.Parse(sNumerCell);
                    if (iNumberValue == aktivnipaneliBuffer[l].RedniBroj && iTipValue == aktivnipaneliBuffer[l].Tip)
                    {
                        // The checkbox cell is compared through its string form, so only a value
                        // that prints as "True" counts as active.
                        if (aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[2].Value.ToString() == "True")
                        {
                            aktivnipaneliBuffer[l].Aktivan = true;
                        }
                        else
                        {
                            aktivnipaneliBuffer[l].Aktivan = false;
                        }
                        // Columns 3 to 8 are combo-box columns. Each setting is stored as the
                        // position of the cell's value in that column's Items, so the saved number
                        // depends on the order of the items, not on their text.
                        DataGridViewComboBoxColumn dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[3];
                        aktivnipaneliBuffer[l].Wipe = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[3].Value);
                        dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[4];
                        aktivnipaneliBuffer[l].WipeSpeed = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[4].Value);
                        dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[5];
                        aktivnipaneliBuffer[l].Effect = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[5].Value);
                        dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[6];
                        aktivnipaneliBuffer[l].RollingSpeed = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[6].Value);
                        dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[7];
                        aktivnipaneliBuffer[l].Font = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[7].Value);
                        dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[8];
                        aktivnipaneliBuffer[l].Zoom = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[8].Value);
                        // Freeze and Loop come from free cells 9 and 10 and are parsed as
                        // integers; a non-numeric cell throws here.
                        aktivnipaneliBuffer[l].Freeze = int.Parse(aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[9].Value.ToString());
                        aktivnipaneliBuffer[l].Loop = int.Parse(aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[10].Value.ToString());
                        // Text rows start at column 11. An empty cell is stored as an empty
                        // string, so the list always has exactly iBrojRedovaTekstaAP entries,
                        // which the TextRow writing loop below indexes.
                        aktivnipaneliBuffer[l].RedoviTeksta.Clear();
                        for (int iPom = 0; iPom < iBrojRedovaTekstaAP; iPom++)
                        {
                            if (aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[(11 + iPom)].Value != null)
                            {
                                aktivnipaneliBuffer[l].RedoviTeksta.Add(aktivnipanelikontrola.dgvAktivniPaneli.Rows[k].Cells[(11 + iPom)].Value.ToString());
                            }
                            else
                            {
                                aktivnipaneliBuffer[l].RedoviTeksta.Add("");
                            }
                        }
                        // The id string is written exactly as read from the grid, so the reader
                        // can parse it the same way.
                        WritePrivateProfileString("ActivePanel" + j.ToString(), "Panel", tip_redni, iniFile);
                        if (aktivnipaneliBuffer[l].Aktivan)
                        {
                            WritePrivateProfileString("ActivePanel" + j.ToString(), "Active", "Yes", iniFile);
                        }
                        else
                        {
                            WritePrivateProfileString("ActivePanel" + j.ToString(), "Active", "No", iniFile);
                        }
                        WritePrivateProfileString("ActivePanel" + j.ToString(), "Wipe", aktivnipaneliBuffer[l].Wipe.ToString(), iniFile);
                        WritePrivateProfileString("ActivePanel" + j.ToString(), "WipeSpeed", aktivnipaneliBuffer[l].WipeSpeed.ToString(), iniFile);
                        WritePrivateProfileString("ActivePanel" + j.ToString(), "Effect", aktivnipaneliBuffer[l].Effect.ToString(), iniFile);
                        WritePrivateProfileString("ActivePanel" + j.ToString(), "RollingSpeed", aktivnipaneliBuffer[l].RollingSpeed.ToString(), iniFile);
                        WritePrivateProfileString("ActivePanel" + j.ToString(), "Font", aktivnipaneliBuffer[l].Font.ToString(), iniFile);
                        WritePrivateProfileString("ActivePanel" + j.ToString(), "Zoom", aktivnipaneliBuffer[l].Zoom.ToString(), iniFile);
                        WritePrivateProfileString("ActivePanel" + j.ToString(), "Freeze", aktivnipaneliBuffer[l].Freeze.ToString(), iniFile);
                        WritePrivateProfileString("ActivePanel" + j.ToString(), "Loop", aktivnipaneliBuffer[l].Loop.ToString(), iniFile);
                        // Keys run from TextRow0 to TextRow(n-1), matching the indexes the reader
                        // looks for.
                        for (int iPom = 0; iPom < iBrojRedovaTekstaAP; iPom++)
                        {
                            WritePrivateProfileString("ActivePanel" + j.ToString(), "TextRow" + iPom.ToString(), aktivnipaneliBuffer[l].RedoviTeksta[iPom], iniFile);
                        }
                        j++;
                    }
                }
                // Progress counts grid rows, not written sections.
                PromeniProgresbar(opensaveprojectprogress.pbProgress, k+1);
            }
        }

        /// <summary>
        /// Rebuilds aktivnipaneliBuffer from iniFile. It reads the text-row count first, then each
        /// section ActivePanel0, ActivePanel1 and so on until one has no keys. A section whose id
        /// matches an existing buffer entry updates that entry in place; otherwise a new entry is
        /// appended. Only keys present in a section overwrite a field, so absent keys leave the
        /// entry's earlier values or the AktivniPanel defaults.
        /// </summary>
        private void UcitajAPTabeluizINIFajla(string iniFile)
        {
            // Fallback passed to every GetIniFileString call; values are read only for keys that
            // GetKeys listed for the section.
            string No = "???";
            int i=0;
            // The old count is kept so the grid's text columns can be added or removed by the
            // difference.
            int iStareARedovaTeksta = iBrojRedovaTekstaAP;
            List<string> lKljucevi = null;
            string currentActiveP = "ActivePanels";
            lKljucevi = GetKeys(iniFile, currentActiveP);
            // If TextRows is absent, the count stays as it was and no columns change.
            foreach (string kljuc in lKljucevi)
            {
                if (kljuc == "TextRows")
                {
                    iBrojRedovaTekstaAP = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                }
            }

            if( iStareARedovaTeksta != iBrojRedovaTekstaAP )
            {
                // The column change happens first, so the grid already has the new column count
                // when PripremiAktivniPaneliTabelu is called.
                PodesiBrojAPTekstKolona(iStareARedovaTeksta);
            }

            PripremiAktivniPaneliTabelu();

            // Sections are probed by increasing index. The first index whose key list is empty
            // ends the loop, so a gap in the numbering hides every later section.
            currentActiveP = "ActivePanel" + i.ToString();
            lKljucevi = GetKeys(iniFile, currentActiveP);

            while (lKljucevi.Count > 0)
            {
                // Each section needs a Panel key with a non-empty value, because sPanel[0] below
                // is indexed without a check.
                string sPanel = "";
                foreach (string kljuc in lKljucevi)
                {
                    if (kljuc == "Panel")
                    {
                        sPanel = GetIniFileString(iniFile, currentActiveP, kljuc, No);
                    }
                }

                bool bPostoji = false;
                for (int l = 0; l < aktivnipaneliBuffer.Count; l++)
                {
                    // Same id parsing as the save routine: R gives 1, C gives 2, anything else 0,
                    // and the rest must be an integer.
                    string sTipCell = sPanel[0].ToString();
                    int iTipValue = 0;
                    if (sTipCell == "R")
                    {
                        iTipValue = 1;
                    }
                    if (sTipCell == "C")
                    {
                        iTipValue = 2;
                    }
                    string sNumerCell = sPanel.Substring(1);
                    int iNumberValue = int.Parse(sNumerCell);
                    if (iNumberValue == aktivnipaneliBuffer[l].RedniBroj && iTipValue == aktivnipaneliBuffer[l].Tip)
                    {
                        bPostoji = true;
                        // Keys are checked one at a time, so only the fields listed in the section
                        // change.
                        foreach (string kljuc in lKljucevi)
                        {
                            if (kljuc == "Active")
                            {
                                // Any value other than Yes, including the fallback, clears the
                                // flag.
                                if (GetIniFileString(iniFile, currentActiveP, kljuc, No) == "Yes")
                                {
                                    aktivnipaneliBuffer[l].Aktivan = true;
                                }
                                else
                                {
                                    aktivnipaneliBuffer[l].Aktivan = false;
                                }
                            }
                            if (kljuc == "Wipe")
                            {
                                // Numeric fields hold the combo positions and numbers written by
                                // the save routine, parsed back with int.Parse.
                                aktivnipaneliBuffer[l].Wipe = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                            }
                            if (kljuc == "WipeSpeed")
                            {
                                aktivnipaneliBuffer[l].WipeSpeed = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                            }
                            if (kljuc == "Effect")
                            {
                                aktivnipaneliBuffer[l].Effect = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                            }
                            if (kljuc == "RollingSpeed")
                            {
                                aktivnipaneliBuffer[l].RollingSpeed = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                            }
                            if (kljuc == "Font")
                            {
                                aktivnipaneliBuffer[l].Font = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                            }
                            if (kljuc == "Zoom")
                            {
                                aktivnipaneliBuffer[l].Zoom = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                            }
                            if (kljuc == "Freeze")
                            {
                                aktivnipaneliBuffer[l].Freeze = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                            }
                            if (kljuc == "Loop")
                            {
                                aktivnipaneliBuffer[l].Loop = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                            }
                        }
                        // Text rows are collected by index from 0 to iBrojRedovaTekstaAP-1. A
                        // missing TextRowN key is skipped, which leaves the list shorter than the
                        // row count.
                        aktivnipaneliBuffer[l].RedoviTeksta.Clear();
                        for (int iPom = 0; iPom < iBrojRedovaTekstaAP; iPom++)
                        {
                            foreach (string kljuc in lKljucevi)
                            {
                                if (kljuc == "TextRow" + iPom.ToString())
                                {
                                    aktivnipaneliBuffer[l].RedoviTeksta.Add(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                                }
                            }
                        }
                        // Stops at the first buffer entry with the same type and number.
                        break;
                    }
                }
                if (!bPostoji)
                {
                    // No entry matched, so a new one is built from this section and appended to
                    // the buffer.
                    AktivniPanel asAktivniPanel = new AktivniPanel();
                    string sTipCell = sPanel[0].ToString();
                    int iTipValue = 0;
                    if (sTipCell == "R")
                    {
                        iTipValue = 1;
                    }
                    if (sTipCell == "C")
                    {
                        iTipValue = 2;
                    }
                    string sNumerCell = sPanel.Substring(1);
                    int iNumberValue = int.Parse(sNumerCell);
                    // The id is parsed the same way as in the matching loop above.
                    asAktivniPanel.RedniBroj = iNumberValue;
                    asAktivniPanel.Tip = iTipValue;
                    asAktivniPanel.RedoviTeksta.Clear();
                    foreach (string kljuc in lKljucevi)
                    {
                        if (kljuc == "Active")
                        {
                            if (GetIniFileString(iniFile, currentActiveP, kljuc, No) == "Yes")
                            {
                                asAktivniPanel.Aktivan = true;
                            }
                            else
                            {
                                asAktivniPanel.Aktivan = false;
                            }
                        }
                        if (kljuc == "Wipe")
                        {
                            asAktivniPanel.Wipe = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                        }
                        if (kljuc == "WipeSpeed")
                        {
                            asAktivniPanel.WipeSpeed = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                        }
                        if (kljuc == "Effect")
                        {
                            asAktivniPanel.Effect = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                        }
                        if (kljuc == "RollingSpeed")
                        {
                            asAktivniPanel.RollingSpeed = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                        }
                        if (kljuc == "Font")
                        {
                            asAktivniPanel.Font = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                        }
                        if (kljuc == "Zoom")
                        {
                            asAktivniPanel.Zoom = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                        }
                        if (kljuc == "Freeze")
                        {
                            asAktivniPanel.Freeze = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                        }
                        if (kljuc == "Loop")
                        {
                            asAktivniPanel.Loop = int.Parse(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                        }
                        // Here text rows are appended in the order GetKeys returns their keys, not
                        // sorted by index, and only for indexes below the current row count.
                        for (int iPom = 0; iPom < iBrojRedovaTekstaAP; iPom++)
                        {
                            if (kljuc == "TextRow" + iPom.ToString())
                            {
                                asAktivniPanel.RedoviTeksta.Add(GetIniFileString(iniFile, currentActiveP, kljuc, No));
                            }
                        }
                    }
                    // The appended panel then takes part in the matching the save routine does
                    // against grid rows.
                    aktivnipaneliBuffer.Add(asAktivniPanel);
                }
                // The next section number is probed; the loop ends when that section's key list is
                // empty.
                i++;
                currentActiveP = "ActivePanel" + i.ToString();
                lKljucevi = GetKeys(iniFile, currentActiveP);
            }
        }

        /// <summary>
        /// The dropdown index is zero-based, so index 0 means one text row. The field is updated
        /// before PodesiBrojAPTekstKolona runs, because that method compares it with the old value.
        /// </summary>
        private void tsTextRows_SelectedIndexChanged(object sender, EventArgs e)
        {
            int iStaraVrednost = iBrojRedovaTekstaAP;
            iBrojRedovaTekstaAP = tsTextRows.SelectedIndex + 1;
            PodesiBrojAPTekstKolona(iStaraVrednost);
        }

        /// <summary>
        /// Adds or removes text-row columns at the right of the grid so that their number matches
        /// iBrojRedovaTekstaAP, given the previous count. Columns are named dgvAktivniPaneliTextRow
        /// plus a space and a 1-based number. Removal finds columns by that name, so both branches
        /// depend on the same naming. Equal counts take the else branch with a difference of zero
        /// and change nothing.
        /// </summary>
        private void PodesiBrojAPTekstKolona(int iStaraVrednost)
        {
            if (iBrojRedovaTekstaAP > iStaraVrednost)
            {
                // Dodaj sa desne strane jedan TextRow
                int iRazlika = iBrojRedovaTekstaAP - iStaraVrednost;
                for (int i = 0; i < iRazlika; i++)
                {
                    aktivnipanelikontrola.dgvAktivniPaneli.Columns.Add(dgvAktivniPaneliTextRow + " " + (iStaraVrednost + i + 1).ToString(), dgvAktivniPaneliTextRow + " " + (iStaraVrednost + i + 1).ToString());
                    int iMaxCols = aktivnipanelikontrola.dgvAktivniPaneli.Columns.Count;
                    // This is the zero-based index of the new column among the text columns, since
                    // the fixed columns are 0 to 10. E.g. going from 2 to 3 rows gives 14 columns
                    // and index 14-1-11 = 2. If sTextRowValue has an entry at that index, every
                    // row's new cell is set to it.
                    int iPogledajDaLiPopunitiIzBuffer = iMaxCols - 1 - 11;
                    if (iPogledajDaLiPopunitiIzBuffer < sTextRowValue.Count)
                    {
                        for (int j = 0; j < aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count; j++)
                        {
                            aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[iMaxCols-1].Value = sTextRowValue[iPogledajDaLiPopunitiIzBuffer];
                        }
                    }
                }
            }
            else
            {
                // Izbrisi sa desne strane jedan TextRow
                int iRazlika = iStaraVrednost - iBrojRedovaTekstaAP;
                for (int i = 0; i < iRazlika; i++)
                {
                    // Columns are removed from the highest number down; e.g. going from 4 rows to
                    // 2 removes the columns numbered 4 and 3.
                    aktivnipanelikontrola.dgvAktivniPaneli.Columns.Remove(dgvAktivniPaneliTextRow + " " + (iStaraVrednost - i).ToString());
                }
            }
        }

        /// <summary>
        /// Builds aktivnipaneliBufferZaUpis from scratch out of the grid, one AktivniPanel per row,
        /// using the same column layout as the save routine. LoadDisplayAktivniPaneli reads only
        /// this list, so it must be filled before a send. Unlike the INI path, it leaves
        /// aktivnipaneliBuffer alone, and it also sets each panel's text encoding from its font.
        /// </summary>
        private void PripremiAPBufferZaUpis()
        {
            aktivnipaneliBufferZaUpis.Clear();
            int iNumOfRows = aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count;
            for (int j = 0; j < iNumOfRows; j++)
            {
                string tip_redni = aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[0].Value.ToString();
                AktivniPanel apPuferZaUpis = new AktivniPanel();
                string sTipCell = tip_redni[0].ToString();
                int iTipValue = 0;
                if (sTipCell == "R")
                {
                    iTipValue = 1;
                }
                if (sTipCell == "C")
                {
                    iTipValue = 2;
                }
                string sNumerCell = tip_redni.Substring(1);
                int iNumberValue = int.Parse(sNumerCell);
                apPuferZaUpis.Tip = iTipValue;
                apPuferZaUpis.RedniBroj = iNumberValue;
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[2].Value.ToString() == "True")
                {
                    apPuferZaUpis.Aktivan = true;
                }
                else
                {
                    apPuferZaUpis.Aktivan = false;
                }
                DataGridViewComboBoxColumn dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[3];
                apPuferZaUpis.Wipe = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[3].Value);
                dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[4];
                apPuferZaUpis.WipeSpeed = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[4].Value);
                dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[5];
                apPuferZaUpis.Effect = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[5].Value);
                dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[6];
                apPuferZaUpis.RollingSpeed = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[6].Value);
                dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[7];
                apPuferZaUpis.Font = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[7].Value);
                // The font's position in the combo items picks its code page from
                // iFontEncodingsFlpFonts; PosaljiAPString uses that code page to turn the panel
                // string into bytes.
                apPuferZaUpis.Enkoding = iFontEncodingsFlpFonts[apPuferZaUpis.Font];
                dgvcColumn = (DataGridViewComboBoxColumn)aktivnipanelikontrola.dgvAktivniPaneli.Columns[8];
                apPuferZaUpis.Zoom = dgvcColumn.Items.IndexOf(aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[8].Value);
                // Freeze and Loop are parsed from cells 9 and 10; non-numeric text throws.
                apPuferZaUpis.Freeze = int.Parse(aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[9].Value.ToString());
                apPuferZaUpis.Loop = int.Parse(aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[10].Value.ToString());
                apPuferZaUpis.RedoviTeksta.Clear();
                for (int iPom = 0; iPom < iBrojRedovaTekstaAP; iPom++)
                {
                    // Empty cells become empty strings, so every panel carries exactly
                    // iBrojRedovaTekstaAP rows, which the encoder indexes one by one.
                    if (aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[(11 + iPom)].Value != null)
                    {
                        apPuferZaUpis.RedoviTeksta.Add(aktivnipanelikontrola.dgvAktivniPaneli.Rows[j].Cells[(11 + iPom)].Value.ToString());
                    }
                    else
                    {
                        apPuferZaUpis.RedoviTeksta.Add("");
                    }
                }
                aktivnipaneliBufferZaUpis.Add(apPuferZaUpis);
            }
        }
        
        /// <summary>
        /// Encodes each entry of aktivnipaneliBufferZaUpis as one string and sends the strings in
        /// order, over UDP or the serial port depending on the bEthernet setting, while updating
        /// the load progress form. Sending stops at the first panel that is not acknowledged,
        /// except in one-way serial mode. bContinueLoad starts out true and is cleared only when
        /// the send is judged unsuccessful.
        /// </summary>
        private void LoadDisplayAktivniPaneli()
        {
            bContinueLoad = true;
            List<string> AktivniPaneliString = new List<string>();
            // Kreiraj ASCII String, za svaki aktivni panel iz buffer za upis
            for (int j = 0; j < aktivnipaneliBufferZaUpis.Count; j++)
            {
                // Field order: type letter, zero-padded number, active flag, wipe, wipe speed,
                // effect, rolling speed, font, zoom, two-digit freeze, three-digit loop, then each
                // text row followed by a 0x00 char. E.g. type R, number 3 with width 2, active,
                // Wipe 6, WipeSpeed 2, Effect 0, RollingSpeed 1, Font 0, Zoom 1, Freeze 5, Loop 12
                // and text AB give R031B2010105012AB followed by 0x00.
                string sAPStr = "";

                // Tip odabran
                if (aktivnipaneliBufferZaUpis[j].Tip == 1)
                {
                    sAPStr = sAPStr + "R";
                }
                if (aktivnipaneliBufferZaUpis[j].Tip == 2)
                {
                    sAPStr = sAPStr + "C";
                }

                // Dodaj redni broj AP, sa vodecim nulama po potrebi
                string sPom = aktivnipaneliBufferZaUpis[j].RedniBroj.ToString();
                // iFormatAktivnihPanela is the minimum digit width; longer numbers are not cut.
                sPom = sPom.PadLeft(iFormatAktivnihPanela, '0');
                sAPStr = sAPStr + sPom;

                // Aktivan ili ne
                if (aktivnipaneliBufferZaUpis[j].Aktivan)
                {
                    sAPStr = sAPStr + "1";
                }
                else
                {
                    sAPStr = sAPStr + "0";
                }

                // Wipe
                if (aktivnipaneliBufferZaUpis[j].Wipe < 5)
                {
                    // Values below 5 are written as their decimal digits.
                    sAPStr = sAPStr + aktivnipaneliBufferZaUpis[j].Wipe.ToString();
                }
                else
                {
                    // Values from 5 to 30 become the letters A to Z in order (5 gives A, 6 gives
                    // B, 30 gives Z); a value above 30 matches no case and adds nothing.
                    int iTempWipe = aktivnipaneliBufferZaUpis[j].Wipe;
                    string sWipe = "";
                    if (iTempWipe == 5)
                    {
                        sWipe = "A";
                    }
                    if (iTempWipe == 6)
                    {
                        sWipe = "B";
                    }
                    if (iTempWipe == 7)
                    {
                        sWipe = "C";
                    }
                    if (iTempWipe == 8)
                    {
                        sWipe = "D";
                    }
                    if (iTempWipe == 9)
                    {
                        sWipe = "E";
                    }
                    if (iTempWipe == 10)
                    {
                        sWipe = "F";
                    }
                    if (iTempWipe == 11)
                    {
                        sWipe = "G";
                    }
                    if (iTempWipe == 12)
                    {
                        sWipe = "H";
                    }
                    if (iTempWipe == 13)
                    {
                        sWipe = "I";
                    }
                    if (iTempWipe == 14)
                    {
                        sWipe = "J";
                    }
                    if (iTempWipe == 15)
                    {
                        sWipe = "K";
                    }
                    if (iTempWipe == 16)
                    {
                        sWipe = "L";
                    }
                    if (iTempWipe == 17)
                    {
                        sWipe = "M";
                    }
                    if (iTempWipe == 18)
                    {
                        sWipe = "N";
                    }
                    if (iTempWipe == 19)
                    {
                        sWipe = "O";
                    }
                    if (iTempWipe == 20)
                    {
                        sWipe = "P";
                    }
                    if (iTempWipe == 21)
                    {
                        sWipe = "Q";
                    }
                    if (iTempWipe == 22)
                    {
                        sWipe = "R";
                    }
                    if (iTempWipe == 23)
                    {
                        sWipe = "S";
                    }
                    if (iTempWipe == 24)
                    {
                        sWipe = "T";
                    }
                    if (iTempWipe == 25)
                    {
                        sWipe = "U";
                    }
                    if (iTempWipe == 26)
                    {
                        sWipe = "V";
                    }
                    if (iTempWipe == 27)
                    {
                        sWipe = "W";
                    }
                    if (iTempWipe == 28)
                    {
                        sWipe = "X";
                    }
                    if (iTempWipe == 29)
                    {
                        sWipe = "Y";
                    }
                    if (iTempWipe == 30)
                    {
                        sWipe = "Z";
                    }
                    sAPStr = sAPStr + sWipe;
                }

                // Wipe Speed
                sAPStr = sAPStr + aktivnipaneliBufferZaUpis[j].WipeSpeed.ToString();

                // Effect
                if (aktivnipaneliBufferZaUpis[j].Effect < 5)
                {
                    sAPStr = sAPStr + aktivnipaneliBufferZaUpis[j].Effect.ToString();
                }
                else
                {
                    // Effect uses the same digit-then-letter scheme as Wipe.
                    int iTempEffect = aktivnipaneliBufferZaUpis[j].Effect;
                    string sEffect = "";
                    if (iTempEffect == 5)
                    {
                        sEffect = "A";
                    }
                    if (iTempEffect == 6)
                    {
                        sEffect = "B";
                    }
                    if (iTempEffect == 7)
                    {
                        sEffect = "C";
                    }
                    if (iTempEffect == 8)
                    {
                        sEffect = "D";
                    }
                    if (iTempEffect == 9)
                    {
                        sEffect = "E";
                    }
                    if (iTempEffect == 10)
                    {
                        sEffect = "F";
                    }
                    if (iTempEffect == 11)
                    {
                        sEffect = "G";
                    }
                    if (iTempEffect == 12)
                    {
                        sEffect = "H";
                    }
                    if (iTempEffect == 13)
                    {
                        sEffect = "I";
                    }
                    if (iTempEffect == 14)
                    {
                        sEffect = "J";
                    }
                    if (iTempEffect == 15)
                    {
                        sEffect = "K";
                    }
                    if (iTempEffect == 16)
                    {
                        sEffect = "L";
                    }
                    if (iTempEffect == 17)
                    {
                        sEffect = "M";
                    }
                    if (iTempEffect == 18)
                    {
                        sEffect = "N";
                    }
                    if (iTempEffect == 19)
                    {
                        sEffect = "O";
                    }
                    if (iTempEffect == 20)
                    {
                        sEffect = "P";
                    }
                    if (iTempEffect == 21)
                    {
                        sEffect = "Q";
                    }
                    if (iTempEffect == 22)
                    {
                        sEffect = "R";
                    }
                    if (iTempEffect == 23)
                    {
                        sEffect = "S";
                    }
                    if (iTempEffect == 24)
                    {
                        sEffect = "T";
                    }
                    if (iTempEffect == 25)
                    {
                        sEffect = "U";
                    }
                    if (iTempEffect == 26)
                    {
                        sEffect = "V";
                    }
                    if (iTempEffect == 27)
                    {
                        sEffect = "W";
                    }
                    if (iTempEffect == 28)
                    {
                        sEffect = "X";
                    }
                    if (iTempEffect == 29)
                    {
                        sEffect = "Y";
                    }
                    if (iTempEffect == 30)
                    {
                        sEffect = "Z";
                    }
                    sAPStr = sAPStr + sEffect;
                }

                // Rolling Speed
                sAPStr = sAPStr + aktivnipaneliBufferZaUpis[j].RollingSpeed.ToString();

                // Font
                sAPStr = sAPStr + aktivnipaneliBufferZaUpis[j].Font.ToString();

                // Zoom
                sAPStr = sAPStr + aktivnipaneliBufferZaUpis[j].Zoom.ToString();

                // Freeze sa nulama ispred po potrebi
                int freeze = aktivnipaneliBufferZaUpis[j].Freeze;
                // Wipe speed, rolling speed, font and zoom are written with plain ToString, so
                // each takes one character only while below 10. Freeze is padded to at least two
                // digits, e.g. 5 becomes 05.
                sPom = freeze.ToString();
                sPom = sPom.PadLeft(2, '0');
                sAPStr = sAPStr + sPom;

                // Loop sa nulama ispred po potrebi
                sPom = aktivnipaneliBufferZaUpis[j].Loop.ToString();
                // Loop is padded to at least three digits, e.g. 12 becomes 012.
                sPom = sPom.PadLeft(3, '0');
                sAPStr = sAPStr + sPom;

                // Text Rows
                for (int i = 0; i < iBrojRedovaTekstaAP; i++)
                {
                    // Each of the iBrojRedovaTekstaAP rows is followed by a 0x00 char;
                    // RedoviTeksta must hold at least that many entries, or indexing throws.
                    sAPStr = sAPStr + aktivnipaneliBufferZaUpis[j].RedoviTeksta[i] + (char)0x00;
                }
                AktivniPaneliString.Add(sAPStr);
            }

            // Aktiviraj Progress Bar
            PromeniLabelu(loaddisplayform.labelStatus, sLoadingActivePanels);
            PromeniProgresbar(loaddisplayform.pbProgress, 0);
            PromeniProgresbarMaximum(loaddisplayform.pbProgress, aktivnipaneliBufferZaUpis.Count);

            // This flag stays false when the buffer is empty, so an empty send is reported as not
            // loaded and clears bContinueLoad.
            bool bSuccesfulSend = false;
            // Slanje stringova
            if (DisplayStudio2011.Properties.Settings.Default.bEthernet)
            {
                try
                {
                    // udpAP is the field PosaljiAPString sends and receives on, so it must be
                    // opened here before any call and is closed after the loop. The port is fixed
                    // at 51801.
                    udpAP = new UdpClient(DisplayStudio2011.Properties.Settings.Default.IPAddress, 51801);
                    for (int i = 0; i < aktivnipaneliBufferZaUpis.Count; i++)
                    {
                        bSuccesfulSend = PosaljiAPString(AktivniPaneliString[i], aktivnipaneliBufferZaUpis[i].Enkoding);
                        // Progress is set to the index before a possible break; on success it is
                        // set to the full count below.
                        PromeniProgresbar(loaddisplayform.pbProgress, i);
                        if (!bSuccesfulSend)
                        {
                            break;
                        }
                    }
                    udpAP.Close();
                }
                catch
                {
                    // Any exception from creating the socket or from sending lands here, and
                    // bSuccesfulSend keeps its last value. A topmost throwaway form is passed as
                    // the message box owner.
                    Form tempParentForm = new Form();
                    tempParentForm.TopMost = true;
                    MessageBox.Show(tempParentForm, sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // SERIJSKA KOMUNIKACIJA
                // Otvori serijsku
                if (!SerijskaKom.comport.IsOpen)
                {
                    // The port is configured only while it is closed: 8 data bits, one stop bit
                    // and no parity, with the baud rate and port name taken from settings.
                    SerijskaKom.comport.BaudRate = DisplayStudio2011.Properties.Settings.Default.BaudRate;
                    SerijskaKom.comport.DataBits = 8;
                    SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                    SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
                    SerijskaKom.comport.PortName = DisplayStudio2011.Properties.Settings.Default.PortName;
                    try
                    {
                        SerijskaKom.comport.Open();
                    }
                    catch
                    {
                        // If Open throws, this message appears; since the port then stays closed,
                        // the cannot-open message below follows it.
                        Form tempParentForm = new Form();
                        tempParentForm.TopMost = true;
                        MessageBox.Show(tempParentForm, sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // Posalji Aktivne panele ako je serijska otvorena
                if (SerijskaKom.comport.IsOpen)
                {
                    for (int i = 0; i < aktivnipaneliBufferZaUpis.Count; i++)
                    {
                        // In one-way mode PosaljiAPString never reports success, because no reply
                        // is read, so the flag is forced to true and the loop never breaks.
                        bSuccesfulSend = PosaljiAPString(AktivniPaneliString[i], aktivnipaneliBufferZaUpis[i].Enkoding) || bOneWireCommunication;
                        PromeniProgresbar(loaddisplayform.pbProgress, i);
                        if ((!bOneWireCommunication) && (!bSuccesfulSend))
                        {
                            break;
                        }
                    }
                    // The port is closed after the loop, whatever the result.
                    SerijskaKom.comport.Close();
                }
                else
                {
                    Form tempParentForm = new Form();
                    tempParentForm.TopMost = true;
                    MessageBox.Show(tempParentForm, sCantOpenCOMPort, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            if (bSuccesfulSend)
            {
                // Success is judged by the last panel sent, since the loops break on the first
                // failure.
                PromeniLabelu(loaddisplayform.labelStatus, sActivePanelsSuccessfullyLoaded);
                PromeniProgresbar(loaddisplayform.pbProgress, aktivnipaneliBufferZaUpis.Count);
            }
            else
            {
                bContinueLoad = false;
                PromeniLabelu(loaddisplayform.labelStatus, sActivePanelsNOTLoaded);
            }
        }

        /// <summary>
        /// Sends one panel string and returns true only when the display's reply is accepted. Over
        /// Ethernet the string is encoded with code page iEnkoding, passed through
        /// ZameniTimeDateTemperature and sent once on udpAP. Over serial, SOHstring builds the
        /// bytes, and in two-way mode the frame is written again on each of up to three attempts.
        /// In one-way serial mode it writes once, pauses 50 ms and returns false.
        /// </summary>
        private bool PosaljiAPString(string APString, int iEnkoding)
        {
            bool bRetVal = false;
            if (DisplayStudio2011.Properties.Settings.Default.bEthernet)
            {
                // Encoding.GetEncoding treats iEnkoding as a code page number and throws for one
                // it does not support.
                Encoding eAPEncoding = Encoding.GetEncoding(iEnkoding);
                byte[] bArr = eAPEncoding.GetBytes(APString);
                bArr = ZameniTimeDateTemperature(bArr, iEnkoding, true);
                udpAP.Send(bArr, bArr.Length);
                int iCekanjeOdgovora = 0;
                byte[] bODG = null;
                // Up to three waiting rounds follow the single send. The loop ends as soon as any
                // datagram is received, so a reply whose first byte is not 0x41 ends it with
                // false.
                while ((bODG == null) && (iCekanjeOdgovora < 3))
                {
                    iCekanjeOdgovora++;

                    int timer = 0;
                    int time_gran = 10;
                    // Polls every 10 ms until data arrives or iUDPTimeout ms have passed; e.g. a
                    // timeout of 500 allows at most 50 sleeps.
                    while (timer < iUDPTimeout)
                    {
                        System.Threading.Thread.Sleep(time_gran);
                        timer = timer + time_gran;
                        if (udpAP.Available > 0)
                        {
                            break;
                        }
                    }
                    
                    // Receive fills ipEpt with the sender's endpoint; the sender is not compared
                    // with the configured address.
                    IPEndPoint ipEpt = null;
                    if (udpAP.Available > 0)
                    {
                        bODG = udpAP.Receive(ref ipEpt);
                        if ((bODG.Length > 0) && (bODG[0] == 0x41))
                        {
                            bRetVal = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // SERIJSKA KOMUNIKACIJA
                byte[] bArr = SOHstring(APString, iEnkoding);
                if (!bOneWireCommunication)
                {
                    // U dvosmernoj komunikaciji proveri ACK
                    for (int iCekanjeOdgovora = 0; (!bRetVal) && (iCekanjeOdgovora < 3); iCekanjeOdgovora++)
                    {
                        SerijskaKom.comport.Write(bArr, 0, bArr.Length);
                        // Cekamo maksimalno u trajanju timeouta
                        int iTimeout;
                        // Waits in 50 ms steps until at least 10 bytes are buffered or
                        // iSerialTimeout ms have passed; e.g. 1000 ms allows 20 steps. Whatever
                        // has arrived by then is read, even if it is fewer than 10 bytes.
                        for (iTimeout = 0; (SerijskaKom.comport.BytesToRead < 10) && ((iTimeout * 50) < iSerialTimeout); iTimeout++)
                        {
                            System.Threading.Thread.Sleep(50);
                        }
                        int iBRead = SerijskaKom.comport.BytesToRead;
                        if (iBRead > 0)
                        {
                            byte[] bODG = new byte[iBRead];
                            SerijskaKom.comport.Read(bODG, 0, bODG.Length);
                            // The reply must pass ValidSOH and have 0x41 at index 7; otherwise the
                            // loop writes the frame again, up to the third attempt.
                            if (ValidSOH(bODG))
                            {
                                if (bODG[7] == 0x41)
                                {
                                    bRetVal = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // U jednosmernoj nema odgovora
                    SerijskaKom.comport.Write(bArr, 0, bArr.Length);
                    // A fixed pause follows a one-way write; bRetVal stays false on this path.
                    System.Threading.Thread.Sleep(50);
                }
            }
            return bRetVal;
        }
    }
}
