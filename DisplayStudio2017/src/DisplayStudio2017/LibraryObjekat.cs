/*
 * A Windows Forms control that shows a picture with a caption under it and carries a set of
 * element settings: type, text type, media and transition indexes, font file and encoding, media
 * file, image size, floating position and size, and a sequencer parameter object. Every setting is
 * a plain get/set property with no checks or side effects, and nothing in this control reads them
 * back. The designer builds the layout. Load attaches the caption as a tooltip. PodesiDimenzije
 * can later resize everything around a 50×50 picture.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace DisplayStudio2017
{
    public class LibraryObjekat : UserControl
    {
        #region Promenljive

        private string sTipElementa = "";
        private string sTipTeksta = "";
        private int indeksMedija = 0;
        private int indeksUgradjenogPrelaza = 0;

        // Ovo je za fontove
        private string fontFile = "";
        /// <summary>
        /// Defaults to 1252 until a caller sets FontEncoding.
        /// </summary>
        private int fontEncoding = 1252;

        // Ovo je za medije
        private string mediaFile = "";

        public MainForm form1;

        private int imageHeight;
        private int imageWidth;

        /// <summary>
        /// Starts true. The other flag, isFloating, starts false.
        /// </summary>
        private bool trs = true;

        /// <summary>
        /// The floating flag and its size and position stay at false and zero until set from
        /// outside. This control never applies them to its own layout.
        /// </summary>
        private bool isFloating = false;
        private int floatingWidth = 0;
        private int floatingHeight = 0;
        private int floatingX = 0;
        private int floatingY = 0;

        private SekvencerPodprogramParametri sep;

        public Label Labela;
        public PictureBox Slika;

        private IContainer components = null;

        #endregion

        #region Konstruktor i podesavanja

        // Konstruktor
        public LibraryObjekat()
        {
            InitializeComponent();
        }

        // PodesiDimenzije
        public void PodesiDimenzije()
        {
            // The picture is fixed at 50×50 and the control gets 32 px extra each way, so it
            // becomes 82×82. The label is 72 wide and sits 8 px below the picture. With the
            // designer's picture Y of 5, that puts the label at Y 63. The picture keeps its X of
            // 16.
            this.Slika.Width = 50;
            this.Slika.Height = 50;
            this.Width = this.Slika.Width + 32;
            this.Height = this.Slika.Height + 32;
            // Depends on Width being set just above. Reordering would size the label from the old
            // control width.
            this.Labela.Width = this.Width - 10;
            this.Labela.Location = new Point(5, this.Slika.Location.Y + this.Slika.Height + 8);
        }

        #endregion

        #region Properties

        // Sep
        public SekvencerPodprogramParametri Sep
        {
            get { return sep; }
            set { sep = value; }
        }

        // TRS
        public bool TRS
        {
            get { return trs; }
            set { trs = value; }
        }

        // IsFloating
        public bool IsFloating
        {
            get { return isFloating; }
            set { isFloating = value; }
        }

        // FloatingHeight
        public int FloatingHeight
        {
            get { return floatingHeight; }
            set { floatingHeight = value; }
        }

        // FloatingWidth
        public int FloatingWidth
        {
            get { return floatingWidth; }
            set { floatingWidth = value; }
        }

        // ImageHeight
        public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }

        // ImageWidth
        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        // FloatingX
        public int FloatingX
        {
            get { return floatingX; }
            set { floatingX = value; }
        }

        // FloatingY
        public int FloatingY
        {
            get { return floatingY; }
            set { floatingY = value; }
        }

        // TipElementa
        public string TipElementa
        {
            get { return sTipElementa; }
            set { sTipElementa = value; }
        }

        // TipTeksta
        public string TipTeksta
        {
            get { return sTipTeksta; }
            set { sTipTeksta = value; }
        }

        // FontFile
        public string FontFile
        {
            get { return fontFile; }
            set { fontFile = value; }
        }

        // FontEncoding
        public int FontEncoding
        {
            get { return fontEncoding; }
            set { fontEncoding = value; }
        }

        // IndeksMedija
        public int IndeksMedija
        {
            get { return indeksMedija; }
            set { indeksMedija = value; }
        }

        // IndeksUgradjenogPrelaza
        public int IndeksUgradjenogPrelaza
        {
            get { return indeksUgradjenogPrelaza; }
            set { indeksUgradjenogPrelaza = value; }
        }

        // MediaFile
        public string MediaFile
        {
            get { return mediaFile; }
            set { mediaFile = value; }
        }

        #endregion

        #region Load, PodesiToolTip, motodi objekta

        // Load
        private void LibraryObjekat_Load(object sender, EventArgs e)
        {
            // Runs on Load, so the caption set before the control is shown becomes the tooltip
            // text.
            this.PodesiToolTip();
        }

     
        /// <summary>
        /// The caption text is copied when this is called, so a later change to Labela.Text needs
        /// another call. The same text goes on the label, the picture and the control itself, so
        /// hovering anywhere shows it.
        /// </summary>
        public void PodesiToolTip()
        {
            ToolTip tl = new ToolTip();
            tl.AutoPopDelay = 5000;
            tl.InitialDelay = 1000;
            tl.ReshowDelay = 1000;
            tl.ShowAlways = true;
            tl.SetToolTip(this.Labela, this.Labela.Text);
            tl.SetToolTip(this.Slika, this.Labela.Text);
            tl.SetToolTip(this, this.Labela.Text);
        }


        #endregion

        #region Dispose i InitializeComponent

        protected override void Dispose(bool disposing)
        {
            // Child components are released only on explicit disposal (disposing true), not on the
            // finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a 48×48 picture at (16,5) and a label at (5,56) inside an 80×103
        /// control. BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the setup so layout is
        /// applied once at the end. This is also where the Load handler is wired.
        /// </summary>
        private void InitializeComponent()
        {
            this.Labela = new Label();
            this.Slika = new PictureBox();
            ((ISupportInitialize)(this.Slika)).BeginInit();
            this.SuspendLayout();
            // 
            // Labela
            // 
            this.Labela.Cursor = Cursors.Hand;
            this.Labela.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Labela.Location = new Point(5, 56);
            this.Labela.Name = "Labela";
            this.Labela.Size = new Size(70, 43);
            this.Labela.TabIndex = 1;
            this.Labela.Text = "label1";
            this.Labela.TextAlign = ContentAlignment.TopCenter;
            // 
            // Slika
            // 
            this.Slika.BackgroundImageLayout = ImageLayout.Stretch;
            this.Slika.Cursor = Cursors.Hand;
            this.Slika.Location = new Point(16, 5);
            this.Slika.Name = "Slika";
            this.Slika.Size = new Size(48, 48);
            this.Slika.TabIndex = 0;
            this.Slika.TabStop = false;
            // 
            // LibraryObjekat
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.Controls.Add(this.Labela);
            this.Controls.Add(this.Slika);
            this.Cursor = Cursors.Hand;
            this.Name = "LibraryObjekat";
            this.Size = new Size(80, 103);
            this.Load += new EventHandler(this.LibraryObjekat_Load);
            ((ISupportInitialize)(this.Slika)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
