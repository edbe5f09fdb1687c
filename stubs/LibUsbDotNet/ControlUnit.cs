// Stand-in for the engine control unit, a device that is not rebuilt here. It holds what the unit
// keeps (map slots, the working copy of the active one, password, parameters, gauges, dataloggers,
// calibrations) and answers the program's requests from that state, in the request/reply format the
// program's device service speaks: a 2-letter opcode with fixed-size arguments, then "OK" and a
// payload, or "ER". The LibUsbDotNet stand-in plugs one in at vendor 0x04D8, product 0x000A.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace EngineControlUnit
{
    public class ControlUnit : LibUsbDotNet.UsbDevice
    {
        public const int ImageSize = 32768;
        public const int BlockSize = 4096;
        public const int GaugesSize = 32;

        private readonly List<byte> _input = new List<byte>();
        private byte _activeSlot;
        private ushort _pendingMapCalibration;
        private ushort _pendingLambdaCalibration;
        private int _screen;

        public ControlUnit() : base(0x04D8, 0x000A)
        {
            Slots = Enumerable.Range(0, 4).Select(n => new byte[ImageSize]).ToArray();
            ActiveSlot = 0;
            Password = new byte[4];
            Model = 0xAA21;
            Version = new byte[] { 2, 17, 0 };
            Gauges = new byte[GaugesSize];
            Dataloggers = new List<byte[]>();
            FactoryImage = new byte[ImageSize];
            LearntTps = new ushort[99, 11];
            LearntMap = new ushort[99, 26];
            foreach (var table in new[] { LearntTps, LearntMap })
                for (int r = 0; r < table.GetLength(0); r++)
                    for (int c = 0; c < table.GetLength(1); c++)
                        table[r, c] = 32767;
        }

        public byte[][] Slots { get; private set; }

        // Live edits change this copy of the active slot; WR saves it into a slot.
        public byte[] WorkingCopy { get; private set; }

        public byte ActiveSlot
        {
            get { return _activeSlot; }
            set
            {
                _activeSlot = value;
                WorkingCopy = (byte[])Slots[value].Clone();
            }
        }

        // 00 00 00 00 means no password.
        public byte[] Password { get; set; }

        public ushort Model { get; set; }

        public byte[] Version { get; set; }

        // The gauges as the unit reads them (RI's 32 bytes); the active map and alarms come from the state.
        public byte[] Gauges { get; private set; }

        // Bit n is alarm n.
        public byte Alarms { get; set; }

        // Each datalogger is its samples, GaugesSize bytes each.
        public List<byte[]> Dataloggers { get; private set; }

        public byte[] FactoryImage { get; set; }

        public ushort MapCalibration { get; private set; }

        public ushort LambdaCalibration { get; private set; }

        // The throttle reading taken by each calibration.
        public ushort PedalLow { get; private set; }

        public ushort PedalHigh { get; private set; }

        public ushort ThrottleBody { get; private set; }

        public bool IgnitionLocked { get; private set; }

        // Degrees x 10.
        public ushort DistributorWindow { get; set; }

        // Learnt lambda corrections by rotation and load (value x 10 + 32767).
        public ushort[,] LearntTps { get; private set; }

        public ushort[,] LearntMap { get; private set; }

        public bool InBootMode { get; private set; }

        private ushort Rpm
        {
            get { return BitConverter.ToUInt16(Gauges, 0); }
        }

        private ushort Tps
        {
            get { return BitConverter.ToUInt16(Gauges, 2); }
        }

        private string[] Screens
        {
            get { return new[] { "MAPA " + (ActiveSlot + 1), "RPM " + Rpm }; }
        }

        protected internal override void OnHostWrite(byte[] data)
        {
            lock (_input)
            {
                _input.AddRange(data);
                int length;
                while (!InBootMode && _input.Count >= 2 && _input.Count >= (length = RequestLength()))
                {
                    if (length < 0)
                    {
                        _input.Clear();
                        SendToHost(Encoding.ASCII.GetBytes("ER"));
                        return;
                    }

                    var request = _input.GetRange(0, length).ToArray();
                    _input.RemoveRange(0, length);
                    SendToHost(Answer(request));
                }
            }
        }

        // The length of the request at the head of the input, int.MaxValue while it can't be told yet,
        // or -1 for an unknown opcode.
        private int RequestLength()
        {
            switch (Encoding.ASCII.GetString(_input.GetRange(0, 2).ToArray()))
            {
                case "AC":
                case "TM":
                case "DF":
                case "TP":
                case "NT":
                    return 3;
                case "AT":
                    return _input.Count < 6 ? int.MaxValue : 6 + (_input[4] << 8 | _input[5]);
                case "CM":
                case "CS":
                    return 4;
                case "TS":
                    return 5;
                case "WR":
                    return 7;
                case "RD":
                    return 8;
                case "SN":
                    return 10;
                case "GI":
                    return 18;
                case "WB":
                    return 8 + BlockSize;
                case "LI":
                case "RI":
                case "DL":
                case "DE":
                case "PB":
                case "PA":
                case "CB":
                case "ZM":
                case "GM":
                case "ZS":
                case "GS":
                case "BM":
                case "DA":
                case "JD":
                    return 2;
                default:
                    return -1;
            }
        }

        private byte[] Answer(byte[] request)
        {
            var reply = new MemoryStream();
            var writer = new BinaryWriter(reply);
            writer.Write(Encoding.ASCII.GetBytes("OK"));
            int slot = request.Length > 2 ? request[2] - '0' : 0;
            int block = request.Length > 3 ? request[3] - '0' : 0;
            switch (Encoding.ASCII.GetString(request, 0, 2))
            {
                case "LI":
                    writer.Write(Model);
                    writer.Write(ActiveSlot);
                    writer.Write(Version);
                    writer.Write((byte)Slots.Length);
                    writer.Write((byte)(Password.Any(n => n != 0) ? 1 : 0));
                    writer.Write(MapCalibration);
                    writer.Write(LambdaCalibration);
                    writer.Write(new byte[4]);
                    break;
                case "RI":
                    var gauges = (byte[])Gauges.Clone();
                    gauges[24] = ActiveSlot;
                    gauges[25] = Alarms;
                    writer.Write(gauges);
                    break;
                case "RD":
                    if (!IsSlot(slot) || !IsBlock(block) || !IsPassword(request, 4))
                        return Refuse();
                    writer.Write(Slots[slot], block * BlockSize, BlockSize);
                    break;
                case "WB":
                    if (!IsSlot(slot) || !IsBlock(block) || !IsPassword(request, 4))
                        return Refuse();
                    Array.Copy(request, 8, Slots[slot], block * BlockSize, BlockSize);
                    if (slot == ActiveSlot)
                        Array.Copy(request, 8, WorkingCopy, block * BlockSize, BlockSize);
                    break;
                case "AT":
                    int address = request[2] << 8 | request[3];
                    if (address + request.Length - 6 > ImageSize)
                        return Refuse();
                    Array.Copy(request, 6, WorkingCopy, address, request.Length - 6);
                    break;
                case "WR":
                    if (!IsSlot(slot) || !IsPassword(request, 3))
                        return Refuse();
                    WorkingCopy.CopyTo(Slots[slot], 0);
                    break;
                case "TM":
                    if (!IsSlot(slot))
                        return Refuse();
                    ActiveSlot = (byte)slot;
                    break;
                case "GI":
                    if (!IsSlot(request[4]))
                        return Refuse();
                    ActiveSlot = request[4];
                    MapCalibration = BitConverter.ToUInt16(request, 10);
                    LambdaCalibration = BitConverter.ToUInt16(request, 12);
                    break;
                case "DF":
                    if (request[2] == 0 && Password.Any(n => n != 0))
                        return Refuse();
                    foreach (var image in Slots)
                        FactoryImage.CopyTo(image, 0);
                    ActiveSlot = ActiveSlot; // reloads the working copy
                    Password = new byte[4];
                    break;
                case "DL":
                    writer.Write((ushort)Dataloggers.Count);
                    foreach (var samples in Dataloggers)
                    {
                        writer.Write(Encoding.ASCII.GetBytes("DATA"));
                        writer.Write((ushort)0);
                        writer.Write((uint)(samples.Length / GaugesSize));
                        writer.Write(samples);
                    }
                    break;
                case "DE":
                    Dataloggers.Clear();
                    break;
                case "TP":
                    IgnitionLocked = request[2] == 1;
                    break;
                case "PB":
                    PedalLow = Tps;
                    break;
                case "PA":
                    PedalHigh = Tps;
                    break;
                case "CB":
                    ThrottleBody = Tps;
                    break;
                case "ZM":
                    _pendingMapCalibration = 0;
                    break;
                case "CM":
                    _pendingMapCalibration = BitConverter.ToUInt16(request, 2);
                    break;
                case "GM":
                    MapCalibration = _pendingMapCalibration;
                    break;
                case "ZS":
                    _pendingLambdaCalibration = 0;
                    break;
                case "CS":
                    _pendingLambdaCalibration = BitConverter.ToUInt16(request, 2);
                    break;
                case "GS":
                    LambdaCalibration = _pendingLambdaCalibration;
                    break;
                case "BM":
                    InBootMode = true;
                    break;
                case "DA":
                    Alarms = 0;
                    break;
                case "NT":
                    // Up and Left go to the previous screen, Right and Down to the next one.
                    var screens = Screens;
                    if (request[2] != 0)
                        _screen = (_screen + (request[2] == 1 || request[2] == 4 ? screens.Length - 1 : 1)) % screens.Length;
                    var text = Encoding.ASCII.GetBytes(screens[_screen]);
                    writer.Write((byte)text.Length);
                    writer.Write(text);
                    break;
                case "JD":
                    writer.Write(DistributorWindow);
                    break;
                case "TS":
                    foreach (var table in new[] { LearntTps, LearntMap })
                        for (int r = 0; r < request[2]; r++)
                            for (int c = 0; c < request[table == LearntTps ? 3 : 4]; c++)
                                writer.Write(table[r, c]);
                    break;
                case "SN":
                    if (!IsPassword(request, 2))
                        return Refuse();
                    Password = request.Skip(6).ToArray();
                    break;
            }
            writer.Flush();
            return reply.ToArray();
        }

        private bool IsSlot(int slot)
        {
            return slot >= 0 && slot < Slots.Length;
        }

        private static bool IsBlock(int block)
        {
            return block >= 0 && block < ImageSize / BlockSize;
        }

        private bool IsPassword(byte[] request, int offset)
        {
            return request.Skip(offset).Take(4).SequenceEqual(Password);
        }

        private static byte[] Refuse()
        {
            return Encoding.ASCII.GetBytes("ER");
        }
    }
}
