// Stand-in for the remote peers the service calls: command line that runs one of them until Ctrl+C or kill,
// writing each request it handles to the console.
//   mono bin/Peers.exe product-master --port=N
//   mono bin/Peers.exe refunds --port=N [--file=refunds.json]
//   mono bin/Peers.exe complaints --port=N --user=U --password=P
using System;
using System.Linq;
using System.Threading;

namespace Peers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = args.Skip(1).Select(a => a.TrimStart('-').Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0].ToLowerInvariant(), p => p.Length > 1 ? p[1] : "");
            string Option(string name) => options.TryGetValue(name, out var value) ? value : null;
            var port = int.Parse(Option("port") ?? "0");
            PeerServer server;
            switch (args.FirstOrDefault())
            {
                case "product-master": server = new ProductMasterServer(port); break;
                case "refunds":
                    server = new RefundsServer(port, Option("file") == null ? null : RefundsServer.LoadFile(Option("file")));
                    break;
                case "complaints": server = new ComplaintsServer(port, Option("user"), Option("password")); break;
                default:
                    Console.Error.WriteLine("usage: Peers.exe <product-master|refunds|complaints> --port=N [--file=refunds.json] [--user=U --password=P]");
                    return 2;
            }
            server.Echo = true;
            server.Start();
            Console.WriteLine($"{args[0]} listening on {server.BaseUrl}/");
            Thread.Sleep(Timeout.Infinite); // until Ctrl+C or kill
            return 0;
        }
    }
}
