// Replacement of the CRM server for local use (see README), not the real CRM:
//   mono CalsafenApi.exe [--port 5080] [--data path/to/data.json]
// serves http://127.0.0.1:<port>/api/v2/ from the data file (default: data.json beside the program)
// and keeps what is created in memory until it stops (Ctrl+C).
using System;
using System.IO;
using System.Threading;

namespace CalsafenApi
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else return Usage();
            }
            if (args.Length % 2 != 0) return Usage();

            var server = new CrmServer(CrmStore.Load(data), $"http://127.0.0.1:{port}/") { Log = Console.Out }.Start();
            Console.WriteLine($"CRM replacement: http://127.0.0.1:{port}/api/v2/ instance \"{server.Store.Instance}\", data {data}. Ctrl+C stops it.");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: CalsafenApi.exe [--port 5080] [--data data.json]");
            return 2;
        }
    }
}
