/*
 * Writes each message to the console with a timestamp, coloured by how its text begins. The
 * formatting overload builds the text with string.Format and passes it to the plain overload. The
 * plain overload sets Console.ForegroundColor and leaves it set after the write.
 */
using System;

namespace TCS
{
    public static class Shell
    {
        public static void WriteLine(string format, params object[] args)
        {
            Shell.WriteLine(string.Format(format, args));
        }

        public static void WriteLine(string output)
        {
            Console.ForegroundColor = Shell.GetConsoleColor(output);
            Console.WriteLine("[{0}]{1}", DateTimeOffset.Now, output);
        }

        /// <summary>
        /// Prefixes are checked in order and the first match wins, so an English and a Chinese
        /// prefix can share a colour. Text matching none of them is gray.
        /// </summary>
        private static ConsoleColor GetConsoleColor(string output)
        {
            if (output.StartsWith("警告")) return ConsoleColor.Yellow;
            if (output.StartsWith("错误")) return ConsoleColor.Red;
            if (output.StartsWith("注意")) return ConsoleColor.Green;
            if (output.StartsWith("Warning")) return ConsoleColor.Yellow;
            if (output.StartsWith("Error")) return ConsoleColor.Red;
            if (output.StartsWith("Remind")) return ConsoleColor.Green;
            if (output.StartsWith("Send")) return ConsoleColor.Green;
            if (output.StartsWith("Received")) return ConsoleColor.Red;
            return ConsoleColor.Gray;
        }
    }

    internal class ShellClass
    {
        public ShellClass()
        {
        }
    }
}
