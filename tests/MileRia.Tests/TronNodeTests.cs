using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using MileRia.CommEntity;
using MileRia.TronFun;
using TronNet;
using TronNet.Accounts;
using TronNode;
using Xunit;

namespace MileRia.Tests
{
    /// <summary>
    /// One TRON node stand-in on a free loopback port, with the tests' genesis.
    /// </summary>
    public sealed class NodeFixture : IDisposable
    {
        public NodeFixture()
        {
            // Binding to port 0 lets the OS pick a free loopback port; the listener is stopped at
            // once so Kestrel can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Node = TronNodeHost.Start(port, Path.Combine(AppContext.BaseDirectory, "genesis.tests.json"));
            State = Node.Services.GetRequiredService<Chain>();
            // Url and Remark both point at this single node, so a client built from either one
            // reaches the same state.
            Chain = new ChainEntity { Url = $"http://127.0.0.1:{port}", Remark = $"http://127.0.0.1:{port}" };
        }

        public WebApplication Node { get; }
        public Chain State { get; }
        public ChainEntity Chain { get; }

        /// <summary>
        /// Stops the node when every test in the class has finished.
        /// </summary>
        public void Dispose() => Node.StopAsync().Wait();
    }

    public class TronNodeTests : IClassFixture<NodeFixture>
    {
        private const string Key = "62af8704764faf8ea82fc61ce9c4c3908b6cb97d463a634e9e587d7c885db0ef";
        private const string Me = "TWQ1R3romL2eN8NLLW6QWGfmyxVgHuzm9k";
        private const string Friend = "TMX51XgRg4UfFQY6ojppHxzrpRSkUimGya";
        private const string Alpha = "TNzQsnbMNGhWSGdrd6NhHFXSDeyTYXYBuY";
        private const string Beta = "TYEynnbqQNxwS7Jg9bMZY28XjfCWNVBuw1";
        private const string Wtrx = "TAtYmVWaUDrKqgkQFpzDGdU1Z1ZEgqbqiA";
        private const string Router = "TLciaP6XHxNiGLivmMxk7SkXWvVxLjB6Sp";
        private const string Factory = "TAb5SmnHZxJsSVjhvf7wGHeCCx8ZKzoYpg";
        private const string PairAB = "TMK5dtimRwesfrqQjivxF57cY69oXurUtC";
        private const string PairWA = "TG3LypJREyZEktkzQjF963AW882Vo3yiZi";

        private readonly ChainEntity chain;
        private readonly Chain state;
        /// <summary>
        /// Every call signs as Me with Key; the tests expect the node to accept this pair.
        /// </summary>
        private readonly AccountEntity account = new AccountEntity { Address = Me, PrivateKey = Key };

        public TronNodeTests(NodeFixture node)
        {
            chain = node.Chain;
            state = node.State;
        }

        /// <summary>
        /// Keeps Me as the address but signs with a fresh key, so the node rejects the signature
        /// and the tests expect the message "Sigerror".
        /// </summary>
        private static AccountEntity WithOtherKey() => new AccountEntity { Address = Me, PrivateKey = TronWeb3Fun.GenerateTronAddress().PrivateKey };

        /// <summary>
        /// The decimals given here, not the chain, scale amounts; a default of 6 turns 2.5m into
        /// 2,500,000 raw units.
        /// </summary>
        private static ContractEntity Contract(string address, int decimals = 6) => new ContractEntity { Address = address, UnitDecimal = decimals };

        /// <summary>
        /// Reads a raw token balance straight from the node; an owner with no entry counts as 0.
        /// </summary>
        private BigInteger Tokens(string token, string owner) => state.Tokens[token].Balances.GetValueOrDefault(owner);

        [Fact]
        public void GetTronChainBalanceGivesTrxAndState3ForABadAddress()
        {
            var result = TronWeb3Fun.GetTronChainBalance(chain, account);

            // Balances are held in sun, so 12,000,000 in Accounts reads back as 12 TRX; an address
            // that cannot be parsed gives state 3.
            Assert.Equal((1, state.Accounts[Me] / 1_000_000m), (result.state, result.decimalValue));
            Assert.Equal(3, TronWeb3Fun.GetTronChainBalance(chain, new AccountEntity { Address = "TBad" }).state);
        }

        [Fact]
        public void SendChainTokenMovesTrxAndPassesOnTheNodesRefusal()
        {
            // Friend may have no account yet, so a missing entry counts as 0.
            long mine = state.Accounts[Me], friends = state.Accounts.GetValueOrDefault(Friend);

            var result = TronWeb3Fun.SendChainToken(chain, account, Friend, 1.5m);
            // One million TRX is more than Me holds here, so the node refuses it and its error
            // text is passed through with state 0.
            var tooMuch = TronWeb3Fun.SendChainToken(chain, account, Friend, 1_000_000m);

            Assert.Equal(1, result.state);
            Assert.Equal((mine - 1_500_000, friends + 1_500_000), (state.Accounts[Me], state.Accounts[Friend]));
            Assert.Equal((0, "ContractValidateError"), (tooMuch.state, tooMuch.message));
        }

        [Fact]
        public void GetAccountInfoPrintsTheChainParameters()
        {
            string printed = TestConsole.Printed(() => TronWeb3Fun.GetAccountInfo(chain, Me));

            // The expected values come from the chain parameters in the genesis loaded by the
            // fixture.
            Assert.Contains("参数名: getEnergyFee, 参数值: 420", printed);
            Assert.Contains("参数名: getTransactionFee, 参数值: 1000", printed);
        }

        [Fact]
        public void GetContractInfoReadsTheTokenAndWantsAnAddressAndAChain()
        {
            var info = TronWeb3Fun.GetContractInfo(chain, new ContractEntity { Address = Alpha });

            Assert.Equal((1, "Alpha", "ALPHA", 6, "10000000"), (info.State, info.Name, info.Symbol, info.UnitDecimal, info.TotalSupply));
            // A contract with no address, or a null chain, gives State 0 instead of a call to the
            // node.
            Assert.Equal(0, TronWeb3Fun.GetContractInfo(chain, new ContractEntity()).State);
            Assert.Equal(0, TronWeb3Fun.GetContractInfo(null, new ContractEntity { Address = Alpha }).State);
        }

        [Fact]
        public void GetTokenBalanceAndGetContractTotalSupply()
        {
            var balance = TronWeb3Fun.GetTokenBalance(chain, Contract(Beta, 3), Me);
            var supply = TronWeb3Fun.GetContractTotalSupply(chain, account, Contract(Beta));

            // The balance is scaled by the decimals passed in, here 3, so a raw 5,000,000 reads as
            // 5000.
            Assert.Equal((decimal)Tokens(Beta, Me) / 1000m, balance.decimalValue);
            // Total supply comes back unscaled in bigValue.
            Assert.Equal(BigInteger.Parse("10000000000000"), supply.bigValue);
        }

        [Fact]
        public void TokenApproveThenGetAllowance()
        {
            var approved = TronWeb3Fun.tokenApprove(chain, account, Contract(Beta), 2m, Friend);
            var refused = TronWeb3Fun.tokenApprove(chain, WithOtherKey(), Contract(Beta), 3m, Friend);

            Assert.Equal(1, approved.state);
            Assert.Equal((0, "Sigerror"), (refused.state, refused.message));
            // The refused approval left the earlier allowance in place: 2m at 6 decimals is
            // 2,000,000 raw units.
            Assert.Equal(2_000_000, state.Tokens[Beta].Allowances[Me][Friend]);
            Assert.Equal(2m, TronWeb3Fun.getAllowance(chain, account, Contract(Beta), Friend).decimalValue);
        }

        [Fact]
        public void TokenTransferMovesTokensGivesNullAboveTheBalanceAndState0WhenRefused()
        {
            BigInteger mine = Tokens(Alpha, Me);

            var result = TronWeb3Fun.TokenTransfer(chain, account, Contract(Alpha), Friend, 2.5m);
            var refused = TronWeb3Fun.TokenTransfer(chain, WithOtherKey(), Contract(Alpha), Friend, 1m);

            Assert.Equal(1, result.state);
            // The returned hash is the hex transaction id under which the node records the
            // transfer.
            Assert.True(state.Transactions.ContainsKey(result.hash));
            Assert.Equal(mine - 2_500_000, Tokens(Alpha, Me));
            Assert.Equal((0, "Sigerror", null), (refused.state, refused.message, refused.hash));
            // An amount above the balance gives a null result, not a result with state 0.
            Assert.Null(TronWeb3Fun.TokenTransfer(chain, account, Contract(Alpha), Friend, 10_000_000m));
        }

        [Fact]
        public async Task TransferAsyncMovesTokensAndGivesNullAboveTheBalance()
        {
            BigInteger mine = Tokens(Alpha, Me);
            var owner = new TronAccount(Key, TronNetwork.MainNet);

            // The owner is a TronAccount built from the same key, so the node accepts its
            // signature.
            string hash = await new TronWeb3Fun().TransferAsync(chain, account, Alpha, owner, Friend, 1.25m, "memo", 10_000_000);

            Assert.True(state.Transactions.ContainsKey(hash));
            Assert.Equal(mine - 1_250_000, Tokens(Alpha, Me));
            Assert.Null(await new TronWeb3Fun().TransferAsync(chain, account, Alpha, owner, Friend, 10_000_000m, "memo", 10_000_000));
        }

        [Fact]
        public void GetDexFactoryAndGetDexWETHReadTheRouter()
        {
            Assert.Equal(Factory, TronWeb3Fun.getDexFactory(chain, Router));
            Assert.Equal(Wtrx, TronWeb3Fun.getDexWETH(chain, Router));
        }

        [Fact]
        public void GetLPFindsThePairFromTheFactoryInEitherOrder()
        {
            Assert.Equal(PairAB, TronWeb3Fun.GetLP(chain, Factory, Alpha, Beta).message);
            Assert.Equal(PairAB, TronWeb3Fun.GetLP(chain, Factory, Beta, Alpha).message);
        }

        [Fact]
        public void GetToken0AndGetToken1ReadThePair()
        {
            Assert.Equal((Alpha, Beta), (TronWeb3Fun.getToken0(chain, PairAB), TronWeb3Fun.getToken1(chain, PairAB)));
        }

        [Fact]
        public void GetReservesScalesEachSideByItsOwnContract()
        {
            var pair = state.Dex.Pairs[PairAB];

            // Reserve0 belongs to Alpha, the pair's token0; each reserve is scaled by the decimals
            // of its matching contract, so Reserve0 5,000,000 reads as 5 and Reserve1 8,000 as 8.
            var inOrder = TronWeb3Fun.getReserves(chain, PairAB, Contract(Alpha), Contract(Beta, 3));
            var reversed = TronWeb3Fun.getReserves(chain, PairAB, Contract(Beta, 3), Contract(Alpha));

            Assert.Equal((1, (decimal)pair.Reserve0 / 1_000_000m, (decimal)pair.Reserve1 / 1000m), (inOrder.state, inOrder.decimalValue, inOrder.decimalValue1));
            // Passing the contracts in reverse order swaps the two values, so the order of the
            // result follows the arguments.
            Assert.Equal(((decimal)pair.Reserve1 / 1000m, (decimal)pair.Reserve0 / 1_000_000m), (reversed.decimalValue, reversed.decimalValue1));
        }

        [Fact]
        public void SwapExactTokensForTokensMovesTheConstantProductAmount() => AssertTokenSwap(TronWeb3Fun.swapExactTokensForTokens);

        [Fact]
        public void SwapExactTokensForTokensSupportingFeeOnTransferTokensMovesTheConstantProductAmount() =>
            AssertTokenSwap(TronWeb3Fun.swapExactTokensForTokensSupportingFeeOnTransferTokens);

        private void AssertTokenSwap(Func<ChainEntity, AccountEntity, ContractEntity, ContractEntity, ContractEntity, SwapEntity, ResultEntity> swap)
        {
            // Approves the router for Alpha first so the swap can spend it.
            TronWeb3Fun.tokenApprove(chain, account, Contract(Alpha), 1000m, Router);
            var pair = state.Dex.Pairs[PairAB];
            var (reserveA, reserveB, mineA, mineB) = (pair.Reserve0, pair.Reserve1, Tokens(Alpha, Me), Tokens(Beta, Me));
            var swapEntity = new SwapEntity { Path = new[] { Alpha, Beta }, AmountIn = 10m };

            // Beta is given 18 decimals here, yet the raw amount moved is asserted by the same
            // formula, so the output contract's decimals do not change what the node moves.
            var result = swap(chain, account, Contract(Router), Contract(Alpha), Contract(Beta, 18), swapEntity);
            var oneAddress = swap(chain, account, Contract(Router), Contract(Alpha), Contract(Beta), new SwapEntity { Path = new[] { Alpha }, AmountIn = 1m });

            // The constant-product formula with a 0.3% fee: with reserves of 1,000,000,000 and
            // 2,000,000,000 and 10,000,000 in, out = 19,940,000,000,000,000,000 /
            // 1,009,970,000,000 ≈ 19.74 million, floored.
            BigInteger amountIn = 10_000_000, amountOut = amountIn * 997 * reserveB / (reserveA * 1000 + amountIn * 997);
            Assert.Equal((1, 1), (result.state, swapEntity.State));
            // The pair was read before the swap, so this assertion relies on the node updating
            // that same object in place.
            Assert.Equal((reserveA + amountIn, reserveB - amountOut), (pair.Reserve0, pair.Reserve1));
            Assert.Equal((mineA - amountIn, mineB + amountOut), (Tokens(Alpha, Me), Tokens(Beta, Me)));
            // A path of one address gives state 0 and no hash.
            Assert.Equal((0, null), (oneAddress.state, oneAddress.hash));
        }

        [Fact]
        public void SwapExactETHForTokensPaysTrxInAsWtrx()
        {
            var pair = state.Dex.Pairs[PairWA];
            var (reserveW, reserveA, trx, mineA) = (pair.Reserve0, pair.Reserve1, state.Accounts[Me], Tokens(Alpha, Me));
            var swapEntity = new SwapEntity { Path = new[] { Wtrx, Alpha }, AmountIn = 3m };

            var result = TronWeb3Fun.SwapExactETHForTokens(chain, account, Contract(Router), Contract(Wtrx), Contract(Alpha), swapEntity);

            BigInteger amountIn = 3_000_000, amountOut = amountIn * 997 * reserveA / (reserveW * 1000 + amountIn * 997);
            Assert.Equal((1, 1), (result.state, swapEntity.State));
            Assert.Equal((reserveW + amountIn, reserveA - amountOut), (pair.Reserve0, pair.Reserve1));
            // Me's TRX falls by exactly the amount paid in, and the cast is needed because
            // Accounts holds long values.
            Assert.Equal((trx - (long)amountIn, mineA + amountOut), (state.Accounts[Me], Tokens(Alpha, Me)));
            // A path holding only Wtrx gives a null result.
            Assert.Null(TronWeb3Fun.SwapExactETHForTokens(chain, account, Contract(Router), Contract(Wtrx), Contract(Alpha), new SwapEntity { Path = new[] { Wtrx } }));
        }
    }
}
