/*
 * Checks TDebug's level filtering, its cache of lower-level lines, when that cache reaches
 * applog.txt, and how an oversized log is trimmed. Reset gives each test a new folder and clears
 * TDebug's private static state by reflection, so the next call starts again against the new file.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

public class TDebugTests
{
    //新的日志文件夹；TDebug 在下一次调用时重新初始化
    static string Reset()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.logMessageReceived = null;
        typeof(TDebug).GetField("mInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(TDebug).GetField("mLogCached", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new StringBuilder());
        TDebug.LogLevel = TDebug.OutLogLevel = TDebug.LogLevelType.ERROR;
        return Application.persistentDataPath + "/applog.txt";
    }

    [Fact]
    public void AtErrorLevelOnlyErrorsAreLogged()
    {
        string path = Reset();
        // Below the level nothing is printed or written, yet the file exists once TDebug has been
        // called.
        Assert.Equal("", BehaviourTests.Screen(() => TDebug.Log("quiet")));
        Assert.Equal("", File.ReadAllText(path));

        Assert.Equal("boom\n", BehaviourTests.Screen(() => TDebug.LogError("boom")));
        string log = File.ReadAllText(path);
        Assert.StartsWith("[ERROR]boom-", log);
        Assert.DoesNotContain("quiet", log);
    }

    [Fact]
    public void AtDebugLevelLogsAreCachedUntilAnErrorOrFlush()
    {
        string path = Reset();
        TDebug.LogLevel = TDebug.OutLogLevel = TDebug.LogLevelType.DEBUG;
        GameObject go = new GameObject("Ctx");
        string screen = BehaviourTests.Screen(() =>
        {
            TDebug.Log("d1");
            TDebug.Log("d2", go);
            TDebug.LogWarning("w1");
            TDebug.LogWarning("w2", go);
        });
        // A line with a context object is printed with the object's name in brackets; debug lines
        // are then also printed bare, warnings are not.
        Assert.Equal("d1\n[Ctx :d2]\nd2\nw1\n[Ctx :w2]\n", screen);
        Assert.Equal("", File.ReadAllText(path));

        // The error writes the cached lines in order, each tagged with its level, before the error
        // line itself.
        TDebug.LogError("e1");
        Assert.StartsWith("[DEBUG]d1\n[DEBUG][Ctx :d2]\n[WARNING]w1\n[WARNING][Ctx :w2]\n[ERROR]e1-", File.ReadAllText(path));

        TDebug debug = go.AddComponent<TDebug>();
        Assert.Same(debug, TDebug.Instance);
        TDebug.Log("away");
        // Gaining focus keeps the cache; losing focus and OnDestroy write it out.
        go.SendMessage("OnApplicationFocus", true);
        Assert.DoesNotContain("away", File.ReadAllText(path));
        go.SendMessage("OnApplicationFocus", false);
        Assert.Contains("[DEBUG]away\n", File.ReadAllText(path));
        TDebug.Log("bye");
        go.SendMessage("OnDestroy");
        Assert.Contains("[DEBUG]bye\n", File.ReadAllText(path));

        //日志文件被占用：错误照样显示，不再回到写不进的文件里
        using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
        {
            string locked = BehaviourTests.Screen(() => TDebug.LogError("e2"));
            Assert.StartsWith("e2\n", locked);
            // While the file is locked the error is still shown and exactly two lines are printed;
            // after release the next error reaches the file again.
            Assert.Equal(2, locked.Split('\n').Length - 1);
        }
        TDebug.LogError("e3");
        Assert.Contains("[ERROR]e3-", File.ReadAllText(path));
    }

    [Fact]
    public void ALogOverOneMegabyteKeepsItsLastLines()
    {
        string path = Reset();
        File.WriteAllLines(path, Enumerable.Range(0, 20000).Select(i => "line " + i + new string('.', 60)));
        TDebug.Log("x");
        string[] lines = File.ReadAllLines(path);
        Assert.Equal(20000 - 6001 + 1, lines.Length);
        Assert.StartsWith("line 6001.", lines[0]);
        Assert.StartsWith("line 19999.", lines[lines.Length - 2]);
        Assert.StartsWith("上述文本输出时间:", lines[lines.Length - 1]);
    }
}
