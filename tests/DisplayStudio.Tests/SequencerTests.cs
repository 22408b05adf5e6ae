/*
 * Builds a small sequencer configuration on disk, switches sequencer mode on in Settings.ini just
 * long enough to open a main window, and then checks the sequencer tab, the simulator's channel
 * state, Goto, and saving and reopening projects. The order matters: the configuration files and
 * any change to them are written first, SequencerOn(true) follows, the form is created, and
 * SequencerOn(false) runs in finally so later tests start in normal mode. Adding a sequence opens
 * a modal simulator that blocks the calling thread, so AddingSequence starts a WinForms timer
 * beforehand; the timer fires inside the modal loop and hands the simulator to the test. Private
 * state is read by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    public class SequencerTests
    {
        /// <summary>
        /// Settings.ini is the file in which the sequencer keys are written and later removed
        /// again.
        /// </summary>
        static string SettingsIni { get { return Start.DataFolder + "\\Settings.ini"; } }

        /// <summary>
        /// A sequencer configuration "Two Lamps" in the data folder: two channels, drawn as a red
        /// pixel in ch0.bmp and a green one in ch1.bmp; "Blink" sets channel P0 to P1 and then to
        /// P2, "Both" sets channels P0 and P1 to P2.
        /// </summary>
        static void Configuration()
        {
            string folder = Path.Combine(Start.DataFolder, "BW Sequences", "Configuration00");
            Directory.CreateDirectory(folder);
            // The command file maps each command name to a numeric value that the configuration's
            // subroutine lines are read against.
            File.WriteAllText(Path.Combine(Start.DataFolder, "BW Sequences", "SequencerCommands.ini"),
                "[Commands]\nCommandSetChannel=SetChannel\nCommandSetChannelValue=1\nCommandEndOfSequence=EndOfSequence\n" +
                "CommandEndOfSequenceValue=2\nCommandGoBack=GoBack\nCommandGoBackValue=3\n");
            // Command arguments are parameter indices: Both's "SetChannel, 0, 2" sets channel P0
            // (0) to P2 (200), and "SetChannel, 1, 2" sets channel P1 (1) to P2 (200), which is
            // why the simulator shows {200, 200}.
            File.WriteAllText(Path.Combine(folder, "Configuration.ini"),
                "[Configuration]\nName=Two Lamps\nNumberOfChannels=2\n[Scenes]\nNumber=0\n[Subroutines]\nNumber=2\n" +
                "[Subroutine0]\nName=Blink\nC0=SetChannel, 0, 1\nC1=EndOfSequence\nC2=SetChannel, 0, 2\nC3=EndOfSequence\nC4=GoBack\n" +
                "P0.Text=Channel\nP0.Value=0\nP1.Text=On\nP1.Value=255\nP2.Text=Off\nP2.Value=0\n" +
                "[Subroutine1]\nName=Both\nC0=SetChannel, 0, 2\nC1=SetChannel, 1, 2\nC2=EndOfSequence\nC3=GoBack\n" +
                "P0.Text=First\nP0.Value=0\nP1.Text=Second\nP1.Value=1\nP2.Text=Level\nP2.Value=200\n");
            // A directory listing need not be in name order (on ext4 it lists ch1.bmp first).
            foreach (var c in new[] { Tuple.Create("ch0.bmp", Color.Red, 0), Tuple.Create("ch1.bmp", Color.Lime, 1) })
            {
                // Each channel bitmap is black except one pixel in row 0, at column 0 for ch0 and
                // column 1 for ch1; Lime is pure (0, 255, 0), which is the value the tests expect.
                using (Bitmap b = new Bitmap(96, 16, PixelFormat.Format24bppRgb))
                {
                    using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
                    b.SetPixel(c.Item3, 0, c.Item2);
                    b.Save(Path.Combine(folder, c.Item1), ImageFormat.Bmp);
                }
            }
        }

        static void SequencerOn(bool on)
        {
            // Passing null as the value to WritePrivateProfileString deletes the key, so turning
            // the mode off leaves no sequencer keys behind.
            Utils.WritePrivateProfileString("Sequencer", "SequencerOn", on ? "1" : null, SettingsIni);
            Utils.WritePrivateProfileString("Sequencer", "ConfigurationName", on ? "Two Lamps" : null, SettingsIni);
        }

        internal static MainForm InSequencerMode()
        {
            return InSequencerModeAfter(() => { });
        }

        /// <summary>
        /// Opens the program in sequencer mode on the configuration as change leaves it.
        /// </summary>
        static MainForm InSequencerModeAfter(Action change)
        {
            Configuration();
            change();
            SequencerOn(true);
            try
            {
                // The form reads the settings while it is being constructed, so the keys can be
                // removed as soon as it exists.
                return Start.MainForm();
            }
            finally
            {
                SequencerOn(false);
            }
        }

        /// <summary>
        /// Adds to the configuration the commands named in commands (key=name lines) and a third
        /// subroutine "Third" with the parameters P0 = 0 and P1 = 1.
        /// </summary>
        static void ThirdSubroutine(string commands, string lines)
        {
            string sequences = Path.Combine(Start.DataFolder, "BW Sequences");
            File.AppendAllText(Path.Combine(sequences, "SequencerCommands.ini"), commands);
            string ini = Path.Combine(sequences, "Configuration00", "Configuration.ini");
            // Raising the subroutine count depends on the exact text written by Configuration; if
            // that text changed, the replacement would not happen and the third subroutine would
            // not be loaded.
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("[Subroutines]\nNumber=2", "[Subroutines]\nNumber=3") +
                "[Subroutine2]\nName=Third\n" + lines + "P0.Text=First\nP0.Value=0\nP1.Text=Second\nP1.Value=1\n");
        }

        static FlowLayoutPanel SequencerList(MainForm form, int i)
        {
            // The first control on each sequencer tab page is assumed to be that list's panel.
            return (FlowLayoutPanel)form.tabControlSekvencer.TabPages[i].Controls[0];
        }

        static T Field<T>(Preview p, string name)
        {
            // Instance fields of both visibilities are searched on Preview; callers also pass the
            // simulator here.
            return (T)typeof(Preview).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(p);
        }

        /// <summary>
        /// Puts the library's sequence of that name on the selected sequencer list, as a double
        /// click does; the simulator that opens on it is handed to answer, which has to close it.
        /// </summary>
        internal static void AddingSequence(MainForm form, string name, Action<SekvencerSimulator> answer)
        {
            // Only library items of type SekvencerEfekat are considered, so a component that
            // shares a label cannot match.
            LibraryObjekat lo = form.flpLibrary.Controls.OfType<LibraryObjekat>().First(l => l.TipElementa == "SekvencerEfekat" && l.Labela.Text == name);
            int ticks = 0;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                SekvencerSimulator sim = Application.OpenForms.OfType<SekvencerSimulator>().FirstOrDefault(f => f.Modal);
                // Because of the short-circuit, ticks counts only once the modal simulator exists,
                // so the answer comes about five ticks (roughly half a second) after it appears,
                // which gives it time to play.
                if (sim == null || ++ticks < 5) return;
                // The timer is stopped before answering so it cannot fire a second time while
                // answer is still running.
                timer.Stop();
                answer(sim);
            };
            timer.Start();
            try
            {
                // This call returns only after answer has closed the modal simulator.
                Start.Call(form, "DodajIzLibraryuTimeline", new List<LibraryObjekat> { lo });
            }
            finally
            {
                // Disposing in finally stops the timer even if adding the sequence throws.
                timer.Dispose();
            }
        }

        [Fact]
        public void SequencerOnInSettingsIniShowsTheSequencerTab()
        {
            MainForm form = InSequencerMode();
            try
            {
                Assert.True(form.bSekvencerMod);
                TabControl project = Start.Get<TabControl>(form, "tabProject");
                Assert.Contains(form.tabSequencer, project.TabPages.Cast<TabPage>());
                Assert.Single(form.tabControlSekvencer.TabPages);
                Assert.Contains(form.flpLibrary.Controls.OfType<LibraryObjekat>(), l => l.Labela.Text == "Both");

                // Picking the tab shows no message, and Rename List there edits the sequencer list's name.
                Assert.Empty(Start.ClosingDialogs(() => project.SelectedTab = form.tabSequencer));
                Start.Call(form, "renameListToolStripMenuItem_Click", form, EventArgs.Empty);
                Assert.True(Start.Get<TextBox>(form, "tbxTabCaptionPlaceHolderSekvencer").Visible);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void SimulatorPlaysTheSequenceOnTheChannelsInNameOrder()
        {
            MainForm form = InSequencerMode();
            try
            {
                byte[] values = null;
                byte[][] colours = null;
                AddingSequence(form, "Both", sim =>
                {
                    // The array is copied because it belongs to the simulator and may change after
                    // it is cancelled.
                    values = (byte[])Field<byte[]>(sim, "bTrenutnaVrednostKanala").Clone();
                    colours = Field<byte[][]>(sim, "RGBkomponenteKanala");
                    Start.Call(sim, "btnCancel_Click", sim, EventArgs.Empty);
                });
                Assert.Equal(new byte[] { 200, 200 }, values);
                Assert.Equal(new byte[] { 255, 0, 0 }, colours[0]);
                // Colours follow channel order by file name, so ch0 is red even on a file system
                // that lists ch1.bmp first.
                Assert.Equal(new byte[] { 0, 255, 0 }, colours[1]);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void SetFadeInAndSetFadeOutNamedInMixedCaseTurnTheChannels()
        {
            // The third subroutine uses fade commands whose arguments are again parameter indices,
            // with P0 = 0 and P1 = 1.
            MainForm form = InSequencerModeAfter(() => ThirdSubroutine(
                "CommandSetFadeIn=SetFadeIn\nCommandSetFadeInValue=20\nCommandSetFadeOut=SetFadeOut\nCommandSetFadeOutValue=21\n",
                "C0=SetFadeIn, 0, 1, 0\nC1=SetFadeOut, 0, 0, 0\nC2=EndOfSequence\nC3=GoBack\n"));
            try
            {
                bool[] rising = null;
                AddingSequence(form, "Third", sim =>
                {
                    rising = (bool[])Field<bool[]>(sim, "bSmerFejdovanjaKanala").Clone();
                    Start.Call(sim, "btnCancel_Click", sim, EventArgs.Empty);
                });
                // The expected result is channel 0 fading down and channel 1 fading up.
                Assert.Equal(new[] { false, true }, rising);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Channel bitmaps 90 wide, whose BMP rows are padded, one of them saved with 32 bits a pixel.
        /// </summary>
        [Fact]
        public void ChannelsOfPaddedRowsAndOf32BitsShowInTheirColours()
        {
            string folder = Path.Combine(Start.DataFolder, "BW Sequences", "Configuration00");
            MainForm form = InSequencerModeAfter(() =>
            {
                foreach (var c in new[] { Tuple.Create("ch0.bmp", Color.Red, PixelFormat.Format24bppRgb), Tuple.Create("ch1.bmp", Color.Lime, PixelFormat.Format32bppArgb) })
                {
                    // At 90 pixels wide, a 24-bit row is 270 bytes, which BMP pads to 272; the
                    // 32-bit file has no padding but uses 4 bytes a pixel, so both layouts have to
                    // be read correctly.
                    using (Bitmap b = new Bitmap(90, 16, c.Item3))
                    {
                        using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Black);
                        b.SetPixel(1, 1, c.Item2);
                        b.Save(Path.Combine(folder, c.Item1), ImageFormat.Bmp);
                    }
                }
            });
            try
            {
                byte[][] colours = null;
                AddingSequence(form, "Both", sim =>
                {
                    colours = Field<byte[][]>(sim, "RGBkomponenteKanala");
                    Start.Call(sim, "btnCancel_Click", sim, EventArgs.Empty);
                });
                Assert.Equal(new byte[] { 255, 0, 0 }, colours[0]);
                Assert.Equal(new byte[] { 0, 255, 0 }, colours[1]);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Goto finds its label line whatever the case of the label, and goes on with the next line
        /// when no label line carries the label.
        /// </summary>
        [Fact]
        public void GotoJumpsToItsLabelInAnyCaseAndPastAnUnknownOne()
        {
            // Line C2 is a label line for "loop", placed between the two stops.
            MainForm form = InSequencerModeAfter(() => ThirdSubroutine("CommandGoto=Goto\nCommandGotoValue=4\n",
                "C0=SetChannel, 0, 1\nC1=EndOfSequence\nC2=L: loop\nC3=EndOfSequence\nC4=GoBack\n"));
            try
            {
                int[] lines = null;
                AddingSequence(form, "Third", sim =>
                {
                    MethodInfo gotoLine = typeof(Preview).GetMethod("KomandaGoto", BindingFlags.Instance | BindingFlags.NonPublic);
                    // KomandaGoto is given only the label argument and returns the line index at
                    // which to continue.
                    lines = new[] { "loop", "nowhere" }.Select(l => (int)gotoLine.Invoke(sim, new object[] { new List<string> { l } })).ToArray();
                    Start.Call(sim, "btnCancel_Click", sim, EventArgs.Empty);
                });
                Assert.Equal(new[] { 2, 3 }, lines);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void TwoSequencesOnTwoSequencerListsAreSavedAndOpenedIntoSequencerMode()
        {
            string project = Start.Temp("sequencer.ddsx");
            MainForm form = InSequencerMode();
            try
            {
                AddingSequence(form, "Blink", sim => Start.Call(sim, "btnOK_Click", sim, EventArgs.Empty));
                // The new list becomes the selected one, so Both is placed on the second sequencer
                // list.
                Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                AddingSequence(form, "Both", sim =>
                {
                    // The last parameter box holds Both's Level (P2); setting it to 100 is what
                    // the reopened project must keep.
                    Start.Get<FlowLayoutPanel>(sim, "flpParametri").Controls.OfType<NumericUpDown>().Last().Value = 100;
                    Start.Call(sim, "btnOK_Click", sim, EventArgs.Empty);
                });
                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", project));
            }
            finally
            {
                form.Dispose();
            }

            MainForm opened = null;
            // The project is opened with the sequencer keys already removed, so the reopened form
            // enters sequencer mode from the project itself and announces the configuration name
            // in a message.
            List<string> shown = Start.ClosingDialogs(() => opened = Start.MainForm(project));
            try
            {
                Assert.Contains(shown, t => t.Contains("Two Lamps"));
                Assert.True(opened.bSekvencerMod);
                Assert.Equal(2, opened.tabControlSekvencer.TabPages.Count);
                DisplejObjekat blink = Assert.Single(SequencerList(opened, 0).Controls.OfType<DisplejObjekat>());
                DisplejObjekat both = Assert.Single(SequencerList(opened, 1).Controls.OfType<DisplejObjekat>());
                Assert.Equal("Blink", blink.Ime.Text);
                Assert.Equal("Both", both.Ime.Text);
                // Both's parameters come back as channel 0, channel 1 and the edited level of 100.
                Assert.Equal(new[] { 0, 1, 100 }, both.Sep.Parametri.Take(3));
            }
            finally
            {
                opened.Dispose();
                File.Delete(project);
            }
        }

        /// <summary>
        /// A configuration whose subroutine has an empty command line still opens in sequencer
        /// mode, with all its subroutines.
        /// </summary>
        [Fact]
        public void EmptyCommandLineInTheConfigurationStillOpensSequencerMode()
        {
            Configuration();
            string ini = Path.Combine(Start.DataFolder, "BW Sequences", "Configuration00", "Configuration.ini");
            // Only Blink ends with "C4=GoBack", so the empty C5 line is added to Blink alone.
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("C4=GoBack\n", "C4=GoBack\nC5=\n"));
            MainForm form;
            SequencerOn(true);
            try
            {
                form = Start.MainForm();
            }
            finally
            {
                SequencerOn(false);
            }
            try
            {
                Assert.True(form.bSekvencerMod);
                Assert.Contains(form.flpLibrary.Controls.OfType<LibraryObjekat>(), l => l.Labela.Text == "Blink");
                Assert.Contains(form.flpLibrary.Controls.OfType<LibraryObjekat>(), l => l.Labela.Text == "Both");
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ProjectOfTheFirstConfigurationIsOpenedWithIt()
        {
            Configuration();
            string sequences = Path.Combine(Start.DataFolder, "BW Sequences");
            string spare = Path.Combine(sequences, "Configuration01");
            // A copy of the configuration under a second folder and a new name makes two
            // configurations available to choose from.
            Directory.CreateDirectory(spare);
            foreach (string f in Directory.GetFiles(Path.Combine(sequences, "Configuration00")))
                File.Copy(f, Path.Combine(spare, Path.GetFileName(f)));
            File.WriteAllText(Path.Combine(spare, "Configuration.ini"), File.ReadAllText(Path.Combine(spare, "Configuration.ini")).Replace("Name=Two Lamps", "Name=Spare Lamps"));
            string project = Start.Temp("first.ddsx");
            SequencerOn(true);
            MainForm opened = null;
            try
            {
                MainForm form = Start.MainForm();
                // The names are taken in the form's own order, so names[0] is whichever
                // configuration the form lists first.
                List<string> names = form.listaImenaSekvencerskihKonfiguracija.ToList();
                form.Dispose();
                // A project of the first configuration, opened while the second one is in use.
                Utils.WritePrivateProfileString("Sequencer", "ConfigurationName", names[0], SettingsIni);
                form = Start.MainForm();
                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", project));
                form.Dispose();
                Utils.WritePrivateProfileString("Sequencer", "ConfigurationName", names[1], SettingsIni);
                Start.ClosingDialogs(() => opened = Start.MainForm(project));

                // Opening the project while names[1] is the active one must still switch to the
                // project's configuration, names[0], which sits at index 0.
                Assert.Equal((names[0], 0), (Start.Get<string>(opened, "sSekvencerKonfiguracijaIme"), Start.Get<int>(opened, "iSekvencerKonfiguracija")));
            }
            finally
            {
                // opened is null if the project failed to open, hence the conditional call.
                opened?.Dispose();
                SequencerOn(false);
                // Deleting the spare folder keeps later tests working with a single configuration.
                Directory.Delete(spare, true);
                File.Delete(project);
            }
        }
    }
}
