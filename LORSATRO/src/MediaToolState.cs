using System;

namespace LORSATRO
{
    /// <summary>
    /// To support the best synchronization between 
    /// APIapplication and user interface
    /// </summary>
    public class MediaToolState
    {
        /// <summary>
        /// True if device is locked.
        /// </summary>
        public Boolean deviceLocked;

        /// <summary>
        /// First byte of "id status".
        /// There is unknown information.
        /// This information is equal both for PC and device.
        /// </summary>
        public int deviceMode;
        
        /// <summary>
        /// Standard constructor
        /// </summary>
        public MediaToolState(Boolean deviceLocked, int deviceMode)
        {
            // Both values are stored exactly as given. deviceMode is not range-checked, so any int
            // passed in is kept.
            this.deviceLocked = deviceLocked;
            this.deviceMode = deviceMode;
        }
    }
}
