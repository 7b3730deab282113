using System.IO;
using Host;

/// <summary>
/// Base of tests that start the game through the host, as `dotnet run --project host` does, on a
/// fresh prefs folder, and read what the typed commands print.
/// </summary>
public abstract class Played : TempPrefs
{
    private StringWriter m_Output;
    protected Game m_Game;

    protected Game Start(params string[] args)
    {
        m_Output = new StringWriter();
        m_Game = Game.Start(args, m_Output);
        return m_Game;
    }

    /// <summary>Runs the command lines and returns what they printed.</summary>
    protected string Do(params string[] lines)
    {
        m_Output.GetStringBuilder().Clear();
        foreach (string line in lines)
        {
            m_Game.Run(line);
        }
        return m_Output.ToString();
    }
}
