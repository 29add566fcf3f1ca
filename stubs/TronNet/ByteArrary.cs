// Stand-in for TronNet's byte helpers: hex, sub-arrays, a big-endian buffer and the transaction id.
using System;
using System.Buffers.Binary;
using Google.Protobuf;
using TronNet.Crypto;
using TronNet.Protocol;

namespace TronNet
{
    public static class ByteArrary
    {
        public static string ToHex(this byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();

        /// <summary>
        /// Hex with or without "0x".
        /// </summary>
        public static byte[] HexToByteArray(this string hex) =>
            Convert.FromHexString(hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? hex[2..] : hex);
    }

    public static class ArrayExtension
    {
        public static T[] SubArray<T>(this T[] array, int index, int length) => array[index..(index + length)];
    }

    public class ByteBuffer
    {
        private readonly byte[] buffer;
        private int position;

        private ByteBuffer(int capacity)
        {
            buffer = new byte[capacity];
        }

        public static ByteBuffer Allocate(int capacity) => new ByteBuffer(capacity);

        public void PutLong(long value)
        {
            BinaryPrimitives.WriteInt64BigEndian(buffer.AsSpan(position), value);
            position += 8;
        }

        public byte[] ToArray() => (byte[])buffer.Clone();
    }

    public static class TransactionExtensions
    {
        /// <summary>
        /// The hex of the SHA-256 of raw_data.
        /// </summary>
        public static string GetTxid(this Transaction transaction) => transaction.RawData.ToByteArray().ToSHA256Hash().ToHex();
    }
}
