// Stand-in for TronNet.Contracts: the function message base and the contract client types that the library names.
using System.Numerics;
using System.Threading.Tasks;
using TronNet.Accounts;

namespace TronNet.Contracts
{
    public class FunctionMessage
    {
        public BigInteger AmountToSend { get; set; }
    }

    public enum ContractProtocol
    {
        TRC20
    }

    public interface IContractClientFactory
    {
        IContractClient CreateClient(ContractProtocol protocol);
    }

    public interface IContractClient
    {
        Task<string> TransferAsync(string contractAddress, ITronAccount ownerAccount, string toAddress, decimal amount, string memo, long feeLimit);
    }
}
