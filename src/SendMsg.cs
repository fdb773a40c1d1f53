/*
 * Builds outgoing server messages of the form "<S", a code, an optional '|' and payload, then '>',
 * and sends them through the ClientSocket singleton. Every message except a verification reply
 * goes through SendMyMsg, which drops it until RecvMsg sets mIsAbleSendMsg. Verification and level
 * replies take a 50-character key from the server. DecryString pulls four digits out of that key,
 * and EncryKeyToString places them in a new 200-character string.
 */
using UnityEngine;
using Net;

public class SendMsg
{
    private static int mGameVersion = 1;
	/// <summary>
	/// Set by RecvMsg on the '0' message; until then SendMyMsg drops messages.
	/// </summary>
	public static bool mIsAbleSendMsg = false;
    public static void SendVerifyCode(string pKey)
    {
        if (pKey == null)
        {
            return;
        }

        string pCode = GetVerifyCode(pKey);

        if (pCode != null)
        {
            // Sent straight to the socket rather than through SendMyMsg, so it goes out even
            // before sending is enabled.
            ClientSocket.GetInstance().SendMessage(pCode);
        }
    }

    /// <summary>
    /// Sends five messages in order: name (S1), country (S2), level request (S3), version (S4) and
    /// ID (S5).
    /// </summary>
    public static void SendMyInfoToServer()
    {
        SendName();
        SendCountry();
        SendGameLevelAsk();
        SendGameVersion();
        SendGameID();
    }

    public static void SendName()
    {
        string pUserName = GameDefine.GetUserName();
        string pMsg = "<S1|" + pUserName + ">";

        SendMyMsg(pMsg);
    }

    public static void SendCountry()
    {
        string pCountry = GameDefine.kUserCountry;
        string pMsg = "<S2|" + pCountry + ">";

        SendMyMsg(pMsg);
    }

	static void SendGameVersion()
	{
		string pMsg = "<S4|" + mGameVersion + ">";

		SendMyMsg(pMsg);
	}

	static void SendGameID()
	{
		string pID = GameDefine.GetUserID ();

		string pMsg = "<S5|" + pID + ">";

		SendMyMsg (pMsg);
	}
    public static void SendGameLevelAsk()
    {
        string pMsg = "<S3>";
        SendMyMsg(pMsg);
    }

    public static void SendGameLevel(string pKey)
    {
        pKey = DecryString(pKey);

        if (pKey != null && pKey.Length == 4)
        {
            int pGameLevel = GameDefine.GetGameLevelNum();
            string pGameLevelName = pGameLevel.ToString();

            // The 200-character string is followed directly by the level number inside "<SD|...>",
            // so level 12 ends the payload with "12".
            string pMsg = "<SD|" + EncryKeyToString(pKey) + pGameLevelName + ">";

            SendMyMsg(pMsg);
        }
    }

    public static void SendRankAsk()
    {
        string pMsg = "<SA>";
		SendMyMsg(pMsg);
    }

    private static void SendMyMsg(string pMsg)
    {
		if (!mIsAbleSendMsg)
        {
            return;
        }

        ClientSocket.GetInstance().SendMessage(pMsg);
    }

    private static string GetVerifyCode(string pKey)
    {
        pKey =  DecryString(pKey);
        return EncryKeyToString(pKey);

    }

    private static string EncryKeyToString(string pKey)
    {
        if (pKey != null && pKey.Length == 4)
        {
            int len = pKey.Length;
            int n = pKey[len - 1] - '0';
            // 200 filler letters from 'A' to 'T', since Random.Range with integers excludes the
            // upper bound 20.
            char[] arrChar = new char[200];

            for (int i = 0; i < 200; i++)
            {
                int t = Random.Range(0, 20);
                arrChar[i] = (char)('A' + t);
            }

            // The last key character sets the offset. For key "3517", n = 7 gives positions 86,
            // 55, 154 and 120, each holding its key character plus 20. The check below rejects an
            // n that would put a position outside the array.
            int i1 = 79 + n;
            int i2 = 48 + n;
            int i3 = 147 + n;
            int i4 = 113 + n;

            if (i2 < 0 || i3 >= arrChar.Length)
            {
                return null;
            }

            arrChar[i1] = (char)(pKey[0] + 20);
            arrChar[i2] = (char)(pKey[1] + 20);
            arrChar[i3] = (char)(pKey[2] + 20);
            arrChar[i4] = (char)(pKey[3] + 20);

            return new string(arrChar);
        }
        return null;
    }

    private static string DecryString(string pKey)
    {
        // Only 50-character input is read; the letter at index 4 gives offset t ('A' = 0), which
        // may be at most 15 so t + 34 stays inside.
        if (pKey != null && pKey.Length == 50)
        {
            int t = pKey[4] - 'A';

            if (t < 0 || t + 34 >= pKey.Length)
            {
                return null;
            }

            char[] arrChar = new char[4];

            // Letters at t + 7, t + 13, t + 29 and t + 34 each map 'A' to '0', 'B' to '1' and so
            // on. With 'C' at index 4, indices 9, 15, 31 and 36 are read.
            arrChar[0] = (char)(pKey[t + 7] - 'A' + '0');
            arrChar[1] = (char)(pKey[t + 13] - 'A' + '0');
            arrChar[2] = (char)(pKey[t + 29] - 'A' + '0');
            arrChar[3] = (char)(pKey[t + 34] - 'A' + '0');

            string pRstr = new string(arrChar);

            return pRstr;
        }

        return null;
    }


}
