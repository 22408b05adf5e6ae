/*
 * Keeps track of which DisplejObjekat items on the timeline and sequencer tabs are selected, and
 * shows a selection by drawing a highlight border straight onto each control; a later Invalidate
 * erases that border again. A left click and the opening of an item's context menu both run the
 * same Ctrl (toggle one item), Shift (range from the anchor) and plain-click rules over the shared
 * CopyBufferTimeline list and the POTimeline anchor. Items of type "Font" instead get a separate
 * single selection held in POFonts. The click and drag handlers first walk from the child control
 * that raised the event up to the owning DisplejObjekat and its FlowLayoutPanel. The
 * parameter-change methods refresh an item's timeline label, and DragEnter picks a drop effect and
 * moves the hover border.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using LORSATRO;
using Message = System.Windows.Forms.Message;

namespace DisplayStudio2017
{
    /// <summary>
    /// This class defines the other members of the MainForm class.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// Opening of ContextMenu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmsDO_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // SourceControl is the control the menu was opened on, and the cast throws unless that
            // control is a DisplejObjekat.
            ContextMenuStrip sen = (ContextMenuStrip)sender;
            DisplejObjekat DO = (DisplejObjekat)sen.SourceControl;

            // Items of type "Font" stay out of the timeline multi-selection and use the single
            // POFonts selection in the else branch at the end.
            if (DO.TipElementa != "Font")
            {
                // With no anchor yet, the item becomes the anchor, so this first click goes on to
                // the POTimeline == DO branch further down.
                if (POTimeline == null)
                    POTimeline = DO;
                // For an item other than the anchor, Ctrl toggles it, Shift selects the range from
                // the anchor, and a plain click selects it alone unless it is already selected. In
                // each of these cases the item becomes the new anchor at the end.
                if (POTimeline != DO)
                {
                    // Detekcija klika da li je bila ctrl uz klik, pa ako je bila - biranje vise objekata za rad
                    if (IsKeyPressed(Keys.ControlKey))
                    {
                        // Ctrl toggle: when the add call returns true, the item is taken back out
                        // of the buffer and repainted, which erases its border. Otherwise the
                        // border is drawn so the item shows as selected.
                        if (DodajDisplejObjekatuCopyBafer(DO) == true)
                        {
                            UkloniDisplejObjekatizCopyBafera(DO);
                            DO.Invalidate();
                        }
                        else
                        {
                            // The border is drawn through CreateGraphics outside any Paint event,
                            // and the code relies on Invalidate to remove it, so it lasts only
                            // until the control next repaints.
                            Graphics g = DO.CreateGraphics();
                            ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }
                    else
                    {
                        // Detekcija klika da li je bila shift uz klik, pa ako je bila - biranje vise objekata za rad - od do
                        if (IsKeyPressed(Keys.ShiftKey))
                        {
                            // Selectovanje ostalih kontrola od i do selectovane
                            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                            {
                                // Every old selection except the anchor is repainted to drop its
                                // border. The anchor keeps its border because it is one end of the
                                // new range, and the range loops below do not redraw it.
                                if (CopyBufferTimeline[i] != POTimeline)
                                    CopyBufferTimeline[i].Invalidate();
                            }
                            // The range replaces the whole previous selection rather than adding
                            // to it.
                            CopyBufferTimeline.Clear();
                            FlowLayoutPanel FLP = null;
                            // The range comes from the FlowLayoutPanel of the active timeline tab,
                            // or of the sequencer tab when bSekvencerMod is set, and
                            // TimeLineSelectedIndex picks the page in either tab control. If
                            // neither case applies, FLP stays null, nothing is added, and the
                            // selection stays empty while POTimeline still moves to DO.
                            if ((tabProject.SelectedTab == tabTimeLine))
                                FLP = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                            else if (bSekvencerMod == true && tabProject.SelectedTab == tabSequencer)
                                FLP = (FlowLayoutPanel)tabControlSekvencer.TabPages[TimeLineSelectedIndex].Controls[0];

                            if (FLP != null)
                            {
                                // Positions in the panel bound the range, and IndexOf returns -1
                                // for a control that is not in this panel.
                                int iIndedxPozicije = FLP.Controls.IndexOf(POTimeline);
                                int iIndedxPozicijeOvog = FLP.Controls.IndexOf(DO);
                                if (iIndedxPozicije < 0)
                                {
                                    // An anchor from another tab cannot bound a range here, so only the
                                    // clicked item is selected.
                                    POTimeline.Invalidate();
                                    DodajDisplejObjekatuCopyBafer(DO);
                                    Graphics g = DO.CreateGraphics();
                                    ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                }
                                else if (iIndedxPozicijeOvog > iIndedxPozicije)
                                {
                                    // Forward range with both ends included. Example: with the
                                    // anchor at 2 and the clicked item at 5, items 2, 3, 4 and 5
                                    // go into the buffer and borders are drawn on 3, 4 and 5,
                                    // because item 2 still has its border.
                                    for (int i = iIndedxPozicije; i <= iIndedxPozicijeOvog; i++)
                                    {
                                        // Every control in the panel is cast to DisplejObjekat, so
                                        // a control of any other type inside the range would
                                        // throw.
                                        DisplejObjekat TempDO = (DisplejObjekat)FLP.Controls[i];
                                        DodajDisplejObjekatuCopyBafer(TempDO);
                                        if (i > iIndedxPozicije)
                                        {
                                            Graphics g = TempDO.CreateGraphics();
                                            ControlPaint.DrawBorder(g, TempDO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                        }
                                    }
                                }
                                else
                                {
                                    // Backward range with both ends included. Example: with the
                                    // anchor at 5 and the clicked item at 2, items 2 to 5 go into
                                    // the buffer and borders are drawn on 2, 3 and 4, leaving the
                                    // anchor's existing border.
                                    for (int i = iIndedxPozicijeOvog; i <= iIndedxPozicije; i++)
                                    {
                                        DisplejObjekat TempDO = (DisplejObjekat)FLP.Controls[i];
                                        DodajDisplejObjekatuCopyBafer(TempDO);
                                        if (i < iIndedxPozicije)
                                        {
                                            Graphics g = TempDO.CreateGraphics();
                                            ControlPaint.DrawBorder(g, TempDO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A plain click on an item that is already in the buffer keeps the
                            // whole selection. Otherwise the selection is replaced by this item
                            // alone, so the menu can open over an existing multi-selection without
                            // losing it.
                            if (CopyBufferTimeline.Contains(DO) == false)
                            {
                                for (int i = 0; i < CopyBufferTimeline.Count; i++)
                                {
                                    if (CopyBufferTimeline[i] != DO)
                                        CopyBufferTimeline[i].Invalidate();
                                }
                                CopyBufferTimeline.Clear();
                                DodajDisplejObjekatuCopyBafer(DO);
                                Graphics g = DO.CreateGraphics();
                                ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }
                        }
                    }
                    // The clicked item becomes the anchor after the Ctrl, Shift and plain branches
                    // alike, so the next Shift range starts here.
                    POTimeline = DO;
                }
                else
                {
                    // When the anchor itself is clicked, Ctrl toggles it like any other item, and
                    // POTimeline does not change.
                    if (IsKeyPressed(Keys.ControlKey))
                    {
                        if (DodajDisplejObjekatuCopyBafer(DO) == true)
                        {
                            UkloniDisplejObjekatizCopyBafera(DO);
                            DO.Invalidate();
                        }
                        else
                        {
                            Graphics g = DO.CreateGraphics();
                            ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }
                    else
                    {
                        // If the anchor is not in the buffer, the old selection is repainted away
                        // and replaced by the anchor alone; if it is already there, the selection
                        // is kept.
                        if (CopyBufferTimeline.Contains(DO) == false)
                        {
                            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                            {
                                if (CopyBufferTimeline[i] != DO)
                                    CopyBufferTimeline[i].Invalidate();
                            }
                            CopyBufferTimeline.Clear();
                            DodajDisplejObjekatuCopyBafer(DO);
                            Graphics g = DO.CreateGraphics();
                            ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }
                }
            }
            else
            {
                // Font items have a single selection. The first one picked is highlighted, and
                // picking a different one erases the previous border before the new one is
                // highlighted; picking the current one again changes nothing.
                if (POFonts == null)
                {
                    POFonts = DO;
                    Graphics g = DO.CreateGraphics();
                    ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                }
                else
                {
                    if (POFonts != DO)
                    {
                        POFonts.Invalidate();
                        POFonts = DO;
                        Graphics g = DO.CreateGraphics();
                        ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                }
            }
        }

        /// <summary>
        /// Mouse click on item in timeline
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void displejobjekat_MouseClick(object sender, MouseEventArgs e)
        {
            // Clears the bLibrary and bNovi flags at the start of every click, whatever the
            // button.
            bLibrary = false;
            bNovi = false;

            DisplejObjekat DO = null;

            // These three controls are created only so their runtime types can be compared with
            // the sender's type below; they are never shown.
            Label l = new Label();
            PictureBox p = new PictureBox();
            Panel pn = new Panel();
            FlowLayoutPanel FLP = null;
            // Drops every library selection except POLibrary, setting its label back to a white
            // background and black text and repainting it. Remove shifts later entries down one
            // place, so i-- makes the loop test the same index again and no entry is skipped.
            for (int i = 0; i < CopyBufferLibrary.Count; i++)
            {
                if (CopyBufferLibrary[i] != POLibrary)
                {
                    CopyBufferLibrary[i].Labela.BackColor = Color.White;
                    CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                    CopyBufferLibrary[i].Invalidate();
                    CopyBufferLibrary.Remove(CopyBufferLibrary[i]);
                    i--;
                }
            }
            // The item's child controls raise this handler too, so the sender is walked up to the
            // owning DisplejObjekat. A Label sits directly in it, and a PictureBox sits in a Panel
            // that sits in it. The tests compare exact runtime types, so a control of a derived
            // type reaches the last branch.
            if (sender.GetType() == l.GetType())
            {
                Label lb = (Label)sender;
                DO = (DisplejObjekat)lb.Parent;
                FLP = (FlowLayoutPanel)DO.Parent;

                // iIndeksDO is a shared field, overwritten here with the item's position in its
                // FlowLayoutPanel.
                iIndeksDO = FLP.Controls.GetChildIndex(DO);
            }
            else
            {
                if (sender.GetType() == p.GetType())
                {
                    PictureBox pb = (PictureBox)sender;
                    Panel panelLabela = (Panel)pb.Parent;
                    DO = (DisplejObjekat)panelLabela.Parent;
                    FLP = (FlowLayoutPanel)DO.Parent;

                    iIndeksDO = FLP.Controls.GetChildIndex(DO);
                }
                else
                {
                    // Desilo se da panelLabela prekriva i PicturaBox i Label - onda gde je misis
                    if (sender.GetType() == pn.GetType())
                    {
                        Panel panelLabela = (Panel)sender;
                        DO = (DisplejObjekat)panelLabela.Parent;
                        FLP = (FlowLayoutPanel)DO.Parent;

                        iIndeksDO = FLP.Controls.GetChildIndex(DO);
                    }
                    else
                    {
                        // Any other sender is taken to be the DisplejObjekat itself, and the cast
                        // throws if it is not.
                        DO = (DisplejObjekat)sender;
                        FLP = (FlowLayoutPanel)DO.Parent;

                        iIndeksDO = FLP.Controls.GetChildIndex(DO);
                    }
                }
            }
            // Focus moves to the panel that holds the clicked item, and the library marking is
            // cleared before the timeline is flagged as focused.
            FLP.Focus();
            bLibraryFocus = false;
            UkloniObelezavanjeLibrary();
            bTimelineFocus = true;

            // Only the left button changes the selection or opens properties; other buttons only
            // run the focus and library clean-up above.
            if (e.Button == MouseButtons.Left)
            {
                if (DO.TipElementa != "Font")
                {
                    if (POTimeline == null)
                        POTimeline = DO;
                    // Same rules as in the context-menu handler, except that a plain click always
                    // collapses the selection to the clicked item, even when it was already
                    // selected.
                    if (POTimeline != DO)
                    {
                        // Detekcija klika da li je bila ctrl uz klik, pa ako je bila - biranje vise objekata za rad
                        if (IsKeyPressed(Keys.ControlKey))
                        {
                            if (DodajDisplejObjekatuCopyBafer(DO) == true)
                            {
                                UkloniDisplejObjekatizCopyBafera(DO);
                                DO.Invalidate();
                            }
                            else
                            {
                                Graphics g = DO.CreateGraphics();
                                ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }
                        }
                        else
                        {
                            // Detekcija klika da li je bila shift uz klik, pa ako je bila - biranje vise objekata za rad - od do
                            if (IsKeyPressed(Keys.ShiftKey))
                            {
                                // Selectovanje ostalih kontrola od i do selectovane
                                for (int i = 0; i < CopyBufferTimeline.Count; i++)
                                {
                                    if (CopyBufferTimeline[i] != POTimeline)
                                        CopyBufferTimeline[i].Invalidate();
                                }
                                CopyBufferTimeline.Clear();
                                FlowLayoutPanel panelDOs = null;
                                if ((tabProject.SelectedTab == tabTimeLine))
                                    panelDOs = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                                else if (bSekvencerMod == true && tabProject.SelectedTab == tabSequencer)
                                    panelDOs = (FlowLayoutPanel)tabControlSekvencer.TabPages[TimeLineSelectedIndex].Controls[0];

                                if (panelDOs != null)
                                {
                                    int iIndedxPozicije = panelDOs.Controls.IndexOf(POTimeline);
                                    int iIndedxPozicijeOvog = panelDOs.Controls.IndexOf(DO);
                                    if (iIndedxPozicije < 0)
                                    {
                                        // An anchor from another tab cannot bound a range here, so only
                                        // the clicked item is selected.
                                        POTimeline.Invalidate();
                                        DodajDisplejObjekatuCopyBafer(DO);
                                        Graphics g = DO.CreateGraphics();
                                        ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                    }
                                    else if (iIndedxPozicijeOvog > iIndedxPozicije)
                                    {
                                        for (int i = iIndedxPozicije; i <= iIndedxPozicijeOvog; i++)
                                        {
                                            DisplejObjekat TempDO = (DisplejObjekat)panelDOs.Controls[i];
                                            DodajDisplejObjekatuCopyBafer(TempDO);
                                            if (i > iIndedxPozicije)
                                            {
                                                Graphics g = TempDO.CreateGraphics();
                                                ControlPaint.DrawBorder(g, TempDO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int i = iIndedxPozicijeOvog; i <= iIndedxPozicije; i++)
                                        {
                                            DisplejObjekat TempDO = (DisplejObjekat)panelDOs.Controls[i];
                                            DodajDisplejObjekatuCopyBafer(TempDO);
                                            if (i < iIndedxPozicije)
                                            {
                                                Graphics g = TempDO.CreateGraphics();
                                                ControlPaint.DrawBorder(g, TempDO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Unlike the context-menu path there is no Contains check, so the
                                // selection becomes this item alone.
                                for (int i = 0; i < CopyBufferTimeline.Count; i++)
                                {
                                    if (CopyBufferTimeline[i] != DO)
                                        CopyBufferTimeline[i].Invalidate();
                                }
                                CopyBufferTimeline.Clear();
                                DodajDisplejObjekatuCopyBafer(DO);
                                Graphics g = DO.CreateGraphics();
                                ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }
                        }
                        POTimeline = DO;
                    }
                    else
                    {
                        if (IsKeyPressed(Keys.ControlKey))
                        {
                            if (DodajDisplejObjekatuCopyBafer(DO) == true)
                            {
                                UkloniDisplejObjekatizCopyBafera(DO);
                                DO.Invalidate();
                            }
                            else
                            {
                                Graphics g = DO.CreateGraphics();
                                ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                            }
                        }
                        else
                        {
                            // A plain click on the anchor likewise resets the selection to the
                            // anchor alone.
                            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                            {
                                if (CopyBufferTimeline[i] != DO)
                                    CopyBufferTimeline[i].Invalidate();
                            }
                            CopyBufferTimeline.Clear();
                            DodajDisplejObjekatuCopyBafer(DO);
                            Graphics g = DO.CreateGraphics();
                            ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }
                }
                else
                {
                    // Font items use the separate POFonts selection exactly as in the context-menu
                    // handler.
                    if (POFonts == null)
                    {
                        POFonts = DO;
                        Graphics g = DO.CreateGraphics();
                        ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                    }
                    else
                    {
                        if (POFonts != DO)
                        {
                            POFonts.Invalidate();
                            POFonts = DO;
                            Graphics g = DO.CreateGraphics();
                            ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                    }
                }
                // On a double click, the selection logic above has already run for this click, and
                // then the item's properties are opened. This applies to Font items as well. The
                // OtvoriProperties call sits between UgasiMainLoop and UkljuciMainLoop.
                if (e.Clicks == 2)
                {
                    UgasiMainLoop();
                    OtvoriProperties(DO);
                    UkljuciMainLoop();
                }
            }
        }


        /// <summary>
        /// Sets TrenutniDO and refreshes the item's timeline label. Unlike
        /// DisplejObjekatPromeniParametre, it does not look at neighbouring items and does not
        /// touch LoopAfterWipe.
        /// </summary>
        public void DisplejObjekatSEKVENCEREFEKATPromeniParametre(DisplejObjekat DO)
        {
            TrenutniDO = DO;

            IzmeniLabeluNaVremenskojLiniji(TrenutniDO);
        }

        /// <summary>
        /// Change parameters of a DisplejObjekat in Timeline
        /// </summary>
        /// <param name="DO"></param>
        public void DisplejObjekatPromeniParametre(DisplejObjekat DO)
        {
            // Any exception, for example from a missing tab page or a failed cast, is swallowed by
            // the empty catch below, and the label is then not refreshed.
            try
            {
                // TrenutniDO is set before anything that can throw, so it holds DO even when a
                // later step fails.
                TrenutniDO = DO;
                // The panel comes from the selected page of tabControlTimeline by that control's
                // own SelectedIndex, not from TimeLineSelectedIndex.
                FlowLayoutPanel panelDOs = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];

                // IA1070Mod
                int indexOfCurrentDO = panelDOs.Controls.IndexOf(TrenutniDO);
                // LoopAfterWipe is only ever cleared here, never set. It stays as it was only when
                // the item directly before this one has TipElementa "Prelaz"; index 0 and -1 (not
                // in this panel) both clear it. Example: in [Prelaz, X], X at index 1 keeps its
                // flag, while in [Y, X] it loses it.
                if(indexOfCurrentDO >0)
                {
                    // The previous control is cast to DisplejObjekat, and a failure there lands in
                    // the catch.
                    DisplejObjekat FirstPrevious = (DisplejObjekat)panelDOs.Controls[indexOfCurrentDO - 1];
                    if (FirstPrevious.TipElementa != "Prelaz")
                        TrenutniDO.LoopAfterWipe = false;
                }
                else
                    TrenutniDO.LoopAfterWipe = false;
                // IA1070Mod
                IzmeniLabeluNaVremenskojLiniji(TrenutniDO);
            }
            catch
            {
            }
        }
        /// <summary>
        /// DragEnter event in timeline - to handle copy/move/insert operation in timeline
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void displejobjekat_DragEnter(object sender, DragEventArgs e)
        {
            // Da li je bila kontrola koju prenosim
            if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)") ||
                e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2017.DMVFile)"))
            {
                //IA1031Mod
                if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)"))
                {
                    // The two data format names are matched as plain strings. Data in the first
                    // format gets Move and data in the second gets Copy, and if both are present
                    // Copy wins because its check runs second.
                    e.Effect = DragDropEffects.Move;
                }
                //IA1031Mod
                if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2017.DMVFile)"))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                // Drag events arrive from the item's child controls too, so the sender is resolved
                // to the owning DisplejObjekat the same way as in the click handler, which also
                // overwrites iIndeksDO.
                DisplejObjekat DO = null;

                Label l = new Label();
                PictureBox p = new PictureBox();
                Panel pn = new Panel();
                FlowLayoutPanel FLP = null;

                if (sender.GetType() == l.GetType())
                {
                    Label lb = (Label)sender;
                    DO = (DisplejObjekat)lb.Parent;
                    FLP = (FlowLayoutPanel)DO.Parent;

                    iIndeksDO = FLP.Controls.GetChildIndex(DO);
                }
                else
                {
                    if (sender.GetType() == p.GetType())
                    {
                        PictureBox pb = (PictureBox)sender;
                        Panel panelLabela = (Panel)pb.Parent;
                        DO = (DisplejObjekat)panelLabela.Parent;
                        FLP = (FlowLayoutPanel)DO.Parent;

                        iIndeksDO = FLP.Controls.GetChildIndex(DO);
                    }
                    else
                    {
                        if (sender.GetType() == pn.GetType())
                        {
                            Panel panelLabela = (Panel)sender;
                            DO = (DisplejObjekat)panelLabela.Parent;
                            FLP = (FlowLayoutPanel)DO.Parent;

                            iIndeksDO = FLP.Controls.GetChildIndex(DO);
                        }
                        else
                        {
                            DO = (DisplejObjekat)sender;
                            FLP = (FlowLayoutPanel)DO.Parent;

                            iIndeksDO = FLP.Controls.GetChildIndex(DO);
                        }
                    }
                }
                // Iscrtavanje okvira zbog boljeg isticanja lokacije
                if (IsKeyPressed(Keys.ControlKey) != true)
                {
                    // Without Ctrl held, the border on the previously hovered item is erased by
                    // repainting it, unless that item is in the copy buffer, whose border must
                    // stay, or is the item now entered. With Ctrl held, earlier hover borders are
                    // left in place.
                    if (DOPredhodniDragEnter != null)
                    {
                        if (DOPredhodniDragEnter != DO)
                        {
                            if (DisplejObjekatPostojiuCopyBaferu(DOPredhodniDragEnter) != true)
                            {
                                DOPredhodniDragEnter.Invalidate();
                            }
                        }
                    }
                }
                // Remembers the hovered item so the next DragEnter can erase its border, then
                // highlights it.
                DOPredhodniDragEnter = DO;
                Graphics g = DO.CreateGraphics();
                ControlPaint.DrawBorder(g, DO.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
            }
            else
            {
                // Any other data is refused, no border is drawn, and DOPredhodniDragEnter stays
                // unchanged.
                e.Effect = DragDropEffects.None;
            }
        }
    }
}
