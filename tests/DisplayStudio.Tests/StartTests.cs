/*
 * Checks MainForm's start-up state, its refusal to add a static text when no font exists, and that
 * the time stamp it packs parses back to the same moment. Each test builds a fresh form through
 * Start and disposes it in a finally block.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowShowsLibraryFoldersAndLists()
        {
            MainForm form = Start.MainForm();
            try
            {
                FlowLayoutPanel flData = Start.Get<FlowLayoutPanel>(form, "flData");
                TabControl lists = Start.Get<TabControl>(form, "tabControlTimeline");
                Assert.Contains(flData.Controls.OfType<DMVFolder>(), f => f.Type == 4 && f.Name == "FONT");
                Assert.True(lists.TabPages.Count >= 1);
                Assert.Contains(form.MainMenuStrip.Items.Cast<ToolStripItem>(), i => i.Text == "Project");
            }
            finally
            {
                // Disposing in finally means a failed assertion still releases the form before the
                // next test builds its own.
                form.Dispose();
            }
        }

        [Fact]
        public void StaticTextWithoutAFontIsRefused()
        {
            MainForm form = Start.MainForm();
            try
            {
                FlowLayoutPanel list = Start.Get<FlowLayoutPanel>(form, "flpMainList");
                int before = list.Controls.Count;
                // Start.ClosingDialogs closes each dialog shown during the call and returns their
                // texts. The count taken beforehand shows that the refusal added no panel.
                var shown = Start.ClosingDialogs(() => Start.Call(form, "button1_Click_2", form, EventArgs.Empty));
                Assert.Contains(shown, s => s.Contains("Please add a font."));
                Assert.Equal(before, list.Controls.Count);
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// The main window's packed date and time is read back by the program's own reader of
        /// such stamps as the same moment.
        /// </summary>
        [Fact]
        public void PackedDateAndTimeIsReadBackAsTheSameMoment()
        {
            MainForm form = Start.MainForm();
            try
            {
                DateTime moment = new DateTime(2024, 3, 5, 10, 20, 30);
                // Start.Call reaches the form's DMVVreme by name. Its object result is cast to the
                // byte array that Utils.parseDMVTime reads.
                byte[] stamp = (byte[])Start.Call(form, "DMVVreme", moment);
                Assert.Equal(moment, Utils.parseDMVTime(stamp));
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
