/*
 * Typed ABI call messages for the TRC-20 and swap-router functions. Each Function attribute gives
 * a name and return type, and each Parameter attribute gives a Solidity type, name and position.
 * The TronNet ABI encoder builds the call data from these: a four-byte selector taken from
 * "name(types)", then one 32-byte word per argument. The node in stubs/TronNode matches that
 * selector against its own signature list, so a wrong type here makes the call unknown to it.
 * Amounts are whole integers in the token's smallest unit.
 */
using System.Numerics;
using TronNet.ABI.FunctionEncoding.Attributes;
using TronNet.Contracts;

namespace MileRia.CommEntity.Web3Ext.FunctionHelper;

[Function("transfer", "bool")]
public class TransferFunction : FunctionMessage
{
    /// <summary>
    /// The Order numbers, not the order of the properties, fix where each argument is encoded.
    /// </summary>
    [Parameter("address", "_to", 1)]
    public string To { get; set; }
    [Parameter("uint256", "_value", 2)]
    public BigInteger TokenAmount { get; set; }
}

[Function("approve", "bool")]
public class ApproveFunction : FunctionMessage
{
    [Parameter("address", "_spender", 1)]
    public string Spender { get; set; }
    [Parameter("uint256", "_value", 2)]
    public BigInteger TokenAmount { get; set; }
}

[Function("balanceOf", "uint256")]
public class BalanceOfFunction : FunctionMessage
{
    [Parameter("address", "_owner", 1)]
    public string Owner { get; set; }
}

/// <summary>
/// The answer is the number of decimal places. With 6 decimals, 1.5 tokens is 1500000 units.
/// </summary>
[Function("decimals", "uint8")]
public class DecimalsFunction : FunctionMessage
{
}

/// <summary>
/// The router reverts when the output would be below AmountOutMin.
/// </summary>
[Function("swapExactTokensForTokens", "uint256[]")]
public class SwapExactTokensForTokens : FunctionMessage
{
    [Parameter("uint256", "amountIn", 1)]
    public BigInteger AmountIn { get; set; }
    [Parameter("uint256", "amountOutMin", 2)]
    public BigInteger AmountOutMin { get; set; }
    /// <summary>
    /// address[] is dynamic, so its slot holds a byte offset to a length word followed by the
    /// addresses. With five arguments the offset is 160, so Chain.Run divides by 32 to reach word 5
    /// (the length) and reads the addresses from word 6 on.
    /// </summary>
    [Parameter("address[]", "path", 3)]
    public string[] Path { get; set; }
    [Parameter("address", "to", 4)]
    public string To { get; set; }
    [Parameter("uint256", "deadline", 5)]
    public BigInteger Deadline { get; set; }
}

/// <summary>
/// The same arguments as swapExactTokensForTokens, for tokens that take a fee on transfer; it returns nothing.
/// </summary>
[Function("swapExactTokensForTokensSupportingFeeOnTransferTokens")]
public class SwapExactTokensForTokensSupportingFeeOnTransferTokens : SwapExactTokensForTokens
{
}

/// <summary>
/// Payable: the coin paid in travels as the call value, not as an argument.
/// </summary>
[Function("swapExactETHForTokens", "uint256[]")]
public class SwapExactETHForTokens : FunctionMessage
{
    /// <summary>
    /// The amount paid in goes in the inherited AmountToSend, which the node reads as the call
    /// value.
    /// </summary>
    [Parameter("uint256", "amountOutMin", 1)]
    public BigInteger AmountOutMin { get; set; }
    [Parameter("address[]", "path", 2)]
    public string[] Path { get; set; }
    [Parameter("address", "to", 3)]
    public string To { get; set; }
    [Parameter("uint256", "deadline", 4)]
    public BigInteger Deadline { get; set; }
}
