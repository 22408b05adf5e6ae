using System;
using System.IO;

namespace DisplayStudio2017
{
    /// <summary>
    /// Block storage under a FlashFileSystem: Blocks blocks of BlockSize bytes, read and written
    /// one block at a time.
    /// </summary>
    public abstract class FFSDataSource
    {
        public int BlockSize { get; protected set; } = 256;
        public int Blocks { get; protected set; }

        /// <summary>
        /// The block's bytes, or null when it cannot be read.
        /// </summary>
        public abstract byte[] readBlock(ushort index);

        public abstract bool writeBlock(ushort index, byte[] data);

        /// <summary>
        /// Every block in order; a block that cannot be read stays 0xFF.
        /// </summary>
        public virtual byte[] Memory
        {
            get
            {
                byte[] memory = new byte[Blocks * BlockSize];
                for (int i = 0; i < Blocks; i++)
                {
                    byte[] block = readBlock((ushort)i);
                    if (block == null)
                        for (int j = 0; j < BlockSize; j++) memory[i * BlockSize + j] = 0xFF;
                    else
                        Buffer.BlockCopy(block, 0, memory, i * BlockSize, BlockSize);
                }
                return memory;
            }
        }
    }

    /// <summary>
    /// Flash image held in memory, erased (0xFF) when created.
    /// </summary>
    public class FFSDataSourceMem : FFSDataSource
    {
        private byte[] memory;

        public FFSDataSourceMem(int sizeInBytes)
        {
            Blocks = sizeInBytes / BlockSize;
            memory = new byte[Blocks * BlockSize];
            for (int i = 0; i < memory.Length; i++) memory[i] = 0xFF;
        }

        public override byte[] Memory
        {
            get { return memory; }
        }

        public override byte[] readBlock(ushort index)
        {
            if (index >= Blocks) return null;
            byte[] block = new byte[BlockSize];
            Buffer.BlockCopy(memory, index * BlockSize, block, 0, BlockSize);
            return block;
        }

        public override bool writeBlock(ushort index, byte[] data)
        {
            if (index >= Blocks || data == null || data.Length != BlockSize) return false;
            Buffer.BlockCopy(data, 0, memory, index * BlockSize, BlockSize);
            return true;
        }
    }

    /// <summary>
    /// The device's flash over an open TCP 51200 stream, in SOH frames: command 4 reads a block
    /// (parameter = block index, payload = block size, high byte first) and is answered by an SOH
    /// frame carrying the block; command 1 writes a block and is answered by an ENQ frame.
    /// </summary>
    public class FFSDataSourceDeviceSOH : FFSDataSource
    {
        private const int CMD_WRITE_BLOCK = 1;
        private const int CMD_READ_BLOCK = 4;

        private Stream stream;

        public FFSDataSourceDeviceSOH(int blocks, Stream stream)
        {
            Blocks = blocks;
            this.stream = stream;
        }

        public override byte[] readBlock(ushort index)
        {
            byte[] request = SOH(CMD_READ_BLOCK, index, new byte[] { (byte)(BlockSize / 256), (byte)(BlockSize % 256) });
            byte[] reply = exchange(request, BlockSize + 9);
            if (reply == null || !MainForm.ValidSOH(reply)) return null;
            byte[] block = new byte[BlockSize];
            Buffer.BlockCopy(reply, 7, block, 0, BlockSize);
            return block;
        }

        public override bool writeBlock(ushort index, byte[] data)
        {
            if (data == null || data.Length != BlockSize) return false;
            byte[] reply = exchange(SOH(CMD_WRITE_BLOCK, index, data), 7);
            return reply != null && MainForm.ValidENQ(reply);
        }

        /// <summary>
        /// Sends the request and reads exactly replyLength bytes; null when the stream fails or
        /// closes first.
        /// </summary>
        private byte[] exchange(byte[] request, int replyLength)
        {
            try
            {
                stream.Write(request, 0, request.Length);
                byte[] reply = new byte[replyLength];
                int read = 0;
                while (read < replyLength)
                {
                    int n = stream.Read(reply, read, replyLength - read);
                    if (n <= 0) return null;
                    read += n;
                }
                return reply;
            }
            catch (IOException)
            {
                return null;
            }
            catch (ObjectDisposedException)
            {
                return null;
            }
        }

        /// <summary>
        /// 0xD1, 1, command, payload length, parameter, payload, then the 16-bit sum of all
        /// earlier bytes; the 2-byte fields are high byte first.
        /// </summary>
        private static byte[] SOH(int komanda, int parametar, byte[] ulaz)
        {
            byte[] izlaz = new byte[ulaz.Length + 9];
            izlaz[0] = 0xD1;
            izlaz[1] = 1;
            izlaz[2] = (byte)komanda;
            izlaz[3] = (byte)(ulaz.Length / 256);
            izlaz[4] = (byte)(ulaz.Length % 256);
            izlaz[5] = (byte)(parametar / 256);
            izlaz[6] = (byte)(parametar % 256);
            Buffer.BlockCopy(ulaz, 0, izlaz, 7, ulaz.Length);
            int kontrolna = 0;
            for (int i = 0; i < izlaz.Length - 2; i++) kontrolna += izlaz[i];
            kontrolna %= 0x10000;
            izlaz[izlaz.Length - 2] = (byte)(kontrolna / 256);
            izlaz[izlaz.Length - 1] = (byte)(kontrolna % 256);
            return izlaz;
        }
    }
}
