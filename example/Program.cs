// The library's start: a handful of TRON jobs against the node stand-in (stubs/TronNode) on 127.0.0.1.
// Argument: the port the node was started with (50051 if none).
using System;
using MileRia.CommEntity;
using MileRia.TronFun;

// Alpha and Beta are used as TRC-20 token contracts and Router as the swap router. The node must
// know contracts under these addresses, or its calls fail. Friend only receives.
const string Friend = "TQJeNZuzQEq7PvmgsKfpBbmc3hsVjeHJca";
const string Alpha = "TNzQsnbMNGhWSGdrd6NhHFXSDeyTYXYBuY";
const string Beta = "TYEynnbqQNxwS7Jg9bMZY28XjfCWNVBuw1";
const string Router = "TLciaP6XHxNiGLivmMxk7SkXWvVxLjB6Sp";

string node = $"http://127.0.0.1:{(args.Length > 0 ? args[0] : "50051")}";
var chain = new ChainEntity { Url = node, Remark = node };
// The shipped genesis (stubs/TronNode/genesis.json) funds this key's address.
var account = new AccountEntity
{
    Address = "TBQFXnThvxGXP8Ns8iWgj3myYYeyXTUQ39",
    PrivateKey = "c0178ab1113a7f11a0c5073f6f9897f252bb6cd4b7d6158b2a5bd47c7e3f1a16"
};

Console.WriteLine($"TRX balance: {TronWeb3Fun.GetTronChainBalance(chain, account).decimalValue}");
// The amount is in TRX; the node's ledger counts sun, 1,000,000 to the TRX.
var sent = TronWeb3Fun.SendChainToken(chain, account, Friend, 1.5m);
Console.WriteLine($"TRX transfer of 1.5 to {Friend}: state {sent.state}, {sent.message}, {sent.hash}");

var alpha = TronWeb3Fun.GetContractInfo(chain, new ContractEntity { Address = Alpha });
// The address is set on the returned entity, which the later balance, transfer, approve and swap
// calls are given.
alpha.Address = Alpha;
Console.WriteLine($"Token {alpha.Name} ({alpha.Symbol}): {alpha.UnitDecimal} decimals, total supply {alpha.TotalSupply}");
Console.WriteLine($"Token balance: {TronWeb3Fun.GetTokenBalance(chain, alpha, account.Address).decimalValue}");
var transfer = TronWeb3Fun.TokenTransfer(chain, account, alpha, Friend, 2.5m);
Console.WriteLine($"Token transfer of 2.5 to {Friend}: {transfer?.hash}");

var beta = TronWeb3Fun.GetContractInfo(chain, new ContractEntity { Address = Beta });
beta.Address = Beta;
// The swap draws the input from the allowance that the owner gives the router, so the approval
// must come first. Its result is not checked, and 10 of the 100 approved are used below.
TronWeb3Fun.tokenApprove(chain, account, alpha, 100m, Router);
// The path lists the input token first. The node swaps Alpha into Beta against their pair's
// reserves.
var swap = TronWeb3Fun.swapExactTokensForTokens(chain, account, new ContractEntity { Address = Router }, alpha, beta,
    new SwapEntity { Path = new[] { Alpha, Beta }, AmountIn = 10m });
Console.WriteLine($"Swap of 10 {alpha.Symbol} to {beta.Symbol}: state {swap.state}, {swap.message}");
// Read again after the swap, the Alpha balance should be 10 lower and the Beta balance higher by
// the swap's output.
Console.WriteLine($"Balances now: {TronWeb3Fun.GetTokenBalance(chain, alpha, account.Address).decimalValue} {alpha.Symbol}, " +
                  $"{TronWeb3Fun.GetTokenBalance(chain, beta, account.Address).decimalValue} {beta.Symbol}");
