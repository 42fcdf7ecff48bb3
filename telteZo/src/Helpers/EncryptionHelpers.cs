using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace telteZo.Helpers
{
    /// <summary>
    /// Symmetric encryption (AES, 128-bit blocks) for stored passwords and activation data. The
    /// result is Base64 text: a random IV followed by the cipher text.
    /// </summary>
    public static class EncryptionHelpers
    {
        /// <summary>
        /// Pass phrase used when the caller gives no key.
        /// </summary>
        private const string DEFAULT_KEY = "telteZo.Helpers.EncryptionHelpers";
        private static readonly byte[] salt = Encoding.UTF8.GetBytes("telteZo.Salt");

        public static string Encrypt(string text, string key = null)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }

            using (var aes = CreateAes(key))
            {
                aes.GenerateIV();
                using (var stream = new MemoryStream())
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(text);
                        crypto.Write(bytes, 0, bytes.Length);
                    }

                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }

        /// <summary>
        /// Throws when the text is not Base64 or was not encrypted with the same key.
        /// </summary>
        public static string Decrypt(string text, string key = null)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }

            // FromBase64String skips white space, so spliced (multi-line) text decrypts as well.
            var data = Convert.FromBase64String(text);
            using (var aes = CreateAes(key))
            {
                var iv = new byte[aes.BlockSize / 8];
                if (data.Length <= iv.Length)
                {
                    throw new CryptographicException("Data too short");
                }

                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            aes.BlockSize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (var derive = new Rfc2898DeriveBytes(key ?? DEFAULT_KEY, salt, 10000))
            {
                aes.Key = derive.GetBytes(32);
            }

            return aes;
        }
    }
}
