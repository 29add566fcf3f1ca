// Stand-in for TonSdk.Core.Crypto's MnemonicBIP39 and KeyPair: BIP-39 words from NBitcoin, Ed25519 from libsodium.
using System.Security.Cryptography;
using System.Text;
using NBitcoin;
using Sodium;

namespace TonSdk.Core.Crypto
{
    public class KeyPair
    {
        public byte[] PublicKey { get; set; }
        public byte[] PrivateKey { get; set; }
    }

    public static class MnemonicBIP39
    {
        /// <summary>
        /// 24 words of the BIP-39 English list, from fresh entropy.
        /// </summary>
        public static string[] GenerateWords() => new Mnemonic(Wordlist.English, WordCount.TwentyFour).Words;

        /// <summary>
        /// BIP-39's seed: PBKDF2-HMAC-SHA512 over the words joined by spaces, salted with "mnemonic" and the salt.
        /// </summary>
        public static byte[] GenerateSeed(string[] words, string salt, int rounds, int length)
        {
            byte[] password = Encoding.UTF8.GetBytes(string.Join(" ", words).Normalize(NormalizationForm.FormKD));
            byte[] saltBytes = Encoding.UTF8.GetBytes(("mnemonic" + salt).Normalize(NormalizationForm.FormKD));
            return Rfc2898DeriveBytes.Pbkdf2(password, saltBytes, rounds, HashAlgorithmName.SHA512, length);
        }

        /// <summary>
        /// The Ed25519 pair of the seed's first 32 bytes; PrivateKey is those 32 bytes.
        /// </summary>
        public static KeyPair GenerateKeyPair(byte[] seed)
        {
            byte[] privateKey = seed[..32];
            return new KeyPair { PublicKey = PublicKeyAuth.GenerateKeyPair(privateKey).PublicKey, PrivateKey = privateKey };
        }
    }
}
