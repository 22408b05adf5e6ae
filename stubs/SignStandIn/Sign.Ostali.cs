// Stand-in of the display controller device: the other ports the program uses for the same sign,
// UDP 51800 (the older parameter reader, DisplayStudio2011 Parametri), UDP 1898 (device search
// and IP setup, CommunicationSplit/Multi/Single and SetupIPConfig) and TCP 51200 (Sign.Soh.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace SignStandIn
{
    public partial class Sign
    {
        private const int PORT_PARAMETRI = 51800, PORT_PRETRAGA = 1898;

        private UdpClient udpParametri, udpPretraga;

        // network settings the sign reports and takes on port 1898
        private byte[] ipAdresa = { 127, 0, 0, 1 }, gateway = { 0, 0, 0, 0 }, maska = { 255, 0, 0, 0 };

        /// <summary>
        /// The sign's MAC address: a locally administered one made from its serial number.
        /// </summary>
        private byte[] mac
        {
            get { return new byte[] { 2, 0 }.Concat(uint32(vrednostBroja(nadji("Serial number")))).ToArray(); }
        }

        /// <summary>
        /// Also listens at the fixed ports of the older protocols, on every address (the device
        /// search reaches 1898 by broadcast). Returns the ports that could not be opened.
        /// </summary>
        public List<int> StartOtherPorts()
        {
            List<int> zauzeti = new List<int>();
            udpParametri = otvori(PORT_PARAMETRI, zauzeti);
            if (udpParametri != null)
                pokreni(() => slusajUdp(udpParametri, staroCitanjeParametara));
            udpPretraga = otvori(PORT_PRETRAGA, zauzeti);
            if (udpPretraga != null)
                pokreni(() => slusajUdp(udpPretraga, pretraga));
            otvoriSoh(zauzeti);
            return zauzeti;
        }

        private static UdpClient otvori(int port, List<int> zauzeti)
        {
            try
            {
                return new UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Any, port));
            }
            catch (SocketException)
            {
                zauzeti.Add(port);
                return null;
            }
        }

        partial void zatvoriOstalo()
        {
            udpParametri?.Close();
            udpPretraga?.Close();
            zatvoriSoh();
        }

        /// <summary>
        /// Port 51800: an empty datagram asks for the parameter count (one byte); 'R' and an index
        /// for one parameter as Parametri.UcitajParametre reads it (the index, the type byte, the
        /// name, the value, with no NUL between); 'W', an index and a value sets it, answered by
        /// one byte, 0 when taken. Strings may come shorter, NUL-ended, and are padded.
        /// </summary>
        private byte[] staroCitanjeParametara(byte[] z)
        {
            osveziSat();
            int broj = Math.Min(parametri.Count, 255);
            if (z.Length == 0)
                return new[] { (byte)broj };
            if (z.Length < 2 || z[1] >= broj)
                return null;
            Parametar p = parametri[z[1]];
            if (z[0] == 'R')
                return new[] { z[1], p.Tip }.Concat(Encoding.ASCII.GetBytes(p.Ime)).Concat(p.Value).ToArray();
            if (z[0] == 'W')
            {
                byte[] v = z.Skip(2).ToArray();
                bool niz = (p.Tip & 0x70) == STRING;
                if ((p.Tip & EDITABLE) == 0 || (niz ? v.Length > p.Value.Length : v.Length != p.Value.Length))
                    return new byte[] { 1 };
                p.Value = v.Concat(new byte[p.Value.Length - v.Length]).ToArray();
                return new byte[] { 0 };
            }
            return null;
        }

        /// <summary>
        /// Port 1898, 20-byte frames: 0, 0 and zeros is a search, answered with 0, 1, the MAC, IP
        /// address, gateway and subnet mask (4 bytes each, in written order); the IP address is
        /// this machine's on the network the search came from, where the stand-in answers (a
        /// real sign's own). 0, 2 with the same fields sets them when the MAC is the sign's, which
        /// then goes quiet to take the new address; the stand-in only keeps them.
        /// </summary>
        private byte[] pretraga(byte[] z)
        {
            if (z.Length != 20 || z[0] != 0)
                return null;
            if (z[1] == 0)
                using (UdpClient put = new UdpClient())
                {
                    // the address this machine sends to the searcher from
                    put.Connect(pitao, PORT_PRETRAGA);
                    return new byte[] { 0, 1 }.Concat(mac).Concat(((System.Net.IPEndPoint)put.Client.LocalEndPoint).Address.GetAddressBytes())
                        .Concat(gateway).Concat(maska).ToArray();
                }
            if (z[1] == 2 && z.Skip(2).Take(6).SequenceEqual(mac))
            {
                ipAdresa = z.Skip(8).Take(4).ToArray();
                gateway = z.Skip(12).Take(4).ToArray();
                maska = z.Skip(16).Take(4).ToArray();
            }
            return null;
        }
    }
}
