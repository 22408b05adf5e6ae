/*
 * Opens the properties dialog for a clicked timeline item, and turns mouse drags on timeline and
 * font items into selection changes plus a drag-and-drop. OtvoriProperties checks the item's
 * TipElementa string and fills the matching dialog from the main form's display geometry, fonts,
 * frame-period settings and sequencer data, then shows it modally with the item itself as
 * TrenutniDO. PripremiSekvencer is the shared setup for sequencer simulations. The mouse handlers
 * find the DisplejObjekat from whichever child control raised the event and record its index in
 * iIndeksDO. Selection state lives in POTimeline, POFonts, CopyBufferTimeline and
 * CopyBufferDMVFile, which persist between events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs on double-click. It first finds a transition ("Prelaz") placed directly before the
        /// item, then runs whichever type block matches. The blocks are separate ifs rather than
        /// else-ifs, but an item has one TipElementa string, so at most one dialog opens. Each
        /// dialog gets the DisplejObjekat itself, not a copy, so edits made in the dialog reach the
        /// timeline item through TrenutniDO.
        /// </summary>
        private void OtvoriProperties(DisplejObjekat displejobjekat)
        {
            DisplejObjekat doPrelaz = null;
            // The item must sit directly in a FlowLayoutPanel. A parent of another control type
            // makes this cast throw.
            FlowLayoutPanel panelTimeline = (FlowLayoutPanel)displejobjekat.Parent;

            // Items in the sequence panel never get a preceding transition. Only timeline panels
            // are searched.
            if (panelTimeline != flpSequences)
            {
                int iIndexDisplejObjektuNaTimelineu = panelTimeline.Controls.IndexOf(displejobjekat);
                // IndexOf gives -1 for a missing item and 0 for the first one, and both have no
                // predecessor. Example: an item at index 3 checks index 2, and if that item is a
                // "Prelaz" it becomes doPrelaz. Only the text and animation dialogs receive it.
                if (iIndexDisplejObjektuNaTimelineu > 0)
                {
                    DisplejObjekat doTemp = (DisplejObjekat)panelTimeline.Controls[iIndexDisplejObjektuNaTimelineu - 1];
                    if (doTemp.TipElementa == "Prelaz")
                    {
                        doPrelaz = doTemp;
                    }
                }
            }

            if (displejobjekat.TipElementa == "Slika")
            {
                // Still-image items get the display geometry (segment size, cross shape,
                // segmentation, gap ratio) so the dialog can draw a preview, plus the freeze time.
                PropImage slika = new PropImage();
                slika.mainform = this;
                slika.iSirinaSegmenta = iSirinaSegmenta;              // sirina segmenta
                slika.iVisinaSegmenta = iVisinaSegmenta;              // visina segmenta
                slika.bOblikKrsta = bKrst;             // oblik displeja
                slika.bSegmentacijaDispleja = bSegmentacijaDispleja;       // segmentacija displeja - true je neprozirna, false je providna
                slika.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                // A NumericUpDown throws ArgumentOutOfRangeException when Value is outside its
                // Minimum..Maximum, so Freeze must fit the dialog's range.
                slika.numFreeze.Value = displejobjekat.Freeze;
                slika.TrenutniDO = displejobjekat;
                slika.Text = slika.Text + " - " + displejobjekat.Ime.Text;
                // Called only after every setting and TrenutniDO have been assigned, so it works
                // on this item with the current display geometry.
                slika.PripremiIzdvajanjeFrejmova();
                slika.ShowDialog();
            }
            if (displejobjekat.TipElementa == "Tekst")
            {

                PropText tekst = new PropText();
                // All picture files are collected here. The same list is searched later by
                // getBackgroundIndex to find this item's background.
                tekst.backgroundImageList = getAllPictureFiles();
                tekst.iSirinaSegmenta = iSirinaSegmenta;              // sirina segmenta
                tekst.iVisinaSegmenta = iVisinaSegmenta;              // visina segmenta
                tekst.bOblikKrsta = bKrst;             // oblik displeja
                tekst.bSegmentacijaDispleja = bSegmentacijaDispleja;       // segmentacija displeja - true je neprozirna, false je providna
                tekst.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                // The background colour is passed only for a cross-shaped display. Otherwise the
                // dialog keeps its own background values.
                if (bKrst == true)
                {
                    tekst.RbojaPozadine = RbojaPozadine;
                    tekst.GbojaPozadine = GbojaPozadine;
                    tekst.BbojaPozadine = BbojaPozadine;
                }
                // The display preview is prepared before the pixel colour is set.
                // BojaPikselauBajtNiz runs only after BojaPiksela has been assigned, so it
                // converts the main form's colour rather than the dialog's previous one.
                tekst.PripremiPrikazDispleja();
                tekst.BojaPiksela = BojaPiksela;
                tekst.BojaPikselauBajtNiz();

                tekst.TrenutniDO = displejobjekat;
                tekst.Text = tekst.Text + " - " + displejobjekat.Ime.Text;
                tekst.doPrelaz = doPrelaz;
                tekst.mainform = this;
                // For a "Vreme" text, the freeze box shows the item's Loop value rather than
                // Freeze, and Loop is always shown as 1. Example: Loop 30 shows freeze 30, and
                // Loop 0 shows freeze 10.
                if (displejobjekat.TipTeksta != "Vreme")
                {
                    tekst.numFreeze.Value = displejobjekat.Freeze;
                    tekst.numLoop.Value = displejobjekat.Loop;
                }
                else
                {
                    if (displejobjekat.Loop == 0)
                    {        //INT MODE
                        tekst.numFreeze.Value = 10;
                    }
                    else
                    {
                        tekst.numFreeze.Value = displejobjekat.Loop;
                    }
                    tekst.numLoop.Value = 1;
                }
                // Sets the dialog's loop-after-wipe checkbox from the item's LoopAfterWipe flag.
                tekst.cbLoopAfterWipe.Checked = displejobjekat.LoopAfterWipe;

                // These five collections are cleared together and refilled in the same loop below.
                // Entry i in each of them then describes DMVFontFiles[i], so they must stay in
                // step.
                tekst.cmbFont.Items.Clear();
                tekst.sFontovi.Clear();
                tekst.bFontovi.Clear();
                tekst.bSirokFont.Clear();
                tekst.iFontEncodings.Clear();


                // Takes the first font-type folder in flData. FirstOrDefault gives null when there
                // is none, and the next line then fails on fontFolder.Path, so a font folder must
                // be present.
                DMVFolder fontFolder = flData.Controls.OfType<DMVFolder>()
                    .Where(tb => tb.Type == DMVFile.FILETYPE_FONT)
                    .FirstOrDefault();

                DMVFile[] DMVFontFiles = getFiles(fontFolder.Path, fontFolder.Type);
                tekst.DMVFontFiles = DMVFontFiles;

                foreach (DMVFile dmvFile in DMVFontFiles)
                {
                    tekst.cmbFont.Items.Add(dmvFile.FileName);
                    tekst.sFontovi.Add(dmvFile.FileName);
                    // Each font file is read twice: here into its byte form, and again in the next
                    // line to measure its width.
                    tekst.bFontovi.Add(tekst.UcitajFontuBajtNizNoviTip(dmvFile.Path));

                    // A font counts as wide when its measured width is above 8. Example: width 16
                    // gives true, and width 8 gives false.
                    tekst.bSirokFont.Add(OdrediSirinuFontaNoviTip(dmvFile.Path) > 8 ? true : false);
                    tekst.iFontEncodings.Add(dmvFile.FontEncoding);
                }

                // The background index is set from the item's MediaFile before UcitajPozadinu
                // runs, which loads the background for that index.
                tekst.indeksPozadine = getBackgroundIndex(tekst.backgroundImageList, tekst.TrenutniDO);
                tekst.UcitajPozadinu();
                // Loads the dialog's objects once the background for the stored index is in place.
                tekst.UcitajObjekte();
                tekst.tbName.Text = tekst.TrenutniDO.Ime.Text;
                // Only Grayscale and RGB displays show the pixel colour on the text-colour button.
                // Other display types keep the button's own colour.
                if (tipdispleja == TipDispleja.Grayscale || tipdispleja == TipDispleja.RGB)
                {
                    tekst.btnTextColor.BackColor = this.BojaPiksela;
                }


                // The designer values are kept for period 128 and ratio 1. Otherwise each entry
                // becomes base / ratio × 128 / period, rounded to two places. Example: period 64
                // and ratio 1 turn 60 into 120 and 7 into 14. Period 96 turns 7 into 9.33, and
                // ratio 2 with period 128 turns 60 into 30. The combo box must already hold at
                // least nine items, because Items[i] replaces existing entries and does not add
                // new ones.
                if (iFramePeriod != 128 || iFramePeriodRatio != 1)
                {
                    tekst.cmbRollingSpeed.Items[0] = Math.Round((60.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    tekst.cmbRollingSpeed.Items[1] = Math.Round((30.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    tekst.cmbRollingSpeed.Items[2] = Math.Round((20.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    tekst.cmbRollingSpeed.Items[3] = Math.Round((15.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    tekst.cmbRollingSpeed.Items[4] = Math.Round((12.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    tekst.cmbRollingSpeed.Items[5] = Math.Round((10.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    tekst.cmbRollingSpeed.Items[6] = Math.Round(8.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                    tekst.cmbRollingSpeed.Items[7] = Math.Round(7.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                    tekst.cmbRollingSpeed.Items[8] = Math.Round(6.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                }

                // Modal: control returns here only after the text dialog closes.
                tekst.ShowDialog();
            }

            // For a dynamic panel, panelType 0 is labelled RAM and 1 is labelled CODE. Any other
            // type is shown with its raw index, and its caption is left unchanged.
            if (displejobjekat.TipElementa == "DynamicPanel")
            {
                int panelType = displejobjekat.dynamicPanelType;
                int panelIndex = displejobjekat.dynamicPanelIndex;

                // CODE panel indexes are stored with an offset of 100, so the dialog is opened
                // with the index before the offset, and an unchanged OK keeps the stored value.
                PropDynamicPanel pdp = new PropDynamicPanel(panelType == 1 ? panelIndex - 100 : panelIndex);
                // Cancelling or closing the dialog leaves the item exactly as it was.
                if (pdp.ShowDialog() == DialogResult.OK)
                {
                    panelIndex = pdp.dpIndex;
                    if (panelType == 0)
                    {
                        // RAM indexes are stored as chosen, so caption and label show the same
                        // number.
                        displejobjekat.Text = "RAM " + panelIndex.ToString();
                    }
                    else if (panelType == 1)
                    {
                        displejobjekat.Text = "CODE Panel " + panelIndex.ToString();
                        // Choosing 5 stores 105. The caption shows the index before the offset,
                        // but the label shows it after.
                        panelIndex += 100;
                    }

                    // The stored index and the label are updated for every panel type, including
                    // types that match neither caption branch.
                    displejobjekat.dynamicPanelIndex = panelIndex;
                    displejobjekat.Label = "Index: " + panelIndex.ToString();
                }
            }

            if (displejobjekat.TipElementa == "Animacija")
            {
                // The animation dialog gets the same display geometry as the image dialog. Its
                // frames come from the item's media file through the same loader that wipes use.
                PropAnimation animacija = new PropAnimation();
                animacija.mainform = this;
                animacija.iSirinaSegmenta = iSirinaSegmenta;              // sirina segmenta
                animacija.iVisinaSegmenta = iVisinaSegmenta;              // visina segmenta
                animacija.bOblikKrsta = bKrst;             // oblik displeja
                animacija.bSegmentacijaDispleja = bSegmentacijaDispleja;       // segmentacija displeja - true je neprozirna, false je providna
                animacija.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                animacija.IzdFr = UcitajAnimacijaPrelaz(displejobjekat.MediaFile);
                // Same scaling as the text dialog's rolling speeds, but over ten entries, which
                // adds the base value 5. Example: period 64 and ratio 1 turn 5 into 10.
                if (iFramePeriod != 128 || iFramePeriodRatio != 1)
                {
                    animacija.cmbFrameRate.Items[0] = Math.Round((60.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    animacija.cmbFrameRate.Items[1] = Math.Round((30.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    animacija.cmbFrameRate.Items[2] = Math.Round((20.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    animacija.cmbFrameRate.Items[3] = Math.Round((15.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    animacija.cmbFrameRate.Items[4] = Math.Round((12.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    animacija.cmbFrameRate.Items[5] = Math.Round((10.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    animacija.cmbFrameRate.Items[6] = Math.Round(8.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                    animacija.cmbFrameRate.Items[7] = Math.Round(7.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                    animacija.cmbFrameRate.Items[8] = Math.Round(6.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                    animacija.cmbFrameRate.Items[9] = Math.Round(5.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                }
                // FrameRate is an index into the list just rewritten. Setting SelectedIndex
                // outside the item range throws ArgumentOutOfRangeException.
                animacija.cmbFrameRate.SelectedIndex = displejobjekat.FrameRate;
                animacija.numFreeze.Value = displejobjekat.Freeze;
                animacija.cbLoopAfterWipe.Checked = displejobjekat.LoopAfterWipe;
                animacija.numLoop.Value = displejobjekat.Loop;

                // TrenutniDO is set after the numeric fields, and doPrelaz gives the dialog the
                // transition in front of this animation, if there is one.
                animacija.TrenutniDO = displejobjekat;
                animacija.Text = animacija.Text + " - " + displejobjekat.Ime.Text;
                animacija.doPrelaz = doPrelaz;
                animacija.ShowDialog();
            }
            if (displejobjekat.TipElementa == "Prelaz")
            {
                // A wipe with a non-negative IndeksMedija has a media file, and its frames are
                // loaded for a live preview.
                PropWipe prelaz = new PropWipe();
                prelaz.mainform = this;
                if (displejobjekat.IndeksMedija >= 0)
                {
                    prelaz.iSirinaSegmenta = iSirinaSegmenta;              // sirina segmenta
                    prelaz.iVisinaSegmenta = iVisinaSegmenta;              // visina segmenta
                    prelaz.bOblikKrsta = bKrst;             // oblik displeja
                    prelaz.bSegmentacijaDispleja = bSegmentacijaDispleja;       // segmentacija displeja - true je neprozirna, false je providna
                    prelaz.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                    prelaz.IzdFr = UcitajAnimacijaPrelaz(displejobjekat.MediaFile);

                }
                else
                {
                    // A wipe without media gets a fixed image instead of loaded frames. The
                    // preview's paint, resize, shown and closing handlers are detached, so none of
                    // that preview logic runs for it.
                    prelaz.panelPreview.Image = ilSlike.Images[5];
                    prelaz.panelPreview.Paint -= prelaz.panelPreview_Paint;
                    prelaz.panelPreview.Resize -= prelaz.panelPreview_Resize;
                    prelaz.Shown -= prelaz.PropWipe_Shown;
                    prelaz.FormClosing -= prelaz.PropWipe_FormClosing;
                }
                // Same ten-entry frame-rate scaling as for animations, applied whether or not the
                // wipe has media.
                if (iFramePeriod != 128 || iFramePeriodRatio != 1)
                {
                    prelaz.cmbFrameRate.Items[0] = Math.Round((60.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    prelaz.cmbFrameRate.Items[1] = Math.Round((30.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    prelaz.cmbFrameRate.Items[2] = Math.Round((20.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    prelaz.cmbFrameRate.Items[3] = Math.Round((15.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    prelaz.cmbFrameRate.Items[4] = Math.Round((12.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    prelaz.cmbFrameRate.Items[5] = Math.Round((10.0d / iFramePeriodRatio) * (128.0d / iFramePeriod), 2);
                    prelaz.cmbFrameRate.Items[6] = Math.Round(8.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                    prelaz.cmbFrameRate.Items[7] = Math.Round(7.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                    prelaz.cmbFrameRate.Items[8] = Math.Round(6.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                    prelaz.cmbFrameRate.Items[9] = Math.Round(5.0d / iFramePeriodRatio * (128.0d / iFramePeriod), 2);
                }

                // The stored FrameRate selects the matching entry and must be a valid index into
                // the list.
                prelaz.cmbFrameRate.SelectedIndex = displejobjekat.FrameRate;
                prelaz.TrenutniDO = displejobjekat;
                prelaz.Text = prelaz.Text + " - " + displejobjekat.Ime.Text;

                prelaz.ShowDialog();
            }
            if (displejobjekat.TipElementa == "SekvencerEfekat")
            {
                // A sequencer effect opens a simulator set up from the item's Sep, which gives the
                // subprogram and its parameters.
                SekvencerSimulator sekvencer = new SekvencerSimulator();
                sekvencer.mainform = this;
                sekvencer.TrenutniDO = displejobjekat;
                sekvencer.Text = sekvencer.Text + " - " + displejobjekat.Ime.Text;
                PripremiSekvencer(sekvencer, displejobjekat.Sep);
                sekvencer.ShowDialog();
            }

        }

        /// <summary>
        /// Gives a sequencer simulation (an effect's SekvencerSimulator, or the Preview in
        /// sequencer mode) the main form's sequencer settings, commands and scenes, and starts it
        /// on sep's subprogram with sep's parameters.
        /// </summary>
        private void PripremiSekvencer(Preview sekvencer, SekvencerPodprogramParametri sep)
        {
            // Both timer intervals are assigned before PodesiTajmere, so the timers are configured
            // with this form's sequencer periods.
            sekvencer.iIntervalTajmeraZaSimulaciju = iSequencerPeriod;
            sekvencer.iIntervalTajmeraZaSimulaciju100ms = iSequencerPeriod100ms;
            sekvencer.PodesiTajmere();

            // Display flags and the sequencer configuration are copied as values. Later changes on
            // the main form do not reach an open simulation.
            sekvencer.bShowDisplayInSequencerMode = this.bShowDisplayInSequencerMode;
            sekvencer.bShowSequencesInSequencerMode = this.bShowSequencesInSequencerMode;
            sekvencer.iSekvencerKonfiguracija = iSekvencerKonfiguracija;
            // sep.Podprogram is used directly as an index into listaPodprogrami and must be in
            // range.
            sekvencer.iTrenutniPodprogram = sep.Podprogram;
            sekvencer.sp = listaPodprogrami[sep.Podprogram];
            // Only non-negative parameters are written, so a negative entry leaves bPS[i] as it
            // was. The byte cast keeps the low 8 bits in C#'s default unchecked context, so 300
            // becomes 44. bPS must have at least as many entries as Parametri.
            for (int i = 0; i < sep.Parametri.Length; i++)
            {
                if (sep.Parametri[i] >= 0)
                {
                    sekvencer.bPS[i] = (byte)sep.Parametri[i];
                }
            }


            // Command names are copied from the main form's own fields, one field per command, so
            // the simulator recognises the same command set.
            sekvencer.sCommandSetChannel = sCommandSetChannel;
            sekvencer.sCommandEndOfSequence = sCommandEndOfSequence;
            sekvencer.sCommandGoBack = sCommandGoBack;
            sekvencer.sCommandFadeInAll = sCommandFadeInAll;
            sekvencer.sCommandGoto = sCommandGoto;
            sekvencer.sCommandIfTimer1Sec = sCommandIfTimer1Sec;
            sekvencer.sCommandCall = sCommandCall;
            sekvencer.sCommandRollChannels = sCommandRollChannels;
            sekvencer.sCommandMoveChannels = sCommandMoveChannels;
            sekvencer.sCommandSetScene = sCommandSetScene;
            sekvencer.sCommandFadeInRange = sCommandFadeInRange;
            sekvencer.sCommandFadeScene = sCommandFadeScene;
            sekvencer.sCommandShift3Channels = sCommandShift3Channels;
            sekvencer.sCommandFadeInScene = sCommandFadeInScene;
            sekvencer.sCommandFadeOutScene = sCommandFadeOutScene;
            sekvencer.sCommandSetSequencerPeriod = sCommandSetSequencerPeriod;
            sekvencer.sCommandSetTimer = sCommandSetTimer;
            sekvencer.sCommandSetParameter = sCommandSetParameter;
            sekvencer.sCommandSetTimer100ms = sCommandSetTimer100ms;
            sekvencer.sCommandIfTimer100ms = sCommandIfTimer100ms;
            sekvencer.sCommandCheckChannelValueAndJumpIfNotInRange = sCommandCheckChannelValueAndJumpIfNotInRange;
            sekvencer.sCommandDecVariableAndJumpIfNotZero = sCommandDecVariableAndJumpIfNotZero;
            sekvencer.sCommandSetFadeIn = sCommandSetFadeIn;
            sekvencer.sCommandSetFadeOut = sCommandSetFadeOut;

            // The matching command codes are copied the same way.
            sekvencer.bCommandSetChannel = bCommandSetChannel;
            sekvencer.bCommandEndOfSequence = bCommandEndOfSequence;
            sekvencer.bCommandGoBack = bCommandGoBack;
            sekvencer.bCommandFadeInAll = bCommandFadeInAll;
            sekvencer.bCommandGoto = bCommandGoto;
            sekvencer.bCommandIfTimer1Sec = bCommandIfTimer1Sec;
            sekvencer.bCommandCall = bCommandCall;
            sekvencer.bCommandRollChannels = bCommandRollChannels;
            sekvencer.bCommandMoveChannels = bCommandMoveChannels;
            sekvencer.bCommandSetScene = bCommandSetScene;
            sekvencer.bCommandFadeInRange = bCommandFadeInRange;
            sekvencer.bCommandFadeScene = bCommandFadeScene;
            sekvencer.bCommandShift3Channels = bCommandShift3Channels;
            sekvencer.bCommandSetSequencerPeriod = bCommandSetSequencerPeriod;
            sekvencer.bCommandSetTimer = bCommandSetTimer;
            sekvencer.bCommandSetParameter = bCommandSetParameter;
            sekvencer.bCommandSetTimer100ms = bCommandSetTimer100ms;
            sekvencer.bCommandIfTimer100ms = bCommandIfTimer100ms;
            sekvencer.bCommandCheckChannelValueAndJumpIfNotInRange = bCommandCheckChannelValueAndJumpIfNotInRange;
            sekvencer.bCommandDecVariableAndJumpIfNotZero = bCommandDecVariableAndJumpIfNotZero;
            sekvencer.bCommandSetFadeIn = bCommandSetFadeIn;
            sekvencer.bCommandSetFadeOut = bCommandSetFadeOut;

            // The list is new, so adding or removing scenes in the simulator leaves listaScene
            // alone. The byte arrays inside are the same objects, however, so changing a scene's
            // bytes changes it in both places.
            sekvencer.listaScene = new List<byte[]>();
            for (int i = 0; i < listaScene.Count; i++)
                sekvencer.listaScene.Add(listaScene[i]);
        }

        /// <summary>
        /// Acts only while the left button is held and the pointer has moved to a new point, so
        /// repeated move events at one position are ignored. Each accepted move updates the
        /// selection, draws highlight borders and starts a drag.
        /// </summary>
        private void displejobjekat_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks >= 0)
            {
                if (e.Location != locationPoslednjaLokacija)
                {
                    locationPoslednjaLokacija = e.Location;
                    // Clears the bLibrary and bNovi flags, so the drag that starts below is
                    // handled as one begun from a timeline or font item.
                    bLibrary = false;
                    bNovi = false;
                    DisplejObjekat displejObjekat = null;
                    Label label = new Label();
                    PictureBox pictureBox = new PictureBox();
                    Panel panel = new Panel();
                    FlowLayoutPanel panelTimeline = null;

                    // Removes every library copy-buffer entry except PODMVFile, repainting each
                    // one to drop its highlight. The --i steps back after each removal because the
                    // list shifts. Example: with [A, P, B] and P as PODMVFile, A is removed, P is
                    // kept and B is removed.
                    for (int i = 0; i < CopyBufferDMVFile.Count; i++)
                    {
                        if (CopyBufferDMVFile[i] != PODMVFile)  // osim za drag and drop
                        {
                            CopyBufferDMVFile[i].Invalidate();   //sklanjanje obojenosti koji nisu ni u copy buferu
                            CopyBufferDMVFile.Remove(CopyBufferDMVFile[i]); // za koje je kliknuto mimo bufera
                            --i;
                        }
                    }


                    // The event can come from four places: a Label inside the item, a PictureBox
                    // inside a Panel inside the item, a Panel inside the item, or the item itself.
                    // The throwaway controls above only provide types for comparison. GetType
                    // equality matches exact types, so a control of a derived type falls to the
                    // last branch and is cast as the item.
                    if (sender.GetType() == label.GetType())
                    {
                        Label temp = (Label)sender;
                        displejObjekat = (DisplejObjekat)temp.Parent;
                        panelTimeline = (FlowLayoutPanel)displejObjekat.Parent;
                        iIndeksDO = panelTimeline.Controls.GetChildIndex(displejObjekat);
                    }
                    else if (sender.GetType() == pictureBox.GetType())
                    {
                        PictureBox temp1 = (PictureBox)sender;
                        Panel temp2 = (Panel)temp1.Parent;
                        displejObjekat = (DisplejObjekat)temp2.Parent;
                        panelTimeline = (FlowLayoutPanel)displejObjekat.Parent;
                        iIndeksDO = panelTimeline.Controls.GetChildIndex(displejObjekat);
                    }
                    else if (sender.GetType() == panel.GetType())
                    {
                        Panel temp1 = (Panel)sender;
                        displejObjekat = (DisplejObjekat)temp1.Parent;
                        panelTimeline = (FlowLayoutPanel)displejObjekat.Parent;
                        iIndeksDO = panelTimeline.Controls.GetChildIndex(displejObjekat);
                    }
                    else
                    {
                        displejObjekat = (DisplejObjekat)sender;
                        panelTimeline = (FlowLayoutPanel)displejObjekat.Parent;
                        iIndeksDO = panelTimeline.Controls.GetChildIndex(displejObjekat);
                    }
                    // Moves focus to the item's panel and marks the timeline, not the library, as
                    // active.
                    panelTimeline.Focus();

                    this.bLibraryFocus = false;   // vise nije aktivna library
                    UkloniObelezavanjeLibrary();      // obeležavaanje klik u library, pa pretvaranje u timeline korisitii copy - paste - kursor

                    this.bTimelineFocus = true;

                    // The blank bitmap of the item's size remains only for types not listed below.
                    // Image, text, animation, wipe and dynamic-panel items use icon 5, fonts use
                    // icon 4 and sequencer effects use icon 0.
                    this.bmpFeedBack = new Bitmap(displejObjekat.Width, displejObjekat.Height);
                    if (displejObjekat.TipElementa == "Animacija")
                    {
                        this.bmpFeedBack = (Bitmap)ilIkone.Images[5];
                    }
                    if (displejObjekat.TipElementa == "Prelaz")
                    {
                        this.bmpFeedBack = (Bitmap)ilIkone.Images[5];
                    }
                    if (displejObjekat.TipElementa == "Slika")
                    {
                        this.bmpFeedBack = (Bitmap)ilIkone.Images[5];
                    }
                    if (displejObjekat.TipElementa == "Tekst")
                    {
                        this.bmpFeedBack = (Bitmap)ilIkone.Images[5];
                    }
                    if (displejObjekat.TipElementa == "DynamicPanel")
                    {
                        this.bmpFeedBack = (Bitmap)ilIkone.Images[5];
                    }
                    if (displejObjekat.TipElementa == "Font")
                    {
                        this.bmpFeedBack = (Bitmap)ilIkone.Images[4];
                    }
                    if (displejObjekat.TipElementa == "SekvencerEfekat")
                    {
                        this.bmpFeedBack = (Bitmap)ilIkone.Images[0];
                    }
                    // Builds a cursor from the chosen bitmap's icon handle.
                    this.cursorSlika = new Cursor(this.bmpFeedBack.GetHicon());

                    // Timeline items go through range-aware multi-selection around the POTimeline
                    // anchor. Font items instead use single selection through POFonts.
                    if (displejObjekat.TipElementa != "Font")
                    {
                        // On the first drag there is no anchor yet, so the item becomes the anchor
                        // and the same-item branch below handles it.
                        if (POTimeline == null)
                        {
                            POTimeline = displejObjekat;
                        }
                        if (POTimeline != displejObjekat)
                        {
                            // Ctrl toggles: when DodajDisplejObjekatuCopyBafer returns true, the
                            // item is taken out of the buffer and repainted without a border.
                            // Otherwise it keeps its buffer entry and gets the highlight border.
                            if (IsKeyPressed(Keys.ControlKey))
                            {
                                if (DodajDisplejObjekatuCopyBafer(displejObjekat))
                                {
                                    UkloniDisplejObjekatizCopyBafera(displejObjekat);
                                    displejObjekat.Invalidate();
                                }
                                else
                                {
                                    // The border is drawn straight onto the control rather than in
                                    // its Paint handler, so it lasts only until the control
                                    // repaints. That is why Invalidate is how highlights are
                                    // removed.
                                    Graphics g = displejObjekat.CreateGraphics();
                                    ControlPaint.DrawBorder(g,
                                   displejObjekat.ClientRectangle,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid);
                                }
                            }
                            else if (IsKeyPressed(Keys.ShiftKey))
                            {

                                // Shift replaces the selection with the range between the anchor
                                // and this item. Every other buffered item is repainted without
                                // its border, and the anchor keeps the one already drawn.
                                for (int i = 0; i < CopyBufferTimeline.Count; i++)
                                {
                                    if (CopyBufferTimeline[i] != POTimeline)   // sem timeline
                                    {
                                        CopyBufferTimeline[i].Invalidate();   //sklanjanje obojenosti koji nisu ni u copy buferu
                                    }
                                }
                                CopyBufferTimeline.Clear();

                                FlowLayoutPanel panelTempTimeline = null;
                                // The range is taken from the first control of the current page.
                                // That page is in the timeline tabs when the timeline tab is
                                // active, or in the sequencer tabs in sequencer mode. If neither
                                // applies, the panel stays null and nothing is selected.
                                if (tabProject.SelectedTab == tabTimeLine)
                                {
                                    panelTempTimeline = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                                }
                                else if (bSekvencerMod && tabControlTimeline.SelectedTab == tabSequencer)
                                {
                                    panelTempTimeline = (FlowLayoutPanel)tabControlSekvencer.TabPages[TimeLineSelectedIndex].Controls[0];
                                }

                                if (panelTempTimeline != null)
                                {
                                    int iIndexPOTimeline = panelTempTimeline.Controls.IndexOf(POTimeline);
                                    int iIndexTemp = panelTempTimeline.Controls.IndexOf(displejObjekat);
                                    // IndexOf gives -1 for an item not in this panel. If the
                                    // anchor is missing, the else branch loops from the item's
                                    // index up to -1 and adds nothing.
                                    if (iIndexPOTimeline >= 0 && iIndexTemp > iIndexPOTimeline)
                                    {
                                        // Forward range, both ends included. Example: anchor 2 and
                                        // click 5 add items 2 to 5 and draw borders on 3, 4 and 5.
                                        for (int page = iIndexPOTimeline; page <= iIndexTemp; page++)
                                        {
                                            DisplejObjekat doTemp = (DisplejObjekat)panelTempTimeline.Controls[page];
                                            DodajDisplejObjekatuCopyBafer(doTemp);

                                            if (page > iIndexPOTimeline)
                                            {
                                                Graphics g2 = doTemp.CreateGraphics();
                                                ControlPaint.DrawBorder(g2,
                                               doTemp.ClientRectangle,
                                               SystemColors.Highlight,
                                               3,
                                               ButtonBorderStyle.Solid,
                                               SystemColors.Highlight,
                                               3,
                                               ButtonBorderStyle.Solid,
                                               SystemColors.Highlight,
                                               3,
                                               ButtonBorderStyle.Solid,
                                               SystemColors.Highlight,
                                               3,
                                               ButtonBorderStyle.Solid);
                                            }
                                        }
                                    }
                                    else if (iIndexTemp >= 0)
                                    {
                                        // Backward range. Example: anchor 5 and click 2 add items
                                        // 2 to 5 and draw borders on 2, 3 and 4, leaving the
                                        // anchor's existing border.
                                        for (int page = iIndexTemp; page <= iIndexPOTimeline; page++)
                                        {
                                            DisplejObjekat doTemp = (DisplejObjekat)panelTempTimeline.Controls[page];
                                            DodajDisplejObjekatuCopyBafer(doTemp);
                                            if (page < iIndexPOTimeline)
                                            {
                                                Graphics g2 = doTemp.CreateGraphics();
                                                ControlPaint.DrawBorder(g2,
                                               doTemp.ClientRectangle,
                                               SystemColors.Highlight,
                                               3,
                                               ButtonBorderStyle.Solid,
                                               SystemColors.Highlight,
                                               3,
                                               ButtonBorderStyle.Solid,
                                               SystemColors.Highlight,
                                               3,
                                               ButtonBorderStyle.Solid,
                                               SystemColors.Highlight,
                                               3,
                                               ButtonBorderStyle.Solid);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A plain press on an item that is already selected keeps the
                                // whole selection, so the drag moves every selected item. Pressing
                                // an unselected item resets the selection to that item alone.
                                if (!(CopyBufferTimeline.Contains(displejObjekat)))
                                {
                                    for (int i = 0; i < CopyBufferTimeline.Count; i++)
                                    {
                                        if (CopyBufferTimeline[i] != displejObjekat)   // sem objekta na koji se kliklo
                                        {
                                            CopyBufferTimeline[i].Invalidate();   //sklanjanje obojenosti koji nisu ni u copy buferu
                                        }
                                    }
                                    CopyBufferTimeline.Clear();
                                    DodajDisplejObjekatuCopyBafer(displejObjekat);
                                    Graphics g = displejObjekat.CreateGraphics();
                                    ControlPaint.DrawBorder(g,
                                   displejObjekat.ClientRectangle,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid);
                                }
                            }
                            // Whichever modifier was used, the item just pressed becomes the
                            // anchor for the next Shift selection.
                            POTimeline = displejObjekat;
                        }
                        else
                        {
                            // Same item as the anchor: Ctrl toggles it exactly as above.
                            if (IsKeyPressed(Keys.ControlKey))
                            {
                                if (DodajDisplejObjekatuCopyBafer(displejObjekat))
                                {
                                    UkloniDisplejObjekatizCopyBafera(displejObjekat);
                                    displejObjekat.Invalidate();
                                }
                                else
                                {
                                    Graphics g = displejObjekat.CreateGraphics();
                                    ControlPaint.DrawBorder(g,
                                   displejObjekat.ClientRectangle,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid);
                                }
                            }
                            else
                            {
                                // Without Ctrl, the anchor is reselected on its own only when it
                                // is not already in the buffer.
                                if (!(CopyBufferTimeline.Contains(displejObjekat)))
                                {
                                    for (int i = 0; i < CopyBufferTimeline.Count; i++)
                                    {
                                        if (POTimeline != CopyBufferTimeline[i])   // sem timeline
                                        {
                                            CopyBufferTimeline[i].Invalidate();   //sklanjanje obojenosti koji nisu ni u copy buferu
                                        }
                                    }
                                    CopyBufferTimeline.Clear();

                                    DodajDisplejObjekatuCopyBafer(displejObjekat);
                                    Graphics g = displejObjekat.CreateGraphics();
                                    ControlPaint.DrawBorder(g,
                                   displejObjekat.ClientRectangle,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid,
                                   SystemColors.Highlight,
                                   3,
                                   ButtonBorderStyle.Solid);
                                }

                            }
                        }

                        // Drop targets must ask for this exact format string to get the list. The
                        // data is the live CopyBufferTimeline, not a copy. DoDragDrop returns only
                        // when the drag ends.
                        DataObject objektZaDragDrop = new DataObject("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)",
                                                            CopyBufferTimeline);
                        this.DoDragDrop(objektZaDragDrop,         // objekat
                              DragDropEffects.Move);            // nacin kopiranja
                    }
                    else        // fonts
                    {
                        // The first font press makes the item current and draws its border.
                        // Because POFonts then equals the item, the next check is skipped.
                        if (POFonts == null)
                        {
                            POFonts = displejObjekat;
                            Graphics g = displejObjekat.CreateGraphics();
                            ControlPaint.DrawBorder(g,
                           displejObjekat.ClientRectangle,
                           SystemColors.Highlight,
                           3,
                           ButtonBorderStyle.Solid,
                           SystemColors.Highlight,
                           3,
                           ButtonBorderStyle.Solid,
                           SystemColors.Highlight,
                           3,
                           ButtonBorderStyle.Solid,
                           SystemColors.Highlight,
                           3,
                           ButtonBorderStyle.Solid);
                        }
                        // Pressing a different font repaints the old one without its border and
                        // highlights the new one.
                        if (POFonts != displejObjekat)
                        {
                            POFonts.Invalidate();
                            POFonts = displejObjekat;
                            Graphics g2 = displejObjekat.CreateGraphics();
                            ControlPaint.DrawBorder(g2,
                           displejObjekat.ClientRectangle,
                           SystemColors.Highlight,
                           3,
                           ButtonBorderStyle.Solid,
                           SystemColors.Highlight,
                           3,
                           ButtonBorderStyle.Solid,
                           SystemColors.Highlight,
                           3,
                           ButtonBorderStyle.Solid,
                           SystemColors.Highlight,
                           3,
                           ButtonBorderStyle.Solid);
                        }

                        // A font drag always carries a one-item list holding the current font,
                        // under its own format string.
                        List<DisplejObjekat> temp = new List<DisplejObjekat>();
                        temp.Add(POFonts);
                        DataObject objektZaDragDrop = new DataObject("System.Collections.Generic.List(Of DisplayStudio2017.DMVFile)",
                                                            temp);
                        this.DoDragDrop(objektZaDragDrop,         // objekat
                              DragDropEffects.Move);            // nacin kopiranja
                    }

                }
            }
        }
        /// <summary>
        /// Finds the item and its index the same way as the mouse-move handler, using exact type
        /// checks.
        /// </summary>
        private void displejobjekat_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DisplejObjekat temp = null;
            Label tela = new Label();
            PictureBox pic = new PictureBox();
            Panel panel = new Panel();
            FlowLayoutPanel tl = null;

            if (sender.GetType() == tela.GetType())
            {
                Label temp1 = (Label)sender;
                temp = (DisplejObjekat)temp1.Parent;
                tl = (FlowLayoutPanel)temp.Parent;
                iIndeksDO = tl.Controls.GetChildIndex(temp);
            }
            else if (sender.GetType() == pic.GetType())
            {
                PictureBox temp1 = (PictureBox)sender;
                Panel temp2 = (Panel)temp1.Parent;
                temp = (DisplejObjekat)temp2.Parent;
                tl = (FlowLayoutPanel)temp.Parent;
                iIndeksDO = tl.Controls.GetChildIndex(temp);
            }
            else if (sender.GetType() == panel.GetType())
            {
                Panel temp1 = (Panel)sender;
                temp = (DisplejObjekat)temp1.Parent;
                tl = (FlowLayoutPanel)temp.Parent;
                iIndeksDO = tl.Controls.GetChildIndex(temp);
            }
            else
            {
                temp = (DisplejObjekat)sender;
                tl = (FlowLayoutPanel)temp.Parent;
                iIndeksDO = tl.Controls.GetChildIndex(temp);
            }


            // The main loop is stopped before the dialog opens and restarted after it closes.
            // Because the dialogs are modal, the loop stays off for as long as the dialog is open.
            UgasiMainLoop();
            OtvoriProperties(temp);
            UkljuciMainLoop();
        }
    }
}
