using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DisplayStudio2017;
using LORSATRO;
using SignStandIn;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// The parameters screen's table jobs against the sign stand-in on a free loopback port: the
    /// device's parameters read as MainForm reads them on connect, then the table view and the
    /// table writer opened as the parameters screen opens them.
    /// </summary>
    public class TableTests : IDisposable
    {
        private readonly Sign sign = new Sign();
        private readonly LORSATROController controller;
        private readonly List<string> errors = new List<string>();

        public TableTests()
        {
            LORSATRO.Utils.UDP_timeout = 300;
            LORSATRO.Utils.UDP_resend_num = 3;
            sign.Start(0);
            controller = new LORSATROController("127.0.0.1", sign.Port, 1000);
            controller.Error += (message, code) => { lock (errors) errors.Add(message); };
        }

        public void Dispose()
        {
            sign.Dispose();
        }

        private Parametri_v2 readParameters()
        {
            Parametri_v2 read = null;
            controller.ParametersProcessed += p => read = p;
            controller.requestParametersAll();
            Stopwatch sw = Stopwatch.StartNew();
            while (read == null && sw.ElapsedMilliseconds < 10000) Thread.Sleep(20);
            Assert.NotNull(read);
            return read;
        }

        /// <summary>
        /// View table on Table-Libraries (four columns, one a pair of dates) as btnViewTable_Click
        /// opens it, its replies coming from the stand-in: every column and row fills, the first
        /// column shows in every row, and the grid paints.
        /// </summary>
        [Fact]
        public void ViewTableFillsAndPaintsATableOfSeveralColumns()
        {
            Parametri_v2 parameters = readParameters();
            MainForm main = Start.MainForm();
            int index = parameters.RedniBrojParametra("Table-Libraries");
            TableForm table = new TableForm(new DeviceTable(parameters, index), "1001", false);
            try
            {
                table.Text = "Table-Libraries";
                table.Parametri = parameters;
                // the form's own controller speaks to port 51812; the stand-in's port is taken instead
                Start.Set(table, "api_controller", controller);
                EventInfo processed = typeof(LORSATROController).GetEvent("TableProcessed");
                processed.AddEventHandler(controller, Delegate.CreateDelegate(processed.EventHandlerType, table, "ptt_TableProcessed"));
                Start.Call(table, "readTable");
                table.Show();
                DataGridView grid = table.dgvTable;
                Stopwatch sw = Stopwatch.StartNew();
                while (grid.Rows.Count < 5 && sw.ElapsedMilliseconds < 10000 && errors.Count == 0)
                    Application.DoEvents();

                lock (errors) Assert.Empty(errors);
                Assert.Equal(new[] { "Loaded", "Uploaded", "Changed", "Files", "MD5" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal(new object[] { "FT1", "FT2", "FT3", "FT4", "FT5", "FT7", "FT8", "FT22" }, grid.Rows.Cast<DataGridViewRow>().Take(8).Select(r => r.HeaderCell.Value));
                Assert.All(grid.Rows.Cast<DataGridViewRow>().Take(4), r => Assert.Equal("0", r.Cells[0].Value));
                // a selected cell paints in the selection's white on the grid's white
                Assert.All(grid.Rows.Cast<DataGridViewRow>().Skip(1), r => Assert.False(r.Cells[0].Selected));
                using (Bitmap b = new Bitmap(grid.Width, grid.Height))
                using (Graphics g = Graphics.FromImage(b))
                    Start.Call(grid, "OnPaint", new PaintEventArgs(g, grid.ClientRectangle));
            }
            finally
            {
                table.Dispose();
                main.Dispose();
            }
        }

        /// <summary>
        /// Write table on the parameters screen opens the table writer with the device's tables
        /// to choose from.
        /// </summary>
        [Fact]
        public void WriteTableOpensTheWriterOnTheDevicesTables()
        {
            Parametri_v2 parameters = readParameters();
            MainForm main = Start.MainForm();
            ParametriForma_v2 screen = new ParametriForma_v2("1001");
            try
            {
                screen.ParametriV2 = parameters;
                screen.Show();
                Button write = Start.Get<Button>(screen, "btnWriteTable");
                List<string> shown = Start.ClosingDialogs(write.PerformClick);
                Assert.Contains(shown, s => s.StartsWith("Write Table") && s.Contains("\nLibraries\n"));
            }
            finally
            {
                screen.Dispose();
                main.Dispose();
            }
        }

        /// <summary>
        /// A parameter whose name ends in an empty pair of brackets is listed on the parameters
        /// screen with the device's other parameters.
        /// </summary>
        [Fact]
        public void ParameterNamedWithEmptyBracketsIsListed()
        {
            Start.Call(sign, "dodaj", (byte)0x80, (byte)1, "Mode()", new byte[] { 0 });
            Parametri_v2 parameters = readParameters();
            MainForm main = Start.MainForm();
            ParametriForma_v2 screen = new ParametriForma_v2("1001");
            try
            {
                screen.Show();
                screen.setParamModel(parameters.ParamList);
                List<ModelParameter> groups = Start.Get<List<ModelParameter>>(screen, "modelParameters");
                Assert.Contains(groups.SelectMany(g => g.Children), p => p.Name == "Mode()");
            }
            finally
            {
                screen.Dispose();
                main.Dispose();
            }
        }

        /// <summary>
        /// Save parameters and tables to Excel from a device that has no tables writes the
        /// parameters to the file chosen and closes the please-wait window.
        /// </summary>
        [Fact]
        public void SaveAllWithoutTablesWritesTheParameters()
        {
            Parametri_v2 parameters = readParameters();
            parameters.ParamList = parameters.ParamList.TakeWhile(p => !p.Name.StartsWith("Table-")).ToList();
            MainForm main = Start.MainForm();
            ParametriForma_v2 screen = new ParametriForma_v2("1001");
            try
            {
                screen.ParametriV2 = parameters;
                Start.Set(screen, "apiContoller", controller);
                screen.Show();
                string path = Start.Temp("all.xls");
                Start.Set(screen, "pathSveTabele", path);
                Start.ClosingDialogs(() => Start.Call(screen, "Export_To_Excel", path));
                Assert.True(System.IO.File.Exists(path));
                Assert.False(Start.Get<Form>(screen, "pleaseW").Visible);
            }
            finally
            {
                screen.Dispose();
                main.Dispose();
            }
        }

        /// <summary>
        /// A parameter file whose Value is not a number is not taken in silence: the one-wire
        /// parameters window says the import failed.
        /// </summary>
        [Fact]
        public void ParameterFileWithAValueThatIsNoNumberShowsAnError()
        {
            string file = Start.Temp("parameters.xlsx");
            var wb = new NPOI.XSSF.UserModel.XSSFWorkbook();
            var sheet = wb.CreateSheet("Parameters");
            string[][] rows = { new[] { "Number", "Name", "Group", "Editable", "Type", "Value" }, new[] { "1", "Display width", "Display", "1", "int", "wide" } };
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < 6; c++)
                    row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            using (var fs = System.IO.File.Create(file)) wb.Write(fs);
            using (OneWireCommunicationParameters form = new OneWireCommunicationParameters())
            {
                List<string> shown = Start.ClosingDialogs(() => Start.Call(form, "RestoreParametersFromExcel", file));
                Assert.Contains(shown, s => s.StartsWith("Error"));
            }
        }
    }
}
