/*
 * Encrypts and decrypts byte arrays with AES using PKCS7 padding, and also offers an MD5 hash and
 * a byte-array comparison. The mode selects the cipher layout: New uses CBC with a fresh random IV
 * written in front of the ciphertext, and Old uses ECB with no IV. Decrypt must get the same key
 * and mode that Encrypt used, because it reads the layout that Encrypt wrote.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace NivalCrypt
{
    public static class Encryption
    {
        public enum Mode
        {
            Old,
            New
        }

        private const int BlockSize = 16;

        /// <summary>
        /// A 20-byte input pads to 32 bytes, so the output is 48 bytes in New mode (16 IV plus 32)
        /// and 32 bytes in Old mode.
        /// </summary>
        public static byte[] Encrypt(byte[] data, byte[] key, Mode mode)
        {
            using (Aes aes = CreateAes(key, mode))
            {
                if (mode == Mode.New)
                {
                    aes.GenerateIV();
                }

                using (MemoryStream stream = new MemoryStream())
                {
                    if (mode == Mode.New)
                    {
                        stream.Write(aes.IV, 0, BlockSize);
                    }

                    // Disposing the CryptoStream writes the final padded block into the stream, so
                    // ToArray must come after this block ends.
                    using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        crypto.Write(data, 0, data.Length);
                    }

                    return stream.ToArray();
                }
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key, Mode mode)
        {
            using (Aes aes = CreateAes(key, mode))
            {
                int offset = 0;
                if (mode == Mode.New)
                {
                    // The first 16 bytes are read back as the IV, and decryption starts after
                    // them.
                    byte[] iv = new byte[BlockSize];
                    Array.Copy(data, iv, BlockSize);
                    aes.IV = iv;
                    offset = BlockSize;
                }

                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(data, offset, data.Length - offset);
                }
            }
        }

        public static byte[] ComputeMD5(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(data);
            }
        }

        /// <summary>
        /// Returns false when either array is null or the lengths differ, and stops at the first
        /// differing byte; two empty arrays compare equal.
        /// </summary>
        public static bool CompareBytes(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length)
            {
                return false;
            }

            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// New selects CBC and Old selects ECB; the key must have a length AES accepts (16, 24 or
        /// 32 bytes), or assigning it throws.
        /// </summary>
        private static Aes CreateAes(byte[] key, Mode mode)
        {
            Aes aes = Aes.Create();
            aes.Key = key;
            aes.Mode = mode == Mode.New ? CipherMode.CBC : CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
