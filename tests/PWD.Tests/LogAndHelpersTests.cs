using System.Text;
using NivalCrypt;
using Xunit;

namespace PWD.Tests
{
    public class LogAndHelpersTests
    {
        [Fact]
        public void EncryptionRoundTripsAndAlteredDataFailsTheHash()
        {
            byte[] key = Encoding.UTF8.GetBytes("0123456789abcdef");
            byte[] data = Encoding.UTF8.GetBytes("local profile bytes, more than one block long");
            byte[] hash = Encryption.ComputeMD5(data);

            byte[] stored = Encryption.Encrypt(data, key, Encryption.Mode.New);
            Assert.Equal(data, Encryption.Decrypt(stored, key, Encryption.Mode.New));

            stored[0] ^= 1;
            byte[] altered = Encryption.Decrypt(stored, key, Encryption.Mode.New);
            Assert.False(Encryption.CompareBytes(hash, Encryption.ComputeMD5(altered)));
        }
    }
}
