/*
 * Call to getPair with two token addresses, expecting an address result; the argument order
 * follows the order values.
 */
using TronNet.ABI.FunctionEncoding.Attributes;
using TronNet.Contracts;

namespace MileRia.TronFun.Function;

[Function("getPair", "address")]
public class GetPairFunction : FunctionMessage
{
    [Parameter("address", "tokenA", 1)]
    public string TokenA { get; set; }
    [Parameter("address", "tokenB", 2)]
    public string TokenB { get; set; }
}
