using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LORSATRO;

namespace DisplayStudio2017
{
    /// <summary>
    /// MainForm members that the 2017 code calls and that no earlier version kept.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Caption of the "please connect first" messages; the language file may replace it.
        /// </summary>
        public const string NOT_CONNECTED = "Not connected";

        /// <summary>
        /// Receive buffer sizes handed to LORSATROController: its own defaults for UDP port 51812
        /// and for the serial port.
        /// </summary>
        public const int UDP51812_BUFFER_SIZE = 1000;
        public const int SERIAL_BUFFER_SIZE = 300;

        /// <summary>
        /// Status texts of lblConnection (connected / not connected), read from the language file.
        /// </summary>
        private string connectionStatus1 = "Connected";
        private string connectionStatus2 = NOT_CONNECTED;

        /// <summary>
        /// Device parameters read when the program connects; see DeviceParameters.
        /// </summary>
        private Parametri_v2 deviceParameters;

        private PleaseWait_v2 pleaseWaitImportExcel;
        private object thisLock = new object();
        private Stopwatch stopWatch = new Stopwatch();

        /// <summary>
        /// Last file read from the device during a download (mtLoad_FileRead).
        /// </summary>
        private LORSATROController.ELNENORFileDesc mtLoadFile;

        /// <summary>
        /// Parameter and table tool of a running download; aborted when the download fails.
        /// </summary>
        private ParametersAndTablesTool ptt;

        #region Console
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AllocConsole();

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AttachConsole(int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool FreeConsole();
        #endregion

        #region Library files (flFiles)
        /// <summary>
        /// Tiles of the files listed in the folder's order.txt, in that order. Index is the line
        /// in order.txt, FileName the listed name without extension (as in the FAT); lines whose file is missing are skipped.
        /// </summary>
        public DMVFile[] getFiles(string path, int type)
        {
            List<DMVFile> files = new List<DMVFile>();
            string orderFile = Path.Combine(path, "order.txt");
            if (!File.Exists(orderFile))
                return files.ToArray();
            string[] lines = File.ReadAllLines(orderFile);
            for (int i = 0; i < lines.Length; i++)
            {
                string name = lines[i].Trim();
                string filePath = Path.Combine(path, name);
                if (name.Length == 0 || !File.Exists(filePath))
                    continue;
                DMVFile file = new DMVFile();
                file.Name = name;
                file.FileType = type;
                file.Path = filePath;
                file.Index = i;
                file.FileName = Path.GetFileNameWithoutExtension(name);
                files.Add(file);
            }
            return files.ToArray();
        }

        /// <summary>
        /// Shows the files of one library folder in flFiles.
        /// </summary>
        private void loadFiles(string path, int type)
        {
            CopyBufferDMVFile.Clear();
            PODMVFile = null;
            DMVFilePredhodniDragEnter = null;
            while (flFiles.Controls.Count > 0)
                flFiles.Controls[0].Dispose();
            foreach (DMVFile file in getFiles(path, type))
            {
                file.Delete += file_Delete;
                file.Export += file_Export;
                file.Editor += file_Editor;
                file.WasDoubleClicked += file_WasDoubleClicked;
                file.MouseMove += sil_MouseMove;
                file.lbName.MouseMove += sil_MouseMove;
                file.pb.MouseMove += sil_MouseMove;
                flFiles.Controls.Add(file);
            }
        }

        /// <summary>
        /// A double click puts the library file at the end of the list shown in the timeline.
        /// </summary>
        private void file_WasDoubleClicked(object sender, EventArgs e)
        {
            DMVFile file = (DMVFile)sender;
            if (file.elementType() == "Font") return;
            UgasiMainLoop();
            DodajDMVFileuTimeline(file);
            UkljuciMainLoop();
        }

        internal DMVFolder getFolderOfType(int type)
        {
            return flData.Controls.OfType<DMVFolder>().Where(tb => tb.Type == type).FirstOrDefault();
        }

        /// <summary>
        /// Removes one file from its folder and from order.txt. Timeline objects using it go, and
        /// the objects using later files of the folder follow them down by one index.
        /// </summary>
        internal void file_Delete(object sender, EventArgs e)
        {
            DMVFile file = (DMVFile)sender;
            DMVFolder folder = getFolderOfType(file.FileType);
            if (folder == null) return;

            DeleteSpecificElementstFromTimeline(file.Index, folder.Type);
            for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
            {
                foreach (DisplejObjekat dobj in tabControlTimeline.TabPages[j].Controls[0].Controls.OfType<DisplejObjekat>())
                {
                    if (DMVFile.isFont(folder.Type))
                    {
                        if (dobj.TipElementa != "Tekst") continue;
                        if (dobj.FontIndex > file.Index) dobj.FontIndex--;
                        foreach (DisplejObjekat.TextObject t in dobj.Textobjects)
                            if (t.FontIndex > file.Index) t.FontIndex--;
                    }
                    else if (dobj.FileType == folder.Type && dobj.IndeksMedija > file.Index)
                        dobj.IndeksMedija--;
                }
            }

            string orderFile = Path.Combine(folder.Path, "order.txt");
            if (File.Exists(orderFile))
            {
                List<string> lines = new List<string>(File.ReadAllLines(orderFile));
                if (file.Index >= 0 && file.Index < lines.Count) lines.RemoveAt(file.Index);
                File.WriteAllLines(orderFile, lines.ToArray());
            }
            string filePath = file.Path;
            loadFiles(folder.Path, folder.Type);
            if (File.Exists(filePath)) File.Delete(filePath);
            // The fonts left are read again, as after an import; the removed one's tile goes.
            if (DMVFile.isFont(folder.Type))
            {
                UcitajFontove();
                UbaciFontoveuListu();
            }
            bSaveProject = true;
        }

        /// <summary>
        /// Saves a copy of the library file; the copy can be dropped into a library folder again.
        /// </summary>
        private void file_Export(object sender, EventArgs e)
        {
            DMVFile file = (DMVFile)sender;
            string extension = Path.GetExtension(file.Path);
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = Path.GetFileName(file.Path);
            sfd.Filter = "*" + extension + "|*" + extension;
            sfd.RestoreDirectory = true;
            if (sfd.ShowDialog() == DialogResult.OK)
                File.Copy(file.Path, sfd.FileName, true);
        }

        /// <summary>
        /// Opens the media editor on the animations, wipes and images of the library that it loads
        /// and saves in the display's layout (1C files on a BW display, the others on a colour one),
        /// with the chosen file selected. A saved medium reloads the library.
        /// </summary>
        private void file_Editor(object sender, EventArgs e)
        {
            DMVFile file = (DMVFile)sender;
            MediaEditor editor = new MediaEditor();
            editor.mainform = this;
            editor.iSirinaDispleja = iSirinaDispleja;
            editor.iVisinaDispleja = iVisinaDispleja;
            editor.tipDispleja = (int)tipdispleja;
            editor.BojaPikselaPrva = new byte[] { BojaPiksela.R, BojaPiksela.G, BojaPiksela.B };
            editor.sPutanja = Path.GetDirectoryName(file.Path);
            editor.sImenaAnimacija = new List<string>();
            editor.sImenaPrelaza = new List<string>();
            editor.sImenaSlika = new List<string>();
            int mediaType = -1, mediaIndex = 0;
            foreach (DMVFolder folder in flData.Controls.OfType<DMVFolder>())
            {
                foreach (DMVFile f in getFiles(folder.Path, folder.Type))
                {
                    List<DMVFile> files = null;
                    List<string> names = null;
                    int type = -1;
                    if (DMVFile.isAnimation(f.FileType)) { files = editor.animationFiles; names = editor.sImenaAnimacija; type = 0; }
                    else if (DMVFile.isWipe(f.FileType)) { files = editor.wipeFiles; names = editor.sImenaPrelaza; type = 1; }
                    else if (DMVFile.isImage(f.FileType)) { files = editor.imageFiles; names = editor.sImenaSlika; type = 2; }
                    if (files == null || (DMVFile.isBWImage(f.FileType) || DMVFile.isBWAnimWipe(f.FileType)) != (tipdispleja == TipDispleja.BW)) continue;
                    if (f.Path == file.Path) { mediaType = type; mediaIndex = files.Count; }
                    files.Add(f);
                    names.Add(f.FileName);
                }
            }
            if (mediaType < 0) return;
            editor.Saved += mediaSaved;
            editor.Shown += (s, a) =>
            {
                editor.tsMediaType.SelectedIndex = mediaType;
                editor.tsMediaElements.SelectedIndex = mediaIndex;
            };
            editor.ShowDialog();
        }
        #endregion

        #region Timeline drop target (list panels)
        /// <summary>
        /// A click on the empty part of a list drops the timeline selection.
        /// </summary>
        private void panelDestinationSignal_MouseDown(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < CopyBufferTimeline.Count; i++)
            {
                CopyBufferTimeline[i].Invalidate();
            }
            CopyBufferTimeline.Clear();
            POTimeline = null;
            ((Control)sender).Focus();
            bLibraryFocus = false;
            bTimelineFocus = true;
        }

        private void panelDestinationSignal_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)"))
                e.Effect = DragDropEffects.Move;
            else if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2017.DMVFile)") ||
                     e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)"))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// A drop on the empty part of a list puts library files at its end, and moves dragged
        /// timeline objects there.
        /// </summary>
        private void panelDestinationSignal_DragDrop(object sender, DragEventArgs e)
        {
            FlowLayoutPanel flp = (FlowLayoutPanel)sender;
            if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)"))
            {
                List<DisplejObjekat> objekti = (List<DisplejObjekat>)e.Data.GetData("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)", false);
                UgasiMainLoop();
                foreach (DisplejObjekat dobj in objekti)
                {
                    if (dobj.TipElementa == "Font" || dobj.Parent != flp) continue;
                    int destindex = flp.Controls.Count - 1;
                    IzmeniPozicijuLabeleNaVremenskojLiniji(dobj, destindex);
                    flp.Controls.SetChildIndex(dobj, destindex);
                    bSaveProject = true;
                }
                UkljuciMainLoop();
            }
            else if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2017.DMVFile)"))
            {
                // A font dragged from the font list carries timeline objects under this name; it
                // is not put on a list.
                List<DMVFile> files = e.Data.GetData("System.Collections.Generic.List(Of DisplayStudio2017.DMVFile)", false) as List<DMVFile>;
                if (files == null) return;
                UgasiMainLoop();
                foreach (DMVFile file in files)
                {
                    if (file.elementType() != "Font")
                        DodajDMVFileuTimeline(file);
                }
                UkljuciMainLoop();
            }
            else if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)"))
            {
                List<LibraryObjekat> objekti = (List<LibraryObjekat>)e.Data.GetData("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)", false);
                DodajIzLibraryuTimeline(objekti);
            }
        }
        #endregion

        #region Preview
        /// <summary>
        /// Opens the display simulator on the list shown in the timeline.
        /// </summary>
        private void PreviewCall()
        {
            if (preview != null && !preview.IsDisposed)
            {
                preview.BringToFront();
                return;
            }
            preview = new Preview();
            preview.mainform = this;
            preview.BojaPiksela = BojaPiksela;
            preview.bOblikKrsta = bKrst;
            preview.bSegmentacijaDispleja = bSegmentacijaDispleja;
            preview.iSirinaSegmenta = iSirinaSegmenta;
            preview.iVisinaSegmenta = iVisinaSegmenta;
            preview.dOdnosRazmakRazdvajac = dOdnosRazmakRazdvajac;
            DMVFolder fontFolder = getFolderOfType(DMVFile.FILETYPE_FONT);
            preview.fontFiles = fontFolder != null ? getFiles(fontFolder.Path, fontFolder.Type) : new DMVFile[0];
            if (bSekvencerMod)
            {
                // The sequences of the sequence list shown play in turn on the configuration's
                // channels, from the first; an empty list leaves the Preview out of sequencer mode.
                foreach (DisplejObjekat dobj in tabControlSekvencer.TabPages[tabControlSekvencer.SelectedIndex].Controls[0].Controls.OfType<DisplejObjekat>())
                    preview.listaSekvencerParametara.Add(dobj.Sep);
                if (preview.listaSekvencerParametara.Count > 0)
                {
                    preview.bSekvencerMod = true;
                    PripremiSekvencer(preview, preview.listaSekvencerParametara[0]);
                }
            }
            OsveziListu();
            preview.Show();
        }

        /// <summary>
        /// Fills the simulator's element list from the panels of the list shown in the timeline.
        /// A text panel takes its background from the library pictures; wipes and animations
        /// without a file are left out.
        /// </summary>
        public void OsveziListu()
        {
            if (preview == null || preview.IsDisposed) return;
            preview.elementiliste.Clear();
            if (tabControlTimeline.SelectedIndex >= 0)
            {
                List<DMVFile> slike = getAllPictureFiles();
                foreach (DisplejObjekat dobj in tabControlTimeline.TabPages[tabControlTimeline.SelectedIndex].Controls[0].Controls.OfType<DisplejObjekat>())
                {
                    string tip = dobj.TipElementa;
                    if (tip != "Slika" && tip != "Animacija" && tip != "Prelaz" && tip != "Tekst") continue;
                    if ((tip == "Animacija" || tip == "Prelaz" || tip == "Slika") && string.IsNullOrEmpty(dobj.MediaFile)) continue;

                    ElementiListe el = new ElementiListe();
                    el.Tipelementa = tip;
                    el.Path = dobj.MediaFile;
                    el.IndeksMedija = dobj.IndeksMedija;
                    el.BrFrejmova = dobj.BrFrejmova;
                    // In frames per second, from the rate list index: a rolling text's is RollingSpeed.
                    el.Framerate = FrejmovaUSekundi(tip == "Tekst" ? dobj.RollingSpeed : dobj.FrameRate);
                    el.Freeze = dobj.Freeze;
                    el.Loop = dobj.Loop;
                    el.Loopafterwipe = dobj.LoopAfterWipe;
                    el.Text = dobj.Text;
                    el.FontIndex = dobj.FontIndex;
                    el.Zoom = dobj.Zoom;
                    el.Xpoz = dobj.Xpoz;
                    el.Ypoz = dobj.Ypoz;
                    el.Blinking = dobj.Blinking;
                    el.RollingText = dobj.RollingText;
                    el.RollingType = dobj.RollingType;
                    el.RollingSpeed = dobj.RollingSpeed;
                    el.SirinaTeksta = dobj.SirinaTeksta;
                    el.Textobjects = new List<ElementiListe.TextObject>();

                    if (tip == "Slika")
                    {
                        el.Slika = SlikaNaDispleju(DMVFile.isLegacyFileType(dobj.FileType) ? SlikaKon(dobj.MediaFile) : SlikaKon_v2(dobj.MediaFile, dobj.FileType));
                    }
                    else if (tip == "Tekst")
                    {
                        int iPozadina = getBackgroundIndex(slike, dobj);
                        if (iPozadina >= 0 && iPozadina < slike.Count)
                        {
                            DMVFile pozadina = slike[iPozadina];
                            el.Slika = SlikaNaDispleju(DMVFile.isLegacyFileType(pozadina.FileType) ? SlikaKon(pozadina.Path) : SlikaKon_v2(pozadina.Path, pozadina.FileType));
                        }
                        else
                            el.IndeksMedija = -1;
                        foreach (DisplejObjekat.TextObject t in dobj.Textobjects)
                        {
                            ElementiListe.TextObject o = new ElementiListe.TextObject();
                            o.Tip = t.Tip;
                            o.Text = t.Text;
                            o.Xpoz = t.Xpoz;
                            o.XpozTrenutni = t.Xpoz;
                            o.Ypoz = t.Ypoz;
                            o.YpozTrenutni = t.Ypoz;
                            o.Zoom = t.Zoom;
                            o.RollingText = t.RollingText;
                            o.RollingSpeed = t.RollingSpeed;
                            o.RollingType = t.RollingType;
                            o.Blinking = t.Blinking;
                            o.SirinaTeksta = t.SirinaTeksta;
                            o.VisinaTeksta = t.VisinaTeksta;
                            o.FontIndex = t.FontIndex;
                            o.Intenzitet = t.Intenzitet;
                            if (t.BojaObjekta != null) o.BojaObjekta = t.BojaObjekta;
                            el.Textobjects.Add(o);
                        }
                    }
                    preview.elementiliste.Add(el);
                }
            }
            preview.iBrojEL = preview.elementiliste.Count;
        }

        /// <summary>
        /// A library picture as the display shows it: a 24-bit bitmap of the display's size with
        /// the picture at its top left, black where the picture does not reach. The simulator and
        /// the text properties read pictures as display-sized 24-bit BMPs.
        /// </summary>
        public Bitmap SlikaNaDispleju(Image slika)
        {
            Bitmap b = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
            using (Graphics gr = Graphics.FromImage(b))
            {
                gr.DrawImageUnscaled(slika, 0, 0);
            }
            return b;
        }
        #endregion

        /// <summary>
        /// Shows the files of one library folder in the panel editor, under the media buttons. A
        /// double click puts the file on the timeline.
        /// </summary>
        private void loadFilesPanelEditor(string path, int type)
        {
            FlowLayoutPanel fl = panel17.Controls.OfType<FlowLayoutPanel>().FirstOrDefault(c => c.Name == "flPanelEditorFiles");
            if (fl == null)
            {
                fl = new FlowLayoutPanel();
                fl.Name = "flPanelEditorFiles";
                fl.Dock = DockStyle.Fill;
                fl.AutoScroll = true;
                panel17.Controls.Add(fl);
                fl.BringToFront();
            }
            while (fl.Controls.Count > 0)
                fl.Controls[0].Dispose();
            foreach (DMVFile file in getFiles(path, type))
            {
                file.WasDoubleClicked += file_WasDoubleClicked;
                fl.Controls.Add(file);
            }
        }

        /// <summary>
        /// Colour of one pixel (the same layout as TRS_Boje.Boja).
        /// </summary>
        private struct boja
        {
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// Animated cursors (.ani) loaded from a file.
        /// </summary>
        private static class AdvancedCursors
        {
            [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "LoadCursorFromFileW")]
            private static extern IntPtr LoadCursorFromFile(string fileName);

            /// <summary>
            /// The cursor in the file; the wait cursor when the file is missing or cannot be loaded.
            /// </summary>
            public static Cursor Create(string fileName)
            {
                if (!File.Exists(fileName)) return Cursors.WaitCursor;
                try
                {
                    IntPtr handle = LoadCursorFromFile(fileName);
                    if (handle != IntPtr.Zero) return new Cursor(handle);
                }
                catch (Exception) { }
                return Cursors.WaitCursor;
            }
        }

        #region Library items (LibraryObjekat)
        /// <summary>
        /// Shows which library item a library drag is over; the item entered before loses the
        /// mark unless it is selected.
        /// </summary>
        private void sil_DragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)"))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.Move;
            LibraryObjekat lo = sender as LibraryObjekat ?? (LibraryObjekat)((Control)sender).Parent;
            if (LOPredhodniDragEnter != null && LOPredhodniDragEnter != lo && !DisplejObjekatPostojiuCopyBaferu(LOPredhodniDragEnter))
            {
                LOPredhodniDragEnter.Labela.BackColor = Color.White;
                LOPredhodniDragEnter.Labela.ForeColor = Color.Black;
                LOPredhodniDragEnter.Invalidate();
            }
            lo.Labela.BackColor = SystemColors.Highlight;
            lo.Labela.ForeColor = Color.White;
            LOPredhodniDragEnter = lo;
        }
        #endregion

        #region Timeline objects
        private void displejobjekat_GotFocus(object sender, EventArgs e)
        {
            bLibraryFocus = false;
            bTimelineFocus = true;
        }

        /// <summary>
        /// Keys typed on a timeline object go to the form's own key handling.
        /// </summary>
        private void displejobjekat_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }
        #endregion

        /// <summary>
        /// Keeps the brightness the display confirmed in the device parameter that the EXCNT
        /// command sets, "Fixed brightness".
        /// </summary>
        public void updateCurrBrightnessParam(int brightness)
        {
            if (deviceParameters == null) return;
            Parametar_v2 par = deviceParameters.ParamList.Find(x => x.Name == "Fixed brightness");
            if (par != null)
                par.ParamValue = brightness.ToString();
        }

        /// <summary>
        /// Rows of a formatted Excel table, from row startRow on, keyed by column startColumn.
        /// </summary>
        private List<string[]> readTableRowsFromFormatedExcel(string fileName, int startRow, string startColumn)
        {
            return DeviceTable.readTableRowsFromFormatedExcel(fileName, startRow, startColumn);
        }

        /// <summary>
        /// GIF frames of the display size to raw frame data; drawing a frame at its own size
        /// copies it unchanged.
        /// </summary>
        public void ConverttoRawData(FileStream inStream, FileStream outStream, int width, int height)
        {
            ResizeConverttoRawData(inStream, outStream, width, height);
        }

        /// <summary>
        /// Black and white copy of a picture: a pixel with any channel above 127 becomes white,
        /// every other pixel black.
        /// </summary>
        private Bitmap KonvertujuCrnoBelo(Bitmap bitmap)
        {
            Bitmap bw = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    bw.SetPixel(x, y, (c.R > 127 || c.G > 127 || c.B > 127) ? Color.White : Color.Black);
                }
            }
            return bw;
        }
    }
}
