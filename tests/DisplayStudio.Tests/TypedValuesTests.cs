/*
 * These tests type numbers into NumericUpDown fields through the field's inner text box, then
 * leave the field or press OK, and check what the program stored. The dialogs are MainForm's own,
 * and their handlers and private fields are reached by reflection through Start. Typed writes the
 * text and, unless told not to, calls OnLeave as Tab would. TypedAndOK builds on Typed to fill one
 * field of a dialog and confirm it. Some tests leave the last value unvalidated on purpose, so OK
 * itself must read the typed text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// Numbers typed into fields and followed by Tab or OK (Mono keeps them in the field's text
    /// until then): $ Commands, Text Properties' Top, the sequencer simulator's parameters, the
    /// Freeze of Image and Animation Properties, a dynamic panel's index; $ Commands onto the list
    /// shown; a script of several lines in DScript.
    /// </summary>
    public class TypedValuesTests
    {
        /// <summary>
        /// Text typed into the field's text box; Mono's field keeps its Value until it validates.
        /// With leave, the field is then left, as Tab does.
        /// </summary>
        static void Typed(NumericUpDown num, string text, bool leave = true)
        {
            // Single requires exactly one TextBox inside the field, and throws otherwise.
            num.Controls.OfType<TextBox>().Single().Text = text;
            if (leave) Start.Call(num, "OnLeave", EventArgs.Empty);
        }

        [Fact]
        public void DollarCommandsTakeTypedNumbersOnOK()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 12);
                // The panel count taken before lets Skip(before) return only the panels that OK
                // adds.
                int before = Start.Get<TabControl>(form, "tabControlTimeline").TabPages[0].Controls[0].Controls.Count;
                DollarCommands dc = new DollarCommands { mainform = form };
                Start.Get<TextBox>(dc, "tbKomanda").Text = "$B";
                // leave is false here, so all four numbers are still only text when OK is clicked.
                foreach (var typed in new[] { Tuple.Create("numStart", "7"), Tuple.Create("numNumber", "4"), Tuple.Create("numStep", "2"), Tuple.Create("numFormat", "3") })
                    Typed(Start.Get<NumericUpDown>(dc, typed.Item1), typed.Item2, false);
                Start.Call(dc, "btnOK_Click", dc, EventArgs.Empty);

                var added = Start.Get<TabControl>(form, "tabControlTimeline").TabPages[0].Controls[0].Controls.OfType<DisplejObjekat>().Skip(before);
                // Starting at 7 and stepping by 2, two panels are expected, written with three
                // digits: $B007 and $B009.
                Assert.Equal(new[] { "$B007", "$B009" }, added.Select(p => p.Textobjects.Single().Text).ToArray());
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void DollarCommandsAddToTheListShown()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 8);
                // Three new lists plus the existing one make four tabs.
                for (int i = 0; i < 3; i++)
                    Start.Call(form, "tsAddNewList_Click", form, EventArgs.Empty);
                TabControl lists = Start.Get<TabControl>(form, "tabControlTimeline");
                lists.SelectedIndex = 0;
                DollarCommands dc = new DollarCommands { mainform = form };
                Start.Get<TextBox>(dc, "tbKomanda").Text = "$T";
                Start.Call(dc, "btnOK_Click", dc, EventArgs.Empty);

                // Only the selected first list gains the $T panel, giving counts 1, 0, 0, 0.
                Assert.Equal(new[] { 1, 0, 0, 0 }, lists.TabPages.Cast<TabPage>().Select(p => p.Controls[0].Controls.OfType<DisplejObjekat>().Count()).ToArray());
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>The dialog that open shows, with text typed into its field and OK clicked.</summary>
        static void TypedAndOK(Action open, string field, params string[] typed)
        {
            Start.Answering<Form>(open, f =>
            {
                // The field is looked up by name on whatever form the open action shows.
                NumericUpDown num = Start.Get<NumericUpDown>(f, field);
                // Each value before the last is left with Tab.
                foreach (string t in typed.Take(typed.Length - 1))
                {
                    Typed(num, t);
                    Start.Call(num, "OnLostFocus", EventArgs.Empty);
                }
                // The last value is typed without leaving the field, so btnOK_Click must take it
                // from the text.
                Typed(num, typed.Last(), false);
                Start.Call(f, "btnOK_Click", f, EventArgs.Empty);
            });
        }

        [Fact]
        public void FreezeAndPanelIndexTypedAreStoredOnOK()
        {
            MainForm form = Start.MainForm();
            try
            {
                string bmp = Start.Temp("pic.bmp");
                using (Bitmap b = new Bitmap(96, 16))
                    b.Save(bmp, ImageFormat.Bmp);
                var panels = Start.Get<TabControl>(form, "tabControlTimeline").TabPages[0].Controls[0].Controls;
                // Each entry gives the file, the library folder to add it to, and the values typed
                // into Freeze. For the picture, 50 is left with Tab and then replaced by 7, so 7
                // must be stored.
                foreach (var added in new[] { Tuple.Create(bmp, 5, new[] { "50", "7" }), Tuple.Create(Start.Gif("anim", 96, 16, 2), 7, new[] { "5" }) })
                {
                    Start.ClosingDialogs(() => Start.Call(form, "addFiles", new[] { added.Item1 }, Start.Folder(form, added.Item2)));
                    // Single expects the files pane to list only the file just added.
                    DMVFile file = Start.Get<FlowLayoutPanel>(form, "flFiles").Controls.OfType<DMVFile>().Single();
                    TypedAndOK(() => Start.Call(form, "file_WasDoubleClicked", file, EventArgs.Empty), "numFreeze", added.Item3);
                }
                Start.Call(form, "button2_Click", form, EventArgs.Empty);
                // panels[2] is the third panel, after the picture and the animation.
                TypedAndOK(() => Start.Call(form, "OtvoriProperties", panels[2]), "numIndex", "3");

                DisplejObjekat[] on = panels.OfType<DisplejObjekat>().ToArray();
                // The expected order follows the panel order: the picture's Freeze 7, the
                // animation's Freeze 5, then the index 3.
                Assert.Equal(new[] { 7, 5, 3 }, new[] { on[0].Freeze, on[1].Freeze, on[2].dynamicPanelIndex });
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void TopTypedAndLeftWithTabMovesTheText()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.AddFont(form, 12);
                var starts = new List<int>();
                Start.Call(typeof(TextAndPreviewTests), "TextWorkedOn", form, (Action<PropText>)(text =>
                {
                    text.iscrtajTekst();
                    NumericUpDown numTop = Start.Get<NumericUpDown>(text, "numTop");
                    foreach (string typed in new[] { "2", "3" })
                    {
                        // Each value is entered, typed and left in turn. Ystart is read after
                        // every leave, so each value has to move the text on its own.
                        Start.Call(numTop, "OnEnter", EventArgs.Empty);
                        Typed(numTop, typed);
                        starts.Add(Start.Get<int>(Start.Get<System.Collections.IList>(text, "displayobjects")[1], "Ystart"));
                    }
                }));

                // The two reads, 2 then 3, show the second leave moved the text again.
                Assert.Equal(new[] { 2, 3 }, starts);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void SimulatorParameterTypedAndLeftIsStoredOnOK()
        {
            MainForm form = (MainForm)Start.Call(typeof(SequencerTests), "InSequencerMode");
            try
            {
                int shown = -1;
                Start.Call(typeof(SequencerTests), "AddingSequence", form, "Both", (Action<SekvencerSimulator>)(sim =>
                {
                    // The last numeric field of the parameter panel is the one whose value lands
                    // in bPS[2].
                    NumericUpDown level = Start.Get<FlowLayoutPanel>(sim, "flpParametri").Controls.OfType<NumericUpDown>().Last();
                    Typed(level, "100");
                    // bPS[2] is read before OK, so leaving the field alone must already update it.
                    shown = Start.Get<byte[]>(sim, "bPS")[2];
                    Start.Call(sim, "btnOK_Click", sim, EventArgs.Empty);
                }));

                Assert.Equal(100, shown);
                DisplejObjekat both = form.tabControlSekvencer.TabPages[0].Controls[0].Controls.OfType<DisplejObjekat>().Single();
                // After OK the sequence panel's Parametri[2] holds the same 100.
                Assert.Equal(100, both.Sep.Parametri[2]);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ScriptOfSeveralLinesCompiles()
        {
            MainForm form = Start.MainForm();
            try
            {
                Start.Call(form, "toolStripButton12_Click_1", form, EventArgs.Empty);
                // Single expects exactly one DScript window open after the toolbar click.
                DScript ds = Application.OpenForms.OfType<DScript>().Single();
                // Lines as the editor's text box holds them typed: each Enter gives "\n" under Mono.
                Start.Get<Control>(ds, "code").Text = "LIST 5;\nSLEEP 100;\nPRINT;";
                Start.Call(ds, "compileToolStripMenuItem_Click", ds, EventArgs.Empty);
                // The window is closed before lbOutput is read, and the read goes through the
                // reference still held.
                ds.Close();

                // A single output line of "Compile: Success" means all three lines compiled
                // without errors being listed.
                Assert.Equal(new object[] { "Compile: Success" }, Start.Get<ListBox>(ds, "lbOutput").Items.Cast<object>().ToArray());
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
