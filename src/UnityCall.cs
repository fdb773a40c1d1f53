/*
 * Static entry points for platform actions. Each one either passes a one-letter id and an optional
 * string to UnityCallMethod, or on non-iOS builds goes to TCAd or Application.OpenURL. The TCAd
 * paths need TCAd.CreateAd to have run first, since GetInstance is null until then.
 * PhoneCallMethod takes incoming messages made of a tag letter, one separator character and a
 * payload, and stores either a country or a first user name.
 */
using UnityEngine;

public class UnityCall : MonoBehaviour {

    public static void CreateUnityCall()
    {
        GameObject tCall = new GameObject();
        tCall.AddComponent<UnityCall>();
        tCall.name = "UnityCall";
    }

    //===================

    public static void LoginAndGetCountry()
    {
        UnityCallMethod("a");
    }

    public static void ShowGameCenter()
    {
        UnityCallMethod("b");
    }

    public static void LoadInstlAd()
    {
        if (GameDefine.kIOS)
            UnityCallMethod("c");
        else
            TCAd.GetInstance().LoadInstlAd();
    }

    public static void ShowInstlAd()
    {
        if (GameDefine.kIOS)
            UnityCallMethod("d");
        else
            TCAd.GetInstance().ShowInstlAd();
    }

    public static void OpenPhoneNetSetting()
    {
        UnityCallMethod("e");
    }

    public static void ReportUserLevel(int pNum)
    {
        // The level is padded to three digits, so level 7 is sent as 007.
        string tStr = string.Format("{0:D3}", pNum);

        UnityCallMethod("f", tStr);
    }

    public static void PlayersComment()
    {
        if (GameDefine.kIOS)
            UnityCallMethod("h");
        else
            UnityCall.OpenUrl(GameDefine.kThisGameLink_Android);
    }

    public static void ReportGameCenter(int pNum)
    {
        UnityCallMethod("i", pNum.ToString());
    }

    public static void OpenUrl(string pUrl)
    {
        Application.OpenURL(pUrl);
    }

    public static void ShowBanner()
    {
        if (!GameDefine.kIOS)
            TCAd.GetInstance().ShowBanner();
    }

    public static void RemoveBanner()
    {
        if (!GameDefine.kIOS)
            TCAd.GetInstance().RemoveBanner();
    }

    static void UnityCallMethod(string pID, string msg="0")
    {

    }

    //============

    void PhoneCallMethod(string msg)
    {
        string tTag = msg.Substring(0, 1);
        // The tag and the character after it are skipped, so B:Tom yields Tom. A message under two
        // characters long makes Substring throw.
        string tStr = msg.Substring(2, msg.Length - 2);

        if (tTag == "A")
        {
            GameDefine.kUserCountry = tStr;
        }
        else if (tTag == "B")   //玩家的名字
        {
            // A name is taken from the message only while the stored name is empty or Unkown, so a
            // name that is already set is kept.
            if (GameDefine.GetUserName()==string.Empty || GameDefine.GetUserName()=="Unkown")
            {
                GameDefine.SetUserName(tStr);
                InputWord.mSendNameFlag = 1;
            }
        }
    }
}
