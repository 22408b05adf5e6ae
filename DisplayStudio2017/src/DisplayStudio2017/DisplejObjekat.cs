/*
 * Keeps the settings of one playlist element in a small tile and shows some of them.
 * InitializeComponent builds the tile: a caption label on top, a media-type icon in the corner, a
 * picture inside a white panel, and a text label along the bottom. The scalar properties read and
 * write their private fields directly, with no range checks or conversion, so any value a caller
 * passes is kept as given. Each text item of the element is a nested TextObject, held in a list
 * that the tile shares with whoever assigns it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;


namespace DisplayStudio2017
{
    /// <summary>
    /// Tile for one playlist element. It holds the element's media, text objects, font, scrolling
    /// and floating settings, and shows a caption, a label and a picture. Most properties only
    /// store values; only Label and Caption touch child controls.
    /// </summary>
    public class DisplejObjekat : UserControl
    {
        /// <summary>
        /// Never assigned in this class, so it stays null until a caller sets it.
        /// </summary>
        public MainForm form1;
        string sTipElementa = "";
        string sTipTeksta = "";
        int iRedniBrojElementa = 0;
        int iRedniBrojListe = 0;
        int indeksMedija = 0;
        int indeksUgradjenogPrelaza = 0;
        int frameRate = 0;
        int freeze = 0;
        int brFrejmova = 0;
        bool loopAfterWipe = false;
        int loop = 0;
        int xpoz = 0;
        int ypoz = 0;
        bool blinking = false;
        string fontFile = "";
        /// <summary>
        /// The only numeric setting with a nonzero default; every other int field starts at 0.
        /// FontEncoding reads it back unchanged.
        /// </summary>
        int fontEncoding = 1252;
        int fontIndex = 0;
        int zoom = 0;
        string text = "";
        string label = "";
        string caption = "";
        bool rollingText = false;
        int rollingType = 0;
        List<int> rollingTypes = new List<int>();
        int rollingSpeed = 0;
        int sirinaTeksta = 0;
        int visinaTeksta = 0;
        string mediaFile = "";
        List<TextObject> textobjects = new List<TextObject>();

        bool isFloating = false;
        bool trs = false;
        int floatingX = 0;
        int floatingY = 0;
        int floatingWidth = 0;
        int floatingHeight = 0;
        int imageHeight = 0;
        int imageWidth = 0;
        int fileType = 0;
        int tipBackgrounda = 0;

        /// <summary>
        /// Public fields rather than properties, so callers read and write them directly.
        /// </summary>
        public int dynamicPanelType = 0;
        public int dynamicPanelIndex = 0;

        /// <summary>
        /// Stays null until Sep is assigned.
        /// </summary>
        SekvencerPodprogramParametri sep;


        /// <summary>
        /// These controls are created only in InitializeComponent and are null before it runs. The
        /// Label and Caption setters depend on lblText and Ime.
        /// </summary>
        public PictureBox Slika;
        public Label Ime;
        public Label lblText;
        public Panel panelPodloga;
        public PictureBox pbTipMedija;
        public ImageList IListTipMedija;

        /// <summary>
        /// Created first in InitializeComponent and passed to the ImageList constructor, so the
        /// image list is disposed with it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first, because the Label and Caption setters write to
        /// controls created there.
        /// </summary>
        public DisplejObjekat()
        {
            InitializeComponent();
        }

        // ------------------------ property methods ------------------

        public SekvencerPodprogramParametri Sep { get => sep; set => sep = value; }

        public string Label
        {
            // Returns the stored field, not lblText.Text, so a direct change to lblText does not
            // show up here.
            get { return label; }
            // Also copies the value to lblText so the tile shows it at once.
            set { label = value;  lblText.Text = value; }
        }

        public string Caption
        {
            // Returns the stored field, so editing Ime.Text directly leaves Caption unchanged.
            get { return caption; }
            // Keeps the Ime label in step with the stored caption.
            set { caption = value; Ime.Text = value; }
        }

        /// <summary>
        /// From here on, each property is a plain pass-through: for example, setting Freeze to -5
        /// stores -5 and reads back -5.
        /// </summary>
        public int BrFrejmova { get => brFrejmova; set => brFrejmova = value; }
        public bool TRS { get => trs; set => trs = value; }
        public int FloatingX { get => floatingX; set => floatingX = value; }
        public bool IsFloating { get => isFloating; set => isFloating = value; }
        public int FloatingHeight { get => floatingHeight; set => floatingHeight = value; }
        public int FloatingWidth { get => floatingWidth; set => floatingWidth = value; }
        public int ImageHeight { get => imageHeight; set => imageHeight = value; }
        public int ImageWidth { get => imageWidth; set => imageWidth = value; }
        public int FloatingY { get => floatingY; set => floatingY = value; }
        public int RedniBrojElementa { get => iRedniBrojElementa; set => iRedniBrojElementa = value; }
        public int RedniBrojListe { get => iRedniBrojListe; set => iRedniBrojListe = value; }
        public string TipElementa { get => sTipElementa; set => sTipElementa = value; }
        public string TipTeksta { get => sTipTeksta; set => sTipTeksta = value; }
        public int IndeksMedija { get => indeksMedija; set => indeksMedija = value; }
        public int IndeksUgradjenogPrelaza { get => indeksUgradjenogPrelaza; set => indeksUgradjenogPrelaza = value; }
        public int FrameRate { get => frameRate; set => frameRate = value; }
        public int Freeze { get => freeze; set => freeze = value; }
        public bool LoopAfterWipe { get => loopAfterWipe; set => loopAfterWipe = value; }
        public int Loop { get => loop; set => loop = value; }
        public int Xpoz { get => xpoz; set => xpoz = value; }
        public int Ypoz { get => ypoz; set => ypoz = value; }
        public bool Blinking { get => blinking; set => blinking = value; }
        public string FontFile { get => fontFile; set => fontFile = value; }
        public int FontEncoding { get => fontEncoding; set => fontEncoding = value; }
        public int FontIndex { get => fontIndex; set => fontIndex = value; }
        public int Zoom { get => zoom; set => zoom = value; }
        /// <summary>
        /// Replaces the control's Text with a plain field, so setting it never raises TextChanged
        /// and never changes what the base control shows.
        /// </summary>
        public override string Text { get => text; set => text = value; }
        /// <summary>
        /// The element-level scrolling settings are kept apart from the per-item ones in
        /// TextObject; nothing in this class copies values between the two.
        /// </summary>
        public bool RollingText { get => rollingText; set => rollingText = value; }
        public int RollingType { get => rollingType; set => rollingType = value; }
        public int RollingSpeed { get => rollingSpeed; set => rollingSpeed = value; }
        public int SirinaTeksta { get => sirinaTeksta; set => sirinaTeksta = value; }
        public int VisinaTeksta { get => visinaTeksta; set => visinaTeksta = value; }

        /// <summary>
        /// Stores only the file name string; this class never opens the file or checks it.
        /// </summary>
        public string MediaFile { get => mediaFile; set => mediaFile = value; }
        /// <summary>
        /// Starts as an empty list. The setter replaces the reference, so a list passed in is
        /// shared, not copied.
        /// </summary>
        public List<TextObject> Textobjects { get => textobjects; set => textobjects = value; }
        /// <summary>
        /// Stores a plain int; pbTipMedija and IListTipMedija are not updated from it in this
        /// class.
        /// </summary>
        public int FileType { get => fileType; set => fileType = value; }
        public int TipBackgrounda { get => tipBackgrounda; set => tipBackgrounda = value; }

        // ------------- Medij dogadjaj handleri
        private void Slika_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// components owns IListTipMedija, which was created with it, so disposing it frees the
        /// image list. Child controls are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is false on the finalizer path, and managed members must not be touched
            // then. The null check covers a constructor that failed before components was
            // assigned.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplejObjekat));
            this.Slika = new System.Windows.Forms.PictureBox();
            this.Ime = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.panelPodloga = new System.Windows.Forms.Panel();
            this.pbTipMedija = new System.Windows.Forms.PictureBox();
            this.IListTipMedija = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Slika)).BeginInit();
            this.panelPodloga.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTipMedija)).BeginInit();
            this.SuspendLayout();
            // 
            // Slika
            // 
            this.Slika.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Slika.Location = new System.Drawing.Point(0, 11);
            this.Slika.Name = "Slika";
            this.Slika.Size = new System.Drawing.Size(100, 64);
            this.Slika.TabIndex = 0;
            this.Slika.TabStop = false;
            this.Slika.Click += new System.EventHandler(this.Slika_Click);
            // 
            // Ime
            // 
            this.Ime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Ime.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.Ime.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Ime.Font = new System.Drawing.Font("Palatino Linotype", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Ime.Location = new System.Drawing.Point(30, 5);
            this.Ime.Name = "Ime";
            this.Ime.Size = new System.Drawing.Size(75, 17);
            this.Ime.TabIndex = 1;
            this.Ime.Text = "label1";
            this.Ime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblText
            // 
            this.lblText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblText.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.lblText.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblText.Font = new System.Drawing.Font("MS Reference Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblText.Location = new System.Drawing.Point(5, 98);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(100, 16);
            this.lblText.TabIndex = 4;
            this.lblText.Text = "label2";
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelPodloga
            // 
            this.panelPodloga.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPodloga.BackColor = System.Drawing.Color.White;
            this.panelPodloga.Controls.Add(this.Slika);
            this.panelPodloga.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panelPodloga.Location = new System.Drawing.Point(5, 19);
            this.panelPodloga.Name = "panelPodloga";
            this.panelPodloga.Size = new System.Drawing.Size(100, 75);
            this.panelPodloga.TabIndex = 5;
            // 
            // pbTipMedija
            // 
            this.pbTipMedija.BackColor = System.Drawing.Color.Transparent;
            this.pbTipMedija.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbTipMedija.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbTipMedija.Location = new System.Drawing.Point(5, 5);
            this.pbTipMedija.Name = "pbTipMedija";
            this.pbTipMedija.Size = new System.Drawing.Size(25, 25);
            this.pbTipMedija.TabIndex = 1;
            this.pbTipMedija.TabStop = false;
            // 
            // IListTipMedija
            // 
            this.IListTipMedija.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IListTipMedija.ImageStream")));
            this.IListTipMedija.TransparentColor = System.Drawing.Color.Transparent;
            this.IListTipMedija.Images.SetKeyName(0, "Files 142.png");
            this.IListTipMedija.Images.SetKeyName(1, "IP Library Icon.ico");
            this.IListTipMedija.Images.SetKeyName(2, "Files 133.ico");
            this.IListTipMedija.Images.SetKeyName(3, "Start Menu 499.ico");
            this.IListTipMedija.Images.SetKeyName(4, "Files 116.png");
            this.IListTipMedija.Images.SetKeyName(5, "clock_48.png");
            this.IListTipMedija.Images.SetKeyName(6, "iCal.png");
            this.IListTipMedija.Images.SetKeyName(7, "Control Panel 52.png");
            // 
            // DisplejObjekat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.pbTipMedija);
            this.Controls.Add(this.panelPodloga);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.Ime);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "DisplejObjekat";
            this.Size = new System.Drawing.Size(110, 120);
            ((System.ComponentModel.ISupportInitialize)(this.Slika)).EndInit();
            this.panelPodloga.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTipMedija)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// One text item inside the element, with its own position, zoom, font index, scrolling,
        /// blinking and colour.
        /// </summary>
        public class TextObject
        {
            /// <summary>
            /// Unlike the outer class, these fields have no initializers: Tip and Text start as
            /// null, the ints as 0 and the bools as false.
            /// </summary>
            string tip;
            string text;
            int xpoz;
            int ypoz;
            int zoom;
            bool rollingText;
            int rollingSpeed;
            int rollingType;
            bool blinking;
            int sirinaTeksta;
            int visinaTeksta;
            int fontIndex;
            bool rollAndStop;
            /// <summary>
            /// Three colour bytes, all zero until set. The BojaObjekta setter accepts an array of
            /// any length.
            /// </summary>
            byte[] bBojaObjekta = new byte[3];
            /// <summary>
            /// Starts at 0 and is limited to 0–255 by its byte type.
            /// </summary>
            byte bIntenzitet = 0;


            public string Tip { get => tip; set => tip = value; }
            public string Text { get => text; set => text = value; }
            public int Xpoz { get => xpoz; set => xpoz = value; }
            public int Ypoz { get => ypoz; set => ypoz = value; }
            public int Zoom { get => zoom; set => zoom = value; }
            public bool RollingText { get => rollingText; set => rollingText = value; }
            public int RollingSpeed { get => rollingSpeed; set => rollingSpeed = value; }
            public int RollingType { get => rollingType; set => rollingType = value; }
            public bool Blinking { get => blinking; set => blinking = value; }
            public int SirinaTeksta { get => sirinaTeksta; set => sirinaTeksta = value; }
            public int VisinaTeksta { get => visinaTeksta; set => visinaTeksta = value; }
            public int FontIndex { get => fontIndex; set => fontIndex = value; }
            public bool RollAndStop { get => rollAndStop; set => rollAndStop = value; }
            /// <summary>
            /// The getter returns the array itself, so writing into its elements changes this
            /// object. The setter also accepts null.
            /// </summary>
            public byte[] BojaObjekta { get => bBojaObjekta; set => bBojaObjekta = value; }
            public byte Intenzitet { get => bIntenzitet; set => bIntenzitet = value; }

            /// <summary>
            /// Sets nothing, so every setting keeps its default until a property is assigned.
            /// </summary>
            public TextObject()
            {

            }
        };
    }
}
