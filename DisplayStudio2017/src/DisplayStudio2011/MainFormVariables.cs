/*
 * Declares MainForm's per-instance settings, most of them seeded from the static defaults in
 * GlobalnePostavke by field initializers that run when a form is constructed. Value-type and
 * string fields become independent copies at that moment, while bBanker keeps pointing at the
 * shared static array. The static sPutanja, the folder of the running assembly, is set before any
 * instance exists, so it can serve as the starting working folder.
 */
using System;
using System.Windows.Forms;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {

        public static string sPutanja = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// tipf - tip fajla
        /// 1 - Ucitani Font
        /// 2 - Sacuvani font
        /// </summary>
        public int iTipFont = 0;
        public string Font;

        // Adresa za greske.
        public int iAdresaGreske { get; set; }

        // Boja Piksela displeja
        public BojaPiksela BojaPiksela = new BojaPiksela();

        // Memorijska mapa
        public bool bMemoryMap = false;
        public MemoryMap memorymap = null;
        /// <summary>
        /// Not read from GlobalnePostavke: the form holds its own unsigned value 1048576, which is
        /// 1024 × 1024.
        /// </summary>
        public UInt32 iMemSize = 1048576;
        public int iBrojDisplejeva = GlobalnePostavke.iBrojDisplejeva;
        public int iBanks = GlobalnePostavke.iBanks;
        public int iBanks2 = GlobalnePostavke.iBanks2;
        public int iBanking = GlobalnePostavke.iBanking;
        public int iBanking2 = GlobalnePostavke.iBanking2;



        //Velicina wait memorije
        public int iWaitMemSize = GlobalnePostavke.iWaitMemSize;
        public int iUsedMemorySize = GlobalnePostavke.iUsedMemorySize;

        public int iCommentsSize = GlobalnePostavke.iCommentsSize;
        public int iSerialNumberSize = GlobalnePostavke.iSerialNumberSize;
        public int iSerialNumberFrom = 0;
        public int iSerialNumberTo = 0;

        public int iSirinaSegmenta = GlobalnePostavke.iSirinaSegmenta;
        public int iVisinaSegmenta = GlobalnePostavke.iVisinaSegmenta;
        public double dOdnosRazmakRazdvajac = GlobalnePostavke.dOdnosRazmakRazdvajac;
        public bool bSegmentacijaDispleja = GlobalnePostavke.bSegmentacijaDispleja;

        /// <summary>
        /// This is the same array object as GlobalnePostavke.bBanker, not a copy.
        /// </summary>
        public byte[] bBanker = GlobalnePostavke.bBanker;

        public int iOrderSirina = GlobalnePostavke.iOrderSirina;
        public string sOrderSirina = GlobalnePostavke.sOrderSirina;
        public int iOrderVisina = GlobalnePostavke.iOrderVisina;
        public string sOrderVisina = GlobalnePostavke.sOrderVisina;
        public int iHighCodeType = GlobalnePostavke.iHighCodeType;
        public int iLatchType = GlobalnePostavke.iLatchType;
        public string sLatchType = GlobalnePostavke.sLatchType;
        public int DLatchCustomType = GlobalnePostavke.DLatchCustomType;
        public int iInputClockPolarity = GlobalnePostavke.iInputClockPolarity;
        public string sInputClockPolaritySimple = GlobalnePostavke.sInputClockPolaritySimple;
        public string sPolarityType = GlobalnePostavke.sPolarityType;
        public int iOutputClockPolarity = GlobalnePostavke.iOutputClockPolarity;
        public int iInputLatchPolarity = GlobalnePostavke.iInputLatchPolarity;

        /// <summary>
        /// Starts equal to sPutanja but is a separate field, so assigning a new folder here leaves
        /// sPutanja unchanged.
        /// </summary>
        public string sWorkingFolder = sPutanja;

    }
}
