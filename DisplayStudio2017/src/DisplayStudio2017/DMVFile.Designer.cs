using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using LORSATRO;
using AnimatedGif;

namespace DisplayStudio2017
{
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class DMVFile : UserControl
    {
        public const int FILETYPE_1C_FIXED_PICTURE = 1;
        public const int FILETYPE_1C_FIXED_WIPE = 2;
        public const int FILETYPE_1C_FIXED_ANIMATION = 3;
        public const int FILETYPE_FONT = 4;
        public const int FILETYPE_1C_PICTURE = 5;
        public const int FILETYPE_1C_LARGE_PICTURE = 6;
        public const int FILETYPE_1C_ANIMATION = 7;
        public const int FILETYPE_1C_WIPE = 8;
        public const int FILETYPE_1C_PICTURE_V2 = 11;
        public const int FILETYPE_2C_PICTURE = 12;
        public const int FILETYPE_TRS_PICTURE_V2 = 21;
        public const int FILETYPE_TRS_PICTURE = 22;
        public const int FILETYPE_TRS_LARGE_PICTURE = 23;
        public const int FILETYPE_TRS_ANIMATION = 24;
        public const int FILETYPE_FC_PICTURE = 32;
        public const int FILETYPE_FC_LARGE_PICTURE = 33;
        public const int FILETYPE_FC_ANIMATION = 34;
        public const int FILETYPE_TABLE = 40;
        public const int FILETYPE_TABLE_V2 = 41;
        public const int FILETYPE_FIRMWARE = 50;
        public const int FILETYPE_FIRMWARE_ALREADY_UPDATED = 50;

        public event EventHandler<EventArgs> WasClicked;
        public event EventHandler<EventArgs> WasRightClicked;
        public event EventHandler<EventArgs> WasDoubleClicked;
        public event EventHandler<EventArgs> MouseMoved;
        public event EventHandler<EventArgs> Delete;
        public event EventHandler<EventArgs> Editor;
        public event EventHandler<EventArgs> Export;
        public event EventHandler<EventArgs> DragLocation2;

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern UInt16 GetKeyState(Int16 nVirtKey);
        public Point mouseDown, mouseUp;
        public bool selectedCTRL = false, selectedSHIFT = false;
        private bool m_left = false, m_right = false;
        public bool released = true;

        public DMVFile()
        {
            InitializeComponent();
        }

        private string path;
        private string fileName;
        private int index;
        private bool highlight;
        private int fileType;
        private int fontEncoding;
        private int indeksUgradjenogPrelaza = 0;

        public bool Highlight
        {
            get { return highlight; }
            set
            {
                highlight = value;
                if (highlight)
                    this.BorderStyle = BorderStyle.FixedSingle;
                else
                    this.BorderStyle = BorderStyle.None;
            }
        }

        public int FontEncoding
        {
            get { return fontEncoding; }
            set { fontEncoding = value; }
        }
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
                lbId.Text = value.ToString();
            }
        }


        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
                lbName.Text = value;
            }
        }

        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;

                Image tmpImage = generateFileImage(path, fileType);
                if (tmpImage != null)
                    this.pb.Image = tmpImage;
                else
                {
                    if (isFont(this.FileType) && path != null)
                    {
                        byte[] enc = getSuffix(File.ReadAllBytes(path), this.FileType);
                        if (enc != null)
                        {
                            this.FontEncoding = (enc[0] * 256) + enc[1];
                        }
                        else
                        {
                            List<byte> fontBytesList = new List<byte>(File.ReadAllBytes(path));

                            this.FontEncoding = 1252;
                            short tmp = (short)FontEncoding;
                            enc = BitConverter.GetBytes(tmp);

                            fontBytesList.Add(enc[1]);
                            fontBytesList.Add(enc[0]);

                            fontBytesList.Add(0);
                            fontBytesList.Add(2);

                            File.WriteAllBytes(path, fontBytesList.ToArray());
                        }

                        
                    }
                    // A font is no picture: loading it as one would read it on a background
                    // thread, which holds it while the font editor rewrites it at once.
                    else
                        this.pb.ImageLocation = path;
                }
            }
        }

        public int FileType
        {
            get { return fileType; }
            set
            {
                fileType = value;
                Path = path;
            }
        }

        public bool isFixed()
        {
            return ((fileType == FILETYPE_1C_FIXED_ANIMATION || fileType == FILETYPE_1C_FIXED_PICTURE || fileType == FILETYPE_1C_FIXED_WIPE) || (fileType == FILETYPE_FONT));
        }

        public string elementType()
        {
            if (isImage(fileType))
                return "Slika";
            else if (isWipe(fileType))
                return "Prelaz";
            else if (isFont(fileType))
                return "Font";
            else if (isAnimation(fileType))
                return "Animacija";
            else if (isTable(fileType))
                return "Tabela";
            else if (isFirmware(fileType))
                return "Firmware";
            else
                return "";
        }

        internal string tipTeksta()
        {
            return "Tekst";
        }

        public int IndeksUgradjenogPrelaza
        {
            get { return indeksUgradjenogPrelaza; }
            set { indeksUgradjenogPrelaza = value; }
        }


        protected override void OnControlAdded(ControlEventArgs e)
        {
            e.Control.DoubleClick +=
                new EventHandler(Control_DoubleClick);

            base.OnControlAdded(e);
        }

        private void Control_DoubleClick(object sender, EventArgs e)
        {
            DMVFile_MouseDoubleClick(sender, (MouseEventArgs)e);
        }

        public static bool isAnimation(int fileType)
        {
            return fileType == FILETYPE_1C_ANIMATION || fileType == FILETYPE_1C_FIXED_ANIMATION || fileType == FILETYPE_FC_ANIMATION || fileType == FILETYPE_TRS_ANIMATION;
        }

        public static bool isFont(int fileType)
        {
            return fileType == FILETYPE_FONT;
        }

        public static bool isImage(int fileType)
        {
            return fileType == FILETYPE_1C_FIXED_PICTURE || fileType == FILETYPE_1C_PICTURE || fileType == FILETYPE_1C_LARGE_PICTURE || fileType == FILETYPE_1C_PICTURE_V2 || fileType == FILETYPE_2C_PICTURE ||
                   fileType == FILETYPE_TRS_PICTURE || fileType == FILETYPE_TRS_PICTURE_V2 || fileType == FILETYPE_TRS_LARGE_PICTURE || fileType == FILETYPE_FC_PICTURE || fileType == FILETYPE_FC_LARGE_PICTURE;
        }

        public static bool isWipe(int fileType)
        {
            return (fileType == FILETYPE_1C_FIXED_WIPE || fileType == FILETYPE_1C_WIPE);
        }

        public static bool isTable(int fileType)
        {
            return (fileType == FILETYPE_TABLE || fileType == FILETYPE_TABLE_V2);
        }

        public static bool isFirmware(int fileType)
        {
            return (fileType == FILETYPE_FIRMWARE);
        }

        public static bool is2CImage(int fileType)
        {
            return (fileType == FILETYPE_2C_PICTURE);
        }

        public static bool extensionValidForType(string extension, int type)
        {
            if (isImage(type))
            {
                if (extension == ".bmp")
                    return true;
            }
            else if (isAnimation(type))
            {
                if (extension == ".gif" || extension == ".avi")
                    return true;
            }
            else if (isWipe(type))
            {
                if (extension == ".gif")
                    return true;
            }
            else if (isFont(type))
            {
                if (extension == ".dnt")
                    return true;
            }

            return false;
        }

        public static bool isBWImage(int fileType)
        {
            return (fileType == FILETYPE_1C_FIXED_PICTURE || fileType == FILETYPE_1C_PICTURE || fileType == FILETYPE_1C_LARGE_PICTURE || fileType == FILETYPE_1C_PICTURE_V2 || fileType == FILETYPE_2C_PICTURE);
        }

        public static bool isRGBImage(int fileType)
        {
            return (fileType == FILETYPE_TRS_PICTURE || fileType == FILETYPE_TRS_PICTURE_V2 || fileType == FILETYPE_TRS_LARGE_PICTURE || fileType == FILETYPE_FC_PICTURE || fileType == FILETYPE_FC_LARGE_PICTURE);
        }

        public static bool isLegacyFileType(int fileType)
        {
            return ((fileType == FILETYPE_1C_FIXED_PICTURE || fileType == FILETYPE_1C_FIXED_ANIMATION || fileType == FILETYPE_1C_FIXED_WIPE || fileType == FILETYPE_FONT || fileType == FILETYPE_1C_PICTURE || fileType == FILETYPE_TRS_PICTURE || fileType == FILETYPE_TABLE || fileType == FILETYPE_FIRMWARE || fileType == FILETYPE_FIRMWARE_ALREADY_UPDATED) || fileType <= 0);
        }

        public static bool isOldFileType(int fileType)
        {
            return (fileType == FILETYPE_1C_FIXED_PICTURE || fileType == FILETYPE_1C_FIXED_ANIMATION || fileType == FILETYPE_1C_FIXED_WIPE || fileType == FILETYPE_FONT) || fileType <= 0;
        }

        public static byte[] importFile(string path, int type)
        {
            bool legacy = isLegacyFileType(type);
            if (type == FILETYPE_FC_PICTURE)
                return LORSATROController.CompressImage((Bitmap)Image.FromFile(path), type, legacy);
            else if (isImage(type))
            {
                Bitmap input = (Bitmap)Image.FromFile(path);
                input.SetResolution(96, 96);
                return LORSATROController.CompressImage(input, isBWImage(type) ? 0 : 1, legacy);
            }
            else if (isAnimation(type) || isWipe(type))
                return LORSATROController.CompressAnimWipe(path, type);
            else
                return File.ReadAllBytes(path);
        }

        public static Image generateFileImage(string path, int type)
        {
            if (path == null)
                return null;
            try
            {
                if (isImage(type))
                {
                    byte[] fileBytes = File.ReadAllBytes(path);

                    byte widthRaw = fileBytes[1];
                    byte heightRaw = fileBytes[2];

                    int width = 0, height = 0;
                    if (type == FILETYPE_1C_PICTURE || type == FILETYPE_1C_PICTURE_V2)
                    {
                        width = widthRaw * 8;
                        height = heightRaw;
                    }
                    else if (type == FILETYPE_2C_PICTURE)
                    {
                        width = widthRaw * 8;
                        height = heightRaw * 2;
                    }
                    else if (type == FILETYPE_TRS_PICTURE_V2 || type == FILETYPE_TRS_PICTURE || type == FILETYPE_FC_PICTURE)
                    {
                        width = widthRaw;
                        height = heightRaw;
                    }
                    else if (type == FILETYPE_1C_FIXED_PICTURE)
                    {
                        width = DisplayStudio2017.Properties.Settings.Default.SirinaDispleja;
                        height = DisplayStudio2017.Properties.Settings.Default.VisinaDispleja;
                    }

                    return LORSATROController.DecompressImage(getDataBytes(fileBytes, type), type, width, height);
                }
                else if (isAnimation(type) || isWipe(type))
                {
                    byte[] fileBytes = File.ReadAllBytes(path);

                    byte frameNumHigh = fileBytes[1];
                    byte frameNumLow = fileBytes[2];

                    int width, height;
                    if (isLegacyFileType(type))
                    {
                        width = DisplayStudio2017.Properties.Settings.Default.SirinaDispleja;
                        height = DisplayStudio2017.Properties.Settings.Default.VisinaDispleja;
                    }
                    else
                    {
                        width = (fileBytes[33] << 8) + fileBytes[34];
                        height = (fileBytes[35] << 8) + fileBytes[36];
                    }

                    int numFrames = (frameNumHigh << 8) + frameNumLow;

                    Image[] frames = LORSATROController.DecompressAnimation(getDataBytes(fileBytes, type), isBWAnimWipe(type) ? 0 : 1, width, height, numFrames);

                    string tempPath = Utils.DATA_FOLDER + @"\tmpGif.gif";

                    using (AnimatedGifCreator gif = AnimatedGif.AnimatedGif.Create(@tempPath, 33, 0))
                    {
                        foreach (Image frm in frames)
                        {
                            using (frm)
                            {
                                gif.AddFrame(frm, quality: GifQuality.Default);                              
                            }
                        }
                    }

                    byte[] gifFile = File.ReadAllBytes(tempPath);
                    Image res = Image.FromStream(new MemoryStream(gifFile));
                    
                    File.Delete(tempPath);

                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        public static byte[] removePrefixAndSuffix(byte[] fileBytes)
        {
            List<byte> dataBytesList = new List<byte>();

            int type = fileBytes[0];

            int paletteLength = fileBytes[32];

            int sizeOfSuffix = (fileBytes[fileBytes.Length - 2] << 8) + fileBytes[fileBytes.Length - 1];

            int prefixLength = 1 + paletteLength;
            int suffixLength = 2;
            if(isFont(type))
            {
                prefixLength = 0;
                suffixLength = 0;
                sizeOfSuffix = 0;
            }

            for (int j = 32 + prefixLength; j < fileBytes.Length - suffixLength - sizeOfSuffix; j++)
                dataBytesList.Add(fileBytes[j]);

            return dataBytesList.ToArray();
        }

        public static byte[] getSuffix(byte[] dataBytes, int fileType, bool hasFAT = true)
        {
            if (dataBytes == null)
                return null;

            if(hasFAT)
                dataBytes = removeFAT(dataBytes);

            List<byte> listSuffix = new List<byte>();

            if (isFont(fileType))
            {
                int numChars = dataBytes[0];
                int charHeight = dataBytes[1];
                int numOfBytesPerChar = 1;
                int keepValueAt5thByteCondition = 0;

                if(numChars > 0 && numChars < 128)
                {
                    numOfBytesPerChar = ((numChars - 1) / 8) + 1;
                }
                else
                {
                    if (numChars >= 128)
                        numOfBytesPerChar = (numChars - 128) + 1;
                    keepValueAt5thByteCondition = 1;
                }
                

                if((dataBytes.Length - 2) % ((charHeight*numOfBytesPerChar) + keepValueAt5thByteCondition) == 4)
                {
                    // ima encoding i size(velicina fonta u brojevima iznad kojih je size fonta)
                    int size = dataBytes[dataBytes.Length - 1] + (dataBytes[dataBytes.Length - 2] * 256);
                    for (int k = 0; k < size; k++)
                    {
                        listSuffix.Add(dataBytes[dataBytes.Length - size - 2 + k]);
                    }
                }
                else if((dataBytes.Length - 2) % ((charHeight * numOfBytesPerChar) + keepValueAt5thByteCondition) == 2)
                {
                    // ima encoding
                    for(int k=0; k<2; k++)
                    {
                        listSuffix.Add(dataBytes[dataBytes.Length - 2 + k]);
                    }
                }
                else
                {
                    return null;
                }
            }
            
            return listSuffix.ToArray();
        }

        public static byte[] addPrefixAndSuffix(byte[] dataBytes, LORSATROController.ELNENORFileDesc fileDesc)
        {
            if (dataBytes == null)
                return null;

            List<byte> prefixBytes = new List<byte>();
            List<byte> suffixBytes = new List<byte>();

            byte[] fatBytes = new byte[32];
            
            byte[] tempName = System.Text.Encoding.ASCII.GetBytes(fileDesc.name);
            byte[] fileName = new byte[24];
            for(int i=0; i<tempName.Length; i++)
            {
                if (i > fileName.Length - 1)
                    break;
                fileName[i] = tempName[i];
            }

            fatBytes[0] = (byte)fileDesc.type;
            fatBytes[8] = fileName[0];
            fatBytes[9] = fileName[1];
            fatBytes[10] = fileName[2];
            fatBytes[11] = fileName[3];
            fatBytes[12] = fileName[4];
            fatBytes[13] = fileName[5];
            fatBytes[14] = fileName[6];
            fatBytes[15] = fileName[7];
            fatBytes[16] = fileName[8];
            fatBytes[17] = fileName[9];
            fatBytes[18] = fileName[10];
            fatBytes[19] = fileName[11];
            fatBytes[20] = fileName[12];
            fatBytes[21] = fileName[13];
            fatBytes[22] = fileName[14];
            fatBytes[23] = fileName[15];
            fatBytes[24] = fileName[16];
            fatBytes[25] = fileName[17];
            fatBytes[26] = fileName[18];
            fatBytes[27] = fileName[19];
            fatBytes[28] = fileName[20];
            fatBytes[29] = fileName[21];
            fatBytes[30] = fileName[22];
            fatBytes[31] = fileName[23];

            if (isImage(fileDesc.type))
            {
                if (fileDesc.type == FILETYPE_FC_PICTURE)
                {
                    prefixBytes.Add(0);
                    suffixBytes.Add(0);
                    suffixBytes.Add(0);
                    fatBytes[1] = (byte)(fileDesc.width % 256);
                    fatBytes[2] = (byte)(fileDesc.height % 256);
                }
                else if (fileDesc.type == FILETYPE_FC_LARGE_PICTURE)
                {
                    prefixBytes.Add((byte)0x02);
                    prefixBytes.Add((byte)(fileDesc.height / 256));
                    prefixBytes.Add((byte)(fileDesc.height % 256));
                    suffixBytes.Add(0);
                    suffixBytes.Add(0);
                    fatBytes[1] = (byte)(fileDesc.width / 256);
                    fatBytes[2] = (byte)(fileDesc.width % 256);
                }
                else if (fileDesc.type == FILETYPE_1C_PICTURE_V2)
                {
                    prefixBytes.Add(0);
                    suffixBytes.Add(0);
                    suffixBytes.Add(0);
                    fatBytes[1] = (byte)(fileDesc.width / 8);
                    fatBytes[2] = (byte)(fileDesc.height);
                }
                else if (fileDesc.type == FILETYPE_1C_PICTURE)
                {
                    prefixBytes.Clear();
                    suffixBytes.Clear();
                    fatBytes[1] = (byte)(fileDesc.width / 8);
                    fatBytes[2] = (byte)(fileDesc.height);
                }
                else if (fileDesc.type == FILETYPE_1C_FIXED_PICTURE)
                {
                    prefixBytes.Clear();
                    suffixBytes.Clear();
                    fatBytes[1] = (byte)(fileDesc.width);
                    fatBytes[2] = (byte)(fileDesc.height);
                }
                else if (fileDesc.type == FILETYPE_TRS_PICTURE_V2)
                {
                    prefixBytes.Add(0);
                    suffixBytes.Add(0);
                    suffixBytes.Add(0);
                    fatBytes[1] = (byte)(fileDesc.width);
                    fatBytes[2] = (byte)(fileDesc.height);
                }
                else if (fileDesc.type == FILETYPE_TRS_PICTURE)
                {
                    fatBytes[1] = (byte)(fileDesc.width);
                    fatBytes[2] = (byte)(fileDesc.height);
                }
                else if (fileDesc.type == FILETYPE_2C_PICTURE)
                {
                    prefixBytes.Add(0);
                    suffixBytes.Add(0);
                    suffixBytes.Add(0);
                    fatBytes[1] = (byte)(fileDesc.width / 8);
                    fatBytes[2] = (byte)(fileDesc.height / 2);
                }
            }
            else if (isFont(fileDesc.type))
            {
                prefixBytes.Clear();
                suffixBytes.Clear();

                bool alreadyHasEncoding = false, alreadyHasFontSize = false;

                short encoding = (short)getEncodingFromFont(dataBytes, out alreadyHasEncoding, out alreadyHasFontSize);

                byte[] encodingBytes = BitConverter.GetBytes(encoding);

                if (!alreadyHasEncoding)
                {
                    suffixBytes.Add(encodingBytes[1]);
                    suffixBytes.Add(encodingBytes[0]);
                }

                if (!alreadyHasFontSize)
                {
                    suffixBytes.Add(0);
                    suffixBytes.Add(2);
                }
            }
            else if (isAnimation(fileDesc.type) || isWipe(fileDesc.type))
            {
                fatBytes[1] = (byte)(fileDesc.frames / 256);
                fatBytes[2] = (byte)(fileDesc.frames % 256);

                if (isLegacyFileType(fileDesc.type))
                {
                    prefixBytes.Clear();
                    suffixBytes.Clear();
                }
                else
                {
                    prefixBytes.Add(0x04);
                    prefixBytes.Add((byte)(fileDesc.width / 256));
                    prefixBytes.Add((byte)(fileDesc.width % 256));
                    prefixBytes.Add((byte)(fileDesc.height / 256));
                    prefixBytes.Add((byte)(fileDesc.height % 256));

                    suffixBytes.Add(0);
                    suffixBytes.Add(0);
                }
            }
            else
            {
                prefixBytes.Add(0);
                suffixBytes.Add(0);
                suffixBytes.Add(0);
            }

            int numOfBytes = dataBytes.Length + prefixBytes.Count + suffixBytes.Count;

            fatBytes[3] = (byte)(numOfBytes / 65536);
            fatBytes[4] = (byte)((numOfBytes / 256) % 65536);
            fatBytes[5] = (byte)(numOfBytes % 256);

            UInt32 checkSum = 0;

            for (int i = 0; i < prefixBytes.Count; i++)
                checkSum += prefixBytes[i];

            for (int i = 0; i < dataBytes.Length; i++)
                checkSum += dataBytes[i];

            for (int i = 0; i < suffixBytes.Count; i++)
                checkSum += suffixBytes[i];

            checkSum %= 65535;

            fatBytes[6] = (byte)(checkSum / 256);
            fatBytes[7] = (byte)(checkSum % 256);

            List<byte> finalDMVFileList = new List<byte>();

            finalDMVFileList.AddRange(fatBytes);
            finalDMVFileList.AddRange(prefixBytes);
            finalDMVFileList.AddRange(dataBytes);
            finalDMVFileList.AddRange(suffixBytes);

            return finalDMVFileList.ToArray();
        }

        public static LORSATROController.ELNENORFileDesc getFileDesc(string path, int type, string newName=null)
        {
            LORSATROController.ELNENORFileDesc fileDesc = new LORSATROController.ELNENORFileDesc();

            fileDesc.type = (byte)type;

            if(newName == null)
                fileDesc.name = System.IO.Path.GetFileNameWithoutExtension(path);
            else
                fileDesc.name = System.IO.Path.GetFileNameWithoutExtension(newName);

            if (isImage(type))
            {
                using (Image img = Image.FromFile(path))
                {
                    fileDesc.width = img.Width;
                    fileDesc.height = img.Height;
                }
            }
            else if (isAnimation(type) || isWipe(type))
            {
                string extension = System.IO.Path.GetExtension(path);
                if (extension == ".gif")
                {
                    using (Image img = Image.FromFile(path))
                    {
                        fileDesc.width = img.Width;
                        fileDesc.height = img.Height;
                        fileDesc.frames = img.GetFrameCount(new FrameDimension(img.FrameDimensionsList[0]));
                    }
                }
                else
                {
                    AviFile.AviManager aviManager = new AviFile.AviManager(@path, true);
                    AviFile.VideoStream strm = aviManager.GetVideoStream();

                    fileDesc.width = strm.Width;
                    fileDesc.height = strm.Height;
                    fileDesc.frames = strm.CountFrames;
                }
            }

            return fileDesc;
        }
            

        public static byte[] removeFAT(byte[] fileBytes, out byte[] fatBytes)
        {
            byte[] dataBytes = new byte[fileBytes.Length - 32];
            fatBytes = new byte[32];

            Buffer.BlockCopy(fileBytes, 0, fatBytes, 0, 32);
            Buffer.BlockCopy(fileBytes, 32, dataBytes, 0, dataBytes.Length);

            return dataBytes;
        }

        public static byte[] removeFAT(byte[] fileBytes)
        {
            byte[] dataBytes = new byte[fileBytes.Length - 32];

            Buffer.BlockCopy(fileBytes, 32, dataBytes, 0, dataBytes.Length);

            return dataBytes;
        }

        public static string getFileNameFromFAT(byte[] fatBytes)
        {
            string fileName = "";
            List<byte> nameList = new List<byte>();
            for (int i = 8; i < 32; i++)
            {
                if (fatBytes[i] == 0)
                {
                    break;
                }

                nameList.Add(fatBytes[i]);
            }

            if (nameList.Count > 0)
                fileName = System.Text.Encoding.ASCII.GetString(nameList.ToArray());

            return fileName;
        }

        public static byte[] getFileParamsFromFile(byte[] fileBytes)
        {
            byte[] frames = new byte[2];

            frames[0] = fileBytes[1];
            frames[1] = fileBytes[2];

            return frames;
        }

        public static bool isBWAnimWipe(int type)
        {
            return (type == FILETYPE_1C_FIXED_ANIMATION || type == FILETYPE_1C_ANIMATION || type == FILETYPE_1C_WIPE || type == FILETYPE_1C_FIXED_WIPE);
        }

        public static byte[] getDataBytes(byte[] fileBytes, int type)
        {

            if (isLegacyFileType(type))
                return removeFAT(fileBytes);
            else
                return removePrefixAndSuffix(fileBytes);
        }


        private void tsmRemoveElement_Click(object sender, EventArgs e)
        {
            if (Delete != null)
                Delete(this, e);
        }

        private void exportElementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Export != null)
                Export(this, e);

        }

        private void onMouseEnter(object sender, EventArgs e)
        {
            this.BackColor = Color.LightGray;
        }

        private void onMouseLeave(object sender, EventArgs e)
        {
            this.BackColor = Color.White;
        }

        private void DMVFile_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (WasDoubleClicked != null)
                WasDoubleClicked(this, e);
        }

        private void DMVFile_onMouseDown(object sender, MouseEventArgs e)
        {

        }

        private void DMVFile_onMouseUp(object sender, MouseEventArgs e)
        {
        }

        private void contextMenuDMVFile_Opening(object sender, CancelEventArgs e)
        {
            tsmRemoveElement.Text = Utils.findWordInLanguageFile("tsmRemoveElement", "Remove Element");
            tsmEditMedia.Text = Utils.findWordInLanguageFile("tsmEditMedia", "Edit Media");
            renameElementToolStripMenuItem.Text = Utils.findWordInLanguageFile("tsmRenameElement", "Rename Element");
            exportElementToolStripMenuItem.Text = Utils.findWordInLanguageFile("tsmExportElement", "Export Element");


            if (m_right && (!selectedCTRL || !selectedSHIFT))
            {
                WasRightClicked(this, e);
            }
        }

        private void DMVFile_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.WasClicked != null)
                WasClicked(this, e);
        }

        private void pb_MouseClick(object sender, MouseEventArgs e)
        {
            this.DMVFile_MouseClick(sender, e);
        }

        private void label1_MouseClick(object sender, MouseEventArgs e)
        {
            this.DMVFile_MouseClick(sender, e);
        }

        private void lbName_MouseClick(object sender, MouseEventArgs e)
        {
            this.DMVFile_MouseClick(sender, e);
        }

        private void lbId_MouseClick(object sender, MouseEventArgs e)
        {
            this.DMVFile_MouseClick(sender, e);
        }
        private void DMVFile_KeyDown(object sender, KeyEventArgs e)
        {
            keyPressed(e);
        }

        private void keyPressed(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && Delete != null)
                Delete(this, e);
        }

        public static bool IsKeyPressed(Keys key)
        {
            return ((GetKeyState((Int16)key) & 0x80) == 0x80);
        }


        private void DMVFile_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void DMVFile_DragLeave(object sender, EventArgs e)
        {

        }

        private void tsmEditMedia_Click(object sender, EventArgs e)
        {
            if (Editor != null)
                Editor(this, e);
        }

        private static int getEncodingFromFont(byte[] fontBytes, out bool alreadyHasEnc, out bool alreadyHasSize)
        {
            int numChars = fontBytes[0];
            int charHeight = fontBytes[1];
            int enc = 1252;
            int numOfBytesPerChar = 1;

            if(numChars > 0 && numChars < 128)
            {
                numOfBytesPerChar = ((numChars - 1) / 8) + 1;

                if ((fontBytes.Length - 2) % (charHeight * numOfBytesPerChar) == 2)
                {
                    alreadyHasEnc = true;
                    alreadyHasSize = false;
                    enc = (fontBytes[fontBytes.Length - 2] * 256) + fontBytes[fontBytes.Length - 1];
                }
                else if ((fontBytes.Length - 2) % (charHeight * numOfBytesPerChar) == 4)
                {
                    alreadyHasEnc = true;
                    alreadyHasSize = true;
                    enc = (fontBytes[fontBytes.Length - 4] * 256) + fontBytes[fontBytes.Length - 3];
                }
                else
                {
                    alreadyHasEnc = false;
                    alreadyHasSize = false;

                    SelectEncodingForm encForm = new SelectEncodingForm();
                    encForm.index = 0;
                    encForm.ShowDialog();
                    if (encForm.DialogResult == DialogResult.OK)
                    {
                        string actEnc = encForm.Encoding;
                        System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(actEnc);
                        enc = encoding.WindowsCodePage;
                    }
                }
            }
            else
            {
                if (numChars >= 128)
                    numOfBytesPerChar = (numChars - 128) + 1;

                if ((fontBytes.Length - 2) % (charHeight * numOfBytesPerChar + 1) == 2)
                {
                    alreadyHasSize = false;
                    alreadyHasEnc = true;
                    enc = (fontBytes[fontBytes.Length - 2] * 256) + (fontBytes[fontBytes.Length - 1]);
                }
                else if ((fontBytes.Length - 2) % (charHeight * numOfBytesPerChar + 1) == 4)
                {
                    alreadyHasSize = true;
                    alreadyHasEnc = true;
                    enc = (fontBytes[fontBytes.Length - 4] * 256) + (fontBytes[fontBytes.Length - 3]);
                }
                else
                {
                    alreadyHasSize = false;
                    alreadyHasEnc = false;

                    SelectEncodingForm encForm = new SelectEncodingForm();
                    encForm.index = 0;
                    encForm.ShowDialog();
                    if (encForm.DialogResult == DialogResult.OK)
                    {
                        string actEnc = encForm.Encoding;
                        System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(actEnc);
                        enc = encoding.WindowsCodePage;
                    }
                }
            }

            return enc;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMVFile));
            this.pb = new System.Windows.Forms.PictureBox();
            this.lbId = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.contextMenuDMVFile = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmRemoveElement = new System.Windows.Forms.ToolStripMenuItem();
            this.renameElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportElementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmEditMedia = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pb)).BeginInit();
            this.contextMenuDMVFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // pb
            // 
            this.pb.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pb.ErrorImage")));
            this.pb.Image = ((System.Drawing.Image)(resources.GetObject("pb.Image")));
            this.pb.InitialImage = ((System.Drawing.Image)(resources.GetObject("pb.InitialImage")));
            this.pb.Location = new System.Drawing.Point(16, 14);
            this.pb.Name = "pb";
            this.pb.Size = new System.Drawing.Size(60, 60);
            this.pb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pb.TabIndex = 10;
            this.pb.TabStop = false;
            this.pb.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pb_MouseClick);
            this.pb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DMVFile_onMouseDown);
            this.pb.MouseEnter += new System.EventHandler(this.onMouseEnter);
            this.pb.MouseLeave += new System.EventHandler(this.onMouseLeave);
            this.pb.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DMVFile_onMouseUp);
            // 
            // lbId
            // 
            this.lbId.AllowDrop = true;
            this.lbId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbId.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbId.ForeColor = System.Drawing.Color.Brown;
            this.lbId.Location = new System.Drawing.Point(65, 0);
            this.lbId.Name = "lbId";
            this.lbId.Size = new System.Drawing.Size(23, 12);
            this.lbId.TabIndex = 9;
            this.lbId.Text = "255";
            this.lbId.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lbId.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbId_MouseClick);
            this.lbId.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DMVFile_onMouseDown);
            this.lbId.MouseEnter += new System.EventHandler(this.onMouseEnter);
            this.lbId.MouseLeave += new System.EventHandler(this.onMouseLeave);
            this.lbId.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DMVFile_onMouseUp);
            // 
            // lbName
            // 
            this.lbName.AllowDrop = true;
            this.lbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.lbName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbName.Location = new System.Drawing.Point(3, 83);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(87, 30);
            this.lbName.TabIndex = 7;
            this.lbName.Text = "label1";
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbName.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbName_MouseClick);
            this.lbName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DMVFile_onMouseDown);
            this.lbName.MouseEnter += new System.EventHandler(this.onMouseEnter);
            this.lbName.MouseLeave += new System.EventHandler(this.onMouseLeave);
            this.lbName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DMVFile_onMouseUp);
            // 
            // contextMenuDMVFile
            // 
            this.contextMenuDMVFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmRemoveElement,
            this.renameElementToolStripMenuItem,
            this.exportElementToolStripMenuItem,
            this.tsmEditMedia});
            this.contextMenuDMVFile.Name = "contextMenuDMVFile";
            this.contextMenuDMVFile.Size = new System.Drawing.Size(164, 92);
            this.contextMenuDMVFile.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuDMVFile_Opening);
            // 
            // tsmRemoveElement
            // 
            this.tsmRemoveElement.Image = ((System.Drawing.Image)(resources.GetObject("tsmRemoveElement.Image")));
            this.tsmRemoveElement.Name = "tsmRemoveElement";
            this.tsmRemoveElement.Size = new System.Drawing.Size(163, 22);
            this.tsmRemoveElement.Text = "Remove Element";
            this.tsmRemoveElement.Click += new System.EventHandler(this.tsmRemoveElement_Click);
            // 
            // renameElementToolStripMenuItem
            // 
            this.renameElementToolStripMenuItem.Enabled = false;
            this.renameElementToolStripMenuItem.Name = "renameElementToolStripMenuItem";
            this.renameElementToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.renameElementToolStripMenuItem.Text = "Rename Element";
            // 
            // exportElementToolStripMenuItem
            // 
            this.exportElementToolStripMenuItem.Name = "exportElementToolStripMenuItem";
            this.exportElementToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.exportElementToolStripMenuItem.Text = "Export Element";
            this.exportElementToolStripMenuItem.Click += new System.EventHandler(this.exportElementToolStripMenuItem_Click);
            // 
            // tsmEditMedia
            // 
            this.tsmEditMedia.Image = ((System.Drawing.Image)(resources.GetObject("tsmEditMedia.Image")));
            this.tsmEditMedia.Name = "tsmEditMedia";
            this.tsmEditMedia.Size = new System.Drawing.Size(163, 22);
            this.tsmEditMedia.Text = "Edit Media";
            this.tsmEditMedia.Click += new System.EventHandler(this.tsmEditMedia_Click);
            // 
            // DMVFile
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenuStrip = this.contextMenuDMVFile;
            this.Controls.Add(this.lbId);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.pb);
            this.DoubleBuffered = true;
            this.Name = "DMVFile";
            this.Size = new System.Drawing.Size(93, 116);
            this.DragLeave += new System.EventHandler(this.DMVFile_DragLeave);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DMVFile_KeyDown);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DMVFile_MouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DMVFile_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DMVFile_onMouseDown);
            this.MouseEnter += new System.EventHandler(this.onMouseEnter);
            this.MouseLeave += new System.EventHandler(this.onMouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DMVFile_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DMVFile_onMouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.pb)).EndInit();
            this.contextMenuDMVFile.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public Label lbName;
        public PictureBox pb;
        private Label lbId;
        private ContextMenuStrip contextMenuDMVFile;
        private ToolStripMenuItem renameElementToolStripMenuItem;
        private ToolStripMenuItem exportElementToolStripMenuItem;
        private ToolStripMenuItem tsmRemoveElement;
        private ToolStripMenuItem tsmEditMedia;
        private IContainer components = null;
        #endregion
    }
}
