/*
 * Static helpers that work with a Tron node over gRPC through TronNet: they create keys, read coin
 * and TRC20 balances, token details and allowances, query DEX pair, factory and router contracts,
 * and build, sign and broadcast coin transfers, token transfers, approvals and swaps. Most public
 * methods first call AddTronNet to build a fresh service provider from the ChainEntity's Url and
 * Remark, then resolve ITronClient and ITransactionClient from it. Base58Check addresses are
 * decoded to raw bytes, and contract calls are ABI-encoded with FunctionCallEncoder into
 * TriggerSmartContract messages. Reads decode the first entry of ConstantResult. Writes ask the
 * node to build the transaction, or build it locally for coin transfers, then sign and broadcast
 * it, and some poll TxidState for the outcome. Results come back in ResultEntity, where state 1 is
 * success, 0 failure, 2 a polling timeout and 3 an invalid address, and several write methods
 * return null when the build fails.
 */
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Threading;
using Google.Protobuf.WellKnownTypes;
using TronNet.Accounts;
using TronNet.ABI.Model;
using TronNet.ABI.FunctionEncoding;
using NBitcoin.DataEncoders;
using TronNet.Crypto;
using TronNet.Contracts;
using static System.Net.WebRequestMethods;
using MileRia.CommEntity;
using Microsoft.Extensions.DependencyInjection;
using Google.Protobuf;
using TronNet.Protocol;
using System.Numerics;
using TronNet;
using System.Text;
using Org.BouncyCastle.Crypto.Signers;
using MileRia.CommEntity.Web3Ext.FunctionHelper;
using Org.BouncyCastle.Utilities;
using System.Linq;
using MileRia.CommEntity.Web3Ext;
using MileRia.TronFun.Function;

namespace MileRia.TronFun
{
    /// <summary>
    /// The class declares no fields. Methods that reach a node either build their own service
    /// provider through AddTronNet or are handed a wallet client by their caller, so no connection
    /// or client is shared between calls.
    /// </summary>
    public class TronWeb3Fun
    {

        /**  
     * 生成Tron账户。
     */
        public static AccountEntity GenerateTronAddress()
        {
            AccountEntity accountEntity = new AccountEntity();
            // A new key pair is generated locally for the main network; no node is contacted. The
            // returned entity carries both the Base58Check address and the private key string, so
            // whoever stores it holds the key as well.
            var ecKey = TronECKey.GenerateKey(TronNetwork.MainNet);
            string addresss = ecKey.GetPublicAddress();
            string privateK = ecKey.GetPrivateKey();
            accountEntity.Address = addresss;
            accountEntity.PrivateKey = privateK;
            return accountEntity;
        }
        /**  
     * 根据私钥获取Tron地址。
     */
        public static string GetAddressByPrivateKey(string privateKey)
        {
            // The address is worked out from the key alone, for the main network, with no call to
            // a node. The same key always gives the same address.
            var ecKey = new TronECKey(privateKey, TronNetwork.MainNet);
            string address = ecKey.GetPublicAddress();
            return address;
        }

        /**  
     * 获取账户信息。
     */
        public static AccountEntity GetAccountInfo(ChainEntity chain, string address)
        {
            AccountEntity accountEntity = new AccountEntity();
            var services = AddTronNet(chain);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();

            // The Base58Check string is decoded to raw bytes: a prefix byte followed by the
            // account id. That is the form the protocol Account message expects in its Address
            // field.
            byte[] fromAddress1 = Base58Encoder.DecodeFromBase58Check(address);
            var _wallet = tronClient.GetWallet().GetProtocol();
            ByteString fromAddressByte = ByteString.CopyFrom(fromAddress1);
            Account account = new Account();
            account.Address = fromAddressByte;
            var result = _wallet.GetAccount(account);
            // GetChainParameters writes every chain parameter to standard output as one line per
            // key and value pair.
            var param = GetChainParameters(_walletClient);

            return accountEntity;
        }

        /// <summary>
        /// 获取默认参数
        /// </summary>
        /// <param name="walletClient"></param>
        /// <returns></returns>
        public static AccountEntity GetChainParameters(IWalletClient walletClient)
        {
            AccountEntity accountEntity = new AccountEntity();
            var emptyMessage = new Empty();
            var result2 = new EmptyMessage();
            // An EmptyMessage request returns the node's chain parameters as a list of key and
            // value pairs, which the loop below prints in the order the node sent them.
            var configParams = walletClient.GetProtocol().GetChainParameters(result2);
            foreach (var param in configParams.ChainParameter)
            {
                Console.WriteLine($"参数名: {param.Key}, 参数值: {param.Value}");
            }
            return accountEntity;
        }

        /**  
     * 添加链在本地对象中。
     */
        public static IServiceProvider AddTronNet(ChainEntity chain)
        {
            string[] url = chain.Url.Split(':');
            string channel = url[1].Substring(2);
            int channelPort = Convert.ToInt32(url[2]);
            string[] url1 = chain.Remark.Split(':');
            string channelSolidity = url1[1].Substring(2);
            int channelPortSolidity = Convert.ToInt32(url1[2]);
            // A new service provider is built on every call, so each public method that calls this
            // builds its own TronNet client and channel configuration. Nothing here caches or
            // disposes the provider.
            var services = new ServiceCollection();
            services.AddTronNet(x =>
            {
                // The network is set to main net for every chain passed in, whatever hosts the
                // entity names.
                x.Network = TronNetwork.MainNet;
                x.Channel = new GrpcChannelOption { Host = channel, Port = channelPort };
                x.SolidityChannel = new GrpcChannelOption { Host = channelSolidity, Port = channelPortSolidity };
                x.ApiKey = "";
            });
            services.AddLogging();
            var serviceProvider = services.BuildServiceProvider();
            return serviceProvider;
        }


        /**  
     * 获取授权额度。
     */
        public static ResultEntity getAllowance(ChainEntity chain, AccountEntity account, ContractEntity contract, string spender)
        {
            ResultEntity result = new ResultEntity();
            // A missing contract address returns state 0 without contacting the node. There is no
            // try/catch in this method, so errors from decoding or from the node call reach the
            // caller as exceptions.
            if (string.IsNullOrEmpty(contract.Address))
            {
                result.state = 0;
                return result;
            }
            var services = AddTronNet(chain);
            // A valid address decodes to 21 bytes (see IsValidTronAddress). The full 21 bytes go
            // into the TriggerSmartContract address fields, while ABI arguments use only the last
            // 20.
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contract.Address);
            byte[] fromAddressBytes = Base58Encoder.DecodeFromBase58Check(account.Address);
            byte[] spenderBytes = Base58Encoder.DecodeFromBase58Check(spender);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();

            var allowanceFunction = new AllowanceFunction();

            byte[] bytes = new byte[20];
            // The ABI address argument is the 20 bytes after the one-byte prefix of the decoded
            // 21-byte address, written as "0x" plus hex. An input that decodes to fewer than 21
            // bytes makes Array.Copy throw.
            Array.Copy(fromAddressBytes, 1, bytes, 0, bytes.Length);
            string hexV = "0x" + ByteArrary.ToHex(bytes);
            allowanceFunction.OwnerAddress = hexV;

            // The spender is converted the same way as the owner. The encoded allowance call
            // therefore asks how much the spender may still draw from the owner's balance,
            // following the standard token interface.
            byte[] bytesSpedner = new byte[20];
            Array.Copy(spenderBytes, 1, bytesSpedner, 0, bytesSpedner.Length);
            string hexSpenderV = "0x" + ByteArrary.ToHex(bytesSpedner);
            allowanceFunction.SpenderAddress = hexSpenderV;



            var functionCallEncoder = new FunctionCallEncoder();
            var allowanceFunctionABI = ABITypedRegistry.GetFunctionABI<AllowanceFunction>();
            // EncodeRequest puts the selector from the ABI's Sha3Signature in front of the
            // ABI-encoded arguments and returns hex. For allowance that is 4 bytes of selector
            // plus two 32-byte address words.
            string hexValueString = functionCallEncoder.EncodeRequest(allowanceFunction, allowanceFunctionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                OwnerAddress = ByteString.CopyFrom(fromAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(hexValueString))
            };
            // The node evaluates the call and puts its return data in ConstantResult. This method
            // signs and broadcasts nothing, so the read costs no fee from the owner.
            var transactionExtention = _wallet.TriggerConstantContract(trigger);
            // Only the first constant result is read. An empty result list throws here rather than
            // returning state 0.
            var constantResult = ByteArrary.ToHex(transactionExtention.ConstantResult[0].ToByteArray());
            // The return data is one 32-byte word, decoded as uint256 into a BigInteger; the
            // Parameter passed here only describes that single output.
            var allowance = new FunctionCallDecoder().DecodeOutput<BigInteger>(constantResult,
                    new TronNet.ABI.Model.Parameter("uint256", "d", 1));
            // Raw units are scaled down by the contract's decimals. For example, a raw value of
            // 1500000 with UnitDecimal 6 becomes 1.5. A raw value beyond the decimal range makes
            // the cast throw.
            result.decimalValue = (decimal)allowance / (decimal)Math.Pow(10, contract.UnitDecimal);
            result.state = 1;

            return result;
        }


        // 授权
        public static ResultEntity tokenApprove(ChainEntity chain, AccountEntity account, ContractEntity contract, decimal amount, string spender)
        {
            ResultEntity result = new ResultEntity();

            // As in getAllowance, a missing contract address gives state 0 before any network
            // work. Every other failure path below returns either null or a ResultEntity, so
            // callers must check both.
            if (string.IsNullOrEmpty(contract.Address))
            {
                result.state = 0;
                return result;
            }
            var services = AddTronNet(chain);
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contract.Address);
            byte[] fromAddressBytes = Base58Encoder.DecodeFromBase58Check(account.Address);
            byte[] spenderBytes = Base58Encoder.DecodeFromBase58Check(spender);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();
            // The transaction client comes from GetService, which returns null for an unregistered
            // type. The sign call below relies on AddTronNet having registered ITransactionClient.
            var _transactionClient = services.GetService<ITransactionClient>();

            var approveFunction = new ApproveFunction();

            byte[] bytes = new byte[20];
            byte[] bytesSpedner = new byte[20];
            // Only the spender is an ABI argument for approve. The owner granting the allowance is
            // the trigger's OwnerAddress, taken from account.Address.
            Array.Copy(spenderBytes, 1, bytesSpedner, 0, bytesSpedner.Length);
            string hexSpenderV = "0x" + ByteArrary.ToHex(bytesSpedner);
            approveFunction.Spender = hexSpenderV;

            // The amount is scaled by contract.UnitDecimal, as getAllowance reads it back. For example,
            // 2.5 with UnitDecimal 9 becomes 2500000000 raw units.
            approveFunction.TokenAmount = new BigInteger(amount * (decimal)Math.Pow(10, contract.UnitDecimal));



            var functionCallEncoder = new FunctionCallEncoder();
            var approveFunctionABI = ABITypedRegistry.GetFunctionABI<ApproveFunction>();
            string hexValueString = functionCallEncoder.EncodeRequest(approveFunction, approveFunctionABI.Sha3Signature);

            // CallValue is 0 because approve moves no coin; only the ABI data reaches the
            // contract.
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                OwnerAddress = ByteString.CopyFrom(fromAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(hexValueString)),
                CallValue = 0
            };
            // The node is asked to build the approve transaction. When its result flag is false,
            // null is returned instead of a ResultEntity, so callers must handle both null and
            // state 0.
            var transactionExtention = _wallet.TriggerConstantContractAsync(trigger).GetAwaiter().GetResult();

            if (!transactionExtention.Result.Result)
            {
                return null;// 授权交易失败
            }
            else
            {
                Transaction transaction = transactionExtention.Transaction;
                // The memo is overwritten and the fee limit is set to 100000000 sun, which is 100
                // TRX at 1 TRX = 1000000 sun. Both must be set before signing, because the
                // signature covers the raw data.
                transaction.RawData.Data = ByteString.CopyFromUtf8("qq");
                transaction.RawData.FeeLimit = 100000000;
                // account.PrivateKeyDecode must be the key for account.Address, because that
                // address was set as the OwnerAddress of the transaction the node built. The memo
                // and fee limit are already in place, so the signature covers them.
                var transSign = _transactionClient.GetTransactionSign(transaction, account.PrivateKeyDecode);
                // State 1 and the txid mean the node accepted the transaction, not that it was
                // confirmed; a refused one gives state 0 with the node's response code.
                var res = _transactionClient.BroadcastTransactionAsync(transSign).GetAwaiter().GetResult();

                if (res.Result)
                {
                    // The txid is taken from the signed transaction and returned in hash, so the
                    // caller can look it up later; this method does not poll for confirmation.
                    result.hash = transSign.GetTxid();
                    result.state = 1;
                }
                else
                {
                    result.state = 0;
                    result.message = res.Code.ToString();
                }


            }



            return result;
        }


        // 获取主链币基础数量
        public static ResultEntity GetTronChainBalance(ChainEntity chain, AccountEntity account)
        {
            ResultEntity result = new ResultEntity();
            // State 3 marks a missing or malformed address, which is kept apart from state 0 used
            // elsewhere.
            if (string.IsNullOrEmpty(account.Address) || !IsValidTronAddress(account.Address))
            {
                result.state = 3;
                return result;
            }


            var services = AddTronNet(chain);
            var client = services.GetRequiredService<ITronClient>();


            var fromAddress = account.Address;
            // NBitcoin's Base58Check decoder verifies the checksum and returns the address bytes
            // that the protocol Account message takes.
            var fromAddressByte = Encoders.Base58Check.DecodeData(fromAddress);
            ByteString byteString = ByteString.CopyFrom(fromAddressByte);
            TronNet.Protocol.Account accountApi = new TronNet.Protocol.Account
            {
                Address = byteString
            };

            // The async account query is awaited synchronously through GetAwaiter().GetResult(),
            // which blocks the calling thread until the node replies or the call fails. Failures
            // are not caught here.
            var result11 = client.GetWallet().GetProtocol().GetAccountAsync(accountApi);

            var result2 = result11.GetAwaiter().GetResult();

            // The coin balance is kept in sun, at 6 decimals. For example, 2500000 sun becomes
            // 2.5.
            decimal bBalance = (decimal)result2.Balance / (decimal)1000000;
            result.state = 1;
            result.decimalValue = bBalance;

            return result;
        }


        /**  
     * 转Tron (基础币种)。
     */
        public static ResultEntity SendChainToken(ChainEntity chain, AccountEntity account, string to, decimal amount)
        {
            ResultEntity result = new ResultEntity();
            try
            {
                // The sender address is derived from the private key, so account.Address plays no
                // part in this transfer. The recipient string is only decoded later, inside
                // CreateTransactionAsync.
                TronECKey key = new TronECKey(account.PrivateKeyDecode, TronNetwork.MainNet);
                string from = key.GetPublicAddress();
                // The coin amount is scaled to sun. For example, 1.25 becomes 1250000.
                // decimal.ToInt64 drops any fraction below one sun and throws on overflow; that
                // exception is caught below and gives state 0.
                decimal useamount = amount * (decimal)Math.Pow(10, 6);

                long longValue = decimal.ToInt64(useamount);
                var services = AddTronNet(chain);
                var _contractClient = services.GetService<IContractClient>();
                var client = services.GetRequiredService<ITronClient>();
                TronNet.Protocol.Wallet.WalletClient _wallet = client.GetWallet().GetProtocol();
                IWalletClient _walletClient = services.GetService<IWalletClient>();
                ITransactionClient _transactionClient = services.GetService<ITransactionClient>();
                // The transfer is built locally against the newest block instead of being
                // requested from the node. It is then signed with the same key that gave the
                // sender address.
                Task<TransactionExtention> transactionCreate = CreateTransactionAsync(_wallet, from, to, longValue);
                var transactionCreateResult = transactionCreate.GetAwaiter();
                TronNet.Protocol.Transaction transaction = transactionCreateResult.GetResult().Transaction;


                TronNet.Protocol.Transaction transSign = _transactionClient.GetTransactionSign(transaction, account.PrivateKeyDecode);

                // The broadcast is awaited synchronously as well. Its Result flag says whether the
                // node accepted the signed transaction.
                var result11 = _transactionClient.BroadcastTransactionAsync(transSign);

                var result2 = result11.GetAwaiter().GetResult();
                // When the broadcast reply is null, the result is returned unchanged, with its
                // default state.
                if (result2 != null)
                {
                    if (result2.Result)
                    {
                        string txid = transSign.GetTxid();
                        // After an accepted broadcast, the outcome comes from polling the node,
                        // which blocks for up to about 40 seconds.
                        result = TxidState(_wallet, txid);
                    }
                    else
                    {
                        result.state = 0;
                        result.message = result2.Code.ToString();
                    }
                }


            }
            catch (Exception ee)
            {
                // Every failure in building, signing or sending gives state 0 with its cause.
                result.state = 0;
                result.message = ee.Message;
            }
            return result;
        }


        /// <summary>
        /// Sends a TRC20 transfer through TronNet's contract client factory. The wallet client
        /// turns the private key string into an account, and TransferAsync on the TRC20 client
        /// builds, signs and broadcasts the call with the fee limit given in sun.
        /// </summary>
        public async Task TestTransferAsync()
        {
            var serviceProvider = AddTronNet(null);
            var _wallet = serviceProvider.GetService<IWalletClient>();
            var _contractClientFactory = serviceProvider.GetService<IContractClientFactory>();


            string privateStr = "YOUR_PRIVATE_KEY";
            TronECKey tronKey = new TronECKey(privateStr, TronNetwork.Shasta);
            string from = tronKey.GetPublicAddress();
            //函数abi由函数名和参数类型组成。
            var functionABI = ABITypedRegistry.GetFunctionABI<TransferFunction>();

            //私钥
            string privateKey = "YOUR_PRIVATE_KEY";
            var account = _wallet.GetAccount(privateKey);
            //合约地址
            string contractAddress = "TR7NHqjeKQxGTCi8q8ZY4pL8otSzgjLj6t";
            //转账接受方账户
            string to = "TRecipientAddressExample000000000";
            //金额
            int amount = 10;
            //燃料费用，单位是sun，1trx=1000000sun
            long feeAmount = 5000000;
            // CreateClient with ContractProtocol.TRC20 returns the client for TRC20 token calls.
            // In the TransferAsync call, the empty string is the memo and feeAmount is the fee
            // limit.
            var contractClient = _contractClientFactory.CreateClient(ContractProtocol.TRC20);
            var result = await contractClient.TransferAsync(
                          contractAddress, account, to, amount, string.Empty, feeAmount);
        }

        /**  
     * 获取Token
     */
        public static ContractEntity GetContractInfo(ChainEntity chain, ContractEntity contract)
        {
            ContractEntity contractEntity = new ContractEntity();
            // Both checks return state 0 before any node call: a missing contract address and a
            // null chain, the latter because AddTronNet reads chain.Url.
            if (string.IsNullOrEmpty(contract.Address))
            {
                contractEntity.State = 0;
                return contractEntity;
            }
            if (chain == null)
            {
                contractEntity.State = 0;
                return contractEntity;
            }
            var services = AddTronNet(chain);
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contract.Address);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();

            // Four separate constant calls are made against the same contract. If any of them
            // returns no result, the whole method throws.
            string name = GetName(_walletClient, _wallet, contractAddressBytes);
            string symbol = GetSymbol(_walletClient, _wallet, contractAddressBytes);
            int decimals = GetDecimals(_walletClient, _wallet, contractAddressBytes);
            BigInteger totalSupply = GetTotalSupply(_walletClient, _wallet, contractAddressBytes);
            contractEntity.State = 1;
            contractEntity.Name = name;
            contractEntity.Symbol = symbol;
            // UnitDecimal is read from the chain here, so the returned entity can be passed
            // straight to getAllowance, tokenApprove, GetTokenBalance and the swap methods, which
            // all scale by it.
            contractEntity.UnitDecimal = decimals;

            // Total supply is divided by 10^decimals in BigInteger arithmetic, so the fraction is
            // dropped. For example, 1234567890 raw at 6 decimals becomes "1234". The 10^decimals
            // value passes through a double first.
            contractEntity.TotalSupply = ((totalSupply) / new BigInteger(Math.Pow(10, (double)contractEntity.UnitDecimal))).ToString();
            return contractEntity;
        }

        /**  
     * 获取Token余额
     */
        public static ResultEntity GetTokenBalance(ChainEntity chain, ContractEntity contract, string ownerAddress)
        {
            ResultEntity result = new ResultEntity();
            if (string.IsNullOrEmpty(contract.Address))
            {
                result.state = 0;
                return result;
            }
            var services = AddTronNet(chain);
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contract.Address);
            // The owner address is used twice: its last 20 bytes form the ABI argument to
            // balanceOf, and its full 21 bytes form the trigger's OwnerAddress.
            byte[] ownerAddressBytes = Base58Encoder.DecodeFromBase58Check(ownerAddress);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();

            var balanceOfFunction = new BalanceOfFunction();

            byte[] bytes = new byte[20];
            Array.Copy(ownerAddressBytes, 1, bytes, 0, bytes.Length);
            string hexV = "0x" + ByteArrary.ToHex(bytes);
            balanceOfFunction.Owner = hexV;

            var functionCallEncoder = new FunctionCallEncoder();
            var balanceOfFunctionABI = ABITypedRegistry.GetFunctionABI<BalanceOfFunction>();
            string hexValueString = functionCallEncoder.EncodeRequest(balanceOfFunction, balanceOfFunctionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                OwnerAddress = ByteString.CopyFrom(ownerAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(hexValueString))
            };
            // The read runs on the node with no signing. An empty ConstantResult makes the index
            // on the next line throw, as in getAllowance.
            var transactionExtention = _wallet.TriggerConstantContract(trigger);
            var constantResult = ByteArrary.ToHex(transactionExtention.ConstantResult[0].ToByteArray());
            var balance = new FunctionCallDecoder().DecodeOutput<BigInteger>(constantResult,
                    new TronNet.ABI.Model.Parameter("uint256", "d", 1));
            // Raw units are scaled down by the decimals stored on the entity passed in, not by
            // decimals read from the chain. A wrong UnitDecimal therefore gives a wrong balance.
            result.decimalValue = (decimal)balance / (decimal)Math.Pow(10, contract.UnitDecimal);
            result.state = 1;

            return result;
        }

        /**  
     * 获取合约发行总量
     */
        public static ResultEntity GetContractTotalSupply(ChainEntity chain, AccountEntity account, ContractEntity contractEntity)
        {
            ResultEntity result = new ResultEntity();
            if (string.IsNullOrEmpty(contractEntity.Address))
            {
                result.state = 0;
                return result;
            }
            var services = AddTronNet(chain);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contractEntity.Address);
            // GetTotalSupply throws when the node returns no constant result. There is no
            // try/catch here, so that exception reaches the caller instead of becoming state 0.
            BigInteger totalSupply = GetTotalSupply(_walletClient, _wallet, contractAddressBytes);
            // The total supply is returned unscaled, in raw units, in bigValue.
            result.bigValue = totalSupply;
            result.state = 1;

            return result;
        }

        /// <summary>
        /// The same built transaction is sent two ways. It is first signed locally through
        /// ITransactionClient and broadcast, then signed by the node through GetTransactionSign2
        /// with the raw key in the request, and broadcast again. Both use identical raw data, so
        /// they carry the same txid.
        /// </summary>
        public async Task TestTransactionSignAsync()
        {
            string privateStr = "YOUR_PRIVATE_KEY";
            TronECKey tronKey = new TronECKey(privateStr, TronNetwork.MainNet);
            string from = tronKey.GetPublicAddress();
            string to = "TRecipientAddressExample000000000";
            // The amount is in sun, so 1000000 is 1 TRX.
            long amount = 1000000;

            var serviceProvider = AddTronNet(null);
            var tronClient = serviceProvider.GetRequiredService<ITronClient>();
            var _wallet = tronClient.GetWallet().GetProtocol();
            var walletClient = serviceProvider.GetService<IWalletClient>();
            var transactionClient = serviceProvider.GetService<ITransactionClient>();

            var transactionExtension = await CreateTransactionAsync(_wallet, from, to, amount);
            var transaction = transactionExtension.Transaction;
            var signedTransaction = transactionClient.GetTransactionSign(transaction, privateStr);
            var result = await transactionClient.BroadcastTransactionAsync(signedTransaction);
            if (result.Result)
            {
                Console.WriteLine("交易成功！");
            }
            else
            {
                Console.WriteLine($"交易失败: {result.Code}");
            }

            // The TransactionSign request carries the private key bytes parsed from hex, together
            // with the unsigned transaction from above, so the node performs the signing.
            TransactionSign transSign = new TransactionSign
            {
                PrivateKey = ByteString.CopyFrom(ByteArrary.HexToByteArray(privateStr)),
                Transaction = transaction
            };
            var transactionSignExtention = await _wallet.GetTransactionSign2Async(transSign);
            var transactionSigned = transactionSignExtention.Transaction;
            var result1 = await _wallet.BroadcastTransactionAsync(transactionSigned);
        }


        private static async Task<TransactionExtention> CreateTransactionAsync(TronNet.Protocol.Wallet.WalletClient _wallet, string from, string to, long amount)
        {
            // Both addresses are Base58Check strings. A wrong checksum or bad characters make the
            // decoder fail before any network call.
            byte[] fromAddress = Encoders.Base58Check.DecodeData(from);
            byte[] toAddress = Encoders.Base58Check.DecodeData(to);

            // Amount is in sun and is taken as given; scaling from TRX is done by the caller, as
            // SendChainToken does.
            TronNet.Protocol.TransferContract transferContract = new TronNet.Protocol.TransferContract
            {
                OwnerAddress = ByteString.CopyFrom(fromAddress),
                ToAddress = ByteString.CopyFrom(toAddress),
                Amount = amount,
            };

            TronNet.Protocol.Transaction transaction = new TronNet.Protocol.Transaction();
            TronNet.Protocol.Transaction.Types.Contract contract = new TronNet.Protocol.Transaction.Types.Contract();

            var transferFunction = new TransferFunction();

            try
            {
                // If the transfer contract cannot be packed, a failed extension with OtherError is
                // returned instead of throwing.
                contract.Parameter = Any.Pack(transferContract);
            }
            catch (Exception ex)
            {
                return new TransactionExtention
                {
                    Result = new TronNet.Protocol.Return
                    {
                        Result = false,
                        Code = TronNet.Protocol.Return.Types.response_code.OtherError
                    }
                };
            }

            // The newest block is fetched only after packing succeeds. Its header supplies the
            // expiration time and the reference block fields, and this is the only awaited call in
            // the method.
            TronNet.Protocol.BlockExtention newestBlock = await _wallet.GetNowBlock2Async(new TronNet.Protocol.EmptyMessage());
            contract.Type = TronNet.Protocol.Transaction.Types.Contract.Types.ContractType.TransferContract;

            // A fresh raw message is built with exactly one contract entry, the TransferContract
            // packed above.
            transaction.RawData = new TronNet.Protocol.Transaction.Types.raw();
            transaction.RawData.Contract.Add(contract);
            // The timestamp is in Unix milliseconds, like the block timestamp.
            transaction.RawData.Timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Expiration is set from the newest block's timestamp plus 36000000. The block
            // timestamp is in milliseconds, so this is 10 hours later.
            transaction.RawData.Expiration = newestBlock.BlockHeader.RawData.Timestamp + 36000000;

            // The reference block fields tie the transaction to a recent block: RefBlockBytes
            // holds bytes 6 and 7 of the 8-byte block height, and RefBlockHash holds bytes 8 to 15
            // of the block header hash.
            long blockHeight = newestBlock.BlockHeader.RawData.Number;
            // The header's raw data is serialized and hashed with Sha256Sm3Hash.Of. The reference
            // hash below is a slice of that digest.
            byte[] blockHash = TronNet.Crypto.Sha256Sm3Hash.Of(newestBlock.BlockHeader.RawData.ToByteArray()).GetBytes();
            ByteBuffer bb = ByteBuffer.Allocate(8);
            // The block height is written as a long into an 8-byte buffer, which is sliced below
            // for RefBlockBytes.
            bb.PutLong(blockHeight);
            byte[] refBlockNum = bb.ToArray();
            transaction.RawData.RefBlockHash = ByteString.CopyFrom(ArrayExtension.SubArray(blockHash, 8, 8));
            transaction.RawData.RefBlockBytes = ByteString.CopyFrom(ArrayExtension.SubArray(refBlockNum, 6, 2));

            // The txid stored here is computed before signing, from raw data that is already
            // complete.
            TronNet.Protocol.TransactionExtention transactionExtension = new TronNet.Protocol.TransactionExtention
            {
                Transaction = transaction,
                Txid = ByteString.CopyFromUtf8(transaction.GetTxid()),
                Result = new TronNet.Protocol.Return
                {
                    Result = true,
                    Code = TronNet.Protocol.Return.Types.response_code.Success
                }
            };

            return transactionExtension;
        }

        /// <summary>
        /// Parses a serialized transaction, appends a signature made with the given private key
        /// bytes and returns the re-serialized transaction. The result can be signed again by
        /// another key, and each call adds one more signature.
        /// </summary>
        private byte[] SignTransaction2Byte(byte[] transaction, byte[] privateKey, TronNet.Protocol.Transaction transactionSigned)
        {

            // The second argument marks the bytes as a private key, so ecKeyPair can sign.
            ECKey ecKeyPair = new ECKey(privateKey, true);
            // The signature is over the SHA-256 of the raw data only. Existing signatures are
            // kept, and the new one is appended.
            TronNet.Protocol.Transaction transactionCrude = TronNet.Protocol.Transaction.Parser.ParseFrom(transaction);
            byte[] rawdata = transactionCrude.RawData.ToByteArray();
            byte[] hash = rawdata.ToSHA256Hash();
            // The signature object is turned into bytes with ToByteArray and added as-is to the
            // Signature list.
            byte[] sign = ecKeyPair.Sign(hash).ToByteArray();
            transactionCrude.Signature.Add(ByteString.CopyFrom(sign));

            return transactionCrude.ToByteArray();
        }



        /// <summary>
        /// symbol() is called with only the contract address and selector; no OwnerAddress is set,
        /// because the read needs no caller.
        /// </summary>
        private static string GetSymbol(IWalletClient _walletClient, TronNet.Protocol.Wallet.WalletClient wallet, byte[] contractAddressBytes)
        {
            var function = new SymbolFunction();
            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<SymbolFunction>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = wallet.TriggerConstantContract(trigger);
            // An empty ConstantResult makes this index throw, which GetContractInfo passes on to
            // its caller.
            var constantResult = ByteArrary.ToHex(transactionExtention.ConstantResult[0].ToByteArray());

            // The ABI string is decoded from its offset and length words. Any NUL bytes in it
            // become spaces, 0x04 bytes are removed, and the result is trimmed.
            constantResult = new FunctionCallDecoder().DecodeSimpleTypeOutput<string>(
                    new TronNet.ABI.Model.Parameter("string", "d", 1), constantResult);
            constantResult = constantResult.Replace('\0', ' ');
            constantResult = constantResult.Replace("\u0004", "");


            return constantResult.Trim();
        }


        /// <summary>
        /// Reads the contract's name() the same way as GetSymbol: no owner address, one constant
        /// call and the first result only.
        /// </summary>
        private static string GetName(IWalletClient _walletClient, TronNet.Protocol.Wallet.WalletClient wallet, byte[] contractAddressBytes)
        {
            var function = new NameFunction();
            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<NameFunction>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = wallet.TriggerConstantContract(trigger);
            var constantResult = ByteArrary.ToHex(transactionExtention.ConstantResult[0].ToByteArray());
            // The name is decoded like the symbol, but without removing 0x04 bytes.
            string name = new FunctionCallDecoder().DecodeSimpleTypeOutput<string>(
                    new TronNet.ABI.Model.Parameter("string", "d", 1), constantResult);
            name = name.Replace('\0', ' ');
            name = name.Trim();
            return name;
        }
        /// <summary>
        /// totalSupply() is read unscaled. GetContractInfo divides it by 10^decimals, while
        /// GetContractTotalSupply returns it as read.
        /// </summary>
        private static BigInteger GetTotalSupply(IWalletClient _walletClient, TronNet.Protocol.Wallet.WalletClient wallet, byte[] contractAddressBytes)
        {
            var function = new TotalSupplyFunction();
            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<TotalSupplyFunction>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = wallet.TriggerConstantContract(trigger);
            var constantResult = ByteArrary.ToHex(transactionExtention.ConstantResult[0].ToByteArray());
            var totalSupply = new FunctionCallDecoder().DecodeOutput<BigInteger>(constantResult,
                    new TronNet.ABI.Model.Parameter("uint256", "d", 1));
            return totalSupply;
        }
        /// <summary>
        /// decimals() is read through a constant call with no owner. An empty result throws at the
        /// index below.
        /// </summary>
        private static int GetDecimals(IWalletClient _walletClient, TronNet.Protocol.Wallet.WalletClient wallet, byte[] contractAddressBytes)
        {
            var function = new DecimalsFunction();
            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<DecimalsFunction>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = wallet.TriggerConstantContract(trigger);
            var constantResult = ByteArrary.ToHex(transactionExtention.ConstantResult[0].ToByteArray());
            // decimals is decoded as a uint8 into an int, so values fall in the range 0 to 255.
            var decimals = new FunctionCallDecoder().DecodeOutput<int>(constantResult,
                    new TronNet.ABI.Model.Parameter("uint8", "d", 1));
            return decimals;
        }

        /// <summary>
        /// Sends a TRC20 transfer to toAddress. The sender is account.Address in the trigger, and
        /// the signature comes from account.PrivateKeyDecode. The contract address is not checked
        /// for emptiness first, and nothing here is caught, so decoding or node errors reach the
        /// caller.
        /// </summary>
        public static ResultEntity TokenTransfer(ChainEntity chain, AccountEntity account, ContractEntity contract, string toAddress, decimal amount)
        {
            ResultEntity result = new ResultEntity();
            var services = AddTronNet(chain);
            var client = services.GetRequiredService<ITronClient>();
            var _walletClient = client.GetWallet();
            IWalletClient walletClient = services.GetService<IWalletClient>();
            ITransactionClient _transactionClient = services.GetService<ITransactionClient>();

            var contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contract.Address);
            byte[] toAddressBytes = Base58Encoder.DecodeFromBase58Check(toAddress);
            byte[] fromAddressBytes = Base58Encoder.DecodeFromBase58Check(account.Address);
            var wallet = _walletClient.GetProtocol();



            //函数abi由函数名和参数类型组成。
            var functionABI = ABITypedRegistry.GetFunctionABI<TransferFunction>();

            byte[] hexAddress = new byte[20];
            // Only the recipient is an ABI argument. The amount leaves from the trigger's
            // OwnerAddress.
            Array.Copy(toAddressBytes, 1, hexAddress, 0, hexAddress.Length);
            string hexV = "0x" + ByteArrary.ToHex(hexAddress);


            decimal useamount = amount;
            // With zero decimals the amount is sent as given and only rounded. For example, 12.5
            // at 6 decimals becomes 12500000 raw units.
            if (contract.UnitDecimal > 0)
            {
                useamount = amount * (Convert.ToDecimal(Math.Pow(10, contract.UnitDecimal)));
            }

            // Math.Round on a decimal rounds halves to the even neighbour, so 2.5 raw units
            // becomes 2 and 3.5 becomes 4.
            TransferFunction trc20Transfer = new TransferFunction
            {
                To = hexV,
                TokenAmount = new BigInteger(Math.Round(useamount))
            };

            var functionCallEncoder = new FunctionCallEncoder();
            string encodedHex = functionCallEncoder.EncodeRequest(trc20Transfer, functionABI.Sha3Signature);

            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                OwnerAddress = ByteString.CopyFrom(fromAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(encodedHex)),
                CallValue = 0
            };
            // The node builds the transfer transaction from the trigger, and its Result flag is
            // checked before any signing.
            var transactionExtention = wallet.TriggerConstantContractAsync(trigger).GetAwaiter().GetResult();
            if (!transactionExtention.Result.Result)
            {
                // A failed build returns null. After that, an accepted broadcast gives the txid and
                // state 1, and a refused one state 0 with the node's response code; the
                // confirmation is not checked.
                return null;
            }

            Transaction transaction = transactionExtention.Transaction;

            // The same memo and 100000000-sun fee limit as tokenApprove are set before signing.
            transaction.RawData.Data = ByteString.CopyFromUtf8("qq");
            transaction.RawData.FeeLimit = 100000000;

            // account.PrivateKeyDecode must match account.Address, because that address is the
            // OwnerAddress inside the transaction being signed.
            var transSign = _transactionClient.GetTransactionSign(transaction, account.PrivateKeyDecode);
            var res = _transactionClient.BroadcastTransactionAsync(transSign).GetAwaiter().GetResult();
            if (res.Result)
            {
                result.hash = transSign.GetTxid();
                result.state = 1;
            }
            else
            {
                result.state = 0;
                result.message = res.Code.ToString();
            }
            return result;
        }






        /// <summary>
        /// Reads factory() from the given contract and returns the address in Base58Check form. An
        /// empty result throws at the index below.
        /// </summary>
        public static string getDexFactory(ChainEntity chain, string contractAddress)
        {
            var services = AddTronNet(chain);
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contractAddress);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();

            var function = new FactoryFunction();
            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<FactoryFunction>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = _wallet.TriggerConstantContract(trigger);


            // The 32-byte ABI word is turned to hex and then Base58Check-encoded with prefix 0x41.
            // This gives the address form that this code expects as the returned value.
            string base64Str = transactionExtention.ConstantResult[0].ToBase64();
            // The base64 round trip only turns the ByteString into a byte array. The hex that
            // follows is the full 32-byte ABI word, with no dashes.
            byte[] bytes = Convert.FromBase64String(base64Str);
            string hex = BitConverter.ToString(bytes).Replace("-", "");
            byte coin_address_magic_num = 0x41;
            string result = Base58Encoder.EncodeFromHex(hex, coin_address_magic_num);

            return result;
        }

        /// <summary>
        /// Reads token0() from the pair at contractAddress and returns it in Base58Check form, with
        /// the same conversion as getDexFactory.
        /// </summary>
        public static string getToken0(ChainEntity chain, string contractAddress)
        {
            var services = AddTronNet(chain);
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contractAddress);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();

            var function = new Token0Function();
            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<Token0Function>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = _wallet.TriggerConstantContract(trigger);
            // Only this lookup returns null on an empty result. getReserves relies on that to
            // leave its state at 0.
            if (transactionExtention.ConstantResult.Count == 0)
            {
                return null;
            }

            string base64Str = transactionExtention.ConstantResult[0].ToBase64();
            byte[] bytes = Convert.FromBase64String(base64Str);
            string hex = BitConverter.ToString(bytes).Replace("-", "");
            byte coin_address_magic_num = 0x41;
            string result = Base58Encoder.EncodeFromHex(hex, coin_address_magic_num);

            return result;
        }

        /// <summary>
        /// Works like getToken0, but it has no empty-result check, so ConstantResult[0] throws when
        /// the call returns nothing.
        /// </summary>
        public static string getToken1(ChainEntity chain, string contractAddress)
        {
            var services = AddTronNet(chain);
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contractAddress);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();

            var function = new Token1Function();
            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<Token1Function>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = _wallet.TriggerConstantContract(trigger);



            
            string base64Str = transactionExtention.ConstantResult[0].ToBase64();
            byte[] bytes = Convert.FromBase64String(base64Str);
            string hex = BitConverter.ToString(bytes).Replace("-", "");
            byte coin_address_magic_num = 0x41;
            string result = Base58Encoder.EncodeFromHex(hex, coin_address_magic_num);

            return result;
        }


        public static ResultEntity getReserves(ChainEntity chain, string lpAddress, ContractEntity contractA, ContractEntity contractB)
        {
            ResultEntity result = new ResultEntity();
            var services = AddTronNet(chain);
            // lpAddress is the pair contract. The same address is passed to getToken0 below.
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(lpAddress);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();

            var function = new ReservesFunction();
            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<ReservesFunction>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = _wallet.TriggerConstantContract(trigger);
            // An empty result throws here, before the token0 lookup runs.
            var constantResult = ByteArrary.ToHex(transactionExtention.ConstantResult[0].ToByteArray());

            var fun = new FunctionCallDecoder();
            // The reserves tuple is decoded into ReservesOutFunction; the single uint256 parameter
            // passed alongside does not define its layout here.
            var reserves = fun.DecodeOutput<ReservesOutFunction>(constantResult, new TronNet.ABI.Model.Parameter("uint256", "d", 1));


            // getToken0 builds a second service provider and makes its own call to the same pair,
            // so the reserves and token0 come from two separate requests.
            string tokenA = getToken0(chain, lpAddress);
            // When token0 cannot be read, state stays 0 and both values are left at their
            // defaults.
            if (!string.IsNullOrEmpty(tokenA))
            {
                // Reserves are matched to contractA and contractB by comparing token0 with
                // contractA, ignoring case. decimalValue is always contractA's side and
                // decimalValue1 is always contractB's side, each scaled by its own decimals.
                if (tokenA.ToUpper() == contractA.Address.ToUpper())
                {

                    // For example, Reserves0 of 5000000 with contractA at 6 decimals gives a
                    // decimalValue of 5.
                    result.decimalValue =    (decimal)reserves.Reserves0 / (decimal)Math.Pow(10, contractA.UnitDecimal);
                    result.decimalValue1 =    (decimal)reserves.Reserves1 / (decimal)Math.Pow(10, contractB.UnitDecimal);
                }
                else
                {

                    // token0 did not match contractA, so the pair is taken to be ordered the other
                    // way: Reserves1 belongs to contractA and Reserves0 to contractB.
                    result.decimalValue = (decimal)reserves.Reserves1 / (decimal)Math.Pow(10, contractA.UnitDecimal);
                    result.decimalValue1 = (decimal)reserves.Reserves0 / (decimal)Math.Pow(10, contractB.UnitDecimal);
                }
                result.state = 1;
            }


            return result;
        }





        /// <summary>
        /// Swaps an exact amount of path[0]'s token for path[1]'s token through the router in
        /// routerContract. The signer, the trigger owner and the receiver of the output are all the
        /// account derived from the private key.
        /// </summary>
        public static ResultEntity swapExactTokensForTokens(ChainEntity chain, AccountEntity accountEntity, ContractEntity routerContract, ContractEntity contractA, ContractEntity contractB, SwapEntity swapEntity)
        {
            ResultEntity result = new ResultEntity();
            string accountEntityPrivate = accountEntity.PrivateKeyDecode;
            // The hex private key is uppercased before the key and account are built from it. The
            // sender address comes from this key, not from accountEntity.Address.
            accountEntityPrivate = accountEntityPrivate.ToUpper();
            TronECKey key = new TronECKey(accountEntityPrivate, TronNetwork.MainNet);
            string from = key.GetPublicAddress();
            // TronAccount built from the same uppercased key supplies the address used in the
            // trigger and the key used for signing below.
            var pri_account = new TronAccount(accountEntityPrivate, TronNetwork.MainNet);

            string routerAddress = routerContract.Address;

            var services = AddTronNet(chain);

            var client = services.GetRequiredService<ITronClient>();
            var _walletClient = client.GetWallet();
            IWalletClient walletClient = services.GetService<IWalletClient>();
            ITransactionClient _transactionClient = services.GetService<ITransactionClient>();

            // The router is the contract called, so its 21-byte address goes into ContractAddress.
            var toBytes = Base58Encoder.DecodeFromBase58Check(routerAddress);
            var fromBytes = Base58Encoder.DecodeFromBase58Check(pri_account.Address);
            var ownerBytes = Base58Encoder.DecodeFromBase58Check(pri_account.Address);







            var wallet = _walletClient.GetProtocol();


            //函数abi由函数名和参数类型组成。
            var functionABI = ABITypedRegistry.GetFunctionABI<SwapExactTokensForTokens>();






            try
            {

                byte[] toAdd = new byte[20];
                // The swap output goes to the signing account's own 20-byte address.
                Array.Copy(fromBytes, 1, toAdd, 0, toAdd.Length);
                string toAddress = "0x" + ByteArrary.ToHex(toAdd);

                // Only the first two entries of swapEntity.Path are used, so the path is always a
                // direct pair. Fewer than two entries throws, and the catch returns the default
                // result.
                string[] path = new string[] { swapEntity.Path[0], swapEntity.Path[1] };
                byte[] toAdd1 = new byte[20];
                var destAddr1 = Base58Encoder.DecodeFromBase58Check(path[0]);
                Array.Copy(destAddr1, 1, toAdd1, 0, toAdd1.Length);
                // Each path entry is turned into the 0x hex of its 20-byte id, the form the ABI
                // encoder takes for the router's address array.
                path[0] = "0x" + ByteArrary.ToHex(toAdd1);

                byte[] toAdd2 = new byte[20];
                var destAddr2 = Base58Encoder.DecodeFromBase58Check(path[1]);
                Array.Copy(destAddr2, 1, toAdd2, 0, toAdd2.Length);
                path[1] = "0x" + ByteArrary.ToHex(toAdd2);

                // amountIn is an amount of path[0]'s token, so it is scaled by contractA's decimals,
                // as in the fee-on-transfer variant. AmountOutMin is 0 in all swaps.
                BigInteger amountIn = new BigInteger(swapEntity.AmountIn * (decimal)Math.Pow(10, contractA.UnitDecimal));

                // Deadline is the current Unix time from GetSeconds plus 15000 seconds, a little
                // over four hours. For example, a time of 1700000000 gives 1700015000.
                SwapExactTokensForTokens swapFunction = new SwapExactTokensForTokens
                {
                    AmountIn = amountIn,
                    AmountOutMin = 0,
                    Path = path,
                    To = toAddress,
                    Deadline = GetSeconds(DateTime.UtcNow) + 15000,
                    AmountToSend = 0
                };

                var functionCallEncoder = new FunctionCallEncoder();
                string encodedHex = functionCallEncoder.EncodeRequest(swapFunction, functionABI.Sha3Signature);

                // No coin is attached. The router takes path[0]'s token from the signer, so the
                // signer needs an allowance for the router on that token first, which tokenApprove
                // can set.
                var trigger = new TriggerSmartContract
                {
                    ContractAddress = ByteString.CopyFrom(toBytes),
                    OwnerAddress = ByteString.CopyFrom(ownerBytes),
                    Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(encodedHex)),
                    CallValue = 0
                };
                var transactionExtention = wallet.TriggerConstantContractAsync(trigger).GetAwaiter().GetResult();
                if (!transactionExtention.Result.Result)
                {
                    long feeLimit = transactionExtention.Transaction.RawData.FeeLimit;
                    return null;
                }

                Transaction transaction = transactionExtention.Transaction;

                transaction.RawData.Data = ByteString.CopyFromUtf8("qq");
                transaction.RawData.FeeLimit = 100000000;

                // The transaction is signed with pri_account's key, the same one whose address was
                // set as OwnerAddress.
                var transSign = _transactionClient.GetTransactionSign(transaction, pri_account.PrivateKey);
                var res = _transactionClient.BroadcastTransactionAsync(transSign).GetAwaiter().GetResult();
                // Only an accepted broadcast is polled for confirmation. A rejected broadcast
                // gives state 0 with the node's response code as the message.
                if (res.Result)
                {
                    string txid = transSign.GetTxid();

                    result = TxidState(wallet, txid);
                    // The caller's SwapEntity is updated in place with the same state code as the
                    // returned result.
                    swapEntity.State = result.state;

                }
                else
                {
                    result.state = 0;
                    swapEntity.State = result.state;
                    result.message = res.Code.ToString();
                }
            }
            catch (Exception ee)
            {
                // On an exception, the result so far is returned, not null, even though build
                // failures above return null.
                return result;
            }

            return result;
        }







        /// <summary>
        /// Follows swapExactTokensForTokens step for step, but encodes the router's fee-on-transfer
        /// variant of the swap function. It keeps the same two-entry path, zero minimum output,
        /// contractA scaling, deadline, memo and fee limit.
        /// </summary>
        public static ResultEntity swapExactTokensForTokensSupportingFeeOnTransferTokens(ChainEntity chain, AccountEntity accountEntity, ContractEntity routerContract, ContractEntity contractA, ContractEntity contractB, SwapEntity swapEntity)
        {
            ResultEntity result = new ResultEntity();
            string accountEntityPrivate = accountEntity.PrivateKeyDecode;
            accountEntityPrivate = accountEntityPrivate.ToUpper();
            TronECKey key = new TronECKey(accountEntityPrivate, TronNetwork.MainNet);
            string from = key.GetPublicAddress();
            var pri_account = new TronAccount(accountEntityPrivate, TronNetwork.MainNet);

            string routerAddress = routerContract.Address;

            var services = AddTronNet(chain);

            var client = services.GetRequiredService<ITronClient>();
            var _walletClient = client.GetWallet();
            IWalletClient walletClient = services.GetService<IWalletClient>();
            ITransactionClient _transactionClient = services.GetService<ITransactionClient>();

            var toBytes = Base58Encoder.DecodeFromBase58Check(routerAddress);
            var fromBytes = Base58Encoder.DecodeFromBase58Check(pri_account.Address);
            var ownerBytes = Base58Encoder.DecodeFromBase58Check(pri_account.Address);







            var wallet = _walletClient.GetProtocol();


            //函数abi由函数名和参数类型组成。
            var functionABI = ABITypedRegistry.GetFunctionABI<SwapExactTokensForTokensSupportingFeeOnTransferTokens>();






            try
            {

                byte[] toAdd = new byte[20];
                Array.Copy(fromBytes, 1, toAdd, 0, toAdd.Length);
                string toAddress = "0x" + ByteArrary.ToHex(toAdd);

                string[] path = new string[] { swapEntity.Path[0], swapEntity.Path[1] };
                byte[] toAdd1 = new byte[20];
                var destAddr1 = Base58Encoder.DecodeFromBase58Check(path[0]);
                Array.Copy(destAddr1, 1, toAdd1, 0, toAdd1.Length);
                path[0] = "0x" + ByteArrary.ToHex(toAdd1);

                byte[] toAdd2 = new byte[20];
                var destAddr2 = Base58Encoder.DecodeFromBase58Check(path[1]);
                Array.Copy(destAddr2, 1, toAdd2, 0, toAdd2.Length);
                path[1] = "0x" + ByteArrary.ToHex(toAdd2);

                BigInteger amountIn = new BigInteger(swapEntity.AmountIn * (decimal)Math.Pow(10, contractA.UnitDecimal));

                SwapExactTokensForTokensSupportingFeeOnTransferTokens swapFunction = new SwapExactTokensForTokensSupportingFeeOnTransferTokens
                {
                    AmountIn = amountIn,
                    AmountOutMin = 0,
                    Path = path,
                    To = toAddress,
                    Deadline = GetSeconds(DateTime.UtcNow) + 15000,
                    AmountToSend = 0
                };

                var functionCallEncoder = new FunctionCallEncoder();
                string encodedHex = functionCallEncoder.EncodeRequest(swapFunction, functionABI.Sha3Signature);

                var trigger = new TriggerSmartContract
                {
                    ContractAddress = ByteString.CopyFrom(toBytes),
                    OwnerAddress = ByteString.CopyFrom(ownerBytes),
                    Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(encodedHex)),
                    CallValue = 0
                };
                var transactionExtention = wallet.TriggerConstantContractAsync(trigger).GetAwaiter().GetResult();
                if (!transactionExtention.Result.Result)
                {
                    return null;
                }

                Transaction transaction = transactionExtention.Transaction;

                transaction.RawData.Data = ByteString.CopyFromUtf8("qq");
                transaction.RawData.FeeLimit = 100000000;

                var transSign = _transactionClient.GetTransactionSign(transaction, pri_account.PrivateKey);
                var res = _transactionClient.BroadcastTransactionAsync(transSign).GetAwaiter().GetResult();

                // In this variant, confirmation is polled whatever the broadcast reply was.
                string txid1 = transSign.GetTxid();

                result = TxidState(wallet, txid1);
                // The caller's SwapEntity is given the state from TxidState: 1, 0 or 2.
                swapEntity.State = result.state;
            }
            catch (Exception ee)
            {
                // On an exception, the default result built at the start is returned, not null.
                return result;
            }

            return result;
        }





        /// <summary>
        /// Reads WETH() from the given router contract and returns it in Base58Check form with the
        /// 0x41 prefix, as getDexFactory does. An empty result throws.
        /// </summary>
        public static string getDexWETH(ChainEntity chain, string contractAddress)
        {
            var services = AddTronNet(chain);
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contractAddress);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();

            var function = new WETHFunction();
            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<WETHFunction>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = _wallet.TriggerConstantContract(trigger);



            string base64Str = transactionExtention.ConstantResult[0].ToBase64();
            byte[] bytes = Convert.FromBase64String(base64Str);
            string hex = BitConverter.ToString(bytes).Replace("-", "");
            byte coin_address_magic_num = 0x41;
            string result = Base58Encoder.EncodeFromHex(hex, coin_address_magic_num);

            return result;
        }

        /// <summary>
        /// An async TRC20 transfer. Unlike TokenTransfer, it reads decimals from the chain and
        /// takes the memo and fee limit from the caller. It returns the txid when the broadcast is
        /// accepted, and null in every other case.
        /// </summary>
        public async Task<string> TransferAsync(ChainEntity chain, AccountEntity account, string contractAddress, ITronAccount ownerAccount, string toAddress, decimal amount, string memo, long feeLimit)
        {
            var services = AddTronNet(chain);
            var client = services.GetRequiredService<ITronClient>();
            var _walletClient = client.GetWallet();

            IWalletClient walletClient = services.GetService<IWalletClient>();
            ITransactionClient _transactionClient = services.GetService<ITransactionClient>();
            var contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contractAddress);
            // These bytes are the recipient's. Only their last 20 bytes become the ABI To
            // argument.
            byte[] callerAddressBytes = Base58Encoder.DecodeFromBase58Check(toAddress);
            byte[] ownerAddressBytes = Base58Encoder.DecodeFromBase58Check(ownerAccount.Address);
            var wallet = _walletClient.GetProtocol();

            //函数abi由函数名和参数类型组成。
            var functionABI = ABITypedRegistry.GetFunctionABI<TransferFunction>();





            try
            {
                // The contract record is fetched first. A failed lookup throws, and the catch
                // below then returns null.
                var _contractAccount = await wallet.GetContractAsync(new BytesMessage
                {
                    Value = ByteString.CopyFrom(contractAddressBytes)
                }, _walletClient.GetHeaders());


                byte[] hexAddress = new byte[20];
                Array.Copy(callerAddressBytes, 1, hexAddress, 0, hexAddress.Length);
                string hexV = "0x" + ByteArrary.ToHex(hexAddress);
                // Decimals are read from the chain here, not from an entity, so the scaling always
                // matches the contract.
                var decimals = GetDecimals(_walletClient, wallet, contractAddressBytes);

                decimal useamount = amount;
                if (decimals > 0)
                {
                    useamount = amount * (Convert.ToDecimal(Math.Pow(10, decimals)));
                }

                TransferFunction trc20Transfer = new TransferFunction
                {
                    To = hexV,
                    TokenAmount = new BigInteger(Math.Round(useamount))
                };

                var functionCallEncoder = new FunctionCallEncoder();
                string encodedHex = functionCallEncoder.EncodeRequest(trc20Transfer, functionABI.Sha3Signature);

                var trigger = new TriggerSmartContract
                {
                    ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                    OwnerAddress = ByteString.CopyFrom(ownerAddressBytes),
                    Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(encodedHex)),
                    CallValue = 0
                };
                // The headers from the wallet client are passed with this call, as with the
                // contract lookup.
                var transactionExtention = await wallet.TriggerConstantContractAsync(trigger,
                    _walletClient.GetHeaders());
                if (!transactionExtention.Result.Result)
                {
                    return null;
                }

                Transaction transaction = transactionExtention.Transaction;
                // A build that reports Failed in its first Ret entry is treated like a failed
                // build and gives null.
                if (transaction.Ret.Count > 0 && transaction.Ret[0].Ret == Transaction.Types.Result.Types.code.Failed)
                {
                    return null;
                }

                // The memo is encoded as UTF-8, and feeLimit is in sun; for example, 5000000 is 5
                // TRX.
                transaction.RawData.Data = ByteString.CopyFromUtf8(memo);
                transaction.RawData.FeeLimit = feeLimit;

                // ownerAccount's key signs, and its address was the OwnerAddress in the trigger,
                // so the signature matches the owner.
                var transSign = _transactionClient.GetTransactionSign(transaction, ownerAccount.PrivateKey);
                var result = await _transactionClient.BroadcastTransactionAsync(transSign);

                // The txid is returned when the node accepted the transaction. A refused broadcast
                // and every exception give null.
                return result.Result ? transSign.GetTxid() : null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the pair address for two tokens and returns it in message, with state 1. No
        /// check here catches an empty result, and errors reach the caller.
        /// </summary>
        public static ResultEntity GetLP(ChainEntity chain, string contractRouter, string contractAAddress, string contractBAddress)
        {
            ResultEntity result = new ResultEntity();
            var services = AddTronNet(chain);
            // The address given as contractRouter must be one that answers getPair, such as the
            // factory returned by getDexFactory.
            byte[] contractAddressBytes = Base58Encoder.DecodeFromBase58Check(contractRouter);
            var tronClient = services.GetRequiredService<ITronClient>();
            var _walletClient = tronClient.GetWallet();
            var _wallet = tronClient.GetWallet().GetProtocol();

            var function = new GetPairFunction();
            byte[] bytes = new byte[20];
            byte[] fromAddressBytes = Base58Encoder.DecodeFromBase58Check(contractAAddress);
            Array.Copy(fromAddressBytes, 1, bytes, 0, bytes.Length);
            string hexV = "0x" + ByteArrary.ToHex(bytes);
            // The factory's getPair takes token A and token B as 20-byte ABI addresses, in the
            // order given.
            function.TokenA = hexV;

            byte[] bytes2 = new byte[20];
            byte[] fromAddressBytes2 = Base58Encoder.DecodeFromBase58Check(contractBAddress);
            Array.Copy(fromAddressBytes2, 1, bytes2, 0, bytes2.Length);
            string hexV2 = "0x" + ByteArrary.ToHex(bytes2);

            function.TokenB = hexV2;

            var _functionCallEncoder = new FunctionCallEncoder();
            var functionABI = ABITypedRegistry.GetFunctionABI<GetPairFunction>();
            string data = _functionCallEncoder.EncodeRequest(function, functionABI.Sha3Signature);
            var trigger = new TriggerSmartContract
            {
                ContractAddress = ByteString.CopyFrom(contractAddressBytes),
                Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(data)),
            };
            var transactionExtention = _wallet.TriggerConstantContract(trigger);





            // An empty result throws here. A result that is present is converted to Base58Check
            // like the other address reads.
            string base64Str = transactionExtention.ConstantResult[0].ToBase64();
            byte[] bytes3 = Convert.FromBase64String(base64Str);
            string hex = BitConverter.ToString(bytes3).Replace("-", "");
            byte coin_address_magic_num = 0x41;
            string result2 = Base58Encoder.EncodeFromHex(hex, coin_address_magic_num);
            // The pair address is returned in message. State 1 is set even when the call returns
            // an all-zero word.
            result.message = result2;
            result.state = 1;


            return result;
        }

        /// <summary>
        /// Swaps the main coin for path[1]'s token through the router, sending the output to the
        /// signer's own address. It uses the same key handling, path conversion, deadline, memo and
        /// fee limit as the token-to-token swaps.
        /// </summary>
        public static ResultEntity SwapExactETHForTokens(ChainEntity chain, AccountEntity accountEntity, ContractEntity routerContract, ContractEntity contractA, ContractEntity contractB, SwapEntity swapEntity)
        {
            ResultEntity result = new ResultEntity();
            string accountEntityPrivate = accountEntity.PrivateKeyDecode;
            accountEntityPrivate = accountEntityPrivate.ToUpper();
            TronECKey key = new TronECKey(accountEntityPrivate, TronNetwork.MainNet);
            string from = key.GetPublicAddress();
            var pri_account = new TronAccount(accountEntityPrivate, TronNetwork.MainNet);

            string routerAddress = routerContract.Address;

            var services = AddTronNet(chain);

            var client = services.GetRequiredService<ITronClient>();
            var _walletClient = client.GetWallet();
            IWalletClient walletClient = services.GetService<IWalletClient>();
            ITransactionClient _transactionClient = services.GetService<ITransactionClient>();

            var toBytes = Base58Encoder.DecodeFromBase58Check(routerAddress);
            var fromBytes = Base58Encoder.DecodeFromBase58Check(pri_account.Address);
            var ownerBytes = Base58Encoder.DecodeFromBase58Check(pri_account.Address);







            var wallet = _walletClient.GetProtocol();


            //函数abi由函数名和参数类型组成。
            var functionABI = ABITypedRegistry.GetFunctionABI<SwapExactETHForTokens>();






            try
            {

                byte[] toAdd = new byte[20];
                Array.Copy(fromBytes, 1, toAdd, 0, toAdd.Length);
                string toAddress = "0x" + ByteArrary.ToHex(toAdd);

                // Only the first two path entries are used. For the swap to work, path[0] has to
                // be the router's WETH() token, as returned by getDexWETH.
                string[] path = new string[] { swapEntity.Path[0], swapEntity.Path[1] };
                byte[] toAdd1 = new byte[20];
                var destAddr1 = Base58Encoder.DecodeFromBase58Check(path[0]);
                Array.Copy(destAddr1, 1, toAdd1, 0, toAdd1.Length);
                path[0] = "0x" + ByteArrary.ToHex(toAdd1);

                byte[] toAdd2 = new byte[20];
                var destAddr2 = Base58Encoder.DecodeFromBase58Check(path[1]);
                Array.Copy(destAddr2, 1, toAdd2, 0, toAdd2.Length);
                path[1] = "0x" + ByteArrary.ToHex(toAdd2);


                // The coin amount is scaled to sun and sent as CallValue, not as an ABI argument.
                // For example, 3 becomes 3000000. The cast to long throws above the long range.
                BigInteger amountIn = new BigInteger(swapEntity.AmountIn * (decimal)Math.Pow(10, 6));

                SwapExactETHForTokens swapFunction = new SwapExactETHForTokens
                {
                    AmountOutMin = 0,
                    Path = path,
                    To = toAddress,
                    Deadline = GetSeconds(DateTime.UtcNow) + 15000,
                    AmountToSend = 0
                };

                var functionCallEncoder = new FunctionCallEncoder();
                string encodedHex = functionCallEncoder.EncodeRequest(swapFunction, functionABI.Sha3Signature);

                var trigger = new TriggerSmartContract
                {
                    ContractAddress = ByteString.CopyFrom(toBytes),
                    OwnerAddress = ByteString.CopyFrom(ownerBytes),
                    Data = ByteString.CopyFrom(ByteArrary.HexToByteArray(encodedHex)),
                    CallValue = (long)amountIn
                };
                var transactionExtention = wallet.TriggerConstantContractAsync(trigger).GetAwaiter().GetResult();
                if (!transactionExtention.Result.Result)
                {
                    return null;
                }

                Transaction transaction = transactionExtention.Transaction;

                transaction.RawData.Data = ByteString.CopyFromUtf8("qq");
                transaction.RawData.FeeLimit = 100000000;

                var transSign = _transactionClient.GetTransactionSign(transaction, pri_account.PrivateKey);
                var res = _transactionClient.BroadcastTransactionAsync(transSign).GetAwaiter().GetResult();

                string txid = transSign.GetTxid();
                // The outcome comes from polling TxidState for up to about 40 seconds. The
                // caller's SwapEntity then gets the same state.
                result = TxidState(wallet, txid);
                swapEntity.State = result.state;


                return result;
            }
            catch (Exception ee)
            {

                // Any exception gives null here, unlike the token-to-token swaps.
                return null;
            }
        }

        /// <summary>
        /// For example, DateTime.UnixEpoch plus 90.5 seconds gives 90, because integer division
        /// drops the fraction. Times a second or more before 1970 give negative values.
        /// </summary>
        public static long GetSeconds(DateTime dt)
        {
            long time = dt.Ticks;
            // The ticks since 1970-01-01 are divided by 10^7 to give whole seconds. The DateTime
            // passed in is treated as is, with no time zone conversion.
            long sec = (time - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond;
            return sec;
        }




        // 查询交易是否有效
        private static ResultEntity TxidState(TronNet.Protocol.Wallet.WalletClient wallet, string txid)
        {
            ResultEntity resultEntity = new ResultEntity();
            resultEntity.hash = txid;
            int num = 0;
            // Polls until the node returns transaction info or 20 retries have passed. With a 2000
            // ms sleep that is about 40 seconds before state 2 is returned. Any exception,
            // including the node not knowing the transaction yet, counts as a retry.
            while (true)
            {
                // 最多次检查 hash 交易是否成功
                try
                {
                    // A txid that is not valid hex makes every attempt throw, so the method ends
                    // with state 2 after all the retries.
                    BytesMessage bytesMessage = ConvertStringToBytesMessage(txid);
                    wallet.GetTransactionById(bytesMessage);

                    var transactionInfo = wallet.GetTransactionInfoById(bytesMessage);

                    // State 1 means the transaction info reports success and state 0 means any
                    // other result code. Callers store this state directly into SwapEntity.State.
                    if (transactionInfo.Result == TronNet.Protocol.TransactionInfo.Types.code.Sucess)
                    {
                        resultEntity.state = 1;
                        resultEntity.message = "Swap交易成功!";
                    }
                    else
                    {
                        resultEntity.state = 0;
                        resultEntity.message = "Swap交易失败!";
                    }

                    return resultEntity;
                }
                catch (Exception ee)
                {

                }
                // The count is checked after the lookup, so the lookup runs 21 times in all (num 0
                // through 20) before the timeout result.
                if (num >= 20)
                {
                    resultEntity.state = 2;
                    resultEntity.message = "获取交易hash超时!";

                    return resultEntity;
                }
                // Thread.Sleep blocks the caller between attempts. There is no wait before the
                // first lookup, so a transaction the node already knows is reported at once.
                Thread.Sleep(2000);
                num++;
            }
        }

        /// <summary>
        /// Convert.FromHexString accepts upper- or lower-case digits and throws FormatException on
        /// an odd length or on any character that is not hex.
        /// </summary>
        public static BytesMessage ConvertStringToBytesMessage(string message)
        {
            // The message bytes are the bytes that the hex string stands for, as the node keys
            // transactions by the 32 bytes of the txid.
            byte[] bytes = Convert.FromHexString(message);
            BytesMessage bytesMessage = new BytesMessage
            {
                Value = ByteString.CopyFrom(bytes)
            };
            return bytesMessage;
        }

        /// <summary>
        /// Any exception from decoding, such as one from bad characters or a wrong checksum, gives
        /// false instead of reaching the caller. Only the length is checked, not the value of the
        /// prefix byte.
        /// </summary>
        public static bool IsValidTronAddress(string address)
        {
            try
            {
                byte[] buffer = Base58Encoder.DecodeFromBase58Check(address);
                // A decoded address with a valid checksum is accepted only when it is 21 bytes
                // long: one prefix byte followed by a 20-byte account id.
                return buffer.Length == 21;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
