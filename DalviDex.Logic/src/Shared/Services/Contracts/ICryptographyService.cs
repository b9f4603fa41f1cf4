/*
 * Declares salt creation, key derivation from a password and a salt, and encryption or decryption
 * with a derived key passed as a string.
 */
namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Servicio de criptografía
    /// </summary>
    public interface ICryptographyService
    {
        string CreateSalt(int lengthInBytes = 16);

        /// <summary>
        /// Callers that pass only password and salt get a 32-byte key from 1000 iterations.
        /// </summary>
        string CreateDerivedKey(string password, byte[] salt, int keyLengthInBytes = 32, int iterations = 1000);

        string Encrypt(string data, string derivedKey);

        string Decrypt(string value, string derivedKey);

        byte[] GetBytes(string value);
    }
}
