/*
 * Adds display enums, GDI and timer imports, and the routines that bring images, AVI clips and
 * GIFs into the project library or write library animations back out as AVI or GIF. Imports are
 * converted to the display's bit depth and, when needed, scaled to the display size, then stored
 * under sPutanja in Images, FloatingImages, Animations or Wipes. Library file names carry a
 * three-character position prefix. The fajlovi* arrays and iBroj* counters describe those folders,
 * so a routine that renames files reloads the matching array afterwards. Dragging library items
 * reorders the strip, renames the files to their new positions and repoints timeline items to the
 * new indexes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using LORSATRO;
using Gif.Components;

namespace DisplayStudio2017
{
    /// <summary>
    /// MainForm members that the 2017 code calls and only the 2011 version held.
    /// </summary>
    public partial class MainForm : Form
    {
        #region ENUMERACIJE
        /// <summary>
        /// Enumeracija DisplejMod.
        /// </summary>
        public enum DisplejMod
        {
            Single,Split,Multi,MultiWithController,None
        }

        /// <summary>
        /// Enumeracija ModRada.
        /// </summary>
        public enum ModRada
        {
            DisplejStudio, AktivniPaneli
        }

        /// <summary>
        /// These values are passed as the dwRop argument of BitBlt below. They are the fixed Win32
        /// raster-operation codes, so none of them may be changed.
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

        /// <summary>
        /// Selects the conversion applied to imported media in this file: BW is stored at 1 bit per
        /// pixel, Grayscale at 8 bits and RGB at 24 bits.
        /// </summary>
        public enum TipDispleja
        {
            BW,
            Grayscale,
            RGB,
            RW
        }
        #endregion

        /// <summary>
        /// Created unsignalled. As an AutoResetEvent, each Set releases a single waiting thread,
        /// and the event then resets itself at once.
        /// </summary>
        private static EventWaitHandle _waitHandle = new AutoResetEvent(false);

        #region REGISTRY PATHS
        private static string mruRegKey = @"SOFTWARE\ELNENOR\Display Studio 2011";
        #endregion

        protected MruStripMenu mruMenu; // za poslednje istrazene fileove

        private MainForm.ModRada modrada;

        private MainForm.DisplejMod displejmod;

        public MainForm.TipDispleja tipdispleja;

        private StreamWriter swSourceCode;

        /// <summary>
        /// Address of the display being worked on; the communication forms set it for the whole program.
        /// </summary>
        public static string sCurrentIPAddress = "";

        TcpClient tcpclient;

        // potreban za preview
        public bool bLoadFromLibrary;

        //Var<iFormatAktivnihPanela name="iFormatAktivnihPanela" type="int">
        public int iFormatAktivnihPanela = 3;
        public int iTCPTimeout = 5000;
        public DisplejObjekat TrenutniDO;

        #region Native methods
        /// <summary>
        /// timeBeginPeriod sets the system timer resolution to the given number of milliseconds;
        /// each call needs a matching timeEndPeriod with the same value.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "timeBeginPeriod", SetLastError = true)]
        static extern UInt32 TimeBeginPeriod(UInt32 uMilliseconds);

        [DllImport("winmm.dll", EntryPoint = "timeEndPeriod", SetLastError = true)]
        static extern UInt32 TimeEndPeriod(UInt32 uMilliseconds);

        /// <summary>
        /// The high bit of the result is set while the key is held down; the low bit follows the
        /// toggle state of keys such as Caps Lock.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetKeyState")]
        public static extern ushort GetKeyState(short nVirtKey);

        /// <summary>
        /// Copies a rectangle of pixels from the source device context to the destination one,
        /// combining source and destination as dwRop specifies.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hObjSource, int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        /// <summary>
        /// A device context made here must be freed with DeleteDC.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Returns the object that was selected into the DC before. Selecting that object back in
        /// before DeleteDC and DeleteObject means no GDI object is still selected when it is freed.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "SelectObject", ExactSpelling = true, SetLastError = true)]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject", ExactSpelling = true, SetLastError = true)]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// The bitmap takes the pixel format of the DC passed in and is freed with DeleteObject.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap", ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hObject, int width, int height);
        #endregion

        /// <summary>
        /// True when any font of the library has a width code above 8, except 128.
        /// </summary>
        public bool PostojiSirokiFont()
        {
            bool result = false;
            // Only folders in flData whose Type DMVFile.isFont accepts are read, and every file
            // getFiles returns for them is measured. A library with no font folders therefore
            // yields false.
            foreach (DMVFolder folder in flData.Controls.OfType<DMVFolder>().Where(f => DMVFile.isFont(f.Type)))
            {
                foreach (DMVFile font in getFiles(folder.Path, folder.Type))
                {
                    int num = this.OdrediSirinuFontaNoviTip(font.Path);
                    // Codes of 8 or less count as narrow and 128 is excluded, so a code of 8 or
                    // 128 leaves the result false while 16 sets it true.
                    if (num > 8 && num != 128)
                    {
                        result = true;
                    }
                }
            }
            // The loops do not stop at the first wide font; the result can only turn from false to
            // true.
            return result;
        }

        /// <summary>
        /// Ova procedura je namenjena proveri da li je selektovana slika u .bmp formatu,
        /// ukoliko nije selektovana slika u tom formatu procedura poziva procedure za konvertovanje slike 
        /// iz JPG, GIF i PNG formata.
        /// </summary>
        public bool SlikauBmp(String sFileName, out int iSirinaSlike, out int iVisinaSlike, bool bPlutajuca)
        {
            bool bUspesnoUcitavanje = true;
            // Bitmap.FromFile throws on a missing or unreadable file, and nothing in this method
            // catches it. The source file stays open until slika.Dispose near the end.
            Bitmap slika = (Bitmap)(Bitmap.FromFile(sFileName));
            // The caller keeps the original size (floating images are stored at their own size).
            iSirinaSlike = slika.Width;
            iVisinaSlike = slika.Height;
            //resize prilikom dodavanja na listu, promena trodimenzionog niza tackica
            bool bCurrentSize = false;
            bool bSameAspectRatio = false;

            // Floating images are never rescaled. Any other image whose size differs from
            // iSirinaDispleja × iVisinaDispleja is scaled to the display size.
            if (!bPlutajuca && !((slika.Width == iSirinaDispleja) && (slika.Height == iVisinaDispleja)))
            {
                bCurrentSize = true;
            }

            if (bCurrentSize)
            {
                double w = slika.Width;
                double h = slika.Height;
                double wd = iSirinaDispleja;
                double hd = iVisinaDispleja;

                // Ratios are compared as exact doubles. On a 128×64 display, a 256×128 image (2.0
                // = 2.0) is scaled without a question, while a 160×64 image (2.5) makes the user
                // confirm.
                if (w / h == wd / hd)
                {
                    bSameAspectRatio = true;
                }
            }

            if (bCurrentSize && !bSameAspectRatio)
            {
                // Answering No leaves bUspesnoUcitavanje false, so no file is written and the
                // method returns false.
                DialogResult result = MessageBox.Show(new Form() { TopMost = true }, sImageFileResolutionNotProportional + " " + sWidth + ": " + slika.Width + " " + sHeight + ": " + slika.Height + "\n" + sDoYouWantToConvertThisFile + sWidth + ": " + iSirinaDispleja + " " + sHeight + ": " + iVisinaDispleja, sConvertThisFile, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    bUspesnoUcitavanje = true;
                }
                else
                {
                    bUspesnoUcitavanje = false;
                }
            }

            {
                #region --Putanja Bmp--
                // Floating images and slide images are kept in separate subfolders of the project
                // folder sPutanja.
                String sPutanjaBmp = sPutanja + (bPlutajuca ? "\\FloatingImages\\" : "\\Images\\");
                #endregion --Putanja Bmp--

                #region --Ime fajla Bmp--
                // Whatever the source format, the stored name is the source base name with .bmp,
                // e.g. logo.png becomes logo.bmp.
                String sImeBMPFile = Path.GetFileNameWithoutExtension(sFileName) + ".bmp";
                #endregion --Ime fajla Bmp--

                #region -- OVERWRITE slike --
                if (bUspesnoUcitavanje)
                {
                    // Substring(3) strips the three-character position prefix before comparing, so
                    // 004logo.bmp matches logo.bmp. The comparison is exact and case-sensitive.
                    // Only the first match is handled, because both branches end with break.
                    if (fajloviSlike != null)
                    {
                        for (int ii = 0; ii < fajloviSlike.Length; ii++)
                        {

                            if (fajloviSlike[ii].Name.Substring(3) == sImeBMPFile)
                            {
                                DialogResult resultImageName = MessageBox.Show(new Form() { TopMost = true }, sOverwriteImageinLibraryText, sOverwriteImageinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                                if (resultImageName == DialogResult.Yes)
                                {
                                    // The replacement takes the slot number ii, its position in
                                    // fajloviSlike, so it reuses the old prefix only while that
                                    // array is ordered by prefix; with ii = 4 the prefix is 004.
                                    File.Delete(fajloviSlike[ii].FullName);

                                    string sBrojBmp = ii.ToString().PadLeft(3, '0');

                                    if (bCurrentSize)
                                    {
                                        // Drawing nearest-neighbour into a 24-bpp bitmap of
                                        // display size keeps hard pixel edges. ConvertToBpp then
                                        // reduces the result to 1 bpp for BW or 8 bpp for
                                        // Grayscale, while RGB is saved unchanged.
                                        Bitmap dst = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                                        System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(dst);
                                        Rectangle recExt = new Rectangle(0, 0, slika.Width, slika.Height);
                                        Rectangle recExt2 = new Rectangle(0, 0, dst.Width, dst.Height);
                                        gg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                                        gg.DrawImage((Image)slika, recExt2, recExt, System.Drawing.GraphicsUnit.Pixel);

                                        ConvertToBpp cbb = new ConvertToBpp();
                                        if (tipdispleja == TipDispleja.BW)
                                        {
                                            Bitmap monoBmp = cbb.copyToBpp(dst, 1);
                                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            Bitmap grayBmp = cbb.copyToBpp(dst, 8);
                                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.RGB)
                                        {
                                            dst.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }

                                    }
                                    else
                                    {
                                        // An image that is not already 24 bpp is first cloned to
                                        // 24 bpp, so every branch hands copyToBpp or Save a 24-bpp
                                        // bitmap.
                                        if (slika.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                                        {
                                            Bitmap sLibraryBmp = slika.Clone(new Rectangle(0, 0, slika.Width, slika.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                                            ConvertToBpp cbb = new ConvertToBpp();
                                            if (tipdispleja == TipDispleja.BW)
                                            {
                                                Bitmap monoBmp = cbb.copyToBpp(sLibraryBmp, 1);
                                                monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                            else if (tipdispleja == TipDispleja.Grayscale)
                                            {
                                                Bitmap grayBmp = cbb.copyToBpp(sLibraryBmp, 8);
                                                grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                            else if (tipdispleja == TipDispleja.RGB)
                                            {
                                                sLibraryBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                        }
                                        else
                                        {
                                            ConvertToBpp cbb = new ConvertToBpp();
                                            if (tipdispleja == TipDispleja.BW)
                                            {
                                                Bitmap monoBmp = cbb.copyToBpp(slika, 1);
                                                monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                            else if (tipdispleja == TipDispleja.Grayscale)
                                            {
                                                Bitmap grayBmp = cbb.copyToBpp(slika, 8);
                                                grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                            else if (tipdispleja == TipDispleja.RGB)
                                            {
                                                slika.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                            }
                                        }
                                    }

                                    // The image is written under its bare name and then renamed to
                                    // carry the slot prefix, e.g. logo.bmp becomes 004logo.bmp.
                                    FileRename(sPutanjaBmp + sImeBMPFile, sPutanjaBmp + sBrojBmp + sImeBMPFile);


                                    // Setting false keeps the save block after the loop from
                                    // writing the image a second time. The caller therefore gets
                                    // false even though the file was stored.
                                    bUspesnoUcitavanje = false;

                                    System.IO.DirectoryInfo folder7 = new System.IO.DirectoryInfo(sPutanjaBmp);
                                    this.fajloviPrelazi = folder7.GetFiles("*.bmp");
                                    break;



                                }//if dijalog okvira za čuvanje/neČuvanje iste slike

                                //slika se ne prepisuje, vec se cuva pod novim imenom sa rednim brojem
                                if (bCurrentSize)
                                {
                                    Bitmap dst = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                                    System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(dst);
                                    Rectangle recExt = new Rectangle(0, 0, slika.Width, slika.Height);
                                    Rectangle recExt2 = new Rectangle(0, 0, dst.Width, dst.Height);
                                    gg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                                    gg.DrawImage((Image)slika, recExt2, recExt, System.Drawing.GraphicsUnit.Pixel);

                                    ConvertToBpp cbb = new ConvertToBpp();
                                    if (tipdispleja == TipDispleja.BW)
                                    {
                                        Bitmap monoBmp = cbb.copyToBpp(dst, 1);
                                        monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                    }
                                    else if (tipdispleja == TipDispleja.Grayscale)
                                    {
                                        Bitmap grayBmp = cbb.copyToBpp(dst, 8);
                                        grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                    }
                                    else if (tipdispleja == TipDispleja.RGB)
                                    {
                                        dst.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                    }
                                }
                                else
                                {
                                    if (slika.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                                    {
                                        Bitmap sLibraryBmp = slika.Clone(new Rectangle(0, 0, slika.Width, slika.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                                        ConvertToBpp cbb = new ConvertToBpp();
                                        if (tipdispleja == TipDispleja.BW)
                                        {
                                            Bitmap monoBmp = cbb.copyToBpp(sLibraryBmp, 1);
                                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            Bitmap grayBmp = cbb.copyToBpp(sLibraryBmp, 8);
                                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.RGB)
                                        {
                                            sLibraryBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                    }
                                    else
                                    {
                                        ConvertToBpp cbb = new ConvertToBpp();
                                        if (tipdispleja == TipDispleja.BW)
                                        {
                                            Bitmap monoBmp = cbb.copyToBpp(slika, 1);
                                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.Grayscale)
                                        {
                                            Bitmap grayBmp = cbb.copyToBpp(slika, 8);
                                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                        else if (tipdispleja == TipDispleja.RGB)
                                        {
                                            slika.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                                        }
                                    }
                                }

                                // Suffix candidates start at 2 and increase while
                                // ProveraMedijasaDuplimImenom returns true for them; if it reports
                                // 2 as taken and 3 as free, the loop stops at 3.
                                int iRedniBroj = 2;
                                while (ProveraMedijasaDuplimImenom(fajloviSlike, sImeBMPFile, iRedniBroj))
                                {
                                    iRedniBroj++;
                                }

                                // The suffix goes before the extension: logo.bmp with 3 becomes
                                // logo(3).bmp.
                                String sNovoImeBmp = sImeBMPFile.Substring(0, sImeBMPFile.LastIndexOf(".")) + "(" + iRedniBroj.ToString() + ")" + sImeBMPFile.Substring(sImeBMPFile.LastIndexOf("."));

                                // iBrojSlika is raised before padding, so a count of 5 gives the
                                // prefix 006. The counter stays raised for later imports.
                                iBrojSlika++;
                                String sBrojNoveBmp = iBrojSlika.ToString().PadLeft(3, '0');

                                FileRename(sPutanjaBmp + sImeBMPFile, sPutanjaBmp + sBrojNoveBmp + sNovoImeBmp);

                                bUspesnoUcitavanje = false;

                                System.IO.DirectoryInfo folder8 = new System.IO.DirectoryInfo(sPutanjaBmp);
                                this.fajloviPrelazi = folder8.GetFiles("*.bmp");
                                break;
                            }//if postojećeg file-a
                        }//for u slučaju da ima postojećih file-ova
                    }
                }
                #endregion OVERWRITE slike
                // This block runs only when no library name matched, or when fajloviSlike is null.
                // The image then keeps its bare name, because no FileRename follows on this path.
                if (bCurrentSize && bUspesnoUcitavanje)
                {
                    Bitmap dst = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format24bppRgb);
                    System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(dst);
                    Rectangle recExt = new Rectangle(0, 0, slika.Width, slika.Height);
                    Rectangle recExt2 = new Rectangle(0, 0, dst.Width, dst.Height);
                    gg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    gg.DrawImage((Image)slika, recExt2, recExt, System.Drawing.GraphicsUnit.Pixel);

                    ConvertToBpp cbb = new ConvertToBpp();
                    if (tipdispleja == TipDispleja.BW)
                    {
                        Bitmap monoBmp = cbb.copyToBpp(dst, 1);
                        monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (tipdispleja == TipDispleja.Grayscale)
                    {
                        Bitmap grayBmp = cbb.copyToBpp(dst, 8);
                        grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (tipdispleja == TipDispleja.RGB)
                    {
                        dst.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                }
                else if (bUspesnoUcitavanje)
                {
                    if (slika.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb)
                    {
                        Bitmap sLibraryBmp = slika.Clone(new Rectangle(0, 0, slika.Width, slika.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        ConvertToBpp cbb = new ConvertToBpp();
                        if (tipdispleja == TipDispleja.BW)
                        {
                            Bitmap monoBmp = cbb.copyToBpp(sLibraryBmp, 1);
                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        else if (tipdispleja == TipDispleja.Grayscale)
                        {
                            Bitmap grayBmp = cbb.copyToBpp(sLibraryBmp, 8);
                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        else if (tipdispleja == TipDispleja.RGB)
                        {
                            sLibraryBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                    }
                    else
                    {
                        ConvertToBpp cbb = new ConvertToBpp();
                        if (tipdispleja == TipDispleja.BW)
                        {
                            Bitmap monoBmp = cbb.copyToBpp(slika, 1);
                            monoBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        else if (tipdispleja == TipDispleja.Grayscale)
                        {
                            Bitmap grayBmp = cbb.copyToBpp(slika, 8);
                            grayBmp.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        else if (tipdispleja == TipDispleja.RGB)
                        {
                            slika.Save(sPutanjaBmp + sImeBMPFile, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                    }
                }
            }

            // Releases the lock that FromFile has held on the source file since the start.
            slika.Dispose();

            // True only when the image was saved by the block above. False when the user declined
            // the conversion, or when a name clash was handled inside the loop.
            return bUspesnoUcitavanje;
        }

        private bool NekompresovaniFormatuAvi(String sFileName, int indeks, int iTip)
        {
            bool bUspesnoUcitavanje = true;

            #region Animacije
            // Frames are extracted with the colour set to white and the cross shape switched off.
            // Afterwards the item's colour is restored from BojaPiksela and its shape from bKrst,
            // so the exported file does not depend on the current drawing colour.
            if (iTip == 0)
            {
                try
                {
                    ListaAnimacijaIF[indeks].bRed = (Byte)255;
                    ListaAnimacijaIF[indeks].bGreen = (Byte)255;
                    ListaAnimacijaIF[indeks].bBlue = (Byte)255;
                    ListaAnimacijaIF[indeks].bOblikKrsta = false;

                    // Frame 0 is handed to AddVideoStream to set up the stream, so the loop below
                    // adds only frames 1 to iBrojFrejmova - 1.
                    Bitmap bmp = ListaAnimacijaIF[indeks].IzdvojFrejm(0);

                    AviFile.AviManager aviManager = new AviFile.AviManager(sFileName, false);

                    double d = ((double)30);/*vremenski interval za prikazivanje slika*/
                    AviFile.VideoStream aviStream = aviManager.AddVideoStream(true, d, bmp);
                    for (int i = 1; i < ListaAnimacijaIF[indeks].iBrojFrejmova; i++)
                    {
                        aviStream.AddFrame(ListaAnimacijaIF[indeks].IzdvojFrejm(i));
                    }
                    aviManager.Close();

                    ListaAnimacijaIF[indeks].bRed = BojaPiksela.R;
                    ListaAnimacijaIF[indeks].bGreen = BojaPiksela.G;
                    ListaAnimacijaIF[indeks].bBlue = BojaPiksela.B;
                    ListaAnimacijaIF[indeks].bOblikKrsta = bKrst;
                }
                catch
                {
                    bUspesnoUcitavanje = false;
                }
            }
            #endregion

            #region Elementarne Tranzicije
            // Same sequence as for animations, applied to the wipe list ListaPrelazaIF.
            if (iTip == 1)
            {
                try
                {
                    ListaPrelazaIF[indeks].bRed = (Byte)255;
                    ListaPrelazaIF[indeks].bGreen = (Byte)255;
                    ListaPrelazaIF[indeks].bBlue = (Byte)255;
                    ListaPrelazaIF[indeks].bOblikKrsta = false;


                    Bitmap bmp = ListaPrelazaIF[indeks].IzdvojFrejm(0);
                    //snimamo prvu sliku, da bi kreirali AviManager

                    AviFile.AviManager aviManager = new AviFile.AviManager(sFileName, false);

                    double d = ((double)30);/*vremenski interval za prikazivanje slika*/
                    AviFile.VideoStream aviStream = aviManager.AddVideoStream(true, d, bmp);
                    for (int i = 1; i < ListaPrelazaIF[indeks].iBrojFrejmova; i++)
                    {
                        aviStream.AddFrame(ListaPrelazaIF[indeks].IzdvojFrejm(i));
                    }
                    aviManager.Close();

                    ListaPrelazaIF[indeks].bRed = BojaPiksela.R;
                    ListaPrelazaIF[indeks].bGreen = BojaPiksela.G;
                    ListaPrelazaIF[indeks].bBlue = BojaPiksela.B;
                    ListaPrelazaIF[indeks].bOblikKrsta = bKrst;
                }
                catch
                {

                    bUspesnoUcitavanje = false;
                }
            }
            #endregion

            // An iTip other than 0 or 1 writes nothing and returns true.
            return bUspesnoUcitavanje;
        }

		/// <summary>
		/// Imports an AVI clip into the animation library (iTip 0) or the wipe library (iTip 1).
		/// Its frames are read, scaled to the display if needed, and converted to the display's bit
		/// depth. They are then stored headerless, one after another, in a file named after the
		/// source with a .gif extension.
		/// </summary>
		public bool AviuNekompresovaniFormat(string sFileName, int iTip)//iTip je 0 za animacije, a 1 za prelaze
		{
			bool bOK = true; 
			string sPutLib = "";
            // For any other iTip, sPutLib stays empty and the output path is relative.
            if (iTip == 0) sPutLib = sPutanja + "\\Animations\\";
            if (iTip == 1) sPutLib = sPutanja + "\\Wipes\\";            
			int indi = sFileName.LastIndexOf("\\");
			// The last four characters are cut off as the extension, so C:\clips\run.avi gives
			// run.gif; the library folder is then put in front.
			string sPom = sFileName.Substring(indi + 1, sFileName.Length - 4 - indi - 1) + ".gif";
			sPom = sPutLib + sPom;

			AviFile.AviManager aviManager = null;
			AviFile.VideoStream aviss = null;
			try
			{
				aviManager = new AviFile.AviManager(sFileName, true);
				aviss = aviManager.GetVideoStream();
				// A stream under 16 bits per pixel is first copied uncompressed to a temporary
				// file named after the target plus .avi (run.gif.avi), and that copy is opened
				// instead. The temporary file is deleted at the end or on error.
				if (aviss.CountBitsPerPixel < 16)
				{
					//copy the old AVI file to a new file,
					//while decompressing to a raw AVI
					aviss.ExportStreamNekompresovan(sPom + ".avi");
					//close the old file
					aviManager = null;
					aviss = null;
					//open the new one
					aviManager = new AviFile.AviManager(sPom + ".avi", true);
					aviss = aviManager.GetVideoStream();
				}
			}
            catch
            {
				// Opening or exporting failed. The temporary copy is removed, an error is shown,
				// and every later step is skipped because bOK is false.
				if (System.IO.File.Exists(sPom + ".avi"))
				{
					System.IO.File.Delete(sPom + ".avi");
				}
				bOK = false;
                MessageBox.Show(new Form { TopMost = true },sErrorinAVIFile, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (bOK == true)
			{
				// bResize is set for any size mismatch. bAutoResizeAvi is also set when the aspect
				// ratio matches; the clip is then scaled without asking, e.g. 256×128 on a 128×64
				// display.
				bool bResize = false; //ovim se resava pitanje resajza frejmova aviju avtomatski, tipa da li da se automatski resizuje i da se ne pita ili da se pita da li zelis.
				bool bAutoResizeAvi = false;
				//ovde treba izvrsiti proveru da li je brejmova aviija manja ili veca od brejma displeja i to da li je identicna ili ne. Ako je viseka ili manja povbljemo poruku i zaustavljamo se.
				if (aviss.Width != iSirinaDispleja || aviss.Height != iVisinaDispleja)
				{
					bResize = true; //obavesni meni da pravi razliku u rezoluciji
					double dAviWidth = Convert.ToDouble(aviss.Width);
					double dAviHeight = Convert.ToDouble(aviss.Height);
					double dDispWidth = Convert.ToDouble(iSirinaDispleja);
					double dDispHeight = Convert.ToDouble(iVisinaDispleja);

					if (((dAviWidth / dAviHeight) == (dDispWidth / dDispHeight)))
					{
						bAutoResizeAvi = true; //ukljuci automatski resize - bez provere od strane korisnika
					}
				}
                DialogResult dr;
                if(bResize==true && bAutoResizeAvi==false)
                {
                    Form frmOwner = new Form();
                    frmOwner.TopMost = true;
                    dr=MessageBox.Show(frmOwner ,sAviFileResolutionNotProportional+" "+sWidth+": "+aviss.Width.ToString()+" "+sHeight+": "+aviss.Height.ToString()+"\n"+ sDoYouWantToConvertThisFile + sWidth + ": " + iSirinaDispleja.ToString() + " " + sHeight + ": " + iVisinaDispleja.ToString(), sConvertThisFile, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        bOK = true;
                       
                    }

                    else
                    {
                        // Declining closes the clip and removes the temporary copy; nothing is
                        // written and the method returns false.
                        bOK = false;
                        aviManager.Close();
                        if (System.IO.File.Exists(sPom + ".avi"))
                        {
                            System.IO.File.Delete(sPom + ".avi");
                        }
                    }
                }                                        

            if (bOK == true)
            { 

				// GetFrameOpen must run before any GetBitmap. GetFrameClose runs before
				// aviManager.Close further down.
				int pomBrojIzdvojenihFrejmova = aviss.CountFrames;
				Bitmap frame;

				aviss.GetFrameOpen();
				byte[] pomNiz = new byte[0]; //pomocni niz koji pakuje sve podatke svih frejmova zajedno hronoloski

				for (int i = 0; i < pomBrojIzdvojenihFrejmova; i++)
				{
					frame = aviss.GetBitmap(i);
					// Rotate180FlipX is a top-to-bottom flip. BMP stores rows bottom-up, so after
					// this flip the saved pixel data starts with the frame's top row.
					frame.RotateFlip(RotateFlipType.Rotate180FlipX); //Rotiranje slike za konvertovanje u Raw slicicu pikad mora da se rotira slika

					//u slucaju da se AVI file i displej ne poklapaju po rezoluciji resajzovati AVI file i to u dve nove bitap mape
					Bitmap frameResize;
					MemoryStream ms = new MemoryStream();
					if (bResize == true)
					{
						//resajzuj frejm i sacuvaj ga u pomocni, privremeni bitmap
						frameResize = new Bitmap(iSirinaDispleja, iVisinaDispleja, PixelFormat.Format32bppArgb);
						Graphics g = Graphics.FromImage(frameResize);
						Rectangle r1 = new Rectangle(0, 0, frame.Width, frame.Height);
						Rectangle r2 = new Rectangle(0, 0, frameResize.Width, frameResize.Height);
						g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
						g.DrawImage(frame, r2,r1, GraphicsUnit.Pixel);
						//konvertuj pomocni Bitmap u Raw Memory Stream
						if (tipdispleja == TipDispleja.BW)
						{
							//konvertuj frame bitmapu u 1bpp
							ConvertToBpp convertMono = new ConvertToBpp();
							Bitmap resMono = convertMono.copyToBpp(frameResize, 1);
							ms = new MemoryStream();
							resMono.Save(ms, ImageFormat.Bmp);
						}
						if (tipdispleja == TipDispleja.Grayscale)
						{
							//konvertuj frame bitmapu u 8bpp
							ConvertToBpp convert8bpp = new ConvertToBpp();
							Bitmap resGray = convert8bpp.copyToBpp(frameResize, 8);
							ms = new MemoryStream();
							resGray.Save(ms, ImageFormat.Bmp);
						}
						if (tipdispleja == TipDispleja.RGB)
						{
							// Redrawing into a 24-bpp bitmap makes the saved BMP use three bytes
							// per pixel and no palette.
							Bitmap input = frameResize;
							Bitmap output = new Bitmap(input.Width, input.Height, PixelFormat.Format24bppRgb);
							using (Graphics b = Graphics.FromImage(output))
							{
								b.DrawImage(input, new Rectangle(0, 0, output.Width, output.Height));
							}
							ms = new MemoryStream();
							output.Save(ms, ImageFormat.Bmp);

						}
					}
					//u slucaju da se AVI file i displej isti po rezoluciji
					else
					{
						if (tipdispleja == TipDispleja.BW)
						{
							//konvertuj frame bitmapu u 1bpp
							ConvertToBpp convertMono = new ConvertToBpp();
							Bitmap resMono = convertMono.copyToBpp(frame, 1);
							ms = new MemoryStream();
							resMono.Save(ms, ImageFormat.Bmp);
						}
						if (tipdispleja == TipDispleja.Grayscale)
						{
							//konvertuj frame bitmapu u 8bpp
							ConvertToBpp convert8bpp = new ConvertToBpp();
							Bitmap resGray = convert8bpp.copyToBpp(frame, 8);
							ms = new MemoryStream();
							resGray.Save(ms, ImageFormat.Bmp);
						}
						if (tipdispleja == TipDispleja.RGB)
						{
							Bitmap input = frame;
							Bitmap output = new Bitmap(input.Width, input.Height, PixelFormat.Format24bppRgb);
							using (Graphics b = Graphics.FromImage(output))
							{
								b.DrawImage(input, new Rectangle(0, 0, output.Width, output.Height));
							}
							ms = new MemoryStream();
							output.Save(ms, ImageFormat.Bmp);

						}
					}


					// The bytes cut off are the BMP header and palette. The header is 54 bytes
					// (file header plus info header); a 1-bpp file adds a two-entry palette of 8
					// bytes (62), and an 8-bpp file adds a 256-entry palette of 1024 bytes (1078).
					// What remains are pixel rows padded to multiples of four bytes, e.g. 16 bytes
					// for a 128-pixel BW row.
					if (tipdispleja == TipDispleja.BW)
					{
						byte[] pomNizBytova = ms.ToArray();
						byte[] pomNiz2 = new byte[pomNizBytova.Length - 62];
						for (int o = 0; o < pomNiz2.Length; o++)
						{
							pomNiz2[o] = pomNizBytova[62 + o]; //odsisava se Bitmap Header
						}
						// Frames are appended in stream order, so a 128×64 BW clip of 10 frames
						// gives 10 × 1024 = 10240 bytes.
						pomNiz = DodajuBajtNiz(pomNiz, pomNiz2); //dodaj trenutan frejm memory streama na ostale
					}
					if (tipdispleja == TipDispleja.Grayscale)
					{
						byte[] pomNizBytova = ms.ToArray();
						byte[] pomNiz2 = new byte[pomNizBytova.Length - 1078];
						for (int o = 0; o < pomNiz2.Length; o++)
						{
							pomNiz2[o] = pomNizBytova[1078 + o]; //odsisava se Bitmap Header
						}
						pomNiz = DodajuBajtNiz(pomNiz, pomNiz2); //dodaj trenutan frejm memory streama na ostale
					}
					if (tipdispleja == TipDispleja.RGB)
					{
						byte[] pomNizBytova = ms.ToArray();
						// For 24 bpp only the 54-byte header is removed; a 128-pixel row takes 384
						// bytes.
						byte[] pomNiz2 = new byte[pomNizBytova.Length - 54];
						for (int o = 0; o < pomNiz2.Length; o++)
						{
							pomNiz2[o] = pomNizBytova[54 + o]; //odsisava se Bitmap Header
						}
						pomNiz = DodajuBajtNiz(pomNiz, pomNiz2); //dodaj trenutan frejm memory streama na ostale
					}
				}
				//Snimanje konvertovanog Raw podatka u fajl

				FileStream fs = new FileStream(sPom, FileMode.Create);
				// The whole converted clip is written to the .gif-named library file in one call.
				fs.Write(pomNiz, 0, pomNiz.Length);
				fs.Close();
				aviss.GetFrameClose();
				aviManager.Close();
				// The temporary uncompressed copy, if one was made, is removed only after the clip
				// is closed.
				if (System.IO.File.Exists(sPom + ".avi"))
				{
					System.IO.File.Delete(sPom + ".avi");
				}
				// sPom is set back to the bare name (run.gif) for comparison against library
				// names, which carry the three-character prefix.
				sPom = sFileName.Substring(indi + 1, sFileName.Length - 4 - indi - 1) + ".gif"; //Nazivfajla koji je spasen u  biblioteku gif falja

				// When no library file has the same name, the new file keeps its bare name and bOK
				// stays true.
				if (iTip == 0) //da li je kopijra u biblioteku animacija
				{
					if (fajloviAnimacije != null) //da li je biblioteka animacija prazna ili nije
					{
						for (int i = 0; i < fajloviAnimacije.Length; i++)
						{
							// On a clash, Yes deletes the old file and gives the new one the old
							// slot prefix i. No keeps both files and renames the new one with the
							// first free (j) suffix and the next iBrojAnimacija as its prefix.
							// Either way bOK becomes false and the list is reloaded.
							if (fajloviAnimacije[i].Name.Substring(3) == sPom) //proverava novi fajl sa fajlovima u biblioteci
							{
								DialogResult dr2;
                                dr2 = MessageBox.Show(new Form { TopMost = true }, sOverwriteAnimationinLibraryText, sOverwriteAnimationinLibraryCaption,MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if (dr2 == DialogResult.Yes)
								{
									//prepisi postojeci fajl
									System.IO.File.Delete(fajloviAnimacije[i].FullName);
									string oldFileName = i.ToString().PadLeft(3, '0');
									FileRename(sPutLib + sPom,sPutLib + oldFileName + sPom);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(sPutLib);
									fajloviAnimacije = d.GetFiles("*.gif");
									break;
								}
								else
								{
									int j = 2;
									for (; ProveraMedijasaDuplimImenom(fajloviAnimacije, sPom, j); j++)
									{
									};
									// E.g. run.gif with j = 2 becomes run(2).gif.
									string sPomm = sPom.Substring(0, sPom.LastIndexOf(".")) + "(" + j.ToString() + ")" + sPom.Substring(sPom.LastIndexOf("."));
									iBrojAnimacija++;
									string oldFileName = iBrojAnimacija.ToString().PadLeft(3, '0');
									
									FileRename(sPutLib + sPom,sPutLib + oldFileName + sPomm);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(sPutLib);
									fajloviAnimacije = d.GetFiles("*.gif");
									break;
								}
							}
						}
					}
				}
				// Same clash handling for wipes, against fajloviPrelazi and iBrojPrelaza.
				if (iTip == 1) //da li je kopijra u biblioteku prelaza
				{
					if (fajloviPrelazi != null) //da li je biblioteka prelaza prazna ili nije
					{
						for (int i = 0; i < fajloviPrelazi.Length; i++)
						{
							if (fajloviPrelazi[i].Name.Substring(3) == sPom) //proverava novi fajl sa fajlovima u biblioteci
							{
								DialogResult dr2;
                                dr2 = MessageBox.Show(new Form { TopMost = true }, sOverwriteWipeinLibraryText, sOverwriteWipeinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if (dr2 == DialogResult.Yes)
								{
									//prepisi postojeci fajl
									System.IO.File.Delete(fajloviPrelazi[i].FullName);
									string oldFileName = i.ToString().PadLeft(3, '0');
									FileRename(sPutLib + sPom, sPutLib + oldFileName + sPom);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(sPutLib);
									fajloviPrelazi = d.GetFiles("*.gif");
									break;
								}
								else
								{
									int j = 2;
									for (; ProveraMedijasaDuplimImenom(fajloviPrelazi, sPom, j); j++)
									{
									};
									string sPomm = sPom.Substring(0, sPom.LastIndexOf(".")) + "(" + j.ToString() + ")" + sPom.Substring(sPom.LastIndexOf("."));
									iBrojPrelaza++;
									string oldFileName = iBrojPrelaza.ToString().PadLeft(3, '0');
									FileRename(sPutLib + sPom, sPutLib + oldFileName + sPomm);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(sPutLib);
									fajloviPrelazi = d.GetFiles("*.gif");
									break;
								}
							}
						}
					}
				}
			}
			}
			// True when a clip was stored without a name clash. False after a read error, a
			// declined conversion, or a resolved clash.
			return bOK;
		}

        /// <summary>
        /// Writes library animation or wipe number indeks to an animated GIF. It uses the same
        /// temporary switch to white with no cross as the AVI export, then restores the item's
        /// colour and shape.
        /// </summary>
        private bool NekompresovaniFormatuGif(string sFileName, int indeks, int iTip)
		{
			bool bOK = true; 
			if (iTip == 0)
			{
				ListaAnimacijaIF[indeks].bRed = 255;
				ListaAnimacijaIF[indeks].bGreen = 255;
				ListaAnimacijaIF[indeks].bBlue = 255;
				ListaAnimacijaIF[indeks].bOblikKrsta = false;
				AnimatedGifEncoder e = new AnimatedGifEncoder();
				// Start opens the output file; Finish must follow the last AddFrame to complete
				// the file and close it.
				e.Start(sFileName);
				// 33 ms between frames, close to 30 frames per second.
				e.SetDelay(33);
				//-1:no repeat,0:always repeat
				e.SetRepeat(0);
				for (int i = 1; i < ListaAnimacijaIF[indeks].iBrojFrejmova; i++)
				{
					e.AddFrame(ListaAnimacijaIF[indeks].IzdvojFrejm(i));
				}
				e.Finish();
				//vrati tekuce boje
				ListaAnimacijaIF[indeks].bRed = BojaPiksela.R;
				ListaAnimacijaIF[indeks].bGreen = BojaPiksela.G;
				ListaAnimacijaIF[indeks].bBlue = BojaPiksela.B;
				ListaAnimacijaIF[indeks].bOblikKrsta = bKrst;
			}
			if (iTip == 1)
			{
				//privremeno sve postavi na belo za potrebe snimanja backup-a
				ListaPrelazaIF[indeks].bRed = 255;
				ListaPrelazaIF[indeks].bGreen = 255;
				ListaPrelazaIF[indeks].bBlue = 255;
				ListaPrelazaIF[indeks].bOblikKrsta = false;
				AnimatedGifEncoder e = new AnimatedGifEncoder();
				e.Start(sFileName);
				e.SetDelay(33);
				//-1:no repeat,0:always repeat
				e.SetRepeat(0);
				for (int i = 1; i < ListaPrelazaIF[indeks].iBrojFrejmova; i++)
				{
					e.AddFrame(ListaPrelazaIF[indeks].IzdvojFrejm(i));
				}
				e.Finish();
				//vrati tekuce boje
				ListaPrelazaIF[indeks].bRed = BojaPiksela.R;
				ListaPrelazaIF[indeks].bGreen = BojaPiksela.G;
				ListaPrelazaIF[indeks].bBlue = BojaPiksela.B;
				ListaPrelazaIF[indeks].bOblikKrsta = bKrst;
			}
			// bOK is never cleared, so the result is always true; encoder and file errors come out
			// as exceptions.
			return bOK;
		}

		/// <summary>
		/// Imports a GIF into the animation library (iTip 0) or the wipe library (iTip 1).
		/// ConverttoRawData or ResizeConverttoRawData converts it into a file of the same name in
		/// the library folder.
		/// </summary>
		public bool GifuNekompresovaniFormat(string sFileName, int iTip)
		{
			bool bOK = true;
			bool bResize = false; //ovim se resava pitanje resajza frejmova aviju avtomatski, tipa da li da se automatski resizuje i da se ne pita ili da se pita da li zelis.
			bool bAutoResize = false;
			// The image is opened only to read its size. It is disposed before the file is
			// reopened as a stream below.
			System.Drawing.Image image = System.Drawing.Image.FromFile(sFileName);

			// Same rule as for AVI clips: any size mismatch means resizing, and only a different
			// aspect ratio makes the user confirm.
			if (image.Width != iSirinaDispleja || image.Height != iVisinaDispleja)
			{
				bResize = true; //obavesni meni da pravi razliku u rezoluciji
				double dAviWidth = Convert.ToDouble(image.Width);
				double dAviHeight = Convert.ToDouble(image.Height);
				double dDispWidth = Convert.ToDouble(iSirinaDispleja);
				double dDispHeight = Convert.ToDouble(iVisinaDispleja);

				if (((dAviWidth / dAviHeight) == (dDispWidth / dDispHeight)))
				{
					bAutoResize = true; //ukljuci automatski resize - bez provere od strane korisnika
				}
			}
            DialogResult dr;
            if (bResize == true && bAutoResize == false)
            {
                Form frmOwner = new Form();
                frmOwner.TopMost = true;
                dr = MessageBox.Show(frmOwner, sAviFileResolutionNotProportional + " " + sWidth + ": " + image.Width.ToString() + " " + sHeight + ": " + image.Height.ToString() + "\n" + sDoYouWantToConvertThisFile + sWidth + ": " + iSirinaDispleja.ToString() + " " + sHeight + ": " + iVisinaDispleja.ToString(), sConvertThisFile, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dr == DialogResult.Yes)
				{
					bOK = true;
				}

				else
				{
					// Declining skips the conversion, and the method returns false.
					bOK = false;
				}
			}
			image.Dispose();

			string spogif = "";
			if (iTip == 0) spogif = sPutanja + "\\Animations\\";
			if (iTip == 1) spogif = sPutanja + "\\Wipes\\";
			int iIndi = sFileName.LastIndexOf("\\");
			// Unlike the AVI import, the full source name with its extension is kept, so
			// C:\x\walk.gif is stored as walk.gif in the library folder.
			string sPomif = sFileName.Substring(iIndi + 1);
			sPomif = spogif + sPomif;
			if (bOK == true)
			{
				// Both converters get the display size. The resize variant is used whenever the
				// size differs, whether scaling was automatic or confirmed.
				if (bResize == true)
				{
					FileStream infs = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
					FileStream outfs = new FileStream(sPomif, FileMode.Create);
					ResizeConverttoRawData(infs, outfs, iSirinaDispleja, iVisinaDispleja);
					infs.Close();
					outfs.Close();
				}
				else
				{
					FileStream infs = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
					FileStream outfs = new FileStream(sPomif, FileMode.Create);
					ConverttoRawData(infs, outfs, iSirinaDispleja, iVisinaDispleja);
					infs.Close();
					outfs.Close();
				}

				// The bare name is compared with library names after their three-character prefix.
				// Clashes get the same overwrite or (j)-suffix handling as AVI imports, and either
				// outcome sets bOK to false.
				sPomif = sFileName.Substring(iIndi + 1);
                if (iTip == 0 && fajloviAnimacije != null) //da li je kopijra u biblioteku animacija
				{
					if (fajloviAnimacije != null) //da li je biblioteka animacija prazna ili nije
					{
						for (int i = 0; i < fajloviAnimacije.Length; i++)
						{
							if (fajloviAnimacije[i].Name.Substring(3) == sPomif) //proverava novi fajl sa fajlovima u biblioteci
							{
                                dr = MessageBox.Show(new Form { TopMost = true }, sOverwriteAnimationinLibraryText, sOverwriteAnimationinLibraryCaption,MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if (dr == DialogResult.Yes)
								{
									//prepisi postojeci fajl
									File.Delete(fajloviAnimacije[i].FullName);
									string sOldFileName = i.ToString().PadLeft(3, '0');
									FileRename(spogif + sPomif, spogif + sOldFileName + sPomif);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(spogif);
									fajloviAnimacije = d.GetFiles("*.gif");
									break;
								}
								else
								{
									int j = 2;
									for (; ProveraMedijasaDuplimImenom(fajloviAnimacije, sPomif, j); j++)
									{
									};
									string sPomm = sPomif.Substring(0, sPomif.LastIndexOf(".")) + "(" + j.ToString() + ")" + sPomif.Substring(sPomif.LastIndexOf("."));
									iBrojAnimacija++;
									string oldFileName = iBrojAnimacija.ToString().PadLeft(3, '0');
									FileRename(spogif + sPomif, spogif + oldFileName + sPomm);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(spogif);
									fajloviAnimacije = d.GetFiles("*.gif");
									break;
								}
							}
						}
					}
				}
				if (iTip == 1 && fajloviPrelazi != null) //da li je kopijra u biblioteku prelaza
				{
					if (fajloviPrelazi != null) //da li je biblioteka prelaza prazna ili nije
					{
						for (int i = 0; i < fajloviPrelazi.Length; i++)
						{
							if (fajloviPrelazi[i].Name.Substring(3) == sPomif) //proverava novi fajl sa fajlovima u biblioteci
							{
                                dr = MessageBox.Show(new Form { TopMost = true }, sOverwriteWipeinLibraryText, sOverwriteWipeinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if (dr == DialogResult.Yes)
								{
									//prepisi postojeci fajl
									File.Delete(fajloviPrelazi[i].FullName);
									string oldFileName = i.ToString().PadLeft(3, '0');
									FileRename(spogif + sPomif, spogif + oldFileName + sPomif);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(spogif);
									fajloviPrelazi = d.GetFiles("*.gif");
									break;
								}
								else
								{
									int j = 2;
									for (; ProveraMedijasaDuplimImenom(fajloviPrelazi, sPomif, j); j++)
									{
									};
									string sPomm = sPomif.Substring(0, sPomif.LastIndexOf(".")) + "(" + j.ToString() + ")" + sPomif.Substring(sPomif.LastIndexOf("."));
									iBrojPrelaza++;
									string oldFileName = iBrojPrelaza.ToString().PadLeft(3, '0');
									FileRename(spogif + sPomif, spogif + oldFileName + sPomm);
									bOK = false;
									DirectoryInfo d = new DirectoryInfo(spogif);
									fajloviPrelazi = d.GetFiles("*.gif");
									break;
								}
							}
						}
					}
				}
			}

			// False after a declined conversion or a resolved name clash; true when the file was
			// stored under its bare name.
			return bOK;
		}

        /// <summary>
        /// Obezbedjuje povlacenje prvog objkta u seriji, ali obeljezenog povlacenjem
        /// misa.
        /// </summary>
        private void sil_DragDrop(object sender, DragEventArgs e)
        {
            // The drop may land on the item's picture or label as well as on the item itself.
            LibraryObjekat pLOSender = sender as LibraryObjekat ?? (LibraryObjekat)((Control)sender).Parent;
            // Drops on items of type Prelaz are handled only when their IndeksMedija is 0 or more.
            // The dragged list must be placed under exactly this format string by the drag source,
            // or nothing happens.
            if (pLOSender.TipElementa != "Prelaz" | (pLOSender.TipElementa == "Prelaz" & pLOSender.IndeksMedija >= 0))
                if (e.Data.GetDataPresent("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)"))
                {
                    //
                    // Setuj currenta na pre-last stanje
                    //

                    if (!this.DisplejObjekatPostojiuCopyBaferu(pLOSender))
                    {
                        // The target's highlight is cleared unless the item is in the copy buffer,
                        // whose marking must stay visible.
                        pLOSender.Labela.BackColor = Color.White;
                        pLOSender.Labela.ForeColor = Color.Black;
                        pLOSender.Invalidate();
                    }

                    // The item last entered during the drag is cleared the same way when it is not
                    // the drop target.
                    if (this.LOPredhodniDragEnter != null && this.LOPredhodniDragEnter != pLOSender)
                        if (!this.DisplejObjekatPostojiuCopyBaferu(LOPredhodniDragEnter))
                        {
                            this.LOPredhodniDragEnter.Labela.BackColor = Color.White;
                            this.LOPredhodniDragEnter.Labela.ForeColor = Color.Black;
                            this.LOPredhodniDragEnter.Invalidate();
                        }

                    //
                    // Ako je cilj objekat tipa Prelaz, ugradjeni prelazi
                    // se izbacuju iz grupe obelezenih objekata.
                    //
                    LibraryObjekat pLODD;
                    // Passing false asks for the list without any format conversion.
                    System.Collections.Generic.List<LibraryObjekat> COLODD = (System.Collections.Generic.List<LibraryObjekat>)     e.Data.GetData("System.Collections.Generic.List(Of DisplayStudio2011.LibraryObjekat)", false);

                    // When the target is a wipe, dragged items with IndeksUgradjenogPrelaza >= 0
                    // are unmarked and dropped from the list. The i-- after Remove keeps the next
                    // item from being skipped: in [A, B, C] with B removed at i = 1, C is checked
                    // next, again at i = 1.
                    if (pLOSender.TipElementa == "Prelaz")
                        for (int i = 0; i < COLODD.Count; i++)
                            if (COLODD[i].IndeksUgradjenogPrelaza >= 0)
                            {
                                COLODD[i].Labela.BackColor = Color.White;
                                COLODD[i].Labela.ForeColor = Color.Black;
                                COLODD[i].Invalidate();
                                COLODD.Remove(COLODD[i]);
                                i--;
                            }

                    //
                    // Ubaci sve elemente iz COLODD grupe obelezenih objekata
                    // na mesto pre objekta LOTarget.
                    //
                    LibraryObjekat pLOTarget = pLOSender;
                    // Dropping onto POLibrary moves nothing.
                    if ((pLOTarget != POLibrary))
                    {
                        int iIndeksTarget = flpLibrary.Controls.IndexOf(pLOTarget);

                        for (int i = 0; i < COLODD.Count; i++)
                        {
                            pLODD = COLODD[i];
                            sourceindex = flpLibrary.Controls.IndexOf(pLODD);
                            // Removing an item that sits before the target shifts the target down
                            // by one, so the index is lowered first. With the target at 5 and an
                            // item at 2, the item is set to 4 and ends just before the target,
                            // which is now at 5. Several dragged items keep their order.
                            if (sourceindex < iIndeksTarget) iIndeksTarget--;
                            flpLibrary.Controls.SetChildIndex(pLODD, iIndeksTarget);
                        }

                        // The strip holds images first, then animations, the built-in wipes, user
                        // wipes, texts and fonts, which is why later sections add those counts as
                        // offsets. Files are renamed so that each prefix equals the item's new
                        // position.
                        if (pLOSender.TipElementa == "Slika")
                        {
                            //
                            // Reorder Elements in  Directory Images
                            //
                            for (int i = 0; i < this.iBrojSlika; i++)
                            {
                                // For each strip position i, the loop finds the file k whose name,
                                // without prefix and extension, equals the item's MediaFile; k is
                                // treated as its old position.
                                LibraryObjekat pLOSlikaSource = (LibraryObjekat)this.flpLibrary.Controls[i];
                                for (int k = 0; k < this.iBrojSlika; k++)
                                {
                                    string sSourceSlika = this.fajloviSlike[k].Name.Substring(3);
                                    sSourceSlika = sSourceSlika.Substring(0, sSourceSlika.LastIndexOf("."));
                                    if (sSourceSlika == pLOSlikaSource.MediaFile)
                                    {
                                        // Items already in place are left alone. E.g. A, B, C
                                        // reordered to C, A, B: C (k 2) becomes 000C.bmp, A (k 0)
                                        // becomes 001A.bmp and B (k 1) becomes 002B.bmp.
                                        if (i == k) break;
                                        pLOSlikaSource.IndeksMedija = i;
                                        FileRename(this.fajloviSlike[k].FullName, this.sPutanja + @"\Images\" + i.ToString().PadLeft(3, '0') + pLOSlikaSource.MediaFile + ".bmp");
                                        // Each tab page's first control is the flow panel of its
                                        // DisplejObjekat items. Both image and text items whose
                                        // MediaFile names this image get the new index.
                                        for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
                                        {
                                            FlowLayoutPanel pFLPPojedinacno = (FlowLayoutPanel)this.tabControlTimeline.TabPages[j].Controls[0];
                                            for (int l = 0; l < pFLPPojedinacno.Controls.Count; l++)
                                            {
                                                DisplejObjekat pDODestination = (DisplejObjekat)pFLPPojedinacno.Controls[l];
                                                //
                                                // Setuj sve reference u slajdovima na nove indekse
                                                //
                                                if (pDODestination.TipElementa == "Slika")
                                                    if (sSourceSlika == pDODestination.MediaFile)
                                                        pDODestination.IndeksMedija = i;

                                                if (pDODestination.TipElementa == "Tekst")
                                                    if (sSourceSlika == pDODestination.MediaFile)
                                                        pDODestination.IndeksMedija = i;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                            // fajloviSlike keeps the old names during the loop, so it is reloaded
                            // only after every rename. KonvertujSlike then runs on the new list.
                            DirectoryInfo pDIImages = new DirectoryInfo(this.sPutanja + @"\Images\");
                            this.fajloviSlike = pDIImages.GetFiles("*.bmp");
                            this.KonvertujSlike();
                        }

                        if (pLOSender.TipElementa == "Animacija")
                        {
                            //
                            // Reorder Elements in Directory Animations
                            //
                            for (int i = 0; i < this.iBrojAnimacija; i++)
                            {
                                // Animations start after the iBrojSlika images in the strip.
                                LibraryObjekat pLOAnimacijaSource = (LibraryObjekat)this.flpLibrary.Controls[this.iBrojSlika + i];
                                for (int k = 0; k < this.iBrojAnimacija; k++)
                                {
                                    string sSourceAnimacija = this.fajloviAnimacije[k].Name.Substring(3);
                                    sSourceAnimacija = sSourceAnimacija.Substring(0, sSourceAnimacija.LastIndexOf("."));
                                    if (sSourceAnimacija == pLOAnimacijaSource.MediaFile)
                                    {
                                        if (i == k) break;
                                        pLOAnimacijaSource.IndeksMedija = i;
                                        FileRename(this.fajloviAnimacije[k].FullName, this.sPutanja + @"\Animations\" + i.ToString().PadLeft(3, '0') + pLOAnimacijaSource.MediaFile + ".gif");
                                        for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
                                        {
                                            FlowLayoutPanel pFLPPojedinacno = (FlowLayoutPanel)this.tabControlTimeline.TabPages[j].Controls[0];
                                            for (int l = 0; l < pFLPPojedinacno.Controls.Count; l++)
                                            {
                                                DisplejObjekat pDODestination = (DisplejObjekat)pFLPPojedinacno.Controls[l];
                                                //
                                                // Setuj sve reference u slajdovima na nove indekse
                                                //
                                                if (pDODestination.TipElementa == "Animacija")
                                                    if (sSourceAnimacija == pDODestination.MediaFile)
                                                        pDODestination.IndeksMedija = i;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                            DirectoryInfo pDIAnimations = new DirectoryInfo(this.sPutanja + @"\Animations\");
                            this.fajloviAnimacije = pDIAnimations.GetFiles("*.gif");
                            this.KonvertujAnimacije();
                        }

                        if (pLOSender.TipElementa == "Prelaz")
                        {
                            //
                            // Reorder Elements in Directory Wipes
                            //
                            for (int i = 0; i < this.iBrojPrelaza; i++)
                            {
                                // User wipes follow the images, the animations and the
                                // iBrojUgradjenihPrelaza built-in wipes; the built-in ones are not
                                // renamed here.
                                LibraryObjekat pLOPrelazSource = (LibraryObjekat)this.flpLibrary.Controls[this.iBrojSlika + this.iBrojAnimacija + this.iBrojUgradjenihPrelaza + i];
                                for (int k = 0; k < this.iBrojPrelaza; k++)
                                {
                                    string sSourcePrelaz = this.fajloviPrelazi[k].Name.Substring(3);
                                    sSourcePrelaz = sSourcePrelaz.Substring(0, sSourcePrelaz.LastIndexOf("."));
                                    if (sSourcePrelaz == pLOPrelazSource.MediaFile)
                                    {
                                        if (i == k) break;
                                        pLOPrelazSource.IndeksMedija = i;
                                        FileRename(this.fajloviPrelazi[k].FullName, this.sPutanja + @"\Wipes\" + i.ToString().PadLeft(3, '0') + pLOPrelazSource.MediaFile + ".gif");
                                        for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
                                        {
                                            FlowLayoutPanel pFLPPojedinacno = (FlowLayoutPanel)this.tabControlTimeline.TabPages[j].Controls[0];
                                            for (int l = 0; l < pFLPPojedinacno.Controls.Count; l++)
                                            {
                                                DisplejObjekat pDODestination = (DisplejObjekat)pFLPPojedinacno.Controls[l];
                                                //
                                                // Setuj sve reference u slajdovima na nove indekse
                                                //
                                                if (pDODestination.TipElementa == "Prelaz")
                                                    if (sSourcePrelaz == pDODestination.MediaFile)
                                                        pDODestination.IndeksMedija = i;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                            DirectoryInfo pDIWipes = new DirectoryInfo(this.sPutanja + @"\Wipes\");
                            this.fajloviPrelazi = pDIWipes.GetFiles("*.gif");
                            this.KonvertujPrelaze();
                        }

                        if (pLOSender.TipElementa == "Font")
                        {
                            //
                            // Reorder Elements in Directory Fonts
                            //
                            for (int i = 0; i < this.iBrojFontova; i++)
                            {
                                // Fonts sit after every other section, texts included.
                                LibraryObjekat pLOFontSource = (LibraryObjekat)this.flpLibrary.Controls[iBrojSlika + iBrojAnimacija + iBrojUgradjenihPrelaza + iBrojPrelaza + iBrojTekstova + i];
                                for (int k = 0; k < this.iBrojFontova; k++)
                                {
                                    // Fonts are matched by their full file name, prefix included.
                                    // They are renamed by replacing the first three characters, so
                                    // 002big.dnt moved to position 0 becomes 000big.dnt.
                                    if (this.fajloviFontovi[k].Name == pLOFontSource.FontFile)
                                    {
                                        if (i == k) break;
                                        string FileName = i.ToString().PadLeft(3, '0') + pLOFontSource.FontFile.Substring(3);
                                        FileRename(this.fajloviFontovi[k].FullName, this.sPutanjaFontovi + FileName);
                                        pLOFontSource.FontFile = FileName;

                                        // Each timeline item that still points to the old font file
                                        // name is given the new name.
                                        for (int j = 0; j < tabControlTimeline.TabPages.Count; j++)
                                        {
                                            FlowLayoutPanel pFLPPojedinacno = (FlowLayoutPanel)this.tabControlTimeline.TabPages[j].Controls[0];
                                            for (int l = 0; l < pFLPPojedinacno.Controls.Count; l++)
                                            {
                                                DisplejObjekat DODestination = (DisplejObjekat)pFLPPojedinacno.Controls[l];
                                                if (this.fajloviFontovi[k].Name == DODestination.FontFile)
                                                    DODestination.FontFile = FileName;
                                            }
                                        }

                                        break;
                                    }
                                }
                            }
                            // The font list is reloaded from sPutanjaFontovi after the renames;
                            // unlike the other sections, no conversion call follows.
                            DirectoryInfo directoryinfo = new DirectoryInfo(sPutanjaFontovi);
                            fajloviFontovi = directoryinfo.GetFiles("*.dnt");
                        }
                    }
                }
        }
    }
}
