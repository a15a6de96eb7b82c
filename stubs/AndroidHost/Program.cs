// The stand-in phone: starts the app as Android does and reads typed commands from standard input
// (a file can be piped in). See Host for the commands.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host(Console.WriteLine);
            host.Launch();
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            while (!host.HasQuit)
            {
                if (lines.TryTake(out var command, 20))
                {
                    Console.WriteLine("> " + command);
                    host.Execute(command);
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
                else
                {
                    host.RunIdle();
                }
            }
            return 0;
        }
    }
}
