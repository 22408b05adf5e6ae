/*
 * Rebuilds a whole project in the main window from a saved INI file: timeline lists of display
 * panels, schedule entries and, when present, sequencer lists. List counts and names come from the
 * Lists section, panels from Object0, Object1 and onward numbered straight through all lists,
 * schedules from the Schedule sections and sequencer panels from the SequencerObject sections.
 * Each panel is parsed into a DisplejObjekat, wired to the form's mouse and drag handlers, given a
 * thumbnail and added to its list's FlowLayoutPanel in one batch. The isDDS2 flag only changes how
 * media paths and media indexes are resolved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LORSATRO;

namespace DisplayStudio2017
{
    /// <summary>
    /// Klasa koja predstavlja glavni prozor aplikacije.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns nothing; all output goes into form fields and controls. Most numeric values are
        /// read with int.Parse or byte.Parse, so a non-numeric value in most keys throws
        /// FormatException and stops the load with the form partly filled. Only the dynamic panel
        /// values and the sequencer P values use TryParse. With isDDS2 left at false, MediaFile
        /// values are taken as paths under Utils.DATA_FOLDER.
        /// </summary>
        private void OpenProjectFromIni(String iniFile, bool isDDS2 = false)
        {
            // Both list counters restart at zero because each list's page is later found by
            // iBrojacListi as its TabPages index. List 0 reuses the existing first page, so index
            // n is the nth page added. This assumes the timeline tab control holds only its first
            // page when the load starts.
            iBrojacListi = 0;
            iBrojacSekvencerListi = 0;

            // s1 is the fallback passed to every INI read. The sequencer parameter loop compares
            // read results against it to tell whether a P key was present.
            string s1 = "???";
            // iBrojac numbers the panel controls Objekat1, Objekat2 and onward. It is not reset
            // before the sequencer part, so sequencer panels continue the same sequence and names
            // stay distinct across both tab controls of one load.
            iBrojac = 0;
            int iBrojacAll = 0;
            int iPanelCount = 0;
            int trenutniPanel = 0;

            var imagesPath = sPutanja + "\\Images\\";
            var anminationPath = sPutanja + "\\Animations\\";
            var wipesPath = sPutanja + "\\Wipes\\";

            #region Pocetak Ucitavanja

            var Kategorije = Utils.GetCategories(iniFile);
            #region Ucitaj Ukupan broj panela

            // NumberOfLists is the only source of the list count. When the key is missing,
            // iBrojacAll stays 0, both arrays are empty and no timeline list or panel is loaded,
            // but the scheduler and sequencer parts still run.
            var Kljucevi = Utils.GetKeys(iniFile, "Lists");
            foreach (var Kljuc in Kljucevi)
            {
                if (Kljuc == "NumberOfLists")
                {
                    iBrojacAll = int.Parse(Utils.GetIniFileString(iniFile, "Lists", Kljuc, s1));
                }
            }
            int[] PanelPoListi = new int[iBrojacAll];
            string[] PanelListName = new string[iBrojacAll];

            // Default names are set first, so a list without a NameOfList key still gets a label.
            // For example, three lists with no stored names become Main List, List 2 and List 3.
            for (int i = 0; i < iBrojacAll; i++)
            {
                if (i != 0)
                {
                    PanelListName[i] = "List " + (i + 1);
                }
                else
                {
                    PanelListName[i] = "Main List";
                }
            }
            // Keys are matched by their numeric suffix, so PanelsOnList1 and NameOfList1 fill slot
            // 1. A key whose suffix is at or above NumberOfLists matches nothing and is ignored,
            // and a list without a PanelsOnList key keeps 0 panels.
            for (int i = 0; i < iBrojacAll; i++)
            {
                foreach (var Kljuc in Kljucevi)
                {
                    if (Kljuc == "PanelsOnList" + i)
                    {
                        PanelPoListi[i] = int.Parse(Utils.GetIniFileString(iniFile, "Lists", Kljuc, s1));
                    }
                    if (Kljuc == "NameOfList" + i)
                    {
                        PanelListName[i] = Utils.GetIniFileString(iniFile, "Lists", Kljuc, s1);
                    }
                }
            }
            for (int i = 0; i < iBrojacAll; i++)
            {
                iPanelCount += PanelPoListi[i];
            }
            #endregion
            #region Ucitavanje Panela Po Listama
            // trenutniPanel runs across all lists and is never reset per list, which ties each
            // list to a contiguous range of Object sections. With PanelsOnList0=3 and
            // PanelsOnList1=2, list 0 reads Object0 to Object2 and list 1 reads Object3 and
            // Object4.
            trenutniPanel = 0;
            for (int lista = 0; lista < iBrojacAll; lista++)
            {
                // The progress bar is relabelled, reset and rescaled to this list's panel count.
                // It is then advanced by one after each panel, including panels that end up not
                // shown.
                PromeniLabelu(opensaveprojectprogress.labelStatus, sAddingProjectList + " " + (lista + 1));
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, PanelPoListi[lista]);

                #region Kreiranje Listi

                //za prvu listu ne treba pjednom kreiranje taba i flp samo se azuriraju vrednosti u postojecem pa se preskace if za prvu 
                if (lista != 0)
                {
                    // Each new page is appended to the end and counted in iBrojacListi. That
                    // counter later selects the page whose FlowLayoutPanel receives this list's
                    // panels.
                    iBrojacListi++;
                    TabPage tabPage1 = new TabPage("List");
                    tabPage1.BackColor = Color.Transparent;
                    tabPage1.AllowDrop = true;
                    tabPage1.Location = new Point(4, 22);
                    tabPage1.Name = "tb" + iBrojacListi;
                    tabPage1.Padding = new Padding(3);
                    tabPage1.Size = new Size(973, 157);
                    tabPage1.TabIndex = 0;
                    tabPage1.UseVisualStyleBackColor = true;
                    tabPage1.Text = PanelListName[lista];
                    // Each added page holds one FlowLayoutPanel docked to fill it, with wrapping
                    // off, so the panels form a single horizontal row that scrolls. The code
                    // further down reaches it as Controls[0] of the page, so it must stay the
                    // page's first control.
                    FlowLayoutPanel flp2 = new FlowLayoutPanel();
                    flp2.BackColor = Color.Transparent;
                    flp2.AllowDrop = true;
                    flp2.AutoScroll = true;
                    flp2.AutoSize = false;
                    flp2.Dock = DockStyle.Fill;
                    flp2.Location = new Point(3, 3);
                    flp2.Name = "flp" + iBrojacListi;
                    flp2.Size = new Size(967, 151);
                    flp2.WrapContents = false;
                    // The drop-target handlers let panels be dragged onto this list. flp_Paint
                    // handles its painting, and cmsFLP is its right-click menu.
                    flp2.MouseDown += panelDestinationSignal_MouseDown;
                    flp2.DragDrop += panelDestinationSignal_DragDrop;
                    flp2.DragEnter += panelDestinationSignal_DragEnter;
                    flp2.Paint += flp_Paint;
                    flp2.ContextMenuStrip = cmsFLP;

                    tabPage1.Controls.Add(flp2);
                    this.tabControlTimeline.TabPages.Add(tabPage1);
                    // Because each new page is selected as it is added, the last loaded list is
                    // the selected one when the loop ends.
                    this.tabControlTimeline.SelectedIndex = this.tabControlTimeline.TabPages.Count - 1;
                }
                else
                {
                    // List 0 reuses the page already in the tab control and only takes the stored
                    // name.
                    this.tabControlTimeline.TabPages[0].Text = PanelListName[0];
                }
                #endregion
                #region Ucitavanje DO i Dodavanje u Liste
                DisplejObjekat prviObjekatUListi = null;
                // Panels are collected here and placed on the page with one AddRange after the
                // loop, rather than one at a time.
                List<DisplejObjekat> dispObjektUListi = new List<DisplejObjekat>();
                for (int i = 0; i < PanelPoListi[lista]; i++)
                {
                    // A DisplejObjekat is created for every Object section, including one that is
                    // dropped later because its type is not one of the recognised ones.
                    DisplejObjekat dispObjekat = new DisplejObjekat();

                    #region Ucitavanje Podataka
                    // Keys2 is read once per section and reused by the three passes below. The
                    // first pass sets the type and the fields shared by all types. The
                    // type-specific pass must come after it because it branches on TipElementa,
                    // which is only known once the Type key has been read, wherever that key sits
                    // in the section.
                    var Keys2 = Utils.GetKeys(iniFile, "Object" + trenutniPanel);
                    foreach (var Kljuc in Keys2)
                    {
                        if (Kljuc == "Type")
                        {
                            dispObjekat.TipElementa = Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1);
                        }
                        if (Kljuc == "Name")
                        {
                            dispObjekat.Ime.Text = Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1);
                        }
                        if (Kljuc == "Duration")
                        {
                            // The Duration value is kept as the label's text exactly as stored; it
                            // is not parsed.
                            dispObjekat.lblText.Text = Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1);
                        }
                        if (Kljuc == "FileType")
                        {
                            // FileType and IndeksMedija read here can be replaced by the isDDS2
                            // block below, which derives both from the element type instead.
                            dispObjekat.FileType = int.Parse(Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1));
                        }
                        if (Kljuc == "IndeksMedija")
                        {
                            dispObjekat.IndeksMedija = int.Parse(Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1));
                        }
                        if (Kljuc == "TipBackgrounda")
                        {
                            dispObjekat.TipBackgrounda = int.Parse(Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1));
                        }
                        // NumberofObjects creates that many TextObject placeholders with empty
                        // text. The text-object pass further down fills them by index and only
                        // visits indexes below this count, so with a count of 3 a key such as
                        // Text5 is never read.
                        if (Kljuc == "NumberofObjects")
                        {
                            int objectsCount = int.Parse(Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            dispObjekat.Textobjects = new List<DisplejObjekat.TextObject>();
                            for (int j = 0; j < objectsCount; j++)
                            {
                                DisplejObjekat.TextObject to = new DisplejObjekat.TextObject();
                                to.Text = "";
                                dispObjekat.Textobjects.Add(to);
                            }
                        }

                    }

                    // In isDDS2 files the MediaFile key holds a file name, not a data path. The
                    // media index is looked up by that name, and the path is rebuilt from the
                    // type's data folder plus a type-specific extension. For example, logo.bmp on
                    // a Slika becomes the Slika data folder, a backslash and logo.t001.
                    if (isDDS2)
                    {
                        string mediaFileExt = Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, "MediaFile", s1);
                        if (dispObjekat.TipElementa == "Prelaz")
                        {
                            dispObjekat.FileType = 2;
                            dispObjekat.IndeksMedija = getMediaIndexByName(mediaFileExt, 2);
                            dispObjekat.MediaFile = getDataLocationForType(2)
                                                        + "\\"
                                                        + Path.GetFileNameWithoutExtension(mediaFileExt)
                                                        + ".t002";
                            //NOTE: koliko frejmova ima
                            if (mediaFileExt != "")
                            {
                                // The first two bytes of the parameters read from the file give
                                // the frame count, high byte first: file[0]=1 and file[1]=44 give
                                // 44 + 256 = 300 frames. A BrFrejmova key in the section is
                                // applied in the next pass and replaces this value.
                                byte[] file = DMVFile.getFileParamsFromFile(File.ReadAllBytes(dispObjekat.MediaFile));
                                int lenght = (file[1] + file[0] * 256);
                                dispObjekat.BrFrejmova = lenght;
                            }
                        }
                        else if (dispObjekat.TipElementa == "Animacija")
                        {
                            dispObjekat.FileType = 3;
                            dispObjekat.IndeksMedija = getMediaIndexByName(mediaFileExt, 3);
                            dispObjekat.MediaFile = getDataLocationForType(3)
                                                        + "\\"
                                                         + Path.GetFileNameWithoutExtension(mediaFileExt)
                                                         + ".t003";

                            // Here the .t003 file is read without an empty-name check, so
                            // File.ReadAllBytes throws when the file is missing, and the load
                            // stops.
                            byte[] file = DMVFile.getFileParamsFromFile(File.ReadAllBytes(dispObjekat.MediaFile));
                            int lenght = (file[1] + file[0] * 256);
                            dispObjekat.BrFrejmova = lenght;
                        }
                        else if (dispObjekat.TipElementa == "Slika")
                        {
                            // A Slika only gets its type, index and path here. Its picture is
                            // loaded later, when the thumbnail is built.
                            dispObjekat.FileType = 1;
                            dispObjekat.IndeksMedija = getMediaIndexByName(mediaFileExt, 1);
                            dispObjekat.MediaFile = getDataLocationForType(1)
                                                        + "\\"
                                                        + Path.GetFileNameWithoutExtension(mediaFileExt)
                                                        + ".t001";

                        }
                        else if (dispObjekat.TipElementa == "Tekst")
                        {
                            // A Tekst with a non-empty MediaFile value gets TipBackgrounda 1 and
                            // the index of that picture. For isDDS2 files this is what keeps its
                            // background later, because the MediaFile key is not copied into
                            // MediaFile for these files.
                            if (mediaFileExt != "")
                            {
                                dispObjekat.TipBackgrounda = 1;
                                dispObjekat.IndeksMedija = getMediaIndexByName(mediaFileExt, 1);
                            }
                        }


                    }

                    // Second pass: a key is applied only when it belongs to the element type found
                    // in the first pass, so, for example, a FrameRate key on a Slika is ignored.
                    foreach (var Kljuc in Keys2)
                    {
                        if (dispObjekat.TipElementa == "Prelaz")
                        {
                            if (Kljuc == "FrameRate")
                            {
                                dispObjekat.FrameRate = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "BrFrejmova")
                            {
                                dispObjekat.BrFrejmova = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "EmbeddedWipe")
                            {
                                dispObjekat.IndeksUgradjenogPrelaza = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                        }
                        // Dynamic panel values use TryParse, so an empty or non-numeric value
                        // becomes 0 instead of throwing.
                        if (dispObjekat.TipElementa == "DynamicPanel")
                        {
                            if (Kljuc == "dynamicPanelType")
                            {
                                String dpType = Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1);
                                int dpTypeInt = 0;

                                Int32.TryParse(dpType, out dpTypeInt);

                                dispObjekat.dynamicPanelType = dpTypeInt;
                            }
                            if (Kljuc == "dynamicPanelIndex")
                            {
                                String dpIndex = Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1);
                                int dpIndexInt = 0;

                                Int32.TryParse(dpIndex, out dpIndexInt);

                                dispObjekat.dynamicPanelIndex = dpIndexInt;
                            }
                        }
                        if (dispObjekat.TipElementa == "Animacija")
                        {
                            if (Kljuc == "FrameRate")
                            {
                                dispObjekat.FrameRate = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "Freeze")
                            {
                                dispObjekat.Freeze = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "Loop")
                            {
                                dispObjekat.Loop = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "BrFrejmova")
                            {
                                dispObjekat.BrFrejmova = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
	                        // Boolean options are stored as the text Yes. Any other value,
	                        // including yes in lower case, becomes false, because the string
	                        // comparison is exact.
	                        if (Kljuc == "LoopAfterWipe")
	                        {
		                        if (Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1) == "Yes")
		                        {
			                        dispObjekat.LoopAfterWipe = true;
		                        }
		                        else
		                        {
			                        dispObjekat.LoopAfterWipe = false;
		                        }
	                        }
						}
                        // A Slika takes only Freeze and Loop; frame rate and frame count keys are
                        // not read for it.
                        if (dispObjekat.TipElementa == "Slika")
                        {
                            if (Kljuc == "Freeze")
                            {
                                dispObjekat.Freeze = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "Loop")
                            {
                                dispObjekat.Loop = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                        }
                        if (dispObjekat.TipElementa == "Tekst")
                        {
                            if (Kljuc == "Freeze")
                            {
                                dispObjekat.Freeze = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "Loop")
                            {
                                dispObjekat.Loop = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "LoopAfterWipe")
                            {
                                if (Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1) == "Yes")
                                {
                                    dispObjekat.LoopAfterWipe = true;
                                }
                                else
                                {
                                    dispObjekat.LoopAfterWipe = false;
                                }
                            }
                            // TipTeksta decides later whether the panel's name is replaced by a
                            // fixed Time, Date or Temperature label and whether it gets the text
                            // icon.
                            if (Kljuc == "TypeofText")
                            {
                                dispObjekat.TipTeksta = Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1);
                            }
                            if (Kljuc == "TextWidth")
                            {
                                dispObjekat.SirinaTeksta = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "RollingText")
                            {
                                if (Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1) == "Yes")
                                {
                                    dispObjekat.RollingText = true;
                                }
                                else
                                {
                                    dispObjekat.RollingText = false;
                                }
                            }
                            if (Kljuc == "RollingSpeed")
                            {
                                dispObjekat.RollingSpeed = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "RollingType")
                            {
                                dispObjekat.RollingType = int.Parse(Utils.GetIniFileString
                                    (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                            }
                            if (Kljuc == "Blinking")
                            {
                                if (Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc,
                                        s1) == "Yes")
                                {
                                    dispObjekat.Blinking = true;
                                }
                                else
                                {
                                    dispObjekat.Blinking = false;
                                }
                            }
                        }
                        // Outside isDDS2 files, the stored MediaFile value is joined to
                        // Utils.DATA_FOLDER by plain concatenation, with no separator added
                        // between them.
                        if (Kljuc == "MediaFile" && !isDDS2)
                        {
                            dispObjekat.MediaFile = Utils.DATA_FOLDER + Utils.GetIniFileString
                                (iniFile, "Object" + trenutniPanel, Kljuc, s1);
                        }
                    }
                    // FontPut collects each text object's FontFile value, indexed like
                    // Textobjects.
                    string[] FontPut = null;
                    // Third pass, for text panels only: for each text object index, every key in
                    // the section is checked against indexed names such as Text0 or Zoom0, so the
                    // section's keys are scanned once per text object.
                    if (dispObjekat.TipElementa == "Tekst")
                    {
                        FontPut = new string[dispObjekat.Textobjects.Count];
                        for (int to = 0; to < dispObjekat.Textobjects.Count; to++)
                        {
                            foreach (var Kljuc in Keys2)
                            {
                                if (Kljuc == "TypeofObject" + to)
                                {
                                    dispObjekat.Textobjects[to].Tip = Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1);
                                }
                                if (Kljuc == "FontIndex" + to)
                                {
                                    dispObjekat.Textobjects[to].FontIndex = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                }
                                if (Kljuc == "Text" + to)
                                {
                                    dispObjekat.Textobjects[to].Text = Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1);
                                    // An empty Text becomes one space before any padding, so an
                                    // empty Text0 with BlancoEnd0=3 ends up as four spaces.
                                    if (dispObjekat.Textobjects[to].Text.Length == 0)
                                    {
                                        dispObjekat.Textobjects[to].Text = " "; // required for old saves
                                    }
                                }
                                // Padding is added to the Text value read so far, so it depends on
                                // the Text key coming before the Blanco keys in the key order. For
                                // example, Text0=AB with BlancoStart0=2 and BlancoEnd0=1 gives two
                                // spaces, AB, then one space.
                                if (Kljuc == "BlancoStart" + to)
                                {
                                    int iOdBlanko = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                    dispObjekat.Textobjects[to].Text = dispObjekat.Textobjects[to].Text.PadLeft
                                        (dispObjekat.Textobjects[to].Text.Length + iOdBlanko, ' ');
                                }
                                if (Kljuc == "BlancoEnd" + to)
                                {
                                    int iZaBlanko = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                    dispObjekat.Textobjects[to].Text = dispObjekat.Textobjects[to].Text.PadRight
                                        (dispObjekat.Textobjects[to].Text.Length + iZaBlanko, ' ');
                                }
                                if (Kljuc == "Zoom" + to)
                                {
                                    dispObjekat.Textobjects[to].Zoom = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                }
                                if (Kljuc == "X" + to)
                                {
                                    dispObjekat.Textobjects[to].Xpoz = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                }
                                if (Kljuc == "Y" + to)
                                {
                                    dispObjekat.Textobjects[to].Ypoz = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                }
                                if (Kljuc == "RollingText" + to)
                                {
                                    if (Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1) == "Yes")
                                    {
                                        dispObjekat.Textobjects[to].RollingText = true;
                                    }
                                    else
                                    {
                                        dispObjekat.Textobjects[to].RollingText = false;
                                    }
                                }
                                if (Kljuc == "RollingSpeed" + to)
                                {
                                    dispObjekat.Textobjects[to].RollingSpeed = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                }
                                if (Kljuc == "RollingType" + to)
                                {
                                    dispObjekat.Textobjects[to].RollingType = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                }
                                if (Kljuc == "RollAndStop" + to)
                                {
                                    if (Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1) == "Yes")
                                    {
                                        dispObjekat.Textobjects[to].RollAndStop = true;
                                    }
                                    else
                                    {
                                        dispObjekat.Textobjects[to].RollAndStop = false;
                                    }
                                }
                                if (Kljuc == "TextWidth" + to)
                                {
                                    dispObjekat.Textobjects[to].SirinaTeksta = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                }
                                if (Kljuc == "TextHeight" + to)
                                {
                                    dispObjekat.Textobjects[to].VisinaTeksta = int.Parse(Utils.GetIniFileString
                                        (iniFile, "Object" + trenutniPanel, Kljuc, s1));
                                }
                                if (Kljuc == "Blinking" + to)
                                {
                                    if (Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc,
                                            s1) == "Yes")
                                    {
                                        dispObjekat.Textobjects[to].Blinking = true;
                                    }
                                    else
                                    {
                                        dispObjekat.Textobjects[to].Blinking = false;
                                    }
                                }
                                if (Kljuc == "FontFile" + to)
                                {
                                    FontPut[to] = Utils.GetIniFileString(iniFile, "Object" + trenutniPanel, Kljuc, s1);
                                }
                                // This test sits inside the key loop, so for BW displays full
                                // intensity and the display's pixel colour are written once per
                                // key, whether or not a Color key exists. Any stored colour is not
                                // read.
                                if (tipdispleja == TipDispleja.BW)
                                {
                                    dispObjekat.Textobjects[to].Intenzitet = 255;
                                    dispObjekat.Textobjects[to].BojaObjekta[0] = BojaPiksela.R;
                                    dispObjekat.Textobjects[to].BojaObjekta[1] = BojaPiksela.G;
                                    dispObjekat.Textobjects[to].BojaObjekta[2] = BojaPiksela.B;
                                }
                                else
                                {
                                    if (Kljuc == "Color" + to)
                                    {
                                        string[] rgbDelovi;
                                        var BojaStr = Utils.GetIniFileString
                                            (iniFile, "Object" + trenutniPanel, Kljuc, s1);

                                        // Grayscale stores one intensity byte, which scales each
                                        // channel of the display's pixel colour. For example,
                                        // intensity 128 on a channel of 200 gives 128/255*200 =
                                        // 100.39, which the byte cast truncates to 100. byte.Parse
                                        // throws on values above 255.
                                        if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            dispObjekat.Textobjects[to].Intenzitet = byte.Parse(BojaStr);
                                            dispObjekat.Textobjects[to].BojaObjekta[0] = (byte)
                                                ((decimal)dispObjekat.Textobjects[to].Intenzitet /
                                                 (decimal)255.0 * (decimal)BojaPiksela.R);
                                            dispObjekat.Textobjects[to].BojaObjekta[1] = (byte)
                                                ((decimal)dispObjekat.Textobjects[to].Intenzitet /
                                                 (decimal)255.0 * (decimal)BojaPiksela.G);
                                            dispObjekat.Textobjects[to].BojaObjekta[2] = (byte)
                                                ((decimal)dispObjekat.Textobjects[to].Intenzitet /
                                                 (decimal)255.0 * (decimal)BojaPiksela.B);
                                        }
                                        else if (tipdispleja == TipDispleja.RGB)
                                        {
                                            // uzmi parametre
                                            rgbDelovi = BojaStr.Split(new char[] { ',' });
                                            // RGB stores the colour as r,g,b separated by commas.
                                            // byte.Parse throws on a part above 255, and a value
                                            // with fewer than three parts throws
                                            // IndexOutOfRangeException.
                                            dispObjekat.Textobjects[to].BojaObjekta[0] = byte.Parse(rgbDelovi[0]);
                                            dispObjekat.Textobjects[to].BojaObjekta[1] = byte.Parse(rgbDelovi[1]);
                                            dispObjekat.Textobjects[to].BojaObjekta[2] = byte.Parse(rgbDelovi[2]);
                                        }
                                    }
                                }
                            }
                        }

                    }
                    #endregion
                    #region Ucitavanje neophodnih slika
                    // Only the five recognised element types set ucitajObjekat. A panel of any
                    // other type is not shown, but it still uses up its Object section number,
                    // because trenutniPanel advances either way.
                    bool ucitajObjekat = false;

                    if (dispObjekat.TipElementa == "DynamicPanel")
                       {
                           ucitajObjekat = true;
                       }

                       if (dispObjekat.TipElementa == "Prelaz")
                    {
                        if (dispObjekat.IndeksUgradjenogPrelaza < 0)
                        {
                            ucitajObjekat = true;
                        }
                        else
                        {
                            ucitajObjekat = true;
                        }
                    }
                    if (dispObjekat.TipElementa == "Animacija")
                    {
                        ucitajObjekat = true;
                    }
                    if (dispObjekat.TipElementa == "Slika")
                    {
                        ucitajObjekat = true;
                    }
                    // A text panel is always kept. Without a MediaFile and without an isDDS2
                    // background type, it gets IndeksMedija -1 instead of a picture index.
                    if (dispObjekat.TipElementa == "Tekst")
                    {
                        ucitajObjekat = true;
                        if (ucitajObjekat)
                        {
                            if (dispObjekat.MediaFile.Length > 0 || (isDDS2 && dispObjekat.TipBackgrounda > 0))
                            {
                                ucitajObjekat = true;
                            }
                            else
                            {
                                dispObjekat.IndeksMedija = -1;
                            }
                        }
                    }
                    if (ucitajObjekat)
                    {
                        #region Ukucavanje panela
                        bNovi = false;
                        #region dd
                        iBrojac++;
                        // Names are unique only within one load, because iBrojac restarts at zero
                        // in each call.
                        dispObjekat.Name = "Objekat" + iBrojac.ToString();
                        dispObjekat.AllowDrop = true;

                        // Handlers go on the panel and on its four child controls, because a click
                        // or move over a child raises the child's event, not the panel's. Routing
                        // all of them to the same handlers makes the whole panel area react alike.
                        dispObjekat.MouseClick += displejobjekat_MouseClick;
                        dispObjekat.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                        dispObjekat.MouseMove += displejobjekat_MouseMove;
                        // form1 gives the panel a reference back to this form.
                        dispObjekat.form1 = this;

                        dispObjekat.Slika.MouseClick += displejobjekat_MouseClick;
                        dispObjekat.Ime.MouseClick += displejobjekat_MouseClick;
                        dispObjekat.lblText.MouseClick += displejobjekat_MouseClick;
                        dispObjekat.panelPodloga.MouseClick += displejobjekat_MouseClick;

                        dispObjekat.Slika.MouseMove += displejobjekat_MouseMove;
                        dispObjekat.Ime.MouseMove += displejobjekat_MouseMove;
                        dispObjekat.lblText.MouseMove += displejobjekat_MouseMove;
                        dispObjekat.panelPodloga.MouseMove += displejobjekat_MouseMove;

                        dispObjekat.Slika.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                        dispObjekat.Ime.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                        dispObjekat.lblText.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                        dispObjekat.panelPodloga.MouseDoubleClick += displejobjekat_MouseDoubleClick;

                        dispObjekat.ContextMenuStrip = cmsDO;

                        dispObjekat.DragEnter += displejobjekat_DragEnter;
                        dispObjekat.DragDrop += displejobjekat_DragDrop;
                        #endregion

                        // The icon index in IListTipMedija marks the media type: 0 for animations
                        // and sequencer panels, 1 for pictures, 3 for wipes and 4 for plain text.
                        if (dispObjekat.TipElementa == "Animacija")
                        {
                            dispObjekat.pbTipMedija.BackgroundImage = dispObjekat.IListTipMedija.Images[0];

                            // The thumbnail is generated from the media file and its FileType.
                            // Zoom mode fits it to the control and keeps its aspect ratio.
                            Image image = DMVFile.generateFileImage(dispObjekat.MediaFile, dispObjekat.FileType);

                            dispObjekat.Slika.SizeMode = PictureBoxSizeMode.Zoom;
                            dispObjekat.Slika.Image = image;

                        }
                        if (dispObjekat.TipElementa == "Slika")
                        {
                            Image img = null;
                            // Legacy file types are loaded by SlikaKon from the path alone; newer
                            // types go to SlikaKon_v2, which also takes FileType.
                            if (DMVFile.isLegacyFileType(dispObjekat.FileType))
                                img = SlikaKon(dispObjekat.MediaFile);
                            else
                                img = SlikaKon_v2(dispObjekat.MediaFile, dispObjekat.FileType);

                            // When bIzmeniDimenzijeAnimacijePrelazi is set, the picture is redrawn
                            // at a size derived from the display, divided or multiplied by
                            // iDeliteljAnimacijePrelazi + 1. For a 96x32 display with divisor 1,
                            // that is 48x16 when bUmanji is set and 192x64 otherwise.
                            if (bIzmeniDimenzijeAnimacijePrelazi)
                            {
                                #region Izmeni slike u odnosu parametre razmere
                                // The loaded image is cast to Bitmap, so this path needs SlikaKon
                                // or SlikaKon_v2 to return a Bitmap; any other Image type throws
                                // InvalidCastException.
                                Bitmap btImage = (Bitmap)img;
                                if (bUmanji)
                                {
                                    // umanji
                                    int novaSirina = iSirinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                                    int novaVisina = iVisinaDispleja / (iDeliteljAnimacijePrelazi + 1);
                                    // Integer division can reach 0 for a small display and a large
                                    // divisor (10 / 16 = 0), and a Bitmap cannot be created with a
                                    // zero size, so each side is raised to at least 1.
                                    if (novaSirina == 0)
                                    {
                                        novaSirina = 1;
                                    }
                                    if (novaVisina == 0)
                                    {
                                        novaVisina = 1;
                                    }
                                    Bitmap b = new Bitmap(novaSirina, novaVisina);
                                    Graphics g = Graphics.FromImage(b);
                                    // The whole source is stretched onto the whole new bitmap, so
                                    // the result takes the display's proportions, not the
                                    // picture's.
                                    Rectangle ra = new Rectangle(0, 0, btImage.Width, btImage.Height);
                                    Rectangle rb = new Rectangle(0, 0, b.Width, b.Height);
                                    // NearestNeighbor copies whole source pixels, so the resized
                                    // picture keeps hard pixel edges instead of blending
                                    // neighbouring pixels.
                                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                                    g.DrawImage(btImage, rb, ra, GraphicsUnit.Pixel);
                                    btImage = b;
                                }
                                else
                                {
                                    // uvecaj
                                    int novaSirina = iSirinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                                    int novaVisina = iVisinaDispleja * (iDeliteljAnimacijePrelazi + 1);
                                    if (novaSirina == 0)
                                    {
                                        novaSirina = 1;
                                    }
                                    if (novaVisina == 0)
                                    {
                                        novaVisina = 1;
                                    }
                                    Bitmap b = new Bitmap(novaSirina, novaVisina);
                                    Graphics g = Graphics.FromImage(b);
                                    Rectangle ra = new Rectangle(0, 0, btImage.Width, btImage.Height);
                                    Rectangle rb = new Rectangle(0, 0, b.Width, b.Height);
                                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                                    g.DrawImage(btImage, rb, ra, GraphicsUnit.Pixel);
                                    btImage = b;
                                }
                                dispObjekat.Slika.BackgroundImage = btImage;
                                #endregion
                            }
                            else
                            {
                                // Without resizing, the picture is loaded again here and used at
                                // its own size.
                                if (DMVFile.isLegacyFileType(dispObjekat.FileType))
                                    dispObjekat.Slika.BackgroundImage = SlikaKon(dispObjekat.MediaFile);
                                else
                                    dispObjekat.Slika.BackgroundImage = SlikaKon_v2(dispObjekat.MediaFile, dispObjekat.FileType);
                            }

                            dispObjekat.pbTipMedija.BackgroundImage = dispObjekat.IListTipMedija.Images[1];

                        }
                        if (dispObjekat.TipElementa == "Tekst")
                        {
                            // For time, date and temperature texts, the saved name is replaced by
                            // a fixed English label.
                            if (dispObjekat.TipTeksta == "Vreme")
                            {
                                dispObjekat.Ime.Text = "Time";
                            }
                            if (dispObjekat.TipTeksta == "Datum")
                            {
                                dispObjekat.Ime.Text = "Date";
                            }
                            if (dispObjekat.TipTeksta == "Temperatura")
                            {
                                dispObjekat.Ime.Text = "Temperature";
                            }
                            if (dispObjekat.TipTeksta == "Tekst" || dispObjekat.TipTeksta == "Text")
                            {
                                dispObjekat.pbTipMedija.BackgroundImage = dispObjekat.IListTipMedija.Images[4];
                            }

                            // A PropText is configured and driven through a fixed sequence for
                            // this panel: display geometry and colours first, then the font lists,
                            // then the panel and its background index, and only after that the
                            // objects, the text image and the duration.
                            PropText PT = new PropText();

                            PT.backgroundImageList = getAllPictureFiles();

                            PT.iSirinaSegmenta = iSirinaSegmenta;
                            PT.iVisinaSegmenta = iVisinaSegmenta;
                            PT.bOblikKrsta = bKrst;
                            PT.bSegmentacijaDispleja = bSegmentacijaDispleja;
                            PT.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
                            // The background colour is passed only when bKrst is set.
                            if (bKrst)
                            {
                                PT.RbojaPozadine = RbojaPozadine;
                                PT.GbojaPozadine = GbojaPozadine;
                                PT.BbojaPozadine = BbojaPozadine;
                            }
                            PT.PripremiPrikazDispleja();
                            PT.BojaPiksela = BojaPiksela;

                            PT.BojaPikselauBajtNiz();

                            PT.mainform = this;


                            // The four font collections are cleared and then filled in step, so
                            // index i in cmbFont, sFontovi, bFontovi and iFontEncodings always
                            // refers to the same font file.
                            PT.cmbFont.Items.Clear();
                            PT.sFontovi.Clear();
                            PT.bFontovi.Clear();
                            PT.iFontEncodings.Clear();

                            // The font folder is the first DMVFolder in flData whose Type is the
                            // font type. If there is none, FirstOrDefault returns null and reading
                            // its Path throws NullReferenceException.
                            DMVFolder dmvFontFolder = flData.Controls.OfType<DMVFolder>().Where(folder => folder.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();

                            DMVFile[] fontFiles = getFiles(dmvFontFolder.Path, dmvFontFolder.Type);

                            PT.DMVFontFiles = fontFiles;

                            foreach (DMVFile font in fontFiles)
                            {
                                PT.cmbFont.Items.Add(font.FileName);
                                PT.sFontovi.Add(font.FileName);
                                PT.bFontovi.Add(PT.UcitajFontuBajtNizNoviTip(font.Path));
                                PT.iFontEncodings.Add(font.FontEncoding);
                            }

                            // The background index is taken from the panel's MediaFile before
                            // loading. A value of -1, set above, means no background.
                            PT.TrenutniDO = dispObjekat;
                            // The chained assignment stores the same index in both PT and the
                            // panel, replacing any IndeksMedija read or derived earlier.
                            PT.indeksPozadine = dispObjekat.IndeksMedija = getBackgroundIndex(PT.backgroundImageList, dispObjekat);
                            PT.UcitajPozadinu();

                            PT.UcitajObjekte();
                            PT.SlikaTeksta();

                            PT.RacunajTrajanje();
                        }
                        // Wipes get icon 3 and a thumbnail generated from their media file, shown
                        // zoomed like animations.
                        if (dispObjekat.TipElementa == "Prelaz")
                        {
                            dispObjekat.pbTipMedija.BackgroundImage = dispObjekat.IListTipMedija.Images[3];

                            Image image = DMVFile.generateFileImage(dispObjekat.MediaFile, dispObjekat.FileType);
                            dispObjekat.Slika.SizeMode = PictureBoxSizeMode.Zoom;
                            dispObjekat.Slika.Image = image;
                        }

                        dispObjektUListi.Add(dispObjekat);
                        prviObjekatUListi = dispObjekat;
                        #endregion
                    }
                    #endregion
                    // trenutniPanel and the progress bar advance for every section, shown or not,
                    // so the next iteration reads the next Object section.
                    trenutniPanel++;
                    PromeniProgresbar(opensaveprojectprogress.pbProgress, i + 1);
                }

                // Page iBrojacListi is this list's page: the one just created, or page 0 for the
                // first list. Its first control is cast to FlowLayoutPanel, so for page 0 this
                // relies on its first control being one; otherwise the cast throws
                // InvalidCastException.
                var tb = (FlowLayoutPanel)tabControlTimeline.TabPages[iBrojacListi].Controls[0];
                // The list is copied into an array for Controls.AddRange, which adds the panels in
                // one call and keeps their saved order.
                var addDisplejObjekati = new DisplejObjekat[dispObjektUListi.Count];
                for (int j = 0; j < addDisplejObjekati.Length; j++)
                {
                    addDisplejObjekati[j] = dispObjektUListi[j];
                }
                tb.Controls.AddRange(addDisplejObjekati);

                // Only the first list's panels get a label on the time line, through
                // UbaciLabeluNaVremenskuLiniju.
                if (lista == 0)
                {
                    for (int i = 0; i < addDisplejObjekati.Length; i++)
                    {
                        UbaciLabeluNaVremenskuLiniju(addDisplejObjekati[i]);
                    }
                }

                #endregion
            }
            // After loading, the first list that has panels gets its first panel marked.
            // POTimeline is set to it, OcistiCopyBaferiDodajNoviObjekat is called with it, and a
            // 3-pixel highlight border is drawn on all four sides.
            if (iBrojacAll > 0)
            {
                for (int i = 0; i < iBrojacAll; i++)
                {
                    if (PanelPoListi[i] > 0)
                    {
                        var tb = (FlowLayoutPanel)tabControlTimeline.TabPages[i].Controls[0];
                        // A list with a count above 0 can still have an empty page when none of
                        // its sections had a recognised type, so the page's control count is
                        // checked as well.
                        if (tb.Controls.Count > 0)
                        {
                            POTimeline = (DisplejObjekat)tb.Controls[0];
                            OcistiCopyBaferiDodajNoviObjekat(POTimeline);
                            // The border is drawn once through CreateGraphics rather than in a
                            // Paint handler, so it lasts only until that control is next
                            // repainted.
                            System.Drawing.Graphics g = POTimeline.CreateGraphics();
                            ControlPaint.DrawBorder
                            (g, POTimeline.ClientRectangle,
                                  SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                  SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                  SystemColors.Highlight, 3, ButtonBorderStyle.Solid,
                                  SystemColors.Highlight, 3, ButtonBorderStyle.Solid);

                            // Only one panel is marked; the search stops at the first list that
                            // has one.
                            break;
                        }
                    }
                }
            }
            #endregion
            #region Ucitavanje Schedulera
            // The schedule count comes from the Number key. Without it, ScheduleSize stays 0 and
            // only the clearing of ListScheduler takes effect.
            Kljucevi = Utils.GetKeys(iniFile, "Scheduler");
            int ScheduleSize = 0;
            foreach (var Kljuc in Kljucevi)
            {
                if (Kljuc == "Number")
                {
                    ScheduleSize = int.Parse(Utils.GetIniFileString(iniFile, "Scheduler", Kljuc, s1));
                }
            }
            // ListScheduler is emptied on every load, so entries from a previously open project do
            // not survive, even when this file holds none.
            ListScheduler.Clear();
            if (ScheduleSize > 0)
            {
                PromeniLabelu(opensaveprojectprogress.labelStatus, sAddingScheduler);
                PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, ScheduleSize);
            }
            #region Ucitavanje Scheduler
            for (int Panel = 0; Panel < ScheduleSize; Panel++)
            {
                var KljuceviScheduler = Utils.GetKeys(iniFile, "Schedule" + Panel.ToString());

                // Date and time parts start at day 1, month 1, year 1, hour 1 and zero minutes and
                // seconds, so missing keys still give a valid DateTime. An entry with no keys gets
                // day 1 of month 1 of year 1 at 01:00:00.
                Scheduler S = new Scheduler();
                string PutaniaDan = "";
                int iDan = 1;
                int iMesec = 1;
                int iGodina = 1;
                int iSat = 1;
                int iMinut = 0;
                int iSek = 0;

                #region Ucitavanje podatka
                // Each Schedule section is read by key name, so the order of keys inside the
                // section does not matter.
                foreach (var Kljuc in KljuceviScheduler)
                {
                    if (Kljuc == "List")
                    {
                        S.List = int.Parse(Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1));
                    }
                    if (Kljuc == "ListName")
                    {
                        S.Imeliste = Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1);
                    }
                    if (Kljuc == "Method")
                    {
                        S.Method = int.Parse(Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1));
                    }
                    if (Kljuc == "Date")
                    {
                        PutaniaDan = Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1);
                    }
                    if (Kljuc == "Day")
                    {
                        iDan = int.Parse(Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1));
                    }
                    if (Kljuc == "Month")
                    {
                        iMesec = int.Parse(Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1));
                    }
                    if (Kljuc == "Year")
                    {
                        iGodina = int.Parse(Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1));
                    }
                    if (Kljuc == "Hour")
                    {
                        iSat = int.Parse(Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1));
                    }
                    if (Kljuc == "Minute")
                    {
                        iMinut = int.Parse(Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1));
                    }
                    if (Kljuc == "Second")
                    {
                        iSek = int.Parse(Utils.GetIniFileString(iniFile, "Schedule" + Panel.ToString(), Kljuc, s1));
                    }
                }
                #endregion
                #region Kodovanje
                // The Date value is either one of the named repeat rules, which sets the matching
                // flag, or anything else, which is treated as a fixed day built from Day, Month
                // and Year. Names are compared exactly, so a value such as every day in lower case
                // falls into the fixed-date branch.
                if (PutaniaDan == "Every Day")
                {
                    S.Everyday = true;
                }
                else if (PutaniaDan == "Weekends")
                {
                    S.Weekends = true;
                }
                else if (PutaniaDan == "Workdays")
                {
                    S.Workdays = true;
                }
                else if (PutaniaDan == "Mondays")
                {
                    S.Mondays = true;
                }
                else if (PutaniaDan == "Tuesdays")
                {
                    S.Tuesdays = true;
                }
                else if (PutaniaDan == "Wednesdays")
                {
                    S.Wednesdays = true;
                }
                else if (PutaniaDan == "Thursdays")
                {
                    S.Thursdays = true;
                }
                else if (PutaniaDan == "Fridays")
                {
                    S.Fridays = true;
                }
                else if (PutaniaDan == "Saturdays")
                {
                    S.Saturdays = true;
                }
                else if (PutaniaDan == "Sundays")
                {
                    S.Sundays = true;
                }
                else
                {
                    // new DateTime throws ArgumentOutOfRangeException for an impossible date, such
                    // as Month 13, or Day 30 with Month 2, and that ends the load.
                    DateTime dt1 = new DateTime(iGodina, iMesec, iDan);
                    S.Date = dt1;
                }

                // S.Time is built for every entry, repeat rules included, from the same day parts
                // plus Hour, Minute and Second, so it throws on the same invalid day parts.
                DateTime dt2 = new DateTime(iGodina, iMesec, iDan, iSat, iMinut, iSek);
                S.Time = dt2;
                ListScheduler.Add(S);

                #endregion
                PromeniProgresbar(opensaveprojectprogress.pbProgress, Panel + 1);
            }
            #endregion
            #endregion
            #region Ucitavanje Sekvencerskih Listi

            // A ConfigurationName key in SequencerLists is what marks the file as holding
            // sequencer data; its value is the stored configuration name.
            var bPostojiSekvencerKonfiguracija = false;
            var sSekvencerIme = "";

            Kategorije = Utils.GetCategories(iniFile);
            #region Ucitaj Ukupan broj panela

            Kljucevi = Utils.GetKeys(iniFile, "SequencerLists");
            foreach (var Kljuc in Kljucevi)
            {
                if (Kljuc == "ConfigurationName")
                {
                    bPostojiSekvencerKonfiguracija = true;
                    sSekvencerIme = Utils.GetIniFileString(iniFile, "SequencerLists", Kljuc, s1);
                    break;
                }
            }
            #endregion

            if (bPostojiSekvencerKonfiguracija)
            {
                // dSekvencerVerzija records which layout was loaded: 2 with a sequencer
                // configuration, 1 without.
                dSekvencerVerzija = 2;

                bool on_different_configuration = false;
                bool configuration_exist = false;

                // UcitajSekvencerKomande runs first, before listaImenaSekvencerskihKonfiguracija
                // is consulted below.
                UcitajSekvencerKomande();



                // When the form is not yet in sequencer mode, the sequencer tab is inserted and
                // on_different_configuration is forced. This makes the configuration load below
                // even when the stored name matches the current one.
                if (!bSekvencerMod)
                {
                    UbaciSekvencerNodiTab();
                    PodesiTabTextBoxSekvencer();
                    on_different_configuration = true;
                }

                // The first known configuration is the default. It is switched to when the stored
                // name is not found, and the warning below names it.
                if (listaImenaSekvencerskihKonfiguracija.Count > 0
                    && !listaImenaSekvencerskihKonfiguracija.Contains(sSekvencerIme)
                    && sSekvencerKonfiguracijaIme != listaImenaSekvencerskihKonfiguracija[0])
                {
                    sSekvencerKonfiguracijaIme = listaImenaSekvencerskihKonfiguracija[0];
                    iSekvencerKonfiguracija = 0;
                    on_different_configuration = true;
                }
                // The stored name is looked up among the known names. If found and different from
                // the current configuration, the current name and index switch to it and a reload
                // is flagged. For example, with stored B, current A and the list A,B, the index
                // becomes 1, the name B, and the configuration reloads. Any match shows an
                // information box naming the configuration in use.
                for (var i = 0; i < listaImenaSekvencerskihKonfiguracija.Count; i++)
                {
                    if (sSekvencerIme == listaImenaSekvencerskihKonfiguracija[i])
                    {
                        if (sSekvencerIme != sSekvencerKonfiguracijaIme)
                        {
                            on_different_configuration = true;
                            sSekvencerKonfiguracijaIme = sSekvencerIme;
                            iSekvencerKonfiguracija = i;
                        }
                        configuration_exist = true;
#pragma warning disable CA1303
                        // A new TopMost form is passed as owner so the message box appears above
                        // other windows while loading runs.
                        MessageBox.Show(new Form { TopMost = true }, sSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);
#pragma warning restore CA1303
                        break;
                    }
                }
                // When no name matched, the warning names the stored configuration and the one in
                // use. That is the fallback chosen above, or the unchanged current one if the list
                // is empty or the current name was already the first entry.
                if (!configuration_exist)
                {
#pragma warning disable CA1303
                    MessageBox.Show(new Form { TopMost = true }, sSequencerConfigurationDontExist + ": " + sSekvencerIme + ". " + sUsingSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfigurationDontExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
#pragma warning restore CA1303
                }
                // UcitajKonfiguracijuSekvencera runs only when the form entered sequencer mode in
                // this call or the active configuration changed.
                if (on_different_configuration)
                {
                    UcitajKonfiguracijuSekvencera();
                }

                // The subroutine list is filled after any configuration change, and before the
                // sequencer panels below look up subroutines by name in listaPodprogrami.
                UbaciSekvencerPodprogrameUListu();

                bSekvencerMod = true;
            }
            else
            {
                // Without sequencer data, a sequencer tab and tree node left from an earlier
                // project are removed, but only if bSekvencerMod was set; the mode flag is then
                // cleared.
                dSekvencerVerzija = 1;
                if (bSekvencerMod)
                {
                    tabSequencer.Dispose();
                    tnSekvence.Remove();
                }
                bSekvencerMod = false;
            }
            #region Ucitavanje SekvencerListi
            // This part repeats the timeline list loading against the SequencerLists section and
            // the SequencerObject sections, reusing iBrojacAll, PanelPoListi and PanelListName.
            if (bSekvencerMod)
            {
                Kategorije = Utils.GetCategories(iniFile);
                #region Ucitaj Ukupan broj panela

                Kljucevi = Utils.GetKeys(iniFile, "SequencerLists");
                foreach (var Kljuc in Kljucevi)
                {
                    if (Kljuc == "NumberOfLists")
                    {
                        // If NumberOfLists is missing here, iBrojacAll keeps the timeline list
                        // count from above. That many sequencer lists are then built, each with 0
                        // panels unless a PanelsOnList key says otherwise.
                        iBrojacAll = int.Parse(Utils.GetIniFileString(iniFile, "SequencerLists", Kljuc, s1));
                    }
                }
                PanelPoListi = new int[iBrojacAll];
                PanelListName = new string[iBrojacAll];

                for (int i = 0; i < iBrojacAll; i++)
                {
                    if (i != 0)
                    {
                        PanelListName[i] = "List " + (i + 1);
                    }
                    else
                    {
                        PanelListName[i] = "Main List";
                    }
                }
                for (int i = 0; i < iBrojacAll; i++)
                {
                    foreach (var Kljuc in Kljucevi)
                    {
                        if (Kljuc == "PanelsOnList" + i)
                        {
                            PanelPoListi[i] =
                                int.Parse(Utils.GetIniFileString(iniFile, "SequencerLists", Kljuc, s1));
                        }
                        if (Kljuc == "NameOfList" + i)
                        {
                            PanelListName[i] = Utils.GetIniFileString(iniFile, "SequencerLists", Kljuc, s1);
                        }
                    }
                }
                for (int i = 0; i < iBrojacAll; i++)
                {
                    iPanelCount += PanelPoListi[i];
                }
                #endregion
                #region Ucitavanje Panela Po Listama
                // The counters restart so that page n of tabControlSekvencer and SequencerObject0
                // onward line up the same way as on the timeline. This also assumes the sequencer
                // tab control holds only its first page at this point.
                iBrojacListi = 0;
                trenutniPanel = 0;
                for (int lista = 0; lista < iBrojacAll; lista++)
                {
                    PromeniLabelu(opensaveprojectprogress.labelStatus, sAddingProjectList + " " + (lista + 1));
                    PromeniProgresbar(opensaveprojectprogress.pbProgress, 0);
                    PromeniProgresbarMaximum(opensaveprojectprogress.pbProgress, PanelPoListi[lista]);

                    #region Kreiranje Listi

                    //za prvu listu ne treba pjednom kreiranje taba i flp samo se azuriraju vrednosti u postojecem pa se preskace if za prvu 
                    if (lista != 0)
                    {
                        // As on the timeline, a new page is appended for every list after the
                        // first, and iBrojacListi tracks its index.
                        iBrojacListi++;
                        TabPage tabPage1 = new TabPage("List");
                        tabPage1.BackColor = Color.Transparent;//barva ozadja list
                        tabPage1.AllowDrop = true;
                        tabPage1.Location = new Point(4, 22);
                        tabPage1.Name = "tb" + iBrojacListi;
                        tabPage1.Padding = new Padding(3);
                        tabPage1.Size = new Size(973, 157);
                        tabPage1.TabIndex = 0;
                        tabPage1.Text = "List" + (iBrojacListi + 1).ToString();
                        tabPage1.UseVisualStyleBackColor = true;
                        tabPage1.Text = PanelListName[lista];
                        FlowLayoutPanel flp2 = new FlowLayoutPanel();
                        flp2.BackColor = Color.Transparent;//barva ozadja
                        flp2.AllowDrop = true;
                        flp2.AutoScroll = true;
                        flp2.AutoSize = false;
                        flp2.Dock = DockStyle.Fill;
                        flp2.Location = new Point(3, 3);
                        flp2.Name = "flp" + iBrojacListi;
                        flp2.Size = new Size(967, 151);
                        flp2.WrapContents = false;
                        flp2.MouseDown += panelDestinationSignal_MouseDown;
                        flp2.DragDrop += panelDestinationSignal_DragDrop;
                        flp2.DragEnter += panelDestinationSignal_DragEnter;


                        tabPage1.Controls.Add(flp2);
                        // Sequencer pages go to tabControlSekvencer and are not selected as they
                        // are added.
                        this.tabControlSekvencer.TabPages.Add(tabPage1);
                    }
                    else
                    {
                        // The first sequencer list reuses the existing page and only takes the
                        // stored name.
                        this.tabControlSekvencer.TabPages[0].Text = PanelListName[0];
                    }
                    #endregion
                    #region Ucitavanje SekvencerskihPodprograma i Dodavanje u Liste
                    DisplejObjekat prviObjekatUListi = null;
                    List<DisplejObjekat> dispObjektUListi = new List<DisplejObjekat>();
                    for (int i = 0; i < PanelPoListi[lista]; i++)
                    {
                        DisplejObjekat dispObjekat = new DisplejObjekat();
                        // Every sequencer panel has the fixed type SekvencerEfekat. Its visible
                        // data is only a subroutine name and a duration text, which default to an
                        // empty name and 0 s.
                        dispObjekat.TipElementa = "SekvencerEfekat";

                        #region Ucitavanje Podataka
                        var Keys2 = Utils.GetKeys(iniFile, "SequencerObject" + trenutniPanel);
                        var ime = "";
                        var vreme = "0 s";
                        foreach (var Kljuc in Keys2)
                        {

                            if (Kljuc == "SubroutineName")
                            {
                                ime = Utils.GetIniFileString(iniFile, "SequencerObject" + trenutniPanel, Kljuc, s1);
                            }
                            if (Kljuc == "Duration")
                            {
                                vreme = Utils.GetIniFileString(iniFile, "SequencerObject" + trenutniPanel, Kljuc, s1);
                            }
                        }

                        SekvencerPodprogramParametri par = new SekvencerPodprogramParametri();
                        // The parameter array has 256 slots, all preset to -1. A slot keeps -1
                        // when its P key is absent, and P0 to P255 are the only keys looked up.
                        par.Parametri = new int[256];
                        for (int j = 0; j < par.Parametri.Length; j++)
                        {
                            par.Parametri[j] = -1;
                        }
                        bool bDodajPodprogram = false;

                        // The subroutine is found by exact name in listaPodprogrami, taking the
                        // first match, and its index goes into Podprogram. With no match the panel
                        // is still parsed but not added, and its SequencerObject number is used up
                        // all the same.
                        for (int j = 0; j < listaPodprogrami.Count; j++)
                        {
                            if (ime == listaPodprogrami[j].Ime)
                            {
                                par.Podprogram = j;
                                bDodajPodprogram = true;
                                break;
                            }
                        }

                        dispObjekat.Sep = par;

                        for (int j = 0; j < dispObjekat.Sep.Parametri.Length; j++)
                        {
                            var par_naziv = "P" + j;
                            // Each P key is read and compared with s1, the fallback passed to the
                            // read, to see whether it exists. A value that does not parse as an
                            // integer becomes 0 through TryParse. This makes two reads per slot,
                            // 256 slots per panel.
                            if (Utils.GetIniFileString(iniFile, "SequencerObject" + trenutniPanel, par_naziv, s1) != s1)
                            {
                                int intValue;
                                int.TryParse(Utils.GetIniFileString(iniFile, "SequencerObject" + trenutniPanel, par_naziv, s1), out intValue);
                                dispObjekat.Sep.Parametri[j] = intValue;
                            }
                        }

                        #endregion
                        #region Ucitavanje neophodnih slika
                        if (bDodajPodprogram)
                        {
                            #region Ukucavanje panela
                            // Panels whose subroutine was found are wired to the same handlers,
                            // context menu and naming counter as timeline panels.
                            bNovi = false;
                            #region dd
                            iBrojac++;
                            dispObjekat.Name = "Objekat" + iBrojac.ToString();
                            dispObjekat.AllowDrop = true;

                            dispObjekat.MouseClick += displejobjekat_MouseClick;
                            dispObjekat.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                            dispObjekat.MouseMove += displejobjekat_MouseMove;
                            dispObjekat.form1 = this;

                            dispObjekat.Slika.MouseClick += displejobjekat_MouseClick;
                            dispObjekat.Ime.MouseClick += displejobjekat_MouseClick;
                            dispObjekat.lblText.MouseClick += displejobjekat_MouseClick;
                            dispObjekat.panelPodloga.MouseClick += displejobjekat_MouseClick;

                            dispObjekat.Slika.MouseMove += displejobjekat_MouseMove;
                            dispObjekat.Ime.MouseMove += displejobjekat_MouseMove;
                            dispObjekat.lblText.MouseMove += displejobjekat_MouseMove;
                            dispObjekat.panelPodloga.MouseMove += displejobjekat_MouseMove;

                            dispObjekat.Slika.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                            dispObjekat.Ime.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                            dispObjekat.lblText.MouseDoubleClick += displejobjekat_MouseDoubleClick;
                            dispObjekat.panelPodloga.MouseDoubleClick += displejobjekat_MouseDoubleClick;

                            dispObjekat.ContextMenuStrip = cmsDO;

                            dispObjekat.DragEnter += displejobjekat_DragEnter;
                            dispObjekat.DragDrop += displejobjekat_DragDrop;
                            #endregion

                            if (dispObjekat.TipElementa == "SekvencerEfekat")
                            {
                                // The name and duration are shown on the panel's labels, and icon
                                // 0 marks it; no thumbnail is generated for sequencer panels.
                                dispObjekat.Ime.Text = ime;
                                dispObjekat.lblText.Text = vreme;
                                dispObjekat.pbTipMedija.BackgroundImage = dispObjekat.IListTipMedija.Images[0];

                            }
                            dispObjektUListi.Add(dispObjekat);
                            prviObjekatUListi = dispObjekat;
                            #endregion
                        }
                        #endregion
                        trenutniPanel++;
                        PromeniProgresbar(opensaveprojectprogress.pbProgress, i + 1);
                    }
                    // As on the timeline, the page at iBrojacListi receives this list's panels in
                    // one AddRange, in their saved order.
                    var tb = (FlowLayoutPanel)tabControlSekvencer.TabPages[iBrojacListi].Controls[0];
                    var addDisplejObjekati = new DisplejObjekat[dispObjektUListi.Count];
                    for (int j = 0; j < addDisplejObjekati.Length; j++)
                    {
                        addDisplejObjekati[j] = dispObjektUListi[j];
                    }
                    tb.Controls.AddRange(addDisplejObjekati);

                    // Only the first sequencer list's panels get labels on the time line, through
                    // the same method used for the timeline's first list.
                    if (lista == 0)
                    {
                        for (int i = 0; i < addDisplejObjekati.Length; i++)
                        {
                            UbaciLabeluNaVremenskuLiniju(addDisplejObjekati[i]);
                        }
                    }

                    #endregion
                }
                #endregion
            }
            #endregion
            #endregion

            #endregion
        }
    }
}
