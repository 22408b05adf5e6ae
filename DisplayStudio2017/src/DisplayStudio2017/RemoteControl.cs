/*
 * Small remote-control window that sends playback, list, brightness, clock and reset commands to a
 * display through one controller object. The constructor builds the controls and calls Prevedi,
 * which reads language INI files and overwrites control texts and the tooltip and message strings.
 * It then creates the controller for the transport chosen in the saved settings. Each click
 * handler forwards a single call to that controller. The Load handler builds the tooltips from the
 * strings, so they show whatever Prevedi left in them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DisplayStudio2017 {
    public partial class RemoteControl : Form {
        /// <summary>
        /// Created once in the constructor, and every branch assigns it. Ethernet wins over WiFi,
        /// then Bluetooth, then serial: with both Ethernet and WiFi enabled in the settings, the
        /// UDP port 51812 variant is built.
        /// </summary>
        private LORSATRO.LORSATROController mt;
        /// <summary>
        /// Built-in English message texts; Prevedi replaces each one that the language file's
        /// Strings section provides.
        /// </summary>
        private string sTCPError = "TCP Error";
        private string sCantSendDatatoTCPPort = "Could not send data to TCP port on device! IP address:";
        private string sCantOpenPort = "Can't open port";
        private string sCantConnecttoDevice = "Can't connect to device";
        private string sComportAlreadyUsed = "Comport already used";
        private string sError = "Error";
        /// <summary>
        /// Tooltip texts, read once in the Load handler; changing them afterwards does not update
        /// the tooltips already shown.
        /// </summary>
        private string rbStopTT = "Stop";
        private string rbPauseTT = "Pause";
        private string rbSkipTT = "Skip";
        private string rbFrameTT = "Frame by Frame";
        private string rbPlayTT = "Play";
        private string btnSetListTT = "Set List";
        private string btnInsertListTT = "Insert List";
        private string btnSetTimeTT = "Set Time";
        private string btnResetTT = "Reset";
        private string numBrightnessTT = "Brightness";
        /// <summary>
        /// Set only when Settings.ini has a Language key; if it stays null, the concatenation in
        /// Prevedi yields a file name of "lng_.ini".
        /// </summary>
        private string sLanguage = null;

        public MainForm mainform;

        public System.String[] sDeviceIPaddresses = new System.String[1];

        /// <summary>
        /// Starts true and is overwritten from the settings in the constructor; the transport
        /// choice itself reads the settings directly.
        /// </summary>
        bool bEthernet = true;
        /// <summary>
        /// Flipped on every Frame click to decide which argument is sent.
        /// </summary>
        bool bFrameMode = false;

        public RemoteControl(MainForm mf) {
            InitializeComponent();

            //DisplayStudio Form
            mainform = mf;

            // Runs after InitializeComponent because it writes label texts and passes the created
            // Controls collection for translation. It runs before Load, so the tooltips pick up
            // translated strings.
            Prevedi();

            bEthernet = Properties.Settings.Default.bEthernet;

            // Starts with no mode button pressed. The Play, Frame and Skip buttons have AutoCheck
            // off in the designer, so clicks never check them; Pause and Stop do check themselves.
            rbPlay.Checked = false;
            rbFrame.Checked = false;
            rbSkip.Checked = false;
            rbPause.Checked = false;
            rbStop.Checked = false;

            /// nova klasa Ethernet, Serial and later USB, WiFi, BT...
            if (Properties.Settings.Default.bEthernet)
                mt = new LORSATRO.LORSATROController(Properties.Settings.Default.IPAddress, 51812, mainform.UDP51812RecBuffSize);
            else if (Properties.Settings.Default.bWiFi)
                mt = new LORSATRO.LORSATROController(mainform.SerialRecBuffSize);
            else if (Properties.Settings.Default.bBluetooth)
                mt = new LORSATRO.LORSATROController(Properties.Settings.Default.Bluetooth_Address);
            else
                mt = new LORSATRO.LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, mainform.SerialRecBuffSize);
        }

        /// <summary>
        /// Passes the zero-based selected row unchanged; with no selection the list reports -1 and
        /// that value is sent as is.
        /// </summary>
        void btnSetList_Click(object sender, EventArgs e) {
            mt.remotePlayLoop(lbLists.SelectedIndex);
        }

        void btnInsertList_Click(object sender, EventArgs e) {
            mt.remotePlayOnce(lbLists.SelectedIndex);
        }

        private void btnReset_Click(object sender, EventArgs e) {
            mt.remoteReset();
        }

        /// <summary>
        /// Sends this computer's local clock at the moment of the click.
        /// </summary>
        private void btnSetTime_Click(object sender, EventArgs e) {
            mt.setTime(DateTime.Now);
        }

        void rbPlay_Click(object sender, EventArgs e) {
            mt.remotePlay();
        }

        /// <summary>
        /// First click: bFrameMode becomes true and false is sent; the second click sends true, and
        /// so on alternately, whatever the display's actual state.
        /// </summary>
        void rbFrame_Click(object sender, EventArgs e) {
            bFrameMode = !bFrameMode;

            if (bFrameMode) {
                mt.remoteStepByStep(false);
            } else {
                mt.remoteStepByStep(true);
            }
        }

        void rbSkip_Click(object sender, EventArgs e) {
            mt.remoteSkip();
        }

        void rbPause_Click(object sender, EventArgs e) {
            mt.remotePause();
        }

        void rbStop_Click(object sender, EventArgs e) {
            mt.remoteStop();
        }

        /// <summary>
        /// The designer sets Value to 100 before attaching this handler, so no command is sent
        /// during construction. Arrow steps are 5, and the value is cast to an integer before
        /// sending.
        /// </summary>
        void numBrightness_ValueChanged(object sender, EventArgs e) {
            mt.setBrightness((Int32)numBrightness.Value);
        }

        /// <summary>A typed value is still only in the field's text (Mono) until it is taken here.</summary>
        void numBrightness_Leave(object sender, EventArgs e) {
            Utils.uzmiUnetuVrednost(numBrightness);
        }

        /// <summary>
        /// Ten ToolTip objects, one per control. Each stays visible for 5000 ms, appears after 250
        /// ms and reappears after 500 ms. ShowAlways lets them show even while the window is
        /// inactive.
        /// </summary>
        void DaljinskiUpravljac_Load(object sender, EventArgs e) {
            ToolTip toolTip1 = new ToolTip();
            ToolTip toolTip2 = new ToolTip();
            ToolTip toolTip3 = new ToolTip();
            ToolTip toolTip4 = new ToolTip();
            ToolTip toolTip5 = new ToolTip();
            ToolTip toolTip6 = new ToolTip();
            ToolTip toolTip7 = new ToolTip();
            ToolTip toolTip8 = new ToolTip();
            ToolTip toolTip9 = new ToolTip();
            ToolTip toolTip0 = new ToolTip();

            // Set up the delays for the ToolTip.
            toolTip1.AutoPopDelay = 5000;
            toolTip2.AutoPopDelay = 5000;
            toolTip3.AutoPopDelay = 5000;
            toolTip4.AutoPopDelay = 5000;
            toolTip5.AutoPopDelay = 5000;
            toolTip6.AutoPopDelay = 5000;
            toolTip7.AutoPopDelay = 5000;
            toolTip8.AutoPopDelay = 5000;
            toolTip9.AutoPopDelay = 5000;
            toolTip0.AutoPopDelay = 5000;

            toolTip1.InitialDelay = 250;
            toolTip2.InitialDelay = 250;
            toolTip3.InitialDelay = 250;
            toolTip4.InitialDelay = 250;
            toolTip5.InitialDelay = 250;
            toolTip6.InitialDelay = 250;
            toolTip7.InitialDelay = 250;
            toolTip8.InitialDelay = 250;
            toolTip9.InitialDelay = 250;
            toolTip0.InitialDelay = 250;

            toolTip1.ReshowDelay = 500;
            toolTip2.ReshowDelay = 500;
            toolTip3.ReshowDelay = 500;
            toolTip4.ReshowDelay = 500;
            toolTip5.ReshowDelay = 500;
            toolTip6.ReshowDelay = 500;
            toolTip7.ReshowDelay = 500;
            toolTip8.ReshowDelay = 500;
            toolTip9.ReshowDelay = 500;
            toolTip0.ReshowDelay = 500;

            toolTip1.ShowAlways = true;
            toolTip2.ShowAlways = true;
            toolTip3.ShowAlways = true;
            toolTip4.ShowAlways = true;

            toolTip5.ShowAlways = true;
            toolTip6.ShowAlways = true;
            toolTip7.ShowAlways = true;
            toolTip8.ShowAlways = true;

            toolTip9.ShowAlways = true;
            toolTip0.ShowAlways = true;

            toolTip1.SetToolTip(this.btnSetTime, btnSetTimeTT);
            toolTip2.SetToolTip(this.btnReset, btnResetTT);
            toolTip3.SetToolTip(this.numBrightness, numBrightnessTT);
            toolTip4.SetToolTip(this.btnInsertList, btnInsertListTT);

            toolTip5.SetToolTip(this.btnSetList, btnSetListTT);
            toolTip6.SetToolTip(this.rbPlay, rbPlayTT);
            toolTip7.SetToolTip(this.rbFrame, rbFrameTT);
            toolTip8.SetToolTip(this.rbSkip, rbSkipTT);

            toolTip9.SetToolTip(this.rbPause, rbPauseTT);
            toolTip0.SetToolTip(this.rbStop, rbStopTT);
        }

        /// <summary>
        /// Two passes. First, Settings.ini in the Languages folder gives the language name and
        /// whether to show identifiers or translated texts on the controls. Second,
        /// lng_&lt;language&gt;.ini supplies the window title, the two labels and the tooltip and
        /// message strings. Any key that is absent leaves the existing default in place.
        /// </summary>
        void Prevedi() {
            // Fallback passed to every lookup, so a key that is listed but cannot be read becomes
            // "???" on screen.
            String sNepostoji = "???";

            String sKonfigPath = Utils.DATA_FOLDER + @"\Languages";
            String fullConfigINIFile = sKonfigPath + "\\Settings.ini";

            List<String> sSekcije = Utils.GetCategories(fullConfigINIFile);
            List<String> sKljucevi = Utils.GetKeys(fullConfigINIFile, "Settings");

            // Keys are handled in the order the file lists them: if Identifiers comes before
            // Language, translation runs while sLanguage is still null.
            foreach (String key in sKljucevi) {
                if (key == "Language") {
                    sLanguage = Utils.GetIniFileString(fullConfigINIFile, "Settings", key, sNepostoji);
                }

                if (key == "Identifiers") {
                    // Only the exact text "1" selects identifier display; any other value,
                    // including "???", translates.
                    if (Utils.GetIniFileString(fullConfigINIFile, "Settings", key, sNepostoji) == "1") {
                        Prevod identifikatori = new Prevod();
                        identifikatori.Identifikatori(Controls);
                    } else {
                        Prevod prevod = new Prevod();
                        prevod.Prevedi(sLanguage, Controls);
                    }
                }
            }

            // For example, Language=English makes this "<DATA_FOLDER>\Languages\lng_English.ini".
            fullConfigINIFile = sKonfigPath + "\\lng_" + sLanguage + ".ini";
            sSekcije = Utils.GetCategories(fullConfigINIFile);
            sKljucevi = Utils.GetKeys(fullConfigINIFile, "Strings");

            // Each listed key is compared against every known name; keys with no match are
            // ignored.
            foreach (String key in sKljucevi) {
                if (key == "sRemoteControlForm") { Text = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "rbStopTT") { rbStopTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "rbPauseTT") { rbPauseTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "rbSkipTT") { rbSkipTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "rbFrameTT") { rbFrameTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "rbPlayTT") { rbPlayTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "btnSetListTT") { btnSetListTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "btnInsertListTT") { btnInsertListTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "btnSetTimeTT") { btnSetTimeTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "btnResetTT") { btnResetTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "numBrightnessTT") { numBrightnessTT = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "sCantOpenPort") { sCantOpenPort = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "sCantConnecttoDevice") { sCantConnecttoDevice = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "sComportAlreadyUsed") { sComportAlreadyUsed = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "sError") { sError = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "sTCPError") { sTCPError = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "sCantSendDatatoTCPPort") { sCantSendDatatoTCPPort = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }

                // These labels sit inside the flow panels, so a longer translation can shift the
                // address or brightness field beside them.
                if (key == "lblDisplay") { lblDisplay.Text = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
                if (key == "lblBrightness1") { lblBrightness1.Text = Utils.GetIniFileString(fullConfigINIFile, "Strings", key, sNepostoji); }
            }
        }

        /// <summary>
        /// KeyPreview is on, so the form sees the key even when a child control has focus. KeyData
        /// must equal Escape exactly, so Shift+Escape does not close the window.
        /// </summary>
        void DaljinskiUpravljac_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyData == Keys.Escape) {
                this.Close();
            }
        }
    }
}
