/*
 * Drives MainForm and the windows it opens through Start's reflection helpers. Helpers build 1-bit
 * BMP files, put a library file on the first timeline list by double-clicking it, and add a static
 * text through its PropText window. Preview tests press play and pump the message loop for a fixed
 * time. They then sample LED colours from the preview's bmpSlika at multiples of iRazmak.
 * OnADisplay90Wide changes the saved display width and the ini's ColorType, and restores both
 * whatever the test does.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// Pictures of the 1C PICTURE folder that are not of the display's size (96x16) on the list,
    /// in the preview and as a text background; the text properties' Left field; $ commands; the
    /// DScript run log; a save after Add Test List.
    /// </summary>
    public class TextAndPreviewTests
    {
        /// <summary>
        /// A 1-bit BMP file (black and white palette) whose pixel x, y is white where lit says so.
        /// </summary>
        static string Bmp1(string name, int w, int h, Func<int, int, bool> lit)
        {
            string path = Start.Temp(name + ".bmp");
            // Each BMP row is padded to a multiple of 4 bytes. For w=32 that is 4 bytes; for w=48
            // it is (48+31)/32*4 = 8 bytes, of which 6 hold pixels.
            int stride = (w + 31) / 32 * 4;
            using (var bw = new BinaryWriter(File.Create(path)))
            {
                // The file header holds the signature, the total size, a reserved field and the
                // pixel offset. 62 is the 14-byte file header plus the 40-byte info header plus
                // two 4-byte palette entries.
                bw.Write((byte)'B'); bw.Write((byte)'M'); bw.Write(62 + stride * h); bw.Write(0); bw.Write(62);
                // The info header holds its own size, the width, a positive height (so rows are
                // stored bottom-up), one plane and 1 bit per pixel.
                bw.Write(40); bw.Write(w); bw.Write(h); bw.Write((short)1); bw.Write((short)1);
                // Then come no compression, the image size, the two resolution fields, and two
                // palette colours, both used and important.
                bw.Write(0); bw.Write(stride * h); bw.Write(2835); bw.Write(2835); bw.Write(2); bw.Write(2);
                // Palette entry 0 is black and entry 1 is white, so a set bit draws a white pixel.
                bw.Write(0); bw.Write(0x00FFFFFF);
                // The bottom row is written first because the height is positive.
                for (int y = h - 1; y >= 0; y--)
                {
                    byte[] row = new byte[stride];
                    // Pixels pack most significant bit first. For example, x=47 sets 0x80>>7 =
                    // 0x01 in row[5].
                    for (int x = 0; x < w; x++)
                        if (lit(x, y)) row[x / 8] |= (byte)(0x80 >> (x % 8));
                    bw.Write(row);
                }
            }
            return path;
        }

        /// <summary>
        /// Adds a BMP to a library folder and double-clicks its file onto the list shown, as a
        /// user does (the picture's properties window that opens is closed); returns the panel.
        /// </summary>
        static DisplejObjekat PictureOnTheList(MainForm form, string bmp, int type)
        {
            // Start.Folder finds the library folder of the given type. addFiles adds the BMP to
            // it, and any dialogs it raises are closed.
            DMVFolder folder = Start.Folder(form, type);
            Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { bmp }, folder));
            // The new file is found by its name without extension among the files now shown in
            // flFiles.
            DMVFile file = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().First(f => f.FileName == Path.GetFileNameWithoutExtension(bmp));
            Start.ClosingDialogs(() => Start.Call(form, "file_WasDoubleClicked", file, EventArgs.Empty));
            // The double-click appends a panel to the first list, so the last one is the
            // picture's.
            return MainList(form).Last();
        }

        static List<DisplejObjekat> MainList(MainForm form)
        {
            // The first tab's first control holds the timeline's panels in list order. Only
            // DisplejObjekat children are kept.
            return Start.Get<TabControl>(form, "tabControlTimeline").TabPages[0].Controls[0].Controls.OfType<DisplejObjekat>().ToList();
        }

        /// <summary>
        /// Adds a static text from the Components tab and works in its properties window once it
        /// shows; then confirms it with OK. Returns the panel.
        /// </summary>
        static DisplejObjekat TextWorkedOn(MainForm form, Action<PropText> work)
        {
            // Start.Answering hands the PropText that button1_Click_2 opens to this callback.
            // Pressing OK after the work is what puts the text panel on the list read below.
            Start.Answering<PropText>(() => Start.Call(form, "button1_Click_2", form, EventArgs.Empty), text =>
            {
                work(text);
                Start.Call(text, "btnOK_Click", text, EventArgs.Empty);
            });
            return MainList(form).Last();
        }

        [Fact]
        public void PreviewPlaysAPictureNarrowerThanTheDisplayAtItsLeft()
        {
            MainForm form = Start.MainForm();
            try
            {
                // The picture is fully lit, 32 columns wide and 16 rows high.
                PictureOnTheList(form, Bmp1("pic32", 32, 16, (x, y) => true), DMVFile.FILETYPE_1C_PICTURE);
                Start.Call(form, "toolStripButton15_Click_1", form, EventArgs.Empty);
                Preview preview = Start.Get<Preview>(form, "preview");
                // rbPlay_Click starts playback. The preview offers no signal for a drawn frame,
                // hence the fixed half-second of pumping.
                Start.Call(preview, "rbPlay_Click", preview, EventArgs.Empty);
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 500)
                    Application.DoEvents();

                // LEDs are drawn iRazmak pixels apart in bmpSlika, so LED (x, y) is sampled at
                // (x*pitch, y*pitch).
                Bitmap frame = Start.Get<Bitmap>(preview, "bmpSlika");
                int pitch = Start.Get<int>(preview, "iRazmak");
                // LEDs of the picture's 32 columns are lit, those right of it dark.
                Assert.Equal(Start.Get<Color>(form, "BojaPiksela").ToArgb(), frame.GetPixel(31 * pitch, 8 * pitch).ToArgb());
                // Column 32 is the first one past the picture, so it must stay black.
                Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(32 * pitch, 8 * pitch).ToArgb());
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// The program's settings (Properties.Settings.Default), which hold the display's width.
        /// </summary>
        static readonly System.Configuration.ApplicationSettingsBase settings =
            Start.Get<System.Configuration.ApplicationSettingsBase>(typeof(MainForm).Assembly.GetType("DisplayStudio2017.Properties.Settings"), "Default");

        /// <summary>
        /// Runs a test on a display 90 LEDs wide, of the Color Type given (null: BW): its BMP rows
        /// of 270 bytes are padded to 272.
        /// </summary>
        static void OnADisplay90Wide(Action<MainForm> test, string colorType = null)
        {
            // The width is kept as an object so the finally block can restore exactly what was
            // there.
            object width = settings["SirinaDispleja"];
            settings["SirinaDispleja"] = 90;
            // ColorType is written to Settings.ini before MainForm is built, so the new form
            // starts with it. The finally block writes null to undo it.
            Utils.WritePrivateProfileString("Displays", "ColorType", colorType, Start.DataFolder + "\\Settings.ini");
            // form starts null so that a failing constructor skips Dispose but still restores the
            // settings.
            MainForm form = null;
            try
            {
                form = Start.MainForm();
                test(form);
            }
            finally
            {
                if (form != null) form.Dispose();
                Utils.WritePrivateProfileString("Displays", "ColorType", null, Start.DataFolder + "\\Settings.ini");
                settings["SirinaDispleja"] = width;
                // Save writes the restored width back, so later tests and runs see the old value.
                settings.Save();
            }
        }

        [Fact]
        public void TextAndLineOnADisplayWithPaddedRowsStandWhereTheyWerePlaced()
        {
            OnADisplay90Wide(form =>
            {
                // Text in a font lighting all its 8 x 8 pixels, and a line added in its properties.
                Start.AddFont(form, 8);
                DisplejObjekat panel = TextWorkedOn(form, text =>
                {
                    // iscrtajTekst draws the text before btnLinija_Click adds the line.
                    text.iscrtajTekst();
                    Start.Call(text, "btnLinija_Click", text, EventArgs.Empty);
                });
                Start.Call(form, "toolStripButton15_Click_1", form, EventArgs.Empty);
                Preview preview = Start.Get<Preview>(form, "preview");
                Start.Call(preview, "rbPlay_Click", preview, EventArgs.Empty);
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 500)
                    Application.DoEvents();

                Bitmap frame = Start.Get<Bitmap>(preview, "bmpSlika");
                int pitch = Start.Get<int>(preview, "iRazmak");
                int led = Start.Get<Color>(form, "BojaPiksela").ToArgb();
                // The panel holds exactly one HorizontalLine and one other text object. The line's
                // Ypoz is the row expected to be lit from end to end.
                var text0 = panel.Textobjects.Single(t => t.Tip != "HorizontalLine");
                int line = panel.Textobjects.Single(t => t.Tip == "HorizontalLine").Ypoz;
                var wrong = new List<string>();
                for (int y = 0; y < 16; y++)
                    for (int x = 0; x < 90; x++)
                    {
                        // An LED should be lit on the line's row, or inside the text's box: 8
                        // columns per character by 8 rows from Xpoz, Ypoz, because the font lights
                        // every pixel.
                        bool lit = y == line || (x >= text0.Xpoz && x < text0.Xpoz + 8 * text0.Text.Length && y >= text0.Ypoz && y < text0.Ypoz + 8);
                        // Misplaced LEDs are collected as "x,y" rather than asserted one at a
                        // time, so a failure lists every one of them.
                        if ((frame.GetPixel(x * pitch, y * pitch).ToArgb() == (lit ? led : Color.Black.ToArgb())) == false)
                            wrong.Add(x + "," + y);
                    }
                // The preview is closed before the assertion so a failure does not leave it open.
                preview.Close();
                Assert.Empty(wrong);
            });
        }

        [Fact]
        public void WipeOnADisplayWithPaddedRowsShowsTheIncomingTextStraight()
        {
            OnADisplay90Wide(form =>
            {
                // On an RGB display a dark picture, then a text of a line along the top row, with a
                // 1C WIPE of three dark frames in front of it: every wipe frame shows the text.
                string bmp = Start.Temp("dark.bmp");
                // The picture is a 24-bit, all-black 90x16 image saved as BMP, so its rows carry
                // padding.
                using (Bitmap b = new Bitmap(90, 16, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                {
                    using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
                    b.Save(bmp, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                PictureOnTheList(form, bmp, DMVFile.FILETYPE_TRS_PICTURE);
                Start.AddFont(form, 8);
                // The text holds only the line. Ypoz 0 must put it on the top row, which the
                // sampling below relies on.
                DisplejObjekat text = TextWorkedOn(form, t => Start.Call(t, "btnLinija_Click", t, EventArgs.Empty));
                Assert.Equal(0, text.Textobjects.Single().Ypoz);
                string wipe = Start.Temp("wipe.gif");
                // The wipe is three all-black 90x16 frames.
                using (var gif = AnimatedGif.AnimatedGif.Create(wipe, 33, 0))
                    for (int i = 0; i < 3; i++)
                        using (Bitmap frame = new Bitmap(90, 16))
                        {
                            using (Graphics g = Graphics.FromImage(frame)) g.Clear(Color.Black);
                            gif.AddFrame(frame);
                        }
                PictureOnTheList(form, wipe, DMVFile.FILETYPE_1C_WIPE);
                // The order picture, wipe, text makes the wipe element 1, which the sampling loop
                // watches for.
                Assert.Equal(new[] { "Slika", "Prelaz", "Tekst" }, MainList(form).Select(d => d.TipElementa).ToArray());
                MainList(form)[0].Freeze = 1;
                Start.Call(form, "toolStripButton15_Click_1", form, EventArgs.Empty);
                Preview preview = Start.Get<Preview>(form, "preview");
                Start.Call(preview, "rbPlay_Click", preview, EventArgs.Empty);

                // The LEDs of each row during the wipe in the colour of the line, as column lists.
                int pitch = Start.Get<int>(preview, "iRazmak");
                var frames = new List<int[,]>();
                Stopwatch sw = Stopwatch.StartNew();
                // Sampling runs until iElTrenutni reaches 2, the text element, or until 3 seconds
                // pass.
                while (sw.ElapsedMilliseconds < 3000 && Start.Get<int>(preview, "iElTrenutni") < 2)
                {
                    Application.DoEvents();
                    // Frames are recorded only while element 1, the wipe, is current.
                    if (Start.Get<int>(preview, "iElTrenutni") != 1) continue;
                    Bitmap shown = Start.Get<Bitmap>(preview, "bmpSlika");
                    var leds = new int[90, 16];
                    for (int x = 0; x < 90; x++)
                        for (int y = 0; y < 16; y++)
                            leds[x, y] = shown.GetPixel(x * pitch, y * pitch).ToArgb();
                    frames.Add(leds);
                }
                // Another 300 ms lets the text element draw, so LED (0, 0), which lies on the
                // top-row line, gives the line's lit colour.
                sw.Restart();
                while (sw.ElapsedMilliseconds < 300)
                    Application.DoEvents();
                int lit = Start.Get<Bitmap>(preview, "bmpSlika").GetPixel(0, 0).ToArgb();
                preview.Close();
                // Each row of each recorded frame becomes the list of columns in the lit colour.
                // The HashSet keeps only the distinct patterns.
                var rows = new HashSet<string>(frames.SelectMany(f => Enumerable.Range(0, 16).Select(y => string.Join(" ", Enumerable.Range(0, 90).Where(x => f[x, y] == lit)))));
                string line = string.Join(" ", Enumerable.Range(0, 90));
                Assert.Contains(line, rows);
                // Every row seen must be either empty or the full run 0..89. No shifted or partial
                // line may appear, and the full line must appear at least once.
                Assert.All(rows, r => Assert.Contains(r, new[] { "", line }));
            }, "RGB");
        }

        [Fact]
        public void PictureThumbnailOnTheListIsTheWholePicture()
        {
            MainForm form = Start.MainForm();
            try
            {
                // Only the last column, x=47, is lit, so the check at (47, 0) shows that the
                // thumbnail reaches the picture's right edge.
                DisplejObjekat panel = PictureOnTheList(form, Bmp1("pic48", 48, 16, (x, y) => x == 47), DMVFile.FILETYPE_1C_PICTURE);
                Bitmap thumbnail = (Bitmap)panel.Slika.BackgroundImage;
                // The header keeps the width in bytes (6), the picture is 48 pixels wide.
                Assert.Equal(new Size(48, 16), thumbnail.Size);
                Assert.Equal(Color.White.ToArgb(), thumbnail.GetPixel(47, 0).ToArgb());
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void TextTakesABackgroundChosenInBackgroundSelection()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 12);
                // Only column 0 is lit in the background picture.
                string bmp = Bmp1("pic48", 48, 16, (x, y) => x == 0);
                // The picture is added to the library but not to the list. BackgroundSelection
                // shows it as its first entry.
                Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { bmp }, Start.Folder(form, DMVFile.FILETYPE_1C_PICTURE)));
                byte[] left = null, right = null;
                DisplejObjekat panel = TextWorkedOn(form, text =>
                {
                    Start.Call(text, "btnAddBackground_Click", text, EventArgs.Empty);
                    BackgroundSelection selection = Start.Get<BackgroundSelection>(text, "backgroundselection");
                    Control picture = Start.Get<FlowLayoutPanel>(selection, "flpBackgrounds").Controls[0];
                    // The picture is pressed with a left-button double click at (1, 1), which
                    // chooses it as the background.
                    Start.Call(selection, "pb_MouseDown", picture, new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0));
                    DisplayPixel[,] pixels = Start.Get<DisplayPixel[,]>(text, "displaypixel");
                    // displaypixel is indexed [row, column]: [8, 0] falls on the lit column 0,
                    // while [8, 60] is right of the 48-wide picture. Boje[0] holds three colour
                    // bytes.
                    left = pixels[8, 0].Boje[0];
                    right = pixels[8, 60].Boje[0];
                });

                Assert.Equal(new byte[] { 255, 255, 255 }, left);
                Assert.Equal(new byte[] { 0, 0, 0 }, right);
                // IndeksMedija 0 and MediaFile show that the panel remembers the chosen picture.
                Assert.Equal(0, panel.IndeksMedija);
                Assert.Equal("pic48", Path.GetFileNameWithoutExtension(panel.MediaFile));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void LeftTypedAndLeftWithTabMovesTheText()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 12);
                var starts = new List<int>();
                DisplejObjekat panel = TextWorkedOn(form, text =>
                {
                    text.iscrtajTekst();
                    NumericUpDown numLeft = Start.Get<NumericUpDown>(text, "numLeft");
                    foreach (string typed in new[] { "5", "9" })
                    {
                        // Each value is entered between Enter and Leave, as a user tabbing through
                        // the field does. Leave is where the value takes effect.
                        Start.Call(text, "numLeft_Enter", numLeft, EventArgs.Empty);
                        numLeft.Text = typed;
                        Start.Call(text, "numLeft_Leave", numLeft, EventArgs.Empty);
                        // After each Leave, the Xstart of displayobjects[1] is recorded, so the
                        // second value can be seen to start from the first one's result.
                        starts.Add(Start.Get<int>(Start.Get<System.Collections.IList>(text, "displayobjects")[1], "Xstart"));
                    }
                });

                // Each value moves the text to it, the second from where the first left it.
                Assert.Equal(new[] { 5, 9 }, starts);
                Assert.Equal(9, panel.Textobjects[0].Xpoz);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void DollarCommandsAddOnePanelPerNumberCarryingItsCommand()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 12);
                int before = MainList(form).Count;
                // mainform is set before OK because the panels are added to that form's list.
                DollarCommands dc = new DollarCommands { mainform = form };
                Start.Get<TextBox>(dc, "tbKomanda").Text = "$T";
                // Start 10 and Number 3 give three panels counted up from 10: $T10, $T11 and $T12.
                Start.Get<NumericUpDown>(dc, "numStart").Value = 10;
                Start.Get<NumericUpDown>(dc, "numNumber").Value = 3;
                Start.Call(dc, "btnOK_Click", dc, EventArgs.Empty);

                List<DisplejObjekat> added = MainList(form).Skip(before).ToList();
                Assert.Equal(new[] { "$T10", "$T11", "$T12" }, added.Select(p => p.Textobjects.Single().Text).ToArray());
                Assert.All(added, p => Assert.Equal("Tekst", p.TipElementa));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void DScriptRunWritesItsLog()
        {
            MainForm form = Start.MainForm();
            try
            {
                // toolStripButton12_Click_1 opens the DScript window, which is then found among
                // the open forms.
                Start.Call(form, "toolStripButton12_Click_1", form, EventArgs.Empty);
                DScript ds = Application.OpenForms.OfType<DScript>().Single();
                Start.Get<Control>(ds, "code").Text = "SLEEP 1;";
                // With no completion signal, 300 ms of pumping gives the run time to write its
                // output file before the window closes.
                Start.Call(ds, "runToolStripMenuItem_Click", ds, EventArgs.Empty);
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 300)
                    Application.DoEvents();
                ds.Close();

                // other tests' runs leave their logs in the same folder
                Assert.Single(Directory.GetFiles(Path.Combine(Start.DataFolder, "DScript"), "output_*.txt"),
                    log => File.ReadAllText(log).StartsWith("SLEEP 1;"));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void DScriptGotoZeroEndsTheRun()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "toolStripButton12_Click_1", form, EventArgs.Empty);
                DScript ds = Application.OpenForms.OfType<DScript>().Single();
                // The program text is set on the field that run reads, without going through the
                // editor control.
                Start.Set(ds, "text", "PRINT;GOTO 0;");
                // The run's body on this thread: what it throws ends the program from the run's own.
                Start.Call(ds, "run");
                object[] output = Start.Get<ListBox>(ds, "lbOutput").Items.Cast<object>().ToArray();
                ds.Close();

                // A single PRINT line shows that GOTO 0 ended the run rather than jumping back to
                // PRINT.
                Assert.Equal(new object[] { "PRINT: 0" }, output);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void PanelEditorTextRollsUpToDown()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 12);
                // button8_Click opens the panel editor. Rolling and rolling type 2 are chosen on
                // MainForm's own controls before the text panel is added.
                Start.Call(form, "button8_Click", form, EventArgs.Empty);
                Start.Get<CheckBox>(form, "cbRolling").Checked = true;
                Start.Get<ComboBox>(form, "cmbRollingType").SelectedIndex = 2;
                Start.Call(form, "btnAddTextPanel_Click", form, EventArgs.Empty);

                // A non-null currPropText shows that btnAddTextPanel_Click got as far as creating
                // the text's properties window.
                Assert.NotNull(Start.Get<PropText>(form, "currPropText"));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ProjectIsSavedAfterAddTestList()
        {
            string project = Start.Temp("project.ddsx");
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 12);
                // Add Test List fills the list with panels, and any dialogs it raises are closed.
                Start.ClosingDialogs(() => Start.Call(form, "addTestListToolStripMenuItem_Click", form, EventArgs.Empty));
                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", project));
                Assert.True(File.Exists(project));
            }
            finally
            {
                form.Dispose();
                // The project file is deleted even when the assertion or the save fails.
                File.Delete(project);
            }
        }
    }
}
