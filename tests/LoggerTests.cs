/*
 * Xunit tests that drive the logger through game classes and check each line it writes to standard
 * output. The constructor resets the logger's private debug flag and the platform, then swaps
 * Console.Out for a StringWriter. Each test makes calls, reads the captured lines through Lines,
 * which also empties the buffer, and compares them with expected lines. Dispose puts the console
 * back. Tests run one at a time because they share the console and the logger's static state.
 */
using System;
using System.IO;
using System.Reflection;
using DraviRia.Logging;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DraviRia.Logging.Tests
{
    // Game classes as a game would write them. The logger reads the attribute of the class whose
    // method makes the call.
    public class Player : UnityEngine.Object
    {
        public override string ToString() { return "Player"; }
        public void Act()
        {
            this.Log("hp {0}", 3);
            this.LogWarning("low");
            this.LogError("lost");
            this.LogCritical("null");
        }
        public void Debug() { this.LogDebug("pos {0}", 1); }
        public void Check() { this.Assert(true); }
    }

    /// <summary>
    /// The editor threshold comes first and the build threshold second; Boss below has no attribute
    /// of its own, and the tests expect it to follow this one.
    /// </summary>
    [ShouldLog(LogLevel.Warnings, LogLevel.AllErrors)]
    public class Enemy : UnityEngine.Object
    {
        public void Act()
        {
            Logger.Log("info");
            Logger.LogWarning("warning");
            Logger.LogError("error");
        }
        public void Debug() { Logger.LogDebug("spawned"); this.LogDebug("spawned"); }
    }

    public class Boss : Enemy
    {
        public void Rage() { Logger.Log("info"); Logger.LogWarning("warning"); }
    }

    /// <summary>
    /// With both thresholds at None, the tests expect Critical to be dropped while Assert still
    /// logs and breaks.
    /// </summary>
    [ShouldLog(LogLevel.None, LogLevel.None)]
    public class Door : UnityEngine.Object
    {
        public void Act() { Logger.LogCritical("critical"); Logger.Assert(true, "open"); }
    }

    public class LoggerTests : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();

        public LoggerTests()
        {
            // A LogDebug call from a class without the attribute turns debug mode on and it stays
            // on, so without this reset a test running after that one would see its other logs
            // dropped.
            typeof(Logger).GetField("isInDebug", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Application.platform = RuntimePlatform.LinuxPlayer;
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }

        private string[] Lines()
        {
            // Splitting on the newline with empty entries removed turns the captured text into one
            // entry per written line; clearing the buffer afterwards keeps later assertions to new
            // lines only.
            var lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            output.GetStringBuilder().Clear();
            return lines;
        }

        [Fact]
        public void GlobalCallsLogEachLevel()
        {
            Logger.Log("{0} entered {1}", "Player", "zone");
            Logger.LogWarning("file {0} missing", "a.dat");
            Logger.LogError("no server");
            Logger.LogCritical("null {0}", 1);

            Assert.Equal(new[]
            {
                "log: ~ <color=cyan> Info: </color> Player entered zone",
                "warning: ~ <color=yellow> Warning: </color> file a.dat missing",
                "error: ~ <color=orange> Error: </color> no server",
                "error: ~ <color=red> Critical: </color> null 1",
            }, Lines());
        }

        [Fact]
        public void ExtensionCallsHandOnTheirObject()
        {
            new Player().Act();

            Assert.Equal(new[]
            {
                "log: ~ <color=cyan> Info: </color> hp 3 (context: Player)",
                "warning: ~ <color=yellow> Warning: </color> low (context: Player)",
                "error: ~ <color=orange> Error: </color> lost (context: Player)",
                "error: ~ <color=red> Critical: </color> null (context: Player)",
            }, Lines());
        }

        [Fact]
        public void ShouldLogAppliesEditorAndBuildThresholds()
        {
            Application.platform = RuntimePlatform.OSXEditor;
            new Enemy().Act();
            Assert.Equal(new[] { "warning: ~ <color=yellow> Warning: </color> warning", "error: ~ <color=orange> Error: </color> error" }, Lines());
            new Boss().Rage();
            Assert.Equal(new[] { "warning: ~ <color=yellow> Warning: </color> warning" }, Lines());

            Application.platform = RuntimePlatform.LinuxPlayer;
            new Enemy().Act();
            Assert.Equal(new[] { "error: ~ <color=orange> Error: </color> error" }, Lines());

            new Door().Act();
            // Door's None thresholds hide the Critical line, but the true Assert is still written
            // as an error and followed by the break line.
            Assert.Equal(new[] { "error: ~ <color=red><b> ASSERT: </b></color> open", "break: the editor pauses here" }, Lines());
        }

        [Fact]
        public void DebugIsShownAtAllAndAsksForRemovalElsewhere()
        {
            Application.platform = RuntimePlatform.WindowsEditor;
            new Enemy().Debug();
            var removal = "warning: ~ <color=yellow> Warning: </color> A debug log was called however file is not in debug mode, please remove.";
            // Enemy's Warnings threshold does not show Debug; each of the two calls writes the
            // removal warning instead, and the warning still shows under the build's AllErrors
            // threshold.
            Assert.Equal(new[] { removal, removal }, Lines());

            Application.platform = RuntimePlatform.LinuxPlayer;
            new Enemy().Debug();
            Assert.Equal(new[] { removal, removal }, Lines());

            new Player().Debug();
            Logger.Log("dropped");
            // Player has no attribute, so its LogDebug is shown in green with Player as context
            // and switches debug mode on; the plain Log that follows is then dropped.
            Assert.Equal(new[] { "log: ~ <color=green> Debug: </color> pos 1 (context: Player)" }, Lines());
        }

        [Fact]
        public void AssertLogsAndBreaksWhenTrue()
        {
            // Assert logs only when its condition is true, so a false condition writes nothing.
            Logger.Assert(false, "never");
            Assert.Empty(Lines());

            Logger.Assert(true);
            Assert.Equal(new[] { "error: ~ <color=red><b> ASSERT: </b></color> failed", "break: the editor pauses here" }, Lines());

            new Player().Check();
            // The extension form appends " - " and the calling file and line before the context,
            // so the pattern accepts any path ending in LoggerTests.cs.
            Assert.Matches(@"^error: ~ <color=red><b> ASSERT: </b></color> failed - .*LoggerTests\.cs:\d+ \(context: Player\)$", Lines()[0]);
        }

        [Fact]
        public void FormatPastItsValuesThrows()
        {
            // The text has two placeholders but only one value, and the test expects formatting to
            // throw rather than write a line.
            Assert.Throws<FormatException>(() => Logger.Log("{0} {1}", "one"));
        }
    }
}
