/*
 * Parameterless call to a contract's name method returning a string.
 */
using TronNet.ABI.FunctionEncoding.Attributes;
using TronNet.Contracts;

namespace MileRia.TronFun.Function;

[Function("name", "string")]
public class NameFunction : FunctionMessage {
    
}
