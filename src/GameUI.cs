/*
 * Runs the in-level HUD: level number, ball count, a ball life counter with its label, and the
 * pause button. CreateGameUI places the prefab under Canvas; Awake stores the instance that
 * GetIntance returns, and Start hands the pause button's screen point to PlayerTouch. LoadGameOver
 * sets kIsGameOver once and shows the GameOver board after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    private static GameUI pIntance;
    private GameObject mBallLifeTimeText;
    private GameObject mBallNumText;
    private GameObject mGameText;

    public static void CreateGameUI()
    {
        GameObject pObject = Instantiate(Resources.Load("Prefabs/GameUI"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        GameObject pCanvasObject = GameObject.Find("Canvas");
        pObject.transform.SetParent(pCanvasObject.transform, false);
        pObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    public static GameUI GetIntance()
    {
        return pIntance;
    }
    private void Awake()
    {
        // Each new HUD replaces the static instance; GetIntance returns null until the first one
        // wakes.
        pIntance = this;
        mBallLifeTimeText = transform.Find("BallLifeTime").gameObject;
        mBallNumText = transform.Find("BallNum").gameObject;
        mGameText = transform.Find("GameText").gameObject;

        transform.Find("LevelNum").GetComponent<Text>().text = "Level: " + GameDefine.kCurrentGameLevel.ToString();                      //设置游戏的当前关卡
        transform.Find("PauseButton").GetComponent<Button>().onClick.AddListener(LoadPauseGame);        //设置暂停按钮

        SetGameTextVisible(false);
        SetLifeVisible(false);
    }
    private void Start()
    {
        // Awake runs inside Instantiate, before CreateGameUI parents the HUD, so the point is read
        // here and converted to screen space with the main camera.
        GetTouchBoundsVec();
    }
    private void GetTouchBoundsVec()
    {
        Vector3 pTempVec = transform.Find("PauseButton/Point").gameObject.transform.position;
        Vector3 pPauseButtonVec = Camera.main.WorldToScreenPoint(pTempVec);                

        PlayerTouch.mTouchBoundsVec = pPauseButtonVec;
    }
    public void ShowLifeText(int pNum)
    {
        mBallLifeTimeText.GetComponent<Text>().text = pNum.ToString();
        SetLifeVisible(true);
    }
    /// <summary>
    /// The life number and its label always show and hide together.
    /// </summary>
    public void SetLifeVisible(bool pVar)
    {
        mBallLifeTimeText.SetActive(pVar);
        SetGameTextVisible(pVar);
    }

    public void UpdateBallNumTextPos(Vector3 pVec)
    {
        mBallNumText.transform.position = pVec;
    }
    public void SetBallNum(int pNum)
    {
        mBallNumText.GetComponent<Text>().text = "X " + pNum.ToString();
    }

	private void SetGameTextVisible(bool pVar)
	{		
		mGameText.SetActive(pVar);
        // Resets the label in the current language on every toggle; only index 0 of the word array
        // is filled.
        mGameText.GetComponent<Text>().text = GetGameTextWord(0);
    }

	private string GetGameTextWord(int i)
	{
        string[] pWordArray = new string[5];
        if (GameDefine.kLauguage == GameLauguage.kChina)
        {
            pWordArray[0] = "此小球剩余生命值";
        }
        else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
        {
            pWordArray[0] = "此小球剩餘生命值";
        }
        else
        {
            pWordArray[0] = "This Ball Life";
        }

        return pWordArray[i];
	}
    //-------------------------------------------------------------------- for button
    private void LoadPauseGame()
    {
        TCSound.PlaySound(SoundType.kButtonSound);
        // The sound plays first; pausing is refused during game over, while already paused, or
        // while a dialog is open.
        if (GameDefine.kIsGameOver == true || GameDefine.kIsGamePause == true)
        {
            return;
        }

		if (GameDefine.kIsShowDlg == true)
		{
			return;
		}

        GameDefine.kIsGamePause = true;
        PauseGame.CreatePauseGame();
    }

    public void LoadGameOver(bool pIsWin)
    {
		// Repeat win or lose calls do nothing once kIsGameOver is set, so only the first result
		// opens a board.
		if(GameDefine.kIsGameOver == true)
		{
			return;	
		}
		
		GameDefine.kIsGameOver = true;
        StartCoroutine(DelayShowGameOver(pIsWin));
    }

    private IEnumerator DelayShowGameOver(bool pIsWin)
    {
        // A win waits 1 second before the board appears, a loss 0.2 seconds.
        if (pIsWin == true)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
        }

        GameOver.CreateGameOver(pIsWin);
    }
}
