using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Media;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Text;



namespace DisplayStudio2017
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // početak - kreiranje/trčanje DisplayStudio-a

            // kreiranje foldera
            Utils.DATA_FOLDER = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DisplayStudio 2017");
            // DATA_FOLDER must be set before clearAndInitializeDataFolder, which builds its paths
            // from it. If the root cannot be created, start-up stops.
            if (!Directory.Exists(Utils.DATA_FOLDER))
            {
                try
                {
                    Directory.CreateDirectory(Utils.DATA_FOLDER);
                }
                catch
                {
                    MessageBox.Show("Error on startup or Display Studio is not installed properly. Please reinstall immediately.", "Sturtup error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // inicjalizacija i brisanje foldera za data
            if (!Utils.clearAndInitializeDataFolder()) MessageBox.Show("Error on startup or Display Studio is not installed properly. Please reinstall immediately.", "Sturtup error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // standardni DisplayStudio funkcionalitet
            Application.EnableVisualStyles();
            // Start-up continues even when the data folder could not be reset, after only a
            // warning. This call must come before any window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args));

            // kraj
        }
    }



    public class Utils
    {
        // konstante DisplayStudio-a

        // vremenski rasponi
        public static ushort Communicator_timeout = 5000;
        public static ushort Communicator_resend_num = 5;

        // čekanje post write poruka
        public static ushort WRITE_DELAY = 50;  // u milisekundama
		
        // razni flagovi -> jedno ponavljanje kod slanja paketa
        public static bool ONE_TIME_REPEAT = false;
		
        // adresa
        public static int ADDRESS = -1; // [0 - 65535]

        // current software flag
        public static int CURR_SW = -1; // [1 - 2], ako je -1 tada nije inicijaliziran

        // je li developmerski mod ili ne
        public static bool DEVELOPER_MODE = false;

        // folder u kojem se data nalaze
        public static string DATA_FOLDER = "";

        // red paketa za izvršavanje
        public static bool QUEUE_PACKETS = false;


        private delegate void valueDelegate(string s, bool dir);



        // INI FILE FUNCTIONS
        // Funkcija koja čita ini file
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string  lpDefault, string  lpReturnString, int nSize, string lpFilename);
        // Funkcija koja piše u ini file
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);
        // Funkcija koja čita cijelu sekciju ini filea
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static extern int GetPrivateProfileSection(
            [In] string section, IntPtr keyValue, int size, [In] string filePath
            );


        /// <summary>
        /// Metoda koja prima string sa hex zapisom i pretvara ga u byte[]
        /// </summary>
        /// <param name="s">String sa hex zapisom</param>
        /// <returns>Byte array ili null</returns>
        public static byte[] hexStringToByteArray(string s)
        {
            if (s == null) return null;

            // Only spaces are removed. Any other separator, an odd length or an empty result gives
            // null. Example: "0A 1f" gives 0x0A, 0x1F.
            s = s.Replace(" ", "");
            byte[] ba = new byte[s.Length / 2];
            if (s == "" ||
                s.Length % 2 != 0)
            {
                ba = null;
            }
            else
            {
                Regex r = new Regex("^[A-Fa-f0-9]*$");
                if (r.IsMatch(s))
                {
                    for (int i = 0; i < s.Length; i += 2)
                        ba[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
                }
                else
                {
                    ba = null;
                }
            }

            return ba;
        }


        /// <summary>
        /// Metoda ispisuje unazad
        /// </summary>
        /// <param name="inBA">ulaz</param>
        /// <returns>izlaz</returns>
        public static byte[] reverseByteArray(byte[] inBA)
        {
            byte[] ret = new byte[inBA.Length];
            for (int i = 0; i < inBA.Length; i++)
            {
                ret[i] = inBA[inBA.Length - 1 - i];
            }

            return ret;
        }



        /// <summary>
        /// Metoda koja pretvara bcd u int
        /// </summary>
        /// <param name="bcd">Ulazni broj</param>
        /// <returns>Dekadski broj</returns>
        public static int valueFromBCD(int bcd)
        {
            int value = 0;
            // Only the low byte is read, and nibbles above 9 are not rejected. Example: 0x42 gives
            // 42, and 0x1F gives 25.
            value += 10 * ((bcd >> 4) & 15);
            value += (bcd & 15);

            return value;
        }

        /// <summary>
        /// Metoda koja string broj pretvara u bcd - sprema broj
        /// </summary>
        /// <param name="decStr">"Broj" zapisan u dec formatu</param>
        /// <returns>Bcd "broj"</returns>
        public static byte decStringToBCD(string decStr)
        {
            int dec = 0;
            // Unparsable text returns 0, the same as the BCD of "0".
            if (!Int32.TryParse(decStr, out dec)) return 0;

            return decToBCD(dec);
        }

        /// <summary>
        /// Metoda koja broj pretvara u bcd - sprema broj
        /// </summary>
        /// <param name="dec">Broj u dec formatu</param>
        /// <returns>Bcd broj</returns>
        public static byte decToBCD(int dec)
        {
            // Only 0 to 99 give a two-digit result. Example: 59 gives 0x59.
            int first = dec / 10;
            int second = dec % 10;

            byte first_byte = (byte)((byte)first << 4);
            byte second_byte = (byte)(second);

            return (byte)(first_byte | second_byte);
        }



        /// <summary>
        /// Metoda koja za dane godine mjesece dane sate minute sekunde generira DMV time. Maksimalne
        /// vrijednosti im mogu biti 1000 * 12 * 31 * 24 * 50 * 60 što stavljeno na kalkulator ispada
        /// iznad 4 milijarde što se može spremit u uint32 dok se DMV time sprema u bigendian.
        /// </summary>
        /// <param name="yy">Godina (x - 2000)</param>
        /// <param name="MM">Mjesec, 1 - 12</param>
        /// <param name="dd">Dan, 1 - 31</param>
        /// <param name="hh">Sati, 0 - 23</param>
        /// <param name="mm">Minute, 0 - 59</param>
        /// <param name="ss">Sekunde, 0 - 59</param>
        /// <returns>UInt32 vrijednost dmv time</returns>
        public static byte[] generateDMVTime(int yy, int MM, int dd, int hh, int mm, int ss)
        {
            // The sum is computed in int before the cast to uint. One yy step is 12 * 31 * 24 *
            // 3600 = 32,140,800, so yy must stay at or below 66 to keep the sum under 2^31. Every
            // month counts as 31 days. Example: yy 17, MM 3, dd 5, 10:20:30 gives 552,133,230.
            uint time = (uint)(yy * 12 * 31 * 24 * 60 * 60 + (MM - 1) * 31 * 24 * 60 * 60 + (dd - 1) * 24 * 60 * 60 + hh * 60 * 60 + mm * 60 + ss);

            // posebno
            byte[] timeStamp = new byte[4];
            // On the little-endian Windows platform, index 3 of GetBytes is the most significant
            // byte, so the stamp is written big-endian, the same order parseDMVTime reverses.
            timeStamp[0] = BitConverter.GetBytes(time)[3];
            timeStamp[1] = BitConverter.GetBytes(time)[2];
            timeStamp[2] = BitConverter.GetBytes(time)[1];
            timeStamp[3] = BitConverter.GetBytes(time)[0];

            return timeStamp;
        }


        /// <summary>
        /// Metoda koja uz pomoć prethodno stvorene uint32 vrijednosti stvora DateTime varijablu.
        /// </summary>
        /// <param name="tsBytes">byte[] DMV timestamp</param>
        /// <returns>DateTime</returns>
        public static DateTime parseDMVTime(byte[] tsBytes)
        {
            if (tsBytes.Length != 4) return new DateTime();

            // malo optimizacije
            UInt32 ts = BitConverter.ToUInt32(Utils.reverseByteArray(tsBytes), 0);

            // Each step strips the unit below it and divides by its size: 60 s, 60 min, 24 h, 31
            // days, 12 months. Example: 552,133,230 gives ss 30, mm 20, hh 10, dd 5, MM 3, yy 17.
            int ss = (int)(ts % 60u);
            int mm = (int)((ts - ss) / 60L % 60L);
            int hh = (int)(((ts - ss) / 60L - mm) / 60L % 24L);
            int dd = (int)(((ts - ss) / 60L - mm) / 60L - hh) / 24 % 31 + 1; // 1 - 31
            int MM = (int)(((((ts - ss) / 60L - mm) / 60L - hh) / 24L - dd + 1) / 31L % 12L + 1L); // 1 - 12
            int yy = (int)(((((((ts - ss) / 60L - mm) / 60L - hh) / 24L - dd + 1) / 31L - MM + 1) / 12L) + 0L);

            // nezavisno je li vrijeme izračunato ili nije, računaj da je validno
            if (dd == 0) dd = 1;
            if (MM == 0) MM = 1;

            // Because every month is taken as 31 days, a stamp for day 31 of a shorter month (or
            // day 29 to 31 of February) makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            DateTime dt = new DateTime(yy + 2000, MM, dd, hh, mm, ss);

            return dt;
        }


        /// <summary>
        /// Metoda koja za dane godine, mjesece i dane generira DMV time
        /// </summary>
        /// <param name="year">Godina (x - 2000)</param>
        /// <param name="month">Mjesec, 1 - 12</param>
        /// <param name="day">Dan, 1 - 31</param>
        /// <returns>UInt16 vrijednost dmv time</returns>
        public static byte[] generateDMVDate(int year, int month, int day)
        {
            // Same 31-day, 372-day-year grid as generateDMVTime, counted in days. Example: 17, 3,
            // 5 gives 17 * 372 + 2 * 31 + 4 = 6390, stored as 0x18 0xF6. Only the low 16 bits are
            // kept, so values above 65535 lose their upper bits.
            int numOfDays = (year) * 12 * 31 + (month - 1) * 31 + day - 1;

            // posebno
            byte[] timeStamp = new byte[2];
            timeStamp[0] = BitConverter.GetBytes(numOfDays)[1];
            timeStamp[1] = BitConverter.GetBytes(numOfDays)[0];

            return timeStamp;
        }


        /// <summary>
        /// Metoda koja uz pomoć prethodno stvorene uint16 vrijednosti stvora DateTime varijablu.
        /// Treba pazit da nema ničega iza ovoga vremena jer leti exception zbog neispravnog formata
        /// datuma.
        /// </summary>
        /// <param name="tsBytes">byte[] DMV timestamp</param>
        /// <returns>DateTime</returns>
        public static DateTime parseDMVDate(byte[] tsBytes)
        {
            if (tsBytes.Length != 2) return new DateTime();

            // malo optimizacije
            UInt16 ts = BitConverter.ToUInt16(Utils.reverseByteArray(tsBytes), 0);

            // Here the day is the raw remainder 0 to 30, and it is shifted by one below to give
            // day 1 to 31.
            int dd = (int)(ts % 31); // 0 - 30
            int MM = (int)(((ts - dd) / 31L % 12L) + 1); // 1 - 12
            int yy = (int)((((ts - dd) / 31L - MM) / 12L) + 1); 

            // nezavisno je li vrijeme izračunato ili nije, računaj da je validno
            dd += 1; // 1 - 31
            if (MM == 0) MM = 1;

            // A day past the end of the decoded month makes the constructor throw, as the summary
            // warns.
            DateTime dt = new DateTime(yy + 2000, MM, dd);

            return dt;
        }




        /// <summary>
        /// Metoda koja provjerava počinje li prvi byte array nezamo sa drugim.
        /// </summary>
        /// <param name="first">Dug byte array pa prvi</param>
        /// <param name="second">Byte array u kojem su bajtovi nezami traženi u prvom nizu</param>
        /// <returns>True ili fase</returns>
        public static bool startsWith(byte[] first, byte[] second)
        {
            // An empty second array matches any non-empty first array, but an empty first array
            // never matches.
            if (first == null || second == null || first.Length == 0 || first.Length < second.Length) return false;

            for (int i = 0; i < second.Length; i++)
            {
                if (first[i] != second[i]) return false;
            }

            return true;
        }


        /// <summary>
        /// Metoda koja prima jedan byte i ispisuje ga u 2x8 (16 bita)
        /// </summary>
        /// <param name="b">Ulazni byte</param>
        /// <returns>String izlaz</returns>
        public static string byteToHexString(byte b)
        {
            byte[] ba = new byte[1];
            ba[0] = b;

            // BitConverter always gives two upper-case hex digits for one byte.
            string hex = BitConverter.ToString(ba);

            return hex.PadLeft(2, '0');
        }

        /// <summary>
        /// Metoda koja prima byte array i ispisuje ga u spojenom formatu npr. 23FE4500FF
        /// </summary>
        /// <param name="bArray">Ulazni byte array</param>
        /// <returns>String izlaz</returns>
        public static string byteArrayToHexString(byte[] bArray)
        {
            if (bArray == null) return "";

            string hex = BitConverter.ToString(bArray);

            return hex.Replace("-", "");
        }


        /// <summary>
        /// Metoda koja prima byte array i ispisuje ga u odvojenom formatu npr. 23 FE 45 00 FF
        /// </summary>
        /// <param name="bArray">Ulazni byte array</param>
        /// <returns>String izlaz</returns>
        public static string byteArrayToHexStringWithSpaces(byte[] bArray)
        {
            if (bArray == null) return "";

            string hex = BitConverter.ToString(bArray);

            return hex.Replace("-", " ");
        }


        /// <summary>
        /// Metoda koja prima byte array i ispisuje ga u ASCII formatu.
        /// </summary>
        /// <param name="bArray">Ulazni byte array</param>
        /// <returns>String izlaz</returns>
        public static string asciiByteArrayToString(byte[] bArray)
        {
            if (bArray == null) return "";

            // Bytes above 0x7F decode to '?'.
            return global::System.Text.Encoding.ASCII.GetString(bArray);
        }



        /// <summary>
        /// Metoda koja iz byte[] stvara listu bitova
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static List<bool> getBits(byte[] bytes)
        {
            List<bool> toRet = new List<bool>();

            // pretvori sve po jedan u byte pa u array
            foreach (byte b in bytes)
            {
                byte temp = b;
                for (int i = 0; i < 8; ++i)
                {
                    // Bits are listed most significant first, 8 per byte. Example: 0xA0 gives
                    // true, false, true, then five false.
                    toRet.Add((temp & 0x80) == 0x80);
                    temp <<= 1;
                }
            }

            return toRet;
        }


        /// <summary>
        /// Metoda koja za dani indeks bita generira masku (najviši bit je indeks 0)
        /// </summary>
        /// <param name="index">Indeks bita</param>
        /// <returns>Maska</returns>
        public static byte generateMask(int index)
        {
            // Index 0 is the highest bit, matching getBits. Indexes wrap every 8, so 9 gives 0x40,
            // and negative indexes give 0x80.
            byte mask = 0x80;
            if (index > 0)
            {
                index %= 8;
                mask >>= index;
            }

            return mask;
        }


        /// <summary>
        /// Metoda koja pakira naredbu, adresu i podatke u SOH paket sa checksumom na kraju
        /// </summary>
        /// <param name="command">Naredba</param>
        /// <param name="addr">Adresa</param>
        /// <param name="data">Podaci</param>
        /// <returns>SOH paket ili null</returns>
        public static byte[] encodeSOH(byte command, ushort addr, byte[] data)
        {
            if (data == null) return null;

            // Layout: 0xD1, 0x01, command, length high, length low, address high, address low,
            // data, checksum high, checksum low. That is 9 bytes plus the data. The length field
            // can hold at most 65535.
            byte[] packet = new byte[data.Length + 9];
            packet[0] = 0xD1;
            packet[1] = 0x01;
            packet[2] = command;
            packet[3] = (byte)(data.Length / 256);
            packet[4] = (byte)(data.Length % 256);
            packet[5] = (byte)(addr / 256);
            packet[6] = (byte)(addr % 256);

            for (int i = 0; i < data.Length; i++)
            {
                packet[i + 7] = data[i];
            }

            // checksum je zbroj svih bajtova prije njega
            int checksum = 0;
            // The checksum adds every byte from the header through the last data byte and stops
            // before the two checksum slots. It is kept to 16 bits and stored high byte first.
            // Example: command 0x10, address 0x0102, no data: 0xD1 + 0x01 + 0x10 + 0x01 + 0x02 =
            // 0x00E5.
            for (int i = 0; i < packet.Length - 2; i++)
            {
                checksum += packet[i];
            }
            checksum %= 65536;

            packet[packet.Length - 2] = (byte)(checksum / 256);
            packet[packet.Length - 1] = (byte)(checksum % 256);

            return packet;
        }


        /// <summary>
        /// Metoda koja vraća duljinu podataka iz SOH paketa
        /// </summary>
        /// <param name="buff"></param>
        /// <returns>Duljina ili -1</returns>
        public static int extractSOHLength(byte[] buff)
        {
            if (buff == null || buff.Length < 5 || buff[0] != 0xD1) return -1;

            return buff[3] * 256 + buff[4];
        }


        /// <summary>
        /// Metoda koja vraća podatke iz SOH paketa
        /// </summary>
        /// <param name="buff"></param>
        /// <returns>Podaci ili null</returns>
        public static byte[] extractSOHData(byte[] buff)
        {
            // The length comes from bytes 3 and 4 as encodeSOH writes them, and the data starts at
            // offset 7.
            if (buff == null || buff.Length < 9 || buff[0] != 0xD1) return null;

            int length = buff[3] * 256 + buff[4];
            // The buffer must hold the full packet, including the two trailing checksum bytes.
            // Those bytes only count toward the length check here; their value is not read.
            if (buff.Length < 9 + length) return null;

            byte[] data = new byte[length];
            Buffer.BlockCopy(buff, 7, data, 0, length);

            return data;
        }


        /// <summary>
        /// Metoda koja vraća podatke tablice (bez zaglavlja od 7 bajtova)
        /// </summary>
        /// <param name="data"></param>
        /// <returns>Podaci ili null</returns>
        public static byte[] extractTableData(byte[] data)
        {
            if (data == null || data[0] != 0xFE) return null;

            // The data must hold at least 7 bytes. Otherwise the array size is negative and the
            // allocation throws.
            byte[] table = new byte[data.Length - 7];
            Buffer.BlockCopy(data, 7, table, 0, data.Length - 7);

            return table;
        }



        /// <summary>
        /// metoda koja u bufferu prvog bajta set paket umeće brojač paketa
        /// </summary>
        /// <param name="b"></param>
        /// <param name="brojac"></param>
        public static void umetniBrojacUBajt(ref byte b, int brojac)
        {
            // Convert.ToByte throws OverflowException outside 0 to 255. A counter above 31 reaches
            // bits 5 to 7 and changes the colour code set by umetniKodBojeUBajt.
            byte brojacByte = Convert.ToByte(brojac);

            b = (byte)(b | brojacByte);
        }


        /// <summary>
        /// metoda koja u bufferu prvog bajta set paket umeće kod boje
        /// </summary>
        /// <param name="b"></param>
        /// <param name="kodBoje"></param>
        public static void umetniKodBojeUBajt(ref byte b, int kodBoje)
        {
            // This assigns and does not OR, so it wipes whatever was in b. It must therefore run
            // before umetniBrojacUBajt. Codes 0 to 7 become kodBoje << 5 and fill bits 5 to 7. Any
            // other code leaves b unchanged.
            switch (kodBoje)
            {
                case 0:
                    b = 0x00;
                    break;
                case 1:
                    b = 0x20;
                    break;
                case 2:
                    b = 0x40;
                    break;
                case 3:
                    b = 0x60;
                    break;
                case 4:
                    b = 0x80;
                    break;
                case 5:
                    b = 0xA0;
                    break;
                case 6:
                    b = 0xC0;
                    break;
                case 7:
                    b = 0xE0;
                    break;
            }
        }


        /// <summary>
        /// Metoda koja vraca izracunatu 16-bitnu vrijednost razine boje za gamma korekciju
        /// </summary>
        /// <param name="x">ulazna vrijednost za koju zelim izracunati gamma korekciju</param>
        /// <returns></returns>
        public static int gammaKorekcija16(int x)
        {
            if (x < 0 || x > 255) return 0;

            int rez;
            double temp = 0;

            // Decodes an 8-bit sRGB level to a 16-bit linear level. Example: 128 gives about
            // 14146.
            temp = (double)x / 255;

            if (temp <= 0.04045)
            {
                rez = (int)Math.Round(temp / 12.92d * 65535); // regularan
            }
            else
            {
                rez = (int)Math.Round(Math.Pow((temp + 0.055) / (1.055), 2.4) * 65535);
            }

            // A valid input never yields 0. This keeps 0 free as the out-of-range result and keeps
            // dark levels lit. 0 becomes 1, and inverznaGammaKorekcija16(1) gives 0 again.
            if (rez == 0) rez = 1;

            return rez;
        }


        /// <summary>
        /// Metoda koja vraca izracunatu 8-bitnu vrijednost razine boje za inverznu gamma korekciju
        /// </summary>
        /// <param name="x">ulazna vrijednost za koju zelim izracunati gamma korekciju</param>
        /// <returns></returns>
        public static int inverznaGammaKorekcija16(int x)
        {
            if (x < 0 || x > 65535) return 0;

            int rez;
            double temp = 0;

            temp = (double)x / 65535;

            // Encodes a 16-bit linear level back to 8-bit sRGB. Example: 14146 gives 128.
            // Out-of-range input returns 0, the same as input 0.
            if (temp <= 0.0031308)
            {
                rez = (int)Math.Round(12.92d * temp * 255); // regularan
            }
            else
            {
                rez = (int)Math.Round((1.055d * Math.Pow(temp, 1 / 2.4d) - 0.055) * 255);
            }

            return rez;
        }



        /// <summary>
        /// Metoda koja ipak sve jedan po jedan obilazi element, ali izbjegava bounds checking. U pozivu se
        /// provjerava da niz ne bude null.
        /// </summary>
        /// <param name="a1"></param>
        /// <param name="a2"></param>
        /// <returns></returns>
        public static unsafe bool UnsafeCompare(byte[] a1, byte[] a2)
        {
            if (a1 == null || a2 == null || a1.Length != a2.Length) return false;

            fixed (byte* p1 = a1, p2 = a2)
            {
                byte* x1 = p1, x2 = p2;
                int l = a1.Length;

                // Compares 8 bytes per step, then uses bits 2, 1 and 0 of the length for the tail.
                // Example: length 13 takes one 8-byte read, one 4-byte read and one 1-byte read.
                // This needs compilation with unsafe code enabled.
                for (int i = 0; i < l / 8; i++, x1 += 8, x2 += 8)
                    if (*((long*)x1) != *((long*)x2)) return false;

                if ((l & 4) != 0)
                {
                    if (*((int*)x1) != *((int*)x2)) return false;
                    x1 += 4; x2 += 4;
                }

                if ((l & 2) != 0)
                {
                    if (*((short*)x1) != *((short*)x2)) return false;
                    x1 += 2; x2 += 2;
                }

                if ((l & 1) != 0) if (*x1 != *x2) return false;

                return true;
            }
        }






        /// <summary>
        /// Metoda vraća 16-bitni CRC iz ulaznih podataka
        /// </summary>
        /// <param name="data">Ulazni podatci</param>
        /// <param name="len">Duljina podataka</param>
        /// <returns>16-bitni CRC</returns>
        public static UInt16 CRC16(Byte[] data, UInt32 len)
        {
            Byte byteTemp;

            // This is the byte-wise form of the 0x1021 polynomial, with no bit reflection, start
            // value 0xFFFF and no final XOR. Only the first len bytes are read, and len must not
            // exceed data.Length. A len of 0 returns 0xFFFF.
            UInt16 crc = 0xFFFF;

            for (int i = 0; i < len; i++)
            {
                byteTemp = (Byte)((crc >> 8) ^ data[i]);
                byteTemp ^= (Byte)(byteTemp >> 4);

                crc = (UInt16)((crc << 8) ^ (UInt16)(byteTemp << 12) ^ (UInt16)(byteTemp << 5) ^ byteTemp);
            }

            return crc;
        }


        /// <summary>
        /// Metoda koja racuna tablice gamma korekcije i inverzne gamma korekcije za crvenu, zelenu i plavu boju
        /// </summary>
        /// <param name="bTRS">Je li TRS (tada se nule ne zamjenjuju jedinicama)</param>
        public static void RacunajGammaKorekciju(bool bTRS, out byte[] bRGBKonverzijaRED, out byte[] bRGBKonverzijaGREEN, out byte[] bRGBKonverzijaBLUE, out byte[] bRGBKonverzijaInverzniRED, out byte[] bRGBKonverzijaInverzniGREEN, out byte[] bRGBKonverzijaInverzniBLUE)
        {
            bRGBKonverzijaRED = new byte[256];
            bRGBKonverzijaGREEN = new byte[256];
            bRGBKonverzijaBLUE = new byte[256];
            bRGBKonverzijaInverzniRED = new byte[256];
            bRGBKonverzijaInverzniGREEN = new byte[256];
            bRGBKonverzijaInverzniBLUE = new byte[256];

            double korekcija = 0;

            // Forward table on the sRGB decoding curve, scaled to 0 to 255. All three channels get
            // the same values. Entries 0 to 6 round to 0 here, since i / 12.92 stays below 0.5 up
            // to i = 6.
            for (int i = 255; i >= 0; i--)
            {
                korekcija = (double)i / 255;

                if (korekcija <= 0.04045)
                {
                    bRGBKonverzijaRED[i] = (byte)Math.Round(korekcija / 12.92d * 255); // regularan
                }
                else
                {
                    bRGBKonverzijaRED[i] = (byte)Math.Round(Math.Pow((korekcija + 0.055) / (1.055), 2.4) * 255);
                }

                bRGBKonverzijaGREEN[i] = bRGBKonverzijaRED[i];
                bRGBKonverzijaBLUE[i] = bRGBKonverzijaRED[i];

                //null pixel problem - for all except MONO_TRS blink
                if (!bTRS)
                {
                    // When bTRS is false, no forward entry stays 0. As a result, no index maps to
                    // 0 and the inverse tables keep 0 at index 0.
                    if (bRGBKonverzijaRED[i] == 0)
                    {
                        bRGBKonverzijaRED[i] = 0x01;
                        bRGBKonverzijaGREEN[i] = 0x01;
                        bRGBKonverzijaBLUE[i] = 0x01;
                    }
                }
            }

            //inverzna provjera po principu inverzne funkcije
            bRGBKonverzijaInverzniRED = new byte[256];	//za teksturu
            bRGBKonverzijaInverzniGREEN = new byte[256];
            bRGBKonverzijaInverzniBLUE = new byte[256];

            // Each inverse entry receives the largest j whose forward value equals i, because the
            // scan runs downward and stops at the first hit. Output values that no j produces stay
            // 0 for now.
            for (int i = 0; i < 256; i++)
            {
                for (int j = 255; j >= 0; j--)
                {
                    if (bRGBKonverzijaRED[j] == i)
                    {
                        bRGBKonverzijaInverzniRED[i] = (byte)j;
                        break;
                    }
                }

                for (int j = 255; j >= 0; j--)
                {
                    if (bRGBKonverzijaGREEN[j] == i)
                    {
                        bRGBKonverzijaInverzniGREEN[i] = (byte)j;
                        break;
                    }
                }

                for (int j = 255; j >= 0; j--)
                {
                    if (bRGBKonverzijaBLUE[j] == i)
                    {
                        bRGBKonverzijaInverzniBLUE[i] = (byte)j;
                        break;
                    }
                }
            }

            // praznine u inverznoj tablici popuni sljedecom (ili na kraju prethodnom) nenultom vrijednoscu
            for (int i = 1; i < 256; i++)
            {
                // Index 0 is never filled. Each gap takes the next non-zero entry to its right.
                // Entries to the right are not filled yet, so only values found by the search
                // above are copied. Only index 255 has nothing to its right, and it falls back to
                // the nearest non-zero entry below.
                if (bRGBKonverzijaInverzniRED[i] == 0)
                {
                    for (int j = i + 1; j < 256; j++)
                    {
                        if (bRGBKonverzijaInverzniRED[j] > 0)
                        {
                            bRGBKonverzijaInverzniRED[i] = bRGBKonverzijaInverzniRED[j];
                            break;
                        }
                    }

                    // pomozi na kraju
                    if (i == 255)
                    {
                        for (int j = 254; j >= 0; j--)
                        {
                            if (bRGBKonverzijaInverzniRED[j] > 0)
                            {
                                bRGBKonverzijaInverzniRED[i] = bRGBKonverzijaInverzniRED[j];
                                break;
                            }
                        }
                    }
                }

                if (bRGBKonverzijaInverzniGREEN[i] == 0)
                {
                    for (int j = i + 1; j < 256; j++)
                    {
                        if (bRGBKonverzijaInverzniGREEN[j] > 0)
                        {
                            bRGBKonverzijaInverzniGREEN[i] = bRGBKonverzijaInverzniGREEN[j];
                            break;
                        }
                    }

                    // pomozi na kraju
                    if (i == 255)
                    {
                        for (int j = 254; j >= 0; j--)
                        {
                            if (bRGBKonverzijaInverzniGREEN[j] > 0)
                            {
                                bRGBKonverzijaInverzniGREEN[i] = bRGBKonverzijaInverzniGREEN[j];
                                break;
                            }
                        }
                    }
                }

                if (bRGBKonverzijaInverzniBLUE[i] == 0)
                {
                    for (int j = i + 1; j < 256; j++)
                    {
                        if (bRGBKonverzijaInverzniBLUE[j] > 0)
                        {
                            bRGBKonverzijaInverzniBLUE[i] = bRGBKonverzijaInverzniBLUE[j];
                            break;
                        }
                    }

                    // pomozi na kraju
                    if (i == 255)
                    {
                        for (int j = 254; j >= 0; j--)
                        {
                            if (bRGBKonverzijaInverzniBLUE[j] > 0)
                            {
                                bRGBKonverzijaInverzniBLUE[i] = bRGBKonverzijaInverzniBLUE[j];
                                break;
                            }
                        }
                    }
                }
            }
        }



        #region VireData_KOD

        /// <summary>
        /// Metoda generiranja ID
        /// </summary>
        /// <returns></returns>
        public static byte[] generateID()
        {
            // postavi listu da lakše radim
            List<byte> list = new List<byte>();

            // 15 bytes in total: 1, the 4-byte timestamp, three bytes of 1, then seven zero bytes.
            list.Add(1);

            // za DMV timestamp
            DateTime date = DateTime.Now;
            list.AddRange(generateDMVTime(date.Year - 2000, date.Month, date.Day, date.Hour, date.Minute, date.Second));

            // trenutno fiksno
            list.Add(1);

            // ovdje bi trebala biti adresa od 2 byta
            list.Add(1);
            list.Add(1);

            // zadnjih 7 bajtova su nule
            list.Add(0x00);
            list.Add(0x00);
            list.Add(0x00);
            list.Add(0x00);
            list.Add(0x00);
            list.Add(0x00);
            list.Add(0x00);

            return list.ToArray();
        }

        #endregion VireData_KOD



        #region VireData_MD5Tool

        /// <summary>
        /// Metoda koja iz danih ulaznih podataka racuna MD5 hash i pretvara ga u string koji je prezentabilan ljudima
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string calculateMD5Hash(byte[] input)
        {
            string md5 = "";
            if (input == null) return md5;

            // Empty input still gets hashed, but the result is replaced by 16 zero bytes, which
            // mark deletion of the active configuration. Null input returns an empty string.
            using (System.Security.Cryptography.MD5 md5Hash =
             System.Security.Cryptography.MD5.Create())
            {
                //kreiraj md5 hash iz ulaznih podataka
                byte[] data = md5Hash.ComputeHash(input);

                //provjeri da nije pokusaj brisanja trenutnog firmwarea (MD5 jednak nuli)
                if (input.Length == 0)
                {
                    //nula cijele data liste (oznaka da se brise aktivna konfiguracija)
                    data = new byte[data.Length];
                }

                //ispisi hash u ljudski potvrden string
                StringBuilder sBuilder = new StringBuilder();
                // Bytes are written as decimal values joined by ';', not as hex. Trim removes the
                // trailing separator.
                for (int i = 0; i < data.Length; i++)
                    sBuilder.Append(data[i].ToString() + ";");

                //reci da je izracunat MD5 hash
                md5 = sBuilder.ToString().Trim(';');
            }

            return md5;
        }


        #endregion VireData_MD5Tool



        #region VireData_OnCommunicatorPacketReceived



        /// <summary>
        /// Metoda koja vraća adresu od pošiljatelja naredbe SOH
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static int extractSOHSenderAddr(byte[] bytes)
        {
            // Byte 2 is the command position in the encodeSOH layout, and bytes 5 and 6 are where
            // encodeSOH puts the address. -1 cannot collide with a real address, since those are 0
            // to 65535.
            if (bytes != null && bytes.Length > 7 && bytes[0] == 0xD1 && bytes[2] == 0x12)
            {
                return (bytes[5] * 256 + bytes[6]);
            }
            else return -1;
        }

        #endregion VireData_OnCommunicatorPacketReceived
        #region Extra_Functions



        /// <summary>
        /// Metoda koja konvertira Array u String[]
        /// </summary>
        /// <param name="myvalues"></param>
        /// <returns></returns>
        public static string[] ConvertToStringArray(System.Array myvalues)
        {
            // Null elements become empty strings. An array with no non-null element, a null array
            // or any exception during enumeration gives an empty array.
            bool isNull = true;

            List<string> list = new List<string>();
            try
            {
                // generiraj listu
                foreach (object i in myvalues)
                {
                    if (i != null)
                    {
                        list.Add(i.ToString());
                        isNull = false;
                    }
                    else list.Add("");
                }
            }
            catch
            {
                list.Clear();
            }

            // maknem formu i onda mi baca stvari (bljuje exception)
            if (isNull) list.Clear();

            return list.ToArray();
        }



        /// <summary>
        /// Metoda koja generira licence code panela
        /// </summary>
        /// <returns></returns>
        public static byte[] generateLicenceCode(UInt16 sn)
        {
            // Two zero bytes, then sn high byte first. Example: 0x1234 gives 00 00 12 34.
            byte[] retArr = new byte[4];
            retArr[0] = 0x00;
            retArr[1] = 0x00;
            retArr[2] = (byte)(sn / 256);
            retArr[3] = (byte)(sn % 256);

            return retArr;
        }


        public static bool copyFolderContents(DirectoryInfo src, DirectoryInfo dst)
        {
            // copy sub-directories and their contents to new location
            foreach (DirectoryInfo dir in src.GetDirectories())
            {
                // Subfolders are copied before the files of this level. Only file copying is
                // inside the try, so exceptions from listing or creating folders reach the caller.
                // CopyTo does not overwrite, so an existing target file makes the copy return
                // false. Files copied before a failure remain.
                if (!Utils.copyFolderContents(dir, dst.CreateSubdirectory(dir.Name))) return false;
            }

            // copy all files to the new directory
            try
            {
                foreach (FileInfo file in src.GetFiles())
                    file.CopyTo(Path.Combine(dst.FullName, file.Name));
            }
            catch
            {
                return false;
            }

            return true;
        }



        public static string findWordInLanguageFile(string word, string defaultValue)
        {
            string LANG_DIR = Utils.DATA_FOLDER + "\\Languages";

            // prvo otvorim iniFile sa settingsima
            string SETTINGS_LANG_INI_FILE_DIR = LANG_DIR + "\\Settings.ini";
            string language_used_key = "";

            List<string> categories = Utils.GetCategories(SETTINGS_LANG_INI_FILE_DIR);
            List<string> keys = Utils.GetKeys(SETTINGS_LANG_INI_FILE_DIR, "Settings");
            foreach (string setting in keys)
            {
                if (setting == "Language")
                {
                    // The same default is used for the language key and for the returned text.
                    language_used_key = Utils.GetIniFileString(SETTINGS_LANG_INI_FILE_DIR, "Settings", setting, defaultValue);
                }
            }



            // tu imam jezik, sad vadim iniFile za taj jezik korisiten
            string LANG_INI_FILE_DIR = LANG_DIR + "\\lng_" + language_used_key + ".ini";
            // The language file is lng_ followed by the Language setting, and the text is read
            // from its Strings section. A missing key returns defaultValue.
            categories = Utils.GetCategories(LANG_INI_FILE_DIR);
            keys = Utils.GetKeys(LANG_INI_FILE_DIR, "Strings");


            // vrati iz idividualne sekcije taj napis za ispis
            string ret = Utils.GetIniFileString(LANG_INI_FILE_DIR, "Strings", word, defaultValue);

            return ret;
        }





        /// <summary>
        /// Metoda koja vraca broj rowova s zadanim sadrzajem (za TRS tj. total number of frames) u neutf txt file-u
        /// </summary>
        /// <param name="path">lokacja txt filea</param>
        /// <param name="fName">string koji se pretrazuje</param>
        /// <returns></returns>
        public static int getNumberOfRowsFromTxtFile(string path, string fName)
        {
            int count = 0;
            string[] lines = File.ReadAllLines(path);
            foreach (string line in lines)
            {
                // Whole lines are compared exactly and case-sensitively.
                if (line == fName)
                    count++;
            }
            return count;
        }


        /// <summary>
        /// Metoda koja inicijalizira i briše data folder
        /// </summary>
        /// <returns>True ili false</returns>
        public static bool clearAndInitializeDataFolder()
        {
            string DATA_SAVER_FOLDER = Path.Combine(DATA_FOLDER, "Data");
            try
            {
                // Everything under Data is deleted on every start, and the type folders are then
                // recreated empty. A failure partway returns false and leaves only the folders
                // created so far.
                if (Directory.Exists(DATA_SAVER_FOLDER)) Directory.Delete(DATA_SAVER_FOLDER, true);
                Directory.CreateDirectory(Path.Combine(DATA_FOLDER, "Data"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "1 1C FIXED PICTURE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "2 1C FIXED WIPE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "3 1C FIXED ANIMATION"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "4 FONT"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "5 1C PICTURE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "6 1C LARGE PICTURE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "7 1C ANIMATION"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "8 1C WIPE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "11 1C PICTURE V2"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "12 2C PICTURE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "21 TRS PICTURE V2"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "22 TRS PICTURE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "23 TRS LARGE PICTURE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "24 TRS ANIMATION"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "32 FC PICTURE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "33 FC LARGE PICTURE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "34 FC ANIMATION"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "40 TABLE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "41 TABLE V2"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "50 DEVICE FIRMWARE"));
                Directory.CreateDirectory(Path.Combine(DATA_SAVER_FOLDER, "51 DEVICE FIRMWARE ALREADY UPDATED"));
            }
            catch
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Takes a number typed into the field into its Value, kept within its bounds: under Mono
        /// the typed text reaches Value only after Leave, and not always then.
        /// </summary>
        internal static void uzmiUnetuVrednost(NumericUpDown num)
        {
            decimal unet;
            if (decimal.TryParse(num.Text, out unet))
                num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, unet));
        }

        internal static void deleteLineFromTxtFile(string path, string rLine, int index)
        {

            string[] lines = File.ReadAllLines(path);
            List<string> resource = new List<string>();

            for (int i = 0; i < lines.Length; i++)
            {
                // Only a line that equals rLine and sits at position index is dropped. If the two
                // do not match, the file is rewritten unchanged.
                if (lines[i] != rLine)
                    resource.Add(lines[i]);
                else if (i != index)
                    resource.Add(lines[i]);
            }
            // When no lines remain, the file is kept but truncated to zero length.
            if (resource.Count > 0)
                File.WriteAllLines(path, resource.ToArray());
            else
                File.WriteAllText(path, string.Empty);
        }



        public static System.Collections.Generic.List<string> GetCategories(string iniFile)
        {
            string buff = new string(' ', 65536);

            GetPrivateProfileString(null, null, null, buff, 65536, iniFile);

            List<string> sections = new List<string>(buff.Split('\0'));
            // The API ends the list with a double NUL, and the rest of the buffer is space
            // padding. Splitting therefore leaves an empty string and the padding as the last two
            // items. Example: "a\0b\0\0" plus spaces gives a and b.
            sections.RemoveRange(sections.Count - 2, 2);

            return sections;
        }


        public static System.Collections.Generic.List<string> GetKeys(string iniFile, string category)
        {
            string buff = new string(' ', 32768);

            GetPrivateProfileString(category, null, null, buff, 32768, iniFile);

            List<string> keys = new List<string>(buff.Split('\0'));
            keys.RemoveRange(keys.Count - 2, 2);

            return keys;
        }


        public static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string buff = new string(' ', 1024);

            GetPrivateProfileString(category, key, defaultValue, buff, 1024, iniFile);
            // Only the text before the first NUL is the value. The API copies at most nSize - 1
            // characters, so values longer than 1023 are cut.
            return buff.Split('\0')[0];
        }


        public static Dictionary<string, string> GetKeyValuePairs(string iniFile, string category)
        {
            int bufferSize = 65536;

            // GetPrivateProfileSection returns bufferSize - 2 when the section did not fit, so the
            // buffer doubles and the read repeats. An empty or missing section returns null, not
            // an empty dictionary.
            while (true)
            {
                // The size is passed in characters. CharSet.Auto resolves to the wide API on
                // Windows, so each character takes sizeof(char) bytes.
                IntPtr pReturnedString = Marshal.AllocCoTaskMem(bufferSize * sizeof(char));
                int bytesReturned = GetPrivateProfileSection(category, pReturnedString, bufferSize, iniFile);

                if (bytesReturned == 0)
                {
                    Marshal.FreeCoTaskMem(pReturnedString);
                    return null;
                }
                else if (bytesReturned < bufferSize - 2)
                {
                    // The returned count excludes the final terminator, so dropping one more
                    // character removes the NUL after the last entry. Example: "a=1\0b=2\0" has 8
                    // characters and gives "a=1\0b=2".
                    string local = Marshal.PtrToStringAuto(pReturnedString, bytesReturned - 1);
                    Marshal.FreeCoTaskMem(pReturnedString);

                    string[] tmp = local.Split('\0');

                    Dictionary<string, string> result = new Dictionary<string, string>();

                    foreach (string entry in tmp)
                    {
                        // Every entry must contain '='. Otherwise pair[1] throws
                        // IndexOutOfRangeException. Text after a second '=' is dropped. For a
                        // repeated key, the last value wins.
                        string[] pair = entry.Split('=');
                        result[pair[0]] = pair[1];
                    }

                    return result;
                }

                Marshal.FreeCoTaskMem(pReturnedString);
                bufferSize *= 2;
            }
        }

        #endregion
    }
}
