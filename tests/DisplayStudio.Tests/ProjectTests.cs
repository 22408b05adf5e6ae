/*
 * Tests of lists in a project: saving and reopening them, the scheduler, the list limit, the test
 * list and Shift selection across lists. Lists returns the tab control where each tab is a list
 * whose first control holds its elements, and ElementCounts counts those per tab. Each test
 * creates a MainForm, calls its handlers by name through Start and disposes it in a finally. The
 * Shift tests hold Shift_L on the X display through ProjectFileTests.XTest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    public class ProjectTests
    {
        static TabControl Lists(MainForm form)
        {
            return Start.Get<TabControl>(form, "tabControlTimeline");
        }

        static int[] ElementCounts(MainForm form)
        {
            // Every child of the list panel is counted, not only DisplejObjekat elements.
            return Lists(form).TabPages.Cast<TabPage>().Select(p => p.Controls[0].Controls.Count).ToArray();
        }

        [Fact]
        public void ProjectWithTwoListsIsSavedAndOpenedFromTheFirstArgument()
        {
            string project = Start.Temp("project.ddsx");
            MainForm form = Start.MainForm();
            string[] names;
            int[] counts;
            try
            {
                // A second list is added, then two elements. The expected counts {0, 2} show the
                // new list is selected and receives both elements.
                Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                Start.Call(form, "button2_Click", form, EventArgs.Empty);
                Start.Call(form, "button2_Click", form, EventArgs.Empty);
                names = Lists(form).TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                counts = ElementCounts(form);
                Assert.Equal(new[] { 0, 2 }, counts);
                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", project));
            }
            finally
            {
                form.Dispose();
            }

            // Passing the path as the first argument opens the project in the new window.
            MainForm opened = Start.MainForm(project);
            try
            {
                Assert.Equal(names, Lists(opened).TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
                Assert.Equal(counts, ElementCounts(opened));
            }
            finally
            {
                opened.Dispose();
                File.Delete(project);
            }
        }

        [Fact]
        public void ScheduleAddedInTheSchedulerIsKeptInTheProject()
        {
            string project = Start.Temp("project.ddsx");
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                // The time includes seconds, so the check below shows the time survives the round
                // trip to the second.
                DateTime at = new DateTime(2027, 3, 14, 9, 30, 15);
                Start.Answering<SchedulerForma>(() => Start.Call(form, "tsScheduler_Click", form, EventArgs.Empty), s =>
                {
                    // Index 1 is the second list, the one added above.
                    s.cmbList.SelectedIndex = 1;
                    Start.Get<CheckBox>(s, "cbRepeating").Checked = false;
                    Start.Get<DateTimePicker>(s, "datePicker").Value = at;
                    Start.Get<DateTimePicker>(s, "timePicker").Value = at;
                    Start.Call(s, "btnAdd_Click", s, EventArgs.Empty);
                    Start.Call(s, "btnOK_Click", s, EventArgs.Empty);
                });
                Assert.Single(form.ListScheduler);
                Assert.Equal(1, form.ListScheduler[0].List);

                Start.ClosingDialogs(() => Start.Call(form, "saveDDSx", project));
                // Clearing the schedules ensures that what is checked after opening came from the
                // file.
                form.ListScheduler.Clear();
                Start.ClosingDialogs(() => Start.Call(form, "openDDSx", project));

                Scheduler read = Assert.Single(form.ListScheduler);
                Assert.Equal(1, read.List);
                // Imeliste is expected to hold the caption of the scheduled list's tab.
                Assert.Equal(Lists(form).TabPages[1].Text, read.Imeliste);
                Assert.False(read.Everyday);
                // Date is compared with the date part only, while Time keeps the full value.
                Assert.Equal(at.Date, read.Date);
                Assert.Equal(at, read.Time);
            }
            finally
            {
                form.Dispose();
                File.Delete(project);
            }
        }

        [Fact]
        public void The33rdListIsRefused()
        {
            MainForm form = Start.MainForm();
            try
            {
                var early = Start.ClosingDialogs(() =>
                {
                    // The count starts at 1 because the window opens with one list, so 31
                    // additions reach 32.
                    for (int i = 1; i < 32; i++)
                        Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                });
                // None of those 31 additions may show a message.
                Assert.Empty(early);
                Assert.Equal(32, Lists(form).TabPages.Count);
                var shown = Start.ClosingDialogs(() => Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty));
                // The refusal is matched by substring, since the collected text also holds the
                // window title and other strings.
                Assert.Contains(shown, s => s.Contains("Maximum number of list is 32"));
                Assert.Equal(32, Lists(form).TabPages.Count);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void TestListAddsAListWithTheTestPanels()
        {
            MainForm form = Start.MainForm();
            try
            {
                // The test list is built with an 8-pixel font present in the library.
                Start.AddFont(form, 8);
                int lists = Lists(form).TabPages.Count;

                Start.ClosingDialogs(() => Start.Call(form, "addTestListToolStripMenuItem_Click", form, EventArgs.Empty));

                Assert.Equal(lists + 1, Lists(form).TabPages.Count);
                // The selected index equals the old count, which is the newly added last tab.
                Assert.Equal(lists, Lists(form).SelectedIndex);
                // The 11 objects of TestList.ini, the time panel preceded by its wipe.
                var panels = Lists(form).TabPages[lists].Controls[0].Controls.OfType<DisplejObjekat>().ToList();
                Assert.Equal(12, panels.Count);
                // The vertical line panels take their pictures, saved into the library, as background.
                List<DMVFile> pictures = (List<DMVFile>)Start.Call(form, "getAllPictureFiles");
                // Panels with a negative IndeksMedija have no picture; the others index into the
                // library's picture files. Their names must be Even and then Odd, in panel order.
                Assert.Equal(new[] { "Even", "Odd" }, panels.Where(p => p.IndeksMedija >= 0).Select(p => pictures[p.IndeksMedija].FileName).ToArray());
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ShiftDragOnAnotherListAfterASelectionSelectsNoRange()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "button2_Click", form, EventArgs.Empty);
                // This item becomes the selection on the first list before the second list is
                // made.
                form.POTimeline = (DisplejObjekat)Lists(form).TabPages[0].Controls[0].Controls[0];
                Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                Start.Call(form, "button2_Click", form, EventArgs.Empty);
                DisplejObjekat other = (DisplejObjekat)Lists(form).TabPages[1].Controls[0].Controls[0];
                // The point 5,5 inside the item is turned into screen coordinates for the real
                // pointer.
                System.Drawing.Point at = other.PointToScreen(new System.Drawing.Point(5, 5));

                // Shift held, the button goes down on the item of the second list and comes up again.
                ProjectFileTests.XTest.Key("Shift_L", true);
                ProjectFileTests.XTest.Move(at.X, at.Y);
                ProjectFileTests.XTest.Button(true);
                // The move handler is called on the main thread while the real button is down. The
                // helper thread releases it after 500 ms, so anything the handler does while the
                // button stays down can end.
                var hand = new System.Threading.Thread(() =>
                {
                    System.Threading.Thread.Sleep(500);
                    ProjectFileTests.XTest.Button(false);
                });
                hand.Start();
                Start.Call(form, "displejobjekat_MouseMove", other, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                hand.Join();

                // No range across lists may be put in the copy buffer.
                Assert.Empty(form.CopyBufferTimeline);
            }
            finally
            {
                // Shift and the button are released even on failure, since the X display is shared
                // by all tests.
                ProjectFileTests.XTest.Key("Shift_L", false);
                ProjectFileTests.XTest.Button(false);
                form.Dispose();
            }
        }

        [Fact]
        public void TestListWithAnEmptyDurationStillAddsItsPanel()
        {
            // TestList.ini sits in the data folder shared by the whole run, so its bytes are kept
            // and written back in finally.
            string ini = Path.Combine(Start.DataFolder, "TestList.ini");
            byte[] shipped = File.ReadAllBytes(ini);
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 8);
                // The file is replaced with one full-display object whose Duration is empty.
                File.WriteAllText(ini, "[Object1]\r\nType=FullDisplay\r\nDuration=\r\n");
                int lists = Lists(form).TabPages.Count;

                Start.ClosingDialogs(() => Start.Call(form, "addTestListToolStripMenuItem_Click", form, EventArgs.Empty));

                Assert.Single(Lists(form).TabPages[lists].Controls[0].Controls);
            }
            finally
            {
                File.WriteAllBytes(ini, shipped);
                form.Dispose();
            }
        }

        [Fact]
        public void ShiftClickOnAnotherListAfterASelectionSelectsTheClickedItem()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "button2_Click", form, EventArgs.Empty);
                form.POTimeline = (DisplejObjekat)Lists(form).TabPages[0].Controls[0].Controls[0];
                Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                Start.Call(form, "button2_Click", form, EventArgs.Empty);
                DisplejObjekat other = (DisplejObjekat)Lists(form).TabPages[1].Controls[0].Controls[0];

                ProjectFileTests.XTest.Key("Shift_L", true);
                // With Shift held, a click on the other list's item must leave only that item
                // selected.
                Start.Call(form, "displejobjekat_MouseClick", other, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

                Assert.Equal(new[] { other }, form.CopyBufferTimeline);
            }
            finally
            {
                ProjectFileTests.XTest.Key("Shift_L", false);
                form.Dispose();
            }
        }

        /// <summary>
        /// A schedule of a list that was removed, ahead of a schedule of the first list: the
        /// scheduler opens with the first list's schedule.
        /// </summary>
        [Fact]
        public void SchedulerOpensAfterAScheduledListIsRemoved()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                Start.Answering<SchedulerForma>(() => Start.Call(form, "tsScheduler_Click", form, EventArgs.Empty), s =>
                {
                    // Schedules are added for list 1 first and then list 0, so the removed list's
                    // schedule comes first.
                    foreach (int list in new[] { 1, 0 })
                    {
                        s.cmbList.SelectedIndex = list;
                        Start.Call(s, "btnAdd_Click", s, EventArgs.Empty);
                    }
                    Start.Call(s, "btnOK_Click", s, EventArgs.Empty);
                });
                // Removing the selected second list removes the list that has the first schedule.
                Lists(form).SelectedIndex = 1;
                Start.Call(form, "tsRemoveList_Click", form, EventArgs.Empty);

                string[] rows = null;
                Start.Answering<SchedulerForma>(() => Start.Call(form, "tsScheduler_Click", form, EventArgs.Empty),
                    s => rows = s.lvScheduler.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                // Each row's text is a list caption, and only the first list's schedule may
                // remain.
                Assert.Equal(new[] { Lists(form).TabPages[0].Text }, rows);
                Assert.Equal(0, Assert.Single(form.ListScheduler).List);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
