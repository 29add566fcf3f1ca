// Stand-in for a TRON full node's state: accounts, TRC-20 tokens, one DEX and the latest block, in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using NBitcoin.DataEncoders;
using Nethereum.Signer;
using Nethereum.Util;
using TronNet;
using TronNet.Protocol;
using ContractType = TronNet.Protocol.Transaction.Types.Contract.Types.ContractType;

namespace TronNode
{
    public class Token
    {
        public string Name { get; set; }
        public string Symbol { get; set; }
        public int Decimals { get; set; }
        public BigInteger TotalSupply { get; set; }
        public Dictionary<string, BigInteger> Balances { get; set; } = new();
        /// <summary>
        /// Owner, then spender.
        /// </summary>
        public Dictionary<string, Dictionary<string, BigInteger>> Allowances { get; set; } = new();
    }

    public class Pair
    {
        public string Token0 { get; set; }
        public string Token1 { get; set; }
        public BigInteger Reserve0 { get; set; }
        public BigInteger Reserve1 { get; set; }
    }

    public class Dex
    {
        public string Router { get; set; }
        public string Factory { get; set; }
        public string Wtrx { get; set; }
        public Dictionary<string, Pair> Pairs { get; set; } = new();
    }

    /// <summary>
    /// The chain's state, from the genesis file and the transactions sent to it; addresses are T-addresses.
    /// </summary>
    public class Chain
    {
        public long BlockNumber { get; set; }
        public long Timestamp { get; set; }
        /// <summary>
        /// Address and TRX balance in sun.
        /// </summary>
        public Dictionary<string, long> Accounts { get; set; } = new();
        public Dictionary<string, Token> Tokens { get; set; } = new();
        public Dex Dex { get; set; } = new();
        public Dictionary<string, long> ChainParameters { get; set; } = new();

        public record Record(Transaction Transaction, TransactionInfo Info);

        /// <summary>
        /// The applied transactions under their txid in hex.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, Record> Transactions { get; } = new();

        /// <summary>
        /// Only these selectors are known. Any other function on a known contract answers null and
        /// "no such contract or function", where a real contract would run its own code or
        /// fallback.
        /// </summary>
        private static readonly Dictionary<string, string> Functions = new[]
        {
            "name()", "symbol()", "decimals()", "totalSupply()", "balanceOf(address)", "allowance(address,address)",
            "transfer(address,uint256)", "approve(address,uint256)", "factory()", "WETH()", "getPair(address,address)",
            "token0()", "token1()", "getReserves()",
            "swapExactTokensForTokens(uint256,uint256,address[],address,uint256)",
            "swapExactTokensForTokensSupportingFeeOnTransferTokens(uint256,uint256,address[],address,uint256)",
            "swapExactETHForTokens(uint256,address[],address,uint256)"
        }.ToDictionary(signature => Sha3Keccack.Current.CalculateHash(signature)[..8], signature => signature[..signature.IndexOf('(')]);

        private static readonly HashSet<string> Transactional = new()
        {
            "transfer", "approve", "swapExactTokensForTokens", "swapExactTokensForTokensSupportingFeeOnTransferTokens", "swapExactETHForTokens"
        };

        public static Chain Load(string genesisFile) =>
            JsonSerializer.Deserialize<Chain>(File.ReadAllText(genesisFile),
                new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new BigIntegerConverter() } });

        public static string Address(ByteString address) => Encoders.Base58Check.EncodeData(address.ToByteArray());

        public BlockHeader Header() =>
            new BlockHeader { RawData = new BlockHeader.Types.raw { Number = BlockNumber, Timestamp = Timestamp } };

        public string ContractName(string address) =>
            Tokens.TryGetValue(address, out var token) ? token.Name
            : address == Dex.Router ? "Router"
            : address == Dex.Factory ? "Factory"
            : Dex.Pairs.ContainsKey(address) ? "Pair"
            : null;

        /// <summary>
        /// A view answers its value; a call that changes state is checked and answered with the unsigned transaction.
        /// </summary>
        public TransactionExtention TriggerConstant(TriggerSmartContract call)
        {
            var answer = new TransactionExtention { Result = new Return { Result = true } };
            try
            {
                byte[] output = Run(call, false, out string function);
                if (output == null)
                {
                    answer.Result = new Return { Result = false, Code = Return.Types.response_code.OtherError, Message = ByteString.CopyFromUtf8("no such contract or function") };
                }
                else if (Transactional.Contains(function))
                {
                    // A state-changing call comes back with only the unsigned transaction and its
                    // txid, with no ConstantResult. A real node's constant trigger runs the call
                    // and also returns its output.
                    answer.Transaction = Unsigned(call);
                    answer.Txid = ByteString.CopyFrom(SHA256.HashData(answer.Transaction.RawData.ToByteArray()));
                }
                else
                {
                    answer.ConstantResult.Add(ByteString.CopyFrom(output));
                }
            }
            catch (RevertException revert)
            {
                answer.Result = new Return { Result = false, Code = Return.Types.response_code.OtherError, Message = ByteString.CopyFromUtf8(revert.Message) };
            }
            return answer;
        }

        /// <summary>
        /// Checks that the signature is the owner's, then applies the transaction and records it.
        /// </summary>
        public Return Broadcast(Transaction transaction)
        {
            var contract = transaction.RawData.Contract[0];
            var transfer = contract.Type == ContractType.TransferContract ? contract.Parameter.Unpack<TransferContract>() : null;
            var call = contract.Type == ContractType.TriggerSmartContract ? contract.Parameter.Unpack<TriggerSmartContract>() : null;
            string owner = Address(transfer?.OwnerAddress ?? call.OwnerAddress);
            byte[] hash = SHA256.HashData(transaction.RawData.ToByteArray());
            // Only the first signature is checked, against the owner address itself. A real node
            // also accepts signatures made under an account's multi-signature permissions.
            if (transaction.Signature.Count == 0 || Signer(transaction.Signature[0].ToByteArray(), hash) != owner)
            {
                return new Return { Result = false, Code = Return.Types.response_code.Sigerror };
            }

            // No bandwidth, energy or fee is charged, and expiration, the reference block and
            // repeats go unchecked. Broadcasting the same signed transaction again applies it a
            // second time, where a real node rejects the duplicate.
            var info = new TransactionInfo { Id = ByteString.CopyFrom(hash) };
            if (transfer != null)
            {
                if (Accounts.GetValueOrDefault(owner) < transfer.Amount)
                {
                    return new Return { Result = false, Code = Return.Types.response_code.ContractValidateError, Message = ByteString.CopyFromUtf8("balance is not sufficient") };
                }
                Accounts[owner] -= transfer.Amount;
                Accounts[Address(transfer.ToAddress)] = Accounts.GetValueOrDefault(Address(transfer.ToAddress)) + transfer.Amount;
            }
            else
            {
                try
                {
                    Run(call, true, out _);
                }
                catch (RevertException revert)
                {
                    // A reverted call is recorded as Failed with its reason, leaves the state
                    // unchanged and costs nothing, while the broadcast still answers success.
                    info.Result = TransactionInfo.Types.code.Failed;
                    info.ResMessage = ByteString.CopyFromUtf8(revert.Message);
                }
            }
            Transactions[hash.ToHex()] = new Record(transaction, info);
            // Every applied transaction makes a block of its own, 3 seconds later. A real node
            // makes a block every 3 seconds, whatever it holds.
            BlockNumber++;
            Timestamp += 3000;
            return new Return { Result = true };
        }

        private static string Signer(byte[] signature, byte[] hash) =>
            Address(EthECKey.RecoverFromSignature(EthECDSASignatureFactory.FromComponents(signature[..32], signature[32..64], signature[64]), hash).GetPublicAddressAsBytes());

        /// <summary>
        /// The T-address of a 20-byte account id.
        /// </summary>
        private static string Address(IEnumerable<byte> accountId) => Encoders.Base58Check.EncodeData(new byte[] { 0x41 }.Concat(accountId).ToArray());

        private Transaction Unsigned(TriggerSmartContract call)
        {
            byte[] blockHash = SHA256.HashData(Header().RawData.ToByteArray());
            var raw = new Transaction.Types.raw
            {
                RefBlockBytes = ByteString.CopyFrom(BitConverter.GetBytes((short)BlockNumber).Reverse().ToArray()),
                RefBlockHash = ByteString.CopyFrom(blockHash, 8, 8),
                Timestamp = Timestamp,
                Expiration = Timestamp + 60000
            };
            raw.Contract.Add(new Transaction.Types.Contract { Type = ContractType.TriggerSmartContract, Parameter = Any.Pack(call) });
            return new Transaction { RawData = raw };
        }

        /// <summary>
        /// Runs a call: the ABI-encoded output, or null for an unknown contract or function; a revert throws.
        /// Only commit changes the state.
        /// </summary>
        private byte[] Run(TriggerSmartContract call, bool commit, out string function)
        {
            byte[] data = call.Data.ToByteArray();
            string contract = Address(call.ContractAddress), owner = Address(call.OwnerAddress);
            function = data.Length < 4 ? null : Functions.GetValueOrDefault(Convert.ToHexString(data, 0, 4).ToLowerInvariant());
            BigInteger Uint(int index) => new BigInteger(data.AsSpan(4 + 32 * index, 32), true, true);
            string AddressArg(int index) => Address(data.Skip(16 + 32 * index).Take(20));
            string[] PathArg(int index)
            {
                int at = (int)Uint(index) / 32;
                return Enumerable.Range(at + 1, (int)Uint(at)).Select(AddressArg).ToArray();
            }

            if (Tokens.TryGetValue(contract, out var token))
            {
                switch (function)
                {
                    case "name": return Text(token.Name);
                    case "symbol": return Text(token.Symbol);
                    case "decimals": return Word(token.Decimals);
                    case "totalSupply": return Word(token.TotalSupply);
                    case "balanceOf": return Word(token.Balances.GetValueOrDefault(AddressArg(0)));
                    case "allowance": return Word(Allowance(token, AddressArg(0), AddressArg(1)));
                    case "transfer":
                        Move(token, owner, AddressArg(0), Uint(1), commit);
                        return Word(1);
                    case "approve":
                        if (commit)
                        {
                            token.Allowances.TryAdd(owner, new());
                            token.Allowances[owner][AddressArg(0)] = Uint(1);
                        }
                        return Word(1);
                }
            }
            else if (contract == Dex.Router)
            {
                switch (function)
                {
                    case "factory": return AddressWord(Dex.Factory);
                    case "WETH": return AddressWord(Dex.Wtrx);
                    case "swapExactTokensForTokens":
                    case "swapExactTokensForTokensSupportingFeeOnTransferTokens":
                        // The deadline argument is never read, and only path[0] to path[1] is
                        // swapped. The real router checks the deadline and swaps along the whole
                        // path.
                        return Swap(owner, Uint(0), Uint(1), PathArg(2), AddressArg(3), false, commit);
                    case "swapExactETHForTokens":
                        return Swap(owner, call.CallValue, Uint(0), PathArg(1), AddressArg(2), true, commit);
                }
            }
            else if (contract == Dex.Factory && function == "getPair")
            {
                string pair = FindPair(AddressArg(0), AddressArg(1));
                return pair == null ? Word(0) : AddressWord(pair);
            }
            else if (Dex.Pairs.TryGetValue(contract, out var pair))
            {
                switch (function)
                {
                    case "token0": return AddressWord(pair.Token0);
                    case "token1": return AddressWord(pair.Token1);
                    case "getReserves": return Word(pair.Reserve0).Concat(Word(pair.Reserve1)).Concat(Word(Timestamp / 1000 % uint.MaxValue)).ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// Constant product with the 0.3% fee, from path[0] to path[1]. Tokens come from the owner through its
        /// allowance to the router; with TRX the call value comes in as WTRX.
        /// </summary>
        private byte[] Swap(string owner, BigInteger amountIn, BigInteger amountOutMin, string[] path, string to, bool withTrx, bool commit)
        {
            var pair = Dex.Pairs.GetValueOrDefault(FindPair(path[0], path[1]) ?? "") ?? throw new RevertException("no such pair");
            bool inIsToken0 = pair.Token0 == path[0];
            BigInteger reserveIn = inIsToken0 ? pair.Reserve0 : pair.Reserve1, reserveOut = inIsToken0 ? pair.Reserve1 : pair.Reserve0;
            BigInteger amountOut = amountIn * 997 * reserveOut / (reserveIn * 1000 + amountIn * 997);
            if (amountOut < amountOutMin)
            {
                throw new RevertException("insufficient output amount");
            }
            if (withTrx)
            {
                if (path[0] != Dex.Wtrx || Accounts.GetValueOrDefault(owner) < amountIn)
                {
                    throw new RevertException("balance is not sufficient");
                }
            }
            else if (Allowance(Tokens[path[0]], owner, Dex.Router) < amountIn)
            {
                throw new RevertException("allowance is not sufficient");
            }
            else
            {
                Move(Tokens[path[0]], owner, null, amountIn, false);
            }
            if (commit)
            {
                if (withTrx)
                {
                    Accounts[owner] -= (long)amountIn;
                }
                else
                {
                    // Only the reserves record the pair's side of the trade. The input leaves the
                    // owner without reaching any pair balance, and the output is credited to the
                    // recipient without leaving one. In a real pair both token balances move, and
                    // TRX paid in becomes WTRX.
                    Tokens[path[0]].Allowances[owner][Dex.Router] -= amountIn;
                    Tokens[path[0]].Balances[owner] -= amountIn;
                }
                pair.Reserve0 += inIsToken0 ? amountIn : -amountOut;
                pair.Reserve1 += inIsToken0 ? -amountOut : amountIn;
                var tokenOut = Tokens[path[1]];
                tokenOut.Balances[to] = tokenOut.Balances.GetValueOrDefault(to) + amountOut;
            }
            return Word(amountIn).Concat(Word(amountOut)).ToArray();
        }

        private string FindPair(string tokenA, string tokenB) =>
            Dex.Pairs.FirstOrDefault(pair => (pair.Value.Token0 == tokenA && pair.Value.Token1 == tokenB)
                                          || (pair.Value.Token0 == tokenB && pair.Value.Token1 == tokenA)).Key;

        private static BigInteger Allowance(Token token, string owner, string spender) =>
            token.Allowances.GetValueOrDefault(owner)?.GetValueOrDefault(spender) ?? 0;

        /// <summary>
        /// Moves tokens; without commit it only checks the balance.
        /// </summary>
        private static void Move(Token token, string from, string to, BigInteger amount, bool commit)
        {
            if (token.Balances.GetValueOrDefault(from) < amount)
            {
                throw new RevertException("transfer amount exceeds balance");
            }
            if (commit)
            {
                token.Balances[from] -= amount;
                token.Balances[to] = token.Balances.GetValueOrDefault(to) + amount;
            }
        }

        private static byte[] Word(BigInteger value)
        {
            byte[] word = new byte[32];
            byte[] bytes = value.ToByteArray(true, true);
            bytes.CopyTo(word, 32 - bytes.Length);
            return word;
        }

        private static byte[] AddressWord(string address)
        {
            byte[] word = new byte[32];
            Encoders.Base58Check.DecodeData(address).AsSpan(1).CopyTo(word.AsSpan(12));
            return word;
        }

        private static byte[] Text(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            byte[] padded = new byte[(bytes.Length + 31) / 32 * 32];
            bytes.CopyTo(padded, 0);
            return Word(32).Concat(Word(bytes.Length)).Concat(padded).ToArray();
        }

        private class RevertException : Exception
        {
            public RevertException(string reason) : base(reason)
            {
            }
        }

        private class BigIntegerConverter : JsonConverter<BigInteger>
        {
            public override BigInteger Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) =>
                BigInteger.Parse(Encoding.UTF8.GetString(reader.ValueSpan));

            public override void Write(Utf8JsonWriter writer, BigInteger value, JsonSerializerOptions options) =>
                writer.WriteRawValue(value.ToString());
        }
    }
}
