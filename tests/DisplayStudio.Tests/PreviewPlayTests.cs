/*
 * Drives the main window and its Preview the way a user would, through Start's reflection helpers
 * that call private handlers, read private fields and answer the modal dialogs that open. Each
 * test follows the same pattern: add files or sequences, open the Preview from the toolbar
 * handler, then poll the preview's fields while pumping the message loop with Application.DoEvents
 * for a fixed wall-clock window. The timing tests record the moments at which an observed value
 * changes and assert on the gaps between those moments. The sequencer test takes its setup from
 * SequencerTests.InSequencerMode and AddingSequence, and every test disposes its form in finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// The Preview (toolbar Preview, then Play) playing an animation at its frame rate, and a
    /// sequence list in sequencer mode.
    /// </summary>
    public class PreviewPlayTests
    {
        [Fact]
        public void AnimationAtFiveFramesASecondShowsEachFrameForAFifthOfASecond()
        {
            MainForm form = Start.MainForm();
            Preview preview = null;
            try
            {
                // The GIF's four frames are generated by Start.Gif, and the column check further
                // down relies on frame i lighting display column i; ClosingDialogs dismisses any
                // message the import shows so the call does not block.
                Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { Start.Gif("four", 96, 16, 4) }, Start.Folder(form, DMVFile.FILETYPE_1C_ANIMATION)));
                DMVFile file = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single();
                // On the list at the rate list's last entry, 5 fps.
                Start.Answering<PropAnimation>(() => Start.Call(form, "file_WasDoubleClicked", file, EventArgs.Empty), a =>
                {
                    // The last entry of the rate combo is taken to be 5 fps, so each frame should
                    // last 200 ms; btnOK_Click then commits the choice before Answering lets the
                    // dialog close.
                    a.cmbFrameRate.SelectedIndex = a.cmbFrameRate.Items.Count - 1;
                    Start.Call(a, "btnOK_Click", a, EventArgs.Empty);
                });
                // This toolbar handler opens the Preview on the current list and stores it in the
                // form's preview field, which is read next.
                Start.Call(form, "toolStripButton15_Click_1", form, EventArgs.Empty);
                preview = Start.Get<Preview>(form, "preview");
                Start.Call(preview, "rbPlay_Click", preview, EventArgs.Empty);

                // Frame i lights the display's column i: the times at which the lit column changes.
                int pitch = Start.Get<int>(preview, "iRazmak");
                // Colours are compared as ARGB integers because Color equality also compares
                // names, so a named colour and the same colour read back by GetPixel would not be
                // equal.
                int led = Start.Get<Color>(form, "BojaPiksela").ToArgb();
                var changes = new List<long>();
                // Starting from -1, which no column index can match, makes the first observation
                // always count as a change.
                int shown = -1;
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 2500)
                {
                    // The preview's timer ticks on this UI thread, so without DoEvents no frame
                    // would advance during the busy loop.
                    Application.DoEvents();
                    Bitmap frame = Start.Get<Bitmap>(preview, "bmpSlika");
                    // Each of the four columns is sampled at its first pixel of display row 8,
                    // scaled by the LED pitch; FirstOrDefault yields 0 when no column is lit, so a
                    // dark frame reads as column 0.
                    int lit = Enumerable.Range(0, 4).FirstOrDefault(x => frame.GetPixel(x * pitch, 8 * pitch).ToArgb() == led);
                    if (lit != shown)
                    {
                        shown = lit;
                        changes.Add(sw.ElapsedMilliseconds);
                    }
                }
                // Every frame shown whole, the last one too, stays about 200 ms.
                long[] durations = changes.Skip(1).Zip(changes.Skip(2), (a, b) => b - a).ToArray();
                // The gap from change 0 to change 1 is dropped because change 0 is caught at
                // whatever point playback happens to be. For example, changes at 0, 90, 290, 490
                // ms give durations 200 and 200. At least 8 durations needs at least 10 changes,
                // which 2.5 s at 200 ms per frame allows.
                Assert.True(durations.Length >= 8, string.Join(", ", durations));
                // The 150–350 ms band absorbs polling and timer jitter and still rejects frames
                // that are doubled or skipped.
                Assert.All(durations, d => Assert.InRange(d, 150, 350));
            }
            finally
            {
                // preview stays null if the test fails before the Preview opens, so it is closed
                // only when it was reached.
                if (preview != null) preview.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void PreviewOnTheSequencesTabPlaysTheListsSequencesOnTheChannels()
        {
            MainForm form = SequencerTests.InSequencerMode();
            Preview preview = null;
            try
            {
                // "Blink" lights channel 0 at 255 and puts it out; "Both" sets channels 0 and 1 to 200.
                SequencerTests.AddingSequence(form, "Blink", sim => Start.Call(sim, "btnOK_Click", sim, EventArgs.Empty));
                // Answering with OK, rather than Cancel, keeps each sequence on the sequencer
                // list.
                SequencerTests.AddingSequence(form, "Both", sim => Start.Call(sim, "btnOK_Click", sim, EventArgs.Empty));
                // Selecting the sequencer tab is what makes the toolbar Preview play the sequencer
                // list rather than the timeline; no Play click follows here.
                Start.Get<TabControl>(form, "tabProject").SelectedTab = form.tabSequencer;
                Start.Call(form, "toolStripButton15_Click_1", form, EventArgs.Empty);
                preview = Start.Get<Preview>(form, "preview");

                // Each snapshot of the channel values is stored as a joined string, so the set
                // gathers every distinct state seen, for example "255,0" and "200,200".
                var values = new HashSet<string>();
                bool green = false;
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 1000)
                {
                    Application.DoEvents();
                    byte[] v = Start.Get<byte[]>(preview, "bTrenutnaVrednostKanala");
                    // The values array can still be null before playback fills it in.
                    if (v != null) values.Add(string.Join(",", v));
                    // Channel 1's pixel (column 1 of the top row) lit green at its level.
                    green |= Start.Get<Bitmap>(preview, "bmpSlika").GetPixel(Start.Get<int>(preview, "iRazmak"), 0).ToArgb() == Color.FromArgb(0, 200, 0).ToArgb();
                }
                // Both sequences play in turn: Blink's 255 on channel 0, Both's 200 on the two.
                Assert.Contains(values, s => s.StartsWith("255,"));
                // Both sets both channels to 200, which yields exactly this joined string.
                Assert.Contains("200,200", values);
                Assert.True(green);
            }
            finally
            {
                if (preview != null) preview.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void AWipeAtTheEndOfTheListPlaysIntoTheFirstElement()
        {
            MainForm form = Start.MainForm();
            Preview preview = null;
            try
            {
                // A picture lighting column 0, a 1C WIPE double-clicked in before it, then the
                // wipe dragged onto the empty part of the list, which puts it last.
                string bmp = Start.Temp("col0.bmp");
                // The picture is a black 96x16 bitmap with only column 0 white.
                using (Bitmap b = new Bitmap(96, 16))
                {
                    using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
                    for (int y = 0; y < 16; y++) b.SetPixel(0, y, Color.White);
                    b.Save(bmp, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                // The picture is added first and the wipe second; each is imported into the folder
                // for its file type and double-clicked, which places it on the list.
                foreach (var added in new[] { Tuple.Create(bmp, DMVFile.FILETYPE_1C_PICTURE), Tuple.Create(Start.Gif("wipe", 96, 16, 3), DMVFile.FILETYPE_1C_WIPE) })
                {
                    Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { added.Item1 }, Start.Folder(form, added.Item2)));
                    // The file list names entries without extension, so the match is made against
                    // the file name stripped of its extension.
                    DMVFile file = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().First(f => f.FileName == System.IO.Path.GetFileNameWithoutExtension(added.Item1));
                    Start.ClosingDialogs(() => Start.Call(form, "file_WasDoubleClicked", file, EventArgs.Empty));
                }
                FlowLayoutPanel list = (FlowLayoutPanel)Start.Get<TabControl>(form, "tabControlTimeline").TabPages[0].Controls[0];
                DisplejObjekat wipe = list.Controls.OfType<DisplejObjekat>().Single(d => d.TipElementa == "Prelaz");
                // The drop handler reads the dragged elements under this format name, so the
                // DataObject is keyed by exactly this string.
                var dragged = new DataObject("System.Collections.Generic.List(Of DisplayStudio2011.DisplejObjekat)", new List<DisplejObjekat> { wipe });
                // Dropping onto the list panel itself, rather than onto an element, moves the wipe
                // to the end, as the next assert confirms.
                Start.Call(form, "panelDestinationSignal_DragDrop", list, new DragEventArgs(dragged, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
                Assert.Equal(new[] { "Slika", "Prelaz" }, list.Controls.OfType<DisplejObjekat>().Select(d => d.TipElementa).ToArray());
                list.Controls.OfType<DisplejObjekat>().First().Freeze = 1;

                Start.Call(form, "toolStripButton15_Click_1", form, EventArgs.Empty);
                preview = Start.Get<Preview>(form, "preview");
                Start.Call(preview, "rbPlay_Click", preview, EventArgs.Empty);

                // The wipe runs and playback goes round to the picture again.
                var shown = new List<int>();
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 3000)
                {
                    Application.DoEvents();
                    // The index of the element being played is logged only when it differs from
                    // the previous entry, giving the order of transitions.
                    int current = Start.Get<int>(preview, "iElTrenutni");
                    if (shown.Count == 0 || shown.Last() != current) shown.Add(current);
                }
                // (on a slow machine the first look may already find the wipe playing)
                Assert.Contains("1, 0", string.Join(", ", shown));
            }
            finally
            {
                if (preview != null) preview.Close();
                form.Dispose();
            }
        }

        [Fact]
        public void A1CAnimationOnAnRGBOrGrayscaleDisplayGivesItsFramesInTheDisplaysLayout()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { Start.Gif("two", 96, 16, 2) }, Start.Folder(form, DMVFile.FILETYPE_1C_ANIMATION)));
                string path = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single().Path;
                // The same file is loaded once per display type, because tipdispleja decides which
                // extraction applies.
                foreach (var tip in new[] { MainForm.TipDispleja.RGB, MainForm.TipDispleja.Grayscale })
                {
                    // Preview, the editor and the properties read frames as the display's type gives them.
                    form.tipdispleja = tip;
                    IzdvajanjeFrejmova animacija = form.UcitajAnimacijaPrelaz(path);
                    Assert.Equal(2, animacija.iBrojFrejmova);
                    // Frame 1 is expected to light column 1 only, so pixel (1, 8) is lit and
                    // column 0 stays black.
                    Bitmap frame = tip == MainForm.TipDispleja.RGB ? animacija.IzdvojFrejmRGB(1) : animacija.IzdvojFrejmGrayscale(1);
                    Assert.NotEqual(Color.Black.ToArgb(), frame.GetPixel(1, 8).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(0, 8).ToArgb());
                }
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
