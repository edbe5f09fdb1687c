/*
 * Wraps a stream so bytes travel as uppercase hexadecimal ASCII text, two characters per byte,
 * high nibble first. Write expands the caller's bytes into character pairs before passing them to
 * the base Write, and Read pulls twice as many characters from the base Read and folds each pair
 * back into one byte.
 */
namespace StreamExtensions
{
    public class ASCIIStream : StreamDecorator
    {
        #region Constructor and Destructor
        public ASCIIStream(System.IO.Stream stream)
            : base(stream)
        {
        }
        #endregion

        #region Methods
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Two characters are requested per byte wanted; an odd count read gets one more byte
            // so the last pair can complete.
            int hexCount = count * 2;
            byte[] hexData = new byte[hexCount];

            int bytesRead = base.Read(hexData, 0, hexCount);
            if (bytesRead % 2 == 1)
                bytesRead += base.Read(hexData, bytesRead, 1);

            int j = 0;
            while ( j + 1 < bytesRead)
            {
                buffer[offset++] = ConvertByteBack(hexData[j++], hexData[j++]);
            }
          
            // Returns the number of decoded bytes; a lone unpaired trailing character is dropped.
            return bytesRead / 2 ;                 
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            int hexCount = count * 2;
            byte[] hexData = new byte[hexCount];

            byte b;
            int j = 0;
            while (j < hexCount)
            {
                b = buffer[offset++];
                hexData[j++] = ConvertByteAlto(b);
                hexData[j++] = ConvertByteBaixo(b);
            }
            
            base.Write(hexData, 0, hexCount);
        }

        private byte ConvertByteAlto(byte b)
        {
            return ConvertByteBaixo(b >> 4);
        }

        private byte ConvertByteBaixo(int b)
        {
            int i = b & 0x0f;
            // Values 10 to 15 added to '7' give 'A' to 'F', so 0x3C is written as '3' then 'C'.
            if (i <= 0x09)
                return (byte)('0' + i);

            else
                return (byte)('7' + i);
        }

        private byte ConvertByteBack(byte alto, byte baixo)
        {
            return (byte)(ConvertByteBack(alto) << 4 | ConvertByteBack(baixo));
        }

        private int ConvertByteBack(byte b)
        {
            if (b <= '9')
                return b - '0';

            return b - '7';
        }
        #endregion
    }
}
