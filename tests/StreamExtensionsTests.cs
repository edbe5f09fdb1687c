/*
 * Round-trips scalars, arrays and 2-D and 3-D ushort tables through ExtendedBinaryWriter and
 * ExtendedBinaryReader in both byte orders, and checks the big-endian byte layout directly. The
 * file also checks ASCIIStream's hex encoding, including decoding from a source that hands out few
 * bytes per read. It covers how a table read behaves when data runs out, ProgressStream's
 * percentage reports and its rejection of unseekable streams, and TrackAddressBinaryReader's
 * record of field offsets. Private helper classes supply a synchronous progress sink, an
 * unseekable stream and a stream that returns at most three bytes a read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StreamExtensions;
using Xunit;

namespace Tests
{
    public class StreamExtensionsTests
    {
        [Theory]
        [InlineData(Endian.LittleEndian)]
        [InlineData(Endian.BigEndian)]
        public void Written_values_read_back_in_the_same_endian(Endian endian)
        {
            var stream = new MemoryStream();
            var writer = new ExtendedBinaryWriter(stream) { Endian = endian };
            writer.Write((short)-2);
            writer.Write(0x01020304);
            writer.Write(0x0102030405060708L);
            writer.Write((ushort)0xABCD);
            writer.Write(0xDEADBEEFu);
            writer.Write(new[] { 7, -8 });
            writer.Write(new ushort[] { 1, 0x0203 });
            writer.Write(new ushort[,] { { 1, 2, 3 }, { 4, 5, 0x0607 } });
            writer.Write(new ushort[,,] { { { 1, 2 } }, { { 3, 0x0405 } } });
            // Flush pushes any buffered bytes into the stream before it is rewound.
            writer.Flush();

            stream.Position = 0;
            var reader = new ExtendedBinaryReader(stream) { Endian = endian };
            // Reads must follow the written order and types, because the stream holds raw bytes
            // with no markers.
            Assert.Equal(-2, reader.ReadInt16());
            Assert.Equal(0x01020304, reader.ReadInt32());
            Assert.Equal(0x0102030405060708L, reader.ReadInt64());
            Assert.Equal(0xABCD, reader.ReadUInt16());
            Assert.Equal(0xDEADBEEFu, reader.ReadUInt32());
            Assert.Equal(new[] { 7, -8 }, reader.ReadInt32s(2));
            Assert.Equal(new ushort[] { 1, 0x0203 }, reader.ReadUshorts(2));
            Assert.Equal(new ushort[,] { { 1, 2, 3 }, { 4, 5, 0x0607 } }, reader.ReadUshorts(2, 3));
            Assert.Equal(new ushort[,,] { { { 1, 2 } }, { { 3, 0x0405 } } }, reader.ReadUshorts(2, 1, 2));
        }

        [Fact]
        public void BigEndian_puts_the_high_byte_first()
        {
            var stream = new MemoryStream();
            var writer = new ExtendedBinaryWriter(stream) { Endian = Endian.BigEndian };
            writer.Write((ushort)0x0102);
            writer.Flush();

            // 0x0102 big-endian is 01 02; little-endian would give 02 01.
            Assert.Equal(new byte[] { 1, 2 }, stream.ToArray());
        }

        [Fact]
        public void ASCIIStream_writes_hex_text_and_reads_it_back()
        {
            var inner = new MemoryStream();
            var ascii = new ASCIIStream(inner);
            ascii.Write(new byte[] { 0x00, 0x1F, 0xA5, 0xFF }, 0, 4);

            // Each byte becomes two uppercase hex characters, so 4 bytes give 8 characters.
            Assert.Equal("001FA5FF", Encoding.ASCII.GetString(inner.ToArray()));

            inner.Position = 0;
            var buffer = new byte[4];
            // Reading 4 bytes consumes the 8 characters and decodes them.
            Assert.Equal(4, ascii.Read(buffer, 0, 4));
            Assert.Equal(new byte[] { 0x00, 0x1F, 0xA5, 0xFF }, buffer);

            var aosPoucos = new ASCIIStream(new TrickleStream(inner.ToArray()));
            // The 8 characters arrive three at a time, splitting a pair, and ReadBytes keeps
            // reading until it has 4 bytes.
            Assert.Equal(new byte[] { 0x00, 0x1F, 0xA5, 0xFF }, new BinaryReader(aosPoucos).ReadBytes(4));
        }

        [Fact]
        public void A_table_cut_short_reads_what_there_is_and_zeros_after_it()
        {
            var reader = new ExtendedBinaryReader(new MemoryStream(new byte[] { 1, 0, 2, 0, 3 }));
            // With no Endian set, 1,0 reads as 1, i.e. low byte first. The lone fifth byte yields
            // 3 and the missing element is 0.
            Assert.Equal(new ushort[,] { { 1, 2 }, { 3, 0 } }, reader.ReadUshorts(2, 2));
        }

        [Fact]
        public void ProgressStream_reports_percentages_as_it_is_read()
        {
            var reported = new List<int>();
            // SyncProgress records each report at once, so the list is complete as soon as the
            // reads end.
            var stream = new ProgressStream(new MemoryStream(new byte[4]), new SyncProgress(reported.Add));
            var buffer = new byte[1];

            for (int i = 0; i < 4; i++)
                stream.Read(buffer, 0, 1);

            // Each 1-byte read of a 4-byte stream adds 25 percent.
            Assert.Equal(new[] { 25, 50, 75, 100 }, reported);
            Assert.Throws<ArgumentException>(() => new ProgressStream(new UnseekableStream(), new SyncProgress(reported.Add)));
        }

        [Fact]
        public void TrackAddressBinaryReader_gives_the_address_of_fields_and_elements()
        {
            // The buffer is 64 zero bytes, enough for every read that follows.
            var reader = new TrackAddressBinaryReader(new MemoryStream(new byte[64]));
            reader.ReadByte("A");
            reader.ReadUInt16("B");
            reader.SkipBytes(3);
            reader.ReadUshorts(2, 3, "C");
            reader.ReadInt32("D");

            Assert.Equal(0, reader.GetAddress("A"));
            Assert.Equal(1, reader.GetAddress("B"));
            // A takes byte 0, B bytes 1–2 and the skip covers 3–5, so C starts at 6.
            Assert.Equal(6, reader.GetAddress("C", 0, 0));
            // Element [1,1] is the 4th ushort: 6 + 2·(1·3+1) = 14.
            Assert.Equal(6 + 2 * 4, reader.GetAddress("C", 1, 1));
            // C takes 2·3·2 = 12 bytes, which places D at 18.
            Assert.Equal(18, reader.GetAddress("D"));

            reader.Reset();
            // After Reset the recorded names are gone.
            Assert.Throws<KeyNotFoundException>(() => reader.GetAddress("A"));
        }

        private class SyncProgress : IProgress<int>
        {
            private readonly Action<int> _report;
            public SyncProgress(Action<int> report) { _report = report; }
            public void Report(int value) { _report(value); }
        }

        private class UnseekableStream : MemoryStream
        {
            public override bool CanSeek { get { return false; } }
        }

        // Hands out at most three bytes a read, as a serial line may.
        private class TrickleStream : MemoryStream
        {
            public TrickleStream(byte[] dados) : base(dados) { }
            public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 3)); }
        }
    }
}
