using System;

namespace Play
{
    /// <summary>Starts the game in the menu scene and runs the player's commands, one a line, from standard input.
    /// The first argument is the save folder (default: saves).</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var session = new Session(args.Length > 0 ? args[0] : "saves");
            string line;
            while ((line = Console.ReadLine()) != null && session.Execute(line)) { }
        }
    }
}
