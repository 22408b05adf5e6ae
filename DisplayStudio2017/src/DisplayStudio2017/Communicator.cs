using LORSATRO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class Communicator : Form
    {

        public MainForm mf = null;

        private int localPort = 0;
        private int remotePort = 0;
        private string remoteIp = string.Empty;
        /// <summary>
        /// Used as the default for both the local and the remote port.
        /// </summary>
        private int udpPort = 51812;

        private string ipHost = string.Empty;

        private UDP udpClient = null;
        private CommunicatorAPI comm_Api = null;
        private volatile byte[] receivedBytes = null;

        private string receivedDataHex = string.Empty;
        private string receivedDataAscii = string.Empty;

        private System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
        private bool commDirection = true;
        private bool buttonRecvWasClicked = false;
        private bool stop = false;
        private bool splited = false;
        private int count = 0;

        private bool hex = false;
        private bool ascii = false;
        private bool cmdFormatState = true;

        public Communicator()
        {
            InitializeComponent();
            // LoadConfig writes into the text boxes, so it must run after InitializeComponent has
            // created them.
            LoadConfig();
        }

        #region Methods

        public void LoadConfig()
        {
            // Defaults must reach the text boxes first. GetRemotePortFromTxtBox parses the remote
            // port box, and while it is still empty int.Parse would throw.
            defaultUdpConfigurationDMV(udpPort);
            // The device address comes from the saved settings, not from the text box. It is
            // copied into the box and used to build udpClient.
            remoteIp = GetDeviceIpAddress();
            SetRemoteIpTxtBox(remoteIp);
            remotePort = GetRemotePortFromTxtBox();
            udpClient = new UDP(remoteIp, remotePort);
            // The log starts hidden, matching chBoxShowTable, which starts unchecked.
            dgDataTable.Visible = false;
        }

        /// <summary>
        /// Defult configuration of local and remote port
        /// </summary>
        private void defaultUdpConfigurationDMV(int defaultPort)
        {
            SetLocalPort(defaultPort);
            SetLocalPortTxtBox(localPort.ToString());
            SetRemotePort(defaultPort);
            SetRemotePortTxtBox(remotePort.ToString());
        }

        /// <summary>
        /// Gets local port from text box text field
        /// </summary>
        /// <returns>Returns a value of local port</returns>
        public int GetLocalPortFromTxtBox()
        {
            int localPort = int.Parse(txtBoxLocalPort.Text);
            return localPort;
        }

        /// <summary>
        /// Gets remote port from text box text field
        /// </summary>
        /// <returns>Returns a value of remote port</returns>
        public int GetRemotePortFromTxtBox()
        {
            int remotePort = int.Parse(txtBoxRemotePort.Text);
            return remotePort;
        }

        /// <summary>
        /// Gets the value of remote ip from the textbox text boxfield
        /// </summary>
        /// <returns>Returns a value of remote ip</returns>
        public string GetRemoteIpFromTxtBox()
        {
            return txtBoxRemoteIp.Text;
        }

        /// <summary>
        /// Gets IP address configured on PC
        /// </summary>
        /// <returns>Returns IP address</returns>
        private string GetHostIpAddress()
        {
            string hostName = Dns.GetHostName();
            return ipHost = Dns.GetHostByName(hostName).AddressList[0].ToString();
        }

        /// <summary>
        /// Gets IP address configured on device
        /// </summary>
        /// <returns>Returns IP address</returns>
        private string GetDeviceIpAddress()
        {
            return Properties.Settings.Default.IPAddress;
        }

        /// <summary>
        /// Gets MAC address configured on device
        /// </summary>
        /// <returns>Returns MAC address</returns>
        private string GetDeviceMacAddress()
        {
            return Properties.Settings.Default.MACaddress;
        }

        /// <summary>
        /// Gets subnet mask configured on PC
        /// </summary>
        /// <returns>Returns subnet mask</returns>
        private string GetSubnetMask()
        {
            string subnetMask = string.Empty;
            NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in allNetworkInterfaces)
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                Console.WriteLine(adapter.Description);
                UnicastIPAddressInformationCollection unicastAddresses = adapter.GetIPProperties().UnicastAddresses;
                foreach (UnicastIPAddressInformation netIP in unicastAddresses)
                {
                    subnetMask = netIP.IPv4Mask.ToString();
                }
            }
            return subnetMask;
        }

        /// <summary>
        /// Gets default IPv4 gateway configured on PC
        /// </summary>
        /// <returns>Returns IPv4 gateway</returns>
        private string GetDefaultGateway()
        {
            string gateway = string.Empty;
            NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in allNetworkInterfaces)
            {
                IPInterfaceProperties adapterProperties = adapter.GetIPProperties();
                GatewayIPAddressInformationCollection gateways = adapterProperties.GatewayAddresses;
                if (gateways.Count > 0)
                {
                    foreach (GatewayIPAddressInformation ip in gateways)
                    {
                        gateway = ip.Address.ToString();
                    }
                }
            }
            return gateway;
        }

        /// <summary>
        /// Sets the local port text field
        /// </summary>
        /// <param name="port">Value of the local port</param>
        public void SetLocalPortTxtBox(string port)
        {
            txtBoxLocalPort.Text = port;
        }

        /// <summary>
        /// Sets the remote port text field
        /// </summary>
        /// <param name="port">Value of the remote port</param>
        public void SetRemotePortTxtBox(string port)
        {
            txtBoxRemotePort.Text = port;
        }

        /// <summary>
        /// Sets the remote ip text field
        /// </summary>
        /// <param name="ip">Value of the remote ip</param>
        public void SetRemoteIpTxtBox(string ip)
        {
            txtBoxRemoteIp.Text = ip;
        }

        /// <summary>
        /// Sets the local port variable
        /// </summary>
        /// <param name="port">Value of the local port</param>
        public void SetLocalPort(int port)
        {
            localPort = port;
        }

        /// <summary>
        /// Sets the remote port variable
        /// </summary>
        /// <param name="port">Value of the remote port</param>
        public void SetRemotePort(int port)
        {
            remotePort = port;
        }

        /// <summary>
        /// Sets the remote ip variable
        /// </summary>
        /// <param name="ip">Value of the remote ip</param>
        public void SetRemoteIp(string ip)
        {
            remoteIp = ip;
        }

        #endregion Methods

        #region Custom Methods

        /// <summary>
        /// Lock or unlock the GUI controls based on protocol selection
        /// </summary>
        private void LockControls()
        {
            // Runs from every protocol radio's CheckedChanged, which also fires for the radio
            // being turned off. Both calls read the current Checked state, so they give the same
            // result.
            if (radioBtnTcpClient.Checked)
            {
                txtBoxLocalPort.Enabled = false;
                txtBoxRemotePort.Enabled = true;
                txtBoxRemoteIp.Enabled = true;
                btnProtocol.Text = "Connect";
            }
            else
            if (radioBtnTcpServer.Checked)
            {
                txtBoxLocalPort.Enabled = true;
                txtBoxRemotePort.Enabled = false;
                txtBoxRemoteIp.Enabled = false;
                btnProtocol.Text = "Start";
            }
            else
            if (radioBtnUdp.Checked)
            {
                txtBoxLocalPort.Enabled = true;
                txtBoxRemotePort.Enabled = true;
                txtBoxRemoteIp.Enabled = true;
                btnProtocol.Text = "Receive";
            }
        }

        /// <summary>
        /// Converts string to hex
        /// </summary>
        /// <param name="asciiString">string to be converted</param>
        /// <returns>Returns hexadecimal string</returns>
        private string ConvertStringToHex(string asciiString)
        {
            string hex = "";
            string input = asciiString;
            for (int i = 0; i < input.Length; i++)
            {
                char letter = input[i];
                int value = Convert.ToInt32(letter);
                hex += string.Format("{0:x2}", Convert.ToUInt32(value.ToString()));
            }
            return hex;
        }

        /// <summary>
        /// Converts hex to string
        /// </summary>
        /// <param name="HexString">hexadecimal string to be converted</param>
        /// <returns>Returns string</returns>
        private string ConvertHexToString(string HexString)
        {
            string asciiCode = "";
            for (int i = 0; i < HexString.Length / 2; i++)//Two hex bits represent one ascii code , You need to handle them separately
            {
                string stmp = HexString.Substring(i * 2, 2);//Get the string of two hexadecimal numbers
                int k = Convert.ToInt32(stmp, 16);//To convert it to a decimal row
                asciiCode += char.ConvertFromUtf32(k);//Append the character for this code
            }
            return asciiCode;
        }

        /// <summary>
        /// Converts int to hex
        /// </summary>
        /// <param name="value">integer to be converted</param>
        /// <returns>Returns hexadecimal value</returns>
        private string ConvertIntToHex(int value)
        {
            return string.Format("0x{0:X}", value);
        }

        /// <summary>
        /// Converts string of hexadecimal values into an array of bytes
        /// </summary>
        /// <param name="hex">string</param>
        /// <returns></returns>
        private byte[] ConvertStringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                     .Where(x => x % 2 == 0)
                     .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                     .ToArray();
        }

        /// <summary>
        /// Converts String Hex to String  ASCII 
        /// </summary>
        /// <param name="hexText">hexadecimal characters</param>
        /// <returns>Return a string of ascii characters that are converted to the corresponding hexadecimal characters</returns>
        private string ConvertHexToAscii(string hexText)
        {
            try
            {
                string ascii = string.Empty;
                // Two hex digits become one character whose code is that byte, so "4142" gives
                // "AB". An odd length or a non-hex pair throws; the catch shows the error and
                // returns an empty string, which leaves the ASCII cell empty.
                for (int i = 0; i < hexText.Length; i += 2)
                {
                    String hs = string.Empty;
                    hs = hexText.Substring(i, 2);
                    uint decval = System.Convert.ToUInt32(hs, 16);
                    char character = System.Convert.ToChar(decval);
                    ascii += character;

                }
                return ascii;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Return received data
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string ReturnReceivedData(string data)
        {
            return data;
        }

        /// <summary>
        /// Fills the packet structure with the specified values
        /// </summary>
        /// <param name="dstPort">destination port</param>
        /// <returns>Returns the packet as a list of bytes</returns>
        private List<byte> CreateTcpPacket(int dstPort)
        {
            List<byte> packet = new List<byte>();
            string message = string.Empty;
            int msgLength = 0;
            string getMessageText = string.Empty;
            string msgHex = string.Empty;
            byte[] bytese = new byte[msgLength];
            try
            {
                dstPort = GetRemotePortFromTxtBox();
                bool checkRemotePort = Int32.TryParse(txtBoxRemotePort.Text, out dstPort);
                if (txtBoxRemoteIp.Text == string.Empty)
                {
                    MessageBox.Show("Please configure remote port number!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                if (!checkRemotePort)
                {
                    MessageBox.Show("The value needs to be an integer!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    msgLength = GetMsgBytesLenght();
                    message = GetMessage();
                    msgHex = ConvertStringToHex(message);
                    bytese = Utils.hexStringToByteArray(msgHex);
                    packet = FillPacket(bytese);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return packet;
        }

        /// <summary>
        /// Fills the packet structure with the specified values
        /// </summary>
        /// <param name="srcPort">source port</param>
        /// <param name="dstPort">destination port</param>
        /// <returns>Returns the packet as a list of bytes</returns>
        private List<byte> CreateUdpPacket(int srcPort, int dstPort)
        {
            List<byte> packet = new List<byte>();
            string message = string.Empty;
            int msgLength = 0;
            string getMessageText = string.Empty;
            string msgHex = string.Empty;
            byte[] bytese = new byte[msgLength];

            try
            {
                // The port arguments are replaced by what the text boxes parse to.
                bool checkLocalPort = Int32.TryParse(txtBoxLocalPort.Text, out srcPort);
                bool checkRemotePort = Int32.TryParse(txtBoxRemotePort.Text, out dstPort);
                if (txtBoxLocalPort.Text == string.Empty && txtBoxRemoteIp.Text == string.Empty)
                {
                    MessageBox.Show("Please configure local and remote port numbers!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                if (!checkLocalPort || !checkRemotePort)
                {
                    MessageBox.Show("The value needs to be an integer!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    msgLength = GetMsgBytesLenght();
                    // The message text is always read as hex pairs here, whatever the HEX/ASCII
                    // choice. "0A1B" becomes the two bytes 0x0A and 0x1B.
                    byte[] bytes = GetMsgBytes();
                    packet = FillPacket(bytes);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return packet;
        }

        /// <summary>
        /// Fills the structure with data that we want to put in the packet
        /// </summary>
        /// <param name="data">messages we want to send</param>
        /// <returns>Returns the packet as a list of bytes</returns>
        private List<byte> FillPacket(byte[] data)
        {
            List<byte> packet = new List<byte>();
            try
            {
                packet.AddRange(data);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return packet;
        }

        /// <summary>
        /// Sets the received buffer so we can get the response from the server
        /// </summary>
        /// <param name="data">received data</param>
        /// <param name="sourceAddr">remote endpoint address</param>
        private void Client_Received(byte[] data, int sourceAddr = -1)
        { 
                // Only the latest datagram is kept, and each call replaces the previous buffer.
                // The field is volatile, so a write made on another thread is seen by the read in
                // btnSend_Click.
                receivedBytes = data;
        }

        /// <summary>
        /// Sends the packet as an array of bytes to the server
        /// </summary>
        private void SendUdpPacket()
        {
            try
            {
                // This local shadows the field, and SetLocalPort copies it into the field.
                int localPort = 0;
                // int.Parse throws FormatException on empty or non-numeric text and
                // OverflowException beyond the int range. The catch below shows the message.
                localPort = GetLocalPortFromTxtBox();
                SetLocalPort(localPort);
                // udpClient sends only to the address and port it was built for, held in the
                // remoteIp and remotePort fields. When the boxes name another endpoint, a client
                // is built for it.
                if (GetRemoteIpFromTxtBox() != remoteIp || GetRemotePortFromTxtBox() != remotePort)
                {
                    SetRemoteIp(GetRemoteIpFromTxtBox());
                    udpClient = new UDP(remoteIp, GetRemotePortFromTxtBox());
                }
                remotePort = GetRemotePortFromTxtBox();
                SetRemotePort(remotePort);
                // Both ports are parsed before either is range-checked against 1 to 65535. The
                // address check reads the remoteIp field, which now holds the text box's value.
                // Nothing is sent if any check fails.
                if (localPort < 1 || localPort > 65535)
                    MessageBox.Show("Local port must be between 1 and 65535.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                if (remotePort < 1 || remotePort > 65535)
                    MessageBox.Show("Remote port must be between 1 and 65535.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                if (remoteIp.Length == 0)
                    MessageBox.Show("Host name or address could not be resolved.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                {
                    List<byte> pckt = CreateUdpPacket(localPort, remotePort);                    
                    udpClient.setOnetimeRepeat(1);
                    udpClient.sendRequest(pckt.ToArray());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void TcpStart()
        {

        }

        /// <summary>
        /// Gets message from the textbox field
        /// </summary>
        /// <returns>Returns the array of bytes</returns>
        private byte[] GetMsgBytes()
        {
            string message = cmbBoxMessage.Text;
            // Two hex digits make one byte, so the array holds Length / 2 bytes. With an odd
            // length the last Substring runs past the end and throws ArgumentOutOfRangeException,
            // and a non-hex pair throws FormatException. The caller catches both and shows the
            // message.
            byte[] bytes = new byte[message.Length / 2];
            string hs;
            for (int i = 0; i < message.Length; i += 2)
            {
                hs = message.Substring(i, 2);
                bytes[i/2] = Convert.ToByte(hs, 16);
            }
            return bytes;
        }

        /// <summary>
        /// gets length of message
        /// </summary>
        /// <returns>Returns the length of the message as an integer</returns>
        private int GetMsgBytesLenght()
        {
            int msgLength = 0;
            if (cmbBoxMessage.Text != string.Empty)
                msgLength = Encoding.ASCII.GetByteCount(cmbBoxMessage.Text);
            return msgLength;
        }

        /// <summary>
        /// Gets message from textbox field
        /// </summary>
        /// <returns>Returns the message as a string</returns>
        private string GetMessage()
        {
            string message = cmbBoxMessage.Text;
            int length = message.Length;
            return message;
        }

        /// <summary>
        /// Adds to the list on the next available row
        /// </summary>
        private void AddToList()
        {
            string message = cmbBoxMessage.Text;
            // Every sent text is added, so repeated messages appear more than once in the
            // drop-down.
            cmbBoxMessage.Items.Add(message);
        }

        /// <summary>
        /// Sets the direction of comunication
        /// </summary>
        /// <param name="index">index of the header cell that is currently filled</param>
        private void SetArrowText(int index)
        {
            string proto = string.Empty;
            string arrow = string.Empty;
            // Header visual styles have to be off, or the blue ForeColor set on the header cell is
            // not drawn.
            dgDataTable.EnableHeadersVisualStyles = false;
            dgDataTable.Rows[index].HeaderCell.Style.ForeColor = Color.Blue;
            if (radioBtnUdp.Checked)
            {
                proto = "UDP";
                if (commDirection)
                {
                    arrow = " >";
                }
                else
                if (!commDirection)
                {
                    arrow = " <";
                }
                // The row filters find rows by this header text: ">" marks a sent row and "<" a
                // received one. A row logged under TCP gets no arrow, so the filters never hide or
                // show it.
                dgDataTable.Rows[index].HeaderCell.Value = proto + arrow;
            }
            else
            {
                proto = "TCP";
                dgDataTable.Rows[index].HeaderCell.Value = proto;
            }
        }

        /// <summary>
        /// Calculates timestamp for each log message
        /// </summary>
        /// <returns>Returns timestamp as string</returns>
        private string CalculateTimestamp()
        {
            // Each part is a component of the elapsed span, not a total, and has no zero padding.
            // 1 h 2 min 3.045 s shows as "1 h : 2 min : 3 s : 45 ms". Hours run 0 to 23, and the
            // days part is not shown.
            TimeSpan ts = stopWatch.Elapsed;
            string hours = ts.Hours.ToString();
            string minutes = ts.Minutes.ToString();
            string seconds = ts.Seconds.ToString();
            string milliseconds = ts.Milliseconds.ToString();
            string timestamp = hours + " h : " + minutes + " min : " + seconds + " s : " + milliseconds + " ms";
            return timestamp;
        }

        /// <summary>
        /// Insert a row to the dataTable for each sent massage
        /// </summary>
        private void InsertRowSend()
        {
            // NewRowIndex must be read before Rows.Add. The grid still holds its blank new-row
            // placeholder, and Rows.Add inserts the new row at that index and pushes the
            // placeholder down, so rowIndex ends up naming the row just added.
            int rowIndex = dgDataTable.NewRowIndex;
            int columnIndex = rowIndex + 1;

            string cmdMessage = cmbBoxMessage.Text;
            byte[] bytesHex = Utils.hexStringToByteArray(cmdMessage);
            string cmdMessageHex = Utils.byteArrayToHexStringWithSpaces(bytesHex);
            // The ASCII cell is decoded from the typed text itself, not from bytesHex.
            string convertedAscii = ConvertHexToAscii(cmdMessage);
            
            string timestamp = CalculateTimestamp();
            dgDataTable.Rows.Add();
            SetArrowText(rowIndex);
            dgDataTable.Rows[rowIndex].Cells[0].Value = cmdMessageHex;
            dgDataTable.Rows[rowIndex].Cells[1].Value = convertedAscii;
            dgDataTable.Rows[rowIndex].Cells[2].Value = timestamp;
            rowIndex++;
            columnIndex++;
        }

        /// <summary>
        /// Insert a row to the dataTable for each received message
        /// </summary>
        /// <param name="dataHex">received data that will be displayed</param>
        private void InsertRowReceive(string dataHex, string dataAscii)
        {
            // The endpoint is reread from the text boxes and stored in the fields, so
            // SendUdpPacket's address check later sees this value. int.Parse throws if the port
            // box is not a number.
            remoteIp = GetRemoteIpFromTxtBox();
            remotePort = GetRemotePortFromTxtBox();
            // As in InsertRowSend, the index is taken before Rows.Add, so it names the added row
            // and not the placeholder below it.
            int rowIndex = dgDataTable.NewRowIndex;
            int columnIndex = rowIndex + 1;
            // The cell shows host:port from the text boxes, then "   :   ", then the hex text.
            // Port 51812 gives "host:51812   :   " followed by the bytes.
            string dataSource = remoteIp + ":" + remotePort + "   :   " + dataHex;
            string dataAsciiReceived = dataAscii;
            string timestamp = CalculateTimestamp();
            dgDataTable.Rows.Add();
            SetArrowText(rowIndex);
            dgDataTable.Rows[rowIndex].Cells[0].Value = dataSource;
            dgDataTable.Rows[rowIndex].Cells[1].Value = dataAsciiReceived;
            dgDataTable.Rows[rowIndex].Cells[2].Value = timestamp;
            rowIndex++;
            columnIndex++;
        }

        /// <summary>
        /// Show datatable for sent and received messages
        /// </summary>
        private void ShowTable()
        {
            if (dgDataTable.Visible == false)
                dgDataTable.Visible = true;
        }

        /// <summary>
        /// Hide datatable for sent and received messages
        /// </summary>
        private void HideTable()
        {
            if (dgDataTable.Visible == true)
                dgDataTable.Visible = false;
        }

        /// <summary>
        /// Hide sent messages
        /// </summary>
        private void HideSentRows()
        {
            // Rows.Count - 1 leaves out the new-row placeholder at the end. Its header value is
            // never set, so ToString on it would throw, and the grid does not allow that row to be
            // made invisible.
            int lastRow = dgDataTable.Rows.Count - 1;
            for (int i = 0; i < lastRow; i++)
            {
                if (dgDataTable.Rows[i].HeaderCell.Value.ToString().Contains(">"))
                    dgDataTable.Rows[i].Visible = false;
            }
        }

        /// <summary>
        /// Show sent messages
        /// </summary>
        private void ShowSentRows()
        {
            // Stops before the new-row placeholder, as in HideSentRows.
            int lastRow = dgDataTable.Rows.Count - 1;
            for (int i = 0; i < lastRow; i++)
            {
                if (dgDataTable.Rows[i].HeaderCell.Value.ToString().Contains(">"))
                    dgDataTable.Rows[i].Visible = true;
            }
        }

        /// <summary>
        /// Hide received messages
        /// </summary>
        private void HideReceiveRows()
        {
            // Stops before the new-row placeholder, as in HideSentRows.
            int lastRow = dgDataTable.Rows.Count - 1;
            for (int i = 0; i < lastRow; i++)
            {
                if (dgDataTable.Rows[i].HeaderCell.Value.ToString().Contains("<"))
                    dgDataTable.Rows[i].Visible = false;
            }
        }

        /// <summary>
        /// Show received messages
        /// </summary>
        private void ShowReceiveRows()
        {
            // Stops before the new-row placeholder, as in HideSentRows.
            int lastRow = dgDataTable.Rows.Count - 1;
            for (int i = 0; i < lastRow; i++)
            {
                if (dgDataTable.Rows[i].HeaderCell.Value.ToString().Contains("<"))
                    dgDataTable.Rows[i].Visible = true;
            }
        }

        /// <summary>
        /// Stop data communication
        /// </summary>
        private void Stop()
        {
            if (chBoxStop.Checked == true)
            {
                // stopCommunication is called only on the change to checked, and the stop flag
                // keeps a repeated check from calling it again. Unchecking clears the flag and
                // does not restart anything here.
                if (!stop)
                {
                    stop = true;
                    udpClient.stopCommunication();
                }
            }
            else
            {
                if (chBoxStop.Checked == false)
                {
                    stop = false;
                }
            }
        }

        /// <summary>
        /// Clear items in table
        /// </summary>
        private void ClearTableItems()
        {
            // The log is filled with Rows.Add, so DataSource stays null and Rows.Clear runs.
            // Rows.Clear throws on a data-bound grid, hence the check. On an unbound grid it
            // leaves the new-row placeholder in place.
            if (dgDataTable.DataSource != null)
                dgDataTable.DataSource = null;
            else
                dgDataTable.Rows.Clear();
        }

        /// <summary>
        /// Checking settings that needs to be configured by the user
        /// </summary>
        private void CheckSettings()
        {
            if (chBoxShowTable.Checked == true)
            {
                // Row filters are applied only while the table is shown. While it is hidden, rows
                // keep whatever visibility they had.
                ShowTable();
                if (chBoxShowSent.Checked == true && chBoxShowReceived.Checked == true)
                {
                    ShowSentRows();
                    ShowReceiveRows();
                }
                else
                if (chBoxShowSent.Checked == true && chBoxShowReceived.Checked == false)
                {
                    ShowSentRows();
                    HideReceiveRows();
                }
                else
                if (chBoxShowSent.Checked == false && chBoxShowReceived.Checked == true)
                {
                    HideSentRows();
                    ShowReceiveRows();
                }
                else
                if (chBoxShowSent.Checked == false && chBoxShowReceived.Checked == false)
                {
                    HideSentRows();
                    HideReceiveRows();
                }
            }
            else
            if (chBoxShowTable.Checked == false)
            {
                HideTable();
            }
        }

        /// <summary>
        /// Resets all cells to default state
        /// </summary>
        /// <param name="c">number of cells</param>
        private void ResetSplitLine(int c)
        {
            for (int i = 0; i < c; i++)
            {
                dgDataTable.Rows[i].DefaultCellStyle.WrapMode = DataGridViewTriState.False;
                dgDataTable.Columns[0].DefaultCellStyle.WrapMode = DataGridViewTriState.False;
                dgDataTable.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.False;
            }
            dgDataTable.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            // RowTemplate only shapes rows created after this point. Rows already in the grid are
            // not resized by this line.
            dgDataTable.RowTemplate.Height = 22; //22 is default value for height
        }

        /// <summary>
        /// Sets the split line white space for cells in the logs column and ASCII column of DataGridView and
        /// adjust row heights to keep up with messages in the ASCII and logs columns 
        /// </summary>
        /// <param name="c">cells</param>
        private void SetSplitLine(int c)
        {
            // The argument is replaced, so wrapping is set on every logged row except the new-row
            // placeholder.
            c = dgDataTable.Rows.Count - 1;
            dgDataTable.Columns[0].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dgDataTable.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            // AllCells sizing lets each row grow to the height of its wrapped lines.
            // ResetSplitLine sets it back to None.
            dgDataTable.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            for (int i = 0; i < c; i++)
            {
                dgDataTable.Rows[i].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            }
        }

        /// <summary>
        /// Sets split line for logs in the logs column on corresponding row index
        /// </summary>
        /// <param name="startIndex">Row index for starting point</param>
        /// <param name="endIndex">Row index for ending point</param>
        private void SplitLine(int startIndex, int endIndex)
        {
            int startVal = startIndex;
            int endVal = endIndex;
            for (int i = startVal; i < endVal; i++)
            {
                // n is the end of the next 24-character piece and d the step added after each
                // piece.
                int n = 24;
                int d = 24;
                var text = dgDataTable.Rows[i].Cells[0].Value.ToString();
                var texts = text.Length;
                var len = (texts - 1) / n;
                var k = 0;
                string a = string.Empty;
                string b = string.Empty;
                string c = string.Empty;
                int j = 0;
                // Each pass appends one piece and a line break. A 50-character text gives len 2
                // and three passes: characters 0 to 23, 24 to 47, then n is cut to 50 and
                // characters 48 and 49 follow.
                while (k <= len)
                {
                    if (n < texts)
                    {
                        while (j < n)
                        {
                            // string.Join with a single char gives just that character, so a is
                            // one character of the text.
                            a = string.Join(Environment.NewLine, text[j]);
                            b += a;
                            a = string.Empty;
                            j++;
                        }
                        j = n;
                        n += d;
                    }
                    else
                    if (n >= texts)
                    {
                        n = texts;
                        while (j < n)
                        {
                            a = string.Join(Environment.NewLine, text[j]);
                            b += a;
                            a = string.Empty;
                            j++;
                        }
                    }
                    c = (c + b) + Environment.NewLine;
                    b = string.Empty;
                    k++;
                }
                // Splitting on the breaks and dropping the last element removes the empty string
                // after the final break. Each line is then written back followed by one break.
                string[] data = SplitText(c);
                string actuallData = string.Empty;
                for (int f = 0; f < data.Length - 1; f++)
                {
                    actuallData += data[f];
                    actuallData += Environment.NewLine;
                }
                // The cell text is overwritten, so a row passed here a second time would be broken
                // again at new places. The count kept by the split-line handler prevents that.
                dgDataTable.Rows[i].Cells[0].Value = actuallData;
            }
        }

        /// <summary>
        /// Split ASCII massages into corresponding CR+LF ("\r\n") strings
        /// </summary>
        /// <param name="text">logs messages with whitespaces</param>
        /// <returns></returns>
        private string[] SplitText(string text) //function for splitting text on CR+LF lines
        {
            string[] lines = text.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            return lines;
        }

        /// <summary>
        /// Sets split line for ASCII in the ASCII column on corresponding row index
        /// </summary>
        /// <param name="startIndex">Row index for starting point</param>
        /// <param name="endIndex">Row index for ending point</param>
        private void SplitLineAscii(int startIndex, int endIndex)
        {
            int startVal = startIndex;
            int endVal = endIndex;
            for (int i = startVal; i < endVal; i++)
            {
                int n = 24;
                int d = 24;
                // Same 24-character split as SplitLine, applied to the ASCII column (cell 1).
                var text = dgDataTable.Rows[i].Cells[1].Value.ToString();
                var texts = text.Length;
                var len = (texts - 1) / n;
                var k = 0;
                string a = string.Empty;
                string b = string.Empty;
                string c = string.Empty;
                int j = 0;
                while (k <= len)
                {
                    if (n < texts)
                    {
                        while (j < n)
                        {
                            a = string.Join(Environment.NewLine, text[j]);
                            b += a;
                            a = string.Empty;
                            j++;
                        }
                        j = n;
                        n += d;
                    }
                    else
                    if (n >= texts)
                    {
                        n = texts;
                        while (j < n)
                        {
                            a = string.Join(Environment.NewLine, text[j]);
                            b += a;
                            a = string.Empty;
                            j++;
                        }
                    }
                    c = (c + b) + Environment.NewLine;
                    b = string.Empty;
                    k++;
                }
                string[] data = SplitText(c);
                string actuallData = string.Empty;
                for (int f = 0; f < data.Length - 1; f++)
                {
                    actuallData += data[f];
                    actuallData += Environment.NewLine;
                }
                dgDataTable.Rows[i].Cells[1].Value = actuallData;
            }
        }

        private void Communicator_Load(object sender, EventArgs e)
        {
            // Timestamps are measured from here, so they give the time since the window loaded.
            stopWatch.Start();
        }

        /// <summary>
        /// Estabilishing connection with remote endpoint based on selected protocol
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProtocol_Click(object sender, EventArgs e)
        {
            if (comm_Api != null)
                comm_Api.stopCommunication();

            if (radioBtnTcpClient.Checked)
            {                              
                btnProtocol.Text = "Connect";
            }
            else
            if (radioBtnTcpServer.Checked)
            {                
                btnProtocol.Text = "Start";
            }
            else
            if (radioBtnUdp.Checked)
            {
                // Any click in UDP mode leaves commDirection false. btnSend_Click sets it again
                // before it logs.
                commDirection = false;
                if (txtBoxLocalPort.Text != string.Empty && txtBoxRemotePort.Text != string.Empty)
                {
                    // In UDP mode the button caption is the receive state: "Receive" means off,
                    // "Stop" means on. buttonRecvWasClicked mirrors it and gates the reply rows in
                    // btnSend_Click. The endpoint boxes stay locked while receiving.
                    if (btnProtocol.Text == "Receive")
                    {
                        btnProtocol.Text = "Stop";
                        buttonRecvWasClicked = true;
                        txtBoxLocalPort.Enabled = false;
                        txtBoxRemotePort.Enabled = false;
                        txtBoxRemoteIp.Enabled = false;
                    }
                    else
                    if (btnProtocol.Text == "Stop")
                    {
                        btnProtocol.Text = "Receive";
                        buttonRecvWasClicked = false;
                        txtBoxLocalPort.Enabled = true;
                        txtBoxRemotePort.Enabled = true;
                        txtBoxRemoteIp.Enabled = true;
                    }
                }
                else
                {
                    MessageBox.Show("Please configure local and remote port numbers!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Send data to remote endpoint
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSend_Click(object sender, EventArgs e)
        {
            if (cmbBoxMessage.Text != string.Empty)
            {
                // commDirection decides the arrow SetArrowText writes. It has to be true before
                // InsertRowSend and is flipped to false before InsertRowReceive.
                commDirection = true;
                // While Stop is checked, nothing is sent or logged. Only the empty-message check
                // still reports.
                if (!stop)
                {
                    if (radioBtnTcpClient.Checked)
                    {

                    }
                    else
                    if (radioBtnTcpServer.Checked)
                    {

                    }
                    else
                    if (radioBtnUdp.Checked)
                    {
						// Sending comes before logging. A send that fails shows its error from the
						// catch in SendUdpPacket, and the row is still logged below. The reply
						// buffer is emptied first, so a reply to an earlier message is not logged
						// for this one.
						receivedBytes = null;
						SendUdpPacket();
						udpClient.Received += new DMVCommunicator.BytesReceived(Client_Received);

                        CheckSettings();
                        InsertRowSend();
                        AddToList();

                        // The reply arrives on another thread after the send, so it is waited for
                        // up to the client's timeout.
                        if (buttonRecvWasClicked)
                            System.Threading.SpinWait.SpinUntil(() => receivedBytes != null, udpClient.Timeout);
                        //if the button for receiving data has been clicked, then we can receive responses from the server
                        if (buttonRecvWasClicked && receivedBytes != null)
                        {
                            commDirection = false;
                            receivedDataHex = Utils.byteArrayToHexStringWithSpaces(receivedBytes);
                            // Under .NET Framework, Encoding.Default is the system ANSI code page,
                            // so bytes above 0x7F decode by that page. The sent row's ASCII cell
                            // instead maps each byte straight to the character with that code.
                            receivedDataAscii = Encoding.Default.GetString(receivedBytes);
                            // The row is inserted before CheckSettings, so the current filters
                            // also apply to it.
                            InsertRowReceive(receivedDataHex, receivedDataAscii);
                            CheckSettings();
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Please enter a message first.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Handle if TCP Client is checked or not
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioBtnTcpClient_CheckedChanged(object sender, EventArgs e)
        {
            LockControls();
        }

        /// <summary>
        /// Handle if TCP Server is checked or not
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioBtnTcpServer_CheckedChanged(object sender, EventArgs e)
        {
            LockControls();
        }

        /// <summary>
        /// Handle if UDP is checked or not
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioBtnUdp_CheckedChanged(object sender, EventArgs e)
        {
            LockControls();
        }

        /// <summary>
        /// Update the command format when HEX is checked or not
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioBtnHex_CheckedChanged(object sender, EventArgs e)
        {
            CheckCommandFormat();
        }

        /// <summary>
        /// Update the command format when ASCII is checked or not
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioBtnAscii_CheckedChanged(object sender, EventArgs e)
        {
            CheckCommandFormat();
        }

        /// <summary>
        /// Show/Not show the table with logs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chBoxShowTable_CheckedChanged(object sender, EventArgs e)
        {
            CheckSettings();
        }

        /// <summary>
        /// Hide/show outgoing messages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chBoxShowSent_CheckedChanged(object sender, EventArgs e)
        {
            CheckSettings();
            // Keeps the context-menu item's check in step with the checkbox. The item's click
            // handler flips the checkbox, so either control ends in the same state.
            if (chBoxShowSent.Checked == true)
                showSentTsmItem.Checked = true;
            else
                showSentTsmItem.Checked = false;
        }

        /// <summary>
        /// Hide/show incoming messages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chBoxShowReceived_CheckedChanged(object sender, EventArgs e)
        {
            CheckSettings();
            if (chBoxShowReceived.Checked == true)
                showReceivedTsmItem.Checked = true;
            else
                showReceivedTsmItem.Checked = false;
        }

        /// <summary>
        /// Stop logging received data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chBoxStop_CheckedChanged(object sender, EventArgs e)
        {
            Stop();
            if (chBoxStop.Checked == true)
                stopTsmItem.Checked = true;
            else
                stopTsmItem.Checked = false;
        }

        /// <summary>
        /// ChechState ASCII display visibility
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chBoxAsciiDisplay_CheckedChanged(object sender, EventArgs e)
        {
            if (chBoxAsciiDisplay.Checked)
            {
                // This only hides the column. ASCII text is still written into cell 1 for every
                // row.
                dgDataTable.Columns[1].Visible = true;
                asciiDisplayTSMItem.Checked = true;
            }
            else
            {
                dgDataTable.Columns[1].Visible = false;
                asciiDisplayTSMItem.Checked = false;
            }
        }

        /// <summary>
        /// Set split line or start line from new on datatable in logs column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chBoxSplitLine_CheckedChanged(object sender, EventArgs e)
        {
            if (chBoxSplitLine.Checked)
            {
                splitLineTSMItem.Checked = true;
                int c = 0;
                // SetSplitLine replaces its argument with the row count, so the 0 passed here has
                // no effect.
                SetSplitLine(c);
                if (splited == false)
                {
                    int startVal = 0;
                    // RowCount - 1 excludes the new-row placeholder, whose cells hold no value.
                    int endVal = dgDataTable.RowCount - 1;
                    count = endVal;
                    SplitLine(startVal, endVal);
                    SplitLineAscii(startVal, endVal);
                    splited = true;
                }
                else if (splited == true)
                {
                    // After a split the rows hold the inserted line breaks in their text. count
                    // remembers the first row not yet split, so only rows logged since then are
                    // broken. Example: 5 rows split, then 3 more logged, RowCount is 9. Rows 5 to
                    // 7 are split and count becomes 8.
                    int startVal = count;
                    int endVal = dgDataTable.RowCount - 1;
                    if (count != endVal)
                    {
                        SplitLine(startVal, endVal);
                        SplitLineAscii(startVal, endVal);
                        count = endVal;
                    }
                }
            }
            else
            if (!chBoxSplitLine.Checked)
            {
                try
                {
                    // Unchecking only turns wrapping off. The line breaks already written into the
                    // cell text stay, which is why splited and count are left as they are.
                    splitLineTSMItem.Checked = false;
                    int c = dgDataTable.Rows.Count - 1;
                    ResetSplitLine(c);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Handle press on datatble
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgDataTable_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    // e.X and e.Y are relative to the grid, while Show(this, ...) places the menu
                    // in form coordinates.
                    rightClickToolStrip.Show(this, new Point(e.X, e.Y + 200)); //offset
                    break;
            }
        }

        /// <summary>
        /// Nested on right-click in datatable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clearTsmItem_Click(object sender, EventArgs e)
        {
            ClearTableItems();
        }

        /// <summary>
        /// Nested on right-click in datatable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void showSentTsmItem_Click(object sender, EventArgs e)
        {
            // Flipping the checkbox raises its CheckedChanged, which applies the filter and sets
            // this item's check to match.
            if (chBoxShowSent.Checked == false)
                chBoxShowSent.Checked = true;
            else
                chBoxShowSent.Checked = false;
        }

        /// <summary>
        /// Nested on right-click in datatable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void showReceivedTsmItem_Click(object sender, EventArgs e)
        {
            if (chBoxShowReceived.Checked == false)
                chBoxShowReceived.Checked = true;
            else
                chBoxShowReceived.Checked = false;
        }

        /// <summary>
        /// Nested on right-click in datatable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stopTsmItem_Click(object sender, EventArgs e)
        {
            if (chBoxStop.Checked == false)
                chBoxStop.Checked = true;
            else
                chBoxStop.Checked = false;
        }

        /// <summary>
        /// Nested on right-click in datatable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void splitLineTSMItem_Click(object sender, EventArgs e)
        {
            if (chBoxSplitLine.Checked == false)
                chBoxSplitLine.Checked = true;
            else
                chBoxSplitLine.Checked = false;
        }

        /// <summary>
        /// Nested on right click in datatable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void asciiDisplayTSMItem_Click(object sender, EventArgs e)
        {
            if (chBoxAsciiDisplay.Checked == true)
                chBoxAsciiDisplay.Checked = false;
            else
                chBoxAsciiDisplay.Checked = true;
        }

        /// <summary>
        /// Validate that input format is a hexadecimal value or ASCII, based if radio buttons are checked
        /// </summary>
        /// <param name="message">Message for checking</param>
        private void InputFormat(string message)
        {
            bool inputHex = OnlyHexInString(message);
            bool inputAscii = OnlyAsciiInString(message);

            if (cmdFormatState == true)
            {
                if (hex == inputHex)
                {

                }
                else
                {
                    MessageBox.Show("The command message must be in hexadecimal format!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                if (ascii == inputAscii)
                {

                }
                else
                {
                    MessageBox.Show("The command message must be in ASCII format!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Verify if the input format is hexadecimal
        /// </summary>
        /// <param name="text">text for checking</param>
        /// <returns></returns>
        private bool OnlyHexInString(string text)
        {
            return (Regex.IsMatch(text, @"\A\b[0-9a-fA-F]+\b\Z"));
        }

        /// <summary>
        /// Verify if the input format is ASCII
        /// </summary>
        /// <param name="text">text for checking</param>
        /// <returns></returns>
        private bool OnlyAsciiInString(string text)
        {
            return (Encoding.UTF8.GetByteCount(text) == text.Length);
        }

        /// <summary>
        /// Verify if the input contains non-ASCII characters
        /// </summary>
        /// <param name="text">text for checking</param>
        /// <returns></returns>
        private bool IsUnicode(string text)
        {
            var bytCount1 = Encoding.ASCII.GetByteCount(text);
            var bytCount2 = Encoding.UTF8.GetByteCount(text);
            return bytCount1 != bytCount2;
        }

        /// <summary>
        /// Check if the commmand format is checked, and notify the user that every 
        /// _command message must be in the right format.
        /// </summary>
        private void CheckCommandFormat()
        {
            if (radioBtnHex.Checked == true || radioBtnAscii.Checked == false)
            {
                hex = true;
                ascii = false;
                cmdFormatState = true;
            }
            else if (radioBtnHex.Checked == false || radioBtnAscii.Checked == true)
            {
                hex = false;
                ascii = true;
                cmdFormatState = false;
            }
        }

        /// <summary>
        /// Fill ASCII cell with message
        /// </summary>
        /// <param name="index">Index of the cell to repalce</param>
        /// <param name="text">Message for filling</param>
        private void FillAsciiCell(int index, string text)
        {
            dgDataTable.Rows[index].Cells[1].Value = text;
        }

        private void grpBoxProtocol_Enter(object sender, EventArgs e)
        {

        }
        #endregion Custom Methods

    }
}
