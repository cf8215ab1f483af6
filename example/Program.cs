// `dotnet run --project example`: starts the server stand-in and the game, runs frames in real time and reads
// typed commands (see Commands.Help) from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The first argument is the port when it parses as an integer; otherwise -1 is passed
            // to Start.Boot.
            int port = args.Length > 0 && int.TryParse(args[0], out var p) ? p : -1;
            Start.Boot(port);
            Console.WriteLine("server stand-in on " + Start.Server.ApiUrl + "; type help for the commands");
            var lines = new BlockingCollection<string>();
            // Console.ReadLine blocks, so lines are read on a background thread and frames keep
            // running while nothing is typed. CompleteAdding at the end of input lets the loop at
            // 230 stop.
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
            var frame = TimeSpan.FromSeconds(1.0 / 30);
            while (!Application.QuitRequested)
            {
                var begin = DateTime.UtcNow;
                // A waiting command runs instead of a frame, and continue skips the frame and the
                // sleep, so queued lines run back to back.
                if (lines.TryTake(out var line))
                {
                    Console.WriteLine("> " + line);
                    if (!Commands.Run(line, Console.Out)) break;
                    continue;
                }
                // IsCompleted is true only when input has ended and every queued line has been
                // taken.
                if (lines.IsCompleted) break;
                Engine.Step((float)frame.TotalSeconds);
                // Sleeps whatever is left of the 1/30 s frame: a step that took 10 ms leaves about
                // 23 ms.
                var left = frame - (DateTime.UtcNow - begin);
                if (left > TimeSpan.Zero) Thread.Sleep(left);
            }
            // The server is stopped however the loop ends: quit, end of input or an application
            // quit request.
            Start.Server.Stop();
            return 0;
        }
    }
}
