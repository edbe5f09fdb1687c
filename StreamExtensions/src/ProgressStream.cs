/*
 * Wraps a seekable stream and, after each read, reports the position as a whole percentage of the
 * length, but only when that percentage changes.
 */
using System;
using System.IO;

namespace StreamExtensions
{
    public class ProgressStream : StreamDecorator
    {
        #region Members
        private readonly IProgress<int> _progress;
        private int _lastProgress = -1;
        #endregion

        #region Constructors and Destructors
        public ProgressStream(Stream stream, IProgress<int> progress)
            :base(stream)
        {
            // Length and Position are needed for the percentage, hence the seek requirement.
            if (!BaseStream.CanSeek)
                throw new ArgumentException("Stream must accept seek!", "stream");
       
            _progress = progress;
        }
        #endregion

        #region Methods
        public override int Read(byte[] buffer, int offset, int count)
        {
            int bytesRead = base.Read(buffer, offset, count);
            long length = Length;
            // E.g. position 500 of length 2000 gives 25; an empty stream reports 100. Starting
            // _lastProgress at -1 makes the first read always report.
            long progress = length > 0 ? (Position * 100) / length : 100;

            if (progress != _lastProgress)
            {
                _lastProgress = (int)progress;
                _progress.Report(_lastProgress);
            }
            return bytesRead;
        }
        #endregion
    }
}
