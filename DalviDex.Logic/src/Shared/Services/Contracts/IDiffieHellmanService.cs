namespace DalviDex.Shared.Services.Contracts
{
    /// <summary>
    /// Acuerdo de llaves Diffie-Hellman (llaves de 32 bytes)
    /// </summary>
    public interface IDiffieHellmanService
    {
        byte[] GetPublicKey(byte[] privateKey);

        byte[] GetSharedSecret(byte[] privateKey, byte[] otherPublicKey);
    }
}
