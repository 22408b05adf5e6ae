using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Drawing;
using System.Reflection;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices.WindowsRuntime;
using AviFile;
using LORSATRO;
using System.Linq;

namespace LORSATRO
{
    /// <summary>
    /// Each instance keeps its own queue, state and connection settings, but deviceParameters,
    /// bLastFrame and bTRS are static, so every controller in the process shares them.
    /// </summary>
    public class LORSATROController
    {
        #region Fields
        /// <summary>
        /// The MODE_ values are the mode byte that generateCWMcommand sends. deviceMode holds the
        /// last one the device acknowledged, and a command states the one it needs in requiredMode.
        /// </summary>
        public const int MODE_STOP = 0;
        public const int MODE_PROTECTED = 1;
        public const int MODE_WORK = 255;

        /// <summary>
        /// The compression type picks the 1-bit or the colour path in CompressImage and in the
        /// decompressors. It is not a file type: sendImage turns RGB into file type 22 and BW into
        /// file type 5.
        /// </summary>
        public const int COMPRESSION_TYPE_BW = 0;
        public const int COMPRESSION_TYPE_RGB = 1;

        /// <summary>
        /// commMode is set once by whichever constructor runs. getNewCommunicator and
        /// nextPttCommand read it to choose UDP, SerialComm, TCP or BluetoothLE.
        /// </summary>
        public const int UDP_MODE = 0;
        public const int SERIAL_MODE = 1;
        public const int WIFI_MODE = 2;
        public const int BLUETOOTH = 3;

        // protocol command codes
        private const int ALLOC_COMMAND = 6;
        /// <summary>
        /// Command codes repeat, and byte 9 of the frame tells them apart. Frames with 8 there
        /// carry SDT 1, LOCK 3, CWM 4, RESET 5, RC 6, SN 7 and EXCNT_BRIGHTNESS 8. Frames with 11
        /// there carry LST 1, RD 2, FORMAT 3, DEL 4, DELALL 5, ALLOC 6 and WR 7.
        /// </summary>
        private const int RD_COMMAND = 2;
        private const int WR_COMMAND = 7;
        private const int CWM_COMMAND = 4;
        private const int RESET_COMMAND = 5;
        private const int SDT_COMMAND = 1;
        private const int RC_COMMAND = 6;
        private const int LOCK_COMMAND = 3;
        private const int LST_COMMAND = 1;
        private const int DEL_COMMAND = 4;
        private const int DELALL_COMMAND = 5;
        private const int FORMAT_COMMAND = 3;
        private const int SN_COMMAND = 7;
        private const int EXCNT_BRIGHTNESS_COMMAND = 8;

        // states
        private const int LOCK_STATE = 0;
        /// <summary>
        /// These are the values of the state field. The file handlers step LOCK, CHANGE_MODE,
        /// INITIAL_WORK, then SEND_FILE for writes. RESTORE_MODE and UNLOCK answer the wind-down
        /// frames, RESEND_FILE covers the cleanup after a failed chunk, and −1 means no step is
        /// pending.
        /// </summary>
        private const int CHANGE_MODE_STATE = 1;
        private const int SEND_FILE_STATE = 2;
        private const int INITIAL_WORK_STATE = 3;
        private const int RESTORE_MODE_STATE = 5;
        private const int UNLOCK_STATE = 6;
        private const int RESEND_FILE_STATE = 7;

        // queued command kinds
        private const int LIST = 1;
        /// <summary>
        /// These are the values of fscCommand that executeCurrentCommand switches on. They are
        /// local queue kinds and are never sent to the device as they are.
        /// </summary>
        private const int DELETE = 2;
        private const int DELETE_ALL = 3;
        private const int READ = 4;
        private const int WRITE = 5;
        private const int RESET = 6;
        private const int FORMAT = 7;
        private const int PTT = 8;
        private const int REMOTE_CONTROL = 9;
        private const int SET_TIME = 10;
        private const int SERIAL_NUM = 11;
        private const int BRIGHTNESS = 12;

        // parameters and tables sub commands
        private const int PTT_GET_ACT_IMG1 = 0;
        /// <summary>
        /// The first element of a PTT command's cmd array holds one of these values. nextPttCommand
        /// switches on it and reads the remaining elements in the order the queuing method packed
        /// them. The setActiveImage methods write the literals 1, 3 and 5, which equal the three
        /// SET_ACT_IMG values.
        /// </summary>
        private const int PTT_SET_ACT_IMG1 = 1;
        private const int PTT_GET_ACT_IMG2_TOP = 2;
        private const int PTT_SET_ACT_IMG2_TOP = 3;
        private const int PTT_GET_ACT_IMG2_BTTM = 4;
        private const int PTT_SET_ACT_IMG2_BTTM = 5;
        private const int PTT_GET_BRIGHTNESS_LEVEL = 6;
        private const int PTT_SET_BRIGHTNESS_LEVEL = 7;
        private const int PTT_GET_LUX_LEVEL = 8;
        private const int PTT_SET_LUX_LEVEL = 9;
        private const int PTT_READ_LED_ERRORS = 10;
        private const int PTT_SET_PARAM = 11;
        private const int PTT_GET_PARAM = 12;
        private const int PTT_SET_TABLE = 13;
        private const int PTT_SET_TEXT4LINES = 14;
        private const int PTT_SET_TEXT = 15;
        private const int PTT_GET_TEXT4LINES = 16;
        private const int PTT_GET_TABLE = 17;
        private const int PTT_SET_TABLE_BYTES = 18;
        private const int PTT_SET_MULTIPLE_TABLE_FIELDS = 19;
        private const int PTT_SET_MULTIPLE_FIELDS_DISCONTIGUOUS = 20;
        private const int PTT_SET_MULTIPLE_PARAMS = 21;
        private const int PTT_GET_TABLE_FIELD = 22;

        // remote control codes
        private const int RC_PLAY_STOP = 1;
        /// <summary>
        /// The first payload byte of a remote-control frame. generateRCcommand sends it followed by
        /// the two values each queuing method packs, for example a list index split into a high and
        /// a low byte.
        /// </summary>
        private const int RC_PAUSE = 2;
        private const int RC_PLAY_ONCE = 7;
        private const int RC_PLAY_LOOP = 13;
        private const int RC_STEP_BY_STEP = 16;
        private const int RC_RESET = 19;
        private const int RC_SKIP = 8;
        private const int RC_SET_BRIGHTNESS = 21;

        /// <summary>
        /// The embedded bitmap font, stored as hex text. renderImage parses it with
        /// Utils.hexStringToByteArray on every call, and renderTextToImage reads a width byte, a
        /// height byte, glyphs for character codes 32 to 255 and an optional two-byte code page at
        /// the end.
        /// </summary>
        private const string font = "800C000000000000000000000000020080808080808000800000000100A0A000000000000000000003005050F85050F8505000000005002078A0702828F0200000000500008808102040808800000005006090906098909068000000050080800000000000000000000100408080808080804000000002008040404040404080000000020020A8705088000000000000050000002020F820200000000005000000000000000040408000020000000000F8000000000000050000000000000000800000000100101020204040808000000004007088888888888870000000050040C0404040404040000000020070880810204080F800000005007088083008088870000000050010305090F81010100000000500F88080F0080888700000000500708880F0888888700000000500F80808102020202000000005007088887088888870000000050070888888780888700000000500000000800000008000000001000000004000000040408000020000102040804020100000000400000000F800F80000000000050000804020102040800000000400708808102020002000000005007088B8A8A8B880700000000500708888F8888888880000000500F08888F0888888F0000000050070888080808088700000000500F0888888888888F00000000500F88080F0808080F80000000500F88080F080808080000000050070888080988888700000000500888888F888888888000000050080808080808080800000000100080808080808887000000005008890A0C0A0908888000000050080808080808080F8000000050088D8A888888888880000000500888888C8A8988888000000050070888888888888700000000500F0888888F0808080000000050070888888888890680000000500F08888F090888888000000050070888070080888700000000500F8202020202020200000000500888888888888887000000005008888888850505020000000050088A8A8A8A8A8A85000000005008888502020508888000000050088888850502020200000000500F8081020408080F80000000500C0808080808080C0000000020080804040202010100000000400C0404040404040C000000002002050880000000000000000050000000000000000000000F805008040000000000000000000020000000070087888780000000500808080F0888888F0000000050000000078808080780000000500080808788888887800000005000000007088F880780000000500304040E040404040000000040000000078888888780808700500808080F088888888000000050080000080808080800000000200200000202020202020A040030080808890A0E09088000000050080808080808080600000000300000000F0A8A8A8A80000000500000000B0C8888888000000050000000070888888700000000500000000F0888888F0808080050000000078888888780808080500000000B0C8808080000000050000000078807008F00000000500404040E0404040200000000300000000888888986800000005000000008888885020000000050000000088A8A8A85000000005000000008850205088000000050000000088888888780808700500000000F8102040F800000005002040408080404020000000030080808080808080800000000100804040202040408000000003000000000050A000000000000400000060909060000000000004007880F080F080807800000005000000000000000000000000050000000000000000404080000200204040E04040408000000003000000000000000048489000050000000000000000A800000005002020F8202020202000000005002020F82020F82020000000050040A000000000000000000003009010202040408094000000065070888070080888700000000500000000204080402000000003006E98989E9898986E000000070000000000000000000000000550F8081020408080F80000000500000000000000000000000005000000000000000000000000050040800000000000000000000200804000000000000000000002004890000000000000000000050090480000000000000000000500000060F0F0600000000000040000000000000000F0000000040000000000000000F8000000050050A00000000000000000000400EA4E4A0000000000000000070050200078807008F00000000500000000804020408000000003000000006C929E906E000000070000000000000000000000000500502000F8102040F800000005508888885050202020000000050000000000000000000000000500800080808080808000000001000000087890A0C078800000050070888040F04080F8000000050000008870888870880000000500888850207020702000000005008080808000808080800000010078807088887008F00000000500A00000000000000000000003007884B4A4A4B4847800000006006010709070000000000000040000122448904824120000000700000000F808000000000000050000000000F000000000000004007C82BAAAB2AA827C0000000700F800000000000000000000050060909060000000000000000400002020F8202000F8000000050060902040F00000000000000400C0204020C0000000000000030040800000000000000000000200000000888888D8A880808005007CE8E8682828282800000006000000000080000000000000010000000000000000004020C0030040C04040400000000000000200609090906000000000000004000090482412244890000000070048C84850264A4E42000000070048C848502E42444E0000000700C4244428D62A2E2200000007000000002000202040808870054020708888F8888888000000051020708888F8888888000000057088708888F8888888000000052850708888F8888888000000055000708888F8888888000000052050708888F888888800000005007E9090FE9090909E00000007007088808080808870201060054020F88080F08080F8000000051020F88080F08080F8000000052050F88080F08080F8000000055000F88080F08080F800000005804040404040404040000000024080808080808080800000000240A04040404040404000000003A000404040404040400000000300784444E4444444780000000628508888C8A898888800000005402070888888888870000000051020708888888888700000000520507088888888887000000005285070888888888870000000055000708888888888700000000500000088502050880000000005087098A8A8A8A8C870800000054020888888888888700000000510208888888888887000000005205088888888888870000000055000888888888888700000000510A888885050202020000000050080F088888888F0800000000500E09090A09088A89000000005004020007008788878000000050010200070087888780000000500205000700878887800000005002850007008788878000000050000500070087888780000000520502000700878887800000005000000006C127E907E0000000700000000788080807820106005004020007088F8807800000005001020007088F8807800000005002050007088F8807800000005000050007088F880780000000500804000404040404000000002004080008080808080000000020040A0004040404040000000030000A0004040404040000000030068102808788888700000000500285000B0C88888880000000500402000708888887000000005001020007088888870000000050020500070888888700000000500285000708888887000000005000050007088888870000000050000002000F800200000000005000000087098A8C870800000050040200088888898680000000500102000888888986800000005002050008888889868000000050000500088888898680000000500102000888888887808087005008080F08888F08080000000050000500088888888780808700504E4";

        /// <summary>
        /// Copied from the tool's SerialNumber every time ptt_ParametersProcessed handles a
        /// parameter read; callers can also set it through SerialNumber.
        /// </summary>
        private string serialNumber;
        /// <summary>
        /// A 1024-byte receive buffer that every datagram reuses. udpListener_Received copies each
        /// datagram out of it before it arms the next receive.
        /// </summary>
        private byte[] listenerBuffer;
        private Socket listenerSock;
        /// <summary>
        /// The command that is running now. The READY_TO_SEND setter sets it when it dequeues, and
        /// the handlers read its file, cmd array, str, pomUint, time and requiredMode from it.
        /// </summary>
        private volatile ELNENORFileSystemCommand currCommand;

        /// <summary>
        /// All of these role fields point at the single comm object that getNewCommunicator
        /// returns. Each one marks the role that object plays for the current command, and
        /// stopCommunication stops and nulls them all.
        /// </summary>
        private DMVCommunicator sendFileClient;
        private DMVCommunicator readFileClient;
        private DMVCommunicator fileListClient;
        private DMVCommunicator deleteFileClient;
        private DMVCommunicator lockClient;
        private DMVCommunicator unlockClient;
        private DMVCommunicator workModeClient;
        private DMVCommunicator stopModeClient;
        private DMVCommunicator protectedModeClient;
        private DMVCommunicator formatMemoryClient;
        private DMVCommunicator resetDeviceClient;
        private DMVCommunicator setTimeClient;
        private DMVCommunicator remoteControlClient;
        private DMVCommunicator serialNumberClient;
        private DMVCommunicator brightnessClient;
        /// <summary>
        /// nextPttCommand replaces this with a new tool for every PTT command. stopCommunication
        /// detaches the handlers listed there and stops the tool.
        /// </summary>
        private ParametersAndTablesTool ptt;

        /// <summary>
        /// Only the UDP constructor sets hostname and port. They feed the UDP communicator, the
        /// tool in UDP mode and listenForEvents, which listens only when hostname parses as an IP
        /// address.
        /// </summary>
        private string hostname;
        private int port;
        private string comport;
        private int baudRate;
        /// <summary>
        /// Set only by the Bluetooth constructor, and passed to BluetoothLE and to the tool in that
        /// mode.
        /// </summary>
        private ulong bluetoothAddr;

        /// <summary>
        /// This is the same object as the queued write's file, so the currOffset progress is
        /// visible through lastWriteCommand as well, and resetting it there restarts this transfer.
        /// </summary>
        private volatile ELNENORFileDesc currSendFile;
        private volatile ELNENORFileDesc currReadFile;
        /// <summary>
        /// The file type of the list being paged. listClient_Received requests each following page
        /// with it.
        /// </summary>
        private volatile byte currListType;
        /// <summary>
        /// The complete DEL or DELALL frame, built when the command starts, so sendDELcommand can
        /// send it unchanged after any lock or mode step.
        /// </summary>
        private volatile byte[] currDeleteCommand;
        /// <summary>
        /// Fixed by the constructor to one of UDP_MODE, SERIAL_MODE, WIFI_MODE or BLUETOOTH.
        /// </summary>
        private volatile int commMode;
        /// <summary>
        /// A static buffer that CompressBWFrame copies each 1-bit frame into. CompressAnimWipe sets
        /// it to null before an animation, so the first frame is diffed against zeros and every
        /// later frame against the one before it.
        /// </summary>
        private static byte[] bLastFrame;

        /// <summary>
        /// The encoding name copied onto each new tool in nextPttCommand. A PTT_GET_TEXT4LINES
        /// command overrides it with Windows-1252 on its own tool only.
        /// </summary>
        private string ptt_encoding = "ASCII";
        private bool ptt_hexView = false;
        /// <summary>
        /// The parameter index of the dynamic panels table that the active-image methods look up.
        /// It lives in a field rather than in the command, so nextPttCommand uses whatever the most
        /// recent such call stored.
        /// </summary>
        private volatile int activeImageTablePtr = 0;
        /// <summary>
        /// The parameter index of the five-point brightness table, stored by the brightness and lux
        /// methods and read when their command runs.
        /// </summary>
        private volatile int blTablePtr = 0;
        /// <summary>
        /// The row of the brightness table (0 to 4) that the running command reads or writes. The
        /// table handlers pass it back as levelIndex in the brightness and lux events.
        /// </summary>
        private volatile int currBLlevel = 0;
        /// <summary>
        /// The value for a single setParameter. nextPttCommand reads it when the command runs, so
        /// if several setParameter calls are queued, the last value stored is the one that gets
        /// sent.
        /// </summary>
        private volatile string currParamVal = "";
        /// <summary>
        /// The backing field of READY_TO_SEND, and true when idle. Code that must mark the
        /// controller idle or busy without the setter's dequeue logic writes it directly, as abort,
        /// toWorkMode and executeCurrentCommand do.
        /// </summary>
        private volatile bool rts = true;
        /// <summary>
        /// The last mode the device acknowledged, starting as MODE_WORK. The MediaToolState methods
        /// can carry it, with deviceLocked, from one controller to another.
        /// </summary>
        private volatile int deviceMode = MODE_WORK;
        /// <summary>
        /// Set when a lock is acknowledged and cleared when an unlock is acknowledged. A command
        /// with requiresLock triggers lockDevice only while this is false.
        /// </summary>
        private volatile bool deviceLocked = false;
        /// <summary>
        /// The buffer size from the constructor: 1000 by default for UDP and 300 otherwise. It goes
        /// to the tools in UDP and serial mode, and minus FILE_FRAME_SIZE it caps each write chunk.
        /// </summary>
        private int BUFFER_SIZE = 300;
        /// <summary>
        /// A WR frame adds exactly 20 bytes around its data: 4 software, 4 licence, 2 bytes at
        /// offsets 8–9, 2 length, 1 command, 3 offset, 2 data-length and 2 checksum bytes. Data
        /// plus frame therefore fill BUFFER_SIZE.
        /// </summary>
        private int FILE_FRAME_SIZE = 20;
        /// <summary>
        /// The one communicator that every role uses, created on the first getNewCommunicator call
        /// and kept from then on.
        /// </summary>
        private DMVCommunicator comm = null;
        /// <summary>
        /// The step of the running file command; −1 means no step is pending. udp_timeout reads it
        /// to tell a silent work-mode change apart from a real timeout.
        /// </summary>
        private volatile int state = -1;
        /// <summary>
        /// Cleared only by the file handlers that switch to stop or protected mode themselves, and
        /// set again by work mode and abort. Together with deviceMode it decides whether an emptied
        /// queue leads to toWorkMode.
        /// </summary>
        private volatile bool workMode = true;
        /// <summary>
        /// True for DELETE_ALL. sendDELcommand then gives the request a one-time timeout of 3000
        /// before sending it.
        /// </summary>
        private volatile bool currDeleteAll = false;
        /// <summary>
        /// The file type of the delete in progress, recorded when the delete command starts.
        /// </summary>
        private volatile byte currDeleteType = 0;
        /// <summary>
        /// Collects entries across list pages. When the last page arrives it is handed to
        /// FileListReceived and then cleared, or consulted by the resend path.
        /// </summary>
        private List<ELNENORFileDesc> fileList = new List<ELNENORFileDesc>();

        /// <summary>
        /// Static, so every instance shares it. ptt_ParametersProcessed fills it, and the PTT paths
        /// that build a DeviceTable or index ParamList need it to be non-null.
        /// </summary>
        private static Parametri_v2 deviceParameters = null;
        /// <summary>
        /// Static. It selects the seven-colour run coding in CompressRGBFrame and the colour
        /// correction in DecompressedFrameDownloadFromDisplayRGB.
        /// </summary>
        private static bool bTRS = true;
        #endregion

        #region PARSERS for representation on GUI converting
        /// <summary>
        /// A static helper, so it always encodes with "ASCII" whatever Ptt_Encoding is set to. It
        /// returns null when the set, its list or the value is missing, or when the index is at or
        /// past the end of the list.
        /// </summary>
        public static byte[] convertParameterValueToBytes(Parametri_v2 parameters, int parameterIndex, string parameterValue)
        {
            if(parameters == null || parameterValue == null || parameters.ParamList == null || parameters.ParamList.Count <= parameterIndex)
            {
                return null;
            }
            Parametar_v2 parameter = parameters.ParamList[parameterIndex];
            return parameter.encodeValue(parameterValue, "ASCII");
        }

        /// <summary>
        /// Returns the parameter's ParamValue only when decodeAndUpdateValue reports success.
        /// Missing inputs, an index past the end, or failed decoding all give an empty string.
        /// </summary>
        public static string parseParameterBytes(Parametri_v2 parameters, int parameterIndex, byte[] parameterBytes)
        {
            if (parameters == null || parameterBytes == null || parameters.ParamList == null || parameters.ParamList.Count <= parameterIndex)
            {
                return "";
            }
            Parametar_v2 parameter = parameters.ParamList[parameterIndex];
            if (parameter.decodeAndUpdateValue(parameterBytes))
            {
                return parameter.ParamValue;
            }
            return "";
        }
        #endregion

        /// <summary>
        /// UDP mode. reset() runs first so that the resend counter starts at 0 and the sent-file
        /// index at −1.
        /// </summary>
        public LORSATROController(string hostname, int port, int buffSize = 1000)
        {
            reset();
            this.hostname = hostname;
            this.port = port;
            BUFFER_SIZE = buffSize;
            commMode = UDP_MODE;
        }
        /// <summary>
        /// Serial mode, with the same reset. The baud rate and port are handed to both SerialComm
        /// and the serial tool.
        /// </summary>
        public LORSATROController(int baudRate, string comport, int buffSize = 300)
        {
            reset();
            this.comport = comport;
            this.baudRate = baudRate;
            BUFFER_SIZE = buffSize;
            commMode = SERIAL_MODE;
        }

        /// <summary>
        /// WiFi mode. hostname stays null, so listenForEvents returns without listening, and the
        /// communicator comes from Utils.WIFI_ADDRESS.
        /// </summary>
        public LORSATROController(int buffSize = 300)
        {
            reset();
            BUFFER_SIZE = buffSize;
            commMode = WIFI_MODE;
        }

        /// <summary>
        /// Bluetooth mode. BUFFER_SIZE keeps its field default of 300, and hostname stays null as
        /// in WiFi mode.
        /// </summary>
        public LORSATROController(ulong blueToothAddres)
        {
            reset();
            bluetoothAddr = blueToothAddres;
            commMode = BLUETOOTH;
        }

        #region connetion settings
        public string SerialNumber
        {
            get { return serialNumber; }set { serialNumber = value; }
        }

        /// <summary>
        /// Resets only the file-resend bookkeeping. It runs at construction, in toWorkMode and in
        /// abort, and the mode and lock flags are left as they are.
        /// </summary>
        public void reset()
        {
            resendFileRep = 0;
            sentFileIndex = -1;
        }

        /// <summary>
        /// The encoding name the tool uses to turn parameter and table text into bytes and back.
        /// </summary>
        public string Ptt_Encoding
        {
            get { return ptt_encoding; }
            set { ptt_encoding = value; }
        }

        /// <summary>
        /// Copied onto each new tool as HexView.
        /// </summary>
        public bool Ptt_HexView
        {
            get { return ptt_hexView; }
            set { ptt_hexView = value; }
        }


        /// <summary>
        /// Public, and also the step that runs once the queue empties. It drops every pending
        /// command and sends one change-to-work-mode frame with a single repeat. rts is cleared
        /// first, so calls made in the meantime only queue.
        /// </summary>
        public void toWorkMode()
        {
            rts = false;
            commandQueue.Clear();
            reset();
            // udp_timeout looks for this state. If no reply comes, the mode change is treated as
            // done and the device is unlocked.
            state = RESTORE_MODE_STATE;
            workModeClient = getNewCommunicator();
            workModeClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            workModeClient.Received += new DMVCommunicator.BytesReceived(workModeClient_Received);
            if (workModeClient is SerialComm)
                workModeClient.ShortTimerTurnedOn = false;
            workModeClient.setOnetimeRepeat(1);
            // The reply goes to workModeClient_Received, the only Received handler attached for
            // this request.
            workModeClient.sendRequest(generateCWMcommand(MODE_WORK));
        }

        /// <summary>
        /// Success needs 0x86 at byte 9 and 0 at byte 12, the acknowledgement check most handlers
        /// here use. The lock is left in place; checkAndUnlockDevice releases it. A refusal is a
        /// DEVICE_MODE_ERROR, so error() keeps the queue and rts as they are.
        /// </summary>
        private void workModeClient_Received(byte[] data, int sourceAddr = -1)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0)
            {
                workMode = true;
                deviceMode = MODE_WORK;
                if (ModeChanged != null)
                    this.ModeChanged("WORK MODE");
                // toWorkMode cleared the queue and the flags now say work mode, so this normally
                // ends with rts true and Finished raised, unless commands were queued during the
                // mode change.
                READY_TO_SEND = true;
            }
            else
            {
                error("Work mode failed.", ErrorCode.DEVICE_MODE_ERROR);
            }
        }

        #endregion

        /// <summary>
        /// Counts commands still waiting; the running command has already been dequeued and is not
        /// included.
        /// </summary>
        public int getCommandQueueSize()
        {
            if (commandQueue != null)
                return commandQueue.Count;
            else
                return 0;
        }

        #region image manipulation

        /// <summary>
        /// Type 1 images are file type 22, colour images sent through sendRGBImage.
        /// </summary>
        public void requestImageListType1()
        {
            requestFileList(22);
        }

        /// <summary>
        /// Type 2 images are file type 5, 1-bit images sent through sendBWImage.
        /// </summary>
        public void requestImageListType2()
        {
            requestFileList(5);
        }

        /// <summary>
        /// The bitmap is disposed while it is compressed, so the caller must not use it afterwards.
        /// </summary>
        public void addNewImageType1(string name, Bitmap bitmap)
        {
            sendRGBImage(name, bitmap);
        }

        public void addNewImageType2(string name, Bitmap bitmap)
        {
            sendBWImage(name, bitmap);
        }

        /// <summary>
        /// index is the 1-based position within file type 22 and is passed on unchanged;
        /// generateDELcommand sends index − 1.
        /// </summary>
        public void deleteImageType1(int index)
        {
            requestDeleteFile(22, index);
        }
        /// <summary>
        /// Removes every file of type 22 with a single DELALL frame, after the lock and stop mode
        /// are in place.
        /// </summary>
        public void deleteAllImagesType1()
        {
            requestDeleteAllFiles(22);
        }
        public void deleteImageType2(int index)
        {
            requestDeleteFile(5, index);
        }
        public void deleteAllImagesType2()
        {
            requestDeleteAllFiles(5);
        }
        /// <summary>
        /// addr and fileSize come from a file list entry. width and height stay on the descriptor
        /// so that fileRead can decode the bytes into a Bitmap.
        /// </summary>
        public void requestImageType1(ushort addr, uint fileSize, int width, int height)
        {
            requestFile(addr, fileSize, 22, width, height);
        }
        public void requestImageType2(ushort addr, uint fileSize, int width, int height)
        {
            requestFile(addr, fileSize, 5, width, height);
        }

        /// <summary>
        /// Looks up "Table-Pending panels" in group "Dynamic panels", and a result of 0 or below is
        /// refused. When the command runs it reads row 0 of that table, and
        /// activeImage_TableProcessed parses column 3 as the index.
        /// </summary>
        public void requestActiveImageIndexType1(Parametri_v2 parameters)
        {
            int tablePtrActivePanelIndex = PTT_GET_ACT_IMG1;
            // An is-check is false for null, so this also rejects a null parameters argument.
            if (!(parameters is Parametri_v2) || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //"Table-Pending panels" is for setting index of active panel /Table-Current panels/
            int tablePtr = parameters.GetParamIndex("Table-Pending panels", "Dynamic panels");
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            // The command carries only the sub-command. The table pointer travels in
            // activeImageTablePtr and the table layout comes from deviceParameters.
            object[] commandParams = {tablePtrActivePanelIndex};
            activeImageTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            // This idiom follows every enqueue. When idle, the getter is true and setting the
            // property dequeues and starts the new command. While a command runs, the getter is
            // false and the new command waits until the running one's handler sets READY_TO_SEND.
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// The same table as type 1. PTT_GET_ACT_IMG2_TOP shares the handler that reads column 3 of
        /// row 0.
        /// </summary>
        public void requestActiveImageIndexType2Top(Parametri_v2 parameters)
        {
            int tablePtrActivePanelTopIndex = PTT_GET_ACT_IMG2_TOP;
            if (!(parameters is Parametri_v2) || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //0 "Table-Pending panels", is for seting index of active panel \Table-Current panels\
            int tablePtr = parameters.GetParamIndex("Table-Pending panels", "Dynamic panels"); 
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { tablePtrActivePanelTopIndex };
            activeImageTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }


        /// <summary>
        /// Reads the same row as the top variant, but activeImage2_TableProcessed takes the index
        /// from column 6.
        /// </summary>
        public void requestActiveImageIndexType2Bottom(Parametri_v2 parameters)
        {
            int tablePtrActivePanelBottomIndex = PTT_GET_ACT_IMG2_BTTM;
            if (!(parameters is Parametri_v2) || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //0 "Table-Pending panels", is for seting index of active panel \Table-Current panels\
            int tablePtr = parameters.GetParamIndex("Table-Pending panels", "Dynamic panels");
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { tablePtrActivePanelBottomIndex };
            activeImageTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }
        /// <summary>
        /// The literal 1 equals PTT_SET_ACT_IMG1. index is written as text into row 0, column 3;
        /// then activeImage_TableFieldSet sets the "Change!" parameter of "Dynamic panels" to "1"
        /// before raising ActiveImageSet.
        /// </summary>
        public void setActiveImageType1(Parametri_v2 parameters, int index)
        {
            int tablePtrActivePanelIndex = 1;
            if (!(parameters is Parametri_v2) || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //"Table-Pending panels" is for setting index of active panel /Table-Current panels/
            int tablePtr = parameters.GetParamIndex("Table-Pending panels", "Dynamic panels");
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { tablePtrActivePanelIndex, index };
            activeImageTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// The literal 3 equals PTT_SET_ACT_IMG2_TOP, which writes row 0, column 3 just like type
        /// 1.
        /// </summary>
        public void setActiveImageType2Top(Parametri_v2 parameters, int index)
        {
            int tablePtrActivePanelTopIndex = 3;
            if (!(parameters is Parametri_v2) || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //0 "Table-Pending panels", is for seting index of active panel \Table-Current panels\
            int tablePtr = parameters.GetParamIndex("Table-Pending panels", "Dynamic panels");
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { tablePtrActivePanelTopIndex, index };
            activeImageTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }


        /// <summary>
        /// The literal 5 equals PTT_SET_ACT_IMG2_BTTM, which writes row 0, column 6 instead of
        /// column 3.
        /// </summary>
        public void setActiveImageType2Bottom(Parametri_v2 parameters, int index)
        {
            int tablePtrActivePanelBottomIndex = 5;
            if (!(parameters is Parametri_v2) || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //0 "Table-Pending panels", is for seting index of active panel \Table-Current panels\
            int tablePtr = parameters.GetParamIndex("Table-Pending panels", "Dynamic panels");
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { tablePtrActivePanelBottomIndex, index };
            activeImageTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Draws four text lines on black at y = 1, 13, 25 and 37 plus each line's verticalOffset,
        /// a 12-pixel pitch. Centred x is (width − text width) / 2; for example, 41 pixels of text
        /// on a 128-pixel surface starts at 43. The result goes through RGB compression, with the
        /// prefix byte of a type 22 file, and decompression as type 22, and CompressImage disposes
        /// surfaceBitmap.
        /// </summary>
        public Bitmap renderImage(int width, int height, TextObj line1, TextObj line2, TextObj line3, TextObj line4)
        {
            // A non-positive size returns at once, before any font parsing or drawing.
            if (width <= 0 || height <= 0)
                return new Bitmap(0, 0);
            Bitmap surfaceBitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(surfaceBitmap))
            {
                Rectangle blackRectangle = new Rectangle(0,0, width,height);
                g.FillRectangle(Brushes.Black, blackRectangle);
            }
            // The font hex text is parsed again on every call; renderTextToImage gets the bytes
            // and reads its layout from the first two.
            byte[] font = Utils.hexStringToByteArray(LORSATROController.font);
            // Each line becomes its own bitmap, exactly as wide as its text. Empty text or
            // negative spacing gives a 1×1 transparent bitmap, which leaves the background
            // unchanged when drawn.
            Bitmap bitmap1 = renderTextToImage(line1.text, font, line1.color, line1.spacing);
            Bitmap bitmap2 = renderTextToImage(line2.text, font, line2.color, line2.spacing);
            Bitmap bitmap3 = renderTextToImage(line3.text, font, line3.color, line3.spacing);
            Bitmap bitmap4 = renderTextToImage(line4.text, font, line4.color, line4.spacing);
            Graphics graph = Graphics.FromImage(surfaceBitmap);
            // SourceOver blending lets the transparent pixels of the text bitmaps keep the black
            // fill beneath them.
            graph.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;

            // Alignments.center is 0, so a TextObj left with its default alignment is centred. Any
            // value outside the enum falls into the left-aligned default case.
            switch (line1.alignment)
            {
                case LORSATROController.Alignments.center:
                    {
                        graph.DrawImage(bitmap1, new Point((width - bitmap1.Width) / 2, 1 + line1.verticalOffset));
                        break;
                    }
                case LORSATROController.Alignments.right:
                    { 
                        // Right-aligned text ends at the right edge: 41 pixels of text on a
                        // 128-pixel surface starts at x = 87.
                        graph.DrawImage(bitmap1, new Point(width - bitmap1.Width, 1 + line1.verticalOffset));
                        break;
                    }
                case LORSATROController.Alignments.left:
                default:
                    {
                        graph.DrawImage(bitmap1, new Point(0, 1 + line1.verticalOffset));
                            break;
                    }
            }
            switch (line2.alignment)
            {
                case LORSATROController.Alignments.center:
                    {
                        graph.DrawImage(bitmap2, new Point((width - bitmap2.Width) / 2, 13 + line2.verticalOffset));
                        break;
                    }
                case LORSATROController.Alignments.right:
                    {
                        graph.DrawImage(bitmap2, new Point(width - bitmap2.Width, 13 + line2.verticalOffset));
                        break;
                    }
                case LORSATROController.Alignments.left:
                default:
                    {
                        graph.DrawImage(bitmap2, new Point(0, 13 + line2.verticalOffset));
                        break;
                    }
            }
            switch (line3.alignment)
            {
                case LORSATROController.Alignments.center:
                    {
                        graph.DrawImage(bitmap3, new Point((width - bitmap3.Width) / 2, 25 + line3.verticalOffset));
                        break;
                    }
                case LORSATROController.Alignments.right:
                    {
                        graph.DrawImage(bitmap3, new Point(width - bitmap3.Width, 25 + line3.verticalOffset));
                        break;
                    }
                case LORSATROController.Alignments.left:
                default:
                    {
                        graph.DrawImage(bitmap3, new Point(0, 25 + line3.verticalOffset));
                        break;
                    }
            }
            switch (line4.alignment)
            {
                case LORSATROController.Alignments.center:
                    {
                        graph.DrawImage(bitmap4, new Point((width - bitmap4.Width) / 2, 37 + line4.verticalOffset));
                        break;
                    }
                case LORSATROController.Alignments.right:
                    {
                        graph.DrawImage(bitmap4, new Point(width - bitmap4.Width, 37 + line4.verticalOffset));
                        break;
                    }
                case LORSATROController.Alignments.left:
                default:
                    {
                        graph.DrawImage(bitmap4, new Point(0, 37 + line4.verticalOffset));
                        break;
                    }
            }
            return DecompressImage(CompressImage(surfaceBitmap, COMPRESSION_TYPE_RGB, true), 22, width, height);
        }
        #endregion
        #region UDPEvents
        /// <summary>
        /// Raised on the socket callback for each datagram that udpListener_Received accepts as an
        /// event; replies to commands never reach it.
        /// </summary>
        public event EventReceivedFromDevice DeviceEventReceived;

        /// <summary>
        /// Listens only when hostname parses as an IP address, which is the case only in UDP mode.
        /// It binds UDP port 51815 on every local interface and starts one asynchronous receive;
        /// each callback arms the next one until stopEvents sets listenerSock to null.
        /// </summary>
        public void listenForEvents()
        {
            IPAddress addrUDP;
            if (!IPAddress.TryParse(hostname, out addrUDP))
                return;
            listenerSock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            listenerSock.Bind(new IPEndPoint(IPAddress.Any, 51815));
            listenerBuffer = new byte[1024];
            EndPoint remoteEndPoint = new IPEndPoint(addrUDP, 51815);
            listenerSock.BeginReceiveFrom(listenerBuffer, 0, listenerBuffer.Length, SocketFlags.None,
                ref remoteEndPoint, new AsyncCallback(udpListener_Received), listenerSock);
        }

        /// <summary>
        /// Closing the socket completes the pending receive with an exception, which
        /// udpListener_Received swallows. Once listenerSock is null, that callback does not re-arm.
        /// </summary>
        public void stopEvents()
        {
            try
            {
                listenerSock.Close();
            }
            catch
            {
            }
            finally
            {
                listenerSock = null;
            }
        }
        #endregion
        /// <summary>
        /// Raised by brightnessLevel_TableProcessed and luxLevel_TableProcessed with currBLlevel as
        /// the level and the parsed column value.
        /// </summary>
        public event BrighnessLevelReceived BrightnessLevelRead;
        public event LuxLevelReceived LuxLevelRead;

        /// <summary>
        /// Raised with currBLlevel and the tool's success flag once the table field write ends.
        /// </summary>
        public event SetBrightnessLevelResponseReceived BrightnessLevelSet;
        public event SetLuxLevelResponseReceived LuxLevelSet;

        #region PRESETS
        /// <summary>
        /// levelIndex (0 to 4) is the row of the five-point brightness table. brightness is written
        /// as text into column 1 of that row.
        /// </summary>
        public void setBrightnessLevel(Parametri_v2 parameters, int levelIndex, int brightness)
        {
            // An out-of-range index is reported as UNEXPECTED_ERROR, which also clears the queue
            // through error().
            if (levelIndex < 0 || levelIndex > 4)
            {
                error("Invalid level index.", ErrorCode.UNEXPECTED_ERROR);
                return;
            }
            if (parameters == null || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //5 "Table-5 point illumination/brightness table", is for setting values for brightness level
            int tablePtr = parameters.GetParamIndex("Table-5 point illumination/brightness table", "Brightness control");
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_SET_BRIGHTNESS_LEVEL, levelIndex, brightness };
            blTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }
        /// <summary>
        /// Reads one record starting at levelIndex; brightnessLevel_TableProcessed parses column 1
        /// of the returned row.
        /// </summary>
        public void requestBrightnessLevel(Parametri_v2 parameters, int levelIndex)
        {
            if (levelIndex < 0 || levelIndex > 4)
            {
                error("Invalid level index.", ErrorCode.UNEXPECTED_ERROR);
                return;
            }
            if (parameters == null || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //5 "Table-5 point illumination/brightness table", is for setting values for brightness level
            int tablePtr = parameters.GetParamIndex("Table-5 point illumination/brightness table", "Brightness control");
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_GET_BRIGHTNESS_LEVEL, levelIndex };
            blTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }
        /// <summary>
        /// The same table and row as setBrightnessLevel, but lux goes into column 0.
        /// </summary>
        public void setLuxLevel(Parametri_v2 parameters, int levelIndex, int lux)
        {
            if (levelIndex < 0 || levelIndex > 4)
            {
                error("Invalid level index.", ErrorCode.UNEXPECTED_ERROR);
                return;
            }
            if (parameters == null || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //5 "Table-5 point illumination/brightness table", is for setting values for brightness level
            int tablePtr = parameters.GetParamIndex("Table-5 point illumination/brightness table", "Brightness control");
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_SET_LUX_LEVEL, levelIndex, lux };
            blTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }
        /// <summary>
        /// Reads one record at levelIndex; luxLevel_TableProcessed parses column 0.
        /// </summary>
        public void requestLuxLevel(Parametri_v2 parameters, int levelIndex)
        {
            if (levelIndex < 0 || levelIndex > 4)
            {
                error("Invalid level index.", ErrorCode.UNEXPECTED_ERROR);
                return;
            }
            if (parameters == null || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            //5 "Table-5 point illumination/brightness table", is for setting values for brightness level
            int tablePtr = parameters.GetParamIndex("Table-5 point illumination/brightness table", "Brightness control");
            if (tablePtr <= 0)
            {
                error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_GET_LUX_LEVEL, levelIndex };
            blTablePtr = tablePtr;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }
        /// <summary>
        /// Looks for "Table-Trenutno_ocitane_LED_greske" under "LED Error Detection", then under
        /// "Error Detection". Unlike the image and brightness pointers, this one travels inside the
        /// command. All records are read, and any non-zero value makes LEDErrorsReceieved report
        /// true.
        /// </summary>
        public void checkForLedErrors(Parametri_v2 parameters)
        {
            if (parameters == null || parameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            int tablePtr = parameters.GetParamIndex("Table-Trenutno_ocitane_LED_greske", "LED Error Detection");
            if (tablePtr <= 0)
            {
                tablePtr = parameters.GetParamIndex("Table-Trenutno_ocitane_LED_greske", "Error Detection");
                if (tablePtr <= 0)
                {
                    error("Invalid tablePtr parameter.", ErrorCode.INVALID_PARAMETERS);
                    return;
                }
            }           
            object[] commandParams = { PTT_READ_LED_ERRORS, tablePtr };
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }


        #endregion

        #region MAINTAINER
        /// <summary>
        /// Raised once per format with the device's answer. It is also raised with false when the
        /// lock or the mode change inside formatMemoryClient_Received fails.
        /// </summary>
        public event FormatResponseReceived FormatCompleted;

        /// <summary>
        /// Receives "LOCKED", "UNLOCKED", "STOP MODE", "PROTECTED MODE" or "WORK MODE" as each step
        /// is acknowledged.
        /// </summary>
        public event ChangeModeResponseReceived ModeChanged;
        public event PttParamSetReceived ParameterSet;
        public event PttParamVerified ParamVerified;

        public event PttParamsProcessed ParametersProcessed;
        /// <summary>
        /// Needs the lock and protected mode; READY_TO_SEND obtains both before startMemoryFormat
        /// runs. Whatever the device replies to the FORMAT frame, the command is complete and the
        /// queue moves on.
        /// </summary>
        public void formatMemory()
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = FORMAT;
            command.requiresLock = true;
            command.requiredMode = MODE_PROTECTED;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// No lock or mode is needed. sendResetCommand attaches only a timeout handler, so the
        /// queue moves on when that timeout fires.
        /// </summary>
        public void resetDevice()
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = RESET;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }




        /// <summary>
        /// All seven values go straight to the tool's setText; Ptt_TextSet raises TextSet and
        /// advances the queue.
        /// </summary>
        public void setText(int activePanelParameterIndex, int panelIndex, string text, int xPos, int yPos, int fontIndex, int colorIndex)
        {
            object[] commandParams = { PTT_SET_TEXT, activePanelParameterIndex, panelIndex, text, xPos, yPos, fontIndex, colorIndex };
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Packs 26 values: the sub-command, the parameters, then six per line in the order x, y,
        /// alignment, font index, colour index, text. nextPttCommand unpacks them by position at
        /// 2–7, 8–13, 14–19 and 20–25, so the two lists must stay in step.
        /// </summary>
        public void setText4Lines(Parametri_v2 parameters, int xPos1, int yPos1, int aligntment1, int fontIndex1, int colorIndex1, string textLine1,
                                                    int xPos2, int yPos2, int aligntment2, int fontIndex2, int colorIndex2, string textLine2,
                                                    int xPos3, int yPos3, int aligntment3, int fontIndex3, int colorIndex3, string textLine3,
                                                    int xPos4, int yPos4, int aligntment4, int fontIndex4, int colorIndex4, string textLine4)
        {
            object[] commandParams = { PTT_SET_TEXT4LINES,
                                        parameters,
                                        xPos1, yPos1, aligntment1, fontIndex1, colorIndex1, textLine1,
                                        xPos2, yPos2, aligntment2, fontIndex2, colorIndex2, textLine2,
                                        xPos3, yPos3, aligntment3, fontIndex3, colorIndex3, textLine3,
                                        xPos4, yPos4, aligntment4, fontIndex4, colorIndex4, textLine4
                                     };
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        public event Text4LinesRead Text4LinesReceived;


        /// <summary>
        /// Reads row 0 of "Table-Current panels" in "Dynamic panels" from the parameters given
        /// here, not from deviceParameters. Ptt_TableProcessed splits its last column into four
        /// lines.
        /// </summary>
        public void readText4Lines(Parametri_v2 parameters)
        {
            object[] commandParams = { PTT_GET_TEXT4LINES, parameters };
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// A full read (update false), which creates deviceParameters the first time round.
        /// </summary>
        public void requestParametersAll()
        {
            requestParameters(false);
        }

        /// <summary>
        /// Needs no existing parameters. The reply in ptt_ParametersProcessed replaces the static
        /// deviceParameters and copies the tool's serial number. With update true, the current set
        /// is handed to the tool to be refreshed.
        /// </summary>
        internal void requestParameters(bool update = false, int destAddr = -1)
        {
            object[] commandParams = { PTT_GET_PARAM, (update ? 1 : 0) };
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// tableIndex is a parameter index into deviceParameters.ParamList, turned into a
        /// DeviceTable when the command runs. The answer arrives as TableFieldAcquired(row, column,
        /// value).
        /// </summary>
        public void requestTableField(int tableIndex, int rowIndex, int columnIndex)
        {
            if (deviceParameters == null || deviceParameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_GET_TABLE_FIELD, tableIndex, rowIndex, columnIndex };
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Reads recNo records starting at startRec. TableProgress reports percentages along the
        /// way and TableProcessed delivers the formatted table.
        /// </summary>
        public void requestTable(int tableIndex, int startRec, int recNo)
        {
            if (deviceParameters == null || deviceParameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_GET_TABLE, tableIndex, startRec, recNo };
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        //UPDATES parameters
        //      - send command
        public void updateParameters()
        {
            // A refresh needs an existing set. Without one this only reports INVALID_PARAMETERS,
            // which through error() also clears the queue.
            if (deviceParameters == null || deviceParameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
            }
            else
                requestParameters(true);
        }

        //set param for string value
        //if update flag is set we should request (GET_PARAMETERS, 1) after when all setParams are done
        public void setMultipleParameters(KeyValuePair<int, string>[] indexValueList)
        {
            if (deviceParameters == null || deviceParameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            // Each pair is boxed into an object[] so it fits the command's object array;
            // nextPttCommand casts each element back to KeyValuePair<int, string>, whose Key
            // indexes deviceParameters.ParamList. Of the parameter setters, only this one advances
            // the queue from ptt_ParameterSet on success.
            object[] commandParams = { PTT_SET_MULTIPLE_PARAMS,
                                     Array.ConvertAll(indexValueList, item => (object)item)};
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }


        //set param for string value
        public void setParameter(int index, string value)
        {
            if (deviceParameters == null || deviceParameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_SET_PARAM, index};
            // The value is held outside the command and read by nextPttCommand; the queue then
            // advances in ptt_ParameterVerified on success.
            currParamVal = value;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// startByte is the byte offset inside table tpt. The bytes are boxed for the object array,
        /// and nextPttCommand turns them back into bytes with Convert.ToByte.
        /// </summary>
        public void setTableBytes(int tpt, int startByte, byte[] data)
        {
            if (deviceParameters == null || deviceParameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_SET_TABLE_BYTES, tpt, startByte, Array.ConvertAll(data, item => (object)item) };
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Values and row/column pairs are matched by position. nextPttCommand loops over the
        /// values and reads the pair with the same index, so there must be at least as many pairs
        /// as values.
        /// </summary>
        public void setTableFieldsDisconitguous(int tpt, KeyValuePair<int, int>[] rowColumnPairs, string[] values)
        {
            if (deviceParameters == null || deviceParameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_SET_MULTIPLE_FIELDS_DISCONTIGUOUS, 
                            tpt, 
                            Array.ConvertAll(rowColumnPairs, item => (object)item),
                            Array.ConvertAll(values, item => (object)item)};
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Although this overload shares its name with the byte writer, it queues
        /// PTT_SET_MULTIPLE_TABLE_FIELDS: the same pairs and values as the discontiguous call,
        /// passed to the tool's setMultipleTableFields.
        /// </summary>
        public void setTableBytes(int tpt, KeyValuePair<int, int>[] rowColumnPairs, string[] values)
        {
            if (deviceParameters == null || deviceParameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_SET_MULTIPLE_TABLE_FIELDS, 
                            tpt, 
                            Array.ConvertAll(rowColumnPairs, item => (object)item),
                            Array.ConvertAll(values, item => (object)item)};
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Clears deviceParamters for updaters to force update
        /// </summary>
        public static void clearDeviceParameters()
        {
            // Every controller instance sees the null. Until a requestParameters reply arrives
            // again, every call that checks deviceParameters reports INVALID_PARAMETERS.
            deviceParameters = null;
        }

        //set table for string value
        public void setTableField(int tpt, string value, int i, int j)
        {
            // The value travels in the command's str, not in cmd. nextPttCommand passes it with
            // row i and column j of table tpt.
            if (deviceParameters == null || deviceParameters.ParamList == null)
            {
                error("Invalid parameters.", ErrorCode.INVALID_PARAMETERS);
                return;
            }
            object[] commandParams = { PTT_SET_TABLE, tpt, i, j };
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.str = value;
            command.fscCommand = PTT;
            command.cmd = commandParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        #endregion
        #region REMOTE

        /// <summary>
        /// Needs no lock or mode. generateSDTcommand sends day, month, the last two digits of the
        /// year, hour, minute and second, and setTimeClient_Received checks the acknowledgement.
        /// </summary>
        public void setTime(DateTime dateTime)
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = SET_TIME;
            command.time = dateTime;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// RC_PLAY_STOP with 1 in the last byte plays; remoteStop sends the same code with 0.
        /// </summary>
        public void remotePlay()
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = REMOTE_CONTROL;
            object[] commParams = { RC_PLAY_STOP, 0, 1 };//play true
            command.cmd = commParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        public void remoteStop()
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = REMOTE_CONTROL;
            object[] commParams = { RC_PLAY_STOP, 0, 0 };//stop false
            command.cmd = commParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// RC_PAUSE with 1 in the last byte; the middle byte is always 0 here.
        /// </summary>
        public void remotePause()
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = REMOTE_CONTROL;
            object[] commParams = { RC_PAUSE, 0, 1 };//pause true
            command.cmd = commParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// listIndex travels as two bytes, high then low, so 300 becomes 1 and 44.
        /// generateRCcommand converts each with Convert.ToByte, so an index of 65536 or more, or a
        /// negative one, throws when the frame is built.
        /// </summary>
        public void remotePlayOnce(int listIndex)
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = REMOTE_CONTROL;
            object[] commParams = { RC_PLAY_ONCE, listIndex / 256, listIndex % 256 };
            command.cmd = commParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Split into high and low byte exactly like remotePlayOnce; only the code differs.
        /// </summary>
        public void remotePlayLoop(int listIndex)
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = REMOTE_CONTROL;
            object[] commParams = { RC_PLAY_LOOP, listIndex / 256, listIndex % 256 };
            command.cmd = commParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Sends RC_STEP_BY_STEP with 1 or 0 in the last byte.
        /// </summary>
        public void remoteStepByStep(bool onOff)
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = REMOTE_CONTROL;
            object[] commParams = { RC_STEP_BY_STEP, 0, onOff ? 1 : 0 };
            command.cmd = commParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// value goes into the third byte through Convert.ToByte, so only 0 to 255 build a frame;
        /// anything else throws inside nextRemoteControlCommand.
        /// </summary>
        public void setBrightness(int value)
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = REMOTE_CONTROL;
            object[] commParams = { RC_SET_BRIGHTNESS, 0, value };
            command.cmd = commParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// This is a remote-control frame with code RC_RESET, acknowledged like the other remote
        /// commands, unlike resetDevice, which sends RESET_COMMAND and waits only for a timeout.
        /// </summary>
        public void remoteReset()
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = REMOTE_CONTROL;
            object[] commParams = { RC_RESET, 0, 0 };
            command.cmd = commParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        public void remoteSkip()
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = REMOTE_CONTROL;
            object[] commParams = { RC_SKIP, 0, 0 };
            command.cmd = commParams;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        public event SerialNumberResponseReceived SerialNumberSet;

        /// <summary>
        /// The number travels in pomUint, and generateSNcommand puts its four bytes into the frame.
        /// SerialNumberSet reports the device's answer.
        /// </summary>
        public void setSerialNumber(uint serialNumber)
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = SERIAL_NUM;
            command.pomUint = serialNumber;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }
        public event FixBrightnessSetResponseReceived ExcntBrightnessSet;

        /// <summary>
        /// Only the low byte is sent (generateBrightnessCommand takes the value mod 256, so 300
        /// goes out as 44). ExcntBrightnessSet reports the result, and the queue advances whether
        /// it succeeded or not.
        /// </summary>
        public void setExcntBrightness(uint excntBrightness)
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = BRIGHTNESS;
            command.pomUint = excntBrightness;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        #endregion

        #region Events

        /// <summary>
        /// The reset request has no Received handler, so this timeout is what ends the command and
        /// starts the next.
        /// </summary>
        private void resetDeviceClient_udpTimeout()
        {
            READY_TO_SEND = true;
        }

        /// <summary>
        /// Counts consecutive rejected chunk acknowledgements. A good chunk reply resets it to 0;
        /// failures one to three trigger a resend and the fourth in a row ends the write with an
        /// error.
        /// </summary>
        private volatile int resendFileRep = 0;
        private volatile int sentFileIndex = -1;

        
        /// <summary>
        /// Runs on a socket callback for every datagram. Anything shorter than 15 bytes, or without
        /// 0x86 at byte 9, is treated as an event; longer datagrams with 0x86 there pass through
        /// unused.
        /// </summary>
        private void udpListener_Received(IAsyncResult iar)
        {
            try
            {
                // The inner catch swallows every exception, including the one EndReceiveFrom
                // throws after stopEvents closes the socket, so the finally block always decides
                // about re-arming.
                try
                {
                    Socket recvSock = (Socket)iar.AsyncState;
                    EndPoint remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                    int received = recvSock.EndReceiveFrom(iar, ref remoteEndPoint);
                    byte[] data = new byte[received];
                    Array.Copy(listenerBuffer, data, received);
                    if (data.Length < 15 || data[9] != 0x86)
                    {
                        // An event needs 12 header bytes, 2 trailing bytes and 7 event-header
                        // bytes, 21 bytes in all; anything shorter is dropped.
                        if (data.Length < 12 + 2 + 7)
                            return;
                        // eventBuffer is the datagram minus its first 12 and last 2 bytes.
                        byte[] eventBuffer = new byte[data.Length - 12 - 2];
                        Buffer.BlockCopy(data, 12, eventBuffer, 0, eventBuffer.Length);

                        // Event byte 0 holds the activated flag in its top bit and the subcode in
                        // its low seven bits: 0x83 means activated with subcode 3.
                        bool eventActivated = eventBuffer[0] >= 0x80;
                        // The event code comes from byte 8 of the datagram itself, not from the
                        // event body.
                        int eventCode = data[8];
                        int subCode = eventBuffer[0] & 127;
                        byte[] cyclicTimeBuffer = new byte[4];
                        cyclicTimeBuffer[0] = eventBuffer[1];
                        cyclicTimeBuffer[1] = eventBuffer[2];
                        cyclicTimeBuffer[2] = eventBuffer[3];
                        cyclicTimeBuffer[3] = eventBuffer[4];
                        DateTime eventCyclicTime = Utils.parseELNENORTime(cyclicTimeBuffer);
                        byte eventCyclicCode = eventBuffer[5];
                        // Byte 6 is the data length. A length larger than the bytes that follow
                        // drops the datagram without raising the event.
                        int buffLen = eventBuffer[6];
                        if (buffLen > eventBuffer.Length - 7)
                            return;
                        byte[] eventData = new byte[buffLen];
                        Buffer.BlockCopy(eventBuffer, 7, eventData, 0, buffLen);
                        if (DeviceEventReceived != null)
                        {
                            ELNENOREvent deviceEvent = new ELNENOREvent();
                            deviceEvent.eventCode = eventCode;
                            deviceEvent.eventSubcode = subCode;
                            deviceEvent.eventCyclicCode = eventCyclicCode;
                            deviceEvent.eventActivated = eventActivated;
                            deviceEvent.eventData = eventData;
                            DeviceEventReceived(deviceEvent);
                        }
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // Re-arms after every datagram, whether it was accepted or not, for as long as
                // listenerSock is set.
                if (listenerSock != null)
                {
                    EndPoint remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                    listenerSock.BeginReceiveFrom(listenerBuffer, 0, listenerBuffer.Length, SocketFlags.None,
                        ref remoteEndPoint, new AsyncCallback(udpListener_Received), listenerSock);
                }
            }
        }
        #endregion

        #region Device land 
        //READY_TO_SEND a.k.a. RTS
        //TRUE - commandQueue is not empty or setting up restore mode command
        //FALSE - last command is calling its call-back
        private bool READY_TO_SEND
        {
            get { return rts; }
            set
            {
                // Setting true means the previous step is done, so this branch picks what runs
                // next.
                if (value == true)
                {
                    // Detaches every handler and stops every client before anything else, so a
                    // late reply for the previous command finds no handler.
                    stopCommunication();
                    if (commandQueue.Count > 0)
                    {
                        rts = false; // to prevent calling execute work mode and one more recursive try to set rts
                        currCommand = commandQueue.Dequeue();
                        // Kept so the resend path can queue this same write again after a rejected
                        // chunk.
                        if (currCommand.fscCommand == WRITE)
                            lastWriteCommand = currCommand;
                        // Order matters: the lock comes first and the mode change second.
                        // lockClient_Received repeats the mode checks once the lock is granted,
                        // and the mode handlers call executeCurrentCommand directly.
                        if (currCommand.requiresLock && !deviceLocked)
                        {
                            lockDevice();
                        }
                        else if (currCommand.requiredMode == MODE_PROTECTED && !(deviceMode == MODE_PROTECTED))
                        {
                            // Protected mode is requested whenever the device is not already in
                            // it, even if it is in stop mode.
                            toProtectedMode();
                        }
                        else if (currCommand.requiredMode == MODE_STOP && deviceMode != MODE_PROTECTED && deviceMode != MODE_STOP)
                        {
                            // A command that needs stop mode also runs as it is when the device is
                            // in protected mode; only work mode triggers the switch.
                            toStopMode();
                        }
                        else
                            executeCurrentCommand();
                    }
                    else
                    {
                        // With the queue empty, a device left in stop or protected mode is
                        // switched back, if RestoreWorkMode allows. toWorkMode's handler sets this
                        // property again, and it then ends in the idle branch.
                        if ((!workMode || deviceMode != MODE_WORK) && restoreWorkMode)
                        {
                            toWorkMode();
                        }
                        else
                        {
                            // Idle: rts is set before Finished is raised, so a handler of Finished
                            // that queues a command starts it at once.
                            rts = true;
                            if (Finished != null)
                                Finished();
                        }
                    }
                }
                else
                {
                    // Setting false only marks the controller busy; nothing is stopped or sent.
                    rts = false;
                }
            }
        }

        /// <summary>
        /// Called once lock and mode are in place. INITIAL_WORK_STATE makes the file paths send
        /// their main request at once. An unknown fscCommand marks the controller idle and raises
        /// Finished, leaving any further queued commands waiting.
        /// </summary>
        private void executeCurrentCommand()
        {
            stopCommunication();
            state = INITIAL_WORK_STATE;
            switch (currCommand.fscCommand)
            {
                case LIST:
                    nextListCommand();
                    break;
                case DELETE:
                    deleteNextFile();
                    break;
                case DELETE_ALL:
                    nextDeleteAllCommand();
                    break;
                case READ:
                    readNextFile();
                    break;
                case WRITE:
                    sendNextFile();
                    break;
                case RESET:
                    sendResetCommand();
                    break;
                case FORMAT:
                    startMemoryFormat();
                    break;
                case PTT:
                    nextPttCommand();
                    break;
                case REMOTE_CONTROL:
                    nextRemoteControlCommand();
                    break;
                case SET_TIME:
                    sendSetTimeCommand();
                    break;
                case SERIAL_NUM:
                    sendSetSerialNumberCommand();
                    break;
                case BRIGHTNESS:
                    sendBrightnessCommand();
                    break;
                default:
                    rts = true;
                    if (Finished != null)
                        Finished();
                    break;
            }
        }

        private volatile bool restoreWorkMode = true;

        /// <summary>
        /// When false, an emptied queue leaves the device in stop or protected mode; toWorkMode can
        /// still be called directly.
        /// </summary>
        public bool RestoreWorkMode
        {
            get { return restoreWorkMode; }
            set { restoreWorkMode = value; }
        }

        /// <summary>
        /// Handlers are removed from comm before any client is stopped. Since every role field
        /// points at comm, that object is stopped once per non-null field, and all the fields are
        /// then nulled. The tool loses the handlers listed here and is stopped.
        /// </summary>
        private void stopCommunication()
        {
            removeEventHandlers(comm);
            if (comm != null)
                comm.stopCommunication();
            if (sendFileClient != null)
            {
                sendFileClient.stopCommunication();
                sendFileClient = null;
            }
            if (readFileClient != null)
            {
                readFileClient.stopCommunication();
                readFileClient = null;
            }
            if (fileListClient != null)
            {
                fileListClient.stopCommunication();
                fileListClient = null;
            }
            if (deleteFileClient != null)
            {
                deleteFileClient.stopCommunication();
                deleteFileClient = null;
            }
            if (lockClient != null)
            {
                lockClient.stopCommunication();
                lockClient = null;
            }
            if (unlockClient != null)
            {
                unlockClient.stopCommunication();
                unlockClient = null;
            }
            if (workModeClient != null)
            {
                workModeClient.stopCommunication();
                workModeClient = null;
            }
            if (stopModeClient != null)
            {
                stopModeClient.stopCommunication();
                stopModeClient = null;
            }
            if (protectedModeClient != null)
            {
                protectedModeClient.stopCommunication();
                protectedModeClient = null;
            }
            if (formatMemoryClient != null)
            {
                formatMemoryClient.stopCommunication();
                formatMemoryClient = null;
            }
            if (resetDeviceClient != null)
            {
                resetDeviceClient.stopCommunication();
                resetDeviceClient = null;
            }
            if (setTimeClient != null)
            {
                setTimeClient.stopCommunication();
                setTimeClient = null;
            }
            if (remoteControlClient != null)
            {
                remoteControlClient.stopCommunication();
                remoteControlClient = null;
            }
            if (serialNumberClient != null)
            {
                serialNumberClient.stopCommunication();
                serialNumberClient = null;
            }
            if (brightnessClient != null)
            {
                brightnessClient.stopCommunication();
                brightnessClient = null;
            }
            if (ptt != null)
            {
                ptt.TableProcessed -= new ParametersAndTablesTool.TableProcessingFinished(activeImage_TableProcessed);
                ptt.TableProcessed -= new ParametersAndTablesTool.TableProcessingFinished(activeImage2_TableProcessed);
                ptt.TableProcessed -= new ParametersAndTablesTool.TableProcessingFinished(brightnessLevel_TableProcessed);
                ptt.TableProcessed -= new ParametersAndTablesTool.TableProcessingFinished(luxLevel_TableProcessed);
                ptt.TableProcessed -= new ParametersAndTablesTool.TableProcessingFinished(ledErr_TableProcessed);
                ptt.TableProcessed -= new ParametersAndTablesTool.TableProcessingFinished(ptt_GetTableProcessed);
                ptt.TableProgress -= new ParametersAndTablesTool.TableProgressUpdated(ptt_TableProgress);
                ptt.TableBytesSet -= new ParametersAndTablesTool.SetTableBytesResponseReceived(brightnessLevel_TableFieldSet);
                ptt.TableBytesSet -= new ParametersAndTablesTool.SetTableBytesResponseReceived(luxLevel_TableFieldSet);
                ptt.TableBytesSet -= new ParametersAndTablesTool.SetTableBytesResponseReceived(tableFieldSet);
                ptt.ParameterSet -= new ParametersAndTablesTool.SetParamResponseReceived(ptt_ParameterSet);
                ptt.ParametersProcessed -= new ParametersAndTablesTool.ParamsProcessingFinished(ptt_ParametersProcessed);
                ptt.TableFieldRed -= new ParametersAndTablesTool.TableFieldVerification(ptt_tableFieldAcquired);
                ptt.Error -= new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                ptt.Finished -= new ParametersAndTablesTool.PttFinished(ptt_Finished_WritingBytesToTable);
                ptt.stopCommunication();
            }

        }

        /// <summary>
        /// The limit enqueueCommand checks against.
        /// </summary>
        private const int MAX_QUEUE_SIZE = 10000;

        private volatile Queue<ELNENORFileSystemCommand> commandQueue = new Queue<ELNENORFileSystemCommand>();

        /// <summary>
        /// At 10,000 waiting commands a new one is refused with COMMAND_QUEUE_FULL, and through
        /// error() that also empties the queue.
        /// </summary>
        private bool enqueueCommand(ELNENORFileSystemCommand fsCommand)
        {
            if (commandQueue.Count < MAX_QUEUE_SIZE)
            {
                commandQueue.Enqueue(fsCommand);
                return true;
            }
            else
            {
                error("Command queue full.", ErrorCode.COMMAND_QUEUE_FULL);
                return false;
            }
        }

        /// <summary>
        /// Used by the file handlers to choose between running the next command and winding down to
        /// work mode.
        /// </summary>
        private bool commandsExist()
        {
            return commandQueue.Count > 0;
        }


        #endregion
        #region Public members
        /// <summary>
        /// A change affects later WR frames, whose chunk size is BUFFER_SIZE − 20, and the buffer
        /// given to later tools in UDP and serial mode.
        /// </summary>
        public int BufferSize
        {
            get { return BUFFER_SIZE; }
            set { BUFFER_SIZE = value; }
        }

        /// <summary>
        /// For example 980 data bytes per WR frame with the UDP default of 1000, or 280 with 300.
        /// </summary>
        private int MAX_FILE_DATA_LENGTH
        {
            get { return (BUFFER_SIZE - FILE_FRAME_SIZE); }
        }

        public event ErrorOccurred Error;
        public event SendFileResponse FileSent;
        public event FileReceived FileRead;
        public event ImageReceived ImageRead;
        public event FileListProcessed FileListReceived;
        public event DeleteResponseReceived FileDeleted;
        public event ActiveImageIndexChanged ActiveImageSet;
        public event ActiveImageIndexReceived ActiveImageIndexRead;
        public event LedErrorsReceived LEDErrorsReceieved;
        /// <summary>
        /// Raised when the queue has drained and no work-mode restore is due, and also when
        /// executeCurrentCommand meets an unknown command kind.
        /// </summary>
        public event MediaToolFinished Finished;
        public event TextSetDel TextSet;
        public event Text4LinesSetDel Text4LinesSet;
        public event OnDebugSend SendDebug;
        public event TableProcessingFinished TableProcessed;
        public event TableBytesWriteFinished TableBytesWritten;
        public event TableFieldWSetFinished TableFieldSet;
        public event TableRowsUpdated TableProgress;
        public event TableFieldRed TableFieldAcquired;

        /// <summary>
        /// A snapshot of the lock flag and device mode, which setMediaToolState can give back to
        /// this or another controller.
        /// </summary>
        public MediaToolState getMediaToolState()
        {
            return new MediaToolState(deviceLocked, deviceMode);
        }

        /// <summary>
        /// Only copies the two flags; nothing is sent to the device, and null is ignored.
        /// </summary>
        public void setMediaToolState(MediaToolState mtState)
        {
            if (mtState != null)
            {
                deviceLocked = mtState.deviceLocked;
                deviceMode = mtState.deviceMode;
            }
        }
        #endregion
        #region communicator
        /// <summary>
        /// Detaches every known handler from the current communicator, then returns the single
        /// comm, creating it on the first call for the constructor's mode. Callers therefore all
        /// share one object and attach only their own role's handlers. It returns null only if
        /// commMode holds none of the four values.
        /// </summary>
        private DMVCommunicator getNewCommunicator()
        {
            removeEventHandlers(comm);
            if (commMode == UDP_MODE)
            {
                if(comm == null)
                    comm = new UDP(hostname, port);
                if (!(comm is UDP))
                    comm.stopCommunication();
            }
            else if (commMode == SERIAL_MODE)
            {
                if (comm == null)
                    comm = new SerialComm(comport, baudRate);
                if (!(comm is SerialComm))
                    comm.stopCommunication();
            }
            else if (commMode == WIFI_MODE)
            {
                // WiFi mode connects to Utils.WIFI_ADDRESS on port 8080; the WiFi constructor takes
                // no host, so hostname and port play no part here.
                if(comm == null)
                    comm = new TCP(Utils.WIFI_ADDRESS, 8080);
                if (!(comm is TCP))
                    comm.stopCommunication();
            }
            else if(commMode == BLUETOOTH)
            {
                if (comm == null)
                    comm = new BluetoothLE(bluetoothAddr);
                if (!(comm is BluetoothLE))
                    comm.stopCommunication();
            }
            else
            {
                return null;
            }
            // Removing before adding keeps exactly one debug subscription no matter how often this
            // runs.
            comm.DebugSend -= new DMVCommunicator.OnDebugSendorRecv(send_Debug);
            comm.DebugSend += new DMVCommunicator.OnDebugSendorRecv(send_Debug);
            return comm;
        }

        /// <summary>
        /// Forwards each sent or received frame to DebugerEventEmiter.raiseDebugSend; this class's
        /// own SendDebug event is not raised here.
        /// </summary>
        private void send_Debug(byte[] data, bool direction)
        {
            DebugerEventEmiter.raiseDebugSend(data, direction);
        }

        /// <summary>
        /// A delegate compares equal by target and method, so removing a newly built delegate
        /// detaches the one added earlier, and removing one that was never added does nothing.
        /// </summary>
        private void removeEventHandlers(DMVCommunicator elnenorComm)
        {
            if(elnenorComm != null)
            {
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(deleteFileClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(sendMediaClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(readFileClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(listClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(formatMemoryClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(remoteControlClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(serialNumberClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(unlockClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(setTimeClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(lockClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(stopModeClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(protectedModeClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(workModeClient_Received);
                elnenorComm.Received -= new DMVCommunicator.BytesReceived(brightnessClient_Received);
                elnenorComm.ТimeoutHappened -= new DMVCommunicator.UDPTimeout(udp_timeout);
                elnenorComm.ТimeoutHappened -= new DMVCommunicator.UDPTimeout(sendFileClient_udpTimeout);
                elnenorComm.ТimeoutHappened -= new DMVCommunicator.UDPTimeout(resetDeviceClient_udpTimeout);
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Set by READY_TO_SEND whenever a WRITE is dequeued. Its file is the same object as
        /// currSendFile, so a resend resets currOffset on it and queues it again.
        /// </summary>
        private volatile ELNENORFileSystemCommand lastWriteCommand;
        #endregion

        #region File commands
        public void sendBWImage(string name, Bitmap bitmap)
        {
            sendImage(name, bitmap, COMPRESSION_TYPE_BW);
        }

        public void sendRGBImage(string name, Bitmap bitmap)
        {
            sendImage(name, bitmap, COMPRESSION_TYPE_RGB);
        }

        /// <summary>
        /// Width and height are read before CompressImage disposes the bitmap. RGB becomes file
        /// type 22 and BW file type 5, and a still image is sent with 0 frames.
        /// </summary>
        private void sendImage(string name, Bitmap bitmap, int compressionType)
        {
            if (bitmap == null)
                return;
            int width = bitmap.Width;
            int height = bitmap.Height;
            byte fileType;
            if (compressionType == COMPRESSION_TYPE_RGB)
                fileType = 22;
            else
                fileType = 5;
            // bitmap is known to be non-null here, so a null result means compressionType was
            // neither BW nor RGB.
            byte[] compressed = CompressImage(bitmap, compressionType);
            if (compressed == null)
            {
                error("Image compression failed.", ErrorCode.IMAGE_ERROR);
                return;
            }
            sendFile(name, fileType, compressed, width, height, 0);
        }

        public void getRGBImageList()
        {
            requestFileList(22);
        }

        /// <summary>
        /// Null bytes or a null name queue nothing. The CRC16 and the length go into the ALLOC
        /// frame, and the write needs the lock and stop mode before sendNextFile runs.
        /// </summary>
        public void sendFile(string name, byte fileType, byte[] fileBytes, int width = 0, int height = 0, int frames = 0)
        {
            if (fileBytes == null || name == null)
                return;
            // 23 characters plus the terminator give 24 name bytes in the ALLOC description.
            if (name.Length > 23)
                name = name.Substring(0, 23);
            ELNENORFileDesc fileDesc = new ELNENORFileDesc();
            fileDesc.name = name;
            fileDesc.bytes = fileBytes;
            fileDesc.length = (uint)fileBytes.Length;
            fileDesc.type = fileType;
            fileDesc.checksum = Utils.CRC16(fileDesc.bytes, (uint)fileDesc.bytes.Length);
            fileDesc.width = width;
            fileDesc.height = height;
            fileDesc.frames = frames;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = WRITE;
            command.file = fileDesc;
            command.requiresLock = true;
            command.requiredMode = MODE_STOP;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// A fileSize of 0 queues nothing. Reading starts at offset 0 and continues in requests of
        /// up to 65535 bytes until fileSize bytes have arrived, after the lock and stop mode.
        /// </summary>
        public void requestFile(ushort addr, uint fileSize, byte type = 0, int width = 0, int height = 0)
        {
            if (fileSize <= 0)
                return;
            ELNENORFileDesc fileDesc = new ELNENORFileDesc();
            fileDesc.type = type;
            fileDesc.addr = addr;
            fileDesc.currOffset = 0;
            fileDesc.length = fileSize;
            fileDesc.width = width;
            fileDesc.height = height;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = READ;
            command.file = fileDesc;
            command.requiresLock = true;
            command.requiredMode = MODE_STOP;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Needs no lock or mode. Each reply covers entries from..to, and listClient_Received asks
        /// again from to + 1 until a reply marks the last page.
        /// </summary>
        public void requestFileList(byte type)
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = LIST;
            command.fileType = type;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// index is 1-based, since generateDELcommand subtracts one. The shared communicator is
        /// taken over only when no command is running; deleteNextFile attaches the handlers again.
        /// </summary>
        public void requestDeleteFile(byte type, int index)
        {
            if (READY_TO_SEND)
            {
                deleteFileClient = getNewCommunicator();
                deleteFileClient.Received += new DMVCommunicator.BytesReceived(deleteFileClient_Received);
                deleteFileClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            }
            ELNENORFileDesc fileDesc = new ELNENORFileDesc();
            fileDesc.type = type;
            fileDesc.indexWithinType = index;
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = DELETE;
            command.file = fileDesc;
            command.requiresLock = true;
            command.requiredMode = MODE_STOP;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Queued with the lock and stop mode; nextDeleteAllCommand builds a DELALL frame for the
        /// type.
        /// </summary>
        public void requestDeleteAllFiles(byte type)
        {
            ELNENORFileSystemCommand command = new ELNENORFileSystemCommand();
            command.fscCommand = DELETE_ALL;
            command.fileType = type;
            command.requiresLock = true;
            command.requiredMode = MODE_STOP;
            enqueueCommand(command);
            if (READY_TO_SEND)
                READY_TO_SEND = true;
        }
        #endregion

        #region Command execution
        /// <summary>
        /// In INITIAL_WORK_STATE, ALLOC goes out at once and sendMediaClient_Received continues
        /// with the WR chunks. In any other state this client locks the device first, and the
        /// handler walks LOCK, CHANGE_MODE to stop, then INITIAL_WORK.
        /// </summary>
        private void sendNextFile()
        {
            sendFileClient = getNewCommunicator();
            sendFileClient.Received += new DMVCommunicator.BytesReceived(sendMediaClient_Received);
            sendFileClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(sendFileClient_udpTimeout);
            currSendFile = currCommand.file;
            if (state == INITIAL_WORK_STATE)
            {
                sendALLOCcommand();
            }
            else
            {
                state = LOCK_STATE;
                sendFileClient.sendRequest(generateLockCommand(true));
            }
        }

        /// <summary>
        /// Works like sendNextFile: in INITIAL_WORK_STATE the first RD request goes out at once,
        /// otherwise the device is locked and readFileClient_Received switches to stop mode first.
        /// </summary>
        private void readNextFile()
        {
            readFileClient = getNewCommunicator();
            readFileClient.Received += new DMVCommunicator.BytesReceived(readFileClient_Received);
            readFileClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            currReadFile = currCommand.file;
            currReadFile.width = currCommand.file.width;
            currReadFile.height = currCommand.file.height;
            if (state == INITIAL_WORK_STATE)
            {
                sendRDcommand();
            }
            else
            {
                state = LOCK_STATE;
                readFileClient.sendRequest(generateLockCommand(true));
            }
        }

        /// <summary>
        /// Always starts at entry 0; later pages are requested from listClient_Received.
        /// </summary>
        private void nextListCommand()
        {
            fileListClient = getNewCommunicator();
            fileListClient.Received += new DMVCommunicator.BytesReceived(listClient_Received);
            fileListClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            currListType = currCommand.fileType;
            fileListClient.sendRequest(generateLSTcommand(currListType, 0));
        }

        /// <summary>
        /// The DEL frame is built now from the 1-based indexWithinType, so a lock or mode step in
        /// between does not change what gets deleted.
        /// </summary>
        private void deleteNextFile()
        {
            ELNENORFileDesc fileDesc = currCommand.file;
            currDeleteType = fileDesc.type;
            deleteFileClient = getNewCommunicator();
            deleteFileClient.Received += new DMVCommunicator.BytesReceived(deleteFileClient_Received);
            deleteFileClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            currDeleteCommand = generateDELcommand(fileDesc.type, fileDesc.indexWithinType);
            currDeleteAll = false;
            if (state == INITIAL_WORK_STATE)
            {
                sendDELcommand();
            }
            else
            {
                state = LOCK_STATE;
                deleteFileClient.sendRequest(generateLockCommand(true));
            }
        }

        /// <summary>
        /// Forwards to udp_timeout; removeEventHandlers detaches it under its own name.
        /// </summary>
        private void sendFileClient_udpTimeout()
        {
            udp_timeout();
        }

        /// <summary>
        /// Builds the DELALL frame up front and flags it so that sendDELcommand uses the longer
        /// one-time timeout.
        /// </summary>
        private void nextDeleteAllCommand()
        {
            deleteFileClient = getNewCommunicator();
            deleteFileClient.Received += new DMVCommunicator.BytesReceived(deleteFileClient_Received);
            deleteFileClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            currDeleteType = currCommand.fileType;
            currDeleteCommand = generateDELALLcommand(currDeleteType);
            currDeleteAll = true;
            if (state == INITIAL_WORK_STATE)
            {
                sendDELcommand();
            }
            else
            {
                state = LOCK_STATE;
                deleteFileClient.sendRequest(generateLockCommand(true));
            }
        }

        /// <summary>
        /// Creates a new tool for the transport, gives it the shared comm, and attaches, per
        /// sub-command, the handlers that finish the command; each of them ends by setting
        /// READY_TO_SEND. A null or empty cmd array is an UNEXPECTED_ERROR, which clears the queue.
        /// </summary>
        private void nextPttCommand()
        {
            object[] commandParams = currCommand.cmd;
            if (commandParams == null || commandParams.Length < 1)
            {
                error("Unexpected error.", ErrorCode.UNEXPECTED_ERROR);
                return;
            }
            // Stops the previous tool before it is replaced.
            if (ptt != null)
                ptt.stopCommunication();
            // Builds the tool for the constructor's transport, like getNewCommunicator: host and
            // port for UDP, port and baud rate for serial, the address for Bluetooth.
            if (commMode == UDP_MODE)
                ptt = new ParametersAndTablesTool(hostname, port, BUFFER_SIZE);
            else if (commMode == SERIAL_MODE)
                ptt = new ParametersAndTablesTool(baudRate, comport, BUFFER_SIZE);
            else if (commMode == WIFI_MODE)
                ptt = new ParametersAndTablesTool(300);
            else if (commMode == BLUETOOTH)
                ptt = new ParametersAndTablesTool(bluetoothAddr);
            // comm is null only before this controller has made any communicator; after that the
            // tool always shares the existing one.
            if (comm == null)
                ptt.setCommunicator(getNewCommunicator());
            else
                ptt.setCommunicator(comm);
            // This is an unboxing cast, so cmd[0] must be a boxed int; the queuing methods all
            // store int constants there. The later casts on cmd elements follow the same rule.
            int pttCommand = (int)commandParams[0];
            ptt.Encoding = Ptt_Encoding;
            ptt.HexView = Ptt_HexView;
            switch (pttCommand)
            {
                // Both sub-commands read row 0 as a single record and share the column-3 handler.
                case PTT_GET_ACT_IMG1:
                case PTT_GET_ACT_IMG2_TOP:
                    ptt.TableProcessed += new ParametersAndTablesTool.TableProcessingFinished(activeImage_TableProcessed);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    ptt.requestTable(new DeviceTable(deviceParameters, activeImageTablePtr), deviceParameters, 0, 1);
                    break;
                case PTT_GET_ACT_IMG2_BTTM:
                    ptt.TableProcessed += new ParametersAndTablesTool.TableProcessingFinished(activeImage2_TableProcessed);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    ptt.requestTable(new DeviceTable(deviceParameters, activeImageTablePtr), deviceParameters, 0, 1);
                    break;
                case PTT_SET_ACT_IMG1:
                case PTT_SET_ACT_IMG2_TOP:
                    ptt.TableBytesSet += new ParametersAndTablesTool.SetTableBytesResponseReceived(activeImage_TableFieldSet);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    // cmd[1] is the panel index, written as text into row 0, column 3 of the table
                    // found earlier.
                    ptt.setTableField(deviceParameters, activeImageTablePtr, commandParams[1].ToString(), 0, 3);
                    break;
                case PTT_SET_ACT_IMG2_BTTM:
                    ptt.TableBytesSet += new ParametersAndTablesTool.SetTableBytesResponseReceived(activeImage_TableFieldSet);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    // The bottom variant writes column 6 of row 0.
                    ptt.setTableField(deviceParameters, activeImageTablePtr, commandParams[1].ToString(), 0, 6);
                    break;
                case PTT_GET_BRIGHTNESS_LEVEL:
                    ptt.TableProcessed += new ParametersAndTablesTool.TableProcessingFinished(brightnessLevel_TableProcessed);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    // The level doubles as the table row, and one record is read from it.
                    currBLlevel = (int)commandParams[1];
                    ptt.requestTable(new DeviceTable(deviceParameters, blTablePtr), deviceParameters, (int)commandParams[1], 1);
                    break;
                case PTT_SET_BRIGHTNESS_LEVEL:
                    ptt.TableBytesSet += new ParametersAndTablesTool.SetTableBytesResponseReceived(brightnessLevel_TableFieldSet);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    currBLlevel = (int)commandParams[1];
                    // The brightness value from cmd[2] goes as text into column 1 of the level's
                    // row.
                    ptt.setTableField(deviceParameters, blTablePtr, commandParams[2].ToString(), (int)commandParams[1], 1);
                    break;
                case PTT_GET_LUX_LEVEL:
                    ptt.TableProcessed += new ParametersAndTablesTool.TableProcessingFinished(luxLevel_TableProcessed);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    currBLlevel = (int)commandParams[1];
                    ptt.requestTable(new DeviceTable(deviceParameters, blTablePtr), deviceParameters, (int)commandParams[1], 1);
                    break;
                case PTT_SET_LUX_LEVEL:
                    ptt.TableBytesSet += new ParametersAndTablesTool.SetTableBytesResponseReceived(luxLevel_TableFieldSet);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    currBLlevel = (int)commandParams[1];
                    // The lux value goes into column 0 of the same row.
                    ptt.setTableField(deviceParameters, blTablePtr, commandParams[2].ToString(), (int)commandParams[1], 0);
                    break;
                case PTT_READ_LED_ERRORS:
                    {
                        ptt.TableProcessed += new ParametersAndTablesTool.TableProcessingFinished(ledErr_TableProcessed);
                        ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                        DeviceTable ledErrorsTable = new DeviceTable(deviceParameters, (int)commandParams[1]);
                        // The table pointer comes from the command, and every record is requested,
                        // starting at 0.
                        ptt.requestTable(ledErrorsTable, deviceParameters, 0, ledErrorsTable.RecordsNum);
                        break;
                    }
                case PTT_SET_PARAM:
                    ptt.ParameterSet += new ParametersAndTablesTool.SetParamResponseReceived(ptt_ParameterSet);
                    ptt.ParamVerified += new ParametersAndTablesTool.ParamVerificationFinished(ptt_ParameterVerified);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    // cmd[1] indexes deviceParameters.ParamList. The value is the one in
                    // currParamVal when this runs, and ParamVerified, not ParameterSet, ends the
                    // command on success.
                    ptt.setParameter(deviceParameters.ParamList[(int)commandParams[1]], currParamVal);
                    break;
                case PTT_SET_MULTIPLE_PARAMS:
                    {
                        ptt.ParameterSet += new ParametersAndTablesTool.SetParamResponseReceived(ptt_ParameterSet);
                        ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                        // Unboxes the array built in setMultipleParameters, turning each pair into
                        // the parameter object and its string value.
                        object[] pairs = (object[])commandParams[1];
                        List<string> values = new List<string>();
                        List<Parametar_v2> paramList = new List<Parametar_v2>();
                        for (int i = 0; i < pairs.Length; i++)
                        {
                            KeyValuePair<int, string> pair = (KeyValuePair<int, string>)pairs[i];
                            Parametar_v2 parameter = deviceParameters.ParamList[pair.Key];
                            paramList.Add(parameter);
                            values.Add(pair.Value);
                        }
                        ptt.setMultipleParams(paramList.ToArray(), values.ToArray());
                        break;
                    }
                case PTT_SET_TABLE:
                    ptt.TableBytesSet += new ParametersAndTablesTool.SetTableBytesResponseReceived(tableFieldSet);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    // The value comes from the command's str; cmd[2] and cmd[3] are row and
                    // column.
                    ptt.setTableField(deviceParameters, (int)commandParams[1], currCommand.str, (int)commandParams[2], (int)commandParams[3]);
                    break;
                case PTT_GET_TABLE:
                    {
                        ptt.TableProcessed += new ParametersAndTablesTool.TableProcessingFinished(ptt_GetTableProcessed);
                        ptt.TableProgress += new ParametersAndTablesTool.TableProgressUpdated(ptt_TableProgress);
                        ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                        int tableIndex = (int)commandParams[1];
                        DeviceTable table = new DeviceTable(deviceParameters, tableIndex);
                        // cmd[2] is the first record and cmd[3] the record count, as passed to
                        // requestTable.
                        ptt.requestTable(table, deviceParameters, (int)commandParams[2], (int)commandParams[3]);
                        break;
                    }
                case PTT_GET_TABLE_FIELD:
                    {
                        ptt.TableFieldRed += new ParametersAndTablesTool.TableFieldVerification(ptt_tableFieldAcquired);
                        ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                        int tableIndex = (int)commandParams[1];
                        DeviceTable table = new DeviceTable(deviceParameters, tableIndex);
                        ptt.getTableField((int)commandParams[2], (int)commandParams[3], table, deviceParameters);
                        break;
                    }
                case PTT_GET_PARAM:
                    {
                        ptt.ParametersProcessed += new ParametersAndTablesTool.ParamsProcessingFinished(ptt_ParametersProcessed);
                        ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                        // An update passes the existing deviceParameters to the tool to be
                        // refreshed instead of building a new set.
                        bool update = (int)commandParams[1] == 1;
                        ptt.parametriV2 = deviceParameters;
                        ptt.requestParameters(update, -1);
                        break;
                    }
                case PTT_SET_TEXT:
                    ptt.TextSet += new ParametersAndTablesTool.SetTextResponseReceived(Ptt_TextSet);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    // Panel parameter index, panel index, text, x, y, font index and colour index,
                    // in the order setText packed them.
                    ptt.setText((int)commandParams[1], (int)commandParams[2], (string)commandParams[3], (int)commandParams[4],
                                (int)commandParams[5], (int)commandParams[6], (int)commandParams[7]);
                    break;
                case PTT_SET_TEXT4LINES:
                    ptt.Finished += new ParametersAndTablesTool.PttFinished(Ptt_Finished_setText4Lines);
                    ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                    ptt.setText4Lines((Parametri_v2)commandParams[1],
                        (int)commandParams[2], (int)commandParams[3], (int)commandParams[4], (int)commandParams[5], (int)commandParams[6], (string)commandParams[7],
                        (int)commandParams[8], (int)commandParams[9], (int)commandParams[10], (int)commandParams[11], (int)commandParams[12], (string)commandParams[13],
                        (int)commandParams[14], (int)commandParams[15], (int)commandParams[16], (int)commandParams[17], (int)commandParams[18], (string)commandParams[19],
                        (int)commandParams[20], (int)commandParams[21], (int)commandParams[22], (int)commandParams[23], (int)commandParams[24], (string)commandParams[25]);
                    break;
                case PTT_GET_TEXT4LINES:
                    {
                        ptt.TableProcessed += new ParametersAndTablesTool.TableProcessingFinished(Ptt_TableProcessed);
                        ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                        // Only this tool instance uses Windows-1252; Ptt_Encoding is left
                        // unchanged.
                        ptt.Encoding = "Windows-1252";
                        Parametri_v2 parameters = (Parametri_v2)commandParams[1];
                        // Uses the parameters carried in the command, so this path works before
                        // deviceParameters exists.
                        DeviceTable table = new DeviceTable(parameters, parameters.GetParamIndex("Table-Current panels", "Dynamic panels"));
                        ptt.requestTable(table, parameters, 0, 1);
                        break;
                    }
                case PTT_SET_TABLE_BYTES:
                    {
                        ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                        ptt.Finished += new ParametersAndTablesTool.PttFinished(ptt_Finished_WritingBytesToTable);
                        // Turns the boxed bytes back with Convert.ToByte before handing the tool a
                        // byte array.
                        object[] dataObjects = (object[])commandParams[3];
                        List<byte> data = new List<byte>();
                        for (int i = 0; i < dataObjects.Length; i++)
                        {
                            data.Add(Convert.ToByte(dataObjects[i]));
                        }
                        ptt.setTableBytes(deviceParameters, (int)commandParams[1], (int)commandParams[2], data.ToArray());
                        break;
                    }
                case PTT_SET_MULTIPLE_TABLE_FIELDS:
                    {
                        ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                        ptt.Finished += new ParametersAndTablesTool.PttFinished(ptt_Finished_WritingBytesToTable);
                        object[] pairObjects = (object[])commandParams[2];
                        object[] valueObjects = (object[])commandParams[3];
                        List<string> values = new List<string>();
                        List<KeyValuePair<int, int>> rowColumnPairs = new List<KeyValuePair<int, int>>();
                        // The loop count comes from the values array; the pair at each index must
                        // exist.
                        for (int i = 0; i < valueObjects.Length; i++)
                        {
                            KeyValuePair<int, int> pair = (KeyValuePair<int, int>)pairObjects[i];
                            rowColumnPairs.Add(pair);
                            values.Add((string)valueObjects[i]);
                        }
                        ptt.setMultipleTableFields(deviceParameters, (int)commandParams[1], rowColumnPairs.ToArray(), values.ToArray());
                        break;
                    }
                case PTT_SET_MULTIPLE_FIELDS_DISCONTIGUOUS:
                    {
                        ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
                        ptt.Finished += new ParametersAndTablesTool.PttFinished(ptt_Finished_WritingBytesToTable);
                        object[] pairObjects = (object[])commandParams[2];
                        object[] valueObjects = (object[])commandParams[3];
                        List<string> values = new List<string>();
                        List<KeyValuePair<int, int>> rowColumnPairs = new List<KeyValuePair<int, int>>();
                        for (int i = 0; i < valueObjects.Length; i++)
                        {
                            KeyValuePair<int, int> pair = (KeyValuePair<int, int>)pairObjects[i];
                            rowColumnPairs.Add(pair);
                            values.Add((string)valueObjects[i]);
                        }
                        ptt.setTableBytesDiscontiguous(deviceParameters, (int)commandParams[1], rowColumnPairs.ToArray(), values.ToArray());
                        break;
                    }
            }
        }

        /// <summary>
        /// Passes the row, column and value on, then frees the queue.
        /// </summary>
        private void ptt_tableFieldAcquired(int i, int j, string value)
        {
            if (TableFieldAcquired != null)
                TableFieldAcquired(i, j, value);
            READY_TO_SEND = true;
        }

        /// <summary>
        /// Forwards percentages only; the command ends in ptt_GetTableProcessed.
        /// </summary>
        private void ptt_TableProgress(int percent)
        {
            if (TableProgress != null)
                TableProgress(percent);
        }

        /// <summary>
        /// The single-parameter path ends here. The verified parameter is passed on and the queue
        /// moves on.
        /// </summary>
        private void ptt_ParameterVerified(Parametar_v2 p)
        {
            if (ParamVerified != null)
                ParamVerified(p);
            READY_TO_SEND = true;
        }

        /// <summary>
        /// The shared end of the three table-writing sub-commands. TableBytesWritten carries no
        /// success flag; tool errors arrive through ptt_Error instead.
        /// </summary>
        private void ptt_Finished_WritingBytesToTable()
        {
            if (TableBytesWritten != null)
                TableBytesWritten();
            READY_TO_SEND = true;
        }

        private void ptt_GetTableProcessed(FormatedTable processedTable)
        {
            if (TableProcessed != null)
                TableProcessed(processedTable);
            READY_TO_SEND = true;
        }

        /// <summary>
        /// Turns the text field of the current panels table into exactly four lines for
        /// Text4LinesReceived.
        /// </summary>
        private void Ptt_TableProcessed(FormatedTable processedTable)
        {
            try
            {
                string[][] values = processedTable.getValues();
                // The text sits in the last column of row 0.
                string textField = values[0][values[0].Length - 1];
                string[] parts = textField.Split('~');
                string[] lines = new string[4];
                int lineIndex = 0;
                // Parts after the fourth are dropped and missing lines become empty strings, so
                // "A~B" gives "A", "B", "", "".
                foreach (string part in parts)
                {
                    lines[lineIndex] = part;
                    lineIndex++;
                    if (lineIndex > 3)
                        break;
                }
                while (lineIndex < 4)
                {
                    lines[lineIndex] = "";
                    lineIndex++;
                }
                if (Text4LinesReceived != null)
                    Text4LinesReceived(lines);
                READY_TO_SEND = true;
            }
            catch
            {
                // Any failure here is a PTT_ERROR. error() aborts, which clears the queue and sets
                // rts, so the controller ends idle without READY_TO_SEND being set.
                error("Error reading Current panels table.", ErrorCode.PTT_ERROR);
            }
        }

        private void Ptt_TextSet(bool success)
        {
            if (TextSet != null)
                TextSet(success);
            READY_TO_SEND = true;
        }

        private void Ptt_Finished_setText4Lines()
        {
            if (Text4LinesSet != null)
                Text4LinesSet();
            READY_TO_SEND = true;
        }

        /// <summary>
        /// Replaces the static deviceParameters, for every instance, before raising the event, so
        /// handlers can already queue table calls.
        /// </summary>
        private void ptt_ParametersProcessed(Parametri_v2 processedParams, int sourceAddr = -1)
        {
            deviceParameters = processedParams;
            SerialNumber = ptt.SerialNumber;
            if (ParametersProcessed != null)
                ParametersProcessed(processedParams);
            READY_TO_SEND = true;
        }

        /// <summary>
        /// For a single setParameter the device took, the queue advances in ptt_ParameterVerified,
        /// not here.
        /// </summary>
        private void ptt_ParameterSet(bool success)
        {
            if (ParameterSet != null)
                ParameterSet(success);
            if (!success || (int)currCommand.cmd[0] == PTT_SET_MULTIPLE_PARAMS)
                READY_TO_SEND = true;
        }

        /// <summary>
        /// Like the other file paths: in INITIAL_WORK_STATE the FORMAT frame goes out at once,
        /// otherwise this client locks first and formatMemoryClient_Received switches to protected
        /// mode.
        /// </summary>
        private void startMemoryFormat()
        {
            formatMemoryClient = getNewCommunicator();
            formatMemoryClient.Received += new DMVCommunicator.BytesReceived(formatMemoryClient_Received);
            formatMemoryClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            if (state == INITIAL_WORK_STATE)
            {
                sendFORMATcommand();
            }
            else
            {
                state = LOCK_STATE;
                formatMemoryClient.sendRequest(generateLockCommand(true));
            }
        }

        /// <summary>
        /// Only one repeat and no Received handler: the device is not waited on beyond the
        /// communicator's timeout, which resetDeviceClient_udpTimeout turns into the next command.
        /// </summary>
        private void sendResetCommand()
        {
            resetDeviceClient = getNewCommunicator();
            resetDeviceClient.setOnetimeRepeat(1);
            resetDeviceClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(resetDeviceClient_udpTimeout);
            resetDeviceClient.sendRequest(generateRESETcommand());
        }

        /// <summary>
        /// The state is set to −1 because this reply is not a step of any file sequence; the frame
        /// goes to Utils.ADDRESS.
        /// </summary>
        private void sendSetTimeCommand()
        {
            setTimeClient = getNewCommunicator();
            setTimeClient.Received += new DMVCommunicator.BytesReceived(setTimeClient_Received);
            setTimeClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            state = -1;
            setTimeClient.sendRequest(generateSDTcommand(currCommand.time), Utils.ADDRESS);
        }

        /// <summary>
        /// The usual acknowledgement check. A failure aborts the queue through error().
        /// </summary>
        private void setTimeClient_Received(byte[] data, int sourceAddr)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0)
            {
                READY_TO_SEND = true;
            }
            else
            {
                error("Setting time failed.", ErrorCode.UNEXPECTED_ERROR);
            }
        }

        /// <summary>
        /// cmd must have exactly three elements, the same rule generateRCcommand checks before it
        /// builds anything.
        /// </summary>
        private void nextRemoteControlCommand()
        {
            object[] commParams = currCommand.cmd;
            if (commParams == null || commParams.Length != 3)
            {
                error("Unexpected error.", ErrorCode.UNEXPECTED_ERROR);
                return;
            }
            if (remoteControlClient == null)
            {
                remoteControlClient = getNewCommunicator();
                remoteControlClient.Received += new DMVCommunicator.BytesReceived(remoteControlClient_Received);
                remoteControlClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            }
            // Sent to Utils.ADDRESS, like the set-time frame. remoteControlClient_Received frees
            // the queue on acknowledgement and aborts otherwise.
            remoteControlClient.sendRequest(generateRCcommand(commParams), Utils.ADDRESS);
        }

        /// <summary>
        /// The reply goes to serialNumberClient_Received, which raises SerialNumberSet with the
        /// result.
        /// </summary>
        private void sendSetSerialNumberCommand()
        {
            if (serialNumberClient == null)
            {
                serialNumberClient = getNewCommunicator();
                serialNumberClient.Received += new DMVCommunicator.BytesReceived(serialNumberClient_Received);
                serialNumberClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            }
            serialNumberClient.sendRequest(generateSNcommand(currCommand.pomUint));
        }

        /// <summary>
        /// brightnessClient_Received raises ExcntBrightnessSet and frees the queue on either
        /// outcome.
        /// </summary>
        private void sendBrightnessCommand()
        {
            if (brightnessClient == null)
            {
                brightnessClient = getNewCommunicator();
                brightnessClient.Received += new DMVCommunicator.BytesReceived(brightnessClient_Received);
                brightnessClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            }
            brightnessClient.sendRequest(generateBrightnessCommand(currCommand.pomUint));
        }

        /// <summary>
        /// Asks for what remains from currOffset, capped at 65535 because the count is a 16-bit
        /// field: a 70000-byte file is read as 65535 bytes, then 4465.
        /// </summary>
        private void sendRDcommand()
        {
            uint remaining = currReadFile.length - (uint)currReadFile.currOffset;
            Console.WriteLine("<<READING FILE>>");
            readFileClient.sendRequest(generateRDcommand(currReadFile.addr, currReadFile.currOffset, (ushort)(remaining > 65535u ? 65535u : remaining)));
        }

        /// <summary>
        /// Announces the file before any data: name, type, length, CRC16, size and frames go into
        /// the description bytes.
        /// </summary>
        private void sendALLOCcommand()
        {
            sendFileClient.sendRequest(generateALLOCcommand(currSendFile.name, currSendFile.type, currSendFile.length, currSendFile.checksum,
                currSendFile.width, currSendFile.height, currSendFile.frames));
        }

        /// <summary>
        /// Sends the next chunk from currOffset and advances currOffset before the reply arrives. A
        /// rejected chunk is not resent from here; the resend path restarts the whole file at
        /// offset 0.
        /// </summary>
        private void sendWRcommand()
        {
            if (sendFileClient == null)
            {
                sendFileClient = getNewCommunicator();
                sendFileClient.Received += new DMVCommunicator.BytesReceived(sendMediaClient_Received);
                sendFileClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(sendFileClient_udpTimeout);
            }
            if (Utils.WRITE_DELAY_ON)
                sendFileClient.setDelay(Utils.WRITE_FILE_DELAY);
            Console.WriteLine("FILE: " + currSendFile.name + " | type: " + currSendFile.type.ToString() + " | len: " + currSendFile.length.ToString() + " | offset: " + currSendFile.currOffset.ToString());
            int offset = currSendFile.currOffset;
            // The chunk is the smaller of MAX_FILE_DATA_LENGTH and what remains: with a 1000-byte
            // buffer, a 2500-byte file goes out as 980 bytes at 0, 980 at 980 and 540 at 1960.
            int chunkLength = MAX_FILE_DATA_LENGTH + offset > (int)currSendFile.length ? (int)currSendFile.length - offset : MAX_FILE_DATA_LENGTH;
            byte[] chunk = new byte[chunkLength];
            Buffer.BlockCopy(currSendFile.bytes, offset, chunk, 0, chunkLength);
            currSendFile.currOffset += chunkLength;
            sendFileClient.setOnetimeRepeat(2);
            sendFileClient.sendRequest(generateWRcommand(offset, chunk));
        }

        private void sendDELcommand()
        {
            // Only delete-all gets the 3000 one-time timeout; both kinds are sent with one repeat.
            if (currDeleteAll)
                deleteFileClient.setOnetimeTimeout(3000);
            deleteFileClient.setOnetimeRepeat(1);
            deleteFileClient.sendRequest(currDeleteCommand);
        }

        private void sendFORMATcommand()
        {
            // The byte 17 is passed as generateFORMATcommand's fileSystemVersion.
            formatMemoryClient.sendRequest(generateFORMATcommand(17));
        }

        /// <summary>
        /// Called with currReadFile itself, so FileRead and the file argument are the same object.
        /// ImageRead fires only for types isImage accepts, decoded at the width and height given in
        /// the request.
        /// </summary>
        private void fileRead(ELNENORFileDesc file)
        {
            if (FileRead != null)
                FileRead(currReadFile);
            if (file.isImage() && ImageRead != null)
                ImageRead(DecompressImage(file.bytes, file.type, file.width, file.height));
        }

        /// <summary>
        /// The timeout handler for every role set up here except reset; file sending reaches it
        /// through sendFileClient_udpTimeout. In RESTORE_MODE_STATE a silent device is taken as
        /// having switched to work mode, and the lock is released. Any other timeout is an error,
        /// which aborts the queue.
        /// </summary>
        private void udp_timeout()
        {
            if (state == RESTORE_MODE_STATE)
            {
                if (ModeChanged != null)
                    ModeChanged("WORK MODE");
                workMode = true;
                deviceMode = MODE_WORK;
                state = -1;
                // The lock flag is set before the unlock request; unlockClient_Received clears it
                // when the device answers and then frees the queue.
                deviceLocked = true;
                unlockDevice();
            }
            else if (comm is TCP)
            {
                // The TCP communicator closes its connection before every timeout it raises.
                error("Connection interrupted.", ErrorCode.ERROR_CONNECTION_INTERRUPTED);
            }
            else
            {
                error("Connection timed out.", ErrorCode.COMMUNICATION_ERROR);
            }
        }

        /// <summary>
        /// Stops any running communication first. The reply goes to lockClient_Received, which
        /// moves on to the mode change or to the command itself.
        /// </summary>
        private void lockDevice()
        {
            stopCommunication();
            lockClient = getNewCommunicator();
            lockClient.Received += new DMVCommunicator.BytesReceived(lockClient_Received);
            lockClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            lockClient.sendRequest(generateLockCommand(true));
        }

        /// <summary>
        /// Sends an unlock only when this controller believes the device is locked. unlockDevice
        /// stops any communication in progress, and the reply handler's READY_TO_SEND also starts
        /// queued commands.
        /// </summary>
        public void checkAndUnlockDevice()
        {
            if (deviceLocked)
            {
                unlockDevice();
            }
        }

        private void unlockDevice()
        {
            stopCommunication();
            unlockClient = getNewCommunicator();
            unlockClient.Received += new DMVCommunicator.BytesReceived(unlockClient_Received);
            unlockClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            unlockClient.sendRequest(generateLockCommand(false));
        }

        /// <summary>
        /// stopModeClient_Received records MODE_STOP and runs the current command.
        /// </summary>
        private void toStopMode()
        {
            stopCommunication();
            stopModeClient = getNewCommunicator();
            stopModeClient.Received += new DMVCommunicator.BytesReceived(stopModeClient_Received);
            stopModeClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            stopModeClient.sendRequest(generateCWMcommand(MODE_STOP));
        }

        /// <summary>
        /// protectedModeClient_Received records MODE_PROTECTED and runs the current command.
        /// </summary>
        private void toProtectedMode()
        {
            stopCommunication();
            protectedModeClient = getNewCommunicator();
            protectedModeClient.Received += new DMVCommunicator.BytesReceived(protectedModeClient_Received);
            protectedModeClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
            protectedModeClient.sendRequest(generateCWMcommand(MODE_PROTECTED));
        }

        /// <summary>
        /// Every error except DEVICE_MODE_ERROR aborts: the queue is cleared and rts set, but no
        /// client is stopped. Mode errors leave the queue and rts as they were, so callers that
        /// need the queue gone, such as lockClient_Received, abort on their own. Error is raised
        /// after any abort.
        /// </summary>
        private void error(string errorMessage, ErrorCode errorCode = ErrorCode.UNEXPECTED_ERROR)
        {
            if (errorCode != ErrorCode.DEVICE_MODE_ERROR)
                abort();
            if (Error != null)
                Error(errorMessage, errorCode);
        }

        /// <summary>
        /// Local bookkeeping only: nothing is sent, and deviceMode and deviceLocked keep their
        /// values. The next time the queue runs empty, a deviceMode other than work can still
        /// trigger toWorkMode.
        /// </summary>
        public void abort()
        {
            commandQueue.Clear();
            reset();
            workMode = true;
            state = -1;
            rts = true;
        }
        #endregion

        #region Device responses
        /// <summary>
        /// Both outcomes raise ExcntBrightnessSet and free the queue; a refusal is not treated as
        /// an error.
        /// </summary>
        private void brightnessClient_Received(byte[] data, int sourceAddr = -1)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0)
            {
                if (ExcntBrightnessSet != null)
                    ExcntBrightnessSet(true);
                READY_TO_SEND = true;
            }
            else
            {
                if (ExcntBrightnessSet != null)
                    ExcntBrightnessSet(false);
                READY_TO_SEND = true;
            }
        }

        /// <summary>
        /// The usual acknowledgement check; on success the result is reported and the queue moves
        /// on.
        /// </summary>
        private void serialNumberClient_Received(byte[] data, int sourceAddr = -1)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0)
            {
                if (SerialNumberSet != null)
                    SerialNumberSet(true);
                READY_TO_SEND = true;
            }
            else
            {
                if (SerialNumberSet != null)
                    SerialNumberSet(false);
            }
        }

        /// <summary>
        /// Any reply other than a plain acknowledgement is an UNEXPECTED_ERROR, which clears the
        /// queue.
        /// </summary>
        private void remoteControlClient_Received(byte[] data, int sourceAddr)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0)
            {
                READY_TO_SEND = true;
            }
            else
            {
                error("Remote control error.", ErrorCode.UNEXPECTED_ERROR);
            }
        }

        /// <summary>
        /// Reports true through LEDErrorsReceieved when any value in the table is non-zero, false
        /// when all are zero. A null table or an unparsable field is an INVALID_PARAMETERS error.
        /// </summary>
        private void ledErr_TableProcessed(FormatedTable processedTable)
        {
            if (processedTable == null)
            {
                error("Invalid table received.", ErrorCode.INVALID_PARAMETERS);
                READY_TO_SEND = true;
                return;
            }
            List<int> errorValues = new List<int>();
            foreach (string[] row in processedTable.Rows)
            {
                // Each row's first column holds the values separated by ';', for example "0;0;3",
                // which gives a report of true.
                string[] fields = row[0].Split(';');
                foreach (string field in fields)
                {
                    int value;
                    if (int.TryParse(field, out value))
                        errorValues.Add(value);
                    else
                    {
                        // error() clears the queue first, so the READY_TO_SEND that follows finds
                        // nothing queued and only decides about work mode.
                        error("Invalid table received.", ErrorCode.INVALID_PARAMETERS);
                        READY_TO_SEND = true;
                        return;
                    }
                }
            }
            if (LEDErrorsReceieved != null)
            {
                foreach (int value in errorValues)
                {
                    if (value != 0)
                    {
                        LEDErrorsReceieved(true);
                        READY_TO_SEND = true;
                        return;
                    }
                }
                LEDErrorsReceieved(false);
            }
            READY_TO_SEND = true;
        }

        /// <summary>
        /// Steps through LOCK, then CHANGE_MODE to stop, then INITIAL_WORK while chunks arrive;
        /// RESTORE_MODE and UNLOCK handle the acknowledgements of the wind-down frames.
        /// </summary>
        private void readFileClient_Received(byte[] data, int sourceAddr)
        {
            if (data == null)
            {
                error("Unexpected error.", ErrorCode.UNEXPECTED_ERROR);
            }
            else if (state == LOCK_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = CHANGE_MODE_STATE;
                    readFileClient.sendRequest(generateCWMcommand(MODE_STOP));
                }
                else
                {
                    // A DEVICE_MODE_ERROR, so the queue is kept and rts stays false.
                    error("Lock failed", ErrorCode.DEVICE_MODE_ERROR);
                }
            }
            else if (state == CHANGE_MODE_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    if (ModeChanged != null)
                        ModeChanged("STOP MODE");
                    workMode = false;
                    state = INITIAL_WORK_STATE;
                    sendRDcommand();
                }
                else
                {
                    // The mode error keeps the queue, and an unlock request follows so the lock
                    // taken in LOCK_STATE is released.
                    error("Change mode failed.", ErrorCode.DEVICE_MODE_ERROR);
                    state = UNLOCK_STATE;
                    readFileClient.sendRequest(generateLockCommand(false));
                }
            }
            else if (state == INITIAL_WORK_STATE)
            {
                bool readFailed = false;
                // A read reply has 0x89 at byte 9 and 2 at byte 12, the chunk length in bytes
                // 18–19 and the data from byte 20. A reply without that header raises no error and
                // sends nothing.
                if (data.Length > 19 && data[9] == 0x89 && data[12] == 2)
                {
                    int chunkLength = data[18] * 256 + data[19];
                    byte[] chunk = new byte[chunkLength];
                    // The reply must be longer than 20 + chunkLength, leaving at least one byte
                    // after the data.
                    if (data.Length > 20 + chunkLength)
                    {
                        Buffer.BlockCopy(data, 20, chunk, 0, chunkLength);
                        // Chunks are appended in arrival order to a new array, and currOffset
                        // counts the bytes received so far.
                        List<byte> fileBytes = new List<byte>();
                        if (currReadFile.bytes != null)
                            fileBytes.AddRange(currReadFile.bytes);
                        fileBytes.AddRange(chunk);
                        currReadFile.bytes = fileBytes.ToArray();
                        currReadFile.currOffset += chunkLength;
                        if (currReadFile.length > currReadFile.currOffset)
                        {
                            uint remaining = currReadFile.length - (uint)currReadFile.currOffset;
                            // The next request asks for what remains, with the same 65535 cap as
                            // sendRDcommand.
                            readFileClient.sendRequest(generateRDcommand(currReadFile.addr, currReadFile.currOffset, (ushort)(remaining > 65535u ? 65535u : remaining)));
                        }
                        else
                        {
                            fileRead(currReadFile);
                            if (commandsExist())
                            {
                                state = INITIAL_WORK_STATE;
                                // With commands left, the next one runs at once; with none,
                                // READY_TO_SEND goes on to decide about work mode.
                                READY_TO_SEND = true;
                            }
                            else
                            {
                                state = RESTORE_MODE_STATE;
                                READY_TO_SEND = true;
                            }
                        }
                    }
                    else
                    {
                        readFailed = true;
                    }
                }
                if (readFailed)
                {
                    error("Read failed.", ErrorCode.FILE_SYSTEM_ERROR);
                }
            }
            else if (state == RESTORE_MODE_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = UNLOCK_STATE;
                    readFileClient.sendRequest(generateLockCommand(false));
                }
                else
                {
                    error("Restore work mode failed.", ErrorCode.DEVICE_MODE_ERROR);
                    state = UNLOCK_STATE;
                    readFileClient.sendRequest(generateLockCommand(false));
                }
            }
            else if (state == UNLOCK_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = -1;
                    READY_TO_SEND = true;
                }
                else
                {
                    error("Unlock failed.", ErrorCode.DEVICE_MODE_ERROR);
                }
            }
        }

        /// <summary>
        /// Steps through LOCK, CHANGE_MODE to stop, INITIAL_WORK for the ALLOC reply, then
        /// SEND_FILE for each chunk, with RESTORE_MODE and UNLOCK for the wind-down. FileSent
        /// reports false on every failure it handles, and true once, when the last chunk is
        /// accepted.
        /// </summary>
        private void sendMediaClient_Received(byte[] data, int sourceAddr)
        {
            if (data == null)
            {
                error("Unexpected error.", ErrorCode.UNEXPECTED_ERROR);
            }
            else if (state == LOCK_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = CHANGE_MODE_STATE;
                    sendFileClient.sendRequest(generateCWMcommand(MODE_STOP));
                }
                else
                {
                    error("Lock failed", ErrorCode.DEVICE_MODE_ERROR);
                    if (FileSent != null)
                        FileSent(false);
                }
            }
            else if (state == CHANGE_MODE_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    if (ModeChanged != null)
                        ModeChanged("STOP MODE");
                    workMode = false;
                    state = INITIAL_WORK_STATE;
                    sendALLOCcommand();
                }
                else
                {
                    error("Change mode failed.", ErrorCode.DEVICE_MODE_ERROR);
                    if (FileSent != null)
                        FileSent(false);
                    state = UNLOCK_STATE;
                    sendFileClient.sendRequest(generateLockCommand(false));
                }
            }
            else if (state == INITIAL_WORK_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = SEND_FILE_STATE;
                    // sentFileIndex counts successful ALLOCs since the last reset(), starting from
                    // −1, so the first file gets 0. The resend path passes it as the list start
                    // index and, plus one, as the 1-based delete index.
                    sentFileIndex++;
                    Console.WriteLine("SentFileIndex: " + sentFileIndex.ToString());
                    // The first chunk starts at offset 0; each later chunk goes out from the
                    // SEND_FILE_STATE branch.
                    sendWRcommand();
                }
                else
                {
                    error("Alloc failed.", ErrorCode.FILE_SYSTEM_ERROR);
                    if (FileSent != null)
                        FileSent(false);
                }
            }
            else if (state == SEND_FILE_STATE)
            {
                // A chunk acknowledgement has 0x86 at byte 9, 20 at byte 12 and a flag at byte 13.
                // A flag of 1 ends the transfer as sent even if bytes remain; any other flag
                // continues while currOffset is short of the length.
                if (data.Length > 13 && data[9] == 0x86 && data[12] == 20)
                {
                    resendFileRep = 0;
                    if (data[13] != 1 && currSendFile.currOffset < currSendFile.length)
                    {
                        sendWRcommand();
                    }
                    else
                    {
                        if (FileSent != null)
                            FileSent(true);
                        if (commandsExist())
                        {
                            state = INITIAL_WORK_STATE;
                            READY_TO_SEND = true;
                        }
                        else
                        {
                            state = RESTORE_MODE_STATE;
                            READY_TO_SEND = true;
                        }
                    }
                }
                else
                {
                    // A rejected chunk starts the resend path: list the files of this type from
                    // sentFileIndex, then delete the partial file or queue the write again.
                    resendFileRep++;
                    if (resendFileRep > 3)
                    {
                        error("Sending file failed.", ErrorCode.FILE_SYSTEM_ERROR);
                        if (FileSent != null)
                            FileSent(false);
                    }
                    else
                    {
                        state = RESEND_FILE_STATE;
                        // The list reply comes to listClient_Received while the state is
                        // RESEND_FILE_STATE, which sends it down the resend branch there.
                        fileListClient = getNewCommunicator();
                        fileListClient.Received += new DMVCommunicator.BytesReceived(listClient_Received);
                        fileListClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
                        fileListClient.sendRequest(generateLSTcommand(currSendFile.type, sentFileIndex));
                    }
                }
            }
            else if (state == RESTORE_MODE_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = UNLOCK_STATE;
                    sendFileClient.sendRequest(generateLockCommand(false));
                }
                else
                {
                    error("Restore work mode failed.", ErrorCode.DEVICE_MODE_ERROR);
                    state = UNLOCK_STATE;
                    sendFileClient.sendRequest(generateLockCommand(false));
                }
            }
            else if (state == UNLOCK_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = -1;
                    READY_TO_SEND = true;
                }
                else
                {
                    error("Unlock failed.", ErrorCode.DEVICE_MODE_ERROR);
                }
            }
        }

        /// <summary>
        /// A list reply has 0x89 at byte 9 and 1 at byte 12, the first and last entry numbers at
        /// bytes 14–17, a last-page flag at byte 18, and entries from byte 19. Anything shorter
        /// than 19 bytes is an error that clears the queue.
        /// </summary>
        private void listClient_Received(byte[] data, int sourceAddr)
        {
            if (data == null || data.Length <= 18 || data[9] != 0x89 || data[12] != 1)
            {
                error("Could not get file list.", ErrorCode.FILE_SYSTEM_ERROR);
                return;
            }
            int from = data[14] * 256 + data[15];
            int to = data[16] * 256 + data[17];
            bool lastPage = data[18] == 1;
            // from greater than to means the page holds no entries; only the last-page flag is
            // used.
            if (from <= to)
            {
                try
                {
                    int pos = 19;
                    for (int i = from; i <= to; i++)
                    {
                        ELNENORFileDesc fileDesc = new ELNENORFileDesc();
                        // Each entry starts with the type and a big-endian 16-bit address.
                        fileDesc.type = data[pos++];
                        fileDesc.addr = (ushort)(data[pos++] * 256 + data[pos++]);
                        // For images the two size bytes are width and height. Type 5 stores the
                        // width in bytes of eight pixels, so 16 means 128; type 12 also stores
                        // half the height, so 24 means 48.
                        if (fileDesc.isImage())
                        {
                            fileDesc.width = data[pos];
                            fileDesc.height = data[pos + 1];
                            if (fileDesc.type == 5)
                            {
                                fileDesc.width = fileDesc.width * 8;
                            }
                            else if (fileDesc.type == 12)
                            {
                                fileDesc.width = fileDesc.width * 8;
                                fileDesc.height = fileDesc.height * 2;
                            }
                        }
                        // For animations and wipes the same two bytes are a big-endian frame count
                        // instead.
                        if (fileDesc.isAnimation() || fileDesc.isWipe())
                        {
                            fileDesc.frames = data[pos] * 256 + data[pos + 1];
                        }
                        // These two bytes are skipped for every entry, whatever they were read as.
                        pos += 2;
                        // The length is three bytes, high first, placed into a little-endian uint:
                        // 0x01 0x02 0x03 gives 66051.
                        byte[] lengthBytes = new byte[4];
                        lengthBytes[3] = 0;
                        lengthBytes[2] = data[pos++];
                        lengthBytes[1] = data[pos++];
                        lengthBytes[0] = data[pos++];
                        fileDesc.length = BitConverter.ToUInt32(lengthBytes, 0);
                        // A 16-bit checksum follows, high byte first.
                        fileDesc.checksum = (ushort)(data[pos++] * 256 + data[pos++]);
                        List<byte> nameBytes = new List<byte>();
                        // The name runs up to a zero byte and is read as ASCII. The loop also
                        // stops two bytes short of the end, so a name that runs past that point is
                        // cut off there.
                        while (pos + 2 < data.Length && data[pos] != 0)
                            nameBytes.Add(data[pos++]);
                        fileDesc.name = Encoding.ASCII.GetString(nameBytes.ToArray());
                        // On the terminator, only the zero is skipped; a non-zero byte here is
                        // taken as a length and skipped along with the bytes it counts.
                        if (data[pos] != 0)
                            pos += data[pos] + 1;
                        else
                            pos++;
                        // One more byte closes each entry, matching the extra zero that
                        // generateFileDescriptionBytes adds after the name.
                        pos++;
                        fileList.Add(fileDesc);
                    }
                }
                catch
                {
                    // A malformed page discards every entry collected so far and counts as the
                    // last page, so outside the resend path FileListReceived gets an empty list.
                    lastPage = true;
                    if (fileList != null)
                        fileList.Clear();
                }
            }
            if (lastPage)
            {
                if (state == RESEND_FILE_STATE)
                {
                    // Retry after a bad chunk: if files of this type are listed, the one at
                    // sentFileIndex (0-based, so sent as sentFileIndex + 1) is deleted and
                    // deleteFileClient_Received queues the write again; if none are listed, the
                    // write is queued straight away, again from offset 0.
                    if (fileList.Count > 0)
                    {
                        deleteFileClient = getNewCommunicator();
                        deleteFileClient.Received += new DMVCommunicator.BytesReceived(deleteFileClient_Received);
                        deleteFileClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(udp_timeout);
                        deleteFileClient.sendRequest(generateDELcommand(currSendFile.type, sentFileIndex + 1));
                        // Undoes the ALLOC increment: the write queued after the delete allocates,
                        // and counts, again.
                        sentFileIndex--;
                    }
                    else
                    {
                        // With nothing listed, the write restarts from offset 0 without a delete.
                        // Unlike the delete path, the rest of the queue is kept and this write
                        // goes to its back.
                        lastWriteCommand.file.currOffset = 0;
                        commandQueue.Enqueue(lastWriteCommand);
                        READY_TO_SEND = true;
                    }
                }
                else
                {
                    // Handlers get the controller's own list, which is cleared as soon as they
                    // return, so they must copy any entries they want to keep.
                    if (FileListReceived != null)
                        FileListReceived(fileList);
                    fileList.Clear();
                    READY_TO_SEND = true;
                }
            }
            else
            {
                // The next page starts just after the last entry of this one, for the type stored
                // in currListType.
                fileListClient.sendRequest(generateLSTcommand(currListType, to + 1));
            }
        }

        /// <summary>
        /// Status 0, 21 or 15 at byte 12 all count as a completed delete. In RESEND_FILE_STATE a
        /// successful delete restarts the write that failed.
        /// </summary>
        private void deleteFileClient_Received(byte[] data, int sourceAddr)
        {
            if (data == null)
            {
                error("Unexpected error.", ErrorCode.UNEXPECTED_ERROR);
            }
            else if (state == INITIAL_WORK_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && (data[12] == 0 || data[12] == 21 || data[12] == 15))
                {
                    if (FileDeleted != null)
                        FileDeleted(true);
                    READY_TO_SEND = true;
                }
                else
                {
                    error("Delete failed.", ErrorCode.FILE_SYSTEM_ERROR);
                    if (FileDeleted != null)
                        FileDeleted(false);
                }
            }
            else if (state == RESEND_FILE_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && (data[12] == 0 || data[12] == 21 || data[12] == 15))
                {
                    // Clearing the queue drops every other pending command, so only the restarted
                    // write runs next.
                    commandQueue.Clear();
                    lastWriteCommand.file.currOffset = 0;
                    commandQueue.Enqueue(lastWriteCommand);
                    READY_TO_SEND = true;
                }
                else
                {
                    error("Delete failed.", ErrorCode.FILE_SYSTEM_ERROR);
                    if (FileDeleted != null)
                        FileDeleted(false);
                }
            }
            else if (state == RESTORE_MODE_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = UNLOCK_STATE;
                    deleteFileClient.sendRequest(generateLockCommand(false));
                }
                else
                {
                    error("Restore work mode failed.", ErrorCode.DEVICE_MODE_ERROR);
                    commandQueue.Clear();
                    state = UNLOCK_STATE;
                    deleteFileClient.sendRequest(generateLockCommand(false));
                }
            }
            else if (state == UNLOCK_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = -1;
                    READY_TO_SEND = true;
                }
                else
                {
                    error("Unlock failed.", ErrorCode.DEVICE_MODE_ERROR);
                }
            }
        }

        /// <summary>
        /// Steps through LOCK, CHANGE_MODE to protected, then INITIAL_WORK for the FORMAT reply,
        /// with RESTORE_MODE and UNLOCK for the wind-down.
        /// </summary>
        private void formatMemoryClient_Received(byte[] data, int sourceAddr)
        {
            if (data == null)
            {
                error("Unexpected error.", ErrorCode.UNEXPECTED_ERROR);
            }
            else if (state == LOCK_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = CHANGE_MODE_STATE;
                    formatMemoryClient.sendRequest(generateCWMcommand(MODE_PROTECTED));
                }
                else
                {
                    error("Lock failed", ErrorCode.DEVICE_MODE_ERROR);
                    if (FormatCompleted != null)
                        FormatCompleted(false);
                }
            }
            else if (state == CHANGE_MODE_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    if (ModeChanged != null)
                        ModeChanged("PROTECTED MODE");
                    workMode = false;
                    state = INITIAL_WORK_STATE;
                    sendFORMATcommand();
                }
                else
                {
                    error("Change mode failed.", ErrorCode.DEVICE_MODE_ERROR);
                    if (FormatCompleted != null)
                        FormatCompleted(false);
                    state = UNLOCK_STATE;
                    formatMemoryClient.sendRequest(generateLockCommand(false));
                }
            }
            else if (state == INITIAL_WORK_STATE)
            {
                // Every FORMAT reply completes the command: FormatCompleted reports whether it was
                // a plain acknowledgement, and the queue moves on either way.
                if (FormatCompleted != null)
                {
                    if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                        FormatCompleted(true);
                    else
                        FormatCompleted(false);
                }
                if (commandsExist())
                {
                    state = INITIAL_WORK_STATE;
                    READY_TO_SEND = true;
                }
                else
                {
                    state = RESTORE_MODE_STATE;
                    READY_TO_SEND = true;
                }
            }
            else if (state == RESTORE_MODE_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = UNLOCK_STATE;
                    formatMemoryClient.sendRequest(generateLockCommand(false));
                }
                else
                {
                    error("Restore work mode failed.", ErrorCode.DEVICE_MODE_ERROR);
                    state = UNLOCK_STATE;
                    formatMemoryClient.sendRequest(generateLockCommand(false));
                }
            }
            else if (state == UNLOCK_STATE)
            {
                if (data.Length > 12 && data[9] == 0x86 && data[12] == 0)
                {
                    state = -1;
                    READY_TO_SEND = true;
                }
                else
                {
                    error("Unlock failed.", ErrorCode.DEVICE_MODE_ERROR);
                }
            }
        }

        /// <summary>
        /// Reads the active image index from column 3 of row 0. A parse failure is an error, which
        /// clears the queue, and the finally block still frees the controller.
        /// </summary>
        private void activeImage_TableProcessed(FormatedTable processedTable)
        {
            try
            {
                try
                {
                    int index = int.Parse(processedTable.getValues()[0][3]);
                    if (ActiveImageIndexRead != null)
                        ActiveImageIndexRead(index);
                }
                catch
                {
                    error("Invalid table received.", ErrorCode.INVALID_PARAMETERS);
                }
            }
            finally
            {
                READY_TO_SEND = true;
            }
        }

        /// <summary>
        /// The same as activeImage_TableProcessed, but the index comes from column 6 of row 0.
        /// </summary>
        private void activeImage2_TableProcessed(FormatedTable processedTable)
        {
            try
            {
                try
                {
                    int index = int.Parse(processedTable.getValues()[0][6]);
                    if (ActiveImageIndexRead != null)
                        ActiveImageIndexRead(index);
                }
                catch
                {
                    error("Invalid table received.", ErrorCode.INVALID_PARAMETERS);
                }
            }
            finally
            {
                READY_TO_SEND = true;
            }
        }

        /// <summary>
        /// Every tool error becomes a PTT_ERROR, which clears the queue through error().
        /// </summary>
        private void ptt_Error(string errorMessage)
        {
            error(errorMessage, ErrorCode.PTT_ERROR);
        }

        /// <summary>
        /// The second step of setting the active image. After the table field is written, the
        /// "Change!" parameter of "Dynamic panels" is set to "1", and activeImage_ParameterSet ends
        /// the command. A failed write, or no parameters, ends it here with false.
        /// </summary>
        private void activeImage_TableFieldSet(bool success)
        {
            if (!success || deviceParameters == null)
            {
                if (ActiveImageSet != null)
                    ActiveImageSet(false);
                READY_TO_SEND = true;
                return;
            }
            Parametar_v2 changeParameter = deviceParameters.ParamList.Find(x => x.Name.Equals("Change!") && x.Group.Equals("Dynamic panels"));
            ptt.Error += new ParametersAndTablesTool.ErrorOccurred(ptt_Error);
            // Swaps the ParameterSet handler so the reply to "Change!" goes to
            // activeImage_ParameterSet.
            ptt.ParameterSet -= new ParametersAndTablesTool.SetParamResponseReceived(ptt_ParameterSet);
            ptt.ParameterSet += new ParametersAndTablesTool.SetParamResponseReceived(activeImage_ParameterSet);
            ptt.setParameter(changeParameter, "1");
        }

        private void activeImage_ParameterSet(bool success)
        {
            if (ActiveImageSet != null)
                ActiveImageSet(success);
            READY_TO_SEND = true;
        }

        /// <summary>
        /// Parses column 1 of the single returned row as the brightness for currBLlevel. The
        /// finally block frees the queue even after a parse error.
        /// </summary>
        private void brightnessLevel_TableProcessed(FormatedTable processedTable)
        {
            try
            {
                try
                {
                    int brightness = int.Parse(processedTable.getValues()[0][1]);
                    if (BrightnessLevelRead != null)
                        BrightnessLevelRead(currBLlevel, brightness);
                }
                catch
                {
                    error("Invalid table received.", ErrorCode.INVALID_PARAMETERS);
                }
            }
            finally
            {
                READY_TO_SEND = true;
            }
        }

        /// <summary>
        /// Reports currBLlevel with the tool's result and frees the queue; a failed write is not
        /// treated as an error.
        /// </summary>
        private void brightnessLevel_TableFieldSet(bool success)
        {
            if (BrightnessLevelSet != null)
                BrightnessLevelSet(currBLlevel, success);
            READY_TO_SEND = true;
        }

        /// <summary>
        /// Parses column 0 of the returned row as the lux value for currBLlevel.
        /// </summary>
        private void luxLevel_TableProcessed(FormatedTable processedTable)
        {
            try
            {
                try
                {
                    int lux = int.Parse(processedTable.getValues()[0][0]);
                    if (LuxLevelRead != null)
                        LuxLevelRead(currBLlevel, lux);
                }
                catch
                {
                    error("Invalid table received.", ErrorCode.INVALID_PARAMETERS);
                }
            }
            finally
            {
                READY_TO_SEND = true;
            }
        }

        private void luxLevel_TableFieldSet(bool success)
        {
            if (LuxLevelSet != null)
                LuxLevelSet(currBLlevel, success);
            READY_TO_SEND = true;
        }

        /// <summary>
        /// The end of a PTT_SET_TABLE write: the result is reported and the queue moves on either
        /// way.
        /// </summary>
        private void tableFieldSet(bool success)
        {
            if (TableFieldSet != null)
                TableFieldSet(success);
            READY_TO_SEND = true;
        }

        /// <summary>
        /// On success the mode checks from READY_TO_SEND are repeated, so the mode change or the
        /// command follows the lock directly.
        /// </summary>
        private void lockClient_Received(byte[] data, int sourceAddr)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0)
            {
                deviceLocked = true;
                if (ModeChanged != null)
                    ModeChanged("LOCKED");
                if (currCommand.requiredMode == MODE_PROTECTED && deviceMode != MODE_PROTECTED)
                    toProtectedMode();
                else if (currCommand.requiredMode == MODE_STOP && deviceMode != MODE_PROTECTED && deviceMode != MODE_STOP)
                    toStopMode();
                else
                    executeCurrentCommand();
            }
            else
            {
                // error() keeps the queue for mode errors, but nothing follows a refused lock.
                abort();
                error("Lock failed.", ErrorCode.DEVICE_MODE_ERROR);
            }
        }

        /// <summary>
        /// Clears the lock flag, resets the state to −1, and frees the queue, which starts any
        /// queued commands.
        /// </summary>
        private void unlockClient_Received(byte[] data, int sourceAddr)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0)
            {
                state = -1;
                deviceLocked = false;
                if (ModeChanged != null)
                    ModeChanged("UNLOCKED");
                READY_TO_SEND = true;
            }
            else
            {
                error("Unlock failed.", ErrorCode.DEVICE_MODE_ERROR);
            }
        }

        /// <summary>
        /// Records protected mode before running the command, so later commands that need it skip
        /// the switch.
        /// </summary>
        private void protectedModeClient_Received(byte[] data, int sourceAddr)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0)
            {
                deviceMode = MODE_PROTECTED;
                if (ModeChanged != null)
                    ModeChanged("PROTECTED MODE");
                executeCurrentCommand();
            }
            else
            {
                error("Protected mode failed.", ErrorCode.DEVICE_MODE_ERROR);
            }
        }

        /// <summary>
        /// Records stop mode; a later command that needs stop mode then runs without another
        /// switch.
        /// </summary>
        private void stopModeClient_Received(byte[] data, int sourceAddr)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0)
            {
                deviceMode = MODE_STOP;
                if (ModeChanged != null)
                    ModeChanged("STOP MODE");
                executeCurrentCommand();
            }
            else
            {
                error("Stop mode failed.", ErrorCode.DEVICE_MODE_ERROR);
            }
        }
        #endregion

        #region Image compression
        /// <summary>
        /// Compresses one still image against an all-zero previous frame, so for 1-bit images the
        /// XOR step leaves the pixels unchanged. Both compressing branches dispose bitmap, and any
        /// 24bpp copy made for them. isLegacyType adds the leading byte (1 for seven-colour coding,
        /// 0 otherwise) that DekompresujNizBajtovaDownloadFromDisplay reads.
        /// </summary>
        public static byte[] CompressImage(Bitmap bitmap, int type, bool isLegacyType = false)
        {
            if (bitmap == null)
                return null;
            bool floating = true;
            int width = bitmap.Width;
            int height = bitmap.Height;
            if (type == COMPRESSION_TYPE_BW)
            {
                // The 1-bit frame needs width × height divisible by 8; 128 × 48 gives 768 bytes.
                byte[] lastFrame = new byte[height * width / 8];
                byte[] compressed = null;
                // The compressors index the saved BMP as three bytes per pixel, so other pixel
                // formats are first drawn onto a 24bpp copy.
                if (bitmap.PixelFormat != PixelFormat.Format24bppRgb)
                {
                    Bitmap converted = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
                    Graphics graphics = Graphics.FromImage(converted);
                    graphics.DrawImage(bitmap, new Point(0, 0));
                    graphics.Dispose();
                    compressed = CompressBWFrame(converted, lastFrame, floating, width, height);
                }
                else
                {
                    compressed = CompressBWFrame(bitmap, lastFrame, floating, width, height);
                }
                bitmap.Dispose();
                return compressed;
            }
            else if (type == COMPRESSION_TYPE_RGB)
            {
                byte[] lastFrame = new byte[height * width * 3];
                byte[] compressed = null;
                if (bitmap.PixelFormat != PixelFormat.Format24bppRgb)
                {
                    Bitmap converted = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
                    Graphics graphics = Graphics.FromImage(converted);
                    graphics.DrawImage(bitmap, new Point(0, 0));
                    graphics.Dispose();
                    compressed = CompressRGBFrame(converted, lastFrame, false, bTRS, false, floating, width, height, isLegacyType);
                }
                else
                {
                    compressed = CompressRGBFrame(bitmap, lastFrame, false, bTRS, false, floating, width, height, isLegacyType);
                }
                bitmap.Dispose();
                return compressed;
            }
            return null;
        }

        /// <summary>
        /// Packs the frame to one bit per pixel, XORs it with bLast, keeps the packed bits in the
        /// static bLastFrame, and run-length codes the difference.
        /// </summary>
        private static byte[] CompressBWFrame(Bitmap Frame, byte[] bLast, bool floating = false, int flWidth = 0, int flHeight = 0)
        {
            int frameSize = flHeight * flWidth / 8;
            byte[] frameBits = new byte[frameSize];
            MemoryStream stream = new MemoryStream();
            // Saving as BMP exposes the raw pixels after a 54-byte header, rows bottom-up in B, G,
            // R order. The indexing assumes each row is exactly width × 3 bytes, which holds when
            // width × 3 is a multiple of 4, and width must be a multiple of 8.
            Frame.Save(stream, ImageFormat.Bmp);
            byte[] bmpBytes = stream.ToArray();
            byte[] pixels = new byte[bmpBytes.Length - 54];
            for (int i = 0; i < bmpBytes.Length - 54; i++)
            {
                pixels[i] = bmpBytes[54 + i];
            }
            for (int row = 0; row < flHeight; row++)
            {
                for (int col = 0; col < flWidth; col++)
                {
                    // BMP rows are stored bottom-up, so output row 0 reads the last stored row.
                    int pixelPos = (flHeight - 1 - row) * flWidth * 3 + col * 3;
                    // A pixel is lit if any channel is non-zero.
                    if (pixels[pixelPos + 2] > 0 | pixels[pixelPos + 1] > 0 | pixels[pixelPos] > 0)
                    {
                        // The leftmost pixel of each byte is its top bit: column 0 gives 0x80 and
                        // column 7 gives 0x01.
                        byte mask = (byte)Math.Pow(2d, 7 - col % 8);
                        frameBits[row * flWidth / 8 + col / 8] |= mask;
                    }
                }
            }
            Frame.Dispose();
            if (bLast == null)
                bLast = new byte[frameSize];
            if (bLastFrame == null)
                bLastFrame = new byte[frameSize];
            byte[] diff = new byte[frameSize];
            for (int i = 0; i < diff.Length; i++)
            {
                // From the second animation frame on, bLast is the same array as bLastFrame, so
                // the difference must be computed before the copy below overwrites it.
                diff[i] = (byte)(frameBits[i] ^ bLast[i]);
            }
            // The static buffer may have been sized for a different frame; CopyTo then throws, and
            // the copy is skipped.
            try
            {
                frameBits.CopyTo(bLastFrame, 0);
            }
            catch
            {
            }
            // At most two output bytes per input byte, since a lone 0 or 0xFF becomes a two-byte
            // pair.
            byte[] compressed = new byte[frameSize * 2];
            int runLength = 0;
            int compressedLength = 0;
            // Bytes other than 0 and 0xFF are copied as they are. A run of zeros becomes (0,
            // count) and a run of 0xFF becomes (0xFF, count): the bytes 00 00 00 3C FF FF encode
            // as 00 03 3C FF 02.
            for (int i = 0; i < frameSize; i++)
            {
                if (diff[i] != 0 & diff[i] != 0xFF)
                {
                    compressed[compressedLength] = diff[i];
                    compressedLength++;
                }
                else
                {
                    if (diff[i] == 0)
                    {
                        runLength = 0;
                        do
                        {
                            runLength++;
                            i++;
                        } while (i < frameSize && diff[i] == 0);
                        i--;
                        // Runs over 255 are split into full pairs of 255: 600 zeros give 00 FF 00
                        // FF 00 5A.
                        for (int k = 0; k < runLength / 255; k++)
                        {
                            compressed[compressedLength] = 0;
                            compressed[compressedLength + 1] = 0xFF;
                            compressedLength += 2;
                        }
                        // A run that is an exact multiple of 255 emits no remainder pair.
                        if (runLength % 255 != 0)
                        {
                            compressed[compressedLength] = 0;
                            compressed[compressedLength + 1] = (byte)(runLength % 255);
                            if (i < frameSize)
                                compressedLength += 2;
                        }
                    }
                    if (diff[i] == 0xFF)
                    {
                        runLength = 0;
                        do
                        {
                            runLength++;
                            i++;
                        } while (i < frameSize && diff[i] == 0xFF);
                        i--;
                        for (int k = 0; k < runLength / 255; k++)
                        {
                            compressed[compressedLength] = 0xFF;
                            compressed[compressedLength + 1] = 0xFF;
                            compressedLength += 2;
                        }
                        if (runLength % 255 != 0)
                        {
                            compressed[compressedLength] = 0xFF;
                            compressed[compressedLength + 1] = (byte)(runLength % 255);
                            if (i < frameSize)
                                compressedLength += 2;
                        }
                    }
                }
            }
            byte[] result = new byte[compressedLength];
            for (int i = 0; i < compressedLength; i++)
            {
                result[i] = compressed[i];
            }
            return result;
        }

        /// <summary>
        /// Turns a frame into either seven-colour run codes (bTrsFlag), 16-bit true colour
        /// (bTrueColor), or plain run-length coding of the difference colours, and prepends a
        /// prefix byte for isLegacyType.
        /// </summary>
        private static byte[] CompressRGBFrame(Bitmap Frame, byte[] bLast, bool bAnimWipe, bool bTrsFlag, bool bTrueColor, bool floating = false, int flWidth = 0, int flHeight = 0, bool isLegacyType = false)
        {
            int trueColorLength = 0;
            int frameSize = flHeight * flWidth * 3;
            if (bTrueColor)
                frameSize *= 2;
            byte[] frameBytes = new byte[frameSize];
            MemoryStream stream = new MemoryStream();
            Frame.Save(stream, ImageFormat.Bmp);
            byte[] bmpBytes = stream.ToArray();
            byte[] pixels = new byte[bmpBytes.Length - 54];
            for (int i = 0; i < bmpBytes.Length - 54; i++)
            {
                pixels[i] = bmpBytes[54 + i];
            }
            // Reloads the seven-entry palettes that nadjiKodBoje and nadjiBoju read.
            UcitajTRS_RGBKonfiguraciju();
            for (int row = 0; row < flHeight; row++)
            {
                for (int col = 0; col < flWidth; col++)
                {
                    int pixelPos = (flHeight - 1 - row) * flWidth * 3 + col * 3;
                    if (bTrsFlag)
                    {
                        // Corrects the pixel in place and stores it in frameBytes in R, G, B
                        // order, top row first.
                        TRS_Boje.KorigujBoju(pixels, pixelPos);
                        int framePos = row * flWidth * 3 + col * 3;
                        frameBytes[framePos + 2] = pixels[pixelPos];
                        frameBytes[framePos + 1] = pixels[pixelPos + 1];
                        frameBytes[framePos] = pixels[pixelPos + 2];
                    }
                    else if (bTrueColor)
                    {
                        // True colour: each channel goes through Utils.gammaKorekcija16 and is
                        // stored as two bytes, high first, six bytes per pixel.
                        int red = Utils.gammaKorekcija16(pixels[pixelPos + 2]);
                        int green = Utils.gammaKorekcija16(pixels[pixelPos + 1]);
                        int blue = Utils.gammaKorekcija16(pixels[pixelPos]);
                        int framePos = row * flWidth * 6 + col * 6;
                        byte[] valueBytes = BitConverter.GetBytes(Convert.ToUInt16(red));
                        frameBytes[framePos] = valueBytes[1];
                        frameBytes[framePos + 1] = valueBytes[0];
                        valueBytes = BitConverter.GetBytes(Convert.ToUInt16(green));
                        frameBytes[framePos + 2] = valueBytes[1];
                        frameBytes[framePos + 3] = valueBytes[0];
                        valueBytes = BitConverter.GetBytes(Convert.ToUInt16(blue));
                        frameBytes[framePos + 4] = valueBytes[1];
                        frameBytes[framePos + 5] = valueBytes[0];
                        trueColorLength += 6;
                    }
                }
            }
            Frame.Dispose();
            byte[] compressed = null;
            int compressedLength = 0;
            if (bLast == null)
                bLast = new byte[frameSize];
            if (bLastFrame == null)
                bLastFrame = new byte[frameSize];
            if (!bTrueColor)
            {
                // Turns each pixel into a palette code and stores the code difference from the
                // previous frame, both as a code and as the palette colour of that code.
                byte[] diffColors = new byte[frameSize];
                int[] diffCodes = new int[frameSize / 3];
                for (int pos = 0; pos < diffColors.Length - 2; pos += 3)
                {
                    byte[] color = new byte[3];
                    color[0] = bLast[pos];
                    color[1] = bLast[pos + 1];
                    color[2] = bLast[pos + 2];
                    int lastCode = nadjiKodBoje(color);
                    color[0] = frameBytes[pos];
                    color[1] = frameBytes[pos + 1];
                    color[2] = frameBytes[pos + 2];
                    int currentCode = nadjiKodBoje(color);
                    // The difference wraps modulo 7: current code 2 against previous code 5 gives
                    // −3, corrected to 4.
                    int diffCode = (currentCode - lastCode) % 7;
                    if (diffCode < 0)
                        diffCode += 7;
                    boja diffColor = nadjiBoju(diffCode);
                    diffColors[pos] = diffColor.R;
                    diffColors[pos + 1] = diffColor.G;
                    diffColors[pos + 2] = diffColor.B;
                    diffCodes[pos / 3] = diffCode;
                }
                compressed = new byte[frameSize * 2];
                compressedLength = 0;
                if (bTrsFlag)
                {
                    UcitajTRS_RGBKonfiguraciju();
                    int outPos = 0;
                    int count = 0;
                    bool first = true;
                    byte codeByte = 0;
                    int lastCode = -1;
                    int code = -1;
                    // Walks the difference codes, counting runs of equal codes; a run is written
                    // out when the code changes and once more after the loop. The decompressor
                    // reads the top three bits of a byte as the code and the low five as the run
                    // length, 0 meaning the length is in the next byte.
                    for (int pos = 0; pos < frameSize; pos += 3)
                    {
                        code = diffCodes[pos / 3];
                        if (code != lastCode)
                        {
                            if (!first)
                            {
                                // Runs of 32 or more don't fit five bits. A 40-pixel run becomes
                                // the code byte plus 40; a 300-pixel run becomes code, 255, code,
                                // 45; a 270-pixel run becomes code, 255, then one byte with the
                                // code and 15.
                                if (count >= 32)
                                {
                                    int fullRuns = count / 255;
                                    compressed[outPos] = codeByte;
                                    outPos++;
                                    for (int k = 0; k < fullRuns; k++)
                                    {
                                        compressed[outPos] = 0xFF;
                                        outPos++;
                                        if (k + 1 != fullRuns)
                                        {
                                            compressed[outPos] = codeByte;
                                            outPos++;
                                        }
                                    }
                                    if (count % 255 > 0)
                                    {
                                        if (count % 255 >= 32)
                                        {
                                            if (fullRuns > 0)
                                            {
                                                compressed[outPos] = codeByte;
                                                outPos++;
                                            }
                                            compressed[outPos] = (byte)(count % 255);
                                        }
                                        else
                                        {
                                            if (fullRuns == 0)
                                                outPos--;
                                            Utils.umetniBrojacUBajt(ref codeByte, count % 255);
                                            compressed[outPos] = codeByte;
                                        }
                                        outPos++;
                                    }
                                    count = 0;
                                }
                                else
                                {
                                    // A run under 32 fits in the code byte itself.
                                    Utils.umetniBrojacUBajt(ref codeByte, count);
                                    compressed[outPos] = codeByte;
                                    outPos++;
                                    count = 0;
                                }
                            }
                            else
                            {
                                first = false;
                            }
                            // The new run starts from a clean byte holding only the code; its
                            // count is filled in when the run ends.
                            codeByte = 0;
                            Utils.umetniKodBojeUBajt(ref codeByte, code);
                            lastCode = code;
                            count++;
                        }
                        else
                        {
                            count++;
                        }
                    }
                    // Flushes the last run with the same rules as inside the loop.
                    if (count >= 32)
                    {
                        codeByte = 0;
                        Utils.umetniKodBojeUBajt(ref codeByte, code);
                        int fullRuns = count / 255;
                        compressed[outPos] = codeByte;
                        outPos++;
                        for (int k = 0; k < fullRuns; k++)
                        {
                            compressed[outPos] = 0xFF;
                            outPos++;
                            if (k + 1 != fullRuns)
                            {
                                compressed[outPos] = codeByte;
                                outPos++;
                            }
                        }
                        if (count % 255 > 0)
                        {
                            if (count % 255 >= 32)
                            {
                                if (fullRuns > 0)
                                {
                                    compressed[outPos] = codeByte;
                                    outPos++;
                                }
                                compressed[outPos] = (byte)(count % 255);
                            }
                            else
                            {
                                if (fullRuns == 0)
                                    outPos--;
                                Utils.umetniBrojacUBajt(ref codeByte, count % 255);
                                compressed[outPos] = codeByte;
                            }
                        }
                    }
                    else
                    {
                        Utils.umetniBrojacUBajt(ref codeByte, count);
                        compressed[outPos] = codeByte;
                    }
                    // The last write in the loop does not advance outPos, so the length is one
                    // more than outPos.
                    compressedLength = outPos + 1;
                }
                else
                {
                    // Without the seven-colour coding, the difference colour bytes get the same 0
                    // / 0xFF run-length coding as 1-bit frames.
                    int runLength = 0;
                    for (int i = 0; i < frameSize; i++)
                    {
                        if (diffColors[i] != 0 & diffColors[i] != 0xFF)
                        {
                            compressed[compressedLength] = diffColors[i];
                            compressedLength++;
                        }
                        else
                        {
                            if (diffColors[i] == 0)
                            {
                                runLength = 0;
                                do
                                {
                                    runLength++;
                                    i++;
                                } while (i < frameSize && diffColors[i] == 0);
                                i--;
                                for (int k = 0; k < runLength / 255; k++)
                                {
                                    compressed[compressedLength] = 0;
                                    compressed[compressedLength + 1] = 0xFF;
                                    compressedLength += 2;
                                }
                                if (runLength % 255 != 0)
                                {
                                    compressed[compressedLength] = 0;
                                    compressed[compressedLength + 1] = (byte)(runLength % 255);
                                    if (i < frameSize)
                                        compressedLength += 2;
                                }
                            }
                            if (diffColors[i] == 0xFF)
                            {
                                runLength = 0;
                                do
                                {
                                    runLength++;
                                    i++;
                                } while (i < frameSize && diffColors[i] == 0xFF);
                                i--;
                                for (int k = 0; k < runLength / 255; k++)
                                {
                                    compressed[compressedLength] = 0xFF;
                                    compressed[compressedLength + 1] = 0xFF;
                                    compressedLength += 2;
                                }
                                if (runLength % 255 != 0)
                                {
                                    compressed[compressedLength] = 0xFF;
                                    compressed[compressedLength + 1] = (byte)(runLength % 255);
                                    if (i < frameSize)
                                        compressedLength += 2;
                                }
                            }
                        }
                    }
                }
            }
            List<byte> result = new List<byte>();
            // The prefix byte tells the decompressor which coding follows: 1 for the seven-colour
            // runs, 0 for true colour.
            if (isLegacyType)
            {
                if (bTrsFlag)
                    result.Add((byte)1);
                else
                    result.Add((byte)0);
            }
            if (bTrueColor)
            {
                for (int i = 0; i < trueColorLength; i++)
                {
                    result.Add(frameBytes[i]);
                }
            }
            else
            {
                for (int i = 0; i < compressedLength; i++)
                {
                    result.Add(compressed[i]);
                }
            }
            Console.Write(result);
            return result.ToArray();
        }

        /// <summary>
        /// Takes a file type, not a compression type: 22 and 20 are colour, 5, 1, 12, 6 and 11 are
        /// 1-bit, and any other type gives null. The size defaults to 128 × 48.
        /// </summary>
        public static Bitmap DecompressImage(byte[] imageBytes, int type, int width = 128, int height = 48)
        {
            if (type == 22 || type == 20)
            {
                byte[] uncompressed = DekompresujNizBajtovaDownloadFromDisplay(COMPRESSION_TYPE_RGB, imageBytes, width, height, 1);
                return DecompressedFrameDownloadFromDisplayRGB(uncompressed, new Bitmap(width, height, PixelFormat.Format24bppRgb), width, height, null);
            }
            if (type == 5 || type == 1 || type == 12 || type == 6 || type == 11)
            {
                byte[] uncompressed = DekompresujNizBajtovaDownloadFromDisplay(COMPRESSION_TYPE_BW, imageBytes, width, height, 1);
                return DecompressedFrameDownloadFromDisplayBW(uncompressed, new Bitmap(width, height, PixelFormat.Format24bppRgb), width, height, null);
            }
            return null;
        }

        /// <summary>
        /// Takes a compression type (BW or RGB), unlike DecompressImage. Frames are cut from the
        /// decompressed stream one frame size apart.
        /// </summary>
        public static Image[] DecompressAnimation(byte[] animBytes, int type, int width, int height, int frameNum)
        {
            if (type == COMPRESSION_TYPE_BW)
            {
                byte[] uncompressed = DekompresujNizBajtovaDownloadFromDisplay(COMPRESSION_TYPE_BW, animBytes, width, height, frameNum);
                int frameSize = width * height / 8;
                byte[] lastFrame = new byte[frameSize];
                int offset = 0;
                Bitmap[] frames = new Bitmap[frameNum];
                for (int i = 0; i < frameNum; i++)
                {
                    byte[] frameBytes = new byte[frameSize];
                    Buffer.BlockCopy(uncompressed, offset, frameBytes, 0, frameSize);
                    // The 1-bit frame decoder XORs into lastFrame and keeps the result there, so
                    // each frame builds on the one before it.
                    frames[i] = DecompressedFrameDownloadFromDisplayBW(frameBytes, new Bitmap(width, height, PixelFormat.Format24bppRgb), width, height, lastFrame);
                    offset += lastFrame.Length;
                }
                return frames;
            }
            else if (type == COMPRESSION_TYPE_RGB)
            {
                byte[] uncompressed = DekompresujNizBajtovaDownloadFromDisplay(COMPRESSION_TYPE_RGB, animBytes, width, height, frameNum);
                int frameSize = width * height * 3;
                byte[] lastFrame = new byte[frameSize];
                int offset = 0;
                Bitmap[] frames = new Bitmap[frameNum];
                for (int i = 0; i < frameNum; i++)
                {
                    byte[] frameBytes = new byte[frameSize];
                    Buffer.BlockCopy(uncompressed, offset, frameBytes, 0, frameSize);
                    frames[i] = DecompressedFrameDownloadFromDisplayRGB(frameBytes, new Bitmap(width, height, PixelFormat.Format24bppRgb), width, height, lastFrame);
                    offset += lastFrame.Length;
                }
                return frames;
            }
            return null;
        }

        /// <summary>
        /// Loads every frame of a GIF, or of any other file through AviManager, and compresses them
        /// in sequence. Types that isBWAnimWipe accepts use 1-bit frames; others use colour frames.
        /// The per-frame outputs are simply concatenated.
        /// </summary>
        public static byte[] CompressAnimWipe(string sFileName, int type)
        {
            int height = 0;
            int width = 0;
            int frameCount = 0;
            Bitmap[] frames = null;
            string extension = Path.GetExtension(sFileName);
            if (extension == ".gif")
            {
                using (Image gif = Image.FromFile(sFileName))
                {
                    width = gif.Width;
                    height = gif.Height;
                    // libgdiplus gives a one-frame GIF the page dimension only, not the time one.
                    FrameDimension dimension = new FrameDimension(gif.FrameDimensionsList[0]);
                    frameCount = gif.GetFrameCount(dimension);
                    frames = new Bitmap[frameCount];
                    for (int i = 0; i < frameCount; i++)
                    {
                        gif.SelectActiveFrame(dimension, i);
                        // Each frame is copied while it is the selected one; the copies outlive
                        // the disposed GIF.
                        frames[i] = new Bitmap(gif);
                    }
                }
            }
            else
            {
                AviManager aviManager = new AviManager(sFileName, true);
                VideoStream videoStream = aviManager.GetVideoStream();
                width = videoStream.Width;
                height = videoStream.Height;
                frameCount = videoStream.CountFrames;
                frames = new Bitmap[frameCount];
                videoStream.GetFrameOpen();
                for (int i = 0; i < frameCount; i++)
                {
                    frames[i] = new Bitmap(videoStream.GetBitmap(i));
                }
                videoStream.GetFrameClose();
            }
            if (ELNENORFileDesc.isBWAnimWipe(type))
            {
                // Resetting the static buffer makes the first frame compare against zeros.
                bLastFrame = null;
                List<byte> result = new List<byte>();
                for (int i = 0; i < frameCount; i++)
                {
                    Bitmap frame = frames[i];
                    byte[] compressed = new byte[0];
                    if (frame.PixelFormat != PixelFormat.Format24bppRgb)
                    {
                        Bitmap converted = new Bitmap(frame.Width, frame.Height, PixelFormat.Format24bppRgb);
                        Graphics graphics = Graphics.FromImage(converted);
                        graphics.DrawImage(frame, new Point(0, 0));
                        graphics.Dispose();
                        compressed = CompressBWFrame(converted, bLastFrame, true, width, height);
                    }
                    else
                    {
                        compressed = CompressBWFrame(frame, bLastFrame, true, width, height);
                    }
                    result.AddRange(compressed);
                }
                return result.ToArray();
            }
            else
            {
                bLastFrame = null;
                List<byte> result = new List<byte>();
                for (int i = 0; i < frameCount; i++)
                {
                    Bitmap frame = frames[i];
                    byte[] compressed = new byte[0];
                    if (frame.PixelFormat != PixelFormat.Format24bppRgb)
                    {
                        Bitmap converted = new Bitmap(frame.Width, frame.Height, PixelFormat.Format24bppRgb);
                        Graphics graphics = Graphics.FromImage(converted);
                        graphics.DrawImage(frame, new Point(0, 0));
                        graphics.Dispose();
                        compressed = CompressRGBFrame(converted, bLastFrame, true, bTRS, false, true, width, height, false);
                    }
                    else
                    {
                        compressed = CompressRGBFrame(frame, bLastFrame, true, bTRS, false, true, width, height, false);
                    }
                    result.AddRange(compressed);
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Returns raw pixel bytes instead of bitmaps. 1-bit frames go through ConvertToBpp; colour
        /// frames are appended last frame first.
        /// </summary>
        public static byte[] DecompressAnimationOld(byte[] animBytes, int type, int width, int height, int frameNum, bool decompressingImage = false)
        {
            List<byte> result = new List<byte>();
            if (type == COMPRESSION_TYPE_BW)
            {
                byte[] uncompressed = DekompresujNizBajtovaDownloadFromDisplay(COMPRESSION_TYPE_BW, animBytes, width, height, frameNum);
                int frameSize = width * height / 8;
                byte[] lastFrame = new byte[frameSize];
                int offset = 0;
                Bitmap[] frames = new Bitmap[frameNum];
                for (int i = 0; i < frameNum; i++)
                {
                    byte[] frameBytes = new byte[frameSize];
                    Buffer.BlockCopy(uncompressed, offset, frameBytes, 0, frameSize);
                    frames[i] = DecompressedFrameDownloadFromDisplayBW(frameBytes, new Bitmap(width, height, PixelFormat.Format24bppRgb), width, height, lastFrame);
                    // Rotate180FlipX equals a top-to-bottom flip, and is skipped when
                    // decompressingImage is true.
                    if (!decompressingImage)
                        frames[i].RotateFlip(RotateFlipType.Rotate180FlipX);
                    ConvertToBpp converter = new ConvertToBpp();
                    Bitmap monochrome = converter.copyToBpp(frames[i], 1);
                    MemoryStream stream = new MemoryStream();
                    monochrome.Save(stream, ImageFormat.Bmp);
                    byte[] bmpBytes = stream.ToArray();
                    // A 1-bit BMP has a 62-byte header: the 54 standard bytes plus two 4-byte
                    // palette entries.
                    byte[] pixels = new byte[bmpBytes.Length - 62];
                    Buffer.BlockCopy(bmpBytes, 62, pixels, 0, bmpBytes.Length - 62);
                    result.AddRange(pixels);
                    offset += lastFrame.Length;
                }
            }
            else if (type == COMPRESSION_TYPE_RGB)
            {
                byte[] uncompressed = DekompresujNizBajtovaDownloadFromDisplay(COMPRESSION_TYPE_RGB, animBytes, width, height, frameNum);
                int frameSize = width * height * 3;
                byte[] lastFrame = new byte[frameSize];
                int offset = 0;
                Bitmap[] frames = new Bitmap[frameNum];
                for (int i = 0; i < frameNum; i++)
                {
                    byte[] frameBytes = new byte[frameSize];
                    Buffer.BlockCopy(uncompressed, offset, frameBytes, 0, frameSize);
                    frames[i] = DecompressedFrameDownloadFromDisplayRGB(frameBytes, new Bitmap(width, height, PixelFormat.Format24bppRgb), width, height, lastFrame);
                    if (!decompressingImage)
                        frames[i].RotateFlip(RotateFlipType.Rotate180FlipX);
                    offset += lastFrame.Length;
                }
                // Colour frames are appended in reverse order, from the last frame down to the
                // first.
                for (int i = frameNum - 1; i >= 0; i--)
                {
                    MemoryStream stream = new MemoryStream();
                    frames[i].Save(stream, ImageFormat.Bmp);
                    byte[] bmpBytes = stream.ToArray();
                    byte[] pixels = new byte[bmpBytes.Length - 54];
                    Buffer.BlockCopy(bmpBytes, 54, pixels, 0, bmpBytes.Length - 54);
                    result.AddRange(pixels);
                }
            }
            else
            {
                return null;
            }
            return result.ToArray();
        }

        /// <summary>
        /// For RGB, the first input byte picks the coding: 0, or an empty input, means 16-bit true
        /// colour, and anything else means seven-colour runs. BW input is 0 / 0xFF run-length
        /// coded. The output always holds frameSize × iBrojFrejmova bytes; unfilled bytes stay 0.
        /// </summary>
        public static byte[] DekompresujNizBajtovaDownloadFromDisplay(int type, byte[] bUlaz, int sirina, int visina, int iBrojFrejmova = 1)
        {
            bool trsCompressed = false;
            bool trueColor = false;
            int frameSize = 0;
            if (type == COMPRESSION_TYPE_RGB)
            {
                if (bUlaz.Length == 0 || bUlaz[0] == 0)
                    trueColor = true;
                else
                    trsCompressed = true;
                frameSize = visina * sirina * 3;
            }
            else if (type == COMPRESSION_TYPE_BW)
            {
                frameSize = visina * sirina / 8;
            }
            byte[] output = new byte[frameSize * iBrojFrejmova];
            int outPos = 0;
            if (trueColor)
            {
                // After the prefix byte, each channel is a 16-bit value, high byte first.
                for (int i = 0; i < output.Length; i++)
                {
                    // Two input bytes per output byte, after the prefix: the bytes 00 12 34 give
                    // one value, 0x1234.
                    if (2 * i + 2 >= bUlaz.Length)
                        break;
                    byte[] valueBytes = new byte[2];
                    valueBytes[1] = bUlaz[2 * i + 1];
                    valueBytes[0] = bUlaz[2 * i + 2];
                    int value = BitConverter.ToUInt16(valueBytes, 0);
                    output[i] = (byte)Utils.inverznaGammaKorekcija16(value);
                }
            }
            else if (trsCompressed)
            {
                UcitajTRS_RGBKonfiguraciju();
                // Skips the prefix byte.
                int inPos = 1;
                while (inPos < bUlaz.Length)
                {
                    // The top three bits give the palette code and the low five the run: 0x65 is
                    // code 3 with 5 pixels. A low part of 0 takes the run from the next byte, so
                    // 0x40 0x50 is 80 pixels of code 2.
                    byte value = bUlaz[inPos];
                    value >>= 5;
                    boja color = nadjiBoju(value);
                    value = bUlaz[inPos];
                    value &= 31;
                    if (value == 0)
                    {
                        inPos++;
                        if (inPos < bUlaz.Length)
                            value = bUlaz[inPos];
                        else
                            break;
                    }
                    for (int k = 0; k < value; k++)
                    {
                        // Stops as soon as another pixel would not fit, discarding the rest of the
                        // input.
                        if (outPos + 3 > output.Length)
                            return output;
                        output[outPos++] = color.R;
                        output[outPos++] = color.G;
                        output[outPos++] = color.B;
                    }
                    inPos++;
                }
            }
            else
            {
                // The reverse of the compressors' run-length coding: 00 03 3C FF 02 expands to 00
                // 00 00 3C FF FF. Runs are clipped to the space left in the output.
                for (int i = 0; i < bUlaz.Length; i++)
                {
                    if (outPos >= output.Length)
                        break;
                    if (bUlaz[i] != 0 & bUlaz[i] != 0xFF)
                    {
                        output[outPos] = bUlaz[i];
                        outPos++;
                    }
                    else if (bUlaz[i] == 0)
                    {
                        if (i + 1 < bUlaz.Length)
                        {
                            int count = Math.Min((int)bUlaz[i + 1], output.Length - outPos);
                            byte[] zeros = new byte[count];
                            zeros.CopyTo(output, outPos);
                            i++;
                            outPos += count;
                        }
                        else
                        {
                            // A 0 or 0xFF as the very last input byte has no count after it and is
                            // copied as a plain byte.
                            output[outPos] = bUlaz[i];
                            outPos++;
                        }
                    }
                    else if (bUlaz[i] == 0xFF)
                    {
                        if (i + 1 < bUlaz.Length)
                        {
                            int count = Math.Min((int)bUlaz[i + 1], output.Length - outPos);
                            byte[] ones = new byte[count];
                            for (int k = 0; k < count; k++)
                            {
                                ones[k] = 0xFF;
                            }
                            ones.CopyTo(output, outPos);
                            i++;
                            outPos += count;
                        }
                        else
                        {
                            output[outPos] = bUlaz[i];
                            outPos++;
                        }
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// XORs the unpacked bits with bLast and stores the result back into bLast, then paints
        /// each bit as white or black into a copy of Frame's BMP data.
        /// </summary>
        private static Bitmap DecompressedFrameDownloadFromDisplayBW(byte[] bUncompressed, Bitmap Frame, int sirina, int visina, byte[] bLast = null)
        {
            int frameSize = visina * sirina / 8;
            byte[] frameBits = new byte[frameSize];
            if (bLast == null)
                bLast = new byte[frameSize];
            for (int i = 0; i < frameBits.Length; i++)
            {
                frameBits[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }
            frameBits.CopyTo(bLast, 0);
            MemoryStream stream = new MemoryStream();
            // Frame is cloned only to get BMP bytes with the right header and size; its pixels are
            // overwritten.
            Bitmap frameCopy = Frame.Clone(new Rectangle(0, 0, sirina, visina), Frame.PixelFormat);
            frameCopy.Save(stream, ImageFormat.Bmp);
            byte[] bmpBytes = stream.ToArray();
            byte[] pixels = new byte[bmpBytes.Length - 54];
            for (int i = 0; i < bmpBytes.Length - 54; i++)
            {
                pixels[i] = bmpBytes[54 + i];
            }
            for (int row = 0; row < visina; row++)
            {
                for (int col = 0; col < sirina; col++)
                {
                    int pixelPos = (visina - 1 - row) * sirina * 3 + col * 3;
                    byte mask = (byte)Math.Pow(2d, 7 - col % 8);
                    // Each row takes width / 8 bytes, and the top bit of a byte is its leftmost
                    // pixel.
                    int bit = frameBits[row * (sirina / 8) + col / 8] & mask;
                    byte value = bit > 0 ? (byte)0xFF : (byte)0;
                    pixels[pixelPos + 2] = value;
                    pixels[pixelPos + 1] = value;
                    pixels[pixelPos] = value;
                }
            }
            pixels.CopyTo(bmpBytes, 54);
            Stream bitmapStream = new MemoryStream(bmpBytes);
            // The stream stays open: a Bitmap built from a stream keeps reading from it for its
            // whole life.
            return new Bitmap(bitmapStream);
        }

        /// <summary>
        /// XORs with bLast (which is not updated here), applies the inverse gamma tables, turns R,
        /// G, B back into the BMP's bottom-up B, G, R order, and applies the colour correction when
        /// bTRS is set.
        /// </summary>
        private static Bitmap DecompressedFrameDownloadFromDisplayRGB(byte[] bUncompressed, Bitmap Frame, int sirina, int visina, byte[] bLast = null)
        {
            UcitajTRS_RGBKonfiguraciju();
            byte[] gammaR, gammaG, gammaB, inverseGammaR, inverseGammaG, inverseGammaB;
            Utils.RacunajGammaKorekciju(true, out gammaR, out gammaG, out gammaB, out inverseGammaR, out inverseGammaG, out inverseGammaB);
            int frameSize = visina * sirina * 3;
            byte[] frameBytes = new byte[frameSize];
            if (bLast == null)
                bLast = new byte[frameSize];
            for (int i = 0; i < frameBytes.Length; i++)
            {
                frameBytes[i] = (byte)(bUncompressed[i] ^ bLast[i]);
            }
            MemoryStream stream = new MemoryStream();
            Bitmap frameCopy = Frame.Clone(new Rectangle(0, 0, sirina, visina), Frame.PixelFormat);
            frameCopy.Save(stream, ImageFormat.Bmp);
            byte[] bmpBytes = stream.ToArray();
            byte[] pixels = new byte[bmpBytes.Length - 54];
            for (int i = 0; i < bmpBytes.Length - 54; i++)
            {
                pixels[i] = bmpBytes[54 + i];
            }
            for (int row = 0; row < visina; row++)
            {
                for (int col = 0; col < sirina; col++)
                {
                    int pixelPos = (visina - 1 - row) * sirina * 3 + col * 3;
                    int framePos = row * sirina * 3 + col * 3;
                    // frameBytes are in R, G, B order; BMP pixels are B, G, R, so the first and
                    // third channels swap.
                    pixels[pixelPos] = inverseGammaB[frameBytes[framePos + 2]];
                    pixels[pixelPos + 1] = inverseGammaG[frameBytes[framePos + 1]];
                    pixels[pixelPos + 2] = inverseGammaR[frameBytes[framePos]];
                    if (bTRS)
                    {
                        TRS_Boje.KorigujBojuIzDispleja(pixels, pixelPos);
                    }
                }
            }
            pixels.CopyTo(bmpBytes, 54);
            Stream bitmapStream = new MemoryStream(bmpBytes);
            return new Bitmap(bitmapStream);
        }

        /// <summary>
        /// Rebuilds both seven-entry palettes, boje and bojeTRS, with the same values on every
        /// call; nadjiBoju and nadjiKodBoje read boje.
        /// </summary>
        private static void UcitajTRS_RGBKonfiguraciju()
        {
            TRS_Boje.boje = new TRS_Boje.Boja[7];
            TRS_Boje.bojeTRS = new TRS_Boje.Boja[7];
            TRS_Boje.boje[0].R = 1;
            TRS_Boje.boje[0].G = 1;
            TRS_Boje.boje[0].B = 1;
            TRS_Boje.bojeTRS[0].R = 1;
            TRS_Boje.bojeTRS[0].G = 1;
            TRS_Boje.bojeTRS[0].B = 1;
            TRS_Boje.boje[1].R = 255;
            TRS_Boje.boje[1].G = 255;
            TRS_Boje.boje[1].B = 255;
            TRS_Boje.bojeTRS[1].R = 255;
            TRS_Boje.bojeTRS[1].G = 255;
            TRS_Boje.bojeTRS[1].B = 255;
            TRS_Boje.boje[2].R = 255;
            TRS_Boje.boje[2].G = 1;
            TRS_Boje.boje[2].B = 1;
            TRS_Boje.bojeTRS[2].R = 255;
            TRS_Boje.bojeTRS[2].G = 1;
            TRS_Boje.bojeTRS[2].B = 1;
            TRS_Boje.boje[3].R = 0;
            TRS_Boje.boje[3].G = 255;
            TRS_Boje.boje[3].B = 0;
            TRS_Boje.bojeTRS[3].R = 0;
            TRS_Boje.bojeTRS[3].G = 255;
            TRS_Boje.bojeTRS[3].B = 0;
            TRS_Boje.boje[4].R = 1;
            TRS_Boje.boje[4].G = 1;
            TRS_Boje.boje[4].B = 255;
            TRS_Boje.bojeTRS[4].R = 1;
            TRS_Boje.bojeTRS[4].G = 1;
            TRS_Boje.bojeTRS[4].B = 255;
            TRS_Boje.boje[5].R = 255;
            TRS_Boje.boje[5].G = 255;
            TRS_Boje.boje[5].B = 0;
            TRS_Boje.bojeTRS[5].R = 255;
            TRS_Boje.bojeTRS[5].G = 255;
            TRS_Boje.bojeTRS[5].B = 0;
            TRS_Boje.boje[6].R = 255;
            TRS_Boje.boje[6].G = 147;
            TRS_Boje.boje[6].B = 15;
            TRS_Boje.bojeTRS[6].R = 255;
            TRS_Boje.bojeTRS[6].G = 147;
            TRS_Boje.bojeTRS[6].B = 15;
        }

        /// <summary>
        /// Maps a code to a palette entry: 0→0, 1→2, 2→3, 3→4, 4→1, 5→5, 6→6. Any other code gives
        /// (0, 0, 0).
        /// </summary>
        private static boja nadjiBoju(int kodBoje)
        {
            boja color = new boja();
            int colorIndex;
            switch (kodBoje)
            {
                case 0:
                    colorIndex = 0;
                    break;
                case 1:
                    colorIndex = 2;
                    break;
                case 2:
                    colorIndex = 3;
                    break;
                case 3:
                    colorIndex = 4;
                    break;
                case 4:
                    colorIndex = 1;
                    break;
                case 5:
                    colorIndex = 5;
                    break;
                case 6:
                    colorIndex = 6;
                    break;
                default:
                    return color;
            }
            color.R = TRS_Boje.boje[colorIndex].R;
            color.G = TRS_Boje.boje[colorIndex].G;
            color.B = TRS_Boje.boje[colorIndex].B;
            return color;
        }

        /// <summary>
        /// The inverse of nadjiBoju. It overwrites the given array with the corrected colour and
        /// returns 0 for a colour that matches no entry, the same code as entry 0.
        /// </summary>
        private static int nadjiKodBoje(byte[] color)
        {
            byte[] corrected = new byte[3];
            corrected[0] = color[2];
            corrected[1] = color[1];
            corrected[2] = color[0];
            // The triple is reversed into the B, G, R order of the BMP pixels, corrected in place,
            // then reversed back.
            TRS_Boje.KorigujBoju(corrected, 0);
            color[0] = corrected[2];
            color[1] = corrected[1];
            color[2] = corrected[0];
            if (Utils.UnsafeCompare(color, new byte[] { TRS_Boje.boje[0].R, TRS_Boje.boje[0].G, TRS_Boje.boje[0].B }))
                return 0;
            if (Utils.UnsafeCompare(color, new byte[] { TRS_Boje.boje[1].R, TRS_Boje.boje[1].G, TRS_Boje.boje[1].B }))
                return 4;
            if (Utils.UnsafeCompare(color, new byte[] { TRS_Boje.boje[2].R, TRS_Boje.boje[2].G, TRS_Boje.boje[2].B }))
                return 1;
            if (Utils.UnsafeCompare(color, new byte[] { TRS_Boje.boje[3].R, TRS_Boje.boje[3].G, TRS_Boje.boje[3].B }))
                return 2;
            if (Utils.UnsafeCompare(color, new byte[] { TRS_Boje.boje[4].R, TRS_Boje.boje[4].G, TRS_Boje.boje[4].B }))
                return 3;
            if (Utils.UnsafeCompare(color, new byte[] { TRS_Boje.boje[5].R, TRS_Boje.boje[5].G, TRS_Boje.boje[5].B }))
                return 5;
            if (TRS_Boje.boje.Length > 6)
            {
                if (Utils.UnsafeCompare(color, new byte[] { TRS_Boje.boje[6].R, TRS_Boje.boje[6].G, TRS_Boje.boje[6].B }))
                    return 6;
            }
            return 0;
        }

        /// <summary>
        /// Draws text from a font blob: byte 0 is the character width and byte 1 the height. A
        /// width from 1 to 127 means fixed-width glyphs; 0, or 128 and up, means each glyph ends
        /// with its own width byte. Each glyph column is spacing wider than the glyph.
        /// </summary>
        private static Bitmap renderTextToImage(string textValue, byte[] font, Color pixelColor, int spacing)
        {
            Bitmap textBitmap = new Bitmap(1, 1);
            if (textValue == "")
                return textBitmap;
            if (spacing < 0)
                return textBitmap;
            byte[] fontBytes = font;
            if (fontBytes.Length > 2)
            {
                int charWidth = fontBytes[0];
                int charHeight = fontBytes[1];
                int codePage = 1252;
                int bytesPerRow = 1;
                // One glyph slot per character code from 32 to 255; a slot that stays at width 0
                // draws nothing.
                myPair[] glyphs = new myPair[224];
                for (int i = 0; i < 224; i++)
                {
                    glyphs[i].First = 0;
                }
                if (charWidth > 0 && charWidth < 128)
                {
                    // Rows are padded to whole bytes: width 5 uses 1 byte per row, width 12 uses
                    // 2.
                    bytesPerRow = (charWidth - 1) / 8 + 1;
                    // The code page is read only when the blob is exactly the glyphs plus two
                    // trailing bytes, high byte first; otherwise it stays at 1252.
                    if (fontBytes.Length == 2 + 224 * charHeight * bytesPerRow + 2)
                    {
                        codePage = fontBytes[fontBytes.Length - 2] << 8 | fontBytes[fontBytes.Length - 1];
                    }
                    for (int c = 0; c < 224; c++)
                    {
                        int offset = 2 + c * charHeight * bytesPerRow;
                        // The strict comparison loads a glyph only when at least one byte follows
                        // it, such as the code-page trailer.
                        if (offset + charHeight * bytesPerRow < fontBytes.Length)
                        {
                            glyphs[c].First = charWidth + spacing;
                            byte[] glyph = new byte[charHeight * bytesPerRow];
                            Array.Copy(fontBytes, offset, glyph, 0, charHeight * bytesPerRow);
                            glyphs[c].Second = new List<byte>(glyph);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    if (charWidth >= 128)
                    {
                        // Proportional fonts store the row width in bytes as width − 127: a width
                        // byte of 130 means 3 bytes per row.
                        bytesPerRow = charWidth - 128 + 1;
                    }
                    if (fontBytes.Length == 2 + 224 * (charHeight * bytesPerRow + 1) + 2)
                    {
                        codePage = fontBytes[fontBytes.Length - 2] << 8 | fontBytes[fontBytes.Length - 1];
                    }
                    for (int c = 0; c < 224; c++)
                    {
                        int offset = 2 + c * (charHeight * bytesPerRow + 1);
                        if (offset + charHeight * bytesPerRow + 1 < fontBytes.Length)
                        {
                            // The glyph's own width byte follows its bitmap; spacing is added to
                            // it.
                            glyphs[c].First = fontBytes[offset + charHeight * bytesPerRow] + spacing;
                            byte[] glyph = new byte[charHeight * bytesPerRow];
                            Array.Copy(fontBytes, offset, glyph, 0, charHeight * bytesPerRow);
                            glyphs[c].Second = new List<byte>(glyph);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                int textWidth = 0;
                int textHeight = charHeight;
                Encoding encoding = Encoding.GetEncoding("Windows-" + codePage.ToString());
                List<byte> textBytes = new List<byte>(encoding.GetBytes(textValue));
                for (int i = 0; i < textBytes.Count; i++)
                {
                    // Bytes below 32 in the chosen code page have no glyph and are skipped.
                    int glyphIndex = textBytes[i] - 32;
                    if (glyphIndex >= 0)
                    {
                        textWidth += glyphs[glyphIndex].First;
                    }
                }
                if (textWidth > 0 && textHeight > 0)
                {
                    // The spacing after the last character is not part of the bitmap: glyph widths
                    // 6 and 5 with spacing 1 give 7 + 6 − 1 = 12 pixels.
                    textWidth -= spacing;
                    textBitmap = new Bitmap(textWidth, textHeight);
                    using (Graphics graphics = Graphics.FromImage(textBitmap))
                    {
                        Rectangle glyphRectangle = new Rectangle(0, 0, charWidth, charHeight);
                        graphics.FillRectangle(Brushes.Transparent, glyphRectangle);
                    }
                    int xPos = 0;
                    for (int i = 0; i < textBytes.Count; i++)
                    {
                        int glyphIndex = textBytes[i] - 32;
                        if (glyphIndex >= 0 && glyphs[glyphIndex].First > 0)
                        {
                            for (int row = 0; row < charHeight; row++)
                            {
                                List<byte> glyphBytes = glyphs[glyphIndex].Second;
                                List<byte> rowBytes = glyphBytes.GetRange(row * bytesPerRow, bytesPerRow);
                                for (int col = 0; col < glyphs[glyphIndex].First; col++)
                                {
                                    // The last character stops before its spacing columns, which
                                    // lie outside the bitmap.
                                    if (i == textBytes.Count - 1 && col == glyphs[glyphIndex].First - spacing)
                                    {
                                        break;
                                    }
                                    if (col >= glyphs[glyphIndex].First - spacing)
                                    {
                                        // Spacing columns of the other characters are set
                                        // transparent.
                                        textBitmap.SetPixel(xPos + col, row, Color.Transparent);
                                    }
                                    else if ((rowBytes[col / 8] << col % 8 & 128) == 128)
                                    {
                                        textBitmap.SetPixel(xPos + col, row, pixelColor);
                                    }
                                }
                            }
                            xPos += glyphs[glyphIndex].First;
                        }
                    }
                }
            }
            return textBitmap;
        }
        #endregion

        #region Protocol frames
        /// <summary>
        /// Every frame is laid out as 4 software bytes, 4 licence bytes, bytes 8–9 (0 then 8 or
        /// 11), a 16-bit data length counting the command byte and its payload, the command, the
        /// payload, and a 16-bit checksum. The lock payload is the flag and four zero bytes.
        /// </summary>
        public static byte[] generateLockCommand(bool lockOrUnlock)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 6;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)LOCK_COMMAND);
            if (lockOrUnlock)
                frame.Add((byte)1);
            else
                frame.Add((byte)0);
            frame.Add((byte)0);
            frame.Add((byte)0);
            frame.Add((byte)0);
            frame.Add((byte)0);
            // The checksum is the sum of all frame bytes; its low 16 bits are appended high byte
            // first, so a sum of 0x0234 adds 02 34.
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// The mode byte is one of MODE_STOP, MODE_PROTECTED or MODE_WORK.
        /// </summary>
        public static byte[] generateCWMcommand(byte mode)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 2;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)CWM_COMMAND);
            frame.Add(mode);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// Fills bytes 4–7 of every frame.
        /// </summary>
        public static IEnumerable<byte> generateLicenceBytes()
        {
            byte[] licence = new byte[4];
            licence[0] = 0;
            licence[1] = 0;
            licence[2] = 0;
            licence[3] = 0;
            return licence;
        }

        /// <summary>
        /// The first two bytes are 0 and 1, and the last two are the executing assembly's major and
        /// minor version, each taken mod 256.
        /// </summary>
        public static byte[] generateSoftwareTypeAndNumberBytes()
        {
            byte[] softwareBytes = new byte[4];
            softwareBytes[0] = 0;
            softwareBytes[1] = 1;
            int major = Assembly.GetExecutingAssembly().GetName().Version.Major;
            int minor = Assembly.GetExecutingAssembly().GetName().Version.Minor;
            softwareBytes[2] = (byte)(major % 256);
            softwareBytes[3] = (byte)(minor % 256);
            return softwareBytes;
        }

        /// <summary>
        /// The data length is the command byte plus the description: a four-character name gives 1
        /// + 19 = 20.
        /// </summary>
        public static byte[] generateALLOCcommand(string fileName, byte fileType, uint fileLength, ushort fileChecksum, int width = 0, int height = 0, int frames = 0)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)11);
            byte[] fileDescription = generateFileDescriptionBytes(fileName, (ushort)width, (ushort)height, fileType, 0, fileLength, fileChecksum, (ushort)frames);
            int dataLength = 1 + fileDescription.Length;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)ALLOC_COMMAND);
            frame.AddRange(fileDescription);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// Layout: type, address (2 bytes), width and height (1 byte each, so values over 255 lose
        /// their high bits), length (3 bytes), checksum (2 bytes), ASCII name with a terminator
        /// padded to at least 8 bytes, then one more zero.
        /// </summary>
        public static byte[] generateFileDescriptionBytes(string fileName, ushort width, ushort height, byte fileType, ushort fileAddress, uint fileLength, ushort fileChecksum, ushort frames = 0)
        {
            List<byte> description = new List<byte>();
            description.Add(fileType);
            description.Add((byte)(fileAddress / 256));
            description.Add((byte)(fileAddress % 256));
            description.Add((byte)width);
            description.Add((byte)height);
            byte[] lengthBytes = BitConverter.GetBytes(fileLength);
            if (lengthBytes.Length < 4)
                return null;
            // On a little-endian host these are the three low bytes of the length, high first, so
            // lengths up to 16,777,215 fit.
            description.Add(lengthBytes[2]);
            description.Add(lengthBytes[1]);
            description.Add(lengthBytes[0]);
            description.Add((byte)(fileChecksum / 256));
            description.Add((byte)(fileChecksum % 256));
            List<byte> nameBytes = new List<byte>();
            nameBytes.AddRange(Encoding.ASCII.GetBytes(fileName));
            nameBytes.Add((byte)0);
            // "LOGO" plus its terminator is 5 bytes and is padded to 8, giving a 19-byte
            // description.
            while (nameBytes.Count < 8)
                nameBytes.Add((byte)0);
            description.AddRange(nameBytes);
            description.Add((byte)0);
            return description.ToArray();
        }

        public static byte[] generateWRcommand(int offset, byte[] data)
        {
            if (data == null)
                data = new byte[0];
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)11);
            int dataLength = 6 + data.Length;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)WR_COMMAND);
            // The offset goes out as its three low bytes, high first, like the length in the
            // description.
            byte[] offsetBytes = BitConverter.GetBytes(offset);
            if (offsetBytes.Length < 4)
            {
                frame.Add((byte)0);
                frame.Add((byte)0);
                frame.Add((byte)0);
            }
            else
            {
                frame.Add(offsetBytes[2]);
                frame.Add(offsetBytes[1]);
                frame.Add(offsetBytes[0]);
            }
            // The chunk length is sent in two bytes, high first.
            frame.Add((byte)(data.Length / 256));
            frame.Add((byte)(data.Length % 256));
            frame.AddRange(data);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// The payload is the 16-bit file address, a 3-byte offset and a 16-bit byte count.
        /// </summary>
        public static byte[] generateRDcommand(ushort addr, int offset, ushort bytesToRead)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)11);
            int dataLength = 8;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)RD_COMMAND);
            frame.Add((byte)(addr / 256));
            frame.Add((byte)(addr % 256));
            byte[] offsetBytes = BitConverter.GetBytes(offset);
            if (offsetBytes.Length < 4)
            {
                frame.Add((byte)0);
                frame.Add((byte)0);
                frame.Add((byte)0);
            }
            else
            {
                frame.Add(offsetBytes[2]);
                frame.Add(offsetBytes[1]);
                frame.Add(offsetBytes[0]);
            }
            frame.Add((byte)(bytesToRead / 256));
            frame.Add((byte)(bytesToRead % 256));
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// from is the first entry wanted, sent as 16 bits.
        /// </summary>
        public static byte[] generateLSTcommand(byte fileType, int from)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)11);
            int dataLength = 4;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)LST_COMMAND);
            frame.Add(fileType);
            frame.Add((byte)(from / 256));
            frame.Add((byte)(from % 256));
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// Takes a 1-based index and sends index − 1, so index 1 deletes entry 0.
        /// </summary>
        public static byte[] generateDELcommand(byte fileType, int index)
        {
            index--;
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)11);
            int dataLength = 4;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)DEL_COMMAND);
            frame.Add(fileType);
            frame.Add((byte)(index / 256));
            frame.Add((byte)(index % 256));
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// Carries only the file type; the device removes every file of that type.
        /// </summary>
        public static byte[] generateDELALLcommand(byte fileType)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)11);
            int dataLength = 2;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)DELALL_COMMAND);
            frame.Add(fileType);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        public static byte[] generateFORMATcommand(byte fileSystemVersion)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)11);
            int dataLength = 2;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)FORMAT_COMMAND);
            frame.Add(fileSystemVersion);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// The shortest frame here: data length 1, the command byte alone.
        /// </summary>
        public static byte[] generateRESETcommand()
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 1;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)RESET_COMMAND);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// A cmd array that is null or not exactly three elements gives an empty array and no
        /// frame. Each element goes through Convert.ToByte, which throws outside 0–255.
        /// </summary>
        public static byte[] generateRCcommand(object[] cmd)
        {
            List<byte> frame = new List<byte>();
            if (cmd == null || cmd.Length != 3)
                return frame.ToArray();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 4;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)RC_COMMAND);
            frame.Add(Convert.ToByte(cmd[0]));
            frame.Add(Convert.ToByte(cmd[1]));
            frame.Add(Convert.ToByte(cmd[2]));
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// The four bytes of sn go through Utils.reverseByteArray before they are added.
        /// </summary>
        public static byte[] generateSNcommand(uint sn)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 5;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)SN_COMMAND);
            frame.AddRange(Utils.reverseByteArray(BitConverter.GetBytes(sn)));
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// Only fixBrightness mod 256 is sent.
        /// </summary>
        public static byte[] generateBrightnessCommand(uint fixBrightness)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 2;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)EXCNT_BRIGHTNESS_COMMAND);
            frame.Add((byte)(fixBrightness % 256));
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// Builds a frame whose only byte after the length is RC_COMMAND, with no code or
        /// parameters.
        /// </summary>
        public static byte[] generateRCSTOPcommand()
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 0;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)RC_COMMAND);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        public static byte[] generateRCPAUSEcommand()
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 0;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)RC_COMMAND);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        public static byte[] generateRCPLAYONCEcommand()
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 0;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)RC_COMMAND);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        public static byte[] generateRCPLAYLOOPcommand()
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 0;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)RC_COMMAND);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        public static byte[] generateRCSTEPBYSTEPcommand()
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 0;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)RC_COMMAND);
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }

        /// <summary>
        /// Each field goes through Utils.decToBCD; the year is sent mod 100, so only its last two
        /// digits.
        /// </summary>
        public static byte[] generateSDTcommand(DateTime dateTime)
        {
            List<byte> frame = new List<byte>();
            frame.AddRange(generateSoftwareTypeAndNumberBytes());
            frame.AddRange(generateLicenceBytes());
            frame.Add((byte)0);
            frame.Add((byte)8);
            int dataLength = 7;
            frame.Add((byte)(dataLength / 256));
            frame.Add((byte)(dataLength % 256));
            frame.Add((byte)SDT_COMMAND);
            frame.Add(Utils.decToBCD(dateTime.Day));
            frame.Add(Utils.decToBCD(dateTime.Month));
            frame.Add(Utils.decToBCD(dateTime.Year % 100));
            frame.Add(Utils.decToBCD(dateTime.Hour));
            frame.Add(Utils.decToBCD(dateTime.Minute));
            frame.Add(Utils.decToBCD(dateTime.Second));
            uint checksum = 0;
            foreach (byte value in frame)
                checksum += value;
            frame.Add((byte)(checksum / 256 % 256));
            frame.Add((byte)(checksum % 256));
            return frame.ToArray();
        }
        #endregion

        #region Nested types
        /// <summary>
        /// One queued request. fscCommand selects the path; file serves READ, WRITE and DELETE;
        /// fileType serves LIST and DELETE_ALL; cmd serves PTT and REMOTE_CONTROL; str is the
        /// PTT_SET_TABLE value; pomUint serves SERIAL_NUM and BRIGHTNESS; time serves SET_TIME.
        /// </summary>
        public class ELNENORFileSystemCommand
        {
            public byte fscCommand;
            public byte fileType;
            public ELNENORFileDesc file;
            public object[] cmd;
            public string str;
            public uint pomUint;
            public int value;
            public DateTime time;
            /// <summary>
            /// The defaults need no lock, and the READY_TO_SEND checks do not act on MODE_WORK, so
            /// a command that leaves these untouched runs in whatever mode the device is in.
            /// </summary>
            public bool requiresLock = false;
            public int requiredMode = MODE_WORK;
        }

        /// <summary>
        /// Describes one device file, whether listed, read or about to be written.
        /// </summary>
        public class ELNENORFileDesc
        {
            public string name;
            public byte type;
            public byte[] bytes;
            public uint length;
            public ushort checksum;
            public ushort addr;
            public int width;
            public int height;
            public int frames;
            public byte fatPar1;
            public byte fatPar2;
            /// <summary>
            /// The transfer position: bytes sent for a write, bytes received for a read.
            /// </summary>
            public int currOffset;
            /// <summary>
            /// The 1-based position within its type that a delete targets.
            /// </summary>
            public int indexWithinType;

            /// <summary>
            /// Types 1, 5, 22, 12 and 11 count as images. listClient_Received reads their size
            /// bytes, and fileRead decodes them into a Bitmap.
            /// </summary>
            public bool isImage()
            {
                return type == 1 || type == 5 || type == 22 || type == 12 || type == 11;
            }

            /// <summary>
            /// Types 2 and 8; their list entries carry a frame count.
            /// </summary>
            public bool isWipe()
            {
                return type == 2 || type == 8;
            }

            /// <summary>
            /// Types 3, 24 and 7; their list entries carry a frame count as well.
            /// </summary>
            internal bool isAnimation()
            {
                return type == 3 || type == 24 || type == 7;
            }

            /// <summary>
            /// Types 7, 3, 8 and 2 are compressed as 1-bit frames by CompressAnimWipe; every other
            /// type goes through the colour coder.
            /// </summary>
            public static bool isBWAnimWipe(int type)
            {
                return type == 7 || type == 3 || type == 8 || type == 2;
            }
        }

        /// <summary>
        /// One device event as decoded by udpListener_Received. Type and Subtype turn the codes
        /// into names.
        /// </summary>
        public class ELNENOREvent
        {
            public int eventCode;
            public int eventSubcode;
            public int eventCyclicCode;
            public bool eventActivated;
            public byte[] eventData;

            /// <summary>
            /// Event codes 1 to 12 have names; any other code is "INVALID".
            /// </summary>
            public string Type
            {
                get
                {
                    switch (eventCode)
                    {
                        case 1:
                            return "TURN_ON";
                        case 2:
                            return "SCENARIO_CHANGED";
                        case 3:
                            return "TEMPERATURE";
                        case 4:
                            return "LED_ERROR";
                        case 5:
                            return "BATTERY";
                        case 6:
                            return "HARDWARE";
                        case 7:
                            return "TIMER";
                        case 8:
                            return "GSM";
                        case 9:
                            return "CLOUD";
                        case 10:
                            return "DATA";
                        case 11:
                            return "GPS";
                        case 12:
                            return "RADAR";
                        default:
                            return "INVALID";
                    }
                }
            }

            /// <summary>
            /// Picks the subcode table for the event code; the activated flag decides the name for
            /// on/off style subcodes.
            /// </summary>
            public string Subtype
            {
                get
                {
                    switch (eventCode)
                    {
                        case 1:
                            return getTurnOnSubtype();
                        case 2:
                            return getScenarioSubtype();
                        case 3:
                            return getTemperatureSubtype();
                        case 4:
                            return getLEDSubtype();
                        case 5:
                            return getBatterySubtype();
                        case 6:
                            return getHardwareSubtype();
                        case 7:
                            return getTimerSubtype();
                        case 8:
                            return getGSMSubtype();
                        case 9:
                            return getCloudSubtype();
                        case 10:
                            return getDataSubtype();
                        case 11:
                            return getGPSSubtype();
                        case 12:
                            return getRadarSubType();
                        default:
                            return "INVALID";
                    }
                }
            }

            /// <summary>
            /// Subcode 0 is "SW_ON"; subcode 1 depends on the activated flag.
            /// </summary>
            private string getTurnOnSubtype()
            {
                switch (eventSubcode)
                {
                    case 0:
                        return "SW_ON";
                    case 1:
                        if (eventActivated)
                            return "POWER_ON";
                        return "POWER_OFF";
                }
                return "INVALID";
            }

            private string getScenarioSubtype()
            {
                switch (eventSubcode)
                {
                    case 1:
                        return "SYNC";
                    case 2:
                        return "ASYNC";
                }
                return "INVALID";
            }

            private string getTemperatureSubtype()
            {
                switch (eventSubcode)
                {
                    case 0:
                        if (eventActivated)
                            return "HEATER_ON";
                        return "HEATER_OFF";
                    case 1:
                        if (eventActivated)
                            return "FAN_ON";
                        return "FAN_OFF";
                    case 2:
                        if (eventActivated)
                            return "TEMP_WARNING";
                        return "END_OF_TEMP_WARNING";
                    case 3:
                        if (eventActivated)
                            return "TEMP_ALARM";
                        return "END_OF_TEMP_ALARM";
                    default:
                        return "INVALID";
                }
            }

            private string getLEDSubtype()
            {
                switch (eventSubcode)
                {
                    case 1:
                        return "OPEN_CICRCUT_ERROR_CHANGED";
                    case 2:
                        return "SHORT_CIRCUT_ERROR_CHANGED";
                    case 3:
                        return "ERROR_CHANGED";
                    case 4:
                        if (eventActivated)
                            return "LED_ERR_NUM_EXCEEDED_ALARM";
                        return "END_OF_LED_ERR_NUM_EXCEEDED_ALARM";
                    case 5:
                        return "THERMAL_ERROR_CHANGED";
                    case 6:
                        if (eventActivated)
                            return "THERMAL_ALARM";
                        return "END_OF_THERMAL_ALARM";
                    default:
                        return "INVALID";
                }
            }

            /// <summary>
            /// Event codes 5 to 12 define only subcode 0, whose name is the empty string.
            /// </summary>
            private string getBatterySubtype()
            {
                if (eventSubcode == 0)
                    return "";
                return "INVALID";
            }

            private string getHardwareSubtype()
            {
                if (eventSubcode == 0)
                    return "";
                return "INVALID";
            }

            private string getTimerSubtype()
            {
                if (eventSubcode == 0)
                    return "";
                return "INVALID";
            }

            private string getGSMSubtype()
            {
                if (eventSubcode == 0)
                    return "";
                return "INVALID";
            }

            private string getCloudSubtype()
            {
                if (eventSubcode == 0)
                    return "";
                return "INVALID";
            }

            private string getDataSubtype()
            {
                if (eventSubcode == 0)
                    return "";
                return "INVALID";
            }

            private string getGPSSubtype()
            {
                if (eventSubcode == 0)
                    return "";
                return "INVALID";
            }

            private string getRadarSubType()
            {
                if (eventSubcode == 0)
                    return "";
                return "INVALID";
            }
        }

        public delegate void ActiveImageIndexChanged(bool success);
        public delegate void ActiveImageIndexReceived(int index);

        /// <summary>
        /// center is 0, so a TextObj with default fields is centred by renderImage.
        /// </summary>
        public enum Alignments : int
        {
            center = 0,
            left = 1,
            right = 2,
        }

        public delegate void BrighnessLevelReceived(int levelIndex, int brightness);
        public delegate void ChangeModeResponseReceived(string mode);
        public delegate void DeleteResponseReceived(bool success);

        /// <summary>
        /// DEVICE_MODE_ERROR is the only code for which error() leaves the queue in place; every
        /// other code clears it.
        /// </summary>
        public enum ErrorCode : int
        {
            UNEXPECTED_ERROR = 0,
            COMMUNICATION_ERROR = 1,
            INVALID_PARAMETERS = 2,
            IMAGE_ERROR = 3,
            FILE_SYSTEM_ERROR = 4,
            DEVICE_MODE_ERROR = 5,
            COMMAND_QUEUE_FULL = 6,
            PTT_ERROR = 7,
            ERROR_CONNECTION_INTERRUPTED = 8,
        }

        public delegate void ErrorOccurred(string errorMessage, ErrorCode errorCode = ErrorCode.UNEXPECTED_ERROR);
        public delegate void EventReceivedFromDevice(ELNENOREvent deviceEvent);
        public delegate void FileListProcessed(List<ELNENORFileDesc> fileList);
        public delegate void FileReceived(ELNENORFileDesc file);
        public delegate void FixBrightnessSetResponseReceived(bool success);
        public delegate void FormatResponseReceived(bool success);
        public delegate void ImageReceived(Bitmap image);
        public delegate void LedErrorsReceived(bool error);
        public delegate void LuxLevelReceived(int levelIndex, int lux);
        public delegate void MediaToolFinished();
        public delegate void OnDebugSend(byte[] data, bool direction);
        public delegate void PttParamSetReceived(bool success);
        public delegate void PttParamVerified(Parametar_v2 param);
        public delegate void PttParamsProcessed(Parametri_v2 processedParams);
        public delegate void SendFileResponse(bool success);
        public delegate void SerialNumberResponseReceived(bool success);
        public delegate void SetBrightnessLevelResponseReceived(int levelIndex, bool success);
        public delegate void SetLuxLevelResponseReceived(int levelIndex, bool success);
        public delegate void TableBytesWriteFinished();
        public delegate void TableFieldRed(int i, int j, string value);
        public delegate void TableFieldWSetFinished(bool success);
        public delegate void TableProcessingFinished(FormatedTable processedTable);
        public delegate void TableRowsUpdated(int percent);
        public delegate void Text4LinesRead(string[] lines);
        public delegate void Text4LinesSetDel();

        /// <summary>
        /// One line for renderImage: its text, colour, extra pixels between characters, alignment,
        /// and a vertical offset from the line's base row.
        /// </summary>
        public struct TextObj
        {
            public string text;
            public Color color;
            public int spacing;
            public string font;
            public Alignments alignment;
            /// <summary>
            /// Added to the line's base row (1, 13, 25 or 37); it may be negative.
            /// </summary>
            public int verticalOffset;
        }

        public delegate void TextSetDel(bool success);

        /// <summary>
        /// One palette colour as returned by nadjiBoju.
        /// </summary>
        private struct boja
        {
            public byte R;
            public byte G;
            public byte B;
        }

        /// <summary>
        /// A glyph slot in renderTextToImage: First is its advance in pixels, spacing included, and
        /// Second holds its bitmap rows.
        /// </summary>
        private struct myPair
        {
            public int First;
            public List<byte> Second;
        }
        #endregion
    }
}
