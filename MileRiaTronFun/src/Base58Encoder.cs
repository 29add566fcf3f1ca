using System;
using System.Linq;
using NBitcoin.DataEncoders;

namespace MileRia.TronFun
{
    /// <summary>
    /// Base58Check of TRON addresses, handed on to NBitcoin. It stands in this namespace so that
    /// it wins the name lookup over NBitcoin's own Base58Encoder.
    /// </summary>
    public static class Base58Encoder
    {
        /// <summary>
        /// The bytes behind a checked address: 21 for a TRON address.
        /// </summary>
        public static byte[] DecodeFromBase58Check(string address) => Encoders.Base58Check.DecodeData(address);

        /// <summary>
        /// The checked address of the hex's last 20 bytes behind the prefix byte; a 32-byte ABI
        /// word gives the address it holds.
        /// </summary>
        public static string EncodeFromHex(string hex, byte prefix)
        {
            byte[] bytes = Convert.FromHexString(hex);
            return Encoders.Base58Check.EncodeData(new[] { prefix }.Concat(bytes[^20..]).ToArray());
        }
    }
}
