/*
 * Handles mouse input for the file list and the Library tiles, builds two kinds of timeline
 * objects, lists picture paths and detaches handlers when a control is removed. Clicks and
 * drag-starts put items into shared selection buffers. Ctrl toggles an item, Shift selects the
 * range between an anchor item and the current one, and a plain press replaces the selection. A
 * drag then carries the whole buffer in a DataObject. The selection look comes from label colours
 * plus a border drawn straight onto the control with CreateGraphics, so a repaint can erase it and
 * Invalidate is used to drop it. The builders wire an object and its child controls to the same
 * timeline handlers and add it to the panel of the selected timeline tab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using LORSATRO;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.InteropServices;
using DisplayStudio2017;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Imports the Win32 DestroyIcon function under its own name. It frees an HICON such as the
        /// one Bitmap.GetHicon creates, and returns true on success.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        private static extern bool UnistiIkonuKursora(IntPtr hIcon);

        // Icon handle behind the current library drag cursor.
        private IntPtr hIkonaKursoraLibrary = IntPtr.Zero;
        /// <summary>
        /// Starts a drag on a left-button move. A Library tile drags the library selection; any
        /// other sender is treated as a file item, updating focus flags, the drag cursor and the
        /// file selection before the file drag starts. DoDragDrop does not return until the drop or
        /// cancel, so every selection change here is done before a drop target reads the buffer.
        /// </summary>
        private void sil_MouseMove(object sender, MouseEventArgs e)
        {
            //da bi razlikovao pomeranje misa od drag and drop
            // (a move has no click count on Windows; Mono gives it the last press's count, 1)
            if (e.Button == MouseButtons.Left && e.Clicks <= 1)
            {
                // When the pointer is still at locationPoslednjaLokacija, the handler returns
                // without selecting or dragging anything.
                if (e.Location == locationPoslednjaLokacija) return;
                // A Library tab tile drags the library selection, taking the tile in as a click does.
                LibraryObjekat lo = sender as LibraryObjekat ?? ((Control)sender).Parent as LibraryObjekat;
                // A null here means the sender is neither a tile nor a child of one, so it falls
                // through to the file handling, where it must be a DMVFile or one of its Label or
                // PictureBox children.
                if (lo != null)
                {
                    // The Contains check keeps an existing multi-selection whole when the user
                    // drags one of its members. With Ctrl or Shift held, the click handler may
                    // toggle or range-select instead of selecting only this tile.
                    if (!CopyBufferLibrary.Contains(lo)) sil_MouseClick(sender, e);
                    // The library list itself is stored under a format name that differs from the
                    // one the file drag uses at the end, so a drop target can tell the two kinds
                    // of drag apart by format. The return skips all file handling.
                    flpLibrary.DoDragDrop(new DataObject("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)", CopyBufferLibrary), DragDropEffects.Copy);
                    return;
                }
                // Gives the file list focus and sets the library flag on and the timeline flag
                // off, as the click handler does for library tiles.
                flFiles.Focus();
                bLibraryFocus = true;
                ObeleziLibrary();
                bTimelineFocus = false;
                DMVFile f = null;
                Label l = new Label();
                PictureBox p = new PictureBox();
                // The sender is matched by exact runtime type against a throwaway Label and
                // PictureBox. A Label or PictureBox child maps to its parent DMVFile, and any
                // other sender is cast directly, which throws InvalidCastException if it is not a
                // DMVFile.
                if(sender.GetType() == l.GetType())
                {
                    Label callerLabel = (Label)sender;
                    f = (DMVFile)callerLabel.Parent;
                }
                else if(sender.GetType() == p.GetType())
                {
                    PictureBox callerPB = (PictureBox)sender;
                    f = (DMVFile)callerPB.Parent;
                }
                else
                {
                    f = (DMVFile)sender;
                }
                // Builds the bitmap for the drag cursor. The previous one is disposed first, and a
                // blank bitmap the size of the tile is the default.
                if (bmpFeedBack != null) bmpFeedBack.Dispose();
                bmpFeedBack = new Bitmap(f.Width, f.Height);
                Bitmap bmpPrazna = bmpFeedBack;
                // The file-type checks run in order, so if more than one matched, the last one
                // would set the icon. If none match, the blank tile-sized bitmap stays as the
                // cursor image.
                if (DMVFile.isAnimation(f.FileType)) bmpFeedBack = (Bitmap)ilIkone.Images[0];
                if (DMVFile.isWipe(f.FileType)) bmpFeedBack = (Bitmap)ilIkone.Images[3];
                if (DMVFile.isImage(f.FileType)) bmpFeedBack = (Bitmap)ilIkone.Images[1];
                if (DMVFile.isFont(f.FileType)) bmpFeedBack = (Bitmap)ilIkone.Images[4];
                // The blank bitmap is disposed only when an icon replaced it. Otherwise it remains
                // bmpFeedBack and is disposed at the next drag, at the top of this block.
                if (bmpFeedBack != bmpPrazna) bmpPrazna.Dispose();

                // GetHicon makes a native icon handle that must be freed with DestroyIcon. The old
                // handle is freed only after the new cursor exists, and the new handle is kept in
                // the field so that the next drag can free it.
                IntPtr hNovaIkona = bmpFeedBack.GetHicon();
                cursorSlika = new Cursor(hNovaIkona);
                if (hIkonaKursoraLibrary != IntPtr.Zero) UnistiIkonuKursora(hIkonaKursoraLibrary);
                hIkonaKursoraLibrary = hNovaIkona;
                // PODMVFile is the anchor for Shift ranges; the first drag just makes the dragged
                // file the anchor.
                if (PODMVFile == null) PODMVFile = f;
                if (PODMVFile != f) //razlicita selekcija 2 objekta
                {
                    // Ctrl toggles the file: a true result from the add call leads to removing it
                    // again and drawing it unselected, and a false result leads to drawing it
                    // highlighted.
                    if (IsKeyPressed(Keys.ControlKey))
                    {
                        if (DodajDisplejObjekatuCopyBafer(f))
                        {
                            UkloniDisplejObjekatizCopyBafera(f);
                            f.lbName.BackColor = Color.White;
                            f.lbName.ForeColor = Color.Black;
                            f.Invalidate();
                        }
                        else
                        {
                            f.lbName.BackColor = SystemColors.Highlight;
                            f.lbName.ForeColor = Color.White;
                            Graphics g = f.CreateGraphics();
                            ControlPaint.DrawBorder(g, f.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }
                    else if(IsKeyPressed(Keys.ShiftKey))
                    {
                        // Before a Shift range is rebuilt, every selected file except the anchor
                        // is drawn unselected, because the anchor keeps its highlight and is added
                        // again by the range loop.
                        for (int i = 0; i < CopyBufferDMVFile.Count; i++)
                        {
                            if (CopyBufferDMVFile[i] != PODMVFile) {
                                CopyBufferDMVFile[i].lbName.BackColor = Color.White;
                                CopyBufferDMVFile[i].lbName.ForeColor = Color.Black;
                                CopyBufferDMVFile[i].Invalidate();
                            }
                        }

                        CopyBufferDMVFile.Clear();

                        int index1, index2;

                        // The range is taken by position in flFiles.Controls, so it follows the
                        // order on screen and not the order of selection.
                        index1 = flFiles.Controls.IndexOf(PODMVFile);
                        index2 = flFiles.Controls.IndexOf(f);

                        // For example, anchor at 2 and file at 5: items 2 to 5 are added to the
                        // buffer, and 3, 4 and 5 are repainted highlighted, since the anchor
                        // already is.
                        if (index2 > index1)
                        {
                            for (int i = index1; i <= index2; i++)
                            {
                                DMVFile f1 = (DMVFile)flFiles.Controls[i];
                                DodajDisplejObjekatuCopyBafer(f1);
                                if(i > index1)
                                {
                                    f1.lbName.BackColor = SystemColors.Highlight;
                                    f1.lbName.ForeColor = Color.White;
                                    Graphics g = f1.CreateGraphics();
                                    ControlPaint.DrawBorder(g, f1.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                }
                                
                            }
                        }
                        else
                        {
                            // For example, anchor at 5 and file at 2: items 2 to 5 are added, and
                            // 2, 3 and 4 are highlighted, skipping the anchor at the top end.
                            for (int i = index2; i <= index1; i++)
                            {
                                DMVFile f1 = (DMVFile)flFiles.Controls[i];
                                DodajDisplejObjekatuCopyBafer(f1);
                                if (i < index1)
                                {
                                    f1.lbName.BackColor = SystemColors.Highlight;
                                    f1.lbName.ForeColor = Color.White;
                                    Graphics g = f1.CreateGraphics();
                                    ControlPaint.DrawBorder(g, f1.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                }
                            }
                        }
                    }
                    else if (!CopyBufferDMVFile.Contains(f))
                    {
                        // A plain drag on an unselected file collapses the selection to that file
                        // alone. If the file is already selected, this branch is skipped and the
                        // whole selection is dragged as it is.
                        for (int i = 0; i < CopyBufferDMVFile.Count; i++)
                        {
                            if (CopyBufferDMVFile[i] != f)
                            {
                                CopyBufferDMVFile[i].lbName.BackColor = Color.White;
                                CopyBufferDMVFile[i].lbName.ForeColor = Color.Black;
                                CopyBufferDMVFile[i].Invalidate();
                            }
                        }

                        CopyBufferDMVFile.Clear();

                        DodajDisplejObjekatuCopyBafer(f);
                        f.lbName.BackColor = SystemColors.Highlight;
                        f.lbName.ForeColor = Color.Black;
                        Graphics g = f.CreateGraphics();
                        ControlPaint.DrawBorder(g, f.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                    // After any press on a different file, including a Shift range, the anchor
                    // moves to that file, so the next Shift range starts from it.
                    PODMVFile = f;
                }
                else
                {
                    // Ctrl on the anchor itself toggles it the same way, but only the label's text
                    // colour is changed here, not its background.
                    if (IsKeyPressed(Keys.ControlKey))
                    {
                        if (DodajDisplejObjekatuCopyBafer(f))
                        {
                            UkloniDisplejObjekatizCopyBafera(f);
                            f.lbName.ForeColor = Color.Black;
                            f.Invalidate();
                        }
                        else
                        {
                            f.lbName.ForeColor = Color.Black;
                            Graphics g = f.CreateGraphics();
                            ControlPaint.DrawBorder(g, f.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }
                    else if (!CopyBufferDMVFile.Contains(f))
                    {
                        // A press on the anchor that is not in the file buffer clears the library
                        // selection, leaving POLibrary's look untouched, and then adds this file.
                        for (int i = 0; i < CopyBufferLibrary.Count; i++)
                        {
                            if (POLibrary != CopyBufferLibrary[i]) { 
                                CopyBufferLibrary[i].Labela.BackColor = Color.White;
                                CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                                CopyBufferLibrary[i].Invalidate();
                            }
                        }

                        CopyBufferLibrary.Clear();
                        DodajDisplejObjekatuCopyBafer(f);
                        f.lbName.ForeColor = Color.White;
                        Graphics g = f.CreateGraphics();
                        ControlPaint.DrawBorder(g, f.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                }
                // The selected files are dragged in the format that a list reads on the drop.
                flFiles.DoDragDrop(new DataObject("System.Collections.Generic.List(Of DisplayStudio2017.DMVFile)", CopyBufferDMVFile), DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Resolves the tile from the sender the same way the click handler does, then passes the
        /// whole CopyBufferLibrary to DodajIzLibraryuTimeline, so every selected tile is added and
        /// not only the one clicked.
        /// </summary>
        private void sil_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            LibraryObjekat pvb = null;
            Label l = new Label();
            PictureBox p = new PictureBox();
            if (sender.GetType() == l.GetType())
            {
                Label callerLabel = (Label)sender;
                pvb = (LibraryObjekat)callerLabel.Parent;
            }
            else if (sender.GetType() == p.GetType())
            {
                PictureBox callerPB = (PictureBox)sender;
                pvb = (LibraryObjekat)callerPB.Parent;
            }
            else
            {
                pvb = (LibraryObjekat)sender;
            }
            DodajIzLibraryuTimeline(CopyBufferLibrary);
        }
        /// <summary>
        /// Selects Library tiles on click. It focuses the library and trims the timeline selection
        /// to POTimeline, then applies Ctrl toggle, Shift range or plain selection on left clicks.
        /// POLibrary is the Shift anchor, and CopyBufferLibrary holds the result that drags and
        /// double-clicks use.
        /// </summary>
        private void sil_MouseClick(object sender, MouseEventArgs e)
        {
            flpLibrary.Focus();
            bLibraryFocus = true;
            ObeleziLibrary();          
            bTimelineFocus = false;
            // Removing an item shifts the rest down, so i is stepped back to recheck the same
            // slot. For example, [A, P, B] with P as POTimeline: A is removed, P is kept, then B
            // is removed, which leaves [P].
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
            {
                if (CopyBufferTimeline[i] != POTimeline)
                {
                    CopyBufferTimeline[i].Invalidate();
                    CopyBufferTimeline.Remove(CopyBufferTimeline[i]);
                    i--;
                }
            }
            // Sender resolution works as in the move handler. A child Label or PictureBox maps to
            // its parent, and anything else must be a LibraryObjekat or the cast throws.
            LibraryObjekat pvb = null;
            Label l = new Label();
            PictureBox p = new PictureBox();
            if (sender.GetType() == l.GetType())
            {
                Label callerLabel = (Label)sender;
                pvb = (LibraryObjekat)callerLabel.Parent;
            }
            else if (sender.GetType() == p.GetType())
            {
                PictureBox callerPB = (PictureBox)sender;
                pvb = (LibraryObjekat)callerPB.Parent;
            }
            else
            {
                pvb = (LibraryObjekat)sender;
            }
            // Only the left button changes the selection; a right click still moves focus and
            // trims the timeline selection above.
            if (e.Button == MouseButtons.Left)
            {
                // The first left click sets the Shift anchor to the clicked tile.
                if (POLibrary == null) POLibrary = pvb;
                if (POLibrary != pvb) //razlicita selekcija 2 objekta
                {
                    // Ctrl toggles the tile: a true result from the add call leads to removal and
                    // the unselected look, and a false one to the highlighted look.
                    if (IsKeyPressed(Keys.ControlKey))
                    {
                        if (DodajDisplejObjekatuCopyBafer(pvb))
                        {
                            UkloniDisplejObjekatizCopyBafera(pvb);
                            pvb.Labela.BackColor = Color.White;
                            pvb.Labela.ForeColor = Color.Black;
                            pvb.Invalidate();
                        }
                        else
                        {
                            pvb.Labela.BackColor = SystemColors.Highlight;
                            pvb.Labela.ForeColor = Color.White;
                            Graphics g = pvb.CreateGraphics();
                            ControlPaint.DrawBorder(g, pvb.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }
                    else if (IsKeyPressed(Keys.ShiftKey))
                    {
                        // Shift clears the selection except for the anchor's look, then adds every
                        // tile between the anchor and the clicked tile by position in flpLibrary.
                        // For example, anchor 1 and tile 4 give tiles 1 to 4, with 2, 3 and 4
                        // highlighted.
                        for (int i = 0; i < CopyBufferLibrary.Count; i++)
                        {
                            if (CopyBufferLibrary[i] != POLibrary)
                            {
                                CopyBufferLibrary[i].Labela.BackColor = Color.White;
                                CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                                CopyBufferLibrary[i].Invalidate();
                            }
                        }

                        CopyBufferLibrary.Clear();

                        int index1, index2;

                        index1 = flpLibrary.Controls.IndexOf(POLibrary);
                        index2 = flpLibrary.Controls.IndexOf(pvb);

                        if (index2 > index1)
                        {
                            for (int i = index1; i <= index2; i++)
                            {
                                LibraryObjekat f1 = (LibraryObjekat)flpLibrary.Controls[i];
                                DodajDisplejObjekatuCopyBafer(f1);
                                if (i > index1)
                                {
                                    f1.Labela.BackColor = SystemColors.Highlight;
                                    f1.Labela.ForeColor = Color.White;
                                    Graphics g = f1.CreateGraphics();
                                    ControlPaint.DrawBorder(g, f1.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                }
                            }
                        }
                        else
                        {
                            // In the reverse direction, anchor 4 and tile 1 add tiles 1 to 4 and
                            // highlight 1, 2 and 3, leaving the anchor as it is.
                            for (int i = index2; i <= index1; i++)
                            {
                                LibraryObjekat f1 = (LibraryObjekat)flpLibrary.Controls[i];
                                DodajDisplejObjekatuCopyBafer(f1);
                                if (i < index1)
                                {
                                    f1.Labela.BackColor = SystemColors.Highlight;
                                    f1.Labela.ForeColor = Color.White;
                                    Graphics g = f1.CreateGraphics();
                                    ControlPaint.DrawBorder(g, f1.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A plain click on another tile unhighlights the rest and makes that tile
                        // the only selection.
                        for (int i = 0; i < CopyBufferLibrary.Count; i++)
                        {
                            if (CopyBufferLibrary[i] != pvb) {
                                CopyBufferLibrary[i].Labela.BackColor = Color.White;
                                CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                                CopyBufferLibrary[i].Invalidate();
                            }
                        }

                        CopyBufferLibrary.Clear();

                        DodajDisplejObjekatuCopyBafer(pvb);
                        pvb.Labela.BackColor = SystemColors.Highlight;
                        pvb.Labela.ForeColor = Color.White;
                        Graphics g = pvb.CreateGraphics();
                        ControlPaint.DrawBorder(g, pvb.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                    // The anchor moves to the clicked tile after every left click on a different
                    // tile, so chained Shift clicks range from the last tile clicked.
                    POLibrary = pvb;
                }
                else
                {
                    // A click on the anchor tile toggles it with Ctrl; without Ctrl it collapses
                    // any multi-selection to this tile alone.
                    if (IsKeyPressed(Keys.ControlKey))
                    {
                        if(DodajDisplejObjekatuCopyBafer(pvb))
                        {
                            UkloniDisplejObjekatizCopyBafera(pvb);
                            pvb.Labela.BackColor = Color.White;
                            pvb.Labela.ForeColor = Color.Black;
                            pvb.Invalidate();
                        }
                        else
                        {
                            pvb.Labela.BackColor = SystemColors.Highlight;
                            pvb.Labela.ForeColor = Color.White;
                            Graphics g = pvb.CreateGraphics();
                            ControlPaint.DrawBorder(g, pvb.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }
                    else  
                    {
                        for (int i = 0; i < CopyBufferLibrary.Count; i++)
                        {
                            if (CopyBufferLibrary[i] != pvb) {
                                CopyBufferLibrary[i].Labela.BackColor = Color.White;
                                CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                                CopyBufferLibrary[i].Invalidate();
                            }
                        }

                        CopyBufferLibrary.Clear();
                        
                        DodajDisplejObjekatuCopyBafer(pvb);
                        pvb.Labela.BackColor = SystemColors.Highlight;
                        pvb.Labela.ForeColor = Color.White;
                        Graphics g = pvb.CreateGraphics();
                        ControlPaint.DrawBorder(g, pvb.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                }
            }
        }
        

        #region DynamicPanel Methods
        /// <summary>
        /// Creates a dynamic-panel timeline object and appends it to the selected timeline tab. The
        /// caller's index is stored on it and shown in its label, for example index 3 gives "Index:
        /// 3".
        /// </summary>
        private void addDynamicPanelToTimeline(int index)
        {
            DisplejObjekat pvb = new DisplejObjekat();
            pvb.Name = "DynamicPanel";
            pvb.Caption = "DPanel";
            pvb.AllowDrop = true;
            // Every click, move and double-click handler is wired both to the object and to its
            // four child controls, so a press on any part of the object reaches the same timeline
            // handler.
            pvb.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.form1 = this;
            pvb.Label = "Index: " + index.ToString();
            pvb.TipElementa = "DynamicPanel";
            pvb.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.lblText.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.dynamicPanelIndex = index;
            pvb.pbTipMedija.BackgroundImage = pvb.IListTipMedija.Images[4];
            pvb.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.lblText.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.lblText.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
            pvb.DragDrop += new DragEventHandler(displejobjekat_DragDrop);
            pvb.ContextMenuStrip = cmsDO;
            // The target is the first control of the selected timeline tab, which must be a
            // FlowLayoutPanel or the cast throws. A tab control with no selected tab gives an
            // index of -1 and fails.
            FlowLayoutPanel pnl = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            pnl.Controls.Add(pvb);
            // The object is added to the panel before UbaciLabeluNaVremenskuLiniju is called with
            // it.
            UbaciLabeluNaVremenskuLiniju(pvb);
        }

        /// <summary>
        /// Creates a static text object with the same wiring as the dynamic panel, sets up a
        /// PropText editor from the form's display settings and fonts, and appends the object to
        /// the selected timeline tab. It then makes the object the only timeline selection and
        /// opens its properties.
        /// </summary>
        private void addStaticTextToTimeline()
        {
            //dodavanje DO u GUI
            DisplejObjekat pvb = new DisplejObjekat();
            pvb.Name = "StaticText";
            pvb.Caption = "Text";
            pvb.AllowDrop = true;
            pvb.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.form1 = this;
            pvb.Label = "Index: ";
            pvb.TipElementa = "Tekst";
            pvb.Slika.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.Ime.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.lblText.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.panelPodloga.MouseClick += new MouseEventHandler(displejobjekat_MouseClick);
            pvb.pbTipMedija.BackgroundImage = pvb.IListTipMedija.Images[4];
            pvb.Slika.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.Ime.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.lblText.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.panelPodloga.MouseMove += new MouseEventHandler(displejobjekat_MouseMove);
            pvb.Slika.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.Ime.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.lblText.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.panelPodloga.MouseDoubleClick += new MouseEventHandler(displejobjekat_MouseDoubleClick);
            pvb.DragEnter += new DragEventHandler(displejobjekat_DragEnter);
            pvb.DragDrop += new DragEventHandler(displejobjekat_DragDrop);
            pvb.ContextMenuStrip = cmsDO;
            // The media index -1 is copied into the editor's indeksPozadine before UcitajPozadinu
            // runs.
            pvb.IndeksMedija = -1;
            pvb.Freeze = 10;
            pvb.TipTeksta = "Text";
            //dodavanje teksta u displej objekat
            PropText pT = new PropText();
            // The editor takes the segment sizes, the cross-shape flag, the segmentation and the
            // spacing ratio from the form's current fields.
            pT.backgroundImageList = getAllPictureFiles();
            pT.iSirinaSegmenta = iSirinaSegmenta;
            pT.iVisinaSegmenta = iVisinaSegmenta;
            pT.bOblikKrsta = bKrst;
            pT.bSegmentacijaDispleja = bSegmentacijaDispleja;
            pT.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
            // The background RGB values are copied only when bKrst is set, and they are copied
            // before PripremiPrikazDispleja runs.
            if (bKrst)
            {
                pT.RbojaPozadine = RbojaPozadine;
                pT.GbojaPozadine = GbojaPozadine;
                pT.BbojaPozadine = BbojaPozadine;
            }
            pT.PripremiPrikazDispleja();
            // BojaPiksela is assigned after PripremiPrikazDispleja and before BojaPikselauBajtNiz,
            // which runs on the value just set.
            pT.BojaPiksela = BojaPiksela;
            pT.BojaPikselauBajtNiz();
            pT.mainform = this;

            //DMV font souce
            pT.cmbFont.Items.Clear();

            // The font combo and the three font lists are cleared and then filled in one loop, so
            // the same index points to the same font file in all four.
            pT.sFontovi.Clear();
            pT.bFontovi.Clear();
            pT.iFontEncodings.Clear();
            // flData must hold a DMVFolder of the font type. With none, FirstOrDefault gives null
            // and reading its Path throws.
            global::DisplayStudio2017.DMVFolder DMVFolder = flData.Controls.OfType<global::DisplayStudio2017.DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
            DMVFile[] dmvFile = getFiles(DMVFolder.Path, DMVFolder.Type);
            pT.DMVFontFiles = dmvFile;
            foreach (var F in dmvFile)
            {
                pT.cmbFont.Items.Add(F.FileName);
                pT.sFontovi.Add(F.FileName);
                // Each font file's data is loaded from its path and stored next to its name and
                // its encoding.
                pT.bFontovi.Add(pT.UcitajFontuBajtNizNoviTip(F.Path));
                pT.iFontEncodings.Add(F.FontEncoding);
            }
            // TrenutniDO is set before indeksPozadine reads its IndeksMedija, which the editor
            // then uses to load the background.
            pT.TrenutniDO = pvb;
            pT.indeksPozadine = pT.TrenutniDO.IndeksMedija;
            //Metoda koja ucitava pozadinu
            pT.UcitajPozadinu();
            //Metoda koja generise objekte
            pT.UcitajObjekte();
            //Metoda koja pretvara string na slidici u sliku
            pT.SlikaTeksta();
            //Metoda koja racuna trajanje animacije
            pT.RacunajTrajanje();
            // TipTeksta was set to "Text" above, so this condition holds and the media-type icon
            // stays image 4.
            if ((pvb.TipTeksta == "Tekst") || (pvb.TipTeksta == "Text")) { pvb.pbTipMedija.BackgroundImage = pvb.IListTipMedija.Images[4]; }
            pvb.FontIndex = 0;
            pvb.Zoom = 0;
            pvb.Blinking = false;
            pvb.RollingText = false;
            // The same precondition holds as for dynamic panels: the selected tab's first control
            // must be a FlowLayoutPanel.
            FlowLayoutPanel pnl = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
            pnl.Controls.Add(pvb);

            // The object is in the panel before this point, so the selection reset, the border
            // drawn on its client area and its label on the timeline all act on a placed control.
            bSaveProject = true;
            OcistiCopyBaferiDodajNoviObjekat(pvb);
            Graphics g = pvb.CreateGraphics();
            ControlPaint.DrawBorder(g, pvb.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
            // The new object becomes the timeline anchor, so a later Shift click on the timeline
            // ranges from it.
            POTimeline = pvb;
            UbaciLabeluNaVremenskuLiniju(pvb);
            // The properties are opened last, once the object is selected, placed and labelled.
            OtvoriProperties(pvb);
        }
        #endregion

        #region API_PATH

        //getting full path
        public string[] imagePathList()
        {
            // Returns the full paths listed in order.txt, in file order, each prefixed with the
            // folder. For example, a line "a.bmp" becomes the folder path followed by "a.bmp". If
            // order.txt is missing, the result is an empty array.
            List<string> listStr = new List<string>();

            string path = "";

            // Only the BW display type sets a folder. For any other type, the path stays empty and
            // order.txt is looked up relative to the working directory.
            if (tipdispleja == TipDispleja.BW)
                path = Utils.DATA_FOLDER + "\\Data\\11 1C PICTURE V2\\";

            string[] list = null;


            if (System.IO.File.Exists(path + "order.txt"))
            {
                list = System.IO.File.ReadAllLines(path + "order.txt");
                if (list != null)
                    foreach (string s in list)
                        listStr.Add(path + s);
            }

            return listStr.ToArray();
        }

        /// <summary>
        /// For ControlEventArgs events such as ControlRemoved, the sender is the container and
        /// e.Control is the child. This handler casts the sender to DisplejObjekat, which throws if
        /// it is not one, and removes that object's handlers.
        /// </summary>
        private void Control_Removed(object sender, ControlEventArgs e)
        {
            DisplejObjekat f = (DisplejObjekat)sender;
            removeAllHandlersFromDO(f);
        }
        #endregion
    }
}
