/*
 * Extends BinaryWriter with a selectable byte order, writers for ushort arrays of one to three
 * dimensions and for int sequences, and raw string output. Every constructor sets Endian to the
 * machine's order. The integer overrides write through the base class when IsDefaultConversion
 * holds and otherwise reverse the BitConverter bytes and write them as a byte array. The array
 * writers call the overridden scalar Write for each element, so they follow Endian too.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using System.Threading.Tasks;

namespace StreamExtensions
{
    public class ExtendedBinaryWriter : BinaryWriter
    {
        #region Members
        private Encoding _encoding;
        #endregion

        #region Properties
        protected Encoding WriterEncoding
        {
            // Null when no encoding was passed in; WriteString and WriteStringAsync then encode
            // with Encoding.Default.
            get { return _encoding == null ? Encoding.Default : _encoding; }
            private set { _encoding = value; }
        }       
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Uses the base class's parameterless constructor, so no output stream is supplied here.
        /// </summary>
        public ExtendedBinaryWriter()
        {
            ToDefaultEndian();
        }

        public ExtendedBinaryWriter(Stream output)
            : base(output)
        {
            ToDefaultEndian();
        }

        public ExtendedBinaryWriter(Stream output, Encoding encoding)
            : base(output, encoding)
        {
            WriterEncoding = encoding;
            ToDefaultEndian();
        }

        public ExtendedBinaryWriter(Stream output, Encoding encoding, bool leaveOpen)
            : base(output, encoding, leaveOpen)
        {
            WriterEncoding = encoding;
            ToDefaultEndian();
        }
        #endregion        

        #region Endian conversion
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
        public virtual void WriteString(string str)
        {
            // Writes only the encoded bytes, with no length prefix unlike
            // BinaryWriter.Write(string), so a reader must know the byte count, as ReadString(int)
            // does.
            byte[] byteArray = WriterEncoding.GetBytes(str);
            Write(byteArray);
        }
        
        public virtual void Write(ushort[] values)
        {
            foreach (ushort value in values)
            {
                Write(value);
            }
        }

        public virtual void Write(ushort[,] values)
        {
            // Row-major order, last index fastest, matching how ExtendedBinaryReader.ReadUshorts
            // fills its 2-D result.
            for (int i = 0; i < values.GetLength(0); i++)
            {
                for (int j = 0; j < values.GetLength(1); j++)
                {
                    Write(values[i, j]);
                }
            }
        }

        public virtual void Write(ushort[, ,] values)
        {
            for (int i = 0; i < values.GetLength(0); i++)
            {
                for (int j = 0; j < values.GetLength(1); j++)
                {
                    for (int k = 0; k < values.GetLength(2); k++)
                    {
                        Write(values[i, j, k]);
                    }
                }
            }
        }

        public virtual void Write(IEnumerable<int> values)
        {
            foreach (int value in values)
            {
                // Resolves to the overridden Write(Int32), so each value follows Endian.
                Write(value);
            }
        }
        #endregion

        #region Endeian conversion members
        public override void Write(Int16 value)
        {
            if (IsDefaultConversion())
            {
                base.Write(value);
                return;
            }            

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public override void Write(Int32 value)
        {
            if (IsDefaultConversion())
            {
                base.Write(value);
                return;
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public override void Write(Int64 value)
        {
            if (IsDefaultConversion()) 
            {
                base.Write(value);
                return; 
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public override void Write(UInt16 value)
        {
            if (IsDefaultConversion()) 
            {
                base.Write(value);
                return; 
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }       

        public override void Write(UInt32 value)
        {
            if (IsDefaultConversion()) 
            { 
                base.Write(value);
                return; 
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        public override void Write(UInt64 value)
        {
            if (IsDefaultConversion()) 
            { 
                base.Write(value);
                return; 
            }

            WriteReversedBuffer(BitConverter.GetBytes(value));
        }

        private bool IsDefaultConversion()
        {
            // True only when both machine and Endian are little-endian, the case where the base
            // class's little-endian output already matches.
            return BitConverter.IsLittleEndian &&
                Endian == Endian.LittleEndian;
        }

        private void WriteReversedBuffer(byte[] buffer)
        {
            // BitConverter.GetBytes gives machine order; reversing gives the opposite order, and
            // the byte-array overload then writes the bytes unchanged.
            Array.Reverse(buffer);
            Write(buffer);
        }
        #endregion

        #region Asynchronous members
        
        public virtual async Task WriteStringAsync(string str)
        {
            byte[] byteArray = WriterEncoding.GetBytes(str);
            // Goes to BaseStream directly rather than through the writer's Write methods.
            await BaseStream.WriteAsync(byteArray, 0, byteArray.Length);
        }
        #endregion
    }
}
