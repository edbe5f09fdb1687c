/*
 * Finds the first serial port whose reply to a command satisfies a predicate. Each port is opened,
 * sent the command, given 100 ms, and then read for whatever is already buffered. A matching port
 * is returned still open, so the caller owns it and must close it; null means no port matched. A
 * failure on one port is written to the console and the scan moves on.
 */
using System;
using System.Threading;
using System.IO.Ports;

namespace ALMETO.Core
{
    public static class SerialPortHelper
    {
        public static SerialPort DiscoverPort(string command, string response)
        {
            return DiscoverPort(command, n => n == response);
        }

        public static SerialPort DiscoverPort(string command, Func<string, bool> predicate)
        {
            var ports = SerialPort.GetPortNames();
            SerialPort specialport = null;
            string response = string.Empty;

            foreach (var port in ports)
            {
                try
                {
                    specialport = new SerialPort(port);
                    specialport.Open();

                    specialport.Write(command);
                    // A reply that arrives after this fixed wait is not seen by ReadExisting.
                    Thread.Sleep(100);

                    response = specialport.ReadExisting();
                    // The string overload matches only an exact reply, including any line endings.
                    if (predicate(response))
                        return specialport;
                    specialport.Close();
                }
                catch (Exception e)
                {
                    if (specialport != null) specialport.Close();
                    Console.WriteLine(e.ToString());
                }
            }

            return null;
        }
    }
}
