/*
 * Checks the Cryptography overloads. Text must round-trip with the built-in key and with a
 * password, and bytes with a password or an explicit key and IV. Encrypting a file must fully
 * replace an existing larger output, empty or null text must pass through unchanged, and
 * decrypting with the wrong password must throw.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace PrintDll.Tests
{
    public class CryptographyTests
    {
        [Fact]
        public void Text_RoundTripsWithBuiltInKeyAndPassword()
        {
            string withKey = Cryptography.Encrypt("票务 desk");
            // The ciphertext must differ from the input, so a pass-through Encrypt would fail here
            // even though the round trip succeeds.
            Assert.NotEqual("票务 desk", withKey);
            Assert.Equal("票务 desk", Cryptography.Decrypt(withKey));
            Assert.Equal("票务 desk", Cryptography.Decrypt(Cryptography.Encrypt("票务 desk", "pw"), "pw"));
        }

        [Fact]
        public void Bytes_RoundTripWithPasswordAndKeyIV()
        {
            byte[] data = { 1, 2, 3, 4, 5 };
            Assert.Equal(data, Cryptography.Decrypt(Cryptography.Encrypt(data, "pw"), "pw"));
            byte[] key = new byte[32], iv = new byte[16];
            key[0] = 7;
            byte[] cipher = Cryptography.Encrypt(data, key, iv);
            Assert.NotEqual(data, cipher);
            // The same key and IV must be given to both calls, because the byte-array overload
            // takes no password to derive them from.
            Assert.Equal(data, Cryptography.Decrypt(cipher, key, iv));
        }

        [Fact]
        public void EncryptFile_OverLongerExistingFile_DecryptsToExactlyNewContent()
        {
            File.WriteAllText("long.txt", new string('x', 10000));
            File.WriteAllText("short.txt", "short text");
            // The 10000-character file is encrypted into out.bin first, so out.bin already holds a
            // longer ciphertext before the short file is written to it.
            Cryptography.Encrypt("long.txt", "out.bin", "pw");
            Cryptography.Encrypt("short.txt", "out.bin", "pw");
            // If bytes of the earlier, longer ciphertext stayed past the new end of out.bin,
            // decryption would fail or return extra text, so this asserts an exact replacement.
            Assert.Equal("short text", Encoding.UTF8.GetString(Cryptography.Decrypt(File.ReadAllBytes("out.bin"), "pw")));
        }

        [Fact]
        public void EmptyInput_IsReturnedUnchanged()
        {
            Assert.Equal("", Cryptography.Decrypt(""));
            // The cast picks the string overload, since a bare null also fits the byte-array
            // overloads, and null must come back as null.
            Assert.Null(Cryptography.Encrypt((string)null));
            Assert.Equal("", Cryptography.Encrypt(""));
        }

        [Fact]
        public void WrongPassword_Throws()
        {
            string cipher = Cryptography.Encrypt("secret", "right");
            // ThrowsAny also accepts subclasses of CryptographicException, so the test does not
            // depend on which exact subclass is thrown.
            Assert.ThrowsAny<CryptographicException>(() => Cryptography.Decrypt(cipher, "wrong"));
        }
    }
}
