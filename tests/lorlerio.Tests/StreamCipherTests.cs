/*
 * Tests str_cipher.Stream_decrypt on records made by Block_encrypt2, both as a reader over a
 * source stream and as a sink fed by Write and then End. Inputs mix plain text with encrypted
 * records and arrive whole, in small pieces, or from a source that returns few bytes per read, so
 * record boundaries fall inside a read.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace lorlerio.Tests;

public class StreamCipherTests
{
    [Fact]
    public void stream_decrypt_reads_what_block_encrypt2_wrote_to_the_end()
    {
        var src = new MemoryStream(str_cipher.Block_encrypt2("a logged record\n", "pass"));
        using var r = new StreamReader(new str_cipher.Stream_decrypt(src, "pass"));
        Assert.Equal("a logged record\n", r.ReadToEnd());
    }

    // a source that returns at most 5 bytes a read
    class FiveBytesARead(byte[] data) : MemoryStream(data)
    {
        public override int Read(byte[] buffer, int offset, int count) =>
            base.Read(buffer, offset, System.Math.Min(count, 5));
    }

    [Fact]
    public void stream_decrypt_reads_plain_text_and_blocks_in_pieces()
    {
        var input = Encoding.UTF8.GetBytes("plain one\n")
            .Concat(str_cipher.Block_encrypt2("abc", "pass"))
            .Concat(Encoding.UTF8.GetBytes("more\n"))
            .Concat(str_cipher.Block_encrypt2("def", "pass")).ToArray();
        foreach (var piece in new[] { input.Length, 1, 13 })
        {
            var d = new str_cipher.Stream_decrypt("pass");
            // Piece sizes 1 and 13 split each record across several writes, while the full length
            // feeds all input in one write.
            for (int i = 0; i < input.Length; i += piece)
                d.Write(input, i, System.Math.Min(piece, input.Length - i));
            d.End();
            Assert.Equal("plain one\nabcmore\ndef", new StreamReader(d).ReadToEnd());
        }
        using var r = new StreamReader(new str_cipher.Stream_decrypt(new FiveBytesARead(input), "pass"));
        Assert.Equal("plain one\nabcmore\ndef", r.ReadToEnd());
        // an empty record gives no output, and the stream goes on past it
        var empty = Encoding.UTF8.GetBytes("before\n").Concat(str_cipher.Block_encrypt2("", "pass"))
            .Concat(Encoding.UTF8.GetBytes("after\n")).ToArray();
        Assert.Equal("before\nafter\n", new StreamReader(new str_cipher.Stream_decrypt(new FiveBytesARead(empty), "pass")).ReadToEnd());
        // The async read path must give the same text as the sync one.
        Assert.Equal("before\nafter\n", new StreamReader(new str_cipher.Stream_decrypt(new FiveBytesARead(empty), "pass")).ReadToEndAsync().Result);
        // a block that does not decrypt passes through as it is, after what came before it
        var bad = str_cipher.Block_encrypt2("ghi", "pass");
        // Flipping the last bit makes the record fail to decrypt, yet the output must still equal
        // the input byte for byte.
        bad[bad.Length - 1] ^= 1;
        var corrupt = Encoding.UTF8.GetBytes("plain\n").Concat(bad).ToArray();
        var output = new MemoryStream();
        // A 3-byte copy buffer makes the decryptor hand back its output in small chunks.
        new str_cipher.Stream_decrypt(new FiveBytesARead(corrupt), "pass").CopyTo(output, 3);
        Assert.Equal(corrupt, output.ToArray());
    }
}
