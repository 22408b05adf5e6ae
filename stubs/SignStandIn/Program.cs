// Stand-in of the display controller device (the LED sign): the console program that starts it.
using System;
using System.Threading;

namespace SignStandIn
{
    internal static class Program
    {
        /// <summary>
        /// mono SignStandIn.exe [port]: listens on every address at port (51812 by default) until
        /// Ctrl-C ends the process.
        /// </summary>
        private static int Main(string[] args)
        {
            int port = 51812;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: SignStandIn.exe [port]");
                return 2;
            }
            Sign sign = new Sign();
            sign.Start(port);
            Console.WriteLine("Sign stand-in (SN " + sign.SerialNumber + ") on every address, UDP " + sign.Port + ". Ctrl-C stops it.");
            foreach (int zauzet in sign.StartOtherPorts())
                Console.WriteLine("Port " + zauzet + " is in use; the sign does not answer on it.");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
