/*
 * Handles the form's file library, project archives and panel editor. Files dropped on the file
 * list or picked in a dialog go to the highlighted library folder. There they are copied or
 * converted, named in the folder's order.txt and reloaded, and font imports refresh the font
 * lists. Projects are saved to and opened from .ddsx zip archives through a temporary folder
 * holding conf\conf.ini and a copy of the Data folder. The panel editor builds a text
 * DisplejObjekat with a PropText in btnAddTextPanel_Click, keeps both in currDSobj and
 * currPropText, and btnAddPanelToList_Click puts them on the selected timeline tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.Net.Sockets;
using System.Text;

using LORSATRO;

using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;


namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns the first DMVFolder in flData whose Highlight is set, or null when none is
        /// highlighted. The foreach casts every child of flData to DMVFolder, so any other control
        /// type added there would throw InvalidCastException. Callers treat null as "do nothing".
        /// </summary>
        private DMVFolder getSelectedFolder()
        {
            DMVFolder selectedFolder = null;
            foreach (DMVFolder dmvFolder in flData.Controls)
            {
                if (dmvFolder.Highlight)
                {
                    selectedFolder = dmvFolder;
                    break;
                }
            }
            return selectedFolder;
        }

        /// <summary>
        /// Repaints the selection look on each item in CopyBufferLibrary: a 3-pixel highlight
        /// border on all four sides and a highlight-coloured label with white text.
        /// </summary>
        private void flFiles_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < CopyBufferLibrary.Count; i++)
            {
                // CreateGraphics draws straight onto the item's surface outside its own paint
                // cycle, so the border lasts only until that control is repainted, which is why it
                // is drawn again on each paint of the file list.
                using (Graphics g = CopyBufferLibrary[i].CreateGraphics())
                ControlPaint.DrawBorder(g, CopyBufferLibrary[i].ClientRectangle,
                SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);
                CopyBufferLibrary[i].Labela.BackColor = SystemColors.Highlight;
                CopyBufferLibrary[i].Labela.ForeColor = Color.White;

            }
        }

        /// <summary>
        /// A mouse press on the file list drops the timeline selection: each buffered timeline
        /// object is invalidated so its painted border is cleared, then the buffer is emptied and
        /// POTimeline reset.
        /// </summary>
        private void flFiles_MouseDown(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
            {
                CopyBufferTimeline[i].Invalidate();
            }
            CopyBufferTimeline.Clear();
            POTimeline = null;
        }

        /// <summary>
        /// Only Explorer-style file drops are accepted; any other data shows the "no drop" cursor
        /// and DragDrop is not raised for it.
        /// </summary>
        private void flFiles_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else e.Effect = DragDropEffects.None;
        }

        /*
         * Add files pretvara ulazni file u .tXXX format koji je čitljiv od strane runtime-a
         */
        private void flFiles_DragDrop(object sender, DragEventArgs e)
        {
            // Without a highlighted folder the dropped files are ignored, because the target
            // folder and its file type come from that selection.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            DMVFolder folder = getSelectedFolder();
            if (folder == null)
            {

                return;
            }

            addFiles(files, folder);

        }

        /*
         * Add File to current Directory
         */
        internal void addFiles(string[] files, DMVFolder folder)
        {
            // The target extension is ".t" plus the folder type padded to three digits, e.g. Type
            // 22 gives ".t022" and Type 5 gives ".t005".
            string extension = ".t" + folder.Type.ToString().PadLeft(3, '0');
            List<string> fileList = new List<string>();
            foreach (string file in files)
            {
                // Each file takes one of two paths: already in the folder's .tXXX format it is
                // copied as is, otherwise it is converted if DMVFile accepts its extension for the
                // type. A file matching neither is skipped without a message.
                string extFile = Path.GetExtension(file);
                
                //da se može pojedinačne + višestruke file-ove ali u .tXXX formatu drag&drop-ati
                if (extFile == extension)
                {
                    string toCopy = Path.Combine(folder.Path, Path.GetFileName(file));
                    // Copying overwrites a file of the same name in the folder, and setting Normal
                    // clears attributes such as read-only on the copy.
                    File.Copy(file, toCopy, true);
                    File.SetAttributes(toCopy, FileAttributes.Normal);
                    // The source path is stored here, but appendToOrderTxt keeps only the file
                    // name, so the entry matches the copied file.
                    fileList.Add(file);
                }
                //za pretvorbu ostalih ulaznih formatova u DDS format
                else
                {
                    if (DMVFile.extensionValidForType(extFile, folder.Type))
                    {
                        
                        // Conversion path: the data is imported for the folder type, given the
                        // .tXXX extension and a name that does not collide with existing files,
                        // then wrapped by addPrefixAndSuffix with a description that includes that
                        // unique name before being written.
                        byte[] newFile = DMVFile.importFile(file, folder.Type);
                        string newFileName = Path.ChangeExtension(file, extension);
                        string toCopy = Path.Combine(folder.Path, Path.GetFileName(newFileName));
                        string uniqueFileName = makeUniqueFileName(toCopy);
                        newFile = DMVFile.addPrefixAndSuffix(newFile, DMVFile.getFileDesc(file, folder.Type, uniqueFileName));
                        if (newFile == null)
                            return;
                        File.WriteAllBytes(uniqueFileName, newFile);
                        fileList.Add(uniqueFileName);
                    }
                }
            }

            // New names are appended to order.txt before the folder is reloaded, so the reloaded
            // list already contains them.
            appendToOrderTxt(folder.Path, fileList.ToArray());
            loadFiles(folder.Path, folder.Type);
            // Added fonts join the library's font list at once, where the font editor reads them.
            if (DMVFile.isFont(folder.Type))
            {
                UcitajFontove();
                UbaciFontoveuListu();
            }
        }

        private void MyFunction(string file, int tip)
        {
        }

        /// <summary>
        /// Rewrites order.txt as its existing lines followed by the file names of the new files,
        /// one per line. The path is joined by plain concatenation, so it must end with a directory
        /// separator. Names already listed are not checked, and a missing order.txt is created with
        /// only the new names.
        /// </summary>
        private void appendToOrderTxt(string path, string[] files)
        {
            StringBuilder sb = new StringBuilder();
            if (File.Exists(path + "order.txt"))
            {
                string[] lines = File.ReadAllLines(path + "order.txt");
                foreach (string line in lines)
                    sb.AppendLine(line);
            }
            foreach (string file in files)
                sb.AppendLine(Path.GetFileName(file));
            File.WriteAllText(path + "order.txt", sb.ToString());
        }

        /// <summary>
        /// Adds a dynamic panel numbered by numPanel to the timeline, then moves numPanel to the
        /// next number unless that would pass its Maximum. The device limit applies only while
        /// connected; offline, panels are added up to the control's own range.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (connected && numPanel.Value >= maxNumberOfDynamicPanels)
            {
                MessageBox.Show("This device supports maximum: " + maxNumberOfDynamicPanels + " number of dynamic panels !");
            }
            else
            {
                addDynamicPanelToTimeline((int)numPanel.Value);
                if (numPanel.Value + 1 <= numPanel.Maximum)
                {
                    numPanel.Value++;
                }
            }
        }

        /*
         * Save project in .ddsx file format
         */
        private void saveDDSxFileDialog()
        {
            // The dialog offers only .ddsx. Any exception from saveDDSx is caught here and shown
            // as a "Saving Failed" message.
            SaveFileDialog saveDDS = new SaveFileDialog();
            saveDDS.Filter = ".ddsx files | *.ddsx";
            saveDDS.FilterIndex = 2;
            saveDDS.RestoreDirectory = true;
            if (saveDDS.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    saveDDSx(saveDDS.FileName);
                }
                catch (Exception exx)
                {
                    MessageBox.Show("Unexpected error: " + exx.Message, "Saving Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Builds a temporary folder with conf\conf.ini written from the current project and data
        /// holding a copy of DATA_FOLDER\Data, zips it to the chosen path and deletes the folder.
        /// ProjectFileName is set before any work, so it changes even if saving fails.
        /// </summary>
        private void saveDDSx(String path)
        {
            ProjectFileName = path;
            PleaseWait_v2 pw = new PleaseWait_v2();
            pw.Show();

            string filename = Path.GetFileName(path);

            if (!Directory.Exists(Utils.DATA_FOLDER + "\\TMP_RUNTIME_FILES"))
                Directory.CreateDirectory(Utils.DATA_FOLDER + "\\TMP_RUNTIME_FILES");

            // The folder name carries the current day, month and time to the second, e.g.
            // tmpDDSdir_0503_141502, so two saves in the same second share one folder.
            string tempPath = Utils.DATA_FOLDER + "\\TMP_RUNTIME_FILES\\tmpDDSdir_" + DateTime.Now.ToString("ddMM_HHmmss");
            Directory.CreateDirectory(tempPath);
            Directory.CreateDirectory(tempPath + "\\conf");
            Directory.CreateDirectory(tempPath + "\\data");

            Utils.copyFolderContents(new DirectoryInfo(Path.Combine(Utils.DATA_FOLDER, "Data")), new DirectoryInfo(Path.Combine(tempPath,"data")));

            WriteProjectToIniFile(tempPath + "\\conf\\conf.ini");

            using (var zip = new Ionic.Zip.ZipFile())
            {
                // AddDirectory puts the folder's contents at the archive root, so the archive
                // holds conf\ and data\ at top level, the layout openDDSx reads back.
                zip.AddDirectory(tempPath);
                
                try
                {
                    zip.Save(path);
                    mruMenu.AddFile(path);
                }catch(Exception e)
                {
                    // A failed zip save is reported here and not rethrown, so cleanup below still
                    // runs and the file is not added to the recent-files menu.
                    MessageBox.Show("File " + path + " could not be saved.\n" + e.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            clearFolderContentsAndSubfolders(tempPath);
            Directory.Delete(tempPath);

            pw.Close();

            // The unsaved-changes flag is cleared once this point is reached, including after a
            // zip save error reported above.
            bSaveProject = false;
        }

        private void openDDSxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ddsxOpenFileDialog();
        }

        private void ddsxOpenFileDialog()
        {
            // The wait window is shown only while openDDSx runs and closes after it returns.
            OpenFileDialog openDDS = new OpenFileDialog();
            openDDS.Filter = ".ddsx files | *.ddsx";
            openDDS.FilterIndex = 2;
            if (openDDS.ShowDialog() == DialogResult.OK)
            {
                PleaseWait_v2 pw = new PleaseWait_v2();
                pw.Show();
                openDDSx(openDDS.FileName);
                pw.Close();
            }
        }

        /// <summary>
        /// Opens a .ddsx archive by resetting to a new project, unpacking into a timestamped
        /// temporary folder, and copying its data folder into DATA_FOLDER\Data. It then reloads
        /// fonts, reads conf\conf.ini, deletes the temporary folder and refreshes the highlighted
        /// folder's file list.
        /// </summary>
        private void openDDSx(String fileName)
        {
            noviProjekat(false);

            if (!Directory.Exists(Utils.DATA_FOLDER + "\\TMP_RUNTIME_FILES"))
                Directory.CreateDirectory(Utils.DATA_FOLDER + "\\TMP_RUNTIME_FILES");

            string tempPath = Utils.DATA_FOLDER + "\\TMP_RUNTIME_FILES\\tmpDDSdir_" + DateTime.Now.ToString("ddMM_HHmmss");

            using (var zip = Ionic.Zip.ZipFile.Read(fileName))
            {
                // basePath gets a trailing separator so that the StartsWith test cannot match a
                // sibling folder whose name only begins with the same text.
                string basePath = Path.GetFullPath(tempPath);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    basePath += Path.DirectorySeparatorChar;
                foreach (Ionic.Zip.ZipEntry entry in zip.Entries)
                {
                    // Each entry's target is resolved to a full path. An entry that would land
                    // outside the temporary folder, e.g. one named with a leading ..\, is skipped
                    // and not extracted.
                    string target = Path.GetFullPath(Path.Combine(basePath, entry.FileName));
                    if (!target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                        continue;
                    entry.Extract(tempPath);
                }
            }

            /* Provjera i unos Data diretorija ukoliko project-folder za data već ne postoji */
            if (!Directory.Exists(Path.Combine(Utils.DATA_FOLDER, "Data")))
                Directory.CreateDirectory(Path.Combine(Utils.DATA_FOLDER, "Data"));
            // Extracted data is copied over the existing Data folder, so the project's files join
            // or replace what is already there.
            Utils.copyFolderContents(new DirectoryInfo(Path.Combine(tempPath, "data")), new DirectoryInfo(Path.Combine(Utils.DATA_FOLDER, "Data")));

            // Fonts are read from the freshly copied data before the project file is parsed.
            UcitajFontove();
            UbaciFontoveuListu();
            OpenProjectFromIni(tempPath+"\\conf\\conf.ini", false);


            //delete all content from tempPath folder        
            clearFolderContentsAndSubfolders(tempPath);
            Directory.Delete(tempPath);
            DMVFolder folder = getSelectedFolder();
            if (folder != null)
            {
                loadFiles(folder.Path, folder.Type);
            }
            // The archive is added to the recent-files menu only after the whole open sequence has
            // finished without throwing.
            mruMenu.AddFile(fileName);
        }
        
        //novi statički text debug
        private void button1_Click_2(object sender, EventArgs e)
        {
            // Fonts are reloaded first so the check below sees the current font files. A static
            // text object is added only when at least one font exists.
            UcitajFontove();

            if (sFontovi.Count > 0)
                addStaticTextToTimeline();
            else
                MessageBox.Show("Please add a font.", "No fonts found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Hides panel10 and panel12 and shows the preview, the editor buttons and both property
        /// groups.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            panel10.Visible = false;
            panel12.Visible = false;
            panelPreview.Visible = true;
            btnNewPanel.Visible = true;
            btnAddPanelToList.Visible = true;
            btnAddTextPanel.Visible = true;
            gbPanelProperties.Visible = true;
            gbPanelObjectProperties.Visible = true;
        }

        /// <summary>
        /// Same switch as button7_Click, plus hiding lblAddFonts and filling the text controls from
        /// freshly loaded fonts. prepareTextPanel may hide the property groups again when no font
        /// exists.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            panel10.Visible = false;
            panel12.Visible = false;
            panelPreview.Visible = true;
            btnNewPanel.Visible = true;
            btnAddPanelToList.Visible = true;
            btnAddTextPanel.Visible = true;
            gbPanelProperties.Visible = true;
            gbPanelObjectProperties.Visible = true;
            lblAddFonts.Visible = false;
            UcitajFontove();
            prepareTextPanel();
        }
        

        /// <summary>
        /// Reverse of button7_Click: shows panel10 and panel12 and hides the preview, editor
        /// buttons, property groups and the add-fonts label.
        /// </summary>
        private void btnPanEdNew_Click(object sender, EventArgs e)
        {
            panel10.Visible = true;
            panel12.Visible = true;
            panelPreview.Visible = false;
            btnNewPanel.Visible = false;
            btnAddPanelToList.Visible = false;
            btnAddTextPanel.Visible = false;
            gbPanelProperties.Visible = false;
            gbPanelObjectProperties.Visible = false;
            lblAddFonts.Visible = false;
        }

        private void button9_Click(object sender, EventArgs e)
        {
            panel17.Visible = true;
        }

        private void button10_Click(object sender, EventArgs e)
        {
            panel17.Visible = true;
        }

        private void button11_Click(object sender, EventArgs e)
        {
            panel17.Visible = true;
        }

        private void button12_Click(object sender, EventArgs e)
        {
            panel17.Visible = true;
        }

        /// <summary>
        /// Besides showing panel17, loads the type-22 files from a fixed folder into the panel
        /// editor's list.
        /// </summary>
        private void button13_Click(object sender, EventArgs e)
        {
            panel17.Visible = true;
            loadFilesPanelEditor("C:\\Users\\user\\AppData\\Local\\DisplayStudio\\Data\\22 TRS PICTURE\\", 22);
        }

        /// <summary>
        /// Builds a new text DisplejObjekat and a PropText editor for it from the panel editor's
        /// controls and draws the result on panelPreview. The pair is kept in currDSobj and
        /// currPropText for btnAddPanelToList_Click. A font folder must exist in flData:
        /// FirstOrDefault returns null otherwise and reading its Path throws.
        /// </summary>
        private void btnAddTextPanel_Click(object sender, EventArgs e)
        {
            DisplejObjekat TrenutniDO = new DisplejObjekat();
            TrenutniDO.Name = "StaticText";
            TrenutniDO.Caption = "Text";
            TrenutniDO.AllowDrop = true;
            // The same click, double-click and move handlers are also attached to the object's
            // child controls below, so pointing at its picture, name, text or background acts like
            // pointing at the object itself.
            TrenutniDO.MouseClick += displejobjekat_MouseClick;
            TrenutniDO.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            TrenutniDO.MouseMove += displejobjekat_MouseMove;
            TrenutniDO.form1 = this;
            TrenutniDO.Label = "Index: ";
            TrenutniDO.TipElementa = "Tekst";
            TrenutniDO.Slika.MouseClick += displejobjekat_MouseClick;
            TrenutniDO.Ime.MouseClick += displejobjekat_MouseClick;
            TrenutniDO.lblText.MouseClick += displejobjekat_MouseClick;
            TrenutniDO.panelPodloga.MouseClick += displejobjekat_MouseClick;
            TrenutniDO.pbTipMedija.BackgroundImage = TrenutniDO.IListTipMedija.Images[4];
            TrenutniDO.Slika.MouseMove += displejobjekat_MouseMove;
            TrenutniDO.Ime.MouseMove += displejobjekat_MouseMove;
            TrenutniDO.lblText.MouseMove += displejobjekat_MouseMove;
            TrenutniDO.panelPodloga.MouseMove += displejobjekat_MouseMove;
            TrenutniDO.Slika.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            TrenutniDO.Ime.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            TrenutniDO.lblText.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            TrenutniDO.panelPodloga.MouseDoubleClick += displejobjekat_MouseDoubleClick;
            TrenutniDO.DragEnter += displejobjekat_DragEnter;
            TrenutniDO.DragDrop += displejobjekat_DragDrop;
            TrenutniDO.IndeksMedija = -1;
            TrenutniDO.Freeze = 10;
            TrenutniDO.TipTeksta = "Text";

            // This first PropText is loaded with the display settings, backgrounds and fonts to
            // run SlikaTeksta and RacunajTrajanje on the new object. It is not kept after the
            // method ends; the editor that is kept is the second one below.
            PropText test = new PropText();

            test.backgroundImageList = getAllPictureFiles();

            //gledema bojanja krstastih piksela, treba postavit prije PripremiPrikazDispleja funkcije
            test.iSirinaSegmenta = iSirinaSegmenta;
            test.iVisinaSegmenta = iVisinaSegmenta;
            test.bOblikKrsta = bKrst;
            test.bSegmentacijaDispleja = bSegmentacijaDispleja;
            test.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
            if (bKrst)
            {
                test.RbojaPozadine = RbojaPozadine;
                test.GbojaPozadine = GbojaPozadine;
                test.BbojaPozadine = BbojaPozadine;
            }

            test.PripremiPrikazDispleja();
            test.BojaPiksela = BojaPiksela;
            test.BojaPikselauBajtNiz();
            test.mainform = this;
            test.cmbFont.Items.Clear();
            test.sFontovi.Clear();
            test.bFontovi.Clear();
            test.iFontEncodings.Clear();
            DMVFolder folder = flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == DMVFile.FILETYPE_FONT).FirstOrDefault();
            // All font files of the font folder are read once here; both editors get the same
            // array, and a font's position in it is the FontIndex used by text objects.
            DMVFile[] dmvf = getFiles(folder.Path, folder.Type);
            test.DMVFontFiles = dmvf;
            foreach (DMVFile tmp in dmvf)
            {
                test.cmbFont.Items.Add(tmp.FileName);
                test.sFontovi.Add(tmp.FileName);
                test.bFontovi.Add(test.UcitajFontuBajtNizNoviTip(tmp.Path));
                test.iFontEncodings.Add(tmp.FontEncoding);
            }
            test.TrenutniDO = TrenutniDO;

            test.indeksPozadine = test.TrenutniDO.IndeksMedija;
            test.UcitajPozadinu();
            test.UcitajObjekte();

            test.SlikaTeksta();
            test.RacunajTrajanje();

            if (TrenutniDO.TipTeksta == "Tekst" || TrenutniDO.TipTeksta == "Text")
            {
                TrenutniDO.pbTipMedija.BackgroundImage = TrenutniDO.IListTipMedija.Images[4];
            }


            TrenutniDO.FontIndex = 0;
            TrenutniDO.Zoom = 0;
            TrenutniDO.Blinking = false;
            TrenutniDO.RollingText = false;

            
            PropText properties = new PropText();

            /********************PropText*****************************/

            //gledema bojanja krstastih piksela, treba postavit prije PripremiPrikazDispleja funkcije
            properties.iSirinaSegmenta = iSirinaSegmenta;
            properties.iVisinaSegmenta = iVisinaSegmenta;
            properties.bOblikKrsta = bKrst;
            properties.bSegmentacijaDispleja = bSegmentacijaDispleja;
            properties.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
            if (bKrst)
            {
                properties.RbojaPozadine = RbojaPozadine;
                properties.GbojaPozadine = GbojaPozadine;
                properties.BbojaPozadine = BbojaPozadine;
            }
            properties.PripremiPrikazDispleja();
            
            properties.BojaPiksela = BojaPiksela;
            properties.BojaPikselauBajtNiz();

            properties.TrenutniDO = TrenutniDO;
            properties.Text = properties.Text + " - " + TrenutniDO.Ime.Text;
            properties.mainform = this;
            // TipTeksta was set to "Text" above, so the first branch is the one taken here. The
            // freeze, loop and loop-after-wipe values are overwritten from the panel editor's own
            // controls further down.
            if (TrenutniDO.TipTeksta != "Vreme")
            {
                properties.numFreeze.Value = TrenutniDO.Freeze;
                properties.numLoop.Value = TrenutniDO.Loop;
            }else
            {
                if (TrenutniDO.Loop == 0)
                {
                    properties.numFreeze.Value = 10;
                }
                else
                {
                    properties.numFreeze.Value = TrenutniDO.Loop;
                }
                properties.numLoop.Value = 1;
            }
            properties.cbLoopAfterWipe.Checked = TrenutniDO.LoopAfterWipe;
            properties.cmbFont.Items.Clear();
            properties.sFontovi.Clear();
            properties.bFontovi.Clear();
            properties.bSirokFont.Clear();
            properties.iFontEncodings.Clear();
            properties.DMVFontFiles = dmvf;
            foreach (DMVFile tmp in dmvf)
            {
                properties.cmbFont.Items.Add(tmp.FileName);
                properties.sFontovi.Add(tmp.FileName);
                // A font counts as wide when OdrediSirinuFonta returns more than 8 for it. E.g. a
                // width of 16 gives true and a width of 8 gives false.
                properties.bSirokFont.Add((OdrediSirinuFonta(tmp.Path) > 8 ? 1 : 0) == 1);
                properties.bFontovi.Add(properties.UcitajFontuBajtNizNoviTip(tmp.Path));
                properties.iFontEncodings.Add(tmp.FontEncoding);
            }

            properties.indeksPozadine = properties.TrenutniDO.IndeksMedija;
            properties.UcitajPozadinu();
                
            properties.UcitajObjekte();
            properties.tbName.Text = properties.TrenutniDO.Ime.Text;

            // Only grayscale and RGB displays show the pixel colour on the text-colour button;
            // other display types leave the button's default colour.
            if (tipdispleja == TipDispleja.Grayscale | tipdispleja == TipDispleja.RGB)
                {
                    properties.btnTextColor.BackColor = BojaPiksela;

                }
            
            // With the default frame timing (period 128, ratio 1) the combo's preset rolling
            // speeds stay as they are. Otherwise each base value 60, 30, 20, 15, 12, 10, 8, 7, 6
            // is scaled by 1/ratio and 128/period and rounded to two decimals. E.g. period 64 and
            // ratio 1 turn 60 into 120, and period 128 and ratio 2 turn it into 30.
            if (iFramePeriod != 128 || iFramePeriodRatio != 1)
            {
                properties.cmbRollingSpeed.Items[0] = Math.Round(60.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                properties.cmbRollingSpeed.Items[1] = Math.Round(30.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                properties.cmbRollingSpeed.Items[2] = Math.Round(20.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                properties.cmbRollingSpeed.Items[3] = Math.Round(15.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                properties.cmbRollingSpeed.Items[4] = Math.Round(12.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                properties.cmbRollingSpeed.Items[5] = Math.Round(10.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                properties.cmbRollingSpeed.Items[6] = Math.Round(8.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                properties.cmbRollingSpeed.Items[7] = Math.Round(7.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
                properties.cmbRollingSpeed.Items[8] = Math.Round(6.0 / iFramePeriodRatio * (128.0 / iFramePeriod), 2);
            }

            // The editor draws onto panelPreview through a Graphics taken from it, so the preview
            // shows the text before the object is added to any timeline.
            properties.Grafika = panelPreview.CreateGraphics();
            properties.iscrtajTekst();
                
            // From here the editor is given the panel editor's current inputs: timing, font, text,
            // position, zoom, blinking, rolling and colour. The rolling speed and type are copied
            // only while rolling is checked.
            properties.numFreeze.Value = numFreeze.Value;
            properties.numLoop.Value = numLoop.Value;
            properties.cbLoopAfterWipe.Checked = cbLoopAfterWipe.Checked;
            properties.cmbFont.SelectedIndex = cmbFont.SelectedIndex;
            properties.tbTextObjekta.Text = tbObjTxt.Text;
            properties.textObjektaChanged();

            properties.numZoom.Value = numZoom.Value;
            properties.numLeft.Value = numLeft.Value;
            properties.numTop.Value = numTop.Value;
            properties.cbBlinking.Checked = cbBlinking.Checked;
            properties.cbRolling.Checked = cbRolling.Checked;
            if (cbRolling.Checked)
            {
            properties.cmbRollingSpeed.SelectedIndex = cmbRollingSpeed.SelectedIndex;
            properties.cmbRollingType.SelectedIndex = cmbRollingType.SelectedIndex;
            }
            properties.numTextColor.Value = numTextColor.Value;



            // The change handlers run last so that the zoom and position values copied above are
            // applied to the drawing.
            properties.zoomChanged();
            properties.numLeftChanged();
            properties.numTopChanged(false);
            
            currDSobj = TrenutniDO;
            currPropText = properties;
        }

        /// <summary>
        /// Fills the font combo from sFontovi and selects the first font, speed and type. The
        /// rolling combos stay disabled unless rolling is checked. With no fonts the property
        /// groups and add button are hidden and lblAddFonts asks for a font.
        /// </summary>
        private void prepareTextPanel()
        {
            if (sFontovi.Count > 0)
            {
                cmbFont.Items.Clear();
                for (int i = 0; i < sFontovi.Count; i++)
                {
                    cmbFont.Items.Add(sFontovi[i]);
                }
                cmbFont.SelectedIndex = 0;
                cmbRollingSpeed.SelectedIndex = 0;
                cmbRollingType.SelectedIndex = 0;
                if (!cbRolling.Checked)
                {
                    cmbRollingSpeed.Enabled = false;
                    cmbRollingType.Enabled = false;
                }
            }
            else
            {
                gbPanelProperties.Visible = false;
                gbPanelObjectProperties.Visible = false;
                btnAddTextPanel.Visible = false;
                lblAddFonts.Visible = true;
            }
        }

        /// <summary>
        /// Needs a panel built by btnAddTextPanel_Click first, otherwise does nothing. The object
        /// goes into the first control of the selected timeline tab, which is cast to
        /// FlowLayoutPanel, and the project is marked as changed.
        /// </summary>
        private void btnAddPanelToList_Click(object sender, EventArgs e)
        {
            if (currDSobj == null || currPropText == null)
                return;             
            FlowLayoutPanel pozadina = (FlowLayoutPanel)(tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex]).Controls[0];
            pozadina.Controls.Add(currDSobj);
            bSaveProject = true;

            // The copy buffers are cleared and set to the new object before its highlight border
            // is drawn and it becomes POTimeline, so it shows as the only selected item.
            OcistiCopyBaferiDodajNoviObjekat(currDSobj);
            Graphics g = currDSobj.CreateGraphics();

            ControlPaint.DrawBorder(g, currDSobj.ClientRectangle,
                    SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid, SystemColors.Highlight, 3, ButtonBorderStyle.Solid);


            POTimeline = currDSobj;
            UbaciLabeluNaVremenskuLiniju(currDSobj);

            // The editor's OK step runs only after the object is already on the timeline and
            // labelled.
            currPropText.btnOk();
        }

        /// <summary>
        /// The rolling speed and type combos are usable only while rolling text is checked.
        /// </summary>
        private void cbRolling_CheckedChanged(object sender, EventArgs e)
        {
            if (cbRolling.Checked)
            {
                cmbRollingSpeed.Enabled = true;
                cmbRollingType.Enabled = true;
            }
            else
            {
                cmbRollingSpeed.Enabled = false;
                cmbRollingType.Enabled = false;
            }
        }



        private void numTop_ValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens a multi-select file dialog whose filter depends on the highlighted folder's type:
        /// bitmaps for images, gif/avi for animations and wipes, and .dnt for fonts. Any other
        /// type, or no selection, returns without a dialog. Chosen files go through addFiles like
        /// dropped files.
        /// </summary>
        private void toolStripMenuItem1_Click_1(object sender, EventArgs e)
        {
            DMVFolder folder = getSelectedFolder();
            if (folder == null)
                return;
            OpenFileDialog file = new OpenFileDialog();
            file.CheckFileExists = true;
            file.CheckPathExists = true;
            file.Multiselect = true;
            if (DMVFile.isImage(folder.Type))
            {
                file.DefaultExt = "bmp";
                file.Filter = "Bitmap file (*.bmp)|*.bmp";
            }
            else if (DMVFile.isAnimation(folder.Type))
            {
                file.DefaultExt = "gif";
                file.Filter = "Gif file (*.gif)|*.gif|Avi file (*.avi)|*.avi|Video files (*.gif;*.avi)|*.gif;*.avi";
                // FilterIndex is 1-based, so 3 preselects the combined gif and avi filter.
                file.FilterIndex = 3;
            }
            else if (DMVFile.isWipe(folder.Type))
            {
                file.DefaultExt = "gif";
                file.Filter = "Gif file (*.gif)|*.gif|Avi file (*.avi)|*.avi|Video files (*.gif;*.avi)|*.gif;*.avi";
                file.FilterIndex = 3;
            }
            else if (DMVFile.isFont(folder.Type))
            {
                file.DefaultExt = "dnt";
                file.Filter = "Font file (*.dnt)|*.dnt";
            }
            else
                return;

            if (file.ShowDialog() == DialogResult.OK)
            {
                addFiles(file.FileNames, folder);
            }
        }

        /// <summary>
        /// Sorts the highlighted folder's order.txt ascending; without a highlighted folder nothing
        /// happens.
        /// </summary>
        private void ascToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DMVFolder folder = getSelectedFolder();
            if (folder == null) return;
            sortInTxtFile(true, folder.Path, folder.Type);
        }

        /// <summary>
        /// Same as the ascending item but sorts in descending order.
        /// </summary>
        private void descendingToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            DMVFolder folder = getSelectedFolder();
            if (folder == null) return;
            sortInTxtFile(false, folder.Path, folder.Type);
        }

        /// <summary>
        /// Sorts the names in order.txt, ascending or descending; throws when order.txt is missing.
        /// The list objects, which name their file or font by its line in order.txt, follow it, and
        /// fonts are read again in the new order, as after an import.
        /// </summary>
        private void sortInTxtFile(bool ascending, string path, int fileType)
        {
            string file = Path.Combine(path, "order.txt");
            string[] lines = File.ReadAllLines(file);
            // A copy of the old order is kept to turn each object's old index into the new one
            // after sorting.
            string[] before = (string[])lines.Clone();
            // Array.Sort on strings uses the current culture's comparison, and descending order is
            // just the ascending result reversed.
            Array.Sort(lines);
            if (!ascending) Array.Reverse(lines);
            File.WriteAllLines(file, lines);
            // Maps an old line index to the position of the same name in the new order. E.g. old
            // lines [b, a, c] sorted ascending become [a, b, c], so old index 0 ("b") becomes 1.
            // Indexes outside the old range, such as -1, are returned unchanged, and duplicate
            // names map to the first matching position.
            Func<int, int> novi = i => i >= 0 && i < before.Length ? Array.IndexOf(lines, before[i]) : i;
            for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
            {
                foreach (DisplejObjekat dobj in tabControlTimeline.TabPages[j].Controls[0].Controls.OfType<DisplejObjekat>())
                {
                    // For a font folder, only "Tekst" objects are renumbered, both their own
                    // FontIndex and that of each inner text object. For other folders, objects
                    // whose FileType equals the folder type have their media index renumbered.
                    if (DMVFile.isFont(fileType) && dobj.TipElementa == "Tekst")
                    {
                        dobj.FontIndex = novi(dobj.FontIndex);
                        foreach (DisplejObjekat.TextObject t in dobj.Textobjects)
                            t.FontIndex = novi(t.FontIndex);
                    }
                    else if (!DMVFile.isFont(fileType) && dobj.FileType == fileType)
                        dobj.IndeksMedija = novi(dobj.IndeksMedija);
                }
            }
            loadFiles(path, fileType);
            if (DMVFile.isFont(fileType))
            {
                UcitajFontove();
                UbaciFontoveuListu();
            }
        }

        //embeded wipes
        private void addEmbededWipeToTimeline(int embededWipeIndex)
        {

            DMVFile toDMVFile = new DMVFile();
            toDMVFile.Path = "";
            toDMVFile.FileType = 2;
            toDMVFile.Index = -1;
            toDMVFile.Name = "";
            toDMVFile.FileName = "Embeded " + (embededWipeIndex + 1);
            toDMVFile.IndeksUgradjenogPrelaza = embededWipeIndex;
            DodajDMVFileuTimeline(toDMVFile);
        }

        /// <summary>
        /// The four wipe buttons map to built-in wipes 0 to 3 in order.
        /// </summary>
        private void btnWipe1_Click(object sender, EventArgs e)
        {
            addEmbededWipeToTimeline(0);
        }

        private void btnWipe2_Click(object sender, EventArgs e)
        {
            addEmbededWipeToTimeline(1);
        }

        private void btnWipe3_Click(object sender, EventArgs e)
        {
            addEmbededWipeToTimeline(2);
        }

        private void btnWipe4_Click(object sender, EventArgs e)
        {
            addEmbededWipeToTimeline(3);
        }

        
        
        
        /*
         * IP ADDRESS
         */
        private void setupIPAddressToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Needs a live connection. The warning text and title are looked up by key in the
            // language file, with the English text passed along with the key.
            if(!connected)
            {
                string mess = "Please connect to device first.";
                string cap = NOT_CONNECTED;
                mess = Utils.findWordInLanguageFile("not_connected_message", mess);
                cap = Utils.findWordInLanguageFile("not_connected_message_title", cap);
                MessageBox.Show(mess, cap, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The IP setup window gets this form through mf and is shown modeless.
            SetupIPConfig ip_form = new SetupIPConfig();
            ip_form.mf = this;
            ip_form.Show();
        }
        
        /*
         * COMMUNICATOR
         */
        private void communicatorToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            // Opens a new modeless Communicator window linked to this form each time the menu item
            // is used.
            Communicator comm = new Communicator();
            comm.mf = this;
            comm.Show();
        }

        private void flData_Paint(object sender, PaintEventArgs e)
        {

        }

        /*
        * This function handles changes to the GUI.
        */
        private void suported_types_rcv(List<int> sTypes)
        {
            dev_suported_types = sTypes;
            if (sTypes != null)
            {
                updateFolderView(sTypes);
            }
            else
            {
                showAllFolderTypes();
            }
        }
        /*
         * Should update the folder state depending on the device supported types
         */
        private void updateFolderView(List<int> sTypes)
        {
            
            // Reads dev_suported_types, set just before by suported_types_rcv, not the sTypes
            // argument. Folders are only hidden here; a supported folder hidden by an earlier call
            // stays hidden until showAllFolderTypes runs.
            foreach (DMVFolder f in flData.Controls)
            {
                if(!dev_suported_types.Contains(f.Type))
                {
                    // The folder's files are deleted on the calling thread, while the visibility
                    // change is passed through Invoke to run on the form's thread.
                    emptyFolder(f.Path);
                    this.Invoke((MethodInvoker)(() =>
                    {
                        f.IsSupported = false;
                        f.Visible = false;
                    }));
                    continue;
                }
            }
        }
        /// <summary>
        /// Marks every library folder supported and visible, changing each one through Invoke so
        /// the call can come from any thread.
        /// </summary>
        private void showAllFolderTypes()
        {
            foreach (DMVFolder f in flData.Controls)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    f.IsSupported = true;
                    f.Visible = true;
                }));
            }
        }

        /// <summary>
        /// Writes the bytes to a new file, replacing any existing one, and returns true. Any
        /// exception is written to the console and reported as false.
        /// </summary>
        bool ByteArrayToFile(string fileName, byte[] byteArray)
        {
            try
            {
                using (var fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    fs.Write(byteArray, 0, byteArray.Length);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception caught in process: {0}", ex);
                return false;
            }
        }

        /// <summary>
        /// Always encodes the image as GIF, whatever format it was loaded from, and returns the
        /// encoded bytes.
        /// </summary>
        byte[] ImageToByteArray(System.Drawing.Image imageIn)
        {
            using (var ms = new MemoryStream())
            {
                imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                return ms.ToArray();
            }
        }
    }
}
