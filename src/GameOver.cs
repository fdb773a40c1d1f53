/*
 * Builds and drives the end-of-level board. CreateGameOver places the prefab under Canvas, and
 * InitGameOver records progress and stars, asks the server for the rank, fills the labels, plays
 * the board's scale-in and unlocks the buttons after a delay, when the Instl ad also gets its
 * chance. Update then rolls random numbers in the rank label until the rank arrives in mMyRank, or
 * shows a disconnect message instead. The two buttons go to the main menu or load the same or the
 * next level scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;

public class GameOver : MonoBehaviour
{

    private bool mIsWin;
    /// <summary>
    /// 0 means no rank yet, and Update keeps rolling random values until it becomes nonzero.
    /// </summary>
    public static int mMyRank = 0;
    private GameObject mRankText;
    private List<Text> mTextList = new List<Text>();
    private float mTimeIndex = 0f;
    /// <summary>
    /// Number of random values shown so far in the rank label; the real rank appears only after 50.
    /// </summary>
    private int mRollNum = 0;
    /// <summary>
    /// Seconds before the buttons work: 3 on iOS, 1.5 elsewhere.
    /// </summary>
    private float mWaitTime = 3f;
    private bool mIsButtonAble;

    public static void CreateGameOver(bool pIsWin)
    {
        GameObject pObject = Instantiate(Resources.Load("Prefabs/GameOver"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        GameObject pCanvasObject = GameObject.Find("Canvas");
        pObject.transform.SetParent(pCanvasObject.transform, false);
        pObject.AddComponent<GameOver>();
        pObject.GetComponent<GameOver>().InitGameOver(pIsWin);

    }
    private void InitGameOver(bool pIsWin)
    {
        GameDefine.kGameScene = GameScene.kInGameOver;			                                    //游戏状态为游戏结束状态

        if (GameDefine.kIOS == false)
        {
            mWaitTime = 1.5f;
        }
        //--------游戏胜利和失败时的处理
        if (pIsWin == true)
        {
            // Raises the highest level only when the player beat the newest unlocked level, capped
            // at kTotalLevelNum: winning level 5 with highest 5 stores 6, winning 42 keeps 42, and
            // replaying level 3 with highest 8 changes nothing.
            if (GameDefine.GetGameLevelNum() == GameDefine.kCurrentGameLevel)
            {
                int pCurrentLevel = GameDefine.kCurrentGameLevel + 1;
                if (pCurrentLevel > GameDefine.kTotalLevelNum)
                {
                    pCurrentLevel = GameDefine.kTotalLevelNum;
                }
                GameDefine.SetGameLevelNum(pCurrentLevel);
            }
            StartCoroutine(LoadFireWorks());
            TCSound.PlaySound(SoundType.kGameWinSound);
        }
        else
        {
            TCSound.PlaySound(SoundType.kGameLoseSound);
        }
        // Reset before SendGameLevelAsk so a rank left over from an earlier board cannot end the
        // roll before this request is answered.
        mMyRank = 0;
        mIsWin = pIsWin;
        SendMsg.SendGameLevelAsk();							                                        //向服务器发送记录

        LoadButtonAndText();                                                                        //按钮和数字的相应加载
        ShowGameWinText();                                                                          //显示胜利/失败的大图标
        ComputeStarNum();                                                                           //计算星级数目
        GameDefine.ReportUserLevel();                                                               //上报用户关卡
		StartCoroutine(SetButtonAbleAndShowInstlAd());												//设置游戏结束界面中的按钮可以按下
        UnityCall.ReportGameCenter(GameDefine.GetGameLevelNum());                                   //记录成绩
        UnityCall.ShowBanner();																		//显示banner广告
    }
    private void ComputeStarNum()
    {
        if (mIsWin == true)
        {
            // Fewer fireballs earn more stars: up to 3 gives 3 stars, 4 or 5 gives 2, and more
            // gives 1; the stored value only rises, so a 1-star win never lowers an earlier 3.
            int pNum = PlayerTouch.GetInstance().mFireBallNum;
            int pStarNum = 0;
            if (pNum <= 3)
                pStarNum = 3;
            else if (pNum <= 5)
                pStarNum = 2;
            else
                pStarNum = 1;

            if (pStarNum > GameDefine.GetStarNum(GameDefine.kCurrentGameLevel))
            {
                GameDefine.SetStarNum(GameDefine.kCurrentGameLevel, pStarNum);
            }
        }
    }
	private IEnumerator SetButtonAbleAndShowInstlAd()
	{
		// Until this wait ends, mIsButtonAble stays false and both button handlers return early.
		yield return new WaitForSeconds(mWaitTime);
		
		mIsButtonAble = true;
		GameDefine.ShowInstlAd();
		transform.Find("Board/Button01").GetComponent<Button>().interactable = true;
		transform.Find("Board/Button02").GetComponent<Button>().interactable = true;
	}
	
    private IEnumerator LoadFireWorks()
    {
        yield return new WaitForSeconds(0.3f);
        // The top edge of the screen in world space, moved to x 0 and z 0, so the fireworks start
        // at the top centre.
        Vector3 pVec = new Vector3(0f, Screen.height, 0);
        pVec = Camera.main.ScreenToWorldPoint(pVec);
        pVec.x = 0f;
        pVec.z = 0f;

        TCParticle.CreateParticle(ParticleType.kFireworks, pVec);
    }
    private void ShowGameWinText()
    {
        Text pGameWinText = transform.Find("Board/WinText").GetComponent<Text>();
        if (mIsWin == true)
        {
            if (GameDefine.kLauguage == GameLauguage.kChina)
            {
                pGameWinText.text = "游戏胜利";
            }
            else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
            {
                pGameWinText.text = "遊戲勝利";
            }
            else
            {
                pGameWinText.text = "YOU WIN";
            }
        }
        else
        {
            if (GameDefine.kLauguage == GameLauguage.kChina)
            {
                pGameWinText.text = "游戏失败";
            }
            else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
            {
                pGameWinText.text = "遊戲失敗";
            }
            else
            {
                pGameWinText.text = "YOU LOSE";
            }
        }
    }
    private void LoadButtonAndText()
    {
        transform.Find("Board/Button01").GetComponent<Button>().onClick.AddListener(ToMainMenu);
        transform.Find("Board/Button02").GetComponent<Button>().onClick.AddListener(Replay);

        // mTextList is filled as Text01 to Text05 followed by the two button labels, giving seven
        // entries that line up with GetText indexes 0 to 6; in Chinese the first four labels
        // shrink to 0.85.
        for (int i = 1;i <= 5;i ++)
        {
            string pTemp = "Board/Text0" + i.ToString();
            GameObject pText = transform.Find(pTemp).gameObject;
            mTextList.Add(pText.GetComponent<Text>());

            if(GameDefine.kLauguage == GameLauguage.kChina && i <= 4)
            {
                pText.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            }
        }
        for (int i = 1; i <= 2; i++)
        {
            string pTemp = "Board/Button0" + i.ToString() + "/Text";
            Text pText = transform.Find(pTemp).GetComponent<Text>();
            mTextList.Add(pText);
        }
        int k = 0;
        foreach (Text pText in mTextList)
        {
            string pWord = GetText(k);
            pText.text = pWord;
            k++;
        }

        // LabelNum01 to LabelNum04 show GetNum(0) to GetNum(3); the fourth is the rank label kept
        // for Update.
        for (int i = 1; i <= 4; i++)
        {
            string pString = "Board/LabelNum0" + i.ToString();
            GameObject pTempObject = transform.Find(pString).gameObject;
            pTempObject.GetComponent<Text>().text = GetNum(i - 1).ToString();

            if (i == 4)
            {
                mRankText = pTempObject;
            }
        }

        GameObject pBoardObject = transform.Find("Board").gameObject;
        pBoardObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        Vector3 pScaleVec1 = new Vector3(1.12f, 1.12f, 1.12f);
        Vector3 pScaleVec2 = new Vector3(1.08f, 1.08f, 1.08f);
        // Screens whose height-to-width ratio is under 1.55 shrink both targets by 0.8: 1024 by
        // 768 gives 1.33, so the board overshoots to 0.896 and settles at 0.864.
        if ((Screen.height *1f) /Screen.width < 1.55)
        {
            pScaleVec1 *= 0.8f;
            pScaleVec2 *= 0.8f;
        }
        Sequence pSeq = DOTween.Sequence();
        pSeq.Append(pBoardObject.transform.DOScale(pScaleVec1, 0.35f))
            .Append(pBoardObject.transform.DOScale(pScaleVec2, 0.05f));
    }
    private void Update()
    {
        if (SendMsg.mIsAbleSendMsg == true)
        {
            // Rolls a new random value every 0.05 seconds until a rank has arrived and 50 rolls
            // are done, so the roll lasts at least about 2.5 seconds even if the rank comes first.
            if (mMyRank == 0 || mRollNum < 50)
            {
                if (mTimeIndex >= 0.05f)
                {
                    int pNum = GameDefine.GetRandNum(10, 100);
                    mRankText.GetComponent<Text>().text = pNum.ToString();
                    mTimeIndex = 0f;
                    mRollNum += 1;
                }
            }
            else
            {
                mRankText.GetComponent<Text>().text = mMyRank.ToString();
            }
            mTimeIndex += Time.deltaTime;
        }
        else
        {
            if (GameDefine.kLauguage == GameLauguage.kChina)
            {
                mRankText.GetComponent<Text>().text = "未连接网络,无法显示";
            }
            else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
            {
                mRankText.GetComponent<Text>().text = "未連接網絡,無法顯示";
            }
            else
            {
                mRankText.GetComponent<Text>().text = "Net Disconnect And Can't Show";
            }
            mRankText.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
    }
    private void ToMainMenu()
    {
        TCSound.PlaySound(SoundType.kButtonSound);

		// The click sound plays even while the buttons are still locked.
		if(mIsButtonAble == false)
		{
			return;
		}
        SceneManager.LoadScene("MainMenu");
        UnityCall.RemoveBanner();																		//移除banner广告
    }

    private void Replay()
    {
        TCSound.PlaySound(SoundType.kButtonSound);

		if(mIsButtonAble == false)
		{
			return;
		}
        // After a win this button means the next level; past the last level, or at or below 0, the
        // level wraps to 1.
        if (mIsWin == true)
        {
            GameDefine.kCurrentGameLevel += 1;
        }

        if (GameDefine.kCurrentGameLevel > GameDefine.kTotalLevelNum || GameDefine.kCurrentGameLevel <= 0)
        {
            GameDefine.kCurrentGameLevel = 1;
        }
        // Scene names pad the level to three digits, so level 7 loads Level007.
        string pTemp = string.Format("{0:D3}", GameDefine.kCurrentGameLevel);
        string pSenceName = "Level" + pTemp;

        SceneManager.LoadScene(pSenceName);
        UnityCall.RemoveBanner();																		//移除banner广告
    }
    /// <summary>
    /// Index 0 is play time cut to whole seconds, 1 the fireballs fired, 2 the highest level
    /// reached, and any other index the current rank.
    /// </summary>
    private int GetNum(int i)
    {
        int pNum = 0;
        if (i == 0)
        {
            pNum = (int)PlayerTouch.GetInstance().mGameTime;
        }
        else if (i == 1)
        {
            pNum = PlayerTouch.GetInstance().mFireBallNum;
        }
        else if (i == 2)
        {
            pNum = GameDefine.GetGameLevelNum();
        }
        else
        {
            pNum = mMyRank;
        }
        return pNum;
    }
    private string GetText(int i)
    {
        // Seven entries in the same order as mTextList; entry 6, the second button, reads as next
        // instead of replay after a win.
        string[] pWordArray = new string[7];
        if (GameDefine.kLauguage == GameLauguage.kChina)
        {
            pWordArray[0] = "所用时间:";
            pWordArray[1] = "发射球球:";
            pWordArray[2] = "过关数目:";
            pWordArray[3] = "游戏排名:";
            pWordArray[4] = "[ 所有在线玩家中过关数目排名 ]";
			pWordArray[5] = "主菜单";
			pWordArray[6] = "重玩";
			if (mIsWin == true)
			{
				pWordArray[6] = "下一关";
			}
        }
        else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
        {
            pWordArray[0] = "所用时间:";
            pWordArray[1] = "發射球球:";
            pWordArray[2] = "過關數目:";
            pWordArray[3] = "遊戲排名:";
            pWordArray[4] = "[ 所有線上玩家中過關數目排名 ]";
			pWordArray[5] = "主菜單";
			pWordArray[6] = "重玩";
			if (mIsWin == true)
			{
				pWordArray[6] = "下一關";
			}
            
        }
        else
        {
            pWordArray[0] = "Spend Time:";
            pWordArray[1] = "Fire Balls:";
            pWordArray[2] = "Game Level:";
            pWordArray[3] = "Your Rank:";
            pWordArray[4] = "[ Your rank in online players ]";
			pWordArray[5] = "MENU";
			pWordArray[6] = "REPLAY";
			if (mIsWin == true)
			{
				pWordArray[6] = "NEXT";
			}
        }
        return pWordArray[i];
    }
}
