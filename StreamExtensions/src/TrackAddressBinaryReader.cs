/*
 * Reads like ExtendedBinaryReader while recording, under caller-chosen keys, the offset where each
 * value began. A private counter, starting at 0 on construction or Reset, advances only through
 * the keyed reads and SkipBytes, so offsets are relative to that start and unkeyed inherited reads
 * are not counted. Scalars are stored under the bare key and array elements under paths such as
 * "key[1, 2]", and GetAddress rebuilds the same path to look one up.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using System.Text;

namespace StreamExtensions
{
    public class TrackAddressBinaryReader : ExtendedBinaryReader
    {
        #region Members
        private long _position;
        /// <summary>
        /// Storing the same path again overwrites the earlier offset.
        /// </summary>
        private Dictionary<string, long> _adresses = new Dictionary<string, long>();
        #endregion

        #region Constructors and Destructors
        public TrackAddressBinaryReader(Stream input) 
        : base(input) { }
        
        public TrackAddressBinaryReader(Stream input, Encoding encoding)
            : base(input, encoding) { }
        
        public TrackAddressBinaryReader(Stream input, Encoding encoding, bool leaveOpen) 
        : base(input, encoding, leaveOpen) { }
        #endregion

        #region Methods
        public override void SkipBytes(int count)
        {
            byte[] buffer = ReadBytes(count);
            // Advances by the bytes actually read, which may be fewer than count at end of stream.
            IncPosition(1, buffer.Length);
        }

        public int[] ReadInt32s(int count, string key)
        {
            int[] buffer = base.ReadInt32s(count);
            // The counter advances by element count times element size, taken from the returned
            // array's shape rather than bytes read; e.g. ReadUshorts returning 3 values from 5
            // bytes advances it by 6.
            AddArrayAddresses(buffer, 4, key);
            return buffer;
        }

        public uint[] ReadUInt32s(int count, string key)
        {
            uint[] buffer = base.ReadUInt32s(count);
            AddArrayAddresses(buffer, 4, key);
            return buffer;
        }

        public ushort[] ReadUshorts(int count, string key)
        {
            ushort[] buffer = base.ReadUshorts(count);
            AddArrayAddresses(buffer, 2, key);
            return buffer;
        }

        public ushort[,] ReadUshorts(int rowCount, int columnCount, string key)
        {
            ushort[,] buffer = base.ReadUshorts(rowCount, columnCount);
            AddArrayAddresses(buffer, 2, key);
            return buffer;
        }

        public ushort[,,] ReadUshorts(int surfaceCount, int rowCount, int columnCount, string key)
        {
            ushort[,,] buffer = base.ReadUshorts(surfaceCount, rowCount, columnCount);
            AddArrayAddresses(buffer, 2, key);           
            return buffer;
        }

        public byte[] ReadBytes(int count, string key)
        {
            byte[] buffer = base.ReadBytes(count);
            AddArrayAddresses(buffer, 1, key);
            return buffer;
        }
        
        public byte[,] ReadBytes(int rowCount, int columnCount, string key)
        {
            byte[,] buffer = base.ReadBytes(rowCount, columnCount);
            AddArrayAddresses(buffer, 1, key);
            return buffer;
        }

        public string ReadString(int count, string key)
        {
            byte[] buffer = base.ReadBytes(count);
            AddArrayAddresses(buffer, 1, key);
            return ReaderEncoding.GetString(buffer);
        }

        public byte[] ReadToEnd(string key)
        {
            // Every byte gets its own entry, key[0] to key[n-1].
            byte[] buffer = base.ReadToEnd();
            AddArrayAddresses(buffer, 1, key);
            return buffer;
        }

        public byte ReadByte(string key)
        {
            byte buffer = base.ReadByte();
            AddAddress(1, key);
            return buffer;
        }

        public Int16 ReadInt16(string key)
        {
            Int16 buffer = base.ReadInt16();
            AddAddress(2, key);
            return buffer;
        }

        public Int32 ReadInt32(string key)
        {
            Int32 buffer = base.ReadInt32();
            AddAddress(4, key);
            return buffer;
        }

        public Int64 ReadInt64(string key)
        {
            Int64 buffer = base.ReadInt64();
            AddAddress(8, key);
            return buffer;
        }

        public UInt16 ReadUInt16(string key)
        {
            UInt16 buffer = base.ReadUInt16();
            AddAddress(2, key);
            return buffer;
        }

        public UInt32 ReadUInt32(string key)
        {
            UInt32 buffer = base.ReadUInt32();
            AddAddress(4, key);
            return buffer;
        }

        public UInt64 ReadUInt64(string key)
        {
            UInt64 buffer = base.ReadUInt64();
            AddAddress(8, key);
            return buffer;
        }

        public void Reset()
        {
            _adresses.Clear();
            _position = 0;
        }

        /// <summary>
        /// Indexes must match how the entry was stored: a 1-D array element needs one index, so
        /// GetAddress(key) alone finds only scalar entries; a missing path throws
        /// KeyNotFoundException.
        /// </summary>
        public long GetAddress(string key, params int[] indexes)
        {
            return _adresses[CreatePath(key, indexes)];
        }

        private void AddArrayAddresses(Array array, int elementSize, string key)
        {
            // Empty arrays add no entries and leave the counter unchanged.
            if (array.Length == 0)
                return;

            int rank = array.Rank;
            int[] sizes = Enumerable.Range(0, rank).Select(n => array.GetLength(n)).ToArray();

            int[] index = new int[rank];
            int lastDim = rank - 1;
            // The do-while records the all-zero index before IncIndex first advances it.
            do
            {
                AddAddress(elementSize, key, index);
            }
            while (IncIndex(index, sizes, lastDim));
        }

        /// <summary>
        /// Advances the index like an odometer, last dimension fastest, and returns false once the
        /// first dimension overflows. E.g. sizes {2, 3}: [0, 2] becomes [1, 0]; at [1, 2] the last
        /// resets to 0, the first rises to 2, and iteration stops.
        /// </summary>
        private bool IncIndex(int[] index, int[] sizes, int lastIndex)
        {
            for (; lastIndex > 0 && index[lastIndex] == sizes[lastIndex] - 1; lastIndex--)
            {
                index[lastIndex] = 0;
            }

            index[lastIndex]++;
            return index[0] < sizes[0];
        }

        protected void AddAddress(int size, string key, params int[] indexes)
        {
            // The entry takes the offset before this value, then the counter moves past it.
            _adresses[CreatePath(key, indexes)] = _position;
            IncPosition(size);
        }

        protected string CreatePath(string key, params int[] indexes)
        {
            string path = key;
            // Yields e.g. "grid[1, 2]"; with no indexes the bare key is used.
            if (indexes != null && indexes.Length > 0)
                path += "[" + String.Join(", ", indexes) + "]";

            return path;
        }

        protected void IncPosition(int size, params int[] counts)
        {
            // Advances by size times the product of counts, e.g. IncPosition(1, 10) adds 10; with
            // no counts it adds size.
            int length = 1;
            if (counts != null)
            {
                foreach (int count in counts)
                {
                    length *= count;
                }
            }

            _position += size * length;
        }
        #endregion
    }
}
