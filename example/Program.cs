/*
 * Parses the command line into a verb and name/value option pairs, then runs the host's Deploy or
 * Remove on the console and returns its exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Example
{
    /// <summary>
    /// Starts the example host: "deploy" or "remove", with options "--name value".
    /// </summary>
    public static class Program
    {
        private const string Usage = @"Usage:
  Example.exe deploy [--package NAME] [--name APP] [--connector HOST] [--data-dir DIR]
                     [--certificate self-signed|existing]
                     [--autologin-user USER --autologin-password PASSWORD --autologin-confirm PASSWORD]
  Example.exe remove --name APP
Settings are kept in example.settings in the current folder; the IIS stand-in's folder is its
setting IisFolder, by default iis beside it.";

        public static int Main(string[] args)
        {
            // A verb plus pairs gives an odd count: deploy --name App is 3 arguments, while a
            // dangling --name makes 2 and prints the usage with exit code 2.
            if (args.Length == 0 || (args[0] != "deploy" && args[0] != "remove") || args.Length % 2 == 0)
            {
                Console.WriteLine(Usage);
                return 2;
            }

            var options = new Dictionary<string, string>();
            for (int i = 1; i < args.Length; i += 2)
            {
                // Leading dashes are trimmed, and a repeated option keeps its last value.
                options[args[i].TrimStart('-')] = args[i + 1];
            }

            var host = new ExampleHost(Path.GetFullPath("example.settings"), Console.In, Console.Out);
            return args[0] == "deploy" ? host.Deploy(options) : host.Remove(options);
        }
    }
}
