// Stand-in for Chaos.NaCl's Ed25519: hands on to libsodium through Sodium.Core.
using Sodium;

namespace Chaos.NaCl
{
    public static class Ed25519
    {
        public static byte[] PublicKeyFromSeed(byte[] privateKeySeed) => PublicKeyAuth.GenerateKeyPair(privateKeySeed).PublicKey;
    }
}
