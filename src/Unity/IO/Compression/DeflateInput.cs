using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// A window over the bytes still to be written: Count bytes from StartIndex in Buffer.
    /// </summary>
    internal class DeflateInput
    {
        public Byte[] Buffer { get; set; }
        public Int32 StartIndex { get; set; }
        public Int32 Count { get; set; }

        internal void ConsumeBytes(Int32 n)
        {
            StartIndex += n;
            Count -= n;
        }
    }
}
