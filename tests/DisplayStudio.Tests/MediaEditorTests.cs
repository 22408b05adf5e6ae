/*
 * Tests the media editor by driving it through the main window's and the editor's private
 * handlers, reached by reflection through the Start helpers, and then checking what reaches the
 * disk. Each test builds a main form, adds generated bitmaps or GIFs to a library folder with
 * addFiles, and opens the editor modally through InEditor. Inside the editor's modal loop, the
 * work callback runs the user's steps, and a text function answers the name and file dialogs.
 * After the editor closes, the test checks the written .tNNN file through its header bytes,
 * order.txt lines, or pixels decoded by generateFileImage. The form is disposed in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// The media editor as a user works in it: opened from the menus and the library tile, on
    /// pictures and an animation of the library, writing the library's .tNNN files and order.txt.
    /// </summary>
    public class MediaEditorTests
    {
        /// <summary>A black 1-bit picture of w x h with the given pixels lit.</summary>
        internal static string Bmp(string name, int w, int h, params Point[] lit)
        {
            // The base name passes through to the library: a file made as "small" shows in the
            // editor as "small" and is written as small.t005.
            string path = Start.Temp(name + ".bmp");
            using (Bitmap b = new Bitmap(w, h))
            {
                // A new Bitmap starts fully transparent, so clearing it to black makes every unlit
                // pixel opaque black and leaves only black and white in the picture.
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
                // SetPixel throws for a point outside w x h, so every lit point must lie inside
                // the picture.
                foreach (Point p in lit) b.SetPixel(p.X, p.Y, Color.White);
                b.Save(path, ImageFormat.Bmp);
            }
            return path;
        }

        /// <summary>An animation of three w x h frames; frame i has column i lit.</summary>
        static string[] Order(DMVFolder folder)
        {
            // Reads order.txt one entry per line, so assertions compare the exact sequence of file
            // names, for example { "a.t005", "b.t005", "c.t005" }.
            return File.ReadAllLines(Path.Combine(folder.Path, "order.txt"));
        }

        /// <summary>
        /// Runs open, which shows the media editor modally; work then runs in the editor as a user
        /// would, and the editor is closed. The name dialog gets text and OK, a file dialog gets
        /// text as its file name and Open or Save; other modal windows are closed.
        /// </summary>
        internal static void InEditor(Action open, Action<MediaEditor> work, Func<string> text = null)
        {
            // The callback is called for each window Answering sees while open runs, and Answering
            // returns strings describing what was shown. The check at the end looks there for the
            // editor.
            List<string> shown = Start.Answering(open, top =>
            {
                // The exact-type test skips classes derived from ComboBox, and the DropDown style
                // selects an editable name box. This lookup runs for every window but is used only
                // by the last branch.
                ComboBox fileName = Start.AllControls(top).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                // Because work runs from inside the callback, it executes while the editor is
                // still open as a modal window.
                if (top is MediaEditor editor)
                    work(editor);
                else if (top is SaveAsNewRenameDialog dialog && text != null)
                {
                    // text() is read anew each time a dialog appears, so a test can change the
                    // value between menu calls: the library test sets "c" and then "d".
                    dialog.tbImeElementa.Text = text();
                    Start.Call(dialog, "btnOK_Click", dialog, EventArgs.Empty);
                }
                else if (fileName != null && text != null)
                {
                    // Any other window with an editable combo is treated as a file dialog, so the
                    // current text becomes the file name.
                    fileName.Text = text();
                    // Ampersands are stripped so mnemonic captions such as "&Save" still match.
                    // First throws if the window has neither an Open nor a Save button.
                    Start.AllControls(top).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
                }
            });
            Assert.True(shown.Any(s => s.StartsWith("MediaEditor: ")), "the media editor was not shown");
        }

        /// <summary>The pen (or the fill) at column x, row y of the drawing grid.</summary>
        static void Click(MediaEditor editor, int x, int y)
        {
            // Turns a grid cell into a panel point at the cell's centre: origin + x * cell + cell
            // / 2. With cell 6, origin (10, 4) and cell (20, 8), that gives (133, 55).
            int cell = Start.Get<int>(editor, "iRazmak");
            int x0 = Start.Get<int>(editor, "iPocetnaX"), y0 = Start.Get<int>(editor, "iPocetnaY");
            // Only the press handler is called, so this simulates a single click with no drag or
            // release.
            Start.Call(editor, "panelCrtanje_MouseDown", editor, new MouseEventArgs(MouseButtons.Left, 1, x0 + x * cell + cell / 2, y0 + y * cell + cell / 2, 0));
        }

        static void Save(MediaEditor editor)
        {
            // The file on disk changes only when this handler runs, which is why each test saves
            // before reading the file.
            Start.Call(editor, "saveMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
        }

        static bool Lit(string t005, int x, int y)
        {
            // Decodes the saved file as a picture; any pixel that is not black counts as lit.
            using (Bitmap b = (Bitmap)DMVFile.generateFileImage(t005, DMVFile.FILETYPE_1C_PICTURE))
                return b.GetPixel(x, y).ToArgb() != Color.Black.ToArgb();
        }

        [Fact]
        public void ProjectMenuOpensPicturesAtTheirOwnSizeAndSavesThem()
        {
            MainForm form = Start.MainForm();
            try
            {
                // No folder is opened and no file selected: the editor opens on the first medium.
                DMVFolder pictures = Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE);
                // Adds two pictures to the folder: a 32x16 with (1, 1) lit, and a blank 128x16.
                Start.Call(form, "addFiles", new[] { Bmp("small", 32, 16, new Point(1, 1)), Bmp("wide", 128, 16) }, pictures);
                string t005 = Path.Combine(pictures.Path, "small.t005");
                // The display is 96 wide, so one picture is narrower and the other wider than it.
                // The width checks below show the editor keeps each picture's own width.
                Assert.Equal(96, Start.Get<int>(form, "iSirinaDispleja"));

                InEditor(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), editor =>
                {
                    Assert.Equal("small", editor.tsMediaElements.Text);
                    // the grid drawn has the picture's 32 columns
                    Assert.Equal(32 * Start.Get<int>(editor, "iRazmak"), Start.Get<Bitmap>(editor, "bmpSlika").Width);
                    Start.Get<RadioButton>(editor, "rbCrtaj").Checked = true;
                    // Draws one cell at column 20, row 8 with the pen.
                    Click(editor, 20, 8);
                    Save(editor);
                    // and one wider than the display
                    editor.tsMediaElements.SelectedIndex = 1;
                    // Switching to the second element redraws the grid at 128 cells, not clipped
                    // to the 96-wide display.
                    Assert.Equal(128 * Start.Get<int>(editor, "iRazmak"), Start.Get<Bitmap>(editor, "bmpSlika").Width);
                });

                // Checks the first three bytes: 5, matching the .t005 extension; the width as 32 /
                // 8 = 4; and the height, 16.
                Assert.Equal(new byte[] { 5, 32 / 8, 16 }, File.ReadAllBytes(t005).Take(3).ToArray());
                // The original pixel is kept, the drawn one is added, and its neighbour at column
                // 21 stays dark, so the click lit exactly one cell.
                Assert.True(Lit(t005, 1, 1));
                Assert.True(Lit(t005, 20, 8));
                Assert.False(Lit(t005, 21, 8));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void LibraryMenuSavesTheSelectedPictureAsNewRenamesAndDeletesInTheLibrary()
        {
            MainForm form = Start.MainForm();
            // Declared outside try so that finally can delete the copied cache file even when an
            // assertion fails.
            string cached = null;
            try
            {
                DMVFolder pictures = Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE);
                // Only b has a lit pixel, at (5, 5), so copies of b can be told apart from a.
                Start.Call(form, "addFiles", new[] { Bmp("a", 96, 16), Bmp("b", 96, 16, new Point(5, 5)) }, pictures);
                // b is put on the main list (its properties window closed)
                DMVFile b = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single(f => f.FileName == "b");
                // ClosingDialogs closes the properties window that adding to the list opens.
                Start.ClosingDialogs(() => Start.Call(form, "DodajDMVFileuTimeline", b));
                // and picked on the Library tab, which shows the library cache's pictures
                cached = Path.Combine(Start.Get<string>(form, "sPutanja").Replace('\\', '/'), "Images", "b.bmp");
                // Overwrite is set so that a copy left behind by an earlier run does not make
                // File.Copy throw.
                File.Copy(b.Path, cached, true);
                // Reloads the library and fills its list so that a tile for b exists before it is
                // clicked.
                Start.Call(form, "UcitajBiblioteku");
                Start.Call(form, "UbaciSlikeuListu");
                // Single throws unless exactly one tile is labelled b.
                LibraryObjekat item = form.flpLibrary.Controls.OfType<LibraryObjekat>().Single(l => l.Labela.Text == "b");
                Start.Call(form, "sil_MouseClick", item, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                // Re-reads the first timeline tab on each call, so each assertion sees the list as
                // it is after the latest action.
                Func<DisplejObjekat[]> onList = () => form.tabControlTimeline.TabPages[0].Controls[0].Controls.OfType<DisplejObjekat>().ToArray();
                // The text function passed to InEditor returns this variable, so each name dialog
                // gets the value set just before its menu call.
                string name = null;

                InEditor(() => Start.Call(form, "tsmEditMedia_Click", form, EventArgs.Empty), editor =>
                {
                    Assert.Equal("b", editor.tsMediaElements.Text);
                    name = "c";
                    // Save as new appends c at the end of order.txt, and the check below shows c
                    // holds b's content (the pixel at 5, 5).
                    Start.Call(editor, "saveMediaAsNewToolStripMenuItem_Click", editor, EventArgs.Empty);
                    Assert.Equal(new[] { "a.t005", "b.t005", "c.t005" }, Order(pictures));
                    Assert.True(Lit(Path.Combine(pictures.Path, "c.t005"), 5, 5));

                    name = "d";
                    // Renaming keeps the element's place: d replaces b on the second line, and
                    // b.t005 is removed.
                    Start.Call(editor, "renameCurrentMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                    Assert.Equal(new[] { "a.t005", "d.t005", "c.t005" }, Order(pictures));
                    Assert.False(File.Exists(Path.Combine(pictures.Path, "b.t005")));
                    // the name the device reads, in the FAT, and the list object showing the file
                    Assert.Equal((byte)'d', File.ReadAllBytes(Path.Combine(pictures.Path, "d.t005"))[8]);
                    // Byte 9 is zero right after the one-letter name stored at byte 8.
                    Assert.Equal(0, File.ReadAllBytes(Path.Combine(pictures.Path, "d.t005"))[9]);
                    // The object on the list now points at the renamed file, not at b.t005.
                    Assert.Equal("d.t005", Path.GetFileName(onList().Single().MediaFile));

                    // Deleting removes the line from order.txt, the file, and the object on the
                    // list.
                    Start.Call(editor, "deleteCurrentMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                    Assert.Equal(new[] { "a.t005", "c.t005" }, Order(pictures));
                    Assert.False(File.Exists(Path.Combine(pictures.Path, "d.t005")));
                    Assert.Empty(onList());
                    // c moved up a line: deleting it takes that line
                    editor.tsMediaElements.SelectedIndex = 1;
                    Start.Call(editor, "deleteCurrentMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                    Assert.Equal(new[] { "a.t005" }, Order(pictures));
                    // The editor's element list is updated as well, leaving only a.
                    Assert.Equal(new[] { "a" }, editor.tsMediaElements.Items.Cast<string>());
                }, () => name);
            }
            finally
            {
                form.Dispose();
                // The copied cache file lies outside the test folder, so it is removed here after
                // the form is disposed.
                if (cached != null) File.Delete(cached);
            }
        }

        [Fact]
        public void ImportPutsGifsAndBmpsIntoTheLibraryAndExportWritesTheFramesShown()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFolder animations = Start.Folder(form, DMVFile.FILETYPE_1C_ANIMATION);
                // The animation has three 96x16 frames.
                Start.Call(form, "addFiles", new[] { Start.Gif("first", 96, 16, 3) }, animations);
                DMVFile tile = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single();
                // Returned to every file dialog, so setting it before each menu call selects that
                // call's input or output path.
                string file = null;
                string gif = Start.Temp("out.gif"), avi = Start.Temp("out.avi");

                // "Edit Media" on the animation's tile
                InEditor(() => Start.Call(tile, "tsmEditMedia_Click", tile, EventArgs.Empty), editor =>
                {
                    file = Start.Gif("second", 96, 16, 3);
                    Start.Call(editor, "importMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                    // The import is appended after the existing animation, and the editor switches
                    // to it.
                    Assert.Equal(new[] { "first.t007", "second.t007" }, Order(animations));
                    Assert.Equal("second", editor.tsMediaElements.Text);

                    // Exports the shown animation twice, to a .gif and then to an .avi path. Both
                    // files are checked after the editor closes.
                    file = gif;
                    Start.Call(editor, "exportMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                    file = avi;
                    Start.Call(editor, "exportMediaToolStripMenuItem_Click", editor, EventArgs.Empty);

                    // with no picture yet, into the first picture folder, which keeps its size
                    editor.tsMediaType.SelectedIndex = 2;
                    file = Bmp("b", 32, 16);
                    Start.Call(editor, "importMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                    // The imported bitmap is the only entry in the fixed picture folder, as
                    // b.t001.
                    Assert.Equal(new[] { "b.t001" }, Order(Start.Folder(form, DMVFile.FILETYPE_1C_FIXED_PICTURE)));
                    Assert.Equal("b", editor.tsMediaElements.Text);
                    // The editor's width becomes the picture's 32, not the display's 96.
                    Assert.Equal(32, Start.Get<int>(editor, "iSirinaDispleja"));
                }, () => file);

                using (Image exported = Image.FromFile(gif))
                {
                    // The GIF keeps all three frames. In frame index 2, column 2 is lit at row 7
                    // and column 1 is dark.
                    Assert.Equal(3, exported.GetFrameCount(FrameDimension.Time));
                    exported.SelectActiveFrame(FrameDimension.Time, 2);
                    Assert.NotEqual(Color.Black.ToArgb(), ((Bitmap)exported).GetPixel(2, 7).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), ((Bitmap)exported).GetPixel(1, 7).ToArgb());
                }
                AviFile.AviManager manager = new AviFile.AviManager(avi, true);
                // The AVI's video stream also has three frames; the manager is closed before the
                // form is disposed.
                Assert.Equal(3, manager.GetVideoStream().CountFrames);
                manager.Close();
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void TextToolDrawsTheTextItRenders()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFolder pictures = Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE);
                Start.Call(form, "addFiles", new[] { Bmp("a", 96, 16) }, pictures);
                string t005 = Path.Combine(pictures.Path, "a.t005");

                InEditor(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), editor =>
                {
                    // Opens the text tool; its window is held in the editor's tsif field.
                    Start.Call(editor, "btnText_Click", editor, EventArgs.Empty);
                    TekstSaIzboromFonta text = Start.Get<TekstSaIzboromFonta>(editor, "tsif");
                    // A fixed 9-point sans-serif font, so the rendered glyph does not depend on
                    // the default font.
                    text.tbText.Font = new Font(FontFamily.GenericSansSerif, 9);
                    // a vertical bar: lit pixels in one or two columns only
                    text.tbText.Text = "|";
                    text.Close();
                    Save(editor);
                });

                // Collects each distinct column that has a lit pixel anywhere across the 96x16
                // picture.
                List<int> columns = new List<int>();
                using (Bitmap b = (Bitmap)DMVFile.generateFileImage(t005, DMVFile.FILETYPE_1C_PICTURE))
                    for (int x = 0; x < 96; x++)
                        for (int y = 0; y < 16; y++)
                            if (b.GetPixel(x, y).ToArgb() != Color.Black.ToArgb() && !columns.Contains(x)) columns.Add(x);
                Assert.NotEmpty(columns);
                // A bar passes when the lit columns span at most two adjacent columns: {47, 48}
                // passes, {40, 48} fails, and the message lists them.
                Assert.True(columns.Max() - columns.Min() <= 1, "lit columns " + string.Join(",", columns));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void FillUndoAndRedoChangeWhatIsSaved()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFolder pictures = Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE);
                Start.Call(form, "addFiles", new[] { Bmp("a", 32, 16) }, pictures);
                string t005 = Path.Combine(pictures.Path, "a.t005");
                // One result per save, so a single assertion at the end reports all three states
                // at once.
                List<bool> saved = new List<bool>();

                InEditor(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), editor =>
                {
                    Start.Get<RadioButton>(editor, "rbPopuni").Checked = true;
                    // Fills from cell (10, 10) of an all-black 32x16 picture, so the fill should
                    // reach every cell.
                    Click(editor, 10, 10);
                    Save(editor);
                    // The far corner (31, 15) being lit shows the fill spread over the whole
                    // picture.
                    saved.Add(Lit(t005, 31, 15));
                    // Undo clears the fill, so the corner saves dark. Redo brings it back, checked
                    // at the opposite corner (0, 0).
                    Start.Call(editor, "btnUndo_Click", editor, EventArgs.Empty);
                    Save(editor);
                    saved.Add(Lit(t005, 31, 15));
                    Start.Call(editor, "btnRedo_Click", editor, EventArgs.Empty);
                    Save(editor);
                    saved.Add(Lit(t005, 0, 0));
                });

                Assert.Equal(new[] { true, false, true }, saved);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void FramesAreAddedRemovedImportedAndPlayedAtTheRateShown()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFolder animations = Start.Folder(form, DMVFile.FILETYPE_1C_ANIMATION);
                Start.Call(form, "addFiles", new[] { Start.Gif("anim", 96, 16, 3) }, animations);
                // Adds a picture as well, so the editor has more than one media type to switch
                // between.
                Start.Call(form, "addFiles", new[] { Bmp("a", 96, 16) }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE));
                string t007 = Path.Combine(animations.Path, "anim.t007");
                // A frame with one pixel lit at (50, 7), returned to the import dialog.
                string frame = Bmp("frame", 96, 16, new Point(50, 7));
                List<int> frames = new List<int>();

                InEditor(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), editor =>
                {
                    editor.tsMediaType.SelectedIndex = 0;
                    Start.Call(editor, "btnDodajFrejm_Click", editor, EventArgs.Empty);
                    Save(editor);
                    // The expected values treat byte 2 as the frame count: 3 frames plus the one
                    // added gives 4.
                    frames.Add(File.ReadAllBytes(t007)[2]);
                    // the added frame is the selected one
                    Start.Call(editor, "btnOduzmiFrejm_Click", editor, EventArgs.Empty);
                    Save(editor);
                    frames.Add(File.ReadAllBytes(t007)[2]);
                    // a 1-bit picture imported as a frame after the first
                    Start.Call(editor, "importImageAsFrameToolStripMenuItem_Click", editor, EventArgs.Empty);
                    Save(editor);
                    frames.Add(File.ReadAllBytes(t007)[2]);
                    // Controls[1] is the frame right after the first, where the imported picture
                    // goes.
                    Start.Call(editor, "PrikaziFrejmPreview", editor.flpFrejmovi.Controls[1]);
                    // displaypixel is indexed row first, so [7, 50] is the imported lit point (50,
                    // 7); its first colour is white.
                    Assert.Equal(new byte[] { 255, 255, 255 }, Start.Get<DisplayPixel[,]>(editor, "displaypixel")[7, 50].Boje[0]);

                    Assert.Equal("30", editor.cmbFrameRate.Text);
                    Start.Call(editor, "rbPlay_Click", editor, EventArgs.Empty);
                    var frameShown = new HashSet<int>();
                    // Takes about 60 samples, 10 ms apart. At 30 frames a second, that spans
                    // enough ticks for all 4 frames to appear, so the distinct slider values
                    // should count 4.
                    for (int i = 0; i < 60; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                        frameShown.Add(Start.Get<TrackBar>(editor, "Slajder").Value);
                    }
                    frames.Add(frameShown.Count);
                    // the slider on the last frame, then a picture, which has one frame
                    Start.Call(editor, "rbStop_Click", editor, EventArgs.Empty);
                    // Value 3 is the last of four frames. Switching to the one-frame picture must
                    // then reset the slider to 0.
                    Start.Get<TrackBar>(editor, "Slajder").Value = 3;
                    Start.Call(editor, "Slajder_Scroll", editor, EventArgs.Empty);
                    editor.tsMediaType.SelectedIndex = 2;
                    Assert.Equal(0, Start.Get<TrackBar>(editor, "Slajder").Value);
                }, () => frame);

                // Expected frame counts: 4 after the add, 3 after the removal, 4 after the import,
                // and 4 distinct frames seen while playing.
                Assert.Equal(new[] { 4, 3, 4, 4 }, frames);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void PencilDragDrawsALine()
        {
            MainForm form = Start.MainForm();
            try
            {
                DMVFolder pictures = Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE);
                Start.Call(form, "addFiles", new[] { Bmp("a", 96, 16) }, pictures);
                string t005 = Path.Combine(pictures.Path, "a.t005");

                InEditor(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), editor =>
                {
                    Start.Get<RadioButton>(editor, "rbCrtaj").Checked = true;
                    int cell = Start.Get<int>(editor, "iRazmak");
                    // Converts a cell in row 8 into screen coordinates, because XTest moves the
                    // real pointer rather than sending events to the panel.
                    Func<int, Point> at = x => Start.Get<Panel>(editor, "panelCrtanje").PointToScreen(new Point(
                        Start.Get<int>(editor, "iPocetnaX") + x * cell + cell / 2, Start.Get<int>(editor, "iPocetnaY") + 8 * cell + cell / 2));
                    // the button held down from column 10 to 20 of row 8
                    ProjectFileTests.XTest.Move(at(10).X, at(10).Y);
                    ProjectFileTests.XTest.Button(true);
                    for (int x = 10; x <= 20; x++)
                    {
                        // Sleeping and pumping messages after each move lets the editor handle
                        // every step of the drag before the next one.
                        ProjectFileTests.XTest.Move(at(x).X, at(x).Y);
                        System.Threading.Thread.Sleep(50);
                        Application.DoEvents();
                    }
                    ProjectFileTests.XTest.Button(false);
                    Application.DoEvents();
                    Save(editor);
                });

                // Range(10, 11) covers columns 10 to 20 inclusive; every cell along the drag must
                // be lit.
                Assert.True(Enumerable.Range(10, 11).All(x => Lit(t005, x, 8)));
            }
            finally
            {
                // Releases the button again here so that a failure mid-drag does not leave the
                // real mouse button held down.
                ProjectFileTests.XTest.Button(false);
                form.Dispose();
            }
        }

        [Fact]
        public void AfterImportIntoATypeWithNoElementAFrameIsAddedAndTheToolbarSaves()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "addFiles", new[] { Bmp("a", 96, 16) }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE));
                // No animation exists yet, so the imported GIF is expected to create anim.t003 in
                // the fixed animation folder.
                string t003 = Path.Combine(Start.Folder(form, DMVFile.FILETYPE_1C_FIXED_ANIMATION).Path, "anim.t003");

                InEditor(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), editor =>
                {
                    editor.tsMediaType.SelectedIndex = 0;
                    Start.Call(editor, "importMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                    // Clicks the real toolbar buttons instead of calling handlers, so the buttons'
                    // event wiring is tested too.
                    Start.Get<Button>(editor, "btnDodajFrejm").PerformClick();
                    // The two-frame GIF plus the added frame gives the 3 checked in byte 2.
                    Start.Get<Button>(editor, "btnSave").PerformClick();
                }, () => Start.Gif("anim", 96, 16, 2));

                Assert.Equal(3, File.ReadAllBytes(t003)[2]);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void CancelAtTheSavePromptOfATypeSwitchKeepsTheTypeAndTheChanges()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "addFiles", new[] { Bmp("a", 96, 16) }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE));
                string t005 = Path.Combine(Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE).Path, "a.t005");

                InEditor(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), editor =>
                {
                    Start.Get<RadioButton>(editor, "rbCrtaj").Checked = true;
                    // The drawn cell leaves unsaved changes, so the type switch below raises the
                    // save prompt.
                    Click(editor, 5, 5);
                    // the save prompt is closed, which answers Cancel
                    editor.tsMediaType.SelectedIndex = 0;
                    // The index stays at 2, so the type switch was undone.
                    Assert.Equal(2, editor.tsMediaType.SelectedIndex);
                    Save(editor);
                });

                // Saving after the cancelled switch still writes the drawn cell, so the change
                // survived the prompt.
                Assert.True(Lit(t005, 5, 5));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ExportRightAfterSaveWritesWhatWasSaved()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "addFiles", new[] { Bmp("a", 96, 16) }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE));
                string bmp = Start.Temp("out.bmp");

                InEditor(() => Start.Call(form, "mediaEditorToolStripMenuItem_Click", form, EventArgs.Empty), editor =>
                {
                    Start.Get<RadioButton>(editor, "rbCrtaj").Checked = true;
                    // The cell is drawn and saved, then exported at once, with no other step in
                    // between.
                    Click(editor, 5, 5);
                    Save(editor);
                    Start.Call(editor, "exportMediaToolStripMenuItem_Click", editor, EventArgs.Empty);
                }, () => bmp);

                using (Bitmap b = new Bitmap(bmp))
                    Assert.NotEqual(Color.Black.ToArgb(), b.GetPixel(5, 5).ToArgb());
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
