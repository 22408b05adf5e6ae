/*
 * Builds one glyph tile: an auto-sizing, top-down panel that holds lRedniBroj, pbKarakter and
 * lKarakter, with one Copy/Paste context menu. Everything is created in the constructor and
 * exposed as public fields, so the owning form fills the labels and image and attaches menu
 * handlers from outside.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Tile of one glyph in the font editor: the picture of the glyph, the character and its code,
    /// all inside flpPodloga, whose parent is the tile. The copy/paste menu opens over any of them.
    /// </summary>
    public class FontKarakter : UserControl
    {
        public FlowLayoutPanel flpPodloga;
        public PictureBox pbKarakter;
        public Label lKarakter;
        public Label lRedniBroj;
        public ContextMenuStrip cmsCopyPaste;
        public ToolStripMenuItem copyToolStripMenuItem;
        public ToolStripMenuItem pasteToolStripMenuItem;

        public FontKarakter()
        {
            flpPodloga = new FlowLayoutPanel();
            pbKarakter = new PictureBox();
            lKarakter = new Label();
            lRedniBroj = new Label();
            cmsCopyPaste = new ContextMenuStrip();
            copyToolStripMenuItem = new ToolStripMenuItem("Copy");
            pasteToolStripMenuItem = new ToolStripMenuItem("Paste");

            cmsCopyPaste.Items.AddRange(new ToolStripItem[] { copyToolStripMenuItem, pasteToolStripMenuItem });

            pbKarakter.SizeMode = PictureBoxSizeMode.AutoSize;
            lKarakter.AutoSize = true;
            lRedniBroj.AutoSize = true;

            flpPodloga.FlowDirection = FlowDirection.TopDown;
            flpPodloga.WrapContents = false;
            flpPodloga.AutoSize = true;
            flpPodloga.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Controls are added in this order, so the tile reads from top to bottom as
            // lRedniBroj, picture, lKarakter.
            flpPodloga.Controls.Add(lRedniBroj);
            flpPodloga.Controls.Add(pbKarakter);
            flpPodloga.Controls.Add(lKarakter);

            // Every child gets the same strip as the tile, so a right-click anywhere on the tile
            // opens this one menu with one set of items.
            pbKarakter.ContextMenuStrip = cmsCopyPaste;
            lKarakter.ContextMenuStrip = cmsCopyPaste;
            lRedniBroj.ContextMenuStrip = cmsCopyPaste;
            flpPodloga.ContextMenuStrip = cmsCopyPaste;
            ContextMenuStrip = cmsCopyPaste;

            // With AutoSize on the picture, the panel and the tile, the tile grows or shrinks to
            // fit the glyph image and the label widths.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BorderStyle = BorderStyle.FixedSingle;
            Margin = new Padding(2);
            Controls.Add(flpPodloga);
        }
    }
}
