/*
 * Parameterless call to a contract's factory method, which returns an address.
 */
using TronNet.ABI.FunctionEncoding.Attributes;
using TronNet.Contracts;

namespace MileRia.TronFun.Function;

[Function("factory", "address")]
public class FactoryFunction : FunctionMessage
{
}
