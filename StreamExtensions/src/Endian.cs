/*
 * Byte order the extended binary reader and writer apply to integers.
 */
namespace StreamExtensions
{
    public enum Endian
    {
        LittleEndian,
        BigEndian
    }
}
