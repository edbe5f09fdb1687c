// Stand-in for LibUsbDotNet's UsbDevice, written from this repository's callers. There is no USB
// here: a device is an object plugged in with Attach (the engine control unit's stand-in is plugged
// in from the start) and unplugged with Detach, and its endpoints carry bytes between the host and
// the device's own answers.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LibUsbDotNet.Main;

namespace LibUsbDotNet
{
    public abstract class UsbDevice
    {
        private static readonly List<UsbDevice> AttachedDevices = new List<UsbDevice>();

        static UsbDevice()
        {
            Attach(new EngineControlUnit.ControlUnit());
        }
        private readonly Queue<byte> _toHost = new Queue<byte>();
        private readonly int _vid;
        private readonly int _pid;

        protected UsbDevice(int vid, int pid)
        {
            _vid = vid;
            _pid = pid;
        }

        public bool IsOpen { get; private set; }

        internal event System.Action DataSent;

        // Plugs a device in, so that OpenUsbDevice can find it.
        public static void Attach(UsbDevice device)
        {
            lock (AttachedDevices)
                AttachedDevices.Add(device);
        }

        // Unplugs a device: it closes, and OpenUsbDevice no longer finds it.
        public static void Detach(UsbDevice device)
        {
            lock (AttachedDevices)
                AttachedDevices.Remove(device);
            device.Close();
        }

        public static UsbDevice OpenUsbDevice(UsbDeviceFinder finder)
        {
            lock (AttachedDevices)
                return AttachedDevices.FirstOrDefault(d => d._vid == finder.Vid && d._pid == finder.Pid);
        }

        // Opening starts with nothing left from an earlier connection.
        public bool Open()
        {
            lock (_toHost)
                _toHost.Clear();
            return IsOpen = true;
        }

        public bool Close()
        {
            IsOpen = false;
            return true;
        }

        public UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID)
        {
            return new UsbEndpointReader(this);
        }

        public UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID)
        {
            return new UsbEndpointWriter(this);
        }

        // The device takes the bytes the host wrote and answers through SendToHost.
        protected internal abstract void OnHostWrite(byte[] data);

        protected void SendToHost(byte[] data)
        {
            lock (_toHost)
            {
                foreach (var b in data)
                    _toHost.Enqueue(b);
                Monitor.PulseAll(_toHost);
            }

            var dataSent = DataSent;
            if (dataSent != null)
                dataSent();
        }

        // Waits until the device has sent something, then hands on what is there, up to count bytes.
        internal int ReadFromDevice(byte[] buffer, int offset, int count, int timeout)
        {
            lock (_toHost)
            {
                if (_toHost.Count == 0 && !Monitor.Wait(_toHost, timeout))
                    return 0;

                var read = 0;
                while (read < count && _toHost.Count > 0)
                    buffer[offset + read++] = _toHost.Dequeue();
                return read;
            }
        }
    }

    public interface IUsbDevice
    {
        bool SetConfiguration(byte config);
        bool ClaimInterface(int interfaceID);
    }

    public class UsbEndpointReader
    {
        private readonly UsbDevice _device;
        private bool _dataReceivedEnabled;

        internal UsbEndpointReader(UsbDevice device)
        {
            _device = device;
        }

        public event System.EventHandler<EndpointDataEventArgs> DataReceived;

        // While enabled, DataReceived is raised each time the device sends.
        public bool DataReceivedEnabled
        {
            get { return _dataReceivedEnabled; }
            set
            {
                if (_dataReceivedEnabled == value)
                    return;
                _dataReceivedEnabled = value;
                if (value)
                    _device.DataSent += OnDataSent;
                else
                    _device.DataSent -= OnDataSent;
            }
        }

        public ErrorCode Read(byte[] buffer, int offset, int count, int timeout, out int transferLength)
        {
            transferLength = _device.ReadFromDevice(buffer, offset, count, timeout);
            return transferLength == 0 && count > 0 ? ErrorCode.IoTimedOut : ErrorCode.None;
        }

        private void OnDataSent()
        {
            var dataReceived = DataReceived;
            if (dataReceived != null)
                dataReceived(this, new EndpointDataEventArgs());
        }
    }

    public class UsbEndpointWriter
    {
        private readonly UsbDevice _device;

        internal UsbEndpointWriter(UsbDevice device)
        {
            _device = device;
        }

        public ErrorCode Write(byte[] buffer, int offset, int count, int timeout, out int transferLength)
        {
            transferLength = 0;
            if (!_device.IsOpen)
                return ErrorCode.IoTimedOut;

            var data = new byte[count];
            System.Array.Copy(buffer, offset, data, 0, count);
            _device.OnHostWrite(data);
            transferLength = count;
            return ErrorCode.None;
        }
    }
}
