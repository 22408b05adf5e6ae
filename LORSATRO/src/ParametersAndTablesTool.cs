using System;
using System.Collections.Generic;
using System.Linq;

namespace LORSATRO
{
    /// <summary>
    /// Client of the sign's parameter and table protocol over one DMVCommunicator. Requests use the
    /// frame layout of LORSATROController's commands with code 0x000A (see generatePttCommand).
    /// A reply whose byte 9 is 0x8A is a data reply: byte 12 echoes the command and its arguments
    /// follow. A reply whose byte 9 is 0x86 is a status reply, with byte 12 equal to 0 on success.
    /// One request is in flight at a time, and each reply starts the next step of the job.
    /// </summary>
    public class ParametersAndTablesTool
    {
        public delegate void ErrorOccurred(string errorMessage);
        public delegate void TableProcessingFinished(FormatedTable processedTable);
        public delegate void TableProgressUpdated(int percent);
        public delegate void SetTableBytesResponseReceived(bool success);
        public delegate void SetParamResponseReceived(bool success);
        public delegate void ParamsProcessingFinished(Parametri_v2 processedParams, int sourceAddr);
        public delegate void TableFieldVerification(int i, int j, string value);
        public delegate void ParamVerificationFinished(Parametar_v2 param);
        public delegate void SetTextResponseReceived(bool success);
        public delegate void PttFinished();

        public event ErrorOccurred Error;
        public event TableProcessingFinished TableProcessed;
        public event TableProgressUpdated TableProgress;
        public event SetTableBytesResponseReceived TableBytesSet;
        public event SetParamResponseReceived ParameterSet;
        public event ParamsProcessingFinished ParametersProcessed;
        public event TableFieldVerification TableFieldRed;
        public event ParamVerificationFinished ParamVerified;
        public event SetTextResponseReceived TextSet;
        public event PttFinished Finished;

        // commands, byte 12 of a request
        public const byte GET_PARAMS = 1;
        public const byte SET_PARAMS = 2;
        public const byte GET_TABLE = 3;
        public const byte SET_TABLE = 4;
        public const byte SET_TEXT = 5;

        private const byte PTT_CODE = 10;
        private const byte DATA_REPLY = 0x8A;

        private DMVCommunicator communicator;
        /// <summary>
        /// Builds the transport the constructor names, on first use, when setCommunicator gave
        /// none. A communicator built here is also stopped here.
        /// </summary>
        private readonly Func<DMVCommunicator> newCommunicator;
        private bool ownCommunicator;
        private readonly int bufSize;
        /// <summary>
        /// Handles the reply to the request in flight; null while nothing is awaited.
        /// </summary>
        private volatile Action<byte[], int> onReply;

        public string Encoding { get; set; } = "ASCII";
        public bool HexView { get; set; }
        public Parametri_v2 parametriV2 { get; set; }
        /// <summary>
        /// The licence field (bytes 4-7, big-endian) of the device's first parameter reply.
        /// </summary>
        public string SerialNumber { get; private set; }

        public ParametersAndTablesTool(string host, int port, int bufSize) : this(bufSize, () => new UDP(host, port)) { }
        public ParametersAndTablesTool(int baudRate, string comPort, int bufSize) : this(bufSize, () => new SerialComm(comPort, baudRate)) { }
        public ParametersAndTablesTool(int bufSize) : this(bufSize, () => new TCP(Utils.WIFI_ADDRESS, 8080)) { }
        public ParametersAndTablesTool(ulong bluetoothAddress) : this(300, () => new BluetoothLE(bluetoothAddress)) { }

        private ParametersAndTablesTool(int bufSize, Func<DMVCommunicator> newCommunicator)
        {
            this.bufSize = bufSize;
            this.newCommunicator = newCommunicator;
        }

        public void setCommunicator(DMVCommunicator comm)
        {
            detach();
            communicator = comm;
            ownCommunicator = false;
            if (comm != null)
            {
                comm.Received += received;
                comm.ТimeoutHappened += timeoutHappened;
            }
        }

        private void detach()
        {
            if (communicator == null) return;
            communicator.Received -= received;
            communicator.ТimeoutHappened -= timeoutHappened;
        }

        /// <summary>
        /// Drops the job in flight: its reply is no longer awaited and resends stop.
        /// </summary>
        public void abort()
        {
            onReply = null;
            if (communicator != null)
                communicator.stopCommunication();
        }

        /// <summary>
        /// Detaches from the communicator. One this tool built is stopped too; a shared one given by
        /// setCommunicator is left to its owner, which reuses it for its next request.
        /// </summary>
        public void stopCommunication()
        {
            onReply = null;
            detach();
            if (communicator != null && ownCommunicator)
                communicator.stopCommunication();
            communicator = null;
        }

        #region Frames
        /// <summary>
        /// Same layout as LORSATROController's frames: software and licence bytes, the code 0x000A,
        /// the big-endian length of command plus arguments, the command, the arguments, and the low
        /// 16 bits of the sum of all preceding bytes, big-endian.
        /// </summary>
        public static byte[] generatePttCommand(byte command, byte[] args)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(LORSATROController.generateSoftwareTypeAndNumberBytes());
            frame.AddRange(LORSATROController.generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add(PTT_CODE);
            int dataLength = 1 + args.Length;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add(command);
            frame.AddRange(args);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// The arguments of a data reply to command, as counted by its length field; null for any
        /// other reply.
        /// </summary>
        private static byte[] replyArgs(byte[] data, byte command)
        {
            if (data == null || data.Length < 13 || data[9] != DATA_REPLY || data[12] != command) return null;
            int length = data[10] * 256 + data[11];
            if (length < 1 || data.Length < 12 + length) return null;
            byte[] args = new byte[length - 1];
            Buffer.BlockCopy(data, 13, args, 0, args.Length);
            return args;
        }

        private static bool isAck(byte[] data)
        {
            return data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0;
        }

        /// <summary>
        /// Bytes a request's arguments may take: the buffer less the frame and SOH overhead.
        /// </summary>
        private int maxArgs { get { return Math.Max(32, bufSize - 24); } }

        private void send(byte command, byte[] args, Action<byte[], int> next, int destAddr = -1)
        {
            try
            {
                if (communicator == null)
                {
                    setCommunicator(newCommunicator());
                    ownCommunicator = true;
                }
                if (command == SET_TABLE && Utils.WRITE_DELAY_ON)
                    communicator.setDelay(Utils.WRITE_TABLE_DELAY);
                onReply = next;
                communicator.sendRequest(generatePttCommand(command, args), destAddr);
            }
            catch (Exception e)
            {
                raiseError("Communication error: " + e.Message);
            }
        }

        private void received(byte[] data, int sourceAddr)
        {
            Action<byte[], int> handler = onReply;
            onReply = null;
            if (handler == null) return;
            try
            {
                handler(data, sourceAddr);
            }
            catch (Exception e)
            {
                raiseError("Invalid reply: " + e.Message);
            }
        }

        private void timeoutHappened()
        {
            if (onReply == null) return;
            onReply = null;
            raiseError("The device did not respond.");
        }

        private void raiseError(string message)
        {
            onReply = null;
            Error?.Invoke(message);
        }

        /// <summary>
        /// Sends the frames one after another, each after the previous one is acknowledged, and
        /// reports whether all were.
        /// </summary>
        private void sendAll(byte command, Queue<byte[]> frames, Action<bool> done)
        {
            send(command, frames.Dequeue(), (data, src) =>
            {
                if (!isAck(data) || frames.Count == 0)
                    done(isAck(data));
                else
                    sendAll(command, frames, done);
            });
        }
        #endregion

        #region Parameters
        /// <summary>
        /// GET_PARAMS: from (2 bytes) and mode (0 whole records, 1 values only). The reply holds the
        /// total count, the first and the last index it covers (2 bytes each), then the records as
        /// Parametri_v2.decode takes them, or the values as decodeAndUpdate takes them. Pages are
        /// requested until the total is reached. update reads values into parametriV2; otherwise a
        /// new list is read.
        /// </summary>
        public void requestParameters(bool update, int sourceAddr)
        {
            if (!update || parametriV2 == null || parametriV2.ParamList.Count == 0)
            {
                update = false;
                parametriV2 = new Parametri_v2();
            }
            parametriV2.Encoding = Encoding;
            requestParameterPage(update, 0, sourceAddr);
        }

        private void requestParameterPage(bool update, int from, int sourceAddr)
        {
            byte[] args = { (byte)(from / 256), (byte)(from % 256), (byte)(update ? 1 : 0) };
            send(GET_PARAMS, args, (data, src) =>
            {
                byte[] reply = replyArgs(data, GET_PARAMS);
                if (reply == null || reply.Length < 6)
                {
                    raiseError("Invalid parameters reply.");
                    return;
                }
                int total = reply[0] * 256 + reply[1];
                int first = reply[2] * 256 + reply[3];
                int last = reply[4] * 256 + reply[5];
                byte[] body = reply.Skip(6).ToArray();
                if (from == 0)
                    SerialNumber = ((uint)(data[4] << 24 | data[5] << 16 | data[6] << 8 | data[7])).ToString();
                int result;
                if (update)
                    result = parametriV2.decodeAndUpdate(body, from, first, last);
                else
                {
                    parametriV2.NumberOfParameters = total;
                    result = parametriV2.decode(body, first, HexView);
                }
                if (first != from || last < first || result != Parametri_v2.DECODE_SUCCESS)
                {
                    raiseError("Parameters could not be decoded.");
                    return;
                }
                if (last + 1 < total)
                    requestParameterPage(update, last + 1, sourceAddr);
                else if (!update && !parametriV2.isValid())
                    raiseError("Parameters could not be decoded.");
                else
                    ParametersProcessed?.Invoke(parametriV2, src);
            }, sourceAddr);
        }

        /// <summary>
        /// Sets one parameter, then reads its value back (GET_PARAMS from its index, values only)
        /// and reports it through ParamVerified.
        /// </summary>
        public void setParameter(Parametar_v2 param, string value)
        {
            setMultipleParams(new Parametar_v2[] { param }, new string[] { value }, () =>
            {
                byte[] args = { (byte)(param.Index / 256), (byte)(param.Index % 256), 1 };
                send(GET_PARAMS, args, (data, src) =>
                {
                    byte[] reply = replyArgs(data, GET_PARAMS);
                    int length = param.valueLengthInBytes();
                    if (reply == null || reply.Length < 6 + length || reply[2] * 256 + reply[3] != param.Index
                        || !param.decodeAndUpdateValue(reply.Skip(6).Take(length).ToArray()))
                    {
                        raiseError("Parameter could not be verified.");
                        return;
                    }
                    ParamVerified?.Invoke(param);
                });
            });
        }

        public void setMultipleParams(Parametar_v2[] parameters, string[] values)
        {
            setMultipleParams(parameters, values, null);
        }

        /// <summary>
        /// SET_PARAMS: a count, then for each parameter its index (2 bytes), the value length and
        /// the value as Parametar_v2.encodeValue gives it; as many as fit go in one frame. Each frame
        /// is answered with a status reply.
        /// </summary>
        private void setMultipleParams(Parametar_v2[] parameters, string[] values, Action verify)
        {
            Queue<byte[]> frames = new Queue<byte[]>();
            List<byte> args = new List<byte> { 0 };
            for (int i = 0; i < parameters.Length; i++)
            {
                byte[] value = null;
                try
                {
                    value = parameters[i].encodeValue(values[i], Encoding);
                }
                catch
                {
                }
                if (value == null || value.Length > 255)
                {
                    raiseError("Invalid value for parameter " + parameters[i].Name + ".");
                    return;
                }
                if (args.Count + 3 + value.Length > maxArgs || args[0] == 255)
                {
                    frames.Enqueue(args.ToArray());
                    args = new List<byte> { 0 };
                }
                args.Add((byte)(parameters[i].Index / 256));
                args.Add((byte)(parameters[i].Index % 256));
                args.Add((byte)value.Length);
                args.AddRange(value);
                args[0]++;
            }
            frames.Enqueue(args.ToArray());
            sendAll(SET_PARAMS, frames, success =>
            {
                ParameterSet?.Invoke(success);
                if (success && verify != null)
                    verify();
            });
        }
        #endregion

        #region Tables
        private static List<KeyValuePair<string, string>> columnsOf(DeviceTable table, Parametri_v2 parameters)
        {
            return table.isImplicit() ? table.getImplicitColumns() : parameters.getTableColumns(table.Index);
        }

        /// <summary>
        /// The table index goes out as one byte, as DeviceTable.decode reads it back.
        /// </summary>
        private bool checkTable(DeviceTable table)
        {
            if (table == null || !table.ParametersLoaded || table.RecordSize <= 0 || table.Index < 0 || table.Index > 255)
            {
                raiseError("Table parameters invalid.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits a record into its columns and renders each with DeviceTable.formatCell.
        /// </summary>
        private string[] formatRecord(byte[] record, List<KeyValuePair<string, string>> columns)
        {
            string[] cells = new string[columns.Count];
            int pos = 0;
            for (int j = 0; j < columns.Count; j++)
            {
                byte[] spec = Utils.hexStringToByteArray(columns[j].Value);
                int length = DeviceTable.getColumnLength(columns[j].Value);
                byte[] cell = new byte[length];
                Buffer.BlockCopy(record, pos, cell, 0, Math.Max(0, Math.Min(length, record.Length - pos)));
                cells[j] = DeviceTable.formatCell(cell, spec[0], spec[1], Encoding);
                pos += length;
            }
            return cells;
        }

        /// <summary>
        /// GET_TABLE: the table index and a request in DeviceTable.generateTscp's layout, mode 2
        /// (start record and record count, 2 bytes each). The reply is what DeviceTable.decode
        /// reads: the index, the 5 request bytes, then the records, each RecordSize bytes. As many
        /// records as fit the buffer are asked at a time.
        /// </summary>
        private void readRecords(DeviceTable table, int start, int count, Action<List<byte[]>> done)
        {
            List<byte[]> records = new List<byte[]>();
            int perRequest = Math.Max(1, (bufSize - 30) / table.RecordSize);
            Action readNext = null;
            readNext = () =>
            {
                int s = start + records.Count;
                int n = Math.Min(perRequest, count - records.Count);
                byte[] args = { (byte)table.Index, 2, (byte)(s / 256), (byte)(s % 256), (byte)(n / 256), (byte)(n % 256) };
                send(GET_TABLE, args, (data, src) =>
                {
                    byte[] reply = replyArgs(data, GET_TABLE);
                    if (reply == null || reply.Length < 6 || reply[0] != (byte)table.Index || reply[2] * 256 + reply[3] != s)
                    {
                        raiseError("Invalid table reply.");
                        return;
                    }
                    int got = Math.Min(Math.Min(reply[4] * 256 + reply[5], n), (reply.Length - 6) / table.RecordSize);
                    if (got <= 0)
                    {
                        raiseError("Invalid table reply.");
                        return;
                    }
                    for (int i = 0; i < got; i++)
                        records.Add(reply.Skip(6 + i * table.RecordSize).Take(table.RecordSize).ToArray());
                    TableProgress?.Invoke(records.Count * 100 / count);
                    if (records.Count < count)
                        readNext();
                    else
                        done(records);
                });
            };
            readNext();
        }

        /// <summary>
        /// Reads recNo records from startRec (cut to the table's end) and raises TableProcessed
        /// with them decoded. Row names are the table's R: names from startRec on.
        /// </summary>
        public void requestTable(DeviceTable table, Parametri_v2 parameters, int startRec, int recNo)
        {
            if (!checkTable(table)) return;
            recNo = Math.Min(recNo, table.RecordsNum - startRec);
            List<KeyValuePair<string, string>> columns = columnsOf(table, parameters);
            if (startRec < 0 || recNo <= 0 || columns == null)
            {
                raiseError("Invalid table range.");
                return;
            }
            string[] rowNames = null;
            if (!table.isImplicit())
            {
                List<string> names = parameters.getTableRows(table.Index);
                if (names != null && names.Count > 0)
                    rowNames = names.Skip(startRec).Take(recNo).ToArray();
            }
            readRecords(table, startRec, recNo, records =>
            {
                List<string[]> rows = records.Select(r => formatRecord(r, columns)).ToList();
                TableProcessed?.Invoke(new FormatedTable(columns.Select(c => c.Key).ToArray(), rowNames, rows));
            });
        }

        public void getTableField(int row, int col, DeviceTable table, Parametri_v2 parameters)
        {
            if (!checkTable(table)) return;
            List<KeyValuePair<string, string>> columns = columnsOf(table, parameters);
            if (row < 0 || row >= table.RecordsNum || columns == null || col < 0 || col >= columns.Count)
            {
                raiseError("Invalid table field.");
                return;
            }
            readRecords(table, row, 1, records => TableFieldRed?.Invoke(row, col, formatRecord(records[0], columns)[col]));
        }

        /// <summary>
        /// The byte offset in the table and the bytes of one field, from DeviceTable.tableCellToBytes;
        /// null for a field or value that does not fit the table.
        /// </summary>
        private KeyValuePair<int, byte[]>? fieldBytes(DeviceTable table, Parametri_v2 parameters, int row, int col, string value)
        {
            List<KeyValuePair<string, string>> columns = columnsOf(table, parameters);
            if (columns == null || row < 0 || row >= table.RecordsNum || col < 0 || col >= columns.Count) return null;
            int offset = row * table.RecordSize;
            for (int j = 0; j < col; j++)
                offset += DeviceTable.getColumnLength(columns[j].Value);
            byte[] spec = Utils.hexStringToByteArray(columns[col].Value);
            byte[] bytes = null;
            try
            {
                bytes = DeviceTable.tableCellToBytes(value, spec[0], spec[1], DeviceTable.getColumnLength(columns[col].Value), Encoding);
            }
            catch
            {
            }
            if (bytes == null) return null;
            return new KeyValuePair<int, byte[]>(offset, bytes);
        }

        /// <summary>
        /// SET_TABLE: the table index, a count, then for each piece its byte offset in the table
        /// (4 bytes), its length (2 bytes) and its bytes. Pieces are packed, and split, to fit the
        /// buffer; each frame is answered with a status reply.
        /// </summary>
        private void writeTable(DeviceTable table, List<KeyValuePair<int, byte[]>> pieces, Action<bool> done)
        {
            Queue<byte[]> frames = new Queue<byte[]>();
            List<byte> args = new List<byte> { (byte)table.Index, 0 };
            int chunk = maxArgs - 8;
            foreach (KeyValuePair<int, byte[]> piece in pieces)
            {
                for (int o = 0; o < piece.Value.Length; o += chunk)
                {
                    byte[] part = piece.Value.Skip(o).Take(chunk).ToArray();
                    if (args.Count + 6 + part.Length > maxArgs || args[1] == 255)
                    {
                        frames.Enqueue(args.ToArray());
                        args = new List<byte> { (byte)table.Index, 0 };
                    }
                    int offset = piece.Key + o;
                    args.AddRange(new byte[] { (byte)(offset >> 24), (byte)(offset >> 16), (byte)(offset >> 8), (byte)offset, (byte)(part.Length / 256), (byte)(part.Length % 256) });
                    args.AddRange(part);
                    args[1]++;
                }
            }
            frames.Enqueue(args.ToArray());
            sendAll(SET_TABLE, frames, done);
        }

        /// <summary>
        /// Multi-frame writes end with Finished; a refused frame is an error.
        /// </summary>
        private void writeTableFinished(DeviceTable table, List<KeyValuePair<int, byte[]>> pieces)
        {
            writeTable(table, pieces, success =>
            {
                if (!success)
                {
                    raiseError("The device refused the table write.");
                    return;
                }
                Finished?.Invoke();
            });
        }

        private List<KeyValuePair<int, byte[]>> fieldsBytes(DeviceTable table, Parametri_v2 parameters, KeyValuePair<int, int>[] rowColumnPairs, string[] values)
        {
            List<KeyValuePair<int, byte[]>> pieces = new List<KeyValuePair<int, byte[]>>();
            for (int i = 0; i < values.Length; i++)
            {
                KeyValuePair<int, byte[]>? piece = fieldBytes(table, parameters, rowColumnPairs[i].Key, rowColumnPairs[i].Value, values[i]);
                if (piece == null)
                {
                    raiseError("Invalid value for table field " + rowColumnPairs[i].Key + ", " + rowColumnPairs[i].Value + ".");
                    return null;
                }
                pieces.Add(piece.Value);
            }
            return pieces;
        }

        public void setTableField(Parametri_v2 parameters, int tableIdx, string value, int row, int col)
        {
            DeviceTable table = new DeviceTable(parameters, tableIdx);
            if (!checkTable(table)) return;
            KeyValuePair<int, byte[]>? piece = fieldBytes(table, parameters, row, col, value);
            if (piece == null)
            {
                raiseError("Invalid value for table field " + row + ", " + col + ".");
                return;
            }
            writeTable(table, new List<KeyValuePair<int, byte[]>> { piece.Value }, success => TableBytesSet?.Invoke(success));
        }

        public void setTableBytes(Parametri_v2 parameters, int tableIdx, int startByte, byte[] data)
        {
            DeviceTable table = new DeviceTable(parameters, tableIdx);
            if (!checkTable(table)) return;
            writeTableFinished(table, new List<KeyValuePair<int, byte[]>> { new KeyValuePair<int, byte[]>(startByte, data) });
        }

        public void setMultipleTableFields(Parametri_v2 parameters, int tableIdx, KeyValuePair<int, int>[] rowColumnPairs, string[] values)
        {
            setTableBytesDiscontiguous(parameters, tableIdx, rowColumnPairs, values);
        }

        public void setTableBytesDiscontiguous(Parametri_v2 parameters, int tableIdx, KeyValuePair<int, int>[] rowColumnPairs, string[] values)
        {
            DeviceTable table = new DeviceTable(parameters, tableIdx);
            if (!checkTable(table)) return;
            List<KeyValuePair<int, byte[]>> pieces = fieldsBytes(table, parameters, rowColumnPairs, values);
            if (pieces != null)
                writeTableFinished(table, pieces);
        }
        #endregion

        #region Text
        /// <summary>
        /// SET_TEXT: a parameter index (2 bytes, 0xFFFF for none), a panel index, a line count,
        /// then for each line x and y (2 bytes each), alignment, font, colour, the text length and
        /// the text in Encoding. Answered with a status reply.
        /// </summary>
        private void sendText(int paramIdx, int panelIdx, object[][] lines, Action<bool> done)
        {
            List<byte> args = new List<byte> { (byte)(paramIdx >> 8), (byte)paramIdx, (byte)panelIdx, (byte)lines.Length };
            foreach (object[] line in lines)
            {
                int x = (int)line[0], y = (int)line[1];
                string text = (string)line[5] ?? "";
                byte[] textBytes = Encoding == "ASCII" || Encoding == "Hex" ? System.Text.Encoding.ASCII.GetBytes(text) : System.Text.Encoding.GetEncoding(Encoding).GetBytes(text);
                if (textBytes.Length > 255)
                {
                    raiseError("Text too long.");
                    return;
                }
                args.AddRange(new byte[] { (byte)(x >> 8), (byte)x, (byte)(y >> 8), (byte)y, (byte)(int)line[2], (byte)(int)line[3], (byte)(int)line[4], (byte)textBytes.Length });
                args.AddRange(textBytes);
            }
            sendAll(SET_TEXT, new Queue<byte[]>(new[] { args.ToArray() }), done);
        }

        /// <summary>
        /// Writes one left-aligned line into panel panelIdx and makes it the panel that the
        /// parameter at activePanelParamIdx selects.
        /// </summary>
        public void setText(int activePanelParamIdx, int panelIdx, string text, int x, int y, int font, int color)
        {
            sendText(activePanelParamIdx, panelIdx, new[] { new object[] { x, y, 0, font, color, text } }, success => TextSet?.Invoke(success));
        }

        public void setText4Lines(Parametri_v2 parameters,
            int x1, int y1, int align1, int font1, int color1, string line1,
            int x2, int y2, int align2, int font2, int color2, string line2,
            int x3, int y3, int align3, int font3, int color3, string line3,
            int x4, int y4, int align4, int font4, int color4, string line4)
        {
            object[][] lines =
            {
                new object[] { x1, y1, align1, font1, color1, line1 },
                new object[] { x2, y2, align2, font2, color2, line2 },
                new object[] { x3, y3, align3, font3, color3, line3 },
                new object[] { x4, y4, align4, font4, color4, line4 }
            };
            sendText(0xFFFF, 0, lines, success =>
            {
                if (success)
                    Finished?.Invoke();
                else
                    raiseError("The device refused the text.");
            });
        }
        #endregion
    }
}
