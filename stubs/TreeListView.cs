// Stand-in for Thomas Caudal's TreeListView control (its types live in System.Windows.Forms):
// a ListView whose items can hold child items.
using System.Collections.ObjectModel;

namespace System.Windows.Forms
{
    public class TreeListView : ListView
    {
    }

    public class TreeListViewItem : ListViewItem
    {
        private readonly TreeListViewItemCollection items;

        public TreeListViewItem(string text) : base(text)
        {
            items = new TreeListViewItemCollection(this);
        }

        /// <summary>The child items.</summary>
        public TreeListViewItemCollection Items { get { return items; } }

        /// <summary>The item this one is a child of; null at the top.</summary>
        public TreeListViewItem Parent { get; internal set; }

        /// <summary>Takes the item away from its parent item, or from its list view.</summary>
        public new void Remove()
        {
            if (Parent != null) Parent.Items.Remove(this);
            else if (ListView != null) base.Remove();
        }
    }

    public class TreeListViewItemCollection : Collection<TreeListViewItem>
    {
        private readonly TreeListViewItem owner;

        internal TreeListViewItemCollection(TreeListViewItem owner) { this.owner = owner; }

        protected override void InsertItem(int index, TreeListViewItem item)
        {
            if (item.Parent != null) item.Parent.Items.Remove(item);
            item.Parent = owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var i in this) i.Parent = null;
            base.ClearItems();
        }
    }
}
