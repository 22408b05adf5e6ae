/*
 * Shows this machine's IPv4 settings beside a device's saved network settings, and lets the user
 * push a new device IP, mask and gateway over UDP port 1898. The constructor fills both panels
 * once: host values come from DNS and the network interfaces, device values from the application
 * settings, and the host's network address is kept for later checks. The button toggles between an
 * edit mode, which unlocks the three device boxes, and a save step that runs SaveAndSend. That
 * step compares the boxes with the loaded values, broadcasts a probe for a conflicting address,
 * and checks each field's range and the network match. Only then does it build and send a 20-byte
 * packet, mark the main form disconnected and close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    public partial class SetupIPConfig : Form
    {
        /// <summary>
        /// Owning main form. It starts null, and SaveAndSend sets its Connected to false after a
        /// successful send, so a caller must assign it before the user can save.
        /// </summary>
        public MainForm mf = null;
        /// <summary>
        /// Prefix that GetComputerName puts in front of the machine name.
        /// </summary>
        private string computerName = "Computer name: ";
        /// <summary>
        /// Host text values shown in the upper panel, set once by LoadIPConfig.
        /// </summary>
        private string hostname = string.Empty;
        private string hostIpAddress = string.Empty;
        private string hostSubnetMask = string.Empty;
        private string hostGateway = string.Empty;
        /// <summary>
        /// Device values as loaded from settings. SaveAndSend compares the text boxes against them
        /// to detect an edit, and it does not change them.
        /// </summary>
        private string deviceMacAddress = string.Empty;
        private string deviceIpAddress = string.Empty;
        private string deviceSubnetMask = string.Empty;
        private string deviceGateway = string.Empty;
        /// <summary>
        /// Parsed host values. LoadIPConfig derives host_subnet from host_ip, so a null host_ip
        /// makes that lookup and the later ToString calls fail.
        /// </summary>
        private IPAddress host_ip = null;
        private IPAddress host_subnet = null;
        private IPAddress host_gateway = null;
        private IPAddress network_address;

        /// <summary>
        /// True while the device boxes are locked and the button offers Change; false while they
        /// are open and the button offers Save.
        /// </summary>
        private bool editable = true;
        /// <summary>
        /// Set and cleared again inside SaveAndSend, so it is always false once that method
        /// returns.
        /// </summary>
        private bool changed = false;
        private string networkAddress = string.Empty;
        private string[] items;

        /// <summary>
        /// Replaces the stored device address and the text box together, so the two stay equal and
        /// SaveAndSend sees no edit for this field.
        /// </summary>
        public string IpAddress
        {
            get
            {
                return this.deviceIpAddress;
            }
            set
            {
                this.deviceIpAddress = value;
                this.txtBoxDeviceIPAddress.Text = this.deviceIpAddress;
            }
        }

        /// <summary>
        /// The setter also relabels the button, so flipping this flag is enough to switch between
        /// the Change and Save captions.
        /// </summary>
        private bool IsEditable
        {
            get
            {
                return this.editable;
            }
            set
            {
                this.editable = value;
                this.btnChange.Text = this.editable ? "Change" : "Save";
            }
        }

        /// <summary>
        /// LoadIPConfig must follow InitializeComponent because it writes into the text boxes that
        /// InitializeComponent creates. Any exception in it aborts construction of the form.
        /// </summary>
        public SetupIPConfig()
        {
            InitializeComponent();
            LoadIPConfig();
        }

        /// <summary>
        /// Host data is fetched before anything is shown, because the subnet lookup needs host_ip.
        /// network_address is computed last from the parsed IP and mask. Exceptions from any
        /// lookup, such as no interface matching the host IP, are not caught here and reach whoever
        /// creates the form.
        /// </summary>
        private void LoadIPConfig()
        {
            this.hostname = this.GetHostname();
            this.host_ip = GetHostIpAddress();
            this.host_subnet = GetHostSubnetMask(this.host_ip);
            this.host_gateway = this.GetHostDefaultGateway();
            // ToString on a null host_ip or host_gateway throws, e.g. when DNS lists no IPv4
            // address or no adapter has a gateway.
            this.hostIpAddress = host_ip.ToString();
            this.hostSubnetMask = host_subnet.ToString();
            this.hostGateway = host_gateway.ToString();
            this.deviceMacAddress = this.GetDeviceMacAddress();
            this.deviceIpAddress = this.GetDeviceIpAddress();
            this.deviceSubnetMask = this.GetDeviceSubnetMask();
            this.deviceGateway = this.GetDeviceDefaultGateway();
            this.SetHostname(this.hostname);
            this.SetHostAddressesField(this.hostIpAddress, this.hostSubnetMask, this.hostGateway);
            this.SetDeviceAddressesField(this.deviceMacAddress, this.deviceIpAddress, this.deviceSubnetMask, this.deviceGateway);
            this.network_address = GetNetworkAddress(this.host_ip, this.host_subnet);
        }

        private string GetComputerName()
        {
            // The result is the prefix followed by Environment.MachineName.
            string computerName = this.computerName + System.Environment.MachineName;
            return computerName;
        }

        /// <summary>
        /// Returns the DNS host name, which LoadIPConfig shows in the host panel.
        /// </summary>
        private string GetHostname()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// Resolves the local host name and keeps the last IPv4 entry in DNS order, so with several
        /// adapters the chosen address depends on that order. It returns null when only IPv6
        /// entries exist.
        /// </summary>
        private IPAddress GetHostIpAddress()
        {
            IPAddress ipAddress = null;
            IPHostEntry host = null;
            string hostname;

            hostname = Dns.GetHostName();
            host = Dns.GetHostEntry(hostname);

            foreach (IPAddress address in host.AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    ipAddress = address;
                }
            }
            return ipAddress;
        }

        /// <summary>
        /// The argument is overwritten with the local host name, so the result is always every
        /// address DNS returns for this machine, IPv4 and IPv6 alike.
        /// </summary>
        private IPAddress[] GetLocalHostIpAddresses(string hostname)
        {
            hostname = Dns.GetHostName();
            IPAddress[] ipAddresses = Dns.GetHostAddresses(hostname);

            return ipAddresses;
        }

        /// <summary>
        /// Walks each interface's IPv4 unicast addresses and returns the mask of the first one
        /// equal to address. If none matches it throws ArgumentException, which LoadIPConfig does
        /// not catch.
        /// </summary>
        private IPAddress GetHostSubnetMask(IPAddress address)
        {
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation unicastInformation in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (unicastInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Equals(unicastInformation.Address))
                        {
                            return unicastInformation.IPv4Mask;
                        }
                    }
                }
            }
            throw new ArgumentException(string.Format("Can't find subnetmask for IP address '{0}'", address));
        }

        /// <summary>
        /// The result keeps being overwritten, so this returns the last gateway of the last adapter
        /// that has any, which may be an IPv6 address. It returns null when no adapter lists a
        /// gateway.
        /// </summary>
        private IPAddress GetHostDefaultGateway()
        {
            IPAddress gateway = null;
            NetworkInterface[] networkInterface = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface adapter in networkInterface)
            {
                IPInterfaceProperties adapterProperties = adapter.GetIPProperties();
                GatewayIPAddressInformationCollection addresses = adapterProperties.GatewayAddresses;

                if (addresses.Count > 0)
                {
                    foreach (GatewayIPAddressInformation address in addresses)
                    {
                        gateway = address.Address;
                    }
                }
            }
            return gateway;
        }

        /// <summary>
        /// The device getters read the saved application settings, not the device itself, so they
        /// show whatever configuration was last stored.
        /// </summary>
        private string GetDeviceIpAddress()
        {
            return Properties.Settings.Default.IPAddress;
        }

        private string GetDeviceMacAddress()
        {
            return Properties.Settings.Default.MACaddress;
        }

        private string GetDeviceSubnetMask()
        {
            string submask = Properties.Settings.Default.SubnetMask;
            return submask;
        }

        private string GetDeviceDefaultGateway()
        {
            string gateway = Properties.Settings.Default.DefaultGateway;
            return gateway;
        }

        private IPAddress GetNetworkAddress(IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }

            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// The field getters return the box text as is, with string.Empty for an empty box.
        /// </summary>
        private string GetDeviceIpAddressField()
        {
            if (txtBoxDeviceIPAddress.Text != string.Empty)
                return txtBoxDeviceIPAddress.Text;
            else
                return string.Empty;
        }

        private string GetDeviceSubnetMaskField()
        {
            if (txtBoxDeviceSubnetMask.Text != string.Empty)
                return txtBoxDeviceSubnetMask.Text;
            else
                return string.Empty;
        }

        private string GetDeviceGatewayField()
        {
            if (txtBoxDeviceGateway.Text != string.Empty)
                return txtBoxDeviceGateway.Text;
            else
                return string.Empty;
        }

        /// <summary>
        /// Updates only the stored device values. The text boxes keep their text until the matching
        /// field setter is called.
        /// </summary>
        private void SetDeviceAddresses(string mac, string ip, string subnet, string gateway)
        {
            deviceMacAddress = mac;
            deviceIpAddress = ip;
            deviceSubnetMask = subnet;
            deviceGateway = gateway;
        }

        /// <summary>
        /// Empty input is ignored, so these setters can never clear a stored value.
        /// </summary>
        private void SetDeviceIpAddress(string address)
        {
            if (address != string.Empty)
                this.deviceIpAddress = address;
        }

        private void SetDeviceSubnetMask(string address)
        {
            if (address != string.Empty)
                this.deviceSubnetMask = address;
        }

        private void SetDeviceGateway(string address)
        {
            if (address != string.Empty)
                this.deviceGateway = address;
        }

        /// <summary>
        /// The host and device field setters write only the text boxes. The stored strings that
        /// SaveAndSend compares against stay as they were.
        /// </summary>
        private void SetHostname(string hostname)
        {
            this.txtBoxHostname.Text = hostname;
        }

        private void SetHostAddressesField(string ip, string mask, string gateway)
        {
            this.txtBoxHostIPAddress.Text = ip;
            this.txtBoxHostSubnetMask.Text = mask;
            this.txtBoxHostGateway.Text = gateway;
        }

        private void SetDeviceAddressesField(string mac, string ip, string mask, string gateway)
        {
            this.txtBoxDeviceMACAddress.Text = mac;
            this.txtBoxDeviceIPAddress.Text = ip;
            this.txtBoxDeviceSubnetMask.Text = mask;
            this.txtBoxDeviceGateway.Text = gateway;
        }

        private void SetDeviceMacField(string address)
        {
            this.txtBoxDeviceMACAddress.Text = address;
        }

        private void SetDeviceIpField(string address)
        {
            this.txtBoxDeviceIPAddress.Text = address;
        }

        private void SetDeviceSubnetField(string address)
        {
            this.txtBoxDeviceSubnetMask.Text = address;
        }

        private void SetDeviceGatewayField(string address)
        {
            this.txtBoxDeviceGateway.Text = address;
        }

        /// <summary>
        /// The four parameters are overwritten at once with the box contents, so the packet always
        /// reflects what is on screen, whatever the caller passes.
        /// </summary>
        private List<byte> CreatePacket(string macDevice, string ipDevice, string subnetDevice, string gateDevice)
        {
            macDevice = txtBoxDeviceMACAddress.Text;
            ipDevice = txtBoxDeviceIPAddress.Text;
            subnetDevice = txtBoxDeviceSubnetMask.Text;
            gateDevice = txtBoxDeviceGateway.Text;

            string sMac = string.Empty;
            string sIp = string.Empty;
            string sSubnet = string.Empty;
            string sGateway = string.Empty;

            byte[] packetMac = new byte[6];
            byte[] packetIp = new byte[4];
            byte[] packetSubnet = new byte[4];
            byte[] packetGateway = new byte[4];

            List<byte> packet = new List<byte>();

            // Only IP, mask and gateway are checked for emptiness, not the MAC. When one is empty
            // a message is shown and the list is returned empty.
            if (txtBoxDeviceIPAddress.Text == "" || txtBoxDeviceSubnetMask.Text == "" ||
                txtBoxDeviceGateway.Text == "")
            {
                MessageBox.Show("You need to configure device parameters!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                try
                {
                    sMac = GetBytesFromMac(macDevice);
                    sIp = string.Format("{0:X8}", ConvertIpToNumber(ipDevice));
                    sSubnet = string.Format("{0:X8}", ConvertIpToNumber(subnetDevice));
                    sGateway = string.Format("{0:X8}", ConvertIpToNumber(gateDevice));

                    // The hex strings go through Utils.hexStringToByteArray. A parse failure there
                    // or in ConvertIpToNumber lands in the catch below, which reports it and
                    // leaves packet empty.
                    packetMac = Utils.hexStringToByteArray(sMac);
                    packetIp = Utils.hexStringToByteArray(sIp);
                    packetSubnet = Utils.hexStringToByteArray(sSubnet);
                    packetGateway = Utils.hexStringToByteArray(sGateway);

                    packet = FillPacket(packetMac, packetIp, packetSubnet, packetGateway);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return packet;
        }

        /// <summary>
        /// Lays out the packet as 0, 2, then MAC, IP, gateway and subnet mask. With a 6-byte MAC
        /// that is 20 bytes, with the IP at offsets 8 to 11. Gateway comes before mask here,
        /// although the parameters list mask first.
        /// </summary>
        private List<byte> FillPacket(byte[] mac, byte[] ip, byte[] subnet,
            byte[] gate)
        {
            List<byte> packet = new List<byte>();
            packet.Add(0);
            packet.Add(2);
            packet.AddRange(mac);
            packet.AddRange(ip);
            packet.AddRange(gate);
            packet.AddRange(subnet);

            return packet;
        }

        private void SendPacket()
        {
            try
            {
                // This is the same port IsAddressFreeOnNetwork broadcasts to.
                int port = 1898;
                // Sends to the device address saved in settings rather than the one typed in the
                // box. The packet itself carries the typed values.
                string hostIp = Properties.Settings.Default.IPAddress;
                List<byte> packet;

                // CreatePacket reads the text boxes, so the stored device values passed here have
                // no effect on the content.
                packet = CreatePacket(deviceMacAddress, deviceIpAddress, deviceSubnetMask,
                    deviceGateway);
                LORSATRO.UDP udpClient = new LORSATRO.UDP(hostIp, port);
                udpClient.setOnetimeRepeat(1);
                udpClient.sendRequest(packet.ToArray<byte>(), -1);
            }
            catch (Exception exc)
            {
                // Errors are shown in a message box and are not rethrown to the caller.
                MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Strips hyphens only, e.g. 00-1A-2B-3C-4D-5E becomes 001A2B3C4D5E; a colon-separated MAC
        /// keeps its colons.
        /// </summary>
        private string GetBytesFromMac(string mac)
        {
            return mac = System.Text.RegularExpressions.Regex.Replace(mac, "-", "");
        }

        /// <summary>
        /// Empty input gives 0. Otherwise empty parts are dropped, so "1..2" reads like "1.2", and
        /// each part is reduced mod 256, so 300 counts as 44. Each part is weighted by 256^(3-i)
        /// from the left. Fewer than four parts fill the high bytes, e.g. "10.1" gives 10.1.0.0. A
        /// fifth part gets a fractional weight that truncates to 0. A non-numeric part makes
        /// long.Parse throw.
        /// </summary>
        private long ConvertIpToNumber(string dottedIpAddress)
        {
            long intIpAddress = 0;

            if (dottedIpAddress == "")
            {
                return 0;
            }

            else
            {
                int i = 0;

                string[] arrayIp = dottedIpAddress.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                for (i = arrayIp.Length - 1; i >= 0; i -= 1)
                {
                    intIpAddress += (long.Parse(arrayIp[i]) % 256) * (long)Math.Pow(256, 3 - i);
                }
                return intIpAddress;
            }
        }

        /// <summary>
        /// Writes each byte as two hex digits plus a hyphen and upper-cases the result, e.g. {0x0A,
        /// 0xFF} gives "0A-FF-" with the trailing hyphen kept.
        /// </summary>
        private string ByteArrayToHexString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);

            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, '-'));

            return sb.ToString().ToUpper();
        }

        private string ByteArrayToDecimalAdressString(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);

            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 10).PadRight(4, '.'));

            sb.Replace("..", ".");
            sb.Replace("..", ".");
            sb.Remove(sb.Length - 1, 1);

            return sb.ToString().ToUpper();
        }

        private string ConvertIpDecToBinary(string ip)
        {
            string binary = null;
            IPAddress s = IPAddress.Parse(ip);
            byte[] bytes = s.GetAddressBytes();

            binary = string.Format("{0}{1}{2}{3}",
                Convert.ToString(bytes[0], 2).PadLeft(8, '0'),
                Convert.ToString(bytes[1], 2).PadLeft(8, '0'),
                Convert.ToString(bytes[2], 2).PadLeft(8, '0'),
                Convert.ToString(bytes[3], 2).PadLeft(8, '0'));
            return binary;
        }

        private bool IsAddressOnSubnet(string address, string subnet, string mask)
        {
            try
            {
                IPAddress theoreticalAddress = IPAddress.Parse(address);
                IPAddress theoreticalSubnet = IPAddress.Parse(subnet);
                IPAddress theoreticalMask = IPAddress.Parse(mask);

                byte[] theoreticalAddressBytes = theoreticalAddress.GetAddressBytes();
                byte[] theoreticalMaskBytes = theoreticalMask.GetAddressBytes();
                byte[] theoreticalSubnetBytes = theoreticalSubnet.GetAddressBytes();

                return ((theoreticalSubnetBytes[0] & theoreticalMaskBytes[0]) == (theoreticalAddressBytes[0] & theoreticalMaskBytes[0])) &&
                       ((theoreticalSubnetBytes[1] & theoreticalMaskBytes[1]) == (theoreticalAddressBytes[1] & theoreticalMaskBytes[1])) &&
                       ((theoreticalSubnetBytes[2] & theoreticalMaskBytes[2]) == (theoreticalAddressBytes[2] & theoreticalMaskBytes[2])) &&
                       ((theoreticalSubnetBytes[3] & theoreticalMaskBytes[3]) == (theoreticalAddressBytes[3] & theoreticalMaskBytes[3]));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Parses the typed IP and mask without catching failures, relying on CheckAddressesRange
        /// having screened them first in SaveAndSend. The result is true only when the typed
        /// network equals the host's network_address and state is false. In that case the stored,
        /// not the typed, device IP is also checked against that network under the stored mask.
        /// With state true the result is always false.
        /// </summary>
        private bool ValidateNetwork(bool state)
        {
            bool valid = false;
            string ip = GetDeviceIpAddressField();
            string mask = GetDeviceSubnetMaskField();

            IPAddress networkEndPoint = IPAddress.Parse(ip);
            IPAddress networkEndPointMask = IPAddress.Parse(mask);

            IPAddress newNetworkAddress = GetNetworkAddress(networkEndPoint, networkEndPointMask);

            if (newNetworkAddress.Equals(this.network_address))
            {
                if (!state)
                    valid = IsAddressOnSubnet(this.deviceIpAddress, newNetworkAddress.ToString(), this.deviceSubnetMask);
            }
            else
            {
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Returns true when any of the three fields is empty, after a message naming the first
        /// empty one in the order IP, mask, gateway. It returns false when all three hold text.
        /// Only one message is shown even if several fields are empty.
        /// </summary>
        private bool CheckTextFieldsIfEmpty()
        {
            if (string.IsNullOrEmpty(txtBoxDeviceIPAddress.Text) || string.IsNullOrEmpty(txtBoxDeviceSubnetMask.Text) ||
               string.IsNullOrEmpty(txtBoxDeviceGateway.Text))
            {
                if (string.IsNullOrEmpty(txtBoxDeviceIPAddress.Text))
                {
                    MessageBox.Show("IP address field can not be empty. Please configure IP address.",
                        "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return true;
                }
                else if (string.IsNullOrEmpty(txtBoxDeviceSubnetMask.Text))
                {
                    MessageBox.Show("Subnet mask field can not be empty. Please configure subnet mask.",
                        "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return true;
                }
                else if (string.IsNullOrEmpty(txtBoxDeviceGateway.Text))
                {
                    MessageBox.Show("Default gateway field can not be empty. Please configure default gateway.",
                        "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return true;
                }
                else return false;
            }
            else return false;
        }

        private bool IsValidAddressRangeRegex(string address)
        {
            string MatchIpAddressPattern = @"\b(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b";
            Regex testAddress = new Regex(MatchIpAddressPattern);
            bool valid = false;

            if (address == "")
            {
                valid = false;
            }
            else
            {
                valid = testAddress.IsMatch(address);  // Use class instance
            }
            return valid;
        }

        private bool IsValidAddressRange(string address)
        {
            byte tempForParsing;

            if (String.IsNullOrEmpty(address)) return false;

            var splitValues = address.Split('.');

            if (splitValues.Length != 4) return false;

            return splitValues.All(r => byte.TryParse(r, out tempForParsing));
        }

        /// <summary>
        /// Checks IP, mask and gateway in that order and stops at the first failure: it shows a
        /// message, turns that box red and returns false, leaving later fields unchecked. Each
        /// check result is compared with a flag that is still false, so the branch runs when the
        /// check fails. The red text is reset only by a later successful or unchanged save in
        /// SaveAndSend.
        /// </summary>
        private bool CheckAddressesRange(string ip, string mask, string gate)
        {
            bool result;

            bool ipValid = false;
            bool maskValid = false;
            bool gateValid = false;

            if (IsValidAddressRange(ip) == ipValid)
            {
                ipValid = false;
                MessageBox.Show("IP address is not in range!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                txtBoxDeviceIPAddress.ForeColor = Color.Red;

                return ipValid;
            }
            else ipValid = true;

            if (IsValidAddressRange(mask) == maskValid)
            {
                maskValid = false;
                MessageBox.Show("Subnet mask is not in range!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                txtBoxDeviceSubnetMask.ForeColor = Color.Red;

                return maskValid;
            }
            else maskValid = true;

            if (IsValidAddressRange(gate) == gateValid)
            {
                gateValid = false;
                MessageBox.Show("Default gateway is not in range!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                txtBoxDeviceGateway.ForeColor = Color.Red;

                return gateValid;
            }
            else gateValid = true;

            if (ipValid && maskValid && gateValid) result = true;
            else
            {
                result = false;
                return result;
            }
            return result;
        }

        /// <summary>
        /// Broadcasts a 20-byte zeroed request on port 1898 from the host's IPv4 address and
        /// collects the address each responder reports. Returns false when a reply carries
        /// currentIp, and true otherwise, also when nobody answers.
        /// </summary>
        private bool IsAddressFreeOnNetwork(string currentIp)
        {
            bool freeOnNetwork = true;
            string hip = this.hostIpAddress;
            List<string> collectIP = new List<string>();
            int port = 1898;

            // The socket is bound to the host IPv4 address from LoadIPConfig on a port the system
            // chooses, so the broadcast leaves through that address and replies return to this
            // socket.
            IPEndPoint localServerEndPoint = new IPEndPoint(IPAddress.Parse(hip), 0);
            IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Broadcast, port);
            IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Any, 1898);
            UdpClient udpClient = new UdpClient(localServerEndPoint);

            byte[] byteData = new byte[20];

            udpClient.Send(byteData, byteData.Length, remoteEndPoint);

            string internalReceived = string.Empty;
            string address = string.Empty;
            byte[] byteIpAddressFromPacket = new byte[4];

            // Replies get 300 ms to arrive. The loop then reads only while data is already queued
            // and stops the first time nothing is waiting, so later replies are not counted.
            Thread.Sleep(300);

            do
            {
                if (udpClient.Available > 0)
                {
                    try
                    {
                        byte[] receivedData = udpClient.Receive(ref ipEndPoint);

                        // Bytes 8 to 11 of a reply are read as the responder's address, the same
                        // offsets FillPacket uses for the IP. A reply shorter than 12 bytes
                        // throws, and the catch only shows the message and moves on.
                        byteIpAddressFromPacket[0] = receivedData[8];
                        byteIpAddressFromPacket[1] = receivedData[9];
                        byteIpAddressFromPacket[2] = receivedData[10];
                        byteIpAddressFromPacket[3] = receivedData[11];

                        internalReceived = ByteArrayToDecimalAdressString(byteIpAddressFromPacket);
                        address = internalReceived;
                        collectIP.Add(address);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                }
            } while (udpClient.Available > 0);

            int countIP = collectIP.Count;
            if (countIP > 0)
            {
                foreach (string collectedAddresses in collectIP)
                {
                    if (!collectedAddresses.Equals(currentIp)) freeOnNetwork = true;
                    else
                    {
                        freeOnNetwork = false;
                        return freeOnNetwork;
                    }
                }
            }
            return freeOnNetwork;
        }

        /// <summary>
        /// Runs only in save mode. When the boxes differ from the stored values it probes the
        /// network, then checks ranges, then the network match, and sends only if all three pass.
        /// The probe runs before the range check, so a broadcast goes out even for input that is
        /// then rejected. It returns true after a send or when nothing was edited, and false on any
        /// rejection, which keeps the form in edit mode.
        /// </summary>
        private bool SaveAndSend()
        {
            bool saved = false;
            bool ok;
            bool valid;
            bool onNetwork;

            string ip = this.deviceIpAddress;
            string mask = this.deviceSubnetMask;
            string gate = this.deviceGateway;

            string ipFormText = txtBoxDeviceIPAddress.Text;
            string maskFormText = txtBoxDeviceSubnetMask.Text;
            string gateFormText = txtBoxDeviceGateway.Text;

            // Any difference between a box and its stored value counts as an edit. When all three
            // are equal, nothing is sent to the device.
            if ((ipFormText != ip) || (maskFormText != mask) || gateFormText != gate)
            {
                changed = true;

                if (changed)
                {
                    changed = false;
                    // onNetwork is true when no responder reported the typed IP.
                    onNetwork = IsAddressFreeOnNetwork(ipFormText);
                    ok = CheckAddressesRange(ipFormText, maskFormText, gateFormText);
                    if (!ok) return false;
                    else
                    {
                        bool state = false;
                        valid = ValidateNetwork(state);
                    
                        if (onNetwork && ok && valid)
                        {
                            // Sends to the old address from settings, then disconnects the main
                            // form and closes this dialog. The stored device values and the
                            // settings are not updated here.
                            SendPacket();
                            saved = true;

                            MessageBox.Show("Changes accepted!" +
                                "\nDevice is disconnected." +
                                "\n\nNew device parameters are:" +
                                "\nIP Address           " + ipFormText +
                                "\nSubnet Mask       " + maskFormText +
                                "\nDefault Gateway " + gateFormText +
                                "\n\nPlease reconnect.", "Success",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);


                            this.txtBoxDeviceIPAddress.ForeColor = Color.Black;
                            this.txtBoxDeviceSubnetMask.ForeColor = Color.Black;
                            this.txtBoxDeviceGateway.ForeColor = Color.Black;

                            mf.Connected = false;
                            this.Close();
                        }
                        else
                        {
                            // Messages follow the order of the checks, so a taken address is
                            // reported before an invalid network.
                            if (!onNetwork)
                            {
                                MessageBox.Show("The required IP address is taken on local network. Please configure a free address.",
                                    "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                this.changed = false;
                                saved = false;
                                return saved;
                            }
                            else if (!valid)
                            {
                                MessageBox.Show("Configuration is not valid!",
                                      "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                saved = false;
                                return saved;
                            }
                            else
                            {
                                if (ipFormText != ip)
                                {
                                    MessageBox.Show("IP address is not in the same subnet with network!\nPlease set an IP address from the same subnet.", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                                    this.txtBoxDeviceIPAddress.ForeColor = Color.Red;
                                }
                                else if (maskFormText != mask)
                                {
                                    MessageBox.Show("Subnet mask is not valid!\nPlease set subnet mask within the same network.", "Error",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                                    this.txtBoxDeviceSubnetMask.ForeColor = Color.Red;
                                }
                                return saved;
                            }
                        }
                    }
                }
            }
            else if (ipFormText == ip && maskFormText == mask && gateFormText == gate)
            {
                // Nothing was edited, so this counts as saved and clears any red left by an
                // earlier failed check, and the button returns to Change mode.
                this.changed = false;
                saved = true;
                this.txtBoxDeviceIPAddress.ForeColor = Color.Black;
                this.txtBoxDeviceSubnetMask.ForeColor = Color.Black;
                this.txtBoxDeviceGateway.ForeColor = Color.Black;
            }
            else if (string.IsNullOrEmpty(txtBoxDeviceIPAddress.Text) || string.IsNullOrEmpty(txtBoxDeviceSubnetMask.Text) ||
               string.IsNullOrEmpty(txtBoxDeviceGateway.Text))
            {
                if (!CheckTextFieldsIfEmpty()) saved = false;
            }

            return saved;
        }

        /// <summary>
        /// Empty device fields block both actions with a message. In Change mode the three device
        /// boxes open for editing, while the MAC box stays read-only. In Save mode they lock again
        /// only when SaveAndSend returns true, so a rejected save leaves them open for correction.
        /// </summary>
        private void BtnChange_Click(object sender, EventArgs e)
        {
            if (!CheckTextFieldsIfEmpty())
            {
                if (this.editable)
                {
                    this.btnChange.Text = "Save";
                    this.txtBoxDeviceIPAddress.ReadOnly = false;
                    this.txtBoxDeviceSubnetMask.ReadOnly = false;
                    this.txtBoxDeviceGateway.ReadOnly = false;

                    // Flipping IsEditable also sets the button caption through the property
                    // setter.
                    IsEditable = !IsEditable;
                }
                else
                {
                    if (SaveAndSend() == false) return;

                    this.btnChange.Text = "Change";
                    this.txtBoxDeviceIPAddress.ReadOnly = true;
                    this.txtBoxDeviceSubnetMask.ReadOnly = true;
                    this.txtBoxDeviceGateway.ReadOnly = true;

                    IsEditable = !IsEditable;
                }
            }
        }
    }
}
