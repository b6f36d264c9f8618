// Part of the stand-in for the game's servers: the command line.
//   mono OnyxServer.exe [--port 18080] [--voucher-file PATH] [--state-file PATH] [--period-seconds N] [--min-bundle N] ...
// Any OnyxServerSettings field can be given as --kebab-case-name VALUE.
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace OnyxStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            var settings = new OnyxServerSettings();
            for (int i = 0; i < args.Length; i += 2) {
                FieldInfo field = typeof(OnyxServerSettings).GetField(args[i].TrimStart('-').Replace("-", string.Empty),
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (!args[i].StartsWith("--") || field == null || i + 1 >= args.Length) {
                    Console.Error.WriteLine("Unknown option or missing value: " + args[i]);
                    return 2;
                }
                field.SetValue(settings, Convert.ChangeType(args[i + 1], field.FieldType, CultureInfo.InvariantCulture));
            }

            using (var server = new OnyxServer(settings)) {
                server.Start();
                Console.WriteLine("Stand-in for the game's servers listening on " + server.BaseUrl + "/");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
