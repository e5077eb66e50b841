using System.IO;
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
}
