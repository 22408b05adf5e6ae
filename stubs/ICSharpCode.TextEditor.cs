// Stand-in for ICSharpCode.TextEditor, SharpDevelop's WinForms text editor (namespaces
// ICSharpCode.TextEditor, .Actions, .Document): an editor control over a multi-line TextBox,
// with a gutter for line numbers and bookmarks, a split view, and the edit actions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor.Document
{
    public enum LineViewerStyle { None, FullRow }
    public enum BracketMatchingStyle { Before, After }
    public enum DocumentSelectionMode { Normal, Additive }

    /// <summary>View settings; one object can be shared by several editors.</summary>
    public interface ITextEditorProperties
    {
        DocumentSelectionMode DocumentSelectionMode { get; set; }
        bool ShowSpaces { get; set; }
        bool ShowTabs { get; set; }
        bool ShowEOLMarkers { get; set; }
        bool ShowLineNumbers { get; set; }
        bool AllowCaretBeyondEOL { get; set; }
        bool IsIconBarVisible { get; set; }
        LineViewerStyle LineViewerStyle { get; set; }
        BracketMatchingStyle BracketMatchingStyle { get; set; }
        Font Font { get; set; }
    }

    public class DefaultTextEditorProperties : ITextEditorProperties
    {
        public DocumentSelectionMode DocumentSelectionMode { get; set; }
        public bool ShowSpaces { get; set; }
        public bool ShowTabs { get; set; }
        public bool ShowEOLMarkers { get; set; }
        public bool ShowLineNumbers { get; set; } = true;
        public bool AllowCaretBeyondEOL { get; set; }
        public bool IsIconBarVisible { get; set; }
        public LineViewerStyle LineViewerStyle { get; set; }
        public BracketMatchingStyle BracketMatchingStyle { get; set; } = BracketMatchingStyle.After;
        public Font Font { get; set; } = new Font(FontFamily.GenericMonospace, 10f);
    }

    /// <summary>
    /// In this stub a bookmark's LineNumber stays fixed when lines are inserted or removed above
    /// it. The real editor moves bookmarks along with the text they mark.
    /// </summary>
    public class Bookmark
    {
        public Bookmark(int lineNumber) { LineNumber = lineNumber; }

        /// <summary>0-based line the bookmark is on.</summary>
        public int LineNumber { get; set; }
    }

    public class BookmarkManager
    {
        private readonly List<Bookmark> marks = new List<Bookmark>();

        public List<Bookmark> Marks { get { return marks; } }
    }

    /// <summary>
    /// Unlike the real library, DocumentEventArgs here carries no data, so DocumentChanged handlers
    /// cannot learn where the change was. The real arguments give the document, offset, length and
    /// inserted text of each change.
    /// </summary>
    public class DocumentEventArgs : EventArgs { }

    public interface IDocument
    {
        event EventHandler<DocumentEventArgs> DocumentChanged;
        BookmarkManager BookmarkManager { get; }
        ITextEditorProperties TextEditorProperties { get; }
    }

    internal class DefaultDocument : IDocument
    {
        private readonly TextEditorControl owner;
        private readonly BookmarkManager bookmarks = new BookmarkManager();

        internal DefaultDocument(TextEditorControl owner) { this.owner = owner; }

        public event EventHandler<DocumentEventArgs> DocumentChanged;
        public BookmarkManager BookmarkManager { get { return bookmarks; } }
        public ITextEditorProperties TextEditorProperties { get { return owner.TextEditorProperties; } }

        internal void OnChanged()
        {
            var h = DocumentChanged;
            if (h != null) h(this, new DocumentEventArgs());
        }
    }

    public class SelectionManager
    {
        private readonly TextArea area;

        internal SelectionManager(TextArea area) { this.area = area; }

        public bool HasSomethingSelected { get { return area.SelectionLength > 0; } }

        public void ClearSelection()
        {
            area.SelectionLength = 0;
        }
    }
}

namespace ICSharpCode.TextEditor
{
    public class Caret
    {
        private readonly TextArea area;

        internal Caret(TextArea area) { this.area = area; }

        /// <summary>0-based line of the caret.</summary>
        public int Line { get { return area.LineOf(area.SelectionStart); } }

        public void UpdateCaretPosition()
        {
            area.ScrollToCaret();
            area.Editor.Gutters();
        }
    }

    /// <summary>The text view of an editor; the editor's split view has a second one on the same text.</summary>
    public class TextArea : TextBox
    {
        internal readonly TextEditorControl Editor;
        private readonly SelectionManager selection;
        private readonly Caret caret;

        internal TextArea(TextEditorControl editor)
        {
            Editor = editor;
            selection = new SelectionManager(this);
            caret = new Caret(this);
            Multiline = true;
            AcceptsTab = true;
            AcceptsReturn = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            HideSelection = false;
            Dock = DockStyle.Fill;
            AutoClearSelection = true;
        }

        public IDocument Document { get { return Editor.Document; } }
        public SelectionManager SelectionManager { get { return selection; } }
        public Caret Caret { get { return caret; } }
        public bool AutoClearSelection { get; set; }

        internal void GotoLine(int line)
        {
            int i = LineStart(line);
            if (i < 0) return;
            Select(i, 0);
            ScrollToCaret();
        }

        /// <summary>0-based line holding the character at index (lines end at '\n').</summary>
        internal int LineOf(int index)
        {
            string t = Text;
            int line = 0;
            for (int i = 0; i < index && i < t.Length; i++) if (t[i] == '\n') line++;
            return line;
        }

        /// <summary>Index of the first character of line; -1 past the last line.</summary>
        internal int LineStart(int line)
        {
            string t = Text;
            int i = 0;
            for (int l = 0; l < line; l++)
            {
                i = t.IndexOf('\n', i);
                if (i < 0) return -1;
                i++;
            }
            return i;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // WM_VSCROLL, WM_MOUSEWHEEL: the visible lines moved, so the gutter is drawn again.
            if (m.Msg == 0x115 || m.Msg == 0x20A) Editor.Gutters();
        }
    }

    /// <summary>Holds a TextArea with its gutter (line numbers, bookmark icons).</summary>
    public class TextAreaControl : Panel
    {
        private readonly TextArea area;
        private readonly Gutter gutter;

        internal TextAreaControl(TextEditorControl editor)
        {
            area = new TextArea(editor);
            gutter = new Gutter(editor, area);
            Controls.Add(area);
            Controls.Add(gutter);
            Dock = DockStyle.Fill;
        }

        public TextArea TextArea { get { return area; } }

        internal void UpdateGutter()
        {
            gutter.Relayout();
        }
    }

    internal class Gutter : Control
    {
        private readonly TextEditorControl editor;
        private readonly TextArea area;

        internal Gutter(TextEditorControl editor, TextArea area)
        {
            this.editor = editor;
            this.area = area;
            Dock = DockStyle.Left;
            DoubleBuffered = true;
            BackColor = SystemColors.Control;
        }

        internal void Relayout()
        {
            var p = editor.TextEditorProperties;
            int w = 0;
            if (p.IsIconBarVisible) w += 16;
            if (p.ShowLineNumbers) w += TextRenderer.MeasureText(Math.Max(area.Lines.Length, 1).ToString() + "0", area.Font).Width;
            Width = w;
            Visible = w > 0;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var p = editor.TextEditorProperties;
            int lineHeight = Math.Max(area.Font.Height, 1);
            int first = area.LineOf(area.GetCharIndexFromPosition(new Point(1, 1)));
            int count = Math.Max(area.Lines.Length, 1);
            for (int line = first; line < count; line++)
            {
                int ci = area.LineStart(line);
                int y = ci < 0 ? (line - first) * lineHeight : area.GetPositionFromCharIndex(ci).Y;
                if (y > area.ClientSize.Height) break;
                if (p.IsIconBarVisible && editor.Document.BookmarkManager.Marks.Exists(b => b.LineNumber == line))
                    e.Graphics.FillEllipse(Brushes.SteelBlue, 3, y + (lineHeight - 10) / 2, 10, 10);
                if (p.ShowLineNumbers)
                    TextRenderer.DrawText(e.Graphics, (line + 1).ToString(), area.Font,
                        new Rectangle(p.IsIconBarVisible ? 16 : 0, y, Width - (p.IsIconBarVisible ? 16 : 0) - 2, lineHeight),
                        SystemColors.GrayText, TextFormatFlags.Right);
            }
        }
    }

    public class TextEditorControl : UserControl
    {
        private readonly DefaultDocument document;
        private readonly SplitContainer split;
        private readonly TextAreaControl primary;
        private TextAreaControl secondary;
        private TextAreaControl active;
        private ITextEditorProperties properties = new DefaultTextEditorProperties();
        private bool syncing;
        private int updateLevel;

        public TextEditorControl()
        {
            document = new DefaultDocument(this);
            split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Panel2Collapsed = true };
            primary = NewArea();
            split.Panel1.Controls.Add(primary);
            active = primary;
            Controls.Add(split);
            ApplyProperties();
        }

        private TextAreaControl NewArea()
        {
            var c = new TextAreaControl(this);
            c.TextArea.TextChanged += AreaTextChanged;
            c.TextArea.Enter += (s, e) => active = c;
            c.TextArea.KeyUp += (s, e) => Gutters();
            c.TextArea.MouseUp += (s, e) => Gutters();
            c.TextArea.Resize += (s, e) => Gutters();
            return c;
        }

        private void AreaTextChanged(object sender, EventArgs e)
        {
            if (syncing) return;
            syncing = true;
            try
            {
                // Both views show one document: an edit in one is copied to the other.
                var from = (TextArea)sender;
                foreach (var c in new[] { primary, secondary })
                    if (c != null && c.TextArea != from && c.TextArea.Text != from.Text)
                    {
                        int ss = c.TextArea.SelectionStart;
                        c.TextArea.Text = from.Text;
                        c.TextArea.SelectionStart = Math.Min(ss, from.Text.Length);
                    }
            }
            finally { syncing = false; }
            Gutters();
            document.OnChanged();
        }

        public IDocument Document { get { return document; } }

        public TextAreaControl ActiveTextAreaControl { get { return active; } }

        public override string Text
        {
            // Lines end in "\r\n", as in the real editor; Mono's TextBox gives "\n".
            get { return primary.TextArea.Text.Replace("\r\n", "\n").Replace("\n", "\r\n"); }
            set { primary.TextArea.Text = value ?? ""; }
        }

        /// <summary>The file last saved to; null until then.</summary>
        public string FileName { get; private set; }

        public void SaveFile(string fileName)
        {
            File.WriteAllText(fileName, Text);
            FileName = fileName;
        }

        public bool IsReadOnly
        {
            get { return primary.TextArea.ReadOnly; }
            set
            {
                primary.TextArea.ReadOnly = value;
                if (secondary != null) secondary.TextArea.ReadOnly = value;
            }
        }

        public void BeginUpdate()
        {
            if (updateLevel++ == 0) SuspendLayout();
        }

        public void EndUpdate()
        {
            if (updateLevel > 0 && --updateLevel == 0)
            {
                ResumeLayout();
                Gutters();
                Invalidate(true);
            }
        }

        /// <summary>Shows or hides a second view of the same text below the first.</summary>
        public void Split()
        {
            if (secondary == null)
            {
                secondary = NewArea();
                secondary.TextArea.Font = primary.TextArea.Font;
                secondary.TextArea.ReadOnly = primary.TextArea.ReadOnly;
                syncing = true;
                secondary.TextArea.Text = primary.TextArea.Text;
                syncing = false;
                split.Panel2.Controls.Add(secondary);
                split.Panel2Collapsed = false;
            }
            else
            {
                split.Panel2Collapsed = true;
                split.Panel2.Controls.Remove(secondary);
                secondary.Dispose();
                secondary = null;
                active = primary;
            }
            Gutters();
        }

        public ITextEditorProperties TextEditorProperties
        {
            get { return properties; }
            set { properties = value; ApplyProperties(); }
        }

        public bool ShowSpaces { get { return properties.ShowSpaces; } set { properties.ShowSpaces = value; ApplyProperties(); } }
        public bool ShowTabs { get { return properties.ShowTabs; } set { properties.ShowTabs = value; ApplyProperties(); } }
        public bool ShowEOLMarkers { get { return properties.ShowEOLMarkers; } set { properties.ShowEOLMarkers = value; ApplyProperties(); } }
        public bool ShowLineNumbers { get { return properties.ShowLineNumbers; } set { properties.ShowLineNumbers = value; ApplyProperties(); } }
        public bool AllowCaretBeyondEOL { get { return properties.AllowCaretBeyondEOL; } set { properties.AllowCaretBeyondEOL = value; ApplyProperties(); } }
        public bool IsIconBarVisible { get { return properties.IsIconBarVisible; } set { properties.IsIconBarVisible = value; ApplyProperties(); } }
        public LineViewerStyle LineViewerStyle { get { return properties.LineViewerStyle; } set { properties.LineViewerStyle = value; ApplyProperties(); } }
        public BracketMatchingStyle BracketMatchingStyle { get { return properties.BracketMatchingStyle; } set { properties.BracketMatchingStyle = value; ApplyProperties(); } }

        /// <summary>
        /// Only Font and the gutter width take effect here. ShowSpaces, ShowTabs, ShowEOLMarkers,
        /// AllowCaretBeyondEOL, LineViewerStyle, BracketMatchingStyle and DocumentSelectionMode are
        /// stored but change nothing on screen. The real editor draws space, tab and end-of-line
        /// markers, highlights the current row and matching brackets, and lets the caret go past a
        /// line's end when these are set.
        /// </summary>
        private void ApplyProperties()
        {
            foreach (var c in new[] { primary, secondary })
                if (c != null && properties.Font != null) c.TextArea.Font = properties.Font;
            Gutters();
        }

        internal void Gutters()
        {
            if (updateLevel > 0) return;
            primary.UpdateGutter();
            if (secondary != null) secondary.UpdateGutter();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            active.TextArea.Focus();
        }
    }
}

namespace ICSharpCode.TextEditor.Actions
{
    public interface IEditAction
    {
        void Execute(TextArea textArea);
    }

    public class Cut : IEditAction
    {
        public void Execute(TextArea textArea)
        {
            if (!textArea.ReadOnly) textArea.Cut();
        }
    }

    public class Copy : IEditAction
    {
        public void Execute(TextArea textArea)
        {
            textArea.Copy();
        }
    }

    public class Paste : IEditAction
    {
        public void Execute(TextArea textArea)
        {
            if (!textArea.ReadOnly && Clipboard.ContainsText()) textArea.SelectedText = Clipboard.GetText();
        }
    }

    public class Delete : IEditAction
    {
        public void Execute(TextArea textArea)
        {
            if (textArea.ReadOnly) return;
            if (textArea.SelectionLength > 0) textArea.SelectedText = "";
            else if (textArea.SelectionStart < textArea.TextLength)
            {
                // No selection: the character after the caret, a line break as a whole.
                int s = textArea.SelectionStart;
                int n = textArea.Text.Substring(s).StartsWith("\r\n") ? 2 : 1;
                textArea.Select(s, n);
                textArea.SelectedText = "";
            }
        }
    }

    /// <summary>Puts a bookmark on the caret's line, or takes it away.</summary>
    public class ToggleBookmark : IEditAction
    {
        public void Execute(TextArea textArea)
        {
            var marks = textArea.Document.BookmarkManager.Marks;
            int line = textArea.Caret.Line;
            if (marks.RemoveAll(b => b.LineNumber == line) == 0)
            {
                marks.Add(new Bookmark(line));
                marks.Sort((a, b) => a.LineNumber.CompareTo(b.LineNumber));
            }
        }
    }

    /// <summary>Moves the caret to the next bookmark that passes the predicate, wrapping to the first.</summary>
    public class GotoNextBookmark : IEditAction
    {
        private readonly Predicate<Bookmark> predicate;

        public GotoNextBookmark(Predicate<Bookmark> predicate) { this.predicate = predicate; }

        public void Execute(TextArea textArea)
        {
            var marks = textArea.Document.BookmarkManager.Marks.FindAll(predicate);
            if (marks.Count == 0) return;
            int line = textArea.Caret.Line;
            var next = marks.Find(b => b.LineNumber > line) ?? marks[0];
            textArea.GotoLine(next.LineNumber);
        }
    }

    /// <summary>Moves the caret to the previous bookmark that passes the predicate, wrapping to the last.</summary>
    public class GotoPrevBookmark : IEditAction
    {
        private readonly Predicate<Bookmark> predicate;

        public GotoPrevBookmark(Predicate<Bookmark> predicate) { this.predicate = predicate; }

        public void Execute(TextArea textArea)
        {
            var marks = textArea.Document.BookmarkManager.Marks.FindAll(predicate);
            if (marks.Count == 0) return;
            int line = textArea.Caret.Line;
            var prev = marks.FindLast(b => b.LineNumber < line) ?? marks[marks.Count - 1];
            textArea.GotoLine(prev.LineNumber);
        }
    }
}
