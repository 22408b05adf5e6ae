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
        static string NewProjectPath()
        {
            return Path.Combine(Path.GetTempPath(), "ds2017-project-" + Guid.NewGuid().ToString("N") + ".ddsx");
        }

        static TabControl Lists(MainForm form)
        {
            return Start.Get<TabControl>(form, "tabControlTimeline");
        }

        static int[] ElementCounts(MainForm form)
        {
            return Lists(form).TabPages.Cast<TabPage>().Select(p => p.Controls[0].Controls.Count).ToArray();
        }

        /// <summary>
        /// Runs an action of the program and, when a modal window of type T opens, hands it to
        /// answer (which has to close it).
        /// </summary>
        static void Answering<T>(Action action, Action<T> answer) where T : Form
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Modal);
                if (f == null) return;
                timer.Stop();
                answer(f);
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        [Fact]
        public void ProjectWithTwoListsIsSavedAndOpenedFromTheFirstArgument()
        {
            string project = NewProjectPath();
            MainForm form = Start.MainForm();
            string[] names;
            int[] counts;
            try
            {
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
            string project = NewProjectPath();
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                DateTime at = new DateTime(2027, 3, 14, 9, 30, 15);
                Answering<SchedulerForma>(() => Start.Call(form, "tsScheduler_Click", form, EventArgs.Empty), s =>
                {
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
                form.ListScheduler.Clear();
                Start.ClosingDialogs(() => Start.Call(form, "openDDSx", project));

                Scheduler read = Assert.Single(form.ListScheduler);
                Assert.Equal(1, read.List);
                Assert.Equal(Lists(form).TabPages[1].Text, read.Imeliste);
                Assert.False(read.Everyday);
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
                    for (int i = 1; i < 32; i++)
                        Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                });
                Assert.Empty(early);
                Assert.Equal(32, Lists(form).TabPages.Count);
                var shown = Start.ClosingDialogs(() => Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty));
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
                byte[] dnt = Enumerable.Repeat((byte)0xFF, 2 + 224 * 8 + 2).ToArray();
                dnt[0] = 8;
                dnt[1] = 8;
                dnt[dnt.Length - 2] = 0x04;
                dnt[dnt.Length - 1] = 0xE4;
                string font = Path.Combine(Path.GetTempPath(), "ds2017-font-" + Guid.NewGuid().ToString("N") + ".dnt");
                File.WriteAllBytes(font, dnt);
                DMVFolder fonts = Start.Get<FlowLayoutPanel>(form, "flData").Controls.OfType<DMVFolder>().First(f => f.Type == 4);
                Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { font }, fonts));
                File.Delete(font);
                int lists = Lists(form).TabPages.Count;

                Start.ClosingDialogs(() => Start.Call(form, "addTestListToolStripMenuItem_Click", form, EventArgs.Empty));

                Assert.Equal(lists + 1, Lists(form).TabPages.Count);
                Assert.Equal(lists, Lists(form).SelectedIndex);
                // The 11 objects of TestList.ini, the time panel preceded by its wipe.
                var panels = Lists(form).TabPages[lists].Controls[0].Controls.OfType<DisplejObjekat>().ToList();
                Assert.Equal(12, panels.Count);
                // The vertical line panels take their pictures, saved into the library, as background.
                List<DMVFile> pictures = (List<DMVFile>)Start.Call(form, "getAllPictureFiles");
                Assert.Equal(new[] { "Even", "Odd" }, panels.Where(p => p.IndeksMedija >= 0).Select(p => pictures[p.IndeksMedija].FileName).ToArray());
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
