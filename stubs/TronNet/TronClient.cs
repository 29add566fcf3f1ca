// Stand-in for TronNet's clients and their registration: a Wallet gRPC client over a channel to the configured full node.
using System;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using TronNet.Accounts;
using TronNet.Crypto;
using TronNet.Protocol;

namespace TronNet
{
    public enum TronNetwork
    {
        MainNet,
        Shasta
    }

    public class GrpcChannelOption
    {
        public string Host { get; set; }
        public int Port { get; set; }
    }

    public class TronNetOptions
    {
        public TronNetwork Network { get; set; }
        public GrpcChannelOption Channel { get; set; }
        public GrpcChannelOption SolidityChannel { get; set; }
        public string ApiKey { get; set; }
    }

    public interface ITronClient
    {
        IWalletClient GetWallet();
    }

    public interface IWalletClient
    {
        Wallet.WalletClient GetProtocol();
        Metadata GetHeaders();
        ITronAccount GetAccount(string privateKey);
    }

    public interface ITransactionClient
    {
        Transaction GetTransactionSign(Transaction transaction, string privateKey);
        Task<Return> BroadcastTransactionAsync(Transaction transaction);
    }

    public static class TronNetServiceCollectionExtensions
    {
        /// <summary>
        /// Only the tron, wallet and transaction clients are registered here. TronNet's own
        /// registration also adds its contract client factory, so resolving IContractClientFactory
        /// fails with this stub.
        /// </summary>
        public static IServiceCollection AddTronNet(this IServiceCollection services, Action<TronNetOptions> setupAction)
        {
            services.Configure(setupAction);
            services.AddSingleton<ITronClient, TronClient>();
            services.AddSingleton<IWalletClient, WalletClient>();
            services.AddSingleton<ITransactionClient, TransactionClient>();
            return services;
        }
    }

    internal class TronClient : ITronClient
    {
        private readonly IWalletClient walletClient;

        public TronClient(IWalletClient walletClient)
        {
            this.walletClient = walletClient;
        }

        public IWalletClient GetWallet() => walletClient;
    }

    internal class WalletClient : IWalletClient
    {
        private readonly TronNetOptions options;
        private GrpcChannel channel;

        public WalletClient(IOptions<TronNetOptions> options)
        {
            this.options = options.Value;
        }

        public Wallet.WalletClient GetProtocol()
        {
            channel ??= GrpcChannel.ForAddress($"http://{options.Channel.Host}:{options.Channel.Port}");
            return new Wallet.WalletClient(channel);
        }

        public Metadata GetHeaders()
        {
            var headers = new Metadata();
            if (!string.IsNullOrEmpty(options.ApiKey))
            {
                headers.Add("TRON-PRO-API-KEY", options.ApiKey);
            }
            return headers;
        }

        public ITronAccount GetAccount(string privateKey) => new TronAccount(privateKey, options.Network);
    }

    internal class TransactionClient : ITransactionClient
    {
        private readonly IWalletClient walletClient;

        public TransactionClient(IWalletClient walletClient)
        {
            this.walletClient = walletClient;
        }

        /// <summary>
        /// Signs the SHA-256 of raw_data with secp256k1 and appends the 65-byte r|s|v.
        /// </summary>
        public Transaction GetTransactionSign(Transaction transaction, string privateKey)
        {
            byte[] hash = transaction.RawData.ToByteArray().ToSHA256Hash();
            byte[] signature = new ECKey(ByteArrary.HexToByteArray(privateKey), true).Sign(hash).ToByteArray();
            transaction.Signature.Add(ByteString.CopyFrom(signature));
            return transaction;
        }

        public Task<Return> BroadcastTransactionAsync(Transaction transaction) =>
            walletClient.GetProtocol().BroadcastTransactionAsync(transaction, walletClient.GetHeaders()).ResponseAsync;
    }
}
