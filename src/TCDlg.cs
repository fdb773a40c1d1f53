/*
 * Shows a modal dialog on the UI canvas, one at a time, with Yes and No buttons whose effect
 * depends on the dialog type. CreateDlg instantiates the prefab under the object named Canvas.
 * AwakeDlg then wires the buttons, fills in text for the current game language and plays a short
 * scale-up tween. The static GameDefine.kIsShowDlg flag blocks a second dialog until RemoveDlg
 * clears it. The name dialog offers another suggested name on No; on Yes it saves the name and
 * then opens the nickname tip dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public enum DlgType
{
    kDlgUpdateGame      = 0,
    kDlgCommentGame     = 1,
    kDlgOpenNet         = 2,
    kDlgTipInputName    = 3,
    kDlgNewerTip        = 4,
    kDlgNewGameAd       = 5,
    kDlgShowMsg         = 6,
    kDlgSetName         = 7,
}

public class TCDlg : MonoBehaviour {

    DlgType             mDlgType;
    Text                mWord;

    //------------------------

    public static void CreateDlg(DlgType pType, string msg = "")
    {
        // A call made while a dialog is open is dropped rather than queued, so its message is
        // lost.
        if (GameDefine.kIsShowDlg)
            return;
        GameDefine.kIsShowDlg = true;

        GameObject tGoDlg = (GameObject)Instantiate(Resources.Load("Prefabs/TCDlg"));
        GameObject tFather = GameObject.Find("Canvas");
        tGoDlg.transform.SetParent(tFather.transform, false);

        tGoDlg.AddComponent<TCDlg>();
        tGoDlg.GetComponent<TCDlg>().AwakeDlg(pType, msg);
    }

    void AwakeDlg(DlgType pType, string msg)
    {
        mWord = this.transform.Find("Text").GetComponent<Text>();

        this.transform.Find("YesButton").GetComponent<Button>().onClick.AddListener(OnClickYes);
        this.transform.Find("NoButton").GetComponent<Button>().onClick.AddListener(OnClickNo);

        InitDlgWord(pType, msg);

        this.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        Vector3 tVec1 = new Vector3(1.25f, 1.25f, 1.25f);
        Vector3 tVec2 = new Vector3(1.2f, 1.2f, 1.2f);

        // A 1080x1920 portrait screen gives 1.78 and keeps the full scale. A 768x1024 screen gives
        // 1.33, so the targets shrink to 1.0 and 0.96.
        if (Screen.height * 1.0f / Screen.width < 1.55f )
        {
            tVec1 *= 0.8f;
            tVec2 *= 0.8f;
        }

        Sequence tSequence = DOTween.Sequence();
        // The dialog grows from 0.6 to slightly past its final size in 0.1 s, then settles back in
        // 0.02 s, which gives a small overshoot.
        tSequence.Append(transform.DOScale(tVec1, 0.1f)).Append(transform.DOScale(tVec2, 0.02f));
    }

    void InitDlgWord(DlgType pType, string msg)
    {
        // Only kDlgShowMsg uses the msg argument, and kDlgSetName builds its text from the next
        // suggested name.
        mDlgType = pType;

        if (mDlgType == DlgType.kDlgUpdateGame)
        {
            mWord.text = GetWord(0);
        }
        else if (mDlgType == DlgType.kDlgCommentGame)
        {
            mWord.text = GetWord(1);
        }
        else if (mDlgType == DlgType.kDlgOpenNet)
        {
            mWord.text = GetWord(2);
        }
        else if (mDlgType == DlgType.kDlgTipInputName)
        {
            mWord.text = GetWord(3);
        }
        else if (mDlgType == DlgType.kDlgNewerTip)
        {
            mWord.text = GetWord(4);
        }
        else if (mDlgType == DlgType.kDlgSetName)
        {
            ShowUserNewName();
        }
        else if (mDlgType == DlgType.kDlgNewGameAd)
        {
            mWord.text = GameDefine.kMyNewGameName;
        }
        else if (mDlgType == DlgType.kDlgShowMsg)
        {
            mWord.text = msg;
        }
    }

    void ShowUserNewName()
    {
        // The name index advances before the name is read, so each call, including each press of
        // No, moves to a new index.
        InputWord.ChangeNameIndex();

        string tName = InputWord.GetUserName();

        string tStr = string.Empty;

        if (GameDefine.kLauguage == GameLauguage.kChina)
        {
            tStr = "您的新昵称为:\n" + tName + "\n您喜欢吗？";
        }
        else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
        {
            tStr = "您的新昵稱為:\n" + tName + "\n您喜歡嗎？";
        }
        else
        {
            tStr = "Your New Nickname Is:\n" + tName + "\nDo you like it ?";
        }

        mWord.text = tStr;
    }

    string GetWord(int i)
    {
        // Index i matches the DlgType value for the first five types, kDlgUpdateGame = 0 to
        // kDlgNewerTip = 4. The array is rebuilt on each call in the current language.
        string[] tWordList = new string[6];

        if (GameDefine.kLauguage == GameLauguage.kChina)
        {
            tWordList[0] = "当前版本太旧了,请及时更新游戏!";
            tWordList[1] = "如果您喜欢我们的游戏，请给个好评吧。";
            tWordList[2] = "请打开网络，您才可以上传分数以及查看排名";
            tWordList[3] = "您可以随时点击昵称来修改";
            tWordList[4] = "点击屏幕，发射小球，吃掉所有星星，游戏则胜利";
        }
        else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
        {
            tWordList[0] = "當前版本太舊了,請及時更新遊戲!";
            tWordList[1] = "如果您喜歡我們的遊戲，請給個好評吧。";
            tWordList[2] = "請打開網絡，您才可以上傳分數以及查看排名";
            tWordList[3] = "您可以隨時點擊昵稱來修改";
            tWordList[4] = "點擊屏幕，發射小球，吃掉所有星星，遊戲則勝利";
        }
        else
        {
            tWordList[0] = "Update game,please!";
            tWordList[1] = "If you like this game,please comment it";
            tWordList[2] = "Open net,you can view rank";
            tWordList[3] = "You can click nickname to change it";
            tWordList[4] = "Click screen to lanch ball, eat all stars,you will win game";
        }

        return tWordList[i];
    }

    void OnClickYes()
    {
        TCSound.PlaySound(SoundType.kButtonSound);

        if (mDlgType == DlgType.kDlgUpdateGame)
        {
            if (GameDefine.kIOS)
                UnityCall.OpenUrl(GameDefine.kThisGameLink_IOS);
            else
                UnityCall.OpenUrl(GameDefine.kThisGameLink_Android);
        }
        else if (mDlgType == DlgType.kDlgCommentGame)
        {
            // Records in PlayerPrefs that the player accepted the comment request, before the
            // review page is opened.
            PlayerPrefs.SetInt("PlayersComment", 888);
            UnityCall.PlayersComment();
        }
        else if (mDlgType == DlgType.kDlgOpenNet)
        {
            UnityCall.OpenPhoneNetSetting();
        }
        else if (mDlgType == DlgType.kDlgTipInputName)
        {
            // Nothing
        }
        else if (mDlgType == DlgType.kDlgNewGameAd)
        {
            UnityCall.OpenUrl(GameDefine.kMyNewGameLink);
        }
        else if (mDlgType == DlgType.kDlgSetName)
        {
            InputWord.SetUserNewName();
        }

        // RemoveDlg clears the open-dialog flag. This must happen before the follow-up CreateDlg,
        // or that call would return without showing anything.
        RemoveDlg();

        if (mDlgType == DlgType.kDlgSetName)
            CreateDlg(DlgType.kDlgTipInputName);
    }

    void OnClickNo()
    {
        TCSound.PlaySound(SoundType.kButtonSound);

        // No on the name dialog keeps it open and shows another suggestion, so it closes only
        // through Yes.
        if (mDlgType == DlgType.kDlgSetName)
        {
            ShowUserNewName();
        }
        else
        {
            RemoveDlg();
        }
    }

    void RemoveDlg()
    {
        // Destroy takes effect at the end of the frame, so code after RemoveDlg in OnClickYes
        // still runs.
        Destroy(this.gameObject);

        GameDefine.kIsShowDlg = false;
    }
}
