/*
 * Decodes one parameter record from a byte array into text fields. decode reads a two-byte header
 * whose bits give the variable and constant flags and a format code. It then splits the rest into
 * an ASCII caption followed by the value bytes, turns the value into display text, and strips an
 * optional leading [group] and trailing (help) from the caption. decodeAndUpdateValue later reuses
 * the format code stored by decode to refresh only the value text from a new byte array, so decode
 * must run first on the same instance. The static helpers convert BCD digits, produce hex text and
 * reverse byte order.
 */
using System;
using System.Text;

namespace DisplayStudio2017
{
    /// <summary>
    /// As a struct, each copy has its own fields, so decode and decodeAndUpdateValue change only
    /// the variable they are called on, not copies taken earlier.
    /// </summary>
    struct Parametar
    {
        int redniBroj;
        string grupa;
        string ime;
        string pomoc;
        string vrednost;
        bool promenljiv;
        bool konstantan;
        string tip;
        int duzina;

        /// <summary>
        /// Format code parts set by decode from the first header byte: formatHi from bits 6 to 4 (0
        /// to 7), formatLo from bits 3 to 0 (0 to 15); until decode runs both are 0, which
        /// isUnsignedChar reads as a match.
        /// </summary>
        byte formatHi;
        byte formatLo;

        public int Duzina { get => duzina; set => duzina = value; }
        public int RedniBroj { get => redniBroj; set => redniBroj = value; }
        public string Grupa { get => grupa; set => grupa = value; }
        public string Ime { get => ime; set => ime = value; }
        public string Pomoc { get => pomoc; set => pomoc = value; }
        public string Vrednost { get => vrednost; set => vrednost = value; }
        public bool Promenljiv { get => promenljiv; set => promenljiv = value; }
        public bool Konstantan { get => konstantan; set => konstantan = value; }
        public string Tip { get => tip; set => tip = value; }

        // metode bitova za format
        public bool isUnsignedChar()
        {
            return (formatHi == 0 && formatLo == 0);
        }

        public bool isSignedChar()
        {
            return (formatHi == 0 && formatLo == 1);
        }

        public bool isIPAddress()
        {
            return (formatHi == 0 && formatLo == 4);
        }

        /// <summary>
        /// Matches formatLo 2, 3 and 5 through 15 under formatHi 0; decode then uses formatLo as
        /// the byte count of the value.
        /// </summary>
        public bool isCharArray()
        {
            return ((formatHi == 0 && (formatLo > 1 && formatLo != 4)));
        }

        public bool isUnsignedInt()
        {
            return (formatHi == 1 && formatLo == 0);
        }

        public bool isSignedInt()
        {
            return (formatHi == 1 && formatLo == 1);
        }

        public bool isUnsignedLong()
        {
            return (formatHi == 2 && formatLo == 0);
        }

        public bool isSignedLong()
        {
            return (formatHi == 2 && formatLo == 1);
        }

        public bool isString()
        {
            // Any nonzero formatLo matches, and decode uses it as the length of the ASCII value.
            return (formatHi == 3 && formatLo > 0);
        }

        public bool isDateTime()
        {
            return (formatHi == 4 && formatLo == 0);
        }

        public int valueLength()
        {
            // Maps the type name set by decode to a value size in bytes; Char[] and String return
            // duzina, which decode does not set, and any other name, including null before decode,
            // gives 0.
            if (tip == "Uchar" || tip == "Schar") return 1;
            else if (tip == "Uint" || tip == "Sint") return 2;
            else if (tip == "Ulong" || tip == "Slong" || tip == "IPAddress" || tip == "SlongSpecial") return 4;
            else if (tip == "Time") return 6;
            else if (tip == "Char[]" || tip == "String") return duzina;

            return 0;
        }


        /// <summary>
        /// Expects two header bytes, then the ASCII caption, then the value bytes at the very end;
        /// returns true only when a format branch matched, and returns false without changing any
        /// field when data has fewer than 3 bytes.
        /// </summary>
        public bool decode( byte[] data)
        {
            bool brojOK = false;

            if (data.Length < 3) return brojOK;

            byte b0, b1;

            b0 = data[0];
            b1 = data[1];

            // provera bitova za konstantan/promenljiv
            promenljiv = (b0 & 128) == 128 ? true : false;          // bit 7
            // Example: b0 = 0x11, b1 = 0 gives promenljiv false and konstantan true; any set bit 7
            // makes both false.
            konstantan = !promenljiv && (b1 == 0) ? true : false;

            // extracts the three upper bits of the byte with a masking operation and shifting right 4 bits
            formatHi = (byte)((b0 >> 4) & (byte)0x0007);    // bits 6 to 4 are the FormatHi
            formatLo = (byte)((b0 >> 0) & (byte)0x000F);    // bits 3 to 0 are the FormatLo

            byte[] arrData = new byte[data.Length - 2];
            // arrData is data without the two header bytes, so the value is always read from its
            // end and the caption is everything before it.
            Buffer.BlockCopy(data, 2, arrData, 0, arrData.Length);

            int count = arrData.Length;
            

            // Each branch needs more bytes than its value takes, so at least one caption byte
            // remains; when no branch matches, vrednost and tip keep their previous values and
            // only the caption parsing below runs.
            if (isUnsignedChar() && count > 1) 
            {
                byte convertedValueUc = arrData[count - 1];
                vrednost = Convert.ToUInt32(convertedValueUc).ToString();
                ime = System.Text.Encoding.ASCII.GetString(arrData, 0, count -1);
                tip = "Uchar";
                brojOK = true;
            }
            else if (isSignedChar() && count >=1)
            {
                byte convertedValueSc = arrData[count - 1];
                vrednost = Convert.ToInt32((sbyte)convertedValueSc).ToString();
                ime = Encoding.ASCII.GetString(arrData, 0, count - 1);
                tip = "Schar";
                brojOK = true;
            }
            else if (isIPAddress() && count > 4) 
            {
                int o1 = arrData[count - 1];
                int o2 = arrData[count - 2];
                int o3 = arrData[count - 3];
                int o4 = arrData[count - 4];

                vrednost = o1.ToString() + "." + o2.ToString() + "." + o3.ToString() + "." + o4.ToString();
                ime = Encoding.ASCII.GetString(arrData, 0, count - 4);
                tip = "IPAddress";
                brojOK = true;
            }
            else if (isCharArray() && count > formatLo)
            {
                // The value is shown as lowercase hex with no separators, formatLo bytes long.
                vrednost = ByteArrayToHexString(arrData, (arrData.Length - formatLo), formatLo);
                ime = Encoding.ASCII.GetString(arrData, 0, count - formatLo);
                tip = "Char[]";
                brojOK = true;
            }
            else if (isUnsignedInt() && count > 2)
            {
                byte[] tb = new byte[2];
                Buffer.BlockCopy(arrData, arrData.Length - 2, tb, 0, 2);
                // The two bytes are reversed before BitConverter so the first of them is the high
                // byte on a little-endian machine: 0x01, 0x2C gives 300.
                vrednost = BitConverter.ToUInt16(reverseByteArray(tb), 0).ToString();
                ime = Encoding.ASCII.GetString(arrData, 0, count - 2);
                tip = "Uint";
                brojOK = true;
            }
            else if (isSignedInt() && count > 2)
            {
                byte[] tb = new byte[2];
                Buffer.BlockCopy(arrData, arrData.Length - 2, tb, 0, 2);
                vrednost = BitConverter.ToInt16(reverseByteArray(tb), 0).ToString();
                ime = Encoding.ASCII.GetString(arrData, 0, count - 2);
                tip = "Sint";
                brojOK = true;
            }
            else if (isUnsignedLong() && count > 4)
            {
                byte[] tb = new byte[4];
                Buffer.BlockCopy(arrData, arrData.Length - 4, tb, 0, 4);
                vrednost = BitConverter.ToUInt32(reverseByteArray(tb), 0).ToString();
                ime = Encoding.ASCII.GetString(arrData, 0, count - 4);
                tip = "Ulong";
                brojOK = true;
            }
            else if (isSignedLong() && count > 4)
            {
                byte[] tb = new byte[4];
                Buffer.BlockCopy(arrData, arrData.Length - 4, tb, 0, 4);
                vrednost = BitConverter.ToInt32(reverseByteArray(tb), 0).ToString();
                ime = Encoding.ASCII.GetString(arrData, 0, count - 4);
                tip = "Slong";
                brojOK = true;
            }
            else if (isString() && count > formatLo)
            {
                vrednost = Encoding.ASCII.GetString(arrData, arrData.Length - formatLo, formatLo);
                ime = Encoding.ASCII.GetString(arrData, 0, count - formatLo);
                tip = "String";
                brojOK = true;
            }
            else if (isDateTime() && count > 6)
            {
                // Six BCD bytes in the order day, month, two-digit year, hour, minute, second; the
                // year is offset from 2000, and the DateTime constructor throws
                // ArgumentOutOfRangeException for values such as month 0 or 13.
                int dan = valueFromBCD(arrData[count - 6]);
                int mes = valueFromBCD(arrData[count - 5]);
                int godi = valueFromBCD(arrData[count - 4]);
                int sat = valueFromBCD(arrData[count - 3]);
                int minut = valueFromBCD(arrData[count - 2]);
                int sec = valueFromBCD(arrData[count - 1]);

                DateTime dt = new DateTime(2000 + godi, mes, dan, sat, minut, sec);

                vrednost = dt.ToString("yyyy-MM-dd HH:mm:ss");
                ime = Encoding.ASCII.GetString(arrData, 0, count - 6);
                tip = "Time";
                brojOK = true;
            }

            // deo koji se odnosi na grupaciju strukture
            // exctract: [grupa]Caption - helper
            grupa = "";
            // ime is null only if no branch has ever set it on this instance.
            if (ime == null) return brojOK;
            if (ime.StartsWith("["))
            {
                // find the ending icon ']' and extract the prefix into the "grupa"
                int ind = ime.IndexOf("]", 1);
                // Example: "[Net]Port(udp)" gives grupa "Net" and leaves ime "Port(udp)"; with no
                // closing bracket the caption is kept whole and grupa stays empty.
                if (ind > 0)
                {
                    grupa = ime.Substring(1, ind - 1);
                    ime = ime.Substring(ind + 1);
                }
            }

            // exctract: help after caption after (): Caption(help)
            // exctract: Caption(help)
            int lastBr1 = ime.LastIndexOf('(');
            int lastBr2 = ime.LastIndexOf(')');
            // Splits only when the last ')' is the final character, so "Port(udp)" gives pomoc
            // "udp" and ime "Port"; otherwise pomoc keeps its earlier value.
            if (lastBr1 < lastBr2 && lastBr2 == (ime.Length-1)) 
            {
                pomoc = ime.Substring(lastBr1 + 1, lastBr2 - lastBr1 - 1);
                ime = ime.Substring(0, lastBr1);
            }

            return brojOK;
        }

        /// <summary>
        /// Takes data with no header and no caption parsing, relying on formatHi and formatLo from
        /// an earlier decode; only vrednost changes, and the result is true when a branch matched.
        /// </summary>
        public bool decodeAndUpdateValue(byte[] data)
        {
            bool brojOK = false;
            byte[] arrData = data;
            int count = data.Length;

            if (isUnsignedChar() && count > 1)
            {
                byte convertedValueUc = arrData[count - 1];
                vrednost = Convert.ToUInt32(convertedValueUc).ToString();
                brojOK = true;
            }
            else if (isSignedChar() && count >= 1)
            {
                byte convertedValueSc = arrData[count - 1];
                vrednost = Convert.ToInt32((sbyte)convertedValueSc).ToString();
                brojOK = true;
            }
            else if (isIPAddress() && count > 4)
            {
                int o1 = arrData[count - 1];
                int o2 = arrData[count - 2];
                int o3 = arrData[count - 3];
                int o4 = arrData[count - 4];

                vrednost = o1.ToString() + "." + o2.ToString() + "." + o3.ToString() + "." + o4.ToString();
                brojOK = true;
            }
            else if (isCharArray() && count > formatLo)
            {
                // Unlike decode, the hex value is read ending one byte before the last byte of
                // data.
                vrednost = ByteArrayToHexString(arrData, (arrData.Length - formatLo - 1), formatLo);
                brojOK = true;
            }
            else if (isUnsignedInt() && count > 2)
            {
                byte[] tb = new byte[2];
                // The two value bytes are read from the third- and second-to-last positions,
                // skipping the final byte of data.
                Buffer.BlockCopy(arrData, arrData.Length - 3, tb, 0, 2);
                vrednost = BitConverter.ToUInt16(reverseByteArray(tb), 0).ToString();
                brojOK = true;
            }
            else if (isSignedInt() && count > 2)
            {
                byte[] tb = new byte[2];
                Buffer.BlockCopy(arrData, arrData.Length - 3, tb, 0, 2);
                vrednost = BitConverter.ToInt16(reverseByteArray(tb), 0).ToString();
                brojOK = true;
            }
            else if (isUnsignedLong() && count > 4)
            {
                byte[] tb = new byte[4];
                // The four value bytes are the ones just before the final byte of data, reversed
                // so the first is most significant.
                Buffer.BlockCopy(arrData, arrData.Length - 5, tb, 0, 4);
                vrednost = BitConverter.ToUInt32(reverseByteArray(tb), 0).ToString();
                brojOK = true;
            }
            else if (isSignedLong() && count > 4)
            {
                byte[] tb = new byte[4];
                Buffer.BlockCopy(arrData, arrData.Length - 5, tb, 0, 4);
                vrednost = BitConverter.ToInt32(reverseByteArray(tb), 0).ToString();
                brojOK = true;
            }
            else if (isString() && count > formatLo)
            {
                // The string value ends one byte before the end of data, formatLo characters long.
                vrednost = Encoding.ASCII.GetString(arrData, arrData.Length - 1 - formatLo, formatLo);
                brojOK = true;
            }
            else if (isDateTime() && count > 6)
            {
                int dan = valueFromBCD(arrData[count - 6]);
                int mes = valueFromBCD(arrData[count - 5]);
                int godi = valueFromBCD(arrData[count - 4]);
                int sat = valueFromBCD(arrData[count - 3]);
                int minut = valueFromBCD(arrData[count - 2]);
                int sec = valueFromBCD(arrData[count - 1]);

                DateTime dt = new DateTime(2000 + godi, mes, dan, sat, minut, sec);

                vrednost = dt.ToString("yyyy-MM-dd HH:mm:ss");
                brojOK = true;
            }

            return brojOK;
        }

        // BCD decoding
        public static int valueFromBCD(int bcd)
        {
            // Each nibble is one decimal digit: 0x59 gives 5 * 10 + 9 = 59; nibbles above 9 are
            // not rejected.
            return (10 * ((bcd >> 4) & 0x0F) + (bcd & 0x0F));
        }

        public static string ByteArrayToString(byte[] ba)
        {
            // Two lowercase hex digits per byte with no separators: { 0x0A, 0xFF } gives "0aff".
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        public static string ByteArrayToHexString(byte[] bytes, int startIndex, int len)
        {
            // Returns an empty string instead of throwing when bytes is null, len is not positive
            // or the range runs past the end.
            if (startIndex < 0 || len <= 0 || bytes == null || startIndex + len > bytes.Length)
                return "";

            byte[] workArray = new byte[len];

            Buffer.BlockCopy(bytes, startIndex, workArray, 0, len);

            StringBuilder hex = new StringBuilder(workArray.Length * 2);
            foreach (byte b in workArray)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        public static byte[] reverseByteArray(byte[] inBA)
        {
            // Builds a new array, so the input stays unchanged: { 1, 2, 3 } gives { 3, 2, 1 }.
            byte[] outBA = new byte[inBA.Length];
            for (int i = 0; i < inBA.Length; i++)
            {
                outBA[i] =  inBA[inBA.Length - 1 - i];
            }
            return outBA;
        }
    }
}
