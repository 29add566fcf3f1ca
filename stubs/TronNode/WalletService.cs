// Stand-in for a TRON full node's Wallet service: answers from and applies to the in-memory Chain.
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using TronNet;
using TronNet.Protocol;

namespace TronNode
{
    public class WalletService : Wallet.WalletBase
    {
        private readonly Chain chain;

        public WalletService(Chain chain)
        {
            this.chain = chain;
        }

        public override Task<Account> GetAccount(Account request, ServerCallContext context)
        {
            lock (chain)
            {
                chain.Accounts.TryGetValue(Chain.Address(request.Address), out long balance);
                return Task.FromResult(new Account { Address = request.Address, Balance = balance });
            }
        }

        public override Task<ChainParameters> GetChainParameters(EmptyMessage request, ServerCallContext context)
        {
            var parameters = new ChainParameters();
            foreach (var (key, value) in chain.ChainParameters)
            {
                parameters.ChainParameter.Add(new ChainParameters.Types.ChainParameter { Key = key, Value = value });
            }
            return Task.FromResult(parameters);
        }

        public override Task<BlockExtention> GetNowBlock2(EmptyMessage request, ServerCallContext context)
        {
            lock (chain)
            {
                // Only the header is filled in this stub; a real node's BlockExtention also
                // carries the block id and the block's transactions.
                return Task.FromResult(new BlockExtention { BlockHeader = chain.Header() });
            }
        }

        public override Task<TransactionExtention> TriggerConstantContract(TriggerSmartContract request, ServerCallContext context)
        {
            lock (chain)
            {
                return Task.FromResult(chain.TriggerConstant(request));
            }
        }

        public override Task<Return> BroadcastTransaction(Transaction request, ServerCallContext context)
        {
            lock (chain)
            {
                return Task.FromResult(chain.Broadcast(request));
            }
        }

        public override Task<Transaction> GetTransactionById(BytesMessage request, ServerCallContext context)
        {
            lock (chain)
            {
                return Task.FromResult(Known(request).Transaction);
            }
        }

        public override Task<TransactionInfo> GetTransactionInfoById(BytesMessage request, ServerCallContext context)
        {
            lock (chain)
            {
                return Task.FromResult(Known(request).Info);
            }
        }

        public override Task<SmartContract> GetContract(BytesMessage request, ServerCallContext context)
        {
            string name = chain.ContractName(Chain.Address(request.Value))
                ?? throw new RpcException(new Status(StatusCode.NotFound, "no such contract"));
            // Only the address and the name are filled in this stub, while a real node's
            // SmartContract also holds the contract's ABI, bytecode and origin address.
            return Task.FromResult(new SmartContract { ContractAddress = request.Value, Name = name });
        }

        private Chain.Record Known(BytesMessage txid) =>
            chain.Transactions.TryGetValue(txid.Value.ToByteArray().ToHex(), out var record)
                ? record
                : throw new RpcException(new Status(StatusCode.NotFound, "transaction not known"));
    }
}
