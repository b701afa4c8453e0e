// Does the native launcher's part: takes which program and its param, and calls that program's static zennonia_launch(param).
using System;
using System.Collections.Generic;

namespace Launcher
{
    static class Program
    {
        /// <summary>Each hosted program: its part number, and the type holding its zennonia_launch.</summary>
        static readonly Dictionary<string, string> Programs = new Dictionary<string, string>
        {
            { "007", "Modules2.ListMedia.Main, Modules2.ListMedia" },
            { "011", "RemoteCapture.App, RemoteCapture" },
            { "017", "Modules2.Replay.WPF.App, Modules2.Replay.WPF" },
            { "026", "Modules.UI.TApp, Modules.UI" },
            { "028", "Application.UI.NDIRouting.App, Application.UI.NDIRouting" },
        };

        static int Main(string[] args)
        {
            string type;
            if (args.Length != 2 || !Programs.TryGetValue(args[0], out type))
            {
                Console.Error.WriteLine("usage: Launcher <" + string.Join("|", Programs.Keys) + "> <param xml>");
                return 1;
            }
            Type.GetType(type, true).GetMethod("zennonia_launch").Invoke(null, new object[] { args[1] });
            return 0;
        }
    }
}
