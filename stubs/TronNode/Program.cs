// Stand-in for a TRON full node: serves the Wallet RPCs over HTTP/2 without TLS on a loopback port.
using System;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace TronNode
{
    public static class TronNodeHost
    {
        /// <summary>
        /// Starts the node on 127.0.0.1 and the port, with the state of the genesis JSON file.
        /// </summary>
        public static WebApplication Start(int port, string genesisFile)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(kestrel =>
                kestrel.Listen(IPAddress.Loopback, port, listen => listen.Protocols = HttpProtocols.Http2));
            builder.Services.AddGrpc();
            builder.Services.AddSingleton(Chain.Load(genesisFile));
            var app = builder.Build();
            app.MapGrpcService<WalletService>();
            app.Start();
            return app;
        }

        /// <summary>
        /// Arguments: the port, then the genesis JSON file.
        /// </summary>
        public static void Main(string[] args)
        {
            var app = Start(int.Parse(args[0]), args[1]);
            Console.WriteLine($"TRON node stand-in on http://127.0.0.1:{args[0]}");
            app.WaitForShutdown();
        }
    }
}
