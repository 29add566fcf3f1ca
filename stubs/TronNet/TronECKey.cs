// Stand-in for TronNet's keys and accounts: a secp256k1 key (Nethereum.Signer) and its Base58Check T-address.
using System.Linq;
using NBitcoin.DataEncoders;
using Nethereum.Signer;
using TronNet.Accounts;

namespace TronNet
{
    public class TronECKey
    {
        private readonly EthECKey key;

        /// <param name="privateKey">The key in hex, upper or lower case.</param>
        public TronECKey(string privateKey, TronNetwork network)
        {
            key = new EthECKey(privateKey);
        }

        public static TronECKey GenerateKey(TronNetwork network) =>
            new TronECKey(ByteArrary.ToHex(EthECKey.GenerateKey().GetPrivateKeyAsBytes()), network);

        /// <summary>
        /// 0x41 and the last 20 bytes of the keccak-256 of the public key, in Base58Check.
        /// </summary>
        public string GetPublicAddress() =>
            Encoders.Base58Check.EncodeData(new byte[] { 0x41 }.Concat(key.GetPublicAddressAsBytes()).ToArray());

        public string GetPrivateKey() => ByteArrary.ToHex(key.GetPrivateKeyAsBytes());
    }
}

namespace TronNet.Accounts
{
    public interface ITronAccount
    {
        string Address { get; }
        string PrivateKey { get; }
    }

    public class TronAccount : ITronAccount
    {
        public TronAccount(string privateKey, TronNetwork network)
        {
            PrivateKey = privateKey;
            Address = new TronECKey(privateKey, network).GetPublicAddress();
        }

        public string Address { get; }
        public string PrivateKey { get; }
    }
}
