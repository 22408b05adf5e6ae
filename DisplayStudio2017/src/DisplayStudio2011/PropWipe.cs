/*
 * Shows a dialog that previews an animation as a grid of LED-style squares and lets the user pick
 * its frame rate. When the form is shown, the layout code fits one square per display pixel into
 * the preview box. A worker thread, paced by a multimedia timer, then pulls each frame from IzdFr
 * as BMP bytes. Each frame is handed to the UI thread, copied into an off-screen 24-bit bitmap and
 * blitted onto the box with GDI. Resizing recomputes the layout and rebuilds the bitmap, OK writes
 * the rate index and a new duration text back through mainform, and closing aborts the worker and
 * stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using DisplayStudio2011.Properties;

namespace DisplayStudio2011
{
    public class PropWipe : Form
    {
        /// <summary>
        /// GDI raster-operation codes for BitBlt; this class passes just SRCCOPY, which copies the
        /// memory bitmap over the preview as is.
        /// </summary>
        public enum TernaryRasterOperations : uint
        {
            /// <summary>dest = source</summary>
            SRCCOPY = 0x00CC0020,
            /// <summary>dest = source OR dest</summary>
            SRCPAINT = 0x00EE0086,
            /// <summary>dest = source AND dest</summary>
            SRCAND = 0x008800C6,
            /// <summary>dest = source XOR dest</summary>
            SRCINVERT = 0x00660046,
            /// <summary>dest = source AND (NOT dest)</summary>
            SRCERASE = 0x00440328,
            /// <summary>dest = (NOT source)</summary>
            NOTSRCCOPY = 0x00330008,
            /// <summary>dest = (NOT src) AND (NOT dest)</summary>
            NOTSRCERASE = 0x001100A6,
            /// <summary>dest = (source AND pattern)</summary>
            MERGECOPY = 0x00C000CA,
            /// <summary>dest = (NOT source) OR dest</summary>
            MERGEPAINT = 0x00BB0226,
            /// <summary>dest = pattern</summary>
            PATCOPY = 0x00F00021,
            /// <summary>dest = DPSnoo</summary>
            PATPAINT = 0x00FB0A09,
            /// <summary>dest = pattern XOR dest</summary>
            PATINVERT = 0x005A0049,
            /// <summary>dest = (NOT dest)</summary>
            DSTINVERT = 0x00550009,
            /// <summary>dest = BLACK</summary>
            BLACKNESS = 0x00000042,
            /// <summary>dest = WHITE</summary>
            WHITENESS = 0x00FF0062,
        }

        private System.ComponentModel.IContainer components;

        public PictureBox panelPreview;

        public ComboBox cmbFrameRate;

        private Button btnCancel;
        private Panel panel1;
        private Label labelFrameRate;
        private Button btnOK;
        private ContextMenuStrip contextMenuStrip1;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Period given to mmtimer in the constructor; MainLoop only rechecks the time when a tick
        /// wakes it.
        /// </summary>
        private int TickFrequency = 1;
        /// <summary>
        /// Its Tick handler sets _waitHandle, which is what releases MainLoop from its wait between
        /// frames.
        /// </summary>
        private Multimedia.Timer mmtimer = new Multimedia.Timer();

        private string sLanguage;

        /// <summary>
        /// Must be set before the form is shown: it supplies the display type, the transition
        /// tables and the duration formula, and it is told of changed parameters on OK.
        /// </summary>
        public MainForm mainform;

        public DisplejObjekat TrenutniDO;

        /// <summary>
        /// Display size in its own pixels, read once from settings; every layout step and copy loop
        /// below is sized by these two values.
        /// </summary>
        private int iSirinaDispleja = Settings.Default.SirinaDispleja;
        private int iVisinaDispleja = Settings.Default.VisinaDispleja;

        /// <summary>
        /// Frame source: iBrojFrejmova gives the frame count and the IzdvojFrejmBajtove methods
        /// fill the frame buffer.
        /// </summary>
        public IzdvajanjeFrejmova IzdFr = new IzdvajanjeFrejmova();

        /// <summary>
        /// Index of the frame MainLoop extracts next; it rises by one per drawn frame and wraps to
        /// 0 at iGifBrFrAnimacija.
        /// </summary>
        private int iGifTrFrAnimacijaLibrary;
        public int iGifBrFrAnimacija;

        /// <summary>
        /// Static, so one event and one static timer handler serve every open PropWipe; an
        /// AutoResetEvent releases one waiting thread per Set and then resets.
        /// </summary>
        private static EventWaitHandle _waitHandle = new AutoResetEvent(false);

        private ThreadStart tsMainLoop;
        private Thread tredMainLoop;

        /// <summary>
        /// Row width passed to the extractors, rounded up by PripremiIzdvajanjeFrejmova.
        /// </summary>
        int iBitmapSirinaIzdvajanjeFrejma;

        Bitmap FrameIzdvajanjeFrejma;
        System.IO.MemoryStream msIzdvajanjeFrejma;
        /// <summary>
        /// Frame as a whole BMP file image: a 54-byte header, then bottom-up rows of 3-byte pixels
        /// padded to 4 bytes. The extractors fill it and the copy loops read it.
        /// </summary>
        byte[] buffIzdvajanjeFrejma;

        /// <summary>
        /// Stopwatch ticks per frame: with a frequency of 10,000,000 and FPS 20 this is 500,000
        /// ticks, or 50 ms.
        /// </summary>
        double interval;
        long frekvencija;

        /// <summary>
        /// While this is 0, interval is positive infinity, no timestamp reaches it, and MainLoop
        /// draws nothing.
        /// </summary>
        public double FPS;

        /// <summary>
        /// Starts true; UkljuciMainLoop clears it to run the worker, and MainLoop loops only while
        /// it stays false.
        /// </summary>
        private bool bMainLoopSuspended = true;

        /// <summary>
        /// Graphics of the preview box, made in PripremiPodatkeoSlici and used here only to get its
        /// HDC for blitting.
        /// </summary>
        private Graphics grafika;
        private Bitmap bmpSlika;
        private Rectangle rect = new Rectangle();
        private System.Drawing.Imaging.BitmapData bmpData;
        private IntPtr ptr = new IntPtr();
        private int bytes;
        /// <summary>
        /// Working copy of bmpSlika's pixels kept across frames, so gaps, separators and pixels
        /// skipped by the cross test keep the 0x80 grey written when it was made.
        /// </summary>
        private byte[] rgbValues;

        /// <summary>
        /// Side in screen pixels of the square drawn for one display pixel.
        /// </summary>
        private int iSirK;
        /// <summary>
        /// Gap after each square, a quarter of the square rounded up.
        /// </summary>
        private int iSirR;
        /// <summary>
        /// Pitch from one square to the next, iSirK + iSirR once layout is done.
        /// </summary>
        private int iRazmak;

        /// <summary>
        /// Box size at the previous resize, used to detect shrinking.
        /// </summary>
        private int iWidth;
        private int iHeight;

        /// <summary>
        /// Where bmpSlika is blitted so it sits centred in the box; negative when the picture is
        /// larger than the box.
        /// </summary>
        private int iPocetnaX;
        private int iPocetnaY;

        /// <summary>
        /// Chooses the layout with separator strips between groups of pixels.
        /// </summary>
        public bool bSegmentacijaDispleja = true;
        public bool bOblikKrsta;

        /// <summary>
        /// Group sizes in display pixels; 0 means no separators along that axis.
        /// </summary>
        public int iSirinaSegmenta = 6;
        public int iVisinaSegmenta = 16;
        public int iBrojSegmenataPoSirini;
        public int iBrojSegmenataPoVisini;

        /// <summary>
        /// Separator width as a multiple of the pitch; with 2 and a pitch of 8 a separator is 16
        /// pixels.
        /// </summary>
        public decimal dOdnosRazmakRazdvajac = Convert.ToDecimal(2);
        private int iSirinaRazdvajaca = 10;

        /// <summary>
        /// Padding bytes at each row end of bmpSlika and of the frame buffer: a 24-bit row is
        /// padded to a multiple of 4 bytes, so a 10-pixel row of 30 bytes gets 2.
        /// </summary>
        private int iRazlikaStrideFrejm;
        private int iRazlikaStrideBuff;

        /// <summary>
        /// Counters and offsets shared by the copy loops; they are touched only on the UI thread,
        /// because drawing always goes through Invoke.
        /// </summary>
        private int i = 0;
        private int j = 0;
        private int k = 0;
        private int l = 0;
        private int iPoz = 0;
        private int rezultat = 0;

        private int prvimnozilac;
        private int drugimnozilac;
        private int petimnozilac;

        private int prvavrednost;
        private int drugavrednost;

        private IntPtr pTarget = IntPtr.Zero;
        private IntPtr pSource = IntPtr.Zero;
        private IntPtr pOrig = IntPtr.Zero;
        private IntPtr pNew = IntPtr.Zero;

        /// <summary>
        /// Copies a rectangle of pixels from one device context to another with the given raster
        /// operation.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern bool BitBlt(
            IntPtr hObject,             // Destination
            int nXDest,                 // DestX
            int nYDest,                 // DestY
            int nWidth,                 // nWidth
            int nHeight,                // Height
            IntPtr hObjSource,          // hObjSource
            int nXSrc,                  // SourceX
            int nYSrc,                  // SourceY
            TernaryRasterOperations dwRop   // Raster Operation
        );

        /// <summary>
        /// Makes a memory DC matching the preview's DC, into which each frame's HBITMAP is
        /// selected.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Selects a GDI object into a DC and returns the object it replaced; used to swap the
        /// frame bitmap in and back out.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        /// <summary>
        /// Frees the HBITMAP that GetHbitmap makes for each frame.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Reads an INI value into the passed buffer; a null section lists all section names and a
        /// null key lists a section's keys, each name ending in a null and the list in one more.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Also disposes mmtimer, which is made by a field initializer and not added to components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                mmtimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The frame-rate items must stay in this order, because btnOK_Click stores the selected
        /// index rather than the number.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelPreview = new System.Windows.Forms.PictureBox();
            this.cmbFrameRate = new System.Windows.Forms.ComboBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelFrameRate = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.panelPreview)).BeginInit();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPreview
            // 
            this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelPreview.Location = new System.Drawing.Point(1, 3);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(287, 162);
            this.panelPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.panelPreview.TabIndex = 1;
            this.panelPreview.TabStop = false;
            this.panelPreview.Resize += new System.EventHandler(this.panelPreview_Resize);
            this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
            // 
            // cmbFrameRate
            // 
            this.cmbFrameRate.ContextMenuStrip = this.contextMenuStrip1;
            this.cmbFrameRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFrameRate.FormattingEnabled = true;
            this.cmbFrameRate.Items.AddRange(new object[] {
            "60",
            "30",
            "20",
            "15",
            "12",
            "10",
            "8",
            "7",
            "6"});
            this.cmbFrameRate.Location = new System.Drawing.Point(142, 10);
            this.cmbFrameRate.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.cmbFrameRate.Name = "cmbFrameRate";
            this.cmbFrameRate.Size = new System.Drawing.Size(121, 21);
            this.cmbFrameRate.TabIndex = 3;
            this.cmbFrameRate.SelectedIndexChanged += new System.EventHandler(this.cmbFrameRate_SelectedIndexChanged);
            this.cmbFrameRate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbFrameRate_KeyPress);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(203, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Location = new System.Drawing.Point(-1, 171);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(292, 49);
            this.panel1.TabIndex = 4;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelFrameRate);
            this.flowLayoutPanel1.Controls.Add(this.cmbFrameRate);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(288, 45);
            this.flowLayoutPanel1.TabIndex = 7;
            // 
            // labelFrameRate
            // 
            this.labelFrameRate.Location = new System.Drawing.Point(20, 10);
            this.labelFrameRate.Margin = new System.Windows.Forms.Padding(20, 10, 3, 0);
            this.labelFrameRate.Name = "labelFrameRate";
            this.labelFrameRate.Size = new System.Drawing.Size(116, 29);
            this.labelFrameRate.TabIndex = 0;
            this.labelFrameRate.Text = "Frame Rate (fps):";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(99, 227);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // PropWipe
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(290, 262);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "PropWipe";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Wipe Properties";
            this.Shown += new System.EventHandler(this.PropWipe_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PropWipe_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PropWipe_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.panelPreview)).EndInit();
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public PropWipe()
        {
            // Prevedi comes after this, because it translates the controls and title made here.
            InitializeComponent();

            Prevedi();

            // The timer runs only while the dialog shows its loop, from Shown to FormClosing.
            mmtimer.Tick += new EventHandler(mmtimer_Tick);
            mmtimer.Period = TickFrequency;
        }

        /// <summary>
        /// Builds the frame buffer and the padded width for the extractors; PropWipe_Shown calls it
        /// before the loop starts.
        /// </summary>
        public void PripremiIzdvajanjeFrejmova()
        {
            if (mainform.tipdispleja == MainForm.TipDispleja.Monochrome)
            {
                // Monochrome rounds up to a multiple of 32, e.g. 100 to 128; the other types round
                // to a multiple of 4, e.g. 101 to 104, and 100 stays 100.
                iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling((double)iSirinaDispleja / 32) * 32);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);
            }

            FrameIzdvajanjeFrejma = new Bitmap(iSirinaDispleja, iVisinaDispleja, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            msIzdvajanjeFrejma = new MemoryStream();
            // Saving as BMP yields a file image with header and padded rows that the extractors
            // and copy loops address by byte offset.
            FrameIzdvajanjeFrejma.Save(msIzdvajanjeFrejma, System.Drawing.Imaging.ImageFormat.Bmp);
            buffIzdvajanjeFrejma = msIzdvajanjeFrejma.ToArray();

            Rectangle bmpSize = new Rectangle(0, 0, FrameIzdvajanjeFrejma.Width, FrameIzdvajanjeFrejma.Height);
            System.Drawing.Imaging.BitmapData bmpImageForByteArray = FrameIzdvajanjeFrejma.LockBits(bmpSize, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // LockBits pads 24-bit rows to 4 bytes just as BMP rows are, so this gap also gives
            // the row padding inside buffIzdvajanjeFrejma.
            iRazlikaStrideBuff = bmpImageForByteArray.Stride - FrameIzdvajanjeFrejma.Width * 3;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Stores the list index, not the rate: index 0 is 60 fps, index 2 is 20 fps.
            TrenutniDO.FrameRate = cmbFrameRate.SelectedIndex;

            // A non-negative media index passes that media's stored frame count as the length.
            if (TrenutniDO.IndeksMedija >= 0)
            {
                TrenutniDO.Trajanje.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, mainform.iGifBrFrPrelaza[TrenutniDO.IndeksMedija], TrenutniDO.FrameRate, 0) + " s";
            }
            else if (TrenutniDO.IndeksUgradjenogPrelaza < mainform.iEmbeddedWipeType.Length)
            {
                // Built-in type 0 passes the display width and type 1 the height, both with the
                // loop count; other types leave the text as it was.
                if (mainform.iEmbeddedWipeType[TrenutniDO.IndeksUgradjenogPrelaza] == 0)
                {
                    TrenutniDO.Trajanje.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iSirinaDispleja, TrenutniDO.FrameRate, TrenutniDO.Loop) + " s";
                }
                else if (mainform.iEmbeddedWipeType[TrenutniDO.IndeksUgradjenogPrelaza] == 1)
                {
                    TrenutniDO.Trajanje.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iVisinaDispleja, TrenutniDO.FrameRate, TrenutniDO.Loop) + " s";
                }
            }
            else
            { 
                // Neither media nor a listed built-in transition: the length passed is 0.
                TrenutniDO.Trajanje.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, 0, TrenutniDO.FrameRate, TrenutniDO.Loop) + " s";
            }

            mainform.DisplejObjekatPromeniParametre(TrenutniDO);

            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Marks every typed character handled, so typing is not passed on to the combo box.
        /// </summary>
        private void cmbFrameRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Localizes from INI files beside the executable: Settings.ini gives the language and the
        /// identifier switch, then lng_&lt;language&gt;.ini gives the window title.
        /// </summary>
        private void Prevedi()
        {
            // Default that GetIniFileString returns for a missing key.
            string noKey = "???";

            string path = System.IO.Path.GetDirectoryName(Application.ExecutablePath);

            String tempIniFile = path + @"\Settings.ini";

            GetCategories(tempIniFile);
            System.Collections.Generic.List<string> keys = GetKeys(tempIniFile, "Settings");
            foreach (string key in keys)
            {
                // Keys come in file order, so Language must appear before Identifiers for the
                // translation below to see it.
                if (key == "Language")
                {
                    this.sLanguage = GetIniFileString(tempIniFile, "Settings", key, noKey);
                }

                if (key == "Identifiers")
                {
                    // A value of 1 makes Prevod show identifiers on the controls instead of
                    // translating them.
                    if (GetIniFileString(tempIniFile, "Settings", key, noKey) == "1")
                    {
                        Prevod PrevodObjekat = new Prevod();
                        PrevodObjekat.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod PrevodObjekat = new Prevod();
                        PrevodObjekat.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // For example Language=en gives lng_en.ini.
            tempIniFile = path + "\\lng_" + this.sLanguage + ".ini";

            GetCategories(tempIniFile);
            keys = GetKeys(tempIniFile, "Strings");
            foreach (string key in keys)
            {
                if (key == "sPropWipe") this.Text = GetIniFileString(tempIniFile, "Strings", key, noKey);
            }
        }

        /// <summary>
        /// Returns an INI file's section names; the buffer is prefilled with spaces, so for
        /// sections A and B the split gives A, B, an empty piece and the leftover spaces, and the
        /// last two are removed.
        /// </summary>
        static System.Collections.Generic.List<string> GetCategories(string iniFile)
        {
            string returnString = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, returnString, 65536, iniFile);
            System.Collections.Generic.List<string> categories;
            categories = new System.Collections.Generic.List<string>(returnString.Split('\0'));
            categories.RemoveRange(categories.Count - 2, 2);
            return categories;
        }

        /// <summary>
        /// Same scheme for the key names of one section, with a 32768-character buffer.
        /// </summary>
        static System.Collections.Generic.List<string> GetKeys(string iniFile, string category)
        {
            string returnString = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);
            System.Collections.Generic.List<string> result;
            result = new System.Collections.Generic.List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// Returns one value cut at the first null, or defaultValue when the key is missing.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string returnString = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnString, 1024, iniFile);
            return returnString.Split('\0')[0];
        }

        /// <summary>
        /// KeyPreview lets the form see Escape even while a child control has focus.
        /// </summary>
        private void PropWipe_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Runs on the worker thread. On each wake it compares the timestamp with the last frame
        /// time plus interval; when due, it extracts the next frame for the display type, draws it
        /// via the UI thread and advances the index, otherwise it waits for the next timer tick.
        /// </summary>
        public void MainLoop()
        {
            // Frames to advance per drawn frame.
            int iBrojacZadrzavanja = 1;

            long iPrethodno = 0;
            long iTrenutno = 0;

            interval = Stopwatch.Frequency / FPS;
            frekvencija = Stopwatch.Frequency;

            int iBrojac = 0;

            // The frame count is read once here; the index wraps against it.
            iGifBrFrAnimacija = IzdFr.iBrojFrejmova;
                        
            while (!bMainLoopSuspended)
            {
                iTrenutno = Stopwatch.GetTimestamp();

                iBrojac++;
                if (iTrenutno >= iPrethodno + interval)
                {
                    // Recomputed each frame, so a newly picked rate applies from the next frame.
                    interval = Stopwatch.Frequency / FPS;

                    iBrojac = 0;
                    // Taken before extracting and drawing, so their time counts toward the wait:
                    // with 50 ms per frame and 10 ms of drawing, the next frame is due 40 ms after
                    // drawing ends.
                    iPrethodno = Stopwatch.GetTimestamp();

                    // Each extractor gets the current index, the padded width and the buffer, and
                    // returns the filled buffer, which replaces the field.
                    if (mainform.tipdispleja == MainForm.TipDispleja.Monochrome)
                    {
                        buffIzdvajanjeFrejma = IzdFr.IzdvojFrejmBajtove(iGifTrFrAnimacijaLibrary, iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
                    {
                        buffIzdvajanjeFrejma = IzdFr.IzdvojFrejmBajtoveGrayscale(iGifTrFrAnimacijaLibrary, iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                    }
                    else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
                    {
                        buffIzdvajanjeFrejma = IzdFr.IzdvojFrejmBajtoveRGB(iGifTrFrAnimacijaLibrary, iBitmapSirinaIzdvajanjeFrejma, buffIzdvajanjeFrejma);
                    }

                    // Invoke blocks this thread until the UI thread has finished copying, so the
                    // next extraction cannot change the buffer mid-draw.
                    IscrtajFrejmnaEkranuINVOKE();

                    iGifTrFrAnimacijaLibrary += iBrojacZadrzavanja;

                    // With 10 frames, index 9 goes to 10 and wraps to 0.
                    if (iGifTrFrAnimacijaLibrary >= iGifBrFrAnimacija)
                    {
                        iGifTrFrAnimacijaLibrary = 0;
                    }
                }
                else
                {
                    // Nothing is due yet: block until mmtimer sets the event, then check again.
                    _waitHandle.WaitOne();
                }
            }
        }

        private static void mmtimer_Tick(object sender, EventArgs e)
        {
            // Only signals; all frame work stays in MainLoop.
            _waitHandle.Set();
        }
        /// <summary>
        /// Sets the text to "count,text"; called off the UI thread it adds one and re-invokes
        /// itself on the label's thread, so a worker call with 0 shows "1,text".
        /// </summary>
        private void LabelaTekst(Label label, string text, int brojac)
        {

            if (label.InvokeRequired)
            {
                brojac += 1;

                label.Invoke(new MethodInvoker(delegate { LabelaTekst(label, text, brojac); }));
            }
            else
            {
                label.Text = brojac.ToString() + "," + text;
            }
        }

        /// <summary>
        /// Rebuilds the preview bitmap and its pixel array for the current layout, so the pitch,
        /// separator width and separator counts must be computed first.
        /// </summary>
        public void PripremiPodatkeoSlici()
        {
            grafika = panelPreview.CreateGraphics();

            if (!bSegmentacijaDispleja)
            {
                // A 32-pixel-wide display at pitch 8 gives a 256-pixel-wide bitmap.
                bmpSlika = new Bitmap(iSirinaDispleja * iRazmak, iVisinaDispleja * iRazmak);
            }
            else
            {
                // Separators add width: 5 separators of 16 pixels make 32 × 8 + 80 = 336.
                bmpSlika = new Bitmap((iSirinaDispleja * iRazmak) + (iSirinaRazdvajaca * iBrojSegmenataPoSirini),
                                      (iVisinaDispleja * iRazmak) + (iSirinaRazdvajaca * iBrojSegmenataPoVisini)); 
            }

            rect = new Rectangle(0, 0, bmpSlika.Width, bmpSlika.Height);

            // Format24bppRgb makes each pixel 3 bytes, the layout every offset below assumes.
            bmpData = bmpSlika.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            ptr = bmpData.Scan0;
            bytes = bmpData.Stride * bmpSlika.Height;
            rgbValues = new byte[bytes];

            // A width of 85 gives 255 bytes, stride 256 and padding 1.
            iRazlikaStrideFrejm = bmpData.Stride - bmpSlika.Width * 3; 

            for (int i = 0; i < rgbValues.Length; i++)
            {
                rgbValues[i] = 0x80;
            }

            // Pushes the grey into the bitmap; the array then serves as the working copy for every
            // frame.
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            bmpSlika.UnlockBits(bmpData);
        }

        /// <summary>
        /// From the worker thread this calls itself through Invoke, which waits for the draw to
        /// finish, so the drawing always runs on the UI thread.
        /// </summary>
        private void IscrtajFrejmnaEkranuINVOKE()
        {
            if (this.panelPreview.InvokeRequired)
            {
                this.panelPreview.Invoke(new MethodInvoker(delegate { this.IscrtajFrejmnaEkranuINVOKE();}));
                return;
            }
            IscrtajFrejmnaEkranu();
        }

        /// <summary>
        /// Turns each display pixel into an iSirK-square in rgbValues, copies the array into
        /// bmpSlika and blits it to the box. Source offsets walk the bottom-up BMP buffer; target
        /// offsets walk the top-down bitmap by pitch, plus separator strips in segmented mode.
        /// </summary>
        private void IscrtajFrejmnaEkranu()
        {
            bmpData = bmpSlika.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            ptr = bmpData.Scan0;

            if (!bSegmentacijaDispleja)
            {
                i = 0;
                j = 0;
                k = 0;
                l = 0;
                iPoz = 0;
                rezultat = 0;

                // Bytes per row of cells, the bitmap stride times the pitch: width 32, pitch 8, no
                // padding gives 768 × 8 = 6144.
                prvimnozilac = (iSirinaDispleja * iRazmak * 3 + iRazlikaStrideFrejm) * iRazmak;
                // Bytes from one cell to the next along a row, 24 at pitch 8.
                drugimnozilac = 3 * iRazmak;
                // After one row of a square, jumps to the square's start in the next bitmap row:
                // (256 − 6) × 3 = 750 bytes for width 32, pitch 8 and square 6.
                petimnozilac = (iSirinaDispleja * iRazmak - iSirK) * 3 + iRazlikaStrideFrejm;

                // Offset of the top display row, which a BMP stores last because its rows run
                // bottom-up.
                prvavrednost = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                drugavrednost = (iSirinaDispleja * 3 + iRazlikaStrideBuff);

                if (!bOblikKrsta)
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            // 54 skips the BMP headers: for a 32×16 display with no padding, pixel
                            // (2, 1) is at 54 + 15 × 96 − 96 + 6 = 1404.
                            iPoz = 54 + prvavrednost - j * drugavrednost + i * 3;
                            // First byte of the square for pixel (i, j) in the bitmap.
                            rezultat = j * prvimnozilac + i * drugimnozilac;                         
                            
                            for (k = 0; k < iSirK; k++)
                            {
                                for (l = 0; l < iSirK; l++)
                                {
                                    // The three bytes keep their stored order, so the channels
                                    // stay as the buffer holds them.
                                    rgbValues[rezultat + 2] = buffIzdvajanjeFrejma[iPoz + 2];
                                    rgbValues[rezultat + 1] = buffIzdvajanjeFrejma[iPoz + 1];
                                    rgbValues[rezultat + 0] = buffIzdvajanjeFrejma[iPoz + 0];

                                    rezultat += 3;
                                }

                                rezultat += petimnozilac;                           
                            }
                        }
                    }
                }
                else
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            // All bounds come from the display height H, with (2H)/3 in integer
                            // division: columns below H/3 and from 2H/3 to H draw only the middle
                            // rows, columns between draw all rows, and columns from H on are
                            // skipped. For H = 9 the bounds are 3 and 6.
                            if (((i < iVisinaDispleja / 3) && ((j >= iVisinaDispleja / 3) && (j < 2 * iVisinaDispleja / 3))) ||
                                ((i >= iVisinaDispleja / 3 && i < 2 * iVisinaDispleja / 3)) ||
                                ((i >= 2 * iVisinaDispleja / 3 && i < iVisinaDispleja) && ((j >= iVisinaDispleja / 3) && (j < 2 * iVisinaDispleja / 3))))
                            {
                                iPoz = 54 + prvavrednost - j * drugavrednost + i * 3;
                                rezultat = j * prvimnozilac + i * drugimnozilac;

                                for (k = 0; k < iSirK; k++)
                                {
                                    for (l = 0; l < iSirK; l++)
                                    {
                                        rgbValues[rezultat + 2] = buffIzdvajanjeFrejma[iPoz + 2];
                                        rgbValues[rezultat + 1] = buffIzdvajanjeFrejma[iPoz + 1];
                                        rgbValues[rezultat + 0] = buffIzdvajanjeFrejma[iPoz + 0];

                                        rezultat += 3;
                                    }

                                    rezultat += petimnozilac;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                i = 0;
                j = 0;
                k = 0;
                l = 0;
                iPoz = 0;
                rezultat = 0;

                prvimnozilac = (iSirinaDispleja * iRazmak * 3 + iRazlikaStrideFrejm) * iRazmak;
                drugimnozilac = 3 * iRazmak;
                // Same jump as without separators, with the separators' width added, since
                // segmented rows are wider.
                petimnozilac = (iSirinaDispleja * iRazmak - iSirK + iBrojSegmenataPoSirini * iSirinaRazdvajaca) * 3 + iRazlikaStrideFrejm;

                prvavrednost = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                drugavrednost = (iSirinaDispleja * 3 + iRazlikaStrideBuff);

                if (!bOblikKrsta)
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            iPoz = 54 + prvavrednost - j * drugavrednost + i * 3;

                            // The branch depends on which group sizes are positive, so j /
                            // iVisinaSegmenta and i / iSirinaSegmenta only ever divide by a
                            // positive size.
                            if ((iSirinaSegmenta > 0) && (iVisinaSegmenta > 0))
                            {
                                // Cell rows, plus iSirinaRazdvajaca full bitmap rows for each
                                // separator above, plus cell columns, plus a separator's bytes for
                                // each group to the left; with groups of 6, column 13 lies after 2
                                // separators.
                                rezultat = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + ((j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)) + i * drugimnozilac + (i / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                            }
                            else if ((iSirinaSegmenta > 0) && (iVisinaSegmenta == 0))
                            {
                                // No horizontal separators, so only the column groups shift the
                                // square.
                                rezultat = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + i * drugimnozilac + (i / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                            }
                            else if ((iSirinaSegmenta == 0) && (iVisinaSegmenta > 0))
                            {
                                // No vertical separators, so only the row groups shift the square.
                                rezultat = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + ((j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)) + i * drugimnozilac;
                            }

                            for (k = 0; k < iSirK; k++)
                            {
                                for (l = 0; l < iSirK; l++)
                                {
                                    rgbValues[rezultat + 2] = buffIzdvajanjeFrejma[iPoz + 2];
                                    rgbValues[rezultat + 1] = buffIzdvajanjeFrejma[iPoz + 1];
                                    rgbValues[rezultat + 0] = buffIzdvajanjeFrejma[iPoz + 0];

                                    rezultat += 3;
                                }

                                rezultat += petimnozilac;
                            }
                        }
                    }
                }
                else
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            if (((i < iVisinaDispleja / 3) && ((j >= iVisinaDispleja / 3) && (j < 2 * iVisinaDispleja / 3))) ||
                                ((i >= iVisinaDispleja / 3 && i < 2 * iVisinaDispleja / 3)) ||
                                ((i >= 2 * iVisinaDispleja / 3 && i < iVisinaDispleja) && ((j >= iVisinaDispleja / 3) && (j < 2 * iVisinaDispleja / 3))))
                            {
                                iPoz = 54 + prvavrednost - j * drugavrednost + i * 3;

                                if ((iSirinaSegmenta > 0) && (iVisinaSegmenta > 0))
                                {
                                    rezultat = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + ((j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)) + i * drugimnozilac + (i / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                }
                                else if ((iSirinaSegmenta > 0) && (iVisinaSegmenta == 0))
                                {
                                    rezultat = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + i * drugimnozilac + (i / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                }
                                else if ((iSirinaSegmenta == 0) && (iVisinaSegmenta > 0))
                                {
                                    rezultat = j * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + ((j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca)) + i * drugimnozilac;
                                }

                                for (k = 0; k < iSirK; k++)
                                {
                                    for (l = 0; l < iSirK; l++)
                                    {
                                        rgbValues[rezultat + 2] = buffIzdvajanjeFrejma[iPoz + 2];
                                        rgbValues[rezultat + 1] = buffIzdvajanjeFrejma[iPoz + 1];
                                        rgbValues[rezultat + 0] = buffIzdvajanjeFrejma[iPoz + 0];

                                        rezultat += 3;
                                    }

                                    rezultat += petimnozilac;
                                }
                            }
                        }
                    }
                }

            }

            // Writes the array into the bitmap and unlocks it before GetHbitmap reads it.
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            bmpSlika.UnlockBits(bmpData);

            // GetHdc must be paired with ReleaseHdc before grafika is used again.
            pTarget = grafika.GetHdc();
            pSource = CreateCompatibleDC(pTarget);
            // GetHbitmap makes a new GDI bitmap from the frame each time; SelectObject puts it in
            // the memory DC and returns the DC's previous bitmap.
            pOrig = SelectObject(pSource, bmpSlika.GetHbitmap());

            // Parts of the picture beyond the box are clipped.
            BitBlt(pTarget, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, pSource, 0, 0, TernaryRasterOperations.SRCCOPY);
            // Selecting the original back frees the frame bitmap from the DC, since GDI cannot
            // delete a bitmap still selected into one.
            pNew = SelectObject(pSource, pOrig);
            DeleteObject(pNew);
            DeleteDC(pSource);
            grafika.ReleaseHdc(pTarget);
        }

        /// <summary>
        /// Repeats the layout of PropWipe_Shown for the new box size and rebuilds the bitmap.
        /// </summary>
        public void panelPreview_Resize(object sender, EventArgs e)
        {
            // Only a shrink invalidates, so a repaint clears the larger picture drawn before.
            if ((panelPreview.Height < iHeight) | (panelPreview.Width < iWidth))
            {
                panelPreview.Invalidate();
            }

            iWidth = panelPreview.Width;
            iHeight = panelPreview.Height; 

            if (!bSegmentacijaDispleja)
            {
                // With a 287 × 162 box and a 32 × 16 display these are 8 and 10, so the pitch
                // starts at 8.
                int iSirinaRazmak = panelPreview.Width / iSirinaDispleja;
                int iVisinaRazmak = panelPreview.Height / iVisinaDispleja;
                iRazmak = Math.Min(iSirinaRazmak, iVisinaRazmak);

                // The square takes 80 % of the pitch: 8 gives 6 with gap ceil(6 / 4) = 2, keeping
                // pitch 8; 12 gives 9 + 3.
                double fSR = (double)(iRazmak) * 0.8;

                iSirK = (int)Math.Floor(fSR);

                double fSirR = (double)(iSirK) / 4.0;
                iSirR = (int)Math.Ceiling(fSirR);

                // A box smaller than the display gives pitch 0 and gap 0; raising the square to 1
                // gives pitch 1, and the picture is then larger than the box.
                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;

                // Centring: (287 − 32 × 8) / 2 = 15 and (162 − 16 × 8) / 2 = 17.
                iPocetnaX = (panelPreview.Width - iSirinaDispleja * iRazmak) / 2;
                iPocetnaY = (panelPreview.Height - iVisinaDispleja * iRazmak) / 2;
            }
            else
            {
                if (iSirinaSegmenta > 0)
                {
                    // Counts separators between groups, none after the last: width 32 in groups of
                    // 6 gives 31 / 6 = 5, and width 30 gives 4.
                    iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta;
                }
                else
                {
                    iBrojSegmenataPoSirini = 0;
                }

                if (iVisinaSegmenta > 0)
                {
                    iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta;
                }
                else
                {
                    iBrojSegmenataPoVisini = 0;
                }

                // Each separator counts as dOdnosRazmakRazdvajac cells: width 32 with 5 separators
                // at ratio 2 divides the box width by 42.
                int iSirinaRazmak = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
                int iVisinaRazmak = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));
                iRazmak = Math.Min(iSirinaRazmak, iVisinaRazmak);

                double fSR = (double)(iRazmak) * 0.8;

                iSirK = (int)Math.Floor(fSR);

                double fSirR = (double)(iSirK) / 4.0;
                iSirR = (int)Math.Ceiling(fSirR);

                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;

                // Separator width follows the pitch: pitch 6 at ratio 2 gives 12 pixels.
                iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * iRazmak);

                iPocetnaX = (panelPreview.Width - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
                iPocetnaY = (panelPreview.Height - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
            }

            // Must come after the layout, because the bitmap size is taken from these values.
            PripremiPodatkeoSlici();

        }

        /// <summary>
        /// Computes the layout, builds the preview bitmap and frame buffer, then starts the timer
        /// and the worker, so both buffers exist before the first frame.
        /// </summary>
        public void PropWipe_Shown(object sender, EventArgs e)
        {
            if (!bSegmentacijaDispleja)
            {
                int iSirinaRazmak = panelPreview.Width / iSirinaDispleja;
                int iVisinaRazmak = panelPreview.Height / iVisinaDispleja;
                iRazmak = Math.Min(iSirinaRazmak, iVisinaRazmak);

                double fSR = (double)(iRazmak) * 0.8;

                iSirK = (int)Math.Floor(fSR);

                double fSirR = (double)(iSirK) / 4.0;
                iSirR = (int)Math.Ceiling(fSirR);

                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;

                iPocetnaX = (panelPreview.Width - iSirinaDispleja * iRazmak) / 2;
                iPocetnaY = (panelPreview.Height - iVisinaDispleja * iRazmak) / 2;
            }
            else
            {
                if (iSirinaSegmenta > 0)
                {
                    iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta;
                }
                else
                {
                    iBrojSegmenataPoSirini = 0;
                }

                if (iVisinaSegmenta > 0)
                {
                    iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta;
                }
                else
                {
                    iBrojSegmenataPoVisini = 0;
                }

                int iSirinaRazmak = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
                int iVisinaRazmak = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));
                iRazmak = Math.Min(iSirinaRazmak, iVisinaRazmak);

                double fSR = (double)(iRazmak) * 0.8;

                iSirK = (int)Math.Floor(fSR);

                double fSirR = (double)(iSirK) / 4.0;
                iSirR = (int)Math.Ceiling(fSirR);

                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;

                iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * iRazmak);

                iPocetnaX = (panelPreview.Width - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
                iPocetnaY = (panelPreview.Height - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
            }

            PripremiPodatkeoSlici();

            PripremiIzdvajanjeFrejmova();

            mmtimer.Start();
            UkljuciMainLoop();
        }

        public void PropWipe_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The worker is ended before the timer stops.
            UgasiMainLoop();
            mmtimer.Stop();
        }

        /// <summary>
        /// Clears the run condition, aborts the worker, which also ends a wait in WaitOne, and
        /// joins until it has finished.
        /// </summary>
        public void UgasiMainLoop()
        {
            if (tredMainLoop != null && tredMainLoop.IsAlive)
            {
                bMainLoopSuspended = true;
                tredMainLoop.Abort();
                tredMainLoop.Join();
            }
        }

        public void UkljuciMainLoop()
        {
            // Starts a worker only when none is meant to be running.
            if (bMainLoopSuspended == true)
            {
                // Cleared before Start, because MainLoop exits at once while the flag is true.
                bMainLoopSuspended = false;

                tsMainLoop = new ThreadStart(MainLoop);
                tredMainLoop = new Thread(new ThreadStart(MainLoop));
                tredMainLoop.Start();

                // Spins until the new thread reports alive, so callers return with the loop
                // running.
                do
                {
                } while (tredMainLoop.IsAlive != true);
            }
        }

        private void cmbFrameRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Parses the chosen item, e.g. "20" to 20.0, and updates the interval the running loop
            // compares against.
            FPS = double.Parse(cmbFrameRate.Items[cmbFrameRate.SelectedIndex].ToString());
            interval = Stopwatch.Frequency / FPS;
        }

        /// <summary>
        /// Frames are drawn straight onto the box's DC and not kept as its Image, so each repaint
        /// must draw the current frame again.
        /// </summary>
        public void panelPreview_Paint(object sender, PaintEventArgs e)
        {
            IscrtajFrejmnaEkranuINVOKE();
        }
    }
}
