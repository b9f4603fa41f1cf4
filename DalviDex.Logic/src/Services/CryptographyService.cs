/*
 * Generates random salts, derives keys from passwords, and encrypts or decrypts UTF-8 text with
 * AES in CBC mode with PKCS7 padding. Salts and derived keys are passed around as dash-separated
 * hex strings produced by BitConverter.ToString. GetBytes turns such a string back into raw bytes,
 * so Encrypt and Decrypt expect their key in that format, as returned by CreateDerivedKey.
 */
using System;
using DalviDex.Shared.Services.Contracts;
using PCLCrypto;
using System.Text;
using CommonServiceLocator;

namespace DalviDex.Logic.Services
{
    public class CryptographyService : ICryptographyService
    {
        private ISettingsService settingsService;

        public CryptographyService()
        {
            settingsService = ServiceLocator.Current.GetInstance<ISettingsService>();
        }

        public string CreateSalt(int lengthInBytes = 16)
        {
            // The result looks like "3F-A0-…", three characters per byte minus one, so a 16-byte
            // salt gives a 47-character string.
            return BitConverter.ToString(WinRTCrypto.CryptographicBuffer.GenerateRandom(lengthInBytes));
        }

        public string CreateDerivedKey(string password, byte[] salt, int keyLengthInBytes = 32, int iterations = 1000)
        {
            // The salt parameter is raw bytes, so a string from CreateSalt must go through
            // GetBytes first; a 32-byte key comes back as a 95-character hex string.
            return BitConverter.ToString(NetFxCrypto.DeriveBytes.GetBytes(password, salt, iterations, keyLengthInBytes));
        }

        public string Encrypt(string data, string derivedKey)
        {
            var key = GetBytes(derivedKey);
            var provider = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            var symmetricKey = provider.CreateSymmetricKey(key);
            var buffer = WinRTCrypto.CryptographicEngine.Encrypt(symmetricKey, Encoding.UTF8.GetBytes(data), null);
            // Base64 makes the ciphertext bytes storable as text; Decrypt reverses this before
            // decrypting.
            return Convert.ToBase64String(buffer);
        }
        public string Decrypt(string value, string derivedKey)
        {
            try
            {
                var key = GetBytes(derivedKey);
                var buffer = Convert.FromBase64String(value);
                var provider = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
                var symmetricKey = provider.CreateSymmetricKey(key);
                byte[] resultBuffer = WinRTCrypto.CryptographicEngine.Decrypt(symmetricKey, buffer, null);
                return Encoding.UTF8.GetString(resultBuffer, 0, resultBuffer.Length);
            }
            catch(Exception)
            {
                // Any failure, such as a wrong key, malformed Base64 or bad padding, yields null
                // instead of an exception, so callers must check for null.
                return null;
            }
        }

        public byte[] GetBytes(string value)
        {
            // Each byte takes two hex digits plus a dash, except the last byte. For example,
            // "0A-1B" has length 5, giving (5+1)/3 = 2 bytes, read at offsets 0 and 3.
            int numberChars = (value.Length+1) / 3;
			var bytes = new byte[numberChars];
			for (int i = 0; i < numberChars; i++)
				bytes[i] = Convert.ToByte(value.Substring(3*i,2), 16);
			return bytes;
        }
    }
}
