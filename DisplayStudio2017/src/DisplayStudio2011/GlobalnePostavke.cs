/*
 * Holds application-wide default settings as static fields: display and segment geometry, memory
 * and banking sizes, scan order, latch and clock polarity choices, and text options. MainForm
 * copies most of them into its own instance fields when a form is constructed. A change made here
 * afterwards therefore reaches only forms created later, apart from the contents of the shared
 * bBanker array.
 */
namespace DisplayStudio2017
{
    class GlobalnePostavke
    {
        public static bool bDebug = false;


        public static string satipkomprimcije = "none";
        public static int kompresija = 1;
        public static int primenakompresiju = 2;



        // Boja Piksela displeja
        public static BojaPiksela BojaPiksela;

        /// <summary>
        /// Kept as int here, while MainForm declares its own unsigned iMemSize with the same
        /// literal 1048576 (1024 × 1024) instead of reading this one.
        /// </summary>
        public static int iMemSize = 1048576;
        public static int iBrojDisplejeva = 1;
        public static int iBanks = 1;
        public static int iBanks2 = 2;
        public static int iBanking = 1;
        public static int iBanking2 = 2;
        public static int iSirinaDispleja = 128;
        public static int iVisinaDispleja = 40;        
        public static int iSirinaSegmenta = 5;
        public static int iVisinaSegmenta = 7;
        public static double dOdnosRazmakRazdvajac = 1.0;
        public static bool bSegmentacijaDispleja = false;
        /// <summary>
        /// A single 2000-byte buffer; MainForm instances receive a reference to this same array,
        /// not a copy, so a byte written through either name is seen by every holder.
        /// </summary>
        public static byte[] bBanker = new byte[2000];
        public static int iOrderSirina = 3;
        public static string sOrderSirina = "Low->High";
        public static int iOrderVisina = 5;
        public static string sOrderVisina = "Low->High";
        public static int iHighCodeType = 1;
        public static int iLatchType = 2;
        public static string sLatchType = "Timer";
        public static int DLatchCustomType = 0;
        public static int iInputClockPolarity = 1;
        public static string sInputClockPolaritySimple = "Positive Shift 2 Keep";
        public static string sPolarityType = "Positive";
        public static int iOutputClockPolarity = 1;
        public static int iInputLatchPolarity = 1;

        // Default wait memory size
        public static int iWaitMemSize = 1;
        public static int iUsedMemorySize = 9;
        public static int iCommentsSize = 500;
        public static int iSerialNumberSize = 100;


        public static bool bNovi = false;
        public static bool bKrst = false;

        public static bool AllCapital = false;
        public static bool NoDescenders = false;
    }
}
