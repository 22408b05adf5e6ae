/*
 * Adds MainForm's handlers for the Project and Tools commands and for tab captions, and helpers
 * that keep project data in step with the form's current settings. Overlay text boxes edit the
 * caption of the selected timeline or sequencer tab in place. Batches of numbered command panels
 * go onto the shown timeline list, and the font and media editors are opened on library data.
 * Renamed media and font files are rewritten into a project INI file. After a pixel color, display
 * shape or font change, pictures, text panels and font indexes are refreshed from shared form
 * state such as BojaPiksela, ListaSlika, sFontovi and iFontEncodings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Media;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Commits the overlay text as the caption of the selected sequencer tab when focus leaves
        /// the box, then hides the box. With no tab selected, the box stays visible and no caption
        /// changes.
        /// </summary>
        private void tbxTabCaptionPlaceHolderSekvencer_Leave(object sender, EventArgs e)
        {
            if (tabControlSekvencer.SelectedIndex >= 0)
            {
                tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Text = tbxTabCaptionPlaceHolderSekvencer.Text;
                tbxTabCaptionPlaceHolderSekvencer.Hide();
            }
        }
        private void tbxTabCaptionPlaceHolderSekvencer_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Each key press lands here, but only Enter commits. Other keys still reach the box,
            // so its text keeps growing until Enter or a focus change.
            if ((tabControlSekvencer.SelectedIndex >= 0) && (IsKeyPressed(Keys.Enter)))
            {
                tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Text = tbxTabCaptionPlaceHolderSekvencer.Text;
                tbxTabCaptionPlaceHolderSekvencer.Hide();
            }
        }

        /// <summary>
        /// Sets up the caption editor for timeline tabs: a borderless box in the tab control's
        /// font, so it looks like the caption it covers. It is hidden until a double-click on a tab
        /// shows it.
        /// </summary>
        private void PodesiTabTextBox()
        {
            tbxTabCaptionPlaceHolder.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxTabCaptionPlaceHolder.Font = this.tabControlTimeline.Font;
            tbxTabCaptionPlaceHolder.Visible = false;
            // Each call adds these three handlers again. An event then runs a handler once for
            // each time it was added, so this setup belongs in a single place in the form's
            // startup.
            this.tbxTabCaptionPlaceHolder.Leave += new System.EventHandler(this.tbxTabCaptionPlaceHolder_Leave);
            this.tbxTabCaptionPlaceHolder.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxTabCaptionPlaceHolder_KeyPress);
            this.tabControlTimeline.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tabControlTimeline_MouseDoubleClick);
            
            
        }
        /// <summary>
        /// Does for the sequencer tab control what PodesiTabTextBox does for the timeline: hidden
        /// borderless editor, matching font, and Leave, KeyPress and double-click wiring.
        /// </summary>
        public void PodesiTabTextBoxSekvencer()
        {
            tbxTabCaptionPlaceHolderSekvencer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            tbxTabCaptionPlaceHolderSekvencer.Font = this.tabControlSekvencer.Font;
            tbxTabCaptionPlaceHolderSekvencer.Visible = false;
            // Leave and Enter are the two ways a caption edit ends. Both copy the text to the
            // selected sequencer tab and hide the box.
            this.tbxTabCaptionPlaceHolderSekvencer.Leave += new System.EventHandler(this.tbxTabCaptionPlaceHolderSekvencer_Leave);
            this.tbxTabCaptionPlaceHolderSekvencer.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxTabCaptionPlaceHolderSekvencer_KeyPress);
            this.tabControlSekvencer.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tabControlSekvencer_MouseDoubleClick);
            
        }

        private void TimeDateTemperatureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;

        }

        /// <summary>
        /// Renaming applies to timeline tabs on the first project tab, and to sequencer tabs only
        /// in sequencer mode on the sequencer tab.
        /// </summary>
        private void renameListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tabProject.SelectedIndex == 0)
            {
                // The first project tab holds the timeline lists, so its rename goes through the
                // timeline caption editor.
                PrikazitbxTabCaptionPlaceHolder();
            }
            else if ((bSekvencerMod == true) && (tabProject.SelectedTab == tabSequencer))
            {
                // Sequencer tabs can be renamed only while bSekvencerMod is set. On any other
                // project tab the menu command does nothing.
                PrikazitbxTabCaptionPlaceHolderSekvencer();
            }
        }
        /// <summary>
        /// Appends iNumber / iStep new text panels to the current timeline list (the tab shown).
        /// Integer division drops any remainder, and a zero iStep throws. Panel k carries the
        /// command sKomanda followed by its number iStart + k * iStep, padded with zeros to iFormat
        /// digits: "$T" from 10 gives "$T10", "$T11", ..., or "$T010" with format 3.
        /// </summary>
        public void DodajDolarKomande(string sKomanda, int iStart, int iNumber, int iStep, int iFormat)
        {
            // The panel count comes from this integer division. For example, iNumber 10 and iStep
            // 3 give 3 panels numbered iStart, iStart+3 and iStart+6.
            int kk = iNumber / iStep;
            for (int k = 0; k < kk; k++)
            {
                
                DisplejObjekat displejobjekat;

                // Clears bNovi before each panel is built, as a form-wide flag that other handlers
                // read.
                bNovi = false;

                displejobjekat = new DisplejObjekat();
                // iBrojac is a form-wide counter, so each new panel gets a name such as
                // "Objekat57" that is not reused by later panels.
                iBrojac++;

                displejobjekat.Name = "Objekat" + iBrojac.ToString();
                displejobjekat.AllowDrop = true;

                // Clicks, moves and double-clicks on the panel itself go to the same handlers as
                // those on its parts below.
                displejobjekat.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                displejobjekat.form1 = this;

                // The picture, name label, text label and background panel cover the panel's
                // surface, so each gets the same handlers. A click anywhere on the panel then
                // selects it.
                displejobjekat.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.lblText.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
                displejobjekat.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);

                displejobjekat.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.lblText.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
                displejobjekat.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);

                displejobjekat.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.lblText.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
                displejobjekat.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);

                // The panel shares the form's context menu cmsDO and accepts drops through the
                // same drag handlers as other list panels.
                displejobjekat.ContextMenuStrip = this.cmsDO;

                displejobjekat.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
                displejobjekat.DragDrop += new DragEventHandler(displejobjekat_DragDrop);

                // A text panel with no background, holding the command as its one text object.
                displejobjekat.TipElementa = "Tekst";
                displejobjekat.TipTeksta = "Text";
                // An IndeksMedija of -1 means no background picture. The bitmap check below relies
                // on this to keep the preview blank.
                displejobjekat.IndeksMedija = -1;
                DisplejObjekat.TextObject komanda = new DisplejObjekat.TextObject();
                komanda.Tip = "Text";
                // Worked example: sKomanda "$T", iStart 10, iStep 5, iFormat 3, k 2 gives 10 + 2*5
                // = 20, padded to "020", so the text is "$T020". PadLeft never shortens, so 1234
                // with format 3 stays "1234".
                komanda.Text = sKomanda + (iStart + k * iStep).ToString().PadLeft(iFormat, '0');
                // Full intensity 255, and the object color is the form's current pixel color,
                // channel by channel.
                komanda.Intenzitet = 255;
                komanda.BojaObjekta[0] = BojaPiksela.R;
                komanda.BojaObjekta[1] = BojaPiksela.G;
                komanda.BojaObjekta[2] = BojaPiksela.B;
                displejobjekat.Textobjects.Add(komanda);

                // TipTeksta was set to "Text" above, so this branch always runs here and the
                // caption label reads "Text".
                if ((displejobjekat.TipTeksta == "Tekst") || (displejobjekat.TipTeksta == "Text"))
                {
                    displejobjekat.Ime.Text = "Text";
                }

                // A PropText form is built but never shown. Its fields are filled from this form's
                // display settings so that it can render the new panel's preview and duration.
                PropText pt = new PropText();
                pt.backgroundImageList = getAllPictureFiles();

                pt.iSirinaSegmenta = this.iSirinaSegmenta;
                pt.iVisinaSegmenta = this.iVisinaSegmenta;
                pt.bOblikKrsta = this.bKrst;
                // Segment size, cross shape, segmentation and spacing ratio are copied before
                // PripremiPrikazDispleja, which is called after them. The background color is
                // copied only for the cross-shaped display.
                pt.bSegmentacijaDispleja = this.bSegmentacijaDispleja;
                pt.dOdnosRazmakRazdvajac = this.dOdnosRazmakRazdvajac;
                if (bKrst)
                {
                    pt.RbojaPozadine = this.RbojaPozadine;
                    pt.GbojaPozadine = this.GbojaPozadine;
                    pt.BbojaPozadine = this.BbojaPozadine;
                }
                pt.PripremiPrikazDispleja();

                // The pixel color is set, and converted by BojaPikselauBajtNiz, after the display
                // preparation, as in PromeniSlikeiTekstPaneleuProjektu.
                pt.BojaPiksela = this.BojaPiksela;
                pt.BojaPikselauBajtNiz();

                // The preview starts as a blank bitmap of the full display size.
                Bitmap bmp = new Bitmap(iSirinaDispleja, iVisinaDispleja);


                // Skipped for these panels, since IndeksMedija is -1. A panel with a media index
                // would start from a copy of that picture in ListaSlika.
                if (displejobjekat.IndeksMedija >= 0)
                {
                    bmp = (Bitmap)ListaSlika[displejobjekat.IndeksMedija].Clone();
                }

                // Image 4 of the panel's media type image list marks it as a text panel.
                displejobjekat.pbTipMedija.BackgroundImage = displejobjekat.IListTipMedija.Images[4];




                // Shrinks the preview when the display is wider than a panel. Example: display
                // 192x64 and panel width 80 give dTmp = 2, so the preview becomes 192/3 by 64/3,
                // that is 64x21.
                if (iSirinaDispleja > iSirinaDisplejObjekta)
                {
                    int dTmp = iSirinaDispleja / iSirinaDisplejObjekta;
                    int iSirinaSlike = (int)((decimal)iSirinaDispleja / (decimal)(dTmp + 1));
                    int iVisinaSlike = (int)((decimal)iVisinaDispleja / (decimal)(dTmp + 1));

                    // Very flat or narrow displays can round a side down to 0, and a Bitmap needs
                    // at least 1 pixel in each direction, so both sides are raised to 1.
                    if (iSirinaSlike == 0)
                    {
                        iSirinaSlike = 1;
                    }
                    if (iVisinaSlike == 0)
                    {
                        iVisinaSlike = 1;
                    }
                    Bitmap b1 = new Bitmap(iSirinaSlike, iVisinaSlike);
                    Graphics g = System.Drawing.Graphics.FromImage((Image)b1);
                    Rectangle bmpRect1 = new Rectangle(0, 0, bmp.Width, bmp.Height);
                    Rectangle bmpRect2 = new Rectangle(0, 0, b1.Width, b1.Height);

                    // Nearest-neighbor sampling keeps each display pixel a solid block and avoids
                    // blended colors when the preview is scaled.
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

                    g.DrawImage((Image)bmp, bmpRect2, bmpRect1, System.Drawing.GraphicsUnit.Pixel);
                    // The scaled copy replaces the preview, and the picture box takes its size so
                    // that nothing is stretched again.
                    bmp = b1;
                    displejobjekat.Slika.Width = iSirinaSlike;
                    displejobjekat.Slika.Height = iVisinaSlike;
                }

                displejobjekat.Slika.BackgroundImage = (Image)bmp;


                pt.mainform = this;
                pt.cmbFont.Items.Clear();
                pt.sFontovi.Clear();
                pt.bFontovi.Clear();
                pt.iFontEncodings.Clear();
                // Fonts offered to the PropText form are the files of the data panel's font
                // folder, listed by getFiles with that folder's type.
                DMVFolder dmvFontFolder = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
                DMVFile[] DMVFontFiles = getFiles(dmvFontFolder.Path, dmvFontFolder.Type);
                pt.DMVFontFiles = DMVFontFiles;

                // The four font lists are filled in the same order, so index n in cmbFont,
                // sFontovi, bFontovi and iFontEncodings always refers to the same font file.
                foreach (DMVFile DMVFile in DMVFontFiles)
                {
                    pt.cmbFont.Items.Add(DMVFile.FileName);
                    
                    pt.sFontovi.Add(DMVFile.FileName);
                    pt.bFontovi.Add(pt.UcitajFontuBajtNizNoviTip(DMVFile.Path));
                    pt.iFontEncodings.Add(DMVFile.FontEncoding);
                }
                // TrenutniDO ties the PropText form to the new panel. Its background index is the
                // panel's IndeksMedija, that is -1.
                pt.TrenutniDO = displejobjekat;

                pt.indeksPozadine = pt.TrenutniDO.IndeksMedija;

                // The rendering calls run in this order on the configured form, finishing with
                // RacunajTrajanje.
                pt.UcitajPozadinu();
                pt.UcitajObjekte();
                pt.SlikaTeksta();
                pt.RacunajTrajanje();

                // Controls[0] of the selected timeline tab is its list panel. New panels are
                // appended at the end, in numbering order.
                FlowLayoutPanel flpLista = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];

                flpLista.Controls.Add(displejobjekat);
            }
        }
        private void tsDollarCommands_Click(object sender, EventArgs e)
        {
            // The dialog gets this form through mainform. ShowDialog blocks until it closes.
            DollarCommands dc = new DollarCommands();
            dc.mainform = this;
            dc.ShowDialog();
        }

        private void tsmEditFont_Click(object sender, EventArgs e)
        {
            // Opens the font editor only when a library item is selected, because its font file
            // decides which font opens first.
            if (POLibrary != null)
            {
                FontEditorForma fef = new FontEditorForma();

                // The pixel color is given to the editor and turned into bytes by
                // BojaPikselauBajtNiz.
                fef.BojaPiksela = BojaPiksela;
                fef.BojaPikselauBajtNiz();

                fef.mainform = this;
                fef.BojaPiksela = this.BojaPiksela;
                fef.BojaPikselauBajtNiz();

                
                fef.iFontEncodings.Clear();
                // Every library item of type "Font" adds its font file to both font combos and to
                // sFontovi. iFontEncodings gets the encoding at the same position.
                for (int i = 0; i < flpLibrary.Controls.Count; i++)
                {
                    LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[i];
                    if (lo.TipElementa == "Font")
                    {
                        string sFileAPath = lo.FontFile;
                        
                        fef.cmbFont.Items.Add(sFileAPath);
                        fef.cmbFont2.Items.Add(sFileAPath);
                        fef.sFontovi.Add(lo.FontFile);                        
                        fef.iFontEncodings.Add(lo.FontEncoding);
                    }
                }

                // The editor also gets the font files found in sPutanjaFontovi, which DodajFontove
                // then adds.
                fef.fontFajlovi = getFiles(sPutanjaFontovi, DMVFile.FILETYPE_FONT);
                fef.DodajFontove();

                // The editor's character number starts at 32.
                fef.iRbrKaraktera = 32;

                // The selected item's FontFile is chosen in the first combo and that font is
                // drawn. Drawing starts at 0, 0.
                if (fef.cmbFont.Items.Count > 0)
                {
                    
                    string sTmpStr = POLibrary.FontFile;
                    int iPos = sTmpStr.LastIndexOf(".dnt");
                    fef.cmbFont.SelectedItem = sTmpStr;
                    fef.CrtajDNTFont(0, 0);
                }
                // With one font, comparing fonts has no second font to use, so that command is
                // turned off.
                if (fef.cmbFont.Items.Count == 1)
                {
                    fef.CompareFontsToolStripMenuItem.Enabled = false;
                }

                // The editor starts in the form's last used folder, and its first character is
                // marked before the dialog opens modally.
                fef.Zadnjifolder = this.Zadnjifolder;
                fef.ObeleziPrviFontKarakter();
                fef.ShowDialog();
            }

        }

        private void fontEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the same setup as Edit Font but needs no selected item. It needs at least one
            // font (iBrojFontova above 0), and it opens on the first font in the combo.
            if (iBrojFontova > 0)
            {
                FontEditorForma fef = new FontEditorForma();

                fef.BojaPiksela = BojaPiksela;
                fef.BojaPikselauBajtNiz();

                fef.mainform = this;
                fef.BojaPiksela = this.BojaPiksela;
                fef.BojaPikselauBajtNiz();
                

                fef.iFontEncodings.Clear();
                for (int i = 0; i < flpLibrary.Controls.Count; i++)
                {
                    LibraryObjekat lo = (LibraryObjekat)flpLibrary.Controls[i];
                    if (lo.TipElementa == "Font")
                    {
                        string sFileAPath = lo.FontFile;
                        fef.cmbFont.Items.Add(sFileAPath);
                        fef.cmbFont2.Items.Add(sFileAPath);                        
                        fef.sFontovi.Add(lo.FontFile);
                        fef.iFontEncodings.Add(lo.FontEncoding);
                    }
                }

                fef.fontFajlovi = getFiles(sPutanjaFontovi, DMVFile.FILETYPE_FONT);
                fef.DodajFontove();

                fef.iRbrKaraktera = 32;

                if (fef.cmbFont.Items.Count > 0)
                {
                    fef.cmbFont.SelectedIndex = 0;
                    fef.CrtajDNTFont(0, 0);
                }
                if (fef.cmbFont.Items.Count == 1)
                {
                    fef.CompareFontsToolStripMenuItem.Enabled = false;
                }

                fef.Zadnjifolder = this.Zadnjifolder;
                fef.ObeleziPrviFontKarakter();
                fef.ShowDialog();
            }
            else
            {
                // Without fonts, a warning with the form's import-fonts text is shown instead of
                // the editor.
                MessageBox.Show(sImportFontsText, sImportFontsCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Up and Down scroll the main list by a small step, and PageUp and PageDown by a large
        /// one.
        /// </summary>
        private void flpMainList_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                ScrollUp(flpMainList, false);
            }
            if (e.KeyCode == Keys.Down)
            {
                ScrollDown(flpMainList, false);
            }
            if (e.KeyCode == Keys.PageUp)
            {
                ScrollUp(flpMainList, true);
            }
            if (e.KeyCode == Keys.PageDown)
            {
                ScrollDown(flpMainList, true);
            }
        }
        /// <summary>
        /// Moves the vertical scroll position up and stops at Minimum. Example: Value 50,
        /// SmallChange 10 and no large step give a delta of 30 and a new Value of 20. With Value
        /// 20, it stops at Minimum.
        /// </summary>
        void ScrollUp(ScrollableControl control, bool isLargeChange)
        {
            if (control == null)
            {
                return;
            }

            int delta;

            // One small step is three times SmallChange, so an arrow key moves like three
            // scroll-arrow clicks.
            if (!isLargeChange)
            {
                delta = control.VerticalScroll.SmallChange * 3;
            }
            else
            {
                delta = control.VerticalScroll.LargeChange;
            }

            int newVal = control.VerticalScroll.Value;

            if (newVal - delta > control.VerticalScroll.Minimum)

                control.VerticalScroll.Value = control.VerticalScroll.Value - delta;
            else
                control.VerticalScroll.Value = control.VerticalScroll.Minimum;

            // PerformLayout makes the panel lay out its controls again at the new scroll position.
            control.PerformLayout();
        }

        /// <summary>
        /// Mirrors ScrollUp downward and stops at Maximum. Example: Value 100, LargeChange 80 and
        /// Maximum 150 give 150.
        /// </summary>
        void ScrollDown(ScrollableControl control, bool isLargeChange)
        {
            if (control == null)
            {
                return;
            }

            int delta;

            if (!isLargeChange)
            {
                delta = control.VerticalScroll.SmallChange * 3;
            }
            else
            {
                delta = control.VerticalScroll.LargeChange;
            }

            int newVal = control.VerticalScroll.Value;

            if (newVal + delta < control.VerticalScroll.Maximum)

                control.VerticalScroll.Value = control.VerticalScroll.Value + delta;
            else
                control.VerticalScroll.Value = control.VerticalScroll.Maximum;

            control.PerformLayout();
        }

        /// <summary>
        /// Tells whether fajlovi already holds the numbered copy name for sIme. For "logo.bmp" and
        /// iBrojac 2 the name looked for is "logo(2).bmp". The comparison is case sensitive, and an
        /// empty array gives false.
        /// </summary>
        private bool ProveraMedijasaDuplimImenom(System.IO.FileInfo[] fajlovi, string sIme, int iBrojac)
        {
            bool bVecImaMediaSaIstimImenom = false;
            string sNovoIme;

            for (int i = 0; i < fajlovi.Length; i++)
            {
                // The name is split at its last dot, so "a.b.bmp" with 3 becomes "a.b(3).bmp".
                // sIme needs a dot, or Substring gets a length of -1 and throws.
                sNovoIme = sIme.Substring(0, sIme.LastIndexOf(".")) + "(" + iBrojac.ToString() + ")" + sIme.Substring(sIme.LastIndexOf("."));
                if (fajlovi[i].Name == sNovoIme)
                {
                    bVecImaMediaSaIstimImenom = true;
                    break;
                }
            }
            return bVecImaMediaSaIstimImenom;
        }
        /// <summary>
        /// Rewrites every reference to a renamed media file in a project INI file. sStaroIme is the
        /// old file name with its extension, and sNovoIme the new one. Values are written without
        /// the extension.
        /// </summary>
        private void IzmeniImeMedijauINI(string iniFile, string sTipMedija, string sNovoIme, string sStaroIme)
        {

            string sErrorStr = "???";
            int iBrojListi = 0;
            int iBrojDispleja = 0;
            int iBrojFontova = 0;
            int iTmpCounter = 0;

            // Both lookups go through Utils. ListaKljuceva starts as the keys of the Lists section
            // and is later reused for each object's keys.
            List<string> ListaKategorija = Utils.GetCategories(iniFile);
            List<string> ListaKljuceva = Utils.GetKeys(iniFile, "Lists");
            int[] iDisplaysOnList;
            string[] sNameOfTHeList;
            string sTmpObj1;

            //nadji broj listi LISTS
            foreach (string kljuc in ListaKljuceva)
            {
                if (kljuc == "NumberOfLists")
                {
                    // A missing NumberOfLists key leaves iBrojListi at 0, so the arrays are empty
                    // and nothing in the file is changed.
                    iBrojListi = int.Parse(Utils.GetIniFileString(iniFile, "Lists", kljuc, sErrorStr));
                }
            }

            //nadji broj paneta na svakom od lista   LISTS
            iDisplaysOnList = new int[iBrojListi];
            sNameOfTHeList = new string[iBrojListi];

            // Lists get default names, "Main List" for the first and "List 2", "List 3" and so on
            // after it. A NameOfList key found below replaces the default.
            for (int i = 0; i < iBrojListi; i++)
            {
                if (i != 0)
                {
                    sNameOfTHeList[i] = "List " + (i + 1).ToString();
                }
                else
                {
                    sNameOfTHeList[i] = "Main List";
                }
            }
            // PanelsOnList0, PanelsOnList1 and so on give the number of panels in each list. A
            // list without the key counts 0 panels.
            for (int i = 0; i < iBrojListi; i++)
            {
                foreach (string kljuc in ListaKljuceva)
                {
                    if (kljuc == "PanelsOnList" + i.ToString())
                    {
                        iDisplaysOnList[i] = int.Parse(Utils.GetIniFileString(iniFile, "Lists", kljuc, sErrorStr));
                    }
                    if (kljuc == "NameOfList" + i.ToString())
                    {
                        sNameOfTHeList[i] = Utils.GetIniFileString(iniFile, "Lists", kljuc, sErrorStr);
                    }
                }
            }
            //iz prethodne petlje se saznalo koliko ima displeja
            for (int j = 0; j < iBrojListi; j++)
            {
                iBrojDispleja += (iDisplaysOnList[j]);
            }

            iTmpCounter = 0;
            sTmpObj1 = "";
            iBrojFontova = 0;


            // Object sections are numbered across all lists in order. With 3 panels in list 0 and
            // 2 in list 1, the second list holds Object3 and Object4. iTmpCounter keeps that
            // running number.
            for (int i = 0; i < iBrojListi; i++)
            {
                for (int j = 0; j < iDisplaysOnList[i]; j++)
                {
                    string sTipObjekta = "";

                    // ListaKljuceva now holds this object's keys. The checks below look for Type
                    // and MediaFile in it.
                    ListaKljuceva = Utils.GetKeys(iniFile, "Object" + (iTmpCounter).ToString());

                    foreach (string kljuc in ListaKljuceva)
                    {

                        if (kljuc == "Type")
                        {
                            sTipObjekta = Utils.GetIniFileString(iniFile, "Object" + iTmpCounter.ToString(), kljuc, sErrorStr);
                        }

                    }

                    // A text panel can refer to a picture file, and for that only its MediaFile
                    // value changes.
                    if (sTipObjekta == "Tekst")
                    {

                        if (sTipMedija == "Slika")
                        {
                            sTmpObj1 = "";
                            foreach (string kljuc in ListaKljuceva)
                            {
                                if (kljuc == "MediaFile")
                                {
                                    sTmpObj1 = Utils.GetIniFileString(iniFile, "Object" + iTmpCounter.ToString(), kljuc, sErrorStr);
                                    // MediaFile is kept without an extension, so pictures are
                                    // compared with ".bmp" added. Example: MediaFile "logo"
                                    // matches an old name "logo.bmp", and a new name "brand.bmp"
                                    // writes "brand".
                                    if (sTmpObj1 + ".bmp" == sStaroIme)
                                    {
                                        Utils.WritePrivateProfileString("Object" + iTmpCounter.ToString(), "MediaFile", sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                                    }
                                }
                            }
                        }

                    }

                    // A picture panel shows its media file's name, so Name is rewritten along with
                    // MediaFile.
                    if (sTipObjekta == "Slika")
                    {
                        if (sTipMedija == "Slika")
                        {
                            sTmpObj1 = "";
                            foreach (string kljuc in ListaKljuceva)
                            {
                                if (kljuc == "MediaFile")
                                {
                                    sTmpObj1 = Utils.GetIniFileString(iniFile, "Object" + iTmpCounter.ToString(), kljuc, sErrorStr);
                                    if (sTmpObj1 + ".bmp" == sStaroIme)
                                    {
                                        Utils.WritePrivateProfileString("Object" + iTmpCounter.ToString(), "MediaFile", sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                                        Utils.WritePrivateProfileString("Object" + iTmpCounter.ToString(), "Name", sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                                    }
                                }
                            }
                        }
                    }


                    // Wipe panels are compared with ".gif" added and get both MediaFile and Name
                    // rewritten, like pictures.
                    if (sTipObjekta == "Prelaz")
                    {
                        if (sTipMedija == "Prelaz")
                        {
                            sTmpObj1 = "";
                            foreach (string kljuc in ListaKljuceva)
                            {
                                if (kljuc == "MediaFile")
                                {
                                    sTmpObj1 = Utils.GetIniFileString(iniFile, "Object" + iTmpCounter.ToString(), kljuc, sErrorStr);
                                    if (sTmpObj1 + ".gif" == sStaroIme)
                                    {
                                        Utils.WritePrivateProfileString("Object" + iTmpCounter.ToString(), "MediaFile", sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                                        Utils.WritePrivateProfileString("Object" + iTmpCounter.ToString(), "Name", sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                                    }
                                }
                            }
                        }
                    }
                    // Animation panels follow the same rule as wipes: a ".gif" comparison and both
                    // values rewritten.
                    if (sTipObjekta == "Animacija")
                    {
                        if (sTipMedija == "Animacija")
                        {
                            sTmpObj1 = "";
                            foreach (string kljuc in ListaKljuceva)
                            {
                                if (kljuc == "MediaFile")
                                {
                                    sTmpObj1 = Utils.GetIniFileString(iniFile, "Object" + iTmpCounter.ToString(), kljuc, sErrorStr);
                                    if (sTmpObj1 + ".gif" == sStaroIme)
                                    {
                                        Utils.WritePrivateProfileString("Object" + iTmpCounter.ToString(), "MediaFile", sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                                        Utils.WritePrivateProfileString("Object" + iTmpCounter.ToString(), "Name", sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                                    }
                                }
                            }
                        }
                    }

                    // The running number advances for every panel whatever its type, so later
                    // lists still line up with their Object sections.
                    iTmpCounter++;


                }
            }
        }

        /// <summary>
        /// Rewrites a renamed font file in a project INI file, first in the FontObject sections and
        /// then in each text panel's FontFile keys. Names are compared with ".dnt" added and
        /// written without an extension.
        /// </summary>
        private void IzmeniImeFontauINI(string iniFile, string sNovoIme, string sStaroIme)
        {

            string sErrorStr = "???";
            int iBrojListi = 0;
            int iBrojDispleja = 0;
            int iBrojFontova = 0;
            int iTmpCounter = 0;

            List<string> ListaKategorija = Utils.GetCategories(iniFile);
            List<string> ListaKljuceva = Utils.GetKeys(iniFile, "Lists");
            int[] iDisplaysOnList;
            string[] sNameOfTHeList;
            string sFajlFonta, sImeFonta;

            //nadji broj listi LISTS
            foreach (string kljuc in ListaKljuceva)
            {
                if (kljuc == "NumberOfLists")
                {
                    // The list and panel counts are read as in IzmeniImeMedijauINI, to walk the
                    // Object sections later.
                    iBrojListi = int.Parse(Utils.GetIniFileString(iniFile, "Lists", kljuc, sErrorStr));
                }
            }

            //nadji broj paneta na svakom od lista   LISTS
            iDisplaysOnList = new int[iBrojListi];
            sNameOfTHeList = new string[iBrojListi];

            for (int i = 0; i < iBrojListi; i++)
            {
                if (i != 0)
                {
                    sNameOfTHeList[i] = "List " + (i + 1).ToString();
                }
                else
                {
                    sNameOfTHeList[i] = "Main List";
                }
            }
            for (int i = 0; i < iBrojListi; i++)
            {
                foreach (string kljuc in ListaKljuceva)
                {
                    if (kljuc == "PanelsOnList" + i.ToString())
                    {
                        iDisplaysOnList[i] = int.Parse(Utils.GetIniFileString(iniFile, "Lists", kljuc, sErrorStr));
                    }
                    if (kljuc == "NameOfList" + i.ToString())
                    {
                        sNameOfTHeList[i] = Utils.GetIniFileString(iniFile, "Lists", kljuc, sErrorStr);
                    }
                }
            }
            //iz prethodne petlje se saznalo koliko ima displeja
            for (int j = 0; j < iBrojListi; j++)
            {
                iBrojDispleja += (iDisplaysOnList[j]);
            }

            //nadji broj fontova FONTS
            ListaKljuceva = Utils.GetKeys(iniFile, "Fonts");
            // A missing NumberOfFonts key leaves iBrojFontova at 0, and the FontObject pass is
            // skipped.
            foreach (string kljuc in ListaKljuceva)
            {
                if (kljuc == "NumberOfFonts")
                {
                    iBrojFontova = int.Parse(Utils.GetIniFileString(iniFile, "Fonts", kljuc, sErrorStr));
                }
            }

            sFajlFonta = "";
            sImeFonta = "";

            // FontObject sections are numbered from 0 up, so FontObject0 to FontObject(n-1) are
            // visited.
            for (int i = 0; i < iBrojFontova; i++)
            {
                ListaKljuceva = Utils.GetKeys(iniFile, "FontObject" + iTmpCounter.ToString());
                sFajlFonta = "";
                sImeFonta = "";

                foreach (string kljuc in ListaKljuceva)
                {
                    if (kljuc == "Name")
                    {
                        sImeFonta = Utils.GetIniFileString(iniFile, "FontObject" + iTmpCounter.ToString(), kljuc, sErrorStr);
                        // Name and File are checked separately, so a font object whose name and
                        // file match the old name gets both rewritten.
                        if (sImeFonta + ".dnt" == sStaroIme)
                        {
                            Utils.WritePrivateProfileString("FontObject" + iTmpCounter.ToString(), "Name", sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                        }
                    }
                    if (kljuc == "File")
                    {
                        sFajlFonta = Utils.GetIniFileString(iniFile, "FontObject" + iTmpCounter.ToString(), kljuc, sErrorStr);
                        if (sFajlFonta + ".dnt" == sStaroIme)
                        {
                            Utils.WritePrivateProfileString("FontObject" + iTmpCounter.ToString(), "File", sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                        }
                    }
                }

                iTmpCounter++;
            }

            // The Object sections also start at 0, so the counter is reset after the font pass.
            iTmpCounter = 0;

            for (int i = 0; i < iBrojListi; i++)
            {
                for (int j = 0; j < iDisplaysOnList[i]; j++)
                {
                    string sTipObjekta = "";
                    int iBrojObjekata = 0;

                    ListaKljuceva = Utils.GetKeys(iniFile, "Object" + iTmpCounter.ToString());

                    foreach (string kljuc in ListaKljuceva)
                    {
                        if (kljuc == "Type")
                        {
                            sTipObjekta = Utils.GetIniFileString(iniFile, "Object" + iTmpCounter.ToString(), kljuc, sErrorStr);
                        }
                        // NumberofObjects sets how many FontFile keys a text panel has. Without it
                        // the count stays 0 and the panel is skipped.
                        if (kljuc == "NumberofObjects")
                        {
                            iBrojObjekata = int.Parse(Utils.GetIniFileString(iniFile, "Object" + iTmpCounter.ToString(), kljuc, sErrorStr));
                        }
                    }

                    if (sTipObjekta == "Tekst")
                    {
                        sFajlFonta = "";
                        // Each text object k keeps its font in FontFile{k}, so a panel with 3
                        // objects is checked at FontFile0, FontFile1 and FontFile2.
                        for (int k = 0; k < iBrojObjekata; k++)
                        {
                            foreach (string kljuc in ListaKljuceva)
                            {
                                if (kljuc == "FontFile" + k.ToString())
                                {
                                    sFajlFonta = Utils.GetIniFileString(iniFile, "Object" + iTmpCounter.ToString(), kljuc, sErrorStr);
                                    if (sFajlFonta + ".dnt" == sStaroIme)
                                    {
                                        Utils.WritePrivateProfileString("Object" + iTmpCounter.ToString(), "FontFile" + k.ToString(), sNovoIme.Substring(0, sNovoIme.LastIndexOf(".")), iniFile);
                                    }
                                }
                            }
                        }
                    }

                    iTmpCounter++;
                }
            }
        }

        private void flpLibrary_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void flpLibrary_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void flpLibrary_DragDrop(object sender, DragEventArgs e)
        {
            MessageBox.Show("Error 0xA237654");
        }

        private void seriToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisplejObjekat displejobjekat = new DisplejObjekat();
            IsSerializable(displejobjekat);
        }

        private void ObeleziLibrary()
        {
        }

        private void UkloniObelezavanjeLibrary()
        {
        }

        private void tsDisplayMode_Click(object sender, EventArgs e)
        {
        }

        public void UkloniDisplejObjekteIzFLPFontsAkoSuIzbrisani()
        {
        }

        /// <summary>
        /// Runs after UcitajFontove has read the library's fonts again. The objects on the lists
        /// name their font by FontFile: a text object takes that font's new index, and a font
        /// object takes its encoding. An object whose font is not in the library keeps its values.
        /// </summary>
        public void ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima()
        {
            for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
            {
                foreach (DisplejObjekat dobj in tabControlTimeline.TabPages[j].Controls[0].Controls.OfType<DisplejObjekat>())
                {
                    // Fonts are matched by file name without extension or folder, so a path ending
                    // in "Big.dnt" matches a list entry "Big".
                    int i = sFontovi.FindIndex(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileNameWithoutExtension(dobj.FontFile));
                    // A negative index means the font is not in the library, and the object is
                    // left unchanged.
                    if (i < 0) continue;
                    if (dobj.TipElementa == "Tekst") dobj.FontIndex = i;
                    if (dobj.TipElementa == "Font") dobj.FontEncoding = iFontEncodings[i];
                }
            }
        }

        /// <summary>
        /// The picked project tab shows the list at TimeLineSelectedIndex, with its time line, as
        /// paste and range selection on that tab expect.
        /// </summary>
        private void tabProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Passes the same sender and arguments on, so the inner tab control's handler runs as
            // if its own selection had changed.
            if (tabProject.SelectedTab == tabTimeLine)
                tabControlTimeline_SelectedIndexChanged(sender, e);
            else if (bSekvencerMod && tabProject.SelectedTab == tabSequencer)
                tabControlSekvencer_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Returns the index in bTekstovi where bTekst starts and is followed by a zero byte,
        /// searching from iPocetak, or -1. Example: bytes "AB",0,"CD",0, start 0, length 6 and text
        /// "CD" give 3.
        /// </summary>
        int LokacijaTeksta(byte[] bTekstovi, int iPocetak, int iBrojBajtovaSaTekstovima, byte[] bTekst)
        {
            // The copy is one byte longer, and a new array is zero-filled, so its last byte is the
            // terminator that must match too. "C" alone does not match "CD",0.
            byte[] bTekstSaNulom = new byte[bTekst.Length + 1];
            bTekst.CopyTo(bTekstSaNulom, 0);

            int iPoz = -1;
            // iEnd is how far the start can move while the text still fits within the counted
            // bytes. With a negative value the search is skipped and -1 is returned.
            int iEnd = iBrojBajtovaSaTekstovima - (bTekst.Length);

            

            if (iEnd >= 0)
            {
                bool bVecNadjeno = false;
                // Candidate starts run from iPocetak to iPocetak + iEnd - 1. For each start, the
                // bytes are compared one by one until the first difference.
                for (int i = iPocetak; i < (iPocetak + iEnd); i++)
                {
                    for (int ii = 0; ii < bTekstSaNulom.Length; ii++)
                    {
                        if (bVecNadjeno)
                        {
                            break;
                        }
                        else if (bTekstovi[i + ii] == bTekstSaNulom[ii])
                        {
                            // A match counts only once the terminator byte also matches. The first
                            // matching start wins, and bVecNadjeno stops the checks for all later
                            // starts.
                            if (ii == (bTekstSaNulom.Length - 1))
                            {
                                bVecNadjeno = true;
                                iPoz = i;
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }


            return iPoz;
        }
        /// <summary>
        /// Opens the media editor as a library file's own Edit Media does, on the selected library
        /// file, or with none selected on the first picture, wipe or animation of the library.
        /// </summary>
        private void mediaEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without a selected library file, every data folder's files are searched for the
            // first picture, wipe or animation. With none, nothing opens.
            DMVFile file = PODMVFile ?? flData.Controls.OfType<DMVFolder>().SelectMany(f => getFiles(f.Path, f.Type))
                .FirstOrDefault(f => f.elementType() == "Slika" || f.elementType() == "Prelaz" || f.elementType() == "Animacija");
            if (file != null)
                file_Editor(file, e);
        }

        /// <summary>
        /// As Edit Font picks the selected item's font by its name, the editor opens on the
        /// library file of the selected item's kind and name; without one, as Project > Media
        /// Editor does.
        /// </summary>
        private void tsmEditMedia_Click(object sender, EventArgs e)
        {
            // The media file is matched by element kind and by its name without extension, so a
            // picture "Logo" finds the library picture file "Logo".
            DMVFile file = POLibrary == null ? null : flData.Controls.OfType<DMVFolder>().SelectMany(f => getFiles(f.Path, f.Type))
                .FirstOrDefault(f => f.elementType() == POLibrary.TipElementa && f.FileName == Path.GetFileNameWithoutExtension(POLibrary.MediaFile));
            if (file != null)
                file_Editor(file, e);
            else
                mediaEditorToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Builds a one-frame extractor for a media file, with the display size and current pixel
        /// color.
        /// </summary>
        public IzdvajanjeFrejmova UcitajSlika(string sFileName)
        {
            IzdvajanjeFrejmova izdvajanjeFrejmova = new IzdvajanjeFrejmova();
            izdvajanjeFrejmova.iVisinaDispleja = this.iVisinaDispleja;
            izdvajanjeFrejmova.iSirinaDispleja = this.iSirinaDispleja;

            // The whole file is read. removeFAT returns the part after its header in fatBytes.
            byte[] vs = System.IO.File.ReadAllBytes(sFileName);
            byte[] fatBytes;
            DMVFile.removeFAT(vs, out fatBytes);
            Image m_Image = null;
            // Width and height come from bytes 1 and 2 of that part. A first file byte that passes
            // is2CImage doubles the height, and one that passes isBWImage and is not 1 multiplies
            // the width by 8.
            int imgWidth = fatBytes[1];
            int imgHeight = fatBytes[2];
            if (DMVFile.is2CImage(vs[0])) imgHeight *= 2;
            if (DMVFile.isBWImage(vs[0]) && vs[0] != 1) imgWidth *= 8;

            try
            {
            }
            catch (IOException exc)
            {
                MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            // The result always describes one frame, in the form's current pixel color.
            izdvajanjeFrejmova.iBrojFrejmova = 1;
            izdvajanjeFrejmova.bRed = this.BojaPiksela.R;
            izdvajanjeFrejmova.bGreen = this.BojaPiksela.G;
            izdvajanjeFrejmova.bBlue = this.BojaPiksela.B;

            return izdvajanjeFrejmova;
        }

        /// <summary>
        /// Gives every animation and wipe extractor the current pixel color and cross-shape
        /// setting, so that they draw with the form's present display settings.
        /// </summary>
        public void PromeniBojuPikselaiOblikAnimacijePrelazi()
        {
            for (int i2 = 0; i2 < this.ListaAnimacijaIF.Count; ++i2)
            {
                this.ListaAnimacijaIF[i2].bRed = this.BojaPiksela.R;
                this.ListaAnimacijaIF[i2].bGreen = this.BojaPiksela.G;
                this.ListaAnimacijaIF[i2].bBlue = this.BojaPiksela.B;
                this.ListaAnimacijaIF[i2].bOblikKrsta = this.bKrst;
            }
            for (int i2 = 0; i2 < this.ListaPrelazaIF.Count; ++i2)
            {
                this.ListaPrelazaIF[i2].bRed = this.BojaPiksela.R;
                this.ListaPrelazaIF[i2].bGreen = this.BojaPiksela.G;
                this.ListaPrelazaIF[i2].bBlue = this.BojaPiksela.B;
                this.ListaPrelazaIF[i2].bOblikKrsta = this.bKrst;
            }
        }

        public void PromeniSlikeuLibrary()
        {
            // Pictures are converted again before the library takes them, so each picture item
            // gets ListaSlika's current image at its IndeksMedija.
            this.KonvertujSlike();
            for (int i2 = 0; i2 < this.flpLibrary.Controls.Count; ++i2)
            {
                LibraryObjekat libraryObjekat = (LibraryObjekat)this.flpLibrary.Controls[i2];
                if (libraryObjekat.TipElementa == "Slika")
                    libraryObjekat.Slika.Image = this.ListaSlika[libraryObjekat.IndeksMedija];
            }
            this.flpLibrary.Refresh();
        }

        /// <summary>
        /// Brings every timeline panel in line with a changed pixel color or display type. Picture
        /// panels take their converted image, and text panels get new text colors and a new
        /// preview.
        /// </summary>
        public void PromeniSlikeiTekstPaneleuProjektu()
        {
            PropText propForma;
            for (int i2 = 0; i2 < this.tabControlTimeline.TabPages.Count; ++i2)
            {
                FlowLayoutPanel flowLayoutPanel = (FlowLayoutPanel)this.tabControlTimeline.TabPages[i2].Controls[0];
                for (int i3 = 0; i3 < flowLayoutPanel.Controls.Count; ++i3)
                {
                    DisplejObjekat displejObjekat = (DisplejObjekat)flowLayoutPanel.Controls[i3];
                    if (displejObjekat.TipElementa == "Slika")
                    {
                        displejObjekat.Slika.BackgroundImage = this.ListaSlika[displejObjekat.IndeksMedija];
                        displejObjekat.Slika.Refresh();
                    }
                    if (displejObjekat.TipElementa == "Tekst")
                    {
                        // On a black-and-white display, each text object takes the full pixel
                        // color, whatever its intensity.
                        if (this.tipdispleja == TipDispleja.BW)
                        {
                            for (int i4 = 0; i4 < displejObjekat.Textobjects.Count; ++i4)
                            {
                                displejObjekat.Textobjects[i4].BojaObjekta[0] = this.BojaPiksela.R;
                                displejObjekat.Textobjects[i4].BojaObjekta[1] = this.BojaPiksela.G;
                                displejObjekat.Textobjects[i4].BojaObjekta[2] = this.BojaPiksela.B;
                            }
                        }
                        else if (this.tipdispleja == TipDispleja.Grayscale)
                        {
                            // On grayscale, each channel is scaled by Intenzitet/255 and
                            // truncated. Example: Intenzitet 128 and G 200 give 128/255*200 =
                            // 100.39, stored as 100.
                            for (int i4 = 0; i4 < displejObjekat.Textobjects.Count; ++i4)
                            {
                                displejObjekat.Textobjects[i4].BojaObjekta[0] = (byte)((decimal)displejObjekat.Textobjects[i4].Intenzitet / new Decimal(0xff) * (decimal)BojaPiksela.R);
                                displejObjekat.Textobjects[i4].BojaObjekta[1] = (byte)((decimal)displejObjekat.Textobjects[i4].Intenzitet / new Decimal(0xff) * (decimal)BojaPiksela.G);
                                displejObjekat.Textobjects[i4].BojaObjekta[2] = (byte)((decimal)displejObjekat.Textobjects[i4].Intenzitet / new Decimal(0xff) * (decimal)BojaPiksela.B);
                            }
                        }
                        // The preview is rendered again as in DodajDolarKomande. Here the
                        // background index comes from getBackgroundIndex on the background list,
                        // not from IndeksMedija.
                        propForma = new PropText();
                        propForma.backgroundImageList = getAllPictureFiles();
                        propForma.iSirinaSegmenta = this.iSirinaSegmenta;
                        propForma.iVisinaSegmenta = this.iVisinaSegmenta;
                        propForma.bOblikKrsta = this.bKrst;
                        propForma.bSegmentacijaDispleja = this.bSegmentacijaDispleja;
                        propForma.dOdnosRazmakRazdvajac = this.dOdnosRazmakRazdvajac;
                        if (this.bKrst)
                        {
                            propForma.RbojaPozadine = this.RbojaPozadine;
                            propForma.GbojaPozadine = this.GbojaPozadine;
                            propForma.BbojaPozadine = this.BbojaPozadine;
                        }
                        propForma.PripremiPrikazDispleja();
                        propForma.BojaPiksela = this.BojaPiksela;
                        propForma.BojaPikselauBajtNiz();
                        propForma.mainform = this;
                        propForma.cmbFont.Items.Clear();
                        propForma.sFontovi.Clear();
                        propForma.bFontovi.Clear();
                        propForma.iFontEncodings.Clear();
                        DMVFolder dmvFontFolder = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
                        DMVFile[] DMVFontFiles = getFiles(dmvFontFolder.Path, dmvFontFolder.Type);
                        propForma.DMVFontFiles = DMVFontFiles;

                        foreach (DMVFile DMVFile in DMVFontFiles)
                        {
                            propForma.cmbFont.Items.Add(DMVFile.FileName);

                            propForma.sFontovi.Add(DMVFile.FileName);
                            propForma.bFontovi.Add(propForma.UcitajFontuBajtNizNoviTip(DMVFile.Path));
                            propForma.iFontEncodings.Add(DMVFile.FontEncoding);
                        }

                        propForma.TrenutniDO = displejObjekat;
                        propForma.indeksPozadine = getBackgroundIndex(propForma.backgroundImageList, propForma.TrenutniDO);
                        propForma.UcitajPozadinu();
                        propForma.UcitajObjekte();
                        propForma.SlikaTeksta();
                    }
                }
            }
            // Invalidate redraws the timeline tabs, so every changed panel appears at once.
            this.tabControlTimeline.Invalidate();
            return;
        }
        private void animirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The animation dialog opens modally, with no data passed from this form.
            Animiranje Animiranje = new Animiranje();
            Animiranje.ShowDialog();
        }
    }

}
