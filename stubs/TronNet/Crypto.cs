// Stand-in for TronNet.Crypto: secp256k1 signing through Nethereum.Signer, and SHA-256.
using System.Security.Cryptography;
using Nethereum.Signer;

namespace TronNet.Crypto
{
    public class ECKey
    {
        private readonly EthECKey key;

        public ECKey(byte[] privateKey, bool isPrivate)
        {
            key = new EthECKey(privateKey, isPrivate);
        }

        public EthECDSASignature Sign(byte[] hash) => key.SignAndCalculateV(hash);
    }

    public class Sha256Sm3Hash
    {
        private readonly byte[] hash;

        private Sha256Sm3Hash(byte[] hash)
        {
            this.hash = hash;
        }

        public static Sha256Sm3Hash Of(byte[] data) => new Sha256Sm3Hash(SHA256.HashData(data));

        public byte[] GetBytes() => hash;
    }

    public static class CryptoExtensions
    {
        public static byte[] ToSHA256Hash(this byte[] data) => SHA256.HashData(data);

        /// <summary>
        /// The 65 bytes r|s|v.
        /// </summary>
        public static byte[] ToByteArray(this EthECDSASignature signature) =>
            ByteArrary.HexToByteArray(EthECDSASignature.CreateStringSignature(signature));
    }
}
