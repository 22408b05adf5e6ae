/*
 * Shows a scaled preview of one display object's picture as it would look on the pixel display,
 * and lets the user edit how long that picture stays frozen. The caller sets mainform and
 * TrenutniDO and calls PripremiIzdvajanjeFrejmova, which renders the picture at display size and
 * keeps it as an in-memory BMP byte array. PropImage_Shown and each resize of panelPreview work
 * out the block size, gaps and segment separators from the panel size. PripremiPodatkeoSlici then
 * allocates a gray canvas bitmap of that size. Each Paint copies every display pixel from the BMP
 * bytes into a square block on the canvas and blits the canvas to the panel through GDI. OK writes
 * the freeze value back to the display object and hands it to the main form, while captions come
 * from language INI files read through the Windows profile API.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// The fields under Promene are shared by the layout handlers, PripremiPodatkeoSlici and
    /// IscrtajFrejmnaEkranu. The paint indexes assume the canvas was allocated with the same
    /// iRazmak, iSirK, separator counts and separator width it reads, so these are always
    /// recomputed together before the canvas is rebuilt.
    /// </summary>
    public class PropImage : Form
    {
        #region Promene

        // opšte promenljive
        string sLanguage = null;

        /// <summary>
        /// Supplies the display type, the image loaders and the duration text; it must be set
        /// before PripremiIzdvajanjeFrejmova or OK is used.
        /// </summary>
        public MainForm mainform;


        /// <summary>Trenutni Display Object</summary>
        public DisplejObjekat TrenutniDO;

        /// <summary>
        /// Display size in display pixels, read from settings once when the form is created; every
        /// canvas size and buffer index below is derived from these two values.
        /// </summary>
        private Int32 iSirinaDispleja = Properties.Settings.Default.SirinaDispleja;
        private Int32 iVisinaDispleja = Properties.Settings.Default.VisinaDispleja;

        /// <summary>Panel za iscrtavanje</summary>
        private Graphics grafika;

        /// <summary>Slika</summary>
        private Bitmap bmpSlika = null;

        /// <summary>Rectangle</summary>
        private Rectangle rect;

        /// <summary>BitmapData</summary>
        private BitmapData bmpData;

        /// <summary>Pointer Scan</summary>
        private System.IntPtr ptr;

        /// <summary>Bitmap Stride</summary>
        private Int32 bytes;

        /// <summary>Bite od piksela</summary>
        private byte[] rgbValues;

        /// <summary>Dimenzije pojedinačnog pravougaonika</summary>
        private Int32 iSirK;

        /// <summary>Dimenzije pojedinačnog pravougaonika</summary>
        private Int32 iSirR;

        /// <summary>Rastojanje između pravougaonika</summary>
        private Int32 iRazmak;

        /// <summary>Širina Bitmape</summary>
        private Int32 iWidth;

        /// <summary>Visina Bitmape</summary>
        private Int32 iHeight;

        /// <summary>Pozicije na panelu od kog se iscrtava ekran sa simulacijom displeja</summary>
        private Int32 iPocetnaX;

        /// <summary>Pozicije na panelu od kog se iscrtava ekran sa simulacijom displeja</summary>
        private Int32 iPocetnaY;

        /// <summary>Širina bitmape zaokružena u zavisnosti od tipa displeja</summary>
        private Int32 iBitmapSirinaIzdvajanjeFrejma;

        /// <summary>Bitmap - Kod za izdvajanje frejma</summary>
        private Bitmap FrameIzdvajanjeFrejma = null;

        /// <summary>MemoryStream - Kod za izdvajanje frejma</summary>
        private System.IO.MemoryStream msIzdvajanjeFrejma = null;

        /// <summary>buff - Kod za izdvajanje frejma se puni bajtovima koji označavaju frejm</summary>
        private Byte[] buffIzdvajanjeFrejma = null;

        /// <summary>Da li da simulira razdvajanje displej segmenata</summary>
        public bool bSegmentacijaDispleja = true;

        /// <summary>Da li se prikazuje samo oblik krsta</summary>
        public bool bOblikKrsta = false;

        /// <summary>širina segmenta 1920x1080 sa segmenatima širokim 6 piksela i visokim 16. To je 320x67.5</summary>
        public Int32 iSirinaSegmenta = 6;

        /// <summary>visina segmenta</summary>
        public Int32 iVisinaSegmenta = 16;

        /// <summary>Broj segmenata po širini</summary>
        public Int32 iBrojSegmenataPoSirini = 0;

        /// <summary>Broj segmenata po visini</summary>
        public Int32 iBrojSegmenataPoVisini = 0;

        /// <summary>Odnos između širine razdvajača i širine jednog bloka za prikazivanje prozora</summary>
        public decimal dOdnosRazmakRazdvajac = 2;

        /// <summary>Širina razdvajača</summary>
        private Int32 iSirinaRazdvajaca = 10;

        /// <summary> Razlika između širine frejma plus padding pikseli - širine displeja </summary>
        private Int32 iRazlikaStrideFrejm;

        /// <summary> Razlika između širine frejma plus padding pikseli - širine displeja </summary>
        private Int32 iRazlikaStrideBuff;

        #endregion Promene

        #region Kontrole

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Freeze value in the unit shown by labelTenofSecond beside it, 0 to 10000 with 1 as the
        /// start value; it is public, so code outside the form can set it before the form is shown.
        /// </summary>
        public System.Windows.Forms.NumericUpDown numFreeze;
        private System.Windows.Forms.Label labelFreeze;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Label labelTenofSecond;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

        #endregion Kontrole

        #region Preko operativnih sistema proxy metode


        /// <summary>
        /// Preko Windowsa (gdi32.dll) se prenosi slika (frejm) na panel za prikaz.
        /// </summary>
        /// <param name="hObject">hObject</param>
        /// <param name="nXDest">nXDest</param>
        /// <param name="nYDest">nYDest</param>
        /// <param name="nWidth">nWidth</param>
        /// <param name="nHeight">nHeight</param>
        /// <param name="hObjSource">hObjSource</param>
        /// <param name="nXSrc">nXSrc</param>
        /// <param name="nYSrc">nYSrc</param>
        /// <param name="dwRop">dwRop</param>
        /// <returns></returns>
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool BitBlt(IntPtr hObject, Int32 nXDest, Int32 nYDest, Int32 nWidth, Int32 nHeight, IntPtr hObjSource, Int32 nXSrc, Int32 nYSrc, TernaryRasterOperations dwRop);


        /// <summary>
        /// CreateCompatibleDC
        /// </summary>
        /// <param name="hdc">hdc</param>
        /// <returns></returns>
        [DllImport("gdi32.dll", SetLastError = true)]
        static extern IntPtr CreateCompatibleDC(IntPtr hdc);


        /// <summary>
        /// DeleteDC
        /// </summary>
        /// <param name="hdc">hdc</param>
        /// <returns></returns>
        [DllImport("gdi32.dll", SetLastError = true)]
        static extern bool DeleteDC(IntPtr hdc);


        /// <summary>
        /// SelectObject
        /// </summary>
        /// <param name="hdc">hdc</param>
        /// <param name="hgdiobj">hgdiobj</param>
        /// <returns></returns>
        [DllImport("gdi32.dll", SetLastError = true)]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        /// <summary>
        /// DeleteObject
        /// </summary>
        /// <param name="hObject">hObject</param>
        /// <returns></returns>
        [DllImport("gdi32.dll", SetLastError = true)]
        static extern bool DeleteObject(IntPtr hObject);

        #endregion




        #region Additional classes

        /// <summary>
        /// Specifies how source, destination, brush and pattern bits are to be combined for ternary raster operations. This enumeration is used by the BitBlt and PatBlt methods.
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
            WHITENESS = 0x00FF0062
        }


        #endregion Additional classes


        /// <summary>
        /// The controls must exist before Prevedi assigns their Text, hence this order.
        /// </summary>
        public PropImage()
        {
            InitializeComponent();
            Prevedi();
        }


        /// <summary>
        /// PripremiIzdvajanjeFrejmova
        /// </summary>
        public void PripremiIzdvajanjeFrejmova()
        {
            // Rounds the display width up to a multiple that depends on the display type: for BW a
            // width of 100 becomes 128, and for grayscale and RGB a width of 101 becomes 104 while
            // 100 stays 100.
            if (mainform.tipdispleja == MainForm.TipDispleja.BW)
            {
                iBitmapSirinaIzdvajanjeFrejma = (Int32)(Math.Ceiling(iSirinaDispleja / 32.0) * 32);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.Grayscale)
            {
                iBitmapSirinaIzdvajanjeFrejma = (Int32)(Math.Ceiling(iSirinaDispleja / 4.0) * 4);
            }
            else if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
            {
                iBitmapSirinaIzdvajanjeFrejma = (Int32)(Math.Ceiling(iSirinaDispleja / 4.0) * 4);
            }

            // The loader is chosen by DMVFile.isLegacyFileType on the object's file type; either
            // way sl is the decoded picture handed to SlikaNaDispleju.
            Image sl;

            // učitavanje slike u zavisnosti od tipa fajla
            if (DMVFile.isLegacyFileType(TrenutniDO.FileType))
            {
                // legacy 
                sl = mainform.SlikaKon(TrenutniDO.MediaFile);
            }
            else
            {
                sl = mainform.SlikaKon_v2(TrenutniDO.MediaFile, TrenutniDO.FileType);
            }
           
            // The picture, on a bitmap of the display's size, is saved as a BMP into memory, so the
            // buffer holds the file header followed by bottom-up pixel rows. That is the layout the
            // paint code indexes into.
            FrameIzdvajanjeFrejma = mainform.SlikaNaDispleju(sl);
            msIzdvajanjeFrejma = new MemoryStream();
            FrameIzdvajanjeFrejma.Save(msIzdvajanjeFrejma, ImageFormat.Bmp);
            // ToArray copies the stream's bytes into a separate array, and the paint code reads
            // the pixel data from it starting at offset 54, past the BMP file and info headers.
            buffIzdvajanjeFrejma = msIzdvajanjeFrejma.ToArray();

            // Kod za iscrtavanje frejma
            Rectangle rectIzdvajanjeFrejma = new Rectangle(0, 0, FrameIzdvajanjeFrejma.Width, FrameIzdvajanjeFrejma.Height);
            // The bitmap is locked as 24 bits per pixel to read its stride, and stride minus width
            // times 3 is the padding at the end of each row. For example, a width of 10 needs 30
            // bytes, rounded up to a stride of 32, which gives 2. The paint code adds this padding
            // per row of buffIzdvajanjeFrejma, so it relies on the saved BMP rows carrying the
            // same padding.
            BitmapData bmpData = FrameIzdvajanjeFrejma.LockBits(rectIzdvajanjeFrejma, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            iRazlikaStrideBuff = bmpData.Stride - FrameIzdvajanjeFrejma.Width * 3;
        }


        #region Dugmici

        /// <summary>
        /// Only the freeze value is taken from the form. The list label is rebuilt from
        /// TrajanjeSlike with the new Freeze and a Loop of 0, so it matches what the object now
        /// holds.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // A typed number is still only in the field's text (Mono), as OK may come before Leave.
            Utils.uzmiUnetuVrednost(numFreeze);
            // Anulira se Loop i Last frame wipe posle promene parametara slike na prozoru.
            TrenutniDO.Freeze = (Int32)numFreeze.Value;
            TrenutniDO.Loop = 0;
            TrenutniDO.LoopAfterWipe = false;
            // U listviewItem-us upisivanje trajanja frejma.
            TrenutniDO.lblText.Text = mainform.TrajanjeSlike(TrenutniDO.Freeze, TrenutniDO.Loop) + " s";
            // The main form gets the object only after its fields and its label text are updated,
            // then the form closes.
            mainform.DisplejObjekatPromeniParametre(TrenutniDO);
            Close();
        }

        /// <summary>
        /// Closes without touching TrenutniDO, so any edit in numFreeze is dropped.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Dugmici



        /// <summary>
        ///   Prevodi formu na odabrani jezik
        /// </summary>
        void Prevedi()
        {
            // za prevod 
            string sDefault = "???";
            string sLanguageFile;

            // Uzimanje jezičke datoteke. 
            // Ime jezika je smešteno u Settings.ini fajlu. 
            string sStorege = Utils.DATA_FOLDER + @"\Languages";
            // Settings.ini in the Languages folder under the data folder names the language and
            // whether identifiers are shown instead of translated text.
            string sLanguageSettingFile = sStorege + @"\Settings.ini";
            List<string> mLanguageSettingFile = GetCategories(sLanguageSettingFile);
            List<string> sLanguageSettingKey = GetKeys(sLanguageSettingFile, "Settings");

            // sLanguage holds only what has been read so far, so the Language key must come before
            // Identifiers for the translation to use it. With no Identifiers key at all, the
            // controls are never passed to Prevod.
            foreach (String s in sLanguageSettingKey)
            {
                if (s == "Language")
                {
                    sLanguage = GetIniFileString(sLanguageSettingFile, "Settings", s, sDefault);
                }
                // Za proveru da li da uključimo da vidimo identifikatore (za programerske svrhe)
                if (s == "Identifiers")
                {
                    // Any value other than "1" takes the translation branch.
                    if (GetIniFileString(sLanguageSettingFile, "Settings", s, sDefault) == "1")
                    {
                        Prevod Prev = new Prevod();
                        Prev.Identifikatori(this.Controls);
                    }
                    else
                    {
                        // Prevodi formu u zavisnosti od odabranog jezika
                        Prevod Prev = new Prevod();
                        Prev.Prevedi(sLanguage, this.Controls);
                    }
                }
            }

            // standardni kod za prevođenje
            sLanguageFile = sStorege + @"\" + "lng_" + sLanguage + ".ini";

            List<string> mLanguageFile = GetCategories(sLanguageFile);

            List<string> sLanguageKey;

            // strings
            sLanguageKey = GetKeys(sLanguageFile, "Strings");
            // Only four keys of the Strings section are used, each setting one caption; a key
            // missing from the file leaves the designer's English text in place.
            foreach (String s in sLanguageKey)
            {
                if (s == "sPropImage")
                {
                    this.Text = GetIniFileString(sLanguageFile, "Strings", s, sDefault);
                }
                if (s == "labelFreeze")
                {
                    labelFreeze.Text = GetIniFileString(sLanguageFile, "Strings", s, sDefault);
                }
                if (s == "btnOK")
                {
                    btnOK.Text = GetIniFileString(sLanguageFile, "Strings", s, sDefault);
                }
                if (s == "btnCancel")
                {
                    btnCancel.Text = GetIniFileString(sLanguageFile, "Strings", s, sDefault);
                }
            }
        }

        #region kod za citanje fajla translation
        /// <summary>
        /// kod za citanje fajla translation      
        /// </summary>
        /// <param name="iniFile"></param>
        /// <returns></returns>
        private static List<string> GetCategories(string iniFile)
        {
            // Passing null as the section asks the profile API for every section name. The names
            // are written into returnString as null-terminated strings with an extra null at the
            // end, for example A, null, B, null, null, followed by the spaces that were not
            // overwritten.
            string returnString = new string(' ', 65536);
            PropImage.GetPrivateProfileString(null, null, null, returnString, 65536, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            // Splitting that example gives A, B, an empty string and the leftover spaces; dropping
            // the last two leaves only A and B.
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// kod za citanje fajla translation      
        /// </summary>
        /// <param name="iniFile"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        private static List<string> GetKeys(string iniFile, string category)
        {
            // Works like GetCategories, but a named section with a null key lists the key names of
            // that section, and these come back in the same double-null form.
            string returnString = new string(' ', 32768);
            PropImage.GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);

            List<string> result = new List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }

        /// <summary>
        /// kod za citanje fajla translation      
        /// </summary>
        /// <param name="iniFile"></param>
        /// <param name="category"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            // Reads one value into a 1024-character buffer and keeps the text up to the first
            // null; defaultValue comes back when the key is missing.
            string returnString = new string(' ', 1024);
            PropImage.GetPrivateProfileString(category, key, defaultValue, returnString, 1024, iniFile);
            return returnString.Split('\0')[0];
        }

        /// <summary>
        ///  Upis vrednosti u Ini datoteku.
        /// </summary>
        /// <param name="lpAppName">Kategorija vrednost u Ini datoteci</param>
        /// <param name="lpKeyName">Ključ vrednost u Ini datoteci</param>
        /// <param name="lpString">Vrednost parametra u Ini datoteci</param>
        /// <param name="lpFilename">Putanja datoteke</param>
        /// <returns></returns>
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(String lpAppName, String lpKeyName, String lpString, String lpFilename);

        /// <summary>
        /// kod za citanje fajla translation
        /// </summary>
        /// <param name="lpAppName"></param>
        /// <param name="lpKeyName"></param>
        /// <param name="lpDefault"></param>
        /// <param name="lpReturnString"></param>
        /// <param name="nSize"></param>
        /// <param name="lpFilename"></param>
        /// <returns></returns>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(String lpAppName, String lpKeyName, [MarshalAs(UnmanagedType.LPTStr)] string lpDefault,
           string lpReturnString, Int32 nSize, String lpFilename);
        #endregion kod za citanje fajla translation

        /// <summary>
        /// The form receives this even when numFreeze has focus, because KeyPreview is set in
        /// InitializeComponent; Escape closes the form like Cancel and commits nothing.
        /// </summary>
        private void PropImage_KeyDown(object sender, KeyEventArgs e)
        {
            // Zatvaranje prozora sa ESC
            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
        }






        /// <summary>
        /// PripremiPodatkeoSlici()
        /// </summary>
        public void PripremiPodatkeoSlici()
        {
            // Runs after every layout pass and creates a new panel Graphics and a new canvas
            // bitmap, sized by the layout fields just computed.
            grafika = panelPreview.CreateGraphics();
           
            if (!bSegmentacijaDispleja)
            {
                // Without segments the canvas is exactly iRazmak pixels per display pixel in each
                // direction, so a 64 x 16 display at iRazmak 4 gives a 256 x 64 canvas.
                bmpSlika = new Bitmap(iSirinaDispleja * iRazmak, iVisinaDispleja * iRazmak);
            }
            else
            {
                // With segments, each separator adds iSirinaRazdvajaca pixels; for example, 10
                // separators of 6 pixels across add 60 columns.
                bmpSlika = new Bitmap(iSirinaDispleja * iRazmak + iSirinaRazdvajaca * iBrojSegmenataPoSirini, iVisinaDispleja * iRazmak + iSirinaRazdvajaca * iBrojSegmenataPoVisini);
            }

            rect = new Rectangle(0, 0, bmpSlika.Width, bmpSlika.Height);
            // Locked as 24 bits per pixel, the canvas is 3 bytes per pixel in blue, green, red
            // order, with rows Stride bytes apart.
            bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            // Get the address of the first line.
            ptr = bmpData.Scan0;

            // Declare an array to hold the bytes of the bitmap.
            // This code is specific to a bitmap with 24 bits per pixels.
            bytes = bmpData.Stride * bmpSlika.Height;
            // rgbValues mirrors the whole locked canvas, padding included, and is kept across
            // paints. IscrtajFrejmnaEkranu writes only the block squares, so the gaps keep
            // whatever this fill leaves.
            rgbValues = new byte[bytes];

            // Razlika između širine frejma plus padding pikseli - širine displeja
            iRazlikaStrideFrejm = bmpData.Stride - bmpSlika.Width * 3;

            // Setting every byte to 128 gives a mid-gray canvas, which shows through the gaps and
            // separators. In cross mode, cells outside the cross also stay gray unless an earlier
            // paint without the cross filled them.
            for (Int32 i = 0; i < rgbValues.Length; i++)
            {
                rgbValues[i] = 128;
            }

            // Copy the RGB values back to the bitmap
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
            bmpSlika.UnlockBits(bmpData);
        }

        
        

        /// <summary>
        /// IscrtajFrejmnaEkranuINVOKE
        /// </summary>
        private void IscrtajFrejmnaEkranuINVOKE()
        {
            // Runs the paint on the thread that owns panelPreview; from any other thread it
            // re-enters itself through Invoke, which then takes the else branch.
            if (panelPreview.InvokeRequired)
                panelPreview.Invoke((MethodInvoker)(() => IscrtajFrejmnaEkranuINVOKE()));
            else
                IscrtajFrejmnaEkranu();
        }



        /// <summary>
        /// Iscrtava frejm na ekran
        /// </summary>
        private void IscrtajFrejmnaEkranu()
        {

            try
            {
                // The canvas is locked again on every paint, and ptr is re-read because the
                // address from an earlier lock need not stay the same.
                bmpData = bmpSlika.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                // Get the address of the first line.
                ptr = bmpData.Scan0;

                #region iscrtavanje

                if (!bSegmentacijaDispleja)
                {

                    // iscrtavanje po blokovima
                    Int32 i1 = 0;
                    Int32 j1 = 0;
                    Int32 k1 = 0;
                    Int32 o2 = 0;
                    Int32 col1 = 0;
                    Int32 pom2 = 0;
                    // idxBuff1 steps col1 from one display row to the next: one canvas row in
                    // bytes (width times iRazmak times 3, plus padding), taken iRazmak times.
                    // temp1 steps one display column, which is iRazmak pixels of 3 bytes.
                    Int32 idxBuff1 = ((iSirinaDispleja * iRazmak * 3) + iRazlikaStrideFrejm) * iRazmak;
                    Int32 temp1 = (3 * iRazmak);
                    // temp12 moves col1 from the end of one block row to the start of the next,
                    // which is a full canvas row minus the iSirK pixels just written. For example,
                    // 64 columns at iRazmak 5 with iSirK 4 and no padding give 960 - 12 = 948.
                    Int32 temp12 = (iSirinaDispleja * iRazmak * 3) - (iSirK * 3) + iRazlikaStrideFrejm;
                    // idxBuff2 is the offset, within the pixel data, of the last stored BMP row.
                    // That row holds the top line of the picture because BMP rows run bottom-up.
                    // temp2 is one stored row in bytes, padding included.
                    Int32 idxBuff2 = ((iVisinaDispleja - 1) * iSirinaDispleja * 3) + ((iVisinaDispleja - 1) * iRazlikaStrideBuff);
                    Int32 temp2 = (iSirinaDispleja * 3) + iRazlikaStrideBuff;

                    // priprema modela transparencije
                    if (!bOblikKrsta)
                    {
                        // Each display pixel writes only its own block, so walking columns outside
                        // and rows inside gives the same canvas as any other order.
                        for (i1 = 0; i1 < iSirinaDispleja; i1++)
                        {
                            for (j1 = 0; j1 < iVisinaDispleja; j1++)
                            {
                                // pom2 addresses display pixel (i1, j1). It skips the 54 header
                                // bytes, starts at the top stored row and moves back one stored
                                // row per j1, so j1 = 0 reads the last row in the file.
                                pom2 = 54 + i1 * 3 + idxBuff2 - j1 * temp2;
                                // col1 is the top-left byte of the pixel's block. The iSirR gap to
                                // the right of and below the iSirK square is never written here.
                                col1 = j1 * idxBuff1 + i1 * temp1;
                                for (o2 = 0; o2 < iSirK; o2++)
                                {
                                    for (k1 = 0; k1 < iSirK; k1++)
                                    {
                                        // Blue, green and red are copied byte for byte, because
                                        // BMP pixel data and a 24-bit locked bitmap both store
                                        // them in that order.
                                        rgbValues[col1 + 2] = buffIzdvajanjeFrejma[pom2 + 2];
                                        rgbValues[col1 + 1] = buffIzdvajanjeFrejma[pom2 + 1];
                                        rgbValues[col1 + 0] = buffIzdvajanjeFrejma[pom2 + 0];
                                        col1 = col1 + 3;
                                    }
                                    col1 = col1 + temp12;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (i1 = 0; i1 < iSirinaDispleja; i1++)
                        {
                            for (j1 = 0; j1 < iVisinaDispleja; j1++)
                            {
                                // Only cells inside a plus shape are written. Its bounds use the
                                // display height on both axes, so it fits in the leftmost square
                                // of that height. For a height of 9 this means columns 0-2 and 6-8
                                // on rows 3-5, plus columns 3-5 on every row; columns from 9 on
                                // are skipped.
                                if ((i1 < iVisinaDispleja / 3 && (j1 >= iVisinaDispleja / 3 && j1 < 2 * iVisinaDispleja / 3)) || ((i1 >= iVisinaDispleja / 3 && i1 < 2 * iVisinaDispleja / 3)) || ((i1 >= 2 * iVisinaDispleja / 3 && i1 < iVisinaDispleja) && (j1 >= iVisinaDispleja / 3 && j1 < 2 * iVisinaDispleja / 3)))
                                {
                                    pom2 = 54 + i1 * 3 + idxBuff2 - j1 * temp2;
                                    col1 = j1 * idxBuff1 + i1 * temp1;
                                    for (o2 = 0; o2 < iSirK; o2++)
                                    {
                                        for (k1 = 0; k1 < iSirK; k1++)
                                        {
                                            rgbValues[col1 + 2] = buffIzdvajanjeFrejma[pom2 + 2];
                                            rgbValues[col1 + 1] = buffIzdvajanjeFrejma[pom2 + 1];
                                            rgbValues[col1 + 0] = buffIzdvajanjeFrejma[pom2 + 0];
                                            col1 = col1 + 3;
                                        }
                                        col1 = col1 + temp12;
                                    }
                                }

                            }
                        }
                    }
                }
                // iscrtavanje iteracijom shodno segmentaciji displeja
                else
                {
                    Int32 i1 = 0;
                    Int32 j1 = 0;
                    Int32 k1 = 0;
                    Int32 o2 = 0;
                    Int32 col1 = 0;
                    Int32 pom2 = 0;
                    // In segmented mode, canvas rows are wider by iBrojSegmenataPoSirini
                    // separators of iSirinaRazdvajaca pixels, 3 bytes each, so idxBuff1 and temp12
                    // include them. The stored-frame offsets are the same as in the unsegmented
                    // branch.
                    Int32 idxBuff1 = ((iSirinaDispleja * iRazmak * 3) + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm) * iRazmak;
                    Int32 temp1 = (3 * iRazmak);
                    Int32 temp12 = (iSirinaDispleja * iRazmak * 3) - (iSirK * 3) + (iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3) + iRazlikaStrideFrejm;
                    Int32 idxBuff2 = ((iVisinaDispleja - 1) * iSirinaDispleja * 3) + ((iVisinaDispleja - 1) * iRazlikaStrideBuff);
                    Int32 temp2 = (iSirinaDispleja * 3) + iRazlikaStrideBuff;

                    // priprema modela transparencije
                    if (!bOblikKrsta)
                    {
                        for (i1 = 0; i1 < iSirinaDispleja; i1++)
                        {
                            for (j1 = 0; j1 < iVisinaDispleja; j1++)
                            {
                                pom2 = 54 + i1 * 3 + idxBuff2 - j1 * temp2;
                                // The three branches keep a zero segment size out of the
                                // divisions, and a zero size adds no separators in that direction.
                                if ((iSirinaSegmenta > 0) && (iVisinaSegmenta > 0))
                                {
                                    // Each completed segment inserts a separator before the block.
                                    // Across, that is i1 / iSirinaSegmenta separators of
                                    // iSirinaRazdvajaca pixels; down, it is j1 / iVisinaSegmenta
                                    // bands of iSirinaRazdvajaca full canvas rows. With segment
                                    // width 6 and a separator of 6, column 13 lies in the third
                                    // segment, so its block shifts 2 x 6 = 12 pixels right.
                                    col1 = j1 * idxBuff1 + j1 / iVisinaSegmenta * ((iSirinaDispleja * 3 * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + i1 * temp1 + i1 / iSirinaSegmenta * iSirinaRazdvajaca * 3;
                                }
                                if ((iSirinaSegmenta > 0) && (iVisinaSegmenta == 0))
                                {
                                    col1 = j1 * idxBuff1 + i1 * temp1 + i1 / iSirinaSegmenta * iSirinaRazdvajaca * 3;
                                }
                                if ((iSirinaSegmenta == 0) && (iVisinaSegmenta > 0))
                                {
                                    col1 = j1 * idxBuff1 + j1 / iVisinaSegmenta * ((iSirinaDispleja * 3 * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + i1 * temp1;
                                }
                                for (o2 = 0; o2 < iSirK; o2++)
                                {
                                    for (k1 = 0; k1 < iSirK; k1++)
                                    {
                                        rgbValues[col1 + 2] = buffIzdvajanjeFrejma[pom2 + 2];
                                        rgbValues[col1 + 1] = buffIzdvajanjeFrejma[pom2 + 1];
                                        rgbValues[col1 + 0] = buffIzdvajanjeFrejma[pom2 + 0];
                                        col1 = col1 + 3;
                                    }
                                    col1 = col1 + temp12;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (i1 = 0; i1 < iSirinaDispleja; i1++)
                        {
                            for (j1 = 0; j1 < iVisinaDispleja; j1++)
                            {
                                // Uses the same plus-shape test as the unsegmented cross, combined
                                // with the separator offsets of the branch above.
                                if ((i1 < iVisinaDispleja / 3 && (j1 >= iVisinaDispleja / 3 && j1 < 2 * iVisinaDispleja / 3)) || ((i1 >= iVisinaDispleja / 3 && i1 < 2 * iVisinaDispleja / 3)) || ((i1 >= 2 * iVisinaDispleja / 3 && i1 < iVisinaDispleja) && (j1 >= iVisinaDispleja / 3 && j1 < 2 * iVisinaDispleja / 3)))
                                {
                                    pom2 = 54 + i1 * 3 + idxBuff2 - j1 * temp2;
                                    if ((iSirinaSegmenta > 0) && (iVisinaSegmenta > 0))
                                    {
                                        col1 = j1 * idxBuff1 + j1 / iVisinaSegmenta * ((iSirinaDispleja * 3 * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + i1 * temp1 + i1 / iSirinaSegmenta * iSirinaRazdvajaca * 3;
                                    }
                                    if ((iSirinaSegmenta > 0) && (iVisinaSegmenta == 0))
                                    {
                                        col1 = j1 * idxBuff1 + i1 * temp1 + i1 / iSirinaSegmenta * iSirinaRazdvajaca * 3;
                                    }
                                    if ((iSirinaSegmenta == 0) && (iVisinaSegmenta > 0))
                                    {
                                        col1 = j1 * idxBuff1 + j1 / iVisinaSegmenta * ((iSirinaDispleja * 3 * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca * 3 + iRazlikaStrideFrejm) * iSirinaRazdvajaca) + i1 * temp1;
                                    }
                                    for (o2 = 0; o2 < iSirK; o2++)
                                    {
                                        for (k1 = 0; k1 < iSirK; k1++)
                                        {
                                            rgbValues[col1 + 2] = buffIzdvajanjeFrejma[pom2 + 2];
                                            rgbValues[col1 + 1] = buffIzdvajanjeFrejma[pom2 + 1];
                                            rgbValues[col1 + 0] = buffIzdvajanjeFrejma[pom2 + 0];
                                            col1 = col1 + 3;
                                        }
                                        col1 = col1 + temp12;
                                    }
                                }

                            }
                        }
                    }

                }
                #endregion iscrtavanje


                // Copy the RGB values back to the bitmap
                System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);
                // The canvas must be unlocked before GetHbitmap reads it below.
                bmpSlika.UnlockBits(bmpData);


                // kombinovanje slike sa podlogom
                IntPtr grafHandle = grafika.GetHdc();
                IntPtr memHdc = CreateCompatibleDC(grafHandle);
                IntPtr oldBitmap = SelectObject(memHdc, bmpSlika.GetHbitmap());
                BitBlt(grafHandle, iPocetnaX, iPocetnaY, bmpSlika.Width, bmpSlika.Height, memHdc, 0, 0, PropImage.TernaryRasterOperations.SRCCOPY);

                // Selecting the previous bitmap back returns the one made by GetHbitmap, so hOld
                // is this paint's GDI copy and deleting it frees that copy. The memory DC is
                // deleted next, and the panel's HDC is released last.
                IntPtr hOld = SelectObject(memHdc, oldBitmap);
                // Release
                DeleteObject(hOld);
                DeleteDC(memHdc);
                grafika.ReleaseHdc(grafHandle);
            }
            catch { }
        }

        /// <summary>
        /// Repeats the layout of PropImage_Shown for the new panel size, then rebuilds the canvas
        /// to match it.
        /// </summary>
        private void panelPreview_Resize(object sender, EventArgs e)
        {
            // Invalidate only queues a repaint, which runs after this handler has finished the new
            // layout and canvas.
            panelPreview.Invalidate();
            iWidth = panelPreview.Width;
            iHeight = panelPreview.Height;

            if (!bSegmentacijaDispleja)
            {
                Int32 iRazmakMin;
                Int32 iRazmakMax;
                // iRazmak is the largest whole number of screen pixels per display pixel that fits
                // both ways. For example, a 287 x 138 panel and a 64 x 16 display give min(4, 8) =
                // 4.
                iRazmakMin = panelPreview.Width / iSirinaDispleja;
                iRazmakMax = panelPreview.Height / iVisinaDispleja;
                // minimalni i maksimalni mogući razmak u zavisnosti od visine i širine prozora i odnosa širine displeja
                iRazmak = System.Math.Min(iRazmakMin, iRazmakMax);

                // dimenzije pojedinačnog pravougaonika za iscrtavanje
                double vIntTemp1 = iRazmak * 4.0 / 5.0;
                // Each cell is split into a lit square iSirK wide and a gap iSirR, at about 4:1,
                // so iRazmak 10 gives 8 and 2, and 5 gives 4 and 1.
                iSirK = (Int32)System.Math.Floor(vIntTemp1);
                double vIntTemp2 = iSirK / 4.0;
                iSirR = (Int32)System.Math.Ceiling(vIntTemp2);
                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                // For any first iRazmak of 1 or more, the sum never exceeds it but can be smaller,
                // so the cells still fit the panel; for example, 6 gives 4 + 1 = 5. A panel
                // smaller than the display gives 0, which ends here as 1 with no gap.
                iRazmak = iSirK + iSirR;

                // Pozicije na panelu od kog se iscrtava ekran sa simulacijom displeja
                iPocetnaX = (panelPreview.Width - iSirinaDispleja * iRazmak) / 2;
                // The offsets centre the canvas in the panel, and they become negative when the
                // canvas is larger than the panel.
                iPocetnaY = (panelPreview.Height - iVisinaDispleja * iRazmak) / 2;
            }
            else
            {
                if (iSirinaSegmenta > 0)
                {
                    // (width - 1) / segment width counts the separators between segments. For
                    // example, 64 columns in segments of 6 give 63 / 6 = 10 separators for 11
                    // segments, the last one 4 wide, which equals the highest i1 / iSirinaSegmenta
                    // the paint uses.
                    iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta;
                }
                // bez deljenja sa nulom
                else
                {
                    iBrojSegmenataPoSirini = 0;
                }

                if (iVisinaSegmenta > 0)
                {
                    iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta;
                }
                // bez deljenja sa nulom
                else
                {
                    iBrojSegmenataPoVisini = 0;
                }

                Int32 iRazmakMinSegmentacija;
                Int32 iRazmakMaxSegmentacija;
                // Each separator counts as dOdnosRazmakRazdvajac cells when fitting the panel, so
                // a width of 287 with 64 columns and 10 separators at ratio 2 gives 287 / 84 = 3.
                iRazmakMinSegmentacija = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
                iRazmakMaxSegmentacija = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));
                // minimalni i maksimalni mogući razmak u zavisnosti od visine i širine prozora i odnosa širine displeja.
                iRazmak = Math.Min(iRazmakMinSegmentacija, iRazmakMaxSegmentacija);

                // dimenzije pojedinačnog pravougaonika za iscrtavanje
                double vIntTemp1 = iRazmak * 4.0 / 5.0;
                iSirK = (int)Math.Floor(vIntTemp1);
                double vIntTemp2 = iSirK / 4.0;
                iSirR = (int)Math.Ceiling(vIntTemp2);
                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;

                // širina mogućeg razdvajača
                iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * iRazmak);

                // Pozicije na panelu od kog se iscrtava ekran sa simulacijom displeja
                iPocetnaX = (panelPreview.Width - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
                // Continuing that example, iRazmak 3 at ratio 2 makes the separator 6 pixels. The
                // canvas is then 64 x 3 + 10 x 6 = 252 wide and starts (287 - 252) / 2 = 17 pixels
                // from the left.
                iPocetnaY = (panelPreview.Height - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
            }

            // Runs last, because the canvas size comes from the fields set above.
            PripremiPodatkeoSlici();
        }

        /// <summary>
        /// Every paint redraws the whole canvas from the stored frame bytes and draws through the
        /// panel Graphics made in PripremiPodatkeoSlici, not through e.Graphics.
        /// </summary>
        private void panelPreview_Paint(object sender, PaintEventArgs e)
        {
            IscrtajFrejmnaEkranuINVOKE();
        }

        /// <summary>
        /// Priprema dimenzija i slike pri prikazivanju forme
        /// </summary>
        private void PropImage_Shown(object sender, EventArgs e)
        {
            // Lays out for the panel size at first display, using the same computation and the
            // same examples as panelPreview_Resize.
            if (!bSegmentacijaDispleja)
            {
                Int32 iRazmakMin;
                Int32 iRazmakMax;
                iRazmakMin = panelPreview.Width / iSirinaDispleja;
                iRazmakMax = panelPreview.Height / iVisinaDispleja;
                // minimalni i maksimalni mogući razmak u zavisnosti od visine i širine prozora i odnosa širine displeja
                iRazmak = System.Math.Min(iRazmakMin, iRazmakMax);

                // dimenzije pojedinačnog pravougaonika za iscrtavanje
                double vIntTemp1 = iRazmak * 4.0 / 5.0;
                iSirK = (Int32)System.Math.Floor(vIntTemp1);
                double vIntTemp2 = iSirK / 4.0;
                iSirR = (Int32)System.Math.Ceiling(vIntTemp2);
                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;

                // Pozicije na panelu od kog se iscrtava ekran sa simulacijom displeja
                iPocetnaX = (panelPreview.Width - iSirinaDispleja * iRazmak) / 2;
                iPocetnaY = (panelPreview.Height - iVisinaDispleja * iRazmak) / 2;
            }
            else
            {
                if (iSirinaSegmenta > 0)
                {
                    iBrojSegmenataPoSirini = (iSirinaDispleja - 1) / iSirinaSegmenta;
                }
                // bez deljenja sa nulom
                else
                {
                    iBrojSegmenataPoSirini = 0;
                }

                if (iVisinaSegmenta > 0)
                {
                    iBrojSegmenataPoVisini = (iVisinaDispleja - 1) / iVisinaSegmenta;
                }
                // bez deljenja sa nulom
                else
                {
                    iBrojSegmenataPoVisini = 0;
                }

                Int32 iRazmakMinSegmentacija;
                Int32 iRazmakMaxSegmentacija;
                iRazmakMinSegmentacija = panelPreview.Width / (iSirinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoSirini));
                iRazmakMaxSegmentacija = panelPreview.Height / (iVisinaDispleja + (int)(dOdnosRazmakRazdvajac * iBrojSegmenataPoVisini));
                // minimalni i maksimalni mogući razmak u zavisnosti od visine i širine prozora i odnosa širine displeja.
                iRazmak = Math.Min(iRazmakMinSegmentacija, iRazmakMaxSegmentacija);

                // dimenzije pojedinačnog pravougaonika za iscrtavanje
                double vIntTemp1 = iRazmak * 4.0 / 5.0;
                iSirK = (int)Math.Floor(vIntTemp1);
                double vIntTemp2 = iSirK / 4.0;
                iSirR = (int)Math.Ceiling(vIntTemp2);
                if (iSirK == 0)
                {
                    iSirK = 1;
                }

                iRazmak = iSirK + iSirR;

                // širina mogućeg razdvajača
                iSirinaRazdvajaca = (int)(dOdnosRazmakRazdvajac * iRazmak);

                // Pozicije na panelu od kog se iscrtava ekran sa simulacijom displeja
                iPocetnaX = (panelPreview.Width - (iSirinaDispleja * iRazmak + iBrojSegmenataPoSirini * iSirinaRazdvajaca)) / 2;
                iPocetnaY = (panelPreview.Height - (iVisinaDispleja * iRazmak + iBrojSegmenataPoVisini * iSirinaRazdvajaca)) / 2;
            }

            // PripremiIzdvajanjeFrejmova must already have filled buffIzdvajanjeFrejma and
            // iRazlikaStrideBuff, since the paint that follows reads them.
            PripremiPodatkeoSlici();
        }

        #region Dizajn forme

        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the Form
        /// base release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. btnOK is the AcceptButton, so Enter commits, and KeyPreview sends
        /// Escape to PropImage_KeyDown. panelPreview is anchored on all four sides, so resizing the
        /// form resizes it and fires panelPreview_Resize, while its Paint event drives the preview.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelFreeze = new System.Windows.Forms.Label();
            this.numFreeze = new System.Windows.Forms.NumericUpDown();
            this.labelTenofSecond = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.panel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFreeze)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(52, 204);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.flowLayoutPanel1);
            this.panel2.Location = new System.Drawing.Point(-1, 149);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(292, 49);
            this.panel2.TabIndex = 4;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelFreeze);
            this.flowLayoutPanel1.Controls.Add(this.numFreeze);
            this.flowLayoutPanel1.Controls.Add(this.labelTenofSecond);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(288, 45);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // labelFreeze
            // 
            this.labelFreeze.Location = new System.Drawing.Point(20, 10);
            this.labelFreeze.Margin = new System.Windows.Forms.Padding(20, 10, 3, 0);
            this.labelFreeze.Name = "labelFreeze";
            this.labelFreeze.Size = new System.Drawing.Size(125, 20);
            this.labelFreeze.TabIndex = 1;
            this.labelFreeze.Text = "Freeze:";
            // 
            // numFreeze
            // 
            this.numFreeze.ContextMenuStrip = this.contextMenuStrip1;
            this.numFreeze.Location = new System.Drawing.Point(151, 10);
            this.numFreeze.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.numFreeze.Maximum = new decimal(10000);
            this.numFreeze.Name = "numFreeze";
            this.numFreeze.Size = new System.Drawing.Size(49, 20);
            this.numFreeze.TabIndex = 5;
            this.numFreeze.Value = new decimal(1);
            // 
            // labelTenofSecond
            // 
            this.labelTenofSecond.Location = new System.Drawing.Point(206, 10);
            this.labelTenofSecond.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.labelTenofSecond.Name = "labelTenofSecond";
            this.labelTenofSecond.Size = new System.Drawing.Size(52, 20);
            this.labelTenofSecond.TabIndex = 34;
            this.labelTenofSecond.Text = "1/10 s";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(164, 204);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panelPreview
            // 
            this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPreview.Location = new System.Drawing.Point(1, 3);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(287, 138);
            this.panelPreview.TabIndex = 7;
            this.panelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPreview_Paint);
            this.panelPreview.Resize += new System.EventHandler(this.panelPreview_Resize);
            // 
            // PropImage
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(290, 234);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "PropImage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Image Properties";
            this.Shown += new System.EventHandler(this.PropImage_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PropImage_KeyDown);
            this.panel2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numFreeze)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Dizajn forme
    }
}
