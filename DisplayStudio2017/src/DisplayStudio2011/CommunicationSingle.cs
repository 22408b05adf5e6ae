/*
 * Sets up a link to one display and applies that display's properties to the main editor. The user
 * picks a serial port or an Ethernet address, which a UDP broadcast search can fill in. Get From
 * Display reads the device's parameters into this form's public fields and controls; OK then
 * copies them into mainform and the saved settings and starts the main form's refresh work.
 * Connect takes a separate, event-driven path through a LORSATROController, whose reply is handled
 * on the main form's thread and announced through SuportedTypesSend. The caller must set mainform
 * before OK, Connect or the one-wire settings are used, and any value not read from a display
 * reaches OK as its default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace DisplayStudio2017
{
	/// <summary>
	/// Values read from a display are held in this form's public fields until OK hands them to
	/// mainform. The one-wire settings dialog receives this instance through its
	/// communicationSingle field.
	/// </summary>
	public class CommunicationSingle : System.Windows.Forms.Form
	{
		#region Variable
		/// <summary>
		/// Set to true by OcitajDisplej, and only when a Sign CFG parameter comes with the RGB
		/// colour type. OK passes it to mainform, where it decides whether the TRS RGB
		/// configuration is loaded; nothing in this form sets it back to false.
		/// </summary>
		public bool bTRS;
		/// <summary>
		/// OK, Connect and the one-wire settings button all dereference this without a check, so
		/// the creator of the dialog has to assign it before showing the form.
		/// </summary>
		public MainForm mainform;
		/// <summary>
		/// Stays null unless the Settings section of Settings.ini has a Language key. Prevedi
		/// passes it both to the control translation and to the name of the strings file.
		/// </summary>
		string sLanguage=null;
		/// <summary>
		/// Stays -1 until a display reports a Sign CFG for an RGB type.
		/// </summary>
		public int iSignCFG = -1;
		/// <summary>
		/// These built-in English texts are the defaults for the messages. Prevedi replaces each
		/// one whose field name appears as a key in the Strings section of the language file.
		/// </summary>
		string sCheckNetworkAdapter = "Check is network adapter connected";
		string sWrongIPAddressFormat = "Wrong IP address format";
		string sDisplayResolutionIs = "Display resolution is";
		string sThisDeviceIsNOTDisplay = "This device is NOT display";
		string sCantConnectToDisplay = "Can't connect to display";
		string sSuccess = "Success";
		string sError = "Error";
		string sNoParameters = "No device detected";
		string sComPortAlreadyUsed = "COM Port already used";
		string sCantOpenPort = "Can't open port ";
		string sCantOpenSocket = "Can't open socket! Socket already used or no active ethernet interface";
		string sNoActiveEthernetInterface = "No active ethernet interface";
		string sWideFontsNotSupported = "This project contains wide fonts which are not supported by connected display. Please remove wide fonts from Fonts line";
		string sNotAllowed = "Not allowed";
		string sSequencerConfiguration = "Sequencer configuration";
		string sSequencerConfigurationDontExist = "Sequencer configuration don't exist";
		string sUsingSequencerConfiguration = "Using sequencer configuration";
		//M2
		private System.Net.Sockets.UdpClient udpSearch;
		/// <summary>
		/// Broadcast target for device search on port 1898.
		/// </summary>
		System.Net.IPEndPoint RemoteIpEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Broadcast, 1898);
		System.Net.IPEndPoint RemoteIpEndPoint2 = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 1898);

		public int iNumOfDisplays = 1;
		public int iNumofVerticalDisplays = 1;
		public int iNumofHorizontalDisplays = 1;
		/// <summary>
		/// After a search, OsveziIPAdrese fills this with every IP that was found. OK then replaces
		/// it with a one-element array holding the chosen IP and copies that array into mainform.
		/// </summary>
		public string[] sDeviceIPaddresses = new string[0];

		//4.11.2014
		public int iLoadStatusRBR;
		/// <summary>
		/// These fields describe the one-wire memory layout. They are shown in the one-wire
		/// settings dialog and copied into mainform by IskopirajVrednostiParametarauMainForm on
		/// either OK branch.
		/// </summary>
		public int iFontFlashAddr;
		public int iFontTableAddr;
		public int iFontTableCount;
		public int iFontRAMAddr;
		public int iFontRAMSize;
		public int iListTimersAddr;
		public int iListTimersCount;
		public int iMaxPacketSize;
		/// <summary>
		/// Starts true and stays true until a display is read. OcitajDisplej sets it from Large
		/// font support, and OK warns on Ethernet when it is false but the project still uses a
		/// wide font.
		/// </summary>
		public bool bWideFonts = true;
		public int iOcitanaSirina;
		public int iOcitanaVisina;
		public int iLargeFontSupport;
		/// <summary>
		/// Holds the pixel colour the dialog offers. Get From Display and the colour button change
		/// it, and OK compares its R, G and B with the editor's colour to decide whether images are
		/// redrawn.
		/// </summary>
		public System.Drawing.Color BojaPiksela = Color.White;

		//20.9.2018
		public int iListPointersAddr = 742;
		public int iListPointersCount = 32;
		public int iListPanelsAddr = 15774;
		public int iListPanelsCount = 256;
		public int iIntFlashAddr = 774;
		public int iIntFlashSize = 15000;
		public int iBlockSize = 264;
		public int iFlashSize = 4096;
		//29.5.2019
		public int iOneWireTimeout = 20;
		//30.9.2020
		public decimal dSekvencerVerzija = 1.0M;
		/// <summary>
		/// Holds the configuration name read from the display. It stays empty until a read supplies
		/// one, and OK looks for it only when the sequencer version is 2 or above.
		/// </summary>
		public string sSekvencerKonfiguracijaIme="";
		//15.10.2024
		public int iDubinaBoje = 1;
		public int iBrojOsnovnihBoja = 1;
		/// <summary>
		/// Cleared at the start of each OK. It is set when sequencer mode is entered or the
		/// configuration name changes, and then it forces a sequencer reload and a full refresh and
		/// lets the sequencer lists be rebuilt.
		/// </summary>
		private bool bSekvencerKonfiguracijaPromenjena;

		List<bool> PripadaPodmrezi = new List<bool>();
		List<string> IPAddresses = new List<string>();
		List<string> SubnetMasks = new List<string>();
		List<string> DefaultGateways = new List<string>();
        
        /// <summary>
        /// The display's reported Frame period and Frame period ratio replace these defaults. OK
        /// hands both to mainform before WriteDisplaysConfiguration runs.
        /// </summary>
        public int iFramePeriod = 128;
        public int iFramePeriodRatio = 1;

		#endregion Variable

		#region Deklaracija
		/// <summary>
		/// The API writes its result into the string passed as lpReturnString. That is why the
		/// helpers pass a space-filled string of the buffer size and then split the result on '\0'.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

		[System.Runtime.InteropServices.DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
		static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

		/// <summary>
		/// Holds the components that need disposing with the form; errorProvider1 is created with
		/// it.
		/// </summary>
		private IContainer components;

		#region Specification
		private System.Windows.Forms.GroupBox gbCommunication;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.ComboBox cmbSearch;
		private System.Windows.Forms.RadioButton rbEthernet;
		private System.Windows.Forms.RadioButton rbSerial;
		private System.Windows.Forms.Label lCOMPort;
		private System.Windows.Forms.ComboBox cmbBaudRate;
		private System.Windows.Forms.ComboBox cmbPortName;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion Specification

		#region Properties
		private System.Windows.Forms.GroupBox gbDisplayProperties;
		private System.Windows.Forms.Button btnGetFromDisplay;
		private System.Windows.Forms.Label lDisplayHeight;
		private System.Windows.Forms.Label lDisplayWidth;
		public System.Windows.Forms.NumericUpDown numDisplayHeight;
		public System.Windows.Forms.NumericUpDown numDisplayWidth;
		public System.Windows.Forms.NumericUpDown numFormatActivePanel;
		private System.Windows.Forms.Label lFormatActivePanel;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		public System.Windows.Forms.CheckBox cbLoadFromLibrary;
		private System.Windows.Forms.Label lLoadFromLibrary;

		//27.2.2007
		public System.Windows.Forms.Button btnPixelColor;
		//4.4.2007
		public System.Windows.Forms.CheckBox cbOblikKrsta;
		private System.Windows.Forms.Label lDisplayCrossShape;
		private System.Windows.Forms.Label lPixelColor;
		//vertical i horizontal segmenti
		public System.Windows.Forms.NumericUpDown numHorizontalSegmentsHeight;
		public System.Windows.Forms.NumericUpDown numVerticalSegmentsWidth;
		private System.Windows.Forms.Label lHorizontalSegmentsHeight;
		private System.Windows.Forms.Label lVerticalSegmentsWidth;
		//28.5.2019
		private System.Windows.Forms.Button btnOneWireCommunicationSettings;
		public System.Windows.Forms.CheckBox cbOneWireCommunication;
		//29.5.2019
		public System.Windows.Forms.Label lblBaudRate;
		//19.9.2020
		private FlowLayoutPanel flowLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel2;
		private FlowLayoutPanel flowLayoutPanel3;
		private FlowLayoutPanel flowLayoutPanel5;
		private FlowLayoutPanel flowLayoutPanel7;
		private FlowLayoutPanel flpPixelColor;
		//23.2.2021
		private FlowLayoutPanel flowLayoutPanel4;
		//15.10.2024
		private FlowLayoutPanel flowLayoutPanel8;
		private Label lColorType;
		public ComboBox cmbColorType;
		//2017
		public ComboBox cmbHostIp;
		private Button btnConnect;
		#endregion Properties
		#endregion Deklaracija

		//2017 - connection through LORSATROController
		public delegate void SuportedTypesHandler(List<int> sTypes);
		/// <summary>
		/// Raised with the file types the device lists in Table-Libraries ("FT" + type rows), or
		/// with null when the device gives no such list or the connection is closed.
		/// </summary>
		public event SuportedTypesHandler SuportedTypesSend;
		/// <summary>
		/// A new controller is built on each Connect press, for the link that was just saved. Its
		/// replies and errors arrive through the two events subscribed in btnConnect_Click.
		/// </summary>
		private LORSATRO.LORSATROController controller;
		/// <summary>
		/// True while the button offers Connect. setConnectButtonText keeps this flag and the
		/// button text in step.
		/// </summary>
		private bool bPovezi = true;

		#region C_tor
		/// <summary>
		/// InitializeComponent has to run first, because the port list, the translation and the
		/// saved values all write into controls it creates. A saved width outside the control's
		/// 4-10000 range, or a height outside 1-10000, makes the Value setter throw.
		/// </summary>
		public CommunicationSingle()
		{
			InitializeComponent();
			PronadjiCOMPortove();
			Prevedi();

			//4.11.2014
			numDisplayWidth.Value = (decimal)(Properties.Settings.Default.SirinaDispleja);
			numDisplayHeight.Value = (decimal)(Properties.Settings.Default.VisinaDispleja);
			numFormatActivePanel.Value = (decimal)(Properties.Settings.Default.FormatActivePanel);
			cmbSearch.Text = Properties.Settings.Default.IPAddress;
		}
		#endregion C_tor

		/// <summary>
		/// SerialPort.GetPortNames lists the ports present right now, so the list is rebuilt from
		/// scratch on every call. The baud text is restored from the settings as well.
		/// </summary>
		private void PronadjiCOMPortove()
		{
			cmbBaudRate.Text = Properties.Settings.Default.BaudRate.ToString();
			cmbPortName.Text = "";
			cmbPortName.Items.Clear();
			foreach (string s in SerialPort.GetPortNames())
			{
				cmbPortName.Items.Add(s);
			}
			// The saved port is restored only if it still exists. Otherwise the first port is
			// selected, and the field stays empty when there are none.
			if (cmbPortName.Items.Contains(Properties.Settings.Default.PortName))
			{
				cmbPortName.Text = Properties.Settings.Default.PortName;
			}
			else
			{
				if (cmbPortName.Items.Count > 0)
				{
					cmbPortName.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Acts only when Serial becomes checked; the call raised by the button being unchecked
		/// does nothing. The one-wire Settings button keeps whatever state its checkbox's handler
		/// last gave it.
		/// </summary>
		private void rbSerial_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbSerial.Checked == true)
			{
				cmbPortName.Enabled = true;
				cmbBaudRate.Enabled = true;
                //28.5.2019
                cbOneWireCommunication.Enabled = true;
                cmbSearch.Enabled = false;
				btnSearch.Enabled = false;
			}
		}

		/// <summary>
		/// Unchecking the one-wire box raises cbOneWireCommunication_CheckedChanged, which already
		/// disables the Settings button. The next line disables it again explicitly.
		/// </summary>
		private void rbEthernet_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbEthernet.Checked == true)
			{
				cmbPortName.Enabled = false;
				cmbBaudRate.Enabled = false;
                //28.5.2019
                cbOneWireCommunication.Checked = false;
                cbOneWireCommunication.Enabled = false;
                btnOneWireCommunicationSettings.Enabled = false;

                cmbSearch.Enabled = true;
				btnSearch.Enabled = true;
			}
		}

		/// <summary>
		/// The order matters: SearchDevices refills the combo, and OsveziIPAdrese then rebuilds the
		/// address array from it. A failed search has already cleared the combo, so the array ends
		/// up empty.
		/// </summary>
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			//M2
			SearchDevices();
			OsveziIPAdrese();
		}

		/// <summary>
		/// The search is synchronous: it sends one broadcast, waits, drains every reply into
		/// cmbSearch as an "IP   MAC:..." line and selects the first. Any exception inside,
		/// including one from parsing the host address, shows the socket error message.
		/// </summary>
		private void SearchDevices()
		{
			//M2
			cmbSearch.Items.Clear();
			try
			{
				// The client binds to the address typed or chosen in cmbHostIp, with port 0 for
				// any free port. An empty or malformed host text makes IPAddress.Parse throw,
				// which goes to the catch.
				udpSearch = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(cmbHostIp.Text), 0));
				Byte[] PacketByte = new Byte[20];
				// A 20-byte zeroed packet is broadcast to port 1898. Every answering device goes
				// into cmbSearch.
				udpSearch.Send(PacketByte, PacketByte.Length, RemoteIpEndPoint);  //Step 2
				// Clearing the text keeps an earlier typed address from standing in for a device
				// when nobody answers.
				cmbSearch.Text = "";

				string sMacAddress = string.Empty;
				string sMac = string.Empty;
				string sIP = string.Empty;
				string sMask = string.Empty;
				string sGate = string.Empty;
				string sKonsolidovanString = string.Empty;
				string sTmp = string.Empty;

				Byte[] IPArray = new Byte[4];
				Byte[] MaskArray = new byte[4];
				Byte[] GateArray = new byte[4];
				// Only replies already waiting after this 300 ms pause, or arriving while the loop
				// drains them, are listed. The loop ends the first time nothing is available.
				System.Threading.Thread.Sleep(300);

				do
				{
					if (udpSearch.Available > 0)
					{
						// Receive overwrites RemoteIpEndPoint2 with the sender's endpoint; it
						// starts as Any on port 1898. A reply must be at least 20 bytes long.
						// Bytes 8-11 hold the IP, 12-15 the gateway and 16-19 the mask, so the
						// gateway comes before the mask.
						Byte[] received = udpSearch.Receive(ref RemoteIpEndPoint2);
						sMacAddress = ByteArrayToHexString(received);
						IPArray[0] = received[8];
						IPArray[1] = received[9];
						IPArray[2] = received[10];
						IPArray[3] = received[11];
						GateArray[0] = received[12];
						GateArray[1] = received[13];
						GateArray[2] = received[14];
						GateArray[3] = received[15];
						MaskArray[0] = received[16];
						MaskArray[1] = received[17];
						MaskArray[2] = received[18];
						MaskArray[3] = received[19];

						// Characters 6 to 22 of the hex text are bytes 2-7 as "XX-XX-XX-XX-XX-XX".
						sMac = sMacAddress.Substring(6, 17);
						// sMacAddress is reused here as scratch space for the three dotted address
						// strings.
						sMacAddress = ByteArrayToDecimalAdressString(IPArray);
						sIP = sMacAddress;
						sMacAddress = ByteArrayToDecimalAdressString(MaskArray);
						sMask = sMacAddress;
						sMacAddress = ByteArrayToDecimalAdressString(GateArray);
						sGate = sMacAddress;

						switch (sIP.Length)
						{
							case 14:
								sKonsolidovanString = sIP + " MAC:" + sMac;
								break;
							case 13:
								sKonsolidovanString = sIP + "   MAC:" + sMac;
								break;
							case 12:
								sKonsolidovanString = sIP + "     MAC:" + sMac;
								break;
							case 11:
								sKonsolidovanString = sIP + "       MAC:" + sMac;
								break;
							case 10:
								sKonsolidovanString = sIP + "         MAC:" + sMac;
								break;
							default:
								sKonsolidovanString = sIP + " MAC:" + sMac;
								break;
						}


						// Replies with an all-zero MAC are dropped. So is a repeat of the same IP
						// and MAC pair.
						if (sMac != "00-00-00-00-00-00" && cmbSearch.Items.Contains(sKonsolidovanString) == false)
						{
							cmbSearch.Items.Add(sKonsolidovanString);
						}
					}
				}
				while (udpSearch.Available != 0);

				// Selecting the first entry makes it the combo text, which OK, Connect and Get
				// From Display split at the first space.
				if (cmbSearch.Items.Count > 0)
				{
					cmbSearch.SelectedIndex = 0;
				}
				// Each search builds and closes its own client, which frees the bound port again.
				udpSearch.Close();
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Each byte becomes its decimal digits right-padded with dots to four characters. For
		/// {192,168,1,10} that gives "192.168.1...10..". The first pass turns this into
		/// "192.168.1..10.", and the second into "192.168.1.10.". Two passes are needed because a
		/// one-digit byte leaves three dots. The trailing dot is then removed.
		/// </summary>
		private String ByteArrayToDecimalAdressString(Byte[] data)
		{
			StringBuilder sb = new StringBuilder(data.Length * 3);
			foreach (Byte b in data)
				sb.Append(Convert.ToString(b, 10).PadRight(4, '.'));
			sb.Replace("..", ".");
			sb.Replace("..", ".");
			// Removes the trailing dot. Both callers pass four bytes, so the text is never empty
			// here.
			sb.Remove(sb.Length - 1, 1);
			return sb.ToString().ToUpper();
		}

		/// <summary>
		/// Each byte becomes two upper-case hex digits and a dash. {0x0A,0xFF} gives "0A-FF-".
		/// SearchDevices cuts the MAC out of this text by character position, so the fixed
		/// three-characters-per-byte width must stay.
		/// </summary>
		private String ByteArrayToHexString(Byte[] data)
		{
			StringBuilder sb = new StringBuilder(data.Length * 3);
			foreach (Byte b in data)
				sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, '-'));
			// Convert.ToString with base 16 gives lower-case digits. ToUpper is what produces "0A"
			// from "0a", and PadLeft adds the zero for bytes below 16.
			return sb.ToString().ToUpper();
		}

		private void Communication_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// Runs after the constructor, when the form is shown. Neither radio button is checked in
		/// the designer, so one of these assignments always changes a state and raises its handler.
		/// </summary>
		private void Communication_Load(object sender, System.EventArgs e)
		{
			// Checking a radio button raises its CheckedChanged handler, which enables the
			// matching controls.
			if (Properties.Settings.Default.bEthernet == true)
			{
				rbEthernet.Checked = true;
			}
			else
			{
				rbSerial.Checked = true;
			}
			// The baud combo is hidden and holds only one item, so this just keeps its text in
			// step with the saved rate.
			cmbBaudRate.Text = Properties.Settings.Default.BaudRate.ToString();
		}

		/// <summary>
		/// Applies the dialog to the editor in two near-identical branches. Ethernet first
		/// validates the IP, stores it and collapses the device list to one; Serial stores the port
		/// name instead. Both then handle sequencer mode, the size, colour, cross shape, segments
		/// and colour type, and run either a full refresh or a redraw before closing. Because Load
		/// always checks a radio button, one of the branches runs.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			#region Validation
			string sIP;
				// Only the text before the first space is used. This accepts both a typed IP and a
				// search entry of the form "IP   MAC:...".
				sIP = cmbSearch.Text.Split(' ')[0];

			if (rbEthernet.Checked == true)
			{
				// An empty combo fails both checks. The error message then leaves the dialog open
				// with nothing applied.
				if ((cmbSearch.Text.Length > 0) & (IsValidIP(sIP) == true))
				{

					bSekvencerKonfiguracijaPromenjena = false;
					bool bPronadjenaKonfiguracija = false;
					// The sequencer commands are reloaded on every OK, before the version decides
					// on sequencer mode.
					mainform.UcitajSekvencerKomande();
					mainform.dSekvencerVerzija = dSekvencerVerzija;
					// Sequencer version 2 or above turns sequencer mode on. Entering the mode
					// counts as a configuration change, so the sequencer configuration is reloaded
					// and the full refresh below runs.
					if (dSekvencerVerzija >= 2)
					{
						if (mainform.bSekvencerMod == false)
						{
							mainform.UbaciSekvencerNodiTab();
							mainform.PodesiTabTextBoxSekvencer();
							bSekvencerKonfiguracijaPromenjena = true;
						}
						for (int i = 0; i < mainform.listaImenaSekvencerskihKonfiguracija.Count; i++)
						{
							// The name read from the display is matched exactly against the
							// editor's configuration names. When nothing matches, the warning
							// names the configuration that stays in use.
							if (sSekvencerKonfiguracijaIme == mainform.listaImenaSekvencerskihKonfiguracija[i])
							{
								if (sSekvencerKonfiguracijaIme != mainform.sSekvencerKonfiguracijaIme)
								{
									bSekvencerKonfiguracijaPromenjena = true;
									mainform.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
									mainform.iSekvencerKonfiguracija = i;
								}
								bPronadjenaKonfiguracija = true;
								// A new topmost form is passed as owner, which keeps the message
								// above other windows.
								System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, sSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);
								break;
							}
						}
						if (!bPronadjenaKonfiguracija)
						{
							System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, sSequencerConfigurationDontExist + ": " + sSekvencerKonfiguracijaIme + ". " + sUsingSequencerConfiguration + ": " + mainform.sSekvencerKonfiguracijaIme, sSequencerConfigurationDontExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
						if (bSekvencerKonfiguracijaPromenjena)
						{
							mainform.UcitajKonfiguracijuSekvencera();
						}
						// The mode flag is set only after the configuration is loaded. On first
						// entry, UcitajKonfiguracijuSekvencera therefore runs while bSekvencerMod
						// is still false.
						mainform.bSekvencerMod = true;
					}
					else
					{
						// Below version 2, an active sequencer mode is torn down: its subprograms,
						// its tab and its tree node.
						if (mainform.bSekvencerMod == true)
						{
							mainform.IzbaciSekvencerPodprogrameIzListe();
							mainform.tabSequencer.Dispose();
							mainform.tnSekvence.Remove();
						}
						mainform.bSekvencerMod = false;
					}

					// The flag goes to mainform before the check, so it is in place whether or not
					// the warning shows.
					mainform.bWideFonts = bWideFonts;
					// This is only a warning; OK still proceeds and the dialog closes.
					if ((!bWideFonts) && mainform.PostojiSirokiFont())
					{
						System.Windows.Forms.MessageBox.Show(sWideFontsNotSupported, sNotAllowed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					// Copied on every OK from the checkbox below the property group.
					mainform.bLoadFromLibrary = cbLoadFromLibrary.Checked;
					//2.4.2007
					bool bPromenaRezolucije = false;
					// This compares against the saved size before it is overwritten, so it must
					// run ahead of the two assignments. The split-unit size is written either way.
					if ((Properties.Settings.Default.SirinaDispleja != (int)numDisplayWidth.Value) | (Properties.Settings.Default.VisinaDispleja != (int)numDisplayHeight.Value))
					{
						bPromenaRezolucije = true;
						Properties.Settings.Default.SirinaDispleja = (int)numDisplayWidth.Value;
						Properties.Settings.Default.VisinaDispleja = (int)numDisplayHeight.Value;
					}
					//06.09.2019
					Properties.Settings.Default.SirinaDisplejaSplitJedinica = (int)numDisplayWidth.Value;
					Properties.Settings.Default.VisinaDisplejaSplitJedinica = (int)numDisplayHeight.Value;

					// The control limits this to 2 or 3, and both the setting and mainform get the
					// same value.
					Properties.Settings.Default.FormatActivePanel = (int)numFormatActivePanel.Value;
					mainform.iFormatAktivnihPanela = (int)numFormatActivePanel.Value;

					//6.9.2019
					Properties.Settings.Default.bEthernet = rbEthernet.Checked;
					// The single-display dialog always resets the main form to one display,
					// whatever an earlier multi-display setup held.
					mainform.iNumofHorizontalDisplays = 1;
					mainform.iNumofVerticalDisplays = 1;
					mainform.iNumOfDisplays = 1;
					mainform.sDeviceIPaddresses = new string[1];
					sDeviceIPaddresses = new string[1];
					sDeviceIPaddresses[0] = sIP;
					// mainform's array was just allocated with the same length, so CopyTo fills
					// its only slot with the chosen IP.
					sDeviceIPaddresses.CopyTo(mainform.sDeviceIPaddresses, 0);
					// A static copy of the chosen address is kept on MainForm as well.
					MainForm.sCurrentIPAddress = sDeviceIPaddresses[0];
					Properties.Settings.Default.IPAddress = sIP;

					// This saves the size, panel format, link type and IP. The colour type is
					// saved separately further down, and only when it changed.
					Properties.Settings.Default.Save();
					#endregion Validation

					//27.2.2007
					bool bPromenaOdnosaBoja = false;
					// Only R, G and B are compared; alpha is ignored.
					if ((mainform.BojaPiksela.R != BojaPiksela.R) | (mainform.BojaPiksela.G != BojaPiksela.G) | (mainform.BojaPiksela.B != BojaPiksela.B))
					{
						mainform.BojaPiksela = BojaPiksela;
						bPromenaOdnosaBoja = true;
					}
                    //12.02.2018
                    if (cmbColorType.Text == Convert.ToString(MainForm.TipDispleja.RGB))
                    {
                        mainform.BojaPiksela = Color.FromArgb(255, 255, 255);
                    }

					//4.4.2007
					bool bPromenaOblikaPiksela = false;
					// The cross shape changes only when the checkbox differs from the editor, and
					// then it requests a redraw.
					if (mainform.bKrst != cbOblikKrsta.Checked)
					{
						mainform.bKrst = cbOblikKrsta.Checked;
						bPromenaOblikaPiksela = true;
					}

					//horizontal i vertical segments
						mainform.iSirinaSegmenta = (int)numVerticalSegmentsWidth.Value;
						mainform.iVisinaSegmenta = (int)numHorizontalSegmentsHeight.Value;
						// Segmentation is off only when both segment sizes are zero.
						if ((mainform.iSirinaSegmenta == 0) & (mainform.iVisinaSegmenta == 0))
						{
							mainform.bSegmentacijaDispleja = false;
						}
						else
						{
							mainform.bSegmentacijaDispleja = true;
						}

					#region Odredi promenu rezolucije i tipa akje bit mape
					// Set only when the colour type text differs from the saved setting; it forces
					// the full refresh below.
					bool bPromenaRezolucijeIliBitMapa = false;
					// The combo text is compared with enum names, so the combo items must spell
					// "BW", "Grayscale" and "RGB" exactly. Any other text leaves the editor's
					// colour type unchanged.
					if (cmbColorType.Text == Convert.ToString(MainForm.TipDispleja.BW))
					{
						mainform.tipdispleja = MainForm.TipDispleja.BW;
						// The working pair and the read pair are set to the same values for each
						// of the three types.
						mainform.iDubinaBoje = 1;
						mainform.iBrojOsnovnihBoja = 1;
						mainform.iDubinaBojeOcitano = 1;
						mainform.iBrojOsnovnihBojaOcitano = 1;
					}
					if (cmbColorType.Text == Convert.ToString(MainForm.TipDispleja.Grayscale))
					{
						mainform.tipdispleja = MainForm.TipDispleja.Grayscale;
						mainform.iDubinaBoje = 8;
						mainform.iBrojOsnovnihBoja = 1;
						mainform.iDubinaBojeOcitano = 8;
						mainform.iBrojOsnovnihBojaOcitano = 1;
					}
					if (cmbColorType.Text == Convert.ToString(MainForm.TipDispleja.RGB))
					{
						mainform.tipdispleja = MainForm.TipDispleja.RGB;
						mainform.iDubinaBoje = 24;
						mainform.iBrojOsnovnihBoja = 3;
						mainform.iDubinaBojeOcitano = 24;
						mainform.iBrojOsnovnihBojaOcitano = 3;
					}
					// The colour type is saved, and a full refresh is requested, only when the
					// text differs from the stored setting.
					if (Properties.Settings.Default.TipDispleja != cmbColorType.Text)
					{
						Properties.Settings.Default.TipDispleja = cmbColorType.Text;
						Properties.Settings.Default.Save();
						bPromenaRezolucijeIliBitMapa = true;
						// Runs after the new type has been saved.
						mainform.UpisiDisplayColorType();
					}
					#endregion

					// bTRS and iSignCFG are handed over before UpisiTRSRGB runs. For RGB, the TRS
					// configuration is loaded before the gamma correction is computed.
					mainform.bTRS = bTRS;
					mainform.iSignCFG = iSignCFG;
					// Runs for every colour type. The RGB-only steps below depend on bTRS and the
					// type just set.
					mainform.UpisiTRSRGB();
					if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
					{
						//12.1.2017
						if (mainform.bTRS == true)
						{
							mainform.UcitajTRS_RGBKonfiguraciju();
						}
						mainform.RacunajGammaKorekciju();
					}

					// A change of size, sequencer configuration or colour type forces the full
					// refresh. Only otherwise does a colour or shape change redraw the library,
					// transitions and project panels. When the size and the colour both change,
					// only the full refresh runs.
					if ((bPromenaRezolucije == true) | (bSekvencerKonfiguracijaPromenjena) | (bPromenaRezolucijeIliBitMapa))
					{
						// The main loop is stopped around the refresh. Sequencer lists are kept
						// unless the sequencer configuration itself changed, and the keep flag is
						// cleared right after.
						mainform.UgasiMainLoop();
						if (!bSekvencerKonfiguracijaPromenjena)
						{
							mainform.bNeBrisiSekvencerskeListe = true;
						}
						mainform.OsveziZaNovuRezoluciju();
						mainform.bNeBrisiSekvencerskeListe = false;
						mainform.UkljuciMainLoop();

						//M2
						TreeNode treenode = mainform.tvElements.SelectedNode;
						mainform.tvElements.SelectedNode = null;
						mainform.tvElements.SelectedNode = treenode;
					}
					else if ((bPromenaOdnosaBoja == true) | (bPromenaOblikaPiksela == true))
					{
						mainform.PromeniSlikeuLibrary();
						mainform.PromeniBojuPikselaiOblikAnimacijePrelazi();
						mainform.PromeniSlikeiTekstPaneleuProjektu();
					}

                    //21.1.2019
                    mainform.iFramePeriod = iFramePeriod;
                    mainform.iFramePeriodRatio = iFramePeriodRatio;

					mainform.WriteDisplaysConfiguration();
					// The flag and the copied layout are in place before UpisiOneWireCommunication
					// is called.
					mainform.bOneWireCommunication = cbOneWireCommunication.Checked;
					IskopirajVrednostiParametarauMainForm();
					mainform.UpisiOneWireCommunication();


					// Closing happens only after every step above has finished; an exception in
					// any of them leaves the dialog open.
					Close();


				}
				else
				{
				// Validation comes before any change, so the editor and the settings are left
				// untouched here.
				System.Windows.Forms.MessageBox.Show(sWrongIPAddressFormat, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		}
			//4.11.2014 - Serijska komunikacija
			else if (rbSerial.Checked == true)
			{
					// No IP is checked or stored here; the chosen port name is saved instead.
					bSekvencerKonfiguracijaPromenjena = false;
					bool bPronadjenaKonfiguracija = false;
					mainform.UcitajSekvencerKomande();
					mainform.dSekvencerVerzija = dSekvencerVerzija;
					if (dSekvencerVerzija >= 2)
					{
						if (mainform.bSekvencerMod == false)
						{
							mainform.UbaciSekvencerNodiTab();
							mainform.PodesiTabTextBoxSekvencer();
							bSekvencerKonfiguracijaPromenjena = true;
						}
						for (int i = 0; i < mainform.listaImenaSekvencerskihKonfiguracija.Count; i++)
						{
							if (sSekvencerKonfiguracijaIme == mainform.listaImenaSekvencerskihKonfiguracija[i])
							{
								if (sSekvencerKonfiguracijaIme != mainform.sSekvencerKonfiguracijaIme)
								{
									bSekvencerKonfiguracijaPromenjena = true;
									mainform.sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme;
									mainform.iSekvencerKonfiguracija = i;
								}
								bPronadjenaKonfiguracija = true;
								System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, sSequencerConfiguration + ": " + sSekvencerKonfiguracijaIme, sSequencerConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);
								break;
							}
						}
						if (!bPronadjenaKonfiguracija)
						{
							System.Windows.Forms.MessageBox.Show(new System.Windows.Forms.Form { TopMost = true }, sSequencerConfigurationDontExist + ": " + sSekvencerKonfiguracijaIme + ". " + sUsingSequencerConfiguration + ": " + mainform.sSekvencerKonfiguracijaIme, sSequencerConfigurationDontExist, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
						if (bSekvencerKonfiguracijaPromenjena)
						{
							mainform.UcitajKonfiguracijuSekvencera();
						}
						mainform.bSekvencerMod = true;
					}
					else
					{
						if (mainform.bSekvencerMod == true)
						{
							mainform.IzbaciSekvencerPodprogrameIzListe();
							mainform.tabSequencer.Dispose();
							mainform.tnSekvence.Remove();
						}
						mainform.bSekvencerMod = false;
					}

					mainform.bWideFonts = bWideFonts;
					mainform.bLoadFromLibrary = cbLoadFromLibrary.Checked;
					//2.4.2007
					bool bPromenaRezolucije = false;
					if ((Properties.Settings.Default.SirinaDispleja != (int)numDisplayWidth.Value) | (Properties.Settings.Default.VisinaDispleja != (int)numDisplayHeight.Value))
					{
						bPromenaRezolucije = true;
						Properties.Settings.Default.SirinaDispleja = (int)numDisplayWidth.Value;
						Properties.Settings.Default.VisinaDispleja = (int)numDisplayHeight.Value;
					}
					//06.09.2019
					Properties.Settings.Default.SirinaDisplejaSplitJedinica = (int)numDisplayWidth.Value;
					Properties.Settings.Default.VisinaDisplejaSplitJedinica = (int)numDisplayHeight.Value;

					Properties.Settings.Default.FormatActivePanel = (int)numFormatActivePanel.Value;
					mainform.iFormatAktivnihPanela = (int)numFormatActivePanel.Value;

					//6.9.2019
					Properties.Settings.Default.bEthernet = rbEthernet.Checked;
					Properties.Settings.Default.BaudRate = Properties.Settings.Default.BaudRate;
					// The port is taken from the drop-down list, so it is either a listed port or
					// empty.
					Properties.Settings.Default.PortName = cmbPortName.Text;
					Properties.Settings.Default.Save();

				//27.2.2007
				bool bPromenaOdnosaBoja = false;
				if ((mainform.BojaPiksela.R != BojaPiksela.R) | (mainform.BojaPiksela.G != BojaPiksela.G) | (mainform.BojaPiksela.B != BojaPiksela.B))
				{
					mainform.BojaPiksela = BojaPiksela;
					bPromenaOdnosaBoja = true;
				}
                //12.02.2018
                if (cmbColorType.Text == Convert.ToString(MainForm.TipDispleja.RGB))
                {
                    mainform.BojaPiksela = Color.FromArgb(255, 255, 255);
                }


				//4.4.2007
				bool bPromenaOblikaPiksela = false;
				if (mainform.bKrst != cbOblikKrsta.Checked)
				{
					mainform.bKrst = cbOblikKrsta.Checked;
					bPromenaOblikaPiksela = true;
				}
				//horizontal i vertical segments
					mainform.iSirinaSegmenta = (int)numVerticalSegmentsWidth.Value;
					mainform.iVisinaSegmenta = (int)numHorizontalSegmentsHeight.Value;
					if ((mainform.iSirinaSegmenta == 0) & (mainform.iVisinaSegmenta == 0))
					{
						mainform.bSegmentacijaDispleja = false;
					}
					else
					{
						mainform.bSegmentacijaDispleja = true;
					}

				#region Odredi promenu rezolucije i tipa akje bit mape
				bool bPromenaRezolucijeIliBitMapa = false;
				if (cmbColorType.Text == Convert.ToString(MainForm.TipDispleja.BW))
				{
					mainform.tipdispleja = MainForm.TipDispleja.BW;
					mainform.iDubinaBoje = 1;
					mainform.iBrojOsnovnihBoja = 1;
					mainform.iDubinaBojeOcitano = 1;
					mainform.iBrojOsnovnihBojaOcitano = 1;
				}
				if (cmbColorType.Text == Convert.ToString(MainForm.TipDispleja.Grayscale))
				{
					mainform.tipdispleja = MainForm.TipDispleja.Grayscale;
					mainform.iDubinaBoje = 8;
					mainform.iBrojOsnovnihBoja = 1;
					mainform.iDubinaBojeOcitano = 8;
					mainform.iBrojOsnovnihBojaOcitano = 1;
				}
				if (cmbColorType.Text == Convert.ToString(MainForm.TipDispleja.RGB))
				{
					mainform.tipdispleja = MainForm.TipDispleja.RGB;
					mainform.iDubinaBoje = 24;
					mainform.iBrojOsnovnihBoja = 3;
					mainform.iDubinaBojeOcitano = 24;
					mainform.iBrojOsnovnihBojaOcitano = 3;
				}
				if (Properties.Settings.Default.TipDispleja != cmbColorType.Text)
				{
					Properties.Settings.Default.TipDispleja = cmbColorType.Text;
					Properties.Settings.Default.Save();
					bPromenaRezolucijeIliBitMapa = true;
					mainform.UpisiDisplayColorType();
				}
				#endregion

				mainform.bTRS = bTRS;
				mainform.iSignCFG = iSignCFG;
				mainform.UpisiTRSRGB();

				if (mainform.tipdispleja == MainForm.TipDispleja.RGB)
				{
					//12.1.2017
					if (mainform.bTRS == true)
					{
						mainform.UcitajTRS_RGBKonfiguraciju();
					}
					mainform.RacunajGammaKorekciju();
				}

				if ((bPromenaRezolucije == true) | (bSekvencerKonfiguracijaPromenjena) | (bPromenaRezolucijeIliBitMapa))
				{
					mainform.UgasiMainLoop();
					if (!bSekvencerKonfiguracijaPromenjena)
					{
						mainform.bNeBrisiSekvencerskeListe = true;
					}
					mainform.OsveziZaNovuRezoluciju();
					mainform.bNeBrisiSekvencerskeListe = false;
					mainform.UkljuciMainLoop();

					//M2
					TreeNode treenode = mainform.tvElements.SelectedNode;
					mainform.tvElements.SelectedNode = null;
					mainform.tvElements.SelectedNode = treenode;
				}
				else if ((bPromenaOdnosaBoja == true) | (bPromenaOblikaPiksela == true))
				{
					mainform.PromeniSlikeuLibrary();
					mainform.PromeniBojuPikselaiOblikAnimacijePrelazi();
					mainform.PromeniSlikeiTekstPaneleuProjektu();
				}

                //21.1.2019
                mainform.iFramePeriod = iFramePeriod;
                mainform.iFramePeriodRatio = iFramePeriodRatio;

                mainform.WriteDisplaysConfiguration();
				mainform.bOneWireCommunication = cbOneWireCommunication.Checked;
				IskopirajVrednostiParametarauMainForm();
				mainform.UpisiOneWireCommunication();

				Close();
			}
		}

		/// <summary>
		/// Both OK branches call this after setting bOneWireCommunication. iMaxPacketSize lands in
		/// mainform's iPacketSize.
		/// </summary>
		private void IskopirajVrednostiParametarauMainForm()
		{
			mainform.iListPointersAddr = iListPointersAddr;
			mainform.iListPointersCount = iListPointersCount;
			mainform.iListPanelsAddr = iListPanelsAddr;
			mainform.iListPanelsCount = iListPanelsCount;
			mainform.iIntFlashAddr = iIntFlashAddr;
			mainform.iIntFlashSize = iIntFlashSize;
			mainform.iFlashSize = iFlashSize;

			mainform.iFontFlashAddr = iFontFlashAddr;
			mainform.iFontTableAddr = iFontTableAddr;
			mainform.iFontTableCount = iFontTableCount;
			mainform.iFontRAMAddr = iFontRAMAddr;
			mainform.iFontRAMSize = iFontRAMSize;
			mainform.iListTimersAddr = iListTimersAddr;
			mainform.iListTimersCount = iListTimersCount;
				mainform.iPacketSize = iMaxPacketSize;
				// The read-out size comes from the numeric fields, not from this form's
				// iOcitanaSirina or iOcitanaVisina.
				mainform.iOcitanaSirina =(int) numDisplayWidth.Value;
				mainform.iOcitanaVisina = (int)numDisplayHeight.Value;
			//29.5.2019
			mainform.iOneWireTimeout = iOneWireTimeout;
		}

		/// <summary>
		/// Closing here leaves mainform alone. Settings already saved by Get From Display or
		/// Connect stay saved.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// True shows "Connect" and the button opens a connection; false shows "Disconnect".
		/// </summary>
		public void setConnectButtonText(bool bConnect)
		{
			bPovezi = bConnect;
			btnConnect.Text = bConnect ? "Connect" : "Disconnect";
		}

		/// <summary>
		/// Disconnect clears mainform's device state and raises the event with null. Connect checks
		/// and saves the link, builds a controller for the saved link type, subscribes to it and
		/// asks for all parameters. The button stays disabled until a reply or an error comes back.
		/// </summary>
		private void btnConnect_Click(object sender, EventArgs e)
		{
			if (!bPovezi)
			{
				mainform.DeviceParameters.Clear();
				mainform.Connected = false;
				mainform.isOldFirmewareType = false;
				if (SuportedTypesSend != null) SuportedTypesSend(null);
				setConnectButtonText(true);
				return;
			}

			// The chosen link is saved first, because the controller takes its address from the
			// settings, as every other 2017 job does.
			Properties.Settings.Default.bEthernet = rbEthernet.Checked;
			// Only the port name is saved for Serial; the baud rate stays the saved one.
			if (rbEthernet.Checked)
			{
				string sIP = cmbSearch.Text.Split(' ')[0];
				if (!IsValidIP(sIP))
				{
					System.Windows.Forms.MessageBox.Show(sWrongIPAddressFormat, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				Properties.Settings.Default.IPAddress = sIP;
				// A search entry also names the device's MAC, which Setup IP addresses.
				if (cmbSearch.Text.Contains("MAC:"))
					Properties.Settings.Default.MACaddress = cmbSearch.Text.Substring(cmbSearch.Text.IndexOf("MAC:") + 4);
				MainForm.sCurrentIPAddress = sIP;
			}
			else
			{
				Properties.Settings.Default.PortName = cmbPortName.Text;
			}
			Properties.Settings.Default.Save();

			// The branch follows the saved flags. Choosing Serial here does not clear a saved WiFi
			// or Bluetooth flag, so either of those wins over the serial port.
			if (Properties.Settings.Default.bEthernet)
			{
				controller = new LORSATRO.LORSATROController(Properties.Settings.Default.IPAddress, 51812, mainform.UDP51812RecBuffSize);
			}
			else if (Properties.Settings.Default.bWiFi)
			{
				controller = new LORSATRO.LORSATROController(mainform.SerialRecBuffSize);
			}
			else if (Properties.Settings.Default.bBluetooth)
			{
				controller = new LORSATRO.LORSATROController(Properties.Settings.Default.Bluetooth_Address);
			}
			else
			{
				// The program's own serial port is closed so the controller can open it.
				mainform.ZatvoriKomunikaciju();
				controller = new LORSATRO.LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, mainform.SerialRecBuffSize);
			}
			// Both handlers are attached before the request is sent, so a reply that comes at once
			// is still handled.
			controller.ParametersProcessed += controller_ParametersProcessed;
			controller.Error += controller_Error;
			// Disabled so that a second press cannot build another controller while one request is
			// waiting. Both handlers enable it again.
			btnConnect.Enabled = false;
			controller.requestParametersAll();
		}

		/// <summary>
		/// The device answered with its parameters: the main form takes them, the serial number
		/// and the file types of its Table-Libraries rows. Old firmware keeps SM/DM rows instead
		/// of FT rows, and then no type list is sent, so every folder stays shown.
		/// </summary>
		private void controller_ParametersProcessed(LORSATRO.Parametri_v2 processedParams)
		{
			// The reply comes on the controller's thread; the main form is changed on its own.
			mainform.Invoke(new MethodInvoker(delegate
			{
				mainform.DeviceSerialNumber = controller.SerialNumber;
				mainform.DeviceParameters = processedParams;
				mainform.Connected = true;

				List<int> tipovi = null;
				// A negative index means there is no Table-Libraries table. The type list then
				// stays null and the old-firmware flag stays false.
				int tableIndex = processedParams.RedniBrojParametra("Table-Libraries");
				mainform.isOldFirmewareType = false;
				if (tableIndex >= 0)
				{
					List<string> redovi = processedParams.getTableRows(tableIndex);
					mainform.isOldFirmewareType = redovi.Contains("SM") || redovi.Contains("DM");
					foreach (string red in redovi)
					{
						int tip;
						// "FT12" adds 12. "FT" and "FTx" fail TryParse and are skipped. With no FT
						// row at all the list stays null, so subscribers get null and not an empty
						// list.
						if (red.StartsWith("FT") && int.TryParse(red.Substring(2), out tip))
						{
							if (tipovi == null) tipovi = new List<int>();
							tipovi.Add(tip);
						}
					}
				}
				if (SuportedTypesSend != null) SuportedTypesSend(tipovi);

				// The form may close while the request is waiting. mainform is updated anyway, but
				// the disposed button is left alone.
				if (!IsDisposed)
				{
					btnConnect.Enabled = true;
					setConnectButtonText(false);
				}
			}));
		}

		private void controller_Error(string errorMessage, LORSATRO.LORSATROController.ErrorCode errorCode)
		{
			// The handlers are removed first, so nothing more from this controller is handled. The
			// next Connect builds a new one.
			controller.ParametersProcessed -= controller_ParametersProcessed;
			controller.Error -= controller_Error;
			// Once the form is disposed, the error is dropped without a message.
			if (IsDisposed) return;
			this.Invoke(new MethodInvoker(delegate
			{
				btnConnect.Enabled = true;
				System.Windows.Forms.MessageBox.Show(sCantConnectToDisplay + ": " + errorMessage, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}));
		}

		#region Prevodjenje
		/// <summary>
		/// Reads Settings.ini next to the executable. Keys are handled in file order, so Language
		/// must come before Identifiers, or translation runs with a null language. "Identifiers" =
		/// "1" shows control identifiers instead of translated text. Missing keys leave the
		/// built-in English strings.
		/// </summary>
		private void Prevedi()
		{
			// A new Prevod is created for whichever of the two modes the Identifiers value picks.
			Prevod prevod;
			string sNepoznatString = "???";
			string sSettingsPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
			string sSettingsFile = sSettingsPath + @"\Settings.ini";
			GetCategories(sSettingsFile);
			List<string> lista = GetKeys(sSettingsFile, "Settings");
			foreach (string sKey in lista)
			{
				if (sKey == "Language")
				{
					sLanguage = GetIniFileString(sSettingsFile, "Settings", sKey, sNepoznatString);
				}

				if (sKey == "Identifiers")
				{
					if (GetIniFileString(sSettingsFile, "Settings", sKey, sNepoznatString) == "1")
					{
						prevod = new Prevod();
						prevod.Identifikatori(this.Controls);
					}
					else
					{
						prevod = new Prevod();
						prevod.Prevedi(sLanguage, this.Controls);
					}
				}
			}
			// With no Language key this becomes "lng_.ini".
			string sStringsFile = sSettingsPath + "\\lng_" + sLanguage + ".ini";
			GetCategories(sStringsFile);
			lista = GetKeys(sStringsFile, "Strings");
			// Keys are compared with == and so are case-sensitive: only a key spelled exactly like
			// a field name replaces that field's text. sCommunicatonForm, spelled as written, sets
			// the form's title.
			foreach (string sKey in lista)
			{
				if (sKey == "sCommunicatonForm")
				{
					this.Text = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sCheckNetworkAdapter")
				{
					sCheckNetworkAdapter = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sWrongIPAddressFormat")
				{
					sWrongIPAddressFormat = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sError")
				{
					sError = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sSuccess")
				{
					sSuccess = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sDisplayResolutionIs")
				{
					sDisplayResolutionIs = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sThisDeviceIsNOTDisplay")
				{
					sThisDeviceIsNOTDisplay = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sCantConnectToDisplay")
				{
					sCantConnectToDisplay = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sNoParameters")
				{
					sNoParameters = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sComPortAlreadyUsed")
				{
					sComPortAlreadyUsed = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sCantOpenPort")
				{
					sCantOpenPort = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sCantOpenSocket")
				{
					sCantOpenSocket = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sNoActiveEthernetInterface")
				{
					sNoActiveEthernetInterface = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sWideFontsNotSupported")
				{
					sWideFontsNotSupported = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sNotAllowed")
				{
					sNotAllowed = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sSequencerConfiguration")
				{
					sSequencerConfiguration = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sSequencerConfigurationDontExist")
				{
					sSequencerConfigurationDontExist = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
				if (sKey == "sUsingSequencerConfiguration")
				{
					sUsingSequencerConfiguration = GetIniFileString(sStringsFile, "Strings", sKey, sNepoznatString);
				}
			}
		}
		#endregion Prevodjenje

		#region INI File
		/// <summary>
		/// The API returns names separated by '\0' and ends the list with a second '\0'. The rest
		/// of the buffer keeps its space padding. The last two split pieces, the empty entry and
		/// the padding, are dropped.
		/// </summary>
		private static List<string> GetCategories(string iniFile)
		{
			string sResult = new string(' ', 65536);
			GetPrivateProfileString(null, null, null, sResult, 65536, iniFile);
			List<string> lista = new List<string>(sResult.Split('\0'));
			lista.RemoveRange(lista.Count - 2, 2);
			return lista;
		}

		/// <summary>
		/// Works like GetCategories, for the key names of one section. A Settings section with
		/// Language and Identifiers returns "Language\0Identifiers\0\0" and then the padding; the
		/// split gives four pieces, and the last two are dropped.
		/// </summary>
		private static List<string> GetKeys(string iniFile, string category)
		{
			string sResult = new string(' ', 32768);
			GetPrivateProfileString(category, null, null, sResult, 32768, iniFile);
			List<string> lista = new List<string>(sResult.Split('\0'));
			lista.RemoveRange(lista.Count - 2, 2);
			return lista;
		}

		/// <summary>
		/// Values end at the first '\0'. At most 1023 characters come back.
		/// </summary>
		private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
		{
			string sResult = new string(' ', 1024);
			// If the key is missing, the API copies defaultValue into the buffer instead.
			GetPrivateProfileString(category, key, defaultValue, sResult, 1024, iniFile);
			return (sResult.Split('\0')[0]);
		}
		#endregion INI File

		/// <summary>
		/// Typing into the port combo is ignored; a port can only be picked from the list.
		/// </summary>
		private void cmbPortName_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Typing into the baud combo is ignored as well.
		/// </summary>
		private void cmbBaudRate_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// The link flag and the IP or port are saved before the read. They stay saved even when
		/// the read fails or the dialog is later cancelled.
		/// </summary>
		private void btnGetFromDisplay_Click(object sender, EventArgs e)
		{
			//M2
			Properties.Settings.Default.bEthernet = rbEthernet.Checked;

			string sIP;
				sIP = cmbSearch.Text.Split(' ')[0];

			if (Properties.Settings.Default.bEthernet == true)
				{
					if ((cmbSearch.Text.Length > 0) & (IsValidIP(sIP) == true))
					{
						Properties.Settings.Default.IPAddress = sIP;
						Properties.Settings.Default.Save();
						OcitajDisplej();
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(sWrongIPAddressFormat, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
				else
				{
					Properties.Settings.Default.BaudRate = Properties.Settings.Default.BaudRate;
					Properties.Settings.Default.PortName = cmbPortName.Text;
					Properties.Settings.Default.Save();
					OcitajDisplej();
				}

		}

		/// <summary>
		/// Reads the device with a blocking Parametri.OcitajParametre call. It only fills this
		/// form's fields and controls; mainform changes nothing until OK. With Serial, no address
		/// is given here.
		/// </summary>
		void OcitajDisplej()
		{
			Parametri parametri = new Parametri();
			string sIP;
				sIP = cmbSearch.Text.Split(' ')[0];
			if (rbEthernet.Checked == true)
			{
				parametri.DeviceIPAddress = sIP;
			}

			bool bParametriUredu = parametri.OcitajParametre();
			if (bParametriUredu == true)
			{
				//4.11.2014
				int iVrednost;
				// Wide fonts are on only when the parameter exists and its value is above zero.
				if (parametri.VrednostParametra("Large font support") != null)
				{
					if (int.TryParse(parametri.VrednostParametra("Large font support"), out iVrednost) && iVrednost > 0)
					{
						bWideFonts = true;
					}
					else
					{
						bWideFonts = false;
					}
				}
				else
				{
					bWideFonts = false;
				}
				int iBroj;
				string sString;
				//12.1.2020
				if (parametri.VrednostParametra("Table:Active panels in CODE mem") != null)
				{
					iBroj = parametri.RedniBrojParametra("Table:Active panels in CODE mem");
					// The value sits two entries after the table parameter. Above 100 selects
					// format 3, otherwise 2, matching the control's 2-3 range. Text that doesn't
					// parse leaves the field as it was.
					sString = parametri.VrednostParametra(iBroj+2);
					if (sString != null)
					{
						int iTmp = 0;
						bool bUspesno = int.TryParse(sString, out iTmp);
						if (bUspesno == true)
						{
							if (iTmp > 100)
							{
								numFormatActivePanel.Value = 3;
							}
							else
							{
								numFormatActivePanel.Value = 2; 
							}
						}
					}
				}

				//25.5.2018 - ubacen else
				if ((parametri.VrednostParametra("Display width") != null) & (parametri.VrednostParametra("Display height") != null))
				{
					// NumericUpDown throws if the value lies outside its range: width 4-10000,
					// height 1-10000.
					numDisplayWidth.Value = decimal.Parse(parametri.VrednostParametra("Display width"));
					numDisplayHeight.Value = decimal.Parse(parametri.VrednostParametra("Display height"));
					System.Windows.Forms.MessageBox.Show(sDisplayResolutionIs + " " + numDisplayWidth.Value.ToString() + "x" + numDisplayHeight.Value.ToString(), sSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(sThisDeviceIsNOTDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					//4.11.2014
					if ((parametri.VrednostParametra("Vertical segments width") != null))
					{
						numVerticalSegmentsWidth.Value = decimal.Parse(parametri.VrednostParametra("Vertical segments width"));
					}
					else
					{
						numVerticalSegmentsWidth.Value = 0;
					}

					if ((parametri.VrednostParametra("Horizontal segments height") != null))
					{
						numHorizontalSegmentsHeight.Value = decimal.Parse(parametri.VrednostParametra("Horizontal segments height"));
					}
					else
					{
						numHorizontalSegmentsHeight.Value = 0;
					}
					if ((parametri.VrednostParametra("Pixels color") != null))
					{
						// A hex string whose first three bytes are R, G and B. "FF 80 00" gives
						// {255,128,0}; spaces are ignored.
						string sBojaPiksela = parametri.VrednostParametra("Pixels color");
						byte[] BarrayBojaPiksela = HexStringToByteArray(sBojaPiksela);
						BojaPiksela = Color.FromArgb(BarrayBojaPiksela[0], BarrayBojaPiksela[1], BarrayBojaPiksela[2]);
						// The button shows the read colour at once. Without a Pixels color
						// parameter, the previous colour stays.
						btnPixelColor.BackColor = BojaPiksela;
					}
					if ((parametri.VrednostParametra("Display cross shape") != null))
					{
						// Only the value 1 turns the cross shape on.
						if (int.Parse(parametri.VrednostParametra("Display cross shape")) == 1)
						{
							cbOblikKrsta.Checked = true;
						}
						else
						{
							cbOblikKrsta.Checked = false;
						}
					}
					else
					{
						cbOblikKrsta.Checked = false;
					}
					if ((parametri.VrednostParametra("SeqVersion") != null))
					{
						// Reset first, so a version that fails to parse cannot leave an older
						// value behind.
						dSekvencerVerzija = 1.0M;
						string sSekvencerVerzija = parametri.VrednostParametra("SeqVersion");
						// The part after the dot is divided by 10 per digit. "2.5" gives 2.5, and
						// "1.12" gives 1 + 12/100 = 1.12. A missing version means 1.0.
						if (sSekvencerVerzija.Contains("."))
						{
							string s1 = sSekvencerVerzija.Substring(0, sSekvencerVerzija.IndexOf("."));
							string s2 = sSekvencerVerzija.Substring(sSekvencerVerzija.IndexOf(".") + 1);
							dSekvencerVerzija = decimal.Parse(s1) + decimal.Parse(s2) / (decimal)Math.Pow(10, s2.Length);
						}
						else
						{
							dSekvencerVerzija = decimal.Parse(sSekvencerVerzija);
						}
					}
					else
					{
						dSekvencerVerzija = 1.0M;
					}
					if ((parametri.VrednostParametra("Device type", "Sequencer") != null))
					{
						sSekvencerKonfiguracijaIme = parametri.VrednostParametra("Device type", "Sequencer");
						// NULs are stripped and the name is trimmed, because OK compares it
						// exactly with the editor's configuration names.
						if (sSekvencerKonfiguracijaIme.Contains("\0"))
						{
							sSekvencerKonfiguracijaIme=sSekvencerKonfiguracijaIme.Replace("\0","");
						}
						sSekvencerKonfiguracijaIme = sSekvencerKonfiguracijaIme.Trim();
					}
					//15.10.2024
					if ((parametri.VrednostParametra("Color depth") != null))
					{
						// Each of these pairs is kept on its own, so a display that reports only
						// one of them is combined with the other's earlier value.
						iDubinaBoje = int.Parse(parametri.VrednostParametra("Color depth"));
					}
					if ((parametri.VrednostParametra("Basic color number") != null))
					{
						iBrojOsnovnihBoja = int.Parse(parametri.VrednostParametra("Basic color number"));
					}
					// Only 1/1, 8/1 and 24/3 select a colour type. Other pairs leave the combo
					// unchanged. Values absent from the display keep their previous ones, 1 and 1
					// at first.
					if (iDubinaBoje == 1 & iBrojOsnovnihBoja == 1)
					{
						cmbColorType.Text = "BW";
					}
					if (iDubinaBoje == 8 & iBrojOsnovnihBoja == 1)
					{
						cmbColorType.Text = "Grayscale";
					}
					if (iDubinaBoje == 24 & iBrojOsnovnihBoja == 3)
					{
						cmbColorType.Text = "RGB";
					}

					// Without these parameters, the earlier frame values stay, which are the
					// defaults until a display reports them.
					if ((parametri.VrednostParametra("Frame period") != null))
					{
						iFramePeriod = int.Parse(parametri.VrednostParametra("Frame period"));
					}
					if ((parametri.VrednostParametra("Frame period ratio") != null))
					{
						iFramePeriodRatio = int.Parse(parametri.VrednostParametra("Frame period ratio"));
					}

					if ((parametri.VrednostParametra("Sign CFG") != null) )
					{
						// Sign CFG is taken only when the colour type is RGB. This method only
						// ever sets bTRS to true.
						if (cmbColorType.Text == "RGB")
						{
							iSignCFG = int.Parse(parametri.VrednostParametra("Sign CFG"));
							bTRS = true;
						}
					}
			}
			else
			{
				// The general failure message comes first. After it, every cause flag that is set
				// shows its own message.
				System.Windows.Forms.MessageBox.Show(sCantConnectToDisplay, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (parametri.bNoParameters == true)
				{
					System.Windows.Forms.MessageBox.Show(sNoParameters, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				if (parametri.bComPortAlreadyUsed == true)
				{
					System.Windows.Forms.MessageBox.Show(sComPortAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				if (parametri.bCantOpenPort == true)
				{
					// The port name in this message comes from SerijskaKom.comport, not from the
					// combo.
					System.Windows.Forms.MessageBox.Show(sCantOpenPort + SerijskaKom.comport.PortName, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				if (parametri.bCantOpenSocket == true)
				{
					System.Windows.Forms.MessageBox.Show(sCantOpenSocket, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				if (parametri.bNoActiveEthernetInterface == true)
				{
					System.Windows.Forms.MessageBox.Show(sNoActiveEthernetInterface, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Returns null for empty text, an odd length or any non-hex character.
		/// </summary>
		private byte[] HexStringToByteArray(string s)
		{
			s = s.Replace(" ", "");
			byte[] buffer = new byte[s.Length / 2];
			// The empty-text case is caught here, before the regex, whose * would accept it.
			if ((s == "") | (s.Length % 2 != 0))
			{
				buffer = null;
			}
			else
			{
				Regex rHex = new Regex("^[A-Fa-f0-9]*$");
				if (rHex.IsMatch(s, 0))
				{
					for (int i = 0; i < s.Length; i += 2)
					{
						buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
					}
				}
				else
				{
					buffer = null;
				}
			}
			return buffer;
		}

		/// <summary>
		/// Rebuilds sDeviceIPaddresses from the search list, one IP per entry. It keeps the combo's
		/// order.
		/// </summary>
		void OsveziIPAdrese()
		{
			//M2
			sDeviceIPaddresses = new string[cmbSearch.Items.Count];
			for (int i = 0; i < sDeviceIPaddresses.Length; i++)
			{
				sDeviceIPaddresses[i] = cmbSearch.Items[i].ToString().Split(' ')[0];
			}
		}

		private void CommunicationSingle_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so Escape closes the dialog from any control.
			if (e.KeyData == Keys.Escape)
			{
				Close();
			}
		}

		private void cmbSearch_Validating(object sender, CancelEventArgs e)
		{
		}

		public bool IsValidIP(string addr)
		{
			string Brojevi = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
			Regex check = new Regex(Brojevi);
			bool valid = false;
			if (addr == "")
			{
				valid = false;
			}
			else
			{
				valid = check.IsMatch(addr, 0);
			}
			return valid;
		}

		//27.2.2007 Boja piksela
		private void btnPixelColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();
			colorDialog.Color = BojaPiksela;
			colorDialog.AllowFullOpen = true;
			colorDialog.FullOpen = true;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				BojaPiksela = colorDialog.Color;
				btnPixelColor.BackColor = BojaPiksela;
				// The stored colour is never pure black, since black is replaced by (1,1,1). The
				// button still shows the black that was picked.
				if ((BojaPiksela.R == 0) & (BojaPiksela.G == 0) & (BojaPiksela.B == 0))
				{
					BojaPiksela = Color.FromArgb(1, 1, 1);
				}
			}
		}

		private void numDisplayWidth_Validating(object sender, CancelEventArgs e)
		{
			// Rounds down to a multiple of 4, so 130 becomes 128. The minimum of 4 keeps it above
			// zero.
			numDisplayWidth.Value = numDisplayWidth.Value - numDisplayWidth.Value % 4;
		}

		/// <summary>
		/// Also runs when the Ethernet handler unchecks the box, which disables the Settings
		/// button.
		/// </summary>
		private void cbOneWireCommunication_CheckedChanged(object sender, EventArgs e)
		{
			if (cbOneWireCommunication.Checked == true)
			{
				btnOneWireCommunicationSettings.Enabled = true;
			}
			else
			{
				btnOneWireCommunicationSettings.Enabled = false;
			}
		}

		/// <summary>
		/// Fills the dialog from three sources: the layout comes from this form's fields, the size
		/// and panel format from the saved settings, and the colour, cross shape and segments from
		/// mainform. Unsaved edits in this form's size fields are therefore not shown. The dialog
		/// is modal.
		/// </summary>
		private void btnOneWireCommunicationSettings_Click(object sender, EventArgs e)
		{
			OneWireCommunicationParameters oneWireCommunicationParameters = new OneWireCommunicationParameters();
			oneWireCommunicationParameters.communicationSingle = this;
			oneWireCommunicationParameters.numListPointersAddr.Value = iListPointersAddr;
			oneWireCommunicationParameters.numListPointersCount.Value = iListPointersCount;
			oneWireCommunicationParameters.numListPanelsAddr.Value = iListPanelsAddr;
			oneWireCommunicationParameters.numListPanelsCount.Value = iListPanelsCount;
			oneWireCommunicationParameters.numIntFlashAddr.Value = iIntFlashAddr;
			oneWireCommunicationParameters.numIntFlashSize.Value = iIntFlashSize;
			oneWireCommunicationParameters.numExternalFlashSize.Value = iFlashSize;
			oneWireCommunicationParameters.numFontFlashAddr.Value = iFontFlashAddr;
			oneWireCommunicationParameters.numFontTableAddr.Value = iFontTableAddr;
			oneWireCommunicationParameters.numFontTableCount.Value = iFontTableCount;
			oneWireCommunicationParameters.numFontRAMAddr.Value = iFontRAMAddr;
			oneWireCommunicationParameters.numFontRAMSize.Value = iFontRAMSize;
			oneWireCommunicationParameters.numListTimersAddr.Value = iListTimersAddr;
			oneWireCommunicationParameters.numListTimersCount.Value = iListTimersCount;
			oneWireCommunicationParameters.numMaxPacketSize.Value = iMaxPacketSize;
			oneWireCommunicationParameters.cbWideFonts.Checked = bWideFonts;
			oneWireCommunicationParameters.numOneWireTimeout.Value = iOneWireTimeout;
			//6.9.2019
			oneWireCommunicationParameters.numDisplayWidth.Value = Properties.Settings.Default.SirinaDispleja;
			oneWireCommunicationParameters.numDisplayHeight.Value = Properties.Settings.Default.VisinaDispleja;
			oneWireCommunicationParameters.numFormatActivePanel.Value = Properties.Settings.Default.FormatActivePanel;
            //12.2.2018
            oneWireCommunicationParameters.btnPixelColor.BackColor = mainform.BojaPiksela;
			oneWireCommunicationParameters.cbOblikKrsta.Checked = mainform.bKrst;
			oneWireCommunicationParameters.numVerticalSegmentsWidth.Value = mainform.iSirinaSegmenta;
			oneWireCommunicationParameters.numHorizontalSegmentsHeight.Value = mainform.iVisinaSegmenta;
			
			oneWireCommunicationParameters.ShowDialog();
		}

		/// <summary>
		/// The pixel colour row is hidden for RGB, since OK sets RGB to white whatever colour is
		/// picked.
		/// </summary>
		private void cmbColorType_SelectedIndexChanged(object sender, EventArgs e)
		{
			//15.10.2024
			if (cmbColorType.Text == Convert.ToString(MainForm.TipDispleja.RGB))
			{
				flpPixelColor.Visible = false;
			}
			else
			{
				flpPixelColor.Visible = true;
			}
		}

		/// <summary>
		/// Disposing the container also disposes errorProvider1, which was created with it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        

        #region Windows Form Designer generated code
		/// <summary>
		/// Builds the controls. Width steps by 4 within 4-10000, height runs 1-10000 and panel
		/// format 2-3. The colour items must match the TipDispleja names that OK compares against.
		/// The hidden baud combo holds one rate, KeyPreview lets Escape close the dialog from any
		/// control, and AcceptButton makes Enter press OK.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.gbCommunication = new System.Windows.Forms.GroupBox();
            this.btnOneWireCommunicationSettings = new System.Windows.Forms.Button();
            this.cbOneWireCommunication = new System.Windows.Forms.CheckBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.cmbSearch = new System.Windows.Forms.ComboBox();
            this.rbEthernet = new System.Windows.Forms.RadioButton();
            this.rbSerial = new System.Windows.Forms.RadioButton();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.lCOMPort = new System.Windows.Forms.Label();
            this.cmbBaudRate = new System.Windows.Forms.ComboBox();
            this.cmbPortName = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbDisplayProperties = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lDisplayWidth = new System.Windows.Forms.Label();
            this.numDisplayWidth = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.lHorizontalSegmentsHeight = new System.Windows.Forms.Label();
            this.numHorizontalSegmentsHeight = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.lColorType = new System.Windows.Forms.Label();
            this.cmbColorType = new System.Windows.Forms.ComboBox();
            this.cmbHostIp = new System.Windows.Forms.ComboBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.lDisplayCrossShape = new System.Windows.Forms.Label();
            this.cbOblikKrsta = new System.Windows.Forms.CheckBox();
            this.flpPixelColor = new System.Windows.Forms.FlowLayoutPanel();
            this.lPixelColor = new System.Windows.Forms.Label();
            this.btnPixelColor = new System.Windows.Forms.Button();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.lVerticalSegmentsWidth = new System.Windows.Forms.Label();
            this.numVerticalSegmentsWidth = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.lFormatActivePanel = new System.Windows.Forms.Label();
            this.numFormatActivePanel = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lDisplayHeight = new System.Windows.Forms.Label();
            this.numDisplayHeight = new System.Windows.Forms.NumericUpDown();
            this.btnGetFromDisplay = new System.Windows.Forms.Button();
            this.cbLoadFromLibrary = new System.Windows.Forms.CheckBox();
            this.lLoadFromLibrary = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbCommunication.SuspendLayout();
            this.gbDisplayProperties.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayWidth)).BeginInit();
            this.flowLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontalSegmentsHeight)).BeginInit();
            this.flowLayoutPanel8.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flpPixelColor.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalSegmentsWidth)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFormatActivePanel)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // gbCommunication
            // 
            this.gbCommunication.Controls.Add(this.btnOneWireCommunicationSettings);
            this.gbCommunication.Controls.Add(this.cbOneWireCommunication);
            this.gbCommunication.Controls.Add(this.btnSearch);
            this.gbCommunication.Controls.Add(this.cmbSearch);
            this.gbCommunication.Controls.Add(this.rbEthernet);
            this.gbCommunication.Controls.Add(this.rbSerial);
            this.gbCommunication.Controls.Add(this.lblBaudRate);
            this.gbCommunication.Controls.Add(this.lCOMPort);
            this.gbCommunication.Controls.Add(this.cmbBaudRate);
            this.gbCommunication.Controls.Add(this.cmbPortName);
            this.gbCommunication.Location = new System.Drawing.Point(12, 12);
            this.gbCommunication.Name = "gbCommunication";
            this.gbCommunication.Size = new System.Drawing.Size(241, 158);
            this.gbCommunication.TabIndex = 27;
            this.gbCommunication.TabStop = false;
            this.gbCommunication.Text = "Communication";
            // 
            // btnOneWireCommunicationSettings
            // 
            this.btnOneWireCommunicationSettings.Enabled = false;
            this.btnOneWireCommunicationSettings.Location = new System.Drawing.Point(141, 53);
            this.btnOneWireCommunicationSettings.Name = "btnOneWireCommunicationSettings";
            this.btnOneWireCommunicationSettings.Size = new System.Drawing.Size(87, 23);
            this.btnOneWireCommunicationSettings.TabIndex = 46;
            this.btnOneWireCommunicationSettings.Text = "Settings";
            this.btnOneWireCommunicationSettings.UseVisualStyleBackColor = true;
            this.btnOneWireCommunicationSettings.Click += new System.EventHandler(this.btnOneWireCommunicationSettings_Click);
            // 
            // cbOneWireCommunication
            // 
            this.cbOneWireCommunication.Location = new System.Drawing.Point(138, 7);
            this.cbOneWireCommunication.Name = "cbOneWireCommunication";
            this.cbOneWireCommunication.Size = new System.Drawing.Size(103, 40);
            this.cbOneWireCommunication.TabIndex = 45;
            this.cbOneWireCommunication.Text = "One wire communication";
            this.cbOneWireCommunication.UseVisualStyleBackColor = true;
            this.cbOneWireCommunication.CheckedChanged += new System.EventHandler(this.cbOneWireCommunication_CheckedChanged);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(91, 103);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 19;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // cmbSearch
            // 
            this.cmbSearch.FormattingEnabled = true;
            this.cmbSearch.Location = new System.Drawing.Point(15, 129);
            this.cmbSearch.Name = "cmbSearch";
            this.cmbSearch.Size = new System.Drawing.Size(218, 21);
            this.cmbSearch.TabIndex = 18;
            this.cmbSearch.Validating += new System.ComponentModel.CancelEventHandler(this.cmbSearch_Validating);
            // 
            // rbEthernet
            // 
            this.rbEthernet.AutoSize = true;
            this.rbEthernet.Location = new System.Drawing.Point(15, 106);
            this.rbEthernet.Name = "rbEthernet";
            this.rbEthernet.Size = new System.Drawing.Size(65, 17);
            this.rbEthernet.TabIndex = 17;
            this.rbEthernet.TabStop = true;
            this.rbEthernet.Text = "Ethernet";
            this.rbEthernet.UseVisualStyleBackColor = true;
            this.rbEthernet.CheckedChanged += new System.EventHandler(this.rbEthernet_CheckedChanged);
            // 
            // rbSerial
            // 
            this.rbSerial.AutoSize = true;
            this.rbSerial.Location = new System.Drawing.Point(15, 19);
            this.rbSerial.Name = "rbSerial";
            this.rbSerial.Size = new System.Drawing.Size(51, 17);
            this.rbSerial.TabIndex = 16;
            this.rbSerial.TabStop = true;
            this.rbSerial.Text = "Serial";
            this.rbSerial.UseVisualStyleBackColor = true;
            this.rbSerial.CheckedChanged += new System.EventHandler(this.rbSerial_CheckedChanged);
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.Location = new System.Drawing.Point(12, 79);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(53, 13);
            this.lblBaudRate.TabIndex = 15;
            this.lblBaudRate.Text = "Baudrate:";
            // 
            // lCOMPort
            // 
            this.lCOMPort.AutoSize = true;
            this.lCOMPort.Location = new System.Drawing.Point(12, 39);
            this.lCOMPort.Name = "lCOMPort";
            this.lCOMPort.Size = new System.Drawing.Size(55, 13);
            this.lCOMPort.TabIndex = 14;
            this.lCOMPort.Text = "COM port:";
            // 
            // cmbBaudRate
            // 
            this.cmbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBaudRate.Enabled = false;
            this.cmbBaudRate.FormattingEnabled = true;
            this.cmbBaudRate.Items.AddRange(new object[] {
            "19200"});
            this.cmbBaudRate.Location = new System.Drawing.Point(174, 100);
            this.cmbBaudRate.Name = "cmbBaudRate";
            this.cmbBaudRate.Size = new System.Drawing.Size(54, 21);
            this.cmbBaudRate.TabIndex = 13;
            this.cmbBaudRate.Visible = false;
            this.cmbBaudRate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbBaudRate_KeyPress);
            // 
            // cmbPortName
            // 
            this.cmbPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPortName.FormattingEnabled = true;
            this.cmbPortName.Location = new System.Drawing.Point(15, 55);
            this.cmbPortName.Name = "cmbPortName";
            this.cmbPortName.Size = new System.Drawing.Size(110, 21);
            this.cmbPortName.TabIndex = 12;
            this.cmbPortName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbPortName_KeyPress);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(30, 504);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 29;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cmbHostIp
            // 
            this.cmbHostIp.FormattingEnabled = true;
            this.cmbHostIp.Location = new System.Drawing.Point(30, 535);
            this.cmbHostIp.Name = "cmbHostIp";
            this.cmbHostIp.Size = new System.Drawing.Size(194, 21);
            this.cmbHostIp.TabIndex = 32;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(30, 562);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(194, 23);
            this.btnConnect.TabIndex = 33;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(149, 504);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbDisplayProperties
            // 
            this.gbDisplayProperties.Controls.Add(this.flowLayoutPanel1);
            this.gbDisplayProperties.Controls.Add(this.flowLayoutPanel5);
            this.gbDisplayProperties.Controls.Add(this.flowLayoutPanel8);
            this.gbDisplayProperties.Controls.Add(this.flowLayoutPanel7);
            this.gbDisplayProperties.Controls.Add(this.flpPixelColor);
            this.gbDisplayProperties.Controls.Add(this.flowLayoutPanel4);
            this.gbDisplayProperties.Controls.Add(this.flowLayoutPanel3);
            this.gbDisplayProperties.Controls.Add(this.flowLayoutPanel2);
            this.gbDisplayProperties.Controls.Add(this.btnGetFromDisplay);
            this.gbDisplayProperties.Location = new System.Drawing.Point(13, 176);
            this.gbDisplayProperties.Name = "gbDisplayProperties";
            this.gbDisplayProperties.Size = new System.Drawing.Size(238, 289);
            this.gbDisplayProperties.TabIndex = 31;
            this.gbDisplayProperties.TabStop = false;
            this.gbDisplayProperties.Text = "Display Properties";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lDisplayWidth);
            this.flowLayoutPanel1.Controls.Add(this.numDisplayWidth);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(16, 19);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(216, 28);
            this.flowLayoutPanel1.TabIndex = 38;
            // 
            // lDisplayWidth
            // 
            this.lDisplayWidth.Location = new System.Drawing.Point(3, 3);
            this.lDisplayWidth.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lDisplayWidth.Name = "lDisplayWidth";
            this.lDisplayWidth.Size = new System.Drawing.Size(129, 20);
            this.lDisplayWidth.TabIndex = 0;
            this.lDisplayWidth.Text = "Width (Pixels):";
            // 
            // numDisplayWidth
            // 
            this.numDisplayWidth.Increment = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDisplayWidth.Location = new System.Drawing.Point(138, 3);
            this.numDisplayWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numDisplayWidth.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDisplayWidth.Name = "numDisplayWidth";
            this.numDisplayWidth.Size = new System.Drawing.Size(75, 20);
            this.numDisplayWidth.TabIndex = 2;
            this.numDisplayWidth.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numDisplayWidth.Validating += new System.ComponentModel.CancelEventHandler(this.numDisplayWidth_Validating);
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.lHorizontalSegmentsHeight);
            this.flowLayoutPanel5.Controls.Add(this.numHorizontalSegmentsHeight);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(16, 135);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(216, 28);
            this.flowLayoutPanel5.TabIndex = 43;
            // 
            // lHorizontalSegmentsHeight
            // 
            this.lHorizontalSegmentsHeight.Location = new System.Drawing.Point(3, 3);
            this.lHorizontalSegmentsHeight.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lHorizontalSegmentsHeight.Name = "lHorizontalSegmentsHeight";
            this.lHorizontalSegmentsHeight.Size = new System.Drawing.Size(165, 23);
            this.lHorizontalSegmentsHeight.TabIndex = 41;
            this.lHorizontalSegmentsHeight.Text = "Horizontal Segments Height:";
            // 
            // numHorizontalSegmentsHeight
            // 
            this.numHorizontalSegmentsHeight.Location = new System.Drawing.Point(174, 3);
            this.numHorizontalSegmentsHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numHorizontalSegmentsHeight.Name = "numHorizontalSegmentsHeight";
            this.numHorizontalSegmentsHeight.Size = new System.Drawing.Size(39, 20);
            this.numHorizontalSegmentsHeight.TabIndex = 43;
            this.numHorizontalSegmentsHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.Controls.Add(this.lColorType);
            this.flowLayoutPanel8.Controls.Add(this.cmbColorType);
            this.flowLayoutPanel8.Location = new System.Drawing.Point(16, 222);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(216, 28);
            this.flowLayoutPanel8.TabIndex = 46;
            // 
            // lColorType
            // 
            this.lColorType.Location = new System.Drawing.Point(3, 3);
            this.lColorType.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lColorType.Name = "lColorType";
            this.lColorType.Size = new System.Drawing.Size(110, 21);
            this.lColorType.TabIndex = 40;
            this.lColorType.Text = "Color Type:";
            // 
            // cmbColorType
            // 
            this.cmbColorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColorType.FormattingEnabled = true;
            this.cmbColorType.Items.AddRange(new object[] {
            "BW",
            "Grayscale",
            "RGB"});
            this.cmbColorType.Location = new System.Drawing.Point(119, 3);
            this.cmbColorType.Name = "cmbColorType";
            this.cmbColorType.Size = new System.Drawing.Size(94, 21);
            this.cmbColorType.TabIndex = 41;
            this.cmbColorType.SelectedIndexChanged += new System.EventHandler(this.cmbColorType_SelectedIndexChanged);
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.Controls.Add(this.lDisplayCrossShape);
            this.flowLayoutPanel7.Controls.Add(this.cbOblikKrsta);
            this.flowLayoutPanel7.Location = new System.Drawing.Point(16, 193);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(216, 28);
            this.flowLayoutPanel7.TabIndex = 45;
            // 
            // lDisplayCrossShape
            // 
            this.lDisplayCrossShape.Location = new System.Drawing.Point(3, 3);
            this.lDisplayCrossShape.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lDisplayCrossShape.Name = "lDisplayCrossShape";
            this.lDisplayCrossShape.Size = new System.Drawing.Size(177, 23);
            this.lDisplayCrossShape.TabIndex = 40;
            this.lDisplayCrossShape.Text = "Display Cross Shape:";
            // 
            // cbOblikKrsta
            // 
            this.cbOblikKrsta.AutoSize = true;
            this.cbOblikKrsta.Location = new System.Drawing.Point(186, 3);
            this.cbOblikKrsta.Name = "cbOblikKrsta";
            this.cbOblikKrsta.Size = new System.Drawing.Size(15, 14);
            this.cbOblikKrsta.TabIndex = 39;
            this.cbOblikKrsta.UseVisualStyleBackColor = true;
            // 
            // flpPixelColor
            // 
            this.flpPixelColor.Controls.Add(this.lPixelColor);
            this.flpPixelColor.Controls.Add(this.btnPixelColor);
            this.flpPixelColor.Location = new System.Drawing.Point(16, 164);
            this.flpPixelColor.Name = "flpPixelColor";
            this.flpPixelColor.Size = new System.Drawing.Size(216, 28);
            this.flpPixelColor.TabIndex = 44;
            // 
            // lPixelColor
            // 
            this.lPixelColor.Location = new System.Drawing.Point(3, 3);
            this.lPixelColor.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lPixelColor.Name = "lPixelColor";
            this.lPixelColor.Size = new System.Drawing.Size(165, 23);
            this.lPixelColor.TabIndex = 44;
            this.lPixelColor.Text = "Pixels Color:";
            // 
            // btnPixelColor
            // 
            this.btnPixelColor.Location = new System.Drawing.Point(174, 3);
            this.btnPixelColor.Name = "btnPixelColor";
            this.btnPixelColor.Size = new System.Drawing.Size(37, 23);
            this.btnPixelColor.TabIndex = 38;
            this.btnPixelColor.UseVisualStyleBackColor = true;
            this.btnPixelColor.Click += new System.EventHandler(this.btnPixelColor_Click);
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.lVerticalSegmentsWidth);
            this.flowLayoutPanel4.Controls.Add(this.numVerticalSegmentsWidth);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(16, 106);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(216, 28);
            this.flowLayoutPanel4.TabIndex = 41;
            // 
            // lVerticalSegmentsWidth
            // 
            this.lVerticalSegmentsWidth.Location = new System.Drawing.Point(3, 3);
            this.lVerticalSegmentsWidth.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lVerticalSegmentsWidth.Name = "lVerticalSegmentsWidth";
            this.lVerticalSegmentsWidth.Size = new System.Drawing.Size(165, 23);
            this.lVerticalSegmentsWidth.TabIndex = 40;
            this.lVerticalSegmentsWidth.Text = "Vertical Segments Width:";
            // 
            // numVerticalSegmentsWidth
            // 
            this.numVerticalSegmentsWidth.Location = new System.Drawing.Point(174, 3);
            this.numVerticalSegmentsWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numVerticalSegmentsWidth.Name = "numVerticalSegmentsWidth";
            this.numVerticalSegmentsWidth.Size = new System.Drawing.Size(39, 20);
            this.numVerticalSegmentsWidth.TabIndex = 42;
            this.numVerticalSegmentsWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.lFormatActivePanel);
            this.flowLayoutPanel3.Controls.Add(this.numFormatActivePanel);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(16, 77);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(216, 28);
            this.flowLayoutPanel3.TabIndex = 40;
            // 
            // lFormatActivePanel
            // 
            this.lFormatActivePanel.Location = new System.Drawing.Point(3, 3);
            this.lFormatActivePanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lFormatActivePanel.Name = "lFormatActivePanel";
            this.lFormatActivePanel.Size = new System.Drawing.Size(165, 20);
            this.lFormatActivePanel.TabIndex = 34;
            this.lFormatActivePanel.Text = "Active Panel Format:";
            // 
            // numFormatActivePanel
            // 
            this.numFormatActivePanel.Location = new System.Drawing.Point(174, 3);
            this.numFormatActivePanel.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numFormatActivePanel.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numFormatActivePanel.Name = "numFormatActivePanel";
            this.numFormatActivePanel.Size = new System.Drawing.Size(39, 20);
            this.numFormatActivePanel.TabIndex = 35;
            this.numFormatActivePanel.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.lDisplayHeight);
            this.flowLayoutPanel2.Controls.Add(this.numDisplayHeight);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(16, 48);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(216, 28);
            this.flowLayoutPanel2.TabIndex = 39;
            // 
            // lDisplayHeight
            // 
            this.lDisplayHeight.Location = new System.Drawing.Point(3, 3);
            this.lDisplayHeight.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lDisplayHeight.Name = "lDisplayHeight";
            this.lDisplayHeight.Size = new System.Drawing.Size(129, 20);
            this.lDisplayHeight.TabIndex = 1;
            this.lDisplayHeight.Text = "Height (Pixels):";
            // 
            // numDisplayHeight
            // 
            this.numDisplayHeight.Location = new System.Drawing.Point(138, 3);
            this.numDisplayHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numDisplayHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDisplayHeight.Name = "numDisplayHeight";
            this.numDisplayHeight.Size = new System.Drawing.Size(75, 20);
            this.numDisplayHeight.TabIndex = 3;
            this.numDisplayHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnGetFromDisplay
            // 
            this.btnGetFromDisplay.Location = new System.Drawing.Point(54, 260);
            this.btnGetFromDisplay.Name = "btnGetFromDisplay";
            this.btnGetFromDisplay.Size = new System.Drawing.Size(121, 23);
            this.btnGetFromDisplay.TabIndex = 32;
            this.btnGetFromDisplay.Text = "Get From Display";
            this.btnGetFromDisplay.UseVisualStyleBackColor = true;
            this.btnGetFromDisplay.Click += new System.EventHandler(this.btnGetFromDisplay_Click);
            // 
            // cbLoadFromLibrary
            // 
            this.cbLoadFromLibrary.AutoSize = true;
            this.cbLoadFromLibrary.Location = new System.Drawing.Point(119, 484);
            this.cbLoadFromLibrary.Name = "cbLoadFromLibrary";
            this.cbLoadFromLibrary.Size = new System.Drawing.Size(15, 14);
            this.cbLoadFromLibrary.TabIndex = 37;
            this.cbLoadFromLibrary.UseVisualStyleBackColor = true;
            // 
            // lLoadFromLibrary
            // 
            this.lLoadFromLibrary.AutoSize = true;
            this.lLoadFromLibrary.Location = new System.Drawing.Point(59, 468);
            this.lLoadFromLibrary.Name = "lLoadFromLibrary";
            this.lLoadFromLibrary.Size = new System.Drawing.Size(140, 13);
            this.lLoadFromLibrary.TabIndex = 36;
            this.lLoadFromLibrary.Text = "Load All Media From Library:";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // CommunicationSingle
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(263, 595);
            this.Controls.Add(this.cmbHostIp);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.gbDisplayProperties);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbCommunication);
            this.Controls.Add(this.lLoadFromLibrary);
            this.Controls.Add(this.cbLoadFromLibrary);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "CommunicationSingle";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Single Display Configuration";
            this.Load += new System.EventHandler(this.Communication_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Communication_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CommunicationSingle_KeyDown);
            this.gbCommunication.ResumeLayout(false);
            this.gbCommunication.PerformLayout();
            this.gbDisplayProperties.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayWidth)).EndInit();
            this.flowLayoutPanel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numHorizontalSegmentsHeight)).EndInit();
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.flpPixelColor.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numVerticalSegmentsWidth)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numFormatActivePanel)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDisplayHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion Windows Form Designer generated code

	}
}
