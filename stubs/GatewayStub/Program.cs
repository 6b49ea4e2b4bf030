// Stand-in for the SMS gateway's XML API: starts it and serves until the process is stopped.
using System;
using System.Threading;

namespace GatewayStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var gateway = new Gateway(args.Length > 1 ? args[1] : "demo", args.Length > 2 ? args[2] : "demo",
                args.Length > 3 ? int.Parse(args[3]) : 100, args.Length > 4 ? args[4] : "DEMO",
                args.Length > 5 ? args[5] : "Demo account");
            gateway.Start(port);
            Console.WriteLine("Gateway stand-in on http://127.0.0.1:" + port + "/api_xml/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
