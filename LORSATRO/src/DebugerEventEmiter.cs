/*
 * Static relay that lets any code raise SendDebug for its subscribers; with no subscriber,
 * raiseDebugSend does nothing.
 */
using System;

namespace LORSATRO
{
    public static class DebugerEventEmiter
    {
        public delegate void OnDebugSend(byte[] data, Boolean direction);

        public static event OnDebugSend SendDebug;

        public static void raiseDebugSend(byte[] data, Boolean direction)
        {
            if (SendDebug != null)
            {
                SendDebug(data, direction);
            }
        }
    }
}
