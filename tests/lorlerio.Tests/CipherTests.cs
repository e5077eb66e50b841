/*
 * Checks that str_cipher's block and string encryption round-trip, and that block decryption
 * rejects a shifted header, a wrong length and a wrong password.
 */
using System.IO;
using System.Text;
using Xunit;

namespace lorlerio.Tests;

public class CipherTests
{
    static readonly byte[] pwd = Encoding.UTF8.GetBytes("test password");

    [Fact]
    public void block_cipher_round_trip()
    {
        var enc = str_cipher.Block_encrypt("héllo wörld", pwd);
        // The encrypted bytes must not hold a readable piece of the plain text.
        Assert.DoesNotContain("llo", Encoding.UTF8.GetString(enc));
        Assert.Equal("héllo wörld", str_cipher.Block_decrypt(enc, pwd));
        // An empty string must also survive the round trip.
        Assert.Equal("", str_cipher.Block_decrypt(str_cipher.Block_encrypt("", pwd), pwd));
    }

    [Fact]
    public void block_decrypt_checks_the_header()
    {
        var enc = str_cipher.Block_encrypt("some text", pwd);
        // text without the magic is taken as plain text
        Assert.Equal("plain", str_cipher.Block_decrypt(Encoding.UTF8.GetBytes("plain"), pwd));
        // the magic not at the start
        var shifted = new byte[enc.Length+1];
        // Copying at offset 1 leaves a zero first byte, so the magic no longer starts the data.
        // Block_decrypt must throw here instead of returning the bytes as plain text.
        enc.CopyTo(shifted, 1);
        Assert.Throws<InvalidDataException>(() => str_cipher.Block_decrypt(shifted, pwd));
        // a length that does not match the data
        var cut = new byte[enc.Length-1];
        // Drops the last byte, so the stored length no longer matches the data.
        System.Array.Copy(enc, cut, cut.Length);
        Assert.Throws<InvalidDataException>(() => str_cipher.Block_decrypt(cut, pwd));
        // another password fails the checksum
        Assert.Throws<InvalidDataException>(() =>
            str_cipher.Block_decrypt(enc, Encoding.UTF8.GetBytes("other")));
    }

    [Fact]
    public void string_cipher_round_trip()
    {
        var enc = str_cipher.Encrypt("secret text", "pass");
        // Two encryptions of the same text with the same password differ, and decryption must
        // still recover the text.
        Assert.NotEqual(enc, str_cipher.Encrypt("secret text", "pass"));
        Assert.Equal("secret text", str_cipher.Decrypt(enc, "pass"));
    }
}
