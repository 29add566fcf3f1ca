// Stand-in for TronNet.ABI: the function attributes, encoder, decoder and registry, handed on to Nethereum.ABI.
using Nethereum.ABI.FunctionEncoding.Attributes;
using Nethereum.ABI.Model;

namespace TronNet.ABI.FunctionEncoding.Attributes
{
    public class FunctionAttribute : Nethereum.ABI.FunctionEncoding.Attributes.FunctionAttribute
    {
        public FunctionAttribute(string name) : base(name)
        {
        }

        public FunctionAttribute(string name, string returnType) : base(name, returnType)
        {
        }
    }

    public class ParameterAttribute : Nethereum.ABI.FunctionEncoding.Attributes.ParameterAttribute
    {
        public ParameterAttribute(string type, string name, int order) : base(type, name, order)
        {
        }
    }

    public class FunctionOutputAttribute : Nethereum.ABI.FunctionEncoding.Attributes.FunctionOutputAttribute
    {
    }
}

namespace TronNet.ABI.FunctionEncoding
{
    public class FunctionCallEncoder : Nethereum.ABI.FunctionEncoding.FunctionCallEncoder
    {
    }

    public class FunctionCallDecoder : Nethereum.ABI.FunctionEncoding.FunctionCallDecoder
    {
    }

    public static class ABITypedRegistry
    {
        public static FunctionABI GetFunctionABI<T>() => new AttributesToABIExtractor().ExtractFunctionABI(typeof(T));
    }
}

namespace TronNet.ABI.Model
{
    public class Parameter : Nethereum.ABI.Model.Parameter
    {
        public Parameter(string type, string name, int order) : base(type, name, order)
        {
        }
    }
}
