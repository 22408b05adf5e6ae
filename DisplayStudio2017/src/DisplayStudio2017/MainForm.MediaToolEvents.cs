/*
 * Handles replies from LORSATROController and from raw UDP clients for the MainForm's device and
 * test menus, and moves files to and from the device. Downloads run synchronously: downloadFiles
 * subscribes mt_Error and mt_Finished, sends each request, then calls waitMt, which loops until
 * one of those handlers sets mtResponse, and checks mtError. An image upload is chained through
 * UDP callbacks: sendImageWithoutUnlock sends an ALLOC command, allocClient_Received opens the
 * write client, and norwaySendImageClient_Received keeps calling sendWRcommandNorway until the
 * device flags completion or every byte is sent. The file-list receivers turn a listing reply into
 * text and then chain a work-mode command and a lock command. memDump reads flash blocks over TCP
 * and writes a raw hex dump and a dump in which FAT blocks are decoded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LORSATRO;

namespace DisplayStudio2017
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Error handler for controller operations. It sets both flags so that a pending waitMt
        /// returns false. A dropped connection while the Wi-Fi setting is on gets a localized
        /// notice and a reset of the connection state; any other error shows the controller's
        /// message as it is.
        /// </summary>
        private void mt_Error(string errorMessage, LORSATROController.ErrorCode errorCode)
        {
            mtError = true;
            // mtResponse must be set as well as mtError, otherwise the loop in waitMt would never
            // end after an error.
            mtResponse = true;

            if (errorCode == LORSATROController.ErrorCode.ERROR_CONNECTION_INTERRUPTED && Properties.Settings.Default.bWiFi)
            {
                string messageText = "TCP connection is down, please turn Wi-Fi adapter on again.";
                string messageTitle = "Connection Info";

                // The English texts are passed alongside the language keys, and the returned
                // strings replace them.
                messageText = Utils.findWordInLanguageFile("tcp_connection_timeout", messageText);
                messageTitle = Utils.findWordInLanguageFile("tcp_connection_info", messageTitle);
                MessageBox.Show(messageText, messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                // Clears the device parameters, the connected flag and the firmware flag, then
                // calls suported_types_rcv with null.
                DeviceParameters.Clear();
                Connected = false;
                isOldFirmewareType = false;

                suported_types_rcv(null);
            }
            else
            {
                MessageBox.Show(errorMessage, "File System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Subscribed by testDeleteImage when showMessage is false, so errors from that delete
        /// request raise no message box.
        /// </summary>
        private void mt_ErrorDebugMode(string errorMessage, LORSATROController.ErrorCode errorCode)
        {
        }

        private void mt_MediaSentDebugMode(bool success)
        {
        }

        private void mt_MediaSent(bool success)
        {
            MessageBox.Show("Media sent");
        }

        /// <summary>
        /// Builds a new controller on port 51812 for a single delete request; the outcome arrives
        /// through the FileDeleted event. The type is cast to a byte, so values above 255 keep only
        /// their low 8 bits.
        /// </summary>
        public void testDeleteImage(int type, int index, bool showMessage)
        {
            LORSATROController control = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, UDP51812RecBuffSize);

            // showMessage decides whether the result and any error are shown in message boxes or
            // passed to empty handlers.
            if (showMessage)
            {
                control.FileDeleted += new LORSATROController.DeleteResponseReceived(mt_FileDeleted);
                control.Error += new LORSATROController.ErrorOccurred(mt_Error);
            }
            else
            {
                control.FileDeleted += new LORSATROController.DeleteResponseReceived(mt_FileDeletedDebugMode);
                control.Error += new LORSATROController.ErrorOccurred(mt_ErrorDebugMode);
            }

            control.requestDeleteFile((byte)type, index);
        }

        private void mt_FileDeleted(bool success)
        {
            if (success)
                MessageBox.Show("File deleted.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show("Delete failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Subscribed by testDeleteImage when showMessage is false, so the delete result is not
        /// shown.
        /// </summary>
        private void mt_FileDeletedDebugMode(bool success)
        {
        }
        /// <summary>
        /// Parses a file-listing reply the same way listTRSclient_Received does, but it returns
        /// silently on a reply that fails the checks and never displays the text it builds. It
        /// still chains the work-mode command at the end.
        /// </summary>
        private void listTRSclient_ReceivedDebugMode(byte[] data)
        {
            String messg = "FILES";
            // A reply is accepted only when it has at least 19 bytes, byte 9 equals 0x89 and byte
            // 12 equals 0x01.
            if (data == null || data.Length < 19 || data[9] != 0x89 || data[12] != 0x01)
                return;
            messg += " - Type: " + data[13].ToString() + ", ";

            // Both range bounds are 16-bit big-endian values; for example, bytes 0x01 0x02 give
            // 258.
            int from = data[14] * 0x100 + data[15];
            int to = data[16] * 0x100 + data[17];

            messg += "First: " + from.ToString() + ", Last: " + to.ToString() + ", End: " + (data[18] == 0x01 ? "true" : "false") + "\n\n";

            int i = 19;
            int index = 0;
            while (i + 2 < data.Length)
            {
                string line = index.ToString() + ": ";
                index++;

                line += "Type: " + data[i++].ToString() + ", ";
                int addr = data[i++] * 0x100 + data[i++];
                line += "Address: " + addr.ToString() + ", ";
                line += "ATR1: " + data[i++].ToString() + ", ";
                line += "ATR2: " + data[i++].ToString() + ", ";
                byte[] length4bytes = new byte[4];
                length4bytes[3] = 0;
                length4bytes[2] = data[i++];
                length4bytes[1] = data[i++];
                length4bytes[0] = data[i++];
                uint len32 = BitConverter.ToUInt32(length4bytes, 0);
                line += "Length: " + len32.ToString() + ", ";
                int checks = data[i++] * 0x100 + data[i++];
                line += "Checksum: " + checks.ToString() + ", ";
                List<byte> nameB = new List<byte>();
                while (i + 2 < data.Length && data[i] != 0)
                    nameB.Add(data[i++]);
                line += "Name: " + Encoding.ASCII.GetString(nameB.ToArray()) + ", ";
                List<byte> secondParB = new List<byte>();
                if (data[i] != 0)
                {
                    i += data[i] + 1;
                }
                else
                    i++;
                messg += line + "\n"; i++;
            }

            // Sends the work-mode command built from 0xff on a new client; its reply is handled by
            // workModeClient_Received.
            UDP listTRSclientWM = new UDP(Properties.Settings.Default.IPAddress, 51812);
            listTRSclientWM.Received += new DMVCommunicator.BytesReceived(workModeClient_Received);
            listTRSclientWM.sendRequest(LORSATROController.generateCWMcommand(0xff));


        }

        /// <summary>
        /// Decodes one file-listing reply into readable text and shows it. Bytes 13 to 18 hold the
        /// list type, the first and last numbers and an end flag, and the entries start at byte 19.
        /// </summary>
        private void listTRSclient_Received(byte[] data)
        {
            String messg = "FILES";
            if (data == null || data.Length < 19 || data[9] != 0x89 || data[12] != 0x01)
            {
                // On a reply that fails the checks, the received bytes are shown as hex and the
                // work-mode command is not sent.
                messg = "error - Data received: " + Utils.byteArrayToHexString(data);
                MessageBox.Show(messg);
                return;
            }
            messg += " - Type: " + data[13].ToString() + ", ";

            int from = data[14] * 0x100 + data[15];
            int to = data[16] * 0x100 + data[17];

            messg += "First: " + from.ToString() + ", Last: " + to.ToString() + ", End: " + (data[18] == 0x01 ? "true" : "false") + "\n\n";

            int i = 19;
            int index = 0;
            // The loop continues while at least three bytes remain from i. Each entry starts with
            // 10 fixed bytes: type, 2-byte address, ATR1, ATR2, 3-byte length and 2-byte checksum.
            while (i + 2 < data.Length)
            {
                string line = index.ToString() + ": ";
                index++;

                line += "Type: " + data[i++].ToString() + ", ";
                // The two i++ operands are evaluated left to right, so the first byte read is the
                // high byte of the address.
                int addr = data[i++] * 0x100 + data[i++];
                line += "Address: " + addr.ToString() + ", ";
                line += "ATR1: " + data[i++].ToString() + ", ";
                line += "ATR2: " + data[i++].ToString() + ", ";
                // The 3-byte big-endian length is reversed into the low three bytes of a 4-byte
                // buffer and read with BitConverter on a little-endian machine. For example, bytes
                // 0x00 0x12 0x34 give the buffer {0x34, 0x12, 0x00, 0} and a length of 4660.
                byte[] length4bytes = new byte[4];
                length4bytes[3] = 0;
                length4bytes[2] = data[i++];
                length4bytes[1] = data[i++];
                length4bytes[0] = data[i++];
                uint len32 = BitConverter.ToUInt32(length4bytes, 0);
                line += "Length: " + len32.ToString() + ", ";
                int checks = data[i++] * 0x100 + data[i++];
                line += "Checksum: " + checks.ToString() + ", ";
                List<byte> nameB = new List<byte>();
                // The name is ASCII bytes up to a zero byte, and the copy also stops when fewer
                // than three bytes remain.
                while (i + 2 < data.Length && data[i] != 0)
                    nameB.Add(data[i++]);
                line += "Name: " + Encoding.ASCII.GetString(nameB.ToArray()) + ", ";
                List<byte> secondParB = new List<byte>();
                // A non-zero byte here is read as a count, and that many bytes plus the count byte
                // are skipped; a zero byte (the name terminator) is skipped by itself. The i++ on
                // the next line then skips one more byte before the next entry.
                if (data[i] != 0)
                {
                    i += data[i] + 1;
                }
                else
                    i++;
                messg += line + "\n"; i++;
            }

            MessageBox.Show(messg);

            // The listing is followed by the work-mode command built from 0xff, whose reply
            // triggers the lock command in workModeClient_Received.
            UDP listTRSclientWM = new UDP(Properties.Settings.Default.IPAddress, 51812);
            listTRSclientWM.Received += new DMVCommunicator.BytesReceived(workModeClient_Received);
            listTRSclientWM.sendRequest(LORSATROController.generateCWMcommand(0xff));


        }

        /// <summary>
        /// The reply content is not examined: any reply sends the lock command built with false. No
        /// handlers are attached to lockClient, so its reply is not processed.
        /// </summary>
        private void workModeClient_Received(byte[] data, int sourceAddr)
        {
            UDP lockClient = new UDP(Properties.Settings.Default.IPAddress, 51812);
            lockClient.sendRequest(LORSATROController.generateLockCommand(false));
        }



        /// <summary>
        /// The test dialogs opened here get a reference to this form through mainForm. Show opens
        /// them without blocking, so this handler returns at once.
        /// </summary>
        private void deleteTRSImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TestDeleteRGBImageForm dlg = new TestDeleteRGBImageForm();
            dlg.mainForm = this;
            dlg.Show();
        }

        private void listFilesToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            TestListFilesForm dlg = new TestListFilesForm();
            dlg.mainForm = this;
            dlg.Show();
        }

        private void sendRGBImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TestNorwaySendImage dlg = new TestNorwaySendImage();
            dlg.mainForm = this;
            dlg.Show();
        }

        private void sendImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }


        private void memoryDumpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Cleared before the dialog opens, so memDump closes the connection when it finishes
            // unless neRaskidajKonekciju is set back to true in the meantime.
            neRaskidajKonekciju = false;
            MemDumpForm dlg = new MemDumpForm("Memory Dump");
            dlg.mainForm = this;
            dlg.Show();

        }

        /// <summary>
        /// Returns at once when OtvoriKomunikaciju returns true or tcpclient is null. Otherwise it
        /// reads blocks through FFSDataSourceDeviceSOH over the TCP stream and writes two
        /// timestamped text files. Each file name calls DateTime.Now separately, so the two names
        /// can differ when a second passes between the calls.
        /// </summary>
        public void memDump(int first, int last)
        {
            if (OtvoriKomunikaciju() || tcpclient == null)
            {
                return;
            }

            FFSDataSourceDeviceSOH dataSource = new FFSDataSourceDeviceSOH(iFlashSize, tcpclient.GetStream());
            using (FileStream fs = new FileStream(Utils.DATA_FOLDER + "\\memdump_" + DateTime.Now.ToString("ddMM_HHmmss") + ".txt",
                                           FileMode.Create))
            using (FileStream fsa = new FileStream(Utils.DATA_FOLDER + "\\memdump_analyzed_" + DateTime.Now.ToString("ddMM_HHmmss") + ".txt",
                                FileMode.Create))
            {
                // Block 0 is read first only to find where the FAT chain starts; if that read
                // fails, nothing is dumped.
                byte[] firstBlock = dataSource.readBlock(0);
                if (firstBlock == null)
                {
                    MessageBox.Show("Could not read memory", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                List<int> FATblocks = new List<int>();

                int nextFAT = -1;
                // The index of the first byte equal to 0xFE, searching from index 1, becomes the
                // first FAT block number; for example, if firstBlock[3] is 0xFE, the chain starts
                // at block 3. If no such byte exists, nextFAT stays -1, which is not 0, so -1 is
                // recorded and block (ushort)-1, which is 65535, is read.
                for (int i = 1; i < firstBlock.Length; i++)
                {
                    if (firstBlock[i] == 0xFE)
                    {
                        nextFAT = i;
                        break;
                    }
                }
                // Follows the chain through bytes 254 and 255 of each FAT block, which hold the
                // next block number big-endian. The loop ends only on a next number of 0 or a
                // failed read.
                while (nextFAT != 0)
                {
                    FATblocks.Add(nextFAT);
                    byte[] pom = dataSource.readBlock((ushort)nextFAT);
                    if (pom == null)
                    {
                        break;
                    }
                    nextFAT = pom[254] * 0x100 + pom[255];
                }

                // Dumps blocks first to last inclusive. Each raw line looks like "0012(0x000C): "
                // followed by the hex bytes. The analyzed file gets the same line, except for FAT
                // blocks, where infoB is replaced with the decoded text.
                for (int i = first; i <= last; i++)
                {
                    byte[] block = dataSource.readBlock((ushort)i);
                    string msg = i.ToString().PadLeft(4, '0') + "(0x" + i.ToString("X4") + "): " + Utils.byteArrayToHexStringWithSpaces(block);
                    byte[] infoB = Encoding.ASCII.GetBytes(msg + "\r\n");
                    fs.Write(infoB, 0, infoB.Length);
                    if (FATblocks.Contains(i))
                    {
                        // A FAT block holds a 2-byte previous-block number, then 14 entries of 18
                        // bytes at offsets 2 to 253, then the 2-byte next-block number at 254.
                        string FATmsg = "\r\nFAT block " + i.ToString().PadLeft(4, '0') + "(0x" + i.ToString("X4") + ")\r\n";
                        byte[] pom = new byte[2];
                        byte[] name = new byte[18];
                        Buffer.BlockCopy(block, 0, pom, 0, 2);
                        FATmsg += "Prev FAT block: " + Utils.byteArrayToHexStringWithSpaces(pom) + "\r\n";
                        bool nextracno = false;
                        // A normal entry shows its first 8 characters as the name, with byte 8 as
                        // the type and bytes 9 to 10 as a big-endian address. When the previous
                        // entry's 8th character was '~', the entry is treated as a continuation:
                        // it shows characters 0 to 7 and 9 to 17 and no type or address.
                        for (int l = 0; l < 14; l++)
                        {
                            Buffer.BlockCopy(block, 2 + l * 18, name, 0, 18);
                            string imeStr = Encoding.ASCII.GetString(name);
                            if (nextracno)
                                imeStr = imeStr.Substring(0, 8) + imeStr.Substring(9, 9);
                            else
                                imeStr = imeStr.Substring(0, 8);
                            FATmsg += Utils.byteArrayToHexStringWithSpaces(name) + " ---------- " + imeStr;
                            if(!nextracno)
                                FATmsg += " --- type: " + name[8].ToString() + ", addr: " + (name[9] * 0x100 + name[10]).ToString();
                            FATmsg += "\r\n";

                            if (imeStr.ToCharArray()[7] == '~')
                                nextracno = true;
                            else
                                nextracno = false;
                        }
                        Buffer.BlockCopy(block, 254, pom, 0, 2);
                        FATmsg += "Next FAT block: " + Utils.byteArrayToHexStringWithSpaces(pom) + "\r\n";
                        infoB = Encoding.ASCII.GetBytes(FATmsg + "\r\n");
                    }
                    fsa.Write(infoB, 0, infoB.Length);
                }
            }

            // The connection is closed only when neRaskidajKonekciju is still false, and any
            // exception from closing is swallowed.
            if (!neRaskidajKonekciju)
            {
                try
                {
                    stream.Close();
                    tcpclient.Close();
                }
                catch { }
            }
        }


        private void toolStripStatusLabel1_Click(object sender, EventArgs e)
        {
        }

        private void readTRSImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void dScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// These controller callbacks only log their outcome to the console.
        /// </summary>
        private void mt_FormatCompleted(bool success)
        {
            Console.WriteLine("Format completed: " + (success ? "TRUE" : "FALSE"));
        }

        private void mt_LEDErrorsReceieved(bool error)
        {
            Console.WriteLine("Led error exists: " + (error ? "TRUE" : "FALSE"));
        }

        /// <summary>
        /// On success it blocks the calling thread for 10 seconds, then moves testPictInd through 0
        /// to 15 in a cycle (15 becomes 0) and sets that image as active.
        /// </summary>
        private void pttNorway_ParameterSet(bool success)
        {
            if (success)
            {
                Thread.Sleep(10 * 1000);
                testPictInd++; testPictInd %= 16;
                dmvController.setActiveImageType1(deviceParameters, testPictInd);
            }
        }

        private void mt_LuxLevelSet(int levelIndex, bool success)
        {
            Console.WriteLine("LL Set - level: " + levelIndex.ToString() + ", success: " + success.ToString());
        }

        private void mt_BrightnessLevelSet(int levelIndex, bool success)
        {
            Console.WriteLine("BL Set - level: " + levelIndex.ToString() + ", success: " + success.ToString());
        }

        private void mt_LuxLevelRead(int levelIndex, int lux)
        {
            Console.WriteLine("LL Read - level: " + levelIndex.ToString() + ", lux: " + lux.ToString());
        }

        private void mt_BrightnessLevelRead(int levelIndex, int brightness)
        {
            Console.WriteLine("BL Read - level: " + levelIndex.ToString() + ", brightness: " + brightness.ToString());
        }

        private void mt_DeviceEventReceived(LORSATROController.ELNENOREvent deviceEvent)
        {
            Console.WriteLine(deviceEvent.Type + " " + deviceEvent.eventSubcode + " (" + deviceEvent.Subtype + ")");
        }

        private void mt_FileSent(bool success)
        {
            if (!success)
                Console.WriteLine("Error");

            else
                Console.WriteLine("OK");
        }

        /// <summary>
        /// After logging, this also clears tmpBool, as mt_ActiveImageIndexRead does.
        /// </summary>
        private void mt_ActiveImageSet(bool success)
        {
            Console.WriteLine("ActiveImageSet - " + (success ? "succedeed" : "failed"));
            tmpBool = false;
        }

        private void mt_ActiveImageIndexRead(int index)
        {
            Console.WriteLine("ActiveImageIndexRead - " + index);
            tmpBool = false;
        }

        

        /// <summary>
        /// Returns the first entry in fajloviSlike whose Name matches ime exactly and
        /// case-sensitively, or null when the array is null or nothing matches.
        /// </summary>
        private FileInfo nadjiFajlSlike(string ime)
        {
            if (fajloviSlike == null)
                return null;
            for (int i = 0; i < fajloviSlike.Length; i++)
            {
                if (fajloviSlike[i].Name == ime)
                    return fajloviSlike[i];
            }
            return null;
        }

        /// <summary>
        /// Same exact, case-sensitive search over fajloviAnimacije.
        /// </summary>
        private FileInfo nadjiFajlAnimacije(string ime)
        {
            if (fajloviAnimacije == null)
                return null;
            for (int i = 0; i < fajloviAnimacije.Length; i++)
            {
                if (fajloviAnimacije[i].Name == ime)
                    return fajloviAnimacije[i];
            }
            return null;
        }

        /// <summary>
        /// Same exact, case-sensitive search over fajloviPrelazi.
        /// </summary>
        private FileInfo nadjiFajlWipe(string ime)
        {
            if (fajloviPrelazi == null)
                return null;
            for (int i = 0; i < fajloviPrelazi.Length; i++)
            {
                if (fajloviPrelazi[i].Name == ime)
                    return fajloviPrelazi[i];
            }
            return null;
        }

        /// <summary>
        /// Starts an upload. It compresses the bitmap into norwayImageBytes, resets the offset and
        /// length that sendWRcommandNorway shares, and sends an ALLOC command carrying the name,
        /// type, compressed length, CRC16 of every compressed byte, width, height and 0. The reply
        /// goes to allocClient_Received.
        /// </summary>
        public void sendImageWithoutUnlock(Bitmap image, string name, byte type)
        {
            UDP norwayImageReset = new UDP(Properties.Settings.Default.IPAddress, 51812);
            norwayImageReset.Received += new DMVCommunicator.BytesReceived(allocClient_Received);
            norwayImageReset.ТimeoutHappened += new DMVCommunicator.UDPTimeout(allocClient_udpTimeout);

            int width = image.Width;
            int height = image.Height;

            // Chooses the compression algorithm from the type: 0x16 gives 1, 0x05 gives 0, and any
            // other type passes -1.
            int alg = -1;
            if (type == 0x16)
                alg = 1;
            else if (type == 0x05)
                alg = 0;

            norwayImageBytes = LORSATROController.CompressImage(image, alg, false);
            if (norwayImageBytes == null)
            {
                MessageBox.Show("Image compression failed.");
                return;
            }

            norwayCurrLen = norwayImageBytes.Length;
            norwayCurrOffset = 0;

            norwayImageReset.sendRequest(LORSATROController.generateALLOCcommand(name, type, (uint)norwayCurrLen, Utils.CRC16(norwayImageBytes, (uint)norwayImageBytes.Length), width, height, 0x00000000));

        }


        private void allocClient_udpTimeout()
        {
            MessageBox.Show("Error");
        }

        /// <summary>
        /// An accepted ALLOC reply needs more than 12 bytes, 0x86 at byte 9 and 0x00 at byte 12.
        /// The write client is kept in a field because sendWRcommandNorway and later replies send
        /// through it.
        /// </summary>
        private void allocClient_Received(byte[] data, int sourceAddr)
        {
            if (data != null && data.Length > 12 && data[9] == 0x86 && data[12] == 0x00)
            {
                norwaySendImageClient = new UDP(Properties.Settings.Default.IPAddress, 51812);
                norwaySendImageClient.ТimeoutHappened += new DMVCommunicator.UDPTimeout(allocClient_udpTimeout);
                norwaySendImageClient.Received += new DMVCommunicator.BytesReceived(norwaySendImageClient_Received);

                sendWRcommandNorway();
            }
            else
            {
                MessageBox.Show("Alloc failed");
            }
        }

        /// <summary>
        /// An acknowledgement needs 0x86 at byte 9 and 0x14 at byte 12. The next chunk is sent only
        /// while byte 13 is not 0x01 and bytes remain; any other reply stops the chain with an
        /// error box.
        /// </summary>
        private void norwaySendImageClient_Received(byte[] data, int sourceAddr)
        {
            if (data.Length > 13 && data[9] == 0x86 && data[12] == 0x14)
            {
                if (data[13] != 0x01 && norwayCurrOffset < norwayCurrLen)
                    sendWRcommandNorway();
                else
                {
                    MessageBox.Show("File sent.");
                }
            }
            else
            {
                MessageBox.Show("Error");
            }
        }

        private void sendWRcommandNorway()
        {
            int offset = norwayCurrOffset;
            // Chunks are UDP51812_BUFFER_SIZE minus 20 bytes, and the last chunk takes the
            // remainder. For example, with a buffer size of 1024 and 2500 bytes to send, chunks of
            // 1004, 1004 and 492 bytes go at offsets 0, 1004 and 2008.
            int num = UDP51812_BUFFER_SIZE - 20 + offset > norwayCurrLen ? norwayCurrLen - offset : UDP51812_BUFFER_SIZE - 20;
            byte[] block = new byte[num];
            Buffer.BlockCopy(norwayImageBytes, offset, block, 0, num);
            norwayCurrOffset += num;
            // The offset sent is the chunk's start, taken before norwayCurrOffset was advanced.
            norwaySendImageClient.sendRequest(LORSATROController.generateWRcommand(offset, block));
        }

        private void gCCollectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GC.Collect();
        }

        private void openDDSv2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }


        private void saveAsDDSv2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }


        private void openDDSv2ToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            ddsxOpenFileDialog();
        }

        /// <summary>
        /// Refuses with a localized warning when not connected. Otherwise it runs LoadDisplay_v2 on
        /// a new thread held in tredLoadDisplay and returns without waiting for it.
        /// </summary>
        public void tredLoadDisplay_v2()
        {
            if (!connected)
            {
                string messageText = "Please connect to device first.";
                string messageTitle = NOT_CONNECTED;

                messageText = Utils.findWordInLanguageFile("not_connected_message", messageText);
                messageTitle = Utils.findWordInLanguageFile("not_connected_message_title", messageTitle);
                MessageBox.Show(messageText, messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }
            tredstartLoadDisplay = new ThreadStart(LoadDisplay_v2);
            tredLoadDisplay = new Thread(tredstartLoadDisplay);
            tredLoadDisplay.Start();
        }

        /// <summary>
        /// Releases a pending waitMt by setting mtResponse, then invokes EmptyLogQueue if it has
        /// subscribers.
        /// </summary>
        private void mt_Finished()
        {
            mtResponse = true;
            EmptyLogQueue?.Invoke();
        }


        /// <summary>
        /// Resolves path plus "order.txt" and path plus fileName to full paths and compares their
        /// directories, ignoring case. A name whose separators or ".." lead elsewhere returns
        /// false; for example, path "C:\dl\" with "..\x.t001" gives "C:\" against "C:\dl". path
        /// must end with a separator, because the strings are concatenated.
        /// </summary>
        private static bool isInDownloadFolder(string path, string fileName)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path + "order.txt"));
            string target = Path.GetDirectoryName(Path.GetFullPath(path + fileName));
            return string.Equals(folder, target, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Loops without sleeping until mtResponse is set, then clears mtResponse for the next
        /// wait. mtError is not cleared here, so once set, every later wait returns false until the
        /// caller resets it.
        /// </summary>
        private bool waitMt()
        {
            while (!mtResponse) { }
            mtResponse = false;
            if (mtError) return false;
            return true;
        }

        /**
         * @param mtState: state of media tool before downloading use (if null, use present state)
         * @return media tool state after downloading
         */
        private MediaToolState downloadFiles(string path, int type, bool restoreWorkMode = true, MediaToolState mtState = null, bool isDownloadingAll = false)
        {
            // Both flags are cleared before any request so that an earlier result cannot satisfy
            // the first wait. Each step is a request followed by waitMt, and an error at any point
            // returns null.
            mtResponse = false;
            mtError = false;
            // When isDownloadingAll is true, the existing dmvController and its Error and Finished
            // subscriptions are reused. Otherwise a new controller is built for the first
            // transport enabled in the settings, checked in the order Ethernet, Wi-Fi, Bluetooth,
            // with serial as the fallback.
            if (!isDownloadingAll)
            {
                if (Properties.Settings.Default.bEthernet)
                    dmvController = new LORSATROController(Properties.Settings.Default.IPAddress, 51812, UDP51812RecBuffSize);
                else if (Properties.Settings.Default.bWiFi)
                    dmvController = new LORSATROController(SerialRecBuffSize);
                else if (Properties.Settings.Default.bBluetooth)
                    dmvController = new LORSATROController(Properties.Settings.Default.Bluetooth_Address);
                else
                    dmvController = new LORSATROController(Properties.Settings.Default.BaudRate, Properties.Settings.Default.PortName, SerialRecBuffSize);

                dmvController.Error += new LORSATROController.ErrorOccurred(mt_Error);
                dmvController.Finished += new LORSATROController.MediaToolFinished(mt_Finished);

                
            }
            if (mtState != null)
                dmvController.setMediaToolState(mtState);

            // After each wait, the loop below reads mtLoadFileList, and after each file request it
            // reads mtLoadFile.bytes.
            dmvController.FileListReceived += new LORSATROController.FileListProcessed(mtLoad_FileListReceived);
            dmvController.FileRead += new LORSATROController.FileReceived(mtLoad_FileRead);
            dmvController.RestoreWorkMode = false;
            Utils.QUEUE_PACKETS = true;

            Status dlg = new Status();
            dlg.Show();
            // emptyFolder is called on path before the list is requested, ahead of any file being
            // written.
            emptyFolder(path);
            dmvController.requestFileList((byte)type);
            if (!waitMt()) return null;

            StringBuilder sb = new StringBuilder();
            foreach (LORSATROController.ELNENORFileDesc dmvFile in mtLoadFileList)
            {
                dlg.addStatus("Downloading: " + dmvFile.name);
                dlg.Refresh();
                dmvController.requestFile(dmvFile.addr, dmvFile.length, dmvFile.type, 0, 0);
                if (!waitMt()) return null;

                string fileName = null;

                /* make header */
                byte[] header = new byte[32];
                // Header bytes 8 to 31 hold the ASCII name, cut at 24 bytes and zero-padded.
                byte[] nameArr = Encoding.ASCII.GetBytes(dmvFile.name);
                for (int k = 8; k < 32; k++)
                {
                    if (k - 8 < nameArr.Length)
                        header[k] = nameArr[k - 8];
                    else header[k] = 0;
                }
                header[0] = dmvFile.type;
                // Bytes 1 and 2 depend on the requested list type, not on dmvFile.type. Frame
                // counts are big-endian (300 frames gives 1 and 44), and types not listed leave
                // both bytes 0.
                if (type == 1)
                {
                    header[1] = (byte)dmvFile.width;
                    header[2] = (byte)dmvFile.height;
                }
                else if (type == 2 || type == 3 || type == 7 || type == 8)
                {
                    header[1] = (byte)(dmvFile.frames / 256);
                    header[2] = (byte)(dmvFile.frames % 256);
                }
                else if (type == 32)
                {
                    header[1] = (byte)(dmvFile.width % 256);
                    header[2] = (byte)(dmvFile.height % 256);
                }
                else if (type == 33)
                {
                    header[1] = (byte)(dmvFile.width / 256);
                    header[2] = (byte)(dmvFile.width % 256);
                }
                else if (type == 5)
                {
                    header[1] = (byte)(dmvFile.width / 8);
                    header[2] = (byte)dmvFile.height;
                }
                else if (type == 22)
                {
                    header[1] = (byte)dmvFile.width;
                    header[2] = (byte)dmvFile.height;
                }
                else if (type == 12)
                {
                    header[1] = (byte)(dmvFile.width / 8);
                    header[2] = (byte)(dmvFile.height / 2);
                }
                else if (type == 11)
                {
                    header[1] = (byte)dmvFile.width;
                    header[2] = (byte)dmvFile.height;
                }
                else if (type == 24)
                {
                    header[1] = dmvFile.fatPar1;
                    header[2] = dmvFile.fatPar2;
                }
                int fileLen = mtLoadFile.bytes.Length;
                // The file length is stored as 24-bit big-endian in bytes 3 to 5. For 70000
                // (0x011170), byte 3 is 0x01, byte 4 is 0x0111 cast to byte, which is 0x11, and
                // byte 5 is 0x70.
                header[3] = (byte)(fileLen / 0x010000);
                header[4] = (byte)(fileLen / 0x000100 % 0x010000);
                header[5] = (byte)(fileLen % 0x000100);

                List<byte> toStoreB = new List<byte>();
                toStoreB.AddRange(header);
                toStoreB.AddRange(mtLoadFile.bytes);

                // The extension is ".t" plus the list type padded to three digits; for example,
                // type 5 gives ".t005".
                fileName = dmvFile.name + ".t" + type.ToString().PadLeft(3, '0');

                // A name that would resolve outside the download folder is skipped: it is neither
                // written nor added to order.txt.
                if (!isInDownloadFolder(path, fileName))
                    continue;

                File.WriteAllBytes(path + fileName, toStoreB.ToArray());
                sb.AppendLine(fileName);
            }

            // order.txt is overwritten with the written file names, one per line, in download
            // order.
            File.WriteAllText(path + "order.txt", sb.ToString());
            dlg.Close();

            // The flags are reset again before toWorkMode so that its own completion is awaited.
            if (restoreWorkMode)
            {
                mtResponse = false;
                mtError = false;
                dmvController.toWorkMode();
                if (!waitMt()) return null;
            }
            // These removals run only when the download completes; every return of null above
            // leaves the handlers subscribed.
            dmvController.Error -= new LORSATROController.ErrorOccurred(mt_Error);
            dmvController.Finished -= new LORSATROController.MediaToolFinished(mt_Finished);
            dmvController.FileListReceived -= new LORSATROController.FileListProcessed(mtLoad_FileListReceived);
            dmvController.FileRead -= new LORSATROController.FileReceived(mtLoad_FileRead);

            // The returned state can be passed back as mtState to start the next download from
            // where this one ended.
            return dmvController.getMediaToolState();
        }
    }
}
