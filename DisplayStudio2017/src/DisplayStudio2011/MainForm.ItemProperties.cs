/*
 * Opens the properties dialog for a timeline item and handles mouse dragging and selection of
 * items in MainForm's track panels. OtvoriProperties checks the item's TipElementa string and
 * fills the matching modal dialog from MainForm's display geometry, timing, font and sequencer
 * fields, then shows it. The mouse-move handler finds the DisplejObjekat behind whichever child
 * control raised the event. It then updates the shared selection state (CopyBufferTimeline with
 * anchor POTimeline, or POFonts for fonts), draws highlight borders and starts a drag carrying the
 * selected items. The double-click handler finds the item the same way and opens its dialog while
 * the main loop is stopped.
 */
#pragma warning disable 1591

namespace DisplayStudio2011
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds and shows one modal dialog chosen by exact string match on TipElementa ("Slika",
        /// "Tekst", "Animacija", "Prelaz", "SekvencerEfekat"). Any other type, such as "Font",
        /// opens nothing. Each ShowDialog blocks, so this method returns only after the dialog
        /// closes.
        /// </summary>
        private void OtvoriProperties(DisplejObjekat displejobjekat)
        {
            // Set to the item just before this one in the same track when that item is a "Prelaz".
            // Only the Tekst and Animacija dialogs receive it.
            DisplejObjekat doPrelaz = null;
            // The item must sit directly in a FlowLayoutPanel. Any other parent type makes this
            // cast throw.
            FlowLayoutPanel FLP = (FlowLayoutPanel)(displejobjekat.Parent);
            // Items in the font and sequence panels are never given a preceding transition.
            if ((FLP != flpFonts) & (FLP != flpSequences))
            {
                int indeks = FLP.Controls.IndexOf(displejobjekat);

                // Index 0 has no predecessor, and IndexOf returns -1 when the item is not a child,
                // so both cases are skipped.
                if (indeks > 0)
                {
                    DisplejObjekat temp = (DisplejObjekat)FLP.Controls[indeks - 1];
                    if (temp.TipElementa == "Prelaz")
                    {
                        doPrelaz = temp;
                    }
                }
            }

            // specijalne vizuelne informacije o objektu
            if (displejobjekat.TipElementa == "Slika")
            {
                // The geometry fields, Freeze and TrenutniDO are all assigned before
                // PripremiIzdvajanjeFrejmova runs.
                PropImage p = new PropImage();
                p.mainform = this;
                p.iSirinaSegmenta = iSirinaSegmenta;
                p.iVisinaSegmenta = iVisinaSegmenta;
                p.bOblikKrsta = bKrst;
                p.bSegmentacijaDispleja = bSegmentacijaDispleja;
                p.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                p.numFreeze.Value = displejobjekat.Freeze;
                p.TrenutniDO = displejobjekat;
                p.Text = p.Text + " - " + displejobjekat.Ime.Text;
                p.PripremiIzdvajanjeFrejmova();
                p.ShowDialog();
            }
            if (displejobjekat.TipElementa == "Tekst")
            {
                PropText p = new PropText();

                // Display geometry is copied first, because PripremiPrikazDispleja below runs
                // after these fields are set.
                p.iSirinaSegmenta = iSirinaSegmenta;
                p.iVisinaSegmenta = iVisinaSegmenta;
                p.bOblikKrsta = bKrst;
                p.bSegmentacijaDispleja = bSegmentacijaDispleja;
                p.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;

                // The background RGB values are passed only when bKrst is true. Otherwise the
                // dialog keeps its own values.
                if (bKrst)
                {
                    p.RbojaPozadine = RbojaPozadine;
                    p.GbojaPozadine = GbojaPozadine;
                    p.BbojaPozadine = BbojaPozadine;
                }

                p.PripremiPrikazDispleja();

                // BojaPiksela is assigned before BojaPikselauBajtNiz is called, so that call sees
                // the current MainForm colour.
                p.BojaPiksela = BojaPiksela;
                p.BojaPikselauBajtNiz();

                p.TrenutniDO = displejobjekat;

                p.Text = p.Text + " - " + displejobjekat.Ime.Text;
                p.doPrelaz = doPrelaz;

                p.mainform = this;

                // Normal text copies Freeze and Loop straight into the spin boxes.
                if (displejobjekat.TipTeksta != "Vreme")
                {
                    p.numFreeze.Value = displejobjekat.Freeze;
                    p.numLoop.Value = displejobjekat.Loop;
                }
                else //vreme tretiramo kao sliku, pa sve nepotrebno iskljucujemo
                {
                    // Loop is used as the freeze value here. For example, Loop 0 gives Freeze 10,
                    // and Loop 5 gives Freeze 5. numLoop is always 1 in this branch.
                    if (displejobjekat.Loop == 0)
                    {
                        p.numFreeze.Value = 10;
                    }
                    else
                    {
                        p.numFreeze.Value = displejobjekat.Loop;
                    }
                    p.numLoop.Value = 1;
                }

                p.cbLoopAfterWipe.Checked = displejobjekat.LoopAfterWipe;

                // The combo box and the four lists are cleared together because they are filled as
                // parallel lists: entry i of each describes font i.
                p.cmbFont.Items.Clear();
                p.sFontovi.Clear();
                p.bFontovi.Clear();
                p.bSirokFont.Clear();
                p.iFontEncodings.Clear();

                // Fonts are added in flpFonts child order, so a combo index selects the matching
                // file, wide flag, byte data and encoding.
                for (int i = 0; i < flpFonts.Controls.Count; i++)
                {
                    DisplejObjekat d = (DisplejObjekat)flpFonts.Controls[i];
                    p.cmbFont.Items.Add(d.Ime.Text);
                    p.sFontovi.Add(d.FontFile);
                    // A font counts as wide when OdrediSirinuFonta returns more than 8 for the
                    // path formed by plain concatenation of sPutanjaFontovi and FontFile.
                    p.bSirokFont.Add(OdrediSirinuFonta(sPutanjaFontovi + d.FontFile) > 8 ? true : false);
                    p.bFontovi.Add(p.UcitajFontuBajtNiz(d.FontFile));
                    p.iFontEncodings.Add(d.FontEncoding);
                }

                // indeksPozadine is set from the item's media index before UcitajPozadinu is
                // called. UcitajObjekte runs only after the fonts and background are loaded.
                p.indeksPozadine = p.TrenutniDO.IndeksMedija;
                p.UcitajPozadinu();

                p.UcitajObjekte();

                p.tbName.Text = p.TrenutniDO.Ime.Text;

                // The text colour button shows BojaPiksela only on Grayscale or RGB displays. For
                // other display types it keeps its default colour.
                if (tipdispleja == TipDispleja.Grayscale | tipdispleja == TipDispleja.RGB)
                {
                    p.btnTextColor.BackColor = BojaPiksela;
                }

                // The nine speed entries are rewritten only when the timing differs from period
                // 128 and ratio 1.0. Each entry is base / ratio × 128 / period, rounded to 2
                // decimals. For example, period 64 and ratio 1 turn 60 into 120 and 6 into 12. The
                // items are replaced in place, so the combo must already hold at least nine
                // entries and indexes keep their meaning.
                if ((iFramePeriod != 128) || (iFramePeriodRatio != 1.0))
                {
                    // fix the specific drop-down items as these are being used to display moving speed
                    p.cmbRollingSpeed.Items[0] = Math.Round(60.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbRollingSpeed.Items[1] = Math.Round(30.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbRollingSpeed.Items[2] = Math.Round(20.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbRollingSpeed.Items[3] = Math.Round(15.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbRollingSpeed.Items[4] = Math.Round(12.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbRollingSpeed.Items[5] = Math.Round(10.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbRollingSpeed.Items[6] = Math.Round(8.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbRollingSpeed.Items[7] = Math.Round(7.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbRollingSpeed.Items[8] = Math.Round(6.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                }

                p.ShowDialog();

            }
            if (displejobjekat.TipElementa == "Animacija")
            {
                // The animation dialog gets the shared geometry plus the IzdFr entry picked by
                // IndeksMedija, which must be a valid index into ListaAnimacijaIF.
                PropAnimation p = new PropAnimation();
                p.mainform = this;
                p.iSirinaSegmenta = iSirinaSegmenta;
                p.iVisinaSegmenta = iVisinaSegmenta;
                p.bOblikKrsta = bKrst;
                p.bSegmentacijaDispleja = bSegmentacijaDispleja;
                p.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                p.IzdFr = (ListaAnimacijaIF[displejobjekat.IndeksMedija]);

                // fix the specific drop-down items as these are being used to display moving speed
                if ((iFramePeriod != 128) || (iFramePeriodRatio != 1.0))
                {
                    p.cmbFrameRate.Items[0] = Math.Round(60.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[1] = Math.Round(30.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[2] = Math.Round(20.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[3] = Math.Round(15.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[4] = Math.Round(12.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[5] = Math.Round(10.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[6] = Math.Round(8.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[7] = Math.Round(7.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[8] = Math.Round(6.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                }

                // FrameRate is used as an index into the nine-entry list. It is applied after any
                // rewrite of the items, so the selection shows the recalculated value.
                p.cmbFrameRate.SelectedIndex = displejobjekat.FrameRate;
                p.numFreeze.Value = displejobjekat.Freeze;
                p.cbLoopAfterWipe.Checked = displejobjekat.LoopAfterWipe;
                p.numLoop.Value = displejobjekat.Loop;

                // TrenutniDO and doPrelaz are set last, just before the dialog is shown.
                p.TrenutniDO = displejobjekat;
                p.Text = p.Text + " - " + displejobjekat.Ime.Text;
                p.doPrelaz = doPrelaz;

                p.ShowDialog();
            }
            if (displejobjekat.TipElementa == "Prelaz")
            {
                PropWipe p = new PropWipe();
                p.mainform = this;
                // A negative IndeksMedija means there is no entry in ListaPrelazaIF to show.
                if (displejobjekat.IndeksMedija >= 0)
                {
                    // In this branch only, IzdFr and the display geometry are given to the dialog.
                    p.IzdFr = (ListaPrelazaIF[displejobjekat.IndeksMedija]);
                    p.iSirinaSegmenta = iSirinaSegmenta;
                    p.iVisinaSegmenta = iVisinaSegmenta;
                    p.bOblikKrsta = bKrst;
                    p.bSegmentacijaDispleja = bSegmentacijaDispleja;
                    p.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                }
                else
                {
                    // In this branch IzdFr and the geometry stay unset. The preview shows the
                    // fixed image at ilSlike index 5, and the Paint, Resize, Shown and FormClosing
                    // handlers are unhooked so none of them run for this item.
                    p.panelPreview.Image = ilSlike.Images[5]; // crni crtici
                    p.panelPreview.Paint -= p.panelPreview_Paint;
                    p.panelPreview.Resize -= p.panelPreview_Resize;
                    p.Shown -= p.PropWipe_Shown;
                    p.FormClosing -= p.PropWipe_FormClosing;
                }

                // fix the specific drop-down items as these are being used to display moving speed
                if ((iFramePeriod != 128) || (iFramePeriodRatio != 1.0))
                {
                    p.cmbFrameRate.Items[0] = Math.Round(60.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[1] = Math.Round(30.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[2] = Math.Round(20.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[3] = Math.Round(15.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[4] = Math.Round(12.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[5] = Math.Round(10.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[6] = Math.Round(8.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[7] = Math.Round(7.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                    p.cmbFrameRate.Items[8] = Math.Round(6.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                }
                // The stored FrameRate index is selected after the items may have been rewritten.
                p.cmbFrameRate.SelectedIndex = displejobjekat.FrameRate;

                p.TrenutniDO = displejobjekat;

                p.Text = p.Text + " - " + displejobjekat.Ime.Text;
                p.ShowDialog();
            }
            if (displejobjekat.TipElementa == "SekvencerEfekat")
            {
                // The sequencer simulator needs both timer intervals assigned before PodesiTajmere
                // is called.
                SekvencerSimulator p = new SekvencerSimulator();

                p.mainform = this;
                p.iIntervalTajmeraZaSimulaciju = iSequencerPeriod;
                p.iIntervalTajmeraZaSimulaciju100ms = iSequencerPeriod100ms;
                p.PodesiTajmere();
                p.TrenutniDO = displejobjekat;
                p.Text = p.Text + " - " + displejobjekat.Ime.Text;
                p.bShowDisplayInSequencerMode = bShowDisplayInSequencerMode;
                p.bShowSequencesInSequencerMode = bShowSequencesInSequencerMode;
                p.iSekvencerKonfiguracija = iSekvencerKonfiguracija;
                
                // Sep.Podprogram must be a valid index into listaPodprogrami.
                p.sp = listaPodprogrami[displejobjekat.Sep.Podprogram];
                // Only non-negative parameters are copied. Slots with negative values keep
                // whatever bPS already holds. bPS must have at least as many slots as Parametri.
                for (int i = 0; i < displejobjekat.Sep.Parametri.Length; i++)
                {
                    if (displejobjekat.Sep.Parametri[i] >= 0)
                    {
                        p.bPS[i] = (byte)displejobjekat.Sep.Parametri[i];
                    }
                }

                // The command name strings and, below, the command byte values are copied field by
                // field. Any new sequencer command needs a line in both groups.
                p.sCommandSetChannel = sCommandSetChannel;
                p.sCommandEndOfSequence = sCommandEndOfSequence;
                p.sCommandGoBack = sCommandGoBack;
                p.sCommandFadeInAll = sCommandFadeInAll;
                p.sCommandGoto = sCommandGoto;
                p.sCommandIfTimer1Sec = sCommandIfTimer1Sec;
                p.sCommandCall = sCommandCall;
                p.sCommandRollChannels = sCommandRollChannels;
                p.sCommandMoveChannels = sCommandMoveChannels;
                p.sCommandSetScene = sCommandSetScene;
                p.sCommandFadeInRange = sCommandFadeInRange;
                p.sCommandFadeScene = sCommandFadeScene;
                p.sCommandShift3Channels = sCommandShift3Channels;
                p.sCommandFadeInScene = sCommandFadeInScene;
                p.sCommandFadeOutScene = sCommandFadeOutScene;
                p.sCommandSetSequencerPeriod = sCommandSetSequencerPeriod;
                p.sCommandSetTimer = sCommandSetTimer;
                p.sCommandSetParameter = sCommandSetParameter;
                p.sCommandSetTimer100ms = sCommandSetTimer100ms;
                p.sCommandIfTimer100ms = sCommandIfTimer100ms;
                p.sCommandCheckChannelValueAndJumpIfNotInRange = sCommandCheckChannelValueAndJumpIfNotInRange;
                p.sCommandDecVariableAndJumpIfNotZero = sCommandDecVariableAndJumpIfNotZero;
                p.sCommandSetFadeIn = sCommandSetFadeIn;
                p.sCommandSetFadeOut = sCommandSetFadeOut;

                p.bCommandSetChannel = bCommandSetChannel;
                p.bCommandEndOfSequence = bCommandEndOfSequence;
                p.bCommandGoBack = bCommandGoBack;
                p.bCommandFadeInAll = bCommandFadeInAll;
                p.bCommandGoto = bCommandGoto;
                p.bCommandIfTimer1Sec = bCommandIfTimer1Sec;
                p.bCommandCall = bCommandCall;
                p.bCommandRollChannels = bCommandRollChannels;
                p.bCommandMoveChannels = bCommandMoveChannels;
                p.bCommandSetScene = bCommandSetScene;
                p.bCommandFadeInRange = bCommandFadeInRange;
                p.bCommandFadeScene = bCommandFadeScene;
                p.bCommandShift3Channels = bCommandShift3Channels;
                p.bCommandSetSequencerPeriod = bCommandSetSequencerPeriod;
                p.bCommandSetTimer = bCommandSetTimer;
                p.bCommandSetParameter = bCommandSetParameter;
                p.bCommandSetTimer100ms = bCommandSetTimer100ms;
                p.bCommandIfTimer100ms = bCommandIfTimer100ms;
                p.bCommandCheckChannelValueAndJumpIfNotInRange = bCommandCheckChannelValueAndJumpIfNotInRange;      
                p.bCommandDecVariableAndJumpIfNotZero = bCommandDecVariableAndJumpIfNotZero;
                p.bCommandSetFadeIn = bCommandSetFadeIn;
                p.bCommandSetFadeOut = bCommandSetFadeOut;

                // A new list is built, but it holds the same byte[] objects as MainForm's
                // listaScene. Adding or removing scenes in the dialog leaves MainForm's list
                // alone, but writing into a scene array changes it for both.
                p.listaScene = new List<byte[]>();
                for (int i = 0; i < listaScene.Count; i++)
                {
                    p.listaScene.Add(listaScene[i]);
                }

                p.ShowDialog();
            }
        }
        /// <summary>
        /// Starts a drag from a track item. Along the way it updates the selection: a plain press
        /// selects one item, Ctrl toggles an item, and Shift selects a range from the anchor
        /// POTimeline. Font items use a separate single selection in POFonts.
        /// </summary>
        private void displejobjekat_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The handler acts only while the left button is held. It skips events whose location
            // equals the last handled one, so a repeated event at the same point does nothing.
            if ((e.Button == System.Windows.Forms.MouseButtons.Left) && e.Clicks >= 0 && e.Location != locationPoslednjaLokacija)
            {
                locationPoslednjaLokacija = e.Location;

                bLibrary = false;
                bNovi = false;

                DisplejObjekat displejobjektekat = null;
                // These new controls are used only for their types in the exact GetType
                // comparisons below. A sender whose type is not exactly Label, PictureBox or Panel
                // falls to the last branch and is cast to DisplejObjekat.
                Label labela = new Label();
                PictureBox picturebox = new PictureBox();
                Panel panel = new Panel();
                FlowLayoutPanel trenutnaTrack = null;
                int i;

                // Every library buffer entry except POLibrary is recoloured to white on black,
                // repainted and removed. After a removal, i is decremented so the next entry,
                // which moved into slot i, is not skipped.
                for (i = 0; i < CopyBufferLibrary.Count; i++)
                {
                    if (CopyBufferLibrary[i] != POLibrary)
                    {
                        CopyBufferLibrary[i].Labela.BackColor = Color.White;
                        CopyBufferLibrary[i].Labela.ForeColor = Color.Black;

                        CopyBufferLibrary[i].Invalidate();
                        CopyBufferLibrary.Remove(CopyBufferLibrary[i]);
                        i -= 1;
                    }
                }
                // A Label is a direct child of the item. A PictureBox sits inside a Panel that is
                // itself a direct child of the item. iIndeksDO records the item's position in its
                // track in every branch.
                if (sender.GetType() == labela.GetType())
                {
                    Label l = (System.Windows.Forms.Label)sender;
                    displejobjektekat = (DisplejObjekat)l.Parent;
                    trenutnaTrack = (FlowLayoutPanel)displejobjektekat.Parent;
                    this.iIndeksDO = trenutnaTrack.Controls.GetChildIndex(displejobjektekat);
                }
                else if (sender.GetType() == picturebox.GetType())
                {
                    PictureBox l = (System.Windows.Forms.PictureBox)sender;
                    Panel p = (Panel)l.Parent;
                    displejobjektekat = (DisplejObjekat)p.Parent;
                    trenutnaTrack = (FlowLayoutPanel)displejobjektekat.Parent;
                    this.iIndeksDO = trenutnaTrack.Controls.GetChildIndex(displejobjektekat);
                }
                else if (sender.GetType() == panel.GetType())
                {
                    Panel p = (Panel)sender;
                    displejobjektekat = (DisplejObjekat)p.Parent;
                    trenutnaTrack = (FlowLayoutPanel)displejobjektekat.Parent;
                    this.iIndeksDO = trenutnaTrack.Controls.GetChildIndex(displejobjektekat);
                }
                else
                {
                    displejobjektekat = (DisplejObjekat)sender;
                    trenutnaTrack = (FlowLayoutPanel)displejobjektekat.Parent;
                    this.iIndeksDO = trenutnaTrack.Controls.GetChildIndex(displejobjektekat);
                }

                // Focus moves to the track, library highlighting is removed, and the timeline is
                // marked as focused before selection changes.
                trenutnaTrack.Focus();

                bLibraryFocus = false;

                UkloniObelezavanjeLibrary();

                bTimelineFocus = true;

                // The drag cursor image starts as a blank bitmap the size of the item. Animacija,
                // Prelaz, Slika and Tekst use icon 5, Font uses icon 4 and SekvencerEfekat uses
                // icon 0. Any other type keeps the blank bitmap.
                bmpFeedBack = new Bitmap(displejobjektekat.Width, displejobjektekat.Height);
                if (displejobjektekat.TipElementa == "Animacija")
                {
                    bmpFeedBack = (Bitmap)ilIkone.Images[5];
                }
                if (displejobjektekat.TipElementa == "Prelaz")
                {
                    bmpFeedBack = (Bitmap)ilIkone.Images[5];
                }
                if (displejobjektekat.TipElementa == "Slika")
                {
                    bmpFeedBack = (Bitmap)ilIkone.Images[5];
                }
                if (displejobjektekat.TipElementa == "Tekst")
                {
                    bmpFeedBack = (Bitmap)ilIkone.Images[5];
                }
                if (displejobjektekat.TipElementa == "Font")
                {
                    bmpFeedBack = (Bitmap)ilIkone.Images[4];
                }
                if (displejobjektekat.TipElementa == "SekvencerEfekat")
                {
                    bmpFeedBack = (Bitmap)ilIkone.Images[0];
                }

                cursorSlika = new Cursor(bmpFeedBack.GetHicon());

                // Non-font items use the multi-item timeline selection. Fonts use the single
                // POFonts selection in the else branch.
                if (displejobjektekat.TipElementa != "Font")
                {
                    // With no anchor yet, the pressed item becomes the anchor, so the same-item
                    // branch below handles it.
                    if (POTimeline == null)
                    {
                        POTimeline = displejobjektekat;
                    }
                    if (POTimeline != displejobjektekat)
                    {
                        // Ctrl acts as a toggle. When DodajDisplejObjekatuCopyBafer returns true,
                        // the item is taken out again and repainted without its border. Otherwise
                        // a 3-pixel highlight border is drawn on it.
                        if (IsKeyPressed(Keys.ControlKey))
                        {
                            if (DodajDisplejObjekatuCopyBafer(displejobjektekat))
                            {
                                UkloniDisplejObjekatizCopyBafera(displejobjektekat);
                                displejobjektekat.Invalidate();
                            }
                            else
                            {
                                // The border is drawn straight onto the control surface, not in a
                                // Paint handler. Any Invalidate or repaint erases it, and that is
                                // how deselected items lose their highlight.
                                Graphics graph = displejobjektekat.CreateGraphics();
                                ControlPaint.DrawBorder(graph, displejobjektekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }

                        }
                        else if (IsKeyPressed(Keys.ShiftKey))
                        {
                            // Shift rebuilds the selection from scratch. Every previously selected
                            // item except the anchor is repainted, then the buffer is emptied.
                            for (int j = 0; j < CopyBufferTimeline.Count; j++)
                            {
                                if (CopyBufferTimeline[j] != POTimeline)
                                {
                                    CopyBufferTimeline[j].Invalidate();
                                }
                            }
                            CopyBufferTimeline.Clear();

                            FlowLayoutPanel flp = null;

                            // The range is taken from the currently shown timeline page. When the
                            // timeline tab is not selected, a range is taken only in sequencer
                            // mode with the sequencer page showing. Otherwise flp stays null and
                            // Shift only clears the selection.
                            if (tabProject.SelectedTab == tabTimeLine)
                            {
                                flp = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                            }
                            else
                            {
                                if (bSekvencerMod && (tabControlTimeline.SelectedTab == tabSequencer))
                                {
                                    flp = (FlowLayoutPanel)tabControlSekvencer.TabPages[TimeLineSelectedIndex].Controls[0];
                                }
                            }
                            if (flp != null)
                            {
                                // If either item is not on flp, IndexOf returns -1 and no range
                                // is selected.
                                int indexPO = flp.Controls.IndexOf(POTimeline);
                                int indextrenutnogDO = flp.Controls.IndexOf(displejobjektekat);
        
                                // With the anchor before the current item, the range runs forward.
                                // For example, anchor 2 and current 5 add items 2 to 5 and draw
                                // borders on 3, 4 and 5. The anchor gets no new border.
                                if (indexPO >= 0 && indextrenutnogDO > indexPO)
                                {
                                    for (int j = indexPO; j <= indextrenutnogDO; j++)
                                    {
                                        DisplejObjekat d = (DisplejObjekat)flp.Controls[j];
                                        DodajDisplejObjekatuCopyBafer(d);
                                        if (j > indexPO)
                                        {
                                            Graphics graph = d.CreateGraphics();
                                            ControlPaint.DrawBorder(graph, d.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                        }
                                    }
                                }
                                else if (indextrenutnogDO >= 0)
                                {
                                    for (int j = indextrenutnogDO; j <= indexPO; j++)
                                    {
                                        DisplejObjekat d = (DisplejObjekat)flp.Controls[j];
                                        DodajDisplejObjekatuCopyBafer(d);
                                        if (j < indexPO)
                                        {
                                            Graphics graph = d.CreateGraphics();
                                            ControlPaint.DrawBorder(graph, d.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                        }
                                    }
                                }
                            }
                        }
                        else if (!CopyBufferTimeline.Contains(displejobjektekat))
                        {
                            for (int j = 0; j < CopyBufferTimeline.Count; j++)
                            {
                                if (CopyBufferTimeline[j] != displejobjektekat)
                                {
                                    CopyBufferTimeline[j].Invalidate();
                                }
                            }
                            CopyBufferTimeline.Clear();
                            DodajDisplejObjekatuCopyBafer(displejobjektekat);
                            Graphics graph = displejobjektekat.CreateGraphics();
                            ControlPaint.DrawBorder(graph, displejobjektekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }

                        // The pressed item becomes the new anchor after every modifier case, so
                        // the next Shift range starts from it.
                        POTimeline = displejobjektekat;
                    }
                    else
                    {
                        // Pressing the anchor itself: Ctrl still toggles it. A plain press
                        // reselects it alone only if it has fallen out of the buffer.
                        if (IsKeyPressed(Keys.ControlKey))
                        {
                            if (DodajDisplejObjekatuCopyBafer(displejobjektekat))
                            {
                                UkloniDisplejObjekatizCopyBafera(displejobjektekat);
                                displejobjektekat.Invalidate();
                            }
                            else
                            {
                                Graphics graph = displejobjektekat.CreateGraphics();
                                ControlPaint.DrawBorder(graph, displejobjektekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }
                        }
                        else if (!CopyBufferTimeline.Contains(displejobjektekat))
                        {
                            for (int j = 0; j < CopyBufferTimeline.Count; j++)
                            {
                                // POTimeline equals the pressed item here, so this repaints every
                                // other selected item before the buffer is cleared.
                                if (POTimeline != CopyBufferTimeline[j])
                                {
                                    CopyBufferTimeline[j].Invalidate();
                                }
                            }
                            CopyBufferTimeline.Clear();
                            DodajDisplejObjekatuCopyBafer(displejobjektekat);
                            Graphics graph = displejobjektekat.CreateGraphics();
                            ControlPaint.DrawBorder(graph, displejobjektekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }

                    // The drag carries the live CopyBufferTimeline list under a custom format
                    // string, and a drop target must ask for the same string. DoDragDrop blocks
                    // until the drag ends.
                    this.DoDragDrop(new System.Windows.Forms.DataObject("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)", CopyBufferTimeline), DragDropEffects.Move);

                }
                else
                {
                    // Fonts use single selection. A new pick repaints the previous font to remove
                    // its border and draws a border on the new one. Pressing the current font
                    // again changes nothing.
                    if (POFonts == null)
                    {
                        POFonts = displejobjektekat;
                        Graphics graph1 = displejobjektekat.CreateGraphics();
                        ControlPaint.DrawBorder(graph1, displejobjektekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                    else if (POFonts != displejobjektekat)
                    {
                        POFonts.Invalidate();
                        POFonts = displejobjektekat;
                        Graphics graph1 = displejobjektekat.CreateGraphics();
                        ControlPaint.DrawBorder(graph1, displejobjektekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }

                    // A one-item list is built so the drop target receives the same format and
                    // list type as a timeline drag.
                    List<DisplejObjekat> listaVelicine1 = new List<DisplejObjekat>();
                    listaVelicine1.Add(POFonts);
                    this.DoDragDrop(new System.Windows.Forms.DataObject("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)", listaVelicine1), DragDropEffects.Move);
                }
            }
        }
        /// <summary>
        /// Finds the item exactly as the mouse-move handler does, records iIndeksDO and opens the
        /// item's properties.
        /// </summary>
        private void displejobjekat_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DisplejObjekat displejobjektekat = null;
            Label labela = new Label();
            PictureBox picturebox = new PictureBox();
            Panel panel = new Panel();
            FlowLayoutPanel trenutnaTrack = null;
            if (sender.GetType() == labela.GetType())
            {
                Label l = (System.Windows.Forms.Label)sender;
                displejobjektekat = (DisplejObjekat)l.Parent;
                trenutnaTrack = (FlowLayoutPanel)displejobjektekat.Parent;
                this.iIndeksDO = trenutnaTrack.Controls.GetChildIndex(displejobjektekat);
            }
            else if (sender.GetType() == picturebox.GetType())
            {
                PictureBox l = (System.Windows.Forms.PictureBox)sender;
                Panel p = (Panel)l.Parent;
                displejobjektekat = (DisplejObjekat)p.Parent;
                trenutnaTrack = (FlowLayoutPanel)displejobjektekat.Parent;
                this.iIndeksDO = trenutnaTrack.Controls.GetChildIndex(displejobjektekat);
            }
            else if (sender.GetType() == panel.GetType())
            {
                Panel p = (Panel)sender;
                displejobjektekat = (DisplejObjekat)p.Parent;
                trenutnaTrack = (FlowLayoutPanel)displejobjektekat.Parent;
                this.iIndeksDO = trenutnaTrack.Controls.GetChildIndex(displejobjektekat);
            }
            else
            {
                displejobjektekat = (DisplejObjekat)sender;
                trenutnaTrack = (FlowLayoutPanel)displejobjektekat.Parent;
                this.iIndeksDO = trenutnaTrack.Controls.GetChildIndex(displejobjektekat);
            }
            // The main loop is stopped before the modal dialog opens and restarted after it
            // closes. Because ShowDialog blocks, the loop stays off for the whole time the dialog
            // is open.
            UgasiMainLoop();
            OtvoriProperties(displejobjektekat);
            UkljuciMainLoop();
        }
    }
}
#pragma warning restore 1591
