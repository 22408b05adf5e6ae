/*
 * Describes one device table and converts its data between raw bytes, text cells and Excel sheets.
 * Its layout comes from loadCurrParams, which the constructor calls: tables 0 to 3 have fixed
 * sizes, and any other table is read from the parameter list at its own index plus the entries
 * after it, up to one whose name contains TEND. For circular tables, generateTscp compares the
 * current cycle and top with LastCycleNo and LastTop, which must be set first, and builds a 5-byte
 * read request; it sets split, which decode then reads. decode turns a response into
 * DeviceTableRecord items and, for periodic tables, skips timestamp blocks and dates each row from
 * the last stamp. The static helpers convert single cells between bytes and text by format code,
 * and read table text from the first sheet of an Excel file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace LORSATRO
{
    public class DeviceTable
    {
        /// <summary>
        /// Position of this table's header entry in the parameter list; findTPar searches the
        /// entries after it, and values 0 to 3 mark the fixed implicit tables.
        /// </summary>
        private int index;
        private String name;
        /// <summary>
        /// Current cycle counter and top record index, parsed from the CycleNo and Top parameters;
        /// getMaxTop and getMaxCycleNo build on them.
        /// </summary>
        private int cycleNo;
        private int currTop;

        //incrementalni podaci
        private int tsf; //timestamp format
        /// <summary>
        /// Marker bytes for periodic tables. decode treats a record that begins with these bytes as
        /// a timestamp block. When no Uchar DMR parameter exists, the mask is the single byte 0xFF.
        /// </summary>
        private int ts; //timestamp
        private byte[] dmr; //differential mask
        /// <summary>
        /// First byte of the TSF parameter; calculateRecordTimestamp takes its top two bits as the
        /// unit and its low six bits as the step between rows.
        /// </summary>
        private byte intervalByte;

        //Zapisi sa istim DMR-om i timestamp-ovima koji su menjani za vreme trajanja CycleNo
        private int recordSize;
        /// <summary>
        /// Record count from bytes 3 and 4 of the header value. decode uses it as the record count
        /// when the request mode is 0, and getMaxCycleNo treats it as the size of one cycle.
        /// </summary>
        private int recordsNum;
        /// <summary>
        /// Only generateTscp reads circular; loadCurrParams sets it false for implicit tables and
        /// leaves it unchanged otherwise, so the Circular property decides it for the rest.
        /// </summary>
        private bool circular;
        private bool periodic;
        /// <summary>
        /// Set by generateTscp when the cycle has changed since the last read; decode then begins
        /// dating rows at getSplitPointLower.
        /// </summary>
        private bool split;
        private bool parametersLoaded = false;

        //Last recieved parameters
        private int lastCycleNo;
        /// <summary>
        /// Cycle and top from the previous read, supplied through the properties; isNextCycle,
        /// getSplitPointLower, detectDataMissing and generateTscp compare against them.
        /// </summary>
        private int lastTop;

        /// <summary>
        /// Filled by decode only after a successful run; a failed decode leaves the previous list
        /// in place.
        /// </summary>
        List<DeviceTableRecord> records; 

        /// <summary>
        /// Cell type codes, taken from the first byte of a column type hex string.
        /// getCellTypeLength maps each code to its width in bytes, and formatCell and
        /// tableCellToBytes switch on it.
        /// </summary>
        public const int FORMAT_UCHAR = 0;
        public const int FORMAT_UINT = 1;
        public const int FORMAT_ULONG = 2;
        public const int FORMAT_STRING = 3;
        public const int FORMAT_VREME6 = 4;
        public const int FORMAT_SCHAR = 5;
        public const int FORMAT_SINT = 6;

        public const int FORMAT_SPECIJALNI = 7;
        public const int FORMAT_SPECIJALNI_IP_ADRESA = 0x00;
        public const int FORMAT_SPECIJALNI_ELNENOR_KOMPRIMOVANO_VREME = 0x01;
        public const int FORMAT_SPECIJALNI_ELNENOR_KOMPRIMOVAN_DATUM = 0x02;

        public const int FORMAT_SLONG = 8;

        public const int FORMAT_IP_ADRESA = 9;
        public const int FORMAT_ELNENOR_KOMPRIMOVANO_VREME = 10;
        public const int FORMAT_ELNENOR_KOMPRIMOVAN_DATUM = 11;
        public const int FORMAT_DEKADA_MINUTA_U_DANU = 12;
        public const int FORMAT_CETVRTINA_SATA_U_DANU = 13;
        public const int FORMAT_HHMM = 14;
        public const int FORMAT_BIT = 15;

        #region public members

        public int Index { get => index; set => index = value; }
        public string Name { get => name; set => name = value; }
        public int CycleNo { get => cycleNo; set => cycleNo = value; }
        public int CurrTop { get => currTop; set => currTop = value; }
        public int Tsf { get => tsf; set => tsf = value; }
        public int Ts { get => ts; set => ts = value; }
        public byte[] Dmr { get => dmr; set => dmr = value; }
        public byte IntervalByte { get => intervalByte; set => intervalByte = value; }
        public int RecordSize { get => recordSize; set => recordSize = value; }
        public int RecordsNum { get => recordsNum; set => recordsNum = value; }
        public bool Circular { get => circular; set => circular = value; }
        public bool Periodic { get => periodic; set => periodic = value; }
        public bool Split { get => split; set => split = value; }
        public int LastCycleNo { get => lastCycleNo; set => lastCycleNo = value; }
        public int LastTop { get => lastTop; set => lastTop = value; }
        public bool ParametersLoaded { get => parametersLoaded; set => parametersLoaded = value; }
        public List<DeviceTableRecord> Records { get => records; set => records = value; }
        #endregion
        #region public methods
        /// <summary>
        /// Tpt is stored as index, and ParametersLoaded keeps the result, which is false only when
        /// the header entry's value decodes to fewer than 5 bytes.
        /// </summary>
        public DeviceTable(Parametri_v2 parameters, int Tpt)
        {
            parametersLoaded = loadCurrParams(parameters.ParamList.ToArray(), Tpt);
        }

        /// <summary>
        /// The header value is hex. Byte 0 is skipped, bytes 1-2 give recordSize and bytes 3-4 give
        /// recordsNum, each high byte first. For example, 00 00 20 08 00 gives 32-byte records and
        /// 2048 records.
        /// </summary>
        public bool loadCurrParams(Parametar_v2[] parameters, int Tpt)
        {
            index = Tpt;
            // For tables 0 to 3 the parameter list is not read at all, so Tpt need not index a
            // real entry there.
            if (!isImplicit())
            {
                Parametar_v2 currPar = parameters[Tpt];

                byte[] paramValBytes = Utils.hexStringToByteArray(currPar.ParamValue);
                if (paramValBytes == null || paramValBytes.Length < 5) return false;

                // The bytes are swapped into a buffer before BitConverter reads them, so the
                // result matches the high-byte-first order on a little-endian machine: 01 20
                // becomes 0x0120, which is 288.
                byte[] rSize = new byte[2];
                rSize[0] = paramValBytes[2];
                rSize[1] = paramValBytes[1];
                recordSize = BitConverter.ToUInt16(rSize, 0);

                byte[] rNum = new byte[2];
                rNum[0] = paramValBytes[4];
                rNum[1] = paramValBytes[3];
                recordsNum = BitConverter.ToUInt16(rNum, 0);

                //PRIMARY PARAMETERS
                //cycleNo
                Parametar_v2 intPar = findTPar(parameters, "CycleNo");
                // If parsing fails, TryParse writes 0 into the field, so a malformed CycleNo or
                // Top resets the value to 0 rather than keeping the old one.
                if (intPar != null) int.TryParse(intPar.ParamValue, out cycleNo);

                //currTop
                intPar = findTPar(parameters, "Top");
                if (intPar != null) int.TryParse(intPar.ParamValue, out currTop);



                // The 0xFF default applies whenever the DMR entry is missing or is not of type
                // Uchar, so periodic decoding always has a mask of at least one byte.
                dmr = new byte[1];
                dmr[0] = 0xFF;
                intPar = findTPar(parameters, "DMR");
                if (intPar != null)
                {
                    if (intPar.Type == "Uchar")
                    {
                        int dmrInt = 0;
                        int.TryParse(intPar.ParamValue, out dmrInt);

                        dmr = new byte[1];
                        // The DMR value is decimal text; Convert.ToByte throws for a value above
                        // 255 or below 0, and this method does not catch it.
                        dmr[0] = Convert.ToByte(dmrInt);
                    }
                }

                intPar = findTPar(parameters, "TSF");
                if (intPar != null)
                {
                    // The presence of a TSF entry alone makes the table periodic, even when its
                    // value is too short to supply the interval and format.
                    periodic = true;
                    byte[] tsfByte = Utils.hexStringToByteArray(intPar.ParamValue);
                    // With fewer than two bytes the method still reports success, and intervalByte
                    // and tsf keep whatever values they held before.
                    if (tsfByte.Length < 2) return true;
                    intervalByte = tsfByte[0];
                    tsf = tsfByte[1];
                }
                else
                {
                    periodic = false;
                }
            }
            else //ako je implicitna tabela
            {
                // Each implicit table has 32-byte records and differs only in record count (8,
                // 2048, 2048 or 32768). getImplicitColumns describes each of them as one 32-byte
                // column.
                switch (index)
                {
                    case 0:
                        recordSize = 32;
                        recordsNum = 8;
                        periodic = false;
                        circular = false;
                        break;
                    case 1:
                        recordSize = 32;
                        recordsNum = 2048;
                        periodic = false;
                        circular = false;
                        break;
                    case 2:
                        recordSize = 32;
                        recordsNum = 2048;
                        periodic = false;
                        circular = false;
                        break;
                    case 3:
                        recordSize = 32;
                        recordsNum = 32768;
                        periodic = false;
                        circular = false;
                        break;
                }
            }

            return true;
        }

        public void loadLastParams()
        {
        }

        /// <summary>
        /// Scans forward from the entry after the header. The name is compared before the TEND
        /// check, so the scan returns null once an entry whose name contains TEND is reached, or
        /// when the list ends. With index 5 and TEND at 9, only entries 6 to 9 are searched.
        /// </summary>
        public Parametar_v2 findTPar(Parametar_v2[] parameters, String paramName)
        {
            int i = index + 1;
            while (i < parameters.Length)
            {
                Parametar_v2 param = parameters[i];
                if (param.Name == paramName) return param;
                if (param.Name.Contains("TEND")) break;
                i++;
            }

            return null;
        }

        /// <summary>
        /// Width of the timestamp that follows the mask in a block: codes above 11 (the one-byte
        /// day formats) give 1, code 11 gives 2, code 10 gives 4. Any other code, or a table that
        /// is not periodic, gives 0.
        /// </summary>
        public int getTimestampLength()
        {
            if (periodic)
            {
                if (tsf > FORMAT_ELNENOR_KOMPRIMOVAN_DATUM) return 1;
                else if (tsf == FORMAT_ELNENOR_KOMPRIMOVAN_DATUM) return 2;
                else if (tsf == FORMAT_ELNENOR_KOMPRIMOVANO_VREME) return 4;
            }

            return 0;
        }

        /// <summary>
        /// Number of whole records one mask-plus-timestamp block occupies, rounded up. With a
        /// one-byte mask and a 4-byte stamp the block is 5 bytes; 32-byte records give 1, and
        /// 3-byte records round 5 up to 6 and give 2.
        /// </summary>
        public int getTotalTimestampNumOfRecords()
        {
            if (periodic)
            {
                int tsLen = getTimestampLength();

                int TSLen = dmr.Length;
                int tsdmrLen = TSLen + tsLen;
                // recordSize must be non-zero here, or the modulo throws DivideByZeroException.
                if (tsdmrLen % recordSize != 0)
                {
                    tsdmrLen += recordSize - (tsdmrLen % recordSize);
                }

                return tsdmrLen / recordSize;
            }else return 0;
        }

        public bool isImplicit()
        {
            if (index >= 0 && index <= 3) return true;
            return false;
        }

        /// <summary>
        /// True when the cycle reached after this read, per getMaxCycleNo, is the one that follows
        /// lastCycleNo in getNextCycle's sequence.
        /// </summary>
        public bool isNextCycle()
        {
            int maxCycleNo = getMaxCycleNo();
            int nextCycle = getNextCycle(lastCycleNo);

            if (maxCycleNo == nextCycle)
            {
                return true;
            }else
                return false;
        }

        /// <summary>
        /// Cycle numbers run from 1 to 254 and then wrap back to 1, so 0 only follows 0xFF. For
        /// example 5 gives 6, 254 gives 1 and 0xFF gives 0.
        /// </summary>
        static int getNextCycle(int prev)
        {
            int nextCycle;
            if (prev == 0xFF)
            {
                nextCycle = 0;
            }
            else
            {
                nextCycle = (prev + 1) % 255;
                if (nextCycle == 0)
                    nextCycle = 1;
            }
            return nextCycle;
        }

        public int getSplitPointUpper()
        {
            return currTop;
        }

        /// <summary>
        /// Index of the first record after the current top, past the timestamp block and one
        /// further record. With currTop 10 and one block record this is 13. When the cycle has
        /// advanced and lastTop is 20, it is raised to 21, so records read in the previous cycle
        /// are skipped.
        /// </summary>
        public int getSplitPointLower()
        {
            int spLow = currTop + 1 + getTotalTimestampNumOfRecords();
            spLow++;
            if(isNextCycle()) {
                if (spLow < lastTop) spLow = lastTop + 1;
            }
            return spLow;
        }

        /// <summary>
        /// Returns false when the cycle is unchanged. When the cycle has moved by exactly one, it
        /// returns true only if the new top has passed lastTop, which means writes overran records
        /// not yet read. A jump of more than one cycle always returns true.
        /// </summary>
        public static bool detectDataMissing(int maxCycleNo, int maxTop, int lastCycleNo, int lastTop)
        {
            if (maxCycleNo == lastCycleNo)
            {
                //nema prekida CycleNO je isti
                return false;
            }
            else if (maxCycleNo == getNextCycle(lastCycleNo))
            {
                if (maxTop > lastTop)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The index just past the current top and its timestamp block records; it can equal or
        /// exceed recordsNum at the end of a cycle.
        /// </summary>
        private int getMaxTop()
        {
            return (currTop + 1 + getTotalTimestampNumOfRecords());
        }

        private int getMaxCycleNo()
        {
            int maxtop = getMaxTop();
            int maxCycleNo = cycleNo;
            // When the top reaches recordsNum the cycle is counted one higher by plain increment,
            // not through getNextCycle. With currTop 2046, one block record and 2048 records,
            // maxtop is 2048, so the result is cycleNo + 1.
            if (maxtop >= recordsNum)
            {
                maxtop = maxtop % recordsNum;
                maxCycleNo++;
            }

            return maxCycleNo;
        }

        /// <summary>
        /// Returns null for tables that are not circular and when cycleNo is 0xFF. The 5-byte
        /// result is a mode byte, a two-byte start index and a two-byte count, each high byte
        /// first, the same layout decode reads back from a response header.
        /// </summary>
        public byte[] generateTscp() //generiraj tscp prilikom formiranja RMT-a
        {
            if (circular)
            {
                if (cycleNo == 0xFF) return null; //precica
         
                bool csnError = false;

                // Reading starts just after the last record read. When the cycle has advanced it
                // moves up to getMaxTop, because records below that point belong to the new cycle.
                int sp = lastTop + 1;
                int maxTop = getMaxTop();
                int maxCycleNo = getMaxCycleNo();

                if (isNextCycle())
                {
                    if (maxTop > sp) sp = maxTop;
                }

                if (detectDataMissing(maxCycleNo, maxTop, lastCycleNo, lastTop))
                {
                    //detekcija greske
                }

                byte[] tscp = new byte[5];

                //generisanje tscp
                if (cycleNo == lastCycleNo) {
                    // A top lower than the last one within the same cycle cannot be read as a
                    // range, so no request is made.
                    if(currTop - lastTop < 0) csnError = true;
                    if (csnError) return null;
                    // Mode 2 asks for the records from sp to currTop inclusive. With lastTop 99
                    // and currTop 149, sp is 100 and the request is 02 00 64 00 32 (50 records).
                    // Convert.ToByte throws if a quotient exceeds 255.
                    int bytesNum = currTop - sp + 1;
                    tscp[0] = 0x2;
                    tscp[1] = Convert.ToByte(sp / 256);
                    tscp[2] = Convert.ToByte(sp % 256);
                    tscp[3] = Convert.ToByte(bytesNum / 256);
                    tscp[4] = Convert.ToByte(bytesNum % 256);
                }else{
                    // After a cycle change, mode 0 requests the whole table, and split tells
                    // decode to begin dating rows only from getSplitPointLower.
                    split = true;
                    tscp[0] = 0x0;
                    tscp[1] = 0;
                    tscp[2] = 0;
                    tscp[3] = 0;
                    tscp[4] = 0;
                }

                if (csnError) return null;
                else return tscp;
            }

            return null;
        }
        public bool loadTableParams(Parametri_v2 parameters, int Tpt)
        {
            return false;
        }
        /// <summary>
        /// The response starts with the table index and the 5-byte request header echoed back, then
        /// the records. Index and records are replaced only when decoding gets through, so on a
        /// false result the object keeps its previous state.
        /// </summary>
        public bool decode(byte[] tableBytes, Parametri_v2 parameters)
        {
            if (tableBytes.Length < 6) return false;

            int recordsNo = 0; //koliko ima zapisa u Response-u
            int firstRecord = 0; //koji je indeks prvog zapisa
            int bytePos = 0;

            //Zaglavlje
            index = tableBytes[bytePos++]; //index tabele

            // The table index taken from the response replaces index before the check, and
            // decoding continues only when loadTableParams reports true.
            if (!loadTableParams(parameters, index)) return false;

            byte[] tsc = new byte[5];
            tsc[0] = tableBytes[bytePos++];
            tsc[1] = tableBytes[bytePos++];
            tsc[2] = tableBytes[bytePos++];
            tsc[3] = tableBytes[bytePos++];
            tsc[4] = tableBytes[bytePos++];

            // Mode 0 reads recordsNum records from index 0, mode 1 reads the given count from
            // index 0, and mode 2 reads the given count from the given start. Any other mode
            // leaves the count at 0, and decode then returns false.
            if (tsc[0] == 0)
            {
                recordsNo = recordsNum;
            }
            else if (tsc[0] == 1)
            {
                recordsNo = tsc[3] * 256 + tsc[4];
            }
            else if (tsc[0] == 2)
            {
                firstRecord = tsc[1] * 256 + tsc[2];
                recordsNo = tsc[3] * 256 + tsc[4];
            }

            if (recordsNo == 0 || recordSize == 0) return false;

            List<DeviceTableRecord> returnList = new List<DeviceTableRecord>();

            // Non-periodic tables, including the implicit ones, are split into recordSize slices.
            // The loop stops early when the response holds fewer bytes than requested, so a short
            // reply gives fewer records rather than an error.
            if (!periodic)//implicitne tabele i neincrementalno indeksiranje
            {
                for (int i = 0; i < recordsNo; i++)
                {
                    if (bytePos + recordSize > tableBytes.Length) //nema vise zapisa
                    {
                        break;
                    }

                    //hex zapisa
                    byte[] hexSlice = new byte[recordSize];
                    Buffer.BlockCopy(tableBytes, bytePos, hexSlice, 0, recordSize);

                    DeviceTableRecord record = new DeviceTableRecord();
                    record.Index = firstRecord + i;
                    record.Bytes = hexSlice;

                    returnList.Add(record);
                    bytePos += recordSize;
                }
            }
            else //incremental, index
            {
                byte[] TS = dmr;
                int TSLength = (dmr.Length >= 0) ? dmr.Length : 0; //velicina dmr maske u bajtima


                DateTime? lastTimeStamp = null;

                int tsLen = getTimestampLength();

                int tsdmrLen = TSLength + tsLen;
                if (tsdmrLen % recordSize != 0) tsdmrLen += recordSize - (tsdmrLen % recordSize);
                // numRecords is the block size in records, the same value
                // getTotalTimestampNumOfRecords returns; position marks where the records began,
                // so the loop stops after recordsNo records' worth of bytes.
                int numRecords = tsdmrLen / recordSize;

                int position = bytePos;
                int currentIndexDecoded = 0;
                bool tsFound = false;
                //TIMESTAMP HANDLING
                while (bytePos < position + recordSize * recordsNo)
                {
                    if (bytePos + recordSize > tableBytes.Length)
                    {
                        break;
                    }


                    // Only the first record at or past the split point triggers this. Unless the
                    // cycle has advanced, dating restarts from the default DateTime, so the rows
                    // that follow are stamped as offsets from year 1.
                    if ((split) && (firstRecord + currentIndexDecoded) >= getSplitPointLower() && tsFound == false) //FORM - summary record to full record
                    {
                        tsFound = true;
                        if (!isNextCycle())
                        {
                            lastTimeStamp = new DateTime();
                        }
                    }

                    //TSC masking
                    byte[] currTS = new byte[TSLength];
                    bool modTSLength = true;
                    // The mask is compared only when more bytes follow it; otherwise currTS stays
                    // zeroed and the record is treated as data.
                    if (bytePos + TSLength < tableBytes.Length) Buffer.BlockCopy(tableBytes, bytePos, currTS, 0, TSLength);
                    else modTSLength = false;

                    // A block that would reach past recordsNum is not checked for the mask, so the
                    // last records of a table are always read as rows.
                    if (currentIndexDecoded + numRecords >= recordsNum) modTSLength = false;

                    bool equal = false;
                    if (modTSLength)
                    {
                        equal = true;
                        for (int i = 0; i < TS.Length; i++)
                        {
                            if (currTS[i] != TS[i])
                            {
                                equal = false;
                                break;
                            }
                        }
                    }

                    // Inside a block the stamp follows the mask directly. It is parsed only when
                    // tsLen is non-zero and the stamp fits with at least one byte after it;
                    // otherwise dating stops, and the following rows get N/A until the next
                    // readable stamp.
                    if (equal) //modifiers Mask(TSC) available - using it 
                    {
                        if (tsLen > 0 && bytePos + TSLength + tsLen < tableBytes.Length)
                        {
                            byte[] TSCBytes = new byte[tsLen];
                            Buffer.BlockCopy(tableBytes, bytePos + TSLength, TSCBytes, 0, tsLen);
                            lastTimeStamp = extractTimestamp(TSCBytes, tsf);
                        }
                        else
                        {
                            lastTimeStamp = null;
                        }
                        // A block counts as numRecords records, so the indexes of later rows stay
                        // aligned with their positions in the table.
                        currentIndexDecoded += numRecords;
                        bytePos += tsdmrLen;
                    }
                    else //kada nije y svim recordima poslednjeg chunk-a opet je dmr nula
                    {
                        byte[] row = new byte[recordSize];
                        Buffer.BlockCopy(tableBytes, bytePos, row, 0, recordSize);

                        bool isZeroRow = true;
                        // Reached only when the mask was not checked. A row whose leading bytes
                        // still equal the mask is dropped, but it keeps its index slot.
                        for (int i = 0; i < dmr.Length; i++)
                        {
                            if (dmr[i] != row[i])
                            {
                                isZeroRow = false;
                                break;
                            }
                        }

                        if (isZeroRow == false)
                        {
                            DeviceTableRecord record = new DeviceTableRecord();
                            record.Index = firstRecord + currentIndexDecoded;
                            record.Bytes = row;

                            // The stamp advances before it is assigned, so the first row after a
                            // block gets the block time plus one interval. At 12:00 with
                            // intervalByte 0x4F the rows read 12:15, 12:30 and so on.
                            DateTime? calculatedTimestamp = calculateRecordTimestamp(lastTimeStamp, intervalByte);
                            if (calculatedTimestamp != null)
                            {
                                DateTime calcTimestamp = (DateTime)calculatedTimestamp;
                                // The timestamp is stored as text in the format yy/MM/dd HH:mm:ss.
                                record.Timestamp = calcTimestamp.ToString("yy/MM/dd HH:mm:ss");
                                lastTimeStamp = calculatedTimestamp;
                            }
                            else
                            {
                                record.Timestamp = "N/A";
                            }

                            // Rows are collected with the others and stored in Records at the end.
                            returnList.Add(record);
                        }
                        currentIndexDecoded++;
                        bytePos += recordSize;
                    }
                }
            }

            records = returnList;
            return true;
        }

        /// <summary>
        /// The top two bits of intervalByte choose the unit (11 days, 10 hours, 01 minutes, 00
        /// seconds) and the low six bits give the count from 0 to 63. For example 0x82 adds 2
        /// hours, and a null input stays null.
        /// </summary>
        public static DateTime? calculateRecordTimestamp(DateTime? lastTS, byte intervalByte)
        {
            if (lastTS == null) return null;

            int intervalVal = intervalByte & 0x3F;
            DateTime calculatedTimestamp = (DateTime)lastTS;
            if ((intervalByte & 0xC0) == 0xC0)
            {
                calculatedTimestamp = calculatedTimestamp.AddDays((double)intervalVal);
            }
            else if ((intervalByte & 0xC0) == 0x80)
            {
                calculatedTimestamp = calculatedTimestamp.AddSeconds((double)intervalVal * 60 * 60);
            }
            else if ((intervalByte & 0xC0) == 0x40)
            {
                calculatedTimestamp = calculatedTimestamp.AddSeconds((double)intervalVal * 60);
            }
            else if ((intervalByte & 0xC0) == 0x00)
            {
                calculatedTimestamp = calculatedTimestamp.AddSeconds(intervalVal);
            }

            return calculatedTimestamp;
        }

        public static DateTime? extractTimestamp(byte[] tsBytes, int tsFormat)
        {
            switch (tsFormat)
            {
                // The four bytes, high byte first, count seconds in a calendar where every month
                // has 31 days and every year 12 months. The value 2678400 (31 days) gives
                // 2000-02-01 00:00:00.
                case FORMAT_ELNENOR_KOMPRIMOVANO_VREME:
                    {
                        if (tsBytes.Length != 4) return null;
                        byte[] time = new byte[4];
                        time[3] = tsBytes[0];
                        time[2] = tsBytes[1];
                        time[1] = tsBytes[2];
                        time[0] = tsBytes[3];
                        int CS = (int)BitConverter.ToUInt32(time, 0);
                        int second = CS % 60;
                        int minute = ((CS - second) / 60) % 60;
                        int hour = (((CS - second) / 60) - minute) / 60 % 24;
                        int day = (((((CS - second) / 60) - minute) / 60) - hour) / 24 % 31 + 1;
                        int month = ((((((CS - second) / 60) - minute) / 60) - hour) / 24 - day + 1) / 31 % 12 + 1;
                        int year = (((((((CS - second) / 60) - minute) / 60) - hour) / 24 - day + 1) / 31 - month + 1) / 12;
                        // The year is offset by 2000, as in calcTimestamp. A day past the end of
                        // its month makes the DateTime constructor throw, and this method does not
                        // catch it.
                        return new DateTime(2000 + year, month, day, hour, minute, second);
                    }
                // The two bytes, high byte first, count days in the same 31-day-month calendar.
                // The value 400 is one 372-day year plus 28 days, which gives 2001-01-29.
                case FORMAT_ELNENOR_KOMPRIMOVAN_DATUM:
                    {
                        if (tsBytes.Length != 2) return null;
                        byte[] time = new byte[2];
                        time[1] = tsBytes[0];
                        time[0] = tsBytes[1];
                        int CS = BitConverter.ToUInt16(time, 0);
                        int day = (CS % 31) + 1;
                        int month = ((((CS - day + 1) / 31) % 12) + 1);
                        int year = (((CS - day + 1) / 31) - month + 1) / 12;
                        if (day == 0) day = 1;
                        if (month == 0) month = 1;
                        return new DateTime(2000 + year, month, day);
                    }
                // The byte counts ten-minute steps from midnight, six per hour, so 75 gives 12:30.
                // Any length other than 1 gives the default DateTime, not null, and a byte of 144
                // or more throws.
                case FORMAT_DEKADA_MINUTA_U_DANU:
                    {
                        if (tsBytes.Length != 1) return new DateTime();
                        int second = tsBytes[0];
                        int hour = second / 6;
                        int minute = (int)(((float)(second % 6)) * 10.0f);
                        return new DateTime(2000, 01, 01, hour, minute, 0);
                    }
                // The byte counts quarter hours from midnight, so 50 gives 12:30. A byte of 96 or
                // more asks for hour 24, and the constructor throws.
                case FORMAT_CETVRTINA_SATA_U_DANU:
                    {
                        if (tsBytes.Length != 1) return new DateTime();
                        int third = tsBytes[0];
                        int hour = third / 4;
                        int minute = (third % 4) * 15;
                        return new DateTime(2000, 01, 01, hour, minute, 0);
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        /// The column type string is hex: byte 0 is the cell type and byte 1 the count of cells,
        /// and the length is their product. For example "0104" is 4 UINT cells, which is 8 bytes,
        /// and "0020" is 32 UCHAR cells, which is 32 bytes.
        /// </summary>
        public static int getColumnLength(string columnTypeBytes) //Length
        {                                                          //lenB    =    $3+$F
            return Utils.hexStringToByteArray(columnTypeBytes)[1] * getCellTypeLength(Utils.hexStringToByteArray(columnTypeBytes)[0]); //bytes
        }                                                          //lenB    =  ${lenC}*${lenT}

        private static int getCellTypeLength(byte bType)
        {
            // Codes with no width here, such as 7, give 0, so a column of that type takes no
            // bytes.
            if (bType == FORMAT_UCHAR || bType == FORMAT_SCHAR || bType == FORMAT_STRING || bType == FORMAT_DEKADA_MINUTA_U_DANU || bType == FORMAT_CETVRTINA_SATA_U_DANU || bType == FORMAT_BIT) return 1;
            else if (bType == FORMAT_UINT || bType == FORMAT_SINT || bType == FORMAT_ELNENOR_KOMPRIMOVAN_DATUM || bType == FORMAT_HHMM) return 2;
            else if (bType == FORMAT_IP_ADRESA || bType == FORMAT_ULONG || bType == FORMAT_SLONG || bType == FORMAT_ELNENOR_KOMPRIMOVANO_VREME) return 4;
            else if (bType == FORMAT_VREME6) return 6;
            else return 0;
        }

        
        /// <summary>
        /// Turns a column's bytes into text. Strings come out whole; other types give number values
        /// joined by ';'. Multi-byte numbers are passed through Utils.reverseByteArray before
        /// BitConverter reads them.
        /// </summary>
        public static String formatCell(byte[] buff, int type, int number, string encoding = "ASCII")
        {
            string str = "";
            if (type == FORMAT_STRING)
            {

                if (encoding == "Hex")
                {
                    str = Utils.byteArrayToHexString(buff);
                }
                else
                {
                    // Zero bytes are changed to '~' and then trailing '~' bytes back to zero, so a
                    // zero inside the text shows as '~' and the padding stays. This changes the
                    // caller's array, and a genuine '~' at the end also becomes zero.
                    for (int i = 0; i < buff.Length; i++)
                    {
                        if (buff[i] == 0) buff[i] = (byte)0x7E; //prebaci nule u ~ u slucaju da sve nule -> none ili exceptions za vreme-timeout-kasnjenje
                    }

                    // The loop stops at index 1, so a zero in the first byte stays '~' even when
                    // the rest is padding.
                    for (int i = buff.Length - 1; i > 0; i--)
                    {
                        if (buff[i] == 0x7E) buff[i] = (byte)0x00;
                        else break;
                    }

                    if (encoding == "ASCII") str = Encoding.ASCII.GetString(buff);
                    else str = Encoding.GetEncoding(encoding).GetString(buff);
                }
            }
            else
            {
                for (int i = 0; i < number; i++)
                {
                    if (type == FORMAT_UCHAR)
                    {
                        byte val = buff[i];
                        str += Convert.ToUInt32(val).ToString() + ";";
                    }
                    else if (type == FORMAT_SCHAR)
                    {
                        byte val = buff[i];
                        // A byte of 128 or more is read as two's complement, so 0xFF gives -1.
                        if (val < 128) str += Convert.ToInt32(val).ToString() + ";";
                        else str += (-256 + Convert.ToInt32(val)).ToString() + ";";
                    }
                    else if (type == FORMAT_IP_ADRESA)
                    {
                        // The four bytes of each address are printed last byte first, so 04 03 02
                        // 01 reads as 1.2.3.4.
                        int byte1 = buff[i * 4 + 3];
                        int byte2 = buff[i * 4 + 2];
                        int byte3 = buff[i * 4 + 1];
                        int byte4 = buff[i * 4];

                        str += byte1.ToString() + "." + byte2.ToString() + "." + byte3.ToString() + "." + byte4.ToString() + ";";
                    }
                    else if (type == FORMAT_UINT)
                    {
                        byte[] tmp = new byte[2];
                        Buffer.BlockCopy(buff, i * 2, tmp, 0, 2);
                        str += BitConverter.ToUInt16(Utils.reverseByteArray(tmp), 0).ToString() + ";";
                    }
                    else if (type == FORMAT_SINT)
                    {
                        byte[] tmp = new byte[2];
                        Buffer.BlockCopy(buff, i * 2, tmp, 0, 2);
                        str += BitConverter.ToInt16(Utils.reverseByteArray(tmp), 0).ToString() + ";";
                    }
                    else if (type == FORMAT_ULONG)
                    {
                        byte[] tmp = new byte[4];
                        Buffer.BlockCopy(buff, i * 4, tmp, 0, 4);
                        str += BitConverter.ToUInt32(Utils.reverseByteArray(tmp), 0).ToString() + ";";
                    }
                    else if (type == FORMAT_SLONG)
                    {
                        byte[] tmp = new byte[4];
                        Buffer.BlockCopy(buff, i * 4, tmp, 0, 4);
                        str += BitConverter.ToInt32(Utils.reverseByteArray(tmp), 0).ToString() + ";";
                    }
                    else if (type == FORMAT_VREME6)
                    {
                        // Six BCD bytes, passed to DateTime as day, month, years after 2000, hour,
                        // minute and second. An impossible date is printed as the raw numbers
                        // instead of throwing.
                        int sec1 = Utils.valueFromBCD(buff[i * 6]);
                        int min1 = Utils.valueFromBCD(buff[i * 6 + 1]);
                        int day = Utils.valueFromBCD(buff[i * 6 + 2]);
                        int hour = Utils.valueFromBCD(buff[i * 6 + 3]); // 0-23
                        int min = Utils.valueFromBCD(buff[i * 6 + 4]); // 0-59
                        int sec = Utils.valueFromBCD(buff[i * 6 + 5]); // 0-59
                        try
                        {
                            DateTime tm = new DateTime(2000 + day, min1, sec1, hour, min, sec);
                            str = str + tm.ToString("dd.MM.yy HH:mm:ss");
                        }
                        catch
                        {
                            str = str + sec1.ToString() + "." + min1.ToString() + "." + day.ToString() + " " + hour.ToString() + ":" + min.ToString() + ":" + sec.ToString();
                        }
                        str += ";";
                    }
                    else if (type == FORMAT_ELNENOR_KOMPRIMOVANO_VREME)
                    {
                        // calcTimestamp swallows bad input and returns the default DateTime, so an
                        // invalid cell prints as 01.01.01 00:00:00 rather than throwing.
                        str += calcTimestamp(buff.Skip(i * 4).Take(4).ToArray(), FORMAT_ELNENOR_KOMPRIMOVANO_VREME).ToString("dd.MM.yy HH:mm:ss") + ";";
                    }
                    else if (type == FORMAT_HHMM)
                    {
                        int h = buff[i * 2];
                        int m = buff[i * 2 + 1];
                        // Two plain bytes for hour and minute; an hour above 23 or a minute above
                        // 59 throws here, with no fallback.
                        DateTime tm = new DateTime(1, 1, 1, h, m, 0);
                        str = str + tm.ToString("HH:mm") + ";";
                    }
                    else if (type == FORMAT_ELNENOR_KOMPRIMOVAN_DATUM)
                    {
                        str += calcTimestamp(buff.Skip(i * 2).Take(2).ToArray(), FORMAT_ELNENOR_KOMPRIMOVAN_DATUM).ToString("dd.MM.yy") + ";";
                    }
                    else if (type == FORMAT_DEKADA_MINUTA_U_DANU) //hh:mm
                    {
                        str += calcTimestamp(buff.Skip(i).Take(1).ToArray(), FORMAT_DEKADA_MINUTA_U_DANU).ToString("HH:mm") + ";";
                    }
                    else if (type == FORMAT_CETVRTINA_SATA_U_DANU) //hh:mm
                    {
                        str += calcTimestamp(buff.Skip(i).Take(1).ToArray(), FORMAT_CETVRTINA_SATA_U_DANU).ToString("HH:mm") + ";";
                    }
                }
                // Only the separator after the last value is trimmed; a string column never
                // reaches this branch.
                if (str.EndsWith(";") && type != FORMAT_STRING) str = str.TrimEnd(';');
            }
            return str;
        }

        /// <summary>
        /// Same decoding as extractTimestamp, with years offset by 2000. A wrong length, an
        /// unknown format or an invalid date yields the default DateTime instead of null or an
        /// exception.
        /// </summary>
        public static DateTime calcTimestamp(byte[] tsBytes, int tsFormat)
        {
            // The default DateTime is returned for a wrong length, an unknown format and any
            // exception raised while building the date.
            DateTime calculatedTimestamp = new DateTime();
            try
            {
                switch (tsFormat)
                {
                    case FORMAT_ELNENOR_KOMPRIMOVANO_VREME:
                        {
                            if (tsBytes.Length != 4) return calculatedTimestamp;
                            uint time = BitConverter.ToUInt32(Utils.reverseByteArray(tsBytes), 0);
                            int second = (int)(time % 60);
                            int minute = (int)(((time - second) / 60) % 60);
                            int hour = (int)((((time - second) / 60) - minute) / 60 % 24);
                            int day = (int)(((((time - second) / 60) - minute) / 60) - hour) / 24 % 31 + 1;
                            int month = (int)((((((time - second) / 60) - minute) / 60) - hour) / 24 - day + 1) / 31 % 12 + 1;
                            int year = (int)(((((((time - second) / 60) - minute) / 60) - hour) / 24 - day + 1) / 31 - month + 1) / 12;
                            // Unlike extractTimestamp, an invalid day such as the 31st of February
                            // does not throw out of this method; the catch below returns the
                            // default DateTime.
                            if (day == 0) day = 1;
                            if (month == 0) month = 1;
                            calculatedTimestamp = new DateTime(2000 + year, month, day, hour, minute, second);
                            break;
                        }
                    case FORMAT_ELNENOR_KOMPRIMOVAN_DATUM:
                        {
                            if (tsBytes.Length != 2) return calculatedTimestamp;
                            uint time = BitConverter.ToUInt16(Utils.reverseByteArray(tsBytes), 0);
                            int day = (int)(time % 31) + 1;
                            int month = (int)(((time - day + 1) / 31) % 12) + 1;
                            int year = (int)(((time - day + 1) / 31) - month + 1) / 12;
                            if (day == 0) day = 1;
                            if (month == 0) month = 1;
                            calculatedTimestamp = new DateTime(2000 + year, month, day);
                            break;
                        }
                    case FORMAT_DEKADA_MINUTA_U_DANU:
                        {
                            if (tsBytes.Length != 1) return calculatedTimestamp;
                            uint time = tsBytes[0];
                            uint hour = time / 6;
                            uint minute = (uint)(((float)(time % 6)) * 10.0f);
                            calculatedTimestamp = new DateTime(2000, 1, 1, (int)hour, (int)minute, 0);
                            break;
                        }
                    case FORMAT_CETVRTINA_SATA_U_DANU:
                        {
                            if (tsBytes.Length != 1) return calculatedTimestamp;
                            uint time = tsBytes[0];
                            int hour = (int)(time / 4);
                            int minute = (int)((time % 4) * 15);
                            calculatedTimestamp = new DateTime(2000, 1, 1, hour, minute, 0);
                            break;
                        }
                }
            }
            catch (Exception)
            {
                calculatedTimestamp = new DateTime();
            }
            return calculatedTimestamp;
        }

        /// <summary>
        /// Inverse of formatCell: the text of one cell becomes the bytes of one column. It returns
        /// null on null input, on empty text for a non-string type, on a value count other than
        /// number, on unparsable numbers and on unknown types.
        /// </summary>
        public static byte[] tableCellToBytes(String value, int type, int number, int len = 0, string encoding = "ASCII") //generisanje kod logike
        {
            if (value == null || (value == "" && type != FORMAT_STRING)) return null;

            List<byte> buff = new List<byte>();

            // A count of 0 or less is treated as one value.
            if (number <= 0) number = 1;
            if (type == FORMAT_STRING)
            {
                if (encoding == "Hex")
                {
                    // Hex text is padded with zeros up to len but never cut, so it may come out
                    // longer than the column.
                    buff.AddRange(Utils.hexStringToByteArray(value));
                    while (buff.Count < len) buff.Add(0x00);
                }
                else
                {
                    // Text is cut to len characters. Each '~' becomes a zero byte, and one more
                    // zero follows the last piece, matching the '~' that formatCell shows. For
                    // example "AB~C" with len 6 gives A, B, 0, C, 0, 0.
                    if (value.Length > len) value = value.Substring(0, len);
                    if (!value.Contains('~'))
                    {
                        if (value.Length > len) value = value.Substring(0, len);
                        if (encoding == "ASCII") buff.AddRange(Encoding.ASCII.GetBytes(value.ToCharArray()));
                        else buff.AddRange(Encoding.GetEncoding(encoding).GetBytes(value.ToCharArray()));
                    }
                    else
                    {
                        string[] vals = value.Split('~');
                        foreach (string val in vals)
                        {
                            if (encoding == "ASCII") buff.AddRange(Encoding.ASCII.GetBytes(val.ToCharArray()));
                            else buff.AddRange(Encoding.GetEncoding(encoding).GetBytes(val.ToCharArray()));
                            buff.Add(0x00);
                        }

                    }
                    while (buff.Count < len) buff.Add(0x00);
                    // Padding and cutting here make the result exactly len bytes for every
                    // encoding except Hex.
                    if (buff.Count > len) buff.RemoveRange(len, buff.Count - len);
                }
            }
            else
            {
                String[] vals = value.Split(';');

                if (vals.Length != number) return null;

                for (int i = 0; i < number; i++)
                {
                    if (type == FORMAT_UCHAR)
                    {
                        uint val;
                        if (!uint.TryParse(vals[i], out val)) return null;
                        // Convert.ToByte throws for values above 255, and this method does not
                        // catch that exception.
                        buff.Add(Convert.ToByte(val));
                    }
                    else if (type == FORMAT_UINT)
                    {
                        uint val;
                        if (!uint.TryParse(vals[i], out val)) return null;
                        // The bytes of the parsed value are written high byte first on a
                        // little-endian machine; values above 65535 keep only their low 16 bits.
                        buff.Add(BitConverter.GetBytes(val)[1]);
                        buff.Add(BitConverter.GetBytes(val)[0]);
                    }
                    else if (type == FORMAT_ULONG)
                    {
                        uint val;
                        if (!uint.TryParse(vals[i], out val)) return null;
                        buff.Add(BitConverter.GetBytes(val)[3]);
                        buff.Add(BitConverter.GetBytes(val)[2]);
                        buff.Add(BitConverter.GetBytes(val)[1]);
                        buff.Add(BitConverter.GetBytes(val)[0]);
                    }
                    else if (type == FORMAT_SCHAR)
                    {
                        int val;
                        if (!int.TryParse(vals[i], out val)) return null;
                        // Only the low byte of the int is kept, so -1 becomes 0xFF and 300 becomes
                        // 0x2C without an error.
                        buff.Add(BitConverter.GetBytes(val)[0]);
                    }
                    else if (type == FORMAT_SINT)
                    {
                        int val;
                        if (!int.TryParse(vals[i], out val)) return null;
                        buff.Add(BitConverter.GetBytes(val)[1]);
                        buff.Add(BitConverter.GetBytes(val)[0]);
                    }
                    else if (type == FORMAT_SLONG)
                    {
                        int val;
                        if (!int.TryParse(vals[i], out val)) return null;
                        buff.Add(BitConverter.GetBytes(val)[3]);
                        buff.Add(BitConverter.GetBytes(val)[2]);
                        buff.Add(BitConverter.GetBytes(val)[1]);
                        buff.Add(BitConverter.GetBytes(val)[0]);
                    }
                    else if (type == FORMAT_VREME6) //dd.mm.yy HH:MM:SS
                    {
                        // The expected form is "dd.MM.yy HH:mm:ss". When two spaces separate the
                        // parts, the time is taken from the third piece. The numbers become BCD
                        // bytes in the order formatCell reads them: day, month, year, hour,
                        // minute, second.
                        string[] day_second = vals[i].Split(' ');
                        string[] day = day_second[0].Split('.');
                        string[] second = null;
                        if (day_second[1] != "") second = day_second[1].Split(':');
                        else if (day_second[2] != null) second = day_second[2].Split(':');
                        List<byte> secondDay = new List<byte>(); //dan.mesec.godina sec:min:hour
                        foreach (string val2 in day)
                        {
                            secondDay.Add(Utils.decStringToBCD(val2));
                        }
                        foreach (string val2 in second)
                        {
                            secondDay.Add(Utils.decStringToBCD(val2));
                        }
                        buff.AddRange(secondDay);
                    }
                    else if (type == FORMAT_IP_ADRESA) //8 0
                    {
                        // Parts are written in the order given, and any part past the fourth is
                        // ignored. Fewer than four parts give a shorter array, with no error.
                        string[] ipStrings = vals[i].Split('.');
                        int b = 0;
                        foreach (string ip in ipStrings)
                        {
                            if (b < 4)
                            {
                                int val;
                                if (!int.TryParse(ip, out val)) return null;
                                buff.Add(Convert.ToByte(val));
                            }
                            b++;
                        }
                    }
                    else if (type == FORMAT_ELNENOR_KOMPRIMOVANO_VREME) //(yyMMdd)(Fh)(mm)(ss)
                    {
                        DateTime dateTimeVal = new DateTime();
                        if (!DateTime.TryParseExact(vals[i], "dd.MM.yy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTimeVal))
                            return null;

                        // Only the last two digits of the year are passed to
                        // Utils.generateELNENORTime.
                        buff.AddRange(Utils.generateELNENORTime(dateTimeVal.Year % 100, dateTimeVal.Month, dateTimeVal.Day, dateTimeVal.Hour, dateTimeVal.Minute, dateTimeVal.Second));
                    }
                    else if (type == FORMAT_ELNENOR_KOMPRIMOVAN_DATUM) //yyMMddFh -FF 
                    {
                        DateTime dateTimeVal = new DateTime();
                        if (!DateTime.TryParseExact(vals[i], "dd.MM.yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTimeVal))
                            return null;

                        buff.AddRange(Utils.generateELNENORDate(dateTimeVal.Year % 100, dateTimeVal.Month, dateTimeVal.Day));
                    }
                    else if (type == FORMAT_DEKADA_MINUTA_U_DANU)
                    {
                        DateTime dateTimeVal = new DateTime();
                        if (!DateTime.TryParseExact(vals[i], "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTimeVal))
                            return null;

                        // Minutes round down to the ten-minute step, so 12:35 gives 75, the same
                        // byte as 12:30.
                        int time1 = dateTimeVal.Hour * 6 + dateTimeVal.Minute / 10;
                        buff.Add(Convert.ToByte(time1));
                    }
                    else if (type == FORMAT_CETVRTINA_SATA_U_DANU)
                    {
                        DateTime dateTimeVal = new DateTime();
                        if (!DateTime.TryParseExact(vals[i], "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTimeVal))
                            return null;

                        // Minutes round down to the quarter hour, so 12:40 gives 50, the same byte
                        // as 12:30.
                        int time1 = dateTimeVal.Hour * 4 + dateTimeVal.Minute / 15;
                        buff.Add(Convert.ToByte(time1));
                    }
                    else if (type == FORMAT_HHMM) //HhMm
                    {
                        DateTime dateTimeVal = new DateTime();
                        if (!DateTime.TryParseExact(vals[i], "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTimeVal))
                            return null;

                        buff.Add(Convert.ToByte(dateTimeVal.Hour));
                        buff.Add(Convert.ToByte(dateTimeVal.Minute));
                    }
                    else
                    {
                        return null;
                    }

                }
            }

            return buff.ToArray();
        }

        /// <summary>
        /// Implicit tables have no column parameters, so each is given one "Bytes" column of 32
        /// UCHAR cells, which is 32 bytes and matches its recordSize. Any other index gives an
        /// empty list.
        /// </summary>
        public List<KeyValuePair<string, string>> getImplicitColumns()
        {
            var cols = new List<KeyValuePair<string, string>>();
            switch (index)
            {
                case 0:
                    cols.Add(new KeyValuePair<string, string>("Bytes", "0020"));
                    break;
                case 1:
                    cols.Add(new KeyValuePair<string, string>("Bytes", "0020"));
                    break;
                case 2:
                    cols.Add(new KeyValuePair<string, string>("Bytes", "0020"));
                    break;
                case 3:
                    cols.Add(new KeyValuePair<string, string>("Bytes", "0020"));
                    break;
            }
            return cols;
        }

        /// <summary>
        /// Result is indexed by row, then cell, then byte. Cells are matched to the table's columns
        /// by position, so a row with more cells than the table has columns throws. One cell that
        /// fails to convert makes the whole result null.
        /// </summary>
        public static byte[][][] convertTableValuesToBytes(string[][] values, DeviceTable table, Parametri_v2 parameters, string econding = "")
        {
            byte[][][] retVal = new byte[values.Length][][];
            List<KeyValuePair<string, string>> columns = parameters.getTableColumns(table.Index);

            for (int i = 0; i < values.Length; i++)
            {
                retVal[i] = new byte[values[i].Length][];
                for (int j = 0; j < values[i].Length; j++)
                {
                    int length = getColumnLength(columns[j].Value);
                    int type = Utils.hexStringToByteArray(columns[j].Value)[0];
                    int number = Utils.hexStringToByteArray(columns[j].Value)[1];
                    byte[] valueBytes = null;
                    if (econding == "") valueBytes = tableCellToBytes(values[i][j], type, number, length, "ASCII");
                    else valueBytes = tableCellToBytes(values[i][j], type, number, length, econding);

                    if (valueBytes == null) return null;

                    retVal[i][j] = valueBytes;

                }
            }
            return retVal;
        }

        /// <summary>
        /// Column names of a table exported to Excel: the non-empty cells of row nameRow of the
        /// first sheet, left to right.
        /// </summary>
        public static List<string> readTableColumnNamesFromFormatedExcel(string fileName, int nameRow)
        {
            List<string> names = new List<string>();
            // Reads exactly one row, nameRow, so an empty name row gives an empty list instead of
            // an error.
            foreach (string cell in readExcelRows(fileName, nameRow, 1, 1)[0])
                if (cell != "") names.Add(cell);
            return names;
        }

        /// <summary>
        /// Rows of a table exported to Excel, from row startRow of the first sheet down to the
        /// first empty row. Each row holds the cells from startColumn ("A", "B", ...) to the last
        /// filled cell of the column names row above startRow; empty cells give "".
        /// </summary>
        public static List<string[]> readTableRowsFromFormatedExcel(string fileName, int startRow, string startColumn)
        {
            int firstCol = 0;
            // Column letters are read as base 26 with A as 1, so "B" gives 2 and "AB" gives 28.
            foreach (char c in startColumn.ToUpperInvariant())
                firstCol = firstCol * 26 + (c - 'A' + 1);
            // The row above startRow gives the width of the table. When startRow is 1 there is no
            // row above, so row 1 is both the width row and the first data row.
            int headerRow = Math.Max(1, startRow - 1);
            // minRows keeps the width row and the first data row even if either is empty, so the
            // header lookup below always finds a row.
            List<string[]> sheetRows = readExcelRows(fileName, headerRow, startRow - headerRow + 1, int.MaxValue);
            string[] header = sheetRows[0];
            int lastCol = Array.FindLastIndex(header, x => x != "") + 1;

            List<string[]> rows = new List<string[]>();
            for (int r = startRow - headerRow; r < sheetRows.Count; r++)
            {
                string[] row = sheetRows[r];
                if (Array.TrueForAll(row, x => x == ""))
                    break;
                // Cells run from firstCol to the last filled header cell. With a header filled
                // from A to D and startColumn "B", each row keeps cells B to D.
                rows.Add(row.Skip(firstCol - 1).Take(Math.Max(0, lastCol - firstCol + 1)).ToArray());
            }
            return rows;
        }

        /// <summary>
        /// Reads rows of the first sheet as texts, columns A to IV (all of an .xls sheet), from
        /// fromRow on: at least minRows rows, then on until an empty row or maxRows rows.
        /// </summary>
        private static List<string[]> readExcelRows(string fileName, int fromRow, int minRows, int maxRows)
        {
            List<string[]> rows = new List<string[]>();
            Excel.Application xlApp = new Excel.Application();
            // The workbook is opened read-only, and the finally block below closes it without
            // saving and quits the Excel instance started here.
            Excel.Workbook wb = xlApp.Workbooks.Open(fileName, 0, true, 5, "", "", false, Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);
            try
            {
                Excel.Worksheet ws = (Excel.Worksheet)wb.Worksheets[1];
                for (int red = fromRow; rows.Count < maxRows; red++)
                {
                    // Value2 of the 256-cell range comes back as a two-dimensional array whose
                    // lower bounds are read here rather than assumed. Empty cells convert to "",
                    // and numbers are written with the invariant culture.
                    Array vrednosti = (Array)ws.Range["A" + red + ":IV" + red].Cells.Value2;
                    string[] row = new string[vrednosti.GetLength(1)];
                    int r = vrednosti.GetLowerBound(0), k = vrednosti.GetLowerBound(1);
                    for (int c = 0; c < row.Length; c++)
                        row[c] = Convert.ToString(vrednosti.GetValue(r, k + c), CultureInfo.InvariantCulture) ?? "";
                    // An empty row ends the read only after minRows rows are collected; before
                    // that, empty rows are kept.
                    if (rows.Count >= minRows && Array.TrueForAll(row, x => x == ""))
                        break;
                    rows.Add(row);
                }
            }
            finally
            {
                wb.Close(false, null, null);
                xlApp.Quit();
            }
            return rows;
        }

        #endregion
    }
}
