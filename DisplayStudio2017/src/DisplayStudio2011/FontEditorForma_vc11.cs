/*
 * Holds the state of a font editor form that shows two editing panes side by side, with a parallel
 * set of fields for the second pane (names ending in 2) so each pane keeps its own font, character
 * index, size, pixel grid, tool and shift offsets. It also imports Win32 functions for reading key
 * state, reading values from INI-style profile files, and copying bitmaps between GDI device
 * contexts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace DisplayStudio2011
{
    public partial class FontEditorForma : Form
    {

        public const ushort keyDownBit = 0x80;
        /// <summary>
        /// GetKeyState reports a virtual key's state as of the message being processed, not the
        /// live hardware state.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern ushort GetKeyState(short nVirtKey);

        
        /// <summary>
        /// Public and never assigned here, so it stays null until code outside this class sets it.
        /// </summary>
        public MainForm mainform;
        string sLanguage="en";

        #region SetFontNames
        private Font fontTrenutni;

        /// <summary>
        /// Index and position start at zero; the fields that follow are this pane's font size in
        /// pixels, and the block below repeats them for the second pane.
        /// </summary>
        private int iRedniBrKar = 0;
        private int iTrenutnaPozKar = 0;
        private int iSirinaFonta;
        private int iVisinaFonta;

        private int iRedniBrKar2 = 0;
        private int iTrenutnaPozKar2 = 0;
        private int iSirinaFonta2;
        private int iVisinaFonta2;

        /// <summary>
        /// Binds the Unicode export GetPrivateProfileStringW by exact name; nSize counts
        /// characters, not bytes.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        static extern int GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            string lpReturnString,
            int nSize,  // receive buffer size (in TCHARs)
            string lpFilename);

        /// <summary>
        /// BitBlt copies a pixel block between device contexts; a context made by
        /// CreateCompatibleDC must later be freed with DeleteDC, and objects swapped in with
        /// SelectObject are restored before the context is deleted.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest,
           int nWidth, int nHeight, IntPtr hObjSource,
           int nXSrc, int nYSrc, TernaryRasterOperations dwRop);

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);


        /// <summary>
        /// Stream and byte buffers for the first pane; the next block holds the second pane's own
        /// set.
        /// </summary>
        System.IO.MemoryStream ms;
        byte[] buff;
        byte[] bData;

        System.IO.MemoryStream ms2;
        byte[] buff2;
        byte[] bData2;

        #endregion // SetFontNames

        #region FontEditor 

        int iRbrFonta = 0;
        int iRbrFonta2 = 0;
        #endregion //FontEditor

        #region DisplayPikseli_Fieldovi
        /// <summary>
        /// Pixel grid for the first pane, indexed in two dimensions.
        /// </summary>
        DisplayPixel[,] displaypixel;
        System.Collections.Generic.List<DisplayObject> displayobjects;
        DisplayObject displayobject;
        #endregion // DisplayPikseli_Fieldovi

        DisplayPixel[,] displaypixel2;
        System.Collections.Generic.List<DisplayObject> displayobjects2;
        DisplayObject displayobject2;

        byte[] rgbValues;
        byte[] rgbValues2;

        Graphics grafika;
        Graphics grafika2;

        Cursor cursorSlika;

        /// <summary>
        /// Current and previous layer counters for each pane, all starting at zero.
        /// </summary>
        int Sloj = 0;
        int SlojPred = 0;
        int Sloj2 = 0;
        int SlojPred2 = 0;

        /// <summary>
        /// Both panes start with the same default tool.
        /// </summary>
        IzborAlata alatka = IzborAlata.Cetkica;
        Point koordinata;
        int iXPomeranje = 0;
        int iYPomeranje = 0;
        int iXPomeranjeStari = 0;
        int iYPomeranjeStari = 0;
        int iXPomeranjeNovi = 0;
        int iYPomeranjeNovi = 0;

        IzborAlata alatka2 = IzborAlata.Cetkica;
        Point koordinata2;
        int iXPomeranje2 = 0;
        int iYPomeranje2 = 0;
        int iXPomeranjeStari2 = 0;
        int iYPomeranjeStari2 = 0;
        int iXPomeranjeNovi2 = 0;
        int iYPomeranjeNovi2 = 0;

        int codePage = 0;

        int iVisinaTeksta = 0;
        int iVisinaTeksta2 = 0;

        bool bDimenzijePromena;
        bool bDimenzijePromena2;       

        
        int iVertikalaTrenutno;
        int iHorizontalaTrenutno;

        int iVertikalaTrenutno2;
        int iHorizontalaTrenutno2;

        int iWindowsVisinaFonta;
        int iWindowsSirinaFonta;

        int iWindowsVisinaFonta2;
        int iWindowsSirinaFonta2;

        int iSirinaFLPKarakteriPodesavanja;
        int iVisinaFLPKarakteriPodesavanja;

        int iSirinaFLPKarakteriPodesavanja2;
        int iVisinaFLPKarakteriPodesavanja2;

        public int iOdabraniFontEnkoding = 0;

        bool bPomeranjeSvihKarakteraFonta = false;
        bool bPomeranjeSvihKarakteraFonta2 = false;

        FontKarakter fkPoslednji = null;
        FontKarakter fkPoslednji2 = null;
        /// <summary>
        /// Starts at -1, below any zero-based character index.
        /// </summary>
        int iRbrKarakteraCopy = -1;
        int iRbrKarakteraCopy2 = -1;

        /// <summary>
        /// Width and position of the widest character, tracked separately per pane.
        /// </summary>
        int iSirinaNajsiregKaraktera = 0;
        int iPozicijaNajsiregKaraktera = 0;
        int iSirinaNajsiregKaraktera2 = 0;
        int iPozicijaNajsiregKaraktera2 = 0;
        public bool bPromenaFonta = false;

        /// <summary>
        /// Last selected index of each font combo box, starting at the first entry.
        /// </summary>
        int iPoslednjiIndeksCmbFont = 0;
        int iPoslednjiIndeksCmbFont2 = 0;
}
}
