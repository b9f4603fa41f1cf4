// Stand-in for PCLCrypto (NuGet package not served here): only the members CryptographyService
// calls, on System.Security.Cryptography. Random bytes, PBKDF2 (Rfc2898, HMAC-SHA1) and AES in
// CBC mode with PKCS7 padding, where a null IV means sixteen zero bytes, as in PCLCrypto.
using System.Security.Cryptography;

namespace PCLCrypto
{
    public enum SymmetricAlgorithm
    {
        /// <summary>
        /// PCLCrypto's SymmetricAlgorithm has many more members; this stub has only AES in CBC mode
        /// with PKCS7 padding.
        /// </summary>
        AesCbcPkcs7
    }

    public interface ICryptographicBuffer
    {
        /// <summary>
        /// ICryptographicBuffer here has only GenerateRandom, a small part of the members
        /// PCLCrypto's interface offers.
        /// </summary>
        byte[] GenerateRandom(int length);
    }

    public interface IDeriveBytes
    {
        byte[] GetBytes(string password, byte[] salt, int iterations, int countBytes);
    }

    public interface ISymmetricKeyAlgorithmProviderFactory
    {
        ISymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm);
    }

    public interface ISymmetricKeyAlgorithmProvider
    {
        ICryptographicKey CreateSymmetricKey(byte[] keyMaterial);
    }

    public interface ICryptographicKey
    {
    }

    public interface ICryptographicEngine
    {
        byte[] Encrypt(ICryptographicKey key, byte[] data, byte[] iv = null);

        byte[] Decrypt(ICryptographicKey key, byte[] data, byte[] iv = null);
    }

    public static class WinRTCrypto
    {
        public static ICryptographicBuffer CryptographicBuffer { get; } = new RandomBuffer();

        public static ISymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider { get; } = new AesProviderFactory();

        public static ICryptographicEngine CryptographicEngine { get; } = new AesEngine();
    }

    public static class NetFxCrypto
    {
        public static IDeriveBytes DeriveBytes { get; } = new Pbkdf2DeriveBytes();
    }

    internal class RandomBuffer : ICryptographicBuffer
    {
        public byte[] GenerateRandom(int length)
        {
            var buffer = new byte[length];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(buffer);
            }
            return buffer;
        }
    }

    internal class Pbkdf2DeriveBytes : IDeriveBytes
    {
        // Rfc2898DeriveBytes(string, ...) takes the password as UTF-8 and uses HMAC-SHA1.
        public byte[] GetBytes(string password, byte[] salt, int iterations, int countBytes)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, iterations))
            {
                return pbkdf2.GetBytes(countBytes);
            }
        }
    }

    internal class AesProviderFactory : ISymmetricKeyAlgorithmProviderFactory, ISymmetricKeyAlgorithmProvider
    {
        public ISymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm)
        {
            // The algorithm argument is ignored and this same object always comes back, whereas
            // PCLCrypto opens a provider for the algorithm asked for.
            return this;
        }

        // The key size follows the key material: 16, 24 or 32 bytes.
        public ICryptographicKey CreateSymmetricKey(byte[] keyMaterial)
        {
            return new AesKey { KeyMaterial = (byte[])keyMaterial.Clone() };
        }
    }

    internal class AesKey : ICryptographicKey
    {
        public byte[] KeyMaterial { get; set; }
    }

    internal class AesEngine : ICryptographicEngine
    {
        public byte[] Encrypt(ICryptographicKey key, byte[] data, byte[] iv = null)
        {
            using (var aes = CreateAes(key, iv))
            using (var encryptor = aes.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public byte[] Decrypt(ICryptographicKey key, byte[] data, byte[] iv = null)
        {
            using (var aes = CreateAes(key, iv))
            using (var decryptor = aes.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static Aes CreateAes(ICryptographicKey key, byte[] iv)
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = ((AesKey)key).KeyMaterial;
            aes.IV = iv ?? new byte[16];
            return aes;
        }
    }
}
