// Stand-in for the Microsoft Excel interop (tlbimp'd "Interop.Excel", global namespace Excel):
// Application, Workbooks, Workbook, Sheets, Worksheet/_Worksheet, Range and the enums the
// program uses. Workbooks are held and written with NPOI (.xls through HSSF, .xlsx through
// XSSF), so no Excel needs to be installed. Interior is the program's own Excel/Interior.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Excel
{
    /// <summary>
    /// Imitates the Excel interop objects on top of NPOI. Application holds Workbooks, whose Add
    /// and Open set the active Workbook, and Sheets and Worksheets wrap NPOI sheets. Range turns
    /// 1-based Excel addresses into 0-based NPOI row and cell calls, creating rows and cells only
    /// where a call asks for them. Cell styles and fonts are not edited in place: Workbook caches
    /// one derived style or font per base index and change key, so repeated formatting reuses them.
    /// Saving writes the whole workbook through memory.
    /// </summary>
    public enum XlFileFormat { xlWorkbookNormal = -4143, xlOpenXMLWorkbook = 51 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
    public enum XlPlatform { xlMacintosh = 1, xlWindows = 2, xlMSDOS = 3 }
    public enum XlRangeValueDataType { xlRangeValueDefault = 10 }
    public enum XlWBATemplate { xlWBATWorksheet = -4167 }

    public class Application
    {
        private readonly Workbooks workbooks;
        internal Workbook ActiveWorkbook;

        public Application()
        {
            workbooks = new Workbooks(this);
        }

        /// <summary>Kept for the callers; no dialog is ever shown.</summary>
        public bool DisplayAlerts { get; set; }

        public Workbooks Workbooks { get { return workbooks; } }

        /// <summary>The sheets of the active (last opened or added) workbook.</summary>
        public Sheets Sheets { get { return ActiveWorkbook == null ? null : ActiveWorkbook.Sheets; } }

        public void Quit()
        {
            ActiveWorkbook = null;
        }
    }

    public class Workbooks
    {
        private readonly Application app;

        internal Workbooks(Application app)
        {
            this.app = app;
        }

        /// <summary>A new workbook holding one empty sheet, "Sheet1".</summary>
        public Workbook Add(object Template = null)
        {
            // Template is ignored here, whereas Excel uses it to choose the new workbook's
            // contents.
            var wb = new Workbook(app, new HSSFWorkbook(), null);
            wb.Sheets.Add();
            app.ActiveWorkbook = wb;
            return wb;
        }

        /// <summary>Reads an .xls or .xlsx file; the other arguments are Excel's and change nothing here.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            IWorkbook book;
            using (var fs = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                book = WorkbookFactory.Create(fs);
            var wb = new Workbook(app, book, Path.GetFullPath(Filename));
            app.ActiveWorkbook = wb;
            return wb;
        }
    }

    public class Workbook
    {
        internal readonly Application App;
        internal readonly IWorkbook Book;
        internal string FullName;
        private readonly Sheets sheets;
        private readonly Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
        private readonly Dictionary<string, IFont> fonts = new Dictionary<string, IFont>();

        internal Workbook(Application app, IWorkbook book, string fullName)
        {
            App = app;
            Book = book;
            FullName = fullName;
            sheets = new Sheets(this);
        }

        public Sheets Sheets { get { return sheets; } }
        public Sheets Worksheets { get { return sheets; } }

        /// <summary>Writes the workbook to the file it came from; a new one goes to Book1.xls in Documents.</summary>
        public void Save()
        {
            if (FullName == null)
                FullName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Book1.xls");
            Write(FullName);
        }

        public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null,
            object Local = null)
        {
            // FileFormat, Password and AccessMode are ignored here, unlike Excel, which saves in
            // the format FileFormat names. The bytes follow the NPOI workbook type (HSSF from Add
            // gives .xls), whatever extension Filename has.
            string path = Path.GetFullPath((string)Filename);
            Write(path);
            FullName = path;
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                if (Filename is string) SaveAs(Filename);
                else Save();
            }
            if (App.ActiveWorkbook == this) App.ActiveWorkbook = null;
        }

        private void Write(string path)
        {
            try
            {
                // Written to memory first, so a failed write leaves the old file whole.
                var ms = new MemoryStream();
                Book.Write(ms, true);
                File.WriteAllBytes(path, ms.ToArray());
            }
            catch (IOException ex)
            {
                // Excel reports a file it cannot write (open elsewhere) with this HRESULT.
                throw new COMException(ex.Message, unchecked((int)0x800A03EC));
            }
        }

        /// <summary>A style like baseStyle with one change, made once and then reused (a workbook holds few styles).</summary>
        internal ICellStyle StyleWith(ICellStyle baseStyle, string key, Action<ICellStyle> change)
        {
            if (baseStyle == null) baseStyle = Book.GetCellStyleAt(0);
            string k = baseStyle.Index + "|" + key;
            ICellStyle s;
            if (!styles.TryGetValue(k, out s))
            {
                s = Book.CreateCellStyle();
                s.CloneStyleFrom(baseStyle);
                change(s);
                styles[k] = s;
                styles[s.Index + "|" + key] = s;
            }
            return s;
        }

        internal IFont FontWith(IFont baseFont, string key, Action<IFont> change)
        {
            string k = baseFont.Index + "|" + key;
            IFont f;
            if (!fonts.TryGetValue(k, out f))
            {
                f = Book.CreateFont();
                f.FontName = baseFont.FontName;
                f.FontHeight = baseFont.FontHeight;
                f.IsBold = baseFont.IsBold;
                f.IsItalic = baseFont.IsItalic;
                f.Color = baseFont.Color;
                change(f);
                fonts[k] = f;
                fonts[f.Index + "|" + key] = f;
            }
            return f;
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook wb;

        internal Sheets(Workbook wb)
        {
            this.wb = wb;
        }

        public int Count { get { return wb.Book.NumberOfSheets; } }

        /// <summary>Sheets are numbered from 1, as in Excel; a name works too.</summary>
        [System.Runtime.CompilerServices.IndexerName("Sheet")]
        public Worksheet this[object index] { get { return get_Item(index); } }

        public Worksheet get_Item(object index)
        {
            ISheet s = index is string ? wb.Book.GetSheet((string)index) : wb.Book.GetSheetAt(Convert.ToInt32(index) - 1);
            if (s == null) throw new COMException("Sheet not found: " + index, unchecked((int)0x8002000B));
            return new Worksheet(wb, s);
        }

        public Worksheet get__Default(object index)
        {
            return get_Item(index);
        }

        /// <summary>Adds a sheet named "SheetN" before Before, after After, or else first.</summary>
        public Worksheet Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Count and Type are ignored, so exactly one worksheet is added, where Excel adds
            // Count sheets. With neither Before nor After it goes first, where Excel puts it
            // before the active sheet. Example: with Sheet1 and Sheet3 present, n starts at 3, so
            // the new sheet is Sheet4.
            int n = wb.Book.NumberOfSheets + 1;
            while (wb.Book.GetSheet("Sheet" + n) != null) n++;
            ISheet s = wb.Book.CreateSheet("Sheet" + n);
            int pos = 0;
            if (Before is Worksheet) pos = ((Worksheet)Before).Position;
            else if (After is Worksheet) pos = ((Worksheet)After).Position + 1;
            wb.Book.SetSheetOrder(s.SheetName, pos);
            wb.Book.SetActiveSheet(pos);
            wb.Book.SetSelectedTab(pos);
            return new Worksheet(wb, s);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < wb.Book.NumberOfSheets; i++)
                yield return new Worksheet(wb, wb.Book.GetSheetAt(i));
        }
    }

    public class _Worksheet
    {
        internal readonly Workbook Wb;
        internal readonly ISheet Sheet;

        internal _Worksheet(Workbook wb, ISheet sheet)
        {
            Wb = wb;
            Sheet = sheet;
        }

        internal int Position { get { return Wb.Book.GetSheetIndex(Sheet); } }

        public string Name
        {
            get { return Sheet.SheetName; }
            set { Wb.Book.SetSheetName(Position, value); }
        }

        /// <summary>All cells of the sheet; Cells[row, column] is one cell.</summary>
        public Range Cells { get { return new Range(this, 1, 1, 0, 0); } }

        /// <summary>All columns of the sheet (for AutoFit).</summary>
        public Range Columns { get { return new Range(this, 1, 1, 0, 0); } }

        /// <summary>Range[cell1, cell2]: the rectangle between two cells.</summary>
        public RangeAccessor Range { get { return new RangeAccessor(this); } }

        public Range get_Range(object Cell1, object Cell2 = null)
        {
            return Range[Cell1, Cell2];
        }

        public class RangeAccessor
        {
            private readonly _Worksheet ws;

            internal RangeAccessor(_Worksheet ws)
            {
                this.ws = ws;
            }

            public Range this[object Cell1, object Cell2 = null]
            {
                get
                {
                    global::Excel.Range a = ws.ToRange(Cell1);
                    global::Excel.Range b = Cell2 == null ? a : ws.ToRange(Cell2);
                    return new global::Excel.Range(ws, Math.Min(a.R1, b.R1), Math.Min(a.C1, b.C1), Math.Max(a.R2, b.R2), Math.Max(a.C2, b.C2));
                }
            }
        }

        private Range ToRange(object o)
        {
            var r = o as Range;
            if (r != null) return r;
            // An "A1" or "A1:C3" address.
            var a = CellRangeAddress.ValueOf((string)o);
            return new Range(this, a.FirstRow + 1, a.FirstColumn + 1, a.LastRow + 1, a.LastColumn + 1);
        }
    }

    public class Worksheet : _Worksheet
    {
        internal Worksheet(Workbook wb, ISheet sheet) : base(wb, sheet) { }
    }

    /// <summary>Range.Value, which Excel also takes with a data-type argument: Value[type].</summary>
    public class RangeValue
    {
        private readonly Range range;
        private readonly object data;

        internal RangeValue(Range range) { this.range = range; }
        private RangeValue(object data) { this.data = data; }

        public object this[XlRangeValueDataType type]
        {
            // The data-type argument is ignored and Value2 is returned, so dates come back as
            // serial numbers, where Excel's Value gives DateTime.
            get { return range.Value2; }
            set { range.Value2 = value; }
        }

        public static implicit operator RangeValue(object[,] values) { return new RangeValue(values); }

        internal object Data { get { return data; } }
    }

    /// <summary>A rectangle of cells, 1-based and inclusive. R2/C2 of 0 means "to the end of the sheet".</summary>
    public class Range
    {
        internal readonly _Worksheet Ws;
        internal readonly int R1, C1, R2, C2;

        internal Range(_Worksheet ws, int r1, int c1, int r2, int c2)
        {
            Ws = ws;
            R1 = r1; C1 = c1; R2 = r2; C2 = c2;
        }

        private ISheet Sheet { get { return Ws.Sheet; } }
        private Workbook Wb { get { return Ws.Wb; } }

        /// <summary>The cell at row, column counted from this range's top left corner (1, 1).</summary>
        public dynamic this[object row, object column]
        {
            get { return Cell(row, column); }
            set { object v = value; Cell(row, column).Value2 = v is Range ? ((Range)v).Value2 : v; }
        }

        private Range Cell(object row, object column)
        {
            int r = R1 + Convert.ToInt32(row) - 1, c = C1 + Convert.ToInt32(column) - 1;
            return new Range(Ws, r, c, r, c);
        }

        public Range Cells { get { return this; } }
        public Range Columns { get { return this; } }
        public Range EntireColumn { get { return new Range(Ws, 1, C1, 0, C2); } }

        /// <summary>The range of RowSize x ColumnSize cells from this one's top left corner. Called as
        /// Resize[rows, columns] or Resize(rows, columns), as Excel's late binding allows both.</summary>
        public dynamic Resize { get { return new ResizeAccessor(this); } }

        private class ResizeAccessor : System.Dynamic.DynamicObject
        {
            private readonly Range r;
            internal ResizeAccessor(Range r) { this.r = r; }

            private Range Get(object[] size)
            {
                return new Range(r.Ws, r.R1, r.C1, r.R1 + Convert.ToInt32(size[0]) - 1, r.C1 + Convert.ToInt32(size[1]) - 1);
            }

            public override bool TryGetIndex(System.Dynamic.GetIndexBinder binder, object[] indexes, out object result)
            {
                result = Get(indexes);
                return true;
            }

            public override bool TryInvoke(System.Dynamic.InvokeBinder binder, object[] args, out object result)
            {
                result = Get(args);
                return true;
            }
        }

        public RangeValue Value
        {
            get { return new RangeValue(this); }
            set { Value2 = value.Data; }
        }

        public void set_Value(object RangeValueDataType, object value)
        {
            Value2 = value;
        }

        /// <summary>One cell: its value. Several: a 1-based [rows, columns] array. Setting a 2-D array
        /// fills from the top left; any other value goes into every cell.</summary>
        public object Value2
        {
            get
            {
                if (R1 == R2 && C1 == C2) return Read(GetCell(R1, C1, false));
                // For an open-ended range (R2 or C2 of 0) only the used rows and columns are read
                // here, not the whole sheet as in Excel.
                int rows = LastRow - R1 + 1, cols = LastColumn - C1 + 1;
                var a = Array.CreateInstance(typeof(object), new[] { rows, cols }, new[] { 1, 1 });
                for (int r = 0; r < rows; r++)
                    for (int c = 0; c < cols; c++)
                        a.SetValue(Read(GetCell(R1 + r, C1 + c, false)), r + 1, c + 1);
                return a;
            }
            set
            {
                var a = value as Array;
                if (a != null && a.Rank == 2)
                {
                    int rows = Math.Min(a.GetLength(0), LastRow - R1 + 1), cols = Math.Min(a.GetLength(1), LastColumn - C1 + 1);
                    int lr = a.GetLowerBound(0), lc = a.GetLowerBound(1);
                    for (int r = 0; r < rows; r++)
                        for (int c = 0; c < cols; c++)
                            Write(GetCell(R1 + r, C1 + c, true), a.GetValue(lr + r, lc + c));
                }
                else
                    foreach (ICell cell in EachCell(true)) Write(cell, value);
            }
        }

        /// <summary>"@" for text, "General", or any Excel number format.</summary>
        public object NumberFormat
        {
            set
            {
                string fmt = (string)value;
                Action<ICellStyle> change = s => s.DataFormat = Wb.Book.CreateDataFormat().GetFormat(fmt);
                if (R2 == 0)
                    for (int c = C1; c <= C2; c++)
                        Sheet.SetDefaultColumnStyle(c - 1, Wb.StyleWith(Sheet.GetColumnStyle(c - 1), "fmt" + fmt, change));
                foreach (ICell cell in EachCell(R2 != 0)) cell.CellStyle = Wb.StyleWith(cell.CellStyle, "fmt" + fmt, change);
            }
        }

        /// <summary>Width in characters of every column of the range.</summary>
        public object ColumnWidth
        {
            set
            {
                int w = (int)Math.Round(Convert.ToDouble(value) * 256);
                // Widths above 255 characters are cut to 255 here, where Excel raises an error.
                for (int c = C1; c <= LastColumn; c++) Sheet.SetColumnWidth(c - 1, Math.Min(w, 255 * 256));
            }
        }

        public void AutoFit()
        {
            for (int c = C1; c <= LastColumn; c++) Sheet.AutoSizeColumn(c - 1);
        }

        public RangeInterior Interior { get { return new RangeInterior(this); } }

        public RangeFont Font { get { return new RangeFont(this); } }

        public object Merge(object Across = null)
        {
            // Across is ignored, so the whole rectangle becomes one merged region, where Excel
            // with Across true merges each row on its own.
            if (LastRow > R1 || LastColumn > C1)
                Sheet.AddMergedRegion(new CellRangeAddress(R1 - 1, LastRow - 1, C1 - 1, LastColumn - 1));
            return null;
        }

        public object ClearContents()
        {
            foreach (ICell cell in EachCell(false)) cell.SetBlank();
            return null;
        }

        internal int LastRow { get { return R2 != 0 ? R2 : Math.Max(R1, Sheet.LastRowNum + 1); } }

        internal int LastColumn
        {
            get
            {
                if (C2 != 0) return C2;
                int last = C1;
                for (int r = Sheet.FirstRowNum; r <= Sheet.LastRowNum; r++)
                {
                    IRow row = Sheet.GetRow(r);
                    if (row != null) last = Math.Max(last, row.LastCellNum);
                }
                return last;
            }
        }

        /// <summary>The cells of the range; only those that exist unless create is set.</summary>
        internal IEnumerable<ICell> EachCell(bool create)
        {
            int lastRow = LastRow, lastCol = LastColumn;
            for (int r = R1; r <= lastRow; r++)
            {
                if (!create && Sheet.GetRow(r - 1) == null) continue;
                for (int c = C1; c <= lastCol; c++)
                {
                    ICell cell = GetCell(r, c, create);
                    if (cell != null) yield return cell;
                }
            }
        }

        private ICell GetCell(int r, int c, bool create)
        {
            IRow row = Sheet.GetRow(r - 1);
            if (row == null)
            {
                if (!create) return null;
                row = Sheet.CreateRow(r - 1);
            }
            ICell cell = row.GetCell(c - 1);
            if (cell == null && create)
            {
                cell = row.CreateCell(c - 1);
                ICellStyle colStyle = Sheet.GetColumnStyle(c - 1);
                if (colStyle != null) cell.CellStyle = colStyle;
            }
            return cell;
        }

        private static object Read(ICell cell)
        {
            if (cell == null) return null;
            CellType t = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (t)
            {
                case CellType.String: return cell.StringCellValue;
                case CellType.Numeric: return cell.NumericCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                default: return null;
            }
        }

        /// <summary>As Excel does: text in a "@" cell stays text, elsewhere a number written as text becomes a number.</summary>
        private static void Write(ICell cell, object value)
        {
            if (value == null) { cell.SetBlank(); return; }
            if (value is bool) { cell.SetCellValue((bool)value); return; }
            if (value is string)
            {
                string s = (string)value;
                double d;
                if (cell.CellStyle.GetDataFormatString() != "@" && s.Trim().Length > 0
                    && double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                    cell.SetCellValue(d);
                else
                    cell.SetCellValue(s);
                return;
            }
            if (value is IConvertible && !(value is char) && !(value is DateTime))
            {
                try { cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture)); return; }
                catch (FormatException) { }
                catch (InvalidCastException) { }
            }
            cell.SetCellValue(Convert.ToString(value, CultureInfo.CurrentCulture));
        }

        internal void SetFill(int oleColor)
        {
            byte r = (byte)(oleColor & 0xFF), g = (byte)((oleColor >> 8) & 0xFF), b = (byte)((oleColor >> 16) & 0xFF);
            Action<ICellStyle> change;
            var hssf = Wb.Book as HSSFWorkbook;
            if (hssf != null)
            {
                HSSFPalette palette = hssf.GetCustomPalette();
                NPOI.HSSF.Util.HSSFColor color = palette.FindColor(r, g, b) ?? palette.FindSimilarColor(r, g, b);
                short index = color.Indexed;
                change = s => { s.FillForegroundColor = index; s.FillPattern = FillPattern.SolidForeground; };
            }
            else
            {
                var color = new XSSFColor();
                color.SetRgb(new[] { r, g, b });
                change = s => { ((XSSFCellStyle)s).SetFillForegroundColor(color); s.FillPattern = FillPattern.SolidForeground; };
            }
            foreach (ICell cell in EachCell(R2 != 0)) cell.CellStyle = Wb.StyleWith(cell.CellStyle, "fill" + oleColor, change);
        }

        internal void SetFont(string key, Action<IFont> change)
        {
            foreach (ICell cell in EachCell(R2 != 0))
            {
                IFont f = Wb.FontWith(cell.CellStyle.GetFont(Wb.Book), key, change);
                cell.CellStyle = Wb.StyleWith(cell.CellStyle, "font" + f.Index, s => s.SetFont(f));
            }
        }
    }

    public class RangeInterior : Interior
    {
        private readonly Range range;
        private object color;

        internal RangeInterior(Range range) { this.range = range; }

        /// <summary>An OLE colour (red in the lowest byte), as ColorTranslator.ToOle gives it.</summary>
        public object Color
        {
            // Each Interior access makes a new RangeInterior, so this gives only a colour set
            // through the same object, and null otherwise. Excel reads the cells' fill instead.
            get { return color; }
            set { color = value; range.SetFill(Convert.ToInt32(value)); }
        }
    }

    public class RangeFont
    {
        private readonly Range range;

        internal RangeFont(Range range) { this.range = range; }

        public object Bold
        {
            set { bool b = Convert.ToBoolean(value); range.SetFont("bold" + b, f => f.IsBold = b); }
        }

        /// <summary>Size in points.</summary>
        public object Size
        {
            set { double pt = Convert.ToDouble(value); range.SetFont("size" + pt, f => f.FontHeightInPoints = pt); }
        }
    }
}
