using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of tests that run on a fresh engine whose PlayerPrefs live in a temporary folder, removed
/// afterwards.
/// </summary>
public abstract class TempPrefs : IDisposable
{
    private readonly string m_OldDir;

    protected readonly string m_Dir;

    protected TempPrefs()
    {
        m_OldDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        m_Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(m_Dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_OldDir);
        Directory.Delete(m_Dir, true);
    }
}
