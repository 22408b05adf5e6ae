/*
 * Sends raw payloads as UDP datagrams and reports any datagram that comes back, retrying on a
 * timer. The constructor creates a connected UdpClient and starts a receive loop, and recv re-arms
 * BeginReceive after each datagram or error. A send resets the retry count and starts the timer.
 * Each elapse resends the same bytes until the repeat budget is spent and raiseTimeout is called,
 * and any received datagram stops the timer.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace LORSATRO
{
    public class UDP : DMVCommunicator
    {
        private UdpClient udpClient = null;
        private int numRep;
        private byte[] dataForRetransmission;
        private string hostname;
        private int port;

        public UDP(string hostname, int port)
        {
            repeat = Utils.UDP_resend_num;
            timeout = Utils.UDP_timeout;
            this.hostname = hostname;
            this.port = port;
            connect();
            timer = new System.Timers.Timer(timeout);
            timer.Elapsed += OnTimedEvent;
            timer.Enabled = true;
            timer.Stop();
        }

        /// <summary>
        /// Creates the client only once, aimed at the host and port, then arms a receive. Errors
        /// are only logged, so udpClient stays null if creating it failed.
        /// </summary>
        private void connect()
        {
            try
            {
                if (udpClient == null)
                    udpClient = new UdpClient(hostname, port);

                udpClient.BeginReceive(new AsyncCallback(recv), null);
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Leaves the client, the timer and the retry settings unset.
        /// </summary>
        public UDP()
        {

        }

        private void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            timer.Stop();
            sendRequest();
        }

        /// <summary>
        /// The timer is stopped once a datagram is read, so any datagram ends retries; a failed
        /// receive leaves it running and is re-armed. There is no check on the sender address.
        /// </summary>
        private void recv(IAsyncResult res)
        {
            try
            { 
                // Placeholder endpoint that EndReceive fills with the sender's address.
                IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

                byte[] data = udpClient.EndReceive(res, ref RemoteIpEndPoint);

                timer.Stop();

                if (onetimeTimeoutSet)
                    removeOnetimeSettings();

                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " READ: " + BitConverter.ToString(data));


                raiseDebugSend(data, false);

                // No sender address is decoded, so -1 is passed.
                raiseReceived(data, -1);

                if (udpClient == null)
                    connect();

                else
                    udpClient.BeginReceive(new AsyncCallback(recv), null);
            }
                 catch (Exception e)
            {
                Console.WriteLine(e.Message);
                try
                {
                    if (udpClient != null)
                        udpClient.BeginReceive(new AsyncCallback(recv), null);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

        }

        /// <summary>
        /// Sends the payload as is, without SOH encoding, and ignores destAddr. The timer starts
        /// even when no client could be created, so the retry path still ends in a timeout.
        /// </summary>
        public override void sendRequest(byte[] data, int destAddr = -1)
        {


            if (udpClient == null)
                connect();

            numRep = 0;
            dataForRetransmission = data;

            if (udpClient != null)
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " SENT: " + BitConverter.ToString(data));

                raiseDebugSend(data, true);

                if (delaySet)
                    oneTimeWaitDelay();

                udpClient.Send(data, data.Length);
            }
     
            timer.Start();

        }

        private void sendRequest()
        {


            if (udpClient == null)
                connect();

            // The counter is incremented before the compare. With a budget of 3, two resends
            // follow and the third elapse raises the timeout.
            int repeatNum = onetimeRepeatSet ? onetimeRepeat : repeat;
            numRep++;

            if (numRep < repeatNum)
            {
                Console.WriteLine("NumRep: " + numRep.ToString());

                if (udpClient != null)
                {
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " SENT: " + BitConverter.ToString(dataForRetransmission));

                    raiseDebugSend(dataForRetransmission, true);

                    // Retries do not apply the one-time delay that the first send does.
                    udpClient.Send(dataForRetransmission, dataForRetransmission.Length);
                }

             
                timer.Start();
            }
            else
            {
                Console.WriteLine("TIMEOUT!");
                timer.Stop();

                if (onetimeTimeoutSet)
                    removeOnetimeSettings();

                
                raiseTimeout();
            }
        }

        /// <summary>
        /// Clears one-time settings and stops the timer. The socket stays open and the receive loop
        /// keeps running.
        /// </summary>
        public override void stopCommunication()
        {
            try
            {
                removeOnetimeSettings();
                if (timer != null)
                {
                    timer.Stop();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

}
