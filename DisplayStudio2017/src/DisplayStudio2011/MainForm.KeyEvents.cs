/*
 * Handles keyboard shortcuts for the main form and fills and opens the scheduler dialog. Key
 * handling only acts in the ObicanRad mode. It works on two selection lists: CopyBufferLibrary for
 * library items and CopyBufferTimeline for timeline or sequencer items. POLibrary and POTimeline
 * track the last-selected item in each, and bLibraryFocus and bTimelineFocus decide which list a
 * key acts on. Arrow keys move or extend the selection, while Delete, Ctrl+X/C/V/A and Enter act
 * on it through the buffer helpers. The scheduler click handler drops entries whose list index no
 * longer matches a timeline tab, then copies the rest into a new SchedulerForma before showing it
 * modally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;



namespace DisplayStudio2011 {
    public partial class MainForm :Form {
        /// <summary>
        /// Two work modes; both key handlers below do nothing unless the form is in ObicanRad, and
        /// the scheduler handler checks for AktivniPaneli to touch the active-panel grid first.
        /// </summary>
        private enum ModRada { ObicanRad, AktivniPaneli };

        #region KeyEvents
        /// <summary>
        /// Handles Delete and the Left/Right arrows by checking live key state through IsKeyPressed
        /// rather than e.KeyCode, so a key held alongside Ctrl is seen too. Delete removes the
        /// buffered timeline or sequencer items, or the selected font, or (after a Yes/No prompt)
        /// the buffered library elements. Right/Left move the selection one control along the flow
        /// panel in focus: with Ctrl held the new item is added to the existing selection,
        /// otherwise the old selection is cleared first. Nothing moves past either end of the
        /// panel.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e) {
            if (modrada == ModRada.ObicanRad) {
                #region Delete
                // Delete acts on the timeline area when it has focus, otherwise on the library; if
                // neither flag is set nothing is deleted.
                if (IsKeyPressed(Keys.Delete)) {
                    if (bTimelineFocus) {
                        //brisanje sa 1 timeline-a
                        if (tabProject.SelectedIndex == 0) {
                            // Removal of timeline controls is bracketed by UgasiMainLoop and
                            // UkljuciMainLoop, so the panel is changed only between those two
                            // calls.
                            UgasiMainLoop();
                            // The step i--, i++ leaves i at 0, so each pass works on the first
                            // buffered item and then removes it from the buffer, draining the
                            // list. Example: buffer [A, B]: A is handled and removed, leaving [B]
                            // with i still 0; B is handled, leaving [], and 0 < 0 ends the loop.
                            for (Int32 i = 0; i < CopyBufferTimeline.Count; i--, i++) {
                                FlowLayoutPanel temppanel = (FlowLayoutPanel)CopyBufferTimeline[i].Parent;
                                // The item's position in its own parent panel is used to reach its
                                // neighbours on both sides.
                                Int32 index = temppanel.Controls.GetChildIndex(CopyBufferTimeline[i]);
                                // A "Prelaz" element directly before a deleted item goes with it,
                                // unless it is itself selected (then the loop removes it on its
                                // own turn). Example: panel [T, A] with only A buffered and T a
                                // "Prelaz": A is at index 1, so T at index 0 loses its timeline
                                // label and is disposed.
                                if (index > 0) {
                                    DisplejObjekat tempDispleObj = (DisplejObjekat)temppanel.Controls[index - 1];
                                    if (!DisplejObjekatPostojiuCopyBaferu(tempDispleObj) && tempDispleObj.TipElementa == "Prelaz") {
                                        UkloniLabeluSaVremenskeLinije(tempDispleObj);
                                        tempDispleObj.Dispose();
                                    }
                                }
                                // When the deleted item is itself a "Prelaz" and something follows
                                // it, LoopAfterWipe is switched off on that following element.
                                if (CopyBufferTimeline[i].TipElementa == "Prelaz" && (temppanel.Controls.Count > index + 1)) {
                                    DisplejObjekat tempDispleObj = (DisplejObjekat)temppanel.Controls[index + 1];
                                    tempDispleObj.LoopAfterWipe = false;
                                }
                                // The item's label is taken off the time line before the control
                                // leaves the panel, so label and element are removed together.
                                UkloniLabeluSaVremenskeLinije(CopyBufferTimeline[i]);
                                temppanel.Controls.Remove(CopyBufferTimeline[i]);
                                CopyBufferTimeline.Remove(CopyBufferTimeline[i]);
                            }
                            // The buffer is already empty once the loop ends; clearing it and
                            // nulling POTimeline leaves no selection pointing at removed controls.
                            CopyBufferTimeline.Clear();
                            POTimeline = null;
                            UkljuciMainLoop();
                        } else if (tabProject.SelectedIndex == 1) {
                            // On the fonts tab only the single selected POFonts object is disposed
                            // and the reference dropped; the timeline buffer is left alone.
                            if (POFonts != null) {
                                POFonts.Dispose();
                                POFonts = null;
                            }
                        } else if (bSekvencerMod && tabProject.SelectedIndex == 2) {
                            // Same draining loop as the timeline branch, but sequencer items go
                            // without the neighbouring "Prelaz" handling and without the main-loop
                            // calls, and their labels are removed from the sequencer time line.
                            for (Int32 i = 0; i < CopyBufferTimeline.Count; i--, i++) {
                                FlowLayoutPanel temppanel = (FlowLayoutPanel)CopyBufferTimeline[i].Parent;
                                Int32 index = temppanel.Controls.GetChildIndex(CopyBufferTimeline[i]);
                                UkloniLabeluSaSekvencerVremenskeLinije(CopyBufferTimeline[i]);
                                temppanel.Controls.Remove(CopyBufferTimeline[i]);
                                CopyBufferTimeline.Remove(CopyBufferTimeline[i]);
                            }
                            CopyBufferTimeline.Clear();
                            POTimeline = null;
                        }

                        // Set whenever the timeline area had focus, whichever tab branch ran,
                        // including when no branch matched.
                        bSaveProject = true;
                    } else if (bLibraryFocus) {
                        // Library deletion asks first; only a Yes answer calls
                        // ObrisiElementeizLibrary, which works on the library selection.
                        DialogResult odgovor = MessageBox.Show(sDeleteElementsText, sDeleteElementsCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (odgovor == DialogResult.Yes) {
                            ObrisiElementeizLibrary();
                        }
                    }
                }
                #endregion
                #region Strelica desno
                // Right arrow: the library and timeline blocks are checked one after the other, so
                // whichever has focus and a current item moves.
                if (IsKeyPressed(Keys.Right)) {
                    if (bLibraryFocus && POLibrary != null) {       //pomeranje desno u libraryju
                        // The next position comes from the current item's index in flpLibrary; at
                        // the last item index equals Count and nothing happens.
                        Int32 index = flpLibrary.Controls.IndexOf(POLibrary);
                        index++;
                        if (index < flpLibrary.Controls.Count) {
                            // Ctrl+Right adds the next item to the selection without clearing the
                            // earlier ones, so repeated presses grow the selection one item at a
                            // time.
                            if (IsKeyPressed(Keys.ControlKey)) {
                                POLibrary = (LibraryObjekat)flpLibrary.Controls[index];
                                DodajDisplejObjekatuCopyBafer(POLibrary);
                                // Selected library items show a highlighted label, and a 3-pixel
                                // highlight border is drawn straight onto the control's surface.
                                // That border is not part of the control's own painting, so a
                                // later repaint removes it.
                                POLibrary.Labela.BackColor = SystemColors.Highlight;
                                POLibrary.Labela.ForeColor = Color.White;
                                Graphics grap = POLibrary.CreateGraphics();
                                ControlPaint.DrawBorder(grap, POLibrary.ClientRectangle,
                                 SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                 SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                 SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                 SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                              );
                            } else {
                                // Without Ctrl, every previously selected library item gets its
                                // label back to black on white. Each is also invalidated so its
                                // repaint erases the drawn border, and then the buffer is emptied
                                // before the new item is selected.
                                for (Int32 i = 0; i < CopyBufferLibrary.Count; i++) {
                                    CopyBufferLibrary[i].Labela.BackColor = Color.White;
                                    CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                                    CopyBufferLibrary[i].Invalidate();
                                }
                                CopyBufferLibrary.Clear();
                                POLibrary = (LibraryObjekat)flpLibrary.Controls[index];
                                DodajDisplejObjekatuCopyBafer(POLibrary);
                                POLibrary.Labela.BackColor = SystemColors.Highlight;
                                POLibrary.Labela.ForeColor = Color.White;
                                Graphics grap = POLibrary.CreateGraphics();
                                ControlPaint.DrawBorder(grap, POLibrary.ClientRectangle,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                                                       );
                            }
                        }
                    }
                    //pomeranje u desno na timeline
                    if (bTimelineFocus && POTimeline != null) {
                        // The panel to move in is the first control of the timeline tab at
                        // TimeLineSelectedIndex, and POTimeline must be inside that panel for
                        // IndexOf to find it.
                        FlowLayoutPanel temppanel = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                        Int32 index = temppanel.Controls.IndexOf(POTimeline);
                        index++;
                        if (index < temppanel.Controls.Count) {
                            // Ctrl+Right on the timeline extends the selection like the library
                            // case; timeline items only get the border, not label colours.
                            if (IsKeyPressed(Keys.ControlKey)) {
                                POTimeline = (DisplejObjekat)temppanel.Controls[index];
                                DodajDisplejObjekatuCopyBafer(POTimeline);
                                Graphics grap = POTimeline.CreateGraphics();
                                ControlPaint.DrawBorder(grap, POTimeline.ClientRectangle,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                                                       );
                            } else {
                                // Invalidating the old timeline selection makes each item repaint,
                                // which clears the border drawn with CreateGraphics.
                                for (Int32 i = 0; i < CopyBufferTimeline.Count; i++) {
                                    CopyBufferTimeline[i].Invalidate();
                                }
                                CopyBufferTimeline.Clear();
                                POTimeline = (DisplejObjekat)temppanel.Controls[index];
                                DodajDisplejObjekatuCopyBafer(POTimeline);
                                Graphics grap = POTimeline.CreateGraphics();
                                ControlPaint.DrawBorder(grap, POTimeline.ClientRectangle,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                                                       );
                            }
                        }
                    }
                }
                #endregion
                #region Strelica levo
                // Left arrow mirrors the Right arrow block with index - 1; the first item (index
                // 0) is the left limit.
                if (IsKeyPressed(Keys.Left)) {
                    //pomeranje levo u libraryju
                    if (bLibraryFocus && POLibrary != null) {
                        // IndexOf returns -1 if POLibrary is not in flpLibrary; decremented to -2
                        // it fails the bounds check, so nothing changes.
                        Int32 index = flpLibrary.Controls.IndexOf(POLibrary);
                        index--;
                        if (index >= 0) {
                            // Ctrl+Left grows the library selection leftwards without clearing it.
                            if (IsKeyPressed(Keys.ControlKey)) {
                                POLibrary = (LibraryObjekat)flpLibrary.Controls[index];
                                DodajDisplejObjekatuCopyBafer(POLibrary);
                                POLibrary.Labela.BackColor = SystemColors.Highlight;
                                POLibrary.Labela.ForeColor = Color.White;
                                Graphics grap = POLibrary.CreateGraphics();
                                ControlPaint.DrawBorder(grap, POLibrary.ClientRectangle,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                                                       );
                            } else {
                                // Plain Left resets the whole library selection to unselected
                                // colours before selecting the item to the left.
                                for (Int32 i = 0; i < CopyBufferLibrary.Count; i++) {
                                    CopyBufferLibrary[i].Labela.BackColor = Color.White;
                                    CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                                    CopyBufferLibrary[i].Invalidate();
                                }
                                CopyBufferLibrary.Clear();
                                POLibrary = (LibraryObjekat)flpLibrary.Controls[index];
                                DodajDisplejObjekatuCopyBafer(POLibrary);
                                POLibrary.Labela.BackColor = SystemColors.Highlight;
                                POLibrary.Labela.ForeColor = Color.White;
                                Graphics grap = POLibrary.CreateGraphics();
                                ControlPaint.DrawBorder(grap, POLibrary.ClientRectangle,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                                                       );
                            }
                        }
                    }
                    //pomeranje na levo na timeline
                    if (bTimelineFocus && POTimeline != null) {
                        // Same panel lookup as the Right arrow case, using TimeLineSelectedIndex.
                        FlowLayoutPanel temppanel = (FlowLayoutPanel)tabControlTimeline.TabPages[TimeLineSelectedIndex].Controls[0];
                        Int32 index = temppanel.Controls.IndexOf(POTimeline);
                        index--;
                        if (index >= 0) {
                            // Ctrl+Left adds the item to the left to the timeline selection.
                            if (IsKeyPressed(Keys.ControlKey)) {
                                POTimeline = (DisplejObjekat)temppanel.Controls[index];
                                DodajDisplejObjekatuCopyBafer(POTimeline);
                                Graphics grap = POTimeline.CreateGraphics();
                                ControlPaint.DrawBorder(grap, POTimeline.ClientRectangle,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                                                       );
                            } else {
                                // Plain Left clears the timeline selection and its drawn borders
                                // before selecting the item to the left.
                                for (Int32 i = 0; i < CopyBufferTimeline.Count; i++) {
                                    CopyBufferTimeline[i].Invalidate();
                                }
                                CopyBufferTimeline.Clear();
                                POTimeline = (DisplejObjekat)temppanel.Controls[index];
                                DodajDisplejObjekatuCopyBafer(POTimeline);
                                Graphics grap = POTimeline.CreateGraphics();
                                ControlPaint.DrawBorder(grap, POTimeline.ClientRectangle,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                                                       );
                            }
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Handles the Ctrl-letter shortcuts and Enter, again by polling key state with
        /// IsKeyPressed. The &amp; operator evaluates both key checks, and the result matches
        /// &amp;&amp; since both sides are bool. The shortcuts are checked in sequence and are not
        /// exclusive, so every condition that holds runs in the same key press.
        /// </summary>
        private void MainForm_KeyPress(object sender, KeyPressEventArgs e) {
        //kod za autora
            if (IsKeyPressed(Keys.ShiftKey) && IsKeyPressed(Keys.ControlKey) & IsKeyPressed(Keys.V)) {
                // Ctrl+Shift+V shows an information box. Since Ctrl and V are also down, the paste
                // branch below runs as well when the form is in ObicanRad.
                MessageBox.Show("This software was made by Petar Uzorak from Serbia\nОвај програм је створио Петар Узорак из Србије", "About author - О ствараоцу", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        //kod za menije 
            if (modrada == ModRada.ObicanRad) {
                // Cut is copy followed by delete: the selection goes into the paste buffer before
                // DeleteElementsTimeline removes it, so the order matters.
                if (IsKeyPressed(Keys.ControlKey) & IsKeyPressed(Keys.X)) {
                    KopirajizCopyuPasteBuffer();
                    DeleteElementsTimeline();
                }
                if (IsKeyPressed(Keys.ControlKey) & IsKeyPressed(Keys.C)) {
                    KopirajizCopyuPasteBuffer();
                }
                if (IsKeyPressed(Keys.ControlKey) & IsKeyPressed(Keys.V)) {
                    // Paste targets the flow panel of the selected timeline tab, or of the
                    // selected sequencer tab when sequencer mode is on; on any other project tab
                    // tempPanel stays null and nothing is pasted.
                    FlowLayoutPanel tempPanel = null;
                    if (tabProject.SelectedTab == tabTimeLine) {
                        tempPanel = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
                    } else if (bSekvencerMod && tabProject.SelectedTab == tabSequencer) {
                        tempPanel = (FlowLayoutPanel)tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Controls[0]; ;
                    }
                    if (tempPanel != null) {
                        // Using Controls.Count as the position places the pasted elements after
                        // the last element of the panel.
                        Int32 indexposition = tempPanel.Controls.Count;
                        UradiPasteDisplejObjekata(indexposition);
                    }
                }
                // Ctrl+A selects everything in whichever area has focus, replacing the previous
                // selection list.
                if (IsKeyPressed(Keys.ControlKey) & IsKeyPressed(Keys.A)) {
                    if (bLibraryFocus) {
                        CopyBufferLibrary.Clear();
                        LibraryObjekat tempLObject = null;
                        for (Int32 i = 0; i < flpLibrary.Controls.Count; i++) {
                            tempLObject = (LibraryObjekat)flpLibrary.Controls[i];
                            // Only visible library items are selected, so items hidden by
                            // filtering are not added to the buffer.
                            if (tempLObject.Visible) {
                                CopyBufferLibrary.Add(tempLObject);
                                tempLObject.Labela.BackColor = SystemColors.Highlight;
                                tempLObject.Labela.ForeColor = Color.White;
                                // Selected library items get the same highlight label colours and
                                // drawn border as with arrow selection.
                                Graphics grap = tempLObject.CreateGraphics();
                                ControlPaint.DrawBorder(grap, tempLObject.ClientRectangle,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                                                       );
                            }
                        }
                    }
                    if (bTimelineFocus) {
                        FlowLayoutPanel tempPanel = null;
                        // Here the tab is read from tabControlTimeline.SelectedIndex, not
                        // TimeLineSelectedIndex as in the arrow handling; sequencer tabs count
                        // only with bSekvencerMod set and tabProject on index 2.
                        if (tabProject.SelectedIndex == 0) {
                            tempPanel = (FlowLayoutPanel)tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0];
                        } else if (bSekvencerMod && tabProject.SelectedIndex == 2) {
                            tempPanel = (FlowLayoutPanel)tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Controls[0];
                        }
                        if (tempPanel != null) {
                            CopyBufferTimeline.Clear();
                            DisplejObjekat tempDisObject = null;
                            // Every control of the chosen panel goes into CopyBufferTimeline, with
                            // no visibility check, and each gets the border. POTimeline is not
                            // changed.
                            for (Int32 i = 0; i < tempPanel.Controls.Count; i++) {
                                tempDisObject = (DisplejObjekat)tempPanel.Controls[i];
                                CopyBufferTimeline.Add(tempDisObject);
                                Graphics grap = tempDisObject.CreateGraphics();
                                ControlPaint.DrawBorder(grap, tempDisObject.ClientRectangle,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                                          SystemColors.Highlight, 3, ButtonBorderStyle.Solid
                                                       );
                            }
                        }
                    }
                }
                // Enter with library focus adds the selected library items to the timeline.
                if (IsKeyPressed(Keys.Return)) {
                    if (bLibraryFocus) {
                        DodajIzLibraryuTimeline(CopyBufferLibrary);
                    }
                    // Enter with timeline focus opens the properties of POTimeline, between
                    // UgasiMainLoop and UkljuciMainLoop.
                    if (bTimelineFocus && POTimeline != null) {
                        UgasiMainLoop();
                        OtvoriProperties(POTimeline);
                        UkljuciMainLoop();
                    }
                }
            }
        }
        #endregion

        #region Ostale Metode
        /// <summary>
        /// Builds a fresh SchedulerForma from this form's ListScheduler and the timeline tab names,
        /// then shows it modally. Entries that point to a tab index that no longer exists are
        /// deleted from ListScheduler itself, not just left out of the dialog. Each remaining entry
        /// becomes one list-view row plus one new Scheduler in the dialog's own list. This code
        /// copies the values across but does not write anything back to ListScheduler.
        /// </summary>
        private void tsScheduler_Click(object sender, EventArgs e) {
            // In AktivniPaneli mode with rows present, the grid's current cell is marked selected
            // before the dialog opens.
            if (modrada == ModRada.AktivniPaneli && aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0) {
                aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
            }
            
            SchedulerForma ScheduleForma = new SchedulerForma();
            ScheduleForma.mainform = this;
            // The combo box lists timeline tab captions in tab order, so a combo index matches the
            // tab index stored in Scheduler.List.
            ScheduleForma.cmbList.Items.Clear();
            for (Int32 i = 0; i < tabControlTimeline.TabCount; i++) {
                ScheduleForma.cmbList.Items.Add(tabControlTimeline.TabPages[i].Text);
            }
            ScheduleForma.ListScheduler.Clear();
            // Walking backwards lets RemoveAt run without skipping the element that shifts into
            // the removed slot. Example: with 3 tabs, an entry whose List is 3 or 4 is dropped and
            // entries with List 0 to 2 stay.
            for (Int32 i = ListScheduler.Count - 1; i >= 0; i--) {
                if (ListScheduler[i].List >= tabControlTimeline.TabPages.Count) {
                    ListScheduler.RemoveAt(i);
                }
            }
            // Each pass adds exactly one list-view item and one Scheduler, so index i refers to
            // the same entry in ListScheduler, lvScheduler.Items and ScheduleForma.ListScheduler.
            for (Int32 i = 0; i < ListScheduler.Count; i++) {
                if (ListScheduler[i].List < tabControlTimeline.TabPages.Count) {
                    ListViewItem iteman = new ListViewItem();
                    ScheduleForma.lvScheduler.Items.Add(iteman);
                    Scheduler hpsche = new Scheduler();
                    ScheduleForma.ListScheduler.Add(hpsche);
                    ScheduleForma.lvScheduler.Items[i].Text = tabControlTimeline.TabPages[ListScheduler[i].List].Text;
                    ScheduleForma.ListScheduler[i].Imeliste = tabControlTimeline.TabPages[ListScheduler[i].List].Text;
                    // The stored Imeliste on this form's own entry is refreshed from the current
                    // tab caption, so a renamed tab shows its new name.
                    ListScheduler[i].Imeliste = tabControlTimeline.TabPages[ListScheduler[i].List].Text;
                    ScheduleForma.ListScheduler[i].List = ListScheduler[i].List;
                    // Only the first true flag in this order is shown and copied: Everyday,
                    // Weekends, Workdays, then the single weekdays Monday to Sunday. Example: an
                    // entry with both Weekends and Mondays set shows the weekends text and gets
                    // only Weekends = true in the copy.
                    if (ListScheduler[i].Everyday == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerEveryDay);
                        ScheduleForma.ListScheduler[i].Everyday = true;
                    } else if (ListScheduler[i].Weekends == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerWeekends);
                        ScheduleForma.ListScheduler[i].Weekends = true;
                    } else if (ListScheduler[i].Workdays == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerWorkdays);
                        ScheduleForma.ListScheduler[i].Workdays = true;
                    } else if (ListScheduler[i].Mondays == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerMondays);
                        ScheduleForma.ListScheduler[i].Mondays = true;
                    } else if (ListScheduler[i].Tuesdays == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerTuesdays);
                        ScheduleForma.ListScheduler[i].Tuesdays = true;
                    } else if (ListScheduler[i].Wednesdays == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerWednesdays);
                        ScheduleForma.ListScheduler[i].Wednesdays = true;
                    } else if (ListScheduler[i].Thursdays == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerThursdays);
                        ScheduleForma.ListScheduler[i].Thursdays = true;
                    } else if (ListScheduler[i].Fridays == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerFridays);
                        ScheduleForma.ListScheduler[i].Fridays = true;
                    } else if (ListScheduler[i].Saturdays == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerSaturdays);
                        ScheduleForma.ListScheduler[i].Saturdays = true;
                    } else if (ListScheduler[i].Sundays == true) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerSundays);
                        ScheduleForma.ListScheduler[i].Sundays = true;
                    } else {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(ListScheduler[i].Date.ToShortDateString());
                        ScheduleForma.ListScheduler[i].Date = ListScheduler[i].Date;
                        ScheduleForma.ListScheduler[i].Everyday = false;
                        ScheduleForma.ListScheduler[i].Weekends = false;
                        ScheduleForma.ListScheduler[i].Workdays = false;
                        ScheduleForma.ListScheduler[i].Mondays = false;
                        ScheduleForma.ListScheduler[i].Tuesdays = false;
                        ScheduleForma.ListScheduler[i].Wednesdays = false;
                        ScheduleForma.ListScheduler[i].Thursdays = false;
                        ScheduleForma.ListScheduler[i].Fridays = false;
                        ScheduleForma.ListScheduler[i].Saturdays = false;
                        ScheduleForma.ListScheduler[i].Sundays = false;
                    }
                    // The time is shown in long format for every entry, whichever repeat or date
                    // case was chosen.
                    ScheduleForma.lvScheduler.Items[i].SubItems.Add(ListScheduler[i].Time.ToLongTimeString());
                    ScheduleForma.ListScheduler[i].Time = ListScheduler[i].Time;
                    // Method 0 shows the "set" text and any other value the "insert" text; the
                    // copy stores only 0 or 1, so any non-zero Method becomes 1.
                    if (ListScheduler[i].Method == 0) {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerSet);
                        ScheduleForma.ListScheduler[i].Method = 0;
                    } else {
                        ScheduleForma.lvScheduler.Items[i].SubItems.Add(sSchedulerInsert);
                        ScheduleForma.ListScheduler[i].Method = 1;
                    }
                }
            }
            // Selecting index 0 expects the combo box to hold at least one entry, meaning at least
            // one timeline tab must exist.
            ScheduleForma.cmbList.SelectedIndex = 0;
            // ShowDialog blocks until the scheduler form closes.
            ScheduleForma.ShowDialog();
        }
        #endregion
    }
}
