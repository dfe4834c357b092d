using System;

/// <summary>
/// Starts the level and reads commands from standard input, one a line (# starts a comment):
/// key NAME [SECONDS], hold NAME, release NAME, axis NAME VALUE [SECONDS], wait SECONDS, touch OBJECT, send OBJECT METHOD [ARG].
/// </summary>
public static class Program
{
    public static void Main()
    {
        var game = new Game();
        Console.WriteLine("Level started");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.TrimStart().StartsWith("#") || line.Trim().Length == 0)
            {
                Console.WriteLine(line);
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            foreach (string change in game.Do(line))
                Console.WriteLine("  " + change);
        }
    }
}
