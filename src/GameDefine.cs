/*
 * Holds the game's shared static state and wraps stored player data. InitGame runs once per
 * process: it picks the language, creates a stored player ID if none exists, logs in, sets and
 * loads the Instl ad, creates sounds, starts statistics with that ID and counts the launch. Player
 * name, ID, highest level, star counts, launch count and Instl interval all go through the private
 * CryptoPrefs wrappers, which return 0 or an empty string for missing keys. The report and comment
 * markers use plain PlayerPrefs instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;										//for DateTiem

public class GameDefine
{
    /// <summary>
    /// Storage keys for the player name, ID and highest reached level; changing them leaves values
    /// already stored under the old keys unreachable.
    /// </summary>
    private static string kUserNameKey = "XSDAFGDGFDGkrjfjdjbcvdhDDS";				//玩家的名称
    private static string kUserIDKey = "XSDAAACdkdkftnvndfvdjSFaFF";				    //玩家的ID标识
    private static string kMaxLevelKey = "XSDBDSDddddkpdnvndfvdjSaFF";					//玩家通过的最大关卡数

	public static string kThisGameLink_IOS = "https://store.example/ios/this-game";			//游戏链接
	public static string kAdGameLink_IOS = "https://store.example/ios/ad-game";

	public static string kThisGameLink_Android = "https://store.example/android/this-game";			//游戏链接
	public static string kAdGameLink_Android = "https://store.example/android/ad-game";


    public static bool kIOS;										//是否为苹果设备
    public static GameScene kGameScene;                         	//游戏当前状态
    public static GameLauguage kLauguage = GameLauguage.kChina;		//游戏语言
    public static string kUserCountry = "UK";						//获取国家信息
    public static int kCurrentPlayerNum;                        	//登陆游戏玩家的总人数, 接受一次信息后更新
    public static int kMyGameRankNum;                           	//自己的游戏排名
    public static string kMyNewGameLink;                        	//新游戏链接
    public static string kMyNewGameName;                        	//新游戏名称

    public static string kAllPlayersRankInfo;               		//所有玩家排名存储的字符串, 格式为: 玩家ID/步数/游戏数,玩家ID/步数/游戏数

    public static bool kIsShowDlg;                          // DLG是否出现

    private static bool kIsInitGame;                        // 是否初始化游戏

    public static bool kIsGamePause;                        // 游戏是否暂停
    public static bool kIsGameOver;                           //游戏是否结束

    public static int kCurrentDate = 20180524;              //当前版本更新日期
    public static int kCurrentGameLevel = 1;				//当前游戏关卡
    public static int kTotalLevelNum = 42;					//所有关卡总数

    /// <summary>
    /// Counts ShowInstlAd calls in this run only; it is not stored, so the Instl ad cadence
    /// restarts at every launch.
    /// </summary>
    private static int kInstlLoadNum;								//全屏广告显示次数记录	
    
    public static void InitGame()
    {
        // Later calls return at once, so scenes can call InitGame freely without re-registering,
        // logging in again or counting extra launches.
        if (kIsInitGame == true)
        {
            return;
        }
        kIsInitGame = true;
		
        SetLauguage();                                                          //设置语言
        // RegisterGameID must run before StartMTA, which reads the stored ID.
        RegisterGameID();                                                       //注册游戏玩家ID
        UnityCall.LoginAndGetCountry();                                         //登陆并获取国家信息
        // Writes 2 at every launch, overwriting any stored interval, so ShowInstlAd shows on every
        // second call.
        SetInstlInterval(2);						                            //设置全屏广告出现间隔
        LoadInstlAd();						                                    //主界面加载全屏广告
        TCSound.CreateAllSound();                                               //创建所有声音

        StartMTA();                                                             //启动MTA统计	

		// Reads and then writes the count; a first launch stores 1 because a missing key reads as
		// 0.
		SetGameStartNum(GetGameStartNum() + 1);									//设置游戏已开启次数
    }
    private static void StartMTA()
    {
        // Only non-iOS runs make the MtaService calls.
        if (kIOS == true)
        {
            return;
        }
        MtaService.SetDebugEnable(false); //建议正式运行时关闭调试模式
        MtaService.SetCustomUserId(GetUserID()); //设置玩家的id号
        MtaService.SetInstallChannel("Google Play"); //统计渠道自定义
        MtaService.StartStatServiceWithAppKey("YOUR_MTA_APP_KEY"); //启动MTA并为其设置id		
    }
    private static void SetLauguage()
    {
        // Application.systemLanguage is compared by its enum name: Chinese and ChineseSimplified
        // map to kChina, ChineseTraditional to kTaiwan, and every other language to kEnglish.
        string pLanguage = Application.systemLanguage.ToString();                           //获取语言

        if (pLanguage == "Chinese" || pLanguage == "ChineseSimplified")
        {
            kLauguage = GameLauguage.kChina;
        }
        else if (pLanguage == "ChineseTraditional")
        {
            kLauguage = GameLauguage.kTaiwan;
        }
        else
        {
            kLauguage = GameLauguage.kEnglish;
        }

        // On non-iOS the country is taken from the language name, with the two Chinese cases
        // renamed; on iOS kUserCountry is left as it is here.
        if (kIOS == false)
        {
            kUserCountry = pLanguage;
            if (pLanguage == "Chinese" || pLanguage == "ChineseSimplified")
            {
                kUserCountry = "China";
            }

            if (kUserCountry == "ChineseTraditional")
            {					//台湾
                kUserCountry = "Taiwan";
            }
        }
    }
    /// <summary>
    /// int.Parse throws on null or non-numeric text, so callers must pass digits only.
    /// </summary>
    public static int GetIntByString(string pString)
    {
        return int.Parse(pString);
    }

    public static string GetStringByInt(int pNum)
    {
        return pNum.ToString();
    }

    /// <summary>
    /// True when either coordinate lies beyond half the camera size plus the object size, so the
    /// object is wholly outside a view centred on the origin; for a camera 10 wide and an object 1
    /// wide, any x beyond ±5.5 counts.
    /// </summary>
    public static bool IsOutOfScreen(Vector3 pVec, float width, float height)
    {
        if (Mathf.Abs(pVec.x) > 0.5f * (MyCamera.mCameraWidth + width) || Mathf.Abs(pVec.y) > 0.5f * (MyCamera.mCameraHeight + height))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The integer Range excludes p2, so GetRandNum(10, 100) returns 10 to 99.
    /// </summary>
    public static int GetRandNum(int p1, int p2)
    {
        int pNum = UnityEngine.Random.Range(p1, p2);
        return pNum;
    }
    private static void RegisterGameID()
    {
        // Runs only when the getter returns its empty default, so the ID is made once per install:
        // 18 digits of local time down to ten-thousandths of a second, followed by a random number
        // from 1001 to 9998.
        if (GetEncryString(kUserIDKey) == string.Empty)
        {
            DateTime time = System.DateTime.Now;
            string pWord = string.Format("{0:yyyyMMddHHmmssffff}", time);
            int pRandNum = GetRandNum(1001, 9999);
            pWord += pRandNum;
            SetEncryString(kUserIDKey, pWord);
        }
    }
    public static void SetGameLevelNum(int pNum)
    {
        SetEncryNum(kMaxLevelKey, pNum);
    }

    public static int GetGameLevelNum()
    {
        return GetEncryNum(kMaxLevelKey);
    }
    private static void SetGameStartNum(int pNum)
    {
        SetEncryNum("GameStartNum", pNum);
    }

    public static int GetGameStartNum()
    {
        return GetEncryNum("GameStartNum");
    }

    public static void SetUserName(string pName)
    {
        SetEncryString(kUserNameKey, pName);
    }

    public static string GetUserName()
    {
        return GetEncryString(kUserNameKey);
    }

    public static string GetUserID()
    {
        return GetEncryString(kUserIDKey);
    }

    /// <summary>
    /// Stars are stored per level under a key such as StarNum_7; levels never won read as 0.
    /// </summary>
    public static int GetStarNum(int pLevel)
    {
        string pKey = "StarNum_" + pLevel;
        return GetEncryNum(pKey);
    }

    public static void SetStarNum(int pLevel, int pNum)
    {
        string pKey = "StarNum_" + pLevel;
        SetEncryNum(pKey, pNum);
    }

    private static void SetEncryString(string pKey, string pVaule)
    {
        CryptoPrefs.SetString(pKey, pVaule);
    }
    private static string GetEncryString(string pKey)
    {
        return CryptoPrefs.GetString(pKey, string.Empty);
    }
    private static void SetEncryNum(string pKey, int pNum)
    {
        CryptoPrefs.SetInt(pKey, pNum);
    }
    private static int GetEncryNum(string pKey)
    {
        return CryptoPrefs.GetInt(pKey, 0);
    }
    public static void SetInstlInterval(int pNum)	    //设置全屏出现间隔
    {
        SetEncryNum("InstlInterval", pNum);
    }
    public static int GetInstlInterval()               //得到全屏出现间隔
    {
        return GetEncryNum("InstlInterval");
    }
    public static void LoadInstlAd()
    {
        UnityCall.LoadInstlAd();                        //游戏加载全屏广告
    }

    /// <summary>
    /// Shows when the call count is a multiple of the stored interval and then counts the call;
    /// with interval 2, calls 0, 2 and 4 show the ad while calls 1 and 3 do not.
    /// </summary>
    public static void ShowInstlAd()
    {
        if (kInstlLoadNum % GetInstlInterval() == 0)
        {
            UnityCall.ShowInstlAd();						//游戏显示全屏广告
        }

        kInstlLoadNum++;
    }

    public static void ReportUserLevel()
    {
        // Reports level 1 and every multiple of 5 up to the highest level, each only once, because
        // a PlayerPrefs marker of 888 per level blocks repeats; reaching level 12 reports 1, 5 and
        // 10 the first time.
        for (int i = 1; i <= GetGameLevelNum(); i++)
        {
            if (i == 1 || i % 5 == 0)
            {
                string pKey = "GameLevel_" + i;
                if (PlayerPrefs.GetInt(pKey) != 888)
                {
                    UnityCall.ReportUserLevel(i);
                    PlayerPrefs.SetInt(pKey, 888);
                }
            }
        }
    }

    public static void PlayerComment()
    {
        // Offers the comment dialog from level 10 on for as long as the PlayersComment marker is
        // not 888; this method never sets that marker.
        if (GetGameLevelNum() >= 10 && PlayerPrefs.GetInt("PlayersComment") != 888)
        {
            TCDlg.CreateDlg(DlgType.kDlgCommentGame, string.Empty);
        }
    }
}
