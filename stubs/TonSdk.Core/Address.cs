// Stand-in for TonSdk.Core's Address, AddressType and Utils: only the members this library calls.
using System;

namespace TonSdk.Core
{
    public enum AddressType
    {
        Base64
    }

    /// <summary>
    /// Options that the callers pass as null: the address is written bounceable, for the main net.
    /// </summary>
    public class AddressOptions
    {
    }

    public class Address
    {
        private readonly sbyte workchain;
        private readonly byte[] hash;

        /// <summary>
        /// Parses the raw form "workchain:64 hex digits".
        /// </summary>
        public Address(string address, AddressOptions options)
        {
            string[] parts = address.Split(':');
            workchain = sbyte.Parse(parts[0]);
            hash = Convert.FromHexString(parts[1]);
        }

        /// <summary>
        /// The user-friendly form: flag byte, workchain byte, the hash and the CRC16-XMODEM of
        /// those 34 bytes, in url-safe base64.
        /// </summary>
        public string ToString(AddressType type, AddressOptions options)
        {
            byte[] data = new byte[36];
            data[0] = 0x11;
            data[1] = (byte)workchain;
            hash.CopyTo(data, 2);
            ushort crc = 0;
            for (int i = 0; i < 34; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            data[34] = (byte)(crc >> 8);
            data[35] = (byte)crc;
            return Convert.ToBase64String(data).Replace('+', '-').Replace('/', '_');
        }
    }

    public static class Utils
    {
        public static string BytesToHex(byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();
    }
}
