// Stands in for the phone: it starts the app on the phone platform stand-in, then reads one command
// a line from standard input and prints the screen after each.
using System;

namespace Phone
{
    public static class Program
    {
        /// <summary>
        /// Takes --proxy URL, the address through which the app's feed requests go.
        /// </summary>
        public static void Main(string[] args)
        {
            Platform.Start(args.Length > 1 && args[0] == "--proxy" ? args[1] : null);
            var screen = new Screen();
            Console.WriteLine(screen.Do(""));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Console.WriteLine(screen.Do(line));
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"error: {ex.GetBaseException().Message}");
                }
            }
        }
    }
}
