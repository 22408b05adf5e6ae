/*
 * Builds sequencer list tabs and removes timeline lists. When a library tree node is selected, it
 * switches which group of flpLibrary controls is visible. It also saves settings and MRU registry
 * state on close, opens the options and display-load dialogs for the current mode, and starts
 * display loading on a separate thread. The library panel keeps its controls as consecutive groups
 * whose sizes are held in the iBroj* counters, so each Prikazi* view finds a group's start by
 * summing the counts before it. The list-removal and tree-selection handlers stop the main loop
 * before changing tabs or views and restart it after. Helpers at the end let code on another
 * thread update controls by marshalling through Invoke.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

using Excel;


using Amir.AviFile.Demo;
using Gif.Components;
using JockerSoft.Media;

using System.Drawing;
using System.Reflection;


namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {

        #region tsmSequenceAddList_Click funkcije

        private void DodajSekvencerListu()
        {
            #region Kartica sa FlowLayoutPanel
            // Creates the tab for a new sequencer list. sListName and iBrojacListi must already
            // hold the name and the current list number, because the method reads both without
            // changing them. The tab and its panel are named "tb" and "flp" plus that number, so
            // list 3 gives "tb3" and "flp3".
            TabPage newTabPage = new TabPage(sListName);
                newTabPage.BackColor = Color.Transparent;
                newTabPage.AllowDrop = true;
                newTabPage.Location = new System.Drawing.Point(4, 22);
                newTabPage.Name = "tb" + iBrojacListi.ToString();
                newTabPage.Padding = new System.Windows.Forms.Padding(3);
                newTabPage.Size = new System.Drawing.Size(973, 157);
                newTabPage.TabIndex = 0;
                newTabPage.Text = sListName;
                newTabPage.UseVisualStyleBackColor = true;

//Flow Panel - MOVE rad
            FlowLayoutPanel flp = new FlowLayoutPanel();
            flp.BackColor = Color.Transparent;
            flp.AllowDrop = true;
            flp.AutoScroll = true;
            flp.AutoSize = false;
            flp.Dock = DockStyle.Fill;
            flp.Location = new System.Drawing.Point(3, 3);
            flp.Name = "flp" + iBrojacListi.ToString();
            flp.Size = new System.Drawing.Size(967, 151);
            flp.WrapContents = false;


            // Mouse-down, drag and paint events go to the form's panelDestinationSignal_ and
            // flp_Paint handlers, which receive this panel as sender. AllowDrop, set above, must
            // be true or DragEnter and DragDrop never fire.
            flp.MouseDown += new MouseEventHandler(this.panelDestinationSignal_MouseDown);
            flp.DragDrop += new DragEventHandler(this.panelDestinationSignal_DragDrop);
            flp.DragEnter += new DragEventHandler(this.panelDestinationSignal_DragEnter);
            flp.Paint += new PaintEventHandler(this.flp_Paint);
           // The same cmsFLP menu object is assigned to every list panel created here, not a copy
           // of it.
           flp.ContextMenuStrip = cmsFLP;


                newTabPage.Controls.Add(flp);
                // The new tab is always appended, so its index is Count - 1, and selecting that
                // index shows the new list at once.
                tabControlSekvencer.TabPages.Add(newTabPage);
                tabControlSekvencer.SelectedIndex = tabControlSekvencer.TabPages.Count - 1;

        #endregion
  }
#endregion


public int iCheckSpace = 0;

        #region tsRemoveList_Click funkcije

        /// <summary>
        /// Removes the selected timeline list. Nothing happens when iBrojacListi is 0 or when tab 0
        /// is selected, so the first tab is never removed. In sequencer mode the sequencer tab at
        /// the same index is removed too, which relies on both tab controls holding their lists in
        /// the same order.
        /// </summary>
        private void tsRemoveList_Click(object sender, EventArgs e)
        {
            
            // In active-panels mode with at least one grid row, the current cell is re-selected
            // first. CurrentCell is used without a null check, so it must be set whenever rows
            // exist.
            if ((modrada == ModRada.AktivniPaneli)&&(aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0))
            {
                aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
            }
            

            if ((iBrojacListi > 0)&&(tabControlTimeline.SelectedIndex != 0))
            {
                // The main loop is stopped before any tab is removed and restarted only at the
                // end, so it never runs while tab indexes are shifting.
                UgasiMainLoop();

                int selIndex = tabControlTimeline.SelectedIndex;
                tabControlTimeline.TabPages.RemoveAt(selIndex);

                if (bSekvencerMod == true)
                {
                    tabControlSekvencer.TabPages.RemoveAt(selIndex);
                    tabControlSekvencer.SelectedIndex = tabControlSekvencer.TabPages.Count - 1;
                }

                // The counter drops by exactly one per removed list, matching the single RemoveAt
                // above.
                iBrojacListi--;
            
                // The last remaining tab is selected, not the neighbour of the removed one. The
                // old index is saved in TimeLineSelectedIndexStari before TimeLineSelectedIndex
                // takes the new one. Example: with four tabs and tab 1 removed, three remain and
                // index 2 becomes selected.
                tabControlTimeline.SelectedIndex = tabControlTimeline.TabPages.Count - 1;
                TimeLineSelectedIndexStari = TimeLineSelectedIndex;
                TimeLineSelectedIndex = tabControlTimeline.SelectedIndex;

                UkljuciMainLoop();
            }
        }

        #endregion

        /// <summary>
        /// Reacts to a library tree selection and does nothing while firstRun is true. Otherwise it
        /// clears the copy buffer and the current item. Then, by node level and name, it chooses
        /// which controls flpLibrary shows, which tabProject page opens and which add, export,
        /// remove, rename and sort commands are enabled. Each toolbar item and its menu twin always
        /// get the same state. A node matching no name gets only the reset and the main-loop stop
        /// and start.
        /// </summary>
        private void tvElements_AfterSelect(object sender, TreeViewEventArgs e)
        {            

            if (firstRun == false)
            {

                // Each buffered item's label goes back to black on white and is invalidated to
                // repaint before the buffer is emptied, so no item stays drawn as selected after
                // the view changes.
                for (int i=0; i<CopyBufferLibrary.Count; i++)
                {
                    CopyBufferLibrary[i].Labela.BackColor = Color.White;
                    CopyBufferLibrary[i].Labela.ForeColor = Color.Black;
                    CopyBufferLibrary[i].Invalidate();
                }

                CopyBufferLibrary.Clear();

                
                // The current library item reference is cleared on every selection, before any
                // branch below runs.
                POLibrary = null;

                UgasiMainLoop();
                // SelectedNode is read without a null check. Level 0 means a root node and level 1
                // one of its direct children; deeper nodes match neither test.
                if (tvElements.SelectedNode.Level == 0)
                {
                    TreeNode oznacenCvor = tvElements.SelectedNode;

                    // Media root: opens page 0 and hides every library control, because no
                    // concrete group is chosen. All element commands are disabled, and the media
                    // edit item is shown but disabled.
                    if (oznacenCvor.Name == "NodeMedia")
                    {
                        tabProject.SelectedIndex = 0;
                        NePrikazujNista();
                        tsmAddElement.Enabled = false;
                        addElementToolStripMenuItem.Enabled = false;
                        tsmExportElement.Enabled = false;
                        exportElementToolStripMenuItem.Enabled = false;
                        tsmRemoveElement.Enabled = false;
                        removeElementToolStripMenuItem.Enabled = false;
                        tsmRenameElement.Enabled = false;
                        renameElementToolStripMenuItem.Enabled = false;
                        tsmEditFont.Visible = false;
                        tsmEditMedia.Visible = true;
                        tsmEditMedia.Enabled = false;
                        
                        tsmSort.Enabled = false;
                        sortToolStripMenuItem.Enabled = false;
                    }

                    // Fonts root: opens page 1 with only the font group visible and enables all
                    // element commands.
                    if (oznacenCvor.Name == "NodeFonts")
                    {
                        tabProject.SelectedIndex = 1;
                        PrikaziFontove();
                        tsmAddElement.Enabled = true;
                        addElementToolStripMenuItem.Enabled = true;
                        tsmExportElement.Enabled = true;
                        exportElementToolStripMenuItem.Enabled = true;
                        tsmRemoveElement.Enabled = true;
                        removeElementToolStripMenuItem.Enabled = true;
                        tsmRenameElement.Enabled = true;
                        renameElementToolStripMenuItem.Enabled = true;
                        
                        // The font edit item replaces the media one. tsmEditMedia is left Enabled
                        // while hidden, so it is already enabled when another branch shows it
                        // again.
                        tsmEditFont.Visible = true;
                        tsmEditMedia.Visible = false;
                        tsmEditMedia.Enabled = true;
                     
                        tsmSort.Enabled = true;
                        sortToolStripMenuItem.Enabled = true;

                        if (POLibrary != null)
                        {
                            POLibrary.Labela.BackColor = Color.White;
                            POLibrary.Labela.ForeColor = Color.Black;
                            POLibrary = null;
                        }
                    }

                    // Sequences root: opens page 2 with only the subprogram group visible. All
                    // element commands are disabled and both edit items are hidden.
                    if (oznacenCvor.Name == "NodeSequences")
                    {
                        tabProject.SelectedIndex = 2;
                        PrikaziSekvencerEfekte();
                        tsmAddElement.Enabled = false;
                        addElementToolStripMenuItem.Enabled = false;
                        tsmExportElement.Enabled = false;
                        exportElementToolStripMenuItem.Enabled = false;
                        tsmRemoveElement.Enabled = false;
                        removeElementToolStripMenuItem.Enabled = false;
                        tsmRenameElement.Enabled = false;
                        renameElementToolStripMenuItem.Enabled = false;

                        tsmEditFont.Visible = false;
                        tsmEditMedia.Visible = false;
                        tsmEditMedia.Enabled = false;

                        tsmSort.Enabled = false;
                        sortToolStripMenuItem.Enabled = false;

                        if (POLibrary != null)
                        {
                            POLibrary.Labela.BackColor = Color.White;
                            POLibrary.Labela.ForeColor = Color.Black;
                            POLibrary = null;
                        }
                    }
                }

                if (tvElements.SelectedNode.Level == 1)
                {
                    // Every level-1 node is remembered in tnZadnjiSelektovaniTimelineNode and
                    // opens page 0, even one whose name matches none of the cases below.
                    tnZadnjiSelektovaniTimelineNode = tvElements.SelectedNode;
                    tabProject.SelectedIndex = 0;
                    TreeNode oznacenPodCvor = tvElements.SelectedNode;

                    // Images, animations and wipes enable every element command and the media edit
                    // item. Texts, further down, disable them all.
                    if (oznacenPodCvor.Name == "NodeImages")
                    {
                        PrikaziSlike();
                        tsmAddElement.Enabled = true;
                        addElementToolStripMenuItem.Enabled = true;
                        tsmExportElement.Enabled = true;
                        exportElementToolStripMenuItem.Enabled = true;
                        tsmRemoveElement.Enabled = true;
                        removeElementToolStripMenuItem.Enabled = true;
                        tsmRenameElement.Enabled = true;
                        renameElementToolStripMenuItem.Enabled = true;
                        tsmEditMedia.Enabled = true;
                        tsmSort.Enabled = true;
                        sortToolStripMenuItem.Enabled = true;

                        if (POLibrary != null)
                        {
                            POLibrary.Labela.BackColor = Color.White;
                            POLibrary.Labela.ForeColor = Color.Black;
                            POLibrary = null;
                        }
                    }

                    if (oznacenPodCvor.Name == "NodeAnimations")
                    {
                        PrikaziAnimacije();
                        tsmAddElement.Enabled = true;
                        addElementToolStripMenuItem.Enabled = true;
                        tsmExportElement.Enabled = true;
                        exportElementToolStripMenuItem.Enabled = true;
                        tsmRemoveElement.Enabled = true;
                        removeElementToolStripMenuItem.Enabled = true;
                        tsmRenameElement.Enabled = true;
                        renameElementToolStripMenuItem.Enabled = true;
                        tsmEditMedia.Enabled = true;
                        tsmSort.Enabled = true;
                        sortToolStripMenuItem.Enabled = true;

                        if (POLibrary != null)
                        {
                            POLibrary.Labela.BackColor = Color.White;
                            POLibrary.Labela.ForeColor = Color.Black;
                            POLibrary = null;
                        }
                    }

                    if (oznacenPodCvor.Name == "NodeWipes")
                    {
                        PrikaziPrelaze();
                        tsmAddElement.Enabled = true;
                        addElementToolStripMenuItem.Enabled = true;
                        tsmExportElement.Enabled = true;
                        exportElementToolStripMenuItem.Enabled = true;
                        tsmRemoveElement.Enabled = true;
                        removeElementToolStripMenuItem.Enabled = true;
                        tsmRenameElement.Enabled = true;
                        renameElementToolStripMenuItem.Enabled = true;
                        tsmEditMedia.Enabled = true;

                        tsmSort.Enabled = true;
                        sortToolStripMenuItem.Enabled = true;

                        if (POLibrary != null)
                        {
                            POLibrary.Labela.BackColor = Color.White;
                            POLibrary.Labela.ForeColor = Color.Black;
                            POLibrary = null;
                        }
                    }

                    if (oznacenPodCvor.Name == "NodeTexts")
                    {
                        PrikaziTekstove();
                        tsmAddElement.Enabled = false;
                        addElementToolStripMenuItem.Enabled = false;
                        tsmExportElement.Enabled = false;
                        exportElementToolStripMenuItem.Enabled = false;
                        tsmRemoveElement.Enabled = false;
                        removeElementToolStripMenuItem.Enabled = false;
                        tsmRenameElement.Enabled = false;
                        renameElementToolStripMenuItem.Enabled = false;

                        tsmEditMedia.Enabled = false;

                        tsmSort.Enabled = false;
                        sortToolStripMenuItem.Enabled = false;

                        if (POLibrary != null)
                        {
                            POLibrary.Labela.BackColor = Color.White;
                            POLibrary.Labela.ForeColor = Color.Black;
                            POLibrary = null;
                        }
                    }
                }
                // The loop restarts only after visibility and menus are set, pairing with the stop
                // before the level checks.
                UkljuciMainLoop();

             }
            
        }

        public delegate void SortListNameSignal(object sender, TreeViewEventArgs e);


        /// <summary>
        /// Hides every control in flpLibrary. The panel itself is hidden while its children change
        /// and shown again after, so the children are changed while the panel is not displayed.
        /// </summary>
        private void NePrikazujNista()
        {
            flpLibrary.Visible = false;
            for (int i = 0; i < flpLibrary.Controls.Count; i++)
            {
                flpLibrary.Controls[i].Visible = false;
            }
            flpLibrary.Visible = true;
        }


        /// <summary>
        /// Shows only the images group. flpLibrary.Controls is read as consecutive groups in this
        /// order: images (iBrojSlika), animations (iBrojAnimacija), built-in wipes
        /// (iBrojUgradjenihPrelaza), wipes (iBrojPrelaza), texts (iBrojTekstova), fonts
        /// (iBrojFontova) and, in sequencer mode, subprograms (iBrojPodprograma). The counters must
        /// equal the controls actually present, or an index runs past the end and throws.
        /// </summary>
        public void PrikaziSlike()
        {
            flpLibrary.Visible = false;
	        for (int i=0; i < iBrojSlika; i++)
            {
		        flpLibrary.Controls[i].Visible = true;
            }
	        for (int i=0; i < iBrojAnimacija; i++)
		        flpLibrary.Controls[i + iBrojSlika].Visible = false;
	        for (int i = 0; i < iBrojUgradjenihPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija].Visible = false;
	  
            // Each group starts at the sum of the counts before it. Example: with 3 images, 2
            // animations and 4 built-in wipes, the wipes group starts at index 3 + 2 + 4 = 9.
            for (int i=0; i < iBrojPrelaza; i++)
                flpLibrary.Controls[i+iBrojSlika+iBrojAnimacija + iBrojUgradjenihPrelaza].Visible = false;
	        for (int i=0; i < iBrojTekstova; i++)
		        flpLibrary.Controls[i + iBrojSlika+iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza].Visible = false;
            for (int i = 0; i < iBrojFontova; i++)
                flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova].Visible = false;
            // Outside sequencer mode the subprogram group is left untouched, so iBrojPodprograma
            // is used as an index only in that mode.
            if (bSekvencerMod == true)
            {
                for (int i = 0; i < iBrojPodprograma; i++)
                    flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova + iBrojFontova].Visible = false;
            }
            flpLibrary.Visible = true;
        }

        /// <summary>
        /// Same group layout as PrikaziSlike; only the animations group becomes visible.
        /// </summary>
        public void PrikaziAnimacije()
        {
            flpLibrary.Visible = false;
	        for (int i=0; i < iBrojSlika; i++)
		        flpLibrary.Controls[i].Visible = false;
	        for (int i = 0; i < iBrojAnimacija; i++)
            {
		        flpLibrary.Controls[i + iBrojSlika].Visible = true;
            }
	        for (int i=0; i < iBrojUgradjenihPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija].Visible = false;
	       
	        for (int i=0; i < iBrojPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza].Visible = false;
	        for (int i=0; i < iBrojTekstova; i++)
		        flpLibrary.Controls[i + iBrojSlika+iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza].Visible = false;

            for (int i = 0; i < iBrojFontova; i++)
                flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova].Visible = false;
            if (bSekvencerMod == true)
            {
                for (int i = 0; i < iBrojPodprograma; i++)
                    flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova + iBrojFontova].Visible = false;
            }
	  
            flpLibrary.Visible = true;
        }

        /// <summary>
        /// Built-in wipes and wipes are both shown, so one tree node lists the two groups together.
        /// </summary>
        public void PrikaziPrelaze()
        {
            flpLibrary.Visible = false;
	        for (int i=0; i < iBrojSlika; i++)
		        flpLibrary.Controls[i].Visible = false;
	        for (int i = 0; i < iBrojAnimacija; i++)
		        flpLibrary.Controls[i + iBrojSlika].Visible = false;
	        for (int i=0; i < iBrojUgradjenihPrelaza; i++)
                flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija].Visible = true;
	        
            for (int i=0; i < iBrojPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza].Visible = true;
	        for (int i=0; i < iBrojTekstova; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza].Visible = false;
            for (int i = 0; i < iBrojFontova; i++)
                flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova].Visible = false;
            if (bSekvencerMod == true)
            {
                for (int i = 0; i < iBrojPodprograma; i++)
                    flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova + iBrojFontova].Visible = false;
            }
	  
            flpLibrary.Visible = true;
        }

        /// <summary>
        /// Shows only the texts group, which starts after images, animations and both wipe groups.
        /// </summary>
        private void PrikaziTekstove()
        {
            flpLibrary.Visible = false;
	        for (int i=0; i < iBrojSlika; i++)
		        flpLibrary.Controls[i].Visible = false;
	        for (int i = 0; i < iBrojAnimacija; i++)
		        flpLibrary.Controls[i + iBrojSlika].Visible = false;
	        for (int i=0; i < iBrojUgradjenihPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija].Visible = false;
	        for (int i=0; i < iBrojPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza].Visible = false;
	        for (int i=0; i < iBrojTekstova; i++)
		        flpLibrary.Controls[i + iBrojSlika+iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza].Visible = true;
            for (int i = 0; i < iBrojFontova; i++)
                flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova].Visible = false;
            if (bSekvencerMod == true)
            {
                for (int i = 0; i < iBrojPodprograma; i++)
                    flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova + iBrojFontova].Visible = false;
            }

            flpLibrary.Visible = true;
        }

        /// <summary>
        /// Shows only the fonts group, which sits just before the subprogram group.
        /// </summary>
        public void PrikaziFontove()
        {
	        flpLibrary.Visible = false;
	        for (int i=0; i < iBrojSlika; i++)
		        flpLibrary.Controls[i].Visible = false;
	        for (int i = 0; i < iBrojAnimacija; i++)
		        flpLibrary.Controls[i + iBrojSlika].Visible = false;
	        for (int i=0; i < iBrojUgradjenihPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija].Visible = false;
	        for (int i=0; i < iBrojPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza].Visible = false;
	        for (int i=0; i < iBrojTekstova; i++)
		        flpLibrary.Controls[i + iBrojSlika+iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza].Visible = false;
	        for (int i = 0; i < iBrojFontova; i++)
		        flpLibrary.Controls[i + iBrojSlika+iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova].Visible = true;
            if (bSekvencerMod == true)
            {
                for (int i = 0; i < iBrojPodprograma; i++)
                    flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova + iBrojFontova].Visible = false;
            }
            flpLibrary.Visible = true;
        }

        /// <summary>
        /// Shows only the subprogram group. It indexes that group whatever bSekvencerMod is, so
        /// iBrojPodprograma must count only controls that are present.
        /// </summary>
        public void PrikaziSekvencerEfekte()
        {
            flpLibrary.Visible = false;
            for (int i=0; i < iBrojSlika; i++)
		        flpLibrary.Controls[i].Visible = false;
	        for (int i = 0; i < iBrojAnimacija; i++)
		        flpLibrary.Controls[i + iBrojSlika].Visible = false;
	        for (int i=0; i < iBrojUgradjenihPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija].Visible = false;
	        for (int i=0; i < iBrojPrelaza; i++)
		        flpLibrary.Controls[i + iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza].Visible = false;
	        for (int i=0; i < iBrojTekstova; i++)
		        flpLibrary.Controls[i + iBrojSlika+iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza].Visible = false;
	        for (int i = 0; i < iBrojFontova; i++)
		        flpLibrary.Controls[i + iBrojSlika+iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova].Visible = false;
	        for (int i = 0; i < iBrojPodprograma; i++)
		        flpLibrary.Controls[i + iBrojSlika+iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova + iBrojFontova].Visible = true;

            flpLibrary.Visible = true;
        }

        /// <summary>
        /// On close: calls TimeEndPeriod with 1 and saves application settings. It then writes the
        /// sequencer, displays and color-type configuration, and finally records the clear-on-exit
        /// choice and handles the MRU list in the registry.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            TimeEndPeriod(1);

                // Zadnjifolder is set to the user's Personal (Documents) special folder, not to a
                // folder used during the session.
                Properties.Settings.Default.Zadnjifolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                DisplayStudio2011.Properties.Settings.Default.Save();
                WriteSequencerConfiguration();
                WriteDisplaysConfiguration();
                UpisiDisplayColorType();

            // CreateSubKey opens the key, or creates it if missing. delSubkey stores 1 when
            // clear-on-exit is checked and 0 otherwise, and the key is closed right after.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(mruRegKey);
            if (key != null)
            {
                key.SetValue("delSubkey", menuClearRegistryOnExit.Checked ? 1 : 0);
                key.Close();
            }
            if (menuClearRegistryOnExit.Checked)
            {
                Microsoft.Win32.RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
                // With false as the second argument, DeleteSubKey does not throw when the MRU
                // subkey is already absent.
                currentUser.DeleteSubKey(mruRegKey + @"\MRU", false);
            }
            // The MRU list is saved only when clearing is not chosen, so a cleared list stays
            // cleared.
            if (!menuClearRegistryOnExit.Checked)
                mruMenu.SaveToRegistry();
        }

        /// <summary>
        /// Opens the options dialog for the current display mode (Single, Split or Multi), copies
        /// the form's settings into it and shows it modally. Any other mode opens nothing. Each
        /// dialog gets a reference back to this form through mainform.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((modrada == ModRada.AktivniPaneli) && (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0))
            {
                aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell.Selected = true;
            }

            if (displejmod == DisplejMod.Single)
            {
                CommunicationSingle opcijezajednodisplej = new CommunicationSingle();
                opcijezajednodisplej.mainform = this;

                // In single mode the address list is rebuilt as one entry holding
                // sCurrentIPAddress, replacing whatever sDeviceIPaddresses held before.
                sDeviceIPaddresses = new string[1];
                sDeviceIPaddresses[0] = sCurrentIPAddress;

                // The dialog gets its own array filled from the form's, so storing a different
                // string in one of its slots does not change sDeviceIPaddresses here.
                opcijezajednodisplej.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
                sDeviceIPaddresses.CopyTo(opcijezajednodisplej.sDeviceIPaddresses, 0);

                //prvo ukljuci load from library a posle boju piksela jbg panel se prepise u defult black
                opcijezajednodisplej.cbLoadFromLibrary.Checked = bLoadFromLibrary;

                opcijezajednodisplej.BojaPiksela = BojaPiksela;
                opcijezajednodisplej.btnPixelColor.BackColor = BojaPiksela;
                opcijezajednodisplej.cbOblikKrsta.Checked = bKrst;
                // NumericUpDown.Value throws ArgumentOutOfRangeException outside the control's
                // Minimum..Maximum, so the stored segment sizes must lie within the dialog's
                // ranges.
                opcijezajednodisplej.numVerticalSegmentsWidth.Value = iSirinaSegmenta;
                opcijezajednodisplej.numHorizontalSegmentsHeight.Value = iVisinaSegmenta;
                opcijezajednodisplej.cbOneWireCommunication.Checked = bOneWireCommunication;

                
                // The list, flash, font and timer addresses and counts, the packet size, the
                // wide-font flag and the one-wire timeout go only to the single-display dialog;
                // the split and multi dialogs below do not receive them.
                opcijezajednodisplej.iListPointersAddr  = iListPointersAddr;
                opcijezajednodisplej.iListPointersCount = iListPointersCount;
                opcijezajednodisplej.iListPanelsAddr    = iListPanelsAddr;
                opcijezajednodisplej.iListPanelsCount   = iListPanelsCount;
                
                opcijezajednodisplej.iIntFlashAddr      = iIntFlashAddr;
                opcijezajednodisplej.iIntFlashSize      = iIntFlashSize;
                opcijezajednodisplej.iFlashSize     = iFlashSize;
                
                opcijezajednodisplej.iFontFlashAddr     = iFontFlashAddr;
                opcijezajednodisplej.iFontTableAddr     = iFontTableAddr;
                opcijezajednodisplej.iFontTableCount    = iFontTableCount;
                opcijezajednodisplej.iFontRAMAddr       = iFontRAMAddr;
                opcijezajednodisplej.iFontRAMSize       = iFontRAMSize;
                
                opcijezajednodisplej.iListTimersAddr    = iListTimersAddr;
                opcijezajednodisplej.iListTimersCount    = iListTimersCount;
                
                opcijezajednodisplej.iMaxPacketSize     = iPacketSize;
                opcijezajednodisplej.bWideFonts     = bWideFonts;

                opcijezajednodisplej.iOneWireTimeout = iOneWireTimeout;

                // The label reads as sBaudrate, a colon and the saved BaudRate setting as a
                // number.
                opcijezajednodisplej.lBaudRate.Text = sBaudrate + ": " + Properties.Settings.Default.BaudRate.ToString();


                //---------------Sekvencer------
                
                opcijezajednodisplej.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                opcijezajednodisplej.dSekvencerVerzija = dSekvencerVerzija;

                opcijezajednodisplej.cmbColorType.Text = Properties.Settings.Default.TipDispleja;

                opcijezajednodisplej.iFramePeriod = iFramePeriod;
                opcijezajednodisplej.iFramePeriodRatio = iFramePeriodRatio;
                opcijezajednodisplej.bTRS = bTRS;
                opcijezajednodisplej.iSignCFG = iSignCFG;

                opcijezajednodisplej.ShowDialog();
            }
            if (displejmod == DisplejMod.Split)
            {
                CommunicationSplit opcijezasplit = new CommunicationSplit();
                opcijezasplit.mainform = this;

                // Split and multi modes copy sDeviceIPaddresses as it stands, so it must be
                // non-null when these modes open the dialog.
                opcijezasplit.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
                sDeviceIPaddresses.CopyTo(opcijezasplit.sDeviceIPaddresses, 0);

                //Разлика при отварањe опција и при рестартовању апликације!
                opcijezasplit.numDisplayWidth.Value = (int)iSirinaDisplejaSplitJedinica;
                // The number boxes take the size in split units, while the effective size is shown
                // only as label text.
                opcijezasplit.numDisplayHeight.Value = (int)iVisinaDisplejaSplitJedinica;
                opcijezasplit.labEffectiveDisplayWidth.Text = iSirinaDispleja.ToString();
                opcijezasplit.labEffectiveDisplayHeight.Text = iVisinaDispleja.ToString();
                opcijezasplit.numVertical.Value = (int)iNumofVerticalDisplays;
                opcijezasplit.numHorizontal.Value = (int)iNumofHorizontalDisplays;
                // IscrtajDispleje is called once width, height and both display counts are set;
                // the library flag and pixel colour are applied after it.
                opcijezasplit.IscrtajDispleje();
                //prvo ukljuci load from library a posle boju piksela jbg panel se prepise u defult black
                opcijezasplit.cbLoadFromLibrary.Checked = bLoadFromLibrary;

                opcijezasplit.BojaPiksela = BojaPiksela;
                opcijezasplit.btnPixelColor.BackColor = BojaPiksela;
                opcijezasplit.cbOblikKrsta.Checked = bKrst;
                opcijezasplit.numVerticalSegmentsWidth.Value = iSirinaSegmenta;
                opcijezasplit.numHorizontalSegmentsHeight.Value = iVisinaSegmenta;

                opcijezasplit.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                opcijezasplit.dSekvencerVerzija = dSekvencerVerzija;


                opcijezasplit.cmbColorType.Text = Properties.Settings.Default.TipDispleja;

                opcijezasplit.iFramePeriod = iFramePeriod;
                opcijezasplit.iFramePeriodRatio = iFramePeriodRatio;
                opcijezasplit.bTRS = bTRS;
                opcijezasplit.iSignCFG = iSignCFG;

                opcijezasplit.ShowDialog();
            }
            if (displejmod == DisplejMod.Multi)
            {
                CommunicationMulti opcijezamulti = new CommunicationMulti();
                opcijezamulti.mainform = this;

                opcijezamulti.sDeviceIPaddresses = new string[sDeviceIPaddresses.Length];
                sDeviceIPaddresses.CopyTo(opcijezamulti.sDeviceIPaddresses, 0);

                // Multi mode sets the display count and fills the size boxes from iSirinaDispleja
                // and iVisinaDispleja directly, not from split units.
                opcijezamulti.numDisplays.Value = iNumOfDisplays;
                //Разлика при отварањe опција и при рестартовању апликације!
                opcijezamulti.numDisplayWidth.Value = (int)iSirinaDispleja;
                opcijezamulti.numDisplayHeight.Value = (int)iVisinaDispleja;
                    //prvo ukljuci load from library a posle boju piksela jbg panel se prepise u defult black
                opcijezamulti.cbLoadFromLibrary.Checked = bLoadFromLibrary;
                opcijezamulti.BojaPiksela = BojaPiksela;
                opcijezamulti.btnPixelColor.BackColor = BojaPiksela;
                opcijezamulti.cbOblikKrsta.Checked = bKrst;
                opcijezamulti.numVerticalSegmentsWidth.Value = iSirinaSegmenta;
                opcijezamulti.numHorizontalSegmentsHeight.Value = iVisinaSegmenta;

                opcijezamulti.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
                opcijezamulti.dSekvencerVerzija = dSekvencerVerzija;

                opcijezamulti.cmbColorType.Text = Properties.Settings.Default.TipDispleja;
                opcijezamulti.iFramePeriod = iFramePeriod;
                opcijezamulti.iFramePeriodRatio = iFramePeriodRatio;
                opcijezamulti.bTRS = bTRS;
                opcijezamulti.iSignCFG = iSignCFG;

                opcijezamulti.ShowDialog();
            }
        }

        private void displayParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Parameters are read into the form before it is shown modally.
            ParametriForma parametrizaadresiranje = new ParametriForma();
            
            parametrizaadresiranje.OcitajParametre();

            parametrizaadresiranje.ShowDialog();
        }


        /// <summary>
        /// Opens the load dialog with progress reset to 0 and an empty status. Unlike
        /// tsLoadDisplay_Click, it leaves bMemoryMap, the address label and the verify box
        /// unchanged.
        /// </summary>
        private void loadDisplayToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            loaddisplayform = new LoadDisplayForm();
            loaddisplayform.mainform = this;
            loaddisplayform.pbProgress.Value = 0;
            loaddisplayform.labelStatus.Text = "";
            loaddisplayform.ShowDialog();
        }

        /// <summary>
        /// Toolbar load: clears bMemoryMap, shows the target address, then opens the dialog set up
        /// for the current mode.
        /// </summary>
        private void tsLoadDisplay_Click(object sender, EventArgs e)
        {
            bMemoryMap = false;

            loaddisplayform = new LoadDisplayForm();
            loaddisplayform.mainform = this;
            loaddisplayform.pbProgress.Value = 0;
            loaddisplayform.labelStatus.Text = "";

            // With Ethernet the label shows sCurrentIPAddress; otherwise it shows the saved serial
            // port name.
            if (Properties.Settings.Default.bEthernet == true)
            {
                loaddisplayform.labelAddress.Text = sCurrentIPAddress;
                
            }
            else
            {
                loaddisplayform.labelAddress.Text = Properties.Settings.Default.PortName;
            }
            

			
            if (modrada == ModRada.AktivniPaneli)
            {
                // Active-panels mode needs at least one grid row. The current cell is moved to the
                // first row's first cell and the verify box is hidden before the dialog opens.
                // With no rows only a message box appears and no dialog opens.
                if (aktivnipanelikontrola.dgvAktivniPaneli.Rows.Count > 0)
                {
                    aktivnipanelikontrola.dgvAktivniPaneli.CurrentCell = aktivnipanelikontrola.dgvAktivniPaneli.Rows[0].Cells[0];
                    loaddisplayform.baktivnipanelimod = true;
                    loaddisplayform.cbVerify.Visible = false;
                    loaddisplayform.ShowDialog();
                }
                else
                {
                    MessageBox.Show(sActivePanelsFirst, sNoActivePanels, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                // In normal mode verify is visible and checked by default. One-wire communication
                // forces it unchecked and disabled.
                loaddisplayform.baktivnipanelimod = false;
                loaddisplayform.cbVerify.Visible = true;
                loaddisplayform.cbVerify.Checked = true;
                if (bOneWireCommunication == true)
                {
                    loaddisplayform.cbVerify.Checked = false;
                    loaddisplayform.cbVerify.Enabled = false;
                }
                loaddisplayform.ShowDialog();
            }
           
        }

        /// <summary>
        /// Starts LoadDisplays on a new thread and returns at once. IsBackground is left false, so
        /// the thread keeps the process alive until it ends. Each call replaces tredLoadDisplay and
        /// tredstartLoadDisplay, so only the latest thread stays referenced here.
        /// </summary>
        public void TredLoadDisplay()
        {
            tredstartLoadDisplay = new ThreadStart(LoadDisplays);
            tredLoadDisplay = new Thread(tredstartLoadDisplay);

            tredLoadDisplay.Start();

        }

        #region Dodatne funkcije
        delegate void pvSetTBControlCallback(Panel field, bool enabled);

        /// <summary>
        /// All the helpers below follow one pattern. When called from a thread other than the one
        /// that created the control, InvokeRequired is true and the same method runs again on the
        /// UI thread through Invoke, which blocks until it finishes. On the UI thread the property
        /// is set directly.
        /// </summary>
        private void PanelVisible(Panel field, bool visible)
        {
            if (field.InvokeRequired)
            {

                field.Invoke(new System.Windows.Forms.MethodInvoker(delegate { PanelVisible(field, visible); }));
            }
            else
            {
                field.Visible = visible;
            }
        }

        private void TabControlReorderVisible(TabControlReorder field, bool visible)
        {

            if (field.InvokeRequired)
            {

                field.Invoke(new System.Windows.Forms.MethodInvoker(delegate { TabControlReorderVisible(field, visible); }));
            }
            else
            {
                field.Visible = visible;
            }
        }


        /// <summary>
        /// Returns the tree's selected node from any thread. Invoke is synchronous, so the delegate
        /// has already assigned the captured Node when the return reads it. The result is null when
        /// no node is selected.
        /// </summary>
        private TreeNode IzdvojTreeNode (TreeView field)
        {
            TreeNode Node = null;
            
            if (field.InvokeRequired)
            {

                field.Invoke(new System.Windows.Forms.MethodInvoker(delegate { Node = IzdvojTreeNode(field); }));
            }
            else
            {
                Node = field.SelectedNode;
            }

            return Node;
        }


        private void PromeniButtonEnabled(Button field, bool enabled)
        {

            if (field.InvokeRequired)
            {

                field.Invoke(new System.Windows.Forms.MethodInvoker(delegate { PromeniButtonEnabled(field, enabled); }));
            }
            else
            {
                field.Enabled = enabled;
            }
        }

        private void PromeniFormCaption(Form field, string text)
        {

            if (field.InvokeRequired)
            {

                field.Invoke(new System.Windows.Forms.MethodInvoker(delegate { PromeniFormCaption(field, text); }));
            }
            else
            {
                field.Text = text;
            }
        }

        /// <summary>
        /// Any exception from Invoke or from setting Text is caught and ignored, so a caller on
        /// another thread keeps running even when the label cannot be updated, for example after
        /// its form has been disposed.
        /// </summary>
        public void PromeniLabelu(Label field, string text)
        {
            System.Windows.Forms.MethodInvoker del = null;
            try
            {
                if (field.InvokeRequired)
                {
                    del = delegate { PromeniLabelu(field, text); };
                    field.Invoke(del);
                }
                else
                {
                    field.Text = text;
                }
            }
            catch
            {
            }
        }




        /// <summary>
        /// ProgressBar.Value throws outside Minimum..Maximum, so a value above Maximum first raises
        /// Maximum to it. With Maximum 100 and value 150, Maximum becomes 150 and the bar shows
        /// full. Values below Minimum are not adjusted.
        /// </summary>
        public void PromeniProgresbar(ProgressBar field, int value)
        {
            if (field.InvokeRequired)
            {

                field.Invoke(new System.Windows.Forms.MethodInvoker(delegate { PromeniProgresbar(field, value); }));
            }
            else
            {
                if (value > field.Maximum) {field.Maximum = value;}
                field.Value = value;
            }
	  
        }

        /// <summary>
        /// Sets the bar's upper limit from any thread. If the current Value is above the new
        /// Maximum, ProgressBar lowers Value to match.
        /// </summary>
        public void PromeniProgresbarMaximum(ProgressBar field, int maximum)
        {
            if (field.InvokeRequired)
            {
                field.Invoke(new System.Windows.Forms.MethodInvoker(delegate { PromeniProgresbarMaximum(field, maximum); }));
            }
            else
            {
                field.Maximum = maximum;
            }
        }

        #endregion

    }
}
