/*
 * Cuts, copies, pastes and deletes display objects on the timeline tabs, resets the editor for a
 * new project, clears cache folders, and starts or stops the background thread that runs MainLoop.
 * Copy and cut put POTimeline into CopyBufferTimeline through DodajDisplejObjekatuCopyBafer.
 * KopirajizCopyuPasteBuffer then builds new DisplejObjekat controls from that buffer into
 * PasteBufferTimeline, and DeleteElementsTimeline removes whatever CopyBufferTimeline holds from
 * its panel. Shared state includes both buffers, POTimeline, bSaveProject, the iBrojac counters
 * and the main loop flags. Most edits that change timeline controls are bracketed by UgasiMainLoop
 * and UkljuciMainLoop, so the loop thread is not running while panels change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;


namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        #region Upis Ucitavanje Projekta

        /// <summary>
        /// Deletion works from CopyBufferTimeline, not from the clicked control, so the items to
        /// delete must already be in that buffer.
        /// </summary>
        private void tsmDelete_Click(object sender, EventArgs e)
        {
            DeleteElementsTimeline();
        }

        /// <summary>
        /// Removes each timeline object whose FileType is Type and whose IndeksMedija is DOindex,
        /// across all timeline tabs. When Type is a font, text objects using font DOindex are moved
        /// to font 0 instead, unless the folder's order.txt lists only one font; in that case they
        /// are deleted. A wipe directly before a deleted object is deleted with it.
        /// </summary>
        private void DeleteSpecificElementstFromTimeline(int DOindex, int Type)
        {
            // The main loop is stopped for the whole scan and restarted at the end, so the loop
            // thread is not running while controls are disposed.
            UgasiMainLoop();
            // Both buffers are emptied, so no buffered entry still refers to a control disposed
            // below.
            CopyBufferTimeline.Clear();
            PasteBufferTimeline.Clear();

            //prodji kroz sve objekte na svakom timelineu i obrisi pozadinu na osnovu type i indeks od font, media
            for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
            {
                // Controls[0] of each tab page is the panel holding the objects. The count is
                // reread on every pass because disposals shrink it.
                for (int i = 0; i < tabControlTimeline.TabPages[j].Controls[0].Controls.Count; i++)
                {
                    Boolean brise = false; //standardno ne brise font delete text

                    // Every child of the panel is cast to DisplejObjekat; any other control type
                    // there would throw InvalidCastException.
                    DisplejObjekat selectedDO = (DisplejObjekat)tabControlTimeline.TabPages[j].Controls[0].Controls[i];
                    //za font type i za tekst objekat
                    if (DMVFile.isFont(Type) && selectedDO.TipElementa == "Tekst" && selectedDO.FontIndex == DOindex)
                    {
                        //check if there is only one font in order.txt - if yes uradi delete text objekta
                        DMVFolder parentFolder = getSelectedFolder();
                        // order.txt is read from the folder returned by getSelectedFolder, once
                        // for each matching text object. ReadAllLines throws if the file is
                        // missing.
                        String fullPathOrderFileName = Path.Combine(parentFolder.Path, "order.txt");
                        String[] linije = System.IO.File.ReadAllLines(fullPathOrderFileName);

                        // Example: with three lines in order.txt and DOindex 1, the font named on
                        // the second line is dropped from sFontovi and the object falls back to
                        // FontIndex 0. With one line, the object itself is deleted. DOindex must
                        // be below the line count or the array access throws.
                        if (linije.Length > 1)
                        {
                            UkloniFontIzSFontovi(linije[DOindex]);
                            selectedDO.FontIndex = 0;
                        }
                        else
                        {
                            brise = true;
                        }
                    }
                    //za sve ostale tipove fajlova
                    if ((selectedDO.FileType == Type && selectedDO.IndeksMedija == DOindex) | brise)
                    {
                        // The control directly before a match is removed too when its FileType is
                        // a wipe; a match at index 0 has no predecessor to check.
                        if (i > 0)
                        {
                            DisplejObjekat prevdo = (DisplejObjekat)tabControlTimeline.TabPages[j].Controls[0].Controls[i - 1];
                            if (DMVFile.isWipe(prevdo.FileType))
                            {
                                UkloniLabeluSaVremenskeLinije(prevdo);
                                // Disposing a control removes it from its parent's Controls, so
                                // later objects shift down by one.
                                prevdo.Dispose();
                                // Trace for the panel [A, W, B] with B matching at i = 2: W goes
                                // and i becomes 1, B goes and i becomes 0, the loop's i++ makes 1,
                                // and the panel now holds only A, so the loop ends.
                                i--;
                            }
                        }
                        UkloniLabeluSaVremenskeLinije(selectedDO);
                        selectedDO.Dispose();
                        i--;
                    }

                }
            }

            // The current item is cleared because it may be one of the disposed controls, and the
            // project is flagged as changed.
            POTimeline = null;
            bSaveProject = true;
            UkljuciMainLoop();
        }

        /// <summary>
        /// Removes from sFontovi the first entry whose name before the last dot equals font_name's,
        /// so extensions are ignored: "Arial.ttf" removes a stored "Arial.fnt". The comparison with
        /// == is case-sensitive.
        /// </summary>
        private void UkloniFontIzSFontovi(String font_name)
        {
            int lastDotIndex;
            // font_name and every entry scanned must contain a dot. With none, LastIndexOf gives
            // -1 and Substring throws ArgumentOutOfRangeException.
            lastDotIndex = font_name.LastIndexOf('.');
            String font_name_not_ext = font_name.Substring(0, lastDotIndex);

            for (int i = 0; i < sFontovi.Count; i++)
            {
                lastDotIndex = sFontovi[i].LastIndexOf('.');
                String name = sFontovi[i].Substring(0, lastDotIndex);
                if (font_name_not_ext == name)
                {
                    sFontovi.Remove(sFontovi[i]);
                    // Returning right after the removal stops the loop before it reads shifted
                    // indexes, and leaves any further entries with the same base name in place.
                    return;
                }
            }
        }

        /// <summary>
        /// Deletes the objects held in CopyBufferTimeline from the panels they sit on and tidies
        /// neighbouring transitions. It ends with the buffer empty, POTimeline cleared and the
        /// project flagged as changed.
        /// </summary>
        private void DeleteElementsTimeline()
        {

            UgasiMainLoop();

            // Each pass removes the current entry from the buffer and steps i back, so the loop
            // keeps working on index 0 until the buffer is empty.
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
            {
                // Each buffered object must still sit on a FlowLayoutPanel; a null Parent would
                // make GetChildIndex below throw NullReferenceException.
                FlowLayoutPanel parentFLPanel = (FlowLayoutPanel)CopyBufferTimeline[i].Parent;
                int currentIndex;
                currentIndex = parentFLPanel.Controls.GetChildIndex(CopyBufferTimeline[i]);

                // A "Prelaz" just before the object is deleted with it, unless that transition is
                // itself buffered and so gets its own pass. Example: for the panel [A, P, B] with
                // only B buffered, both P and B go. With P and B both buffered, P is left for its
                // own pass.
                if (currentIndex > 0)
                {
                    DisplejObjekat dPozTranz = (DisplejObjekat)parentFLPanel.Controls[currentIndex - 1];

                    if (!DisplejObjekatPostojiuCopyBaferu(dPozTranz))
                    {
                        if (dPozTranz.TipElementa == "Prelaz")
                        {
                            UkloniLabeluSaVremenskeLinije(dPozTranz);
                            dPozTranz.Dispose();
                        }
                    }
                }

                // When the deleted object is a transition, the control at currentIndex + 1 has
                // LoopAfterWipe cleared. The bounds check skips this when the transition was last
                // on the panel.
                if (CopyBufferTimeline[i].TipElementa == "Prelaz")
                {
                    if (parentFLPanel.Controls.Count > currentIndex + 1)
                    {
                        DisplejObjekat dPozTranz = (DisplejObjekat)parentFLPanel.Controls[currentIndex + 1];
                        dPozTranz.LoopAfterWipe = false;
                    }
                }
                // Sequencer effects have their label removed through the sequencer variant; all
                // other types go through UkloniLabeluSaVremenskeLinije. The label is removed
                // before the control leaves the panel.
                if (CopyBufferTimeline[i].TipElementa != "SekvencerEfekat")
                {
                    UkloniLabeluSaVremenskeLinije(CopyBufferTimeline[i]);
                }
                else
                {
                    UkloniLabeluSaSekvencerVremenskeLinije(CopyBufferTimeline[i]);
                }

                // The control is only removed from the panel here, not disposed, unlike in
                // DeleteSpecificElementstFromTimeline. Pasted copies are separate objects built
                // earlier by KopirajizCopyuPasteBuffer.
                parentFLPanel.Controls.Remove(CopyBufferTimeline[i]);
                CopyBufferTimeline.Remove(CopyBufferTimeline[i]);

                i--;
            }

            CopyBufferTimeline.Clear();

            POTimeline = null;
            bSaveProject = true;
            UkljuciMainLoop();
        }

        /// <summary>
        /// Rebuilds PasteBufferTimeline, in buffer order, as new DisplejObjekat controls made from
        /// CopyBufferTimeline. It also stores the display width, height and type current at copy
        /// time. Each copy is wired to this form's event handlers and receives the fields that
        /// match its TipElementa. A transition is copied only when a non-transition follows it in
        /// the buffer and, unless it is first, a non-transition precedes it.
        /// </summary>
        private void KopirajizCopyuPasteBuffer()
        {
            // Fresh font lists are created on each copy, so entries from an earlier copy do not
            // carry over; this method does not fill them.
            bPasteBufferPromenjenaRezolucija = false;
            iPasteBufferSirinaDispleja = iSirinaDispleja;
            iPasteBufferVisinaDispleja = iVisinaDispleja;
            sPasteBufferTipDispleja = tipdispleja;
            listaFontovaPasteBuffer = new List<String>();
            listaEnkodingaFontovaPasteBuffer = new List<int>();

            // Earlier paste contents are discarded from the list; they are not disposed here.
            PasteBufferTimeline.Clear();
            int j = 0;

            for (int i = 0; i < CopyBufferTimeline.Count; i++)
            {
                // iBrojac grows for every buffered item, including transitions that are later
                // dropped. This gives names such as Objekat1 and Objekat2 until a new project
                // resets the counter to 0.
                iBrojac++;
                DisplejObjekat displejobjekat = new DisplejObjekat();
                // GotFocus and KeyPress are hooked on every new control, even a transition that is
                // then left out. The remaining handlers are added only in the branches below.
                displejobjekat.GotFocus += new System.EventHandler(this.displejobjekat_GotFocus);
                displejobjekat.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.displejobjekat_KeyPress);

                displejobjekat.Name = "Objekat" + iBrojac.ToString();
                displejobjekat.AllowDrop = true;
                displejobjekat.FileType = CopyBufferTimeline[i].FileType;
                displejobjekat.BrFrejmova = CopyBufferTimeline[i].BrFrejmova;
                // Non-transition items are always copied; only the fields that match their
                // TipElementa are taken over.
                if (CopyBufferTimeline[i].TipElementa != "Prelaz")
                {
#region
                    // LoopAfterWipe is kept only when the item before it in the buffer is a
                    // transition. The flag is cleared on the copy only; the source object keeps it.
                    Boolean loopAfterWipe = CopyBufferTimeline[i].LoopAfterWipe;
                    // Example: the buffer [Prelaz, Slika] keeps the Slika's own flag. [Slika,
                    // Slika] clears it on the second copy, and a non-transition at index 0 always
                    // gets false.
                    if (i > 0)
                    {
                        if (CopyBufferTimeline[i - 1].TipElementa != "Prelaz")
                        {
                            loopAfterWipe = false;
                        }
                    }
                    else
                    {
                        loopAfterWipe = false;
                    }
                    displejobjekat.Ime.Text = CopyBufferTimeline[i].Ime.Text;
                    displejobjekat.form1 = this;
                    displejobjekat.Slika.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                    displejobjekat.Ime.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                    displejobjekat.lblText.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                    displejobjekat.panelPodloga.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                    displejobjekat.Slika.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                    displejobjekat.Ime.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                    displejobjekat.lblText.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                    displejobjekat.panelPodloga.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                    displejobjekat.Slika.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                    displejobjekat.Ime.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                    displejobjekat.lblText.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                    displejobjekat.panelPodloga.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                    displejobjekat.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                    displejobjekat.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                    displejobjekat.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                    displejobjekat.DragDrop += new System.Windows.Forms.DragEventHandler(this.displejobjekat_DragDrop);
                    displejobjekat.DragEnter += new System.Windows.Forms.DragEventHandler(this.displejobjekat_DragEnter);
                    // TipElementa is set on the copy before the type checks below, which read it
                    // from the copy rather than from the source.
                    displejobjekat.TipElementa = CopyBufferTimeline[i].TipElementa;
                    displejobjekat.Freeze = CopyBufferTimeline[i].Freeze;
                    displejobjekat.FrameRate = CopyBufferTimeline[i].FrameRate;
                    displejobjekat.Loop = CopyBufferTimeline[i].Loop;
                    displejobjekat.LoopAfterWipe = loopAfterWipe;

                    //za animacije
                    if (displejobjekat.TipElementa == "Animacija")
                    {
                        // The ContextMenuStrip instance and background images are assigned from
                        // the source, so both objects refer to the same instances.
                        displejobjekat.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        displejobjekat.MediaFile = CopyBufferTimeline[i].MediaFile;
                        displejobjekat.IndeksMedija = CopyBufferTimeline[i].IndeksMedija;
                        displejobjekat.lblText.Text = CopyBufferTimeline[i].lblText.Text;
                        displejobjekat.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                    }
                    //za slike
                    if (displejobjekat.TipElementa == "Slika")
                    {
                        displejobjekat.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        displejobjekat.MediaFile = CopyBufferTimeline[i].MediaFile;
                        displejobjekat.IndeksMedija = CopyBufferTimeline[i].IndeksMedija;
                        displejobjekat.Slika.BackgroundImage = CopyBufferTimeline[i].Slika.BackgroundImage;
                        displejobjekat.lblText.Text = CopyBufferTimeline[i].lblText.Text;
                        displejobjekat.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                    }
                    //za tekst
                    if (displejobjekat.TipElementa == "Tekst")
                    {
                        displejobjekat.IndeksMedija = CopyBufferTimeline[i].IndeksMedija;
                        displejobjekat.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        displejobjekat.Slika.BackgroundImage = CopyBufferTimeline[i].Slika.BackgroundImage;
                        displejobjekat.lblText.Text = CopyBufferTimeline[i].lblText.Text;
                        displejobjekat.TipTeksta = CopyBufferTimeline[i].TipTeksta;
                        displejobjekat.TipTeksta = CopyBufferTimeline[i].TipTeksta;
                        displejobjekat.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                        displejobjekat.FontIndex = CopyBufferTimeline[i].FontIndex;
                        displejobjekat.Zoom = CopyBufferTimeline[i].Zoom;
                        displejobjekat.RollingText = CopyBufferTimeline[i].RollingText;
                        displejobjekat.Blinking = CopyBufferTimeline[i].Blinking;
                        displejobjekat.RollingType = CopyBufferTimeline[i].RollingType;
                        displejobjekat.RollingSpeed = CopyBufferTimeline[i].RollingSpeed;
                        displejobjekat.Loop = CopyBufferTimeline[i].Loop;
                        // Textobjects gets a new list filled from the source's entries, so adding
                        // or removing entries on one object's list does not change the other's.
                        displejobjekat.Textobjects = new List<DisplejObjekat.TextObject>();
                        for (int ik = 0; ik < CopyBufferTimeline[i].Textobjects.Count; ik++)
                        {
                            displejobjekat.Textobjects.Add(CopyBufferTimeline[i].Textobjects[ik]);
                        }
                    }
                    //za efekte
                    if (displejobjekat.TipElementa == "SekvencerEfekat")
                    {
                        displejobjekat.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        displejobjekat.lblText.Text = CopyBufferTimeline[i].lblText.Text;
                        displejobjekat.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                        // Sequencer parameters get a new SekvencerPodprogramParametri with its own
                        // Parametri array. The source's Parametri must have at least
                        // iMaksimalniBrojParametaraSekvencera entries, or the copy loop throws
                        // IndexOutOfRangeException.
                        SekvencerPodprogramParametri sep = new SekvencerPodprogramParametri();
                        sep.BrojParametara = CopyBufferTimeline[i].Sep.BrojParametara;
                        sep.Memorijskalokacija = CopyBufferTimeline[i].Sep.Memorijskalokacija;
                        sep.Podprogram = CopyBufferTimeline[i].Sep.Podprogram;
                        sep.Sekvencerperioda = CopyBufferTimeline[i].Sep.Sekvencerperioda;
                        sep.Trajanje = CopyBufferTimeline[i].Sep.Trajanje;
                        sep.Parametri = new int[iMaksimalniBrojParametaraSekvencera];
                        for (int ij = 0; ij < iMaksimalniBrojParametaraSekvencera; ij++)
                        {
                            sep.Parametri[ij] = CopyBufferTimeline[i].Sep.Parametri[ij];
                        }
                        displejobjekat.Sep = sep;
                    }
                    //za dinamicke panele
                    if (displejobjekat.TipElementa == "DynamicPanel")
                    {
                        displejobjekat.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        displejobjekat.lblText.Text = CopyBufferTimeline[i].lblText.Text;
                        displejobjekat.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;
                        displejobjekat.dynamicPanelType = CopyBufferTimeline[i].dynamicPanelType;
                        displejobjekat.dynamicPanelIndex = CopyBufferTimeline[i].dynamicPanelIndex;
                    }
                    // Both branches add the copy to the paste buffer and advance j.
                    if (displejobjekat.TipElementa == "Tekst")
                    {
                        PasteBufferTimeline.Add(displejobjekat);
                        j++;
                    }
                    else
                    {
                        PasteBufferTimeline.Add(displejobjekat);
                        j++;
                    }
#endregion
                }
                else
                {
                    // Examples: [Slika, Prelaz, Slika] copies the transition. In [Prelaz, Prelaz,
                    // Slika], the first transition is followed by a transition and the second is
                    // preceded by one, so neither is copied. In [Slika, Prelaz], nothing follows
                    // the transition, so it is dropped; a buffer holding only one transition
                    // copies nothing.
                    Boolean IzmedijuNemaPrelaza = false;
                    //sredi prelaz da se kopira samo ukoliko nije u programima
                    if (i > 0)
                    {
                        if (CopyBufferTimeline[i - 1].TipElementa != "Prelaz")
                        {
                            if (i < CopyBufferTimeline.Count - 1)
                            {
                                if (CopyBufferTimeline[i + 1].TipElementa != "Prelaz")
                                {
                                    IzmedijuNemaPrelaza = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (i < CopyBufferTimeline.Count - 1)
                        {
                            if (CopyBufferTimeline[i + 1].TipElementa != "Prelaz")
                            {
                                IzmedijuNemaPrelaza = true;
                            }
                        }
                    }

                    // A copied transition takes IndeksUgradjenogPrelaza and media fields, but not
                    // Freeze, Loop or LoopAfterWipe.
                    if (IzmedijuNemaPrelaza)
                    {
                        displejobjekat.Ime.Text = CopyBufferTimeline[i].Ime.Text;
                        displejobjekat.form1 = this;
                        displejobjekat.Slika.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                        displejobjekat.Ime.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                        displejobjekat.lblText.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                        displejobjekat.panelPodloga.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                        displejobjekat.Slika.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                        displejobjekat.Ime.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                        displejobjekat.lblText.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                        displejobjekat.panelPodloga.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                        displejobjekat.Slika.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        displejobjekat.Ime.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        displejobjekat.lblText.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        displejobjekat.panelPodloga.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        displejobjekat.MouseClick += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
                        displejobjekat.MouseMove += new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
                        displejobjekat.DragDrop += new System.Windows.Forms.DragEventHandler(this.displejobjekat_DragDrop);
                        displejobjekat.DragEnter += new System.Windows.Forms.DragEventHandler(this.displejobjekat_DragEnter);
                        displejobjekat.TipElementa = CopyBufferTimeline[i].TipElementa;
                        displejobjekat.FrameRate = CopyBufferTimeline[i].FrameRate;
                        displejobjekat.ContextMenuStrip = CopyBufferTimeline[i].ContextMenuStrip;
                        displejobjekat.MediaFile = CopyBufferTimeline[i].MediaFile;
                        displejobjekat.IndeksMedija = CopyBufferTimeline[i].IndeksMedija;
                        displejobjekat.IndeksUgradjenogPrelaza = CopyBufferTimeline[i].IndeksUgradjenogPrelaza;
                        displejobjekat.lblText.Text = CopyBufferTimeline[i].lblText.Text;
                        displejobjekat.Slika.BackgroundImage = CopyBufferTimeline[i].Slika.BackgroundImage;
                        displejobjekat.pbTipMedija.BackgroundImage = CopyBufferTimeline[i].pbTipMedija.BackgroundImage;

                        PasteBufferTimeline.Add(displejobjekat);
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// The paste buffer must be built before DeleteElementsTimeline runs, because deletion
        /// takes the objects off their panels and empties CopyBufferTimeline.
        /// </summary>
        private void tsmCut_Click(object sender, EventArgs e)
        {
            DodajDisplejObjekatuCopyBafer(POTimeline);
            KopirajizCopyuPasteBuffer();
            DeleteElementsTimeline();
        }

        private void tsmCopy_Click(object sender, EventArgs e)
        {
            // Copy leaves the originals and CopyBufferTimeline in place, so a later Delete acts on
            // that same buffer.
            DodajDisplejObjekatuCopyBafer(POTimeline);
            KopirajizCopyuPasteBuffer();
        }

        /// <summary>
        /// Pastes into the panel of the selected timeline tab, or of the selected sequencer tab
        /// when sequencer mode is on. On any other tab nothing happens.
        /// </summary>
        private void tsmPaste_Click(object sender, EventArgs e)
        {
            FlowLayoutPanel parent = null;
            if (tabProject.SelectedTab == tabTimeLine)
            {
                parent = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            }
            else if (bSekvencerMod && tabProject.SelectedTab == tabSequencer)
            {
                parent = (FlowLayoutPanel)tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Controls[0];
            }
            if (parent!=null)
            {
                // Afterindex is POTimeline's position on that panel, or -1 when POTimeline is null
                // or sits on another panel. The value is passed to UradiPasteDisplejObjekata as
                // is.
                int Afterindex = parent.Controls.IndexOf(POTimeline);
                UradiPasteDisplejObjekata(Afterindex);
            }
        }

        /// <summary>
        /// Opens properties for the control the context menu was shown on. Before that, it makes
        /// that control the only buffered item and the current item, and outlines it.
        /// </summary>
        private void tsmProperties_Click(object sender, EventArgs e)
        {
            UgasiMainLoop();
            FlowLayoutPanel flpDispej = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            ToolStripMenuItem tmp = (ToolStripMenuItem)sender;
            ContextMenuStrip parent = (ContextMenuStrip)tmp.GetCurrentParent();
            // SourceControl is the control that opened the menu; it must be a DisplejObjekat or
            // the cast throws.
            DisplejObjekat Item = (DisplejObjekat)parent.SourceControl;
            OcistiCopyBaferiDodajNoviObjekat(Item);
            // The 3-pixel highlight border is drawn straight onto the control's surface through
            // CreateGraphics, outside the control's own painting.
            System.Drawing.Graphics g = Item.CreateGraphics();
            ControlPaint.DrawBorder(g, Item.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);

            POTimeline = Item;
            OtvoriProperties(Item);
            UkljuciMainLoop();
        }

        #endregion

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            // Sets the form cursor to the animated cursor file 3dobusy8.ani in the application's
            // startup folder, built by AdvancedCursors.Create.
            this.Cursor = AdvancedCursors.Create(Path.Combine(Application.StartupPath, "3dobusy8.ani"));
        }

        #region MakniPogledSaTimelina
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            noviProjekat(false);
        }

        /// <summary>
        /// Resets to an empty project after NoviProjekatDijalog; askToSave decides whether unsaved
        /// changes bring up the save prompt. On Cancel, the loop is restarted and nothing else
        /// changes.
        /// </summary>
        public void noviProjekat(Boolean askToSave)
        {
            UgasiMainLoop();
            // bMainLoopSuspended is set here because UgasiMainLoop sets it only when the thread
            // was alive. Without it, UkljuciMainLoop would not start a new thread.
            bMainLoopSuspended = true;
            if (NoviProjekatDijalog(askToSave) == DialogResult.Cancel)
            {
                UkljuciMainLoop();
                return;
            }
            // Cache folders are cleared and the data folder is reinitialized. A failed
            // reinitialization is reported, but the reset continues, including clearing flFiles.
            deleteLibraryCache();
            if (!Utils.clearAndInitializeDataFolder())
                MessageBox.Show("Data Folder Error.", "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            flFiles.Controls.Clear();
            UkljuciMainLoop();
            // ListScheduler is cleared after the loop has already been restarted.
            ListScheduler.Clear();
        }

        /// <summary>
        /// Empties the data subfolder for the display type stored in settings and the Fonts
        /// subfolder, each only if it exists. The folders and their subfolder trees remain.
        /// </summary>
        private void deleteLibraryCache()
        {
            String displayType = DisplayStudio2017.Properties.Settings.Default.TipDispleja;
            String folderName = Utils.DATA_FOLDER + "\\" + displayType;
            String fontsFolderName = Utils.DATA_FOLDER + "\\" + "Fonts";
            if (Directory.Exists(folderName))
            {
                clearFolder(folderName);
            }
            if (Directory.Exists(fontsFolderName))
            {
                clearFolder(fontsFolderName);
            }
        }

        /// <summary>
        /// Deletes every file and subfolder under FolderName depth first, leaving FolderName
        /// itself. Attributes are reset to Normal first, so read-only files are deleted too.
        /// Exceptions are not caught here.
        /// </summary>
        public static void clearFolderContentsAndSubfolders(string FolderName)
        {
            DirectoryInfo dir = new DirectoryInfo(FolderName);

            foreach (FileInfo fi in dir.GetFiles())
            {
                System.IO.File.SetAttributes(fi.FullName, System.IO.FileAttributes.Normal);
                fi.Delete();
            }

            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                clearFolderContentsAndSubfolders(di.FullName);
                di.Delete();
            }
        }

        /// <summary>
        /// Deletes files in FolderName and, recursively, in its subfolders, but skips read-only
        /// files and keeps all directories. An IOException is shown in a message box and ends only
        /// the call that hit it, so a failure in one subfolder lets the parent continue with its
        /// other subfolders. Exceptions of other types propagate.
        /// </summary>
        private void clearFolder(String FolderName)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(FolderName);

                if (dir != null)
                {
                    foreach (System.IO.FileInfo fi in dir.GetFiles())
                    {
                        if (!fi.IsReadOnly)
                            fi.Delete();
                    }

                    foreach (System.IO.DirectoryInfo di in dir.GetDirectories())
                    {
                        clearFolder(di.FullName);
                    }
                }

            }
            catch (System.IO.IOException e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Asks whether to save when bSaveProject and askToSave are both true, then clears timeline
        /// and sequencer panels and resets counters and the project name. It returns Yes without
        /// asking otherwise, and returns Cancel when the user cancels, in which case nothing is
        /// cleared.
        /// </summary>
        private DialogResult NoviProjekatDijalog(Boolean askToSave)
        {
            DialogResult dr = DialogResult.Yes;
            if (bSaveProject & askToSave)
            {
                dr = MessageBox.Show(sSaveProjectQuestion, sSaveProject, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (dr == DialogResult.Yes)
                {

                    // The reset does not depend on the file dialog: after Yes, the project is
                    // cleared even if saving is cancelled.
                    OdrediFolder("Projekat");
                    SaveFileDialog svfl = new SaveFileDialog();
                    svfl.Filter = ".ddsx files | *.ddsx";
                    svfl.FilterIndex = 2;
                    svfl.RestoreDirectory = true;
                    if (svfl.ShowDialog() == DialogResult.OK)
                    {
                        saveDDSx(svfl.FileName);
                    }
                    // Writes back and clears the last-folder value that OdrediFolder set up.
                    SetZadnjiFolder_Nesto("Projekat");
                    CopyBufferTimeline.Clear();
                    // Counters return to 0, so names made by KopirajizCopyuPasteBuffer start again
                    // at Objekat1.
                    iBrojacListi = 0;
                    iBrojacSekvencerListi = 0;
                    iBrojac = 0;

                    FlowLayoutPanel parent = null;
                    // Timeline tabs are removed from the last down to index 1. Disposing a TabPage
                    // takes it out of the collection, so walking backwards keeps the remaining
                    // indexes valid. The first tab stays, and only its panel is emptied.
                    for (int i = tabControlTimeline.TabPages.Count - 1; i > 0; i--)
                    {
                        parent = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                        for (int j = 0; j < parent.Controls.Count; j++)
                            parent.Controls[j].Dispose();
                        parent.Controls.Clear();
                        tabControlTimeline.TabPages[i].Dispose();
                    }

                    parent = (FlowLayoutPanel)tabControlTimeline.TabPages[0].Controls[0];
                    for (int j = 0; j < parent.Controls.Count; j++)
                        parent.Controls[j].Dispose();
                    parent.Controls.Clear();
                    // Sequencer tabs are reset the same way, but only in sequencer mode; their
                    // controls are cleared without Dispose.
                    if (bSekvencerMod)
                    {
                        for (int i = tabControlSekvencer.TabPages.Count - 1; i > 0; i--)
                        {
                            parent = (FlowLayoutPanel)tabControlSekvencer.TabPages[i].Controls[0];
                            parent.Controls.Clear();
                            tabControlSekvencer.TabPages[i].Dispose();
                        }

                        parent = (FlowLayoutPanel)tabControlSekvencer.TabPages[0].Controls[0];
                        parent.Controls.Clear();
                        flpSekvencerVremenskaLinija.Controls.Clear();
                    }

                    flpDisplejVremenskaLinija.Controls.Clear();
                    bSaveProject = false;
                    ProjectFileName = "";
                    this.Text = "Display Studio 2017";
                }
                // No discards the changes: the same reset as Yes, without saving.
                if (dr == DialogResult.No)
                {
                    CopyBufferTimeline.Clear();
                    iBrojacListi = 0;
                    iBrojacSekvencerListi = 0;
                    iBrojac = 0;

                    FlowLayoutPanel parent = null;
                    for (int i = tabControlTimeline.TabPages.Count - 1; i > 0; i--)
                    {
                        parent = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                        for (int j = 0; j < parent.Controls.Count; j++)
                            parent.Controls[j].Dispose();
                        parent.Controls.Clear();
                        tabControlTimeline.TabPages[i].Dispose();
                    }
                    parent = (FlowLayoutPanel)tabControlTimeline.TabPages[0].Controls[0];
                    for (int j = 0; j < parent.Controls.Count; j++)
                        parent.Controls[j].Dispose();
                    parent.Controls.Clear();
                    if (bSekvencerMod)
                    {
                        for (int i = tabControlSekvencer.TabPages.Count - 1; i > 0; i--)
                        {
                            parent = (FlowLayoutPanel)tabControlSekvencer.TabPages[i].Controls[0];
                            parent.Controls.Clear();
                            tabControlSekvencer.TabPages[i].Dispose();
                        }

                        parent = (FlowLayoutPanel)tabControlSekvencer.TabPages[0].Controls[0];
                        parent.Controls.Clear();
                        flpSekvencerVremenskaLinija.Controls.Clear();
                    }

                    flpDisplejVremenskaLinija.Controls.Clear();
                    bSaveProject = false;
                    ProjectFileName = "";
                    this.Text = "Display Studio 2017";
                }
            }
            else
            {
                // Without a prompt, the timeline controls are unhooked from this form's handlers
                // through removeAllHandlersFromDO instead of being disposed, and bSaveProject
                // keeps its value.
                CopyBufferTimeline.Clear();
                iBrojacListi = 0;
                iBrojacSekvencerListi = 0;
                iBrojac = 0;

                FlowLayoutPanel parent = null;
                for (int i = tabControlTimeline.TabPages.Count - 1; i > 0; i--)
                {
                    parent = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                    for (int j = 0; j < parent.Controls.Count; j++)
                    {
                        DisplejObjekat selectedDO = (DisplejObjekat)parent.Controls[j];
                        removeAllHandlersFromDO(selectedDO);
                    }

                    parent.Controls.Clear();
                    tabControlTimeline.TabPages[i].Dispose();
                }
                parent = (FlowLayoutPanel)tabControlTimeline.TabPages[0].Controls[0];
                for (int j = 0; j < parent.Controls.Count; j++)
                {
                    DisplejObjekat selectedDO = (DisplejObjekat)parent.Controls[j];
                    removeAllHandlersFromDO(selectedDO);
                }
                parent.Controls.Clear();
                if (bSekvencerMod)
                {
                    for (int i = tabControlSekvencer.TabPages.Count - 1; i > 0; i--)
                    {
                        parent = (FlowLayoutPanel)tabControlSekvencer.TabPages[i].Controls[0];
                        parent.Controls.Clear();
                        tabControlSekvencer.TabPages[i].Dispose();
                    }

                    parent = (FlowLayoutPanel)tabControlSekvencer.TabPages[0].Controls[0];
                    parent.Controls.Clear();
                    flpSekvencerVremenskaLinija.Controls.Clear();
                }

                flpDisplejVremenskaLinija.Controls.Clear();
                ProjectFileName = "";
                this.Text = "Display Studio 2017";
            }
            return dr;
        }

        /// <summary>
        /// Detaches the mouse and drag handlers that KopirajizCopyuPasteBuffer attaches. Removing
        /// with a new delegate works because delegates to the same method on the same target
        /// compare equal, and removing a handler that was never added does nothing.
        /// </summary>
        private void removeAllHandlersFromDO(DisplejObjekat displejobjekat)
        {
            displejobjekat.Slika.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
            displejobjekat.Ime.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
            displejobjekat.lblText.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
            displejobjekat.panelPodloga.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
            displejobjekat.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseClick);
            displejobjekat.MouseDoubleClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
            displejobjekat.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);

            displejobjekat.Slika.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
            displejobjekat.Ime.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
            displejobjekat.lblText.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);
            displejobjekat.panelPodloga.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseMove);

            displejobjekat.Slika.MouseDoubleClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
            displejobjekat.Ime.MouseDoubleClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
            displejobjekat.lblText.MouseDoubleClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
            displejobjekat.panelPodloga.MouseDoubleClick -= new System.Windows.Forms.MouseEventHandler(this.displejobjekat_MouseDoubleClick);
            displejobjekat.DragEnter -= new System.Windows.Forms.DragEventHandler(this.displejobjekat_DragEnter);
            displejobjekat.DragDrop -= new System.Windows.Forms.DragEventHandler(this.displejobjekat_DragDrop);
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // With no project file name, or no such file on disk, the Save As dialog is used;
            // otherwise the project is saved straight to ProjectFileName.
            if (ProjectFileName == "" || !System.IO.File.Exists(ProjectFileName))
            {
                saveDDSxFileDialog();
            }
            else
            {
                saveDDSx(ProjectFileName);
            }
        }

        /// <summary>
        /// Stores ZadnjiFolder_Atribut as the last project folder in user settings and clears it;
        /// call it after OdrediFolder with the same key. Keys other than "Projekat" only reset
        /// tempZaFolder.
        /// </summary>
        private void SetZadnjiFolder_Nesto(String staSeSnima)
        {
            tempZaFolder = false;
            switch (staSeSnima)
            {
                case "Projekat":
                    DisplayStudio2017.Properties.Settings.Default.ZadnjifolderProjekat = ZadnjiFolder_Atribut;
                    DisplayStudio2017.Properties.Settings.Default.Save();
                    ZadnjiFolder_Atribut = "";
                    break;
            }
        }

        /// <summary>
        /// Sets ZadnjiFolder_Atribut to the saved last project folder when that folder still
        /// exists, otherwise to the user's SpecialFolder.Personal folder, and sets tempZaFolder.
        /// </summary>
        private void OdrediFolder(String staSeSnima)
        {
            tempZaFolder = true;
            ZadnjiFolder_Atribut = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            switch (staSeSnima)
            {

                case "Projekat":
                    if ((DisplayStudio2017.Properties.Settings.Default.ZadnjifolderProjekat != null) && System.IO.Directory.Exists(DisplayStudio2017.Properties.Settings.Default.ZadnjifolderProjekat))
                        ZadnjiFolder_Atribut = DisplayStudio2017.Properties.Settings.Default.ZadnjifolderProjekat;
                    break;

            }
        }

        private void UpisiProjekt()
        {
            UpisiProjekatDDSv2();
        }

        /// <summary>
        /// Font loading and reindexing run before the loop is stopped. The progress display is then
        /// switched on and off around the caption change, and the calling thread sleeps 500 ms
        /// before the loop restarts.
        /// </summary>
        private void UpisiProjekatDDSv2()
        {
            UcitajFontove();
            ReindeksiranjeFontovauTekstObjektimaiIzmenaEnkodingaFontovauFontObjektima();
            //ugasi main loop, ukljuci progres, osvezi projekat, ugasi progres
            UgasiMainLoop();
            UkljuciProgres();
            PromeniFormCaption(opensaveprojectprogress, sSavingProject);
            UgasiProgres();
            System.Threading.Thread.Sleep(500);
            UkljuciMainLoop();
        }

        private void saveProjectAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveDDSxFileDialog();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ddsxOpenFileDialog();

        }

        #endregion

        #region Multipod Utils
        /// <summary>
        /// Starts mmtimer and makes sure a fresh MainLoop thread runs. A live thread is first
        /// stopped through UgasiMainLoop, which also marks the loop suspended. A new thread starts
        /// only while bMainLoopSuspended is true, so when the thread is not alive and the flag is
        /// false, no thread is started.
        /// </summary>
        public void UkljuciMainLoop()
        {
            // The timer is started before the IsDisposed check, so it runs even on a disposed
            // form.
            mmtimer.Start();
            if (!this.IsDisposed)
            {
                if (tredMainLoop != null && tredMainLoop.IsAlive)
                {
                    // UgasiMainLoop stops the timer, so it is started again right after.
                    UgasiMainLoop();
                    mmtimer.Start();
                }
               if (bMainLoopSuspended)
               {
                    bMainLoopSuspended = false;
                    tsMainLoop = MainLoop;
                    tredMainLoop = new System.Threading.Thread(MainLoop);
                    tredMainLoop.Start();
                    // Spins until the new thread reports IsAlive, so the method returns only once
                    // the thread has started.
                    while (!tredMainLoop.IsAlive)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Stops mmtimer and, if the MainLoop thread is running, marks it suspended, aborts it and
        /// waits in Join until it has ended. When the thread is not alive, bMainLoopSuspended is
        /// left unchanged. Thread.Abort is supported only on .NET Framework.
        /// </summary>
        public void UgasiMainLoop()
        {
            mmtimer.Stop();
            if (tredMainLoop != null)
            {
                if (tredMainLoop.IsAlive)
                {
                    bMainLoopSuspended = true;
                    tredMainLoop.Abort();
                    tredMainLoop.Join();

                }
            }
        }
        #endregion
    }

}
