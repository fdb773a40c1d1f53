using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The levels, played as a player would: main menu, PLAY, a level button, then taps at the
/// stars and parts (placed in example/LevelScenes.cs). Offline: the server's name doesn't resolve.
/// </summary>
public class LevelTests
{
    const string kPlay = "click Canvas/MainMenu/1";
    const string kYes = "click Canvas/TCDlg(Clone)/YesButton";
    const string kPause = "click Canvas/GameUI(Clone)/PauseButton";
    const string kMenu = "click Canvas/GameOver(Clone)/Board/Button01";
    const string kNext = "click Canvas/GameOver(Clone)/Board/Button02";
    // Straight down from the ball point: off screen at once.
    static readonly string[] kMiss = { "tap 360 100", "wait 1" };
    // One ball at each star, each eaten before the next tap, then the results screen is up.
    static readonly string[] kStars = { "tap 160 800", "wait 1.2", "tap 360 900", "wait 1.3", "tap 560 800", "wait 1.2", "wait 1.5" };

    static GameRun NewRun(Action pStored = null)
    {
        GameRun tRun = new GameRun();
        tRun.Server = "offline.invalid";
        if (pStored != null)
            tRun.Store(pStored);
        return tRun;
    }

    /// <summary>PLAY, then the level's button once the page has slid in.</summary>
    static string[] Level(int pLevel)
    {
        return new string[] { kPlay, "wait 0.6", "click SelectGame/MoveLayer/" + pLevel, "wait 0.1" };
    }

    /// <summary>Lines and arrays of lines, in order; an int n repeats the next part n times.</summary>
    static string[] Lines(params object[] pParts)
    {
        List<string> tLines = new List<string>();
        for (int i = 0; i < pParts.Length; i++)
        {
            int tTimes = pParts[i] is int ? (int)pParts[i++] : 1;
            for (int k = 0; k < tTimes; k++)
                tLines.AddRange(pParts[i] as string[] ?? new string[] { (string)pParts[i] });
        }
        return tLines.ToArray();
    }

    /// <summary>Runs the lines from the main menu; each `show`, in order.</summary>
    static string[] Play(GameRun pRun, params object[] pParts)
    {
        return GameRun.Shows(pRun.Run("MainMenu", Lines(pParts)));
    }

    static void Has(string pShow, params string[] pParts)
    {
        foreach (string tPart in pParts)
            Assert.Contains(tPart, pShow);
    }

    static void Lacks(string pShow, params string[] pParts)
    {
        foreach (string tPart in pParts)
            Assert.DoesNotContain(tPart, pShow);
    }

    /// <summary>The screen point `show` printed for a sprite path.</summary>
    static (int x, int y) At(string pShow, string pPath)
    {
        Match tMatch = Regex.Match(pShow, "sprite " + Regex.Escape(pPath) + @" \[\w+\] at (-?\d+) (-?\d+)");
        Assert.True(tMatch.Success, pPath + " not shown in:\n" + pShow);
        return (int.Parse(tMatch.Groups[1].Value), int.Parse(tMatch.Groups[2].Value));
    }

    static int Count(string pText, string pPart)
    {
        return Regex.Matches(pText, Regex.Escape(pPart)).Count;
    }

    static int Stars(string pSelect, int pLevel)
    {
        return Count(pSelect, "MoveLayer/" + pLevel + "/Star0");
    }

    [Fact]
    public void LevelSelect_LoadsAnUnlockedLevelOnly()
    {
        GameRun tRun = NewRun(() => GameDefine.SetGameLevelNum(3));
        string[] tShow = Play(tRun, kPlay, "wait 0.6", "click SelectGame/MoveLayer/4", "show",
            "click SelectGame/MoveLayer/3", "wait 0.1", "show");
        Has(tShow[0], "no button to click at SelectGame/MoveLayer/4", "scene SelectScene");
        Has(tShow[1], "scene Level003", "LevelNum: Level: 3", "BallNum: X 10");
        Lacks(tShow[1], "TCDlg");
    }

    [Fact]
    public void Play_NewPlayerWinsLevelOneAndNextLoadsLevelTwo()
    {
        GameRun tRun = NewRun();
        string[] tShow = Play(tRun, Level(1), "show", "tap 160 800", "wait 0.1", "show",
            kYes, "tap 160 800", "wait 0.5", "show", "wait 0.7", "show",
            "tap 360 900", "wait 1.3", "tap 560 800", "wait 1.2", "show", "wait 1.1", "show",
            "wait 1.5", kNext, "wait 0.1", "show");
        // The newcomer tip refuses taps.
        Has(tShow[0], "TCDlg(Clone)/Text: Click screen to lanch ball", "LevelNum: Level: 1");
        Has(tShow[1], "BallNum: X 10");
        Lacks(tShow[1], "Ball(Clone)");
        // A tap fires a ball toward it; the HUD counts the balls and the ball's life.
        Has(tShow[2], "BallNum: X 9", "GameText: This Ball Life", "BallLifeTime: 5");
        Assert.True(At(tShow[2], "Ball(Clone)").x < 360 && At(tShow[2], "Ball(Clone)").y > 140);
        Has(tShow[3], "BallLifeTime: 4", "sprite Star2");
        Lacks(tShow[3], "sprite Star1");
        // The last star wins, a second later.
        Lacks(tShow[4], "sprite Star", "WinText");
        Has(tShow[5], "WinText: YOU WIN");
        Assert.Equal(3, Count(tRun.Log, "AudioSource.Play Ani_prop"));
        Has(tShow[6], "scene Level002", "LevelNum: Level: 2", "BallNum: X 10");
    }

    [Fact]
    public void Play_RunningOutOfBallsLosesAndReplayRestarts()
    {
        GameRun tRun = NewRun(() => GameDefine.SetGameLevelNum(2));
        // Nine misses, the tenth ball up past the stars, then a tap with no ball left.
        string[] tShow = Play(tRun, Level(2), 9, kMiss, "tap 560 1250", "wait 1",
            "tap 160 800", "wait 0.1", "show", "wait 1.4", "show", "wait 1.5", kNext, "wait 0.1", "show");
        Has(tShow[0], "BallNum: X 0");
        Assert.Equal(1, Count(tShow[0], "Ball(Clone)"));
        Assert.True(At(tShow[0], "Ball(Clone)").y > 700, "no new ball once they are used up");
        Has(tShow[1], "WinText: YOU LOSE", "LabelNum02: 10", "Button02/Text: REPLAY");
        Has(tRun.Log, "AudioSource.Play GL_Fail");
        Lacks(tRun.Log + tShow[1], "GL_Win", "Fireworks");
        Has(tShow[2], "scene Level002", "BallNum: X 10");
    }

    [Fact]
    public void Pause_ContinuesReplaysAndLeavesOnlyWhenAllowed()
    {
        GameRun tRun = NewRun();
        string tOverlay = "PauseGame(Clone)/Button01/Text: Continue";
        string[] tShow = Play(tRun, Level(1), kPause, "show",
            kYes, kPause, "tap 160 800", "wait 0.1", kPause, "show",
            "click Canvas/PauseGame(Clone)/Button01", "tap 160 800", "wait 0.1", "show",
            "wait 1.1", "tap 360 900", "wait 1.3", "tap 560 800", "wait 1.2", "wait 1.1", kPause, "show",
            "wait 1.5", kNext, "wait 0.1", "tap 160 800", "wait 0.1", kPause,
            "click Canvas/PauseGame(Clone)/Button02", "wait 0.1", "show",
            kPause, "click Canvas/PauseGame(Clone)/Button03", "wait 0.1", "show");
        // Refused under the newcomer tip.
        Lacks(tShow[0], tOverlay);
        // Paused: one overlay, taps refused, a second pause refused.
        Assert.Equal(1, Count(tShow[1], tOverlay));
        Has(tShow[1], "PauseGame(Clone)/Button02/Text: Replay", "PauseGame(Clone)/Button03/Text: Menu", "BallNum: X 10");
        // Continue: the overlay goes and taps fire again.
        Lacks(tShow[2], tOverlay);
        Has(tShow[2], "BallNum: X 9");
        // Refused after game over.
        Has(tShow[3], "WinText: YOU WIN");
        Lacks(tShow[3], tOverlay);
        // Replay reloads the level being played; Menu goes to the main menu.
        Has(tShow[4], "scene Level002", "BallNum: X 10");
        Has(tShow[5], "scene MainMenu");
    }

    [Fact]
    public void Results_AWinUnlocksTheNextLevelWithItsStars()
    {
        GameRun tRun = NewRun();
        string[] tShow = Play(tRun, Level(1), kYes, kStars, "show", kMenu,
            "wait 1.5", kMenu, "wait 0.1", "show", kPlay, "wait 0.6", "show");
        Has(tShow[0], "WinText: YOU WIN", "Text02: Fire Balls:", "LabelNum02: 3", "Text03: Game Level:", "LabelNum03: 2",
            "LabelNum04: Net Disconnect And Can't Show", "Button01/Text: MENU", "Button02/Text: NEXT");
        Assert.Equal((360, 1280), At(tShow[0], "Fireworks(Clone)"));
        Has(tRun.Log, "AudioSource.Play GL_Win");
        // The buttons are live only after 1.5 s.
        Has(tShow[1], "no button to click at Canvas/GameOver(Clone)/Board/Button01", "scene MainMenu");
        // Level 2 unlocked, level 1 with 3 stars for 3 balls, level 3 still locked.
        Has(tShow[2], "MoveLayer/2/Text: 2");
        Lacks(tShow[2], "MoveLayer/3/Text");
        Assert.Equal(3, Stars(tShow[2], 1));
        Assert.Equal(0, Stars(tShow[2], 2));
        // The banner comes with the results and goes with them; the interstitial is loaded, then shown.
        string[] tOrder = { "GL_Win", "showBanner defaultBanner", "loadInterstitial", "showInterstitial", "removeBanner defaultBanner" };
        for (int i = 1; i < tOrder.Length; i++)
            Assert.True(tRun.Log.IndexOf(tOrder[i - 1]) < tRun.Log.IndexOf(tOrder[i]), tOrder[i] + " out of order:\n" + tRun.Log);
    }

    [Fact]
    public void Sounds_CollisionIsLowAndQuietWithoutChangingOthers()
    {
        GameRun tRun = NewRun(() => GameDefine.SetGameLevelNum(2));
        Play(tRun, Level(2), "tap 600 540", "wait 0.7", kPause);
        int tHit = tRun.Log.IndexOf("AudioSource.Play BallCollision01 pitch 0.8 volume 0.15");
        Assert.True(tHit > 0, tRun.Log);
        // The sources made in the menu still play in the level, each with its own settings.
        Assert.True(tRun.Log.IndexOf("AudioSource.Play Button01 pitch 1 volume 1", tHit) > tHit, tRun.Log);
    }

    [Fact]
    public void LevelParts_DoTheirThing()
    {
        GameRun tRun = NewRun(() => GameDefine.SetGameLevelNum(2));
        string tAnchor1 = "GearGroup/AnchorObject1/RotateScaleObject";
        string tAnchor2 = "GearGroup/AnchorObject2/RotateScaleObject";
        string[] tShow = Play(tRun, Level(2), "show",
            "tap 600 540", "wait 0.9", "show", "wait 0.5", "show",
            "tap 120 540", "wait 0.9", "show",
            "wait 0.2", "tap 240 1180", "wait 1.7", "show", "wait 0.35", "show");
        // MoveGround goes to its Point and comes back.
        Assert.Equal(100, At(tShow[0], "MoveGround").x);
        Assert.Equal(200, At(tShow[2], "MoveGround").x);
        Assert.InRange(At(tShow[3], "MoveGround").x, 101, 199);
        // MachineArm sends its body up and right at 1,1 units a second.
        (int x, int y) tArm0 = At(tShow[0], "MachineArm/MovePoint");
        (int x, int y) tArm1 = At(tShow[1], "MachineArm/MovePoint");
        Assert.InRange(tArm1.x - tArm0.x, 80, 100);
        Assert.Equal(tArm1.x - tArm0.x, tArm1.y - tArm0.y);
        // MaskBody's fill moves.
        Assert.NotEqual(At(tShow[0], "MaskBody/SpriteMask"), At(tShow[1], "MaskBody/SpriteMask"));
        // The ball turns the gear, then GearGroup grows and shrinks AnchorObject1, then 2.
        Assert.Equal(715, At(tShow[1], tAnchor1).y);
        Assert.True(At(tShow[2], tAnchor1).y > 715);
        Assert.Equal(715, At(tShow[2], tAnchor2).y);
        Assert.Equal(715, At(tShow[3], tAnchor1).y);
        Assert.True(At(tShow[3], tAnchor2).y > 715);
        // The same shot mirrored through the gravity zone falls below the first one.
        (int x, int y) tStraight = At(tShow[1], "Ball(Clone)");
        (int x, int y) tBent = At(tShow[3], "Ball(Clone)");
        Assert.InRange(tBent.x, 718 - tStraight.x, 722 - tStraight.x);
        Assert.True(tBent.y < tStraight.y - 40, tShow[1] + tShow[3]);
        // The spray trigger fires the sprays in turn.
        Assert.Equal(1, Count(tShow[4], "SprayParticle(Clone)"));
        Assert.Equal((160, 1200), At(tShow[4], "SprayParticle(Clone)"));
        Assert.Equal(2, Count(tShow[5], "SprayParticle(Clone)"));
        Has(tShow[5], "sprite SprayParticle(Clone) [SprayParticle] at 80 1200");
    }

    [Fact]
    public void Rocket_TapSendsTheBallThereInOneSecond()
    {
        string[] tShow = GameRun.Shows(NewRun().Run("Rocket", "show", "tap 540 960", "wait 0.5", "show", "wait 0.6", "show"));
        Assert.Equal((360, 340), At(tShow[0], "Ball"));
        Assert.InRange(At(tShow[1], "Ball").y, 500, 959);
        Assert.Equal((540, 960), At(tShow[2], "Ball"));
    }

    [Fact]
    public void PlayRules_TapsRefusedInThePauseCornerAndDuringTheCooldown()
    {
        GameRun tRun = NewRun(() => GameDefine.SetGameLevelNum(2));
        string[] tShow = Play(tRun, Level(2), "tap 700 1250", "wait 0.1", "show",
            "tap 700 1000", "wait 0.5", "show", "tap 360 100", "wait 0.1", "show",
            "wait 0.4", "tap 360 100", "wait 0.1", "show");
        // Above and right of the pause button's corner (690,1240): refused; right of it but lower: fired.
        Has(tShow[0], "BallNum: X 10");
        Lacks(tShow[0], "Ball(Clone)");
        Has(tShow[1], "BallNum: X 9");
        (int x, int y) tFirst = At(tShow[1], "Ball(Clone)");
        Assert.True(tFirst.x > 400 && tFirst.y > 300);
        // Half a second later: refused; the first ball flies on.
        Has(tShow[2], "BallNum: X 9");
        Assert.Equal(1, Count(tShow[2], "Ball(Clone)"));
        // After a second: fired, and the old ball is removed where it was.
        Has(tShow[3], "BallNum: X 8");
        Assert.Equal(1, Count(tShow[3], "Ball(Clone)"));
        Assert.True(At(tShow[3], "Ball(Clone)").y < 140);
        Assert.True(At(tShow[3], "Explosion(Clone)").y > At(tShow[2], "Ball(Clone)").y);
    }

    [Fact]
    public void ResultsRules_StarsByBallsFiredNeverLowered_InterstitialEverySecondResults()
    {
        GameRun tRun = NewRun(() =>
        {
            GameDefine.SetGameLevelNum(3);
            GameDefine.SetStarNum(3, 3);
        });
        string[] tShow = Play(tRun, Level(1), kYes, kMiss, kStars, "wait 1.5", kNext, "wait 0.1",
            3, kMiss, kStars, "wait 1.5", kNext, "wait 0.1",
            kMiss, kStars, "wait 1.5", kMenu, "wait 0.1", kPlay, "wait 0.6", "show");
        // 4 balls: 2 stars; 6 balls: 1 star; 4 balls on a 3-star level: still 3.
        Assert.Equal(2, Stars(tShow[0], 1));
        Assert.Equal(1, Stars(tShow[0], 2));
        Assert.Equal(3, Stars(tShow[0], 3));
        Has(tShow[0], "MoveLayer/4/Text: 4");
        // The interstitial shows with the 1st and 3rd results, not the 2nd; the banner with each.
        string[] tResults = tRun.Log.Split("GL_Win");
        Assert.Equal(4, tResults.Length);
        Has(tResults[1], "Admob showInterstitial");
        Lacks(tResults[2], "Admob showInterstitial");
        Has(tResults[3], "Admob showInterstitial");
        Assert.Equal(3, Count(tRun.Log, "Admob showBanner"));
        Assert.Equal(3, Count(tRun.Log, "Admob removeBanner"));
    }

    [Fact]
    public void ResultsRules_ProgressCappedAt42_ReachedLevelsMarkedReported()
    {
        GameRun tRun = NewRun(() => GameDefine.SetGameLevelNum(42));
        // From level 10 the menu asks for a rating first; No closes it.
        string[] tShow = Play(tRun, "click Canvas/TCDlg(Clone)/NoButton", Level(42), kStars, "show",
            "wait 1.5", kNext, "wait 0.1", "show");
        Has(tShow[0], "LevelNum: Level: 42", "WinText: YOU WIN", "LabelNum03: 42");
        // NEXT after the last level goes round to level 1.
        Has(tShow[1], "scene Level001");
        int tLevel = 0;
        List<int> tFlags = new List<int>();
        tRun.Store(() =>
        {
            tLevel = GameDefine.GetGameLevelNum();
            for (int i = 0; i <= 45; i += 5)
                tFlags.Add(PlayerPrefs.GetInt("GameLevel_" + Math.Max(1, i)));
        });
        Assert.Equal(42, tLevel);
        // Levels 1, 5 .. 40 are marked reported, 45 (past the progress) not; the report itself is
        // an iOS call, a no-op here, so sending it once is seen only through these marks.
        Assert.Equal(new int[] { 888, 888, 888, 888, 888, 888, 888, 888, 888, 0 }, tFlags);
    }
}
