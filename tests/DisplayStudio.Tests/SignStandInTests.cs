/*
 * Runs the program's sign jobs through LORSATROController against an in-process Sign on loopback,
 * and checks what each job leaves on the sign or reports back. Every controller is wired by
 * watched so that Finished and Error both release one shared AutoResetEvent, and waitFinished
 * blocks on it, then requires that no error was collected. A test therefore starts a job, waits,
 * and only then reads what its handlers captured. Refusals are made either by the relay in
 * uploadWithARefusedChunk, which forwards to the sign's own handlers, or by refusingSign, which
 * replaces the sign on its port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LORSATRO;
using SignStandIn;
using Xunit;

namespace DisplayStudio.Tests
{
    /// <summary>
    /// The program's sign jobs through LORSATROController, as MainForm creates and calls it,
    /// against the sign stand-in listening on a free loopback port.
    /// </summary>
    public class SignStandInTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own sign and
        /// controller.
        /// </summary>
        private readonly Sign sign = new Sign();
        private readonly LORSATROController controller;
        /// <summary>
        /// Set by both Finished and Error, so a job that fails still ends the wait.
        /// </summary>
        private readonly AutoResetEvent finished = new AutoResetEvent(false);
        /// <summary>
        /// Filled from the controller's event thread, hence every access is under a lock on the
        /// list.
        /// </summary>
        private readonly List<string> errors = new List<string>();
        private UdpClient relay;
        /// <summary>
        /// A matching request is refused only while decrementing this leaves it at 0 or above.
        /// </summary>
        private int refusedChunks;

        /// <summary>
        /// The Utils values are static, so each test sets them again before its controller exists.
        /// </summary>
        public SignStandInTests()
        {
            // what ProtocolSettings sets from the program's settings
            Utils.UDP_timeout = 300;
            Utils.UDP_resend_num = 3;
            Utils.WRITE_DELAY_ON = false;
            // With port 0 the sign takes a free port, read back through Port for the controller.
            sign.Start(0);
            controller = watched(new LORSATROController("127.0.0.1", sign.Port, 1000));
        }

        private LORSATROController watched(LORSATROController c)
        {
            c.Finished += () => finished.Set();
            // The error text is kept for the test's assertions, and the wait is released as on
            // success.
            c.Error += (message, code) => { lock (errors) errors.Add(message); finished.Set(); };
            return c;
        }

        public void Dispose()
        {
            // relay is only opened by uploadWithARefusedChunk, so other tests have none to close.
            relay?.Close();
            sign.Dispose();
        }

        /// <summary>
        /// Uploads G of type 4, then F of secondType whose first chunk (WR) the sign refuses with a
        /// checksum error, through a second port of the sign. The controller keeps the sign out of
        /// work mode between files, as the program's upload does.
        /// </summary>
        private void uploadWithARefusedChunk(byte secondType)
        {
            relay = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            // Bytes 9 and 12 single out the chunk to refuse; Decrement runs only when both match.
            // In the first upload refusedChunks is 0 and goes to -1, so nothing is refused. After
            // it is set to 1, the first match gives 0 and is refused with status 5, and later ones
            // give -1 and are answered normally by obradi.
            Func<byte[], byte[]> answer = z => z[9] == 11 && z[12] == 7 && Interlocked.Decrement(ref refusedChunks) >= 0
                ? (byte[])Start.Call(sign, "status", z, (byte)5) : (byte[])Start.Call(sign, "obradi", z);
            // The sign's own receive loop serves the relay socket with answer, on a background
            // thread so the test thread can go on.
            new Thread(() => Start.Call(sign, "slusajUdp", relay, answer)) { IsBackground = true }.Start();
            LORSATROController upload = watched(new LORSATROController("127.0.0.1", ((IPEndPoint)relay.Client.LocalEndPoint).Port, 1000));
            upload.RestoreWorkMode = false;
            upload.sendFile("G", 4, new byte[] { 1, 2, 3 });
            waitFinished();
            // Reset only after the first upload has finished, so exactly one chunk of the second
            // file is refused.
            refusedChunks = 1;
            upload.sendFile("F", secondType, new byte[] { 4, 5, 6 });
            waitFinished();
        }

        private void waitFinished()
        {
            // Ten seconds is far above the 300 ms time-out with 3 resends.
            Assert.True(finished.WaitOne(10000), "the job did not finish");
            // An Error has also released the wait, so this is where a failed job shows up.
            lock (errors) Assert.Empty(errors);
        }

        private Parametri_v2 readParameters()
        {
            Parametri_v2 read = null;
            LORSATROController.PttParamsProcessed handler = p => read = p;
            controller.ParametersProcessed += handler;
            controller.requestParametersAll();
            waitFinished();
            // Detached so that later reads in the same test do not overwrite the captured value.
            controller.ParametersProcessed -= handler;
            Assert.NotNull(read);
            return read;
        }

        [Fact]
        public void ConnectReadsParametersAndFileTypes()
        {
            Parametri_v2 parameters = readParameters();

            Assert.Equal("1001", controller.SerialNumber);
            Assert.Equal("128", parameters.GetParamValue("Display width", "Display"));
            List<string> rows = parameters.getTableRows(parameters.RedniBrojParametra("Table-Libraries"));
            // The sign's file-type table, read as row labels.
            Assert.Equal(new[] { "FT1", "FT2", "FT3", "FT4", "FT5", "FT7", "FT8", "FT22" }, rows);
            Assert.True(parameters.GetParamIndex("Table-Panel memory", "Memory") > 3);
        }

        [Fact]
        public void SetParameterAndReadItBack()
        {
            Parametri_v2 parameters = readParameters();
            int brightness = parameters.GetParamIndex("Brightness", "Display");

            Parametar_v2 verified = null;
            // Receives the parameter as the sign reported it after the write.
            controller.ParamVerified += p => verified = p;
            controller.setParameter(brightness, "75");
            waitFinished();
            Assert.Equal("75", verified.ParamValue);

            Parametri_v2 updated = null;
            controller.ParametersProcessed += p => updated = p;
            controller.updateParameters();
            waitFinished();
            // The ParametersProcessed handler stays attached and captures the list from
            // updateParameters.
            Assert.Equal("75", updated.ParamList[brightness].ParamValue);
        }

        [Fact]
        public void SetTimeParameterAndReadItBack()
        {
            // Adds a parameter to the sign with a 6-byte zero value before the read, so it appears
            // in the list.
            Start.Call(sign, "dodaj", (byte)0xC0, (byte)1, "Alarm", new byte[6]);
            Parametri_v2 parameters = readParameters();

            Parametar_v2 verified = null;
            controller.ParamVerified += p => verified = p;
            controller.setParameter(parameters.RedniBrojParametra("Alarm"), "24.12.25 09:30:15");
            waitFinished();
            Assert.Equal("24.12.25 09:30:15", verified.ParamValue);
        }

        [Fact]
        public void ParameterWritesFinishWhetherTheSignTakesThemOrNot()
        {
            Parametri_v2 parameters = readParameters();
            bool? set = null;
            controller.ParameterSet += ok => set = ok;
            controller.setMultipleParameters(new[] { new KeyValuePair<int, string>(parameters.GetParamIndex("Brightness", "Display"), "75"),
                new KeyValuePair<int, string>(parameters.GetParamIndex("Display height", "Display"), "32") });
            waitFinished();
            Assert.True(set);
            // The sign holds the value as one byte.
            Assert.Equal(new byte[] { 75 }, Start.Get<byte[]>(Start.Call(sign, "nadji", "Brightness"), "Value"));

            // the sign refuses a value for a parameter it does not let change
            controller.setParameter(parameters.RedniBrojParametra("UDP51812RecBuffSize"), "500");
            waitFinished();
            // The refusal comes through ParameterSet as false, not as an Error, so waitFinished
            // still passes.
            Assert.False(set);
        }

        [Fact]
        public void WriteTableAndReadIt()
        {
            Parametri_v2 parameters = readParameters();
            int libraries = parameters.RedniBrojParametra("Table-Libraries");
            string date = "13.12.26 10:20:30";
            string md5 = Utils.calculateMD5Hash(new byte[] { 1, 2, 3 });

            // Each pair is a row and a column. Row 2 gets columns 0, 1 and 4, and columns 2 and 3
            // keep their defaults.
            controller.setTableFieldsDisconitguous(libraries,
                new[] { new KeyValuePair<int, int>(2, 0), new KeyValuePair<int, int>(2, 1), new KeyValuePair<int, int>(2, 4) },
                new[] { "1", date, md5 });
            waitFinished();

            FormatedTable table = null;
            controller.TableProcessed += t => table = t;
            controller.requestTable(libraries, 0, 4);
            waitFinished();
            string[][] values = table.getValues();
            Assert.Equal(4, values.Length);
            // Fields come back padded with NUL characters, trimmed before comparing.
            Assert.Equal(new[] { "1", date, "0.0.0 0:0:0", "0", md5 }, values[2].Select(v => v.TrimEnd('\0')));
            // A row that was not written keeps its default.
            Assert.Equal("0", values[1][0]);
        }

        [Fact]
        public void UploadedFilesDownloadByteForByte()
        {
            // A fixed seed gives the same bytes on every run.
            Random random = new Random(8);
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            foreach (int length in new[] { 10, 980, 2500 })
            {
                byte[] bytes = new byte[length];
                random.NextBytes(bytes);
                files["F" + length] = bytes;
                controller.sendFile("F" + length, 4, bytes);
            }
            waitFinished();

            List<LORSATROController.ELNENORFileDesc> list = null;
            controller.FileListReceived += l => list = l.ToList();
            controller.requestFileList(4);
            waitFinished();
            // Dictionary keys come back in insertion order here, which is the upload order.
            Assert.Equal(files.Keys, list.Select(f => f.name));

            Dictionary<string, byte[]> read = new Dictionary<string, byte[]>();
            // Replies are matched to names by address, since requestFile is only given the
            // address.
            controller.FileRead += f => read[list.First(x => x.addr == f.addr).name] = f.bytes;
            foreach (LORSATROController.ELNENORFileDesc f in list)
                controller.requestFile(f.addr, f.length, f.type);
            waitFinished();
            foreach (string name in files.Keys)
                Assert.Equal(files[name], read[name]);
        }

        [Fact]
        public void DeleteRequestedWhileAListIsRunningWaitsForIt()
        {
            controller.sendFile("F1", 4, new byte[] { 1, 2, 3 });
            waitFinished();

            List<LORSATROController.ELNENORFileDesc> list = null;
            bool? deleted = null;
            controller.FileListReceived += l => list = l.ToList();
            controller.FileDeleted += ok => deleted = ok;
            // the sign holds its answer to the list until the delete has been asked for
            object signState = Start.Get<object>(sign, "stanje");
            // Holding the sign's state lock keeps its reply to the list back until both requests
            // are queued.
            Monitor.Enter(signState);
            try
            {
                controller.requestFileList(4);
                controller.requestDeleteFile(4, 1);
            }
            finally
            {
                Monitor.Exit(signState);
            }
            waitFinished();

            // The list still shows the file, so it ran before the delete.
            Assert.Equal(new[] { "F1" }, list.Select(f => f.name));
            Assert.True(deleted);
            controller.requestFileList(4);
            waitFinished();
            Assert.Empty(list);
        }

        /// <summary>
        /// Puts in the sign's place, on its port, a device that refuses every request with a
        /// status reply of 1; it answers until the returned client is closed.
        /// </summary>
        private UdpClient refusingSign()
        {
            // Frees the port so the refusing device can bind to it.
            sign.Dispose();
            UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, sign.Port));
            new Thread(() =>
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    // The loop ends only when closing the client makes Receive throw one of the
                    // two caught exceptions.
                    while (true)
                    {
                        // The first 15 bytes of the request become the reply, with bytes 9 and 12
                        // overwritten.
                        byte[] reply = device.Receive(ref from).Take(15).ToArray();
                        reply[9] = 0x86;
                        reply[12] = 1;
                        device.Send(reply, reply.Length, from);
                    }
                }
                catch (ObjectDisposedException) { }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
            return device;
        }

        [Fact]
        public void RefusedBrightnessIsReportedAndTheJobFinishes()
        {
            // Disposing the returned client stops the refusing device at the end of the test.
            using (refusingSign())
            {
                bool? set = null;
                controller.ExcntBrightnessSet += ok => set = ok;
                controller.setExcntBrightness(40);
                waitFinished();
                Assert.False(set);
            }
        }

        [Fact]
        public void RefusedLockEndsTheJobAndTheNextOneRuns()
        {
            using (refusingSign())
            {
                controller.requestDeleteFile(4, 0);
                // Waits without waitFinished, because errors are expected here.
                Assert.True(finished.WaitOne(10000), "the first job did not end");
                controller.requestDeleteFile(4, 0);
                Assert.True(finished.WaitOne(10000), "the next job did not run");
                // Each job ends on its own refusal, and the second one still runs after the first
                // fails.
                lock (errors) Assert.Equal(new[] { "Lock failed.", "Lock failed." }, errors);
            }
        }

        [Fact]
        public void RefusedChunkIsWrittenAgainInPlaceOfItsPartialFile()
        {
            uploadWithARefusedChunk(4);

            List<LORSATROController.ELNENORFileDesc> list = null;
            controller.FileListReceived += l => list = l.ToList();
            controller.requestFileList(4);
            waitFinished();
            // Only the two files are listed, with no extra entry left by the refused write.
            Assert.Equal(new[] { "G", "F" }, list.Select(f => f.name));
        }

        /// <summary>
        /// Passes when both uploads finish without an Error.
        /// </summary>
        [Fact]
        public void RefusedChunkOfTheFirstFileOfASecondTypeIsWrittenAgain()
        {
            // the retry lists this type from the count of files written before, of any type, and
            // finds none
            uploadWithARefusedChunk(5);
        }

        [Fact]
        public void DeleteOfAFileTheSignDoesNotHoldEndsInAnError()
        {
            // The fresh sign holds no file, so the delete is refused.
            controller.requestDeleteFile(4, 1);
            Assert.True(finished.WaitOne(10000), "the job did not finish");
            lock (errors) Assert.Equal(new[] { "Delete failed." }, errors);
        }

        [Fact]
        public void UnansweredResetEndsInTimeout()
        {
            // the sign restarts on RESET without answering; the controller sends it once and goes
            // on when its time-out runs out
            Stopwatch watch = Stopwatch.StartNew();
            controller.resetDevice();
            waitFinished();
            // The wait lasted at least one time-out, and waitFinished shows the time-out was not
            // reported as an error.
            Assert.True(watch.ElapsedMilliseconds >= Utils.UDP_timeout);
        }

        [Fact]
        public void RequestToAnAbsentSignEndsInTimeout()
        {
            // nothing listens on the sign's port, so each request is refused; once the sign is
            // back, the same link gets its answer
            sign.Dispose();
            // The port is closed, so the request gets no answer.
            controller.requestParametersAll();
            Assert.True(finished.WaitOne(10000), "the job did not finish");
            // Cleared so the next waitFinished does not fail on this expected message.
            lock (errors) { Assert.Equal(new[] { "The device did not respond." }, errors); errors.Clear(); }
            // Reopens the same port, and the controller created before is used again unchanged.
            sign.Start(sign.Port);
            readParameters();
        }
    }
}
