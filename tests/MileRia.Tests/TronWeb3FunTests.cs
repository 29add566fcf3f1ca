/*
 * Checks TronWeb3Fun helpers that need no running node: generated addresses must match the address
 * derived from their own key in either hex case, and validation must reject a broken checksum or a
 * payload of the wrong length. It also checks the seconds count from 1970 and that AddTronNet
 * builds resolvable clients from a ChainEntity.
 */
using System;
using MileRia.CommEntity;
using MileRia.TronFun;
using Microsoft.Extensions.DependencyInjection;
using NBitcoin.DataEncoders;
using TronNet;
using Xunit;

namespace MileRia.Tests
{
    public class TronWeb3FunTests
    {
        [Fact]
        public void GenerateTronAddressGivesAKeyWhoseAddressItIs()
        {
            var account = TronWeb3Fun.GenerateTronAddress();

            Assert.StartsWith("T", account.Address);
            Assert.Equal(account.Address, TronWeb3Fun.GetAddressByPrivateKey(account.PrivateKey));
            Assert.Equal(account.Address, TronWeb3Fun.GetAddressByPrivateKey(account.PrivateKey.ToUpperInvariant()));
        }

        [Fact]
        public void IsValidTronAddressWantsAGoodChecksumAnd21Bytes()
        {
            string address = TronWeb3Fun.GenerateTronAddress().Address;
            byte[] data = Encoders.Base58.DecodeData(address);
            // Base58 decoding keeps the four checksum bytes at the end, so flipping a bit of the
            // last byte breaks only the checksum.
            data[^1] ^= 1;

            Assert.True(TronWeb3Fun.IsValidTronAddress(address));
            Assert.False(TronWeb3Fun.IsValidTronAddress(Encoders.Base58.EncodeData(data)));
            // A correct checksum over 20 bytes still fails, because a TRON address payload is 21
            // bytes.
            Assert.False(TronWeb3Fun.IsValidTronAddress(Encoders.Base58Check.EncodeData(new byte[20])));
        }

        [Fact]
        public void GetSecondsCountsFrom1970()
        {
            // One day gives 86,400 seconds, and one minute and one second add 61 more.
            Assert.Equal(86400 + 61, TronWeb3Fun.GetSeconds(new DateTime(1970, 1, 2, 0, 1, 1)));
        }

        [Fact]
        public void AddTronNetBuildsTheClientsFromTheChain()
        {
            // Nothing listens on these ports in this test; it only resolves the clients built from
            // Url and Remark.
            var chain = new ChainEntity { Url = "http://127.0.0.1:50051", Remark = "http://127.0.0.1:50052" };

            var services = TronWeb3Fun.AddTronNet(chain);

            Assert.NotNull(services.GetRequiredService<ITronClient>().GetWallet().GetProtocol());
            Assert.NotNull(services.GetRequiredService<ITransactionClient>());
        }
    }
}
