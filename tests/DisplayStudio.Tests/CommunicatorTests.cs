/*
 * Exercises the Communicator form against a fake device. The fake device is a background thread on
 * a loopback UDP socket; it records each datagram as dash-separated hex and sends the same bytes
 * back after 100 ms. Tests set the form's private controls through Start helpers and call its
 * handlers directly. They then compare the recorded datagrams or the rows of the log grid. The
 * echo thread starts before the form opens. Dispose closes the form and then the socket, and
 * closing the socket ends the echo loop through its catch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DisplayStudio2017;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// The Communicator window, as the Debug menu opens it: messages typed in hex and sent over
    /// UDP to a device on a free loopback port that answers each datagram with its own bytes,
    /// 100 ms later; the log of sent and received rows.
    /// </summary>
    public class CommunicatorTests : IDisposable
    {
        /// <summary>
        /// Binding to port 0 lets the system pick a free port, which DevicePort reads back.
        /// </summary>
        private readonly UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        /// <summary>
        /// Both the echo thread and the test thread use this list, so every access is under a lock
        /// on it.
        /// </summary>
        private readonly List<string> arrived = new List<string>();
        private readonly Communicator form;

        public CommunicatorTests()
        {
            // This is a static setting, so it also stays in force for tests that run after this
            // one.
            LORSATRO.Utils.UDP_timeout = 1000;
            new Thread(answer) { IsBackground = true }.Start();
            form = new Communicator();
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
            device.Close();
        }

        private int DevicePort
        {
            get { return ((IPEndPoint)device.Client.LocalEndPoint).Port; }
        }

        private void answer()
        {
            try
            {
                while (true)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    // Receive blocks until a datagram arrives; closing the socket in Dispose makes
                    // it throw, which leaves the loop.
                    byte[] data = device.Receive(ref from);
                    lock (arrived) arrived.Add(BitConverter.ToString(data));
                    Thread.Sleep(100);
                    device.Send(data, data.Length, from);
                }
            }
            catch (Exception)
            {
                // the socket is closed
            }
        }

        private void send(string message)
        {
            Start.Get<ComboBox>(form, "cmbBoxMessage").Text = message;
            // The handler is invoked directly instead of clicking, so the form never needs focus.
            Start.Call(form, "btnSend_Click", form, EventArgs.Empty);
        }

        private string[] arrivedAfter(int milliseconds)
        {
            // The wait is fixed rather than polled, leaving slack beyond the echo's 100 ms delay.
            Thread.Sleep(milliseconds);
            lock (arrived) return arrived.ToArray();
        }

        /// <summary>The log's rows: the header, the logs cell and the ASCII cell of each.</summary>
        private string[] rows()
        {
            DataGridView grid = Start.Get<DataGridView>(form, "dgDataTable");
            // The grid's placeholder new row is skipped, and each row is flattened as "header |
            // cell0 | cell1".
            return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => r.HeaderCell.Value + " | " + r.Cells[0].Value + " | " + r.Cells[1].Value).ToArray();
        }

        [Fact]
        public void SendGoesToTheEndpointTypedInTheBoxes()
        {
            Start.Get<TextBox>(form, "txtBoxRemoteIp").Text = "127.0.0.1";
            Start.Get<TextBox>(form, "txtBoxRemotePort").Text = DevicePort.ToString();
            send("0A1B");
            Assert.Equal(new[] { "0A-1B" }, arrivedAfter(500));
        }

        [Fact]
        public void EachSendLogsItsOwnReply()
        {
            Start.Get<CheckBox>(form, "chBoxShowTable").Checked = true;
            Start.Get<TextBox>(form, "txtBoxRemoteIp").Text = "127.0.0.1";
            Start.Get<TextBox>(form, "txtBoxRemotePort").Text = DevicePort.ToString();
            Start.Call(form, "btnProtocol_Click", form, EventArgs.Empty);
            send("0A1B");
            send("0C0D");
            // A received row's log cell starts with the sender's endpoint and this separator, then
            // the hex.
            string device = "127.0.0.1:" + DevicePort + "   :   ";
            // In the ASCII cell, bytes 0A 1B show as line feed and escape, and 0C 0D as form feed
            // and carriage return.
            Assert.Equal(new[]
            {
                "UDP > | 0A 1B | \n\u001b",
                "UDP < | " + device + "0A 1B | \n\u001b",
                "UDP > | 0C 0D | \f\r",
                "UDP < | " + device + "0C 0D | \f\r",
            }, rows());
        }

        [Fact]
        public void SplitLineKeepsCellsOfWholePieces()
        {
            Start.Get<TextBox>(form, "txtBoxRemoteIp").Text = "127.0.0.1";
            // No datagram is sent in this test; the rows come from calling the insert methods
            // directly, so this port only shows up in the received row's text.
            Start.Get<TextBox>(form, "txtBoxRemotePort").Text = "51812";
            // 24 bytes sent, so the ASCII cell holds 24 characters
            Start.Get<ComboBox>(form, "cmbBoxMessage").Text = string.Concat(Enumerable.Repeat("41", 24));
            Start.Call(form, "InsertRowSend");
            // a reply of one byte: "127.0.0.1:51812   :   06" is 24 characters, its ASCII 48
            Start.Call(form, "InsertRowReceive", "06", new string('B', 48));
            Start.Get<CheckBox>(form, "chBoxSplitLine").Checked = true;
            string nl = Environment.NewLine;
            string[] logs = rows();
            Assert.EndsWith(" | " + new string('A', 24) + nl, logs[0]);
            // The 48 Bs come back as two lines of 24, matching the 24-character log cell, and
            // every piece ends with a newline.
            Assert.EndsWith(" | 127.0.0.1:51812   :   06" + nl + " | " + new string('B', 24) + nl + new string('B', 24) + nl, logs[1]);
        }
    }
}
