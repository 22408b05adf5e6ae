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
            string project = Start.Temp("project.ddsx");
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                DateTime at = new DateTime(2027, 3, 14, 9, 30, 15);
                Start.Answering<SchedulerForma>(() => Start.Call(form, "tsScheduler_Click", form, EventArgs.Empty), s =>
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
                Start.AddFont(form, 8);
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
