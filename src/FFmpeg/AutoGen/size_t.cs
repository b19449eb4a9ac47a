/*
 * Mirrors a native size_t as a struct wrapping one 32-bit unsigned value.
 */
namespace FFmpeg.AutoGen
{
    public struct size_t
    {
        public uint value;
    }
}
