// The menu side (start-up, main menu, nickname, level select, rank screen, dialogs, native
// messages) and its rules, played through the example as a player would: from the start scene,
// typed lines, asserting on `show` and the game's log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Passed as both LANG and LC_ALL, this locale switches the game's texts to Chinese.
    /// </summary>
    const string kChinese = "zh_CN.UTF-8";
    /// <summary>
    /// Prefix of every dialog text line in show output; kRating and the asserts append the wording.
    /// </summary>
    const string kDlgText = "Canvas/TCDlg(Clone)/Text: ";
    const string kRating = kDlgText + "If you like this game,please comment it";

    /// <summary>
    /// A fresh install without a server: the host name never resolves, so a server stand-in that
    /// another test has running on this machine's port 8200 is not found either.
    /// </summary>
    static GameRun Install(string pLang = "en_US.UTF-8")
    {
        // Each call gets a new data folder, so installs never share stored values, while repeated
        // Run calls on one GameRun act as restarts of that install.
        GameRun tRun = new GameRun();
        tRun.Lang = pLang;
        tRun.Server = "offline.invalid";
        return tRun;
    }

    /// <summary>Screen points of the shown sprites with this sprite name.</summary>
    static List<(string Path, int X, int Y)> Sprites(string pShow, string pSprite)
    {
        // Matches one show line per sprite: the path, the sprite name in brackets, then screen x
        // and y, which may be negative. Multiline lets ^ and $ anchor each line.
        Regex tLine = new Regex(@"^sprite (\S+) \[" + Regex.Escape(pSprite) + @"\] at (-?\d+) (-?\d+)$", RegexOptions.Multiline);
        return tLine.Matches(pShow).Select(m => (m.Groups[1].Value, int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value))).ToList();
    }

    static int OnScreen(string pShow)
    {
        // Counts level buttons and locks with x in 0..720, the part of the sliding page on screen.
        // That gives 24 on page one and 18 on page two, together the 42 levels.
        return Sprites(pShow, "SLButton").Concat(Sprites(pShow, "Lock")).Count(s => s.X >= 0 && s.X <= 720);
    }

    /// <summary>A stored value of the install, read through the game's own GameDefine call.</summary>
    static T Stored<T>(GameRun pRun, Func<T> pRead)
    {
        T tValue = default(T);
        // Store points storage at the run's folder with an empty cache, so the read gets what the
        // game saved. The lambda hands the value out through the captured local.
        pRun.Store(() => tValue = pRead());
        return tValue;
    }

    [Fact]
    public void StartUp_SetsUpOncePerLaunchAndKeepsThePlayerId()
    {
        GameRun tRun = Install();
        // Going to the rank screen and back loads MainMenu twice, yet initSDK must appear once, so
        // setup runs once per launch.
        tRun.Run("MainMenu", "click Canvas/MainMenu/2", "click Canvas/RankScene/CloseButton");
        Match tId = Regex.Match(tRun.Log, @"^MTA user (\d{22})$", RegexOptions.Multiline);
        Assert.True(tId.Success, tRun.Log);
        Assert.Contains("MTA started", tRun.Log);
        Assert.Single(Regex.Matches(tRun.Log, "^Admob initSDK", RegexOptions.Multiline));
        Assert.Contains("AudioSource.Play Button01", tRun.Log);
        Assert.Equal(1, Stored(tRun, GameDefine.GetGameStartNum));
        Assert.Equal(2, Stored(tRun, GameDefine.GetInstlInterval));

        // A second start on the same folder must log the same 22-digit ID and raise the start
        // count to 2.
        tRun.Run("MainMenu");
        Assert.Contains("MTA user " + tId.Groups[1].Value + "\n", tRun.Log);
        Assert.Equal(2, Stored(tRun, GameDefine.GetGameStartNum));
    }

    [Fact]
    public void MainMenu_LocalizedButtonsLeadToTheScenesAndLinks()
    {
        GameRun tRun = Install();
        string[] tShows = GameRun.Shows(tRun.Run("MainMenu", "show", "click Canvas/MainMenu/3", "click Canvas/MainMenu/5",
            "click Canvas/MainMenu/2", "show", "click Canvas/RankScene/CloseButton", "click Canvas/MainMenu/1", "show"));
        Assert.Contains("Canvas/MainMenu/PlayerNum: No Net\n", tShows[0]);
        foreach (string tText in new[] { "1/Text: PLAY", "2/Text: RANK", "3/Text: MORE", "InputField/Placeholder: Click To Input" })
            Assert.Contains("Canvas/MainMenu/" + tText + "\n", tShows[0]);
        Assert.DoesNotContain("Canvas/MainMenu/4", tShows[0]);
        Assert.Contains("sprite Canvas/MainMenu/5 [5] at 360 510", tShows[0]);
        int tAd = tRun.Log.IndexOf("OpenURL https://store.example/android/ad-game");
        // MORE is clicked before button 5, so the first OpenURL must be the ad link and the second
        // the game's own link.
        Assert.True(tAd >= 0 && tRun.Log.IndexOf("OpenURL https://store.example/android/this-game") > tAd, tRun.Log);
        Assert.StartsWith("scene RankScene", tShows[1].Trim());
        Assert.StartsWith("scene SelectScene", tShows[2].Trim());

        GameRun tChina = Install(kChinese);
        string tShow = tChina.Run("MainMenu", "show");
        foreach (string tText in new[] { "PlayerNum: 未连接网络", "1/Text: 开始游戏", "2/Text: 排行榜", "3/Text: 更多游戏", "InputField/Placeholder: 点击输入昵称" })
            Assert.Contains("Canvas/MainMenu/" + tText + "\n", tShow);
    }

    [Fact]
    public void Nickname_StoredTypedAndOfferedFromTheSecondStart()
    {
        GameRun tRun = Install();
        Assert.DoesNotContain("TCDlg", tRun.Run("MainMenu", "show"));
        // A first start offers no nickname and stores the default name pinned here.
        Assert.Equal("Unkown", Stored(tRun, GameDefine.GetUserName));

        // The second start offers a generated name, and each No offers another. Yes takes the
        // fourth, the next dialog's Yes closes it, and a name is typed into the field.
        string[] tShows = GameRun.Shows(tRun.Run("MainMenu", "show", "click Canvas/TCDlg(Clone)/NoButton", "show",
            "click Canvas/TCDlg(Clone)/NoButton", "show", "click Canvas/TCDlg(Clone)/NoButton", "show",
            "click Canvas/TCDlg(Clone)/YesButton", "show", "click Canvas/TCDlg(Clone)/YesButton", "type Canvas/MainMenu/InputField Bob"));
        // The escaped \\n matches a literal backslash and n in the shown dialog text.
        Regex tOffer = new Regex(@"Your New Nickname Is:\\n(.+)\\nDo you like it \?");
        List<string> tNames = tShows.Take(4).Select(s => tOffer.Match(s).Groups[1].Value).ToList();
        Assert.All(tNames, n => Assert.NotEqual(string.Empty, n));
        // Names are generated, so the test only needs them non-empty and not all equal across the
        // four offers.
        Assert.True(tNames.Distinct().Count() > 1, string.Join(", ", tNames));
        Assert.Contains(kDlgText + "You can click nickname to change it", tShows[4]);
        Assert.Contains("Canvas/MainMenu/InputField (input): " + tNames[3] + "\n", tShows[4]);

        // A third start shows the typed name and no dialog, and the typed name is what is stored.
        string tThird = tRun.Run("MainMenu", "show");
        Assert.Contains("Canvas/MainMenu/InputField (input): Bob\n", tThird);
        Assert.DoesNotContain("TCDlg", tThird);
        Assert.Equal("Bob", Stored(tRun, GameDefine.GetUserName));
    }

    [Fact]
    public void LevelSelect_PagesOfLevelsSlideWithTheirDots()
    {
        GameRun tRun = Install();
        tRun.Store(() => GameDefine.SetStarNum(1, 2));
        // With the net off, the select screen opens a net dialog, which is closed with No before
        // the page buttons are used.
        string[] tShows = GameRun.Shows(tRun.Run("MainMenu", "net off", "click Canvas/MainMenu/1", "wait 0.6", "show",
            "click Canvas/TCDlg(Clone)/NoButton", "click SelectGame/NextButton", "wait 0.4", "show", "wait 0.15", "show",
            "click SelectGame/PreButton", "wait 0.6", "show"));
        string tPage1 = tShows[0];
        Assert.Contains(kDlgText + "Open net,you can view rank", tPage1);
        // Only level 1 is unlocked on a fresh install; the other 41 slots show locks.
        Assert.Equal(new[] { ("SelectGame/MoveLayer/1", 105, 1181) }, Sprites(tPage1, "SLButton"));
        Assert.Contains("SelectGame/MoveLayer/1/Text: 1\n", tPage1);
        Assert.Equal(41, Sprites(tPage1, "Lock").Count);
        Assert.Equal(24, OnScreen(tPage1));
        // Two stars on level 1 show as one Star01 and one Star02 sprite and no Star03.
        Assert.Single(Sprites(tPage1, "Star01"));
        Assert.Single(Sprites(tPage1, "Star02"));
        Assert.Empty(Sprites(tPage1, "Star03"));
        // On page one the white dot is on the left at 270 and the black on the right at 450; page
        // two swaps them.
        Assert.Equal(270, Sprites(tPage1, "WhitePoint").Single().X);
        Assert.Equal(450, Sprites(tPage1, "BlackPoint").Single().X);

        // Read mid-slide, the button must sit strictly between its two resting places.
        int tMoving = Sprites(tShows[1], "SLButton").Single().X;
        Assert.True(tMoving > -615 && tMoving < 105, "still sliding at 0.42 s: " + tMoving);

        string tPage2 = tShows[2];
        // Page two is page one moved one screen width left: 105 - 720 = -615.
        Assert.Equal(-615, Sprites(tPage2, "SLButton").Single().X);
        Assert.Equal(18, OnScreen(tPage2));
        Assert.Equal(450, Sprites(tPage2, "WhitePoint").Single().X);
        Assert.Equal(270, Sprites(tPage2, "BlackPoint").Single().X);

        Assert.Equal(105, Sprites(tShows[3], "SLButton").Single().X);
    }

    [Fact]
    public void RankScreen_OfflineShowsHeadersAndAsksForTheNet()
    {
        GameRun tRun = Install();
        // The first visit, with the net on but the server unreachable, closes normally. After net
        // off a dialog appears, and CloseButton is refused until No closes it.
        string[] tShows = GameRun.Shows(tRun.Run("MainMenu", "click Canvas/MainMenu/2", "show", "click Canvas/RankScene/CloseButton", "show",
            "net off", "click Canvas/MainMenu/2", "wait 0.05", "click Canvas/RankScene/CloseButton", "show",
            "click Canvas/TCDlg(Clone)/NoButton", "click Canvas/RankScene/CloseButton", "show"));
        Assert.Contains("Canvas/RankScene/MyRank: Your Rank: 0  ( In Online Players )\n", tShows[0]);
        Assert.Contains("Canvas/RankScene/Panel/No: No\nCanvas/RankScene/Panel/Name: NAME\nCanvas/RankScene/Panel/Country: REGION\nCanvas/RankScene/Panel/GameLevel: LEVEL\n", tShows[0]);
        Assert.DoesNotContain("Content/", tShows[0]);
        Assert.StartsWith("scene MainMenu", tShows[1].Trim());
        Assert.StartsWith("scene RankScene", tShows[2].Trim());
        Assert.Contains(kDlgText + "Open net,you can view rank", tShows[2]);
        Assert.StartsWith("scene MainMenu", tShows[3].Trim());

        GameRun tChina = Install(kChinese);
        string tShow = tChina.Run("MainMenu", "click Canvas/MainMenu/2", "show");
        Assert.Contains("Canvas/RankScene/MyRank: 您的当前排名: 0  [仅统计在线玩家]\n", tShow);
        Assert.Contains("Canvas/RankScene/Panel/No: 排名\nCanvas/RankScene/Panel/Name: 昵称\nCanvas/RankScene/Panel/Country: 国家/地区\nCanvas/RankScene/Panel/GameLevel: 过关数目\n", tShow);
    }

    [Fact]
    public void Dialogs_PopInWithTheirTextAndActOnYesOrNo()
    {
        GameRun tRun = Install(kChinese);
        // With level 10 stored, the menu opens the rating dialog at start.
        tRun.Store(() => GameDefine.SetGameLevelNum(10));
        string[] tShows = GameRun.Shows(tRun.Run("MainMenu", "show", "wait 0.2", "show", "click Canvas/TCDlg(Clone)/YesButton", "show",
            "net off", "click Canvas/MainMenu/2", "wait 0.05", "show", "click Canvas/TCDlg(Clone)/NoButton", "show"));
        Assert.Contains(kDlgText + "如果您喜欢我们的游戏，请给个好评吧。\n", tShows[0]);
        // Read while the dialog pops in, YesButton lies between its scaled positions; 0.2 s later
        // it rests at 216 544.
        int tPopping = Sprites(tShows[0], "YesButton").Single().X;
        Assert.True(tPopping > 216 && tPopping < 288, "between scale 0.6 and 1.2: " + tPopping);
        Assert.Contains("sprite Canvas/TCDlg(Clone)/YesButton [YesButton] at 216 544", tShows[1]);
        // Yes opens the game's own store link and closes the dialog.
        Assert.Contains("OpenURL https://store.example/android/this-game", tRun.Log);
        Assert.DoesNotContain("TCDlg", tShows[2]);
        Assert.Contains(kDlgText + "请打开网络，您才可以上传分数以及查看排名\n", tShows[3]);
        // No on the net dialog closes it and leaves the rank screen open.
        Assert.StartsWith("scene RankScene", tShows[4].Trim());
        Assert.DoesNotContain("TCDlg", tShows[4]);
    }

    [Fact]
    public void NativeMessages_NameTakenOnlyWhileUnset()
    {
        GameRun tRun = Install();
        string[] tShows = GameRun.Shows(tRun.Run("MainMenu", "send UnityCall PhoneCallMethod A:Mars", "show",
            "send UnityCall PhoneCallMethod B:Bob", "show", "send UnityCall PhoneCallMethod B:Ann", "show"));
        // An A: message leaves the name unset. The first B: message sets it, and a later B:
        // message is ignored once a name exists.
        Assert.Contains("Canvas/MainMenu/InputField (input): \n", tShows[0]);
        Assert.Contains("Canvas/MainMenu/InputField (input): Bob\n", tShows[1]);
        Assert.Contains("Canvas/MainMenu/InputField (input): Bob\n", tShows[2]);

        // The received name is stored: the next start shows it and offers no nickname dialog.
        string tNext = tRun.Run("MainMenu", "show");
        Assert.Contains("Canvas/MainMenu/InputField (input): Bob\n", tNext);
        Assert.DoesNotContain("TCDlg", tNext);
    }

    [Fact]
    public void MenuRules_OneDialogAtATimeBlocksClicksAndRatingAsksUntilAnswered()
    {
        GameRun tRun = Install();
        tRun.Store(() => GameDefine.SetGameLevelNum(10));
        // PLAY is refused while the rating dialog is up, so the scene stays MainMenu.
        string[] tShows = GameRun.Shows(tRun.Run("MainMenu", "click Canvas/MainMenu/1", "show", "click Canvas/TCDlg(Clone)/NoButton", "show"));
        Assert.StartsWith("scene MainMenu", tShows[0].Trim());
        Assert.Contains(kRating, tShows[0]);
        Assert.DoesNotContain("TCDlg", tShows[1]);

        // No does not count as an answer: the next start asks again with exactly one dialog shown,
        // and Yes closes it.
        string[] tSecond = GameRun.Shows(tRun.Run("MainMenu", "show", "click Canvas/TCDlg(Clone)/YesButton", "show"));
        Assert.Single(Regex.Matches(tSecond[0], Regex.Escape(kDlgText)));
        Assert.Contains(kRating, tSecond[0]);
        Assert.DoesNotContain("TCDlg", tSecond[1]);

        // Once answered with Yes, the rating is not asked again, and the nickname offer appears
        // instead.
        string tThird = tRun.Run("MainMenu", "show");
        Assert.DoesNotContain(kRating, tThird);
        Assert.Contains(kDlgText + "Your New Nickname Is:", tThird);
    }

    [Fact]
    public void SelectRules_TapsWaitForTheSlideAndPagesEndAtTheMenu()
    {
        GameRun tRun = Install();
        // Clicks before the page has slid in are refused, so the early level and Next clicks do
        // nothing and PreButton on page one returns to MainMenu. Next on the last page also
        // returns to MainMenu.
        string[] tShows = GameRun.Shows(tRun.Run("MainMenu", "click Canvas/MainMenu/1", "click SelectGame/MoveLayer/1", "click SelectGame/NextButton",
            "wait 0.6", "click SelectGame/PreButton", "show",
            "click Canvas/MainMenu/1", "wait 0.6", "click SelectGame/NextButton", "wait 0.6", "click SelectGame/NextButton", "show",
            "click Canvas/MainMenu/1", "wait 0.6", "click SelectGame/MoveLayer/1"));
        Assert.StartsWith("scene MainMenu", tShows[0].Trim());
        Assert.StartsWith("scene MainMenu", tShows[1].Trim());
        // Level001 is logged exactly once, showing that only the final click, made after the
        // slide, loaded the level.
        Assert.Single(Regex.Matches(tRun.Log, "^Level001$", RegexOptions.Multiline));
    }
}
