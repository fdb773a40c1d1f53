/*
 * Runs the game through scripted GameRun sessions against a Server on loopback port 8200, or
 * against a raw listener on the same port, and checks both the game's text output and the server's
 * console log. Each test starts its own server. It then drives the game with commands such as
 * wait, show, click, tap and type. It splits the returned output on the scene marker, so each show
 * dump can be checked on its own. The constructor captures Console.Out and Dispose stops the
 * latest server and restores the console, so every test begins with an empty log and a free port.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GameServer;
using Xunit;

/// <summary>
/// The online parts, with the server stand-in in this process on loopback port 8200 and the game
/// pointed at it through GAME_SERVER.
/// </summary>
public class ServerTests : IDisposable
{
    /// <summary>
    /// Set by StartServer and replaced when a test restarts the server; Dispose only stops the
    /// instance held last.
    /// </summary>
    Server mServer;
    StringWriter mServerLog = new StringWriter();
    TextWriter mConsole = Console.Out;

    public ServerTests()
    {
        // Synchronized because the server's threads and the test thread can write at the same
        // time; the tests read the whole log later with ToString.
        Console.SetOut(TextWriter.Synchronized(mServerLog));
    }

    public void Dispose()
    {
        if (mServer != null)
            mServer.Stop();
        Console.SetOut(mConsole);
    }

    /// <summary>
    /// The menu-update test passes 2 here and expects the update dialog; every other caller keeps
    /// 1.
    /// </summary>
    void StartServer(int pVersion = 1)
    {
        mServer = new Server(8200, pVersion);
        mServer.Start();
    }

    [Fact]
    public async Task GameLinksSendsItsInfoAndReconnectsAfterADrop()
    {
        StartServer();
        // Worked timing: the first show comes at about 2s, while the server is up. The server
        // stops at 3.5s, so the second show at about 4.5s sees no link. The restart comes at about
        // 5.5s, and the third show at about 9.5s is expected to have reconnected.
        Task tRestart = Task.Run(async () =>
        {
            await Task.Delay(3500);
            mServer.Stop();
            await Task.Delay(2000);
            StartServer();
        });
        string tOut = new GameRun().Run("MainMenu", "wait 2", "show", "wait 2.5", "show", "wait 5", "show");
        await tRestart;
        // Index 0 is the text before the first dump, so indexes 1 to 3 are the three show dumps in
        // order.
        string[] tShows = tOut.Split("scene MainMenu");
        Assert.Contains("PlayerNum: Online Players: 1", tShows[1]);
        Assert.Contains("PlayerNum: No Net", tShows[2]);
        Assert.Contains("PlayerNum: Online Players: 1", tShows[3]);
        string tLog = mServerLog.ToString();
        Assert.Contains("recv right verify answer", tLog);
        foreach (string tSent in new[] { "recv <S1|Unkown>", "recv <S2|English>", "recv <S3>", "recv <S4|1>", "recv <S5|", "send <SM|1>" })
            Assert.Contains(tSent, tLog);
        // The game closes its link when it quits.
        Assert.EndsWith("closed", tLog.Trim());
    }

    [Fact]
    public void MenuShowsTheUpdateDialogAndSendsATypedName()
    {
        StartServer(2);
        GameRun tGame = new GameRun();
        string tOut = tGame.Run("MainMenu", "wait 1", "type Canvas/MainMenu/InputField Alice", "wait 0.5", "show", "click Canvas/TCDlg(Clone)/YesButton");
        Assert.Contains("Canvas/TCDlg(Clone)/Text: Update game,please!", tOut);
        Assert.Contains("OpenURL https://store.example/android/this-game", tGame.Log);
        Assert.Contains("recv <S1|Alice>", mServerLog.ToString());
    }

    [Fact]
    public async Task RankScreenListsThePlayersOfTwoGames()
    {
        StartServer();
        GameRun tFirst = new GameRun();
        // Store sets a level and a name for each game before it runs; the second game also gets a
        // Chinese locale, so its rank label is checked in Chinese.
        tFirst.Store(() => { GameDefine.SetGameLevelNum(5); GameDefine.SetUserName("Alice"); });
        GameRun tSecond = new GameRun();
        tSecond.Lang = "zh_CN.UTF-8";
        tSecond.Store(() => { GameDefine.SetGameLevelNum(3); GameDefine.SetUserName("Bob"); });
        Task<string> tFirstRun = Task.Run(() => tFirst.Run("MainMenu", "wait 3"));
        // The first game reports its level before the second one asks.
        await Task.Delay(1000);
        string tOut = tSecond.Run("MainMenu", "wait 0.5", "click Canvas/MainMenu/2", "wait 1.5", "show");
        await tFirstRun;
        // Bob's level 3 trails Alice's 5, so the second game should report rank 2.
        Assert.Contains("MyRank: 您的当前排名: 2", tOut);
        string tRows = tOut.Substring(tOut.IndexOf("RankText(Clone)"));
        string[] tCells = { "1", "Alice", "English", "5", "2", "Bob", "China", "3" };
        // Each search starts where the previous cell was found, so the eight cells must appear in
        // this order, from the first RankText row on.
        int tAt = 0;
        foreach (string tCell in tCells)
        {
            tAt = tRows.IndexOf(": " + tCell + "\n", tAt);
            Assert.True(tAt >= 0, "rank row cell " + tCell + " missing or out of order:\n" + tRows);
        }
    }

    [Fact]
    public async Task RankScreenTakesAReplyWithNoPlayersAndOneEndingInAnEmptyField()
    {
        // A bare server: sending allowed, then each rank ask answered with the next reply.
        TcpListener tListener = new TcpListener(IPAddress.Loopback, 8200);
        tListener.Start();
        Task tServe = Task.Run(() =>
        {
            using (TcpClient tClient = tListener.AcceptTcpClient())
            {
                NetworkStream tStream = tClient.GetStream();
                // Sent first, before any ask is read.
                tStream.Write(Encoding.UTF8.GetBytes("<S0|20261214>"));
                string tGot = string.Empty;
                byte[] tBuffer = new byte[4096];
                // The first reply lists no players; the second lists one player and ends in an
                // empty field.
                foreach (string tReply in new[] { "<SL|>", "<SL|Ann|China|4|>" })
                {
                    int tRead = 1;
                    // tRead starts at 1 only to enter the loop; reading stops once an ask marker
                    // has arrived or the stream ends.
                    while (tRead > 0 && !tGot.Contains("<SA>"))
                    {
                        tRead = tStream.Read(tBuffer, 0, tBuffer.Length);
                        tGot += Encoding.UTF8.GetString(tBuffer, 0, tRead);
                    }
                    // Drops everything up to and including the four-character marker, so the next
                    // reply waits for a fresh ask.
                    tGot = tGot.Substring(tGot.IndexOf("<SA>") + 4);
                    tStream.Write(Encoding.UTF8.GetBytes(tReply));
                }
            }
        });
        GameRun tGame = new GameRun();
        tGame.Server = "127.0.0.1";
        string tOut;
        try
        {
            tOut = tGame.Run("MainMenu", "wait 0.5", "click Canvas/MainMenu/2", "wait 0.5", "show",
                "click Canvas/RankScene/CloseButton", "click Canvas/MainMenu/2", "wait 0.5", "show");
            await tServe;
        }
        finally
        {
            tListener.Stop();
        }
        // Index 1 is the first rank visit and index 2 is the visit after closing and reopening.
        string[] tShows = tOut.Split("scene RankScene");
        Assert.Contains("Panel/GameLevel: LEVEL", tShows[1]);
        Assert.DoesNotContain("RankText(Clone)", tShows[1]);
        Assert.Contains("Content/RankText(Clone): 1\nCanvas/RankScene/Panel/ScrollView/Viewport/Content/RankText(Clone): Ann\n", tShows[2]);
        Assert.Contains("Content/RankText(Clone): China\nCanvas/RankScene/Panel/ScrollView/Viewport/Content/RankText(Clone): 4\n", tShows[2]);
    }

    [Fact]
    public void WinResultsRollNumbersUntilTheServersRankComes()
    {
        StartServer();
        string tOut = new GameRun().Run("MainMenu", "wait 1", "click Canvas/MainMenu/1", "wait 0.6", "click SelectGame/MoveLayer/1",
            "wait 0.1", "click Canvas/TCDlg(Clone)/YesButton", "tap 160 800", "wait 1.2", "tap 360 900", "wait 1.3", "tap 560 800",
            "wait 2.7", "show", "wait 3", "show");
        string[] tShows = tOut.Split("scene Level001");
        Assert.Contains("Board/WinText: YOU WIN", tShows[1]);
        // Right after the win, the rank label shows a rolling two-digit number; the later dump
        // expects the server's rank of 1.
        Assert.Matches("LabelNum04: [1-9][0-9]\n", tShows[1]);
        Assert.Contains("LabelNum04: 1\n", tShows[2]);
        Assert.Contains("recv <SD|", mServerLog.ToString());
    }

    [Fact]
    public void AWrongVerifyAnswerIsRefusedAndTheGamePlaysOnOffline()
    {
        StartServer();
        using (System.Net.Sockets.TcpClient tClient = new System.Net.Sockets.TcpClient("127.0.0.1", 8200))
        {
            // Two hundred zero bytes serve as a wrong verify answer; the loop then reads until the
            // server closes the link.
            tClient.GetStream().Write(new byte[200], 0, 200);
            byte[] tBuffer = new byte[256];
            int tRead = 1;
            string tGot = string.Empty;
            while (tRead > 0)
            {
                tRead = tClient.GetStream().Read(tBuffer, 0, tBuffer.Length);
                tGot += System.Text.Encoding.UTF8.GetString(tBuffer, 0, tRead);
            }
            Assert.DoesNotContain("<S0|", tGot);
        }
        // With the server stopped, the game fails to connect, logs the failure and still moves on
        // to the select scene.
        mServer.Stop();
        GameRun tGame = new GameRun();
        string tOut = tGame.Run("MainMenu", "wait 0.5", "click Canvas/MainMenu/1", "show");
        Assert.Contains("scene SelectScene", tOut);
        Assert.Contains("连接服务器失败", tGame.Log);
    }
}
