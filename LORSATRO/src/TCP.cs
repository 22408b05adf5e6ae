/*
 * Sends request frames over a TCP connection and rebuilds reply frames from chained asynchronous
 * reads, resending on a single timer. The public sendRequest reconnects if needed, encodes the
 * payload with Utils.encodeSOH, writes it, starts the timer and begins reading. readCallback syncs
 * on the 0xd1 byte and gathers bytes until Utils.extractSOHLength plus 9 are present, then passes
 * the frame to SOHpacketReceived; otherwise it issues the next read. The timer resends the kept
 * frame until the repeat budget is spent. Any socket failure or closed connection goes through
 * stopCommunication and raiseTimeout.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Timers;

namespace LORSATRO
{
    class TCP : DMVCommunicator
    {
        /// <summary>
        /// Replaced on every connect call.
        /// </summary>
        private TcpClient tcpClient = null;
        private NetworkStream tcpStream;
        /// <summary>
        /// Number of sends for the current request, reset by the public sendRequest.
        /// </summary>
        private int numRep;

        private string hostname = "192.168.0.1";
        private int port = 8080;
        private int packetLength = 0;
        private byte[] dataForRetransmission;
        private byte[] dataForDebug;
        private DateTime dateTime;
        private int tcpDelayInterval;
        private LingerOption lo = new LingerOption(true, 0);
        
        /// <summary>
        /// Receive buffer and the lock object shared by the read callback and the send path.
        /// </summary>
        List<byte> bReadAllList = new List<byte>();
        /// <summary>
        /// True while a BeginRead is outstanding, so only one read is in flight at a time.
        /// </summary>
        private bool readPending;
       
        /// <summary>
        /// If the connect fails here, the constructor only raises a timeout. The client object
        /// still exists unconnected and the timer is still created, so the next send tries to
        /// reconnect.
        /// </summary>
        public TCP(string ipAddr= "192.168.0.1", int portNum = 8080)
        {
            hostname = ipAddr;
            port = portNum;
            repeat = Utils.TCP_resend_num;
            timeout = Utils.TCP_timeout;
            tcpDelayInterval = Utils.TCP_DELAY;
            
             try
             {
                 connect();
            }
             catch
             {
                 raiseTimeout();
             }

            timer = new System.Timers.Timer(timeout);
            timer.Elapsed += timer_Elapsed;
            timer.Enabled = true;
            timer.Stop();
        }
        /// <summary>
        /// Creates a new client and stream on each call and clears readPending, because a read on
        /// the old stream no longer counts. Connection errors propagate to the caller.
        /// </summary>
        public void connect()
        {
            tcpClient = new TcpClient();
            tcpClient.Connect(hostname, port);
            tcpStream = tcpClient.GetStream();
            readPending = false;
        }
        /// <summary>
        /// No complete frame arrived before the timeout, so the frame is resent through the retry
        /// path.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Stop();
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " Timer Elapsed - retry");
            sendRequest();
        }

        /// <summary>
        /// Retry path. It reconnects if the connection is gone, then resends the kept frame until
        /// the budget is spent.
        /// </summary>
        private void sendRequest()
        {
            Console.WriteLine("D15");
            if (tcpClient == null || !tcpClient.Connected)
            {
                Console.WriteLine("D1");
                try
                {
                    connect();
                }
                catch
                {
                    Console.WriteLine("Greska u konekciji !!! " + DateTime.Now.ToString("HH:mm:ss.ffffff") + " TIMEOUT1");
                    stopCommunication();
                    raiseTimeout();

                    return;
                }


              

            }
            

            // A one-time repeat count, when set, replaces the default budget.
            int repeatNum = onetimeRepeatSet ? onetimeRepeat : repeat;
            

        // The counter is incremented before the compare. With a budget of 3, the first two elapses
        // resend and the third times out, so the request goes out 3 times in all.
        numRep++;

            if (numRep < repeatNum)
            {
                double timeDiff = (DateTime.Now - dateTime).TotalMilliseconds;
                dateTime = DateTime.Now;
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + "(+" + timeDiff.ToString() + " ms) "+ System.Threading.Thread.CurrentThread.ManagedThreadId + " SENT: " + BitConverter.ToString(dataForRetransmission));

                try
                {
                    // Clearing before the write drops any partial reply from the previous try.
                    clearBuffers();


                    if (delaySet)
                        oneTimeWaitDelay();
                    raiseDebugSend(dataForDebug, true);


                    tcpStream.Write(dataForRetransmission, 0, dataForRetransmission.Length);


                    tcpStream.Flush();
                    // Stopping and then starting restarts the full timeout interval.
                    timer.Stop();
                    timer.Start();
                }
                catch
                {
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " TIMEOUT2");
                    stopCommunication();
                    raiseTimeout();
                    
                    return;
                }

                
                // If a read is already in flight, readPending makes this call reuse it.
                startAsyncReadingFromStream();
            }
            else
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " TIMEOUT3");
                // Budget spent: the connection is closed before the timeout is raised.
                stopCommunication();

                if (onetimeTimeoutSet)
                    removeOnetimeSettings();

                raiseTimeout();
            }
        }

        /// <summary>
        /// Changes to the address or port take effect on the next connect, which reads them.
        /// </summary>
        public override string IpAddress
        {
            get { return hostname; }
            set { hostname = value; }
        }

        public override int PortNum
        {
            get { return port; }
            set { port = value; }
        }
        /// <summary>
        /// Starts a new request: reconnects after the TCP delay if needed, then encodes, writes,
        /// starts the timer and begins reading. Each failure stops communication and raises a
        /// timeout.
        /// </summary>
        public override void sendRequest(byte[] data, int destAddr = -1)
        {
            if (!tcpClient.Connected)
            {
                waitTCPdelay();
                try
                {
                    Console.WriteLine("Klijent diskonektovan ponovno uspostavljanje konekcije !!!");
                    connect();
                }
                catch
                {
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " TIMEOUT5");
                    stopCommunication();
                    raiseTimeout();
                    return;
                }
            }

            

            byte[] b = null;
            // The frame is encoded as in the serial path: 17 with address 0 when there is no
            // destination, and 18 with the address cut to its low 16 bits otherwise.
            if (destAddr < 0)
                b = Utils.encodeSOH(17, 0, data);
            else
            {
                byte[] destAddrBytes = BitConverter.GetBytes(destAddr);
                b = Utils.encodeSOH(18, (ushort)((destAddr%0x10000)), data);
                b = Utils.encodeSOH(18, (ushort)destAddr, data);
            }
            if (b == null)
            {
                Console.WriteLine("D8 - Prazan paket se pokusava poslati !!!");
                return;
            }

            dataForRetransmission = b;
            dataForDebug = data;
  
            // New request, so the retry count starts over.
            numRep = 0;


            double timeDiff = (DateTime.Now - dateTime).TotalMilliseconds;
            if (timeDiff > 10000)
                timeDiff = 0;
            dateTime = DateTime.Now;
            try
            {
                clearBuffers();
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + "(+" + timeDiff.ToString() + " ms) Thread: " + System.Threading.Thread.CurrentThread.ManagedThreadId + " SENT: " + BitConverter.ToString(b));


                if (delaySet)
                    oneTimeWaitDelay();

                raiseDebugSend(dataForDebug, true);

                tcpStream.Write(b, 0, b.Length);
               



                tcpStream.Flush();
                timer.Start();
            }
            catch
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " TIMEOUT6");
                stopCommunication();
                raiseTimeout();
                return;
            }

            



            startAsyncReadingFromStream();

        }

        private void clearBuffers()
        {
            lock (bReadAllList)
            {
                bReadAllList.Clear();
                packetLength = 0;
            }
        }

        /// <summary>
        /// The flag is checked and set under the lock, so concurrent callers start at most one
        /// BeginRead. Each read gets its own 1024-byte buffer, passed as the async state so the
        /// callback can find it.
        /// </summary>
        private void startAsyncReadingFromStream()
        {
            lock (bReadAllList)
            {
                if (readPending)
                    return;
                readPending = true;
            }
            byte[] asyncBuffer = new byte[1024];
            try
            {
                tcpStream.BeginRead(asyncBuffer, 0, asyncBuffer.Length, readCallback, asyncBuffer);
            }
            catch
            {
                // A failed BeginRead clears the flag so that a later call can start reading again.
                readPending = false;
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " TIMEOUT7");
                stopCommunication();
                raiseTimeout();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread each time a read finishes.
        /// </summary>
        private void readCallback(IAsyncResult ar)
        {
            
            int bytesRead = 0;
            try
            {
                bytesRead = tcpStream.EndRead(ar);
            }
            catch
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " TIMEOUT8");
                stopCommunication();
                raiseTimeout();
                return;
            }

            // Zero bytes means the remote end closed the connection, which is handled as a
            // timeout.
            if (bytesRead == 0)
            {
                stopCommunication();
                raiseTimeout();
            }
            else
            {
                byte[] frame = null;
                lock (bReadAllList)
                {
                // The flag is cleared first so the reads started below can proceed. The lock is
                // re-entrant, so these nested calls on the same thread do not block.
                readPending = false;
                byte[] bytes = ar.AsyncState as byte[];
                byte[] temp = new byte[bytesRead];


                Buffer.BlockCopy(bytes, 0, temp, 0, temp.Length);

                // At the start of a frame, bytes before the first 0xd1 are dropped. A chunk
                // without 0xd1 is ignored and another read is started.
                if (bReadAllList.Count == 0)
                {
                   
                    List<byte> listBytes = new List<byte>(temp);

                    if (!listBytes.Contains(0xd1))
                    {

                        startAsyncReadingFromStream();
                        return;
                    }
                    List<byte> startSOHbyte = new List<byte>();

                    for (int i = listBytes.IndexOf(0xd1); i < listBytes.Count; i++)
                        startSOHbyte.Add(listBytes[i]);

                    temp = startSOHbyte.ToArray();
                }
                bReadAllList.AddRange(temp);

                double timeDiff = (DateTime.Now - dateTime).TotalMilliseconds;
                dateTime = DateTime.Now;


                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + "(+" +timeDiff.ToString() + " ms) " + "Thread:" + System.Threading.Thread.CurrentThread.ManagedThreadId + " READ BUFFER: " + BitConverter.ToString(temp));
                if (packetLength == 0)
                {
                    // The length is taken from this chunk only, not from the whole buffer. A
                    // negative result leaves the bytes buffered and reads again.
                    packetLength = Utils.extractSOHLength(temp);
                    if (packetLength < 0)
                    {
                        packetLength = 0;
                       
                        startAsyncReadingFromStream();
                        return;
                    }
                }
                // The frame is complete at packetLength + 9 bytes, for example 14 for a length of
                // 5. The buffer is not cleared and no new read starts here; the next send does
                // both.
                if (bReadAllList.Count >= packetLength + 9)
                {
                    if (timer != null)
                        timer.Stop();
                    packetLength = 0;
                    frame = bReadAllList.ToArray();


                }
                else
                    startAsyncReadingFromStream();
                }
                // The frame is passed on outside the lock, so listeners do not run while the lock
                // is held.
                if (frame != null)
                    SOHpacketReceived(frame);
            }
        }



        /// <summary>
        /// Blocks the calling thread for Utils.TCP_DELAY milliseconds.
        /// </summary>
        private void waitTCPdelay()
        {
            System.Threading.Thread.Sleep(tcpDelayInterval);
        }

        /// <summary>
        /// Reduces the frame to its payload and sender address and clears one-time settings. It
        /// then reports the payload to the debug listener as received before calling raiseReceived.
        /// </summary>
        private void SOHpacketReceived(byte[] bytes)
        {
            Console.WriteLine("SOHpacketReceived");

            

            byte[] data = Utils.extractSOHData(bytes);
            int senderAddr = Utils.extractSOHSenderAddr(bytes);

            

            if (onetimeTimeoutSet)
                removeOnetimeSettings();

            raiseDebugSend(data, false);


            raiseReceived(data, senderAddr);
        }
        /// <summary>
        /// Logs the names of the caller and the caller's caller from the stack trace. It then stops
        /// the timer, closes the stream and client, and clears the buffer; exceptions are logged,
        /// not thrown.
        /// </summary>
        public override void stopCommunication()
        {
            Console.WriteLine("DOSLO JE DO PREKIDA VEZE");

            StackTrace st = new System.Diagnostics.StackTrace();
            Console.WriteLine(st.GetFrame(2).GetMethod().Name);
            Console.WriteLine(st.GetFrame(1).GetMethod().Name);


          
            try
            {
                if (timer != null)
                {
                    timer.Stop();
                }
                tcpStream.Close();
                tcpClient.Close();
                clearBuffers();
            }
            catch
            {
                Console.WriteLine("Greska kod stopiranja komunikacije !");
            }
        }
    }

}
