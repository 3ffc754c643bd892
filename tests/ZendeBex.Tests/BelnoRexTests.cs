/*
 * Turns on BelnoRex log saving into a new temporary folder inside TestSetup.CaptureLog, tags some
 * lines as Net and some as forbidden, then checks the saved files and the captured console text.
 * Parallel test runs are turned off for the whole assembly, because these calls all go through
 * static members.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BelnoRexTests
{
    [Fact]
    public void SavesTaggedAndUntaggedLinesAndHidesForbiddenTag()
    {
        string dir = Path.Combine(Path.GetTempPath(), "belnorex-" + Guid.NewGuid().ToString("N"));
        string console = TestSetup.CaptureLog(() =>
        {
            BelnoRex.SetSaveLog(true, dir, "Main", ".txt");
            BelnoRex.AddStandaloneCacheTag("Net");
            BelnoRex.AddForbidTag("Hidden");
            BelnoRex.Log("plain message");
            BelnoRex.Log("Net", "net message");
            BelnoRex.LogWarning("Hidden", "secret message");
            BelnoRex.SaveLogToFile();
        });

        string[] main = File.ReadAllLines(Path.Combine(dir, "Main.txt"));
        Assert.Equal(2, main.Length);
        Assert.EndsWith("--Debug --plain message", main[0]);
        Assert.EndsWith("--Debug Net--net message", main[1]);

        string[] net = File.ReadAllLines(Path.Combine(dir, "Main_Net.txt"));
        // The Net line is also written to a file named after the main file plus "_Net". The Hidden
        // line appears in neither file nor on the console.
        Assert.Equal(new[] { "   0--Debug Net--net message" }, net);

        Assert.Contains("net message", console);
        Assert.DoesNotContain("secret message", console);
    }
}
