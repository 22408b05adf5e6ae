// Stand-in of the display controller device: TCP 51200, the older SOH/ENQ frames used for the
// sign's memories (UpisExcelTabeleuDisplej, ParametriForma_v2, the memory dump) and its remote
// control commands.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace SignStandIn
{
    public partial class Sign
    {
        private const int PORT_SOH = 51200;

        // SOH commands (byte 2): write a flash block, write/read internal memory by address, read
        // a flash block, write code memory by address; ENQ command 8 is remote control
        private const byte SOH_PISI_BLOK = 1, SOH_PISI_INTERNU = 2, SOH_CITAJ_INTERNU = 3, SOH_CITAJ_BLOK = 4,
            SOH_PISI_KOD = 5, ENQ_DALJINSKO = 8;
        private const int FLASH_BLOK = 256;

        private TcpListener tcpSoh;

        private void otvoriSoh(System.Collections.Generic.List<int> zauzeti)
        {
            try
            {
                tcpSoh = new TcpListener(IPAddress.Any, PORT_SOH);
                tcpSoh.Start();
            }
            catch (SocketException)
            {
                tcpSoh = null;
                zauzeti.Add(PORT_SOH);
                return;
            }
            pokreni(() =>
            {
                while (radi)
                {
                    try
                    {
                        TcpClient klijent = tcpSoh.AcceptTcpClient();
                        pokreni(() => sohVeza(klijent));
                    }
                    catch (SocketException) { return; }
                    catch (ObjectDisposedException) { return; }
                }
            });
        }

        private void zatvoriSoh()
        {
            tcpSoh?.Stop();
        }

        private static byte[] procitaj(Stream s, int n)
        {
            byte[] b = new byte[n];
            for (int r = 0; r < n;)
            {
                int k = s.Read(b, r, n - r);
                if (k <= 0) throw new EndOfStreamException();
                r += k;
            }
            return b;
        }

        /// <summary>
        /// One connection: SOH frames (0xD1, 1, command, length, parameter, data, 16-bit sum, as
        /// MainForm.ValidSOH checks them) and ENQ frames (0xD5, 1, command, value, two bytes,
        /// 7-bit sum, as MainForm.ValidENQ checks them), each answered by an ENQ frame or, for a
        /// read, by an SOH frame with the data. Memories: the flash in 256-byte blocks, the
        /// internal (XDATA) and code memories by byte address; they are the DISK, XDATA and CODE
        /// tables of the parameter protocol.
        /// </summary>
        private void sohVeza(TcpClient klijent)
        {
            using (klijent)
            {
                try
                {
                    Stream s = klijent.GetStream();
                    while (radi)
                    {
                        byte prvi = procitaj(s, 1)[0];
                        byte[] odgovor;
                        if (prvi == 0xD1)
                        {
                            byte[] zaglavlje = new[] { prvi }.Concat(procitaj(s, 6)).ToArray();
                            byte[] okvir = zaglavlje.Concat(procitaj(s, zaglavlje[3] * 256 + zaglavlje[4] + 2)).ToArray();
                            if (zbir(okvir, okvir.Length - 2) != okvir[okvir.Length - 2] * 256 + okvir[okvir.Length - 1])
                                continue;
                            lock (stanje)
                                odgovor = soh(okvir[2], okvir[5] * 256 + okvir[6], okvir.Skip(7).Take(okvir.Length - 9).ToArray());
                        }
                        else if (prvi == 0xD5)
                        {
                            byte[] okvir = new[] { prvi }.Concat(procitaj(s, 6)).ToArray();
                            if ((zbir(okvir, 6) & 0x7F) != okvir[6])
                                continue;
                            bool uspeh;
                            lock (stanje)
                                uspeh = okvir[2] == ENQ_DALJINSKO && daljinsko(okvir[3], okvir[4] * 256 + okvir[5]);
                            odgovor = enq(okvir[2], uspeh);
                        }
                        else
                            continue;
                        s.Write(odgovor, 0, odgovor.Length);
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                catch (SocketException) { }
            }
        }

        private static byte[] enq(byte komanda, bool uspeh)
        {
            byte[] e = { 0xD5, 1, komanda, (byte)(uspeh ? 0 : 1), 0, 0, 0 };
            e[6] = (byte)(zbir(e, 6) & 0x7F);
            return e;
        }

        private byte[] soh(byte komanda, int parametar, byte[] podaci)
        {
            byte[] memorija;
            int adresa = parametar;
            switch (komanda)
            {
                case SOH_PISI_BLOK:
                case SOH_CITAJ_BLOK:
                    memorija = tabela(3, out _);
                    adresa = parametar * FLASH_BLOK;
                    break;
                case SOH_PISI_INTERNU:
                case SOH_CITAJ_INTERNU:
                    memorija = tabela(1, out _);
                    break;
                case SOH_PISI_KOD:
                    memorija = tabela(2, out _);
                    break;
                default:
                    return enq(komanda, false);
            }
            if (komanda == SOH_CITAJ_BLOK || komanda == SOH_CITAJ_INTERNU)
            {
                int broj = podaci.Length < 2 ? 0 : podaci[0] * 256 + podaci[1];
                if (broj == 0 || adresa + broj > memorija.Length)
                    return enq(komanda, false);
                byte[] f = new byte[broj + 9];
                f[0] = 0xD1;
                f[1] = 1;
                f[2] = komanda;
                f[3] = (byte)(broj / 256);
                f[4] = (byte)(broj % 256);
                f[5] = (byte)(parametar / 256);
                f[6] = (byte)(parametar % 256);
                Buffer.BlockCopy(memorija, adresa, f, 7, broj);
                ushort suma = zbir(f, f.Length - 2);
                f[f.Length - 2] = (byte)(suma / 256);
                f[f.Length - 1] = (byte)(suma % 256);
                return f;
            }
            if (adresa + podaci.Length > memorija.Length)
                return enq(komanda, false);
            Buffer.BlockCopy(podaci, 0, memorija, adresa, podaci.Length);
            return enq(komanda, true);
        }
    }
}
