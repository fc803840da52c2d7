// Stand-in for the engine's player/host: the console entry point reading typed commands.
using System;
using System.Text;
using UnityEngine;

namespace UnityPlayer
{
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            Console.InputEncoding = Encoding.UTF8;
            Host.Boot();
            Console.WriteLine(Host.Screen());
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                var result = Host.Run(line);
                if (result.Length > 0) Console.WriteLine(result);
            }
            if (Engine.QuitRequested) Console.WriteLine("(quit)");
        }
    }
}
