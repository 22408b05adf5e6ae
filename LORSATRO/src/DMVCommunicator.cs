/*
 * Base class for transport communicators. It declares sendRequest and stopCommunication, holds the
 * timer, timeout and repeat settings that subclasses fill in, and raises Received, DebugSend and
 * the timeout event on their behalf. A one-time timeout changes the timer interval until
 * removeOnetimeSettings restores the stored timeout. Both of these dereference timer, so the
 * subclass must create it first.
 */
using System;
using System.IO.Ports;
using System.Net.Configuration;
using System.Net.Sockets;
using System.Timers;

namespace LORSATRO
{
    public abstract class DMVCommunicator
    {
        public delegate void BytesReceived(byte[] data, int sourceAddr = -1);//-1 by default for non-tcp communicators
        public delegate void UDPTimeout();
        public delegate void OnDebugSendorRecv(byte[] data, Boolean direction);

        protected DMVCommunicator() { }
        public abstract void sendRequest(byte[] data, int destAddr = -1);
        public abstract void stopCommunication();
        public event BytesReceived Received;
        public event OnDebugSendorRecv DebugSend;
        public event UDPTimeout ТimeoutHappened;
        /// <summary>
        /// timeout and delayInterval are milliseconds, since they feed System.Timers.Timer.Interval
        /// and Thread.Sleep.
        /// </summary>
        protected int repeat, timeout, delayInterval;
        /// <summary>
        /// Static, so one debug flag applies to all communicators.
        /// </summary>
        protected static Boolean debug_mode;
        protected System.Timers.Timer timer ;
        protected Boolean delaySet = false;
        protected Boolean onetimeTimeoutSet = false, onetimeRepeatSet = false;
        protected int onetimeRepeat = 0;
        public Boolean isSerial = false;

        public int Timeout
        {
            get { return timeout; }
        }

        public static bool Debug_mode
        {
            get
            {
                return debug_mode;
            }

            set
            {
                debug_mode = value;
            }
        }

        public virtual Boolean ShortTimerTurnedOn { get; set; }
        public virtual int PortNum { get; set; }

        public virtual String IpAddress { get; set; }

        protected void raiseTimeout()
        {
            ТimeoutHappened?.Invoke();
        }

        protected void raiseReceived(byte[] data, int sourceAddr = -1)
        {
            Received?.Invoke(data, sourceAddr);
        }

        protected void raiseDebugSend(byte[] data, bool dir)
        {
            DebugSend?.Invoke(data, dir);
        }

        /// <summary>
        /// Changes only the live interval; removeOnetimeSettings puts timeout back. BluetoothLE
        /// does this on a reply, a final timeout or a stop.
        /// </summary>
        public void setOnetimeTimeout(int interval)
        {
            timer.Interval = interval;
            onetimeTimeoutSet = true;
        }

        /// <summary>
        /// Only records the value and the flag. removeOnetimeSettings clears the flag but leaves
        /// onetimeRepeat unchanged.
        /// </summary>
        public void setOnetimeRepeat(int rep)
        {
            onetimeRepeat = rep;
            onetimeRepeatSet = true;
        }

        public void setDelay(int del)
        {
            this.delayInterval = del;
            this.delaySet = true;
        }

        /// <summary>
        /// Blocks the calling thread for delayInterval ms and then clears delaySet. The interval
        /// itself is kept until the next setDelay.
        /// </summary>
        public void oneTimeWaitDelay()
        {
            System.Threading.Thread.Sleep(delayInterval);
            this.delaySet = false;
        }

        public void removeOnetimeSettings()
        {
            timer.Interval = timeout;
            onetimeTimeoutSet = false;
            onetimeRepeatSet = false;
        }
    }
}
