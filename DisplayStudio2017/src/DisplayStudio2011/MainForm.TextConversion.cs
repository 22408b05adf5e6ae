/*
 * Turns a piece of display content into the bytes sent for it, choosing the conversion by content
 * kind. Plain text is encoded in the requested code page. Code page 1256 is a special case: the
 * text goes through Arabization.Arabize first and is then cut to one byte per UTF-16 unit. Time,
 * date and temperature formats are not encoded as text. Each recognised format string becomes a
 * fixed sequence in which the byte 1 followed by a code marks a field, and the other bytes are
 * literal ASCII separators or suffixes. The one method keeps no state.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Printing;
// 310 Begin Changes
using ExpEvalTest;
using System.Data.Common;
// 310 End Changes
// 322 Begin Changes
using System.Text;
// 322 End Changes

namespace DisplayStudio2011 {
    public partial class MainForm : System.Windows.Forms.Form	
    {
    // 244 Begin Changes
    private byte[] KonvertujTekstZaDisplej(string tekst, Int32 brojenkodinga, string tip)
    {
        // Stays null, and null is returned, when tip is none of the four kinds or tekst is not one
        // of that kind's listed formats. The checks are separate ifs, but the format strings
        // differ, so at most one branch assigns.
        byte[] bajti = null;
        if (tip == "Text")
        {
                Encoding encoding;
                // Code page 1256 skips Encoding.GetEncoding entirely and builds its bytes from the
                // Arabized string instead.
                if (brojenkodinga == 1256)
                {
                    string display;
                    // 322 Begin Changes
                    display = Arabization.Arabize(tekst);
                    // 322 End Changes
                    byte[] bytes = Encoding.Unicode.GetBytes(display);
                    // Encoding.Unicode is little-endian UTF-16, so each char's low byte sits at
                    // the even index. Only those bytes are kept and every high byte is dropped.
                    // For example, 'A' (U+0041) gives 0x41, 0x00 and becomes 0x41; a char above
                    // U+00FF keeps only its low 8 bits.
                    bajti = new byte[bytes.Length / 2];
                    for (int i = 0; i < bajti.Length; i++)
                    {
                        bajti[i] = bytes[i * 2];
                    }
                }
                else
                {
                    // GetEncoding throws for a code page number it does not know, so an invalid
                    // brojenkodinga surfaces here as an exception, not a null result.
                    encoding = Encoding.GetEncoding(brojenkodinga);
                    bajti = encoding.GetBytes(tekst);
                }
            }
            // In the time formats, HH maps to field code 1, hh to 2, AM to 3, mm to 4 and ss to 5.
            // 0x3a is ':' and 0x20 is a space, copied literally. For example, "hh:mm AM" becomes
            // 1,2 ':' 1,4 ' ' 1,3.
            if (tip == "Time")
            {
            if (tekst == "HH:mm:ss")
            {
                bajti = new byte[8];
                bajti[0] = 1;
                bajti[1] = 1;
                bajti[2] = 0x3a;
                bajti[3] = 1;
                bajti[4] = 4;
                bajti[5] = 0x3a;
                bajti[6] = 1;
                bajti[7] = 5;
            }
            if (tekst == "HH:mm")
            {
                bajti = new byte[5];
                bajti[0] = 1;
                bajti[1] = 1;
                bajti[2] = 0x3a;
                bajti[3] = 1;
                bajti[4] = 4;
            }
            if (tekst == "HH mm")
            {
                bajti = new byte[5];
                bajti[0] = 1;
                bajti[1] = 1;
                bajti[2] = 0x20;
                bajti[3] = 1;
                bajti[4] = 4;
            }
            if (tekst == "hh:mm AM")
            {
                bajti = new byte[8];
                bajti[0] = 1;
                bajti[1] = 2;
                bajti[2] = 0x3a;
                bajti[3] = 1;
                bajti[4] = 4;
                bajti[5] = 0x20;
                bajti[6] = 1;
                bajti[7] = 3;
            }
            if (tekst == "hh mm AM")
            {
                bajti = new byte[8];
                bajti[0] = 1;
                bajti[1] = 2;
                bajti[2] = 0x20;
                bajti[3] = 1;
                bajti[4] = 4;
                bajti[5] = 0x20;
                bajti[6] = 1;
                bajti[7] = 3;
            }
            // Single-field formats emit only the marker byte and one code, with no separators.
            if (tekst == "Nh")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 14;
            }
            if (tekst == "Nm")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 15;
            }
            if (tekst == "Ns")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 0x10;
            }
        }
        // In the date formats, dd maps to code 6, MM to 7, mon to 8, yyyy to 9 and yy to 10. 0x2e
        // is a literal '.'. "dd.mon" has no trailing dot, unlike "dd.MM.".
        if (tip == "Date")
        {
            if (tekst == "dd.mon")
            {
                bajti = new byte[5];
                bajti[0] = 1;
                bajti[1] = 6;
                bajti[2] = 0x2e;
                bajti[3] = 1;
                bajti[4] = 8;
            }
            if (tekst == "dd.MM.")
            {
                bajti = new byte[6];
                bajti[0] = 1;
                bajti[1] = 6;
                bajti[2] = 0x2e;
                bajti[3] = 1;
                bajti[4] = 7;
                bajti[5] = 0x2e;
            }
            if (tekst == "dd.MM.yy")
            {
                bajti = new byte[8];
                bajti[0] = 1;
                bajti[1] = 6;
                bajti[2] = 0x2e;
                bajti[3] = 1;
                bajti[4] = 7;
                bajti[5] = 0x2e;
                bajti[6] = 1;
                bajti[7] = 10;
            }
            // Same 8-byte layout as "dd.MM.yy". Only the last field code differs (9 instead of
            // 10), so the year width is carried by the code, not by extra bytes.
            if (tekst == "dd.MM.yyyy")
            {
                bajti = new byte[8];
                bajti[0] = 1;
                bajti[1] = 6;
                bajti[2] = 0x2e;
                bajti[3] = 1;
                bajti[4] = 7;
                bajti[5] = 0x2e;
                bajti[6] = 1;
                bajti[7] = 9;
            }
            if (tekst == "dd")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 6;
            }
            if (tekst == "MM")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 7;
            }
            if (tekst == "mon")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 8;
            }
            if (tekst == "yy")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 10;
            }
            if (tekst == "yyyy")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 9;
            }
            if (tekst == "ND")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 13;
            }
            if (tekst == "NM")
            {
                bajti = new byte[2];
                bajti[0] = 1;
                bajti[1] = 12;
            }
        }
        
        // Both formats share field code 11, followed by 0xb0 (the degree sign in Latin-1) and a
        // literal ASCII 'C' (0x43) or 'F' (70).
        if (tip == "Temperature")
        {
            if (tekst == "nn°C")
            {
                bajti = new byte[4];
                bajti[0] = 1;
                bajti[1] = 11;
                bajti[2] = 0xb0;
                bajti[3] = 0x43;
            }
            if (tekst == "nn°F")
            {
                bajti = new byte[4];
                bajti[0] = 1;
                bajti[1] = 11;
                bajti[2] = 0xb0;
                bajti[3] = 70;
            }
        }
        
        // Callers get null for any unrecognised kind or format.
        return bajti;
    }
    // 244 End Changes    
    }
}
