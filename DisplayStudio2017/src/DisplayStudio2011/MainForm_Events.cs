/*
 * Handles the context-menu, mouse-click and drag-enter events of the display objects on MainForm's
 * timeline panels, and keeps their selection in state the form shares. Font elements have a single
 * selection held in POFonts. Other elements use an anchor in POTimeline plus the multi-selection
 * list CopyBufferTimeline. Ctrl toggles one object, Shift selects the range from the anchor, and a
 * plain click replaces the selection. A selection is shown by drawing a highlight border directly
 * onto the control through CreateGraphics, and is removed by calling Invalidate, because the
 * repaint does not include that border.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO.Ports; //-->za port
using System.Xml.Serialization;
using Excel = Microsoft.Office.Interop.Excel;
using System.Media; //-->za puštanje zvuka, beep-a
using System.Data.OleDb;
using System.Runtime.Serialization.Formatters.Binary;
using JockerSoft.Media;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs when a display object's context menu opens and first updates the selection, so the
        /// menu acts on what was right-clicked. Unlike the left-click handler, a plain right-click
        /// on an object that is already in CopyBufferTimeline keeps the existing multi-selection.
        /// This lets one menu command apply to every selected object.
        /// </summary>
        void cmsDO_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip cmsDispejObjekat = (ContextMenuStrip)sender;
            // SourceControl is the control the menu was opened on. The cast expects this menu to
            // be attached to DisplejObjekat controls.
            DisplejObjekat displejobjekat = (DisplejObjekat)cmsDispejObjekat.SourceControl;

            // Font elements never join CopyBufferTimeline. They only move the single POFonts
            // highlight.
            if (displejobjekat.TipElementa == "Font")
            {
                if (POFonts == null)
                {
                    POFonts = displejobjekat;


                    // A border drawn through CreateGraphics lasts only until the control next
                    // repaints. Invalidate is therefore enough to clear it later.
                    Graphics g = displejobjekat.CreateGraphics();
                    ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid);

                }
                else if (POFonts != displejobjekat)
                {
                    
                    // Repainting the old font selection wipes its border before POFonts moves to
                    // the new object.
                    POFonts.Invalidate();
                    POFonts = displejobjekat;

                    Graphics g = displejobjekat.CreateGraphics();
                    ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid); 
                }
                // Returning here keeps a font click from changing POTimeline or the timeline copy
                // buffer.
                return;
            }


            // On the first selection the clicked object becomes the anchor. Control then drops
            // into the else branch below, because anchor and clicked object are now equal.
            if (POTimeline == null)
            {
                POTimeline = displejobjekat;
            }
            // The clicked object differs from the anchor. The modifier keys held at this moment
            // decide how the selection changes, and the anchor moves to the clicked object at the
            // end.
            if (POTimeline != displejobjekat)
            {

                // Ctrl works as a toggle. If DodajDisplejObjekatuCopyBafer returns true, the
                // object is taken out again with UkloniDisplejObjekatizCopyBafera and repainted
                // without a border. Otherwise only the border is drawn.
                if (IsKeyPressed(Keys.ControlKey))
                {
                    if (DodajDisplejObjekatuCopyBafer(displejobjekat))
                    {
                        UkloniDisplejObjekatizCopyBafera(displejobjekat);
                        displejobjekat.Invalidate();
                    }
                    else
                    {
                        // The object stays highlighted after a false return from the add call.
                        Graphics g = displejobjekat.CreateGraphics();
                        ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                    }
                }
                else if (IsKeyPressed(Keys.ShiftKey))
                {
                    // Shift rebuilds the selection from scratch. Every buffered object except the
                    // anchor is repainted plainly. The anchor keeps its border because the range
                    // below always includes it again.
                    for (int i = 0; i < CopyBufferTimeline.Count; i++)
                    {
                        if (CopyBufferTimeline[i] != POTimeline)
                        {
                            CopyBufferTimeline[i].Invalidate(); //<-- ovo je potrebno kao podsetnik
                        }
                    }
                    CopyBufferTimeline.Clear();

                    // The range is measured in the FlowLayoutPanel of the active timeline tab. The
                    // sequencer tab is used instead only in sequencer mode. On any other tab no
                    // panel is found and Shift only clears the buffer.
                    FlowLayoutPanel POTimelineFLP = null;
                    if (tabProject.SelectedTab == tabTimeLine)
                    {
                        POTimelineFLP = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                    }
                    else if (bSekvencerMod && tabProject.SelectedTab == tabSequencer)
                    {
                        POTimelineFLP = (FlowLayoutPanel)tabControlSekvencer.TabPages[TimeLineSelectedIndex].Controls[0];
                    }
                    if (POTimelineFLP != null)
                    {
                        // Both positions are child indexes in the same panel. IndexOf gives -1 for
                        // a control that is not in that panel.
                        int index1 = POTimelineFLP.Controls.IndexOf(POTimeline);
                        int index2 = POTimelineFLP.Controls.IndexOf(displejobjekat);
                        if (index1 < 0)
                        {
                            // An anchor from another tab cannot bound a range here, so only the
                            // clicked item is selected.
                            POTimeline.Invalidate();
                            DodajDisplejObjekatuCopyBafer(displejobjekat);
                            Graphics g = displejobjekat.CreateGraphics();
                            ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                        }
                        else if (index2 > index1)
                        {
                            // With the anchor at index 2 and the click at index 5, positions 2, 3,
                            // 4 and 5 are added to the buffer.
                            for (int i = index1; i <= index2; i++)
                            {
                                DisplejObjekat DO = (DisplejObjekat)POTimelineFLP.Controls[i];
                                DodajDisplejObjekatuCopyBafer(DO);
                                // The anchor at index1 already carries its border, so only the new
                                // positions 3, 4 and 5 in that example are drawn.
                                if (i > index1)
                                {
                                    Graphics g = DO.CreateGraphics();
                                    ControlPaint.DrawBorder(g, DO.ClientRectangle,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                                }
                            }
                        }
                        else
                        {
                            // With the click before the anchor, for example click at 1 and anchor
                            // at 4, positions 1 through 4 are added. Borders go on 1, 2 and 3, and
                            // the anchor keeps its existing one.
                            for (int i = index2; i <= index1; i++)
                            {
                                DisplejObjekat DO = (DisplejObjekat)POTimelineFLP.Controls[i];
                                DodajDisplejObjekatuCopyBafer(DO);
                                if (i < index1)
                                {
                                    Graphics g = DO.CreateGraphics();
                                    ControlPaint.DrawBorder(g, DO.ClientRectangle,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A plain click on an object already in the buffer changes nothing, so the
                    // current multi-selection stays for the menu. Otherwise the buffer collapses
                    // to the clicked object alone.
                    if (!CopyBufferTimeline.Contains(displejobjekat))
                    {
                        for (int i = 0; i < CopyBufferTimeline.Count; i++)
                        {
                            if (CopyBufferTimeline[i] != displejobjekat)
                            {
                                CopyBufferTimeline[i].Invalidate(); //<-- ovo je potrebno kao podsetnik
                            }
                        }
                        CopyBufferTimeline.Clear();
                        DodajDisplejObjekatuCopyBafer(displejobjekat);
                        Graphics g = displejobjekat.CreateGraphics();
                        ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                    }
                }

                // The clicked object becomes the anchor for the next Shift range.
                POTimeline = displejobjekat;
            }
            else
            {
                // Clicking the anchor itself can still toggle it with Ctrl. Shift has no effect
                // here because a range from the anchor to itself adds nothing.
                if (IsKeyPressed(Keys.ControlKey))
                {
                    if (DodajDisplejObjekatuCopyBafer(displejobjekat))
                    {
                        UkloniDisplejObjekatizCopyBafera(displejobjekat);
                        displejobjekat.Invalidate();
                    }
                    else
                    {
                        Graphics g = displejobjekat.CreateGraphics();
                        ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                    }
                }
                else
                {
                    // As in the other branch, an anchor that is already buffered keeps the current
                    // selection, and an unbuffered one replaces it.
                    if (!CopyBufferTimeline.Contains(displejobjekat))
                    {
                        for (int i = 0; i < CopyBufferTimeline.Count; i++)
                        {
                            if (CopyBufferTimeline[i] != displejobjekat)
                            {
                                CopyBufferTimeline[i].Invalidate(); //<-- ovo je potrebno kao podsetnik
                            }
                        }
                        CopyBufferTimeline.Clear();
                        DodajDisplejObjekatuCopyBafer(displejobjekat);
                        Graphics g = displejobjekat.CreateGraphics();
                        ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                    }
                }
            }
        }

        /// <summary>
        /// Handles clicks on a display object or on its inner label, picture or panel. The timeline
        /// gets focus, library selections are dropped, and for the left button the same selection
        /// rules as the context menu apply. A double click then opens the properties editor.
        /// </summary>
        private void displejobjekat_MouseClick(object sender, MouseEventArgs e)
        {
            bLibrary = false;
            bNovi = false;
            DisplejObjekat displejobjekat = null;
            // These throwaway controls exist only so their runtime types can be compared with the
            // sender's type below.
            Label l = new Label();
            PictureBox pict = new PictureBox();
            Panel panel = new Panel();

            FlowLayoutPanel POTimelineFLP = null;

            // Every library selection except POLibrary is cleared and its label colours are reset.
            // After a removal, i is decremented so the loop rechecks the item that shifted into
            // that slot. With [A, POLibrary, C], the loop removes A, rechecks index 0 where
            // POLibrary now sits, and then removes C, leaving only POLibrary.
            for (int i = 0; i < CopyBufferLibrary.Count; i++)
            {
                if (CopyBufferLibrary[i] != POLibrary)
                {
                    CopyBufferLibrary[i].Labela.BackColor = Color.White; //<-- ovo je potrebno kao podsetnik
                    CopyBufferLibrary[i].Labela.ForeColor = Color.Black; //<-- ovo je potrebno kao podsetnik
                    CopyBufferLibrary[i].Invalidate(); //<-- ovo je potrebno kao podsetnik
                    CopyBufferLibrary.Remove(CopyBufferLibrary[i]);
                    i--;
                }
            }

            // The click may come from a child control. A Label sits directly in the display
            // object, a PictureBox sits inside a Panel inside it, and a Panel sits directly in it.
            // Any other sender is treated as the display object itself. The comparisons use the
            // exact type, so a subclass of these controls falls into the last branch.
            if (sender.GetType() == l.GetType())
            {
                Label tb = (Label)sender;
                displejobjekat = (DisplejObjekat)tb.Parent;
                POTimelineFLP = (FlowLayoutPanel)displejobjekat.Parent;
                // iIndeksDO records the clicked object's position in its timeline panel for use by
                // other members of the form.
                iIndeksDO = POTimelineFLP.Controls.GetChildIndex(displejobjekat);
            }
            else if (sender.GetType() == pict.GetType())
            {
                PictureBox pic = (PictureBox)sender;
                Panel p = (Panel)pic.Parent;
                displejobjekat = (DisplejObjekat)p.Parent;
                POTimelineFLP = (FlowLayoutPanel)displejobjekat.Parent;
                iIndeksDO = POTimelineFLP.Controls.GetChildIndex(displejobjekat);
            }
            else if (sender.GetType() == panel.GetType())
            {
                Panel p = (Panel)sender;
                displejobjekat = (DisplejObjekat)p.Parent;
                POTimelineFLP = (FlowLayoutPanel)displejobjekat.Parent;
                iIndeksDO = POTimelineFLP.Controls.GetChildIndex(displejobjekat);
            }
            else
            {
                displejobjekat = (DisplejObjekat)sender;
                POTimelineFLP = (FlowLayoutPanel)displejobjekat.Parent;
                iIndeksDO = POTimelineFLP.Controls.GetChildIndex(displejobjekat);
            }
            // Giving focus to the panel, rather than the small child control, keeps keyboard input
            // on the timeline.
            POTimelineFLP.Focus();



            bLibraryFocus = false;

            // The library focus flag is cleared before this call, and the timeline flag is set
            // after it.
            UkloniObelezavanjeLibrary();

            bTimelineFocus = true;
            // Only the left button changes the selection or opens properties. Right-clicks are
            // handled by the context menu's Opening event.
            if (e.Button == MouseButtons.Left)
            {
                if (displejobjekat.TipElementa != "Font")
                {
                    if (POTimeline == null)
                    {
                        POTimeline = displejobjekat;
                    }
                    // This follows the same anchor, Ctrl and Shift rules as the context-menu
                    // handler.
                    if (POTimeline != displejobjekat)
                    {

                        if (IsKeyPressed(Keys.ControlKey))
                        {
                            if (DodajDisplejObjekatuCopyBafer(displejobjekat))
                            {
                                UkloniDisplejObjekatizCopyBafera(displejobjekat);
                                displejobjekat.Invalidate();
                            }
                            else
                            {
                                Graphics g = displejobjekat.CreateGraphics();
                                ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                            }
                        }
                        else if (IsKeyPressed(Keys.ShiftKey))
                        {
                            // Shift clears the buffer but keeps the anchor's border. The anchor is
                            // re-added as one end of the range.
                            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                            {
                                if (CopyBufferTimeline[i] != POTimeline)
                                {

                                    CopyBufferTimeline[i].Invalidate(); //<-- ovo je potrebno kao podsetnik
                                }
                            }
                            CopyBufferTimeline.Clear();
                            FlowLayoutPanel SelectedTimelineFLP = null;
                            if (tabProject.SelectedTab == tabTimeLine)
                            {
                                SelectedTimelineFLP = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                            }
                            else if (bSekvencerMod && tabProject.SelectedTab == tabSequencer)
                            {
                                SelectedTimelineFLP = (FlowLayoutPanel)tabControlSekvencer.TabPages[TimeLineSelectedIndex].Controls[0];
                            }
                            if (SelectedTimelineFLP != null)
                            {
                                // If the anchor is not in the active panel, index1 is -1 and only
                                // the clicked object gets selected.
                                int index1 = SelectedTimelineFLP.Controls.IndexOf(POTimeline);
                                int index2 = SelectedTimelineFLP.Controls.IndexOf(displejobjekat);
                                if (index1 < 0)
                                {
                                    // An anchor from another tab cannot bound a range here, so
                                    // only the clicked item is selected.
                                    POTimeline.Invalidate();
                                    DodajDisplejObjekatuCopyBafer(displejobjekat);
                                    Graphics g = displejobjekat.CreateGraphics();
                                    ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                        SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                                }
                                else if (index2 > index1)
                                {
                                    // The anchor at index1 is added again but not redrawn, because
                                    // its border is already on screen.
                                    for (int i = index1; i <= index2; i++)
                                    {
                                        DisplejObjekat DO = (DisplejObjekat)SelectedTimelineFLP.Controls[i];
                                        DodajDisplejObjekatuCopyBafer(DO);
                                        if (i > index1)
                                        {
                                            Graphics g = DO.CreateGraphics();
                                            ControlPaint.DrawBorder(g, DO.ClientRectangle,
                                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                                        }
                                    }
                                }
                                else
                                {
                                    // This handles the case where the click comes before the
                                    // anchor. The loop runs from the click up to the anchor.
                                    for (int i = index2; i <= index1; i++)
                                    {
                                        DisplejObjekat DO = (DisplejObjekat)SelectedTimelineFLP.Controls[i];
                                        DodajDisplejObjekatuCopyBafer(DO);
                                        if (i < index1)
                                        {
                                            Graphics g = DO.CreateGraphics();
                                            ControlPaint.DrawBorder(g, DO.ClientRectangle,
                                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Unlike the context-menu handler, a plain left-click on a different
                            // object always collapses the selection to that object, even if it was
                            // already buffered.
                            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                            {
                                if (CopyBufferTimeline[i] != displejobjekat)
                                {
                                    CopyBufferTimeline[i].Invalidate(); //<-- ovo je potrebno kao podsetnik
                                }
                            }
                            CopyBufferTimeline.Clear();
                            DodajDisplejObjekatuCopyBafer(displejobjekat);
                            Graphics g = displejobjekat.CreateGraphics();
                            ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                        }

                        // The anchor moves only when the click was on a different object.
                        POTimeline = displejobjekat;
                    }
                    else
                    {
                        // Clicking the anchor again toggles it with Ctrl. Without Ctrl, the
                        // selection is reset to the anchor alone.
                        if (IsKeyPressed(Keys.ControlKey))
                        {
                            if (DodajDisplejObjekatuCopyBafer(displejobjekat))
                            {
                                UkloniDisplejObjekatizCopyBafera(displejobjekat);
                                displejobjekat.Invalidate();
                            }
                            else
                            {
                                Graphics g = displejobjekat.CreateGraphics();
                                ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CopyBufferTimeline.Count; i++)
                            {
                                if (CopyBufferTimeline[i] != displejobjekat)
                                {
                                    CopyBufferTimeline[i].Invalidate(); //<-- ovo je potrebno kao podsetnik
                                }
                            }
                            CopyBufferTimeline.Clear();
                            DodajDisplejObjekatuCopyBafer(displejobjekat);
                            Graphics g = displejobjekat.CreateGraphics();
                            ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                SystemColors.Highlight, 3, ButtonBorderStyle.Solid); //<-- ovo je potrebno kao podsetnik
                        }
                    }
                }
                else
                {
                    // Font elements only move the single POFonts highlight and leave
                    // CopyBufferTimeline as it is.
                    if (POFonts == null)
                    {
                        POFonts = displejobjekat;


                        Graphics g = displejobjekat.CreateGraphics();
                        ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid);

                    }
                    else if (POFonts != displejobjekat)
                    {
                        POFonts.Invalidate();
                        POFonts = displejobjekat;

                        Graphics g = displejobjekat.CreateGraphics();
                        ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                            SystemColors.Highlight, 3, ButtonBorderStyle.Solid); 
                    }
                }
                // A double click opens the properties editor for both font and non-font objects.
                // UgasiMainLoop runs before it and UkljuciMainLoop after it closes.
                if (e.Clicks == 2)
                {
                    UgasiMainLoop();
                    OtvoriProperties(displejobjekat);
                    UkljuciMainLoop();
                }
            }
        }

        /// <summary>
        /// This variant only records the object as current and refreshes its timeline label. It has
        /// no LoopAfterWipe check against the previous element.
        /// </summary>
        public void DisplejObjekatSEKVENCEREFEKATPromeniParametre(DisplejObjekat DO)
        {
            TrenutniDO = DO;
            IzmeniLabeluNaVremenskojLiniji(TrenutniDO);
        }

        /// <summary>
        /// Records the edited object and enforces a rule before refreshing its label. LoopAfterWipe
        /// may stay set only when the object directly before it on the active timeline tab is a
        /// "Prelaz" element.
        /// </summary>
        public void DisplejObjekatPromeniParametre(DisplejObjekat DO)
        {
            try
            {
                TrenutniDO = DO;
                // Only the timeline tab control is consulted, not the sequencer. The object's
                // position is looked up in that tab's panel.
                FlowLayoutPanel POTimelineFLP = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
                int indeks = POTimelineFLP.Controls.IndexOf(TrenutniDO);
                // Index 0 has no predecessor. Index -1 means the object is not in this panel. Both
                // fall into the else branch and clear the flag.
                if (indeks > 0)
                {
                    DisplejObjekat Dispejobjekat = (DisplejObjekat)POTimelineFLP.Controls[indeks - 1];
                    if (Dispejobjekat.TipElementa != "Prelaz")
                    {
                        // A previous element of any other type clears LoopAfterWipe. The flag is
                        // kept only when the predecessor is "Prelaz".
                        TrenutniDO.LoopAfterWipe = false;
                    }
                }
                else
                {
                    TrenutniDO.LoopAfterWipe = false;
                }
                // Any exception in these steps, such as a failed cast or a tab index out of range,
                // is caught and ignored. In that case the label is not refreshed.
                IzmeniLabeluNaVremenskojLiniji(TrenutniDO);
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// Decides whether a drag over a display object is accepted, and highlights the object
        /// under the pointer as the drop target.
        /// </summary>
        private void displejobjekat_DragEnter(object sender, DragEventArgs e)
        {
            // The formats are matched by the exact type-name strings of the dragged lists.
            // Timeline objects are dragged as DisplejObjekat lists and library items as
            // LibraryObjekat lists.
            if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)")
                || e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)"))
            {
                if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)"))
                {
                    e.Effect = DragDropEffects.Move;
                }
                // This check runs second, so if data carries both formats the effect ends up as
                // Copy.
                if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)"))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                DisplejObjekat displejobjekat = null;
                FlowLayoutPanel POTimelineFLP = null;

                Label l = new Label();
                PictureBox pict = new PictureBox();
                Panel panel = new Panel();

                // The target display object is found from the sender the same way as in the click
                // handler, and iIndeksDO is updated to its position.
                if (sender.GetType() == l.GetType())
                {
                    Label tb = (Label)sender;
                    displejobjekat = (DisplejObjekat)tb.Parent;
                    POTimelineFLP = (FlowLayoutPanel)displejobjekat.Parent;
                    iIndeksDO = POTimelineFLP.Controls.GetChildIndex(displejobjekat);
                }
                else if (sender.GetType() == pict.GetType())
                {
                    PictureBox pic = (PictureBox)sender;
                    Panel p = (Panel)pic.Parent;
                    displejobjekat = (DisplejObjekat)p.Parent;
                    POTimelineFLP = (FlowLayoutPanel)displejobjekat.Parent;
                    iIndeksDO = POTimelineFLP.Controls.GetChildIndex(displejobjekat);
                }
                else if (sender.GetType() == panel.GetType())
                {
                    Panel p = (Panel)sender;
                    displejobjekat = (DisplejObjekat)p.Parent;
                    POTimelineFLP = (FlowLayoutPanel)displejobjekat.Parent;
                    iIndeksDO = POTimelineFLP.Controls.GetChildIndex(displejobjekat);
                }
                else
                {
                    displejobjekat = (DisplejObjekat)sender;
                    POTimelineFLP = (FlowLayoutPanel)displejobjekat.Parent;
                    iIndeksDO = POTimelineFLP.Controls.GetChildIndex(displejobjekat);
                }
                // Without Ctrl, the border of the previously hovered object is removed. It is kept
                // only if that object is the current target or is in the copy buffer, so selected
                // objects stay marked. With Ctrl held, earlier hover borders remain on screen.
                if (!IsKeyPressed(Keys.ControlKey))
                {

                    if (DOPredhodniDragEnter != null)
                    {
                        if (DOPredhodniDragEnter != displejobjekat && !DisplejObjekatPostojiuCopyBaferu(DOPredhodniDragEnter))
                        {
                            DOPredhodniDragEnter.Invalidate();
                        }
                    }
                }

                // The current target is remembered so the next DragEnter can clear its border.
                DOPredhodniDragEnter = displejobjekat;

                // The border shows where the drop will land. Any later repaint of the control
                // removes it.
                Graphics g = displejobjekat.CreateGraphics();
                ControlPaint.DrawBorder(g, displejobjekat.ClientRectangle, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight,
                    3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid); 

            }
            else
            {
                // Data in any other format is refused, and no highlight is drawn.
                e.Effect = DragDropEffects.None;
            }
        }

    }
}
