/*
 * Groups ABI message types for pair and token contract calls: getReserves and a type for its
 * decoded output, then symbol, token0, token1, totalSupply and WETH.
 */
using System.Numerics;
using TronNet.ABI.FunctionEncoding.Attributes;
using TronNet.Contracts;
using TronNet.ABI;
using Google.Protobuf;

namespace MileRia.TronFun.Function;

[Function("getReserves")]
public class ReservesFunction : FunctionMessage {
    
}

/// <summary>
/// Output shape for reserves data; the order values map three returned values to these properties
/// in sequence.
/// </summary>
[FunctionOutput]
public class ReservesOutFunction : FunctionMessage {
    
    [Parameter("uint256", "_reserve0", 1)]
    public BigInteger Reserves0 { get; set; }
    [Parameter("uint256", "_reserve1", 2)]
    public BigInteger Reserves1 { get; set; }
    [Parameter("uint32", "_blockTimestampLast", 3)]
    public int BlockTimestampLast { get; set; }

}

/// <summary>
/// Unlike the other types here, these three classes don't derive from FunctionMessage.
/// </summary>
[Function("symbol", "string")]
public class SymbolFunction {
}

[Function("token0", "address")]
public class Token0Function {
}

[Function("token1", "address")]
public class Token1Function {
}

[Function("totalSupply", "uint256")]
public class TotalSupplyFunction : FunctionMessage {
    
}

[Function("WETH", "address")]
public class WETHFunction : FunctionMessage {
    
}
