/*
 * Shows a dialog where the user picks a frame rate for a display object, and plays a live preview
 * of its frames in which each display pixel is drawn as an enlarged square cell. When the form is
 * shown, it computes the cell layout from the panel size, allocates a gray preview bitmap and a
 * BMP-format frame buffer, starts mmtimer, and launches MainLoop on a worker thread. MainLoop
 * waits on _waitHandle, which the timer's Tick sets. Once a frame interval has passed, it fills
 * the buffer from IzdFr according to mainform.tipdispleja and marshals drawing to the UI thread.
 * Drawing scales the buffer into rgbValues and blits it with GDI. OK writes the chosen index back
 * to TrenutniDO, and closing stops the worker and the timer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ThreadState = System.Threading.ThreadState;

namespace DisplayStudio2017
{

    public class PropWipe : Form
    {
        /// <summary>
        /// Value handed to mmtimer.Period. Each tick can wake MainLoop once, so this also limits
        /// how finely frame timing is checked.
        /// </summary>
        int TickFrequency = 1;
        /// <summary>
        /// Its Tick handler only sets _waitHandle. The timer is started in PropWipe_Shown and
        /// stopped in PropWipe_FormClosing.
        /// </summary>
        Multimedia.Timer mmtimer = new Multimedia.Timer();
        /// <summary>
        /// Filled from the Language key of Settings.ini in Prevedi and then used to build the lng_
        /// file name. It stays null if that key is absent.
        /// </summary>
        string sLanguage = null;
        public MainForm mainform;
        public DisplejObjekat TrenutniDO;

        // Pridruzivanja za crtanje
        int iSirinaDispleja = Properties.Settings.Default.SirinaDispleja;
        /// <summary>
        /// Display size in pixels, read once at construction. Every layout value and buffer offset
        /// below derives from these two values, and a zero value makes the integer divisions in the
        /// layout code throw.
        /// </summary>
        int iVisinaDispleja = Properties.Settings.Default.VisinaDispleja;

        // Izdvajanje frejmova
        public IzdvajanjeFrejmova IzdFr = new IzdvajanjeFrejmova();
        /// <summary>
        /// Index of the next frame to request from IzdFr. It wraps to 0 once it reaches
        /// iGifBrFrAnimacija and is not reset when the loop is restarted.
        /// </summary>
        int iGifTrFrAnimacijaLibrary = 0;
        /// <summary>
        /// Copied from IzdFr.iBrojFrejmova each time MainLoop starts. Later changes to the library
        /// count are not seen until the loop is restarted.
        /// </summary>
        public int iGifBrFrAnimacija = 0;

        ThreadStart tsMainLoop = null;
        Thread tredMainLoop = null;
        /// <summary>
        /// Row width passed to the IzdFr extraction calls, rounded up by PripremiIzdvajanjeFrejmova
        /// according to the display type.
        /// </summary>
        int iBitmapSirinaIzdvajanjeFrejma = 0;
        Bitmap FrameIzdvajanjeFrejma = null;
        MemoryStream msIzdvajanjeFrejma = null;
        /// <summary>
        /// Holds a whole BMP file (header plus bottom-up pixel rows). Each frame replaces it with
        /// the array returned by the extraction call, and the drawing code reads pixels from it at
        /// fixed offsets.
        /// </summary>
        byte[] buffIzdvajanjeFrejma = null;

        /// <summary>
        /// Stopwatch ticks per frame. With Stopwatch.Frequency 10,000,000 and FPS 20 this is
        /// 500,000. While FPS is still 0 the double division gives positive infinity, so MainLoop
        /// never reaches a frame and only waits.
        /// </summary>
        double interval = 0;
        long frekvencija = 0;
        public double FPS = 0;
        /// <summary>
        /// True means the worker must not run. It starts true so the first UkljuciMainLoop call
        /// launches the thread, and MainLoop's while condition and the queued draw both read it.
        /// </summary>
        bool bMainLoopSuspended = true;
        /// <summary>
        /// AutoResetEvent: each Set releases one WaitOne and then resets. The event is static so
        /// the static tick handler can reach it, which means every instance of this dialog shares
        /// it.
        /// </summary>
        private static EventWaitHandle _waitHandle = new AutoResetEvent(false);

        private System.ComponentModel.IContainer components = null;
        public PictureBox panelPreview;
        public ComboBox cmbFrameRate;
        private Button btnCancel;
        private Panel panel1;
        private Label labelFrameRate;
        private Button btnOK;
        private ContextMenuStrip contextMenuStrip1;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Prepares the BMP buffer and row metrics that MainLoop and the drawing code depend on, so
        /// it must run before UkljuciMainLoop. It reads mainform.tipdispleja, so mainform must
        /// already be set. If the type matches none of the three branches, the row width keeps its
        /// previous value.
        /// </summary>
        public void PripremiIzdvajanjeFrejmova()
        {
            if (mainform.tipdispleja == MainForm.TipDispleja.BW)
            {
                // Rounds up to a multiple of 32. For example, a width of 100 becomes 128.
                iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling((double)iSirinaDispleja / 32) * 32);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                // Rounds up to a multiple of 4. For example, a width of 101 becomes 104, while 100
                // stays 100.
                iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                iBitmapSirinaIzdvajanjeFrejma = (int)(Math.Ceiling((double)iSirinaDispleja / 4) * 4);
            }

            // Saving an empty 24bpp bitmap as BMP produces a byte array with a valid header and
            // the same row layout that the drawing code indexes, which serves as the initial
            // buffIzdvajanjeFrejma.
            FrameIzdvajanjeFrejma = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);

            msIzdvajanjeFrejma = new MemoryStream();
            FrameIzdvajanjeFrejma.Save(msIzdvajanjeFrejma, System.Drawing.Imaging.ImageFormat.Bmp);
            buffIzdvajanjeFrejma = msIzdvajanjeFrejma.ToArray();

            var t1 = new Rectangle(0, 0, FrameIzdvajanjeFrejma.Width, FrameIzdvajanjeFrejma.Height);
            var t2 = FrameIzdvajanjeFrejma.LockBits(t1, ImageLockMode.ReadWrite, FrameIzdvajanjeFrejma.PixelFormat);

            // Padding bytes at the end of each source row. For a width of 101 a row needs 303
            // bytes and the stride is 304, so the padding is 1. The drawing code uses this to step
            // between rows of the BMP buffer.
            iRazlikaStrideBuff = t2.Stride - FrameIzdvajanjeFrejma.Width * 3;

        }
        /// <summary>
        /// Builds the controls, applies the translated texts, and wires the timer tick. The timer
        /// is only started when the form is shown.
        /// </summary>
        public PropWipe()
        {
            InitializeComponent();
            Prevedi();
            mmtimer.Tick += new EventHandler(mmtimer_Tick);
            mmtimer.Period = TickFrequency;

        }

        /// <summary>
        /// Saves the combo's SelectedIndex, not the fps value, into FrameRate, so the stored number
        /// is a position in cmbFrameRate's item list. It then sets the duration label through
        /// mainform.TrajanjeAnimPrelaza, pushes the object back with
        /// DisplejObjekatPromeniParametre, and closes, which stops the preview in FormClosing.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {

            TrenutniDO.FrameRate = cmbFrameRate.SelectedIndex;
            // Media objects pass BrFrejmova and a fixed 0 in the last argument. The built-in
            // branch below passes TrenutniDO.Loop instead.
            if (TrenutniDO.IndeksMedija >= 0)
                TrenutniDO.lblText.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, TrenutniDO.BrFrejmova, TrenutniDO.FrameRate, 0) + " s";
            else
            {
                // For built-in wipes within iEmbeddedWipeType, type 0 passes the display width and
                // type 1 passes the height where the media branch passes BrFrejmova. Any other
                // type value leaves lblText unchanged.
                if (TrenutniDO.IndeksUgradjenogPrelaza < mainform.iEmbeddedWipeType.Length)
                {
                    if (mainform.iEmbeddedWipeType[TrenutniDO.IndeksUgradjenogPrelaza] == 0) // Horizontal
                        TrenutniDO.lblText.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iSirinaDispleja, TrenutniDO.FrameRate, TrenutniDO.Loop) + " s";
                    else if (mainform.iEmbeddedWipeType[TrenutniDO.IndeksUgradjenogPrelaza] == 1) // Vertical
                        TrenutniDO.lblText.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, iVisinaDispleja, TrenutniDO.FrameRate, TrenutniDO.Loop) + " s";
                }
                else // Animated
                    TrenutniDO.lblText.Text = mainform.TrajanjeAnimPrelaza(TrenutniDO.Freeze, 0, TrenutniDO.FrameRate, TrenutniDO.Loop) + " s";
            }

            mainform.DisplejObjekatPromeniParametre(TrenutniDO);

            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Marking every typed character as handled stops typing from changing the DropDownList
        /// selection. Arrow keys do not raise KeyPress, so they still change it.
        /// </summary>
        private void cmbFrameRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }


        /// <summary>
        /// Reads the Settings section of Settings.ini and then the Strings section of
        /// lng_&lt;language&gt;.ini. Keys are handled in file order, so Language must come before
        /// Identifiers for prevod.Prevedi to receive the language. Keys missing from the Strings
        /// section leave the designer texts in place.
        /// </summary>
        private void Prevedi()
        {
            string defVal = "???";
            string lAppPath = Utils.DATA_FOLDER + "\\Languages";
            string Path = lAppPath + @"\Settings.ini";
            var categories = GetCategories(Path);

            var keys = GetKeys(Path, "Settings");
            foreach (string key in keys)
            {
                if (key=="Language") 
                    sLanguage = GetIniFileString(Path, "Settings", key, defVal);
                if (key == "Identifiers")
                {
                    if (GetIniFileString(Path, "Settings", key, defVal) == "1")
                    {
                        Prevod prevod = new Prevod();
                        prevod.Identifikatori(Controls);
                    }
                    else
                    {
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(sLanguage, Controls);
                    }
                }
            }

            // With sLanguage null this concatenation yields lng_.ini.
            Path = lAppPath + @"\lng_" + sLanguage + ".ini";
            categories = GetCategories(Path);

            keys = GetKeys(Path, "Strings");
            foreach (string key in keys)
            {
                if (key == "sPropWipe")
                {
                    this.Text = GetIniFileString(Path, "Strings", key, defVal);
                }
                if (key == "labelFrameRate")
                {
                    labelFrameRate.Text =  GetIniFileString(Path, "Strings", key, defVal);
                }
                if (key == "btnOK")
                {
                    btnOK.Text = GetIniFileString(Path, "Strings", key, defVal);
                }
                if (key == "btnCancel")
                {
                    btnCancel.Text = GetIniFileString(Path, "Strings", key, defVal);
                }
            }
        }

        /// <summary>
        /// Passing a null section makes GetPrivateProfileString return every section name, each
        /// ending in a null character, with an extra null after the last name. Because the buffer
        /// is pre-filled with spaces, splitting "A\0B\0\0   ..." gives A, B, an empty entry and the
        /// space padding, and the last two are removed.
        /// </summary>
        private static List<string> GetCategories(string iniFile)
        {
            var categories = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, categories, 65536, iniFile);
            var list = new List<string>(categories.Split('\0'));
            list.RemoveRange(list.Count - 2, 2);
            return list;
        }

        /// <summary>
        /// Same technique as GetCategories, with a null key, which lists every key name in the
        /// given section.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            var retVal = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, retVal, 32768, iniFile);
            var list = new List<string>(retVal.Split('\0'));
            list.RemoveRange(list.Count - 2, 2);
            return list;
        }

        /// <summary>
        /// Returns the text before the first null character. A missing key yields defaultValue,
        /// which callers pass as "???".
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            var value = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, value, 1024, iniFile);
            return value.Split('\0')[0];
        }

        /// <summary>
        /// KeyPreview is on, so Escape reaches the form even when a child control has focus. It
        /// closes without saving, like Cancel.
        /// </summary>
        private void PropWipe_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Copies pixels between device contexts. It is used here to put the preview bitmap on the
        /// panel.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hObjSource, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);




        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);


        /// <summary>
        /// Standard GDI raster operation codes for BitBlt. The drawing code passes SRCCOPY, which
        /// copies the source pixels unchanged.
        /// </summary>
        public enum TernaryRasterOperations : uint
        {
            SRCCOPY = 0xCC0020,
            SRCPAINT = 0xEE0086,
            SRCAND = 0x8800C6,
            SRCINVERT = 0x660046,
            SRCERASE = 0x440328,
            NOTSRCCOPY = 0x330008,
            NOTSRCERASE = 0x1100A6,
            MERGECOPY = 0xC000CA,
            MERGEPAINT = 0xBB0226,
            PATCOPY = 0xF00021,
            PATPAINT = 0xFB0A09,
            PATINVERT = 0x5A0049,
            DSTINVERT = 0x550009,
            BLACKNESS = 0x000042,
            WHITENESS = 0xFF0062
        }


        // varijable za GDI
        private Graphics grafika;

        /// <summary>
        /// Enlarged preview image, rebuilt by PripremiPodatkeoSlici on every layout change so that
        /// its size always matches the current cell pitch.
        /// </summary>
        private Bitmap bmpSlika;

        /// <summary>
        /// Covers the whole of bmpSlika and is reused for every LockBits call.
        /// </summary>
        private Rectangle rect;
        private BitmapData bmpData;
        /// <summary>
        /// Scan0 of the current lock. It is only valid between LockBits and UnlockBits, so it is
        /// taken again each frame.
        /// </summary>
        private IntPtr ptr;
        /// <summary>
        /// Size of the locked pixel data, computed as stride times height. Marshal.Copy copies
        /// exactly this many bytes.
        /// </summary>
        private int bytes;
        /// <summary>
        /// Managed copy of bmpSlika's pixels. Each frame writes cells into it and copies the whole
        /// array back. Bytes never written, such as gaps and separators, keep the 128 gray from
        /// PripremiPodatkeoSlici.
        /// </summary>
        private byte[] rgbValues;
        /// <summary>
        /// iSirK is the cell edge in bitmap pixels and iSirR is the gap after it. iRazmak is their
        /// sum, the pitch from one cell to the next. iWidth and iHeight are the last panel size
        /// seen, and iPocetnaX and iPocetnaY are the offsets that center the bitmap on the panel.
        /// </summary>
        private int iSirK, iSirR, iRazmak, iWidth = 0, iHeight = 0, iPocetnaX, iPocetnaY;

        /// <summary>
        /// Runs on the worker thread until bMainLoopSuspended becomes true. Each pass either
        /// renders a frame, when a full interval has passed since the last one, or blocks until the
        /// next timer tick, so frame timing is only checked at tick granularity. Recomputing
        /// interval per frame picks up a changed FPS.
        /// </summary>
        public void MainLoop()
        {
            // Step added to the frame index after each frame, so every frame is shown in turn.
            int iGifBrReferenceFrejm = 1;
            long endTime = 0, startTime = 0;
            interval = Stopwatch.Frequency / FPS;
            frekvencija = Stopwatch.Frequency;

            long timestamp = 0;
            int iFrame = 0;
            iGifBrFrAnimacija = IzdFr.iBrojFrejmova;



            while (bMainLoopSuspended != true)
            {

                endTime = Stopwatch.GetTimestamp();
                iFrame = iFrame + 1;
                // startTime begins at 0, so the first pass renders at once. After that, a frame is
                // due when at least interval ticks have passed since the previous frame started.
                if (endTime >= startTime + interval)
                {
                    interval = Stopwatch.Frequency / FPS;
                    iFrame = 0;
                    startTime = Stopwatch.GetTimestamp();

                    if (mainform.tipdispleja == MainForm.TipDispleja.BW)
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
                    // Returns only after the UI thread has drawn the frame, because Control.Invoke
                    // blocks the caller.
                    IscrtajFrejmnaEkranuINVOKE();

                    // If iGifBrFrAnimacija is 0, the index becomes 1, is immediately reset, and
                    // frame 0 is requested every time.
                    iGifTrFrAnimacijaLibrary = iGifTrFrAnimacijaLibrary + iGifBrReferenceFrejm;
                    if (iGifTrFrAnimacijaLibrary >= iGifBrFrAnimacija)
                    {
                        iGifTrFrAnimacijaLibrary = 0;
                    }
                }
                else
                {
                    _waitHandle.WaitOne();
                }

            }

        }

        /// <summary>
        /// Releases one waiting MainLoop pass per tick. Extra sets while nobody waits collapse into
        /// a single pending release.
        /// </summary>
        private static void mmtimer_Tick(object sender, EventArgs e)
        {
            _waitHandle.Set();
        }

        /// <summary>
        /// Sets the label text prefixed with brojac. A call from another thread re-enters itself on
        /// the label's thread with brojac increased by one, so a direct call shows 0 and a
        /// marshalled call shows 1.
        /// </summary>
        private void LabelaTekst(Label label, string text, int brojac)
        {
            if (label.InvokeRequired == true)
            {
                label.Invoke((MethodInvoker)(() => LabelaTekst(label, text, brojac+1)));
            }
            else
            {
                label.Text = brojac.ToString() + "," + text;
            }
        }

        /// <summary>
        /// Chooses between the plain cell grid and a grid split by separator bands every
        /// iSirinaSegmenta columns and iVisinaSegmenta rows. A segment size of 0 means there are no
        /// bands in that direction.
        /// </summary>
        public bool bSegmentacijaDispleja = true;
        /// <summary>
        /// When true, only cells inside a plus shape are redrawn each frame (see the condition in
        /// IscrtajFrejmnaEkranu).
        /// </summary>
        public bool bOblikKrsta = false;
        public int iSirinaSegmenta = 6;
        public int iVisinaSegmenta = 16;
        /// <summary>
        /// Number of separator bands, computed in the layout code as (size - 1) / segment size. A
        /// width of 96 with 6-column segments gives 15 bands between 16 segments.
        /// </summary>
        public int iBrojSegmenataPoSirini = 0, iBrojSegmenataPoVisini = 0;
        /// <summary>
        /// Separator width as a multiple of the cell pitch. With 2 and a pitch of 5, each band is
        /// 10 bitmap pixels.
        /// </summary>
        public decimal dOdnosRazmakRazdvajac = 2;
        /// <summary>
        /// Separator width in bitmap pixels. It is 10 only until the first layout pass recomputes
        /// it.
        /// </summary>
        int iSirinaRazdvajaca = 10;
        /// <summary>
        /// Scratch values shared by the drawing code. Drawing runs only on the UI thread (from
        /// Paint or through Invoke), so two draws never use them at the same time.
        /// </summary>
        int i, j, k, l, iPoz, rezultat, prvimnozilac, drugimnozilac, petimnozilac, prvavrednost, drugavrednost;
        /// <summary>
        /// Padding bytes per row of the preview bitmap and of the BMP buffer, respectively.
        /// </summary>
        int iRazlikaStrideFrejm = 0, iRazlikaStrideBuff = 0;

        /// <summary>
        /// Creates panel Graphics and allocates bmpSlika from the current layout, then paints it
        /// uniform gray. For a 96x16 display at pitch 5, the plain grid gives 480x80. The segmented
        /// grid with 15 bands of 10 pixels gives 630x80. The layout code must run first, because
        /// the size depends on iRazmak.
        /// </summary>
        public void PripremiPodatkeoSlici()
        {
            grafika = panelPreview.CreateGraphics();

            if (bSegmentacijaDispleja == false)
            {
                bmpSlika = new Bitmap(iSirinaDispleja * iRazmak, iVisinaDispleja * iRazmak);
            }
            else
            {
                bmpSlika = new Bitmap(iSirinaDispleja * iRazmak + iSirinaRazdvajaca * iBrojSegmenataPoSirini, iVisinaDispleja * iRazmak + iSirinaRazdvajaca * iBrojSegmenataPoVisini);
            }

            rect = new Rectangle(0, 0, bmpSlika.Width, bmpSlika.Height);

            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            ptr = bmpData.Scan0;

            bytes = bmpData.Stride * bmpSlika.Height;
            rgbValues = new byte[bytes];
            // Row padding of the preview bitmap. A width of 630 needs 1890 bytes and the stride is
            // 1892, so the padding is 2.
            iRazlikaStrideFrejm = bmpData.Stride - bmpSlika.Width * 3;

            for (var q = 0; q < rgbValues.Length; q++)
            {
                // Mid gray fill. Anything the frame loops never write, such as gaps, separators
                // and cells outside the cross, shows this value.
                rgbValues[q] = 128;
            }

            Marshal.Copy(rgbValues, 0, ptr, bytes);

            bmpSlika.UnlockBits(bmpData);
        }


        IntPtr pTarget = System.IntPtr.Zero, pSource = System.IntPtr.Zero, pOrig = System.IntPtr.Zero, pNew = System.IntPtr.Zero;

        private void IscrtajFrejmnaEkranuINVOKE()
        {
            if (panelPreview.InvokeRequired)
            {
                // A frame queued as the dialog closes runs after UgasiMainLoop and is not drawn.
                panelPreview.Invoke((MethodInvoker)(() => { if (!bMainLoopSuspended) IscrtajFrejmnaEkranuINVOKE(); }));
            }
            else
            {
                IscrtajFrejmnaEkranu();
            }
        }

        /// <summary>
        /// Maps each display pixel (i, j) to its source offset in the BMP buffer and to the
        /// top-left byte of its cell in rgbValues. It writes an iSirK by iSirK square of that
        /// color, copies the array into the locked bitmap, and blits it at the centering offset.
        /// </summary>
        private void IscrtajFrejmnaEkranu()
        {

            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            ptr = bmpData.Scan0;

            if (bSegmentacijaDispleja == false)
            {

                i = 0;
                j = 0;
                k = 0;
                l = 0;
                iPoz = 0;
                rezultat = 0;
                // Bytes covered by one row of cells. In the plain grid the bitmap width is
                // iSirinaDispleja*iRazmak, so this is stride times iRazmak.
                prvimnozilac = ((iSirinaDispleja * iRazmak * 3 + iRazlikaStrideFrejm) * iRazmak);
                drugimnozilac = 3 * iRazmak;
                // Bytes to skip after writing iSirK pixels to reach the same column on the next
                // bitmap row, which is the stride minus iSirK*3.
                petimnozilac = ((iSirinaDispleja * iRazmak - iSirK) * 3) + iRazlikaStrideFrejm;
                // BMP rows are stored bottom-up, so display row 0 lives at the last stored row,
                // prvavrednost bytes into the pixel data, and each later display row is one source
                // row (drugavrednost) earlier.
                prvavrednost = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                drugavrednost = iSirinaDispleja * 3 + iRazlikaStrideBuff;
                if (bOblikKrsta == false)
                {

                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            // Skips the 54-byte BMP file and info headers. For a 96x16 display
                            // with no padding, pixel (0,0) reads from 54 + 15*288 = 4374. Bytes
                            // are copied in their stored blue, green, red order, which both 24bpp
                            // layouts share.
                            iPoz = 54 + prvavrednost - j * drugavrednost + i * 3;
                            rezultat = (j) * prvimnozilac + (i) * drugimnozilac;
                            for (k = 0; k < iSirK; k++)
                            {
                                for (l = 0; l < iSirK; l++)
                                {
                                    rgbValues[rezultat + 2] = buffIzdvajanjeFrejma[iPoz + 2];
                                    rgbValues[rezultat + 1] = buffIzdvajanjeFrejma[iPoz + 1];
                                    rgbValues[rezultat] = buffIzdvajanjeFrejma[iPoz];
                                    rezultat = rezultat + 3;
                                }

                                rezultat = rezultat + petimnozilac;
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
                            // Because & binds tighter than |, this keeps the middle third of
                            // columns for all rows, plus the middle third of rows for columns in
                            // the first and last thirds. All thirds use the display height, so
                            // columns at or beyond that height are never drawn.
                            if (i < iVisinaDispleja / 3 & (j >= iVisinaDispleja / 3 & j < 2 * iVisinaDispleja / 3) | i >= iVisinaDispleja / 3 & i < 2 * iVisinaDispleja / 3 | (i >= 2 * iVisinaDispleja / 3 & i < iVisinaDispleja) & (j >= iVisinaDispleja / 3 & j < 2 * iVisinaDispleja / 3))
                            {

                                iPoz = 54 + prvavrednost - j * drugavrednost + i * 3;
                                rezultat = (j) * prvimnozilac + (i) * drugimnozilac;
                                for (k = 0; k < iSirK; k++)
                                {
                                    for (l = 0; l < iSirK; l++)
                                    {
                                        rgbValues[rezultat + 2] = buffIzdvajanjeFrejma[iPoz + 2];
                                        rgbValues[rezultat + 1] = buffIzdvajanjeFrejma[iPoz + 1];
                                        rgbValues[rezultat] = buffIzdvajanjeFrejma[iPoz];
                                        rezultat = rezultat + 3;
                                    }

                                    rezultat = rezultat + petimnozilac;
                                }
                            }
                        }
                    }
                }
            }
            else // ako je segmentiran display
            {

                i = 0;
                j = 0;
                k = 0;
                l = 0;
                iPoz = 0;
                rezultat = 0;
                prvimnozilac = ((iSirinaDispleja * iRazmak * 3 + iRazlikaStrideFrejm) * iRazmak);
                drugimnozilac = 3 * iRazmak;
                // Same skip as the plain grid, but each bitmap row also contains the separator
                // bands, so their bytes are part of the stride.
                petimnozilac = ((iSirinaDispleja * iRazmak - iSirK + iBrojSegmenataPoSirini * iSirinaRazdvajaca) * 3) + iRazlikaStrideFrejm;
                prvavrednost = (iVisinaDispleja - 1) * (iSirinaDispleja * 3 + iRazlikaStrideBuff);
                drugavrednost = iSirinaDispleja * 3 + iRazlikaStrideBuff;

                if (bOblikKrsta == false)
                {
                    for (i = 0; i < iSirinaDispleja; i++)
                    {
                        for (j = 0; j < iVisinaDispleja; j++)
                        {
                            iPoz = 54 + prvavrednost - j * drugavrednost + i * 3;
                            if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                            {
                                // Adds one band of iSirinaRazdvajaca bitmap rows for each
                                // completed row segment above j, and one band of separator bytes
                                // for each completed column segment left of i. With 6-column
                                // segments, i = 7 has one band before it, and with 16-row
                                // segments, j = 20 has one band above it.
                                rezultat = (j) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + (int)Math.Floor((double)j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + (i) * drugimnozilac + (int)Math.Floor((double)i / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                            }
                            else if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                            {
                                rezultat = (j) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + (i) * drugimnozilac + (int)Math.Floor((double)i / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                            }
                            else if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                            {
                                rezultat = (j) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + (int)Math.Floor((double)j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + (i) * drugimnozilac;
                            }

                            for (k = 0; k < iSirK; k++)
                            {
                                for (l = 0; l < iSirK; l++)
                                {
                                    rgbValues[rezultat + 2] = buffIzdvajanjeFrejma[iPoz + 2];
                                    rgbValues[rezultat + 1] = buffIzdvajanjeFrejma[iPoz + 1];
                                    rgbValues[rezultat] = buffIzdvajanjeFrejma[iPoz];
                                    rezultat = rezultat + 3;

                                }

                                rezultat = rezultat + petimnozilac;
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
                            // Same plus-shaped mask as the plain-grid branch.
                            if (i < iVisinaDispleja / 3 & (j >= iVisinaDispleja / 3 & j < 2 * iVisinaDispleja / 3) | i >= iVisinaDispleja / 3 & i < 2 * iVisinaDispleja / 3 | (i >= 2 * iVisinaDispleja / 3 & i < iVisinaDispleja) & (j >= iVisinaDispleja / 3 & j < 2 * iVisinaDispleja / 3))
                            {

                                iPoz = 54 + prvavrednost - j * drugavrednost + i * 3;
                                if (iSirinaSegmenta > 0 & iVisinaSegmenta > 0)
                                {
                                    rezultat = (j) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + (int)Math.Floor((double)j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + (i) * drugimnozilac + (int)Math.Floor((double)i / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                }
                                else if (iSirinaSegmenta > 0 & iVisinaSegmenta == 0)
                                {
                                    rezultat = (j) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + (i) * drugimnozilac + (int)Math.Floor((double)i / iSirinaSegmenta) * iSirinaRazdvajaca * 3;
                                }
                                else if (iSirinaSegmenta == 0 & iVisinaSegmenta > 0)
                                {
                                    rezultat = (j) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iRazmak) + (int)Math.Floor((double)j / iVisinaSegmenta) * ((iSirinaDispleja * iRazmak * 3 + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + (i) * drugimnozilac;
                                }




                                for (k = 0; k < iSirK; k++)
                                {
                                    for (l = 0; l < iSirK; l++)
                                    {
                                        rgbValues[rezultat + 2] = buffIzdvajanjeFrejma[iPoz + 2];
                                        rgbValues[rezultat + 1] = buffIzdvajanjeFrejma[iPoz + 1];
                                        rgbValues[rezultat] = buffIzdvajanjeFrejma[iPoz];
                                        rezultat = rezultat + 3;
                                    }

                                    rezultat = rezultat + petimnozilac;
                                }
                            }
                        }
                    }
                }

            }






            // Copying the whole array writes every pixel, including the unchanged gray areas, back
            // into the locked bitmap before it is unlocked.
            Marshal.Copy(rgbValues, 0, ptr, bytes);

            bmpSlika.UnlockBits(bmpData);

            pTarget = grafika.GetHdc();
            pSource = CreateCompatibleDC(pTarget);
            // GetHbitmap creates a new GDI bitmap from bmpSlika each frame, which is selected into
            // a memory DC so that BitBlt can read it.
            pOrig = SelectObject(pSource, bmpSlika.GetHbitmap());
            // A negative offset, which occurs when the bitmap is wider than the panel, starts the
            // copy left of or above the panel edge.
            BitBlt(pTarget, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, pSource, 0, 0, TernaryRasterOperations.SRCCOPY);

            // The original bitmap is selected back first because GDI cannot delete a bitmap while
            // it is selected into a DC. The bitmap returned here is the one from GetHbitmap.
            pNew = SelectObject(pSource, pOrig);
            DeleteObject(pNew);
            DeleteDC(pSource);
            grafika.ReleaseHdc(pTarget);




        }


        /// <summary>
        /// Recomputes the layout for the new panel size and reallocates the preview bitmap. The
        /// pitch is the smaller of the two axis quotients. The cell takes floor(4/5) of it, the gap
        /// takes ceil(cell/4), and the pitch is rebuilt from both. A quotient of 10 gives a cell of
        /// 8 and a gap of 2, while 6 gives 4 and 1, so the pitch becomes 5.
        /// </summary>
        public void panelPreview_Resize(object sender, EventArgs e)
        {

            // A full repaint is requested only when the panel shrinks, so the frame is redrawn at
            // its new position.
            if (panelPreview.Height < iHeight | panelPreview.Width < iWidth)
            {
                panelPreview.Invalidate();
            }

            iWidth = panelPreview.Width;
            iHeight = panelPreview.Height;
            if (bSegmentacijaDispleja == false)
            {
                int iHRZ;
                int iHRV;
                iHRZ = panelPreview.Width / iSirinaDispleja;
                iHRV = panelPreview.Height / iVisinaDispleja;
                iRazmak = Math.Min(iHRZ, iHRV);
                double dSirk = iRazmak * 4d / 5d;
                iSirK = (int)(Math.Floor(dSirk));
                double dSirR = (double)iSirK / 4;
                iSirR = (int)(Math.Ceiling(dSirR));
                // The gap was computed before this clamp, so a quotient of 0 or 1 gives a cell of
                // 1, a gap of 0 and a pitch of 1. The bitmap can then exceed the panel and the
                // offsets become negative.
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
                    iBrojSegmenataPoSirini = (int)(((double)iSirinaDispleja - 1) / iSirinaSegmenta);
                else
                    iBrojSegmenataPoSirini = 0;
                if (iVisinaSegmenta > 0)
                    iBrojSegmenataPoVisini = (int)(((double)iVisinaDispleja - 1) / iVisinaSegmenta);
                else
                    iBrojSegmenataPoVisini = 0;

                int iHRZ;
                int iHRV;
                // Each band counts as dOdnosRazmakRazdvajac cells in the divisor. For a 96-wide
                // display with 15 bands and a ratio of 2, 287 / 126 gives 2. For 16 rows with no
                // bands, 162 / 16 gives 10. The pitch is therefore 2.
                iHRZ = panelPreview.Width / ((int)((double)iSirinaDispleja + (double)dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
                iHRV = panelPreview.Height / ((int)((double)iVisinaDispleja + (double)dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));
                iRazmak = Math.Min(iHRZ, iHRV);
                double dSirk = iRazmak * 4d / 5d;
                iSirK = (int)(Math.Floor(dSirk));
                double dSirR = (double)iSirK / 4;
                iSirR = (int)(Math.Ceiling(dSirR));
                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;
                iSirinaRazdvajaca = (int)((double)dOdnosRazmakRazdvajac * iRazmak);
                // Continuing the example, a pitch of 2 gives 4-pixel bands, a bitmap width of 96*2
                // + 15*4 = 252, and an offset of (287 - 252) / 2 = 17.
                iPocetnaX = (panelPreview.Width - ((iSirinaDispleja * iRazmak) + (iBrojSegmenataPoSirini * iSirinaRazdvajaca))) / 2;
                iPocetnaY = (panelPreview.Height - ((iVisinaDispleja * iRazmak) + (iBrojSegmenataPoVisini * iSirinaRazdvajaca))) / 2;
            }

            PripremiPodatkeoSlici();
        }


        /// <summary>
        /// Repeats the resize layout and then sets up the buffers before starting the worker.
        /// Layout must precede PripremiPodatkeoSlici, and PripremiIzdvajanjeFrejmova must precede
        /// UkljuciMainLoop, because MainLoop and the drawing code read the buffer, row width and
        /// padding they produce. mainform, TrenutniDO and a combo selection (which sets FPS) are
        /// expected to be set by then.
        /// </summary>
        public void PropWipe_Shown(object sender, EventArgs e)
        {
            if (bSegmentacijaDispleja == false)
            {
                int iHRZ;
                int iHRV;
                iHRZ = panelPreview.Width / iSirinaDispleja;
                iHRV = panelPreview.Height / iVisinaDispleja;
                iRazmak = Math.Min(iHRZ, iHRV);
                double dSirk = iRazmak * 4d / 5d;
                iSirK = (int)(Math.Floor(dSirk));
                double dSirR = (double)iSirK / 4;
                iSirR = (int)(Math.Ceiling(dSirR));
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
                    iBrojSegmenataPoSirini = (int)(((double)iSirinaDispleja - 1) / iSirinaSegmenta);
                else
                    iBrojSegmenataPoSirini = 0;
                if (iVisinaSegmenta > 0)
                    iBrojSegmenataPoVisini = (int)(((double)iVisinaDispleja - 1) / iVisinaSegmenta);
                else
                    iBrojSegmenataPoVisini = 0;

                int iHRZ;
                int iHRV;
                iHRZ = panelPreview.Width / ((int)((double)iSirinaDispleja + (double)dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
                iHRV = panelPreview.Height / ((int)((double)iVisinaDispleja + (double)dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));
                iRazmak = Math.Min(iHRZ, iHRV);
                double dSirk = iRazmak * 4d / 5d;
                iSirK = (int)(Math.Floor(dSirk));
                double dSirR = (double)iSirK / 4;
                iSirR = (int)(Math.Ceiling(dSirR));
                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;
                iSirinaRazdvajaca = (int)((double)dOdnosRazmakRazdvajac * iRazmak);
                iPocetnaX = (panelPreview.Width - ((iSirinaDispleja * iRazmak) + (iBrojSegmenataPoSirini * iSirinaRazdvajaca))) / 2;
                iPocetnaY = (panelPreview.Height - ((iVisinaDispleja * iRazmak) + (iBrojSegmenataPoVisini * iSirinaRazdvajaca))) / 2;
            }

            PripremiPodatkeoSlici();

            PripremiIzdvajanjeFrejmova();
            if (!mmtimer.IsRunning)
                mmtimer.Start();
            UkljuciMainLoop();



        }

        /// <summary>
        /// Stops the worker thread and then the timer whose ticks wake it, so no frame is requested
        /// after the form closes.
        /// </summary>
        public void PropWipe_FormClosing(object sender, FormClosingEventArgs e)
        {
            UgasiMainLoop();
            mmtimer.Stop();
        }

        /// <summary>
        /// Sets the stop flag, aborts the worker and joins it, so the method returns only after the
        /// thread has ended. It does nothing if the thread was never created or has already
        /// finished.
        /// </summary>
        public void UgasiMainLoop()
        {
            if (!(tredMainLoop == null))
            {
                if (tredMainLoop.IsAlive == true)
                {
                    bMainLoopSuspended = true;
                    tredMainLoop.Abort();
                    tredMainLoop.Join();
                }
            }
        }

        /// <summary>
        /// Does nothing unless the loop is marked stopped, so repeated calls do not start a second
        /// thread. The flag is cleared before the start so the new thread's while condition holds,
        /// and the empty loop waits until the thread reports alive.
        /// </summary>
        public void UkljuciMainLoop()
        {
            if (bMainLoopSuspended == true)
            {
                bMainLoopSuspended = false;
                tsMainLoop = new ThreadStart(MainLoop);
                tredMainLoop = new Thread(new ThreadStart(MainLoop));
                tredMainLoop.Start();
                while (tredMainLoop.IsAlive == false)
                {
                }
            }
        }

        /// <summary>
        /// Parses the item text, so "60" gives FPS 60, and updates interval at once. MainLoop also
        /// recomputes interval at each frame.
        /// </summary>
        private void cmbFrameRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            FPS = Double.Parse(cmbFrameRate.Items[cmbFrameRate.SelectedIndex].ToString());
            interval = Stopwatch.Frequency / FPS;
        }

        /// <summary>
        /// Redraws the current frame from the existing buffers on the UI thread, without advancing
        /// the animation.
        /// </summary>
        public void panelPreview_Paint(object sender, PaintEventArgs e)
        {
            IscrtajFrejmnaEkranuINVOKE();
        }

        /// <summary>
        /// Also disposes mmtimer, which the designer component container does not hold.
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
        /// Designer layout. The cmbFrameRate item order matters because btnOK_Click stores the
        /// selected position in FrameRate, so reordering or inserting items changes the meaning of
        /// stored values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelPreview = new PictureBox();
            this.cmbFrameRate = new ComboBox();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.btnCancel = new Button();
            this.panel1 = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.labelFrameRate = new Label();
            this.btnOK = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.panelPreview)).BeginInit();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPreview
            // 
            this.panelPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelPreview.BackgroundImageLayout = ImageLayout.Stretch;
            this.panelPreview.Location = new Point(1, 3);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new Size(287, 162);
            this.panelPreview.SizeMode = PictureBoxSizeMode.Zoom;
            this.panelPreview.TabIndex = 1;
            this.panelPreview.TabStop = false;
            this.panelPreview.Resize += new EventHandler(this.panelPreview_Resize);
            this.panelPreview.Paint += new PaintEventHandler(this.panelPreview_Paint);
            // 
            // cmbFrameRate
            // 
            this.cmbFrameRate.ContextMenuStrip = this.contextMenuStrip1;
            this.cmbFrameRate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFrameRate.FormattingEnabled = true;
            this.cmbFrameRate.Items.AddRange(new object[] { "60", "30", "20", "15", "12", "10", "8", "7", "6", "5" });
            this.cmbFrameRate.Location = new Point(142, 10);
            this.cmbFrameRate.Margin = new Padding(3, 10, 3, 3);
            this.cmbFrameRate.Name = "cmbFrameRate";
            this.cmbFrameRate.Size = new Size(121, 21);
            this.cmbFrameRate.TabIndex = 3;
            this.cmbFrameRate.SelectedIndexChanged += new EventHandler(this.cmbFrameRate_SelectedIndexChanged);
            this.cmbFrameRate.KeyPress += new KeyPressEventHandler(this.cmbFrameRate_KeyPress);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(61, 4);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(203, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.Transparent;
            this.panel1.BorderStyle = BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Location = new Point(-1, 171);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(292, 49);
            this.panel1.TabIndex = 4;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelFrameRate);
            this.flowLayoutPanel1.Controls.Add(this.cmbFrameRate);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(288, 45);
            this.flowLayoutPanel1.TabIndex = 7;
            // 
            // labelFrameRate
            // 
            this.labelFrameRate.Location = new Point(20, 10);
            this.labelFrameRate.Margin = new Padding(20, 10, 3, 0);
            this.labelFrameRate.Name = "labelFrameRate";
            this.labelFrameRate.Size = new Size(116, 29);
            this.labelFrameRate.TabIndex = 0;
            this.labelFrameRate.Text = "Frame Rate (fps):";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.Location = new Point(99, 227);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // PropWipe
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(290, 262);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "PropWipe";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Wipe Properties";
            this.Shown += new EventHandler(this.PropWipe_Shown);
            this.FormClosing += new FormClosingEventHandler(this.PropWipe_FormClosing);
            this.KeyDown += new KeyEventHandler(this.PropWipe_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.panelPreview)).EndInit();
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
