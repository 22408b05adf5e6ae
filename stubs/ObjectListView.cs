// Stand-in for ObjectListView (namespace BrightIdeasSoftware): a ListView that shows model
// objects, each column reading one property (AspectName) by reflection; TreeListView shows a
// tree of them through CanExpandGetter/ChildrenGetter, with expand/collapse, a text filter and
// highlighting of the matched text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class OLVColumn : ColumnHeader
    {
        /// <summary>The model property this column shows.</summary>
        public string AspectName { get; set; }

        internal string GetStringValue(object model)
        {
            if (model == null || string.IsNullOrEmpty(AspectName)) return "";
            object v = model;
            foreach (string part in AspectName.Split('.'))
            {
                if (v == null) return "";
                var t = v.GetType();
                // Only properties and fields are looked up in this stub, while ObjectListView also
                // lets an AspectName part name a parameterless method.
                PropertyInfo p = t.GetProperty(part);
                if (p != null) { v = p.GetValue(v, null); continue; }
                FieldInfo f = t.GetField(part);
                if (f != null) { v = f.GetValue(v); continue; }
                return "";
            }
            return Convert.ToString(v, CultureInfo.CurrentCulture) ?? "";
        }
    }

    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject) { RowObject = rowObject; }

        public object RowObject { get; private set; }

        internal int Depth;
    }

    public interface IModelFilter
    {
        bool Filter(object modelObject);
    }

    /// <summary>Keeps models where some column's text holds one of the given strings (case ignored).</summary>
    public class TextMatchFilter : IModelFilter
    {
        private readonly ObjectListView listView;
        private readonly string[] texts;

        public TextMatchFilter(ObjectListView olv, string text)
        {
            listView = olv;
            texts = string.IsNullOrEmpty(text) ? new string[0] : new[] { text };
        }

        public static TextMatchFilter Contains(ObjectListView olv, params string[] texts)
        {
            // Only the first string is kept here and the rest are ignored, unlike ObjectListView,
            // which matches any of the given strings.
            return new TextMatchFilter(olv, texts.Length > 0 ? texts[0] : null);
        }

        public bool Filter(object modelObject)
        {
            if (texts.Length == 0) return true;
            foreach (OLVColumn c in listView.AllColumns)
                if (FindIn(c.GetStringValue(modelObject)).Any()) return true;
            return false;
        }

        /// <summary>Start and length of every match in text.</summary>
        internal IEnumerable<CharacterRange> FindIn(string text)
        {
            foreach (string t in texts)
            {
                int i = 0;
                while ((i = text.IndexOf(t, i, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                {
                    yield return new CharacterRange(i, t.Length);
                    i += t.Length;
                }
            }
        }
    }

    public interface IRenderer
    {
        void Render(DrawListViewSubItemEventArgs e);
    }

    /// <summary>Draws cell text with the parts the filter matched on a highlight.</summary>
    public class HighlightTextRenderer : IRenderer
    {
        private readonly TextMatchFilter filter;

        public HighlightTextRenderer(TextMatchFilter filter) { this.filter = filter; }

        public void Render(DrawListViewSubItemEventArgs e)
        {
            bool selected = e.Item.Selected;
            e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, e.Bounds);
            string text = e.SubItem.Text;
            var font = e.Item.ListView.Font;
            var flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
            int x = e.Bounds.X + 2;
            if (filter != null)
                foreach (CharacterRange m in filter.FindIn(text))
                {
                    int before = TextRenderer.MeasureText(e.Graphics, text.Substring(0, m.First), font, Size.Empty, flags).Width;
                    int width = TextRenderer.MeasureText(e.Graphics, text.Substring(m.First, m.Length), font, Size.Empty, flags).Width;
                    e.Graphics.FillRectangle(Brushes.Khaki, x + before, e.Bounds.Y + 1, width, e.Bounds.Height - 2);
                }
            TextRenderer.DrawText(e.Graphics, text, font, new Rectangle(x, e.Bounds.Y, e.Bounds.Width - 2, e.Bounds.Height),
                selected ? SystemColors.HighlightText : SystemColors.WindowText, flags | TextFormatFlags.VerticalCenter);
        }
    }

    public class ObjectListView : ListView
    {
        private readonly List<OLVColumn> allColumns = new List<OLVColumn>();
        private IModelFilter modelFilter;
        private IRenderer defaultRenderer;

        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            HideSelection = false;
        }

        /// <summary>Every column, shown or not; RebuildColumns shows them.</summary>
        public List<OLVColumn> AllColumns { get { return allColumns; } }

        public void RebuildColumns()
        {
            BeginUpdate();
            Columns.Clear();
            Columns.AddRange(allColumns.ToArray());
            BuildList();
            EndUpdate();
        }

        /// <summary>Takes away columns, rows and models.</summary>
        public new void Clear()
        {
            base.Clear();
            allColumns.Clear();
            ClearModels();
        }

        public bool UseFiltering { get; set; }

        public IModelFilter ModelFilter
        {
            get { return modelFilter; }
            set { modelFilter = value; BuildList(); }
        }

        public IRenderer DefaultRenderer
        {
            get { return defaultRenderer; }
            set
            {
                defaultRenderer = value;
                OwnerDraw = value != null;
                Invalidate();
            }
        }

        public OLVListItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] as OLVListItem : null; }
        }

        /// <summary>Reads every cell again from its model, then repaints.</summary>
        public override void Refresh()
        {
            BeginUpdate();
            foreach (OLVListItem item in Items) FillCells(item);
            EndUpdate();
            base.Refresh();
        }

        internal bool Passes(object model)
        {
            return !UseFiltering || modelFilter == null || modelFilter.Filter(model);
        }

        protected void FillCells(OLVListItem item)
        {
            item.SubItems.Clear();
            for (int i = 0; i < Columns.Count; i++)
            {
                var c = Columns[i] as OLVColumn;
                string s = c == null ? "" : c.GetStringValue(item.RowObject);
                if (i == 0) item.Text = RowPrefix(item) + s;
                else item.SubItems.Add(s);
            }
        }

        protected virtual string RowPrefix(OLVListItem item) { return ""; }
        protected virtual void ClearModels() { }
        protected virtual void BuildList() { }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            if (defaultRenderer != null) defaultRenderer.Render(e);
            else e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }
    }

    public class TreeListView : ObjectListView
    {
        public delegate bool CanExpandGetterDelegate(object model);
        public delegate IEnumerable ChildrenGetterDelegate(object model);
        public delegate object ParentGetterDelegate(object model);

        private IEnumerable roots = new object[0];
        private readonly HashSet<object> expanded = new HashSet<object>();

        public CanExpandGetterDelegate CanExpandGetter { get; set; }
        public ChildrenGetterDelegate ChildrenGetter { get; set; }
        /// <summary>
        /// Nothing in this stub reads ParentGetter, whereas TreeListView uses it to find a model's
        /// parent.
        /// </summary>
        public ParentGetterDelegate ParentGetter { get; set; }

        /// <summary>Check boxes of a branch follow its children; kept for the callers, no check boxes are shown.</summary>
        public bool HierarchicalCheckboxes { get; set; }

        /// <summary>The top-level models; the rows are built from them at once.</summary>
        public IEnumerable Roots
        {
            get { return roots; }
            set
            {
                roots = value ?? new object[0];
                expanded.Clear();
                BuildList();
            }
        }

        public void ExpandAll()
        {
            foreach (object m in roots) ExpandBranch(m);
            BuildList();
        }

        public void CollapseAll()
        {
            expanded.Clear();
            BuildList();
        }

        private void ExpandBranch(object model)
        {
            if (!CanExpand(model)) return;
            expanded.Add(model);
            foreach (object c in Children(model)) ExpandBranch(c);
        }

        private bool CanExpand(object model)
        {
            return CanExpandGetter != null && CanExpandGetter(model);
        }

        private IEnumerable Children(object model)
        {
            return (ChildrenGetter != null ? ChildrenGetter(model) : null) ?? new object[0];
        }

        protected override void ClearModels()
        {
            roots = new object[0];
            expanded.Clear();
        }

        /// <summary>Shown when it passes the filter, or when something below it does (then it is opened to show that).</summary>
        private bool Visible(object model, Dictionary<object, bool> seen)
        {
            bool v;
            if (seen.TryGetValue(model, out v)) return v;
            v = Passes(model);
            if (CanExpand(model))
                foreach (object c in Children(model))
                    v |= Visible(c, seen);
            seen[model] = v;
            return v;
        }

        protected override void BuildList()
        {
            if (Columns.Count == 0) { Items.Clear(); return; }
            object selected = SelectedItem != null ? SelectedItem.RowObject : null;
            var rows = new List<OLVListItem>();
            var seen = new Dictionary<object, bool>();
            bool filtering = UseFiltering && ModelFilter != null;
            Action<IEnumerable, int> add = null;
            add = (models, depth) =>
            {
                foreach (object m in models)
                {
                    if (filtering && !Visible(m, seen)) continue;
                    var item = new OLVListItem(m) { Depth = depth };
                    rows.Add(item);
                    if (CanExpand(m) && expanded.Contains(m)) add(Children(m), depth + 1);
                }
            };
            add(roots, 0);
            BeginUpdate();
            Items.Clear();
            foreach (var item in rows) FillCells(item);
            Items.AddRange(rows.ToArray());
            foreach (var item in rows)
                if (selected != null && item.RowObject == selected) item.Selected = true;
            EndUpdate();
        }

        protected override string RowPrefix(OLVListItem item)
        {
            // The expand arrow and indentation are text inside the first cell here, unlike
            // TreeListView, which draws its tree lines and expand glyphs with its renderer and
            // leaves the cell text unchanged; the click test in OnMouseClick measures this text to
            // find the arrow.
            string sign = CanExpand(item.RowObject) ? (expanded.Contains(item.RowObject) ? "\u25BE " : "\u25B8 ") : "   ";
            return new string(' ', item.Depth * 4) + sign;
        }

        private void Toggle(OLVListItem item, bool? open = null)
        {
            if (item == null || !CanExpand(item.RowObject)) return;
            bool o = open ?? !expanded.Contains(item.RowObject);
            if (o == expanded.Contains(item.RowObject)) return;
            if (o) expanded.Add(item.RowObject); else expanded.Remove(item.RowObject);
            BuildList();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Toggle(GetItemAt(e.X, e.Y) as OLVListItem);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // A click on the arrow in front of the first cell opens or closes the branch.
            var item = GetItemAt(e.X, e.Y) as OLVListItem;
            if (item == null) return;
            string indent = new string(' ', item.Depth * 4);
            int arrowStart = item.Bounds.X + TextRenderer.MeasureText(indent, Font).Width;
            if (e.X >= arrowStart && e.X < arrowStart + TextRenderer.MeasureText("\u25B8 ", Font).Width + 4) Toggle(item);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Right) { Toggle(SelectedItem, true); e.Handled = true; }
            else if (e.KeyCode == Keys.Left) { Toggle(SelectedItem, false); e.Handled = true; }
        }
    }
}
