/*
 * Represents one device parameter decoded from a raw byte record, and turns edited values back
 * into bytes. A record starts with a header byte that packs the editable flag and a two-part
 * format code. Next comes a byte that is nonzero when the value can be changed, then the name
 * text, one separator byte and the value bytes at the end. decode fills every field from such a
 * record. decodeAndUpdateValue later refreshes only the value from bare value bytes, and
 * encodeValue builds value bytes from display text; both rely on formatHi, formatLo and type as
 * decode left them, so decode has to run first. Multi-byte integers travel high byte first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LORSATRO
{
    public class Parametar_v2
    {


        private int index;
        private string group;
        private string name;
        private string help;
        private string paramValue;
        /// <summary>
        /// Taken from bit 7 of the first header byte and exposed as Editable.
        /// </summary>
        private bool editble;
        /// <summary>
        /// True when the second header byte is nonzero.
        /// </summary>
        private bool changeable;
        /// <summary>
        /// True only when the parameter is neither editable nor changeable.
        /// </summary>
        private bool constant;
        /// <summary>
        /// Label chosen by decode, such as "Uchar" or "Uint[]"; valueLengthInBytes,
        /// valueLengthOfArray and encodeValue compare against these exact spellings, so a label
        /// renamed in decode must be renamed there too.
        /// </summary>
        private string type;
        private int length;

        /// <summary>
        /// Bits 0 to 3 of the first header byte, so 0 to 15. For array and string formats it is the
        /// element or byte count of the value.
        /// </summary>
        private byte formatLo;
        /// <summary>
        /// Bits 4 to 6 of the first header byte, so 0 to 7; it selects the value family, and
        /// formatLo then picks the variant.
        /// </summary>
        private byte formatHi;


        public bool Changeable
        {
            get { return changeable; }
            set { changeable = value; }
        }

        public byte FormatHi
        {
            get { return formatHi; }
            set { formatHi = value; }
        }

        public byte FormatLo
        {
            get { return formatLo; }
            set { formatLo = value; }
        }
        

        public int Length
        {
            get { return length; }
            set { length = value; }
        }
        

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        

        public string Group
        {
            get { return group; }
            set { group = value; }
        }
        

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        

        public string Help
        {
            get { return help; }
            set { help = value; }
        }
        

        public string ParamValue
        {
            get { return paramValue; }
            set { paramValue = value; }
        }
        

        public bool Editable
        {
            get { return editble; }
            set { editble = value; }
        }
        

        public bool Constant
        {
            get { return constant; }
            set { constant = value; }
        }
        

        public string Type
        {
            get { return type; }
            set { type = value; }
        }



        /// <summary>
        /// The format predicates test (formatHi, formatLo) pairs, and several of them overlap. For
        /// example, (1,1) satisfies both isUIntArray and isSint, so decode and decodeAndUpdateValue
        /// settle the type by the order of their if-else chains.
        /// </summary>
        public bool isUchar()
        {
            return ( (formatHi == 0) && (formatLo == 0));
        }

        /// <summary>
        /// Needs formatLo above 1 because the pair (0,1) is claimed by isSchar.
        /// </summary>
        public bool isCharArray()
        {
            return ((formatHi == 0) && (formatLo > 1));
        }

        public bool isUint()
        {
            return ((formatHi == 1) && ( formatLo == 0));
        }

        public bool isUIntArray()
        {
            return ((formatHi == 1) && (formatLo > 0));
        }

        public bool isUlong()
        {
            return ((formatHi == 2) && (formatLo == 0));
        }

        public bool isULongArray()
        {
            return ((formatHi == 2) && (formatLo > 0));
        }

        public bool isString()
        {
            return ((formatHi == 3) && (formatLo > 0));
        }

        public bool isDateTime()
        {
            return ((formatHi == 4) && (formatLo == 0));
        }

        /// <summary>
        /// Two encodings mean a signed byte: (0,1) and (5,0).
        /// </summary>
        public bool isSchar()
        {
            return ((formatHi == 0) && (formatLo == 1) || ((formatHi == 5) && (formatLo == 0)));
        }

        public bool isScharArray()
        {
            return ((formatHi == 5) && (formatLo > 0));
        }

        /// <summary>
        /// Two encodings mean a signed 16-bit value: (1,1) and (6,0).
        /// </summary>
        public bool isSint()
        {
            return ((formatHi == 1) && (formatLo == 1) || ((formatHi == 6) && (formatLo == 0)));
        }

        public bool isSintArray()
        {
            return ((formatHi == 6) && (formatLo > 0));
        }

        public bool isIPAddress()
        {
            return ( (formatHi == 7) &&  (formatLo == 0));
        }

        public bool isIPAddress_3()
        {
            return ((formatHi == 7) && (formatLo == 3));
        }

        public bool isELNENORTime()
        {
            return ( (formatHi == 7) &&  (formatLo == 1));
        }

        public bool isELNENORDate()
        {
            return ((formatHi == 7) && (formatLo == 2));
        }

        public bool isSignedLong()
        {
            return ((formatHi == 2) && (formatLo == 1));
        }

        public bool isSignedSpecialLong()
        {
            return ((formatHi == 7) && (formatLo == 4));
        }

        /// <summary>
        /// Byte size of the value for the current type label, so the result only means something
        /// after decode has set type. Scalar types have fixed sizes, while arrays and strings scale
        /// with formatLo. For example, "Uint[]" with formatLo 3 needs 3 * 2 = 6 bytes. A label not
        /// listed here gives 0.
        /// </summary>
        public int valueLengthInBytes()
        {
            if ((type == "Uchar") || (type == "Schar"))
                return 1;
            else if ((type == "Uint") || (type == "Sint") || (type == "ELNENORDate"))
                return 2;
            else if ((type == "Ulong") || (type == "Slong") || (type == "IPAddress") || (type == "ELNENORTime") || (type == "IPAddress3") || (type == "SlongSpecial"))
                return 4;
            else if (type == "Time")
                return 6;
            else if ((type == "Char[]") || (type == "String") || (type == "Schar[]"))
                return formatLo;
            else if ((type == "Uint[]") || (type == "Sint[]"))
                return formatLo * 2;
            else return 0;
        }

        /// <summary>
        /// Element count for array and string labels, which is formatLo itself; every other label
        /// gives 0.
        /// </summary>
        public int valueLengthOfArray()
        {
            if ((type == "Char[]") || (type == "String") || (type == "Schar[]") || (type == "Uint[]") || (type == "Sint[]"))
                return formatLo;
            else return 0;
        }


        /// <summary>
        /// Create object from raw data.
        /// 3th and 4th value in data contain "active" value.
        /// "Active" value means:
        /// If parametar can be changed. 0x01 in 4th (second) value in data.
        /// 
        /// 3th byte is metadata.
        /// 0x80 - on 7th bit GET_NEXT can be performed with 4th byte.
        /// 
        /// This function provides to API know parametar type and his value.
        /// 
        /// Additional information about searching through ELNENOR memory.
        /// Bit 7 indicates whether you can go through ELNENOR parameters with the GET_NEXT type command, and 
        /// the Type parameter only works with Information only parameters. 
        /// It works like this:
        /// Editable and Bit 7 is 1, the other parameter is editable but Bit 7 cannot go through 
        /// Editable and Bit 7 is 0, the other parameter is editable without Bit 7
        /// Editable and Bit 7 is 0 or 1, parameter un-editable
        /// Editable is 0 and Bit 7 is 1, other parameter cannot be changed but you can browse the ELNENOR master data 
        /// Editable and Bit 7 are 0, other parameter cannot be changed and it's impossible to browse the ELNENOR master data.
        /// </summary>
        /// <param name="data">Array of bytes as param.</param>
        /// <param name="encoding">Name of the text encoding used for string values.</param>
        /// <param name="hexView">Specifies whether to display the value as hex.</param>
        /// <returns>True on successful decode.</returns>
        public bool decode(byte[] data, String encoding="ASCII", Boolean hexView=false)
        {
            // Stays false until a branch matches. The flags and format fields are overwritten
            // before the chain runs, so they change even when the record is rejected.
            Boolean isSuccessful = false;

            // Two header bytes plus at least one more byte are needed; shorter input returns false
            // before any field is touched.
            if (data.Length < 3)
                return isSuccessful;

            // data[0] packs bit 7 as editable, bits 4 to 6 as formatHi and bits 0 to 3 as
            // formatLo; data[1] only matters as zero or nonzero.
            byte lower = data[0];
            byte upper = data[1];

            editble     = (lower & 0x80) == 0x80;
            // With header bytes 0x12 and 0x00, editable and changeable are both false, so constant
            // becomes true.
            constant    = ((!editble) && (upper == 0));
            changeable  = (upper != 0);

            // Example: 0x92 gives editable true (0x80 is set), formatHi (0x10 >> 4) = 1 and
            // formatLo 2, which isUIntArray matches as two 16-bit values.
            formatHi = (byte)((lower & 0x70) >> 4);
            formatLo = (byte)((lower & 0x0f) );

            // remained holds the record without its header: name text, one separator byte, then
            // the value bytes. Every branch below reads the value from the end.
            byte[] remained = new byte[data.Length - 2];
            Buffer.BlockCopy(data, 2, remained, 0, remained.Length);

            int lremain = remained.Length;

            // Decode values,
            if (isUchar() && (lremain>1))
            {
                // The last byte is the value. The name is everything before the separator, and the
                // lremain > 1 guard keeps lremain - 2 from going negative.
                byte value = remained[lremain - 1];
                if (hexView)
                {
                    paramValue = value.ToString("X2").ToUpper();
                }
                else
                {
                    paramValue = Convert.ToUInt32(value).ToString();
                }

                // The name is always read as ASCII, whatever encoding was passed; encoding only
                // applies to String values.
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 2);
                type = "Uchar";

                isSuccessful = true;
            }
            else if (isCharArray() && (lremain > formatLo))
            {
                // The trailing formatLo bytes are shown as upper-case hex text, so bytes 0x0A 0xFF
                // become "0AFF"; encodeValue's Char[] case turns such text back into bytes.
                paramValue = ByteArrayToHexString(remained, remained.Length - formatLo, formatLo).ToUpper();

                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - formatLo - 1);
                type = "Char[]";

                isSuccessful = true;
            }
            else if (isUint() && (lremain > 2))
            {
                // lremain > 2 leaves room for two value bytes plus the separator. The bytes are in
                // the order encodeValue writes them, high byte first, and go through
                // Utils.reverseByteArray before BitConverter reads them.
                Byte[] val = new byte[2];
                Buffer.BlockCopy(remained, remained.Length - 2, val, 0, 2);

                if (hexView)
                {
                    // hexView shows the two raw bytes in received order instead of the number.
                    paramValue = Utils.byteArrayToHexString(val).ToUpper();
                }
                else
                {
                    paramValue = BitConverter.ToUInt16(Utils.reverseByteArray(val), 0).ToString();
                }
          
                // Subtracting 3 drops the two value bytes and the separator from the name.
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 3);
                type = "Uint";
                isSuccessful = true;

            }
            else if (isUIntArray())
            {
                // Reset before appending. Each element is followed by ';', so three values read as
                // "1;2;3;", and encodeValue's Uint[] case relies on that trailing separator.
                paramValue = "";
                for (int i = 0; i < (formatLo); i++)
                {
                    Byte[] val = new byte[2];
                    // Element i starts (formatLo - i) * 2 bytes from the end. With formatLo 3 and
                    // 20 remaining bytes, the elements start at 14, 16 and 18.
                    Buffer.BlockCopy(remained, remained.Length - ((formatLo - i) * 2), val, 0, 2);
                    if (hexView)
                    {
                        paramValue += (Utils.byteArrayToHexString(val).ToUpper() + ";");
                    }
                    else
                    {
                        paramValue += (BitConverter.ToUInt16(Utils.reverseByteArray(val), 0).ToString() + ";");
                    }
                }
                  
                // The name stops before the formatLo * 2 value bytes and the separator.
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - (formatLo * 2) - 1);
                type = "Uint[]";
                isSuccessful = true;

            }
            else if (isUlong() && (lremain > 4))
            {
                // Same as the Uint case with four bytes; lremain > 4 leaves room for the separator
                // as well.
                Byte[] val = new byte[4];
                Buffer.BlockCopy(remained, remained.Length - 4, val, 0, 4);
                if (hexView)
                {
                    paramValue = Utils.byteArrayToHexString(val).ToUpper();
                }
                else
                {
                    paramValue = BitConverter.ToUInt32(Utils.reverseByteArray(val), 0).ToString();
                }
                
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 5);
                type = "Ulong";

                isSuccessful = true;

            }
            else if (isULongArray())
            {
                paramValue = "";
                for (int i = 0; i < (formatLo); i++)
                {
                    Byte[] val = new byte[4];
                    // Elements are four bytes wide, so element i starts (formatLo - i) * 4 bytes
                    // from the end.
                    Buffer.BlockCopy(remained, remained.Length - ((formatLo - i) * 4), val, 0, 4);
                    if (hexView)
                    {
                        paramValue += (Utils.byteArrayToHexString(val).ToUpper() + ";");
                    }
                    else
                    {
                        paramValue += (BitConverter.ToUInt32(Utils.reverseByteArray(val), 0).ToString() + ";");
                    }
                }
                    
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - (formatLo*4) - 1);
                type = "Ulong[]";

                isSuccessful = true;

            }

            else if (isString() && (lremain > formatLo))
            {
                // hexView shows the trailing formatLo bytes as hex; otherwise they are decoded as
                // text.
                if (hexView)
                {
                    paramValue = ByteArrayToHexString(remained, remained.Length - formatLo, formatLo).ToUpper();
                }
                else
                {
                    // Any name other than "ASCII" goes to Encoding.GetEncoding, which throws for
                    // names it does not recognise.
                    if (encoding == "ASCII")
                        paramValue = ASCIIEncoding.ASCII.GetString(remained, remained.Length - formatLo, (int)formatLo);
                    else
                        paramValue = Encoding.GetEncoding(encoding).GetString(remained, remained.Length - formatLo, (int)formatLo);
                }
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - formatLo - 1);
                type = "String";

                isSuccessful = true;

            }

            else if (isDateTime() && (lremain > 6))
            {
                // Six trailing bytes in the order day, month, year, hour, minute, second, each
                // passed through Utils.valueFromBCD. encodeValue's Time case writes them in this
                // same order.
                int day = Utils.valueFromBCD(remained[lremain - 6]);
                int month = Utils.valueFromBCD(remained[lremain - 5]);
                int year = Utils.valueFromBCD(remained[lremain - 4]);
                int hour = Utils.valueFromBCD(remained[lremain - 3]);
                int min = Utils.valueFromBCD(remained[lremain - 2]);
                int sec = Utils.valueFromBCD(remained[lremain - 1]);

                // Try to (invalid Date, Time format off US device)
                try
                {
                    // The year is an offset from 2000. DateTime's constructor throws for
                    // impossible values such as month 13 or 31 February, and the catch then prints
                    // the raw numbers unpadded, for example "31.2.24 10:5:0".
                    DateTime d = new DateTime(2000 + year, month, day, hour, min, sec);
                    paramValue = d.ToString("dd.MM.yy HH:mm:ss");
                }
                catch
                {
                    paramValue = day.ToString() + "." + month.ToString() + "." + year.ToString() + " " + hour.ToString() + ":" + min.ToString() + ":" + sec.ToString();
                }

                // Subtracting 7 drops the six value bytes and the separator.
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 7);
                type = "Time";

                isSuccessful = true;

            }
            else if (isSchar() && (lremain >= 1))
            {
                // Bytes 128 to 255 are mapped to negative values by subtracting 256, so 0xFE
                // becomes -2.
                byte value = remained[lremain - 1];
                if (hexView)
                {
                    paramValue = value.ToString("X2").ToUpper();
                }
                else
                {
                    if (value < 128)
                    {
                        paramValue = Convert.ToInt32(value).ToString();
                    }
                    else
                    {
                        paramValue = (-256 + Convert.ToInt32(value)).ToString();
                    }
                }

                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 2);
                type = "Schar";

                isSuccessful = true;
            }
            else if (isScharArray())
            {
                // Each byte is cast to sbyte, so 0xFF reads as -1, and the values are joined with
                // ';' like the other arrays.
                paramValue = "";
                for (int i = 0; i < (formatLo); i++)
                {
                    if (hexView)
                    {
                        paramValue += remained[remained.Length - formatLo - 1 + i].ToString("X2").ToUpper() + ";";
                    }
                    else
                    {
                        var temp = (sbyte)(remained[remained.Length - formatLo - 1 + i]);
                        paramValue += temp.ToString() + ";";
                    }

                }

                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - formatLo - 1);
                type = "Schar[]";

                isSuccessful = true;

            }
            else if (isSint() && (lremain > 2))
            {
                Byte[] val = new byte[2];
                Buffer.BlockCopy(remained, remained.Length - 2, val, 0, 2);

                if (hexView)
                {
                    paramValue = Utils.byteArrayToHexString(val).ToUpper();
                }
                else
                {
                    // Signed 16-bit reading of the same high-byte-first pair the Uint branch uses.
                    paramValue = BitConverter.ToInt16(Utils.reverseByteArray(val), 0).ToString();
                }
                
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 3);
                type = "Sint";

                isSuccessful = true;

            }
            else if (isSintArray())
            {
                paramValue = "";
                for (int i = 0; i < (formatLo); i++)
                {
                    Byte[] val = new byte[2];
                    Buffer.BlockCopy(remained, remained.Length - ((formatLo - i) * 2), val, 0, 2);
                    if (hexView)
                    {
                        paramValue += (Utils.byteArrayToHexString(val).ToUpper() + ";");
                    }
                    else
                    {
                        paramValue += (BitConverter.ToInt16(Utils.reverseByteArray(val), 0).ToString() + ";");
                    }
                        
                }

               
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - (formatLo * 2) - 1);
                type = "Sint[]";

                isSuccessful = true;

            }
            else if (isIPAddress())
            {
                int ip4 = remained[lremain - 1];
                int ip3 = remained[lremain - 2];
                int ip2 = remained[lremain - 3];
                int ip1 = remained[lremain - 4];

                paramValue = ip4.ToString() + "." + ip3.ToString() + "." + ip2.ToString() + "." + ip1.ToString();

                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 4);
                type = "IPAddress";

                isSuccessful = true;
            }

            else if (isIPAddress_3())
            {
                // The same four trailing bytes printed in stored order; encodeValue's IPAddress3
                // case writes them from index 0 upward.
                int ip1 = remained[lremain - 4];
                int ip2 = remained[lremain - 3];
                int ip3 = remained[lremain - 2];
                int ip4 = remained[lremain - 1];

                paramValue = ip1.ToString() + "." + ip2.ToString() + "." + ip3.ToString() + "." + ip4.ToString();

                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 4);
                type = "IPAddress3";

                isSuccessful = true;
            }
            else if (isELNENORTime())
            {
                // Four bytes starting five from the end are handed to Utils.parseELNENORTime;
                // hexView has no effect on this type.
                Byte[] val = new byte[4];
                Buffer.BlockCopy(remained, remained.Length - 5, val, 0, 4);

                paramValue = Utils.parseELNENORTime(val).ToString("dd.MM.yy HH:mm:ss");
                
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 4);
                type = "ELNENORTime";

                isSuccessful = true;

            }
            else if (isELNENORDate())
            {
                // Two bytes starting three from the end are handed to Utils.parseELNENORDate,
                // again without a hex view.
                Byte[] val = new byte[2];
                Buffer.BlockCopy(remained, remained.Length - 3, val, 0, 2);

                paramValue = Utils.parseELNENORDate(val).ToString("dd.MM.yy");

                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 2);
                type = "ELNENORDate";

                isSuccessful = true;

            }
            else if (isSignedLong() && (lremain >4))
            {
                Byte[] val = new byte[4];
                Buffer.BlockCopy(remained, remained.Length - 4, val, 0, 4);
                if (hexView)
                {
                    paramValue = Utils.byteArrayToHexString(val).ToUpper();
                }
                else
                {
                    paramValue = BitConverter.ToInt32(Utils.reverseByteArray(val), 0).ToString();
                }

                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 5);
                type = "Slong";

                isSuccessful = true;

            }
            else if (isSignedSpecialLong())
            {
                // Read like a signed 32-bit value but always shown as decimal, whatever hexView
                // says.
                Byte[] val = new byte[4];
                Buffer.BlockCopy(remained, remained.Length - 4, val, 0, 4);

                paramValue = BitConverter.ToInt32(Utils.reverseByteArray(val), 0).ToString();
                
                name = ASCIIEncoding.ASCII.GetString(remained, 0, lremain - 5);
                type = "SlongSpecial";

                isSuccessful = true;

            }
            else return false;

            // Extract group from name (ex. "[Group] ParamName"
            group = "";
            // A leading "[...]" becomes the group. "[Motor] Speed (rpm)" gives group "Motor" and
            // name " Speed (rpm)", keeping the leading space. Without a closing bracket, group
            // stays empty and the name is untouched.
            if (name.StartsWith("["))
            {
                int idx = name.IndexOf("]", 1);
                if (idx > 0)
                {
                    group = name.Substring(1, idx - 1);
                    name = name.Substring(idx + 1);
                }
            }

            // Extract help from name (ex. "Name (Help)"
            // Some strings include "(" and not ")" in String value
            int startHelp = name.LastIndexOf('(');
            int endHelp = name.LastIndexOf(')');

            // Help is taken only when the last '(' comes before the last ')' and that ')' ends the
            // name. So " Speed (rpm)" yields "rpm", while "Name (abc" yields nothing. The name
            // keeps its parenthesised text, and help is left as it was when nothing matches.
            if ((startHelp < endHelp) && (endHelp == (name.Length - 1)))
            {
                help = name.Substring(startHelp + 1, endHelp - startHelp - 1);
            }

            return isSuccessful;
        }



        /// <summary>
        /// Update only value of parametar with given data.
        /// </summary>
        /// <param name="data">Array of bytes as param.</param>
        /// <returns>True on successful decode.</returns>
        public bool decodeAndUpdateValue(byte[] data)
        {
            // data holds only the bare value bytes, with no header, name or separator, and the
            // format comes from the earlier decode. Scalar types need the exact byte count; a
            // mismatch there returns false with paramValue unchanged. Unlike decode, this method
            // ignores hex view and always reads strings as ASCII.
            Boolean isSuccessful = false;

            byte[] remained = data;   // parsing only param value
            int lremain = data.Length;

            // Decode values,
            if (isUchar() && (lremain == 1))
            {
                byte value = remained[lremain - 1];
                paramValue = Convert.ToUInt32(value).ToString();

                isSuccessful = true;
            }
            else if (isCharArray() && (lremain >= formatLo))
            {
                // >= rather than > because no separator follows the value here; the last formatLo
                // bytes are used.
                paramValue = ByteArrayToHexString(remained, remained.Length - formatLo, formatLo).ToUpper();

                isSuccessful = true;
            }
            else if (isUint() && (lremain == 2))
            {
                Byte[] val = new byte[2];
                Buffer.BlockCopy(remained, remained.Length - 2, val, 0, 2);
                // Same high-byte-first handling as decode, with no hex variant.
                paramValue = BitConverter.ToUInt16(Utils.reverseByteArray(val), 0).ToString();

                isSuccessful = true;

            }
            else if (isUIntArray())
            {
                paramValue = "";
                for (int i = 0; i < (formatLo); i++)
                {
                    Byte[] val = new byte[2];
                    // Offsets are counted from the end as in decode, so data of exactly formatLo *
                    // 2 bytes is read from index 0 on.
                    Buffer.BlockCopy(remained, remained.Length - ((formatLo - i) * 2), val, 0, 2);
                    paramValue += (BitConverter.ToUInt16(Utils.reverseByteArray(val), 0).ToString() + ";");
                }

                isSuccessful = true;

            }
            else if (isUlong() && (lremain == 4))
            {
                Byte[] val = new byte[4];
                Buffer.BlockCopy(remained, remained.Length - 4, val, 0, 4);
                paramValue = BitConverter.ToUInt32(Utils.reverseByteArray(val), 0).ToString();

                isSuccessful = true;

            }
            else if (isULongArray())
            {
                paramValue = "";
                for (int i = 0; i < (formatLo); i++)
                {
                    Byte[] val = new byte[4];
                    Buffer.BlockCopy(remained, remained.Length - ((formatLo - i) * 4), val, 0, 4);
                    paramValue += (BitConverter.ToUInt32(Utils.reverseByteArray(val), 0).ToString() + ";");
                }

                isSuccessful = true;

            }
            else if (isString() && (lremain >= formatLo))
            {
                // Always ASCII, even for parameters that decode read with another encoding.
                paramValue = ASCIIEncoding.ASCII.GetString(remained, remained.Length - formatLo, (int)formatLo);

                isSuccessful = true;

            }
            else if (isDateTime() && (lremain == 6))
            {
                // Same six-byte BCD order as decode, with the same fallback text when DateTime
                // rejects the values.
                int day = Utils.valueFromBCD(remained[lremain - 6]);
                int month = Utils.valueFromBCD(remained[lremain - 5]);
                int year = Utils.valueFromBCD(remained[lremain - 4]);
                int hour = Utils.valueFromBCD(remained[lremain - 3]);
                int min = Utils.valueFromBCD(remained[lremain - 2]);
                int sec = Utils.valueFromBCD(remained[lremain - 1]);

                // Try to (invalid Date, Time format off US device)
                try
                {
                    DateTime d = new DateTime(2000 + year, month, day, hour, min, sec);
                    paramValue = d.ToString("dd.MM.yy HH:mm:ss");
                }
                catch
                {
                    paramValue = day.ToString() + "." + month.ToString() + "." + year.ToString() + " " + hour.ToString() + ":" + min.ToString() + ":" + sec.ToString();
                }               

                isSuccessful = true;

            }
            else if (isSchar() && (lremain == 1))
            {
                byte value = remained[lremain - 1];
                if (value < 128)
                {
                    paramValue = Convert.ToInt32(value).ToString();
                }
                else
                {
                    paramValue = (-256 + Convert.ToInt32(value)).ToString();
                }

                isSuccessful = true;
            }
            else if (isScharArray())
            {
                paramValue = "";
                for (int i = 0; i < (formatLo); i++)
                {
                    // Reads the last formatLo bytes as signed values; there is no separator byte
                    // to skip.
                    var temp = (sbyte)(remained[remained.Length - (formatLo - i)]);
                    paramValue += (temp.ToString() + ";");

                }

                isSuccessful = true;

            }
            else if (isSint() && (lremain == 2))
            {
                Byte[] val = new byte[2];
                Buffer.BlockCopy(remained, remained.Length - 2, val, 0, 2);
                paramValue = BitConverter.ToInt16(Utils.reverseByteArray(val), 0).ToString();

                isSuccessful = true;

            }
            else if (isSintArray())
            {
                paramValue = "";
                for (int i = 0; i < (formatLo); i++)
                {
                    Byte[] val = new byte[2];
                    Buffer.BlockCopy(remained, remained.Length - ((formatLo - i) * 2), val, 0, 2);
                    paramValue += (BitConverter.ToInt16(Utils.reverseByteArray(val), 0).ToString() + ";");
                }

                isSuccessful = true;

            }
            else if (isIPAddress())
            {
                int ip4 = remained[lremain - 1];
                int ip3 = remained[lremain - 2];
                int ip2 = remained[lremain - 3];
                int ip1 = remained[lremain - 4];

                paramValue = ip4.ToString() + "." + ip3.ToString() + "." + ip2.ToString() + "." + ip1.ToString();

                isSuccessful = true;
            }

            else if (isIPAddress_3())
            {
                int ip1 = remained[lremain - 4];
                int ip2 = remained[lremain - 3];
                int ip3 = remained[lremain - 2];
                int ip4 = remained[lremain - 1];

                paramValue = ip1.ToString() + "." + ip2.ToString() + "." + ip3.ToString() + "." + ip4.ToString();

                isSuccessful = true;
            }
            else if (isELNENORTime())
            {
                Byte[] val = new byte[4];
                // ELNENOR values are read from the start of data, since data holds only the bare
                // value.
                Buffer.BlockCopy(remained, 0, val, 0, 4);

                paramValue = Utils.parseELNENORTime(val).ToString("dd.MM.yy HH:mm:ss");
                isSuccessful = true;

            }
            else if (isELNENORDate())
            {
                Byte[] val = new byte[2];
                // Like the time case, the two date bytes are read from the start of data.
                Buffer.BlockCopy(remained, 0, val, 0, 2);
                paramValue = Utils.parseELNENORDate(val).ToString("dd.MM.yy");

                isSuccessful = true;

            }
            else if (isSignedLong() && (lremain == 4))
            {
                Byte[] val = new byte[4];
                Buffer.BlockCopy(remained, remained.Length - 4, val, 0, 4);
                paramValue = BitConverter.ToInt32(Utils.reverseByteArray(val), 0).ToString();

                isSuccessful = true;

            }
            else if (isSignedSpecialLong())
            {
                Byte[] val = new byte[4];

                Buffer.BlockCopy(remained, remained.Length - 4, val, 0, 4);
                paramValue = BitConverter.ToInt32(Utils.reverseByteArray(val), 0).ToString();

                isSuccessful = true;

            }

            // Still false when no branch matched.
            return isSuccessful;
        }

        /// <summary>
        /// Lower-case hex of every byte, two digits each, so {0xAB, 0x01} gives "ab01".
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Same format for a slice of the array. A null array, a negative start, a non-positive
        /// length or a slice running past the end returns "" instead of throwing; decode
        /// upper-cases the result.
        /// </summary>
        public static string ByteArrayToHexString(byte[] bytes, int startIndex, int len)
        {
            if (startIndex < 0 || len <= 0 || bytes == null || (startIndex + len) > bytes.Length)
                return "";

            byte[] pom = new byte[len];
            Buffer.BlockCopy(bytes, startIndex, pom, 0, len);

            StringBuilder hex = new StringBuilder(pom.Length * 2);
            foreach (byte b in pom)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Turns display text back into value bytes for the current type, the inverse of decode's
        /// non-hex output. paramValue is overwritten first, so it changes even when null or an
        /// empty array is returned. A type label without a case, such as "ELNENORTime", returns
        /// null, and Convert throws for text it cannot parse.
        /// </summary>
        public byte[] encodeValue(string value, String encoding = "ASCII")
        {
            byte[] newval = null;
            int i;

            // This local copy of formatLo is the fixed byte count for String values; it shadows
            // the length field.
            int length = this.formatLo;
            this.paramValue = value;

            switch (this.type)
            {
                case "Uchar":
                    newval = new byte[1];
                    // Parsed as a 16-bit value and element [0] kept, which is the low byte on
                    // little-endian hosts, so "200" gives 0xC8.
                    newval[0] = BitConverter.GetBytes(Convert.ToUInt16(value))[0];
                    break;

                case "Schar":
                    newval = new byte[1];
                    // Same with a signed parse, so "-2" gives 0xFE on little-endian hosts,
                    // matching decode's value - 256 mapping.
                    newval[0] = BitConverter.GetBytes(Convert.ToInt16(value))[0];
                    break;

                case "Char[]":
                    // Expects hex text as decode produces it for Char[].
                    newval = Utils.hexStringToByteArray(value);
                    break;

                case "Uint[]":
                    if (value != null)
                    {
                        // decode leaves a trailing ';', so the last split item, which is empty, is
                        // skipped by comparing the running count l with temp.Length. "1;258;"
                        // gives items "1", "258" and "", and the bytes 00 01 01 02 on a
                        // little-endian host.
                        string[] temp = value.Split(';');
                        List<byte> tmpUint = new List<byte>();
                        int l = 0;

                        foreach (string item in temp)
                        {
                            l = l + 1;
                            if (l == temp.Length) continue;
                            tmpUint.Add(BitConverter.GetBytes(Convert.ToUInt16(item))[1]);
                            tmpUint.Add(BitConverter.GetBytes(Convert.ToUInt16(item))[0]);
                        }

                        newval = tmpUint.ToArray();
                    }
                    else newval = null;
                    break;
                case "String":
                    
                    // Encoded with ASCII or the named encoding, then padded with zero bytes to
                    // exactly formatLo. Text that encodes to more bytes gives null. With formatLo
                    // 8, "abc" becomes 61 62 63 followed by five zeros.
                    List<byte> tmpstr=new List<byte>();
                    if(value!=null)
                        if (encoding == "ASCII")
                            tmpstr.AddRange(System.Text.ASCIIEncoding.ASCII.GetBytes(value));
                        else
                            tmpstr.AddRange(System.Text.Encoding.GetEncoding(encoding).GetBytes(value));
                    if (tmpstr.Count > length) newval = null;
                    else
                    {
                        while (tmpstr.Count < length) tmpstr.Add(0);
                         newval = tmpstr.ToArray();
                    }
                    break;
                case "Uint":
                    // High byte first, the order decode reverses: "258" gives 0x01 0x02 on a
                    // little-endian host.
                    newval = new byte[2];
                    newval[0] = BitConverter.GetBytes(Convert.ToUInt16(value))[1];
                    newval[1] = BitConverter.GetBytes(Convert.ToUInt16(value))[0];
                    break;

                case "Sint":
                    newval = new byte[2];
                    newval[0] = BitConverter.GetBytes(Convert.ToInt16(value))[1];
                    newval[1] = BitConverter.GetBytes(Convert.ToInt16(value))[0];
                    break;

                case "Ulong":
                    // Four bytes, most significant first, so "65536" gives 00 01 00 00 on a
                    // little-endian host.
                    newval = new byte[4];
                    newval[0] = BitConverter.GetBytes(Convert.ToUInt32(value))[3];
                    newval[1] = BitConverter.GetBytes(Convert.ToUInt32(value))[2];
                    newval[2] = BitConverter.GetBytes(Convert.ToUInt32(value))[1];
                    newval[3] = BitConverter.GetBytes(Convert.ToUInt32(value))[0];
                    break;

                case "Slong":
                    newval = new byte[4];
                    newval[0] = BitConverter.GetBytes(Convert.ToInt32(value))[3];
                    newval[1] = BitConverter.GetBytes(Convert.ToInt32(value))[2];
                    newval[2] = BitConverter.GetBytes(Convert.ToInt32(value))[1];
                    newval[3] = BitConverter.GetBytes(Convert.ToInt32(value))[0];
                    break;

                case "IPAddress":
                    string[] words = value.Split('.');
                    newval = new byte[4];
                    if(words.Length != 4)
                    {
                        return new byte[0];
                    }

                    i = 3;

                    foreach (string item in words)
                    {
                        int word_dec = Convert.ToInt16(item);
                        newval[i--] = BitConverter.GetBytes(word_dec)[0];
                    }
                    break;
                case "IPAddress3":
                    string[] words1 = value.Split('.');
                    newval = new byte[4];
                    if (words1.Length != 4)
                    {
                        return new byte[0];
                    }

                    // Parts are stored in typed order, matching decode's IPAddress3 branch.
                    i = 0;

                    foreach (string item in words1)
                    {
                        int word_dec = Convert.ToInt16(item);
                        newval[i++] = BitConverter.GetBytes(word_dec)[0];
                    }
                    break;
                case "Time":
                    // Expects "dd.MM.yy HH:mm:ss" as decode prints it; an empty second item, from
                    // two spaces between date and time, makes the time come from the third item.
                    // Each number becomes one BCD byte, so "15.03.24 10:05:00" gives hex 15 03 24
                    // 10 05 00, day to second, the order decode reads.
                    String[] splitName = value.Split(' ');

                    string[] datePart = splitName[0].Split('.');
                    string[] timePart = null;
                    
                    if (splitName[1] != "")
                        timePart = splitName[1].Split(':');
                    else if (splitName[2] != null)
                        timePart = splitName[2].Split(':');

                    List<byte> decTime = new List<byte>();

                    foreach (string item in datePart)
                    {
                        decTime.Add(decStringToBCD(item));
                    }

                    foreach (string item in timePart)
                    {
                        decTime.Add(decStringToBCD(item));
                    }

                    newval = decTime.ToArray();
                    break;
            }

            return newval;
        }


        /// <summary>
        /// Packs a decimal number into one BCD byte, with tens in the high nibble and units in the
        /// low nibble, so "23" becomes 0x23. Text that does not parse as an integer gives 0.
        /// </summary>
        public static byte decStringToBCD(string decStr)
        {
            Int32 valInt32;

            if (!Int32.TryParse(decStr, out valInt32))
                return 0;

            Int32 highDec = valInt32 / 10;
            Int32 lowDec = valInt32 % 10;

            byte highBCD = ((byte)highDec);
            byte lowBCD = ((byte)lowDec);

            return (byte)((highBCD << 4) | (lowBCD));
        }

        /// <summary>
        /// Splits on single spaces and parses each item as a base-10 byte, so "1 2 255" gives {1,
        /// 2, 255}. Convert.ToByte throws for items that are not numbers or fall outside 0 to 255,
        /// including the empty item two adjacent spaces produce.
        /// </summary>
        private static byte[] decStrToByteArray(string s)
        {
            List<byte> ret = new List<byte>();

            string[] words = s.Split(' ');
            foreach (string item in words)
            {
                ret.Add(Convert.ToByte(item, 10));
            }

            return ret.ToArray();
        }


    }
}
