/*
 * Handles mouse selection, dragging and dropping among the media library items shown in
 * flpLibrary. Clicks and left-button moves on a LibraryObjekat, its label or its picture keep a
 * selection list in CopyBufferLibrary around an anchor item held in POLibrary. Ctrl toggles single
 * items and Shift selects a contiguous range, and a move then starts a drag that carries that
 * list. A drop on another library item moves the dragged controls in front of it. For images,
 * animations, wipes and fonts it also renames the files on disk so their three-digit prefixes
 * match the new panel positions, updates the indices or font file names held by timeline and font
 * panel objects, and rescans the folder. A double-click sends the current selection to the
 * timeline.
 */
namespace DisplayStudio2011;

using JockerSoft.Media;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.TreeListView;

/// <summary>
/// Display Studio 2011 Aplication.
/// </summary>
public partial class MainForm : Form
{
    /// <summary>
    /// Win32 DestroyIcon under a local name. It frees the unmanaged icon handles that
    /// Bitmap.GetHicon creates for the drag cursor, because disposing the Cursor or the bitmap does
    /// not release them.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
    private static extern bool UnistiIkonuKursora(IntPtr hIcon);

    // Icon handle behind the current library drag cursor.
    private IntPtr hIkonaKursoraLibrary = IntPtr.Zero;
    /// <summary>
    /// Obezbedjuje povlacenje prvog objkta u seriji, ali obeljezenog povlacenjem
    /// misa.
    /// </summary>
    private void sil_DragDrop(object sender, DragEventArgs e)
    {
        LibraryObjekat pLOSender = (LibraryObjekat)sender;
        // sender is the item the selection was dropped on. The drop goes ahead for any target that
        // is not a Prelaz, and for a Prelaz target only when its IndeksMedija is zero or more. The
        // next check then requires data under the same list format string that sil_MouseMove
        // passes to DoDragDrop.
        if (pLOSender.TipElementa != "Prelaz" | (pLOSender.TipElementa == "Prelaz" & pLOSender.IndeksMedija >= 0))
            if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)"))
            {
                //
                // Setuj currenta na pre-last stanje
                //

                if (!this.DisplejObjekatPostojiuCopyBaferu(pLOSender))
                {
                    // The target gets its normal black-on-white label colours back unless
                    // DisplejObjekatPostojiuCopyBaferu reports it, so a selected target keeps its
                    // highlight after the drop.
                    pLOSender.Labela.BackColor = Color.White;
                    pLOSender.Labela.ForeColor = Color.Black;
                    pLOSender.Invalidate();
                }

                // LOPredhodniDragEnter is kept by other handlers during the drag. When it is a
                // different item it is recoloured the same way, again unless it is reported by
                // DisplejObjekatPostojiuCopyBaferu.
                if (this.LOPredhodniDragEnter != null && this.LOPredhodniDragEnter != pLOSender)
                    if (!this.DisplejObjekatPostojiuCopyBaferu(LOPredhodniDragEnter))
                    {
                        this.LOPredhodniDragEnter.Labela.BackColor = Color.White;
                        this.LOPredhodniDragEnter.Labela.ForeColor = Color.Black;
                        this.LOPredhodniDragEnter.Invalidate();
                    }

                //
                // Ako je cilj objekat tipa Prelaz, ugradjeni prelazi
                // se izbacuju iz grupe obelezenih objekata.
                //
                LibraryObjekat pLODD;
                // The dragged list is read back with autoConvert false, under the format string
                // used when the drag was started.
                System.Collections.Generic.List<LibraryObjekat> COLODD = (System.Collections.Generic.List<LibraryObjekat>)     e.Data.GetData("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)", false);

                // On a Prelaz target, dragged items whose IndeksUgradjenogPrelaza is zero or more
                // are recoloured and taken out of the list before anything is moved. The i-- after
                // Remove makes the loop re-test the slot the next item shifted into. Example: with
                // A, B, C where B qualifies, B is removed at i = 1, i drops to 0, the loop
                // increments back to 1 and tests C.
                if (pLOSender.TipElementa == "Prelaz")
                    for (int i = 0; i < COLODD.Count; i++)
                        if (COLODD[i].IndeksUgradjenogPrelaza >= 0)
                        {
                            COLODD[i].Labela.BackColor = Color.White;
                            COLODD[i].Labela.ForeColor = Color.Black;
                            COLODD[i].Invalidate();
                            COLODD.Remove(COLODD[i]);
                            i--;
                        }

                //
                // Ubaci sve elemente iz COLODD grupe obelezenih objekata
                // na mesto pre objekta LOTarget.
                //
                LibraryObjekat pLOTarget = (LibraryObjekat)sender;
                // Nothing is reordered when the drop lands on POLibrary, the anchor item of the
                // current selection.
                if ((pLOTarget != POLibrary))
                {
                    // iIndeksTarget is the slot each dragged control is placed into. It starts as
                    // the target's current position in flpLibrary.
                    int iIndeksTarget = flpLibrary.Controls.IndexOf(pLOTarget);

                    for (int i = 0; i < COLODD.Count; i++)
                    {
                        pLODD = (LibraryObjekat)COLODD[i];
                        sourceindex = flpLibrary.Controls.IndexOf(pLODD);
                        // Taking a control out from before the target shifts the target back by
                        // one, so the slot is lowered to make the control land just before it.
                        // Example: target at 5 and dragged item at 2 gives slot 4, the item goes
                        // to 4 and the target ends at 5. An item from after the target, say at 7,
                        // is placed at 5 and pushes the target to 6.
                        if (sourceindex < iIndeksTarget) iIndeksTarget--;
                        flpLibrary.Controls.SetChildIndex(pLODD, iIndeksTarget);
                    }

                    // Image reordering relies on the first iBrojSlika controls of flpLibrary being
                    // the images in panel order. fajloviSlike holds the .bmp files, whose names
                    // put a three-character prefix before the media name.
                    if (pLOSender.TipElementa == "Slika")
                    {
                        //
                        // Reorder Elements in  Directory Images
                        //
                        for (int i = 0; i < this.iBrojSlika; i++)
                        {
                            LibraryObjekat pLOSlikaSource = (LibraryObjekat)this.flpLibrary.Controls[i];
                            for (int k = 0; k < this.iBrojSlika; k++)
                            {
                                // The prefix and the extension are stripped to get the media name
                                // for comparison with MediaFile. For example, 002Logo.bmp gives
                                // Logo.
                                string sSourceSlika = this.fajloviSlike[k].Name.Substring(3);
                                sSourceSlika = sSourceSlika.Substring(0, sSourceSlika.LastIndexOf("."));
                                if (sSourceSlika == pLOSlikaSource.MediaFile)
                                {
                                    // A file whose position in fajloviSlike already equals the
                                    // control's panel position keeps its name.
                                    if (i == k) break;
                                    pLOSlikaSource.IndeksMedija = i;
                                    // The file is renamed so its prefix is the new panel position
                                    // padded to three digits, and that position is stored in
                                    // IndeksMedija. For example, i = 4 gives 004Logo.bmp in the
                                    // Images folder under sPutanja.
                                    FileRename(this.fajloviSlike[k].FullName, this.sPutanja + @"\Images\" + i.ToString().PadLeft(3, '0') + pLOSlikaSource.MediaFile + ".bmp");
                                    // Each timeline tab keeps its slide objects in the
                                    // FlowLayoutPanel that is its first control. Slika and Tekst
                                    // objects that use this media name get the new index, so
                                    // slides keep pointing at the renamed file.
                                    for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
                                    {
                                        FlowLayoutPanel pFLPPojedinacno = (FlowLayoutPanel)this.tabControlTimeline.TabPages[j].Controls[0];
                                        for (int l = 0; l < pFLPPojedinacno.Controls.Count; l++)
                                        {
                                            DisplejObjekat pDODestination = (DisplejObjekat)pFLPPojedinacno.Controls[l];
                                            //
                                            // Setuj sve reference u slajdovima na nove indekse
                                            //
                                            if (pDODestination.TipElementa == "Slika")
                                                if (sSourceSlika == pDODestination.MediaFile)
                                                    pDODestination.IndeksMedija = i;

                                            if (pDODestination.TipElementa == "Tekst")
                                                if (sSourceSlika == pDODestination.MediaFile)
                                                    pDODestination.IndeksMedija = i;
                                        }
                                    }
                                    // The search stops at the first file that matches this
                                    // control.
                                    break;
                                }
                            }
                        }
                        // The folder is re-read after the renames so that fajloviSlike lists the
                        // new names before KonvertujSlike is called.
                        DirectoryInfo pDIImages = new DirectoryInfo(this.sPutanja + @"\Images\");
                        this.fajloviSlike = pDIImages.GetFiles("*.bmp");
                        this.KonvertujSlike();
                    }

                    // Animations come after the images in flpLibrary, so animation i is control
                    // iBrojSlika + i. The steps are the same as for images, but with .gif files in
                    // the Animations folder, and only Animacija slide objects are updated.
                    if (pLOSender.TipElementa == "Animacija")
                    {
                        //
                        // Reorder Elements in Directory Animations
                        //
                        for (int i = 0; i < this.iBrojAnimacija; i++)
                        {
                            LibraryObjekat pLOAnimacijaSource = (LibraryObjekat)this.flpLibrary.Controls[this.iBrojSlika + i];
                            for (int k = 0; k < this.iBrojAnimacija; k++)
                            {
                                string sSourceAnimacija = this.fajloviAnimacije[k].Name.Substring(3);
                                sSourceAnimacija = sSourceAnimacija.Substring(0, sSourceAnimacija.LastIndexOf("."));
                                if (sSourceAnimacija == pLOAnimacijaSource.MediaFile)
                                {
                                    if (i == k) break;
                                    pLOAnimacijaSource.IndeksMedija = i;
                                    FileRename(this.fajloviAnimacije[k].FullName, this.sPutanja + @"\Animations\" + i.ToString().PadLeft(3, '0') + pLOAnimacijaSource.MediaFile + ".gif");
                                    for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
                                    {
                                        FlowLayoutPanel pFLPPojedinacno = (FlowLayoutPanel)this.tabControlTimeline.TabPages[j].Controls[0];
                                        for (int l = 0; l < pFLPPojedinacno.Controls.Count; l++)
                                        {
                                            DisplejObjekat pDODestination = (DisplejObjekat)pFLPPojedinacno.Controls[l];
                                            //
                                            // Setuj sve reference u slajdovima na nove indekse
                                            //
                                            if (pDODestination.TipElementa == "Animacija")
                                                if (sSourceAnimacija == pDODestination.MediaFile)
                                                    pDODestination.IndeksMedija = i;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        DirectoryInfo pDIAnimations = new DirectoryInfo(this.sPutanja + @"\Animations\");
                        this.fajloviAnimacije = pDIAnimations.GetFiles("*.gif");
                        this.KonvertujAnimacije();
                    }

                    // Wipes come after the images, the animations and the iBrojUgradjenihPrelaza
                    // built-in wipes, so wipe i sits after all three groups. Their files are .gif
                    // in the Wipes folder, and only Prelaz slide objects are updated.
                    if (pLOSender.TipElementa == "Prelaz")
                    {
                        //
                        // Reorder Elements in Directory Wipes
                        //
                        for (int i = 0; i < this.iBrojPrelaza; i++)
                        {
                            LibraryObjekat pLOPrelazSource = (LibraryObjekat)this.flpLibrary.Controls[this.iBrojSlika + this.iBrojAnimacija + this.iBrojUgradjenihPrelaza + i];
                            for (int k = 0; k < this.iBrojPrelaza; k++)
                            {
                                string sSourcePrelaz = this.fajloviPrelazi[k].Name.Substring(3);
                                sSourcePrelaz = sSourcePrelaz.Substring(0, sSourcePrelaz.LastIndexOf("."));
                                if (sSourcePrelaz == pLOPrelazSource.MediaFile)
                                {
                                    if (i == k) break;
                                    pLOPrelazSource.IndeksMedija = i;
                                    FileRename(this.fajloviPrelazi[k].FullName, this.sPutanja + @"\Wipes\" + i.ToString().PadLeft(3, '0') + pLOPrelazSource.MediaFile + ".gif");
                                    for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
                                    {
                                        FlowLayoutPanel pFLPPojedinacno = (FlowLayoutPanel)this.tabControlTimeline.TabPages[j].Controls[0];
                                        for (int l = 0; l < pFLPPojedinacno.Controls.Count; l++)
                                        {
                                            DisplejObjekat pDODestination = (DisplejObjekat)pFLPPojedinacno.Controls[l];
                                            //
                                            // Setuj sve reference u slajdovima na nove indekse
                                            //
                                            if (pDODestination.TipElementa == "Prelaz")
                                                if (sSourcePrelaz == pDODestination.MediaFile)
                                                    pDODestination.IndeksMedija = i;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        DirectoryInfo pDIWipes = new DirectoryInfo(this.sPutanja + @"\Wipes\");
                        this.fajloviPrelazi = pDIWipes.GetFiles("*.gif");
                        this.KonvertujPrelaze();
                    }

                    // Fonts come after the images, animations, built-in wipes, wipes and
                    // iBrojTekstova texts in flpLibrary. Unlike the other branches, the whole file
                    // name, extension included, is compared with FontFile.
                    if (pLOSender.TipElementa == "Font")
                    {
                        //
                        // Reorder Elements in Directory Fonts
                        //
                        for (int i = 0; i < this.iBrojFontova; i++)
                        {
                            LibraryObjekat pLOFontSource = (LibraryObjekat)this.flpLibrary.Controls[iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova + i];
                            for (int k = 0; k < this.iBrojFontova; k++)
                            {
                                if (this.fajloviFontovi[k].Name == pLOFontSource.FontFile)
                                {
                                    if (i == k) break;
                                    // The new name is FontFile without its first three characters,
                                    // with the new position in front. For example, position 1 and
                                    // 005Big.dnt give 001Big.dnt in sPutanjaFontovi.
                                    string FileName = i.ToString().PadLeft(3, '0') + pLOFontSource.FontFile.Substring(3);
                                    FileRename(this.fajloviFontovi[k].FullName, this.sPutanjaFontovi + FileName);
                                    // The library item and every flpFonts object whose FontFile
                                    // matched the old file name are switched to the new name.
                                    pLOFontSource.FontFile = FileName;

                                    for (int j = 0; j < flpFonts.Controls.Count; j++)
                                    {
                                        DisplejObjekat DODestination = (DisplejObjekat)this.flpFonts.Controls[j];
                                        if (this.fajloviFontovi[k].Name == DODestination.FontFile)
                                            DODestination.FontFile = FileName;
                                    }

                                    break;
                                }
                            }
                        }
                        // The .dnt list is refreshed from sPutanjaFontovi after the renames. No
                        // conversion call follows for fonts.
                        DirectoryInfo directoryinfo = new DirectoryInfo(sPutanjaFontovi);
                        fajloviFontovi = directoryinfo.GetFiles("*.dnt");
                    }
                }
            }
    }

    /// <summary>
    /// Acts only when the left button is held, the click count is zero and the location differs
    /// from locationPoslednjaLokacija. It gives the library focus, finds the item under the mouse,
    /// builds the drag cursor and updates the selection much like sil_MouseClick. It then starts a
    /// copy drag of CopyBufferLibrary, which sil_DragDrop reads on drop.
    /// </summary>
    private void sil_MouseMove(object sender, MouseEventArgs e)
    {
        if ((e.Button == MouseButtons.Left && e.Clicks == 0 && e.Location != locationPoslednjaLokacija))
        {
            flpLibrary.Focus();
            bLibraryFocus = true;
            this.ObeleziLibrary();
            bTimelineFocus = false;
            LibraryObjekat pLOSender=null;

            Label pLSender = new Label();
            PictureBox pPBSender = new PictureBox();

            // Events can come from the item's Label, from its PictureBox or from the
            // LibraryObjekat itself, and the first two are mapped to their Parent. The test
            // compares exact runtime types with fresh Label and PictureBox instances, so a
            // subclass of either one falls to the last branch and is cast directly.
            if (sender.GetType() == pLSender.GetType())
            {
                Label pLMouseDown = (Label)sender;
                pLOSender = (LibraryObjekat)pLMouseDown.Parent;
            }

            else if (sender.GetType() == pPBSender.GetType())
            {
                PictureBox pPBMouseDown = (PictureBox)sender;
                pLOSender = (LibraryObjekat)pPBMouseDown.Parent;
            }

            else
            {
                pLOSender = (LibraryObjekat)sender;
            }

            // The item's current position in flpLibrary is stored in iIndeksSlikeAnimTekst.
            iIndeksSlikeAnimTekst = flpLibrary.Controls.GetChildIndex(pLOSender);
            // The previous feedback bitmap is disposed and a blank one the size of the item is
            // created. An ilIkone image then replaces it according to the element type: Animacija
            // and SekvencerEfekat 0, Slika 1, Tekst 2, Prelaz 3, Font 4. The blank bitmap is
            // disposed only when it was replaced, so any other type keeps it as the cursor image.
            if (bmpFeedBack != null) bmpFeedBack.Dispose();
            bmpFeedBack = new Bitmap(pLOSender.Width, pLOSender.Height);
            Bitmap bmpPrazna = bmpFeedBack;
            if (pLOSender.TipElementa == "Animacija")
                  bmpFeedBack  = (Bitmap)ilIkone.Images[0];
            if (pLOSender.TipElementa == "Prelaz")
                  bmpFeedBack  = (Bitmap)ilIkone.Images[3];
            if (pLOSender.TipElementa == "Slika")
                bmpFeedBack = (Bitmap)ilIkone.Images[1];
            if (pLOSender.TipElementa == "Tekst")
                bmpFeedBack = (Bitmap)ilIkone.Images[2];
            if (pLOSender.TipElementa == "Font")
                bmpFeedBack = (Bitmap)ilIkone.Images[4];
            if (pLOSender.TipElementa == "SekvencerEfekat")
                bmpFeedBack = (Bitmap)ilIkone.Images[0];
            if (bmpFeedBack != bmpPrazna) bmpPrazna.Dispose();

            // GetHicon creates a new icon handle for the cursor. The previous handle is destroyed
            // before the new one is stored in hIkonaKursoraLibrary, so at most one such handle is
            // held at a time.
            IntPtr hNovaIkona = bmpFeedBack.GetHicon();
            this.cursorSlika = new Cursor(hNovaIkona);
            if (hIkonaKursoraLibrary != IntPtr.Zero) UnistiIkonuKursora(hIkonaKursoraLibrary);
            hIkonaKursoraLibrary = hNovaIkona;
            // POLibrary is the anchor of the selection. The first item touched while it is null
            // becomes the anchor.
            if (POLibrary == null) POLibrary = pLOSender;
            // Over an item other than the anchor, Ctrl toggles this item and Shift selects the
            // range back to the anchor. With neither key, an item that is not yet selected becomes
            // the only selection. In every case the anchor then moves to this item.
            if ((POLibrary != pLOSender))
            {

                if (IsKeyPressed(Keys.ControlKey))
                {
                    // When DodajDisplejObjekatuCopyBafer returns true, the item is taken back out
                    // with UkloniDisplejObjekatizCopyBafera and its colours are restored.
                    // Otherwise it stays in the list and gets the highlight colours plus a 3-pixel
                    // border drawn directly onto the control.
                    if (this.DodajDisplejObjekatuCopyBafer(pLOSender))
                    {
                        this.UkloniDisplejObjekatizCopyBafera(pLOSender);
                        pLOSender.Labela.BackColor = Color.White;
                        pLOSender.Labela.ForeColor = Color.Black;
                        pLOSender.Invalidate();
                    }
                    else
                    {
                        pLOSender.Labela.BackColor = SystemColors.Highlight;
                        pLOSender.Labela.ForeColor = Color.White;
                        Graphics grRectLbl = pLOSender.CreateGraphics();
                        ControlPaint.DrawBorder(grRectLbl, pLOSender.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                }
                else if (IsKeyPressed(Keys.ShiftKey))
                {
                    // Every selected item except the anchor is recoloured and the list is cleared.
                    // Then every item between the anchor and this item, both included, is added.
                    for (int i = 0; i < CopyBufferLibrary.Count; i++)
                    {
                        if (CopyBufferLibrary[i] != POLibrary)
                        {
                            CopyBufferLibrary[i].Labela.BackColor = Color.White;
                            CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                            CopyBufferLibrary[i].Invalidate();
                        }
                    }
                    this.CopyBufferLibrary.Clear();

                    int iIndeksObjektaPress = flpLibrary.Controls.IndexOf(POLibrary);
                    int iIndeksObjektaUMouseMoveSender = flpLibrary.Controls.IndexOf(pLOSender);
                    if (iIndeksObjektaUMouseMoveSender > iIndeksObjektaPress)
                    {
                        // Example: anchor at 2 and this item at 5 add items 2 through 5 and
                        // highlight 3, 4 and 5. The anchor keeps the highlight it already had.
                        for (int i = iIndeksObjektaPress; i <= iIndeksObjektaUMouseMoveSender; i++)
                        {
                            // Samo jedan prelaz se nalazi u objektu objektu tipa Library
                            // ugrdjeni prelaz ne bi trebalo da se nalazi u Library, te ovu njegovu
                            // selekciju ne treba raditi !
                            LibraryObjekat pLOSelect = (LibraryObjekat)this.flpLibrary.Controls[i];
                            DodajDisplejObjekatuCopyBafer(pLOSelect);
                            if (i > iIndeksObjektaPress)
                            {
                                pLOSelect.Labela.BackColor = SystemColors.Highlight;
                                pLOSelect.Labela.ForeColor = Color.White;
                                Graphics grRectLbl = pLOSelect.CreateGraphics();
                                ControlPaint.DrawBorder(grRectLbl, pLOSelect.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }
                        }

                    }
                    else
                    {
                        // The same range is walked from this item up to the anchor when the mouse
                        // is above the anchor.
                        for (int i = iIndeksObjektaUMouseMoveSender; i <= iIndeksObjektaPress; i++)
                        {
                            // Samo jedan prelaz se nalazi u objektu objektu tipa Library
                            // ugrdjeni prelaz ne bi trebalo da se nalazi u Library, te ovu njegovu
                            // selekciju ne treba raditi !
                            LibraryObjekat pLOSelect = (LibraryObjekat)this.flpLibrary.Controls[i];
                            DodajDisplejObjekatuCopyBafer(pLOSelect);
                            if (i < iIndeksObjektaPress)
                            {
                                pLOSelect.Labela.BackColor = SystemColors.Highlight;
                                pLOSelect.Labela.ForeColor = Color.White;
                                Graphics grRectLbl = pLOSelect.CreateGraphics();
                                ControlPaint.DrawBorder(grRectLbl, pLOSelect.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }
                        }
                    }
                }
                else if (!CopyBufferLibrary.Contains(pLOSender))
                {
                    //
                    // Uklonite POLibrary-ja iz liste obelezenih objekata
                    // re-inicijalizuj CopyBufferu
                    for (int i = 0; i < CopyBufferLibrary.Count; i++)
                    {
                        // All other selected items are recoloured, the list is cleared, and this
                        // item becomes the only selection.
                        if (CopyBufferLibrary[i] != pLOSender)
                        {
                            CopyBufferLibrary[i].Labela.BackColor = Color.White;
                            CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                            CopyBufferLibrary[i].Invalidate();
                        }
                    }
                    this.CopyBufferLibrary.Clear();

                    this.DodajDisplejObjekatuCopyBafer(pLOSender);
                    pLOSender.Labela.BackColor = SystemColors.Highlight;
                    pLOSender.Labela.ForeColor = Color.White;
                    Graphics grRectLbl = pLOSender.CreateGraphics();
                    ControlPaint.DrawBorder(grRectLbl, pLOSender.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                }
                // Because the anchor follows the mouse, a later Shift range is measured from this
                // item.
                POLibrary = pLOSender;
            }
            else
            {
                //
                // Odradi odlucivanje o ispunjavanje uslova za
                // povlacenje obelezenih objekata "Drag and Drop"
                //
                if (IsKeyPressed(Keys.ControlKey))
                {
                    // Over the anchor itself, Ctrl toggles it in the same way.
                    if (this.DodajDisplejObjekatuCopyBafer(pLOSender))
                    {
                        this.UkloniDisplejObjekatizCopyBafera(pLOSender);
                        pLOSender.Labela.BackColor = Color.White;
                        pLOSender.Labela.ForeColor = Color.Black;
                        pLOSender.Invalidate();
                    }
                    else
                    {
                        pLOSender.Labela.BackColor = SystemColors.Highlight;
                        pLOSender.Labela.ForeColor = Color.White;
                        Graphics grRectLbl = pLOSender.CreateGraphics();
                        ControlPaint.DrawBorder(grRectLbl, pLOSender.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                }
                else if (!CopyBufferLibrary.Contains(pLOSender))
                {
                    // If the anchor is not selected, the selection collapses to it. If it already
                    // is, the list is left as it stands, so dragging a selected item carries the
                    // whole selection.
                    for (int i = 0; i < CopyBufferLibrary.Count; i++)
                    {
                        if (POLibrary != CopyBufferLibrary[i])
                        {
                            CopyBufferLibrary[i].Labela.BackColor = Color.White;
                            CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                            CopyBufferLibrary[i].Invalidate();
                        }
                    }
                    this.CopyBufferLibrary.Clear();

                    DodajDisplejObjekatuCopyBafer(pLOSender);
                    pLOSender.Labela.BackColor = SystemColors.Highlight;
                    pLOSender.Labela.ForeColor = Color.White;
                    Graphics grRectLbl = pLOSender.CreateGraphics();
                    ControlPaint.DrawBorder(grRectLbl, pLOSender.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                }
            }
            //
            // Obezbedite da se svi obelezeni objekti povuku zajedno !
            //
            DoDragDrop(new DataObject("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)", CopyBufferLibrary), DragDropEffects.Copy);
        }
    }

    /// <summary>
    /// Resolves the LibraryObjekat from the sender in the same way as the other handlers.
    /// </summary>
    private void sil_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        //
        // Odredi LOMarked objekat
        //
        LibraryObjekat pLOSender;
        Label pLSender = new Label();
        PictureBox pPBSender = new PictureBox();

        if (sender.GetType() == pLSender.GetType())
        {
            Label pLMouseDown = (Label)sender;
            pLOSender = (LibraryObjekat)pLMouseDown.Parent;
        }

        else if (sender.GetType() == pPBSender.GetType())
        {
            PictureBox pPBMouseDown = (PictureBox)sender;
            pLOSender = (LibraryObjekat)pPBMouseDown.Parent;
        }

        else
        {
            pLOSender = (LibraryObjekat)sender;
        }

        // The whole CopyBufferLibrary selection, built by the click and move handlers, is passed
        // to DodajIzLibraryuTimeline.
        DodajIzLibraryuTimeline(CopyBufferLibrary);
    }

    /// <summary>
    /// Gives the library focus and drops the timeline selection except POTimeline. For the left
    /// button it then updates CopyBufferLibrary around the POLibrary anchor.
    /// </summary>
    private void sil_MouseClick(object sender, MouseEventArgs e)
    {
        flpLibrary.Focus();
        bLibraryFocus = true;
        this.ObeleziLibrary();
        bTimelineFocus = false;

        //
        // Inicijalizuj CopyBuferbi-a uvek !
        //
        for (int i = 0; i < CopyBufferTimeline.Count; i++)
        {
            // Each timeline entry other than POTimeline is repainted and removed. The i-- after
            // Remove re-tests the slot the following entry shifted into.
            if (CopyBufferTimeline[i] != POTimeline)
            {
                CopyBufferTimeline[i].Invalidate();
                CopyBufferTimeline.Remove(CopyBufferTimeline[i]);
                i--;
            }
        }

        //
        // Odredi LOMarked objekat
        //

        LibraryObjekat pLOSender=null;

        Label pLSender = new Label();
        PictureBox pPBSender = new PictureBox();

        // The sender is mapped from Label or PictureBox to the parent LibraryObjekat by exact
        // type, as in sil_MouseMove.
        if (sender.GetType() == pLSender.GetType())
        {
            Label pLMouseDown = (Label)sender;
            pLOSender = (LibraryObjekat)pLMouseDown.Parent;
        }
        else if (sender.GetType() == pPBSender.GetType())
        {
            PictureBox pPBMouseDown = (PictureBox)sender;
            pLOSender = (LibraryObjekat)pPBMouseDown.Parent;
        }
        else
        {
            pLOSender = (LibraryObjekat)sender;
        }

        // Only the left button changes the library selection.
        if (e.Button == MouseButtons.Left)
        {
            if (POLibrary == null) POLibrary = pLOSender;
            // Ctrl and Shift behave as in sil_MouseMove. A plain click on a non-anchor item always
            // resets the selection to that item, even if it was already selected.
            if ((POLibrary != pLOSender))
            {

                if (IsKeyPressed(Keys.ControlKey))
                {
                    if (this.DodajDisplejObjekatuCopyBafer(pLOSender))
                    {
                        this.UkloniDisplejObjekatizCopyBafera(pLOSender);
                        pLOSender.Labela.BackColor = Color.White;
                        pLOSender.Labela.ForeColor = Color.Black;
                        pLOSender.Invalidate();
                    }
                    else
                    {
                        pLOSender.Labela.BackColor = SystemColors.Highlight;
                        pLOSender.Labela.ForeColor = Color.White;
                        Graphics grRectLbl = pLOSender.CreateGraphics();
                        ControlPaint.DrawBorder(grRectLbl, pLOSender.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                }
                else if (IsKeyPressed(Keys.ShiftKey))
                {
                    for (int i = 0; i < CopyBufferLibrary.Count; i++)
                    {
                        if (CopyBufferLibrary[i] != POLibrary)
                        {
                            CopyBufferLibrary[i].Labela.BackColor = Color.White;
                            CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                            CopyBufferLibrary[i].Invalidate();
                        }
                    }
                    this.CopyBufferLibrary.Clear();

                    int iIndeksObjektaPress = flpLibrary.Controls.IndexOf(POLibrary);
                    int iIndeksObjektaUMouseClickSender = flpLibrary.Controls.IndexOf(pLOSender);
                    // Example: anchor at 6 and clicked item at 3 take the else branch, which adds
                    // items 3 through 6 and highlights 3, 4 and 5.
                    if (iIndeksObjektaUMouseClickSender > iIndeksObjektaPress)
                    {
                        for (int i = iIndeksObjektaPress; i <= iIndeksObjektaUMouseClickSender; i++)
                        {
                            // Samo jedan prelaz se nalazi u objektu objektu tipa Library
                            // ugrdjeni prelaz ne bi trebalo da se nalazi u Library, te ovu njegovu
                            // selekciju ne treba raditi !
                            LibraryObjekat pLOSelect = (LibraryObjekat)this.flpLibrary.Controls[i];
                            DodajDisplejObjekatuCopyBafer(pLOSelect);
                            if (i > iIndeksObjektaPress)
                            {
                                pLOSelect.Labela.BackColor = SystemColors.Highlight;
                                pLOSelect.Labela.ForeColor = Color.White;
                                Graphics grRectLbl = pLOSelect.CreateGraphics();
                                ControlPaint.DrawBorder(grRectLbl, pLOSelect.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }
                        }

                    }
                    else
                    {
                        for (int i = iIndeksObjektaUMouseClickSender; i <= iIndeksObjektaPress; i++)
                        {
                            // Samo jedan prelaz se nalazi u objektu objektu tipa Library
                            // ugrdjeni prelaz ne bi trebalo da se nalazi u Library, te ovu njegovu
                            // selekciju ne treba raditi !
                            LibraryObjekat pLOSelect = (LibraryObjekat)this.flpLibrary.Controls[i];
                            DodajDisplejObjekatuCopyBafer(pLOSelect);
                            if (i < iIndeksObjektaPress)
                            {
                                pLOSelect.Labela.BackColor = SystemColors.Highlight;
                                pLOSelect.Labela.ForeColor = Color.White;
                                Graphics grRectLbl = pLOSelect.CreateGraphics();
                                ControlPaint.DrawBorder(grRectLbl, pLOSelect.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }
                        }
                    }
                }
                else
                {
                    //
                    // Uklonite POLibrary-ja iz liste obelezenih objekata
                    // re-inicijalizuj CopyBufferu
                    for (int i = 0; i < this.CopyBufferLibrary.Count; i++)
                    {
                        if (CopyBufferLibrary[i] != pLOSender)
                        {
                            CopyBufferLibrary[i].Labela.BackColor = Color.White;
                            CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                            CopyBufferLibrary[i].Invalidate();
                        }
                    }
                    this.CopyBufferLibrary.Clear();

                    this.DodajDisplejObjekatuCopyBafer(pLOSender);
                    pLOSender.Labela.BackColor = SystemColors.Highlight;
                    pLOSender.Labela.ForeColor = Color.White;
                    Graphics grRectLbl = pLOSender.CreateGraphics();
                    ControlPaint.DrawBorder(grRectLbl, pLOSender.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                }
                // Later Shift-clicks measure their range from the item clicked last.
                POLibrary = pLOSender;
            }
            else
            {
                //
                // Odradi odlucivanje o ispunjavanje uslova za
                // povlacenje obelezenih objekata "Drag and Drop"
                //
                if (IsKeyPressed(Keys.ControlKey))
                {
                    // A Ctrl-click on the anchor toggles it.
                    if (this.DodajDisplejObjekatuCopyBafer(pLOSender))
                    {
                        this.UkloniDisplejObjekatizCopyBafera(pLOSender);
                        pLOSender.Labela.BackColor = Color.White;
                        pLOSender.Labela.ForeColor = Color.Black;
                        pLOSender.Invalidate();
                    }
                    else
                    {
                        pLOSender.Labela.BackColor = SystemColors.Highlight;
                        pLOSender.Labela.ForeColor = Color.White;
                        Graphics grRectLbl = pLOSender.CreateGraphics();
                        ControlPaint.DrawBorder(grRectLbl, pLOSender.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                }
                else
                {
                    // A plain click on the anchor always collapses the selection to the anchor
                    // alone. Unlike the move handler, there is no check for whether it was already
                    // selected, so a click ends a multi-item selection.
                    for (int i = 0; i < CopyBufferLibrary.Count; i++)
                        if (POLibrary != CopyBufferLibrary[i])
                        {
                            CopyBufferLibrary[i].Labela.BackColor = Color.White;
                            CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                            CopyBufferLibrary[i].Invalidate();
                        }
                    this.CopyBufferLibrary.Clear();

                    DodajDisplejObjekatuCopyBafer(pLOSender);
                    pLOSender.Labela.BackColor = SystemColors.Highlight;
                    pLOSender.Labela.ForeColor = Color.White;
                    Graphics grRectLbl = pLOSender.CreateGraphics();
                    ControlPaint.DrawBorder(grRectLbl, pLOSender.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                }
            }
        }
    }
}
