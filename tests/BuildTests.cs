/*
 * Runs the game's classes inside the test process: sound setup, frame animation under pause,
 * vector and screen helpers, encrypted PlayerPrefs storage, and RecvMsg's joining of split
 * messages. The tests share static state such as scene objects, GameDefine flags, camera size and
 * the PlayerPrefs cache. LoadEmptyScene drops objects left by earlier tests, and WithFreshPrefs
 * gives storage a throwaway folder and an empty cache. Changed flags are put back in finally
 * blocks so a failed assert cannot leak into later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BuildTests
{
    /// <summary>
    /// Reflection handle on PlayerPrefs' private static sValues. The tests set it to null and rely
    /// on the next read or write loading again from the folder XDG_DATA_HOME names, as the round
    /// trip at the end of the storage test shows.
    /// </summary>
    static readonly FieldInfo kPrefsValues = typeof(PlayerPrefs).GetField("sValues", BindingFlags.NonPublic | BindingFlags.Static);

    static void LoadEmptyScene()
    {
        Engine.RegisterScene("Empty", () => { });
        SceneManager.LoadScene("Empty");
        // One frame of zero time lets the pending load happen before the caller goes on.
        Engine.Frame(0f);
    }

    /// <summary>PlayerPrefs in a fresh data folder while pBody runs.</summary>
    static void WithFreshPrefs(Action<string> pBody)
    {
        string tOld = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        // The GUID makes the folder unique per call. It is not created here, which is why cleanup
        // first checks that it exists.
        string tDir = Path.Combine(Path.GetTempPath(), "build-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", tDir);
        // Emptied before the body so values cached from an earlier folder cannot be read back, and
        // again afterwards so nothing from this folder stays cached once it is deleted.
        kPrefsValues.SetValue(null, null);
        try
        {
            pBody(tDir);
        }
        finally
        {
            kPrefsValues.SetValue(null, null);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", tOld);
            if (Directory.Exists(tDir))
                Directory.Delete(tDir, true);
        }
    }

    [Fact]
    public void SoundsAreCreatedOnceKeptAcrossLoadsAndCollisionIsSofter()
    {
        // Called twice on purpose: the exact five-clip list below would show duplicates if a
        // second call added sources, and the scene load after it shows the sources outlive a load.
        TCSound.CreateAllSound();
        TCSound.CreateAllSound();
        LoadEmptyScene();

        string[] tClips = Engine.Objects.Select(o => o.GetComponent<AudioSource>()).Where(s => s != null && s.clip != null)
            .Select(s => s.clip.name).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { "Ani_prop", "BallCollision01", "Button01", "GL_Fail", "GL_Win" }, tClips);

        List<string> tLog = new List<string>();
        // Only AudioSource.Play lines are kept, and the handler is removed in finally so it cannot
        // collect lines during later tests.
        Application.LogCallback tOnLog = (c, st, t) => { if (c.StartsWith("AudioSource.Play")) tLog.Add(c); };
        Application.logMessageReceived += tOnLog;
        try
        {
            TCSound.PlaySound(SoundType.kBallCollisionSound);
            TCSound.PlaySound(SoundType.kButtonSound);
        }
        finally
        {
            Application.logMessageReceived -= tOnLog;
        }
        // Collision plays at pitch 0.8 and volume 0.15 while the button keeps 1 and 1, so the
        // softer settings belong to that one source.
        Assert.Equal(new[]
        {
            "AudioSource.Play BallCollision01 pitch " + 0.8f + " volume " + 0.15f,
            "AudioSource.Play Button01 pitch " + 1f + " volume " + 1f,
        }, tLog);
    }

    [Fact]
    public void AnimatePlaysFramesAtItsIntervalNTimesForeverAndFreezesWhilePaused()
    {
        LoadEmptyScene();
        GameDefine.kIsGamePause = false;
        // The arguments here are parent, position, sprite name prefix, frame count 4, interval 0.5
        // s and play count 2. The next call passes 0, which this test expects to loop for ever.
        GameObject tTwice = TCAnimate.CreateAnimate(null, new Vector3(1f, 2f, 0f), "Test", 4, 0.5f, 2);
        GameObject tForever = TCAnimate.CreateAnimate(null, Vector3.zero, "Test", 4, 0.5f, 0);
        Func<GameObject, string> tFrame = o => o.GetComponent<SpriteRenderer>().sprite.name;
        Assert.Equal(new Vector3(1f, 2f, 0f), tTwice.transform.position);
        Assert.Equal("Test01", tFrame(tTwice));

        // A quarter interval a frame: one step every 2nd frame; two passes, then it rests on 04.
        string tSeen = string.Empty;
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame(0.25f);
            tSeen += tFrame(tTwice).Substring(4) + " ";
        }
        // Trace: steps land on frames 2, 4, 6, 8, 10, 12 and 14, giving 02, 03, 04, 01, 02, 03,
        // 04. The step due on frame 16 would start a third pass, so it stays on 04.
        Assert.Equal("01 02 02 03 03 04 04 01 01 02 02 03 03 04 04 04 04 04 04 04 ", tSeen);
        // 10 steps of a loop that never ends: 02, 03, 04, 01, 02, 03, 04, 01, 02, 03.
        Assert.Equal("Test03", tFrame(tForever));

        // Paused frames neither step nor count toward the interval.
        Engine.Frame(0.25f);
        GameDefine.kIsGamePause = true;
        try
        {
            Engine.Frame(0.5f);
            Engine.Frame(0.5f);
            Assert.Equal("Test03", tFrame(tForever));
        }
        finally
        {
            GameDefine.kIsGamePause = false;
        }
        // Trace: the 0.25 s frame before the pause plus 0.125 makes 0.375, short of 0.5, so the
        // frame is still 03. The next 0.125 reaches 0.5 and steps to 04, which proves the paused
        // 0.5 s frames added nothing.
        Engine.Frame(0.125f);
        Assert.Equal("Test03", tFrame(tForever));
        Engine.Frame(0.125f);
        Assert.Equal("Test04", tFrame(tForever));
        LoadEmptyScene();
    }

    [Fact]
    public void HelpersGiveAnglesSpeedTypesNumbersAndOffScreen()
    {
        // XY only, length of the speed: (3,4) is 5 away, so speed 10 gives (6,8).
        Assert.Equal(new Vector3(6f, 8f, 0f), TCVector.GetSpeed(new Vector3(1f, 1f, 5f), new Vector3(4f, 5f, 9f), 10f));

        // From straight up, left positive, right negative.
        Vector3 tFrom = new Vector3(1f, 1f, 0f);
        Assert.Equal(-90f, TCVector.GetAngleTwoPoint(tFrom, new Vector3(4f, 1f, 0f)), 3);
        Assert.Equal(45f, TCVector.GetAngleTwoPoint(tFrom, new Vector3(0f, 2f, 0f)), 3);

        // (0,360] about the normal: clockwise 90 gives 270, same direction 360.
        Vector3 tX = new Vector3(1f, 0f, 0f);
        Vector3 tZ = new Vector3(0f, 0f, 1f);
        Assert.Equal(90f, TCVector.SignedAngleBetween(tX, new Vector3(0f, 2f, 0f), tZ), 3);
        Assert.Equal(270f, TCVector.SignedAngleBetween(tX, new Vector3(0f, -2f, 0f), tZ), 3);
        Assert.Equal(360f, TCVector.SignedAngleBetween(tX, new Vector3(3f, 0f, 0f), tZ), 3);

        // The angle is unsigned: the x axis to (-1,1) is 135. The second case is 90 only because z
        // is dropped; with z the dot product would be 15, not 0.
        Assert.Equal(135f, TCVector.GetAngleByVec(tX, new Vector3(-1f, 1f, 0f)), 3);
        Assert.Equal(90f, TCVector.GetAngleByVec(new Vector3(1f, 0f, 5f), new Vector3(0f, 2f, 3f)), 3);

        GameObject tObject = new GameObject();
        Component tRenderer = tObject.AddComponent<SpriteRenderer>();
        // True for the exact type and for a base type, false for an unrelated type, and false
        // rather than an exception on a null receiver.
        Assert.True(tRenderer.IsSameOrSubclassOf<SpriteRenderer>());
        Assert.True(tRenderer.IsSameOrSubclassOf<Renderer>());
        Assert.False(tRenderer.IsSameOrSubclassOf<AudioSource>());
        Assert.False(((Component)null).IsSameOrSubclassOf<Component>());
        UnityEngine.Object.Destroy(tObject);

        Assert.Equal(-42, GameDefine.GetIntByString("-42"));
        Assert.Equal("-42", GameDefine.GetStringByInt(-42));
        Assert.Throws<FormatException>(() => GameDefine.GetIntByString("4x"));

        // Off screen past half of (camera + object) on each axis: x limit 6, y limit 12.
        float tWidth = MyCamera.mCameraWidth;
        float tHeight = MyCamera.mCameraHeight;
        MyCamera.mCameraWidth = 10f;
        MyCamera.mCameraHeight = 20f;
        // Trace: the x limit is (10 + 2) / 2 = 6 and the y limit (20 + 4) / 2 = 12. A point
        // exactly on both limits is not out; -6.5 and 12.5 are past a limit and out; 11 is inside.
        bool[] tOut =
        {
            GameDefine.IsOutOfScreen(new Vector3(6f, -12f, 0f), 2f, 4f), GameDefine.IsOutOfScreen(new Vector3(-6.5f, 0f, 0f), 2f, 4f),
            GameDefine.IsOutOfScreen(new Vector3(0f, 12.5f, 0f), 2f, 4f), GameDefine.IsOutOfScreen(new Vector3(0f, 11f, 0f), 2f, 4f),
        };
        // Camera size is static, so it is put back before the assert and a failure cannot leave it
        // changed.
        MyCamera.mCameraWidth = tWidth;
        MyCamera.mCameraHeight = tHeight;
        Assert.Equal(new[] { false, true, true, false }, tOut);
    }

    [Fact]
    public void StoredValuesAreEncryptedAndReadBackWhileFlagsArePlain()
    {
        WithFreshPrefs(pDir =>
        {
            GameDefine.kIOS = false;
            TCAd.CreateAd();
            // Puts the private kIsInitGame back to false before InitGame, so this call starts from
            // the uninitialized state whatever earlier tests did.
            typeof(GameDefine).GetField("kIsInitGame", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            GameDefine.InitGame();
            GameDefine.SetGameLevelNum(17);
            GameDefine.SetStarNum(3, 2);
            GameDefine.SetUserName("ZorroQx");
            GameDefine.ReportUserLevel();
            string tID = GameDefine.GetUserID();
            Assert.Matches("^[0-9]{22}$", tID);
            PlayerPrefs.Save();

            // Each stored line is a key and a value separated by a tab, both URI-escaped, so they
            // are unescaped before comparing.
            string[] tLines = File.ReadAllLines(Path.Combine(pDir, "unity-standin", "PlayerPrefs.txt")).Select(Uri.UnescapeDataString).ToArray();
            // None of these key names, nor the values 17, 2 and 1, may appear in plain form on any
            // line, and neither may the user ID or the name.
            string[] tPlainKeys = { "XSDAFGDGFDGkrjfjdjbcvdhDDS", "XSDAAACdkdkftnvndfvdjSFaFF", "XSDBDSDddddkpdnvndfvdjSaFF", "GameStartNum", "StarNum_3", "InstlInterval" };
            string[] tPlainValues = { "17", "2", "1" };
            foreach (string tLine in tLines)
            {
                string[] tPair = tLine.Split('\t');
                Assert.DoesNotContain(tPair[0], tPlainKeys);
                Assert.DoesNotContain(tPair[1], tPlainValues);
                Assert.DoesNotContain(tID, tLine);
                Assert.DoesNotContain("ZorroQx", tLine);
            }
            // Levels 1 and every 5th up to 17 are marked in plain PlayerPrefs.
            string[] tFlags = tLines.Where(l => l.StartsWith("GameLevel_")).OrderBy(l => l).ToArray();
            // Sorted as strings, so 10 and 15 come before 5. 888 is the mark value written for
            // each reported level.
            Assert.Equal(new[] { "GameLevel_1\t888", "GameLevel_10\t888", "GameLevel_15\t888", "GameLevel_5\t888" }, tFlags);

            // Empties the cache so the reads below decode what was saved to the file.
            kPrefsValues.SetValue(null, null);
            Assert.Equal(17, GameDefine.GetGameLevelNum());
            Assert.Equal(2, GameDefine.GetStarNum(3));
            Assert.Equal("ZorroQx", GameDefine.GetUserName());
            Assert.Equal(tID, GameDefine.GetUserID());
            // Interval 2 and start count 1 are what this fresh folder holds after InitGame.
            Assert.Equal(2, GameDefine.GetInstlInterval());
            Assert.Equal(1, GameDefine.GetGameStartNum());
        });
    }

    [Fact]
    public void RecvMsgJoinsSplitMessagesAndActsOnIntervalPlayersRankAndSending()
    {
        GameScene tScene = GameDefine.kGameScene;
        int tDate = GameDefine.kCurrentDate;
        // Cleared so no half message from an earlier test is joined to the first piece.
        RecvMsg.mMsg = null;
        GameOver.mMyRank = 0;
        SendMsg.mIsAbleSendMsg = false;
        WithFreshPrefs(pDir =>
        {
            try
            {
                GameDefine.kGameScene = GameScene.kInMenu;
                GameDefine.SetInstlInterval(4);
                RecvMsg.RecvNewMsg("<SP|1");
                Assert.Equal("<SP|1", RecvMsg.mMsg);
                // Trace: joined with the kept piece this reads <SP|12>, <SI|0>, <SM|7> and an open
                // <SI. The open <SI is held back until the next piece closes it as <SI|7>.
                RecvMsg.RecvNewMsg("2><SI|0><SM|7><SI");
                Assert.Equal(12, GameDefine.kCurrentPlayerNum);
                Assert.Equal(2, GameDefine.GetInstlInterval());
                Assert.Equal(7, GameDefine.kMyGameRankNum);
                // In the menu, SM sets only the game's rank number, and GameOver's copy stays 0.
                Assert.Equal(0, GameOver.mMyRank);
                Assert.Equal("<SI", RecvMsg.mMsg);
                RecvMsg.RecvNewMsg("|7>");
                Assert.Null(RecvMsg.mMsg);
                // The interval outcomes pinned here are 2 after SI|0, 3 after SI|7 and 5 after
                // SI|5.
                Assert.Equal(3, GameDefine.GetInstlInterval());
                RecvMsg.RecvNewMsg("<SI|5>");
                Assert.Equal(5, GameDefine.GetInstlInterval());

                // In the game-over scene, SM also sets GameOver's rank, and S0 turns sending on
                // and stores its number as kCurrentDate.
                GameDefine.kGameScene = GameScene.kInGameOver;
                RecvMsg.RecvNewMsg("<SM|9><S0|20240102>");
                Assert.Equal(9, GameDefine.kMyGameRankNum);
                Assert.Equal(9, GameOver.mMyRank);
                Assert.True(SendMsg.mIsAbleSendMsg);
                Assert.Equal(20240102, GameDefine.kCurrentDate);
            }
            finally
            {
                GameDefine.kGameScene = tScene;
                GameDefine.kCurrentDate = tDate;
                RecvMsg.mMsg = null;
                GameOver.mMyRank = 0;
                SendMsg.mIsAbleSendMsg = false;
            }
        });
    }
}
