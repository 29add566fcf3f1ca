/*
 * Checks the TON helpers of TonWeb3Fun without any network: each generated key or address is
 * re-derived from its seed or secret key with libsodium, and printed output is captured through
 * TestConsole and parsed back. A Base58Check encoding is compared with NBitcoin's, and a
 * VersionEntity is round-tripped through DataContractSerializer.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using CoinIndepend.Entity;
using MileRia.TonFun;
using NBitcoin.DataEncoders;
using Sodium;
using Xunit;

namespace MileRia.Tests
{
    public class TonWeb3FunTests
    {
        [Fact]
        public void GenerateTronAddressMakesATonAccountFromA24WordMnemonic()
        {
            var account = TonWeb3Fun.GenerateTronAddress();

            // The mnemonic comes back as one string with its 24 words joined by '|'.
            Assert.Equal(24, account.Mnemonics.Split('|').Length);
            Assert.Matches("^0:[0-9a-f]{64}$", account.PrivateKey);
            // The address is URL-safe base64, so '-' and '_' are mapped back before decoding; 48
            // characters decode to the 36 bytes checked next.
            byte[] friendly = Convert.FromBase64String(account.Address.Replace('-', '+').Replace('_', '/'));
            Assert.Equal(36, friendly.Length);
            Assert.Equal(0, friendly[1]);
            byte[] publicKey = PublicKeyAuth.GenerateKeyPair(Convert.FromHexString(account.PrivateKey[2..])).PublicKey;
            // Bytes 2 to 33 of the address must be the raw public key of the seed, and byte 1 must
            // be zero; byte 0 and the last two bytes are not checked.
            Assert.Equal(publicKey, friendly[2..34]);
        }

        [Fact]
        public void GenerateTronAddress1GivesThePublicKeyOfTheSeed()
        {
            var account = TonWeb3Fun.GenerateTronAddress1();

            // Convert.ToHexString writes upper case, so this variant gives the 32-byte seed and
            // the public key as upper-case hex with no prefix.
            Assert.Matches("^[0-9A-F]{64}$", account.PrivateKey);
            byte[] publicKey = PublicKeyAuth.GenerateKeyPair(Convert.FromHexString(account.PrivateKey)).PublicKey;
            Assert.Equal(Convert.ToHexString(publicKey), account.Address);
        }

        [Fact]
        public void GenerateEd25519KeyPairPrintsAPairInBase64()
        {
            string[] lines = TestConsole.Printed(TonWeb3Fun.GenerateEd25519KeyPair).Split(Environment.NewLine);
            // Each printed line is a label then base64; the private key is libsodium's 64-byte
            // secret key, the seed followed by the public key.
            Assert.Equal(64, Convert.FromBase64String(lines[0]["Private Key: ".Length..]).Length);
            Assert.Equal(32, Convert.FromBase64String(lines[1]["Public Key: ".Length..]).Length);
        }

        [Fact]
        public void GenerateTonWalletPrintsAnEd25519PairInHex()
        {
            string[] lines = TestConsole.Printed(TonWeb3Fun.GenerateTonWallet).Split(Environment.NewLine);
            byte[] privateKey = Convert.FromHexString(lines[0]["Private Key: ".Length..]);

            // Extracting the public key from the printed 64-byte secret key and matching the
            // printed public key proves both lines belong to one pair.
            Assert.Equal(PublicKeyAuth.ExtractEd25519PublicKeyFromEd25519SecretKey(privateKey), Convert.FromHexString(lines[1]["Public Key: ".Length..]));
        }

        [Fact]
        public void EncodeBase58CheckAppendsTheDoubleSha256Checksum()
        {
            byte[] data = RandomNumberGenerator.GetBytes(21);

            // 21 random bytes match a TRON address payload; NBitcoin's Base58Check appends the
            // first four bytes of a double SHA-256, so equal strings show the same checksum.
            Assert.Equal(Encoders.Base58Check.EncodeData(data), TonWeb3Fun.EncodeBase58Check(data));
        }

        [Fact]
        public void VersionEntityRoundTripsUnderItsFieldNames()
        {
            var entity = new VersionEntity { Code = "c1", Version = "1.2", Url = "u", IsMust = "1", Type = "t" };
            var serializer = new DataContractSerializer(typeof(VersionEntity));
            var stream = new MemoryStream();

            serializer.WriteObject(stream, entity);
            stream.Position = 0;
            string xml = new StreamReader(stream).ReadToEnd();
            // Reading the XML left the stream at its end, so it is rewound a second time before
            // deserializing.
            stream.Position = 0;
            var copy = (VersionEntity)serializer.ReadObject(stream);

            // The element is named isMust, not IsMust, so the serialized name differs from the
            // property name.
            Assert.Contains("<isMust>1</isMust>", xml);
            Assert.Equal(("c1", "1.2", "u", "1", "t"), (copy.Code, copy.Version, copy.Url, copy.IsMust, copy.Type));
        }
    }
}
