using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using System.Threading;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace LORSATRO
{
	public class Utils
	{
		#region Shared variables

		/// <summary>
		/// Inicijalno 3 sekunde.
		/// </summary>
		public static ushort UDP_timeout = 3000;
		/// <summary>
		/// Inicijalno 5.
		/// </summary>
		public static ushort UDP_resend_num = 5;
		/// <summary>
		/// Inicijalno 3 sekunde.
		/// </summary>
		public static ushort Serial_timeout = 3000;
		/// <summary>
		/// Inicijalno 5.
		/// </summary>
		public static ushort Serial_resend_num = 5;
		/// <summary>
		/// Inicijalno 350ms.
		/// </summary>
		public static ushort Shorter_serial_timeout = 350;
		/// <summary>
		/// Inicijalno 10 sekundi.
		/// </summary>
		public static ushort TCP_timeout = 10000;
		/// <summary>
		/// Inicijalno 7.
		/// </summary>
		public static ushort TCP_resend_num = 7;

		/// <summary>
		/// Ukoliko je True, kada se vrši upis u device biće ostavljen delay od 50ms između dva paketa. Inicijalno True.
		/// </summary>
		public static bool WRITE_DELAY_ON = true;
		public static ushort WRITE_FILE_DELAY = 50;
		public static ushort WRITE_TABLE_DELAY = 50;

		/// <summary>
		/// Koliko je potrebno pauzirati (u ms) nakon slanja jednog paketa na COM port kada koristimo konverter. Inicijalno 100ms.
		/// </summary>
		public static ushort TCP_DELAY = 100;

		/// <summary>
		/// Rešava problem kada je USBtoCOM konverter začepio pravila definisana zapisima 'Timeout multiplier', i kada je odgovor od table sporiji od 'Resend' 
		/// podizava nivo odgovora iznad naseg slanja --> karakterističan ispis v1.68.
		/// Umesto da osvezimo COM port ili USBtoCOM konverter mi kada uočimo da je pristiglo dosta odgovora svaki sa addresForDisplay +1 u odnosu na prethodni pokušaj
		/// prekidamo dalje osvežavanje, resetujemo timeout (umesto da dočekamo da istekne) i dozvoljavamo da se event dogodi samo jedan put od poslednjeg paketa.
		/// Na ovaj način USBtoCOM će na miru izbacati već pristigle pakete, a mi nećemo videti druge addresForDisplay+2, addresForDisplay+3 ni odgovore na njih.
		/// </summary>
		public static bool ONE_TIME_REPEAT = false;

		/// <summary>
		/// Address of the sign's Wi-Fi TCP endpoint (port 8080); the program sets it from its settings.
		/// </summary>
		public static string WIFI_ADDRESS = "192.168.0.1";

		/// <summary>
		/// UUID strings of the sign's GATT service and of its notifying characteristic, compared
		/// with Guid.ToString() (lower case).
		/// </summary>
		public static string UUID_SERVICE = "";
		public static string UUID_CHARACTERISTIC = "";

		public static int ADDRESS = -1;
		public static int CURR_SW = -1;
		public static bool DEVELOPER_MODE = false;

		#endregion

		//	--- API OVERLOADS --------------------------------------
		[DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true,
		CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName,
		string lpDefault, string lpReturnString, int nSize, string lpFilename);
		//	--------------------------------------------------------

		/// <summary>
		/// Konverzija stringa u niz bajtova.
		/// </summary>
		/// <param name="s">String koji se konvertuje.</param>
		/// <returns>Konvertovani niz bajtova. Ako je došlo ndo greške vraća null.</returns>
		public static byte[] hexStringToByteArray(String s)
		{
			if (s == null) return null;
			s = s.Replace(" ", "");
			byte[] buffer = new byte[s.Length / 2];

			// An empty or odd-length string (after spaces are removed) yields null.
			if ((s == "") | (s.Length % 2 != 0)) { buffer = null; }
			else
			{
				// Any non-hex character yields null instead of letting Convert.ToByte throw.
				System.Text.RegularExpressions.Regex hexPattern = new System.Text.RegularExpressions.Regex("^[A-Fa-f0-9]*$");
				if (hexPattern.IsMatch(s))
					for (int j = 0; j < s.Length; j += 2)
						buffer[j / 2] = Convert.ToByte(s.Substring(j, 2), 16);
				else
					buffer = null;
			}
			return buffer;
		}

		/// <summary>
		/// Reverse-uje niz bajtova.
		/// </summary>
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
		/// Prima BCD kod bajta i vraća traženu vrednost. PPPP PPPP -> OOOO PPPP
		/// </summary>
		public static int valueFromBCD(int bcd)
		{
			// Example: 0x59 gives 59. Nibbles above 9 are not rejected, so 0x5A gives 60.
			return 10 * ((bcd >> 4) & 0xF) + (bcd & 0xF);
		}

		/// <summary>
		/// Konvertuje string u BCD komponentu.
		/// </summary>
		public static byte decStringToBCD(string decStr)
		{
			int inputVal;
			// An unparsable string gives 0, the same as "0".
			if (!Int32.TryParse(decStr, out inputVal)) return 0;
			return decToBCD(inputVal);
		}

		/// <summary>
		/// Konvertuje integer u BCD komponentu
		/// </summary>
		public static byte decToBCD(int dec)
		{
			// Only 0..99 gives valid BCD, e.g. 47 gives 0x47. For 123, high = 12 and the result is
			// 0xC3.
			int high = dec / 10;
			int low = dec % 10;
			byte highByte = (byte)((byte)high << 4);
			byte lowByte = (byte)low;
			return (byte)(highByte | lowByte);
		}

		/// <summary>
		/// Od datuma/vremena uzima broj sekundi i računa četiri bajta koji predstavljaju formatirano vreme za ELNENOR poruke.
		/// </summary>
		public static Byte[] generateELNENORTime(int yy, int MM, int dd, int hh, int mm, int ss)
		{
			// Every month counts as 31 days and every year as 12*31 days. parseELNENORTime adds
			// 2000 to the decoded year count. Example: yy=1, MM=2, dd=3, 04:05:06 gives
			// 32140800+2678400+172800+14400+300+6 = 35006706.
			uint seconds = (uint)(yy * 12 * 31 * 24 * 60 * 60 + (MM - 1) * 31 * 24 * 60 * 60 + (dd - 1) * 24 * 60 * 60 + hh * 60 * 60 + mm * 60 + ss);
			Byte[] output = new Byte[4];

			// On a little-endian host index 3 is the highest byte, so the output is big-endian.
			output[0] = BitConverter.GetBytes(seconds)[3];
			output[1] = BitConverter.GetBytes(seconds)[2];
			output[2] = BitConverter.GetBytes(seconds)[1];
			output[3] = BitConverter.GetBytes(seconds)[0];

			return output;
		}

		/// <summary>
		/// Metoda za parsiranje ELNENOR vremena.
		/// </summary>
		/// <param name="tsBytes">Niz bajtova koji predstavlja formatirano (levo sinhronizovano) vreme.</param>
		public static DateTime parseELNENORTime(byte[] tsBytes)
		{
			if (tsBytes.Length != 4) return new DateTime();
			// The wire order is big-endian and BitConverter reads host order, hence the reversal.
			uint ts = BitConverter.ToUInt32(reverseByteArray(tsBytes), 0);
			int ss = (int)(ts % 60);
			int mm = (int)(((ts - ss) / 60) % 60);
			int hh = (int)((((ts - ss) / 60 - mm) / 60) % 24);
			int dd = (int)((((ts - ss) / 60 - mm) / 60 - hh) / 24 % 31 + 1);
			int MM = (int)((((ts - ss) / 60 - mm) / 60 - hh) / 24 - dd + 1) / 31 % 12 + 1;
			int yy = (int)((((((ts - ss) / 60 - mm) / 60 - hh) / 24 - dd + 1) / 31 - MM + 1) / 12);

			//ispravke vracanja nulte vrednosti
			if (dd == 0) dd = 1;
			if (MM == 0) MM = 1;

			// DateTime throws when dd exceeds the real month length, e.g. 31 with MM = 2.
			return new DateTime(2000 + yy, MM, dd, hh, mm, ss);
		}

		/// <summary>
		/// Od datuma uzima broj dana i računa dva bajta koji predstavljaju formatiran datum za ELNENOR poruke.
		/// </summary>
		public static Byte[] generateELNENORDate(int year, int month, int day)
		{
			// Only the low 16 bits are sent. Example: year 1, month 2, day 3 gives 372+31+2 = 405
			// = 0x0195, output 01 95.
			int baseDate = year * 12 * 31 + (month - 1) * 31 + (day - 1);
			Byte[] output = new Byte[2];

			output[0] = BitConverter.GetBytes(baseDate)[1];
			output[1] = BitConverter.GetBytes(baseDate)[0];

			return output;
		}

		/// <summary>
		/// Metoda za parsiranje ELNENOR datuma.
		/// </summary>
		/// <param name="tsBytes">Niz bajtova koji predstavljaju formatirani datum.</param>
		public static DateTime parseELNENORDate(byte[] tsBytes)
		{
			if (tsBytes.Length != 2) return new DateTime();
			uint date = BitConverter.ToUInt16(reverseByteArray(tsBytes), 0);
			int dd = (int)(date % 31);
			int MM = (int)(((date - dd) / 31) % 12) + 1;
			int yyyy = (int)((((date - dd) / 31 - MM)) / 12) + 1;

			// The day is the remainder 0 to 30, so one is added to give day 1 to 31.
			dd += 1;
			if (MM == 0) MM = 1;
			return new DateTime(2000 + yyyy, MM, dd);
		}


		/// <summary>
		/// Da li je prvi argument započet drugim argumentom?
		/// </summary>
		/// <param name="first">Prvi niz bajtova.</param>
		/// <param name="second">Drugi niz bajtova.</param>
		public static bool startsWith(byte[] first, byte[] second)
		{
			// An empty first array is always false. An empty second array matches any non-empty
			// first array.
			if ((null == first) || (null == second) || (first.Length <= 0) || (first.Length < second.Length)) return false;
			for (int i = 0; i < second.Length; ++i)
			{
				if (first[i] != second[i]) return false;
			}
			return true;
		}

		/// <summary>
		/// Konvertovanje bajtova u string.
		/// </summary>
		public static string byteToHexString(byte b)
		{
			byte[] bytes = new byte[1];
			bytes[0] = b;
			string string1 = BitConverter.ToString(bytes);
			return string1.PadLeft(2, '0');
		}

		/// <summary>
		/// Konvertovanje bajtova u string.
		/// </summary>
		public static string byteArrayToHexString(byte[] bArray)
		{
			if (bArray == null) return "";
			string string1 = BitConverter.ToString(bArray);
			return string1.Replace("-", "");
		}

		/// <summary>
		/// Konvertovanje bajtova u string sa razmacima između bajtova.
		/// </summary>
		public static string byteArrayToHexStringWithSpaces(byte[] bArray)
		{
			if (bArray == null) return "";
			string string1 = BitConverter.ToString(bArray);
			return string1.Replace("-", " ");
		}

		/// <summary>
		/// Ascii konverzija bajtova u string.
		/// </summary>
		/// <param name="bArray">Bajtovi za konverziju.</param>
		public static string asciiByteArrayToString(byte[] bArray)
		{
			if (bArray == null) return "";
			return Encoding.ASCII.GetString(bArray);
		}

		/// <summary>
		/// Vraća listu bitova provedenu kroz dati niz bitova.
		/// </summary>
		public static List<bool> getBits(byte[] bytes)
		{
			List<bool> result = new List<bool>();
			//uzmi prvi byte...
			foreach (byte next8Bits in bytes)
			{
				//izvuci 8 bitova
				byte theseBits = next8Bits;
				for (int i = 0; i < 8; i++)
				{
					// Most significant bit first: 0xA0 gives true, false, true, false, then four
					// false.
					result.Add((theseBits & 0x80) == 0x80);
					theseBits = (byte)(theseBits << 1);
				}
			}
			return result;
		}

		public static byte generateMask(int index)
		{
			// This uses the same MSB-first order as getBits. Index 0 or below gives 0x80, and
			// index 9 gives 0x40.
			byte mask = 128;
			if (index > 0)
			{
				index %= 8;
				mask >>= index;
			}
			return mask;
		}

		/// <summary>
		/// Zamotava ELNENOR komandu u pravi paket koji se šalje.
		/// </summary>
		public static Byte[] encodeSOH(byte command, ushort addr, byte[] data)
		{
			if (data == null) return null;
			// Layout: D1 01, command, data length (2 bytes, high first), address (2 bytes, high
			// first), data, checksum (2 bytes). That is 9 bytes besides the data. A length above
			// 65535 does not fit the 2-byte field.
			byte[] output = new byte[data.Length + 9];

			output[0] = 0xD1;
			output[1] = 0x01;
			output[2] = command;
			output[3] = (byte)(data.Length / 256);
			output[4] = (byte)(data.Length % 256);
			output[5] = (byte)(addr / 256);
			output[6] = (byte)(addr % 256);
			for (int i = 0; i < data.Length; i++)
			{
				output[i + 7] = data[i];
			}
			// The checksum is a plain sum of every byte before it, header included, kept to 16
			// bits. With command 0x10, address 1 and empty data: D1+01+10+00+00+00+01 = 0xE3, so
			// the packet ends 00 E3.
			int crc = 0;
			for (int i = 0; i < output.Length - 2; i++)
			{
				crc += output[i];
			}
			crc %= 0x10000;
			output[output.Length - 2] = (byte)(crc / 256);
			output[output.Length - 1] = (byte)(crc % 256);
			return output;
		}

		/// <summary>
		/// Izvlači dužinu podataka iz SOH paketa.
		/// </summary>
		public static int extractSOHLength(byte[] buff)
		{
			// Returns only the header's length field; it does not check that the buffer holds that
			// many bytes.
			if (buff == null || buff.Length < 5 || buff[0] != 0xD1) return -1;
			return buff[3] * 256 + buff[4];
		}

		/// <summary>
		/// Izvlači iz niza andređeni niz koji predstavlja originalan SOH.
		/// </summary>
		public static byte[] extractSOHData(byte[] buff)
		{
			if (buff == null || buff.Length < 9 || buff[0] != 0xD1) return null;
			int dataLen = buff[3] * 256 + buff[4];
			// The buffer must hold the 7 header bytes, dataLen data bytes and the 2 checksum
			// bytes.
			if (buff.Length < 9 + dataLen) return null;
			int crc = buff[7 + dataLen] * 256 + buff[8 + dataLen];
			int crcAll = 0;
			for (int i = 0; i < 7 + dataLen; i++)
			{
				crcAll += buff[i];
			}
			crcAll %= 0x10000;
			if (crc != crcAll) return null;
			byte[] theData = new byte[dataLen];
			Buffer.BlockCopy(buff, 7, theData, 0, dataLen);
			return theData;
		}

		/// <summary>
		/// Izvlači podatkovni deo šalje data.
		/// </summary>
		public static byte[] extractTableData(byte[] data)
		{
			if (data == null || data[0] != 0xFE) return null;
			byte[] tableData = new byte[data.Length - 7];
			Buffer.BlockCopy(data, 7, tableData, 0, data.Length - 7);
			return tableData;
		}

		/// <summary>
		/// Ubacuje brojač u dati bajt.
		/// </summary>
		public static void umetniBrojacUBajt(ref byte b, int brojac)
		{
			// Convert.ToByte throws OverflowException outside 0..255. The colour codes use the top
			// three bits (0x20 steps), so a counter stays clear of them only while it is below 32.
			byte bajtBrojaca = Convert.ToByte(brojac);
			b = (byte)(b | bajtBrojaca);
		}

		/// <summary>
		/// kodBoje: 1 - crvena boja, 2 - zelena boja, 3 - žuta boja, 4 - svetlo plava boja, 5 - ljubičasta boja, 6 - tirkizna boja, 7 - bela boja. 
		/// </summary>
		public static void umetniKodBojeUBajt(ref byte b, int kodBoje)
		{
			// Every case overwrites the whole byte, so call this before umetniBrojacUBajt, which
			// ORs into it. A code outside 0..7 leaves b unchanged.
			switch (kodBoje)
			{
			case 0: b = (byte)0x00; break;	//PRAZNE BOJE
			case 1: b = (byte)0x20; break;	//CRVENA BOJA
			case 2: b = (byte)0x40; break;	//ZELENA BOJA
			case 3: b = (byte)0x60; break;	//ZUTA BOJA
			case 4: b = (byte)0x80; break;	//SVETLO PLAVA BOJA
			case 5: b = (byte)0xA0; break;	//LJUBICASTA BOJA
			case 6: b = (byte)0xC0; break;	//TIRKIZNA BOJA
			case 7: b = (byte)0xE0; break;	//BELA BOJA
			}
		}

		public static int gammaKorekcija16(int x)
		{
			//16 BIT GAMMA KOREKCIJA
			if ((x < 0) || (x > 255)) return 0;
			int retVal;
			double temp = 0.0;
			temp = (double)x / 255;
			if (temp <= 0.04045)
			{
				retVal = (int)(Math.Round(temp / 12.92 * 65535));
			}
			else
			{
				retVal = (int)(Math.Round(Math.Pow(((temp + 0.055) / 1.055), 2.4) * 65535));
			}
			// Only x = 0 reaches 0 here, so the result is always at least 1.
			if (retVal == 0) retVal = 1;
			return retVal;
		}

		public static int inverznaGammaKorekcija16(int x)
		{
			//16 BIT INVERZNA GAMMA KOREKCIJA
			if ((x < 0) || (x > 65535)) return 0;
			int retVal;
			double temp = 0.0;
			temp = (double)x / 65535;
			if (temp <= 0.0031308)
			{
				retVal = (int)(Math.Round(12.92 * temp * 255));
			}
			else
			{
				retVal = (int)(Math.Round((1.055 * Math.Pow(temp, 0.4166666666666667) - 0.055) * 255));
			}
			return retVal;
		}

		public static unsafe Boolean UnsafeCompare(byte[] a1, byte[] a2)
		{
			if ((null == a1) || (null == a2) || (a1.Length != a2.Length)) return false;
			// Compares 8 bytes at a time, then a 4, 2 and 1 byte tail. Length 13 is one long, one
			// int and one byte.
			fixed (byte* p1 = a1, p2 = a2)
			{
				byte* x1 = p1, x2 = p2;
				int l = a1.Length;
				for (int i = 0; i < l / 8; i++, x1 += 8, x2 += 8)
					if (*((long*)x1) != *((long*)x2)) return false;
				if ((l & 4) != 0) { if (*((int*)x1) != *((int*)x2)) return false; x1 += 4; x2 += 4; }
				if ((l & 2) != 0) { if (*((short*)x1) != *((short*)x2)) return false; x1 += 2; x2 += 2; }
				if ((l & 1) != 0) if (*x1 != *x2) return false;
				return true;
			}
		}

		/// <summary>
		/// Byte-at-a-time form of polynomial 0x1021, start 0xFFFF, no final XOR. len must not
		/// exceed data.Length. This is separate from the additive sum in encodeSOH.
		/// </summary>
		public static ushort CRC16(byte[] data, uint len)
		{
			byte temp;
			ushort uv = 0xFFFF;

			for (int i = 0; i < len; i++)
			{
				temp = (byte)(((uv >> 8) ^ data[i]));
				temp = (byte)(temp ^ (temp >> 4));
				uv = (ushort)((uv << 8) ^ (ushort)(temp << 12) ^ (ushort)(temp << 5) ^ (ushort)temp);
			}

			return uv;
		}

		/// <summary>
		/// Gamma korekcije konverzije sa 8 bita po boji u 16 bita po boji
		/// </summary>
		public static void RacunajGammaKorekciju(bool bTRS,
												out byte[] bRGBKonverzijaRED, out byte[] bRGBKonverzijaGREEN, out byte[] bRGBKonverzijaBLUE,
												out byte[] bRGBKonverzijaInverzniRED, out byte[] bRGBKonverzijaInverzniGREEN, out byte[] bRGBKonverzijaInverzniBLUE)
		{
			bRGBKonverzijaRED = new byte[256];
			bRGBKonverzijaGREEN = new byte[256];
			bRGBKonverzijaBLUE = new byte[256];

			double temp = 0.0;
			// One sRGB curve from 8 bits to 8 bits, shared by all three channels. Without bTRS
			// every entry that rounds to 0, including k = 0, becomes 1.
			for (int k = 255; k >= 0; k--)
			{
				temp = (double)k / 255;
				if (temp <= 0.04045)
				{
					bRGBKonverzijaRED[k] = (byte)(Math.Round(temp / 12.92 * 255));
				}
				else
				{
					bRGBKonverzijaRED[k] = (byte)(Math.Round(Math.Pow(((temp + 0.055) / 1.055), 2.4) * 255));
				}
				bRGBKonverzijaGREEN[k] = bRGBKonverzijaRED[k];
				bRGBKonverzijaBLUE[k] = bRGBKonverzijaRED[k];
				if (!bTRS)
				{
					if (bRGBKonverzijaRED[k] == 0)
					{
						bRGBKonverzijaRED[k] = 1;
						bRGBKonverzijaGREEN[k] = 1;
						bRGBKonverzijaBLUE[k] = 1;
					}
				}
			}

			//komplementarna konverzija
			bRGBKonverzijaInverzniRED = new byte[256];
			bRGBKonverzijaInverzniGREEN = new byte[256];
			bRGBKonverzijaInverzniBLUE = new byte[256];
			for (int k1 = 0; k1 < 256; k1++)
			{
				// Scanning down from 255 keeps the highest input that maps to k1. Values no input
				// maps to stay 0.
				for (int k = 255; k >= 0; k--)
				{
					if (bRGBKonverzijaRED[k] == k1)
					{
						bRGBKonverzijaInverzniRED[k1] = (byte)(k);
						break;
					}
				}
				for (int k = 255; k >= 0; k--)
				{
					if (bRGBKonverzijaGREEN[k] == k1)
					{
						bRGBKonverzijaInverzniGREEN[k1] = (byte)(k);
						break;
					}
				}
				for (int k = 255; k >= 0; k--)
				{
					if (bRGBKonverzijaBLUE[k] == k1)
					{
						bRGBKonverzijaInverzniBLUE[k1] = (byte)(k);
						break;
					}
				}
			}
			// Gaps are filled from the next higher filled entry. Entry 255 falls back to the
			// nearest lower one. Entry 0 is never filled here.
			for (int k = 1; k < 256; k++)
			{
				if (bRGBKonverzijaInverzniRED[k] == 0)
				{
					for (int m = k + 1; m < 256; m++)
					{
						if (bRGBKonverzijaInverzniRED[m] > 0)
						{
							bRGBKonverzijaInverzniRED[k] = bRGBKonverzijaInverzniRED[m];
							break;
						}
					}
					if (k == 255)
					{
						for (int m = 254; m >= 0; m--)
						{
							if (bRGBKonverzijaInverzniRED[m] > 0)
							{
								bRGBKonverzijaInverzniRED[k] = bRGBKonverzijaInverzniRED[m];
								break;
							}
						}
					}
				}
				if (bRGBKonverzijaInverzniGREEN[k] == 0)
				{
					for (int m = k + 1; m < 256; m++)
					{
						if (bRGBKonverzijaInverzniGREEN[m] > 0)
						{
							bRGBKonverzijaInverzniGREEN[k] = bRGBKonverzijaInverzniGREEN[m];
							break;
						}
					}
					if (k == 255)
					{
						for (int m = 254; m >= 0; m--)
						{
							if (bRGBKonverzijaInverzniGREEN[m] > 0)
							{
								bRGBKonverzijaInverzniGREEN[k] = bRGBKonverzijaInverzniGREEN[m];
								break;
							}
						}
					}
				}
				if (bRGBKonverzijaInverzniBLUE[k] == 0)
				{
					for (int m = k + 1; m < 256; m++)
					{
						if (bRGBKonverzijaInverzniBLUE[m] > 0)
						{
							bRGBKonverzijaInverzniBLUE[k] = bRGBKonverzijaInverzniBLUE[m];
							break;
						}
					}
					if (k == 255)
					{
						for (int m = 254; m >= 0; m--)
						{
							if (bRGBKonverzijaInverzniBLUE[m] > 0)
							{
								bRGBKonverzijaInverzniBLUE[k] = bRGBKonverzijaInverzniBLUE[m];
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Metoda koja na osnovu tune informacije o datumu i vremenu generiše jedinstveni ID koji se koristi u poslatkim ELNENOR komandama.
		/// </summary>
		public static byte[] generateID()
		{
			//Resource/Table/Ack Identity (bytes) = [1 byte] 0x01 (GROUP = ALL) + [4 B] TIME + [1 byte] 0x01 (RESOURCE OR TABLE = RESOURCE or TABLE) + [1 byte] 0x01 (TYPE = FILE or STORE) + [1 byte] 0x01 (ANSWERPERIOD = EveryHour / Level_1 / ...) + [7 bytes] 0x00 (NULLS)
			List<byte> lb = new List<byte>();
			// 16 bytes in total: 1 group, 4 time, 1 resource/table, 1 type, 1 answer period, 7
			// zero bytes.
			lb.Add(0x01);

			DateTime now = DateTime.Now;
			// The ID changes once per second, so two calls within the same second give equal
			// bytes.
			lb.AddRange(generateELNENORTime(now.Year - 2000, now.Month, now.Day, now.Hour, now.Minute, now.Second));

			lb.Add(0x01);

			lb.Add(0x01);

			lb.Add(0x01);

			lb.Add(0x00);
			lb.Add(0x00);
			lb.Add(0x00);
			lb.Add(0x00);
			lb.Add(0x00);
			lb.Add(0x00);
			lb.Add(0x00);

			return lb.ToArray();
		}

		public static string calculateMD5Hash(byte[] input)
		{
			string vratiMD5 = "";
			if (input == null) return vratiMD5;
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				byte[] hash = md5.ComputeHash(input);
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < hash.Length; i++)
					sb.Append(hash[i].ToString() + ";");
				vratiMD5 = sb.ToString().Trim(';');
			}
			return vratiMD5;
		}

		public static int extractSOHSenderAddr(byte[] bytes)
		{
			// Only a reply with command byte 0x12 is accepted. The sender sits in the same address
			// field that encodeSOH fills.
			if (bytes != null && bytes.Length > 7 && bytes[0] == 0xD1 && bytes[2] == (byte)0x12)
			{
				return bytes[5] * 256 + bytes[6];
			}
			return -1;
		}

		public static string[] ConvertToStringArray(System.Array myvalues)
		{

			List<string> g = new List<string>();
			try
			{
				// Null elements are skipped, so positions may shift. Any exception discards
				// everything gathered so far.
				foreach (var val in myvalues)
				{
					if (val != null) g.Add(val.ToString());
				}
			}
			catch
			{
				g.Clear();
			}
			return g.ToArray();
		}

		public static byte[] generateLicenceCode(ushort sn)
		{
			byte[] buff = new byte[4];
			buff[0] = 0x00;
			buff[1] = 0x00;
			// The serial number goes into the last two bytes, high byte first. The first two bytes
			// are zero.
			buff[2] = (byte)(sn / 256);
			buff[3] = (byte)(sn % 256);
			return buff;
		}

		public static bool copyFolderContents(DirectoryInfo src, DirectoryInfo dst)
		{
			foreach (DirectoryInfo subdir in src.GetDirectories())
			{
				// Subfolders are copied before files. The first failure returns false and leaves
				// whatever was already copied in place.
				if (!(copyFolderContents(subdir, dst.CreateSubdirectory(subdir.Name)))) return false;
			}
			try
			{
				foreach (var file in src.GetFiles())
					file.CopyTo(Path.Combine(dst.FullName, file.Name));
			}
			catch { return false; }
			return true;
		}

		public static string DATA_FOLDER = "";
		public static bool clearAndInitializeDataFolder()
		{
			string mydocPath = Utils.DATA_FOLDER;
			string baseDataFolder = Path.Combine(mydocPath, "Data");
			try
			{
				// The whole Data tree is deleted recursively before it is rebuilt. With an empty
				// DATA_FOLDER the path is relative to the working directory.
				if (Directory.Exists(baseDataFolder)) Directory.Delete(baseDataFolder, true);
				Directory.CreateDirectory(Path.Combine(Utils.DATA_FOLDER, "Data"));
				Directory.CreateDirectory(Path.Combine(baseDataFolder, "1 1C STATIC PICTURE"));
				Directory.CreateDirectory(Path.Combine(baseDataFolder, "2 1C STATIC WIPE"));
				Directory.CreateDirectory(Path.Combine(baseDataFolder, "3 1C STATIC ANIMATION"));
				Directory.CreateDirectory(Path.Combine(baseDataFolder, "4 FONT"));
				Directory.CreateDirectory(Path.Combine(baseDataFolder, "5 1C PICTURE"));
				Directory.CreateDirectory(Path.Combine(baseDataFolder, "12 2C PICTURE"));
				Directory.CreateDirectory(Path.Combine(baseDataFolder, "22 TRS PICTURE"));
				Directory.CreateDirectory(Path.Combine(baseDataFolder, "40 TABLE"));
				Directory.CreateDirectory(Path.Combine(baseDataFolder, "50 DEVICE FIRMWARE"));
			}
			catch { return false; }
			return true;
		}

		public static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
		{
			// 1024-character buffer. The value ends at the first NUL, so longer values are cut
			// short.
			String empty = new string(' ', 1024);
			GetPrivateProfileString(category, key, defaultValue, empty, 1024, iniFile);
			return (empty.Split('\0'))[0];
		}

	}
}
