/*
 * Shows every image in ListaSlika as a picture box in a scrolling flow panel and lets the user
 * pick one by double-clicking it. The caller must set propText and fill ListaSlika before the form
 * loads, because Load builds the boxes from the list and writes to propText. A double-click passes
 * the box's position to propText as indeksPozadine, then has propText load and redraw that
 * background. isBacgroundSelectionShow on propText is true from Load until the form starts
 * closing. The constructor translates the controls and sets the caption from the language INI
 * files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public class BackgroundSelection : Form
    {
        /// <summary>
        /// Owner of the selected background index; used by Load, double-click and FormClosing, so
        /// it must not be null by then.
        /// </summary>
        public PropText propText;
        private FlowLayoutPanel flpBackgrounds;
        private string sLanguage = null;
        public int iZoomSlike = 0;
        public int iVisinaDispleja = 0;
        public int iSirinaDispleja = 0;
        /// <summary>
        /// 1000 is only the starting capacity; the list grows past it.
        /// </summary>
        public List<Image> ListaSlika = new List<Image>(1000);
        private IContainer components = null;

        public BackgroundSelection()
        {
            InitializeComponent();
            Prevedi();
            flpBackgrounds.Focus();
        }

        private void UbaciPozadine()
        {
            // Clearing first keeps a repeated call from adding a second set of boxes.
            flpBackgrounds.Controls.Clear();
            for (int i = 0; i < ListaSlika.Count; i++)
            {
                PictureBox pb = new PictureBox();
                // A 32-bit copy: Mono draws no 24-bit background image in a borderless box.
                pb.BackgroundImage = new Bitmap(ListaSlika[i]);
                pb.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                pb.BackgroundImageLayout = ImageLayout.Stretch;
                pb.Name = "Background" + i.ToString();
                // Each box starts at the image's own pixel size.
                pb.Size = new System.Drawing.Size(pb.BackgroundImage.Width, pb.BackgroundImage.Height);
                pb.SizeMode = PictureBoxSizeMode.AutoSize;
                pb.TabIndex = i;
                pb.TabStop = false;
                pb.MouseDown += new MouseEventHandler(pb_MouseDown);
                flpBackgrounds.Controls.Add(pb);
            }
        }

        private void pb_MouseDown(object sender, MouseEventArgs e)
        {
            flpBackgrounds.Focus();
            // A single press only focuses the panel; selection happens on the second press of a
            // double-click.
            if (e.Clicks == 2) 
            {
                PictureBox pb = (PictureBox)sender;
                // Boxes are added in list order after a clear, so the child index is the image's
                // position in ListaSlika: the third box gives index 2.
                propText.indeksPozadine = flpBackgrounds.Controls.GetChildIndex(pb);
                propText.UcitajPozadinu();
                propText.OsveziSliku();
            }
        }

        private void BackgroundSelection_Load(object sender, EventArgs e)
        {
            UbaciPozadine();
            propText.isBacgroundSelectionShow = true;
        }

        private void Prevedi()
        {
            string neprevedeno = "???";
            // Both INI files sit in the Languages folder under Utils.DATA_FOLDER.
            string iniTranslationPath = Utils.DATA_FOLDER + "\\Languages";
            string file1 = iniTranslationPath + "\\Settings.ini";
            List<string> categoriesList1 = Utils.GetCategories(file1);
            foreach (string keys1 in Utils.GetKeys(file1, "Settings"))
            {
                if (keys1 == "Language")
                {
                    sLanguage = Utils.GetIniFileString(file1, "Settings", keys1, neprevedeno);
                }
                if (keys1 == "Identifiers")
                {
                    // "1" translates controls through Identifikatori; any other value translates
                    // them into sLanguage. This uses sLanguage as read so far, so it depends on
                    // Language coming before Identifiers in the key order.
                    if (Utils.GetIniFileString(file1, "Settings", keys1, neprevedeno) == "1")
                    {
                        Prevod pr = new Prevod();
                        pr.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod pr = new Prevod();
                        pr.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // The language file name comes from the Language setting: "en" gives lng_en.ini.
            file1 = iniTranslationPath + "\\lng_" + sLanguage + ".ini";
            categoriesList1 = Utils.GetCategories(file1);
            foreach (string keys1 in Utils.GetKeys(file1, "Strings"))
            {
                if (keys1 == "sBackgroundSelection")
                {
                    // Keys not found in the file keep the "???" default.
                    this.Text = Utils.GetIniFileString(file1, "Strings", keys1, neprevedeno);
                }
            }
        }

        private void BackgroundSelection_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set, so Escape reaches the form even while the panel has focus.
            if (e.KeyData == Keys.Escape) this.Close();
        }

        private void BackgroundSelection_FormClosing(object sender, FormClosingEventArgs e)
        {
            propText.isBacgroundSelectionShow = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.flpBackgrounds = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flpBackgrounds
            // 
            this.flpBackgrounds.AutoScroll = true;
            this.flpBackgrounds.BackColor = Color.White;
            this.flpBackgrounds.Dock = DockStyle.Fill;
            this.flpBackgrounds.Location = new Point(0, 0);
            this.flpBackgrounds.Name = "flpBackgrounds";
            this.flpBackgrounds.Size = new Size(288, 262);
            this.flpBackgrounds.TabIndex = 0;
            // 
            // BackgroundSelection
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(288, 262);
            this.Controls.Add(this.flpBackgrounds);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "BackgroundSelection";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Background Selection (Double click)";
            this.TopMost = true;
            this.Load += new EventHandler(this.BackgroundSelection_Load);
            this.FormClosing += new FormClosingEventHandler(this.BackgroundSelection_FormClosing);
            this.KeyDown += new KeyEventHandler(this.BackgroundSelection_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
