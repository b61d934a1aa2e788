/*
 * Dispatches split or join to the library's base64 text helpers and prints the result, exiting
 * with 0 on success, 1 on input errors and 2 on bad usage.
 */
using System;
using System.Collections.Generic;
using SecretSplittingLibrary;

namespace SecretSplittingExample {
    /// <summary>
    /// Example caller: splits a text secret into base64 shards, or joins such shards back into the text
    /// </summary>
    public static class Program {
        public static int Main(string[] args) {
            try {
                // A non-numeric or out-of-range count makes int.Parse throw, and the catch below
                // turns that into exit code 1.
                if (3 == args.Length && "split" == args[0]) {
                    foreach (string shard in SecretSplitter.SplitSecretStringBase64(args[1], int.Parse(args[2])))
                        Console.WriteLine(shard);
                } else if (1 < args.Length && "join" == args[0]) {
                    // Every argument after the verb becomes a shard.
                    Console.WriteLine(SecretSplitter.JoinSecretStringBase64(new List<string>(args[1..])));
                } else {
                    Console.Error.WriteLine("usage: split <secret> <count> | join <shard> <shard> ...");
                    return 2;
                }
            } catch (Exception e) when (e is ArgumentException or FormatException or OverflowException) {
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            return 0;
        }
    }
}
