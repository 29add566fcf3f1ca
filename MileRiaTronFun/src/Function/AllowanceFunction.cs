/*
 * Message for calling a contract's allowance method with owner and spender addresses, expecting a
 * uint256 back.
 */
using TronNet.ABI.FunctionEncoding.Attributes;
using TronNet.Contracts;

namespace MileRia.TronFun.Function;

[Function("allowance", "uint256")]
public class AllowanceFunction : FunctionMessage {
    
    /// <summary>
    /// The order values put owner first and spender second in the encoded arguments.
    /// </summary>
    [Parameter("address", "ownerAddress", 1)]
    public string OwnerAddress { get; set; }
    
    [Parameter("address", "spenderAddress", 2)]
    public string SpenderAddress { get; set; }

}
