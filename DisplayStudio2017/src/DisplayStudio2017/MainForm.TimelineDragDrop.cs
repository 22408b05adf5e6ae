/*
 * Handles drops onto items of the list panels, adds and removes list tabs, and saves settings when
 * the form closes. A drop of a list of DisplejObjekat items reorders them inside the target's
 * FlowLayoutPanel, using the neighbours of source and target to decide where transitions
 * ("Prelaz") may sit and when adjacent ones are removed. A drop of DMVFile entries builds new
 * DisplejObjekat items, wires them to the same mouse and drag handlers, and inserts them just
 * before the target, where each also gets a label in flpDisplejVremenskaLinija and becomes
 * POTimeline or POFonts. State shared across calls includes the sourceindex field, the previous
 * drag-enter objects, CopyBufferTimeline and the counter iBrojacListi, which must stay in step
 * with the tabs of tabControlTimeline and tabControlSekvencer. The drop handler and the list add
 * and remove handlers pause the main loop with UgasiMainLoop before touching controls and resume
 * it with UkljuciMainLoop afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using DisplayStudio2017.Properties;
using System.Windows.Forms;
using System.Drawing;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs when something is dropped on a DisplejObjekat; sender is the target, and its parent
        /// must be a FlowLayoutPanel or the cast throws. Two data formats are handled: a list of
        /// existing DisplejObjekat items, which are moved, and a list of DMVFile entries, which
        /// become new items; any other data only pauses and resumes the main loop.
        /// </summary>
        private void displejobjekat_DragDrop(object sender, DragEventArgs e)
        {
            // The main loop stays paused for the whole drop; no path returns early, so
            // UkljuciMainLoop at the end is reached unless an exception is thrown.
            UgasiMainLoop();
            DisplejObjekat mojobjekat = (DisplejObjekat)sender;
            FlowLayoutPanel mojflp = (FlowLayoutPanel)mojobjekat.Parent;
            // The format string must match the one used when the drag started, character for
            // character; GetData with false asks for exactly that format without conversion.
            if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)"))
            {
                List<DisplejObjekat> oPomocna = (List<DisplejObjekat>)e.Data.GetData("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)", false);
                // For a non-Font target, the target is repainted unless it is in the copy buffer,
                // and the dragged list is thinned of back-to-back transitions before any move.
                if (mojobjekat.TipElementa != "Font")
                {
                    if (!DisplejObjekatPostojiuCopyBaferu(mojobjekat))
                    {
                        mojobjekat.Invalidate();
                    }
                    // Drops the second of each pair of adjacent Prelaz items; Count is re-read
                    // after every removal, so i + 1 stays in range. Example: [A, P, P, B] becomes
                    // [A, P, B], and only the first P is moved.
                    for (int i = 0; i < oPomocna.Count - 1; i++)
                    {
                        if (oPomocna[i].TipElementa == "Prelaz")
                        {
                            if (oPomocna[i + 1].TipElementa == "Prelaz")
                            {
                                oPomocna.Remove(oPomocna[i + 1]);
                            }
                        }
                    }
                }
                else
                {
                    // A Font target is repainted unless it is the current POFonts.
                    if (POFonts != mojobjekat)
                    {
                        mojobjekat.Invalidate();
                    }
                }
                // Repaints the item last recorded in DOPredhodniDragEnter when it differs from the
                // drop target and is not in the copy buffer.
                if (DOPredhodniDragEnter != null & DOPredhodniDragEnter != mojobjekat)
                {
                    if (!DisplejObjekatPostojiuCopyBaferu(DOPredhodniDragEnter))
                    {
                        DOPredhodniDragEnter.Invalidate();
                    }
                }
                if (mojobjekat.TipElementa != "Font")//da li je meta prelaz ili animacija
                {
                    // Dropping onto POTimeline moves nothing.
                    if (mojobjekat != POTimeline)
                    {
                        // destindex is read once, before any move, and every dragged item is
                        // placed relative to this one value.
                        int destindex = mojflp.Controls.IndexOf(mojobjekat);
                        for (int j = 0; j < oPomocna.Count; j++)
                        {
                            DisplejObjekat poPomocnaj = oPomocna[j];
                            // sourceindex is a field and is re-read for every item, because
                            // earlier moves in this loop shift positions; it is -1 for an item
                            // that is not in this panel.
                            sourceindex = mojflp.Controls.IndexOf(poPomocnaj);
                            if (poPomocnaj.TipElementa == "Prelaz")
                            {
                                // Transition dropped on transition: the two swap places. Example:
                                // source at 1, target at 5; moving the source to 5 shifts the
                                // target to 4, then moving the target to 1 leaves the target at 1
                                // and the source at 5.
                                if (mojobjekat.TipElementa == "Prelaz")
                                {
                                    // On every move in this method
                                    // IzmeniPozicijuLabeleNaVremenskojLiniji is given the same
                                    // index as the SetChildIndex call that follows it.
                                    IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                    mojflp.Controls.SetChildIndex(poPomocnaj, destindex);

                                    IzmeniPozicijuLabeleNaVremenskojLiniji(mojobjekat, sourceindex);
                                    mojflp.Controls.SetChildIndex(mojobjekat, sourceindex);
                                    bSaveProject = true;
                                }
                                else
                                {
                                    // Transition dropped on a non-transition: it is put directly
                                    // before the target, unless a transition already sits there.
                                    if (destindex > 0)
                                    {
                                        // Target in the middle: the item before it decides, and
                                        // nothing happens if that item is a transition or if the
                                        // source already sits in that slot.
                                        if (destindex < mojflp.Controls.Count - 1)
                                        {
                                            DisplejObjekat poDO = (DisplejObjekat)mojflp.Controls[destindex - 1];
                                            if (poDO.TipElementa != "Prelaz" & (sourceindex != destindex - 1))
                                            {
                                                // A source before the target is taken out first,
                                                // which shifts the target down by one, so destindex
                                                // - 1 lands right before it. Example: source 1,
                                                // target 4; after removal the target is at 3, the
                                                // transition goes to 3 and the target returns to 4.
                                                if (sourceindex < destindex)
                                                {
                                                    IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex - 1);
                                                    mojflp.Controls.SetChildIndex(poPomocnaj, destindex - 1);
                                                }
                                                else
                                                {
                                                    // A source after the target is inserted at
                                                    // destindex, which pushes the target to destindex +
                                                    // 1.
                                                    IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                                    mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                                }
                                                bSaveProject = true;
                                            }
                                        }
                                        else
                                        {
                                            // Target is last, so the source comes from before it
                                            // and destindex - 1 is right before the target; if the
                                            // source already sits there, poDO is the source
                                            // itself, a transition, and nothing moves.
                                            DisplejObjekat poDO = (DisplejObjekat)mojflp.Controls[destindex - 1];
                                            if (poDO.TipElementa != "Prelaz")
                                            {
                                                IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex - 1);
                                                mojflp.Controls.SetChildIndex(poPomocnaj, destindex - 1);
                                                bSaveProject = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Target is first: the transition goes to index 0 and the
                                        // target moves to 1.
                                        IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                        mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                        bSaveProject = true;
                                    }
                                }
                            }
                            else
                            {
                                // Non-transition items: the removals below match the cases where,
                                // once the item leaves, a transition would open or close the list
                                // or two transitions would touch; a sourceindex of -1 matches none
                                // of the branches, so such an item stays put.
                                if (poPomocnaj.TipElementa != "SekvencerEfekat")
                                {
                                    if (sourceindex == 0)
                                    {
                                        if (mojflp.Controls.Count > 1)//da li je samo jedan elemen, ako je samo jedan onda ga vuci bez provere svega
                                        {
                                            // For a first item the neighbour after it is checked,
                                            // and a transition there is removed before the move.
                                            DisplejObjekat pomocni = (DisplejObjekat)mojflp.Controls[sourceindex + 1];
                                            if (pomocni.TipElementa != "Prelaz")//ako ispod nema prelaza onda ga premesti bez svakog testa
                                            {
                                                {
                                                    IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                                    mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                                    bSaveProject = true;
                                                }

                                            }
                                            else//ako ipod ima prelaz onda ga obrisi sa liste i postavi prelaz
                                            {
                                                // Removing pomocni shifts the controls after it,
                                                // while destindex keeps the value read before the
                                                // loop.
                                                mojflp.Controls.Remove(pomocni);
                                                {
                                                    IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                                    mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                                    bSaveProject = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            DisplejObjekat pomocni = (DisplejObjekat)mojflp.Controls[sourceindex];
                                            // The item is the only control, so it is its own
                                            // neighbour here and is moved without any removal.
                                            if (pomocni.TipElementa != "Prelaz")//da li je iznad prelaz
                                            {
                                                IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                                mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                                bSaveProject = true;
                                            }
                                            else
                                            {
                                                mojflp.Controls.Remove(pomocni);
                                                {
                                                    IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                                    mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                                    bSaveProject = true;
                                                }
                                            }
                                        }


                                    }

                                    else if (sourceindex == mojflp.Controls.Count - 1)
                                    {
                                        // For a last item the neighbour before it is checked, and
                                        // a transition there is removed before the move.
                                        DisplejObjekat pomocni = (DisplejObjekat)mojflp.Controls[sourceindex - 1];
                                        if (pomocni.TipElementa != "Prelaz")
                                        {
                                            {

                                                IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                                mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                                bSaveProject = true;
                                            }
                                        }
                                        else
                                        {
                                            mojflp.Controls.Remove(pomocni);
                                            {
                                                IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                                mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                                bSaveProject = true;
                                            }
                                        }
                                    }
                                    else if (sourceindex > 0)//provera za sve ostale tamo gde je Index>0
                                    {
                                        // Middle item, so both sourceindex - 1 and sourceindex + 1
                                        // exist; both neighbours are removed only when both are
                                        // transitions, since one would otherwise follow the other
                                        // once the item leaves.
                                        DisplejObjekat poPrethodni = (DisplejObjekat)mojflp.Controls[sourceindex - 1];
                                        DisplejObjekat poSledeci = (DisplejObjekat)mojflp.Controls[sourceindex + 1];
                                        if (!(poPrethodni.TipElementa == "Prelaz" & poSledeci.TipElementa == "Prelaz"))
                                        {
                                            IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                            mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                            bSaveProject = true;
                                        }
                                        else
                                        {
                                            mojflp.Controls.Remove(poPrethodni);
                                            mojflp.Controls.Remove(poSledeci);
                                            IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                                            mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                            bSaveProject = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // SekvencerEfekat items move with no neighbour checks and use
                                    // the sequencer variant of the label update.
                                    IzmeniPozicijuLabeleNaSekvencerVremenskojLiniji(poPomocnaj, destindex);
                                    mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                                    bSaveProject = true;
                                }
                            }
                            // After each item, the item last recorded in DOPredhodniDragEnter is
                            // repainted.
                            DOPredhodniDragEnter.Invalidate();
                        }
                    }
                }
                else//ako je meta font
                {
                    // Font target: every dragged item moves to the target's index with no type or
                    // neighbour checks.
                    int destindex = mojflp.Controls.IndexOf(mojobjekat);
                    for (int j = 0; j < oPomocna.Count; j++)
                    {
                        DisplejObjekat poPomocnaj = oPomocna[j];
                        sourceindex = mojflp.Controls.IndexOf(poPomocnaj);
                        IzmeniPozicijuLabeleNaVremenskojLiniji(poPomocnaj, destindex);
                        mojflp.Controls.SetChildIndex(poPomocnaj, destindex);
                        bSaveProject = true;
                    }
                }

            }
            else
            {
                if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2017.DMVFile)"))//ako je dragovan poddir iz DMV Room-a
                {
                    // The DMVFile list is read without conversion, as with the other format.
                    List<DMVFile> oPomocna = (List<DMVFile>)e.Data.GetData("System.Collections.Generic.List(Of DisplayStudio2017.DMVFile)", false);
                    bool bPripremiZaAzuriranje = false;
                    // When the first entry is a wipe, only that entry is kept, both in the dropped
                    // list and in CopyBufferDMVFile.
                    if (oPomocna.Count > 0 & DMVFile.isWipe(oPomocna[0].FileType))
                    {
                        oPomocna.RemoveRange(1, oPomocna.Count - 1);
                        CopyBufferDMVFile.RemoveRange(1, CopyBufferDMVFile.Count - 1);
                    }
                    // Repaints the item recorded in DMVFilePredhodniDragEnter unless it is in the
                    // copy buffer.
                    if (DMVFilePredhodniDragEnter != null)
                    {
                        if (!DisplejObjekatPostojiuCopyBaferu(DMVFilePredhodniDragEnter))
                        {
                            DMVFilePredhodniDragEnter.Invalidate();
                        }
                    }
                    // Each entry is inserted at the target's current index, which moves the target
                    // right, so new items keep their list order ahead of it. Example: target at 3,
                    // entries F1 and F2; F1 goes to 3 and the target to 4, then F2 goes to 4,
                    // giving F1, F2, target.
                    for (int i = 0; i < oPomocna.Count; i++)
                    {
                        int index = mojflp.Controls.GetChildIndex(mojobjekat);
                        // iBrojac rises once per entry, including entries that end up not added,
                        // and gives each new object the name Objekat plus that number.
                        iBrojac = iBrojac + 1;
                        DMVFile oPomocnaj = oPomocna[i];
                        DisplejObjekat poDO = null;
                        // Non-font entries are built only on a non-font target and font entries
                        // only on a font target, further down; a mixed pair adds nothing.
                        if (oPomocnaj.elementType() != "Font" & mojobjekat.TipElementa != "Font")
                        {
                            poDO = new DisplejObjekat();
                            poDO.Name = "Objekat" + iBrojac.ToString();
                            poDO.AllowDrop = true;
                            poDO.form1 = this;
                            // Ime.Text is set twice; the FileName assigned below is the value that
                            // stays.
                            poDO.Ime.Text = oPomocnaj.pb.Text;
                            poDO.TipElementa = oPomocnaj.elementType();
                            poDO.Ime.Text = oPomocnaj.FileName;
                            poDO.FileType = oPomocnaj.FileType;
                            // The object and each of its child controls get the same click,
                            // double-click and move handlers, so a click on any part reaches them;
                            // DragEnter and DragDrop make the new object a drop target handled by
                            // this method.
                            poDO.MouseClick += displejobjekat_MouseClick;
                            poDO.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                            poDO.MouseMove += displejobjekat_MouseMove;
                            poDO.Slika.MouseClick += displejobjekat_MouseClick;
                            poDO.Ime.MouseClick += displejobjekat_MouseClick;
                            poDO.lblText.MouseClick += displejobjekat_MouseClick;
                            poDO.panelPodloga.MouseClick += displejobjekat_MouseClick;
                            poDO.Slika.MouseMove += displejobjekat_MouseMove;
                            poDO.Ime.MouseMove += displejobjekat_MouseMove;
                            poDO.lblText.MouseMove += displejobjekat_MouseMove;
                            poDO.panelPodloga.MouseMove += displejobjekat_MouseMove;

                            poDO.Slika.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                            poDO.Ime.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                            poDO.lblText.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                            poDO.panelPodloga.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                            poDO.DragEnter += displejobjekat_DragEnter;
                            poDO.DragDrop += displejobjekat_DragDrop;
                            // Animations, pictures and transitions are added only when the panel's
                            // tab page belongs to tabControlTimeline; otherwise poDO is built but
                            // never added and no label follows.
                            if (poDO.TipElementa == "Animacija")
                            {
                                TabPage tt = (TabPage)mojflp.Parent;
                                if (tabControlTimeline == (TabControlReorder)tt.Parent)
                                {
                                    poDO.ContextMenuStrip = cmsDO;
                                    poDO.MediaFile = oPomocnaj.Path;
                                    poDO.IndeksMedija = oPomocnaj.Index;
                                    poDO.FrameRate = 1;
                                    // The file is read in full, and the first two parameter bytes
                                    // give the frame count, high byte first. Example: bytes 1 and
                                    // 44 give 44 + 1 * 256 = 300 frames.
                                    byte[] arrMovieParams = DMVFile.getFileParamsFromFile(File.ReadAllBytes(oPomocnaj.Path));
                                    int FrameCount = arrMovieParams[1] + arrMovieParams[0] * 256;
                                    poDO.BrFrejmova = FrameCount;
                                    // The duration text comes from Freeze, the frame count, a
                                    // FrameRate of 1 set above, and Loop.
                                    poDO.lblText.Text = TrajanjeAnimPrelaza(poDO.Freeze, poDO.BrFrejmova, poDO.FrameRate, poDO.Loop) + " s";


                                    // Every buffered item is repainted and the buffer emptied, so
                                    // the new object becomes its only entry.
                                    for (int l = 0; l < CopyBufferTimeline.Count; l++)
                                    {
                                        {
                                            CopyBufferTimeline[l].Invalidate();
                                        }
                                    }
                                    CopyBufferTimeline.Clear();
                                    DodajDisplejObjekatuCopyBafer(poDO);
                                    // The object has to be in the collection before SetChildIndex
                                    // can place it; index puts it just before the target.
                                    mojflp.Controls.Add(poDO);
                                    mojflp.Controls.SetChildIndex(poDO, index);
                                    // Animations get icon 0 of IListTipMedija; pictures get 1,
                                    // fonts 2 and transitions 3.
                                    poDO.pbTipMedija.BackgroundImage = poDO.IListTipMedija.Images[0];

                                    Image slika = DMVFile.generateFileImage(poDO.MediaFile, poDO.FileType);
                                    {
                                        poDO.Slika.SizeMode = PictureBoxSizeMode.Zoom;
                                        poDO.Slika.Image = slika;
                                    }
                                    bPripremiZaAzuriranje = true;
                                    // The new object becomes POTimeline, so a later drop of
                                    // existing items onto it moves nothing.
                                    POTimeline = poDO;
                                }
                            }
                            // Pictures follow the same tab check and copy-buffer steps as
                            // animations, but get their image from a file loader instead of
                            // generateFileImage.
                            if (poDO.TipElementa == "Slika")
                            {
                                TabPage tt = (TabPage)mojflp.Parent;
                                if (tabControlTimeline == (TabControlReorder)tt.Parent)
                                {
                                    poDO.ContextMenuStrip = cmsDO;
                                    poDO.MediaFile = oPomocnaj.Path;
                                    poDO.IndeksMedija = oPomocnaj.Index;
                                    // A new picture starts with a Freeze of 10, which feeds its
                                    // duration text.
                                    poDO.Freeze = 10;
                                    poDO.lblText.Text = TrajanjeSlike(poDO.Freeze, poDO.Loop) + " s";
                                    poDO.pbTipMedija.BackgroundImage = poDO.IListTipMedija.Images[1];
                                    Image pomgrafika = null;
                                    
                                    // Legacy file types are loaded by SlikaKon, all others by
                                    // SlikaKon_v2 with the file type.
                                    if(DMVFile.isLegacyFileType(poDO.FileType))
                                        pomgrafika = SlikaKon(poDO.MediaFile);
                                    else
                                        pomgrafika = SlikaKon_v2(poDO.MediaFile, poDO.FileType);
                                    // When bIzmeniDimenzijeAnimacijePrelazi is set, the picture is
                                    // redrawn at the display size divided (bUmanji) or multiplied
                                    // by iDeliteljAnimacijePrelazi + 1; the + 1 keeps a field
                                    // value of 0 from becoming a divisor of 0.
                                    if (bIzmeniDimenzijeAnimacijePrelazi)
                                    {
                                        Bitmap muvanjeFormeSlike = (Bitmap)pomgrafika;
                                        if (bUmanji)
                                        {
                                            // Example: a display 128 wide with
                                            // iDeliteljAnimacijePrelazi of 1 gives 128 / 2 = 64; a
                                            // result of 0 is raised to 1, since a Bitmap needs a
                                            // positive size.
                                            int width = iSirinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                                            int height = iVisinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                                            if (width == 0)
                                            {
                                                width = 1;
                                            }
                                            if (height == 0)
                                            {
                                                height = 1;
                                            }
                                            Bitmap dstImage = new Bitmap(width, height);
                                            Graphics gfx = Graphics.FromImage(dstImage);

                                            var srcRect = new Rectangle(0, 0, muvanjeFormeSlike.Width, muvanjeFormeSlike.Height);
                                            var dstRect = new Rectangle(0, 0, dstImage.Width, dstImage.Height);
                                            // Nearest-neighbour sampling copies whole pixels
                                            // without blending; the full source is stretched over
                                            // the full target, so the aspect ratio follows the
                                            // display size, not the picture.
                                            gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

                                            gfx.DrawImage(muvanjeFormeSlike, dstRect, srcRect, GraphicsUnit.Pixel);
                                            muvanjeFormeSlike = dstImage;
                                        }
                                        else
                                        {
                                            // Example: a display 32 high with
                                            // iDeliteljAnimacijePrelazi of 2 gives 32 * 3 = 96.
                                            int width = iSirinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                                            int height = iVisinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                                            if (width == 0)
                                            {
                                                width = 1;
                                            }
                                            if (height == 0)
                                            {
                                                height = 1;
                                            }
                                            Bitmap dstImage = new Bitmap(width, height);
                                            Graphics gfx = Graphics.FromImage(dstImage);

                                            var srcRect = new Rectangle(0, 0, muvanjeFormeSlike.Width, muvanjeFormeSlike.Height);
                                            var dstRect = new Rectangle(0, 0, dstImage.Width, dstImage.Height);
                                            gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

                                            gfx.DrawImage(muvanjeFormeSlike, dstRect, srcRect, GraphicsUnit.Pixel);
                                            muvanjeFormeSlike = dstImage;
                                        }
                                        poDO.Slika.BackgroundImage = muvanjeFormeSlike;
                                    }
                                    else
                                    {
                                        poDO.Slika.BackgroundImage = pomgrafika;
                                    }
                                    // As for animations, the copy buffer is emptied and the
                                    // picture becomes its only entry; this path sets
                                    // bPripremiZaAzuriranje but not bSaveProject.
                                    for (int k = 0; k < CopyBufferTimeline.Count; k++)
                                    {
                                            CopyBufferTimeline[k].Invalidate();
                                    }
                                    CopyBufferTimeline.Clear();
                                    DodajDisplejObjekatuCopyBafer(poDO);
                                    mojflp.Controls.Add(poDO);
                                    mojflp.Controls.SetChildIndex(poDO, index);
                                    bPripremiZaAzuriranje = true;
                                    POTimeline = poDO;
                                }
                            }
                            if (poDO.TipElementa == "Prelaz")
                            {
                                TabPage tt = (TabPage)mojflp.Parent;
                                
                                if (tabControlTimeline == (TabControlReorder)tt.Parent)
                                {
                                    poDO.ContextMenuStrip = cmsDO;
                                    // PrethodnikK is the control now at index, which is the drop
                                    // target itself, since nothing has been inserted for this
                                    // entry yet.
                                    DisplejObjekat PrethodnikK = (DisplejObjekat)mojflp.Controls[index];
                                    poDO.MediaFile = oPomocnaj.Path;
                                    poDO.IndeksMedija = oPomocnaj.Index;
                                    poDO.FrameRate = 1;
                                    // The frame count is read from the file as for animations,
                                    // before it is known whether the transition will be inserted.
                                    byte[] arrMovieParams = DMVFile.getFileParamsFromFile(File.ReadAllBytes(poDO.MediaFile));
                                    int FrameCount = arrMovieParams[1] + arrMovieParams[0] * 256;
                                    poDO.BrFrejmova = FrameCount;
                                    
                                    // A negative IndeksMedija gives a duration built with 0 frames
                                    // and the fallback background image 5 of ilSlike.
                                    if (poDO.IndeksMedija >= 0)
                                    {
                                        poDO.lblText.Text = TrajanjeAnimPrelaza(poDO.Freeze, poDO.BrFrejmova, poDO.FrameRate, poDO.Loop) + " s";
                                    }
                                    else
                                    {
                                        poDO.lblText.Text = TrajanjeAnimPrelaza(poDO.Freeze, 0, poDO.FrameRate, poDO.Loop) + " s";
                                        poDO.Slika.BackgroundImage = ilSlike.Images[5];
                                    }
                                    // For every transition, generateFileImage then sets
                                    // Slika.Image, which a PictureBox draws over the background
                                    // image.
                                    Image slika = DMVFile.generateFileImage(poDO.MediaFile, poDO.FileType);
                                    {
                                        poDO.Slika.SizeMode = PictureBoxSizeMode.Zoom;
                                        poDO.Slika.Image = slika;
                                    }
                                    poDO.pbTipMedija.BackgroundImage = poDO.IListTipMedija.Images[3];
                                    // A transition goes in only if neither the target nor the item
                                    // before it is a transition, so this path never puts two
                                    // transitions side by side; when it is refused nothing is
                                    // added and no label follows.
                                    if (PrethodnikK.TipElementa != "Prelaz")
                                    {
                                        // At index 0 there is no item before the target, so only
                                        // the target itself is checked.
                                        if (index > 0)
                                        {
                                            DisplejObjekat PrethodnoAnimacija = (DisplejObjekat)mojflp.Controls[index - 1];
                                            if (PrethodnoAnimacija.TipElementa != "Prelaz")
                                            {
                                                for (int k = 0; k < CopyBufferTimeline.Count; k++)
                                                {
                                                        CopyBufferTimeline[k].Invalidate();
                                                }
                                                CopyBufferTimeline.Clear();
                                                DodajDisplejObjekatuCopyBafer(poDO);
                                                mojflp.Controls.Add(poDO);
                                                mojflp.Controls.SetChildIndex(poDO, index);
                                                bSaveProject = true;
                                                bPripremiZaAzuriranje = true;
                                                POTimeline = poDO;
                                            }

                                        }
                                        else
                                        {
                                            for (int k = 0; k < CopyBufferTimeline.Count; k++)
                                            {
                                                    CopyBufferTimeline[k].Invalidate();
                                            }
                                            CopyBufferTimeline.Clear();
                                            DodajDisplejObjekatuCopyBafer(poDO);
                                            mojflp.Controls.Add(poDO);
                                            mojflp.Controls.SetChildIndex(poDO, index);
                                            bSaveProject = true;
                                            bPripremiZaAzuriranje = true;
                                            POTimeline = poDO;
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            if (oPomocnaj.elementType() == "Font" & mojobjekat.TipElementa == "Font")
                            {
                                poDO = new DisplejObjekat();
                                poDO.Name = "Objekat" + iBrojac.ToString();
                                poDO.AllowDrop = true;
                                poDO.form1 = this;
                                // The name comes from lbName rather than FileName, and no
                                // MediaFile is set; FontFile holds the path instead.
                                poDO.Ime.Text = oPomocnaj.lbName.Text;
                                poDO.MouseClick += displejobjekat_MouseClick;
                                poDO.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                                poDO.MouseMove += displejobjekat_MouseMove;
                                poDO.Slika.MouseClick += displejobjekat_MouseClick;
                                poDO.Ime.MouseClick += displejobjekat_MouseClick;
                                poDO.lblText.MouseClick += displejobjekat_MouseClick;
                                poDO.panelPodloga.MouseClick += displejobjekat_MouseClick;
                                poDO.Slika.MouseMove += displejobjekat_MouseMove;
                                poDO.Ime.MouseMove += displejobjekat_MouseMove;
                                poDO.lblText.MouseMove += displejobjekat_MouseMove;
                                poDO.panelPodloga.MouseMove += displejobjekat_MouseMove;

                                poDO.Slika.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                                poDO.Ime.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                                poDO.lblText.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                                poDO.panelPodloga.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                                poDO.DragEnter += displejobjekat_DragEnter;
                                poDO.DragDrop += displejobjekat_DragDrop;

                                poDO.TipElementa = oPomocnaj.elementType();
                                // Fonts get cmsFont instead of cmsDO and the fixed image 0 of
                                // ilSlike.
                                poDO.ContextMenuStrip = cmsFont;
                                poDO.Slika.BackgroundImage = ilSlike.Images[0];
                                poDO.pbTipMedija.BackgroundImage = poDO.IListTipMedija.Images[2];
                                poDO.FontFile = oPomocnaj.Path;
                                poDO.lblText.Text = "";
                                bool bDodajFont = true;
                                // Without bWideFonts, a font wider than 8 is refused with a
                                // warning, except a width of exactly 128. Example: 8 and 128 pass,
                                // 16 is refused.
                                if (!bWideFonts)
                                {
                                    // The path passed to OdrediSirinuFonta is
                                    // sPutanjaFontoviLegacy joined to FontFile by plain string
                                    // concatenation.
                                    int iSirinaFonta = OdrediSirinuFonta(sPutanjaFontoviLegacy + poDO.FontFile);
                                    if (iSirinaFonta > 8 & iSirinaFonta != 128)
                                    {
                                        bDodajFont = false;
                                        MessageBox.Show(sWideFontsNotSupportedbyDisplay, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                                if (bDodajFont)
                                {
                                    bool bDozvoliFontZaContent = true;

                                    if (bDozvoliFontZaContent)
                                    {
                                        mojflp.Controls.Add(poDO);
                                        mojflp.Controls.SetChildIndex(poDO, index);
                                        bSaveProject = true;
                                        bPripremiZaAzuriranje = true;
                                        // The font becomes POFonts, which a later drop compares
                                        // against before repainting a Font target.
                                        POFonts = poDO;
                                    }
                                }
                            }
                        }
                        // Runs once per inserted entry, and the flag is cleared afterwards so the
                        // next entry starts unset; OtvoriProperties is called with the newly
                        // inserted object.
                        if (bPripremiZaAzuriranje)
                        {
                            // The label, added last, goes where the object was put.
                            UbaciLabeluNaVremenskuLiniju(poDO);
                            flpDisplejVremenskaLinija.Controls.SetChildIndex(flpDisplejVremenskaLinija.Controls[flpDisplejVremenskaLinija.Controls.Count - 1], index);
                            OtvoriProperties(poDO);
                            bPripremiZaAzuriranje = false;
                        }
                    }
                }
            }
            UkljuciMainLoop();
        }
        #region ADDREMOVELIST
        /// <summary>
        /// Adds a list tab, plus a matching sequencer tab in sequencer mode, while the main loop is
        /// paused.
        /// </summary>
        private void tsAddNewList_Click(object sender, EventArgs e)
        {
            // The limit comes from iMaximumNumberOfLists. Example: with 32, a counter of 30 still
            // adds and reaches 31, while at 31 the message is shown instead.
            if (iBrojacListi < iMaximumNumberOfLists - 1)
            {
                UgasiMainLoop();
                DodajListu();
                // Adding the sequencer tab in the same step keeps tab indexes equal in both
                // controls, which tsRemoveList_Click relies on.
                if (bSekvencerMod)
                {
                    DodajSekvencerListu();
                }
                UkljuciMainLoop();
            }
            else
            {
                MessageBox.Show("Maximum number of list is 32", "Maximum number excideed", MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Builds a tab page holding a FlowLayoutPanel that accepts drops and shows the items of
        /// one list.
        /// </summary>
        private void DodajListu()
        {
            // The counter rises before naming, so the page and panel are named tb and flp with the
            // new number; DodajSekvencerListu reuses that number and so has to run after this
            // method.
            iBrojacListi++;
            TabPage tp = new TabPage(sListName);
            tp.BackColor = System.Drawing.Color.Transparent;
            tp.AllowDrop = true;
            tp.Location = new System.Drawing.Point(4, 22);
            tp.Name = "tb" + iBrojacListi.ToString();
            tp.Padding = new System.Windows.Forms.Padding(3);
            tp.Size = new System.Drawing.Size(973, 157);
            tp.TabIndex = 0;
            tp.UseVisualStyleBackColor = true;
            tp.Text = sListName;
            FlowLayoutPanel fb = new FlowLayoutPanel();
            {
                fb.BackColor = System.Drawing.Color.Transparent;
                fb.AllowDrop = true;
                fb.AutoScroll = true;
                fb.AutoSize = false;
                fb.Dock = System.Windows.Forms.DockStyle.Fill;
                fb.Location = new System.Drawing.Point(3, 3);
                fb.Name = "flp" + iBrojacListi.ToString();
                fb.Size = new System.Drawing.Size(967, 151);
                // WrapContents off with AutoScroll on keeps items in one scrolling row, so control
                // order in the panel is the list order that the drop handler works on.
                fb.WrapContents = false;
                // Drops on the empty part of the panel go to the panelDestinationSignal handlers,
                // while drops on items go to displejobjekat_DragDrop.
                fb.MouseDown += panelDestinationSignal_MouseDown;
                fb.DragDrop += panelDestinationSignal_DragDrop;
                fb.DragEnter += panelDestinationSignal_DragEnter;
                fb.Paint += flp_Paint;
                fb.ContextMenuStrip = cmsFLP;
            }
            tp.Controls.Add(fb);
            // The tab change is marshalled to the UI thread when the caller is on another thread;
            // either way the new tab ends up selected.
            if (tabControlTimeline.InvokeRequired)
            {
                tabControlTimeline.Invoke((MethodInvoker)(() =>
                {
                    tabControlTimeline.TabPages.Add(tp);
                    tabControlTimeline.SelectedIndex = tabControlTimeline.TabPages.Count - 1;
                }));
            }
            else
            {
                tabControlTimeline.TabPages.Add(tp);
                tabControlTimeline.SelectedIndex = tabControlTimeline.TabPages.Count - 1;
            }
        }
        /// <summary>
        /// Builds the same page and panel for tabControlSekvencer without changing iBrojacListi and
        /// without an Invoke check, so it has to run on the UI thread.
        /// </summary>
        private void DodajSekvencerListu()
        {
            TabPage tp = new TabPage(sListName);
            tp.BackColor = System.Drawing.Color.Transparent;
            tp.AllowDrop = true;
            tp.Location = new System.Drawing.Point(4, 22);
            tp.Name = "tb" + iBrojacListi.ToString();
            tp.Padding = new System.Windows.Forms.Padding(3);
            tp.Size = new System.Drawing.Size(973, 157);
            tp.TabIndex = 0;
            tp.Text = sListName;
            tp.UseVisualStyleBackColor = true;
            FlowLayoutPanel fb = new FlowLayoutPanel();
            {
                fb.BackColor = System.Drawing.Color.Transparent;
                fb.AllowDrop = true;
                fb.AutoScroll = true;
                fb.AutoSize = false;
                fb.Dock = System.Windows.Forms.DockStyle.Fill;
                fb.Location = new System.Drawing.Point(3, 3);
                fb.Name = "flp" + iBrojacListi.ToString();
                fb.Size = new System.Drawing.Size(967, 151);
                fb.WrapContents = false;
                fb.MouseDown += panelDestinationSignal_MouseDown;
                fb.DragDrop += panelDestinationSignal_DragDrop;
                fb.DragEnter += panelDestinationSignal_DragEnter;
                fb.Paint += flp_Paint;
                fb.ContextMenuStrip = cmsFLP;
            }
            tp.Controls.Add(fb);

            tabControlSekvencer.TabPages.Add(tp);
            tabControlSekvencer.SelectedIndex = tabControlSekvencer.TabPages.Count - 1;

        }
        /// <summary>
        /// Removes the selected list tab; the first tab, index 0, is never removed, and nothing
        /// happens while iBrojacListi is 0.
        /// </summary>
        private void tsRemoveList_Click(object sender, EventArgs e)
        {
            if (iBrojacListi > 0 & tabControlTimeline.SelectedIndex != 0)
            {
                UgasiMainLoop();
                int i = tabControlTimeline.SelectedIndex;
                tabControlTimeline.TabPages.RemoveAt(i);

                if (bSekvencerMod)
                {
                    // The sequencer tab at the same index is removed, which assumes both controls
                    // hold their tabs in the same order.
                    tabControlSekvencer.TabPages.RemoveAt(i);
                    tabControlSekvencer.SelectedIndex = tabControlSekvencer.TabPages.Count - 1;
                }
                iBrojacListi--;
                // After removal the last tab is selected, and the previous and new selected
                // indexes are stored in TimeLineSelectedIndexStari and TimeLineSelectedIndex.
                tabControlTimeline.SelectedIndex = tabControlTimeline.TabPages.Count - 1;
                TimeLineSelectedIndexStari = TimeLineSelectedIndex;
                TimeLineSelectedIndex = tabControlTimeline.SelectedIndex;
                UkljuciMainLoop();
            }
        }
        #endregion
        #region context meni
        public void PrikaziAnimacije()
        {
        }
        public void PrikaziPrelaze()
        {
        }
        private void PrikaziTekstove()
        {
        }

        public void PrikaziFontove()
        {
        }

        public void PrikaziDinamickePanele()
        {
        }

        public void PrikaziSekvencerEfekte()
        {
        }
        
        #endregion
        /// <summary>
        /// Saves state on close: the last-folder setting, the sequencer, display and color
        /// configuration, and the MRU list in the registry.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            TimeEndPeriod(1);
            // Zadnjifolder is set to the Personal special folder, whatever folder was used during
            // the session.
            Settings.Default.Zadnjifolder = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Settings.Default.Save();
            WriteSequencerConfiguration();
            WriteDisplaysConfiguration();
            UpisiDisplayColorType();
            // CreateSubKey opens the key or creates it, and delSubkey records the menu choice as 1
            // or 0.
            RegistryKey r = Registry.CurrentUser.CreateSubKey(mruRegKey);
            if (r != null)
            {
                r.SetValue("delSubkey", menuClearRegistryOnExit.Checked ? 1 : 0);
                r.Close();
            }
            // The list is written first, so that clearing on exit deletes it.
            mruMenu.SaveToRegistry();
            // Only the MRU subkey is deleted; the key holding delSubkey stays.
            if (menuClearRegistryOnExit.Checked)
            {
                r = Registry.CurrentUser;
                // Passing false means a missing MRU key raises no error.
                r.DeleteSubKey(@mruRegKey + "\\MRU", false);
            }
        }
    }


}
