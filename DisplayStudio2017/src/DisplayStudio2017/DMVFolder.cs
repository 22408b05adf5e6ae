using System;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Button of one library folder, Data\&lt;Type&gt; &lt;Name&gt;. A click raises WasClicked; its
    /// context menu raises Upload, Download and DeleteAll for the folder.
    /// </summary>
    public class DMVFolder : UserControl
    {
        public event EventHandler<EventArgs> WasClicked;
        public event EventHandler<EventArgs> Upload;
        public event EventHandler<EventArgs> Download;
        public event EventHandler<EventArgs> DeleteAll;

        private Label lbName;
        private ContextMenuStrip contextMenuFolder;
        private ToolStripMenuItem uploadToolStripMenuItem;
        private ToolStripMenuItem downloadToolStripMenuItem;
        private ToolStripMenuItem deleteAllToolStripMenuItem;

        private bool highlight;

        public string Path { get; set; }
        public int Type { get; set; }

        /// <summary>
        /// False for a folder type the connected device does not support.
        /// </summary>
        public bool IsSupported { get; set; } = true;

        /// <summary>
        /// Hides Control.Name rather than overriding it, so a write through a Control or
        /// UserControl reference skips the label update.
        /// </summary>
        public new string Name
        {
            get { return base.Name; }
            set
            {
                base.Name = value;
                lbName.Text = value;
            }
        }

        public bool Highlight
        {
            get { return highlight; }
            set
            {
                highlight = value;
                BackColor = highlight ? SystemColors.Highlight : SystemColors.Control;
                lbName.ForeColor = highlight ? SystemColors.HighlightText : SystemColors.ControlText;
            }
        }

        public DMVFolder()
        {
            lbName = new Label();
            contextMenuFolder = new ContextMenuStrip();
            uploadToolStripMenuItem = new ToolStripMenuItem("Upload");
            downloadToolStripMenuItem = new ToolStripMenuItem("Download");
            deleteAllToolStripMenuItem = new ToolStripMenuItem("Delete all");

            contextMenuFolder.Items.AddRange(new ToolStripItem[] {
                uploadToolStripMenuItem, downloadToolStripMenuItem, deleteAllToolStripMenuItem });
            // Handlers get this folder as sender, not the menu item, so one handler can serve
            // every folder.
            uploadToolStripMenuItem.Click += (s, e) => Upload?.Invoke(this, EventArgs.Empty);
            downloadToolStripMenuItem.Click += (s, e) => Download?.Invoke(this, EventArgs.Empty);
            deleteAllToolStripMenuItem.Click += (s, e) => DeleteAll?.Invoke(this, EventArgs.Empty);

            lbName.Dock = DockStyle.Fill;
            lbName.TextAlign = ContentAlignment.MiddleCenter;
            // The label fills the whole control and receives clicks over its area, so it must
            // raise WasClicked as well; otherwise clicks on the name would be lost.
            lbName.Click += (s, e) => WasClicked?.Invoke(this, EventArgs.Empty);
            Click += (s, e) => WasClicked?.Invoke(this, EventArgs.Empty);

            Size = new Size(100, 30);
            BorderStyle = BorderStyle.FixedSingle;
            ContextMenuStrip = contextMenuFolder;
            Controls.Add(lbName);
            // Goes through the setter so both colours are applied from the start; the field's
            // default alone would not set them.
            Highlight = false;
        }
    }
}
