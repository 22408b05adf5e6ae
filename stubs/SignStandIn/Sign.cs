// Stand-in of the display controller device (the LED sign) that DisplayStudio talks to through
// its LORSATRO library. The sign is a device and is not rebuilt; this program keeps its state in
// memory (parameters, tables, files, mode, lock, remote-control state) and answers the request
// frames the way LORSATROController and ParametersAndTablesTool build and parse them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SignStandIn
{
    /// <summary>
    /// The sign. Frames on the main UDP port (51812) have the layout of LORSATROController's
    /// generate*command: 4 software bytes, 4 licence bytes, 0, the group (8 device, 10 parameters
    /// and tables, 11 file system), a big-endian length of command plus arguments, the command,
    /// its arguments, and the low 16 bits of the sum of all preceding bytes, big-endian. Replies
    /// keep that layout, with the serial number in the licence field and byte 9 the reply code:
    /// 0x86 a status (byte 12 the status, 0 for success), 0x89 file-system data, 0x8A parameter
    /// and table data.
    /// </summary>
    public partial class Sign : IDisposable
    {
        private const byte GRUPA_UREDJAJ = 8, GRUPA_PTT = 10, GRUPA_FS = 11;
        private const byte ODGOVOR_STATUS = 0x86, ODGOVOR_FS = 0x89, ODGOVOR_PTT = 0x8A;

        // group 8
        private const byte SDT = 1, LOCK = 3, CWM = 4, RESET = 5, RC = 6, SN = 7, EXCNT_BRIGHTNESS = 8;
        // group 11
        private const byte LST = 1, RD = 2, FORMAT = 3, DEL = 4, DELALL = 5, ALLOC = 6, WR = 7;
        // group 10
        private const byte GET_PARAMS = 1, SET_PARAMS = 2, GET_TABLE = 3, SET_TABLE = 4, SET_TEXT = 5;
        // remote-control codes
        private const byte RC_PLAY_STOP = 1, RC_PAUSE = 2, RC_PLAY_ONCE = 7, RC_SKIP = 8, RC_PLAY_LOOP = 13,
            RC_STEP_BY_STEP = 16, RC_RESET = 19, RC_SET_BRIGHTNESS = 21;

        // status byte 12 of a 0x86 reply; a written chunk is acknowledged with 20
        private const byte OK = 0, GRESKA_KOMANDA = 1, GRESKA_STANJE = 2, GRESKA_NEMA = 3, GRESKA_MESTO = 4,
            GRESKA_CRC = 5, WR_POTVRDA = 20;

        private const byte MODE_STOP = 0, MODE_PROTECTED = 1, MODE_WORK = 255;

        /// <summary>
        /// Bytes of file data the flash holds.
        /// </summary>
        private const int FLASH_SIZE = 4 * 1024 * 1024;

        private readonly object stanje = new object();
        private readonly List<Parametar> parametri = new List<Parametar>();
        private readonly Dictionary<int, byte[]> tabele = new Dictionary<int, byte[]>();
        private readonly List<Fajl> fajlovi = new List<Fajl>();
        private Fajl fajlUpisa;
        private ushort sledecaAdresa = 1;
        private TimeSpan pomerajSata = TimeSpan.Zero;

        // mode, lock and what the sign plays, as the commands leave them
        private byte Mode { get; set; } = MODE_WORK;
        private bool Locked { get; set; }
        private bool Playing { get; set; } = true;
        private bool Paused { get; set; }
        private bool StepByStep { get; set; }
        private int ActiveList { get; set; }
        private bool ListLoop { get; set; } = true;
        private int Skips { get; set; }
        private string[] TextLines { get; set; } = new string[0];

        private UdpClient udp;
        private readonly List<Thread> niti = new List<Thread>();
        private volatile bool radi;
        // the sender of the datagram being answered
        private IPAddress pitao;

        public int Port { get; private set; }

        public Sign()
        {
            pocetniParametri();
        }

        /// <summary>
        /// Listens on every address at port (0 picks a free one; Port tells which).
        /// </summary>
        public void Start(int port)
        {
            radi = true;
            udp = new UdpClient(new IPEndPoint(IPAddress.Any, port));
            Port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            pokreni(() => slusajUdp(udp, obradi));
        }

        private void pokreni(ThreadStart posao)
        {
            Thread t = new Thread(posao) { IsBackground = true };
            niti.Add(t);
            t.Start();
        }

        public void Dispose()
        {
            radi = false;
            udp?.Close();
            zatvoriOstalo();
            foreach (Thread t in niti)
                t.Join(1000);
        }

        partial void zatvoriOstalo();

        /// <summary>
        /// Answers each datagram with what obrada returns; null means no answer.
        /// </summary>
        private void slusajUdp(UdpClient klijent, Func<byte[], byte[]> obrada)
        {
            while (radi)
            {
                try
                {
                    IPEndPoint posiljalac = new IPEndPoint(IPAddress.Any, 0);
                    byte[] zahtev = klijent.Receive(ref posiljalac);
                    byte[] odgovor;
                    lock (stanje)
                    {
                        pitao = posiljalac.Address;
                        odgovor = obrada(zahtev);
                    }
                    if (odgovor != null)
                        klijent.Send(odgovor, odgovor.Length, posiljalac);
                }
                catch (SocketException)
                {
                    // a closed socket ends the loop; an unreachable peer is ignored
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        #region Frames
        private static ushort zbir(byte[] b, int duzina)
        {
            uint s = 0;
            for (int i = 0; i < duzina; i++)
                s += b[i];
            return (ushort)s;
        }

        private byte[] okvir(byte[] zahtev, byte kod, IEnumerable<byte> telo)
        {
            List<byte> f = new List<byte>();
            f.AddRange(zahtev.Take(4));
            uint sn = SerialNumber;
            f.AddRange(new byte[] { (byte)(sn >> 24), (byte)(sn >> 16), (byte)(sn >> 8), (byte)sn });
            f.Add(0);
            f.Add(kod);
            byte[] t = telo.ToArray();
            f.Add((byte)(t.Length / 256));
            f.Add((byte)(t.Length % 256));
            f.AddRange(t);
            ushort s = zbir(f.ToArray(), f.Count);
            f.Add((byte)(s / 256));
            f.Add((byte)(s % 256));
            return f.ToArray();
        }

        private byte[] status(byte[] zahtev, byte s)
        {
            return okvir(zahtev, ODGOVOR_STATUS, new[] { s });
        }

        /// <summary>
        /// Checks the frame's length field and checksum and dispatches on its group and command.
        /// Frames that do not check out get no answer.
        /// </summary>
        private byte[] obradi(byte[] z)
        {
            if (z.Length < 15)
                return null;
            int duzina = z[10] * 256 + z[11];
            if (zbir(z, z.Length - 2) != z[z.Length - 2] * 256 + z[z.Length - 1])
                return null;
            // the RC frames without arguments carry the command with a length of 0
            if (z.Length != 14 + Math.Max(duzina, 1))
                return null;
            byte komanda = z[12];
            byte[] a = new byte[z.Length - 15];
            Buffer.BlockCopy(z, 13, a, 0, a.Length);
            switch (z[9])
            {
                case GRUPA_UREDJAJ: return uredjaj(z, komanda, a);
                case GRUPA_FS: return fajlSistem(z, komanda, a);
                case GRUPA_PTT: return ptt(z, komanda, a);
            }
            return status(z, GRESKA_KOMANDA);
        }
        #endregion

        #region Device commands
        private byte[] uredjaj(byte[] z, byte komanda, byte[] a)
        {
            switch (komanda)
            {
                case LOCK:
                    if (a.Length < 1) break;
                    Locked = a[0] == 1;
                    return status(z, OK);
                case CWM:
                    if (a.Length < 1 || (a[0] != MODE_STOP && a[0] != MODE_PROTECTED && a[0] != MODE_WORK)) break;
                    Mode = a[0];
                    return status(z, OK);
                case RESET:
                    // the controller restarts and does not answer
                    Mode = MODE_WORK;
                    Locked = false;
                    fajlUpisa = null;
                    Playing = true;
                    Paused = false;
                    StepByStep = false;
                    return null;
                case SDT:
                    {
                        if (a.Length < 6) break;
                        int[] v = a.Take(6).Select(b => (b >> 4) * 10 + (b & 15)).ToArray();
                        try
                        {
                            DateTime t = new DateTime(2000 + v[2], v[1], v[0], v[3], v[4], v[5]);
                            pomerajSata = t - DateTime.Now;
                        }
                        catch (ArgumentException)
                        {
                            break;
                        }
                        return status(z, OK);
                    }
                case RC:
                    if (a.Length < 3 || !daljinsko(a[0], a[1] * 256 + a[2]))
                        break;
                    return status(z, OK);
                case SN:
                    if (a.Length < 4) break;
                    nadji("Serial number").Value = a.Take(4).ToArray();
                    return status(z, OK);
                case EXCNT_BRIGHTNESS:
                    if (a.Length < 1) break;
                    nadji("Fixed brightness").Value = new[] { a[0] };
                    return status(z, OK);
            }
            return status(z, GRESKA_KOMANDA);
        }

        private bool daljinsko(byte kod, int vrednost)
        {
            switch (kod)
            {
                case RC_PLAY_STOP:
                    Playing = vrednost == 1;
                    Paused = false;
                    return true;
                case RC_PAUSE:
                    Paused = vrednost == 1;
                    return true;
                case RC_PLAY_ONCE:
                case RC_PLAY_LOOP:
                    ActiveList = vrednost;
                    ListLoop = kod == RC_PLAY_LOOP;
                    Playing = true;
                    Paused = false;
                    return true;
                case RC_STEP_BY_STEP:
                    StepByStep = vrednost == 1;
                    return true;
                case RC_SKIP:
                    Skips++;
                    return true;
                case RC_RESET:
                    ActiveList = 0;
                    ListLoop = true;
                    Playing = true;
                    Paused = false;
                    StepByStep = false;
                    return true;
                case RC_SET_BRIGHTNESS:
                    if (vrednost > 100) return false;
                    nadji("Brightness").Value = new[] { (byte)vrednost };
                    return true;
            }
            return false;
        }
        #endregion

        #region File system
        private class Fajl
        {
            public byte Tip;
            public ushort Adresa;
            public byte Sirina, Visina;
            public ushort Crc;
            public string Ime;
            public byte[] Podaci;
            public int Primljeno;
        }

        /// <summary>
        /// The CRC16 LORSATRO puts in the ALLOC frame: polynomial 0x1021, start 0xFFFF.
        /// </summary>
        private static ushort crc16(byte[] data)
        {
            ushort uv = 0xFFFF;
            foreach (byte d in data)
            {
                byte temp = (byte)((uv >> 8) ^ d);
                temp = (byte)(temp ^ (temp >> 4));
                uv = (ushort)((uv << 8) ^ (ushort)(temp << 12) ^ (ushort)(temp << 5) ^ temp);
            }
            return uv;
        }

        private List<Fajl> tipa(byte tip)
        {
            return fajlovi.Where(f => f.Tip == tip).ToList();
        }

        /// <summary>
        /// The largest reply the sign sends, from its own receive-buffer parameter.
        /// </summary>
        private int bafer
        {
            get { return Math.Max(64, (int)vrednostBroja(nadji("UDP51812RecBuffSize"))); }
        }

        private byte[] fajlSistem(byte[] z, byte komanda, byte[] a)
        {
            // changing the file system needs the lock and a mode other than work; formatting
            // needs protected mode
            bool menja = komanda == ALLOC || komanda == WR || komanda == DEL || komanda == DELALL || komanda == FORMAT;
            if ((menja && !Locked) || (komanda == RD && Mode == MODE_WORK) || (menja && Mode == MODE_WORK)
                || (komanda == FORMAT && Mode != MODE_PROTECTED))
                return status(z, GRESKA_STANJE);
            switch (komanda)
            {
                case LST:
                    {
                        if (a.Length < 3) break;
                        List<Fajl> lista = tipa(a[0]);
                        int od = a[1] * 256 + a[2];
                        List<byte> stavke = new List<byte>();
                        int i = od;
                        for (; i < lista.Count; i++)
                        {
                            byte[] s = stavka(lista[i]);
                            if (i > od && 21 + stavke.Count + s.Length > bafer) break;
                            stavke.AddRange(s);
                        }
                        // an empty page has its first index past its last
                        int prvi = i > od ? od : od + 1, poslednji = i > od ? i - 1 : od;
                        List<byte> telo = new List<byte> { LST, a[0], (byte)(prvi / 256), (byte)(prvi % 256),
                            (byte)(poslednji / 256), (byte)(poslednji % 256), (byte)(i >= lista.Count ? 1 : 0) };
                        telo.AddRange(stavke);
                        return okvir(z, ODGOVOR_FS, telo);
                    }
                case ALLOC:
                    {
                        if (a.Length < 12) break;
                        int duzina = a[5] << 16 | a[6] << 8 | a[7];
                        int ime = 10;
                        while (ime < a.Length && a[ime] != 0) ime++;
                        if (fajlovi.Sum(f => f.Podaci.Length) + duzina > FLASH_SIZE)
                            return status(z, GRESKA_MESTO);
                        fajlUpisa = new Fajl
                        {
                            Tip = a[0],
                            Adresa = sledecaAdresa++,
                            Sirina = a[3],
                            Visina = a[4],
                            Podaci = new byte[duzina],
                            Crc = (ushort)(a[8] * 256 + a[9]),
                            Ime = Encoding.ASCII.GetString(a, 10, ime - 10)
                        };
                        fajlovi.Add(fajlUpisa);
                        return status(z, OK);
                    }
                case WR:
                    {
                        if (a.Length < 5) break;
                        int pomeraj = a[0] << 16 | a[1] << 8 | a[2];
                        int broj = a[3] * 256 + a[4];
                        if (fajlUpisa == null || a.Length < 5 + broj || pomeraj + broj > fajlUpisa.Podaci.Length)
                            return status(z, GRESKA_STANJE);
                        Buffer.BlockCopy(a, 5, fajlUpisa.Podaci, pomeraj, broj);
                        fajlUpisa.Primljeno = Math.Max(fajlUpisa.Primljeno, pomeraj + broj);
                        bool kraj = fajlUpisa.Primljeno == fajlUpisa.Podaci.Length;
                        if (kraj && crc16(fajlUpisa.Podaci) != fajlUpisa.Crc)
                            return status(z, GRESKA_CRC);
                        return okvir(z, ODGOVOR_STATUS, new byte[] { WR_POTVRDA, (byte)(kraj ? 1 : 0) });
                    }
                case RD:
                    {
                        if (a.Length < 7) break;
                        ushort adresa = (ushort)(a[0] * 256 + a[1]);
                        int pomeraj = a[2] << 16 | a[3] << 8 | a[4];
                        int broj = a[5] * 256 + a[6];
                        Fajl f = fajlovi.Find(x => x.Adresa == adresa);
                        if (f == null || pomeraj >= f.Podaci.Length)
                            return status(z, GRESKA_NEMA);
                        broj = Math.Min(Math.Min(broj, f.Podaci.Length - pomeraj), bafer - 22);
                        List<byte> telo = new List<byte> { RD, a[0], a[1], a[2], a[3], a[4], (byte)(broj / 256), (byte)(broj % 256) };
                        telo.AddRange(f.Podaci.Skip(pomeraj).Take(broj));
                        return okvir(z, ODGOVOR_FS, telo);
                    }
                case DEL:
                    {
                        if (a.Length < 3) break;
                        List<Fajl> lista = tipa(a[0]);
                        int indeks = a[1] * 256 + a[2];
                        if (indeks >= lista.Count)
                            return status(z, GRESKA_NEMA);
                        obrisi(lista[indeks]);
                        return status(z, OK);
                    }
                case DELALL:
                    if (a.Length < 1) break;
                    foreach (Fajl f in tipa(a[0]))
                        obrisi(f);
                    return status(z, OK);
                case FORMAT:
                    fajlovi.Clear();
                    fajlUpisa = null;
                    sledecaAdresa = 1;
                    return status(z, OK);
            }
            return status(z, GRESKA_KOMANDA);
        }

        private void obrisi(Fajl f)
        {
            fajlovi.Remove(f);
            if (fajlUpisa == f)
                fajlUpisa = null;
        }

        /// <summary>
        /// A file-list entry as LORSATROController.listClient_Received reads it: type, address,
        /// the two size bytes, 3-byte length, checksum, the name with its NUL, and one more byte.
        /// </summary>
        private static byte[] stavka(Fajl f)
        {
            List<byte> s = new List<byte> { f.Tip, (byte)(f.Adresa / 256), (byte)(f.Adresa % 256), f.Sirina, f.Visina,
                (byte)(f.Podaci.Length >> 16), (byte)(f.Podaci.Length >> 8), (byte)f.Podaci.Length, (byte)(f.Crc / 256), (byte)(f.Crc % 256) };
            s.AddRange(Encoding.ASCII.GetBytes(f.Ime));
            s.Add(0);
            s.Add(0);
            return s.ToArray();
        }
        #endregion
    }
}
