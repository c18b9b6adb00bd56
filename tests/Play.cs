// Starts the game as player/ does (same scene, same commands) with a seed and its own save file.
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
    public readonly string Prefs = Path.GetTempFileName(), Log = Path.GetTempFileName();

    public Play()
    {
        File.Delete(Prefs);
        Player.Start(1, Prefs, Log);
    }

    // Runs player commands, one per line, and returns what they printed.
    public string Do(params string[] commands)
    {
        return string.Concat(commands.Select(Player.Execute));
    }

    public void Restart()
    {
        Player.Start(1, Prefs, Log);
    }

    public void Dispose()
    {
        File.Delete(Prefs);
        File.Delete(Log);
    }
}
