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

        [Fact]
        public void SecureValuesKeepTheirNumbersThroughArithmeticAndSpark()
        {
            var settings = new SpawnEntitySettings
            {
                EntityName = "creep",
                Count = 3,
                AdditionalModifiers = new[] { new ModifierSettings { Value = (SecureFloat)1.5f } }
            };
            settings.Count += 4;
            settings.Swarm = settings.Count * 2 - 1;
            settings.AdditionalModifiers[0].Value *= 2f;

            var copy = Spark.Deserialize<SpawnEntitySettings>(Spark.Serialize(settings, true));

            Assert.Equal(7, (int)copy.Count);
            Assert.Equal(13, (int)copy.Swarm);
            Assert.True(copy.Count < copy.Swarm);
            Assert.Equal(3f, (float)copy.AdditionalModifiers[0].Value);
        }
    }
}
