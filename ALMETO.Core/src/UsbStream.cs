/*
 * Turns a pair of USB endpoints into a Stream, so stream-based code can talk to a USB device. Read
 * takes bytes from the reader endpoint and Write sends them to the writer endpoint, each with a
 * one-second limit. The stream only moves forward, so Length, Position, Seek and SetLength throw
 * NotSupportedException.
 */
using System;
using System.IO;
using LibUsbDotNet;
using LibUsbDotNet.Main;

namespace LibUsbDotNetExtensions
{
    /// <summary>
    /// Representa um <see cref="Stream"/> que lê e escreve nos endpoints de um dispositivo USB.
    /// </summary>
    public class UsbStream : Stream
    {
        /// <summary>
        /// Milliseconds allowed for each endpoint transfer in Read and Write.
        /// </summary>
        private const int Timeout = 1000;

        private readonly UsbEndpointReader _reader;
        private readonly UsbEndpointWriter _writer;

        public UsbStream(UsbEndpointReader reader, UsbEndpointWriter writer)
        {
            _reader = reader;
            _writer = writer;
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Write passes bytes straight to the endpoint and keeps none here, so there is nothing to
        /// flush.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// Lê o que o dispositivo enviou, esperando até que envie algo.
        /// </summary>
        /// <exception cref="TimeoutException">O dispositivo não enviou nada a tempo.</exception>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int transferLength;
            // Any result other than ErrorCode.None is reported as a TimeoutException, not only an
            // expired wait.
            if (_reader.Read(buffer, offset, count, Timeout, out transferLength) != ErrorCode.None)
                throw new TimeoutException();

            // The count may be smaller than requested, so a caller that needs an exact amount must
            // keep reading.
            return transferLength;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            int transferLength;
            _writer.Write(buffer, offset, count, Timeout, out transferLength);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
    }
}
