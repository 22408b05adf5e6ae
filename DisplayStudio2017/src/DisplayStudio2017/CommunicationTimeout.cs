namespace DisplayStudio2017
{
    /// <summary>
    /// Reply wait windows (milliseconds) and resend counts for parameter reads and writes.
    /// </summary>
    public static class CommunicationTimeout
    {
        public static int iEthernetTimeout = 500;
        public static int iEthernetRepeat = 2;
        public static int iSerialTimeout = 1000;
        public static int iSerialRepeat = 2;
    }
}
