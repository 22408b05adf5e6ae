/*
 * Runs ParametersAndTablesTool and parts of LORSATROController against MemorySign, a
 * DMVCommunicator that checks each request frame and answers from a parameter list and a 20-byte
 * table. Replies are raised inside sendRequest, so each request has fired its events by the time
 * it returns, and tests read the results straight after. Parameters are read first, because their
 * records describe table 4, which the table tests then read and write. The remaining tests cover
 * frame building, value updates, column-name parsing, text rendering and an RGB frame round trip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using System.Threading;
using LORSATRO;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// LORSATRO's parameter, table and file-system jobs, run against a sign kept in memory that
    /// answers the request frames the way the protocol comments describe.
    /// </summary>
    public class LorsatroTests
    {
        /// <summary>
        /// A sign in memory: a parameter list, the bytes of table 4, and a licence field that
        /// carries its serial number 12345. It answers synchronously.
        /// </summary>
        private class MemorySign : DMVCommunicator
        {
            /// <summary>
            /// One entry per parameter record, as built by Record; its position in the list is the
            /// parameter index. Tests replace or insert entries before reading.
            /// </summary>
            public readonly List<byte[]> Records = new List<byte[]>();
            /// <summary>
            /// Five table records of 4 bytes each: Lux in bytes 0-1 and Brightness in bytes 2-3,
            /// high byte first.
            /// </summary>
            public readonly byte[] Table = new byte[20];
            /// <summary>
            /// Records carried by one GET_PARAMS reply. With 8 records the list comes in pages 0-2,
            /// 3-5 and 6-7.
            /// </summary>
            public int PageSize = 3;

            public MemorySign()
            {
                // A bracketed prefix names a group. "Display height" has none but is later found
                // in group Display, so the group carries on to the records that follow.
                Records.Add(Record(0x90, 1, "[Display]Display width", 0, 128));
                Records.Add(Record(0x90, 1, "Display height", 0, 32));
                Records.Add(Record(0x80, 1, "Brightness", 50));
                Records.Add(Record(0x90, 1, "Frame period", 0, 20));
                // Record 4 is the table the tests address as table 4. Its column and row names
                // follow in records 5 and 6, and TEND ends the list.
                Records.Add(Record(0x05, 0, "[Levels]Table-Levels", 0, 0, 4, 0, 5));
                Records.Add(Record(0x02, 0, "C:Lux;Brightness", 1, 1));
                Records.Add(Record(0x00, 0, "R:L1;L2;L3;L4;L5", 0));
                Records.Add(Record(0x00, 0, "TEND", 0));
                // Record r holds Lux r * 100 and Brightness r * 20; for example, record 3 is 01 2C
                // 00 3C (300 and 60).
                for (int r = 0; r < 5; r++)
                {
                    Table[r * 4 + 1] = (byte)(r * 100 % 256);
                    Table[r * 4] = (byte)(r * 100 / 256);
                    Table[r * 4 + 3] = (byte)(r * 20);
                }
            }

            public static byte[] Record(byte type, byte upper, string name, params byte[] value)
            {
                // Layout: type byte, second byte, the ASCII name with a 0 terminator, then the
                // value bytes.
                return new byte[] { type, upper }.Concat(Encoding.ASCII.GetBytes(name)).Concat(new byte[] { 0 }).Concat(value).ToArray();
            }

            public static byte[] Reply(byte code, byte command, byte[] args)
            {
                // A 13-byte header. Bytes 6-7 are 0x3039 = 12345, the serial number the tool
                // reports. Byte 9 is the reply code, and bytes 10-11 count the arguments plus the
                // command byte.
                List<byte> frame = new List<byte> { 0, 1, 1, 0, 0, 0, 0x30, 0x39, 0, code, (byte)((args.Length + 1) / 256), (byte)((args.Length + 1) % 256), command };
                frame.AddRange(args);
                // The checksum is the plain sum of every byte before it, written as 16 bits high
                // byte first; sum / 256 % 256 keeps the high byte in range.
                int sum = frame.Sum(b => b);
                frame.Add((byte)(sum / 256 % 256));
                frame.Add((byte)(sum % 256));
                return frame.ToArray();
            }

            public override void sendRequest(byte[] data, int destAddr = -1)
            {
                // Requests must carry the same 16-bit sum and have 10 in byte 9. A mismatch fails
                // the test inside the tool's own call.
                int sum = data.Take(data.Length - 2).Sum(b => b) % 65536;
                Assert.Equal(sum, data[data.Length - 2] * 256 + data[data.Length - 1]);
                Assert.Equal(10, data[9]);
                byte command = data[12];
                // Arguments start after the command byte. The length field includes the command,
                // hence the - 1.
                byte[] a = data.Skip(13).Take(data[10] * 256 + data[11] - 1).ToArray();
                if (command == ParametersAndTablesTool.GET_PARAMS)
                {
                    // The reply carries the total record count and the first and last indexes
                    // sent, each as two bytes with a zero high byte, then the records. For first
                    // 6, last = min(9, 8) - 1 = 7.
                    int first = a[0] * 256 + a[1];
                    int last = Math.Min(first + PageSize, Records.Count) - 1;
                    List<byte> args = new List<byte> { 0, (byte)Records.Count, 0, (byte)first, 0, (byte)last };
                    for (int i = first; i <= last; i++)
                        args.AddRange(Records[i]);
                    raiseReceived(Reply(0x8A, command, args.ToArray()), destAddr);
                }
                else if (command == ParametersAndTablesTool.GET_TABLE)
                {
                    // Records are a fixed 4 bytes here, so start 1 with count 3 returns Table
                    // bytes 4 to 15, after an echo of the six argument bytes.
                    int start = a[2] * 256 + a[3], count = a[4] * 256 + a[5];
                    raiseReceived(Reply(0x8A, command, a.Take(6).Concat(Table.Skip(start * 4).Take(count * 4)).ToArray()), destAddr);
                }
                else if (command == ParametersAndTablesTool.SET_TABLE)
                {
                    // a[1] is the number of chunks. Each chunk is a 4-byte offset and a 2-byte
                    // length, high bytes first, followed by data copied into Table at that offset.
                    // For example, field (2, 1) writes 01 2C at offset 2 * 4 + 2 = 10.
                    int pos = 2;
                    for (int n = 0; n < a[1]; n++)
                    {
                        int offset = a[pos] << 24 | a[pos + 1] << 16 | a[pos + 2] << 8 | a[pos + 3];
                        int length = a[pos + 4] * 256 + a[pos + 5];
                        Array.Copy(a, pos + 6, Table, offset, length);
                        pos += 6 + length;
                    }
                    // A write is acknowledged with code 0x86, no command and no arguments.
                    raiseReceived(Reply(0x86, 0, new byte[0]), destAddr);
                }
            }

            public override void stopCommunication() { }
        }

        private static ParametersAndTablesTool Tool(MemorySign sign, int bufSize = 300)
        {
            ParametersAndTablesTool ptt = new ParametersAndTablesTool("127.0.0.1", 9, bufSize);
            // Requests go to the sign set here, which answers them itself.
            ptt.setCommunicator(sign);
            // Any error the tool reports becomes an exception, so the test fails where the error
            // occurs.
            ptt.Error += message => throw new Exception(message);
            return ptt;
        }

        private static Parametri_v2 ReadParameters(MemorySign sign)
        {
            Parametri_v2 read = null;
            ParametersAndTablesTool ptt = Tool(sign);
            ptt.ParametersProcessed += (p, addr) => read = p;
            // The sign answers inside this call, so read is already set when it returns.
            ptt.requestParameters(false, -1);
            return read;
        }

        [Fact]
        public void ParameterListIsDecodedFromPagedDeviceRecords()
        {
            MemorySign sign = new MemorySign();
            ParametersAndTablesTool ptt = Tool(sign);
            Parametri_v2 read = null;
            ptt.ParametersProcessed += (p, addr) => read = p;
            ptt.requestParameters(false, -1);

            Assert.NotNull(read);
            Assert.True(read.isValid());
            // All 8 records, TEND included, are in the list after the three pages.
            Assert.Equal(8, read.ParamList.Count);
            Assert.Equal("128", read.VrednostParametra("Display width"));
            Assert.Equal("32", read.GetParamValue("Display height", "Display"));
            Assert.Equal("50", read.VrednostParametra("Brightness"));
            Assert.Equal(4, read.GetParamIndex("Table-Levels", "Levels"));
            // 12345 comes from the header bytes 0x30 0x39 of the replies.
            Assert.Equal("12345", ptt.SerialNumber);
        }

        [Fact]
        public void TableRecordsFromAStartRecordAreDecodedIntoAFormatedTable()
        {
            MemorySign sign = new MemorySign();
            Parametri_v2 parameters = ReadParameters(sign);
            FormatedTable table = null;
            ParametersAndTablesTool ptt = Tool(sign, 40);
            ptt.TableProcessed += t => table = t;
            // Rows 1 to 3 of table 4: values[0] is record 1 (100, 20) and values[2] is record 3
            // (300, 60).
            ptt.requestTable(new DeviceTable(parameters, 4), parameters, 1, 3);

            Assert.NotNull(table);
            Assert.Equal(new[] { "Lux", "Brightness" }, table.ColumnNames);
            Assert.Equal(new[] { "L2", "L3", "L4" }, table.RowNames);
            Assert.Equal(new[] { "100", "20" }, table.getValues()[0]);
            Assert.Equal(new[] { "300", "60" }, table.getValues()[2]);
        }

        [Fact]
        public void TableFieldWriteLandsAtItsRecordAndColumnAndReadsBack()
        {
            MemorySign sign = new MemorySign();
            Parametri_v2 parameters = ReadParameters(sign);
            bool? set = null;
            string value = null;
            ParametersAndTablesTool ptt = Tool(sign);
            ptt.TableBytesSet += ok => set = ok;
            ptt.TableFieldRed += (i, j, v) => value = v;
            // Writes 300 into column 1 of record 2, then reads that field back through GET_TABLE.
            ptt.setTableField(parameters, 4, "300", 2, 1);
            ptt.getTableField(2, 1, new DeviceTable(parameters, 4), parameters);

            Assert.True(set);
            // 300 is 0x012C, high byte first, at bytes 10 and 11 of the table.
            Assert.Equal(new byte[] { 0x01, 0x2C }, sign.Table.Skip(2 * 4 + 2).Take(2).ToArray());
            Assert.Equal("300", value);
        }

        /// <summary>
        /// Table-Levels with one column of the given format and two cells in its 4-byte records;
        /// record 0 holds the given bytes. Returns record 0 as the table view shows it.
        /// </summary>
        private static string[] FirstRecordOfTwoCellColumn(int format, params byte[] cells)
        {
            MemorySign sign = new MemorySign();
            // Record 5 becomes one column "Cells" whose value bytes are the format and a cell
            // count of 2, so a 4-byte record holds two 2-byte cells.
            sign.Records[5] = MemorySign.Record(0x02, 0, "C:Cells", (byte)format, 2);
            // Only record 0 gets the given bytes, and only record 0 is requested.
            Array.Copy(cells, sign.Table, 4);
            Parametri_v2 parameters = ReadParameters(sign);
            FormatedTable table = null;
            ParametersAndTablesTool ptt = Tool(sign);
            ptt.TableProcessed += t => table = t;
            ptt.requestTable(new DeviceTable(parameters, 4), parameters, 0, 1);
            // The cells of one column come back as a single string joined by ';'.
            return table.getValues()[0];
        }

        [Fact]
        public void EachHourMinuteCellOfAColumnIsReadFromItsOwnTwoBytes()
        {
            // The byte pairs 8, 30 and 17, 45 are the hour and minute of each cell.
            Assert.Equal(new[] { "08:30;17:45" }, FirstRecordOfTwoCellColumn(DeviceTable.FORMAT_HHMM, 8, 30, 17, 45));
        }

        [Fact]
        public void EachCompressedDateCellOfAColumnIsReadFromItsOwnTwoBytes()
        {
            // (year*12 + month-1)*31 + day-1: 05.03.24 is 0x2322 and 31.12.25 is 0x25C7.
            Assert.Equal(new[] { "05.03.24;31.12.25" }, FirstRecordOfTwoCellColumn(DeviceTable.FORMAT_ELNENOR_KOMPRIMOVAN_DATUM, 0x23, 0x22, 0x25, 0xC7));
        }

        [Fact]
        public void FileWriteFrameCarriesOffsetCountAndChecksum()
        {
            // generateWRcommand's comment: offset 280 with 280 data bytes gives 00 01 18, count 01 18
            // and data length 286 (01 1E).
            byte[] frame = LORSATROController.generateWRcommand(280, new byte[280]);

            // Byte 9 is 11 for this file write, whereas table and parameter requests carry 10.
            Assert.Equal(11, frame[9]);
            Assert.Equal(new byte[] { 0x01, 0x1E, 7, 0x00, 0x01, 0x18, 0x01, 0x18 }, frame.Skip(10).Take(8).ToArray());
            // The same 16-bit sum rule as in Reply.
            int sum = frame.Take(frame.Length - 2).Sum(b => b) % 65536;
            Assert.Equal(sum, frame[frame.Length - 2] * 256 + frame[frame.Length - 1]);
        }

        [Fact]
        public void ValuesPageOfOneParameterUpdatesIt()
        {
            Parametri_v2 parameters = ReadParameters(new MemorySign());

            // A values page for parameter 1 alone: the bytes 0, 64 replace Display height's 32
            // with 64.
            Assert.Equal(Parametri_v2.DECODE_SUCCESS, parameters.decodeAndUpdate(new byte[] { 0, 64 }, 1, 1, 1));
            Assert.Equal("64", parameters.GetParamValue("Display height", "Display"));
        }

        [Fact]
        public void ColumnNameWithAGroupWithoutCountIsRead()
        {
            MemorySign sign = new MemorySign();
            // A brace group with no count, placed between two plain column names.
            sign.Records[5] = MemorySign.Record(0x02, 0, "C:Lux;{Day;Night};Brightness", 1, 1);
            Parametri_v2 parameters = ReadParameters(sign);
            List<KeyValuePair<string, string>> columns = null;
            // Runs on its own thread with a 5-second limit, so a parse that never ends fails the
            // test instead of stopping the run.
            Thread reader = new Thread(() => columns = parameters.getTableColumns(4));
            reader.Start();
            bool ended = reader.Join(5000);
            if (!ended)
                reader.Abort();

            Assert.True(ended, "reading the columns does not end");
            // The group yields no columns; only the names outside it remain.
            Assert.Equal(new[] { "Lux", "Brightness" }, columns.Select(c => c.Key));
        }

        [Fact]
        public void ColumnGroupWithEmptyCountFillsTheRecordExactly()
        {
            MemorySign sign = new MemorySign();
            // The group opens in one column record and closes in the next, followed by an empty
            // count <>. Insert moves the row names and TEND down by one index.
            sign.Records[5] = MemorySign.Record(0x02, 0, "C:{Lux", 1, 1);
            sign.Records.Insert(6, MemorySign.Record(0x02, 0, "C:Brightness};<>", 1, 1));
            Parametri_v2 parameters = ReadParameters(sign);

            // The result is one copy of the group, with each name numbered 1.
            Assert.Equal(new[] { "Lux1", "Brightness1" }, parameters.getTableColumns(4).Select(c => c.Key));
        }

        [Fact]
        public void RenderedTextKeepsItsBlackBackgroundAndItsColour()
        {
            LORSATROController.TextObj red = new LORSATROController.TextObj { text = "HI", color = Color.Red, alignment = LORSATROController.Alignments.left };
            LORSATROController.TextObj blank = new LORSATROController.TextObj { text = " ", color = Color.Red };
            // Three of the four text objects are blanks, leaving only the red HI on a 64 by 48
            // image.
            using (Bitmap image = new LORSATROController("127.0.0.1", 9).renderImage(64, 48, red, blank, blank, blank))
            {
                int lit = 0;
                for (int y = 0; y < image.Height; y++)
                    for (int x = 0; x < image.Width; x++)
                    {
                        Color c = image.GetPixel(x, y);
                        // Every pixel must be black or pure red, within 1 on each channel, so no
                        // grey or tinted pixels appear.
                        Assert.True(c.G <= 1 && c.B <= 1 && (c.R <= 1 || c.R == 255), "pixel " + x + "," + y + " is " + c);
                        if (c.R == 255)
                            lit++;
                    }
                Assert.True(lit > 0);
                // The bottom-right corner stays black.
                Assert.True(image.GetPixel(63, 47).R <= 1);
            }
        }

        [Fact]
        public void TrueColourFrameDecodesToItsOwnPixels()
        {
            // the RGB encoder without TRS colours and with 16-bit channels, as a legacy file: the
            // prefix byte 0, then each channel high byte first
            Bitmap frame = new Bitmap(4, 1, PixelFormat.Format24bppRgb);
            frame.SetPixel(0, 0, Color.FromArgb(255, 0, 0));
            frame.SetPixel(1, 0, Color.FromArgb(0, 128, 255));
            frame.SetPixel(2, 0, Color.FromArgb(10, 200, 30));
            frame.SetPixel(3, 0, Color.FromArgb(255, 255, 255));
            byte[] data = (byte[])Start.Call(typeof(LORSATROController), "CompressRGBFrame", frame, null, false, false, true, true, 4, 1, true);

            byte[] decoded = LORSATROController.DekompresujNizBajtovaDownloadFromDisplay(LORSATROController.COMPRESSION_TYPE_RGB, data, 4, 1);

            // Decoding gives R, G, B per pixel in row order, equal to the 8-bit values set above.
            Assert.Equal(new byte[] { 255, 0, 0, 0, 128, 255, 10, 200, 30, 255, 255, 255 }, decoded);
        }
    }
}
