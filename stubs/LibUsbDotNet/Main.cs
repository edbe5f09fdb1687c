// Stand-in for LibUsbDotNet.Main, written from this repository's callers.
using System;

namespace LibUsbDotNet.Main
{
    public class UsbDeviceFinder
    {
        public UsbDeviceFinder(int vid, int pid)
        {
            Vid = vid;
            Pid = pid;
        }

        public int Vid { get; private set; }
        public int Pid { get; private set; }
    }

    public enum ReadEndpointID : byte
    {
        Ep03 = 0x83
    }

    public enum WriteEndpointID : byte
    {
        Ep03 = 0x03
    }

    public enum ErrorCode
    {
        None = 0,
        IoTimedOut
    }

    /// <summary>
    /// Unlike LibUsbDotNet's, these arguments carry no Buffer or Count.
    /// </summary>
    public class EndpointDataEventArgs : EventArgs
    {
    }
}
