/*
 * Remote-control window that sends seven-byte command frames to one or more displays, either over
 * TCP to each address in sDeviceIPaddresses or over the shared SerijskaKom serial port, depending
 * on the bEthernet setting. Povezivanje must be called once mainform and the address list are set.
 * It sizes the parallel tcpclients/streams arrays, then connects through TCPKonekcija or opens the
 * serial port, and reports whether that worked. Each button, radio click and brightness change
 * builds frames with ENQbyte or ENQbyteSetTimeDate, reconnects first when bConnect is false,
 * writes to every device in turn, and reads and discards each reply. Text comes from INI files
 * read by Prevedi in the constructor, and FormClosing releases the connections or the port.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO.Ports;
using System.IO;

namespace DisplayStudio2011
{
    public partial class DaljinskiUpravljac : Form
    {
        /// <summary>
        /// Wide-character import. When section or key is null, the API fills the passed string with
        /// null-separated names instead of a single value; GetCategories and GetKeys use that form.
        /// The result is written into the string passed as lpReturnString.
        /// </summary>
        [DllImport("KERNEL32.DLL", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "GetPrivateProfileStringW", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);
        [DllImport("KERNEL32.DLL", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "WritePrivateProfileStringW", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        /// <summary>
        /// Supplies iTCPTimeout, which TCPKonekcija reads for both the connect wait and the read
        /// timeout, so it must be assigned before any TCP connection is attempted.
        /// </summary>
        public MainForm mainform;

        /// <summary>
        /// Set by Prevedi from the Language key in Settings.ini and used to build the lng_ file
        /// name; it stays empty if that key is absent.
        /// </summary>
        private string sLanguage = "";
        /// <summary>
        /// Parallel to sDeviceIPaddresses: index i in tcpclients, streams and the address list
        /// always refers to the same device. Povezivanje allocates these arrays and TCPKonekcija
        /// fills them.
        /// </summary>
        private TcpClient[] tcpclients;
        private NetworkStream[] streams;
        /// <summary>
        /// Tells the handlers whether the streams are treated as open. When it is false they call
        /// TCPKonekcija before sending; btnReset_Click clears it after closing every client.
        /// </summary>
        private bool bConnect;
        /// <summary>
        /// Toggled by rbFrame_Click. While it is true, rbPlay_Click leaves the Play button
        /// unchecked.
        /// </summary>
        private bool bFrameMode;
        /// <summary>
        /// Becomes false when the first connection in Povezivanje fails. From then on, every TCP
        /// handler and FormClosing skips all network work for the life of the form.
        /// </summary>
        private bool bTCPPossible;

        /// <summary>
        /// English defaults. Prevedi replaces each one whose key appears in the language file, and
        /// the rest keep these values.
        /// </summary>
        private string sCantOpenPort = "Can't open port";
        private string sCantConnecttoDevice = "Can't connect to device";
        private string sComportAlreadyUsed = "Comport already used";
        private string sError = "Error";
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
        private string sTCPError = "TCP Error";
        private string sCantSendDatatoTCPPort = "Could not send data to TCP port on device! IP address:";
        /// <summary>
        /// One entry per device. Povezivanje sizes the client and stream arrays from its length, so
        /// it must be replaced before Povezivanje runs. By default it holds a single null element.
        /// </summary>
        public string[] sDeviceIPaddresses = new string[1];
        /// <summary>
        /// Overwritten from settings in the constructor. It decides, for every handler, whether the
        /// TCP or the serial branch runs.
        /// </summary>
        private bool bEthernet = true;

        public DaljinskiUpravljac()
        {
            // Prevedi runs after InitializeComponent because it passes this.Controls to Prevod and
            // sets the caption, and both need the controls to exist.
            InitializeComponent();
            Prevedi();
            bEthernet = Properties.Settings.Default.bEthernet;
            // All five mode buttons start unchecked. The click handlers then set Checked
            // themselves, because Play, Frame and Skip have AutoCheck off.
            rbPlay.Checked = false;
            rbFrame.Checked = false;
            rbSkip.Checked = false;
            rbPause.Checked = false;
            rbStop.Checked = false;
        }
        /// <summary>
        /// Opens the transport chosen by bEthernet and returns false if the device or port could
        /// not be reached. It shows an error box in that case instead of throwing.
        /// </summary>
        public bool Povezivanje()
        {
           bool bStatus=true;
           if (bEthernet)
           {
               // Each display mode sets its own address label. A mode other than these three
               // leaves the designer text in place.
               if (Properties.Settings.Default.DisplejMod == "Single") labelAddress.Text = Properties.Settings.Default.IPAddress;
               if (Properties.Settings.Default.DisplejMod == "Split") labelAddress.Text = "Split Display";
               if (Properties.Settings.Default.DisplejMod == "Multi") labelAddress.Text = "Multi Display";
               // Set optimistically before connecting. The catch below is the only place that
               // turns it off.
               bTCPPossible = true;
               try
               {
                   // Arrays are sized here from the current address count. If sDeviceIPaddresses
                   // changes later, the arrays no longer match until this method runs again.
                   tcpclients = new TcpClient[sDeviceIPaddresses.Length];
                   streams = new NetworkStream[sDeviceIPaddresses.Length];
                   TCPKonekcija();
               }
               catch
               {
                   // Any connect failure lands here, including the TimeoutException from
                   // TCPKonekcija and the exception GetStream throws for a failed connect.
                   bTCPPossible = false;
                   bStatus=false;
                   MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
               }
               // Set even after a failure. In that case bTCPPossible is false, so no handler
               // reaches the streams.
               bConnect = true;
           }
           else
           {
               // The port object is static on SerijskaKom and may already be open. Only a closed
               // port is reconfigured, because framing and name settings are applied before Open.
               if (!SerijskaKom.comport.IsOpen)
               {
                   // Frames use 8 data bits, one stop bit and no parity. Port name and baud rate
                   // come from user settings.
                   SerijskaKom.comport.DataBits = 8;
                   SerijskaKom.comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
                   SerijskaKom.comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");

                   SerijskaKom.comport.PortName = Properties.Settings.Default.PortName;
                   SerijskaKom.comport.BaudRate = Properties.Settings.Default.BaudRate;

                   try
                   {
                       // If Open throws, the first message is shown here. The IsOpen check below
                       // then fails as well, so a second message follows.
                       SerijskaKom.comport.Open();
                   }
                   catch
                   {
                       MessageBox.Show(sComportAlreadyUsed, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                   }
               }
               // Checked again because the port may have been open already, may have just opened,
               // or may have failed to open; only the last case reports failure.
               if (!SerijskaKom.comport.IsOpen)
               {
                   bStatus=false;
                   MessageBox.Show(sCantOpenPort, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
               }
               // The label shows the configured port name whether or not the open succeeded.
               labelAddress.Text = Properties.Settings.Default.PortName;
           }
           return bStatus;
        }

        /// <summary>
        /// Builds a seven-byte frame: the two fixed header bytes, the command, the value, the list
        /// number as two bytes (high byte first), and a 7-bit checksum. Example: ENQbyte(8, 13, 2)
        /// gives 213, 1, 8, 13, 0, 2 with checksum 237 &amp; 0x7F = 109.
        /// </summary>
        private byte[] ENQbyte(int komanda, int vrednost, int lista)
        {
            byte[] enq = new byte[7];

            enq[0] = 213;   //self address delimiter, this display max address is 53
            enq[1] = 0x01;  //connection address
            enq[2] = (byte)komanda;   //first cominication  byte
            enq[3] = (byte)vrednost;   //second comminucaiton byte;
            // Splits the number into base-256 digits, so 300 becomes 1 and 44. With no list
            // selected, SelectedIndex is -1, which gives 0 and, after the unchecked cast, 255.
            enq[4] = ((byte)(lista / 256)); //third comunication byte, Playlist MSB
            enq[5] = ((byte)(lista % 256)); //Playlist LSB

            byte sumbyte = 0x00;
            // Byte addition wraps modulo 256. For brightness 100 the bytes 213, 1, 8, 21, 0, 100
            // sum to 343, which wraps to 87.
            for (int i = 0; i <= 5; i++) sumbyte += enq[i];
            // Only the low seven bits are kept, so the checksum is always between 0 and 127. In
            // the example above, 87 stays 87.
            sumbyte &= 0x7F;
            enq[6] = sumbyte;

            return enq;
        }
        /// <summary>
        /// Same frame layout as ENQbyte, but bytes 3 to 5 are copied straight from bTimeDate, which
        /// must hold at least three elements. The checksum is computed the same way.
        /// </summary>
        private byte[] ENQbyteSetTimeDate(int komanda, byte[] bTimeDate)
        {
            byte[] enq = new byte[7];

            enq[0] = 213;   //self address delimiter, this display max address is 53
            enq[1] = 0x01;  //connection address
            enq[2] = (byte)komanda;   //first comunication  byte
            enq[3] = bTimeDate[0];   //second comunikation byte;
            enq[4] = bTimeDate[1]; //third comunication byte
            enq[5] = bTimeDate[2];

            byte sumbyte = 0x00;
            for (int i = 0; i <= 5; i++) sumbyte += enq[i];
            sumbyte &= 0x7F;
            enq[6] = sumbyte;

            return enq;
        }

        /// <summary>
        /// Sends the set-list frame, command 8 with value 13, with the selected list index in the
        /// list field, to every device or to the serial port.
        /// </summary>
        private void btnSetList_Click(object sender, EventArgs e)
        {
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    // Reconnect-on-demand pattern shared by all the handlers. If the reconnect
                    // fails, bConnect stays false, so the next click tries again.
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    //set list
                    byte[] enqSetList = ENQbyte(8, 13, lbLists.SelectedIndex);
                    // Devices are addressed in order. The first failing device shows an error and
                    // ends the handler, so any later devices are not sent this command.
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        try
                        {
                            // Each write is followed by a blocking read of up to seven bytes. The
                            // read waits at most ReadTimeout, and a timeout throws into the catch
                            // below. The reply content is ignored.
                            streams[i].Write(enqSetList, 0, enqSetList.Length);
                            byte[] Dan = new byte[512];
                            streams[i].Read(Dan, 0, 7);
                        }
                        catch
                        {
                            // A new TopMost form is passed as owner so the box appears above other
                            // windows.
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            else
            {
                // If the serial port is not open, nothing is sent and no message is shown.
                if (SerijskaKom.comport.IsOpen)
                {
                    byte[] enqSetList = ENQbyte(8, 13, lbLists.SelectedIndex);
                    SerijskaKom.comport.Write(enqSetList, 0, enqSetList.Length);

                    // Waits 50 ms, then drains and discards whatever reply bytes have arrived so
                    // far. Bytes arriving later stay in the buffer for the next read.
                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[ SerijskaKom.comport.BytesToRead ];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Identical to btnSetList_Click except the frame value is 7, labelled as insert list.
        /// </summary>
        private void btnInsertList_Click(object sender, EventArgs e)
        {
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    //insert list
                    byte[] enqSetList = ENQbyte(8, 7, lbLists.SelectedIndex);
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        try
                        {
                            streams[i].Write(enqSetList, 0, enqSetList.Length);
                            byte[] Dan = new byte[512];
                            streams[i].Read(Dan, 0, 7);
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            else
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    byte[] enqSetList = ENQbyte(8, 7, lbLists.SelectedIndex);
                    SerijskaKom.comport.Write(enqSetList, 0, enqSetList.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Sends command 8 with value 19 and then closes every TCP client. Clearing bConnect makes
        /// the next command open fresh connections through TCPKonekcija.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    //Reset
                    byte[] enqSetList = ENQbyte(8, 19, 0);
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        try
                        {
                            streams[i].Write(enqSetList, 0, enqSetList.Length);
                            byte[] dan = new byte[512];
                            streams[i].Read(dan, 0, 7);
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Uses break rather than return, so the closing loop below still runs
                            // after a failed send.
                            break;
                        }
                    }
                    // Closes all clients, including any after the failed one. This relies on every
                    // tcpclients entry having been created by TCPKonekcija.
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        tcpclients[i].Close();
                    }
                    bConnect = false;
                }
            }
            else
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    byte[] enqSetList = ENQbyte(8, 19, 0);
                    SerijskaKom.comport.Write(enqSetList, 0, enqSetList.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                }
            }
        }
        /// <summary>
        /// For each device, sends time (command 10), date (command 11), then the stop, play and
        /// play-current-list frames labelled below, waiting for a reply after each one.
        /// </summary>
        private void btnSetTime_Click(object sender, EventArgs e)
        {
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        //time
                        byte[] bTimeDate = new byte[3];
                        int _h = System.DateTime.Now.Hour;
                        // Packs the two decimal digits into one byte as binary-coded decimal: hour
                        // 23 gives 2 * 16 + 3 = 35, which is 0x23.
                        bTimeDate[0] = (byte)(_h / 10 * 16 + _h % 10);
                        int _m = System.DateTime.Now.Minute;
                        bTimeDate[1] = (byte)(_m / 10 * 16 + _m % 10);
                        int _s = System.DateTime.Now.Second;
                        bTimeDate[2] = (byte)(_s / 10 * 16 + _s % 10);

                        byte[] enqSetTIme = ENQbyteSetTimeDate(10, bTimeDate);
                        try
                        {
                            streams[i].Write(enqSetTIme, 0, enqSetTIme.Length);
                            byte[] dan = new byte[512];
                            streams[i].Read(dan, 0, 7);

                            //date

                            int _y = System.DateTime.Now.Year % 100;
                            // Only the last two digits of the year are sent, packed the same way.
                            // Month 12 becomes 0x12, which is 18.
                            bTimeDate[0] = (byte)(_y / 10 * 16 + _y % 10);
                            int _M = System.DateTime.Now.Month;
                            bTimeDate[1] = (byte)(_M / 10 * 16 + _M % 10);
                            int _d = System.DateTime.Now.Day;
                            bTimeDate[2] = (byte)(_d / 10 * 16 + _d % 10);

                            // Command 11 carries year, month and day in that order, mirroring
                            // command 10's hour, minute and second.
                            enqSetTIme = ENQbyteSetTimeDate(11, bTimeDate);
                            streams[i].Write(enqSetTIme, 0, enqSetTIme.Length);
                            dan = new byte[512];
                            streams[i].Read(dan, 0, 7);

                            //stop play
                            enqSetTIme = ENQbyte(8, 5, 0);
                            // Stop frame (8, 5), as labelled. The list field is 0 for this and the
                            // next two frames.
                            streams[i].Write(enqSetTIme, 0, enqSetTIme.Length);
                            dan = new byte[512];
                            streams[i].Read(dan, 0, 7);

                            //play
                            enqSetTIme = ENQbyte(8, 3, 0);
                            streams[i].Write(enqSetTIme, 0, enqSetTIme.Length);
                            dan = new byte[512];
                            streams[i].Read(dan, 0, 7);

                            //play current list
                            enqSetTIme = ENQbyte(8, 4, 0);
                            streams[i].Write(enqSetTIme, 0, enqSetTIme.Length);
                            dan = new byte[512];
                            streams[i].Read(dan, 0, 7);
                        }
                        catch 
                        {
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                    }
                }
            }
            else
            {
                // Serial branch: sends the same five frames once, with the 50 ms wait and drain
                // after each.
                if (SerijskaKom.comport.IsOpen)
                {
                    //time
                    byte[] bTimeDate = new byte[3];
                    int _h = System.DateTime.Now.Hour;
                    bTimeDate[0] = (byte)(_h / 10 * 16 + _h % 10);
                    int _m = System.DateTime.Now.Minute;
                    bTimeDate[1] = (byte)(_m / 10 * 16 + _m % 10);
                    int _s = System.DateTime.Now.Second;
                    bTimeDate[2] = (byte)(_s / 10 * 16 + _s % 10);

                    byte[] enqSetTIme = ENQbyteSetTimeDate(10, bTimeDate);
                    SerijskaKom.comport.Write(enqSetTIme, 0, enqSetTIme.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }

                    //date
                    int _y = System.DateTime.Now.Year % 100;
                    bTimeDate[0] = (byte)(_y / 10 * 16 + _y % 10);
                    int _M = System.DateTime.Now.Month;
                    bTimeDate[1] = (byte)(_M / 10 * 16 + _M % 10);
                    int _d = System.DateTime.Now.Day;
                    bTimeDate[2] = (byte)(_d / 10 * 16 + _d % 10);

                    enqSetTIme = ENQbyteSetTimeDate(11, bTimeDate);
                    SerijskaKom.comport.Write(enqSetTIme, 0, enqSetTIme.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }

                    //stop play
                    enqSetTIme = ENQbyte(8, 5, 0);
                    SerijskaKom.comport.Write(enqSetTIme, 0, enqSetTIme.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }

                    //play
                    enqSetTIme = ENQbyte(8, 3, 0);
                    SerijskaKom.comport.Write(enqSetTIme, 0, enqSetTIme.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }

                    //play current list
                    enqSetTIme = ENQbyte(8, 4, 0);
                    SerijskaKom.comport.Write(enqSetTIme, 0, enqSetTIme.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }

                }
            }
        }

        /// <summary>
        /// Unchecks Pause and Stop by hand and checks Play unless frame mode is on, then sends two
        /// frames to each device.
        /// </summary>
        private void rbPlay_Click(object sender, EventArgs e)
        {
            rbPause.Checked = false;
            rbStop.Checked = false;
            if (bFrameMode) rbPlay.Checked = false;
            else rbPlay.Checked = true;
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    //PLAY
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        // Play sends (8, 2, 0) then (8, 1, 1), the same two command/value pairs as
                        // Pause (8, 2, 1) and Stop (8, 1, 0) but with the opposite list-field
                        // values.
                        byte[] enqPLAY = ENQbyte(8, 2, 0);
                        try
                        {
                            streams[i].Write(enqPLAY, 0, enqPLAY.Length);
                            byte[] Dan = new byte[512];
                            streams[i].Read(Dan, 0, 7);
                            // The second frame is written only after the first reply has been
                            // read. A failure on either frame aborts the remaining devices.
                            enqPLAY = ENQbyte(8, 1, 1);
                            streams[i].Write(enqPLAY, 0, enqPLAY.Length);
                            Dan = new byte[512];
                            streams[i].Read(Dan, 0, 7);
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            else
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    byte[] enqPLAY = ENQbyte(8, 2, 0);
                    SerijskaKom.comport.Write(enqPLAY, 0, enqPLAY.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                    enqPLAY = ENQbyte(8, 1, 1);
                    SerijskaKom.comport.Write(enqPLAY, 0, enqPLAY.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Toggles frame mode and sends command 8 with value 16, with list field 1 when the mode is
        /// on and 0 when it is off.
        /// </summary>
        private void rbFrame_Click(object sender, EventArgs e)
        {
            // The flag flips before any connection attempt. rbFrame.Checked is only updated
            // further down, once a branch that sends is reached.
            bFrameMode = !bFrameMode;
            rbPlay.Checked = false;
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    //FRAME
                    byte[] enqPLAY = null;
                    if (bFrameMode)
                    {
                        rbFrame.Checked = true;

                        // The list field carries the new mode. The Checked state is set by hand
                        // because AutoCheck is off for this button.
                        enqPLAY = ENQbyte(8, 16, 1);
                    }
                    else
                    {
                        rbFrame.Checked = false;
                        enqPLAY = ENQbyte(8, 16, 0);
                    }
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        try
                        {
                            streams[i].Write(enqPLAY, 0, enqPLAY.Length);
                            byte[] Dan = new byte[512];
                            streams[i].Read(Dan, 0, 7);
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            else
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    byte[] enqPLAY = null;
                    if (bFrameMode)
                    {
                        rbFrame.Checked = true;
                        enqPLAY = ENQbyte(8, 16, 1);
                    }
                    else
                    {
                        rbFrame.Checked = false;
                        enqPLAY = ENQbyte(8, 16, 0);
                    }

                    SerijskaKom.comport.Write(enqPLAY, 0, enqPLAY.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Sends (8, 8, 0) to each device. No Checked state changes, and since AutoCheck is off the
        /// Skip button never shows as checked.
        /// </summary>
        private void rbSkip_Click(object sender, EventArgs e)
        {
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    //Skip
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        byte[] enqSkip = ENQbyte(8, 8, 0);
                        try
                        {
                            streams[i].Write(enqSkip, 0, enqSkip.Length);
                            byte[] Dan = new byte[512];
                            streams[i].Read(Dan, 0, 7);
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            else
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    byte[] enqSkip = ENQbyte(8, 8, 0);
                    SerijskaKom.comport.Write(enqSkip, 0, enqSkip.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Sends (8, 2, 1). Play is cleared by hand here, while Pause keeps AutoCheck on in the
        /// designer, so the click itself checks it.
        /// </summary>
        private void rbPause_Click(object sender, EventArgs e)
        {
            rbPlay.Checked = false;
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    //Pause
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        byte[] enqPause = ENQbyte(8, 2, 1);
                        try
                        {
                            streams[i].Write(enqPause, 0, enqPause.Length);
                            byte[] Dan = new byte[512];
                            streams[i].Read(Dan, 0, 7);
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            else
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    byte[] enqPause = ENQbyte(8, 2, 1);
                    SerijskaKom.comport.Write(enqPause, 0, enqPause.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Sends (8, 1, 0) and clears Play. Like Pause, Stop has AutoCheck on, so the click checks
        /// it.
        /// </summary>
        private void rbStop_Click(object sender, EventArgs e)
        {
            rbPlay.Checked = false;
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    //STOP
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        byte[] enqSTOP = ENQbyte(8, 1, 0);
                        try
                        {
                            streams[i].Write(enqSTOP, 0, enqSTOP.Length);
                            byte[] Dan = new byte[512];
                            streams[i].Read(Dan, 0, 7);
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            else
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    byte[] enqSTOP = ENQbyte(8, 1, 0);
                    SerijskaKom.comport.Write(enqSTOP, 0, enqSTOP.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Releases the transport when the window closes, including a close triggered by Escape.
        /// Nothing is done if the initial TCP connection failed.
        /// </summary>
        private void DaljinskiUpravljac_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bEthernet)
            {
                if (bTCPPossible)
                {
                    TCPPrekid();
                }
            }
            else
            {
                if (SerijskaKom.comport.IsOpen) SerijskaKom.comport.Close();
            }
        }

        /// <summary>
        /// Sends the new value as the list field of command 8 with value 21. The designer leaves
        /// the default range of 0 to 100 and sets steps of 5, so each arrow click sends one frame
        /// per device.
        /// </summary>
        private void numBrightness_ValueChanged(object sender, EventArgs e)
        {
             if (bEthernet)
            {
                if (bTCPPossible)
                {
                    if (!bConnect)
                    {
                        try
                        {
                            TCPKonekcija();
                        }
                        catch
                        {
                            MessageBox.Show(sCantConnecttoDevice, sError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        bConnect = true;
                    }
                    //Brightness
                    for (int i = 0; i < sDeviceIPaddresses.Length; i++)
                    {
                        // The decimal is cast to int. The designer sets no decimal places, so no
                        // fraction is lost.
                        byte[] enqBrightness = ENQbyte(8, 21, (int)numBrightness.Value);
                        try
                        {
                            streams[i].Write(enqBrightness, 0, enqBrightness.Length);
                            byte[] Dan = new byte[512];
                            streams[i].Read(Dan, 0, 7);
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sDeviceIPaddresses[i], sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            else
            {
                if (SerijskaKom.comport.IsOpen)
                {
                    byte[] enqBrightness = ENQbyte(8, 21, (int)numBrightness.Value);
                    SerijskaKom.comport.Write(enqBrightness, 0, enqBrightness.Length);

                    Thread.Sleep(50);
                    if (SerijskaKom.comport.BytesToRead > 0)
                    {
                        byte[] dan = new byte[SerijskaKom.comport.BytesToRead];
                        SerijskaKom.comport.Read(dan, 0, dan.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Opens one connection per address on port 51200 and fills the streams array. It throws on
        /// the first address that times out or fails, leaving the earlier connections in place.
        /// </summary>
        private void TCPKonekcija()
        {
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                tcpclients[i] = new TcpClient();
                // BeginConnect is used so the wait below can be bounded instead of relying on the
                // system connect timeout.
                IAsyncResult result = tcpclients[i].BeginConnect(sDeviceIPaddresses[i], 51200, null, null);
                WaitHandle wh = result.AsyncWaitHandle;
                // The millisecond setting is divided by 1000 with integer division, so 2500 waits
                // 2 seconds and anything under 1000 waits 0 seconds.
                if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(mainform.iTCPTimeout / 1000), false))
                {
                    tcpclients[i].Close();
                    // The half-open client is closed before throwing. Callers catch this and show
                    // their connect error.
                    throw new TimeoutException();
                }
                // If the asynchronous connect finished with an error, the client is not connected
                // and GetStream throws, which also reaches the caller's catch.
                streams[i] = tcpclients[i].GetStream();
                // ReadTimeout is in milliseconds, taken unconverted from the same setting. It
                // bounds each reply read in the handlers.
                streams[i].ReadTimeout = mainform.iTCPTimeout;
            }
        }
        /// <summary>
        /// Closes the stream and client of every device whose client still reports a connection.
        /// </summary>
        private void TCPPrekid()
        {
            for (int i = 0; i < sDeviceIPaddresses.Length; i++)
            {
                if (tcpclients[i].Connected)
                {
                    streams[i].Close();
                    tcpclients[i].Close();
                }
            }
        }
        /// <summary>
        /// Creates one tooltip per control with the same timing. The text is read from fields that
        /// Prevedi already set in the constructor, which runs before Load.
        /// </summary>
        private void DaljinskiUpravljac_Load(object sender, EventArgs e)
        {
            ToolTip ttbtnSetTime = new ToolTip();
            ToolTip ttbtnReset = new ToolTip();
            ToolTip ttnumBrightness = new ToolTip();
            ToolTip ttbtnInsertList = new ToolTip();
            ToolTip ttbtnSetList = new ToolTip();
            ToolTip ttrbPlay = new ToolTip();
            ToolTip ttrbFrame = new ToolTip();
            ToolTip ttrbSkip = new ToolTip();
            ToolTip ttrbPause = new ToolTip();
            ToolTip ttrbStop = new ToolTip();
            // Each tip stays 5 seconds, appears after 250 ms, and reappears after 500 ms when
            // moving between controls.
            ttbtnSetTime.AutoPopDelay = 5000;
            ttbtnReset.AutoPopDelay = 5000;
            ttnumBrightness.AutoPopDelay = 5000;
            ttbtnInsertList.AutoPopDelay = 5000;
            ttbtnSetList.AutoPopDelay = 5000;
            ttrbPlay.AutoPopDelay = 5000;
            ttrbFrame.AutoPopDelay = 5000;
            ttrbSkip.AutoPopDelay = 5000;
            ttrbPause.AutoPopDelay = 5000;
            ttrbStop.AutoPopDelay = 5000;
            ttbtnSetTime.InitialDelay = 250;
            ttbtnReset.InitialDelay = 250;
            ttnumBrightness.InitialDelay = 250;
            ttbtnInsertList.InitialDelay = 250;
            ttbtnSetList.InitialDelay = 250;
            ttrbPlay.InitialDelay = 250;
            ttrbFrame.InitialDelay = 250;
            ttrbSkip.InitialDelay = 250;
            ttrbPause.InitialDelay = 250;
            ttrbStop.InitialDelay = 250;
            ttbtnSetTime.ReshowDelay = 500;
            ttbtnReset.ReshowDelay = 500;
            ttnumBrightness.ReshowDelay = 500;
            ttbtnInsertList.ReshowDelay = 500;
            ttbtnSetList.ReshowDelay = 500;
            ttrbPlay.ReshowDelay = 500;
            ttrbFrame.ReshowDelay = 500;
            ttrbSkip.ReshowDelay = 500;
            ttrbPause.ReshowDelay = 500;
            ttrbStop.ReshowDelay = 500;
            // ShowAlways makes the tips appear even when this tool window is not the active
            // window.
            ttbtnSetTime.ShowAlways = true;
            ttbtnReset.ShowAlways = true;
            ttnumBrightness.ShowAlways = true;
            ttbtnInsertList.ShowAlways = true;
            ttbtnSetList.ShowAlways = true;
            ttrbPlay.ShowAlways = true;
            ttrbFrame.ShowAlways = true;
            ttrbSkip.ShowAlways = true;
            ttrbPause.ShowAlways = true;
            ttrbStop.ShowAlways = true;
            ttbtnSetTime.SetToolTip(this.btnSetTime, this.btnSetTimeTT);
            ttbtnReset.SetToolTip(this.btnReset, this.btnResetTT);
            ttnumBrightness.SetToolTip(this.numBrightness, this.numBrightnessTT);
            ttbtnInsertList.SetToolTip(this.btnInsertList, this.btnInsertListTT);
            ttbtnSetList.SetToolTip(this.btnSetList, this.btnSetListTT);
            ttrbPlay.SetToolTip(this.rbPlay, this.rbPlayTT);
            ttrbFrame.SetToolTip(this.rbFrame, this.rbFrameTT);
            ttrbSkip.SetToolTip(this.rbSkip, this.rbSkipTT);
            ttrbPause.SetToolTip(this.rbPause, this.rbPauseTT);
            ttrbStop.SetToolTip(this.rbStop, this.rbStopTT);
        }
        /// <summary>
        /// Reads the language and the identifier option from Settings.ini beside the executable,
        /// applies control captions through Prevod, then overrides this form's own strings from
        /// lng_&lt;language&gt;.ini.
        /// </summary>
        private void Prevedi()
        {
            string sDefaultValue = "???";
            // Path is built from the executable's folder, so the INI files are found regardless of
            // the working directory.
            string sFilenameSettings = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\Settings.ini";

            //iscita svojstvo "language" iz fajla settings.ini
            List<string> categories = GetCategories(sFilenameSettings);
            // Keys come back in file order, and this loop handles them in that order.
            List<string> keys = GetKeys(sFilenameSettings, "Settings");

            foreach (string key in keys)
            {
                if (key == "Language")
                {
                    sLanguage = GetIniFileString(sFilenameSettings, "Settings", key, sDefaultValue);
                }
                // Because keys are handled in file order, Language must come before Identifiers in
                // Settings.ini. Otherwise Prevod.Prevedi receives an empty language.
                if (key == "Identifiers")
                {
                    // The value 1 selects Prevod.Identifikatori on the controls. Any other value
                    // translates them for sLanguage.
                    if (GetIniFileString(sFilenameSettings, "Settings", key, sDefaultValue) == "1")
                    {
                        Prevod prevOvaForma = new Prevod();
                        prevOvaForma.Identifikatori(this.Controls);
                    }
                    else
                    {
                        Prevod prevOvaForma = new Prevod();
                        prevOvaForma.Prevedi(sLanguage, this.Controls);
                    }
                }
            }



            //prevedi ostale nazive
            string sFilename = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\lng_" + sLanguage + ".ini";

            // The language file name is built from sLanguage, so "en" reads lng_en.ini and an
            // empty language reads lng_.ini.
            categories = GetCategories(sFilename);
            keys = GetKeys(sFilename, "Strings");

            // Only keys that exist in the Strings section are visited. Any string whose key is
            // absent keeps its English default, and unknown keys are ignored.
            foreach (string key in keys)
            {
                // Sets the window caption. The other keys fill the tooltip and message fields used
                // by Load and the handlers.
                if (key == "sRemoteControlForm") this.Text = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "rbStopTT") rbStopTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "rbPauseTT") rbPauseTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "rbSkipTT") rbSkipTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "rbFrameTT") rbFrameTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "rbPlayTT") rbPlayTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "btnSetListTT") btnSetListTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "btnInsertListTT") btnInsertListTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "btnSetTimeTT") btnSetTimeTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "btnResetTT") btnResetTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "numBrightnessTT") numBrightnessTT = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "sCantOpenPort") sCantOpenPort = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "sCantConnecttoDevice") sCantConnecttoDevice = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "sComportAlreadyUsed") sComportAlreadyUsed = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "sError") sError = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "sTCPError")sTCPError = GetIniFileString(sFilename, "Strings", key, sDefaultValue);
                if (key == "sCantSendDatatoTCPPort") sCantSendDatatoTCPPort = GetIniFileString(sFilename, "Strings", key, sDefaultValue);

            }
        }
        //funkcija koja iscitava vrednosti
        private static List<string> GetCategories(string iniFile)
        {
            // Passes null for section and key so the API lists every section name. The names are
            // written into the 65536-character buffer, each followed by a null, with an extra null
            // after the last.
            string returnString = new string(' ', 65536);
            GetPrivateProfileString(null, null, null, returnString, 65536, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            // For a buffer holding A\0B\0\0 followed by spaces, Split yields A, B, an empty entry
            // and the space padding. Removing the last two leaves A and B.
            result.RemoveRange(result.Count - 2, 2);

            return result;
        }
        /// <summary>
        /// Lists the key names of one section, using the same null-separated format and trimming as
        /// GetCategories with a 32768-character buffer.
        /// </summary>
        private static List<string> GetKeys(string iniFile, string category)
        {
            string returnString = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, returnString, 32768, iniFile);
            List<string> result = new List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);

            return result;
        }
        /// <summary>
        /// Reads one value of up to 1024 characters. The API returns defaultValue when the key is
        /// missing.
        /// </summary>
        private static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string returnString = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnString, 1024, iniFile);

            // The value ends at the first null. The remaining buffer is space padding and is
            // dropped.
            return returnString.Split('\0')[0];
        }

        /// <summary>
        /// The designer turns on KeyPreview, so Escape reaches the form even when a button or the
        /// list box has focus.
        /// </summary>
        private void DaljinskiUpravljac_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                // Closing raises FormClosing, which closes the TCP connections or the serial port.
                this.Close();

            }
        }
        
    }
}
