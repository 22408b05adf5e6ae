#undef _DEBUG
#undef _DEBUG_RLTOPT

using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Drawing;
using Microsoft.Win32;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using ExpEval;
using AviFile;
using Excel = Microsoft.Office.Interop.Excel;
using JockerSoft.Media;
using System.Reflection;
using DisplayStudio2011;

namespace DisplayStudio2011
{
	#region Class Structures

    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Variables

        //Version<DisplayStudio version="1.35.0.0">
        string sDisplayStudioVersion = "Display Studio 2011";

		//--Važne varijable
		//-----------------
		//Var<IDisplayConfigured name="iSignCFG" type="int">
		internal int iSignCFG = -1;
		//Var<IDisplayTypeConfigured name="sDisplayTypeCFG" type="string">
		internal string sDisplayTypeCFG;

		//Var<TickFrequency name="TickFrequency" type="int">
		int TickFrequency = 1;
		//Var<mmtimer name="mmtimer" type="Multimedia.Timer">
		Multimedia.Timer mmtimer = new Multimedia.Timer();
		//Var<bMainLoopSuspended name="bMainLoopSuspended" type="bool">
		bool bMainLoopSuspended = true;
		//Var<bUpisLoging name="bUpisLoging" type="bool">
		bool bUpisLoging = true;
		//Var<bVerifyLoging name="bVerifyLoging" type="bool">
		bool bVerifyLoging = true;
		//Var<bDownloadLoging name="bDownloadLoging" type="bool">
		bool bDownloadLoging = true;

		//Var<AktivniDisplej name="AktivniDisplej" type="bool">
		private bool AktivniDisplej = false;
		//Var<SepareteDotsClock name="SepareteDotsClock" type="bool">
		private bool SepareteDotsClock = false;
		//Var<CodepageMode name="CodepageMode" type="bool">
		private bool CodepageMode = false;
        //Var<TerminalMode name="TerminalMode" type="bool">
        private bool TerminalMode = false;

        //Var<bSekvencerMod name="bSekvencerMod" type="bool">
		private bool bSekvencerMod = false;
		//Var<bSekvencerDemo name="bSekvencerDemo" type="bool">
		private bool bSekvencerDemo = false;
		//Var<bLibrary name="bLibrary" type="bool">
		private bool bLibrary = true;
		//Var<bAddingElements name="bAddingElements" type="bool">
		private bool bAddingElements = false;

		//Var<BrojKolona name="BrojKolona" type="int">
		private int BrojKolona; // broj kolona displeja
		//Var<BrojReda name="BrojReda" type="int">
		private int BrojReda; // broj redova displeja
		//Var<BrojFontova name="BrojFontova" type="int">
		private int BrojFontova = 0; // br. fontova u listview fontovi
		//Var<BrojLista name="BrojLista" type="int">
		private int BrojLista = 0; // br. lista u text panelu
		//Var<BrojTimerListi name="BrojTimerListi" type="int">
		private int BrojTimerListi = 0; // br. lista u Scheduler-u
		//Var<MemorijskaLokacija name="MemorijskaLokacija" type="int">
		private int MemorijskaLokacija = 0; // malo odstupa u odnosu na novi listview - dugme Edit
		//Var<Panel1ElementMemorija name="Panel1ElementMemorija" type="int">
		public int Panel1ElementMemorija = 0;
		//Var<Panel1ElementAlign name="Panel1ElementAlign" type="int">
		public int Panel1ElementAlign = 0;
		//Var<Panel1ElementRow name="Panel1ElementRow" type="int">
		public int Panel1ElementRow = 0;
        //Var<Panel1ElementLoop name="Panel1ElementLoop" type="int">
        public int Panel1ElementLoop = 0;

		// list-pointers addr
		//Var<iListPointersAddr name="iListPointersAddr" type="int">
		private int iListPointersAddr = 742;

		//Var<iListPointersCount name="iListPointersCount" type="int">
		private int iListPointersCount = 32;
		//Var<iListPanelsAddr name="iListPanelsAddr" type="int">
		private int iListPanelsAddr = 15774; 
		//Var<iListPanelsCount name="iListPanelsCount" type="int">
		private int iListPanelsCount = 256;
		//Var<iIntFlashAddr name="iIntFlashAddr" type="int">
		private int iIntFlashAddr = 774;
		//Var<iIntFlashSize name="iIntFlashSize" type="int">
		private int iIntFlashSize = 15000;
		//Var<iBlockSize name="iBlockSize" type="int">
		private int iBlockSize = 264;
		//Var<iFlashSize name="iFlashSize" type="int">
		private int iFlashSize = 4096;

		//Var<sNizMedija name="sNizMedija" type="string">
		private string[] sNizMedija = new string[10000];
		//Var<iVrstaMedija name="iVrstaMedija" type="int">
		private int[] iVrstaMedija = new int[10000];
		//Var<iBrojFrejmovaMedija name="iBrojFrejmovaMedija" type="int">
		private int[] iBrojFrejmovaMedija = new int[10000];
		//Var<bContinueLoad name="bContinueLoad" type="bool">
		private bool bContinueLoad = true;

		//Var<iMaximumNumberOfLists name="iMaximumNumberOfLists" type="int">
		private int iMaximumNumberOfLists = 32;
		//Var<sElementi name="sElementi" type="string[]">
        string[] sElementi;
        //Var<elementiliste name="elementiliste" type="List<ElementiListe>">
		private List <ElementiListe> elementiliste = new List<ElementiListe>();

		//Var<bnemaprelaza name="bnemaprelaza" type="bool">
		bool bnemaprelaza;

		//Var<iPrelazAnimacijaPrimer name="iPrelazAnimacijaPrimer" type="int">
		int iPrelazAnimacijaPrimer;

		private List<Image> ListaSlika = new List<Image>();
		private List<Image> ListaAnimacija = new List<Image>();
		private List<IzdvajanjeFrejmova> ListaAnimacijaIF = new List<IzdvajanjeFrejmova>();
		private List<Image> ListaAnimacija2 = new List<Image>();
		private List<Image> ListaPrelaza = new List<Image>();
		private List<IzdvajanjeFrejmova> ListaPrelazaIF = new List<IzdvajanjeFrejmova>();
		private List<Image> ListaPrelaza2 = new List<Image>();
		private string sPutanja = "";
		private string[] sSlike = new string[0];
		private string[] sAnimacije = new string[0];
		private bool bNovi = true;
		private Hashtable htTimeline = new Hashtable();
		/// <summary>
		/// Per-element frame counts and frame periods for animations and wipes are kept in fixed
		/// arrays of 1000 slots, indexed by library position.
		/// </summary>
		private int[] iGifBrFrAnimacija = new int[1000];
		private int[] iGifTrFrAnimacijaLibrary = new int[1000];
		private int[] iGifTrFrAnimacijaTimeline = new int[1000];
		private int[] iGifBrFrPrelaza = new int[1000];
		private int[] iGifTrFrPrelazaLibrary = new int[1000];
		private int[] iGifTrFrPrelazaTimeline = new int[1000];
		private Color BojaPiksela = Color.FromArgb(255,255,255);

		decimal dOdnosRazmakRazdvajac = 2;

		//Var<iSirinaDisplejObjekta name="iSirinaDisplejObjekta" type="int">
		int iSirinaDisplejObjekta = 96;

		//Var<fRealDisplay name="fRealDisplay" type="float">
		float fRealDisplay;

		//Var<iNumOfDisplays name="iNumOfDisplays" type="int">
		int iNumOfDisplays = 1;
		//Var<iNumofVerticalDisplays name="iNumofVerticalDisplays" type="int">
		int iNumofVerticalDisplays = 1;
		//Var<iNumofHorizontalDisplays name="iNumofHorizontalDisplays" type="int">
		int iNumofHorizontalDisplays = 1;
		//Var<sDeviceIPaddresses name="sDeviceIPaddresses" type="string[]">
		string[] sDeviceIPaddresses = new string[1];

		//Var<BrojRedovaZaFiltriranje name="BrojRedovaZaFiltriranje" type="int">
		int BrojRedovaZaFiltriranje;

		//Var<aktivnipanelikontrola name="aktivnipanelikontrola" type="AktivniPaneli">
		AktivniPaneli aktivnipanelikontrola = new AktivniPaneli();

        /// <summary>
        /// These two lists hold active panels separately from the grid. The second is the set that
        /// is written out.
        /// </summary>
        private List<AktivniPanel> aktivnipaneliBuffer = new List<AktivniPanel>();
        private List<AktivniPanel> aktivnipaneliBufferZaUpis = new List<AktivniPanel>();

        //Var<bWriteActivePanels name="bWriteActivePanels" type="bool">
        bool bWriteActivePanels = false;
		//Var<bVerifyActivePanels name="bVerifyActivePanels" type="bool">
		bool bVerifyActivePanels = false;

		bool bPrvoPokretanje = true;

        //Var<iFormatAktivnihPanela name="iFormatAktivnihPanela" type="int">
        int iFormatAktivnihPanela = 3;

        //Var<bPanelColumnActive name="bPanelColumnActive" type="bool">
        bool bPanelColumnActive = true;
		//Var<bListColumnActive name="bListColumnActive" type="bool">
		bool bListColumnActive = true;
		//Var<bShowColumnActive name="bShowColumnActive" type="bool">
		bool bShowColumnActive = true;

        //Var<bShowValue name="bShowValue" type="bool">
        bool bShowValue = true;

		//Var<bWipeColumnActive name="bWipeColumnActive" type="bool">
		bool bWipeColumnActive = true;
		//Var<bWipespeedColumnActive name="bWipespeedColumnActive" type="bool">
		bool bWipespeedColumnActive = true;
		//Var<bEffectColumnActive name="bEffectColumnActive" type="bool">
		bool bEffectColumnActive = true;
		//Var<bRollingspeedColumnActive name="bRollingspeedColumnActive" type="bool">
		bool bRollingspeedColumnActive = true;

		//Var<iRollingSpeedValue name="iRollingSpeedValue" type="int">
		int iRollingSpeedValue = 9;

		//Var<bFontColumnActive name="bFontColumnActive" type="bool">
		bool bFontColumnActive = true;
		//Var<bZoomColumnActive name="bZoomColumnActive" type="bool">
		bool bZoomColumnActive = true;
		//Var<bFreezeColumnActive name="bFreezeColumnActive" type="bool">
		bool bFreezeColumnActive = true;
		//Var<bLoopColumnActive name="bLoopColumnActive" type="bool">
		bool bLoopColumnActive = true;

		//Var<sTextRowValue name="sTextRowValue" type="List<string>">
		private List<string> sTextRowValue = new List<string>();

		//Var<iBrojRedovaTekstaAP name="iBrojRedovaTekstaAP" type="int">
		private int iBrojRedovaTekstaAP = 1;

		//<!-- Communication Timeouts -->
		//Var<iUDPTimeout name="iUDPTimeout" type="int">
		int iUDPTimeout = 300;		// UDP communication timeout
		//Var<iTCPTimeout name="iTCPTimeout" type="int">
		int iTCPTimeout = 5000;		// TCP communication timeout
		//Var<iSerialTimeout name="iSerialTimeout" type="int">
		int iSerialTimeout = 300;	// Serial communication timeout

		//Var<bVerifikacija name="bVerifikacija" type="bool">
		private bool bVerifikacija = true;

        //Var<iBrojUgradjenihPrelaza name="iBrojUgradjenihPrelaza" type="int">
        int iBrojUgradjenihPrelaza = 4;

		#region Collectors
		//Colect<MemorijskaLokacijaDownloadSlike name="MemorijskaLokacijaDownloadSlike" templ="int">
		List<int> MemorijskaLokacijaDownloadSlike = new List<int>();
		//Colect<LibraryIndeksDownloadSlike name="LibraryIndeksDownloadSlike" templ="int">
		List<int> LibraryIndeksDownloadSlike = new List<int>();

		//Colect<MemorijskaLokacijaDownloadPrelazi name="MemorijskaLokacijaDownloadPrelazi" templ="int">
		List<int> MemorijskaLokacijaDownloadPrelazi = new List<int>();
		//Colect<LibraryIndeksDownloadPrelazi name="LibraryIndeksDownloadPrelazi" templ="int">
		List<int> LibraryIndeksDownloadPrelazi = new List<int>();
        //Colect<BrojFrejmovaDownloadPrelazi name="BrojFrejmovaDownloadPrelazi" templ="int">
        List<int> BrojFrejmovaDownloadPrelazi = new List<int>();

        //Colect<MemorijskaLokacijaDownloadAnimacije name="MemorijskaLokacijaDownloadAnimacije" templ="int">
        List<int> MemorijskaLokacijaDownloadAnimacije = new List<int>();
        //Colect<LibraryIndeksDownloadAnimacije name="LibraryIndeksDownloadAnimacije" templ="int">
        List<int> LibraryIndeksDownloadAnimacije = new List<int>();
        //Colect<BrojFrejmovaDownloadAnimacije name="BrojFrejmovaDownloadAnimacije" templ="int">
        List<int> BrojFrejmovaDownloadAnimacije = new List<int>();

        //Colect<MemorijskaLokacijaDownloadFontovi name="MemorijskaLokacijaDownloadFontovi" templ="int">
        List<int> MemorijskaLokacijaDownloadFontovi = new List<int>();
        //Colect<LibraryIndeksDownloadFontovi name="LibraryIndeksDownloadFontovi" templ="int">
        List<int> LibraryIndeksDownloadFontovi = new List<int>();

        /// <summary>
        /// Display objects rebuilt from code read back are collected here.
        /// </summary>
        List<DisplejObjekat> DekompajliraniDO = new List<DisplejObjekat>();

        /// <summary>
        /// Timeline copy and paste keep separate buffers, and so do library copy and paste (below),
        /// so that one clipboard does not overwrite the other.
        /// </summary>
        List<DisplejObjekat> CopyBufferTimeline = new List<DisplejObjekat>();
        List<DisplejObjekat> PasteBufferTimeline = new List<DisplejObjekat>();

        List<LibraryObjekat> CopyBufferLibrary = new List<LibraryObjekat>();
        List<LibraryObjekat> PasteBufferLibrary = new List<LibraryObjekat>();

        #endregion

		int iGifWidth = 0, iGifHeight = 0;
		int iAviWidth = 0, iAviHeight = 0;

		//Var<grupaProject name="grupaProject" type="TreeListViewItem">
		TreeListViewItem grupaProject = new TreeListViewItem("Project");
		//Var<grupaExternalMemory name="grupaExternalMemory" type="TreeListViewItem">
		TreeListViewItem grupaExternalMemory = new TreeListViewItem("External Memory");
		//Var<grupaExternalMedia name="grupaExternalMedia" type="TreeListViewItem">
		TreeListViewItem grupaExternalMedia = new TreeListViewItem("Media");
		//Var<grupaExternalMediaFST name="grupaExternalMediaFST" type="TreeListViewItem">
		TreeListViewItem grupaExternalMediaFST = new TreeListViewItem("FST");
        //Var<grupaExternalMediaFAT name="grupaExternalMediaFAT" type="TreeListViewItem">
        TreeListViewItem grupaExternalMediaFAT = new TreeListViewItem("FAT");
        //Var<grupaExternalMediaAnimations name="grupaExternalMediaAnimations" type="TreeListViewItem">
		TreeListViewItem grupaExternalMediaAnimations = new TreeListViewItem("Animations");
		//Var<grupaExternalMediaWipes name="grupaExternalMediaWipes" type="TreeListViewItem">
		TreeListViewItem grupaExternalMediaWipes = new TreeListViewItem("Wipes");
		//Var<grupaExternalMediaImages name="grupaExternalMediaImages" type="TreeListViewItem">
		TreeListViewItem grupaExternalMediaImages = new TreeListViewItem("Images");
		//Var<grupaExternalFonts name="grupaExternalFonts" type="TreeListViewItem">
		TreeListViewItem grupaExternalFonts = new TreeListViewItem("Fonts");
		//Var<grupaInternalMemory name="grupaInternalMemory" type="TreeListViewItem">
		TreeListViewItem grupaInternalMemory = new TreeListViewItem("Internal Memory");
		//Var<grupaInternalLists name="grupaInternalLists" type="TreeListViewItem">
		TreeListViewItem grupaInternalLists = new TreeListViewItem("Lists");
		//Var<grupaInternalFonts name="grupaInternalFonts" type="TreeListViewItem">
		TreeListViewItem grupaInternalFonts = new TreeListViewItem("Fonts");
		//Var<grupaInternalSequencerLists name="grupaInternalSequencerLists" type="TreeListViewItem">
		TreeListViewItem grupaInternalSequencerLists = new TreeListViewItem("Sequencer Lists");

		//Var<bWideFonts name="bWideFonts" type="bool">
		bool bWideFonts = true;
		//Var<bWideFontsSupported name="bWideFontsSupported" type="bool">
		bool bWideFontsSupported = false;

		//Var<bOsveziTimeline name="bOsveziTimeline" type="bool">
		bool bOsveziTimeline = true;
		//Var<bOsveziLibrary name="bOsveziLibrary" type="bool">
		bool bOsveziLibrary = true;

		//Var<DebugLogger name="DebugLogger" type="Debugger">
		Debugger DebugLogger = new Debugger();

		/// <summary>
		/// All of these handles start as zero pointers.
		/// </summary>
		private IntPtr pTargetLO = new IntPtr();
		private IntPtr pSourceLO = new IntPtr();
		private IntPtr pOrigLO = new IntPtr();
		private IntPtr pNewLO = new IntPtr();

		private IntPtr pTargetDO = new IntPtr();
		private IntPtr pSourceDO = new IntPtr();
		private IntPtr pOrigDO = new IntPtr();
		private IntPtr pNewDO = new IntPtr();

		/// <summary>
		/// Bytes received on the serial port build up here. The buffer starts empty.
		/// </summary>
		byte[] bReceivedCOM = new byte[0];
		bool bENQReading = true;

		string sDDSFile = "";

		//--Pasteovanje u Library i timeline
		//-----------------------
		//Var<bLibraryFocus name="bLibraryFocus" type="bool">
		bool bLibraryFocus = true;

		// Udp packet size
		//Var<iPacketSize name="iPacketSize" type="int">
		int iPacketSize = 64;

		// OneWire variables
		//Var<iOneWireTimeout name="iOneWireTimeout" type="int">
		int iOneWireTimeout = 20;

        #region Scheduler Text Constants
        //Var<sSchedulerEveryDay name="sSchedulerEveryDay" type="string">
        string sSchedulerEveryDay = "Every Day";
		//Var<sSchedulerWeekends name="sSchedulerWeekends" type="string">
		string sSchedulerWeekends = "Weekends";
		//Var<sSchedulerWorkdays name="sSchedulerWorkdays" type="string">
		string sSchedulerWorkdays = "Workdays";
		//Var<sSchedulerMondays name="sSchedulerMondays" type="string">
		string sSchedulerMondays = "Mondays";
		//Var<sSchedulerTuesdays name="sSchedulerTuesdays" type="string">
		string sSchedulerTuesdays = "Tuesdays";
		//Var<sSchedulerWednesdays name="sSchedulerWednesdays" type="string">
		string sSchedulerWednesdays = "Wednesdays";
		//Var<sSchedulerThursdays name="sSchedulerThursdays" type="string">
		string sSchedulerThursdays = "Thursdays";
		//Var<sSchedulerFridays name="sSchedulerFridays" type="string">
		string sSchedulerFridays = "Fridays";
		//Var<sSchedulerSaturdays name="sSchedulerSaturdays" type="string">
		string sSchedulerSaturdays = "Saturdays";
		//Var<sSchedulerSundays name="sSchedulerSundays" type="string">
		string sSchedulerSundays = "Sundays";
		//Var<sSchedulerSet name="sSchedulerSet" type="string">
		string sSchedulerSet = "Set";
		//Var<sSchedulerInsert name="sSchedulerInsert" type="string">
		string sSchedulerInsert = "Insert";
		#endregion

		//Var<ListScheduler name="ListScheduler" type="List<Scheduler>">
		List<Scheduler> ListScheduler = new List<Scheduler>(100);
		//Var<DOCopy name="DOCopy" type="DisplejObjekat">
		DisplejObjekat DOCopy = new DisplejObjekat();

        #region Sequencer Variables
        //Var<listaSekvencerEfekata name="listaSekvencerEfekata" type="List<SekvencerPodprogramParametri>">
		List<SekvencerPodprogramParametri> listaSekvencerEfekata = new List<SekvencerPodprogramParametri>();

		// Trajanje jednog tick-a sekvencera
		// Sačuvaćemo u promenjivoj double-a da ne bih morao posle deljenja kontinualno da računam ovu vrednost.
		//Var<dTrajanjeFrejma name="dTrajanjeFrejma" type="double">
		double dTrajanjeFrejma = 0.016;

		//Var<tbxTabCaptionPlaceHolderSekvencer name="tbxTabCaptionPlaceHolderSekvencer" type="TextBox">
		TextBox tbxTabCaptionPlaceHolderSekvencer = new TextBox();

		//Var<iSekvencerKonfiguracija name="iSekvencerKonfiguracija" type="int">
		int iSekvencerKonfiguracija = 1;
		//Var<sSekvencerKonfiguracijaIme name="sSekvencerKonfiguracijaIme" type="string">
		string sSekvencerKonfiguracijaIme = "";
		#endregion

        #region Sequencer variables

        //Var<iSequencerPeriod name="iSequencerPeriod" type="int">
        int iSequencerPeriod = 1000;
		//Var<iSequencerPeriod100ms name="iSequencerPeriod100ms" type="int">
		int iSequencerPeriod100ms = 100;

		//Var<sCommandSetChannel name="sCommandSetChannel" type="string">
		string sCommandSetChannel = "";
		//Var<sCommandEndOfSequence name="sCommandEndOfSequence" type="string">
		string sCommandEndOfSequence = "";
		//Var<sCommandGoBack name="sCommandGoBack" type="string">
		string sCommandGoBack = "";
		//Var<sCommandFadeInAll name="sCommandFadeInAll" type="string">
		string sCommandFadeInAll = "";
        //Var<sCommandGoto name="sCommandGoto" type="string">
        string sCommandGoto = "";
        //Var<sCommandIfTimer1Sec name="sCommandIfTimer1Sec" type="string">
        string sCommandIfTimer1Sec = "";
        //Var<sCommandCall name="sCommandCall" type="string">
        string sCommandCall = ""; 
        //Var<sCommandRollChannels name="sCommandRollChannels" type="string">
		string sCommandRollChannels = "";
		//Var<sCommandMoveChannels name="sCommandMoveChannels" type="string">
		string sCommandMoveChannels = "";
		//Var<sCommandSetScene name="sCommandSetScene" type="string">
		string sCommandSetScene = "";
		//Var<sCommandFadeInRange name="sCommandFadeInRange" type="string">
		string sCommandFadeInRange = "";
		//Var<sCommandFadeScene name="sCommandFadeScene" type="string">
		string sCommandFadeScene = "";
		//Var<sCommandShift3Channels name="sCommandShift3Channels" type="string">
		string sCommandShift3Channels = "";
		//Var<sCommandFadeInScene name="sCommandFadeInScene" type="string">
		string sCommandFadeInScene = "";
		//Var<sCommandFadeOutScene name="sCommandFadeOutScene" type="string">
		string sCommandFadeOutScene = "";
		//Var<sCommandSetSequencerPeriod name="sCommandSetSequencerPeriod" type="string">
		string sCommandSetSequencerPeriod = "";
		//Var<sCommandSetTimer name="sCommandSetTimer" type="string">
		string sCommandSetTimer = "";
		//Var<sCommandSetParameter name="sCommandSetParameter" type="string">
		string sCommandSetParameter = "";
		//Var<sCommandSetTimer100ms name="sCommandSetTimer100ms" type="string">
		string sCommandSetTimer100ms = "";
		//Var<sCommandIfTimer100ms name="sCommandIfTimer100ms" type="string">
		string sCommandIfTimer100ms = "";
		//Var<sCommandCheckChannelValueAndJumpIfNotInRange name="sCommandCheckChannelValueAndJumpIfNotInRange" type="string">
		string sCommandCheckChannelValueAndJumpIfNotInRange = "";
		//Var<sCommandDecVariableAndJumpIfNotZero name="sCommandDecVariableAndJumpIfNotZero" type="string">
		string sCommandDecVariableAndJumpIfNotZero = "";
		//Var<sCommandSetFadeIn name="sCommandSetFadeIn" type="string">
		string sCommandSetFadeIn = "";
		//Var<sCommandSetFadeOut name="sCommandSetFadeOut" type="string">
		string sCommandSetFadeOut = "";

		//Var<bShowDisplayInSequencerMode name="bShowDisplayInSequencerMode" type="bool">
		bool bShowDisplayInSequencerMode = true;
		//Var<bShowSequencesInSequencerMode name="bShowSequencesInSequencerMode" type="bool">
		bool bShowSequencesInSequencerMode = true;

        // Maximum Channel Number
        //Var<iBrojKanalaSekvencera name="iBrojKanalaSekvencera" type="int">
        int iBrojKanalaSekvencera = 256;
		//Var<iMaksimalniBrojParametaraSekvencera name="iMaksimalniBrojParametaraSekvencera" type="int">
		int iMaksimalniBrojParametaraSekvencera = 256;
		//Var<dSekvencerVerzija name="dSekvencerVerzija" type="decimal">
		decimal dSekvencerVerzija = 1;

		//Var<listaImenaSekvencerskihKonfiguracija name="listaImenaSekvencerskihKonfiguracija" type="List<string>">
		List<string> listaImenaSekvencerskihKonfiguracija = new List<string>();
		#endregion

		// Timeline
		//Var<iSirinaJediniceVremenskeLinije name="iSirinaJediniceVremenskeLinije" type="int">
		int iSirinaJediniceVremenskeLinije = 50;

        //Var<iDubinaBoje name="iDubinaBoje" type="int">
        int iDubinaBoje = 1;
		//Var<iBrojOsnovnihBoja name="iBrojOsnovnihBoja" type="int">
		int iBrojOsnovnihBoja = 1;

		//Var<iDubinaBojeOcitano name="iDubinaBojeOcitano" type="int">
		int iDubinaBojeOcitano = 1;
		//Var<iBrojOsnovnihBojaOcitano name="iBrojOsnovnihBojaOcitano" type="int">
		int iBrojOsnovnihBojaOcitano = 1;

		#region Promenljive Panela
		//Var<listaIndeksaPromenljivihPanela name="listaIndeksaPromenljivihPanela" type="List<int>">
		List<int> listaIndeksaPromenljivihPanela = new List<int>();
		//Var<listaVrednostiPromenljivihPanela name="listaVrednostiPromenljivihPanela" type="List<int>">
		List<int> listaVrednostiPromenljivihPanela = new List<int>();
		//Var<listaKoordinatnihOsaPromenljivihPanela name="listaKoordinatnihOsaPromenljivihPanela" type="List<int>">
		List<int> listaKoordinatnihOsaPromenljivihPanela = new List<int>();

		//Var<listaPromeneVrednostiPromenljivihPanela name="listaPromeneVrednostiPromenljivihPanela" type="List<int>">
		List<int> listaPromeneVrednostiPromenljivihPanela = new List<int>();
		#endregion

		#region Slow Rolling variables
		//Var<listaSlowRollingTekstova name="listaSlowRollingTekstova" type="List<SlowRollingText>">
		List<SlowRollingText> listaSlowRollingTekstova = new List<SlowRollingText>();
		#endregion

		//Var<listaFontovaPasteBuffer name="listaFontovaPasteBuffer" type="List<string>">
		List<string> listaFontovaPasteBuffer = new List<string>();
		//Var<listaEnkodingaFontovaPasteBuffer name="listaEnkodingaFontovaPasteBuffer" type="List<int>">
		List<int> listaEnkodingaFontovaPasteBuffer = new List<int>();

		#region Color manipulation

		//Var<BrojaPiksela name="BrojaPiksela" type="uint">
		uint BrojaPiksela = 0;

        //Var<rbojaPozadine name="RbojaPozadine" type="int">
        int RbojaPozadine = 255;
		//Var<gbojaPozadine name="GbojaPozadine" type="int">
		int GbojaPozadine = 255;
		//Var<bbojaPozadine name="BbojaPozadine" type="int">
		int BbojaPozadine = 255;

		//Var<tipdispleja name="tipdispleja" type="TipDispleja">
		TipDispleja tipdispleja;
		//Var<tipdisplejaodproject name="tipdisplejaodproject" type="TipDispleja">
		TipDispleja tipdisplejaodproject;

		//Var<bTColor name="bTColor" type="byte">
		byte bTColor = 64;

		//Var<bRGBKonverzijaRED name="bRGBKonverzijaRED" type="byte[]">
		byte[] bRGBKonverzijaRED = new byte[256];
		//Var<bRGBKonverzijaGREEN name="bRGBKonverzijaGREEN" type="byte[]">
		byte[] bRGBKonverzijaGREEN = new byte[256];
		//Var<bRGBKonverzijaBLUE name="bRGBKonverzijaBLUE" type="byte[]">
		byte[] bRGBKonverzijaBLUE = new byte[256];

		//Var<bRGBKonverzijaInverzniRED name="bRGBKonverzijaInverzniRED" type="byte[]">
		byte[] bRGBKonverzijaInverzniRED = new byte[256];
		//Var<bRGBKonverzijaInverzniGREEN name="bRGBKonverzijaInverzniGREEN" type="byte[]">
		byte[] bRGBKonverzijaInverzniGREEN = new byte[256];
		//Var<bRGBKonverzijaInverzniBLUE name="bRGBKonverzijaInverzniBLUE" type="byte[]">
		byte[] bRGBKonverzijaInverzniBLUE = new byte[256];
		#endregion

        //Var<iFramePeriod name="iFramePeriod" type="int">
        int iFramePeriod = 128;
		//Var<iFramePeriodRatio name="iFramePeriodRatio" type="int">
		int iFramePeriodRatio = 1;

		bool firstRun = true;

		//Var<locationPoslednjaLokacija name="locationPoslednjaLokacija" type="Point">
		Point locationPoslednjaLokacija = new Point();

		//Var<sSourceFlpFonts name="sSourceFlpFonts" type="string[]">
        string[]  sSourceFlpFonts;
		//Var<sFontEncoding name="sFontEncoding" type="string[]">
		string[] sFontEncoding;
        //Var<iFontWidth name="iFontWidth" type="int[]">
        int[] iFontWidth;
		//Var<sSourceFlpFontsPrevious name="sSourceFlpFontsPrevious" type="string[]">
		string[] sSourceFlpFontsPrevious;
        //Var<bFontContainsBaselineInDescenders name="bFontContainsBaselineInDescenders" type="bool[]">
        bool[] bFontContainsBaselineInDescenders;
        //Var<iFontEncodings name="iFontEncodings" type="List<int>">
        List<int> iFontEncodings = new List<int>();
        //Var<sFontovi name="sFontovi" type="List<string>">
        List<string> sFontovi = new List<string>();
        //Var<iFontEncodingsFlpFonts name="iFontEncodingsFlpFonts" type="List<int>">
        List<int> iFontEncodingsFlpFonts = new List<int>();

		//Var<defaultEnkoding name="defaultEnkoding" type="Encoding">
		Encoding defaultEnkoding = Encoding.GetEncoding(1252);

		//Var<sPutanjaFontovi name="sPutanjaFontovi" type="string">
		string sPutanjaFontovi = "";

		#region Important text constants
		//Var<Zadnjifolder name="Zadnjifolder" type="string">
		string Zadnjifolder = "";
		//Var<ProjectFileName name="ProjectFileName" type="string">
		string ProjectFileName = "";

		//Var<loaddisplayform name="loaddisplayform" type="LoadDisplayForm">
		LoadDisplayForm loaddisplayform = new LoadDisplayForm();
        //Var<loadfromdisplayform name="loadfromdisplayform" type="LoadFromDisplayForm">
        LoadFromDisplayForm loadfromdisplayform = new LoadFromDisplayForm();
		//Var<opensaveprojectprogress name="opensaveprojectprogress" type="ProjectProgress">
		ProjectProgress opensaveprojectprogress = new ProjectProgress();

		//Var<int iDisplayStudioMajorVersion name="iDisplayStudioMajorVersion" type="int">
		int iDisplayStudioMajorVersion = 0;
		//Var<int iDisplayStudioMinorVersion name="iDisplayStudioMinorVersion" type="int">
		int iDisplayStudioMinorVersion = 0;

		//Var<sSwitchtoDisplayStudiomode name="sSwitchtoDisplayStudiomode" type="string">
		string sSwitchtoDisplayStudiomode = "Switch to Display Studio mode";
		//Var<sSwitchtoActivePanelsmode name="sSwitchtoActivePanelsmode" type="string">
		string sSwitchtoActivePanelsmode = "Switch to Active Panels mode";
		//Var<sError name="sError" type="string">
		string sError = "Error";
		//Var<sAddFont name="sAddFont" type="string">
		string sAddFont = "First add font";
		//Var<sNotEnoughMemory name="sNotEnoughMemory" type="string">
		string sNotEnoughMemory = "Error! Not enough memory";
		//Var<sNotEnoughMemoryMedia name="sNotEnoughMemoryMedia" type="string">
		string sNotEnoughMemoryMedia = "Not enough memory for media! Please remove some media elements";
		//Var<sNotEnoughMemoryFonts name="sNotEnoughMemoryFonts" type="string">
		string sNotEnoughMemoryFonts = "Not enough memory for fonts! Please remove some fonts";
		//Var<sNotEnoughMemoryLists name="sNotEnoughMemoryLists" type="string">
		string sNotEnoughMemoryLists = "Not enough memory for fonts! Please remove some lists";
		//Var<sRemoveElementsfromList name="sRemoveElementsfromList" type="string">
		string sRemoveElementsfromList = "Remove some elements from lists";
		//Var<sRemoveSchedulerActions name="sRemoveSchedulerActions" type="string">
		string sRemoveSchedulerActions = "Remove some actions from scheduler";
		//Var<sSaveProjectQuestion name="sSaveProjectQuestion" type="string">
		string sSaveProjectQuestion = "Do you want to save your project?";
		//Var<sSaveProject name="sSaveProject" type="string">
		string sSaveProject = "Save project";
		//Var<sImageDimensionsNotCompatibile name="sImageDimensionsNotCompatibile" type="string">
		string sImageDimensionsNotCompatibile = "Image dimension are not compatibile with display resolution!";
		//Var<sAnimationDimensionsNotCompatibile name="sAnimationDimensionsNotCompatibile" type="string">
		string sAnimationDimensionsNotCompatibile = "Animation dimension are not compatibile with display resolution!";
		//Var<sVerifyError name="sVerifyError" type="string">
		string sVerifyError = "Verify Error!";
		//Var<sVerifySuccessful name="sVerifySuccessful" type="string">
		string sVerifySuccessful = "Verify Successful!";

		//Var<sReadingParameters name="sReadingParameters" type="string">
		string sReadingParameters = "Reading parameters";
		//Var<sErrorInCommunication name="sErrorInCommunication" type="string">
		string sErrorInCommunication = "Error in communication";
		//Var<sPreparingMedia name="sPreparingMedia" type="string">
		string sPreparingMedia = "Preparing media";
		//Var<sPreparingCode name="sPreparingCode" type="string">
		string sPreparingCode = "Preparing code";
		//Var<sLoadingMedia name="sLoadingMedia" type="string">
		string sLoadingMedia = "Loading media";
		//Var<sLoadingCode name="sLoadingCode" type="string">
		string sLoadingCode = "Loading code";
		//Var<sResetDisplay name="sResetDisplay" type="string">
		string sResetDisplay = "Reset display";

		//Var<sVerifyExternal name="sVerifyExternal" type="string">
		string sVerifyExternal = "Verifing external memory";
		//Var<sVerifyInternal name="sVerifyInternal" type="string">
		string sVerifyInternal = "Verifing internal memory";
		//Var<sVerifyMemoryLocationError name="sVerifyMemoryLocationError" type="string">
		string sVerifyMemoryLocationError = "Verify error in memory location for";

		//Var<sReadingCode name="sReadingCode" type="string">
		string sReadingCode = "Reading Code";
		//Var<sReadingFonts name="sReadingFonts" type="string">
		string sReadingFonts = "Reading Fonts";
		//Var<sReadingMedia name="sReadingMedia" type="string">
		string sReadingMedia = "Reading Media";
		//Var<sAddingElements name="sAddingElements" type="string">
		string sAddingElements = "Adding Elements";
		//Var<sReadingActivePanels name="sReadingActivePanels" type="string">
		string sReadingActivePanels = "Reading Active Panels";
		
		//Var<sGroupAnimations name="sGroupAnimations" type="string">
		string sGroupAnimations = "Animations";
		//Var<sGroupWipes name="sGroupWipes" type="string">
		string sGroupWipes = "Wipes";
		//Var<sGroupImages name="sGroupImages" type="string">
		string sGroupImages = "Images";
		//Var<sGroupAllmedia name="sGroupAllmedia" type="string">
		string sGroupAllmedia = "All Media";
		//Var<sSummaryMedia name="sSummaryMedia" type="string">
		string sSummaryMedia = "Summary of all media";
		//Var<sGroupFonts name="sGroupFonts" type="string">
		string sGroupFonts = "Fonts";
		//Var<sSummaryFonts name="sSummaryFonts" type="string">
		string sSummaryFonts = "Summary of all fonts";
		//Var<sGroupLists name="sGroupLists" type="string">
		string sGroupLists = "Lists";
		//Var<sItemTexts name="sItemTexts" type="string">
		string sItemTexts = "Texts";
		//Var<sSummaryLists name="sSummaryLists" type="string">
		string sSummaryLists = "Summary of all lists";

		//Var<sListPanels name="sListPanels" type="string">
		string sListPanels = "List Panels";

		//Var<totalnumberoffonts name="totalnumberoffonts" type="int">
		int totalnumberoffonts = 0;
		//Var<totalnumberoflists name="totalnumberoflists" type="int">
		int totalnumberoflists = 0;

		//Var<slabelText name="slabelText" type="string">
		string slabelText = "Text";
		//Var<slabelFormat name="slabelFormat" type="string">
		string slabelFormat = "Format";
		//Var<sFileDontExist name="sFileDontExist" type="string">
		string sFileDontExist = "File don't exist!";
		//Var<sFileError name="sFileError" type="string">
		string sFileError = "File error!";
        //Var<sHeight name="sHeight" type="string">
        string sHeight = "Height";
		//Var<sWidth name="sWidth" type="string">
		string sWidth = "Width";
		//Var<sImageFileResolutionNotProportional name="sImageFileResolutionNotProportional" type="string">
		string sImageFileResolutionNotProportional = "Image file resolution is not proportional to display resolution.";
		//Var<sDoYouWantToConvertThisFile name="sDoYouWantToConvertThisFile" type="string">
		string sDoYouWantToConvertThisFile = "Do you want to convert this file to display resolution?";
		//Var<sConvertThisFile name="sConvertThisFile" type="string">
		string sConvertThisFile = "Convert this file?";
		//Var<sAviFileResolutionNotProportional name="sAviFileResolutionNotProportional" type="string">
		string sAviFileResolutionNotProportional = "Avi file resolution is not proportional to display resolution.";
		//Var<sDDSFileVersion name="sDDSFileVersion" type="string">
		string sDDSFileVersion = "DDS File version";
		//Var<sIsNewerThan name="sIsNewerThan" type="string">
		string sIsNewerThan = "is newer than";
		//Var<sVersionDDS name="sVersionDDS" type="string">
		string sVersionDDS = "version";
		//Var<sCompatibilityConflict name="sCompatibilityConflict" type="string">
		string sCompatibilityConflict = "Compatibility conflict is possible. Open project file?";
		//Var<sWarning name="sWarning" type="string">
		string sWarning = "Warning";
		//Var<sDDSFileIsFor name="sDDSFileIsFor" type="string">
		string sDDSFileIsFor = "DDS File is for";
		//Var<sDisplayPropertiesSet name="sDisplayPropertiesSet" type="string">
		string sDisplayPropertiesSet = "and display properties are set to";
		//Var<sDoYouWantToAdjustResolution name="sDoYouWantToAdjustResolution" type="string">
		string sDoYouWantToAdjustResolution = "Do you want to adjust display resolution to the one in project file and open project file?";
		//Var<sAdjustResolution name="sAdjustResolution" type="string">
		string sAdjustResolution = "Adjust Resolution";
        //Var<sCantOpenCOMPort name="sCantOpenCOMPort" type="string">
        string sCantOpenCOMPort = "Can't open COM port";
		//Var<sComportAlreadyUsed name="sComportAlreadyUsed" type="string">
		string sComportAlreadyUsed = "Comport already used";
		//Var<sActivePanelsFirst name="sActivePanelsFirst" type="string">
		string sActivePanelsFirst = "You must add active panels first";
		//Var<sNoActivePanels name="sNoActivePanels" type="string">
		string sNoActivePanels = "No active panels";
		//Var<sDisplayResolutionIs name="sDisplayResolutionIs" type="string">
		string sDisplayResolutionIs = "Display resolution is";
		//Var<sDifferentResolution name="sDifferentResolution" type="string">
		string sDifferentResolution = "It is different from resolution set in project";
		//Var<sContinue name="sContinue" type="string">
		string sContinue = "Continue?";
		//Var<sWrongFSTTable name="sWrongFSTTable" type="string">
		string sWrongFSTTable = "Wrong FST table";
        //Var<sNoAnswerFromDisplay name="sNoAnswerFromDisplay" type="string">
        string sNoAnswerFromDisplay = "No answer from display!";
		//Var<sDownloadFinishedSuccessfully name="sDownloadFinishedSuccessfully" type="string">
		string sDownloadFinishedSuccessfully = "Download finished successfully";
		//Var<sFinished name="sFinished" type="string">
		string sFinished = "Finished";
		//Var<sDownloadError name="sDownloadError" type="string">
		string sDownloadError = "Download error";
		//Var<sSuccess name="sSuccess" type="string">
		string sSuccess = "Success";
		//Var<sFailure name="sFailure" type="string">
		string sFailure = "Failure";
		//Var<sPanelsWereSuccessfullyRead name="sPanelsWereSuccessfullyRead" type="string">
		string sPanelsWereSuccessfullyRead = "Panels were successfully read";
		//Var<sPanelsWereNOTSuccessfullyRead name="sPanelsWereNOTSuccessfullyRead" type="string">
		string sPanelsWereNOTSuccessfullyRead = "Panels were NOT successfully read";
		//Var<sFontChecksumError name="sFontChecksumError" type="string">
		string sFontChecksumError = "Font checksum error. Font not downloaded";

		//Var<sDeleteElementsText name="sDeleteElementsText" type="string">
		string sDeleteElementsText = "Do you want to delete elements from library?";
		//Var<sDeleteElementsCaption name="sDeleteElementsCaption" type="string">
		string sDeleteElementsCaption = "Delete elements?";

		//Var<sNotAllowed name="sNotAllowed" type="string">
		string sNotAllowed = "Not allowed";
		//Var<sWideFontsNotSupported name="sWideFontsNotSupported" type="string">
		string sWideFontsNotSupported = "This project contains wide fonts ( fonts wider than 8 pixels) which are not enabled. First enable wide fonts";

		//Var<sWideFontsErasedText name="sWideFontsErasedText" type="string">
		string sWideFontsErasedText = "Wide font(s) erased because wide fonts ( fonts wider than 8 pixels) are not enabled. Enable wide fonts first";
		//Var<sWideFontsErasedCaption name="sWideFontsErasedCaption" type="string">
		string sWideFontsErasedCaption = "Wide font(s) erased";

		//Var<sWideFontsInProjectNotSupportedbyDisplay name="sWideFontsInProjectNotSupportedbyDisplay" type="string">
		string sWideFontsInProjectNotSupportedbyDisplay = "This project contains wide fonts ( fonts wider than 8 pixels) which are not supported by display.";
		//Var<sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts name="sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts" type="string">
		string sWideFontsInProjectNotSupportedbyDisplayRemoveWideFonts = "This project contains wide fonts which are not supported by connected display. Please remove wide fonts from Fonts line";
		//Var<sWideFontsNotSupportedbyDisplay name="sWideFontsNotSupportedbyDisplay" type="string">
		string sWideFontsNotSupportedbyDisplay = "This device don't support wide fonts";
		#endregion

		#region Opening project texts
		//Var<sOpeningProject name="sOpeningProject" type="string">
        string sOpeningProject = "Opening project...";
		//Var<sLoadingFonts name="sLoadingFonts" type="string">
		string sLoadingFonts = "Loading fonts...";
		//Var<sLoadingImages name="sLoadingImages" type="string">
		string sLoadingImages = "Loading images...";
		//Var<sLoadingWipes name="sLoadingWipes" type="string">
		string sLoadingWipes = "Loading wipes...";
		//Var<sLoadingAnimations name="sLoadingAnimations" type="string">
		string sLoadingAnimations = "Loading animations...";
		//Var<sCompairingFonts name="sCompairingFonts" type="string">
		string sCompairingFonts = "Compairing fonts...";
		//Var<sAddingFonts name="sAddingFonts" type="string">
		string sAddingFonts = "Adding fonts...";
		//Var<sDecompressingImages name="sDecompressingImages" type="string">
		string sDecompressingImages = "Decompressing images...";
		//Var<sCompairingImages name="sCompairingImages" type="string">
		string sCompairingImages = "Compairing images...";
		//Var<sAddingImages name="sAddingImages" type="string">
		string sAddingImages = "Adding images...";
		//Var<sDecompressingWipes name="sDecompressingWipes" type="string">
		string sDecompressingWipes = "Decompressing wipes...";
		//Var<sCompairingWipes name="sCompairingWipes" type="string">
		string sCompairingWipes = "Compairing wipes...";
		//Var<sAddingWipes name="sAddingWipes" type="string">
		string sAddingWipes = "Adding wipes...";
		//Var<sDecompressingAnimations name="sDecompressingAnimations" type="string">
		string sDecompressingAnimations = "Decompressing animations...";
		//Var<sCompairingAnimations name="sCompairingAnimations" type="string">
		string sCompairingAnimations = "Compairing animations...";
		//Var<sAddingAnimations name="sAddingAnimations" type="string">
		string sAddingAnimations = "Adding animations...";
		//Var<sUpdatingLibrary name="sUpdatingLibrary" type="string">
		string sUpdatingLibrary = "Updating library...";
		//Var<sAddingFontList name="sAddingFontList" type="string">
		string sAddingFontList = "Adding font list...";
		//Var<sAddingProjectList name="sAddingProjectList" type="string">
		string sAddingProjectList = "Adding project list";
		//Var<sAddingScheduler name="sAddingScheduler" type="string">
		string sAddingScheduler = "Adding scheduler...";

		//Var<sSavingProject name="sSavingProject" type="string">
        string sSavingProject = "Saving project...";
		//Var<sWritingProjectList name="sWritingProjectList" type="string">
		string sWritingProjectList = "Writing project list";
		//Var<sWritingProjectFonts name="sWritingProjectFonts" type="string">
		string sWritingProjectFonts = "Writing project fonts";
		//Var<sWritingProjectScheduler name="sWritingProjectScheduler" type="string">
		string sWritingProjectScheduler = "Writing project scheduler";
		//Var<sWritingFonts name="sWritingFonts" type="string">
		string sWritingFonts = "Writing fonts...";
		//Var<sCompressingMedia name="sCompressingMedia" type="string">
		string sCompressingMedia = "Compressing media...";
		//Var<sWritingImages name="sWritingImages" type="string">
		string sWritingImages = "Writing images...";
		//Var<sWritingWipes name="sWritingWipes" type="string">
		string sWritingWipes = "Writing wipes...";
		//Var<sWritingAnimations name="sWritingAnimations" type="string">
		string sWritingAnimations = "Writing animations...";
		//Var<sWritingLists name="sWritingLists" type="string">
		string sWritingLists = "Writing lists...";
		//Var<sWritingProjectActivePanels name="sWritingProjectActivePanels" type="string">
		string sWritingProjectActivePanels = "Writing project active panels";
		#endregion

		#region Saving Texts
		//Var<sNoParameters name="sNoParameters" type="string">
		string sNoParameters = "No parameters detected";
		//Var<sParametersMissing name="sParametersMissing" type="string">
		string sParametersMissing = "Parameters Missing";
		//Var<sCantOpenPort name="sCantOpenPort" type="string">
		string sCantOpenPort = "Can't open port ";
		//Var<sCantOpenSocket name="sCantOpenSocket" type="string">
		string sCantOpenSocket = "Can't open socket! Socket already used or no active ethernet interface.";
		//Var<sNoActiveEthernetInterface name="sNoActiveEthernetInterface" type="string">
		string sNoActiveEthernetInterface = "No active ethernet interface";
		#endregion

		#region Saving default list names
		//Var<sListName name="sListName" type="string">
		string sListName = "List";
		//Var<sTextName name="sTextName" type="string">
		string sTextName = "Text";
		//Var<sTimeName name="sTimeName" type="string">
		string sTimeName = "Time";
		//Var<sDateName name="sDateName" type="string">
		string sDateName = "Date";
		//Var<sTemperatureName name="sTemperatureName" type="string">
		string sTemperatureName = "Temperature";
        //Var<sSequenceEffectName name="sSequenceEffectName" type="string">
        string sSequenceEffectName = "Effect";
		#endregion

		#region Dialog box texts
		//Var<sOverwriteImageinLibraryText name="sOverwriteImageinLibraryText" type="string">
		string sOverwriteImageinLibraryText = "There is the image with same name in library. Do you want to overwrite image in library, otherwise image will be added as new image with different name";
		//Var<sOverwriteImageinLibraryCaption name="sOverwriteImageinLibraryCaption" type="string">
		string sOverwriteImageinLibraryCaption = "Overwrite image?";

		//Var<sOverwriteAnimationinLibraryText name="sOverwriteAnimationinLibraryText" type="string">
		string sOverwriteAnimationinLibraryText = "There is the animation with same name in library. Do you want to overwrite animation in library, otherwise animation will be added as new animation with different name";
		//Var<sOverwriteAnimationinLibraryCaption name="sOverwriteAnimationinLibraryCaption" type="string">
		string sOverwriteAnimationinLibraryCaption = "Overwrite animation?";

		//Var<sOverwriteWipeinLibraryText name="sOverwriteWipeinLibraryText" type="string">
		string sOverwriteWipeinLibraryText = "There is the wipe with same name in library. Do you want to overwrite wipe in library, otherwise wipe will be added as new wipe with different name";
        //Var<sOverwriteWipeinLibraryCaption name="sOverwriteWipeinLibraryCaption" type="string">
        string sOverwriteWipeinLibraryCaption = "Overwrite wipe?";

		//Var<sOverwriteFontinLibraryText name="sOverwriteFontinLibraryText" type="string">
		string sOverwriteFontinLibraryText = "There is the font with same name in library. Do you want to overwrite font in library, otherwise font from project will be added as new font with different name";
		//Var<sOverwriteFontinLibraryCaption name="sOverwriteFontinLibraryCaption" type="string">
		string sOverwriteFontinLibraryCaption = "Overwrite font?";

		//Var<sImportFontsText name="sImportFontsText" type="string">
		string sImportFontsText = "Please import font to library before editing";
		//Var<sImportFontsCaption name="sImportFontsCaption" type="string">
		string sImportFontsCaption = "Import font first";
		#endregion

		#region Catching Texts

		#region AddingElements texts
		//Var<sErrorinAVIFile name="sErrorinAVIFile" type="string">
		string sErrorinAVIFile = "Error in avi file. Probably codec missing";
		#endregion

		#region Timeouts texts
		//Var<sBaudrate name="sBaudrate" type="string">
		string sBaudrate = "Baudrate";
		//Var<sTCPError name="sTCPError" type="string">
		string sTCPError = "TCP Error";
		//Var<sCantConnecttoTCPPort name="sCantConnecttoTCPPort" type="string">
		string sCantConnecttoTCPPort = "Could not connect to TCP port on device! IP address:";
		//Var<sCantSendDatatoTCPPort name="sCantSendDatatoTCPPort" type="string">
		string sCantSendDatatoTCPPort = "Could not send data to TCP port on device! IP address:";
		//Var<sCantCloseTCPPort name="sCantCloseTCPPort" type="string">
		string sCantCloseTCPPort = "Could not close TCP port! Device IP address:";
		#endregion

		#region Checking Parameters texts
		//Var<sWrongResolution name="sWrongResolution" type="string">
		string sWrongResolution = "Wrong resolution";
		//Var<sWrongResolutionAdjustDisplayResolution name="sWrongResolutionAdjustDisplayResolution" type="string">
		string sWrongResolutionAdjustDisplayResolution = "Wrong resolution! Please adjust project resolution to display resolution";
		//Var<sWrongColorType name="sWrongColorType" type="string">
		string sWrongColorType = "Wrong color type";
		//Var<sWrongColorTypeAdjustDisplayColorType name="sWrongColorTypeAdjustDisplayColorType" type="string">
		string sWrongColorTypeAdjustDisplayColorType = "Wrong color type! Please adjust project color type to display color type";
		//Var<sCantExportEmbeddedWipe name="sCantExportEmbeddedWipe" type="string">
		string sCantExportEmbeddedWipe = "You cannot export embedded wipe";
		//Var<sCantRenameEmbeddedWipe name="sCantRenameEmbeddedWipe" type="string">
		string sCantRenameEmbeddedWipe = "You cannot rename embedded wipe";
		//Var<sCantRemoveEmbeddedWipe name="sCantRemoveEmbeddedWipe" type="string">
		string sCantRemoveEmbeddedWipe = "You cannot remove embedded wipe";
		//Var<sCantEditEmbeddedWipe name="sCantEditEmbeddedWipe" type="string">
		string sCantEditEmbeddedWipe = "You cannot edit embedded wipe";
		#endregion

		#region Connection texts
		//Var<sOpeningConnection name="sOpeningConnection" type="string">
		string sOpeningConnection = "Opening connection";
		//Var<sConnectionOpened name="sConnectionOpened" type="string">
		string sConnectionOpened = "Connection opened";
		//Var<sDisplayTurnedOff name="sDisplayTurnedOff" type="string">
		string sDisplayTurnedOff = "Display turned off";
		#endregion

		#region Read active panels texts
		//Var<sLoadingActivePanels name="sLoadingActivePanels" type="string">
		string sLoadingActivePanels = "Loading active panels";
		//Var<sActivePanelsSuccessfullyLoaded name="sActivePanelsSuccessfullyLoaded" type="string">
		string sActivePanelsSuccessfullyLoaded = "Active panels successfully loaded";
		//Var<sActivePanelsNOTLoaded name="sActivePanelsNOTLoaded" type="string">
		string sActivePanelsNOTLoaded = "Active panels NOT loaded";
		#endregion
		#endregion

		//Var<sEmbeddedWipe name="sEmbeddedWipe" type="string">
		string sEmbeddedWipe = "Embedded";

		#region AktivniPaneli column names
		//Var<dgvAktivniPaneliPanel name="AktivniPaneliPanel" type="string">
		string dgvAktivniPaneliPanel = "Panel";
		//Var<dgvAktivniPaneliList name="AktivniPaneliList" type="string">
		string dgvAktivniPaneliList = "List";
		//Var<dgvAktivniPaneliShow name="AktivniPaneliShow" type="string">
		string dgvAktivniPaneliShow = "Panel";
		//Var<dgvAktivniPaneliWipe name="AktivniPaneliWipe" type="string">
		string dgvAktivniPaneliWipe = "Wipe";
		//Var<dgvAktivniPaneliWipeSpeed name="AktivniPaneliWipeSpeed" type="string">
		string dgvAktivniPaneliWipeSpeed = "WipeSpeed";
		//Var<dgvAktivniPaneliEffect name="AktivniPaneliEffect" type="string">
		string dgvAktivniPaneliEffect = "Effect";
		//Var<dgvAktivniPaneliRollingSpeed name="AktivniPaneliRollingSpeed" type="string">
		string dgvAktivniPaneliRollingSpeed = "Rolling Speed";
		//Var<dgvAktivniPaneliFont name="AktivniPaneliFont" type="string">
		string dgvAktivniPaneliFont = "Font";
		//Var<dgvAktivniPaneliZoom name="AktivniPaneliZoom" type="string">
		string dgvAktivniPaneliZoom = "Zoom";
		//Var<dgvAktivniPaneliFreeze name="AktivniPaneliFreeze" type="string">
		string dgvAktivniPaneliFreeze = "Freeze (1/10 sec)";
		//Var<dgvAktivniPaneliLoop name="AktivniPaneliLoop" type="string">
		string dgvAktivniPaneliLoop = "Loop";
		//Var<dgvAktivniPaneliTextRow name="AktivniPaneliTextRow" type="string">
        string dgvAktivniPaneliTextRow = "Text Row";
		#endregion

		#region File Explorer Texts
		//Var<sgrupaProject name="sgrupaProject" type="string">
		string sgrupaProject = "Project";
		//Var<sgrupaExternalMemory name="sgrupaExternalMemory" type="string">
		string sgrupaExternalMemory = "External Memory";
		//Var<sgrupaExternalMedia name="sgrupaExternalMedia" type="string">
		string sgrupaExternalMedia = "Media";
		//Var<sgrupaExternalMediaFST name="sgrupaExternalMediaFST" type="string">
		string sgrupaExternalMediaFST = "FST";
		//Var<sgrupaExternalMediaFAT name="sgrupaExternalMediaFAT" type="string">
		string sgrupaExternalMediaFAT = "FAT";
		//Var<sgrupaExternalMediaAnimations name="sgrupaExternalMediaAnimations" type="string">
		string sgrupaExternalMediaAnimations = "Animations";
		//Var<sgrupaExternalMediaWipes name="sgrupaExternalMediaWipes" type="string">
		string sgrupaExternalMediaWipes = "Wipes";
		//Var<sgrupaExternalMediaImages name="sgrupaExternalMediaImages" type="string">
		string sgrupaExternalMediaImages = "Images";
		//Var<sgrupaExternalFonts name="sgrupaExternalFonts" type="string">
		string sgrupaExternalFonts = "Fonts";
		//Var<sgrupaInternalMemory name="sgrupaInternalMemory" type="string">
		string sgrupaInternalMemory = "Internal Memory";
		//Var<sgrupaInternalLists name="sgrupaInternalLists" type="string">
		string sgrupaInternalLists = "Lists";
		//Var<sgrupaInternalFonts name="sgrupaInternalFonts" type="string">
		string sgrupaInternalFonts = "Fonts";
		//Var<sgrupaInternalSequencerLists name="sgrupaInternalSequencerLists" type="string">
		string sgrupaInternalSequencerLists = "Sequencer Lists";

		//Var<sDisplayDoesntSupportAllSchedulerEventTypes name="sDisplayDoesntSupportAllSchedulerEventTypes" type="string">
		string sDisplayDoesntSupportAllSchedulerEventTypes = "Display doesn't support all scheduler event types";

		//Var<sSequences name="sSequences" type="string">
		string sSequences = "Sequences";
		//Var<sRemoveSequencerScenes name="sRemoveSequencerScenes" type="string">
		string sRemoveSequencerScenes = "Please remove some sequencer scenes";
		//Var<sRemoveSequences name="sRemoveSequences" type="string">
		string sRemoveSequences = "Please remove some sequences";
		//Var<sRemoveLists name="sRemoveLists" type="string">
		string sRemoveLists = "Please remove some lists";

        //Var<sWritingProjectSequencerList name="sWritingProjectSequencerList" type="string">
        string sWritingProjectSequencerList = "Writing project seguencer lists";
        #endregion

		#region Messages texts
		//Var<sDeviceSequencerConfiguration name="sDeviceSequencerConfiguration" type="string">
		string sDeviceSequencerConfiguration = "Device sequencer type different from current sequencer configuration.";
		//Var<sCurrent name="sCurrent" type="string">
		string sCurrent = "Current";
		//Var<sReadFromDevice name="sReadFromDevice" type="string">
		string sReadFromDevice = "Read From Device";
		//Var<sSequencerConfiguration name="sSequencerConfiguration" type="string">
		string sSequencerConfiguration = "Sequencer configuration";

		//Var<sSequencerConfigurationDontExist name="sSequencerConfigurationDontExist" type="string">
		string sSequencerConfigurationDontExist = "Sequencer configuration don't exist";
		//Var<sUsingSequencerConfiguration name="sUsingSequencerConfiguration" type="string">
		string sUsingSequencerConfiguration = "Using sequencer configuration";

		//Var<sDeviceDoesntSupportSequencerMode name="sDeviceDoesntSupportSequencerMode" type="string">
		string sDeviceDoesntSupportSequencerMode = "Device doesn't support sequencer mode. Sequences will not be loaded.";
		#endregion

		#region Old System Code
		int iGrupaElemenataTime = 0;
		int iPozicijaElemenataTime = 0;
		int iGrupaElemenataDate = 0;
		int iPozicijaElemenataDate = 0;
		int iPoslednjiIzvrsenSat = 0;
		int iPoslednjiIzvrsenMin = 0;
		int iPoslednjiIzvrsenTemp = 0;
		#endregion

		#endregion

		public MainForm(string[] args)
		{
			InitializeComponent();

			// Period is assigned before Start so the very first tick already runs at
			// TickFrequency. The handler is attached here, before the rest of the constructor has
			// set up the fields it may read.
			mmtimer.Tick += new EventHandler(mmtimer_Tick);
			mmtimer.Period = TickFrequency;
			mmtimer.Start();

			// OpenSubKey returns null when the key was never written, for example on a first run.
			// In that case the menu check keeps its designer default.
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(mruRegKey);
			if (regKey != null)
			{
				// A missing "delSubkey" value reads as 1, so the menu item ends up checked. Only a
				// stored zero unchecks it.
				menuClearRegistryOnExit.Checked = (int)regKey.GetValue("delSubkey", 1) != 0;
				regKey.Close();
			}

			// The recent-files list lives in an "MRU" subkey under the same registry key and holds
			// at most 16 entries.
			mruMenu = new MruStripMenuInline(fileToolStripMenuItem, menuRecentFile, new MruStripMenu.ClickedHandler(OnMruFile), mruRegKey + "\\MRU", 16);

			// The constructor always starts in Display Studio mode. Any switch to Active Panels
			// mode happens later, in PodesiModRada.
			modrada = ModRada.DisplejStudio;

			// The active panels control is filled with its starting values before it is docked
			// into the main panel, so it is complete when first shown.
			PripremiTabeluAktivnihPanelaPocetneVrednosti();
			aktivnipanelikontrola.Dock = DockStyle.Fill;
			panelGlavnaPodloga.Controls.Add(aktivnipanelikontrola);

			PodesiEnkoding();

			this.MouseWheel += new MouseEventHandler(MainForm_MouseWheel);
			this.DoubleBuffered = true;

			// The major and minor numbers come from the assembly version, not from
			// sDisplayStudioVersion.
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			iDisplayStudioMajorVersion = version.Major;
			iDisplayStudioMinorVersion = version.Minor;

			PodesiGenerisanjeSourceKoda();
			PodesiFastRolling();
			PodesiDisplayColorType();

			// These are exact, case-sensitive string matches. If the setting holds any other
			// value, tipdispleja keeps its default and iDubinaBoje and iBrojOsnovnihBoja stay at
			// 1.
			if (Properties.Settings.Default.TipDispleja == "BW")
			{
				tipdispleja = TipDispleja.BW;
				iDubinaBoje = 1;
				iBrojOsnovnihBoja = 1;
			}
			if (Properties.Settings.Default.TipDispleja == "Grayscale")
			{
				tipdispleja = TipDispleja.Grayscale;
				iDubinaBoje = 8;
				iBrojOsnovnihBoja = 1;
			}
			// For RGB, 24 bits over 3 base colours gives 8 bits per colour, the same depth as the
			// single Grayscale channel.
			if (Properties.Settings.Default.TipDispleja == "RGB")
			{
				tipdispleja = TipDispleja.RGB;
				iDubinaBoje = 24;
				iBrojOsnovnihBoja = 3;
			}

			// The saved IP address seeds both the current address and the first device slot.
			// sDeviceIPaddresses has room for exactly one entry at this point.
			iFormatAktivnihPanela = Properties.Settings.Default.FormatActivePanel;
			sCurrentIPAddress = Properties.Settings.Default.IPAddress;
			sDeviceIPaddresses[0] = Properties.Settings.Default.IPAddress;

			// The display configuration is read first because the loads and list fills below
			// depend on the configured display.
			ReadDisplayConfiguration();
			ReadEmbeddedWipes();
			UcitajBiblioteku();
			// The wipe-preview zoom and the frame-extraction helpers are prepared before any
			// image, animation or wipe is put into the lists.
			OdredjivanjeUvelicanjaZaPrikazAnimacijePrelaza();
			PripremiIzdvajanjeFrejmova();
			PripremiIzdvajanjeFrejmovaSaPromenomVelicine();
			// Texts are translated before the lists are filled, so groups and captions are built
			// with the translated strings.
			Prevedi();
			UcitajJezike();
			UbaciSlikeuListu();
			UbaciAnimacijeuListu();
			UbaciUgradjenePrelazeuListu();
			UbaciPrelazeuListu();
			UbaciTekstPaneleuListu();
			UcitajImenaSekvencerskihKonfiguracija();
			// ProveraSekvencerModa decides bSekvencerMod. Every sequencer-only step after this
			// point depends on its result.
			ProveraSekvencerModa();

			// When the sequencer is off, its timeline panel is hidden instead of being populated.
			if (bSekvencerMod)
				UbaciSekvencerNodiTab();
			else
				flpSekvencerVremenskaLinija.Visible = false;

			// Fonts are read, then listed, then placed in the flow panel. Each step uses the
			// result of the one before it.
			UcitajFontove();
			UbaciFontoveuListu();
			UbaciFontoveuFLP();

			// Sequencer commands are loaded before the configuration and the subprogram list, and
			// only when sequencer mode is on.
			if (bSekvencerMod)
			{
				UcitajSekvencerKomande();
				UcitajKonfiguracijuSekvencera();
				UbaciSekvencerPodprogrameUListu();
			}

			// This assumes the element tree has at least one root node with a child. An empty tree
			// would throw here.
			TreeNode firstNode = tvElements.Nodes[0].Nodes[0];
			tvElements.SelectedNode = firstNode;
			tnZadnjiSelektovaniTimelineNode = firstNode;

			// The fonts folder is always taken relative to the executable, not relative to the
			// opened project.
			sPutanjaFontovi = Path.GetDirectoryName(Application.ExecutablePath) + "\\Fonts\\";
			Zadnjifolder = Properties.Settings.Default.Zadnjifolder;

			// The first command-line argument is opened only if it names an existing file. Any
			// other arguments are ignored.
			if (args.Length > 0 && File.Exists(args[0]))
			{
				Zadnjifolder = Path.GetDirectoryName(args[0]);
				// A bare file name has no directory part, so GetDirectoryName returns an empty
				// string. The name is then rebuilt against the executable folder. For example,
				// "a.dds" becomes the executable folder plus "\a.dds".
				if (Zadnjifolder == "")
				{
					Zadnjifolder = Path.GetDirectoryName(Application.ExecutablePath);
					args[0] = Zadnjifolder + "\\" + args[0];
				}
				// The project is loaded before the tab text boxes are set up and before gamma
				// correction is calculated.
				LoadDDSFile(args[0]);
			}

			PodesiTabTextBox();
			if (bSekvencerMod)
				PodesiTabTextBoxSekvencer();

			// The RGB conversion configuration is read only for RGB displays. It is read before
			// the gamma correction that follows.
			if (tipdispleja == TipDispleja.RGB)
				UcitajTRS_RGBKonfiguraciju();

			RacunajGammaKorekciju();
		}

		/// <summary>
		/// This runs when a recent file is picked. With unsaved changes the user is asked first:
		/// Yes saves and then opens, No opens without saving, and Cancel or closing the dialog
		/// keeps the current project open.
		/// </summary>
		private void OnMruFile(int number, string filename)
		{
			if (bSaveProject)
			{
				DialogResult result = MessageBox.Show(sSaveProjectQuestion, sSaveProject, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
				if (result == DialogResult.Yes)
				{
					SaveDialog();
					OpenProjectFromMRU(number, filename);
					return;
				}
				if (result == DialogResult.No)
				{
					OpenProjectFromMRU(number, filename);
					return;
				}
			}
			else
			{
				OpenProjectFromMRU(number, filename);
			}
		}

		/// <summary>
		/// The picked entry is moved to the top of the list before its file is checked. If the file
		/// is gone, the user is told and the entry is removed rather than opened.
		/// </summary>
		private void OpenProjectFromMRU(int number, string filename)
		{
			mruMenu.SetFirstFile(number);
			if (File.Exists(filename))
			{
				// Remembering the project's folder makes later file dialogs start there.
				Zadnjifolder = Path.GetDirectoryName(filename);
				LoadDDSFile(filename);
				return;
			}
			MessageBox.Show(sFileDontExist, sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			mruMenu.RemoveFile(number);
		}

		private void menuClearRegistryOnExit_Click(object sender, System.EventArgs e)
		{
			menuClearRegistryOnExit.Checked = !menuClearRegistryOnExit.Checked;
		}

		private void PodesiSirokeFontove()
		{
		}

		/// <summary>
		/// Reads the [Initial] section of Settings.ini next to the executable. It sets the work
		/// mode, whether Display Studio mode may be chosen, an optional project to open at start,
		/// the display-type lock and loading from the library.
		/// </summary>
		private void PodesiModRada()
		{
			// This value is returned for a key that has no value. The numeric keys pass it to
			// int.Parse.
			string sDefault = "???";
			string sExeFolder = Path.GetDirectoryName(Application.ExecutablePath);
			string sIniFile = sExeFolder + "\\Settings.ini";
			bool bDisplayStudioModeEnabled = true;
			bool bLoadDDSOnStart = false;
			string sDDSFilePath = "";
			string sDDSFileName = "";

			GetCategories(sIniFile);
			string sCategory = "Initial";
			List<string> keys = GetKeys(sIniFile, sCategory);

			foreach (string key in keys)
			{
				// Workmode 1 selects Display Studio mode. Any other number selects Active Panels
				// mode.
				if (key == "Workmode")
				{
					if (int.Parse(GetIniFileString(sIniFile, sCategory, key, sDefault)) == 1)
						modrada = ModRada.DisplejStudio;
					else
						modrada = ModRada.AktivniPaneli;
				}
				if (key == "DisplayStudioModeEnabled")
				{
					// Any nonzero number counts as true for this key, for LoadDDSonStart and for
					// LoadFromLibrary.
					bDisplayStudioModeEnabled = int.Parse(GetIniFileString(sIniFile, sCategory, key, sDefault)) != 0;
				}
				if (key == "LoadDDSonStart")
				{
					bLoadDDSOnStart = int.Parse(GetIniFileString(sIniFile, sCategory, key, sDefault)) != 0;
				}
				if (key == "DDSFilePath")
				{
					sDDSFilePath = GetIniFileString(sIniFile, sCategory, key, sDefault);
				}
				if (key == "DDSFileName")
				{
					sDDSFileName = GetIniFileString(sIniFile, sCategory, key, sDefault);
				}
				// Only the exact string "1" hides the display-mode control. Any other value leaves
				// it as it is.
				if (key == "DisplayTypeLocked" && GetIniFileString(sIniFile, sCategory, key, sDefault) == "1")
				{
					tsDisplayMode.Visible = false;
				}
				if (key == "LoadFromLibrary")
				{
					bLoadFromLibrary = int.Parse(GetIniFileString(sIniFile, sCategory, key, sDefault)) != 0;
				}
			}

			// Setting DisplayStudioModeEnabled to 0 disables the mode-switch item, which locks the
			// user into the work mode chosen above.
			tsDisplayStudioAktivniPaneliModRada.Enabled = bDisplayStudioModeEnabled;

			if (bLoadDDSOnStart)
			{
				// An empty DDSFilePath falls back to the executable folder. The file name is
				// appended with a backslash in either case.
				if (sDDSFilePath.Length == 0)
					sDDSFilePath = sExeFolder;

				if (File.Exists(sDDSFilePath + "\\" + sDDSFileName))
					LoadDDSFile(sDDSFilePath + "\\" + sDDSFileName);
				else
					MessageBox.Show(sFileDontExist, sError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			// The switch to Active Panels mode runs last, after any start-up project has been
			// loaded.
			if (modrada == ModRada.AktivniPaneli)
				PrebaciuAktivniPaneliMod();
		}
		}
        #endregion
}
