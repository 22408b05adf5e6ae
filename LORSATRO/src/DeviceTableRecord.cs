namespace LORSATRO
{
    /// <summary>
    /// One raw record of a device table: its index in the table, its bytes, and its time as
    /// "yy/MM/dd hh:mm:ss", or "N/A" when the table gives it none.
    /// </summary>
    public class DeviceTableRecord
    {
        public int Index { get; set; }
        public byte[] Bytes { get; set; }
        public string Timestamp { get; set; }
    }
}
