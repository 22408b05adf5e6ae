/*
 * Wraps a TCP client or UDP communicator, chosen in the constructor, and relays its received data
 * through its own Received event, so callers deal with one type.
 */
using System;

namespace LORSATRO
{
    public class CommunicatorAPI
    {
        private DMVCommunicator comunicator;
        private Type type;

        public delegate void BytesReceived(byte[] data, int sourceAddr = -1);

        public event BytesReceived Received;

        public enum Type { TCP_Client, UDP };

        public CommunicatorAPI(String hostname, int port, Type tip)
        {
            if (tip == Type.TCP_Client)
            {
                this.comunicator = new TCP(hostname, port);
                this.type = tip;
            }
            else if (tip == Type.UDP)
            {
                this.comunicator = new UDP(hostname, port);
                this.type = tip;
            }
            // From here on, Received fires for every payload the chosen communicator raises, until
            // stopCommunication is called.
            this.comunicator.Received += received_handler;
        }

        private void received_handler(byte[] data, int sourceAddr)
        {
            this.Received?.Invoke(data, sourceAddr);
        }

        /// <summary>
        /// Unsubscribes before stopping, so nothing is relayed while the communicator shuts down.
        /// </summary>
        public void stopCommunication()
        {
            this.comunicator.Received -= received_handler;
            this.comunicator.stopCommunication();
        }

        /// <summary>
        /// No destination is passed, so the communicator's default of -1 applies.
        /// </summary>
        public void sendRequest(byte[] data)
        {
            this.comunicator.sendRequest(data);
        }
    }
}
