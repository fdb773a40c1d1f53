using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example (the host) as a player would: a fresh process with its own data folder,
/// typed lines on standard input. Several Run calls on one GameRun are several starts of one
/// install.
/// </summary>
public class GameRun
{
    public string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public string Lang = "en_US.UTF-8";
    /// <summary>GAME_SERVER for the game; the tests point it at this machine.</summary>
    public string Server = "localhost";
    public string Log;

    /// <summary>
    /// Writes stored values into this install's data folder through the game's own calls, as an
    /// earlier play would have left them, e.g. () => GameDefine.SetGameLevelNum(10).
    /// </summary>
    public void Store(Action pWrite)
    {
        FieldInfo tValues = typeof(PlayerPrefs).GetField("sValues", BindingFlags.NonPublic | BindingFlags.Static);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataDir);
        tValues.SetValue(null, null);
        pWrite();
        PlayerPrefs.Save();
        tValues.SetValue(null, null);
    }

    /// <summary>The output of each `show` in what Run printed, in order.</summary>
    public static string[] Shows(string pOut)
    {
        return Regex.Split(pOut, "^end$", RegexOptions.Multiline);
    }

    /// <summary>What the game printed on standard output; its log goes to Log.</summary>
    public string Run(string pScene, params string[] pLines)
    {
        ProcessStartInfo tInfo = new ProcessStartInfo("dotnet", "example.dll " + pScene);
        tInfo.WorkingDirectory = AppContext.BaseDirectory;
        tInfo.RedirectStandardInput = true;
        tInfo.RedirectStandardOutput = true;
        tInfo.RedirectStandardError = true;
        tInfo.Environment["XDG_DATA_HOME"] = DataDir;
        tInfo.Environment["LANG"] = Lang;
        tInfo.Environment["LC_ALL"] = Lang;
        tInfo.Environment["GAME_SERVER"] = Server;
        using (Process tGame = Process.Start(tInfo))
        {
            System.Threading.Tasks.Task<string> tErr = tGame.StandardError.ReadToEndAsync();
            System.Threading.Tasks.Task<string> tOut = tGame.StandardOutput.ReadToEndAsync();
            foreach (string tLine in pLines)
                tGame.StandardInput.WriteLine(tLine);
            tGame.StandardInput.Close();
            Assert.True(tGame.WaitForExit(120000), "the game did not quit");
            Log = tErr.Result;
            return tOut.Result;
        }
    }
}
