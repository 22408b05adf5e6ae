/*
 * Sets up the sequencer tab and tree node, loads sequencer command names and byte codes from an
 * INI file, opens a context menu on right-clicked tab headers, sizes the element and library
 * panels, formats memory log lines, and reorders media library files by name. The sorting methods
 * keep three things in step: the files on disk, whose names start with a three-digit position
 * prefix; the LibraryObjekat entries in flpLibrary; and the IndeksMedija or FontFile values held
 * by DisplejObjekat elements. They share the fajlovi* file arrays and the iBroj* counts with the
 * rest of MainForm. Every sort renames files first and then re-reads the folder, because the
 * cached FileInfo arrays still hold the old names.
 */
namespace DisplayStudio2011
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.IO;
    using System.Windows.Forms;
    using AviFile;
    using Excel = Microsoft.Office.Interop.Excel;

    

    /// <summary>
    /// Glavna forma
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region GUI i promenljive povezane sa sekvencerom
        /// <summary>
        /// Builds the "NodeSequences" tree node and a "Sequencer" page in tabProject that holds a
        /// reorderable tab control with one list page. The list page has the same layout as a
        /// timeline page: a TabPage whose only child is a FlowLayoutPanel wired for drag and drop.
        /// Code that walks pages with Controls[0] depends on that layout.
        /// </summary>
        public void UbaciSekvencerNodiTab()
        {
            // NodeSequences
            tnSekvence = new TreeNode(sSequences, 0, 0);
            // Other code finds this node by its Name key, in the same way the sort code tests
            // "NodeImages" or "NodeFonts", so the string has to stay stable.
            tnSekvence.Name = "NodeSequences";
            this.tvElements.Nodes.Add(this.tnSekvence);

            // Sekvencer tab
            this.tabSequencer = new System.Windows.Forms.TabPage(sSequences);
            this.tabSequencer.Name = "Sequencer";
            this.tabSequencer.UseVisualStyleBackColor = true;
            this.tabSequencer.Padding = new System.Windows.Forms.Padding(3);

            // The caption placeholder box is added to tabSequencer before the docked tab control.
            // WinForms draws a lower index in Controls in front, so the box stays visible at (8,
            // 8) above the tab control that fills the page.
            this.tbxTabCaptionPlaceHolderSekvencer.Location = new System.Drawing.Point(8, 8);
            this.tbxTabCaptionPlaceHolderSekvencer.Name = "tbxTabCaptionPlaceHolderSekvencer";
            this.tbxTabCaptionPlaceHolderSekvencer.Size = new System.Drawing.Size(47, 21);
            this.tbxTabCaptionPlaceHolderSekvencer.TabIndex = 2;
            this.tabSequencer.Controls.Add(this.tbxTabCaptionPlaceHolderSekvencer);

            // TabControlReorder is the type that GetTabIndex expects. The right-click handler
            // attached here uses that method to work out which tab was hit.
            tabControlSekvencer = new TabControlReorder();
            tabControlSekvencer.SelectedIndexChanged += new System.EventHandler(tabControlSekvencer_SelectedIndexChanged);
            tabControlSekvencer.Dock = DockStyle.Fill;
            tabControlSekvencer.Name = "tabControlSekvencer";
            tabControlSekvencer.MouseClick += new MouseEventHandler(tabControlSekvencer_MouseClick);

            // The page is named "tb" plus iBrojacListi and its panel "flp" plus the same counter,
            // so both names carry one shared number. This method only reads the counter and does
            // not advance it.
            TabPage tb = new System.Windows.Forms.TabPage();
            // BW mod
            tb.BackColor = System.Drawing.Color.Transparent;
            tb.AllowDrop = true;
            tb.Location = new System.Drawing.Point(4, 22);
            tb.Name = "tb" + iBrojacListi.ToString();
            tb.Padding = new System.Windows.Forms.Padding(3);
            tb.Size = new System.Drawing.Size(973, 157);
            tb.TabIndex = 0;
            tb.Text = sListName;
            tb.UseVisualStyleBackColor = true;
          
            // WrapContents false together with AutoScroll true keeps the sequence items in one row
            // that scrolls sideways instead of breaking onto a second row.
            FlowLayoutPanel flp = new FlowLayoutPanel();
            flp.BackColor = System.Drawing.Color.Transparent;
            flp.AllowDrop = true;
            flp.AutoScroll = true;
            flp.AutoSize = false;
            // Dock Fill overrides the Location and Size set below once layout runs. Those two
            // values only matter before the first layout pass.
            flp.Dock = DockStyle.Fill;
            flp.Location = new System.Drawing.Point(3, 3);
            flp.Name = "flp" + iBrojacListi.ToString();
            flp.Size = new System.Drawing.Size(967, 151);
            flp.WrapContents = false;
            // The panel uses the same MouseDown, DragDrop, DragEnter and Paint handlers and the
            // same cmsFLP menu as the destination panels elsewhere in the form, so drops behave
            // the same way here.
            flp.MouseDown += new System.Windows.Forms.MouseEventHandler(panelDestinationSignal_MouseDown);
            flp.DragDrop += new System.Windows.Forms.DragEventHandler(panelDestinationSignal_DragDrop);
            flp.DragEnter += new System.Windows.Forms.DragEventHandler(panelDestinationSignal_DragEnter);
            flp.Paint += new PaintEventHandler(flp_Paint);
            flp.ContextMenuStrip = cmsFLP;
            tb.Controls.Add(flp);
            
            tabControlSekvencer.TabPages.Add(tb);
            this.tabSequencer.Controls.Add(tabControlSekvencer);
            this.tabProject.TabPages.Add(this.tabSequencer);
                        
            // The sequencer tab copies right-to-left mode from tabTimeLine. On a TabControl,
            // RightToLeftLayout must also be true for the headers to be mirrored; RightToLeft
            // alone is not enough.
            if (tabTimeLine.RightToLeft == RightToLeft.Yes)
            {
                tabSequencer.RightToLeft = RightToLeft.Yes;
                tabControlSekvencer.RightToLeft = RightToLeft.Yes;
                tabControlSekvencer.RightToLeftLayout = true;
            }
      }

        /// <summary>
        /// Reads the [Commands] section of "BW Sequences\SequencerCommands.ini" next to the
        /// executable. A key such as "CommandGoto" supplies a command's display name, which is
        /// stored in an sCommand* field and appended to listaKomandi. The matching
        /// "CommandGotoValue" key supplies its byte code, which is stored in a bCommand* field and
        /// appended to listaVrednostiKomandi. The two lists are matched purely by position, so the
        /// file has to list name and value keys in the same order with one value for each name.
        /// Keys that match none of the branches are skipped.
        /// </summary>
        public void UcitajSekvencerKomande()
        {
            // "???" is passed to GetIniFileString as the default for every key read below.
            string defaultValue = "???";
            string fileName = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\BW Sequences\SequencerCommands.ini";
            // GetCategories is called with the same INI path before the commands are read.
            this.GetCategories(fileName);

            // Both lists are created fresh on every call, so calling this method again replaces
            // the earlier command set instead of adding to it.
            listaKomandi = new List<string>();
            listaVrednostiKomandi = new List<byte>();

            listaKomandi.Clear();
            string section = "Commands";
            List<string> keys = GetKeys(fileName, section);

            string mystring;

            // Keys are handled in the order GetKeys returns them, and that order sets the
            // positions in both lists. For example, if CommandSetChannel and then
            // CommandSetChannelValue come first, the name goes to listaKomandi[0] and the code to
            // listaVrednostiKomandi[0].
            foreach (string key in keys)
            {
                if (key == "CommandSetChannel")
                {
                    sCommandSetChannel = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandSetChannel);

                }
                else if (key == "CommandSetChannelValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    // byte.TryParse writes 0 to the out field when the text is not a whole number
                    // from 0 to 255. A value of "300" or "abc" therefore stores and appends 0
                    // rather than throwing.
                    byte.TryParse(mystring, out bCommandSetChannel);
                    listaVrednostiKomandi.Add(bCommandSetChannel);

                }
                else if (key == "CommandEndOfSequence")
                {
                    sCommandEndOfSequence = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandEndOfSequence);
                }

                else if (key == "CommandEndOfSequenceValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandEndOfSequence);
                    listaVrednostiKomandi.Add(bCommandEndOfSequence);
                }
                else if (key == "CommandGoBack")
                {
                    sCommandGoBack = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandGoBack);
                }

                else if (key == "CommandGoBackValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandGoBack);
                    listaVrednostiKomandi.Add(bCommandGoBack);
                }
                else if (key == "CommandFadeInAll")
                {
                    sCommandFadeInAll = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandFadeInAll);
                }

                else if (key == "CommandFadeInAllValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandFadeInAll);
                    listaVrednostiKomandi.Add(bCommandFadeInAll);
                }
                else if (key == "CommandGoto")
                {
                    sCommandGoto = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandGoto);
                }

                else if (key == "CommandGotoValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandGoto);
                    listaVrednostiKomandi.Add(bCommandGoto);
                }

                else if (key == "CommandIfTimer1Sec")
                {
                    sCommandIfTimer1Sec = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandIfTimer1Sec);
                }

                else if (key == "CommandIfTimer1SecValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandIfTimer1Sec);
                    listaVrednostiKomandi.Add(bCommandIfTimer1Sec);
                }

                else if (key == "CommandFadeInScene")
                {
                    sCommandFadeInScene = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandFadeInScene);
                }

                else if (key == "CommandFadeInSceneValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandFadeInScene);
                    listaVrednostiKomandi.Add(bCommandFadeInScene);
                }

                else if (key == "CommandFadeOutScene")
                {
                    sCommandFadeOutScene = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandFadeOutScene);
                }

                else if (key == "CommandFadeOutSceneValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandFadeOutScene);
                    listaVrednostiKomandi.Add(bCommandFadeOutScene);
                }

                else if (key == "CommandCall")
                {
                    sCommandCall = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandCall);
                }

                else if (key == "CommandCallValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandCall);
                    listaVrednostiKomandi.Add(bCommandCall);
                }
                else if (key == "CommandRollChannels")
                {
                    sCommandRollChannels = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandRollChannels);
                }

                else if (key == "CommandRollChannelsValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandRollChannels);
                    listaVrednostiKomandi.Add(bCommandRollChannels);
                }

                else if (key == "CommandMoveChannels")
                {
                    sCommandMoveChannels = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandMoveChannels);
                }

                else if (key == "CommandMoveChannelsValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandMoveChannels);
                    listaVrednostiKomandi.Add(bCommandMoveChannels);
                }
                else if (key == "CommandSetScene")
                {
                    sCommandSetScene = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandSetScene);
                }

                else if (key == "CommandSetSceneValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandSetScene);
                    listaVrednostiKomandi.Add(bCommandSetScene);
                }

                else if (key == "CommandFadeInRange")
                {
                    sCommandFadeInRange = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandFadeInRange);
                }

                else if (key == "CommandFadeInRangeValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandFadeInRange);
                    listaVrednostiKomandi.Add(bCommandFadeInRange);
                }
                else if (key == "CommandFadeScene")
                {
                    sCommandFadeScene = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandFadeScene);
                }

                else if (key == "CommandFadeSceneValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandFadeScene);
                    listaVrednostiKomandi.Add(bCommandFadeScene);
                }

                else if (key == "CommandShift3Channels")
                {
                    sCommandShift3Channels = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandShift3Channels);
                }

                else if (key == "CommandShift3ChannelsValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandShift3Channels);
                    listaVrednostiKomandi.Add(bCommandShift3Channels);
                }

                else if (key == "CommandSetSequencerPeriod")
                {
                    sCommandSetSequencerPeriod = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandSetSequencerPeriod);
                }

                else if (key == "CommandSetSequencerPeriodValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandSetSequencerPeriod);
                    listaVrednostiKomandi.Add(bCommandSetSequencerPeriod);
                }

                else if (key == "CommandSetTimer")
                {
                    sCommandSetTimer = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandSetTimer);
                }

                else if (key == "CommandSetTimerValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandSetTimer);
                    listaVrednostiKomandi.Add(bCommandSetTimer);
                }

                else if (key == "CommandSetParameter")
                {
                    sCommandSetParameter = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandSetParameter);
                }

                else if (key == "CommandSetParameterValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandSetParameter);
                    listaVrednostiKomandi.Add(bCommandSetParameter);
                }
                
                 else if (key == "CommandSetTimer100ms")
                {
                    sCommandSetTimer100ms = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandSetTimer100ms);
                }

                else if (key == "CommandSetTimer100msValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandSetTimer100ms);
                    listaVrednostiKomandi.Add(bCommandSetTimer100ms);
                }
                
                else if (key == "CommandIfTimer100ms")
                {
                    sCommandIfTimer100ms = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandIfTimer100ms);
                }

                else if (key == "CommandIfTimer100msValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandIfTimer100ms);
                    listaVrednostiKomandi.Add(bCommandIfTimer100ms);
                }
                 else if (key == "CommandCheckChannelValueAndJumpIfNotInRange")
                {
                    sCommandCheckChannelValueAndJumpIfNotInRange = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandCheckChannelValueAndJumpIfNotInRange);
                }

                else if (key == "CommandCheckChannelValueAndJumpIfNotInRangeValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandCheckChannelValueAndJumpIfNotInRange);
                    listaVrednostiKomandi.Add(bCommandCheckChannelValueAndJumpIfNotInRange);
                }
                 else if (key == "CommandDecVariableAndJumpIfNotZero")
                {
                    sCommandDecVariableAndJumpIfNotZero = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandDecVariableAndJumpIfNotZero);
                }

                else if (key == "CommandDecVariableAndJumpIfNotZeroValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandDecVariableAndJumpIfNotZero);
                    listaVrednostiKomandi.Add(bCommandDecVariableAndJumpIfNotZero);
                }
                else if (key == "CommandSetFadeIn")
                {
                    sCommandSetFadeIn = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandSetFadeIn);
                }

                else if (key == "CommandSetFadeInValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandSetFadeIn);
                    listaVrednostiKomandi.Add(bCommandSetFadeIn);
                }

                else if (key == "CommandSetFadeOut")
                {
                    sCommandSetFadeOut = GetIniFileString(fileName, section, key, defaultValue);
                    listaKomandi.Add(sCommandSetFadeOut);
                }

                else if (key == "CommandSetFadeOutValue")
                {
                    mystring = GetIniFileString(fileName, section, key, defaultValue);
                    byte.TryParse(mystring, out bCommandSetFadeOut);
                    listaVrednostiKomandi.Add(bCommandSetFadeOut);
                }
            }

            // Ucitaj zvanicne numericke kodove za manje znacajne komande koje se automatski generisu
            for (int i = 0; i < listaKomandi.Count; i++)
            {
                // This second pass sets six of the byte codes again, using each command's position
                // in listaKomandi instead of the value read under its own key. For example, if
                // sCommandGoto sits at index 4, bCommandGoto becomes listaVrednostiKomandi[4].
                // When several names hold the same text, such as two "???" defaults, the last
                // matching index wins.
                if (sCommandSetSequencerPeriod == listaKomandi[i])
                {
                    bCommandSetSequencerPeriod = listaVrednostiKomandi[i];
                }

                if (sCommandSetTimer == listaKomandi[i])
                {
                    bCommandSetTimer = listaVrednostiKomandi[i];
                }

                if (sCommandSetParameter == listaKomandi[i])
                {
                    bCommandSetParameter = listaVrednostiKomandi[i];
                }

                if (sCommandCall == listaKomandi[i])
                {
                    bCommandCall = listaVrednostiKomandi[i];
                }

                if (sCommandGoto == listaKomandi[i])
                {
                    bCommandGoto = listaVrednostiKomandi[i];
                }

                if (sCommandEndOfSequence == listaKomandi[i])
                {
                    bCommandEndOfSequence = listaVrednostiKomandi[i];
                }
            }
        }
        #endregion
        
        /// <summary>
        /// On a right click over a timeline tab header, selects that tab and then opens cmsTabovi
        /// at the click point. Selecting first means the menu's handlers act on the tab that was
        /// clicked. A right click outside every header does nothing.
        /// </summary>
        private void tabControlTimeline_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                int tabindex = GetTabIndex(e.Location, tabControlTimeline);
                if (tabindex != -1)
                {
                    tabControlTimeline.SelectedIndex = tabindex;
                    cmsTabovi.Show(tabControlTimeline, e.Location);
                }
            }
        }
                
         /// <summary>
         /// Works like the timeline handler but for the sequencer tab control. Both handlers open
         /// the same cmsTabovi menu instance.
         /// </summary>
         private void tabControlSekvencer_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                int tabindex = GetTabIndex(e.Location, tabControlSekvencer);
                if (tabindex != -1)
                {
                    tabControlSekvencer.SelectedIndex = tabindex;
                    cmsTabovi.Show(tabControlSekvencer, e.Location);
                }
            }
        }

        /// <summary>
        /// Tests each tab's header rectangle against the point and returns the index of the first
        /// rectangle that contains it. It returns -1 when no header contains the point, for example
        /// a click in the page body below the headers.
        /// </summary>
        private int GetTabIndex(Point p,TabControlReorder tabControl)
        {
            int returnValue = -1;
            // loop through all the tab pages
            for (int i = 0; i < tabControl.TabCount; i++)
            {
                // get their rectangle area and check if it contains the mouse cursor
                if (tabControl.GetTabRect(i).Contains(p))
                {
                    return i;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Fits the two panels inside flpElement_i_Library. Both heights are the container height
        /// minus the top and bottom margins of panelElementiPodloga. The library panel takes the
        /// width that is left. For example, a container 1000 wide, an element panel 300 wide and
        /// margins of 3 on every side give 1000 - 300 - 6 - 6 - 6 = 682.
        /// </summary>
        private void flpElement_i_Library_Resize(object sender, EventArgs e)
        {
            this.panelElementiPodloga.Height = flpElement_i_Library.Height - panelElementiPodloga.Margin.Top - panelElementiPodloga.Margin.Bottom;
            this.panelLibraryPodloga.Height = flpElement_i_Library.Height - panelElementiPodloga.Margin.Top - panelElementiPodloga.Margin.Bottom;
            
            this.panelLibraryPodloga.Width = flpElement_i_Library.Width - panelElementiPodloga.Width - panelElementiPodloga.Margin.Left - panelElementiPodloga.Margin.Right - panelLibraryPodloga.Margin.Left - panelLibraryPodloga.Margin.Right - flpElement_i_Library.Margin.Left - flpElement_i_Library.Margin.Right;
      }

        #region ASYNC functions

        private string UpisiVerifikujEksternuMemorijuLog(string sPocetak, int iAdresa, int iDuzina)
        { 
            // Formats an address and a block count as zero-padded decimal followed by four-digit
            // hex. For example, a prefix "W:" with address 16 and length 2 gives "W:0016(0x0010)
            // Number of blocks: 0002(0x0002)". PadLeft never shortens a value, so 12345 prints as
            // "12345(0x3039)".
            return sPocetak + iAdresa.ToString().PadLeft(4,'0') +  "(0x" + iAdresa.ToString("X4") + ") Number of blocks: " +  iDuzina.ToString().PadLeft(4, '0') + "(0x" + iDuzina.ToString("X4") + ")";
        }
        private string UpisiVerifikujInternuMemorijuLog(string sPocetak, int iAdresa, int iDuzina)
        {
            // Builds the same layout as the external-memory line, but labels the length as a byte
            // count instead of a block count.
            return sPocetak + iAdresa.ToString().PadLeft(4, '0') + "(0x" + iAdresa.ToString("X4") + ") Number of bytes: " + iDuzina.ToString().PadLeft(4, '0') + "(0x" + iDuzina.ToString("X4") + ")";
        }


        #endregion
        /// <summary>
        /// Sorts images and then animations into ascending name order, without looking at the tree
        /// selection. Each file name is a three-digit position prefix, a base name and a
        /// four-character extension. For every slot i, the method finds the file whose base name is
        /// the i-th in sorted order, points library entry i and any matching timeline elements at
        /// it, and renames the file to carry i as its prefix.
        /// </summary>
        private void SortirajSve()
        {
                    string[] imena = new string[fajloviSlike.Length];
                    for (int i = 0; i < imena.Length; i++)
                    {
                        // Removes the three-character prefix and the four-character extension. For
                        // "005Logo.bmp", Substring(3, 11 - 7) gives "Logo".
                        imena[i] = fajloviSlike[i].Name.Substring(3, fajloviSlike[i].Name.Length - 7);
                    }
                    Array.Sort(imena);
                    // This loop expects iBrojSlika to equal the number of .bmp files and expects
                    // the first iBrojSlika controls in flpLibrary to be the image entries.
                    for (int i = 0; i < iBrojSlika; i++)
                    {
                        LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[i];
                        for (int j = 0; j < iBrojSlika; j++)
                        {
                            // fajloviSlike is not refreshed inside the loop, so index j always
                            // refers to the listing as it was before any rename. That is why
                            // ListaSlika[j] and fajloviSlike[j].FullName still belong to the same
                            // file.
                            string name = fajloviSlike[j].Name.Substring(3);
                            name = name.Substring(0, name.LastIndexOf("."));

                                if (name == imena[i])
                                {
                                    // When the file that belongs in slot i already sits at
                                    // position i, its prefix is already right, so the method
                                    // renames nothing and updates nothing for that slot.
                                    if (i == j)
                                    {
                                        break;
                                    }
                                    l.MediaFile = imena[i];
                                    l.Labela.Text = imena[i];
                                    l.Slika.Image = ListaSlika[j];
                                    l.IndeksMedija = i;
                                    // The new name is the slot number padded to three digits, then
                                    // the base name, then ".bmp". Moving "Logo" to slot 2 gives
                                    // "002Logo.bmp" in the project's Images folder.
                                    FileRename(fajloviSlike[j].FullName, sPutanja + "\\Images\\" + i.ToString().PadLeft(3, '0') + l.MediaFile + ".bmp");
                                    for (int k = 0; k < tabControlTimeline.TabPages.Count; k++)
                                    {
                                        // Every timeline page must have a FlowLayoutPanel as its
                                        // first control, and that panel may contain only
                                        // DisplejObjekat items; otherwise these casts throw.
                                        FlowLayoutPanel ctl = (FlowLayoutPanel)tabControlTimeline.TabPages[k].Controls[0];
                                        for (int n = 0; n < ctl.Controls.Count; n++)
                                        {
                                            DisplejObjekat disp = (DisplejObjekat)ctl.Controls[n];
                                            // Both "Slika" and "Tekst" elements point at image
                                            // media, so both get the new index. Matching is done
                                            // on the base name, which does not change; only the
                                            // numeric index moves to i.
                                            if (disp.TipElementa == "Slika")
                                            {
                                                if (name == disp.MediaFile)
                                                {
                                                    disp.IndeksMedija = i;
                                                }
                                            }
                                            if (disp.TipElementa == "Tekst")
                                            {
                                                if (name == disp.MediaFile)
                                                {
                                                    disp.IndeksMedija = i;
                                                }
                                            }
                                        }
                                        
                                    }
                                    break;
                                }
                        }
                    }
            
                    //Ponovo ucitavanje fajlova u datoteci
                    DirectoryInfo info = new DirectoryInfo(sPutanja + "\\Images\\");
                    // Re-reads the folder so that later code sees the renamed files, because the
                    // cached FileInfo entries still hold the old paths.
                    fajloviSlike = info.GetFiles("*.bmp");
                
            //Ponovna konverzija slika
                    KonvertujSlike();


        // Animations use the same pass as images. Their library entries start right after the
        // iBrojSlika image entries, and only timeline elements of type "Animacija" are re-indexed.
        // Animation library entries keep their existing thumbnails.
        imena = new string[fajloviAnimacije.Length];
                    for (int i = 0; i < imena.Length; i++)
                    {
                        imena[i] = fajloviAnimacije[i].Name.Substring(3, fajloviAnimacije[i].Name.Length - 7);
                    }
                    Array.Sort(imena);
                    for (int i = 0; i < iBrojAnimacija; i++)
                    {
                        LibraryObjekat l = (LibraryObjekat)this.flpLibrary.Controls[iBrojSlika + i];
                        for (int j = 0; j < iBrojAnimacija; j++)
                        {
                            String name = fajloviAnimacije[j].Name.Substring(3);
                            name = name.Substring(0, name.LastIndexOf("."));

                            if (name == imena[i])
                            {
                                if (i == j)
                                {
                                    break;
                                }
                                l.MediaFile = imena[i];
                                l.Labela.Text = imena[i];
                                l.IndeksMedija = i;
                                FileRename(fajloviAnimacije[j].FullName, sPutanja + "\\Animations\\" + i.ToString().PadLeft(3, '0') + l.MediaFile + ".gif");
                                for (int k = 0; k < tabControlTimeline.TabPages.Count; k++)
                                {
                                    FlowLayoutPanel ctl = (FlowLayoutPanel)tabControlTimeline.TabPages[k].Controls[0];
                                    for (int n = 0; n < ctl.Controls.Count; n++)
                                    {
                                        DisplejObjekat disp = (DisplejObjekat)ctl.Controls[n];
                                        if (disp.TipElementa == "Animacija")
                                        {
                                            if (name == disp.MediaFile)
                                            {
                                                    disp.IndeksMedija = i;
                                            }
                                        }
                                    }

                                }
                                break;
                            }
                        }
                    }

                //Ponovo ucitavanje fajlova u datoteci
                    info = new DirectoryInfo(sPutanja + "\\Animations\\");
                    // Refreshes the animation listing after the renames and before
                    // KonvertujAnimacije runs, so the conversion reads the new file names.
                    fajloviAnimacije = info.GetFiles("*.gif");
                
                //Ponovna konverzija animacija
                    KonvertujAnimacije();
        }

        /// <summary>
        /// Sorts only the media group selected in tvElements. Level 1 nodes "NodeImages",
        /// "NodeAnimations" and "NodeWipes" pick a group within the library, and the level 0 node
        /// "NodeFonts" picks fonts. With bAscending true the order is Array.Sort's default;
        /// otherwise the order comes from a ReverserClass comparer. Any other selected node leaves
        /// everything unchanged.
        /// </summary>
        private void AranzirajImenaMedijauLibrary(bool bAscending)
        {
            if (this.tvElements.SelectedNode.Level == 1)
            {
                 TreeNode trSelNode = this.tvElements.SelectedNode;
                 if (trSelNode.Name == "NodeImages")
                 {
                     // Runs the same slot-by-slot rename as SortirajSve for images, with the
                     // direction set by bAscending. The image entries are the first iBrojSlika
                     // controls in flpLibrary.
                     string[] imena = new string[fajloviSlike.Length];
                     for (int i = 0; i < imena.Length; i++)
                     {
                         imena[i] = fajloviSlike[i].Name.Substring(3, fajloviSlike[i].Name.Length - 7);
                     }
                     if (bAscending) Array.Sort(imena);
                     else
                     {
                         IComparer myComparer = new ReverserClass();
                         Array.Sort(imena, myComparer);
                     }
                     for (int i = 0; i < iBrojSlika; i++)
                     {
                         LibraryObjekat l = (LibraryObjekat)flpLibrary.Controls[i];
                         for (int j = 0; j < iBrojSlika; j++)
                         {
                             string name = fajloviSlike[j].Name.Substring(3);
                             name = name.Substring(0, name.LastIndexOf("."));

                             if (name == imena[i])
                             {
                                 if (i == j)
                                 {
                                     break;
                                 }
                                 l.MediaFile = imena[i];
                                 l.Labela.Text = imena[i];
                                 // The library entry in slot i takes the bitmap cached for the
                                 // file's old position j, so the thumbnail moves along with the
                                 // name.
                                 l.Slika.Image = ListaSlika[j];
                                 l.IndeksMedija = i;
                                 FileRename(fajloviSlike[j].FullName, sPutanja + "\\Images\\" + i.ToString().PadLeft(3, '0') + l.MediaFile + ".bmp");
                                 for (int k = 0; k < tabControlTimeline.TabPages.Count; k++)
                                 {
                                     FlowLayoutPanel ctl = (FlowLayoutPanel)tabControlTimeline.TabPages[k].Controls[0];
                                     for (int n = 0; n < ctl.Controls.Count; n++)
                                     {
                                         DisplejObjekat disp = (DisplejObjekat)ctl.Controls[n];
                                         if (disp.TipElementa == "Slika")
                                         {
                                             if (name == disp.MediaFile)
                                             {
                                                 disp.IndeksMedija = i;
                                             }
                                         }
                                         if (disp.TipElementa == "Tekst")
                                         {
                                             if (name == disp.MediaFile)
                                             {
                                                 disp.IndeksMedija = i;
                                             }
                                         }
                                     }

                                 }
                                 break;
                             }
                         }
                     }

                     //Ponovo ucitavanje fajlova u datoteci
                     DirectoryInfo infoSlike = new DirectoryInfo(sPutanja + @"\Images\");
                     // The refresh and the KonvertujSlike call must stay after the loop. Running
                     // them inside it would change the j indexes while files are still being
                     // renamed.
                     fajloviSlike = infoSlike.GetFiles("*.bmp");

                     //Ponovna konverzija slika
                     KonvertujSlike();
                 }
                 if (trSelNode.Name == "NodeAnimations")
                 {
                     
                     // Animations follow the same steps as images, with library entries starting
                     // at offset iBrojSlika.
                     string[] imena = new string[fajloviAnimacije.Length];
                     for (int i = 0; i < imena.Length; i++)
                     {
                         imena[i] = fajloviAnimacije[i].Name.Substring(3, fajloviAnimacije[i].Name.Length - 7);
                     }
                     if (bAscending) Array.Sort(imena);
                     else 
                     {
                         IComparer myComparer = new ReverserClass();
                         Array.Sort(imena, myComparer);
                     }
                     for (int i = 0; i < iBrojAnimacija; i++)
                     {
                         LibraryObjekat l = (LibraryObjekat)this.flpLibrary.Controls[iBrojSlika + i];
                         for (int j = 0; j < iBrojAnimacija; j++)
                         {
                             String name = fajloviAnimacije[j].Name.Substring(3);
                             name = name.Substring(0, name.LastIndexOf("."));

                             if (name == imena[i])
                             {
                                 if (i == j)
                                 {
                                     break;
                                 }
                                 l.MediaFile = imena[i];
                                 l.Labela.Text = imena[i];
                                 l.IndeksMedija = i;
                                 FileRename(fajloviAnimacije[j].FullName, sPutanja + "\\Animations\\" + i.ToString().PadLeft(3, '0') + l.MediaFile + ".gif");
                                 for (int k = 0; k < tabControlTimeline.TabPages.Count; k++)
                                 {
                                     FlowLayoutPanel ctl = (FlowLayoutPanel)tabControlTimeline.TabPages[k].Controls[0];
                                     for (int n = 0; n < ctl.Controls.Count; n++)
                                     {
                                         DisplejObjekat disp = (DisplejObjekat)ctl.Controls[n];
                                         if (disp.TipElementa == "Animacija")
                                         {
                                             if (name == disp.MediaFile)
                                             {
                                                 disp.IndeksMedija = i;
                                             }
                                         }
                                     }

                                 }
                                 break;
                             }
                         }
                     }

                     //Ponovo ucitavanje fajlova u datoteci
                     DirectoryInfo infoAnimacije = new DirectoryInfo(sPutanja + @"\Animations\");
                     fajloviAnimacije = infoAnimacije.GetFiles("*.gif");

                     //Ponovna konverzija animacija
                     KonvertujAnimacije();
                 }
                 if (trSelNode.Name == "NodeWipes")
                 {
                     // Wipes are stored as .gif files in the Wipes folder. Their library entries
                     // come after the images, the animations and iBrojUgradjenihPrelaza built-in
                     // wipes. The built-in wipes are skipped by the offset and are never renamed.
                     string[] imena = new string[fajloviPrelazi.Length];
                     for (int i = 0; i < imena.Length; i++)
                     {
                         imena[i] = fajloviPrelazi[i].Name.Substring(3, fajloviPrelazi[i].Name.Length - 7);
                     }
                     if (bAscending) Array.Sort(imena);
                     else
                     {
                         IComparer myComparer = new ReverserClass();
                         Array.Sort(imena, myComparer);
                     }
                     for (int i = 0; i < iBrojPrelaza; i++)
                     {
                         // Library order assumed here is images, animations, built-in wipes and
                         // then wipe files. With 4 images, 2 animations and 3 built-in wipes, wipe
                         // slot 0 is control index 9.
                         LibraryObjekat l = (LibraryObjekat)this.flpLibrary.Controls[iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + i];
                         for (int j = 0; j < iBrojPrelaza; j++)
                         {
                             String name = fajloviPrelazi[j].Name.Substring(3);
                             name = name.Substring(0, name.LastIndexOf("."));

                             if (name == imena[i])
                             {
                                 if (i == j)
                                 {
                                     break;
                                 }
                                 l.MediaFile = imena[i];
                                 l.Labela.Text = imena[i];
                                 l.IndeksMedija = i;
                                 FileRename(fajloviPrelazi[j].FullName, sPutanja + "\\Wipes\\" + i.ToString().PadLeft(3, '0') + l.MediaFile + ".gif");
                                 for (int k = 0; k < tabControlTimeline.TabPages.Count; k++)
                                 {
                                     FlowLayoutPanel ctl = (FlowLayoutPanel)tabControlTimeline.TabPages[k].Controls[0];
                                     for (int n = 0; n < ctl.Controls.Count; n++)
                                     {
                                         DisplejObjekat disp = (DisplejObjekat)ctl.Controls[n];
                                         // Only "Prelaz" timeline elements take wipe indexes.
                                         // Elements of other types that share the name keep
                                         // theirs.
                                         if (disp.TipElementa == "Prelaz")
                                         {
                                             if (name == disp.MediaFile)
                                             {
                                                 disp.IndeksMedija = i;
                                             }
                                         }
                                     }

                                 }
                                 break;
                             }
                         }
                     }

                     //Ponovo ucitavanje fajlova u datoteci
                     DirectoryInfo infoPrelazi = new DirectoryInfo(sPutanja + @"\Wipes\");
                     fajloviPrelazi = infoPrelazi.GetFiles("*.gif");

                    //Ponovna konverzija prelaza
                     KonvertujPrelaze();
                 }
            }
            // Fonts sit at the top level of the tree, so this branch tests Level 0 instead of
            // Level 1.
            if (this.tvElements.SelectedNode.Level == 0)
            {
                TreeNode trSelNode = this.tvElements.SelectedNode;
                if (trSelNode.Name == "NodeFonts")
                {

                    // Font files use the ".dnt" extension, which has four characters like the
                    // others, so the same Substring(3, Length - 7) rule gives the base name. For
                    // example, "012Arial.dnt" becomes "Arial".
                    string[] imena = new string[fajloviFontovi.Length];
                    for (int i = 0; i < imena.Length; i++)
                    {
                        imena[i] = fajloviFontovi[i].Name.Substring(3, fajloviFontovi[i].Name.Length - 7);
                    }
                    if (bAscending) Array.Sort(imena);
                    else
                    {
                        IComparer myComparer = new ReverserClass();
                        Array.Sort(imena, myComparer);
                    }
                    for (int i = 0; i < iBrojFontova; i++)
                    {
                        // Font entries come after images, animations, built-in wipes, wipe files
                        // and iBrojTekstova text entries in flpLibrary.
                        LibraryObjekat l = (LibraryObjekat)this.flpLibrary.Controls[iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova + i];
                        for (int j = 0; j < iBrojFontova; j++)
                        {
                            String name = fajloviFontovi[j].Name.Substring(3);
                            name = name.Substring(0, name.LastIndexOf("."));

                            if (name == imena[i])
                            {
                                if (i == j)
                                {
                                    break;
                                }
                                l.Labela.Text = imena[i];
                                // Font references keep the full file name, prefix and extension
                                // included, not a media index. If "Arial" sorts into slot 0, the
                                // file becomes "000Arial.dnt", and that same string is written to
                                // the library entry's FontFile.
                                string path = i.ToString().PadLeft(3, '0') + imena[i] + ".dnt";
                                l.FontFile = path;
                                FileRename(fajloviFontovi[j].FullName, sPutanjaFontovi + path);

                                for (int k = 0; k < flpFonts.Controls.Count; k++)
                                {
                                    DisplejObjekat disp = (DisplejObjekat)flpFonts.Controls[k];
                                    // Elements in flpFonts are matched on the old full file name,
                                    // taken from the listing that has not been refreshed yet, and
                                    // then rewritten to the new name. The new name must not be
                                    // used here, or no element would match.
                                    if (fajloviFontovi[j].Name == disp.FontFile)
                                    {
                                        disp.FontFile = path;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    //Ponovo ucitavanje fajlova u datoteci
                    DirectoryInfo infoPrelazi = new DirectoryInfo(sPutanjaFontovi);
                    // Only the font listing is re-read. Fonts have no conversion step here, unlike
                    // the other media groups.
                    fajloviFontovi = infoPrelazi.GetFiles("*.dnt");
                

                    

                }
            }
        }
        /// <summary>
        /// Menu entry that sorts the selected media group in ascending order.
        /// </summary>
        private void ascendingToolStripMenuItem_Click(object sender, EventArgs e)
        {

            AranzirajImenaMedijauLibrary(true);
        }
        /// <summary>
        /// Menu entry that sorts the selected media group in descending order, using the
        /// ReverserClass comparer.
        /// </summary>
        private void descendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AranzirajImenaMedijauLibrary(false);
        }

    }
}
