/*
 * Builds the frame tile in code, with no designer. The number label and the picture sit side by
 * side in a flow panel that does not wrap. That panel fills panelPodloga, which fills the control.
 * The six menu items are public and get no Click handlers here, so the owner must attach them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Tile of one animation frame in the media editor: panelPodloga, holding a flow panel with
    /// the frame number and the frame picture. The frame menu opens over any of them.
    /// </summary>
    public class FrameKontrola : UserControl
    {
        public Panel panelPodloga;
        public FlowLayoutPanel flpFrejm;
        public Label labelRedniBroj;
        public PictureBox pbFrejm;
        public ContextMenuStrip cmsFrejm;
        public ToolStripMenuItem cutToolStripMenuItem;
        public ToolStripMenuItem copyToolStripMenuItem;
        public ToolStripMenuItem pasteToolStripMenuItem;
        public ToolStripMenuItem deleteToolStripMenuItem;
        public ToolStripMenuItem exportFrameAsImageToolStripMenuItem;
        public ToolStripMenuItem importImageAsFrameToolStripMenuItem;

        public FrameKontrola()
        {
            panelPodloga = new Panel();
            flpFrejm = new FlowLayoutPanel();
            labelRedniBroj = new Label();
            pbFrejm = new PictureBox();
            cmsFrejm = new ContextMenuStrip();
            cutToolStripMenuItem = new ToolStripMenuItem("Cut");
            copyToolStripMenuItem = new ToolStripMenuItem("Copy");
            pasteToolStripMenuItem = new ToolStripMenuItem("Paste");
            deleteToolStripMenuItem = new ToolStripMenuItem("Delete");
            exportFrameAsImageToolStripMenuItem = new ToolStripMenuItem("Export frame as image");
            importImageAsFrameToolStripMenuItem = new ToolStripMenuItem("Import image as frame");

            cmsFrejm.Items.AddRange(new ToolStripItem[] {
                cutToolStripMenuItem, copyToolStripMenuItem, pasteToolStripMenuItem,
                deleteToolStripMenuItem, exportFrameAsImageToolStripMenuItem, importImageAsFrameToolStripMenuItem });

            // A fixed 30×13 label with right alignment keeps frame numbers in a column of equal
            // width across tiles, so "7" and "123" end at the same x.
            labelRedniBroj.Size = new Size(30, 13);
            labelRedniBroj.TextAlign = ContentAlignment.MiddleRight;
            // ImageLayout.None draws a BackgroundImage at its own size from the top-left corner,
            // neither stretched nor tiled.
            pbFrejm.BackgroundImageLayout = ImageLayout.None;

            flpFrejm.Dock = DockStyle.Fill;
            // With wrapping off, the picture stays on the number's row even when the tile is
            // narrower than both together.
            flpFrejm.WrapContents = false;
            flpFrejm.Controls.Add(labelRedniBroj);
            flpFrejm.Controls.Add(pbFrejm);

            panelPodloga.Dock = DockStyle.Fill;
            panelPodloga.BorderStyle = BorderStyle.None;
            panelPodloga.Controls.Add(flpFrejm);

            // Each child shows its own ContextMenuStrip on right click, so the one strip is set on
            // every nested control; without these lines a click on the picture or label would open
            // no menu.
            labelRedniBroj.ContextMenuStrip = cmsFrejm;
            pbFrejm.ContextMenuStrip = cmsFrejm;
            flpFrejm.ContextMenuStrip = cmsFrejm;
            panelPodloga.ContextMenuStrip = cmsFrejm;
            ContextMenuStrip = cmsFrejm;

            Margin = new Padding(3);
            Controls.Add(panelPodloga);
        }
    }
}
