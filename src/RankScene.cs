/*
 * Shows the online ranking screen. On load it clears any earlier ranking reply. Each frame it then
 * sends one rank request once sending is allowed, redraws the player's own rank, and waits for
 * RecvMsg to store the ranking reply in GameDefine.kAllPlayersRankInfo. When the reply appears, it
 * is parsed once into name/country/level records. LoadLabel lays these out as rows of cloned text
 * objects in the scroll content, using the template labels for column positions and the first row.
 * Header and own-rank text follow GameDefine.kLauguage, and any language other than the two
 * Chinese variants gets English.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RankScene : MonoBehaviour
{

    [SerializeField]
    private GameObject mTextObject;

    /// <summary>
    /// Records in the order they appear in the reply; the record at list index n is drawn in row n
    /// with rank n + 1.
    /// </summary>
    private List<PlayerRankInfo> mPlayerRankInfoList = new List<PlayerRankInfo>();

	/// <summary>
	/// The four template labels No, Name, Country and GameLevel inside the scroll content. Their x
	/// positions become the column positions, and the first label's y becomes the first row.
	/// </summary>
	private GameObject[] mLabelObject = new GameObject[4];
	private float[] mX = new float[4];
	private float mY;
	/// <summary>
	/// Row spacing is 1.5 times the template label's height, so a 40-high label gives rows 60
	/// apart.
	/// </summary>
	private float mWordHeight;
	/// <summary>
	/// One-shot flag that keeps the reply from being parsed and laid out a second time.
	/// </summary>
	private bool mIsShowRank;

	/// <summary>
	/// One-shot flag that keeps the rank request from being sent every frame.
	/// </summary>
	private bool mIsSendAsk;

	private Text mRankLabel;
    private GameObject mContent;
	private GameObject mScrollView;

	/// <summary>
	/// The content's size from the scene, kept so LoadLabel can keep its width while replacing its
	/// height.
	/// </summary>
	private Vector2 mContentSize;
    private Canvas mCanvas;

    // Use this for initialization
    void Awake ()
    {
        GameDefine.kGameScene = GameScene.kInRank;
		// Cleared so a reply left from an earlier visit is not shown; ListenRankInfo waits until
		// RecvMsg stores a new one.
		GameDefine.kAllPlayersRankInfo = null;
        

        GameNet.CreateGameNet();
        UnityCall.CreateUnityCall();

        mRankLabel = transform.Find ("MyRank").gameObject.GetComponent<Text> ();

		mCanvas = GameObject.Find ("Canvas").GetComponent<Canvas> ();
		InitScrollView ();

        GameObject pObject = transform.Find("CloseButton").gameObject;
        pObject.GetComponent<Button>().onClick.AddListener(() => { OnClickButton(pObject); });

        // Shows the last known rank now; Update redraws it every frame so a later rank message
        // appears.
        ShowMyRank();
        SetLauguage();
    }

    void Start()
    {
        // Only warns about a missing connection; the scene keeps running, and SendAsk keeps
        // waiting until sending is allowed.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            TCDlg.CreateDlg(DlgType.kDlgOpenNet);
        }
    }

    private void InitScrollView()
    {

		mScrollView = transform.Find ("Panel/ScrollView").gameObject;
        mContent = transform.Find("Panel/ScrollView/Viewport/Content").gameObject;

        mLabelObject[0] = mContent.transform.Find("No").gameObject;
        mLabelObject[1] = mContent.transform.Find("Name").gameObject;
        mLabelObject[2] = mContent.transform.Find("Country").gameObject;
        mLabelObject[3] = mContent.transform.Find("GameLevel").gameObject;

		for (int i = 0; i < 4; ++i) {
			mX [i] = mLabelObject [i].GetComponent<RectTransform> ().localPosition.x;
		}

		mY = mLabelObject [0].GetComponent<RectTransform> ().localPosition.y;
		mWordHeight = mLabelObject [0].GetComponent<RectTransform> ().rect.height * 1.5f;
		mContentSize = mContent.GetComponent<RectTransform> ().sizeDelta;


		float width = mScrollView.GetComponent<RectTransform>().sizeDelta.x;
		float ratio = Screen.height*1.0f / Screen.width;

		// Stretches the view to the screen's shape: its width times the height/width ratio, plus
		// its own y position, plus 50. A 600-wide view at y = -300 on a 1080x1920 portrait screen
		// gets 600 × 1.78 − 300 + 50 ≈ 817.
		float height = width * ratio + mScrollView.GetComponent<RectTransform> ().localPosition.y + 50.0f;

		mScrollView.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width,height);
    }

    private void OnClickButton(GameObject pObject)
    {
        TCSound.PlaySound(SoundType.kButtonSound);
        // The click sound plays before this check, but an open dialog keeps the player on this
        // screen.
        if (GameDefine.kIsShowDlg)
        {
            return;
        }

        GameDefine.kGameScene = GameScene.kInMenu;
        SceneManager.LoadScene("MainMenu");
    }


    
	// Update is called once per frame
	void Update ()
    {
		// Requests the ranking once sending is enabled, redraws the own rank so a server update
		// shows, and builds the table once the reply is stored.
		SendAsk ();

        ShowMyRank();

        ListenRankInfo();
    }

    private void ShowMyRank()
    {
        if (GameDefine.kLauguage == GameLauguage.kChina)
        {
            mRankLabel.text = "您的当前排名: " + GameDefine.kMyGameRankNum.ToString() + "  [仅统计在线玩家]";
        }
        else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
        {
            mRankLabel.text = "您的當前排名: " + GameDefine.kMyGameRankNum.ToString() + "  [僅統計線上玩家]";
        }
        else
        {
            mRankLabel.text = "Your Rank: " + GameDefine.kMyGameRankNum.ToString() + "  ( In Online Players )";
        }
    }

	private void SendAsk()
	{
		if (mIsSendAsk) {
			return;
		}

		// Retries every frame until RecvMsg has enabled sending, then sends the request once.
		if (SendMsg.mIsAbleSendMsg) {
			mIsSendAsk = true;
			SendMsg.SendRankAsk ();
		}
	}

    private void ListenRankInfo()
    {
        if (mIsShowRank) {
            return;
        }

		if (null == GameDefine.kAllPlayersRankInfo) {
			return;
		}

        string pRecv = GameDefine.kAllPlayersRankInfo;
		// Set before parsing, so a reply stored later is not laid out again.
		mIsShowRank = true;

        // The reply is the whole framed message, such as "<SL|Amy|CN|12|Bob|US|9>"; starting at 4
        // skips its four-character head.
        int pNextIndex = 4;
        int pTotal = pRecv.Length;

        List<string> pList = new List<string>();

        while (pNextIndex < pTotal)
        {
            int pSubLength = 1;
            bool pIsRun = true;

			// Searches from one past the field start for the next '|' or '>', so every field taken
			// has at least one character. In the example, "Amy" spans indices 4–6, the '|' at 7
			// ends it, and the next field starts at 8.
			while (pIsRun && (pNextIndex + pSubLength < pTotal))
            {
                char pGetChar = pRecv[pNextIndex + pSubLength];

                if (pGetChar == '|' || pGetChar == '>')
                {
					string pField = pRecv.Substring(pNextIndex,pSubLength);

                    pList.Add(pField);

                    pNextIndex = pNextIndex + pSubLength + 1;
                    pIsRun = false;
                }
                else
                {
                    pSubLength++;
                }
            }

            // A remainder with no separator after its first character, such as the '>' of an
            // empty reply, ends the scan.
            if (pIsRun)
            {
                pNextIndex = pTotal;
            }
        }

        int pCount = 0;
        PlayerRankInfo pPlayerRankInfo = null;

        // Fields are grouped in threes as name, country and level. A record is added when its name
        // is read, so six fields give two records, and a trailing incomplete group still adds a
        // record with its later members unset.
        foreach (string item in pList)
        {
            pCount++;
            if (pCount == 1)
            {
                pPlayerRankInfo = new PlayerRankInfo();
                pPlayerRankInfo.mName = item;

                mPlayerRankInfoList.Add(pPlayerRankInfo);
            }
            else if (pCount == 2)
            {
                pPlayerRankInfo.mCountry = item;
            }
            else if (pCount == 3)
            {
                pPlayerRankInfo.mGameLevel = GameDefine.GetIntByString(item);
                pCount = 0;
            }
        }

        LoadLabel();
    }

    private void LoadLabel()
    {
        int pCount = 0;

        foreach (var item in mPlayerRankInfoList)
        {
            // Rows run downward from the first template row: record n sits n × mWordHeight below
            // mY.
            float pPoinyY = mY - pCount * mWordHeight;

			InitText(new Vector3(mX[0],pPoinyY,0.0f), (pCount + 1).ToString());
			InitText(new Vector3(mX[1],pPoinyY,0.0f), item.mName);
			InitText(new Vector3(mX[2],pPoinyY,0.0f), item.mCountry);
			InitText(new Vector3(mX[3],pPoinyY,0.0f), item.mGameLevel.ToString());
            pCount++;
        }

		// Content height grows with the row count so the scroll view can reach every row; 10 rows
		// at spacing 60 give 600.
		mContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (mContentSize.x, pCount * mWordHeight);
    }

    private void InitText(Vector3 pVec, string pWord)
    {
        GameObject item = Instantiate(mTextObject, pVec, Quaternion.identity);
        // With worldPositionStays false, the position passed to Instantiate becomes a position
        // local to the content, the same space in which mX and mY were measured.
        item.transform.SetParent(mContent.transform, false);
        item.GetComponent<Text>().text = pWord;
		item.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

		// Text of 12 or more characters is shrunk to 80% to fit its column.
		if (pWord.Length >= 12) {
			item.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
		}
	}

	private void SetLauguage()
	{
		string[] pArray = new string[4];
		Text[] pText = new Text[4];

		pText [0] = transform.Find ("Panel/No").GetComponent<Text> ();
		pText [1] = transform.Find ("Panel/Name").GetComponent<Text> ();
		pText [2] = transform.Find ("Panel/Country").GetComponent<Text> ();
		pText [3] = transform.Find ("Panel/GameLevel").GetComponent<Text> ();

		// Sets the four column headers under Panel, which are separate from the template labels
		// inside the scroll content.
		if (GameDefine.kLauguage == GameLauguage.kChina) 
		{
			pArray[0] = "排名";
			pArray[1] = "昵称";
			pArray[2] = "国家/地区";
			pArray[3] = "过关数目";
		}
		else if (GameDefine.kLauguage == GameLauguage.kTaiwan) 
		{
			pArray[0] = "排名";
			pArray[1] = "昵稱";
			pArray[2] = "國家/地區";
			pArray[3] = "過關數目";
		}
		else
		{
			pArray[0] = "No";
			pArray[1] = "NAME";
			pArray[2] = "REGION";
			pArray[3] = "LEVEL";
		}

		for (int i = 0; i < 4; ++i) {
			pText [i].text = pArray [i];
		}
	}
}
