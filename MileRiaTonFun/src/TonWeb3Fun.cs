/*
 * Creates key material for TON-style accounts in several ways and returns or prints it.
 * GenerateTronAddress is the only path that fills an AccountEntity with a mnemonic, a base64
 * address and a prefixed private key. GenerateTronAddress1 fills the entity from a raw random
 * Ed25519 seed and also builds a TonClient through CreateTonClient. The two void generators only
 * write keys to the console, and EncodeBase58Check is a standalone helper for checksummed Base58
 * strings. Every method is static, and no state is shared between calls.
 */
using System;
using System.IO;
using System.Linq;
using Chaos.NaCl;
using MileRia.CommEntity;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Moq;
using NBitcoin.DataEncoders;
using Sodium;
using TonLibDotNet;
using TonLibDotNet.Types;
using TonSdk.Core;
using TonSdk.Core.Crypto;
using KeyPair = TonSdk.Core.Crypto.KeyPair;

namespace MileRia.TonFun;

public class TonWeb3Fun
{
    /// <summary>
    /// 生成Address
    /// </summary>
    public static AccountEntity GenerateTronAddress()
    {
        AccountEntity entity = new AccountEntity();

        string[] mnemonics = MnemonicBIP39.GenerateWords();
        // 将助记词数组转换为字符串
        string mnemonicString = "";

        // Joins the words with "|" and no leading separator, so a, b, c give "a|b|c"; an empty
        // array leaves the empty string.
        for (int i = 0; i < mnemonics.Length; i++)
        {
            if (i == 0)
            {
                mnemonicString = mnemonics[i];
            }
            else
            {
                mnemonicString = mnemonicString + "|" + mnemonics[i];
            }
        }


        // Get seed from mnemonic phrase
        var seed = MnemonicBIP39.GenerateSeed(mnemonics, null, 2048, 64);

        // Get key pair from seed
        KeyPair keyPairs = MnemonicBIP39.GenerateKeyPair(seed);
        // The key pair comes from a seed derived with 2048 iterations, 64 output bytes and no
        // passphrase.
        var PK = Utils.BytesToHex(keyPairs.PublicKey);

        // The private key hex carries the same "0:" prefix, so anything decoding it must strip the
        // prefix first.
        var PRIVATE = "0:" + Utils.BytesToHex(keyPairs.PrivateKey);
        // This is the raw "workchain:hex" form with workchain 0 and the public key hex as the
        // account part; ToString then renders it in base64 form.
        Address address = new Address("0:" + PK, null);
        var text = address.ToString(AddressType.Base64, null);
        entity.Address = text;
        entity.PrivateKey = PRIVATE;
        entity.Mnemonics = mnemonicString;
        return entity;
    }

    /// <summary>
    /// 生成Address
    /// </summary>
    public static AccountEntity GenerateTronAddress1()
    {
        AccountEntity entity = new AccountEntity();
        var seed = new byte[32];
        System.Security.Cryptography.RandomNumberGenerator.Fill(seed);

        // 使用 Ed25519 生成公钥
        var publicKey = Ed25519.PublicKeyFromSeed(seed);

        // 打印公钥
        Console.WriteLine("公钥: " + BitConverter.ToString(publicKey).Replace("-", "").ToLower());

        // The dashes are stripped, so the 32-byte public key is stored as 64 hex characters.
        entity.Address = BitConverter.ToString(publicKey).Replace("-", "");
        // The raw 32-byte seed is stored rather than an expanded key, giving 64 uppercase hex
        // characters.
        entity.PrivateKey = BitConverter.ToString(seed).Replace("-", "");
        // 使用 Mock IOptions<TonOptions> 配置 TonClient
        CreateTonClient();

        return entity;
    }

    /// <summary>
    /// 生成密钥对
    /// </summary>
    public static void GenerateEd25519KeyPair()
    {
        // 生成时会有个随机种子
        var keyPair = PublicKeyAuth.GenerateKeyPair();

        var privateKeyBase64 = Convert.ToBase64String(keyPair.PrivateKey);
        Console.WriteLine("Private Key: " + privateKeyBase64);
        var publicKeyBase64 = Convert.ToBase64String(keyPair.PublicKey);
        Console.WriteLine("Public Key: " + publicKeyBase64);
    }


    public static string EncodeBase58Check(byte[] data)
    {
        using (var sha256 = System.Security.Cryptography.SHA256.Create())
        {
            // The checksum is the first 4 bytes of SHA-256 applied twice; for example, 21 input
            // bytes become 25 bytes before Base58 encoding.
            var firstSHA = sha256.ComputeHash(data);
            var secondSHA = sha256.ComputeHash(firstSHA);

            var checksum = new byte[4];
            Array.Copy(secondSHA, 0, checksum, 0, 4);

            var addressWithChecksum = new byte[data.Length + checksum.Length];
            Array.Copy(data, 0, addressWithChecksum, 0, data.Length);
            Array.Copy(checksum, 0, addressWithChecksum, data.Length, checksum.Length);

            return Encoders.Base58.EncodeData(addressWithChecksum);
        }
    }

    public static void GenerateTonWallet()
    {
        // 生成Ed25519密钥对（私钥和公钥）
        using (var keyPair = PublicKeyAuth.GenerateKeyPair())
        {
            // 获取私钥
            var privateKeyBytes = keyPair.PrivateKey;
            Console.WriteLine("Private Key: " + BitConverter.ToString(privateKeyBytes).Replace("-", ""));

            // 获取公钥
            var publicKeyBytes = keyPair.PublicKey;
            Console.WriteLine("Public Key: " + BitConverter.ToString(publicKeyBytes).Replace("-", ""));
        }
    }

    private static TonClient CreateTonClient(bool useMainnet = false)
    {
        //创建Mock ILogger<TonClient>
        var logger = new Mock<ILogger<TonClient>>(MockBehavior.Loose);

        //创建Mock IOptions<TonOptions>
        var optionsLite = new Mock<IOptions<TonOptions>>(MockBehavior.Strict);
        // Returns with a lambda builds a new TonOptions on every Value read, and Strict makes any
        // other member access on the mock throw.
        optionsLite.SetupGet(x => x.Value).Returns(() =>
        {
            var options = new TonOptions { UseMainnet = useMainnet };
            // The in-memory keystore keeps keys out of the file system.
            options.Options.KeystoreType = new KeyStoreTypeInMemory();
            return options;
        });

        return new TonClient(logger.Object, optionsLite.Object);
    }
}
