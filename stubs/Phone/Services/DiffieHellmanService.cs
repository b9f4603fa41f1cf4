// The device's IDiffieHellmanService (the app's platform service, missing from the project):
// X25519 key agreement on BouncyCastle; private, public and shared keys are 32 bytes.
using DalviDex.Shared.Services.Contracts;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Parameters;
using Xamarin.Forms;

[assembly: Dependency(typeof(DalviDex.Phone.Services.DiffieHellmanService))]
namespace DalviDex.Phone.Services
{
    public class DiffieHellmanService : IDiffieHellmanService
    {
        public byte[] GetPublicKey(byte[] privateKey)
        {
            return new X25519PrivateKeyParameters(privateKey, 0).GeneratePublicKey().GetEncoded();
        }

        public byte[] GetSharedSecret(byte[] privateKey, byte[] otherPublicKey)
        {
            var agreement = new X25519Agreement();
            agreement.Init(new X25519PrivateKeyParameters(privateKey, 0));
            var secret = new byte[agreement.AgreementSize];
            agreement.CalculateAgreement(new X25519PublicKeyParameters(otherPublicKey, 0), secret, 0);
            return secret;
        }
    }
}
