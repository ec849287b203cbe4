// Tagged logging (Custom.Log.DebugerExtension): its calls compile only where EnableLog is defined.
#define EnableLog
using System.Collections.Generic;
using Custom.Log;
using UnityEngine;
using Xunit;

public class LogTests
{
    /// <summary>
    /// Bow has LOG_TAG, so its lines are tagged with that value. Quiver has no LOG_TAG and is
    /// tagged with its type name, as the expected lines show.
    /// </summary>
    class Bow
    {
        public const string LOG_TAG = "BowTag";
    }

    class Quiver
    {
    }

    [Fact]
    public void LinesAreTaggedAndLogCanBeSwitchedOff()
    {
        List<string> lines = new List<string>();
        // Records each message as its log type, a space and the text, which is the form the
        // expected strings use.
        Application.LogCallback add = (text, stack, type) => lines.Add(type + " " + text);
        Application.logMessageReceived += add;
        try
        {
            new Bow().Log("drawn");
            new Quiver().Log("{0} arrows", 5);
            new Bow().LogWarning("string {0}", "worn");
            new Quiver().LogError("empty");
            // With EnableLog off, Log is silenced but LogWarning still goes through.
            Debuger.EnableLog = false;
            new Bow().Log("silenced");
            new Bow().LogWarning("still shown");
        }
        finally
        {
            // Runs even if a call throws, so later tests get logging back on and no leftover
            // handler.
            Debuger.EnableLog = true;
            Application.logMessageReceived -= add;
        }
        Assert.Equal(new[] { "Log [BowTag] drawn", "Log [Quiver] 5 arrows", "Warning [BowTag] string worn",
            "Error [Quiver] empty", "Warning [BowTag] still shown" }, lines);
    }
}
