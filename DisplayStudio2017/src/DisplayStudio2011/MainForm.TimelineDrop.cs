/*
 * Handles drops onto timeline, sequencer and font items, and adds new timeline lists. A drop
 * carries one of two payload formats. A list of DisplejObjekat reorders items already in the
 * target FlowLayoutPanel. A list of LibraryObjekat creates new DisplejObjekat items from library
 * entries and inserts them before the target. Both paths read and update shared form state: the
 * copy buffers, the last drag-entered items, POTimeline/POFonts, the sourceindex field, iBrojac
 * and bSaveProject. UgasiMainLoop and UkljuciMainLoop bracket the drop handler and the add-list
 * handler, so the main loop is stopped while controls are rearranged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security;
using gma.System.Windows;
using System.Security.Principal;
using DexterLib;
using AviFile;



using gma.System.Windows;

using Gif.Components;

using JockerSoft.Media;

using ExpEvalTest;

namespace DisplayStudio2011
{
    /// <summary>
    /// Glavna forma za editovanje medija.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Drop handler wired to every DisplejObjekat, including those created below. sender is the
        /// item dropped onto, and its Parent must be a FlowLayoutPanel for the cast to succeed. The
        /// target's TipElementa chooses between reordering in a timeline or sequencer list and
        /// reordering in the font panel.
        /// </summary>
        private void displejobjekat_DragDrop(object sender, DragEventArgs e)
        {
            // Stops the main loop before any control is moved or added. The matching
            // UkljuciMainLoop call is the last statement of this method.
            UgasiMainLoop();
            DisplejObjekat po = (DisplejObjekat)sender;
            FlowLayoutPanel flp = (FlowLayoutPanel)po.Parent;

            // Payload from dragging existing timeline items, identified by its format name string.
            // It is read with autoConvert false, so only data stored under exactly this name
            // matches.
            if (e.Data.GetDataPresent(
            "System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)"))
            {
                List<DisplejObjekat> opl = (List<DisplejObjekat>)e.Data.GetData(
                    "System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)", false);
               
                // Clears the drop-target highlight on po unless po is part of the current
                // selection (copy buffer), in which case it keeps its look.
                if (po.TipElementa != "Font")
                {
                    
                    if (!DisplejObjekatPostojiuCopyBaferu(po)) { po.Invalidate(); }

                    // Drops the second of any two adjacent "Prelaz" items in the dragged list, so
                    // a pair of transitions is not moved as a block. Example: [Slika, Prelaz,
                    // Prelaz, Slika] becomes [Slika, Prelaz, Slika]. The list shrinks during the
                    // loop, and opl.Count is re-read on each pass.
                    for (int j = 0; j < opl.Count - 1; j++)
                    {
                        if (opl[j].TipElementa == "Prelaz" && opl[j + 1].TipElementa == "Prelaz")
                        {
                            opl.Remove(opl[j + 1]);
                        }
                    }
                }
                else
                {
                    // In the font panel, a target that is the current font selection (POFonts) is
                    // not repainted.
                    if (POFonts != po)
                    {
                        po.Invalidate();
                    }
                }

                // Repaints the item that last received DragEnter so its hover highlight goes away.
                // This is skipped when that item is the drop target itself or is still in the copy
                // buffer.
                if (DOPredhodniDragEnter!= null)
                {
                    if (DOPredhodniDragEnter != po && !DisplejObjekatPostojiuCopyBaferu(DOPredhodniDragEnter))
                    {
                        DOPredhodniDragEnter.Invalidate();
                    }
                }
               
                if (po.TipElementa != "Font")//u timeline
                {
                    // Dropping onto POTimeline moves nothing; the target and dragged item are
                    // treated as the same.
                    if (po != POTimeline)//ako nije sam sebi uradi move
                    {
                        // destinacija is the target's index, read once before the loop. Every
                        // dragged item is placed relative to this index.
                        int destinacija = flp.Controls.IndexOf(po);
                        for (int i = 0; i < opl.Count; i++)
                        {
                            DisplejObjekat sourceobjekat = opl[i];
                            // sourceindex is a form field, not a local, so it keeps the last
                            // dragged item's index after the handler returns. It is -1 when the
                            // dragged item is not in this panel.
                            sourceindex = flp.Controls.IndexOf(sourceobjekat);
                            if (sourceobjekat.TipElementa == "Prelaz")
                            {
                                // Dropping a transition onto a transition swaps the two. The
                                // source goes to the target's index and the target goes to the
                                // source's old index. Each move is preceded by the matching
                                // timeline label update, which keeps the labels in step with
                                // control order.
                                if (po.TipElementa == "Prelaz")//zameni nad prelazima
                                {
                                    IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat,destinacija);
                                    flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                    IzmeniPozicijuLabeleNaVremenskojLiniji(po, sourceindex);
                                    flp.Controls.SetChildIndex(po, sourceindex);
                                    bSaveProject = true;
                                }
                                else if (destinacija > 0)
                                {
                                    // The target is neither first nor last. The drop is accepted
                                    // only if the item before the target is not a "Prelaz" and the
                                    // source is not already sitting right before the target.
                                    if (destinacija < flp.Controls.Count - 1)//izmedju 2 nesta
                                    {
                                        // The item just before the target.
                                        DisplejObjekat destinacijaprethodnaobjekat = (DisplejObjekat)flp.Controls[destinacija - 1];
                                        if (destinacijaprethodnaobjekat.TipElementa != "Prelaz" & sourceindex != destinacija - 1)
                                        {
                                            // SetChildIndex removes the source first and then
                                            // inserts it. When the source lies before the target,
                                            // that removal shifts the target down one place, so
                                            // destinacija - 1 is used. Example: source at 1,
                                            // target at 4 → after removal the target is at 3, the
                                            // source is inserted at 3, and the target ends at 4.
                                            // When the source lies after the target (source 6,
                                            // target 4), it is inserted at 4. Either way the
                                            // source ends directly before the target.
                                            if (sourceindex < destinacija)
                                            {
                                                IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat,destinacija - 1);
                                                flp.Controls.SetChildIndex(sourceobjekat, destinacija - 1);
                                            }
                                            else
                                            {
                                                IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                                flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                            }
                                            bSaveProject = true;
                                        }
                                    }
                                    else //na kraj
                                    {
                                        // The target is the last control, so the source can only
                                        // come from before it. It is inserted at destinacija - 1,
                                        // which puts it just ahead of the target, unless a
                                        // "Prelaz" already occupies that spot.
                                        DisplejObjekat destinacijaprethodnaobjekat = (DisplejObjekat)flp.Controls[destinacija - 1];
                                        if (destinacijaprethodnaobjekat.TipElementa != "Prelaz")
                                        {
                                            IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija - 1);
                                            flp.Controls.SetChildIndex(sourceobjekat, destinacija - 1);
                                            bSaveProject = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // A target at index 0 puts the transition at the very start
                                    // with no neighbour check.
                                    IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                    flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                    bSaveProject = true;
                                }
                            }
                            else if (sourceobjekat.TipElementa != "SekvencerEfekat")
                            {
                                // Media items (anything not "Prelaz" or "SekvencerEfekat"). Each
                                // branch looks at the "Prelaz" neighbours the source leaves behind
                                // and removes those that would otherwise sit at an edge or next to
                                // another transition.
                                if (sourceindex ==  0)//nije zamena
                                {
                                    // When the source is first, the item after it is checked. A
                                    // "Prelaz" there would become the first item once the source
                                    // moves, so it is removed before the move.
                                    if (flp.Controls.Count > 1)
                                    {
                                        // Despite the variable name, this is the item following
                                        // the source (index 1).
                                        DisplejObjekat destinacijaprethodnaobjekat = (DisplejObjekat)flp.Controls[sourceindex + 1];
                                        if (!(destinacijaprethodnaobjekat.TipElementa == "Prelaz"))
                                        {
                                            IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                            flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                            bSaveProject = true;
                                        }
                                        else
                                        {
                                            // The transition is removed before the move.
                                            // destinacija still holds the index read before that
                                            // removal.
                                            flp.Controls.Remove(destinacijaprethodnaobjekat);
                                            IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                            flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                            bSaveProject = true;
                                        }
                                    }
                                    else
                                    {
                                        // With a single control, index sourceindex is the source
                                        // item itself, and this branch is where the source gets
                                        // moved.
                                        DisplejObjekat destinacijaprethodnaobjekat = (DisplejObjekat)flp.Controls[sourceindex];//ako samo 1 prelaz u nizu
                                        if (!(destinacijaprethodnaobjekat.TipElementa == "Prelaz"))
                                        {
                                            IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                            flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                            bSaveProject = true;
                                        }
                                        else
                                        {
                                            flp.Controls.Remove(destinacijaprethodnaobjekat);
                                            IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                            flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                            bSaveProject = true;
                                        }
                                    }
                                }
                                else if (sourceindex == flp.Controls.Count -1)
                                {
                                    // When the source is last, the item before it is checked. A
                                    // "Prelaz" there would end the list once the source leaves, so
                                    // it is removed.
                                    DisplejObjekat destinacijaprethodnaobjekat = (DisplejObjekat)flp.Controls[sourceindex - 1];//ako samo 1 prelaz u nizu
                                    if (!(destinacijaprethodnaobjekat.TipElementa == "Prelaz"))
                                    {
                                        IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                        flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                        bSaveProject = true;
                                    }
                                    else
                                    {
                                        flp.Controls.Remove(destinacijaprethodnaobjekat);
                                        IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                        flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                        bSaveProject = true;
                                    }
                                }
                                else if (sourceindex > 0) //zamena 2 medija
                                {
                                    // For a source in the middle, both neighbours are read. Index
                                    // sourceindex + 1 exists because the last position was handled
                                    // above.
                                    DisplejObjekat destinacijaprethodnaobjekat = (DisplejObjekat)flp.Controls[sourceindex - 1];
                                    DisplejObjekat destinacijasledecaObjekat = (DisplejObjekat)flp.Controls[sourceindex + 1];
                                    // Neighbours are removed only when both are "Prelaz". Moving
                                    // the source would otherwise leave two transitions side by
                                    // side. With only one transition neighbour, the source is
                                    // simply moved.
                                    if (!(destinacijaprethodnaobjekat.TipElementa == "Prelaz" & destinacijasledecaObjekat.TipElementa == "Prelaz"))//ako je source uklonjen
                                    {
                                        IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                        flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                        bSaveProject = true;
                                    }
                                    else//ako uklonimo source
                                    {
                                        // Both neighbouring transitions are removed, not just one,
                                        // before the source is moved.
                                        flp.Controls.Remove(destinacijaprethodnaobjekat);
                                        flp.Controls.Remove(destinacijasledecaObjekat);
                                        IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                                        flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                        bSaveProject = true;
                                    }
                                }
                            }
                            else//SekvencerEfekat
                            {
                                // Sequencer items are moved with no neighbour rules. Their label
                                // goes on the sequencer timeline instead of the main one.
                                IzmeniPozicijuLabeleNaSekvencerVremenskojLiniji(sourceobjekat, destinacija);
                                flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                                bSaveProject = true;
                            }
                            // Repaints the last drag-entered item after each moved item. It is
                            // called here without the null check used above.
                            DOPredhodniDragEnter.Invalidate();
                        }
                    }
                }
                else//font
                {
                    // In the font panel, each dragged font is moved straight to the target's
                    // index. Font order matters because text items list fonts in flpFonts order.
                    int destinacija = flp.Controls.IndexOf(po);
                    for (int i = 0; i < opl.Count; i++)
                    {
                        DisplejObjekat sourceobjekat = opl[i];
                        sourceindex = flp.Controls.IndexOf(sourceobjekat);
                        IzmeniPozicijuLabeleNaVremenskojLiniji(sourceobjekat, destinacija);
                        flp.Controls.SetChildIndex(sourceobjekat, destinacija);
                        bSaveProject = true;

                    }
                }
            }
            else if (e.Data.GetDataPresent(
            "System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)"))
            {
                // Payload from dragging library entries. Each entry becomes a new DisplejObjekat
                // inserted before the drop target.
                List<LibraryObjekat> ilbs = (List<LibraryObjekat>)e.Data.GetData(
                    "System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)", false);

                // Set when an item is inserted during the current iteration. It gates adding the
                // timeline label and opening properties for that item.
                bool bDodajUCopyBafer = false;
                // A drop that starts with a "Prelaz" keeps only the first entry, in both the
                // payload and the library copy buffer, so one transition is inserted per drop.
                if (ilbs.Count >0 & ilbs[0].TipElementa == "Prelaz")
                {
                    ilbs.RemoveRange(1, ilbs.Count - 1);//micanje svega sem onoga sto je poslednji selektovan
                    CopyBufferLibrary.RemoveRange(1, CopyBufferLibrary.Count - 1);//micanje svega sem onoga sto je poslednji selektovan
                }

                // Restores the default white background and black text on the library item last
                // hovered, unless it is part of the library selection.
                if (LOPredhodniDragEnter != null)
                {
                    if (!DisplejObjekatPostojiuCopyBaferu(LOPredhodniDragEnter))
                    {
                        LOPredhodniDragEnter.Labela.BackColor = Color.White;
                        LOPredhodniDragEnter.Labela.ForeColor = Color.Black;
                        LOPredhodniDragEnter.Invalidate();
                    }
                }

                // The target's index is re-read on every pass because each insertion pushes po one
                // place right. Example: po at 2 → A inserted at 2, po moves to 3 → B inserted at
                // 3, giving A, B, po in payload order.
                for (int i = 0; i < ilbs.Count; i++)
                {
                    int destinacija = flp.Controls.GetChildIndex(po);
                    // The running counter gives each new control a distinct name, "Objekat"
                    // followed by the counter.
                    iBrojac++;
                    LibraryObjekat ilb = ilbs[i];
                    // Stays null when the library entry and the target do not match. Entries that
                    // are a font dropped on a non-font target, or a non-font dropped on a font
                    // target, create nothing.
                    DisplejObjekat dispobject =null;
                    // Builds the timeline item. The same click, double-click and move handlers are
                    // attached to the item and to its child controls Slika, Ime, Trajanje and
                    // panelPodloga, so a click anywhere on it reaches the same handler. DragEnter
                    // and DragDrop are attached too, so the new item can itself be a drop target
                    // for this method.
                    if(ilb.TipElementa != "Font" & po.TipElementa != "Font")//inicijalizacija Display Objekta u TimeLineu
                    {
                        dispobject = new DisplejObjekat();
                        dispobject.Name = "Objekat" + iBrojac;
                        dispobject.AllowDrop = true;
                        dispobject.form1 = this;
                        dispobject.Ime.Text = ilb.Labela.Text;
                        dispobject.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.Slika.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.Ime.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.Trajanje.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.panelPodloga.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.Slika.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.Ime.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.Trajanje.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.panelPodloga.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.Slika.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.Ime.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.Trajanje.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.panelPodloga.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.DragEnter += new DragEventHandler(this.displejobjekat_DragEnter);
                        dispobject.DragDrop += new DragEventHandler(this.displejobjekat_DragDrop);
                        // The type tag is copied from the library entry. The branches below are
                        // chosen by the tag, and each accepts the item only when the panel sits in
                        // the matching tab control.
                        dispobject.TipElementa = ilb.TipElementa;

                        if (dispobject.TipElementa == "SekvencerEfekat")
                        {
                            // The tab control is reached as flp.Parent.Parent. Sequencer effects
                            // are inserted only into lists of tabControlSekvencer; on any other
                            // tab control the new item is never added.
                            TabPage tb = (TabPage)flp.Parent;
                            if (tabControlSekvencer == (TabControlReorder)(tb.Parent))
                            {
                                // Copies the library entry's parameters into a new object with its
                                // own Parametri array, so later edits to the timeline item do not
                                // write through to the library entry's array.
                                SekvencerPodprogramParametri sep = new SekvencerPodprogramParametri();
                                sep.BrojParametara = ilb.Sep.BrojParametara;
                                sep.Parametri = new int[ilb.Sep.Parametri.Length];
                                for (int j = 0; j < sep.Parametri.Length; j++)
                                {
                                    sep.Parametri[j] = ilb.Sep.Parametri[j];
                                }
                                sep.Podprogram = ilb.Sep.Podprogram;
                                sep.Sekvencerperioda = ilb.Sep.Sekvencerperioda;
                                sep.Trajanje = ilb.Sep.Trajanje;

                                dispobject.Sep = sep;
                                dispobject.ContextMenuStrip = cmsDO;
                                // Sequencer items start with a displayed duration of zero seconds.
                                dispobject.Trajanje.Text = "0 s";
                                
                                // Each item in the current timeline selection is repainted to drop
                                // its highlight, the selection is cleared, and the new item
                                // becomes the only selected item.
                                for (int j = 0; j < CopyBufferTimeline.Count; j++)
                                { CopyBufferTimeline[j].Invalidate(); }
                                CopyBufferTimeline.Clear();

                                DodajDisplejObjekatuCopyBafer(dispobject);
                                flp.Controls.Add(dispobject);
                                // The item is added at the end and then moved to the target's
                                // index, which places it before the target.
                                flp.Controls.SetChildIndex(dispobject, destinacija);
                                dispobject.pbTipMedija.BackgroundImage = dispobject.IListTipMedija.Images[0];


                                bDodajUCopyBafer = true;
                                // POTimeline tracks the item just inserted. The reorder path
                                // compares the drop target against it.
                                POTimeline = dispobject;
                            }

                        }

                        // Animations are accepted only into lists of tabControlTimeline.
                        if (dispobject.TipElementa == "Animacija")
                        {

                            TabPage tb = (TabPage)flp.Parent;
                            if (tabControlTimeline == (TabControlReorder)(tb.Parent))
                            {
                                dispobject.ContextMenuStrip = cmsDO;
                                dispobject.MediaFile = ilb.MediaFile;
                                dispobject.IndeksMedija = ilb.IndeksMedija;
                                // FrameRate starts at 1. The duration comes from Freeze, the
                                // animation's frame count in iGifBrFrAnimacija (looked up by
                                // IndeksMedija), the frame rate and Loop.
                                dispobject.FrameRate = 1;
                                    dispobject.Trajanje.Text = TrajanjeAnimPrelaza(dispobject.Freeze, iGifBrFrAnimacija[dispobject.IndeksMedija], dispobject.FrameRate, dispobject.Loop) + " s";
                               for (int j = 0; j < CopyBufferTimeline.Count; j++)
                                { CopyBufferTimeline[j].Invalidate(); }
                                CopyBufferTimeline.Clear();

                                DodajDisplejObjekatuCopyBafer(dispobject);
                                flp.Controls.Add(dispobject);
                                flp.Controls.SetChildIndex(dispobject, destinacija);
                                dispobject.pbTipMedija.BackgroundImage = dispobject.IListTipMedija.Images[0];
                                bDodajUCopyBafer = true;
                                POTimeline = dispobject;
                            }

                        }
                        // Still images, accepted only into lists of tabControlTimeline.
                        if (dispobject.TipElementa == "Slika")
                        {

                             TabPage tb = (TabPage)flp.Parent;
                            if (tabControlTimeline == (TabControlReorder)(tb.Parent))
                            {
                                dispobject.ContextMenuStrip = cmsDO;
                                dispobject.MediaFile = ilb.MediaFile;
                                dispobject.IndeksMedija = ilb.IndeksMedija;

                                // When resizing is enabled, the image is redrawn into a new bitmap
                                // sized from the display, not from the image.
                                if (bIzmeniDimenzijeAnimacijePrelazi)
                                {
                                    // ListaSlika holds the source image for this media index; the
                                    // resize below draws into a new bitmap.
                                    Bitmap bSlikaIzmena = (Bitmap)ListaSlika[dispobject.IndeksMedija];
                                    // Shrinking divides the display size by
                                    // (iDeliteljAnimacijePrelazi + 1), and enlarging multiplies
                                    // it. Example: a 128×32 display with iDeliteljAnimacijePrelazi
                                    // = 1 gives 64×16 when shrinking and 256×64 otherwise. A value
                                    // of 0 keeps the display size.
                                    if (bUmanji)
                                    {
                                        int iSirina = iSirinaDispleja / (iDeliteljAnimacijePrelazi+1);
                                        int iVisina = iVisinaDispleja / (iDeliteljAnimacijePrelazi+1);
                                        // Integer division can reach 0 on a small display. A
                                        // zero-sized Bitmap cannot be created, so each side is
                                        // kept at least 1.
                                        if (iSirina == 0) { iSirina = 1; }
                                        if (iVisina == 0) { iVisina = 1; }
                                        Bitmap bSlikaNapravljena = new Bitmap(iSirina, iVisina);
                                        Graphics g = Graphics.FromImage(bSlikaNapravljena);
                                        Rectangle rSlikaIzmena = new Rectangle(0, 0, bSlikaIzmena.Width, bSlikaIzmena.Height);
                                        Rectangle rSlikaNapravljena = new Rectangle(0, 0, bSlikaNapravljena.Width, bSlikaNapravljena.Height);
                                        // Nearest-neighbour sampling copies pixels without
                                        // blending, so scaled images keep hard pixel edges. The
                                        // whole source image is stretched into the whole new
                                        // bitmap.
                                        g.InterpolationMode = InterpolationMode.NearestNeighbor;
                                        g.DrawImage(bSlikaIzmena, rSlikaNapravljena, rSlikaIzmena, GraphicsUnit.Pixel);
                                        bSlikaIzmena = bSlikaNapravljena;
                                    }
                                    else
                                    {
                                        int iSirina = iSirinaDispleja * (iDeliteljAnimacijePrelazi+1);
                                        int iVisina = iVisinaDispleja * (iDeliteljAnimacijePrelazi+1);
                                        if (iSirina == 0) { iSirina = 1; }
                                        if (iVisina == 0) { iVisina = 1; }
                                        Bitmap bSlikaNapravljena = new Bitmap(iSirina, iVisina);
                                        Graphics g = Graphics.FromImage(bSlikaNapravljena);
                                        Rectangle rSlikaIzmena = new Rectangle(0, 0, bSlikaIzmena.Width, bSlikaIzmena.Height);
                                        Rectangle rSlikaNapravljena = new Rectangle(0, 0, bSlikaNapravljena.Width, bSlikaNapravljena.Height);
                                        g.InterpolationMode = InterpolationMode.NearestNeighbor;
                                        g.DrawImage(bSlikaIzmena, rSlikaNapravljena, rSlikaIzmena, GraphicsUnit.Pixel);
                                        bSlikaIzmena = bSlikaNapravljena;
                                    }
                                    dispobject.Slika.BackgroundImage = bSlikaIzmena;
                                }
                                else
                                {
                                    // Without resizing, the stored image is shown unchanged.
                                    dispobject.Slika.BackgroundImage = ListaSlika[dispobject.IndeksMedija];
                                }

                                // New still images get a Freeze of 10, and their displayed
                                // duration is computed from it and Loop by TrajanjeSlike.
                                dispobject.Freeze = 10;
                                dispobject.Trajanje.Text = TrajanjeSlike(dispobject.Freeze, dispobject.Loop) + " s";
                                dispobject.pbTipMedija.BackgroundImage = dispobject.IListTipMedija.Images[1];

                                for (int j = 0; j < CopyBufferTimeline.Count; j++)
                                { CopyBufferTimeline[j].Invalidate(); }
                                CopyBufferTimeline.Clear();

                                DodajDisplejObjekatuCopyBafer(dispobject);
                                flp.Controls.Add(dispobject);
                                flp.Controls.SetChildIndex(dispobject, destinacija);
                                bDodajUCopyBafer = true;
                                POTimeline = dispobject;
                            }

                        }

                        // Text items need at least one font in flpFonts. Without one, an error box
                        // is shown and the item is not inserted.
                        if (dispobject.TipElementa == "Tekst")
                        {
                            TabPage tb = (TabPage)flp.Parent;
                            if (tabControlTimeline == (TabControlReorder)(tb.Parent))
                            {
                                if (flpFonts.Controls.Count > 0)
                                {
                                    // IndeksMedija -1 is passed below as the text item's
                                    // background index.
                                    dispobject.IndeksMedija = -1;
                                    dispobject.ContextMenuStrip = cmsDO;
                                    dispobject.Freeze = 10;
                                    dispobject.Trajanje.Text = TrajanjeSlike(dispobject.Freeze, dispobject.Loop) + " s";
                                    dispobject.pbTipMedija.BackgroundImage = dispobject.IListTipMedija.Images[2];
                                    dispobject.TipTeksta = ilb.TipTeksta;

                                    // Builds a PropText editor from the form's display settings
                                    // (segment size, segmentation, spacing ratio). It is used to
                                    // produce the new text item's image and duration.
                                    PropText ptext = new PropText();
                                    ptext.iSirinaSegmenta = iSirinaSegmenta;
                                    ptext.iVisinaSegmenta = iVisinaSegmenta;
                                    ptext.bOblikKrsta = bKrst;
                                    ptext.bSegmentacijaDispleja = bSegmentacijaDispleja;
                                    ptext.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                                    // The background colour components are copied only when bKrst
                                    // is set.
                                    if(bKrst)
                                    {
                                        ptext.RbojaPozadine = RbojaPozadine;
                                        ptext.GbojaPozadine = GbojaPozadine;
                                        ptext.BbojaPozadine = BbojaPozadine;
                                    }
                                    // PripremiPrikazDispleja runs before BojaPiksela is assigned
                                    // and converted to bytes, so it does not see the pixel colour
                                    // set here.
                                    ptext.PripremiPrikazDispleja();
                                    ptext.BojaPiksela = BojaPiksela;
                                    ptext.BojaPikselauBajtNiz();
                                    ptext.mainform = this;
                                    ptext.cmbFont.Items.Clear();
                                    ptext.sFontovi.Clear();
                                    ptext.bFontovi.Clear();
                                    ptext.iFontEncodings.Clear();
                                    // The font lists are refilled from flpFonts in panel order
                                    // (name, file, font bytes, encoding). A font index therefore
                                    // means the position in flpFonts, and FontIndex = 0 below
                                    // picks the first font there.
                                    for (int j = 0; j < flpFonts.Controls.Count; j++)
                                    {
                                        DisplejObjekat dox = (DisplejObjekat)flpFonts.Controls[j];
                                        ptext.cmbFont.Items.Add(dox.Ime.Text);
                                        ptext.sFontovi.Add(dox.FontFile);
                                        ptext.bFontovi.Add(ptext.UcitajFontuBajtNiz(dox.FontFile));
                                        ptext.iFontEncodings.Add(dox.FontEncoding);
                                    }
                                    // After the target item and background index are set, the
                                    // calls run in a fixed sequence: load background, load
                                    // objects, render the text image, compute duration.
                                    ptext.TrenutniDO = dispobject;
                                    ptext.indeksPozadine = ptext.TrenutniDO.IndeksMedija;
                                    ptext.UcitajPozadinu();
                                    ptext.UcitajObjekte();
                                    ptext.SlikaTeksta();
                                    ptext.RacunajTrajanje();
                                    // Type "Tekst" text replaces the icon set above with icon 4.
                                    if (dispobject.TipTeksta == "Tekst")
                                    {
                                        dispobject.pbTipMedija.BackgroundImage = dispobject.IListTipMedija.Images[4];
                                    }
                                    dispobject.FontIndex = 0;
                                    dispobject.Zoom = 0;
                                    dispobject.Blinking = false;

                                    for (int j = 0; j < CopyBufferTimeline.Count; j++)
                                    { CopyBufferTimeline[j].Invalidate(); }
                                    CopyBufferTimeline.Clear();

                                    DodajDisplejObjekatuCopyBafer(dispobject);
                                    flp.Controls.Add(dispobject);
                                    flp.Controls.SetChildIndex(dispobject, destinacija);
                                    bDodajUCopyBafer = true;
                                    POTimeline = dispobject;
                                }
                                else
                                {
                                    // Shown for each text entry in the drop while the font panel
                                    // is empty.
                                    MessageBox.Show(sAddFont, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }

                        }
                        // Transitions are accepted only into lists of tabControlTimeline, and only
                        // where they do not touch another transition.
                        if (dispobject.TipElementa == "Prelaz")
                        {
                            TabPage tb = (TabPage)flp.Parent;
                            if (tabControlTimeline == (TabControlReorder)(tb.Parent))
                            {
                                dispobject.ContextMenuStrip = cmsDO;

                                // destinacija is the target's own index, so x is the drop target.
                                // Dropping a transition onto a transition inserts nothing.
                                DisplejObjekat x = (DisplejObjekat)flp.Controls[destinacija];
                                if (x.TipElementa != "Prelaz")
                                {
                                    // Past the first position, the item before the target must
                                    // also not be a "Prelaz". At index 0 the transition is
                                    // inserted at the start.
                                    if (destinacija > 0)
                                    {
                                        DisplejObjekat y = (DisplejObjekat)flp.Controls[destinacija - 1];
                                        if (!(y.TipElementa == "Prelaz"))
                                        {
                                            for (int j = 0; j < CopyBufferTimeline.Count; j++)
                                            { CopyBufferTimeline[j].Invalidate(); }
                                            CopyBufferTimeline.Clear();

                                            DodajDisplejObjekatuCopyBafer(dispobject);
                                            flp.Controls.Add(dispobject);
                                            flp.Controls.SetChildIndex(dispobject, destinacija);
                                            bSaveProject = true;
                                            bDodajUCopyBafer = true;
                                            POTimeline = dispobject;
                                        }

                                    }
                                    else
                                    {
                                        for (int j = 0; j < CopyBufferTimeline.Count; j++)
                                        { CopyBufferTimeline[j].Invalidate(); }
                                        CopyBufferTimeline.Clear();

                                        DodajDisplejObjekatuCopyBafer(dispobject);
                                        flp.Controls.Add(dispobject);
                                        flp.Controls.SetChildIndex(dispobject, destinacija);
                                        bSaveProject = true;
                                        bDodajUCopyBafer = true;
                                        POTimeline = dispobject;
                                    }
                                }

                                // The media fields are filled in even when the checks above
                                // refused the insertion. In that case bDodajUCopyBafer stays
                                // false, and no label or properties follow.
                                dispobject.MediaFile = ilb.MediaFile;
                                dispobject.IndeksMedija = ilb.IndeksMedija;
                                dispobject.IndeksUgradjenogPrelaza = ilb.IndeksUgradjenogPrelaza;
                                dispobject.FrameRate = 1;
                                // A non-negative IndeksMedija takes the frame count from
                                // iGifBrFrPrelaza.
                                if (dispobject.IndeksMedija >= 0)
                                {
                                    dispobject.Trajanje.Text = TrajanjeAnimPrelaza(
                                    dispobject.Freeze,
                                    iGifBrFrPrelaza[dispobject.IndeksMedija],
                                    dispobject.FrameRate,
                                    dispobject.Loop) +
                                    " s";
                                    
                                }
                                else
                                {
                                    // A negative IndeksMedija computes the duration with zero
                                    // frames and shows the fixed image ilSlike.Images[5].
                                    dispobject.Trajanje.Text = TrajanjeAnimPrelaza(dispobject.Freeze, 0d, dispobject.FrameRate, dispobject.Loop) + " s";
                                    dispobject.Slika.BackgroundImage = ilSlike.Images[5];
                                }
                                dispobject.pbTipMedija.BackgroundImage = dispobject.IListTipMedija.Images[3];
                            }
                        }
                    }
                    else if (ilb.TipElementa == "Font" & po.TipElementa == "Font")
                    {
                        // Font entries dropped onto a font item are built with the same event
                        // wiring but use the font context menu and have no duration text.
                        dispobject = new DisplejObjekat();
                        dispobject.Name = "Objekat" + iBrojac;
                        dispobject.AllowDrop = true;
                        dispobject.form1 = this;
                        dispobject.Ime.Text = ilb.Labela.Text;
                        dispobject.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.Slika.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.Ime.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.Trajanje.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.panelPodloga.MouseClick += new MouseEventHandler(this.displejobjekat_MouseClick);
                        dispobject.Slika.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.Ime.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.Trajanje.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.panelPodloga.MouseMove += new MouseEventHandler(this.displejobjekat_MouseMove);
                        dispobject.Slika.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.Ime.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.Trajanje.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.panelPodloga.MouseDoubleClick += new MouseEventHandler(this.displejobjekat_MouseDoubleClick);
                        dispobject.DragEnter += new DragEventHandler(this.displejobjekat_DragEnter);
                        dispobject.DragDrop += new DragEventHandler(this.displejobjekat_DragDrop);
                        dispobject.TipElementa = ilb.TipElementa;
                        dispobject.ContextMenuStrip = cmsFont;
                        dispobject.Slika.BackgroundImage = ilSlike.Images[0];
                        dispobject.pbTipMedija.BackgroundImage = dispobject.IListTipMedija.Images[2];
                        dispobject.FontFile = ilb.FontFile;
                        dispobject.FontEncoding = ilb.FontEncoding;
                        dispobject.Trajanje.Text = "";

                        // A font is refused when wide fonts are off and its width is over 8,
                        // except for width 128. Example: 8 and 128 pass, 16 is refused with a
                        // message.
                        bool bDodajFont = true;
                        if (!bWideFonts)
                        {
                            // The width is read from the font file at the fonts folder path joined
                            // with the file name.
                            int iSirinaFonta = OdrediSirinuFonta(sPutanjaFontovi + dispobject.FontFile);
                            if (iSirinaFonta > 8 && iSirinaFonta != 128)
                            {
                                bDodajFont = false;
                                MessageBox.Show(sWideFontsNotSupportedbyDisplay, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }

                        if (bDodajFont)
                        {
                            // A font whose file already appears in flpFonts is skipped silently,
                            // so each font file is listed once.
                            if (flpFonts.Controls.Count > 0)
                            {
                                bool bVecNadjen = false;
                                for (int j = 0; j < flpFonts.Controls.Count; j++)
                                {
                                    DisplejObjekat doj = (DisplejObjekat)flpFonts.Controls[j];
                                    if (doj.FontFile == dispobject.FontFile)
                                    {
                                        bVecNadjen = true;
                                    }
                                }
                                // Only a new file is inserted before the target and made the
                                // current font selection (POFonts). Fonts are not put in the
                                // timeline copy buffer.
                                if (!bVecNadjen)
                                {
                                    flp.Controls.Add(dispobject);
                                    flp.Controls.SetChildIndex(dispobject, destinacija);
                                    bSaveProject = true;
                                    bDodajUCopyBafer = true;
                                    POFonts = dispobject;
                                }
                            }
                            else
                            {
                                // An empty font panel accepts the font without the duplicate scan.
                                flp.Controls.Add(dispobject);
                                flp.Controls.SetChildIndex(dispobject, destinacija);
                                bSaveProject = true;
                                bDodajUCopyBafer = true;
                                POFonts = dispobject;
                            }
                        }
                    }
                    // bDodajUCopyBafer is reset after each handled item, so only items that were
                    // actually inserted reach this block.
                    if (bDodajUCopyBafer)
                    {
                        // Each inserted item gets its label added on the timeline and moved to the
                        // insertion index. Its properties are then opened, so after a multi-item
                        // drop the properties of the last inserted item remain shown.
                        UbaciLabeluNaVremenskuLiniju(dispobject);
                        IzmeniPozicijuLabeleNaVremenskojLiniji(dispobject, destinacija);
                        OtvoriProperties(dispobject);
                        bDodajUCopyBafer = false;
                    }
                }
            }
        
            // Restarts the main loop on the normal way out of the handler.
            UkljuciMainLoop();
        }

        /// <summary>
        /// Adds a timeline list, and a sequencer list when sequencer mode is on, as long as the
        /// list counter is below the limit.
        /// </summary>
        private void tsAddNewList_Click(object sender, EventArgs e)
        {
            // DodajListu increments iBrojacListi, so new lists stop once the counter reaches
            // iMaximumNumberOfLists - 1.
            if (iBrojacListi < iMaximumNumberOfLists - 1)
            {
                // In active-panels mode with rows present, the grid's current cell is marked
                // selected before the list is added.
                if (modrada == ModRada.AktivniPaneli)
                {
                    if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                    {
                        aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
                    }
                }
                // The main loop is stopped while the new tab page(s) are created and restarted
                // afterwards.
                UgasiMainLoop();
                DodajListu();
                // In sequencer mode a sequencer list is added alongside each timeline list.
                if (bSekvencerMod)
                {
                    DodajSekvencerListu();
                }
                UkljuciMainLoop();
            }
            else
            {
                // The message text has a fixed number, while the check uses iMaximumNumberOfLists.
                MessageBox.Show("Maximum number of list is 32", "Maximum number excideed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

         /// <summary>
        /// Metod koji dodaje novu listu.
        /// </summary>
         private void DodajListu()
         {
             // The counter is incremented first, and the names "tb" and "flp" use the new value,
             // so names stay distinct while the counter only grows.
             iBrojacListi++;
             TabPage tb = new TabPage(sListName);//inicijalizacija taba vremenske linije
             tb.BackColor = Color.Transparent;
             tb.AllowDrop = true;
             tb.Location = new Point(4, 22);
             tb.Name = "tb" + iBrojacListi;
             tb.Padding = new Padding(3);
             tb.Size = new Size(973, 157);
             tb.TabIndex = 0;
             tb.UseVisualStyleBackColor = true;
             tb.Text = sListName;

             // The panel holds the timeline items. Its own DragDrop and DragEnter handlers take
             // drops on empty space, while drops onto items go to displejobjekat_DragDrop.
             FlowLayoutPanel flp = new FlowLayoutPanel();//flow layout panel vremenske linije
             flp.BackColor = Color.Transparent;
             flp.AllowDrop = true;
             flp.AutoScroll = true;
             flp.AutoSize = false;
             flp.Dock = DockStyle.Fill;
             flp.Location = new Point(3, 3);
             flp.Name = "flp" + iBrojacListi;
             flp.Size = new Size(967, 151);
             // WrapContents false keeps all items in one horizontal row, and AutoScroll adds a
             // scroll bar when the row is wider than the tab.
             flp.WrapContents = false;
             flp.MouseDown += new MouseEventHandler(this.panelDestinationSignal_MouseDown);
             flp.DragDrop += new DragEventHandler(this.panelDestinationSignal_DragDrop);
             flp.DragEnter += new DragEventHandler(this.panelDestinationSignal_DragEnter);
             flp.Paint += new PaintEventHandler(this.flp_Paint);
             flp.ContextMenuStrip = cmsFLP;

             tb.Controls.Add(flp);

             // The new tab is appended to tabControlTimeline and selected, so later drops default
             // to the newest list.
             tabControlTimeline.TabPages.Add(tb);
             tabControlTimeline.SelectedIndex = tabControlTimeline.TabPages.Count - 1;

         }        
    }
}
