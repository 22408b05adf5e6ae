// Stand-in of the display controller device: its parameters and tables (group 10 frames).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SignStandIn
{
    public partial class Sign
    {
        /// <summary>
        /// One parameter record as Parametar_v2.decode reads it: the type byte (bit 7 editable,
        /// bits 4-6 the format, bits 0-3 the count), the changeable byte, the name ("[Group]"
        /// first in a group), a NUL and the value. A parameter neither editable nor changeable is
        /// constant and has no value in a values-only listing.
        /// </summary>
        private class Parametar
        {
            public byte Tip;
            public byte Menja;
            public string Ime;
            public byte[] Value;

            public bool Konstanta { get { return (Tip & 0x80) == 0 && Menja == 0; } }

            public byte[] Zapis()
            {
                List<byte> z = new List<byte> { Tip, Menja };
                z.AddRange(Encoding.ASCII.GetBytes(Ime));
                z.Add(0);
                z.AddRange(Value);
                return z.ToArray();
            }
        }

        // value formats (type byte bits 4-6, with the count in bits 0-3)
        private const byte UCHAR = 0x00, UINT = 0x10, ULONG = 0x20, STRING = 0x30, TIME = 0x40;
        private const byte EDITABLE = 0x80;
        // table column formats (DeviceTable.FORMAT_*)
        private const byte F_UCHAR = 0, F_UINT = 1, F_STRING = 3, F_VREME6 = 4;

        private void dodaj(byte tip, byte menja, string ime, params byte[] vrednost)
        {
            parametri.Add(new Parametar { Tip = tip, Menja = menja, Ime = ime, Value = vrednost });
        }

        private static byte[] uint16(int v) { return new[] { (byte)(v >> 8), (byte)v }; }
        private static byte[] uint32(uint v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        /// <summary>
        /// A table: its parameter holds 5 bytes (unused, record size, record count, big-endian),
        /// then come its columns ("C:" names, each value a format and a count), its rows ("R:"
        /// names) and TEND, as Parametri_v2.getTableColumns/getTableRows and DeviceTable read them.
        /// The table's bytes start as zeros.
        /// </summary>
        private void dodajTabelu(string ime, int velicinaZapisa, int brojZapisa, string[] redovi, params object[] kolone)
        {
            tabele[parametri.Count] = new byte[velicinaZapisa * brojZapisa];
            dodaj(0x05, 0, ime, 0, (byte)(velicinaZapisa >> 8), (byte)velicinaZapisa, (byte)(brojZapisa >> 8), (byte)brojZapisa);
            for (int i = 0; i < kolone.Length; i += 3)
                dodaj(0x02, 0, "C:" + kolone[i], (byte)kolone[i + 1], (byte)(int)kolone[i + 2]);
            if (redovi != null)
                dodaj(UCHAR, 0, "R:" + string.Join(";", redovi), 0);
            dodaj(UCHAR, 0, "TEND", 0);
        }

        /// <summary>
        /// The starting parameter set: device data, a few settable display values, and the tables
        /// the program reads and writes: Table-Libraries (one FT&lt;type&gt; row per file type the
        /// sign takes: flag, two dates, file count, MD5), Table-Panel pointers, Table-List pointers,
        /// Table-Panel memory and Table-Contestants (the BIBs: name, nation, club by start
        /// number), then the start list's parameters: its size, field lengths and list addresses
        /// in the internal memory (XDATA), where UpisExcelTabeleuDisplej writes it over TCP 51200.
        /// </summary>
        private void pocetniParametri()
        {
            dodaj(ULONG, 0, "[Device]Serial number", uint32(1001));
            dodaj(UINT, 0, "UDP51812RecBuffSize", uint16(1000));
            dodaj(UINT, 0, "SerialRecBuffSize", uint16(300));
            dodaj(TIME, 0, "Time", new byte[6]);
            dodaj(EDITABLE | UINT, 1, "[Display]Display width", uint16(128));
            dodaj(EDITABLE | UINT, 1, "Display height", uint16(48));
            dodaj(EDITABLE | UCHAR, 1, "Brightness", 50);
            dodaj(EDITABLE | UCHAR, 1, "Fixed brightness", 0);
            dodaj(EDITABLE | STRING | 12, 1, "Name", Encoding.ASCII.GetBytes("Display 1\0\0\0"));
            dodajTabelu("[Memory]Table-Libraries", 1 + 6 + 6 + 2 + 64, 8, new[] { "FT1", "FT2", "FT3", "FT4", "FT5", "FT7", "FT8", "FT22" },
                "Loaded", F_UCHAR, 1, "Uploaded;Changed", F_VREME6, 1, "Files", F_UINT, 1, "MD5", F_STRING, 64);
            dodajTabelu("Table-Panel pointers", 3, 64, null, "Address", F_UINT, 1, "Next", F_UCHAR, 1);
            dodajTabelu("Table-List pointers", 1, 16, null, "Panel", F_UCHAR, 1);
            dodajTabelu("Table-Panel memory", 32, 128, null, "Bytes", F_UCHAR, 32);
            dodajTabelu("Table-Contestants", 20 + 3 + 16, 100, null, "Name", F_STRING, 20, "Nation", F_STRING, 3, "Club", F_STRING, 16);
            dodaj(UINT, 0, "[Start list]Number of names in memory", uint16(100));
            dodaj(UCHAR, 0, "Name len", 20);
            dodaj(UCHAR, 0, "Nation len", 3);
            dodaj(UCHAR, 0, "Club len", 16);
            dodaj(UINT, 0, "Name list adr", uint16(0x1000));
            dodaj(UINT, 0, "Nation list adr", uint16(0x2000));
            dodaj(UINT, 0, "Club list adr", uint16(0x3000));
        }

        private Parametar nadji(string ime)
        {
            return parametri.Find(p => p.Ime == ime || p.Ime.EndsWith("]" + ime));
        }

        private static uint vrednostBroja(Parametar p)
        {
            return p.Value.Aggregate(0u, (v, b) => v << 8 | b);
        }

        public uint SerialNumber
        {
            get { lock (stanje) return vrednostBroja(nadji("Serial number")); }
        }

        private void osveziSat()
        {
            DateTime t = DateTime.Now + pomerajSata;
            nadji("Time").Value = new[] { t.Day, t.Month, t.Year % 100, t.Hour, t.Minute, t.Second }
                .Select(v => (byte)(v / 10 << 4 | v % 10)).ToArray();
        }

        /// <summary>
        /// A table by the index of its parameter; indexes 0-3 are the controller's memories
        /// (DATA, XDATA, CODE, DISK) in 32-byte records, as DeviceTable takes them.
        /// </summary>
        private byte[] tabela(int indeks, out int velicinaZapisa)
        {
            velicinaZapisa = 32;
            if (indeks >= 0 && indeks <= 3)
            {
                if (!tabele.ContainsKey(indeks))
                    tabele[indeks] = new byte[32 * new[] { 8, 2048, 2048, 32768 }[indeks]];
                return tabele[indeks];
            }
            if (!tabele.ContainsKey(indeks))
                return null;
            byte[] v = parametri[indeks].Value;
            velicinaZapisa = v[1] * 256 + v[2];
            return tabele[indeks];
        }

        private byte[] ptt(byte[] z, byte komanda, byte[] a)
        {
            osveziSat();
            switch (komanda)
            {
                case GET_PARAMS:
                    {
                        if (a.Length < 3) break;
                        int od = a[0] * 256 + a[1];
                        bool samoVrednosti = a[2] == 1;
                        if (od >= parametri.Count)
                            return status(z, GRESKA_NEMA);
                        List<byte> telo = new List<byte>();
                        int i = od;
                        for (; i < parametri.Count; i++)
                        {
                            byte[] deo = samoVrednosti ? (parametri[i].Konstanta ? new byte[0] : parametri[i].Value) : parametri[i].Zapis();
                            if (i > od && 21 + telo.Count + deo.Length > bafer) break;
                            telo.AddRange(deo);
                        }
                        List<byte> odgovor = new List<byte> { GET_PARAMS };
                        odgovor.AddRange(uint16(parametri.Count));
                        odgovor.AddRange(uint16(od));
                        odgovor.AddRange(uint16(i - 1));
                        odgovor.AddRange(telo);
                        return okvir(z, ODGOVOR_PTT, odgovor);
                    }
                case SET_PARAMS:
                    {
                        // every value is checked before any is kept
                        if (a.Length < 1) break;
                        List<KeyValuePair<Parametar, byte[]>> nove = new List<KeyValuePair<Parametar, byte[]>>();
                        int pos = 1;
                        for (int n = 0; n < a[0]; n++)
                        {
                            if (pos + 3 > a.Length) return status(z, GRESKA_KOMANDA);
                            int indeks = a[pos] * 256 + a[pos + 1];
                            int duzina = a[pos + 2];
                            pos += 3;
                            if (pos + duzina > a.Length || indeks >= parametri.Count) return status(z, GRESKA_NEMA);
                            Parametar p = parametri[indeks];
                            if ((p.Tip & EDITABLE) == 0 || p.Value.Length != duzina) return status(z, GRESKA_STANJE);
                            nove.Add(new KeyValuePair<Parametar, byte[]>(p, a.Skip(pos).Take(duzina).ToArray()));
                            pos += duzina;
                        }
                        foreach (var n in nove)
                            n.Key.Value = n.Value;
                        return status(z, OK);
                    }
                case GET_TABLE:
                    {
                        if (a.Length < 6) break;
                        byte[] t = tabela(a[0], out int velicina);
                        if (t == null) return status(z, GRESKA_NEMA);
                        int ukupno = t.Length / velicina;
                        int od = a[1] == 2 ? a[2] * 256 + a[3] : 0;
                        int broj = a[1] == 0 ? ukupno : a[4] * 256 + a[5];
                        broj = Math.Min(Math.Min(broj, ukupno - od), Math.Max(1, (bafer - 21 - 6) / velicina));
                        if (od >= ukupno || broj <= 0) return status(z, GRESKA_NEMA);
                        List<byte> odgovor = new List<byte> { GET_TABLE, a[0], 2 };
                        odgovor.AddRange(uint16(od));
                        odgovor.AddRange(uint16(broj));
                        odgovor.AddRange(t.Skip(od * velicina).Take(broj * velicina));
                        return okvir(z, ODGOVOR_PTT, odgovor);
                    }
                case SET_TABLE:
                    {
                        if (a.Length < 2) break;
                        byte[] t = tabela(a[0], out int velicina);
                        if (t == null) return status(z, GRESKA_NEMA);
                        List<KeyValuePair<int, byte[]>> delovi = new List<KeyValuePair<int, byte[]>>();
                        int pos = 2;
                        for (int n = 0; n < a[1]; n++)
                        {
                            if (pos + 6 > a.Length) return status(z, GRESKA_KOMANDA);
                            int pomeraj = a[pos] << 24 | a[pos + 1] << 16 | a[pos + 2] << 8 | a[pos + 3];
                            int duzina = a[pos + 4] * 256 + a[pos + 5];
                            pos += 6;
                            if (pos + duzina > a.Length || pomeraj < 0 || pomeraj + duzina > t.Length) return status(z, GRESKA_NEMA);
                            delovi.Add(new KeyValuePair<int, byte[]>(pomeraj, a.Skip(pos).Take(duzina).ToArray()));
                            pos += duzina;
                        }
                        foreach (var d in delovi)
                            Buffer.BlockCopy(d.Value, 0, t, d.Key, d.Value.Length);
                        return status(z, OK);
                    }
                case SET_TEXT:
                    {
                        // the parameter named by the index (0xFFFF none) is set to the panel index
                        if (a.Length < 4) break;
                        int indeks = a[0] * 256 + a[1];
                        List<string> redovi = new List<string>();
                        int pos = 4;
                        for (int n = 0; n < a[3]; n++)
                        {
                            if (pos + 8 > a.Length || pos + 8 + a[pos + 7] > a.Length) return status(z, GRESKA_KOMANDA);
                            redovi.Add(Encoding.GetEncoding("ISO-8859-1").GetString(a, pos + 8, a[pos + 7]));
                            pos += 8 + a[pos + 7];
                        }
                        if (indeks != 0xFFFF)
                        {
                            if (indeks >= parametri.Count || parametri[indeks].Value.Length != 1) return status(z, GRESKA_NEMA);
                            parametri[indeks].Value = new[] { a[2] };
                        }
                        TextLines = redovi.ToArray();
                        return status(z, OK);
                    }
            }
            return status(z, GRESKA_KOMANDA);
        }
    }
}
