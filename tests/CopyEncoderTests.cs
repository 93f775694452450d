/*
 * Checks that CopyEncoder writes uncompressed deflate blocks that the framework's DeflateStream
 * inflates back to their input. Each test points an OutputBuffer at a byte array and calls
 * GetBlock with a DeflateInput and a final-block flag. It then inflates just the bytes the buffer
 * reports written and compares them with the input. The cases are one final block, a non-final
 * block followed by a final one in the same buffer, a null input, and input larger than each
 * output buffer.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Unity.IO.Compression;
using Xunit;

public class CopyEncoderTests
{
    /// <summary>
    /// Reads only the first count bytes, the ones the encoder wrote, so the zeroed rest of the
    /// buffer is never taken for deflate data.
    /// </summary>
    static byte[] Inflate(byte[] data, int count)
    {
        using (DeflateStream inflater = new DeflateStream(new MemoryStream(data, 0, count), CompressionMode.Decompress))
        using (MemoryStream result = new MemoryStream())
        {
            inflater.CopyTo(result);
            return result.ToArray();
        }
    }

    static DeflateInput Input(byte[] bytes) { return new DeflateInput { Buffer = bytes, StartIndex = 0, Count = bytes.Length }; }

    [Fact]
    public void StoredBlockInflatesToItsInput()
    {
        byte[] text = Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray();
        byte[] buffer = new byte[1024];
        OutputBuffer output = new OutputBuffer();
        output.UpdateBuffer(buffer);
        DeflateInput input = Input(text);

        new CopyEncoder().GetBlock(input, output, true);

        Assert.Equal(0, input.Count);
        Assert.Equal(text, Inflate(buffer, output.BytesWritten));
    }

    [Fact]
    public void NonFinalThenFinalBlockInflatesToBoth()
    {
        byte[] first = { 1, 2, 3, 4, 5 }, second = { 9, 8, 7 };
        byte[] buffer = new byte[64];
        OutputBuffer output = new OutputBuffer();
        output.UpdateBuffer(buffer);
        CopyEncoder encoder = new CopyEncoder();

        encoder.GetBlock(Input(first), output, false);
        encoder.GetBlock(Input(second), output, true);

        Assert.Equal(first.Concat(second).ToArray(), Inflate(buffer, output.BytesWritten));
    }

    [Fact]
    public void NullInputWritesAnEmptyBlock()
    {
        byte[] buffer = new byte[16];
        OutputBuffer output = new OutputBuffer();
        output.UpdateBuffer(buffer);

        new CopyEncoder().GetBlock(null, output, true);

        // A null input still gives a complete final block with no data, which inflates to nothing.
        Assert.Equal(new byte[] { 1, 0, 0, 0xFF, 0xFF }, buffer.Take(output.BytesWritten).ToArray());
        Assert.Empty(Inflate(buffer, output.BytesWritten));
    }

    [Fact]
    public void InputLargerThanTheOutputIsWrittenInPartsThatFit()
    {
        byte[] text = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
        DeflateInput input = Input(text);
        MemoryStream stream = new MemoryStream();
        CopyEncoder encoder = new CopyEncoder();
        int blocks = 0;
        while (input.Count > 0)
        {
            byte[] buffer = new byte[20];
            OutputBuffer output = new OutputBuffer();
            output.UpdateBuffer(buffer);
            // Each fresh 20-byte buffer takes 15 bytes, so 100 bytes go as six blocks of 15 and
            // then one of 10; only that last call sees Count at or under 15, so only its block is
            // marked final.
            encoder.GetBlock(input, output, input.Count <= 15);
            stream.Write(buffer, 0, output.BytesWritten);
            blocks++;
        }

        // 15 bytes a block: the 20-byte buffer less the 5 reserved for the header, LEN and NLEN.
        Assert.Equal(7, blocks);
        Assert.Equal(text, Inflate(stream.ToArray(), (int)stream.Length));
    }
}
