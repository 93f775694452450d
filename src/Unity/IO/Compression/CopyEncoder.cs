using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Writes DEFLATE stored blocks: a 3-bit header, byte alignment, LEN and NLEN, then raw bytes.
    /// </summary>
    internal class CopyEncoder
    {
        //
        // This constant defines number of bytes / bits in the block footer.
        // We always reserve 5 bytes (i.e. 10-bit len + 10-bit nlen + 3 bits header + 5 bits padding)
        // when calculating how much bytes can fit into output buffer.
        //
        private const Int32 PaddingSize = 5;

        // uncompressed block should be no greater then this size minus the padding
        private const Int32 MaxUncompressedBlockSize = (Byte.MaxValue + 1) * 256;

        //
        //  This faster version avoids copying input to the internal buffer completely. It constructs the
        //  final output buffer from scratch and writes the input data straight there.
        //

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            Int32 bytesToCopy = 0;

            // Null input writes an empty stored block with LEN 0.
            if (input != null)  // this basically means flush
            {
                // Fits within the free output minus the reserved footer and buffered bits, then is
                // capped at 65536 − 5 = 65531 so it fits 16-bit LEN.
                bytesToCopy = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
                if (bytesToCopy > MaxUncompressedBlockSize - PaddingSize)
                {
                    bytesToCopy = MaxUncompressedBlockSize - PaddingSize;
                }
            }

            // final block signature
            if (isFinal)
            {
                // The low bit is BFINAL and the next two are BTYPE 00, meaning stored.
                output.WriteBits(3, 1);
            }
            else
            {
                output.WriteBits(3, 0);
            }

            output.FlushBits(); // flush header, so now we are aligned at the byte boundary

            // Capped at 65531 above, so the cast keeps the full value.
            WriteLenNLen(unchecked((UInt16)bytesToCopy), output);

            if (input != null && bytesToCopy > 0)
            {
                //WriteBytes will call WriteByteAligned which will flush the bit buffer first.
                    output.WriteBytes(input.Buffer, input.StartIndex, bytesToCopy);
                input.ConsumeBytes(bytesToCopy);
            }
        }

        private void WriteLenNLen(UInt16 len, OutputBuffer output)
        {
            output.WriteUInt16(len); // len
            // NLEN is the one's complement of LEN, so LEN 5 gives 0xFFFA, and decoders check the
            // pair.
            UInt16 nlen = (UInt16)~len;
            output.WriteUInt16(nlen); // nlen
        }
    }
}
