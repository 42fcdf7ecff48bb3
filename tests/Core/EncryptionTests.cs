using System;
using System.Security.Cryptography;
using telteZo.Core;
using telteZo.Helpers;
using Xunit;

namespace Tests.Core
{
    [Collection("Core")]
    public class EncryptionTests
    {
        public EncryptionTests(CoreFixture fixture)
        {
            // The fixture is shared by the Core collection, so each test starts from an empty
            // program settings file.
            fixture.WriteProgramXml("");
        }

        [Fact]
        public void EncryptedTextDecryptsToTheOriginal()
        {
            var secret = "pässword;with=special&chars";

            var encrypted = EncryptionHelpers.Encrypt(secret, null);

            Assert.NotEqual(secret, encrypted);
            Assert.Equal(secret, EncryptionHelpers.Decrypt(encrypted, null));
            // Decryption must also accept the text after FileHelpers.SpliceText has reshaped it,
            // and a null key must act like the omitted one.
            Assert.Equal(secret, EncryptionHelpers.Decrypt(FileHelpers.SpliceText(encrypted, 10)));
        }

        [Fact]
        public void SameTextEncryptsDifferentlyEachTime()
        {
            // Two encryptions of the same text must differ, so encrypted values can never be
            // compared to find equal secrets.
            Assert.NotEqual(EncryptionHelpers.Encrypt("same"), EncryptionHelpers.Encrypt("same"));
        }

        [Fact]
        public void WrongKeyOrDamagedTextFails()
        {
            var encrypted = EncryptionHelpers.Encrypt("secret", "key one");

            // A wrong key may throw or may return other text. Either is accepted as long as the
            // secret does not come back.
            string decrypted = null;
            try
            {
                decrypted = EncryptionHelpers.Decrypt(encrypted, "key two");
            }
            catch (CryptographicException)
            {
            }

            Assert.NotEqual("secret", decrypted);
            Assert.Throws<FormatException>(() => EncryptionHelpers.Decrypt("not base64!"));
        }

        [Fact]
        public void EncryptedSettingIsStoredEncryptedAndReadBack()
        {
            Settings.WriteEncrypted("testPassword", "hunter2");

            Assert.NotEqual("hunter2", Settings.Read("testPassword", ""));
            Assert.Equal("hunter2", Settings.ReadEncrypted("testPassword", ""));
            // A stored value that cannot be decrypted falls back to the given default.
            Settings.Write("testPassword", "garbage");
            Assert.Equal("default", Settings.ReadEncrypted("testPassword", "default"));
        }
    }
}
