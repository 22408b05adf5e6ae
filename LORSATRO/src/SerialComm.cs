/*
 * Sends request frames over a serial port and rebuilds reply frames from the port's DataReceived
 * event, resending on two timers. The public sendRequest opens the port when needed, encodes the
 * payload with Utils.encodeSOH, keeps the frame for resending, and starts the longer timer. It
 * also starts the shorter timer unless that is switched off for this send. Incoming bytes are
 * buffered from the first 0xd1 byte until Utils.extractSOHLength plus 9 bytes are present, and
 * then the payload goes to raiseReceived. The longer timer resends when no complete reply arrives,
 * and the shorter one resends after a gap in incoming bytes, each with its own retry budget before
 * raiseTimeout.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Timers;

namespace LORSATRO
{
    public class SerialComm : DMVCommunicator
    {
        private SerialPort comport = null;
        private Timer shorterSerialTimer;
        private bool shortTimerTurnOn = true;
        private int shortSerialTimeout;
        /// <summary>
        /// Retry budget for resends caused by the shorter timer. It is separate from the inherited
        /// repeat count, which the longer timer uses.
        /// </summary>
        private int shorterTimerRepeatNum = 4;
        /// <summary>
        /// Expected payload length of the frame being built. A value of 0 means the length has not
        /// yet been read from the buffer.
        /// </summary>
        private int packetLength = 0;
        /// <summary>
        /// The whole encoded frame from the last public send, which each retry writes again
        /// unchanged.
        /// </summary>
        private byte[] dataForRetransmission;
        private byte[] dataForDebug;

        /// <summary>
        /// Retry counters for the two timers. Each new send resets both, and the shorter one is
        /// also reset whenever bytes arrive.
        /// </summary>
        private int numRepLongerTimer;
        private int numRepShorterTimer;

        private string portName;
        private int baudRate;
       
        /// <summary>
        /// Receive buffer. It is also the lock object shared by the DataReceived handler and the
        /// retry path.
        /// </summary>
        private List<byte> packetBytes = new List<byte>();
        
        private DateTime dateTime;

        /// <summary>
        /// When this is set to false, the next send does not start the shorter timer and then sets
        /// the flag back to true, so false lasts for one send only.
        /// </summary>
        public override bool ShortTimerTurnedOn
        {
            get { return shortTimerTurnOn; }
            set { shortTimerTurnOn = value; }
        }

        public SerialComm(string portName, int baudRate)
        {
            this.portName = portName;
            this.baudRate = baudRate;
            timeout = Utils.Serial_timeout;
            shortSerialTimeout = Utils.Shorter_serial_timeout;
            comport = new SerialPort(portName, baudRate);
            repeat = Utils.Serial_resend_num;
            shorterSerialTimer = new Timer(shortSerialTimeout);
            timer = new Timer(timeout);
            timer.Elapsed += timer_Elapsed;
            shorterSerialTimer.Elapsed += shorter_timer_Elasped;
            // Enabling and then stopping leaves both timers idle with their handlers attached.
            // They run only after a send calls Start.
            timer.Enabled = true;
            timer.Stop();
            shorterSerialTimer.Enabled = true;
            shorterSerialTimer.Stop();
        }


       
        /// <summary>
        /// Longer timeout: no complete frame arrived in time. Both timers are stopped and the frame
        /// is resent from the longer-timer budget.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Stop();
            shorterSerialTimer.Stop();
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " Longer packet Timer Elapsed - retry");
            sendRequest();
        }


        /// <summary>
        /// Shorter timeout: only this timer is stopped, and the resend uses the
        /// shorterTimerRepeatNum budget while the longer deadline keeps running.
        /// </summary>
        private void shorter_timer_Elasped(object sender, ElapsedEventArgs e)
        {
            shorterSerialTimer.Stop();
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " Shorter Timer Elapsed - retry!!!");
            sendRequest(true);
        }


        /// <summary>
        /// Returns true at once if the port is already open, so the settings and the event handler
        /// are applied only when opening from closed. The settings are 8 data bits, one stop bit,
        /// no parity, and 500 ms read and write timeouts. A failed open is logged and returns
        /// false.
        /// </summary>
        private bool openComport()
        {
            Console.WriteLine("Otvaranje konekcije !!!");
            if (comport == null)
                return false;

            else if (comport.IsOpen)
                return true;

            comport.DataBits = 8;
            comport.StopBits = (StopBits)Enum.Parse(typeof(StopBits), "One");
            comport.Parity = (Parity)Enum.Parse(typeof(Parity), "None");
            comport.PortName = portName;
            comport.BaudRate = baudRate;
            comport.ReadTimeout = 500;
            comport.WriteTimeout = 500;
            comport.DataReceived += comport_DataReceived;

            try
            {
                comport.Open();
            }
            catch (Exception)
            {
                Console.WriteLine("Could not open comport !!!");
                return false;
            }

            return comport.IsOpen;
        }
        /// <summary>
        /// Runs on the port's event thread. It reads everything available, then, under the
        /// packetBytes lock, adds the bytes to the frame being built and passes the frame on once
        /// it is complete.
        /// </summary>
        private void comport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {

            if (comport == null || !comport.IsOpen)
                return;

            int bytesToRead = comport.BytesToRead;
            byte[] b = new byte[bytesToRead];
            comport.Read(b, 0, bytesToRead);
            lock (packetBytes)
            {


            if (b.Length == 0)
                return;

            // Any arriving bytes stop the shorter timer and refill its budget, so that timer only
            // fires after a silence.
            if (shorterSerialTimer != null)
                shorterSerialTimer.Stop();

            numRepShorterTimer = 0;


            // At the start of a frame, bytes before the first 0xd1 are dropped and a chunk without
            // 0xd1 is discarded. For example, 00-7F-D1-05 keeps D1-05.
            if (packetBytes.Count == 0)
            {
                List<byte> listBytes = new List<byte>(b);
                if (!listBytes.Contains(0xd1))
                    return;

                List<byte> startSOHbyte = new List<byte>();

                for (int i = listBytes.IndexOf(0xd1); i < listBytes.Count; i++)
                    startSOHbyte.Add(listBytes[i]);

                b = startSOHbyte.ToArray();
            }
            packetBytes.AddRange(b);

            double timeDiff = (DateTime.Now - dateTime).TotalMilliseconds;
            dateTime = DateTime.Now;
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + "(+"+timeDiff.ToString()+" ms) READ BUFFER: " + BitConverter.ToString(packetBytes.ToArray()));

            if (packetLength == 0)
            {
                // The length is read once per frame. A negative result resets it and returns,
                // leaving the bytes buffered for the next event, and the shorter timer is not
                // restarted on this path.
                packetLength = Utils.extractSOHLength(packetBytes.ToArray());
                if (packetLength < 0)
                {
                    packetLength = 0;
                    return;
                }
            }

            shorterSerialTimer.Start();

            // The frame is complete once packetLength + 9 bytes are buffered, so a length of 5
            // needs 14 bytes. Any extra bytes in the buffer become part of the same frame, and the
            // handoff runs while the lock is still held.
            if (packetBytes.Count >= packetLength + 9)
            {
                if (timer != null)
                    timer.Stop();

                if (shorterSerialTimer != null)
                    shorterSerialTimer.Stop();

                packetLength = 0;
                byte[] frame = packetBytes.ToArray();
                packetBytes.Clear();
                SOHpacketReceived(frame);
            }
            }
            }
 


        /// <summary>
        /// Reduces the frame to its payload and sender address and clears one-time settings. It
        /// then reports the payload to the debug listener (false marks it as received) before
        /// calling raiseReceived.
        /// </summary>
        private void SOHpacketReceived(byte[] bytes)
        {

            byte[] data = Utils.extractSOHData(bytes);
            int senderAddr = Utils.extractSOHSenderAddr(bytes);

            if (onetimeTimeoutSet)
                removeOnetimeSettings();

            raiseDebugSend(data, false);


            raiseReceived(data, senderAddr);
        }

        /// <summary>
        /// If the port fails to open, the method stops communication and raises a timeout instead
        /// of sending.
        /// </summary>
        public override void sendRequest(byte[] data, int destAddr = -1)
        {
            if (!openComport())
            {
                stopCommunication();
                raiseTimeout();
                return;
            }





            byte[] b = null;
            // Without a destination the frame is encoded with 17 and address 0; with one it is
            // encoded with 18 and the address.
            if (destAddr < 0)
                b = Utils.encodeSOH(17, 0, data);
            else
            {
                byte[] destAddrBytes = BitConverter.GetBytes(destAddr);
                b = Utils.encodeSOH(18, (ushort)((destAddr%0x10000)), data);
                // Casting to ushort keeps the low 16 bits, so 70000 becomes 4464.
                b = Utils.encodeSOH(18, (ushort)destAddr, data);
            }
            if (b == null)
                return;

            dataForRetransmission = b;
            dataForDebug = data;


            numRepLongerTimer = 0;
            numRepShorterTimer = 0;
            // Resetting both budgets and the buffer makes each request start fresh.
            packetBytes.Clear();

            double timeDiff = (DateTime.Now-dateTime).TotalMilliseconds;
            // Gaps longer than 10 seconds are logged as 0.
            if (timeDiff > 10000)
                timeDiff = 0;
            dateTime = DateTime.Now;
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + "(+"+timeDiff.ToString()+" ms) SENT: " + BitConverter.ToString(b));


            if (delaySet)
                oneTimeWaitDelay();
            raiseDebugSend(dataForDebug, true);

            comport.Write(b, 0, b.Length);
            timer.Start();
            if (ShortTimerTurnedOn)
                shorterSerialTimer.Start();

            else
                ShortTimerTurnedOn = true;

           
        }

        /// <summary>
        /// Shared retry path for both timers. Under the lock it chooses the budget, post-increments
        /// that counter, and resets the receive state, so a partial frame from the previous try is
        /// dropped.
        /// </summary>
        private void sendRequest(bool shorterTimeoutEllpsed = false)
        {
            int repeatNumber;
            int repIterator;
            lock (packetBytes)
            {
            if (shorterTimeoutEllpsed)
            {
                repeatNumber = shorterTimerRepeatNum;
                // The counter is compared before its increment. With a budget of 4, values 0 to 3
                // resend and the fifth elapse raises the timeout.
                repIterator = numRepShorterTimer++;
            }
            else
            {
                repeatNumber = repeat;
                repIterator = numRepLongerTimer++;
            }
            packetBytes.Clear();
            packetLength = 0;
            }

            if (repIterator < repeatNumber)
            {
                double timeDiff = (DateTime.Now - dateTime).TotalMilliseconds;
                dateTime = DateTime.Now;
                
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + "(+"+ timeDiff.ToString() +" ms) SENT: " + BitConverter.ToString(dataForRetransmission));


                if (delaySet)
                    oneTimeWaitDelay();
                raiseDebugSend(dataForDebug, true);

                comport.Write(dataForRetransmission, 0, dataForRetransmission.Length);
                // Both kinds of resend restart the shorter timer, but only a longer-timer resend
                // restarts the longer one, so a shorter retry does not push back the overall
                // deadline.
                shorterSerialTimer.Stop();
                shorterSerialTimer.Start();
                if (!shorterTimeoutEllpsed)
                {
                    timer.Stop();
                    timer.Start();
                }
            }
            else
            {
                if (!shorterTimeoutEllpsed)
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + "LONGER PACKET TIMEOUT");
                else
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + "SHORTER PACKET TIMEOUT");

                // Budget spent: both timers are stopped and the port is closed before the timeout
                // is raised, so the next send reopens the port.
                timer.Stop();
                shorterSerialTimer.Stop();
                comport.Close();
                
                if (onetimeTimeoutSet)
                    removeOnetimeSettings();

                raiseTimeout();
            }
        }

  

        /// <summary>
        /// Closes the port and stops both timers; any exception is swallowed.
        /// </summary>
        public override void stopCommunication()
        {
            try
            {
                comport.Close();
                if (timer != null)
                {
                    timer.Stop();
                }
                if (shorterSerialTimer != null)
                    shorterSerialTimer.Stop();
            }
            catch
            {

            }
        }
    }

}
