// Stand-in for the Mundo Melrania backend API: its side of the key exchange (SaveKey) and the
// decryption of the passwords and passcodes the app encrypts with the agreed key.
// The app (ApiService.SaveKey, CryptographyService) sends its X25519 public key as hyphenated hex
// ("0A-FF-..."), takes ours back in the same form, and uses the raw 32-byte X25519 shared secret as
// an AES-256-CBC-PKCS7 key with an all-zero IV, Base64 output.
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using System.Security.Cryptography;
using System.Text;

namespace DalviDex.Stubs.ApiServer
{
    public static class Crypto
    {
        static readonly SecureRandom random = new SecureRandom();

        /// <summary>Makes a fresh server key pair and agrees the shared secret with the client's public key.</summary>
        public static (byte[] serverPublic, byte[] sharedSecret) Agree(byte[] clientPublic)
        {
            var serverPrivate = new X25519PrivateKeyParameters(random);
            var shared = new byte[X25519PrivateKeyParameters.SecretSize];
            serverPrivate.GenerateSecret(new X25519PublicKeyParameters(clientPublic, 0), shared, 0);
            return (serverPrivate.GeneratePublicKey().GetEncoded(), shared);
        }

        /// <summary>Same form as BitConverter.ToString: "0A-FF-...".</summary>
        public static string ToHex(byte[] bytes) => BitConverter.ToString(bytes);

        /// <summary>Reads the hyphenated hex the app sends (as CryptographyService.GetBytes does).</summary>
        public static byte[] FromHex(string value)
        {
            int count = (value.Length + 1) / 3;
            var bytes = new byte[count];
            for (int i = 0; i < count; i++)
                bytes[i] = Convert.ToByte(value.Substring(3 * i, 2), 16);
            return bytes;
        }

        /// <summary>AES-CBC-PKCS7 with a zero IV, as CryptographyService.Encrypt does with a null IV.</summary>
        public static string Decrypt(string base64, byte[] key)
        {
            using var aes = Aes.Create();
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(base64), new byte[16], PaddingMode.PKCS7));
        }

        /// <summary>Opaque token text.</summary>
        public static string NewToken() =>
            Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        public static string NewCode(string prefix, int length)
        {
            const string alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            var chars = new char[length];
            for (int i = 0; i < length; i++)
                chars[i] = alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)];
            return prefix + new string(chars);
        }
    }
}
