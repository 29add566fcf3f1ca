// Stand-in for TonLibDotNet's TonClient, the client of TON's native tonlib: it keeps its options and connects to nothing.
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using TonLibDotNet.Types;

namespace TonLibDotNet
{
    public class TonOptions
    {
        public bool UseMainnet { get; set; }
        public ClientOptions Options { get; } = new ClientOptions();
    }

    public class ClientOptions
    {
        public KeyStoreType KeystoreType { get; set; }
    }

    public class TonClient
    {
        private readonly ILogger<TonClient> logger;
        private readonly TonOptions options;

        public TonClient(ILogger<TonClient> logger, IOptions<TonOptions> options)
        {
            this.logger = logger;
            this.options = options.Value;
        }
    }
}

namespace TonLibDotNet.Types
{
    public abstract class KeyStoreType
    {
    }

    public class KeyStoreTypeInMemory : KeyStoreType
    {
    }
}
