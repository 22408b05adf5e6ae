using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    public class PreviewTests
    {
        /// <summary>
        /// A static text (Components tab) in a fresh main window, its font an 8x8 .dnt font whose
        /// characters light every pixel, drawn and confirmed in its properties window as a user
        /// does; then the preview opened on the list from the tool strip and played until the
        /// first frame is drawn.
        /// </summary>
        static Preview PlayingStaticText(MainForm form)
        {
            Start.AddFont(form, 8);
            Start.Answering<PropText>(() => Start.Call(form, "button1_Click_2", form, EventArgs.Empty), text =>
            {
                text.iscrtajTekst();
                text.btnOk();
            });
            Start.Call(form, "toolStripButton15_Click_1", form, EventArgs.Empty);
            Preview preview = Start.Get<Preview>(form, "preview");
            Application.DoEvents();
            Start.Call(preview, "rbPlay_Click", preview, EventArgs.Empty);
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 500)
                Application.DoEvents();
            return preview;
        }

        /// <summary>
        /// Runs an action that opens the frame export window: saves the frame there as file
        /// (answering the save dialog as a user does), with the spacing slider moved to 0 first
        /// when asked, and closes it.
        /// </summary>
        static void ExportingFrameTo(string file, Action action, bool spacingZero = false)
        {
            Start.Answering(action, f =>
            {
                if (f is IzvozFrejmaUSliku izvoz)
                {
                    if (spacingZero)
                    {
                        izvoz.SlajderRazmak.Value = 0;
                        Start.Call(izvoz, "SlajderRazmak_Scroll", izvoz, EventArgs.Empty);
                    }
                    Start.Call(izvoz, "btnSaveExportedFrame_Click", izvoz, EventArgs.Empty);
                }
                else
                {
                    // The save dialog: its file name box, then its Save button.
                    var controls = Start.AllControls(f).ToList();
                    controls.OfType<ComboBox>().First(c => c.Text == "Displayshot").Text = file;
                    controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
                }
            });
        }

        [Fact]
        public void PreviewPlaysTheListOnTheSimulatedDisplay()
        {
            MainForm form = Start.MainForm();
            try
            {
                Preview preview = PlayingStaticText(form);
                Bitmap frame = Start.Get<Bitmap>(preview, "bmpSlika");
                int pitch = Start.Get<int>(preview, "iRazmak");
                Color led = Start.Get<Color>(form, "BojaPiksela");
                Assert.Equal(Start.Get<int>(preview, "iSirinaDispleja") * pitch, frame.Width);
                // The four 8x8 characters stand lit in the pixel colour in the middle of the display;
                // a corner LED stays dark and the gaps grey.
                Assert.Equal(led.ToArgb(), frame.GetPixel(48 * pitch, 8 * pitch).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(128, 128, 128).ToArgb(), frame.GetPixel(pitch - 1, pitch - 1).ToArgb());
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ExportedFrameIsSavedAsABitmapOfTheLitDisplay()
        {
            string file = Start.Temp("frame.bmp");
            MainForm form = Start.MainForm();
            try
            {
                Preview preview = PlayingStaticText(form);
                int pitch = Start.Get<int>(preview, "iRazmak");
                ExportingFrameTo(file, () => Start.Call(preview, "frameExportingToolStripMenuItem_Click", preview, EventArgs.Empty));

                using (Bitmap saved = new Bitmap(file))
                {
                    Assert.Equal(new Size(Start.Get<int>(preview, "iSirinaDispleja") * pitch, Start.Get<int>(preview, "iVisinaDispleja") * pitch), saved.Size);
                    // A round LED in the pixel colour in every cell of the text's middle row, none in
                    // the corner cell.
                    Color led = Start.Get<Color>(form, "BojaPiksela");
                    Func<int, int, bool> lit = (cx, cy) => Enumerable.Range(0, pitch * pitch).Any(k => saved.GetPixel(cx * pitch + k % pitch, cy * pitch + k / pitch).ToArgb() == led.ToArgb());
                    for (int x = 32; x < 64; x++)
                        Assert.True(lit(x, 8));
                    Assert.False(lit(0, 0));
                }
            }
            finally
            {
                form.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void ExportAtSpacingZeroWritesNoFileAndDoesNotFail()
        {
            string file = Start.Temp("frame.bmp");
            MainForm form = Start.MainForm();
            try
            {
                Preview preview = PlayingStaticText(form);
                ExportingFrameTo(file, () => Start.Call(preview, "frameExportingToolStripMenuItem_Click", preview, EventArgs.Empty), true);
                Assert.False(File.Exists(file));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ExportToANameWithAnUpperCaseExtensionWritesTheFile()
        {
            string file = Start.Temp("FRAME.BMP");
            MainForm form = Start.MainForm();
            try
            {
                Preview preview = PlayingStaticText(form);
                ExportingFrameTo(file, () => Start.Call(preview, "frameExportingToolStripMenuItem_Click", preview, EventArgs.Empty));
                Assert.True(File.Exists(file));
            }
            finally
            {
                form.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void PictureExtendedInHeightKeepsItsPixelsThroughBitBlt()
        {
            Bitmap picture = new Bitmap(5, 3);
            picture.SetPixel(1, 1, Color.Red);
            picture.SetPixel(4, 2, Color.Blue);
            IntPtr image = picture.GetHbitmap();
            picture.Dispose();

            MainForm.ExtendBitmap32Height(ref image, 5, 8);

            using (Bitmap extended = Image.FromHbitmap(image))
            {
                Assert.Equal(new Size(5, 8), extended.Size);
                Assert.Equal(Color.Red.ToArgb(), extended.GetPixel(1, 1).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), extended.GetPixel(4, 2).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), extended.GetPixel(4, 7).ToArgb());
            }
        }
    }
}
