/*
 * Keeps the parameters of one packet in paramList, with the code that fills it and queries it.
 * decode splits a byte stream of self-describing parameters with splitParamBytes and getLen.
 * decodeParam then appends each parameter with a running Index and an inherited group.
 * decodeAndUpdate instead treats the stored list as a fixed layout and overwrites values from a
 * stream of bare values, skipping constant parameters. getTableRows and getTableColumns scan
 * forward from a table's marker parameter to the first name containing "TEND", reading row names
 * from "R:" parameters and column layouts from "C:" parameters. The other methods look parameters
 * up by name, group or position, and Clear resets the list, count and encoding between packets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LORSATRO
{
    /// <summary>
    /// Klasa koja opisuje parametre PCL komunikacionog protokola
    /// </summary>
    public class Parametri_v2
    {
        #region Konstante za Reject, Decode success i Decode Failed
        /// <summary>
        /// Return codes of decode and decodeAndUpdate. decode also returns a literal 0, the same
        /// value as REJECT_PACKAGE, when the list length does not match rangeStart.
        /// </summary>
        public const int DECODE_SUCCESS = 1;
        public const int DECODE_FAILED = -1;
        public const int REJECT_PACKAGE = 0;
        #endregion

        #region Lista dekodiranih parametara
        /// <summary>
        /// Dekodirani parametri
        /// </summary>
        private List<Parametar_v2> paramList = new List<Parametar_v2>();
        /// <summary>
        /// Parameters in decode order. decodeParam numbers them 0, 1, 2, ... in Index, so for a
        /// list filled only through decodeParam a parameter's Index equals its list position, which
        /// getTableRows and getTableColumns rely on when they recurse with an Index.
        /// </summary>
        public List<Parametar_v2> ParamList { get => paramList; set => paramList = value; }
        #endregion

        #region Broj parametara u paketu
        /// <summary>
        /// Deklarisani broj parametara
        /// </summary>
        private int numberOfParameters = 0;
        /// <summary>
        /// Declared count, not set by any decoding method here; isValid compares it with the number
        /// actually decoded, and Clear sets it back to 0.
        /// </summary>
        public int NumberOfParameters { get => numberOfParameters; set => numberOfParameters = value; }
        #endregion

        #region Enkodovanje
        /// <summary>
        /// Enkodovanje u kom se nalaze parametri
        /// ASCII ili Unicode
        /// </summary>
        private string encoding = "ASCII";
        /// <summary>
        /// Passed to every Parametar_v2.decode call made by decodeParam, so it must be set before a
        /// packet is decoded; Clear restores "ASCII".
        /// </summary>
        public string Encoding { get => encoding; set => encoding = value; }
        #endregion

        #region Konstruktor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Parametri_v2()
        {

        }
        #endregion

        #region Gettovanje parametara
        /// <summary>
        /// Vrati parametar sa zadatim imenom iz date grupe
        /// </summary>
        /// <param name="group"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public Parametar_v2 getParameter(string group, string name)
        {
            // A null list, possible only through the ParamList setter, gives null just like a
            // missing name.
            if (paramList == null)
                return null;

            Parametar_v2 param = null;
            // Linear scan where the first parameter matching both name and group wins, so later
            // duplicates are never returned.
            foreach (var p in paramList)
            {
                if (p.Name == name && p.Group == group)
                {
                    param = p;
                    break;
                }
            }
            return param;
        }
        #endregion

        #region Validacija
        /// <summary>
        /// Provera da li su svi parametri u paketu dekodirani
        /// </summary>
        /// <returns></returns>
        public bool isValid()
        {
            // True only when the decoded count equals the declared one; an empty instance with
            // both at zero also counts as valid.
            return paramList.Count == numberOfParameters;
        }
        #endregion

        #region Dekodiranje
        /// <summary>
        /// Dekodiranje niza bajtova u T/R/S parametre u tački koda
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="rangeStart">Indeks parametra od koga dekodiranje počinje(inkluzivno)</param>
        /// <returns></returns>
        public int decode(byte[] bytes, int rangeStart, bool hexView = false)
        {
            // Splitting happens before the range check, so the whole buffer is scanned even when
            // the packet is then refused.
            var splittedParams = splitParamBytes(bytes);

            // rangeStart must equal the number of parameters already held, so a packet can only
            // append where the previous one stopped; any gap or overlap returns 0 and adds
            // nothing.
            if (paramList.Count != rangeStart)
                return 0;

            // On DECODE_FAILED the parameters decoded before the failure stay in the list, and
            // decodeParam has already appended the failing one as well.
            foreach (var param in splittedParams)
            {
                if (!decodeParam(param, hexView))
                    return DECODE_FAILED;
            }

            return DECODE_SUCCESS;
        }
        /// <summary>
        /// Dekodiranje vrednosti T/R/S parametara u predefinisanoj topologiji u tački koda di
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="lastUpdateParam">Indeks od kog treba ažurirati parametre</param>
        /// <param name="rangeStart">Indeks parametra od koga dekodiranje počinje(inkluzivno)</param>
        /// <param name="rangeEnd">Indeks parametra do kog se ide u dekodiranju(inkluzivno)</param>
        /// <returns></returns>
        public int decodeAndUpdate(byte[] bytes, int lastUpdateParam, int rangeStart, int rangeEnd)
        {
            // The stored list acts as the layout: each non-constant parameter from rangeStart to
            // rangeEnd takes as many bytes as its valueLengthInBytes reports.
            var splittedParams = splitParamBytes(bytes, paramList.ToArray(), rangeStart, rangeEnd);

            // A packet whose range begins before lastUpdateParam is rejected with REJECT_PACKAGE
            // before any value is written; equal values are accepted.
            if (lastUpdateParam > rangeStart)
                return REJECT_PACKAGE;

            int index = rangeStart;

            foreach (byte[] param in splittedParams)
            {
                // index walks the list in step with the split: constant parameters got no bytes
                // there, so they are skipped here too, keeping each slice paired with the
                // parameter whose length produced it.
                if (index >= paramList.Count)
                    return DECODE_FAILED;

                while (paramList[index].Constant)
                {
                    index++;
                    // Running out of parameters while skipping constants means the bytes do not
                    // fit the layout.
                    if (index >= paramList.Count)
                        return DECODE_FAILED;
                }

                // Values updated before a failure stay updated.
                if (!paramList[index].decodeAndUpdateValue(param))
                    return DECODE_FAILED;

                index++;
            }

            return DECODE_SUCCESS;
        }
        /// <summary>
        /// Dekodiranje T/R/S parametra i vezivanje na kraj niza dekodiranih parametara
        /// </summary>
        /// <param name="data"> 
        /// Bajti iz kojih se u ovoj metodi očavava jedan parametar
        /// </param>
        public bool decodeParam(byte[] data, bool hexView = false)
        {
            // Null data fails without touching the list.
            if (data == null) return false;

            Parametar_v2 paramNew = new Parametar_v2();
            // The result is held and returned only after the parameter is appended, so a parameter
            // that failed to decode still takes the next Index.
            bool rez = paramNew.decode(data, encoding, hexView);
            // A parameter decoded with an empty group takes the previous parameter's group; the
            // first parameter keeps its empty group.
            if (paramNew.Group == "" && paramList.Count > 0)
                paramNew.Group = paramList[paramList.Count - 1].Group;

            // Index continues from the last parameter's Index rather than from Count, e.g. a last
            // Index of 7 gives 8.
            if (paramList.Count == 0)
                paramNew.Index = 0;
            else
                paramNew.Index = paramList[paramList.Count - 1].Index + 1;

            paramList.Add(paramNew);
            return rez;
        }
        #endregion

        #region Određivanje dužine parametra
        /// <summary>
        /// Value length in bytes taken from a type byte. Bit 7 is ignored, bits 4 to 6 give the
        /// type number (0 to 7) and bits 0 to 3 a count. Example: 0xA3 becomes 0x23, type 2, count
        /// 3, so 3 × 4 = 12 bytes.
        /// </summary>
        public static int getLen(byte bType)
        {
            bType &= 127;
            int nTN = (bType >> 4) & 7;
            int nDLN = bType & 15;

            if (nTN < 0 || nDLN < 0)
                return 0;

            // For the unit-based types a count of 0 means one unit, otherwise the count multiplies
            // the unit size: 1 byte per char, 2 per Unicode char, 4 per integer, 6 per MAC
            // address.
            switch (nTN)
            {
                // Char string
                case 0:
                    if (nDLN == 0 || nDLN == 1)
                        return 1;
                    else
                        return nDLN;
                // Unicode string
                case 1:
                    if (nDLN == 0 || nDLN == 1)
                        return 2;
                    else
                        return nDLN * 2;
                // Unsigned integer
                case 2:
                    if (nDLN == 0)
                        return 4;
                    else
                        return nDLN * 4;
                // Binary data
                case 3:
                    // Binary data uses the count directly, so a count of 0 gives a zero-length
                    // value.
                    return nDLN;
                // Mac address
                case 4:
                    if (nDLN == 0)
                        return 6;
                    else
                        return nDLN * 6;
                // IPv4 address
                case 5:
                    // IPv4 and IPv6 use units of 1 and 2 bytes with the same zero-means-one rule.
                    if (nDLN == 0)
                        return 1;
                    else
                        return nDLN;
                // IPv6 address
                case 6:
                    if (nDLN == 0)
                        return 2;
                    else
                        return nDLN * 2;
                // Real number
                case 7:
                    // Real numbers are 2 bytes when the count is 2 and 4 bytes for every other
                    // count.
                    if (nDLN == 0 || nDLN == 1 || nDLN == 4)
                        return 4;
                    else if (nDLN == 2)
                        return 2;
                    else
                        return 4;

            }
            return 0;
        }
        #endregion

        #region Razdvajanje T/R/S parametara u paketu u pojedinačne nizove bajtova

        /// <summary>
        /// Razdvajanje T/R/S parametara u paketu u pojedinačne nizove bajtova
        /// </summary>
        /// <param name="bytes">Svi T/R/S parametri</param>
        /// <returns>
        /// Lista nizova bajtova svakakog T/R/S parametra pojedinačno
        /// </returns>
        public static List<byte[]> splitParamBytes(byte[] bytes)
        {
            // Each parameter is laid out as a type byte, one further byte, a zero-terminated name
            // and a value of getLen(type) bytes; every slice keeps all four parts.
            int i = 0;
            List<byte[]> splittedParams = new List<byte[]>();
            while (i < bytes.Length)
            {
                int indEnd = i;
                // Fewer than three bytes left from i cannot hold a type, the second byte and a
                // terminator, so they are ignored.
                if ((indEnd + 2) >= bytes.Length)
                {
                    break;
                }
                byte type = bytes[indEnd];
                indEnd += 2;
                // After this loop indEnd points at the name's zero terminator, or at the buffer
                // end if there is none, so adding the value length lands on the last value byte.
                while (bytes[indEnd] != 0)
                {
                    indEnd++;
                    if (indEnd >= bytes.Length)
                        break;
                }
                // Example: type 0x02 (1-byte chars, count 2), one byte, 'A', 'B', 0, then two
                // value bytes. The terminator is at i+4, indEnd becomes i+6 and a 7-byte slice is
                // copied.
                indEnd += getLen(type);
                // A value running past the buffer is dropped, and since i then moves beyond the
                // end the scan stops.
                if (indEnd < bytes.Length)
                {
                    byte[] bTempParam = new byte[indEnd - i + 1];
                    Buffer.BlockCopy(bytes, i, bTempParam, 0, indEnd - i + 1);
                    splittedParams.Add(bTempParam);
                }
                i = indEnd + 1;
            }
            return splittedParams;
        }
        /// <summary>
        /// Razdvajanje vrednosti parametara bez oznaka
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="parametri"></param>
        /// <param name="rangeStart"></param>
        /// <param name="rangeEnd"></param>
        /// <returns></returns>
        public static List<byte[]> splitParamBytes(byte[] bytes, Parametar_v2[] parametri, int rangeStart, int rangeEnd)
        {
            List<byte[]> splittedParams = new List<byte[]>();
            // An empty or out-of-range range yields no slices.
            if (rangeStart > rangeEnd || rangeStart < 0 || rangeEnd >= parametri.Length)
                return splittedParams;

            int indEnd = 0;
            int index = rangeStart;

            while (indEnd < bytes.Length)
            {
                // The bytes carry no names or types, so lengths come from the parameters
                // themselves, consumed in list order from rangeStart.
                if (index > rangeEnd) return splittedParams;

                int indStart = indEnd;
                var param = parametri[index];
                // Constant parameters take no bytes in the stream and are passed over; the walk
                // ends once it passes rangeEnd.
                while (param.Constant)
                {
                    index++;
                    if (index > rangeEnd) return splittedParams;
                    param = parametri[index];
                }

                // Example: range 2 to 4, parameter 3 constant, lengths 4 and 2 for parameters 2
                // and 4. A 6-byte buffer is cut into bytes 0 to 3 and 4 to 5.
                int len = param.valueLengthInBytes();

                indEnd += len;

                // A last value that does not fit completely is dropped, and because indEnd is then
                // past the end the loop stops.
                if (indEnd <= bytes.Length)
                {
                    byte[] bTempParam = new byte[indEnd - indStart];
                    Buffer.BlockCopy(bytes, indStart, bTempParam, 0, indEnd - indStart);
                    splittedParams.Add(bTempParam);
                }

                index++;
            }
            return splittedParams;
        }
        #endregion

        #region get table columns and rows
        /// <summary>
        /// Returns row names for the table whose marker parameter sits at position tpt, scanning
        /// forward up to and including the first parameter whose name contains "TEND".
        /// </summary>
        public List<string> getTableRows(int tpt)
        {
            if (tpt < 0)
                return null;
            var ind = tpt + 1;
            while (ind < paramList.Count)
            {
                // A name like "R:Table-X" or "CR:Table-X" borrows another table's rows. The text
                // from "Table-" on must equal some parameter's full name, and rows are then read
                // from that parameter's position; an unmatched reference is ignored and scanning
                // continues.
                if (paramList[ind].Name.Contains("R:Table-") || paramList[ind].Name.Contains("CR:Table-"))
                {
                    var startIndex = paramList[ind].Name.IndexOf("Table-");
                    var originalTableName = paramList[ind].Name.Substring(startIndex);
                    var originalRowsTable = paramList.Find(x => x.Name.Equals(originalTableName));
                    if (originalRowsTable != null)
                        return getTableRows(originalRowsTable.Index);
                }
                if (paramList[ind].Name.Contains("TEND"))
                {
                    break;
                }
                ind++;
            }

            List<string> rows = new List<string>();
            ind = tpt + 1;
            while (ind < paramList.Count)
            {
                // Every name containing "R:", "CR:" names included, adds its ';'-separated parts,
                // e.g. "R:Row1;Row2" adds Row1 and Row2; the "TEND" parameter is read before the
                // loop stops.
                if (paramList[ind].Name.Contains("R:"))
                {
                    string[] tmpRows = getRowsFromParamName(paramList[ind].Name);
                    foreach (var row in tmpRows)
                        rows.Add(row);
                }

                if (paramList[ind].Name.Contains("TEND"))
                    break;
                ind++;
            }

            return rows;
        }

        /// <summary>
        /// Retrieves columns that are defined under the 'C' tag for the Table marked with the 'tpt' index
        /// 
        /// </summary>
        /// <param name="tpt">
        /// Index of the parameter that marks the Table in question
        /// 
        /// This parameter is checked if a valid index
        /// If that condition is not met method returns null
        /// </param>
        /// <returns>
        /// Columns table
        /// </returns>
        public List<KeyValuePair<string, string>> getTableColumns(int tpt)
        {
            if (tpt < 0)
                return null;
            var ind = tpt + 1;
            while (ind < paramList.Count)
            {
                // Same redirection as in getTableRows, triggered by "C:Table-" or "CR:Table-".
                if (paramList[ind].Name.Contains("C:Table-") || paramList[ind].Name.Contains("CR:Table-"))
                {
                    var startIndex = paramList[ind].Name.IndexOf("Table-");
                    var originalTableName = paramList[ind].Name.Substring(startIndex);
                    var originalRowsTable = paramList.Find(x => x.Name.Equals(originalTableName));
                    if (originalRowsTable != null)
                        return getTableColumns(originalRowsTable.Index);
                }
                if (paramList[ind].Name.Contains("TEND"))
                {
                    break;
                }
                ind++;
            }


            List<KeyValuePair<string, string>> columns = new List<KeyValuePair<string, string>>();
            // recordLength starts at the table's record size and shrinks by each emitted column's
            // length. getColumnLength derives that length from the declaring parameter's value,
            // which also becomes the column's value in the result.
            DeviceTable tmpTableRecord = new DeviceTable(this, tpt);
            int recordLength = tmpTableRecord.RecordSize;
            // bracketColumns, columnNames and columnValues survive from one "C:" parameter to the
            // next, so a '{' group opened in one name can be closed by a later parameter.
            bool bracketColumns = false;
            List<string> columnNames = new List<string>();
            List<string> columnValues = new List<string>();
            ind = tpt + 1;

            // B 86 00 08 00 01 C:F({unit;distrib};<12>) TPT @ idTpt = 10001 tpt = 64 Table id = 10002
            //B 86 00 08 00 02 C:F({unit};{distrib};<12>) TPT @ idTpt = 10001 tpt = 65 Table id = 10003
            //B 86 00 0D 00 03 C:F({unit;distrib};<12>);Part {unit;distrib} TPT @ idTpt = 10001 tpt = 66 Table id = 10004
            //B 86 00 07 00 04 C:F(<12>) TPT @ idTpt = 10001 tpt = 67 Table id = 10005
            //B 86 00 19 00 05 C:F({Col1;Col2};<12>);Part 1;Part 2 TPT @ idTpt = 10001 tpt = 68 Table id = 10006
            //B 86 00 05 00 06 C:F({col};<12>) TPT @ idTpt = 10001 tpt = 69 Table id = 10007
            //B 86 00 09 00 07 C:F({1;2;3;4};<12>) TPT @ idTpt = 10001 tpt = 70 First table from Create Table message
            //B 86 00 0D 00 08 C:F({unit;distrib};<12>);Part {unit;distrib} TPT @ idTpt = 10001 tpt = 71 Table id = 10011 Second table from Create Table message
            //B 86 00 07 00 09 C:F(<12>) TPT @ idTpt = 10001 tpt = 72 Table id = 10012
            //B 86 00 06 00 0A C:F(<8>) TPT @ idTpt = 10001 tpt = 73
            //B 86 00 07 00 0B C:F(<3>) TPT @ idTpt = 10001 tpt = 74
            //B 86 00 06 00 0C C:F(<2>) TPT @ idTpt = 10001 tpt = 75
            //B 86 00 08 00 0D C:F({col};<5>) TPT @ idTpt = 10001 tpt = 76
            //B 86 00 0F 00 0E C:F({col11;col12};<4>);{row21;row22};Part 1;Part 2 TPT @ idTpt = 10001 tpt = 77 Table id = 10015
            //B 86 00 13 00 0F C:F({col1;col2};<3>);Part 1;Part 2 TPT @ idTpt = 10001 tpt = 78 Table id = 10016
            //B 86 00 15 00 10 C:F({col1;col2};<3>);Part {unit {ef ef}} TPT @ idTpt = 10001 tpt = 79 
            //B 86 00 06 00 11 C:F(<2>) TPT @ idTpt = 10001 tpt = 80 Table id = 10018

            while (ind < paramList.Count)
            {
                var tmpParam = paramList[ind];
                var columnName = tmpParam.Name;
                if (columnName.Contains("C:"))
                {
                    // The text after the first ':' is cut into pieces: a plain name up to ';', a
                    // '{...}' group with its '<n>' count, or the whole remainder when no ';' is
                    // left or a group is not closed here.
                    var procStr = columnName.Substring(columnName.IndexOf(":") + 1);
                    List<string> splittedParams = new List<string>();
                    while (procStr.Length > 0)
                    {
                        int endIndex = procStr.IndexOf(';');
                        int nameStartBracket = procStr.IndexOf('{');
                        int nameEndBracket = procStr.IndexOf('}');
                        int rowLenStart = procStr.IndexOf('<');
                        int rowLenEnd = procStr.IndexOf('>');
                        // A group with no "<n>" count after it ends at its '}'.
                        if (rowLenEnd < 0)
                            rowLenEnd = nameEndBracket;
                        if (endIndex < 0)
                        {
                            splittedParams.Add(procStr);
                            procStr = string.Empty;
                        }
                        else if (!bracketColumns && (nameStartBracket < 0 || nameStartBracket > endIndex))
                        {
                            splittedParams.Add(procStr.Substring(0, endIndex));
                            procStr = procStr.Substring(endIndex + 1);
                        }
                        else if (!bracketColumns && nameStartBracket >= 0 && nameStartBracket < endIndex)
                        {
                            if (nameEndBracket > 0 && nameEndBracket > nameStartBracket)
                            {
                                // Text before the '{' is dropped, and the piece runs to the first
                                // '>' in the remaining text. Example: "{a;b}<3>" becomes one piece
                                // with nothing left over.
                                splittedParams.Add(procStr.Substring(nameStartBracket, rowLenEnd - nameStartBracket + 1));
                                if (nameEndBracket < procStr.Length - 1)
                                {
                                    procStr = procStr.Substring(rowLenEnd + 1).TrimStart(new char[] { ';' });
                                }
                                else
                                    procStr = string.Empty;
                            }
                            else
                            {
                                splittedParams.Add(procStr);
                                procStr = string.Empty;
                            }
                        }
                        else if (bracketColumns)
                        {
                            if (nameEndBracket >= 0)
                            {
                                // Inside an open group the piece runs from the start to the first
                                // '>', or to the '}' when there is none.
                                splittedParams.Add(procStr.Substring(0, rowLenEnd + 1));
                                if (nameEndBracket < procStr.Length - 1)
                                    procStr = procStr.Substring(rowLenEnd + 1);
                                else
                                    procStr = string.Empty;
                            }
                            else
                            {
                                splittedParams.Add(procStr);
                                procStr = string.Empty;
                            }
                        }

                    }

                    foreach (var col in splittedParams)
                    {
                        int rowLenStart = col.IndexOf('<');
                        int rowLenEnd = col.IndexOf('>');
                        int nameStartBracket = col.IndexOf('{');
                        int nameEndBracket = col.IndexOf('}');
                        // A piece with no valid "<n>", no '{' and no open group is one column
                        // named by the piece itself, e.g. "C:Temp;Speed" gives Temp and Speed.
                        if ((rowLenStart < 0 || rowLenEnd < 0 || rowLenStart >= rowLenEnd) && !bracketColumns && nameStartBracket < 0)
                        {
                            recordLength -= DeviceTable.getColumnLength(paramList[ind].ParamValue);
                            columns.Add(new KeyValuePair<string, string>(col, paramList[ind].ParamValue));
                        }
                        else
                        {
                            if (bracketColumns)
                            {
                                //vrsi se razdvajanje parametara kada intersekta arge broja redova
                                if (nameEndBracket >= 0)
                                {
                                    // The closing piece ends the group: its names before '}' join
                                    // those gathered from earlier parameters, each name keeping
                                    // the value of the parameter that declared it.
                                    bracketColumns = false;

                                    var tmpCols = col.Substring(0, nameEndBracket).Split(';');
                                    columnNames.AddRange(tmpCols);
                                    for (int i = 0; i < tmpCols.Length; i++)
                                        columnValues.Add(paramList[ind].ParamValue);

                                    int totalNames = columnNames.Count;


                                    int existMultiple = 0;

                                    // The count is per name, so "<2>" over three names means six
                                    // columns; with no '<...>' in the closing piece existMultiple
                                    // stays 0 and the group adds no columns.
                                    if (rowLenStart >= 0 && rowLenEnd >= 0 && rowLenStart < rowLenEnd)
                                    {
                                        if (rowLenEnd - rowLenStart > 1)
                                        {
                                            int.TryParse(col.Substring(rowLenStart + 1, rowLenEnd - rowLenStart - 1), out existMultiple);
                                            existMultiple = existMultiple * totalNames;
                                        }

                                        // A missing or zero count fills the rest of the record,
                                        // cycling through the collected names while each one's
                                        // length still fits in the space left.
                                        if (existMultiple <= 0)
                                        {
                                            existMultiple = 0;
                                            int cnt = 0;
                                            var tmpSpace = recordLength;
                                            while (tmpSpace > 0)
                                            {
                                                int tmpLen = DeviceTable.getColumnLength(columnValues[cnt % totalNames]);
                                                if (tmpSpace >= tmpLen)
                                                {
                                                    tmpSpace -= tmpLen;
                                                    existMultiple++;
                                                    cnt++;
                                                }
                                                else
                                                    break;
                                            }
                                        }
                                    }

                                    int k = 0;

                                    // Columns cycle through the names with a 1-based repeat
                                    // number, e.g. a, b, c with count 2 give a1, b1, c1, a2, b2,
                                    // c2. Emission stops at the first column that no longer fits
                                    // in recordLength.
                                    while (recordLength > 0 && k < existMultiple)
                                    {
                                        int tmpLen = DeviceTable.getColumnLength(columnValues[k % totalNames]);
                                        if (recordLength >= tmpLen)
                                        {
                                            recordLength -= tmpLen;
                                            columns.Add(new KeyValuePair<string, string>(columnNames[k % totalNames] + ((k / totalNames) + 1).ToString(), columnValues[k % totalNames]));
                                            k++;
                                        }
                                        else
                                            break;
                                    }

                                    // Emptied so the next group starts with no names.
                                    columnNames.Clear();
                                    columnValues.Clear();
                                }
                                else
                                {
                                    // A middle piece of an open group only adds names; columns
                                    // appear once the '}' arrives.
                                    var tmpCols = col.Split(';');
                                    columnNames.AddRange(tmpCols);
                                    for (int i = 0; i < tmpCols.Length; i++)
                                        columnValues.Add(paramList[ind].ParamValue);
                                }
                            }
                            else
                            {
                                int multiplesExist = 0;
                                if (rowLenStart >= 0 && rowLenEnd >= 0 && rowLenStart < rowLenEnd)
                                {
                                    if (rowLenEnd - rowLenStart > 1)
                                        int.TryParse(col.Substring(rowLenStart + 1, rowLenEnd - rowLenStart - 1), out multiplesExist);
                                    // An empty or zero count inside '<>' repeats the field as
                                    // often as whole fields fit in the rest of the record, e.g. 12
                                    // bytes left and a 4-byte field give 3.
                                    if (multiplesExist <= 0)
                                    {
                                        int singleFieldLength = DeviceTable.getColumnLength(paramList[ind].ParamValue);
                                        multiplesExist = recordLength / singleFieldLength;
                                        if (multiplesExist < 0)
                                            multiplesExist = 0;
                                    }
                                }

                                // splitting parts that are in {} separated with ;, EXAMPLE A:{1;2;3}, splitting into 1,A:{2;3};2,A:{3} and 3,A:{}
                                if (nameStartBracket >= 0 && nameEndBracket < 0)
                                {
                                    // An unclosed '{' switches to group mode: the names after it
                                    // are collected and no columns are emitted until a later piece
                                    // closes the group.
                                    bracketColumns = true;
                                    var colNameParts = col.Substring(nameStartBracket + 1).Split(';');
                                    columnNames.Clear();
                                    columnNames.AddRange(colNameParts);
                                    columnValues.Clear();
                                    for (int i = 0; i < colNameParts.Length; i++)
                                        columnValues.Add(paramList[ind].ParamValue);
                                }
                                else if (nameStartBracket >= 0 && nameEndBracket >= 0 && nameStartBracket < nameEndBracket)
                                {
                                    bracketColumns = false;
                                    // A group closed within the piece repeats its names count
                                    // times in turn, e.g. "{a;b}<3>" gives a1, b1, a2, b2, a3, b3;
                                    // with no '<...>' multiplesExist is 0 and nothing is added.
                                    var colNameParts = col.Substring(nameStartBracket + 1, nameEndBracket - nameStartBracket - 1).Split(';');

                                    multiplesExist = multiplesExist * colNameParts.Length;

                                    for (int i = 0; i < multiplesExist; i++)
                                    {
                                        recordLength -= DeviceTable.getColumnLength(paramList[ind].ParamValue);
                                        columns.Add(new KeyValuePair<string, string>(colNameParts[i % colNameParts.Length] + ((i / colNameParts.Length) + 1).ToString(), paramList[ind].ParamValue));
                                    }
                                }
                                else
                                {
                                    // Reached only with a valid count and no '{', so a plain name
                                    // like "Val<4>" becomes Val1 to Val4.
                                    var baseColumnName = col.Substring(0, rowLenStart);
                                    for (int r = 0; r < multiplesExist; r++)
                                    {
                                        recordLength -= DeviceTable.getColumnLength(paramList[ind].ParamValue);
                                        columns.Add(new KeyValuePair<string, string>(baseColumnName + (r + 1).ToString(), paramList[ind].ParamValue));
                                    }
                                }
                            }
                        }
                    }
                }

                // The "TEND" parameter is processed like any other before the scan stops.
                if (paramList[ind].Name.Contains("TEND"))
                    break;

                ind++;
            }

            return columns;
        }

        public static string[] getColumnsFromParamName(string paramName)
        {
            List<string> columns = new List<string>();
            return columns.ToArray();
        }

        public static string[] getRowsFromParamName(string paramName)
        {
            // With no ':' the whole name is split; a trailing ';' yields an empty last entry.
            string rowsPart = paramName.Substring(paramName.IndexOf(":") + 1);
            return rowsPart.Split(';');
        }
        #endregion

        /// <summary>
        /// Brisanje liste parametara, ocekuje se novi paket
        /// </summary>
        public void Clear()
        {
            // Resets all three fields to their initial values, the encoding included.
            paramList.Clear();
            numberOfParameters = 0;
            encoding = "ASCII";
        }

        public string VrednostParametra(string sIme)
        {
            string sVrednost = null;
            // First parameter with this exact name in any group, or null; a name repeated in
            // several groups returns only the earliest.
            Parametar_v2 p = paramList.Find(x => x.Name.Equals(sIme));
            if (p != null)
                sVrednost = p.ParamValue;

            return sVrednost;
        }

        public string GetParamValue(string sIme, string sGrupa)
        {
            string sVrednost = null;
            // Name and group must both match exactly.
            Parametar_v2 p = paramList.Find(x => x.Name.Equals(sIme) && x.Group.Equals(sGrupa));
            if (p != null)
                sVrednost = p.ParamValue;

            return sVrednost;
        }

        public string VrednostParametra(string sIme, int iStartIndex)
        {
            string sVrednost = null;
            // Index must be strictly greater than iStartIndex, so passing the Index of one
            // occurrence finds the next parameter with the same name.
            Parametar_v2 p = paramList.Find(x => x.Name.Equals(sIme) && x.Index > iStartIndex);
            if (p != null)
                sVrednost = p.ParamValue;

            return sVrednost;
        }

        public string VrednostParametra(int iRbr)
        {
            string sVrednost = null;
            // Position 0 gives null, as do positions outside the list.
            if (iRbr > 0 && iRbr < paramList.Count)
                sVrednost = paramList[iRbr].ParamValue;

            return sVrednost;
        }

        public string ImeParametra(int iRbr)
        {
            string sIme = null;
            // Same bounds as VrednostParametra(int): position 0 also gives null.
            if (iRbr > 0 && iRbr < paramList.Count)
                sIme = paramList[iRbr].Name;

            return sIme;
        }

        public int RedniBrojParametra(string sIme)
        {
            // -1 means no parameter has this name; otherwise the first match's Index is returned.
            int iRedniBroj = -1;
            Parametar_v2 p = paramList.Find(x => x.Name.Equals(sIme));
            if (p != null)
                iRedniBroj = p.Index;

            return iRedniBroj;
        }

        public int GetParamIndex(string sIme, string sGrupa)
        {
            int iRedniBroj = -1;
            Parametar_v2 p = paramList.Find(x => x.Name.Equals(sIme) && x.Group.Equals(sGrupa));
            if (p != null)
                iRedniBroj = p.Index;

            return iRedniBroj;
        }

        public int RedniBrojParametra(string sIme, int iStartIndex)
        {
            int iRedniBroj = -1;
            // Feeding the previous result back in as iStartIndex walks through repeated names
            // until -1 is returned.
            Parametar_v2 p = paramList.Find(x => x.Name.Equals(sIme) && x.Index > iStartIndex);
            if (p != null)
                iRedniBroj = p.Index;

            return iRedniBroj;
        }

    }
}
