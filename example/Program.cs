// Starts the example level and plays it with typed commands, one a line, until the input ends.
using System;

Level level = Level.Build();
Console.WriteLine("Commands, each held for a number of frames (50 a second; 25 when none is given):");
Console.WriteLine("  left N, right N: walk   jump N: jump   call: call the companion (follow / wait)");
Console.WriteLine("  companion: make the companion jump   pause: pause or unpause   wait N: no key");
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    // A missing or unreadable count falls back to 25 frames, half a second at 0.02 s a frame.
    if (!Level.Hold(words[0], words.Length > 1 && int.TryParse(words[1], out int frames) ? frames : 25))
    {
        Console.WriteLine("Unknown command: " + words[0]);
        continue;
    }
    Console.WriteLine(level.Status());
}
