using System;
using System.Collections.Generic;

namespace DisplayStudio2017
{
    /// <summary>
    /// One file as listed in the FAT.
    /// </summary>
    public class FlashFileInfo
    {
        public byte[] name;
        public byte type;
        public ushort firstBlockIndex;
        public ushort numberOfFrames;
        public uint sizeInBytes;
        public ushort checksum;
    }

    /// <summary>
    /// The file system of the sign's flash, kept on an FFSDataSource of 256-byte blocks.
    /// Layout (the one the memory dump decodes):
    /// - The first blocks hold the block map, one byte per block: 0xFF free, 0xFE FAT block,
    ///   0xFD system block, 0x00 file data.
    /// - FAT blocks form a chain: bytes 0-1 the previous FAT block, 254-255 the next (0 = none),
    ///   and 14 entries of 18 bytes from byte 2.
    /// - Entry: name (8 bytes, zero padded), type, first block (2), frame count for animations
    ///   and wipes or two type parameters otherwise (2), size (3), checksum (2); numbers high byte
    ///   first. A name longer than 8 bytes keeps 7 bytes and '~' here and goes on in the next entry
    ///   of the same block, at bytes 0-7 and 9-17 (byte 8 = '~'), up to 24 bytes in all.
    ///   A free entry is all 0xFF.
    /// - A file's data fills consecutive blocks from its first block.
    /// </summary>
    public class FlashFileSystem
    {
        private const byte MAP_FREE = 0xFF;
        private const byte MAP_FAT = 0xFE;
        private const byte MAP_SYSTEM = 0xFD;
        private const byte MAP_DATA = 0x00;
        private const int ENTRY_SIZE = 18;
        private const int ENTRIES_PER_FAT = 14;
        private const int NAME_SIZE = 8;
        private const int MAX_NAME = 24;
        private const byte LONG_NAME = (byte)'~';

        public FFSDataSource DataSource { get; private set; }

        public FlashFileSystem(FFSDataSource dataSource)
        {
            DataSource = dataSource;
        }

        private int BS { get { return DataSource.BlockSize; } }

        private int MapBlocks { get { return (DataSource.Blocks + BS - 1) / BS; } }

        /// <summary>
        /// Empties the file system: the map blocks and the blocks up to firstFatBlock become system
        /// blocks, firstFatBlock an empty FAT block, all others free.
        /// </summary>
        public bool format(int firstFatBlock)
        {
            if (firstFatBlock < MapBlocks || firstFatBlock >= DataSource.Blocks) return false;
            byte[] map = new byte[DataSource.Blocks];
            for (int i = 0; i < map.Length; i++)
                map[i] = i < firstFatBlock ? MAP_SYSTEM : MAP_FREE;
            map[firstFatBlock] = MAP_FAT;
            return DataSource.writeBlock((ushort)firstFatBlock, emptyFatBlock(0)) && writeMap(map);
        }

        /// <summary>
        /// Stores a file; returns its first block, or -1 when it does not fit or cannot be written.
        /// </summary>
        public int writeFile(byte type, byte[] name, byte[] content, ushort checksum, ushort numberOfFrames, byte fatPar1, byte fatPar2)
        {
            if (name == null || content == null || content.Length > 0xFFFFFF) return -1;
            byte[] map = readMap();
            if (map == null) return -1;
            int firstFat = findFirstFat(map);
            if (firstFat < 0) return -1;

            bool longName = name.Length > NAME_SIZE || (name.Length == NAME_SIZE && name[NAME_SIZE - 1] == LONG_NAME);
            int entriesNeeded = longName ? 2 : 1;

            // A FAT block with enough consecutive free entries, or a new one linked at the end.
            ushort fatIndex = 0;
            byte[] fat = null;
            int slot = -1;
            ushort current = (ushort)firstFat;
            while (true)
            {
                fat = DataSource.readBlock(current);
                if (fat == null) return -1;
                slot = findFreeSlots(fat, entriesNeeded);
                if (slot >= 0) { fatIndex = current; break; }
                ushort next = (ushort)(fat[BS - 2] * 256 + fat[BS - 1]);
                if (next == 0)
                {
                    int newFat = findFreeRun(map, 1);
                    if (newFat < 0) return -1;
                    map[newFat] = MAP_FAT;
                    fat[BS - 2] = (byte)(newFat / 256);
                    fat[BS - 1] = (byte)(newFat % 256);
                    if (!DataSource.writeBlock(current, fat)) return -1;
                    fatIndex = (ushort)newFat;
                    fat = emptyFatBlock(current);
                    slot = 0;
                    break;
                }
                current = next;
            }

            int blocksNeeded = Math.Max(1, (content.Length + BS - 1) / BS);
            int first = findFreeRun(map, blocksNeeded);
            if (first < 0) return -1;
            for (int i = 0; i < blocksNeeded; i++)
            {
                byte[] block = new byte[BS];
                for (int j = 0; j < BS; j++) block[j] = 0xFF;
                int count = Math.Min(BS, content.Length - i * BS);
                if (count > 0) Buffer.BlockCopy(content, i * BS, block, 0, count);
                if (!DataSource.writeBlock((ushort)(first + i), block)) return -1;
                map[first + i] = MAP_DATA;
            }

            byte[] entries = encodeEntries(type, name, longName, (ushort)first, numberOfFrames, fatPar1, fatPar2, (uint)content.Length, checksum);
            Buffer.BlockCopy(entries, 0, fat, 2 + slot * ENTRY_SIZE, entries.Length);
            if (!DataSource.writeBlock(fatIndex, fat) || !writeMap(map)) return -1;
            return first;
        }

        /// <summary>
        /// Every file in FAT order, or an empty list when the FAT cannot be read.
        /// </summary>
        public List<FlashFileInfo> fileList()
        {
            List<FlashFileInfo> files = new List<FlashFileInfo>();
            byte[] map = readMap();
            int fatIndex = map == null ? -1 : findFirstFat(map);
            while (fatIndex > 0)
            {
                byte[] fat = DataSource.readBlock((ushort)fatIndex);
                if (fat == null) break;
                for (int slot = 0; slot < ENTRIES_PER_FAT; slot++)
                {
                    int pos = 2 + slot * ENTRY_SIZE;
                    if (isFree(fat, pos)) continue;
                    bool longName = fat[pos + NAME_SIZE - 1] == LONG_NAME;
                    files.Add(decodeEntry(fat, pos, longName && slot + 1 < ENTRIES_PER_FAT ? pos + ENTRY_SIZE : -1));
                    if (longName) slot++;
                }
                fatIndex = fat[BS - 2] * 256 + fat[BS - 1];
            }
            return files;
        }

        /// <summary>
        /// The first sizeInBytes bytes from firstBlockIndex on, or null when a block cannot be read.
        /// </summary>
        public byte[] readFile(ushort firstBlockIndex, uint sizeInBytes)
        {
            byte[] content = new byte[sizeInBytes];
            int blocks = (int)((sizeInBytes + BS - 1) / BS);
            for (int i = 0; i < blocks; i++)
            {
                byte[] block = DataSource.readBlock((ushort)(firstBlockIndex + i));
                if (block == null) return null;
                Buffer.BlockCopy(block, 0, content, i * BS, (int)Math.Min(BS, sizeInBytes - i * BS));
            }
            return content;
        }

        /// <summary>
        /// Removes the file that starts at firstBlockIndex and frees its blocks.
        /// </summary>
        public bool deleteFile(ushort firstBlockIndex)
        {
            byte[] map = readMap();
            int fatIndex = map == null ? -1 : findFirstFat(map);
            while (fatIndex > 0)
            {
                byte[] fat = DataSource.readBlock((ushort)fatIndex);
                if (fat == null) return false;
                for (int slot = 0; slot < ENTRIES_PER_FAT; slot++)
                {
                    int pos = 2 + slot * ENTRY_SIZE;
                    if (isFree(fat, pos)) continue;
                    bool longName = fat[pos + NAME_SIZE - 1] == LONG_NAME;
                    FlashFileInfo info = decodeEntry(fat, pos, -1);
                    if (info.firstBlockIndex == firstBlockIndex)
                    {
                        int entries = longName && slot + 1 < ENTRIES_PER_FAT ? 2 : 1;
                        for (int j = 0; j < entries * ENTRY_SIZE; j++) fat[pos + j] = 0xFF;
                        int blocks = Math.Max(1, (int)((info.sizeInBytes + BS - 1) / BS));
                        for (int b = 0; b < blocks && firstBlockIndex + b < map.Length; b++)
                            map[firstBlockIndex + b] = MAP_FREE;
                        return DataSource.writeBlock((ushort)fatIndex, fat) && writeMap(map);
                    }
                    if (longName) slot++;
                }
                fatIndex = fat[BS - 2] * 256 + fat[BS - 1];
            }
            return false;
        }

        private byte[] emptyFatBlock(int previous)
        {
            byte[] fat = new byte[BS];
            for (int i = 0; i < BS; i++) fat[i] = 0xFF;
            fat[0] = (byte)(previous / 256);
            fat[1] = (byte)(previous % 256);
            fat[BS - 2] = 0;
            fat[BS - 1] = 0;
            return fat;
        }

        private bool isFree(byte[] fat, int pos)
        {
            for (int i = 0; i < ENTRY_SIZE; i++)
                if (fat[pos + i] != 0xFF) return false;
            return true;
        }

        private int findFreeSlots(byte[] fat, int count)
        {
            for (int slot = 0; slot + count <= ENTRIES_PER_FAT; slot++)
            {
                bool free = true;
                for (int k = 0; k < count && free; k++)
                    free = isFree(fat, 2 + (slot + k) * ENTRY_SIZE);
                if (free) return slot;
            }
            return -1;
        }

        private int findFreeRun(byte[] map, int count)
        {
            int run = 0;
            for (int i = 0; i < map.Length; i++)
            {
                run = map[i] == MAP_FREE ? run + 1 : 0;
                if (run == count) return i - count + 1;
            }
            return -1;
        }

        /// <summary>
        /// The head of the FAT chain: the lowest FAT block, as every block below it is a system
        /// block.
        /// </summary>
        private int findFirstFat(byte[] map)
        {
            for (int i = 1; i < map.Length; i++)
                if (map[i] == MAP_FAT) return i;
            return -1;
        }

        private byte[] readMap()
        {
            byte[] map = new byte[DataSource.Blocks];
            for (int b = 0; b < MapBlocks; b++)
            {
                byte[] block = DataSource.readBlock((ushort)b);
                if (block == null) return null;
                Buffer.BlockCopy(block, 0, map, b * BS, Math.Min(BS, map.Length - b * BS));
            }
            return map;
        }

        private bool writeMap(byte[] map)
        {
            for (int b = 0; b < MapBlocks; b++)
            {
                byte[] block = new byte[BS];
                for (int i = 0; i < BS; i++) block[i] = MAP_FREE;
                Buffer.BlockCopy(map, b * BS, block, 0, Math.Min(BS, map.Length - b * BS));
                if (!DataSource.writeBlock((ushort)b, block)) return false;
            }
            return true;
        }

        private static bool hasFrames(byte type)
        {
            return type == 2 || type == 3 || type == 7 || type == 24;
        }

        private byte[] encodeEntries(byte type, byte[] name, bool longName, ushort first, ushort frames, byte par1, byte par2, uint size, ushort checksum)
        {
            byte[] e = new byte[(longName ? 2 : 1) * ENTRY_SIZE];
            if (longName)
            {
                int length = Math.Min(name.Length, MAX_NAME);
                Buffer.BlockCopy(name, 0, e, 0, NAME_SIZE - 1);
                e[NAME_SIZE - 1] = LONG_NAME;
                // The rest of the name skips byte 8 of the second entry, which marks it.
                for (int i = NAME_SIZE - 1; i < length; i++)
                {
                    int k = i - (NAME_SIZE - 1);
                    e[ENTRY_SIZE + (k < NAME_SIZE ? k : k + 1)] = name[i];
                }
                e[ENTRY_SIZE + NAME_SIZE] = LONG_NAME;
            }
            else
            {
                Buffer.BlockCopy(name, 0, e, 0, name.Length);
            }
            e[8] = type;
            e[9] = (byte)(first / 256);
            e[10] = (byte)(first % 256);
            e[11] = hasFrames(type) ? (byte)(frames / 256) : par1;
            e[12] = hasFrames(type) ? (byte)(frames % 256) : par2;
            e[13] = (byte)(size >> 16);
            e[14] = (byte)(size >> 8);
            e[15] = (byte)size;
            e[16] = (byte)(checksum / 256);
            e[17] = (byte)(checksum % 256);
            return e;
        }

        private FlashFileInfo decodeEntry(byte[] fat, int pos, int extensionPos)
        {
            FlashFileInfo info = new FlashFileInfo();
            List<byte> name = new List<byte>();
            int ownLength = extensionPos >= 0 ? NAME_SIZE - 1 : NAME_SIZE;
            for (int i = 0; i < ownLength; i++) name.Add(fat[pos + i]);
            if (extensionPos >= 0)
            {
                for (int i = 0; i < ENTRY_SIZE; i++)
                    if (i != NAME_SIZE) name.Add(fat[extensionPos + i]);
            }
            while (name.Count > 0 && name[name.Count - 1] == 0) name.RemoveAt(name.Count - 1);
            info.name = name.ToArray();
            info.type = fat[pos + 8];
            info.firstBlockIndex = (ushort)(fat[pos + 9] * 256 + fat[pos + 10]);
            info.numberOfFrames = hasFrames(info.type) ? (ushort)(fat[pos + 11] * 256 + fat[pos + 12]) : (ushort)1;
            info.sizeInBytes = (uint)(fat[pos + 13] << 16 | fat[pos + 14] << 8 | fat[pos + 15]);
            info.checksum = (ushort)(fat[pos + 16] * 256 + fat[pos + 17]);
            return info;
        }
    }
}
