/*
 * Extends BinaryReader with a selectable byte order, bulk reads into one-, two- and
 * three-dimensional integer arrays, fixed-length string reads and read-to-end. Every constructor
 * sets Endian to the machine's order. The scalar overrides and the array readers consult
 * IsDefaultConversion, and when it is false they reverse each element's bytes before BitConverter
 * decodes them. Array readers pull all their bytes in one ReadBytes call, reverse them per element
 * with ReverseElements, then slice them into values. The asynchronous members read BaseStream
 * directly instead of going through the reader.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace StreamExtensions
{
    public class ExtendedBinaryReader : BinaryReader
    {
        #region Members
        private Encoding _encoding;        
        #endregion

        #region Properties
        protected Encoding ReaderEncoding
        {
            // Null when the stream-only constructor was used; ReadString(int) then decodes with
            // Encoding.Default, which need not match the base reader's own encoding.
            get { return _encoding ?? Encoding.Default; }
            private set { _encoding = value; }
        }
        #endregion

        #region Constructors and Destructors
        public ExtendedBinaryReader(Stream input)
        : base(input)
        {
            ToDefaultEndian();
        }

        public ExtendedBinaryReader(Stream input, Encoding encoding)
            : base(input, encoding)
        {
            ReaderEncoding = encoding;
            ToDefaultEndian();
        }

        public ExtendedBinaryReader(Stream input, Encoding encoding, bool leaveOpen)
            : base(input, encoding, leaveOpen)
        {
            ReaderEncoding = encoding;
            ToDefaultEndian();
        }
        #endregion

        #region Endeian conversion
        public Endian Endian
        {
            get;
            set;
        }

        public void ToDefaultEndian()
        {
            Endian = BitConverter.IsLittleEndian ? Endian.LittleEndian : Endian.BigEndian;
        }

        public void InvertEndian()
        {
            Endian = Endian == Endian.LittleEndian ? Endian.BigEndian : Endian.LittleEndian;
        }
        #endregion

        #region Methods
        public virtual int[] ReadInt32s(int count)
        {
            int bufferSize = count * 4;
            // ReadBytes can return fewer than bufferSize bytes at end of stream; only whole 4-byte
            // groups are reversed, then Resize pads with zeros so the result always has count
            // values. E.g. count 3 with 10 bytes left gives two full values and a third built from
            // the 2 remaining bytes plus two zero bytes.
            byte[] buffer = ReverseElements(ReadBytes(bufferSize), 4);
            Array.Resize(ref buffer, bufferSize);

            int j = 0;
            int[] values = new int[count];
            for (int  i = 0; i < bufferSize; i += 4)
	        {
		        values[j++] = BitConverter.ToInt32(buffer, i);
	        }

            return values;
        }

        public virtual uint[] ReadUInt32s(int count)
        {
            int bufferSize = count * 4;
            byte[] buffer = ReverseElements(ReadBytes(bufferSize), 4);
            Array.Resize(ref buffer, bufferSize);

            int j = 0;
            uint[] values = new uint[count];
            for (int i = 0; i < bufferSize; i += 4)
            {
                values[j++] = BitConverter.ToUInt32(buffer, i);
            }

            return values;
        }

        public virtual ushort[] ReadUshorts(int count)
        {
            int bufferSize = count * 2;
            byte[] buffer = ReverseElements(ReadBytes(bufferSize), 2);
            int length = buffer.Length;

            // Unlike the other array readers there is no padding: the result has ceil(length / 2)
            // entries, so it can be shorter than count. E.g. count 3 with 5 bytes left gives 3
            // values, the last being the odd 5th byte alone.
            int valueSize = length / 2;
            if (length % 2 == 1)
                valueSize++;

            int j = 0;
            ushort[] values = new ushort[valueSize];
            int i = 0;
            for (;i+1 < length; i += 2)
	        {
		        values[j++] = BitConverter.ToUInt16(buffer, i);
	        }

            // A trailing odd byte is stored as its own value, unreversed.
            if (i < length)
                values[j] = buffer[i];

            return values;
        }

        public virtual ushort[,] ReadUshorts(int rowCount, int columnCount)
        {
            int bufferSize = rowCount * columnCount * 2;
            byte[] buffer = ReverseElements(ReadBytes(bufferSize), 2);
            Array.Resize(ref buffer, bufferSize);

            // Starts at -2 so the += 2 inside the call yields offset 0 first; values fill row by
            // row, last index fastest, in stream order.
            int counter = -2;
            ushort[,] values = new ushort[rowCount, columnCount];
            for (int i = 0; i < rowCount; i++ )
            {
                for (int j = 0; j < columnCount; j++)
                {
                    values[i, j] = BitConverter.ToUInt16(buffer, counter += 2);                    
                }
            }

            return values;
        }

        public virtual ushort[,,] ReadUshorts(int surfaceCount, int rowCount, int columnCount)
        {
            int bufferSize = surfaceCount * rowCount * columnCount * 2;
            byte[] buffer = ReverseElements(ReadBytes(bufferSize), 2);
            Array.Resize(ref buffer, bufferSize);

            int counter = -2;
            ushort[,,] values = new ushort[surfaceCount, rowCount, columnCount];
            for (int i = 0; i < surfaceCount; i++)
            {
                for (int j = 0; j < rowCount; j++)
                {
                    for (int k = 0; k < columnCount; k++)
                    {
                        values[i, j, k] = BitConverter.ToUInt16(buffer, counter += 2);
                    }
                }
            }

            return values;
        }

        public virtual byte[,] ReadBytes(int rowCount, int columnCount)
        {
            int bufferSize = rowCount * columnCount;
            // Bytes are copied row by row in stream order, with no reversal since each element is
            // one byte.
            byte[] buffer = ReadBytes(bufferSize);

            int counter = 0;
            byte[,] values = new byte[rowCount, columnCount];
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    values[i, j] = buffer[counter++];
                }
            }

            return values;
        }

        public virtual string ReadString(int count)
        {
            byte[] byteStr = ReadBytes(count);
            // Decodes only the bytes actually read, which may be fewer than count at end of
            // stream.
            return ReaderEncoding.GetString(byteStr);
        }

        public virtual byte[] ReadToEnd()
        {
            using(MemoryStream ms = new MemoryStream())
            {
                byte[] buffer = new byte[4096];

                // -1 forces the first pass; the loop ends when Read returns 0, and a
                // TimeoutException is treated the same way, keeping what was read so far.
                int count = -1;
                while(count != 0)
                {
                    try
                    {
                        count = Read(buffer, 0, buffer.Length);
                    }
                    catch (TimeoutException)
                    {
                        count = 0;
                    }
                    ms.Write(buffer, 0, count);
                }
                return ms.ToArray();
            }
        }

        public virtual void SkipBytes(int count)
        {
            // Bytes are read and discarded, so no seeking is needed; at end of stream fewer bytes
            // are skipped.
            ReadBytes(count);
        }
        #endregion

        #region Endeian conversion members
        /// <summary>
        /// Each scalar override uses the base read when IsDefaultConversion holds, and otherwise
        /// decodes bytes reversed by GetReversedBuffer; on that path a short read at end of stream
        /// yields 0 instead of the base class's EndOfStreamException.
        /// </summary>
        public override short ReadInt16()
        {
            if (IsDefaultConversion())
                return base.ReadInt16();

            return BitConverter.ToInt16(GetReversedBuffer(2), 0);
        }

        public override int ReadInt32()
        {
            if (IsDefaultConversion())
                return base.ReadInt32();

            return BitConverter.ToInt32(GetReversedBuffer(4), 0);
        }

        public override long ReadInt64()
        {
            if (IsDefaultConversion())
                return base.ReadInt64();

            return BitConverter.ToInt64(GetReversedBuffer(8), 0);
        }

        public override ushort ReadUInt16()
        {
            if (IsDefaultConversion())
                return base.ReadUInt16();

            return BitConverter.ToUInt16(GetReversedBuffer(2), 0);
        }

        public override uint ReadUInt32()
        {
            if (IsDefaultConversion())
                return base.ReadUInt32();

            return BitConverter.ToUInt32(GetReversedBuffer(4), 0);
        }

        public override ulong ReadUInt64()
        {
            if (IsDefaultConversion())
                return base.ReadUInt64();

            return BitConverter.ToUInt64(GetReversedBuffer(8), 0);
        }

        /// <summary>
        /// True only when both the machine and Endian are little-endian, the case where
        /// BinaryReader's own little-endian decoding already matches.
        /// </summary>
        protected bool IsDefaultConversion()
        {
            return BitConverter.IsLittleEndian && Endian == Endian.LittleEndian;
        }

        /// <summary>
        /// Reverses each full element in place and returns the same array; trailing bytes that do
        /// not fill an element are left as they are. E.g. size 4 on 10 bytes reverses bytes 0-3 and
        /// 4-7 only.
        /// </summary>
        protected byte[] ReverseElements(byte[] buffer, int elementSize)
        {
            if (!IsDefaultConversion())
            {
                for (int i = 0; i + elementSize <= buffer.Length; i += elementSize)
                    Array.Reverse(buffer, i, elementSize);
            }

            return buffer;
        }

        protected byte[] GetReversedBuffer(int size)
        {
            byte[] buffer = ReadBytes(size);
            // A short read is replaced by an all-zero buffer, so a truncated value decodes as 0.
            if (buffer.Length < size)
                buffer = new byte[size];

            Array.Reverse(buffer);
            return buffer;
        }
        #endregion

        #region Asynchronous members
        public virtual async Task<string> ReadStringAsync(int count)
        {
            byte[] byteStr = new byte[count];
            // A single ReadAsync call may return fewer than count bytes; only those are decoded.
            int length = await BaseStream.ReadAsync(byteStr, 0, count);

            return ReaderEncoding.GetString(byteStr, 0, length);
        }

        public virtual async Task<ushort> ReadUInt16Async()
        {
            byte[] buffer = new byte[2];
            int count = await BaseStream.ReadAsync(buffer, 0, 2);

            // 0 bytes gives 0 and 1 byte gives that byte's value, with no reversal in either case.
            if (count == 0)
                return 0;

            if (count == 1)
                return buffer[0];

            if (!IsDefaultConversion())
                Array.Reverse(buffer);

            return BitConverter.ToUInt16(buffer, 0);
        }

        public virtual async Task<byte[]> ReadToEndAsync()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] buffer = new byte[4096];

                // Starts at 1 to enter the loop; it ends on a 0-byte read or a TimeoutException.
                int count = 1;
                while (count > 0)
                {
                    try
                    {
                        count = await BaseStream.ReadAsync(buffer, 0, buffer.Length);
                    }
                    catch (TimeoutException)
                    {
                        count = 0;
                    }
                    await ms.WriteAsync(buffer, 0, count);
                }
                return ms.ToArray();
            }
        }
        #endregion       
    }
}
