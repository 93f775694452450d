using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Writes bits and bytes into a byte array as DEFLATE packs them: bits least significant first.
    /// </summary>
    internal class OutputBuffer
    {
        private Byte[] byteBuffer;
        private Int32 pos;
        private UInt32 bitBuf;
        private Int32 bitCount;

        internal void UpdateBuffer(Byte[] output)
        {
            byteBuffer = output;
            pos = 0;
        }

        internal Int32 BytesWritten { get { return pos; } }

        internal Int32 FreeBytes { get { return byteBuffer.Length - pos; } }

        // Bits written but not yet stored as a whole byte.
        internal Int32 BitsInBuffer { get { return bitCount; } }

        internal void WriteBits(Int32 n, UInt32 bits)
        {
            bitBuf |= (bits & ((1u << n) - 1)) << bitCount;
            bitCount += n;
            while (bitCount >= 8)
            {
                byteBuffer[pos++] = (Byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        // Pads the last partial byte with zero bits.
        internal void FlushBits()
        {
            if (bitCount > 0)
            {
                byteBuffer[pos++] = (Byte)bitBuf;
            }
            bitBuf = 0;
            bitCount = 0;
        }

        internal void WriteUInt16(UInt16 value)
        {
            WriteBits(16, value);
        }

        internal void WriteBytes(Byte[] bytes, Int32 offset, Int32 count)
        {
            FlushBits();
            Array.Copy(bytes, offset, byteBuffer, pos, count);
            pos += count;
        }
    }
}
