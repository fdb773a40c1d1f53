/*
 * Drives the main menu screen. Awake brings up the shared game services, wires the five menu
 * buttons and applies the current language's texts, and Update keeps the online-player label
 * current. A click loads the play or ranking scene, opens a store link or shows the platform
 * leaderboard. Clicks are ignored while a dialog is open. GetIntance returns the menu that ran
 * Awake most recently.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MainMenu : MonoBehaviour
{
    static private MainMenu pIntance = null;
    private Text mPlayerNumLable;
    private Text mCountryText;
		[SerializeField] private Sprite mWord;
    static public MainMenu GetIntance()
    {
        return pIntance;
    }
    void Awake()
    {
        GameDefine.kGameScene = GameScene.kInMenu;
        TCAd.CreateAd();
        UnityCall.CreateUnityCall();
        GameDefine.InitGame();
        GameNet.CreateGameNet();
        pIntance = this;
        // The label must be found before ShowNoNet, which writes to it; otherwise that call would
        // throw a NullReferenceException.
        mPlayerNumLable = transform.Find("PlayerNum").GetComponent<Text>();
        transform.Find("Country").gameObject.SetActive(false);
        ShowNoNet();
        SetLauguage();
        // Children named "1" to "5" are the menu buttons. Because pObject is declared inside the
        // loop, each listener captures its own button rather than the last one.
        for (int i = 0; i < 5; i++)
        {
            GameObject pObject = transform.Find((i + 1).ToString()).gameObject;
            pObject.GetComponent<Button>().onClick.AddListener(() => { OnClickButton(pObject); });
        }
        // Off iOS the leaderboard button "4" is hidden and button "5" moves into its place, so no
        // gap is left.
        if (!GameDefine.kIOS)
        {
            transform.Find("5").gameObject.transform.position = transform.Find("4").gameObject.transform.position;
            transform.Find("4").gameObject.SetActive(false);
        }
        GameDefine.PlayerComment();
    }
    void OnClickButton(GameObject pObject)
    {
        // Clicks are dropped while a dialog is shown, before the click sound plays.
        if (GameDefine.kIsShowDlg)
        {
            return;
        }
        TCSound.PlaySound(SoundType.kButtonSound);
        // Buttons are told apart by object name; buttons 3 and 5 pick the iOS or Android link from
        // GameDefine.
        if (pObject.name == "1")
        {
            SceneManager.LoadScene("SelectScene");
        }
        else if (pObject.name == "2")
        {
            SceneManager.LoadScene("RankScene");
        }
        else if (pObject.name == "3")
        {
            if (GameDefine.kIOS)
            {
                UnityCall.OpenUrl(GameDefine.kAdGameLink_IOS);
            }
            else
            {
                UnityCall.OpenUrl(GameDefine.kAdGameLink_Android);
            }
        }
        else if (pObject.name == "4")
        {
            UnityCall.ShowGameCenter();
        }
        else if (pObject.name == "5")
        {
            if (GameDefine.kIOS)
            {
                UnityCall.OpenUrl(GameDefine.kThisGameLink_IOS);
            }
            else
            {
                UnityCall.OpenUrl(GameDefine.kThisGameLink_Android);
            }
        }
    }
    /// <summary>
    /// Writes the online-player count in the current language, for example "Online Players: 12"
    /// when the language is neither kChina nor kTaiwan.
    /// </summary>
    void LabelShowWord(int pNum)
    {
        if (GameDefine.kLauguage == GameLauguage.kChina)
        {
            mPlayerNumLable.text = "当前在线玩家数目为:" + pNum;
        }
        else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
        {
            mPlayerNumLable.text = "當前線上玩家數目為:" + pNum;
        }
        else
        {
            mPlayerNumLable.text = "Online Players: " + pNum;
        }
    }
    void Update()
    {
        // Without a connection the no-network text is rewritten every frame. With one, a count of
        // 0 leaves the previous text showing.
        if (!SendMsg.mIsAbleSendMsg)
        {
            ShowNoNet();
        }
        else if (GameDefine.kCurrentPlayerNum > 0)
        {
            LabelShowWord(GameDefine.kCurrentPlayerNum);
        }
    }
    void ShowNoNet()
    {
        if (GameDefine.kLauguage == GameLauguage.kChina)
        {
            mPlayerNumLable.text = "未连接网络";
        }
        else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
        {
            mPlayerNumLable.text = "未連接網路";
        }
        else
        {
            mPlayerNumLable.text = "No Net";
        }
    }
    /// <summary>
    /// Only buttons "1" to "3" get text here; "4" and "5" keep their prefab labels. Each text's
    /// scale is reset to 1 before its word is set.
    /// </summary>
    void SetLauguage()
    {
        string[] pWordName = new string[3];
        Vector3 pScaleVec = new Vector3(1, 1, 1);
        if (GameDefine.kLauguage == GameLauguage.kChina)
        {
            pWordName[0] = "开始游戏";
            pWordName[1] = "排行榜";
            pWordName[2] = "更多游戏";
        }
        else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
        {
            pWordName[0] = "開始遊戲";
            pWordName[1] = "排行榜";
            pWordName[2] = "更多遊戲";
        }
        else
        {
            pWordName[0] = "PLAY";
            pWordName[1] = "RANK";
            pWordName[2] = "MORE";
						
        }
        for (int i = 0; i < 3; i++)
        {
            string pName = (i + 1).ToString() + "/Text";
            Text pText = transform.Find(pName).GetComponent<Text>();
            pText.transform.localScale = pScaleVec;
            pText.text = pWordName[i];
			
        }
		Text pText1 = transform.Find("InputField/Placeholder").GetComponent<Text>();
		if (GameDefine.kLauguage == GameLauguage.kChina)
		{
			pText1.text = "点击输入昵称";
		}
		else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
		{
			pText1.text = "點擊輸入昵稱";
		}
		else
		{
			pText1.text = "Click To Input";
		}


    }
}
