/*
 * Carries one table write in one of three forms, chosen by the constructor: a byte array written
 * at startByte, several byte arrays written at the offsets in startPositions, or a single bit set
 * through mask and bitVal. isMultipleFields and isBit tell which fields are filled.
 */
using System.Collections.Generic;

namespace LORSATRO
{
    /// <summary>
    /// Sadrzi podatke za upis jednog polja u Tabeli
    /// </summary>
    public class SetTableCommand
    {
        public int tpt;
        public int startByte;
        /// <summary>
        /// Paired by position with multipleData and filled only when isMultipleFields is set.
        /// </summary>
        public List<int> startPositions;
        public byte[] data;
        public byte mask;
        public byte bitVal;
        public List<byte[]> multipleData;
        public bool isLastPart;
        public bool isBit = false;
        public bool isMultipleFields = false;
        public int rowInd;
        public int columnInd;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="tpt"></param>
        /// <param name="startByte"></param>
        /// <param name="data"></param>
        public SetTableCommand(int tpt, int startByte, byte[] data, int rowInd, int columnInd, bool isLastPart=true)
        {
            this.tpt = tpt;
            this.isBit = false;
            this.isMultipleFields = false;
            this.startByte = startByte;
            this.data = data;
            this.rowInd = rowInd;
            this.columnInd = columnInd;
            this.isLastPart = isLastPart;
        }

        public SetTableCommand(int tpt, List<int> startBytes, List<byte[]> dataList, bool isLastPart = true)
        {
            this.tpt = tpt;
            this.isBit = false;
            this.isMultipleFields = true;
            // Both lists are copied, so later changes to the caller's lists do not alter the
            // command.
            this.startPositions = new List<int>(startBytes);
            this.multipleData = new List<byte[]>(dataList);
            this.isLastPart = isLastPart;
        }


        public SetTableCommand(int tpt, int startByte, byte mask, byte bitVal, int rowInd, int columnInd)
        {
            this.tpt = tpt;
            this.isBit = true;
            this.isMultipleFields = false;
            this.startByte = startByte;
            this.mask = mask;
            this.bitVal = bitVal;
            this.rowInd = rowInd;
            this.columnInd = columnInd;
            // A bit write is always a single, final part.
            this.isLastPart = true;
        }
    }
}
