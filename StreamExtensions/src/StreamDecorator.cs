/*
 * An abstract Stream that hands the capability checks, length and position, and the read, write,
 * seek, flush and set-length calls straight to the stream given to its constructor, so a subclass
 * overrides only the members whose behaviour it changes.
 */
using System.IO;

namespace StreamExtensions
{
    public abstract class StreamDecorator : Stream
    {
        #region Constructors and Destructors
        protected StreamDecorator(Stream stream)
        {
            BaseStream = stream;
        }
        #endregion

        #region Properties
        public Stream BaseStream { get; private set; }

        public override bool CanRead
        {
            get { return BaseStream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return BaseStream.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return BaseStream.CanWrite; }
        }

        public override long Length
        {
            get { return BaseStream.Length; }
        }

        public override long Position
        {
            get { return BaseStream.Position; }
            set { BaseStream.Position = value; }
        }
        #endregion

        #region Methods
        public override void Flush()
        {
            BaseStream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return BaseStream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return BaseStream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            BaseStream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            BaseStream.Write(buffer, offset, count);
        }

        /// <summary>
        /// The wrapped stream is disposed together with the decorator, so it cannot be used
        /// afterwards. When disposing is false, as on a finalizer's path, it is left alone, because
        /// it may already have been finalized itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                BaseStream.Dispose();

            base.Dispose(disposing);
        }
        #endregion
    }
}
