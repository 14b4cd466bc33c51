using DraviRia.Logging;
using UnityEngine;

// The host's part: runs the same game classes once as the editor and once as a build.
foreach (var platform in new[] { RuntimePlatform.WindowsEditor, RuntimePlatform.LinuxPlayer })
{
    Application.platform = platform;
    System.Console.WriteLine("--- as {0} ---", platform);
    new Player().Play();
    new Enemy().Play();
    new Boss().Rage();
}
// Debug mode stays on for the rest of the session, so it comes last.
System.Console.WriteLine("--- debug mode ---");
new Player().DebugMode();

// No attribute: every level is shown, Debug too.
class Player : Object
{
    public void Play()
    {
        Logger.Log("{0} entered {1}", "Player", "the forest");
        Logger.LogWarning("save file {0} is missing", "slot1");
        this.LogError("cannot reach {0}", "the server");
        this.LogCritical("{0} is null", "weapon");
        this.Assert(false, "not logged: the condition is false");
    }

    public void DebugMode()
    {
        this.LogDebug("hp is {0}", 42);
        this.Log("not logged: debug mode is on");
        this.Assert(true);
    }
}

// Warnings and up in the editor, errors and up in builds.
[ShouldLog(LogLevel.Warnings, LogLevel.AllErrors)]
class Enemy : Object
{
    public void Play()
    {
        this.Log("not logged: Info is under Warnings");
        this.LogWarning("path to {0} is blocked", "the player");
        Logger.LogError("lost target {0}", 7);
        Logger.LogDebug("spawned");
    }
}

// Takes Enemy's attribute.
class Boss : Enemy
{
    public void Rage()
    {
        this.LogWarning("boss is enraged");
        Logger.Assert(true, "boss hp {0} is below zero", -5);
    }
}
