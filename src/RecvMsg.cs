/*
 * Reassembles incoming server text into messages framed as '<...>' and dispatches them. RecvNewMsg
 * prepends any incomplete tail kept in mMsg from the previous call, then splits the text after
 * each '>'. Each complete piece goes to DealWithMsg, and a final piece without a closing '>' goes
 * back into mMsg for the next call. DealWithMsg acts only on pieces beginning "<S" and chooses by
 * the third character. It answers verification and level requests through SendMsg, enables
 * sending, and stores counts, ranks, intervals and ranking text in GameDefine for the scenes to
 * read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RecvMsg
{
    /// <summary>
    /// Unfinished tail from the last call, waiting for the rest of its message; null when the last
    /// call ended on '&gt;'.
    /// </summary>
    public static string mMsg = null;

    public static void RecvNewMsg(string pNewMsg)
    {
        if (mMsg != null)
        {
            pNewMsg = mMsg + pNewMsg;
            mMsg = null;
        }

        int pNextIndex = 0;
        int pTotal = pNewMsg.Length;

        while (pNextIndex < pTotal)
        {
            string pMsg = null;

            int pBeginIndex = pNextIndex;

            // Each piece runs up to and including the next '>', or to the end of the text if no
            // '>' is left.
            while (pNextIndex < pTotal && pNewMsg[pNextIndex] != '>')
            {
                pNextIndex++;
            }

            if (pNextIndex < pTotal)
            {
                pNextIndex++;
            }

            if (pNextIndex - pBeginIndex > 0)
            {
                if (pNextIndex > pTotal)
                {
                    pNextIndex = pTotal;
                }

                pMsg = pNewMsg.Substring(pBeginIndex, pNextIndex - pBeginIndex);
            }

            // A last piece without a closing '>' is kept for the next call. For "<SP|5><SM|3",
            // "<SP|5>" is handled now and "<SM|3" is kept.
            if (pNextIndex == pTotal && pNewMsg[pTotal - 1] != '>')
            {
                mMsg = pMsg;
                break;
            }

            DealWithMsg(pMsg);
        }
    }


    private static void DealWithMsg(string pMsg)
    {
        Debug.Log(pMsg);

        int pLength = pMsg.Length;

        // Only pieces that start with '<' and end with '>' are acted on; others are logged above
        // and dropped.
        if (pMsg[0] != '<' || pMsg[pLength - 1] != '>')
        {
            return;
        }

        if (pMsg[1] == 'S')
        {
            switch (pMsg[2])
            {
                case 'S':
                    //验证码
                    SendMsg.SendVerifyCode(GetString(pMsg));
                    break;
                case '0':
                    //当前天数
                    SendMsg.mIsAbleSendMsg = true;
					GameDefine.kCurrentDate = GameDefine.GetIntByString (GetString (pMsg));
                    SendMsg.SendMyInfoToServer();
                    break;
                case 'D':
                    //游戏服务端的关数
                    SendMsg.SendGameLevel(GetString(pMsg));
                    break;
                case 'I':
                    //广告间隔时间
                    int pInterval = int.Parse(GetString(pMsg));
                    // Out-of-range intervals are replaced: 0 or less becomes 2, above 5 becomes 3,
                    // and 1 to 5 is kept, so 8 gives 3.
                    if (pInterval <= 0)
                    {
                        pInterval = 2;
                    }
                    if (pInterval > 5)
                    {
                        pInterval = 3;
                    }

                    GameDefine.SetInstlInterval(pInterval);
                    break;
                case 'U':
                    //更新最新的游戏内容或者打上维护的公告
                    if (GameDefine.kGameScene == GameScene.kInMenu) {
                        TCDlg.CreateDlg(DlgType.kDlgUpdateGame);
                    }
                    break;
                case 'X':
                    //其他游戏的名字
                    if (GameDefine.kIOS)
                    {
                        GameDefine.kMyNewGameName = GetString(pMsg);
                    }
                    break;
                case 'T':
                    //其他游戏的链接
                    if (GameDefine.kIOS && GameDefine.kGameScene == GameScene.kInMenu)
                    {
                        GameDefine.kMyNewGameLink = GetString(pMsg);
                        TCDlg.CreateDlg(DlgType.kDlgNewGameAd);
                    }
                    break;
                case 'P':
                    //当前在线玩家
                    GameDefine.kCurrentPlayerNum = GameDefine.GetIntByString(GetString(pMsg));
                    break;
                case 'M':
                    //当前排名
					GameDefine.kMyGameRankNum = GameDefine.GetIntByString (GetString (pMsg));
					if (GameDefine.kGameScene == GameScene.kInGameOver) {
						GameOver.mMyRank = GameDefine.kMyGameRankNum;
					}
                    break;
                case 'L':
					// Stores the whole framed message, head and closing '>' included; RankScene
					// parses it from index 4.
					GameDefine.kAllPlayersRankInfo = pMsg;

                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the payload between the four-character head and the closing '&gt;': "&lt;SP|128&gt;"
    /// (length 8) gives Substring(4, 3) = "128". A message of five characters or fewer, such as
    /// "&lt;SU&gt;", gives null.
    /// </summary>
    private static string GetString(string pRecvMsg)
    {
        int pAllLength = pRecvMsg.Length;

        int i = 4;
        int len = pAllLength - 5;

        if (len <= 0)
        {
            return null;
        }

        string pMsg = pRecvMsg.Substring(i, len);


        return pMsg;
    }
}
