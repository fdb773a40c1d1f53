/*
 * Builds the level-select screen: pages of level buttons laid side by side on MoveLayer one screen
 * width apart, plus a row of page dots. Awake reads the highest unlocked level and chooses button
 * scale and row count from the screen's aspect ratio. It then creates every page's buttons and the
 * dots, and slides to the page holding the highest unlocked level. Levels up to the highest
 * unlocked one get playable buttons with stars; higher levels get lock icons. The previous and
 * next buttons tween MoveLayer one page or return to the main menu past either end, and
 * mIsPageMove blocks clicks while a tween runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SelectGame : MonoBehaviour
{
    
    [SerializeField]
    private GameObject mSLButton;
    [SerializeField]
    private GameObject mLock;

    private GameObject mMoveLayer;
    private GameObject mWhitePoint;

    private Vector3 mButtonScale = new  Vector3(0.7f, 0.7f, 0.7f);

    /// <summary>
    /// Grid per page is 4 columns by 6 rows (24 levels), or 7 rows (28 levels) on screens more than
    /// 1.88 times as tall as wide.
    /// </summary>
    private int mRowNum = 6;
    private int mColumnNum = 4;

    /// <summary>
    /// 1-based page index; page p's buttons sit p − 1 screen widths to the right on MoveLayer.
    /// </summary>
    private int mCurrentPage = 1;
    private int mMaxLevel = 1;

    private float mAreaWidth;
    private float mAreaHeight;

    private Vector3 mMoveLayerOriginVec;

    private int mTotalPage;
    private float mPointY;

    private List<GameObject> mBlackPointVec = new List<GameObject>();

    private bool mIsPageMove = false;

    // Use this for initialization
    void Awake ()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            TCDlg.CreateDlg(DlgType.kDlgOpenNet);
        }

        GameDefine.kGameScene = GameScene.kInSelect;
        GameNet.CreateGameNet();
        UnityCall.CreateUnityCall();

        Application.targetFrameRate = 60;
        
        if (GameDefine.GetGameLevelNum() == 0)
        {
            // A stored count of 0 is raised to 1, so level 1 is always playable.
            GameDefine.SetGameLevelNum(1);
        }

        mMaxLevel = GameDefine.GetGameLevelNum();

        mMoveLayer = transform.Find("MoveLayer").gameObject;
        mMoveLayerOriginVec = mMoveLayer.transform.position;

        transform.Find("PreButton").GetComponent<Button>().onClick.AddListener(()=> { OnClickPre(); });
        transform.Find("NextButton").GetComponent<Button>().onClick.AddListener(() => { OnClickNext(); });

        mAreaHeight = Camera.main.GetComponent<Camera>().orthographicSize * 2;
        float ratio = Screen.height*1.0f/Screen.width;

        // Button scale by height/width ratio: below 1.45 (such as 4:3 at 1.33) gives 0.55, below
        // 1.55 (such as 3:2) gives 0.65, and anything taller gives 0.7.
        if (ratio < 1.45)
        {
            mButtonScale = new Vector3(0.55f, 0.55f, 0.55f);
        }
        else if (ratio < 1.55)
        {
            mButtonScale = new Vector3(0.65f, 0.65f, 0.65f);
        }
        else 
        {
            mButtonScale = new Vector3(0.7f, 0.7f, 0.7f);
        }

        if (ratio > 1.88)
        {
            mRowNum = 7;
        }

		// Page count rounded up: 100 levels at 24 per page give 99 / 24 + 1 = 5 pages.
		mTotalPage = (GameDefine.kTotalLevelNum - 1) / (mColumnNum * mRowNum) + 1;

        // Visible world width, from the orthographic view height and the screen ratio.
        mAreaWidth = mAreaHeight / ratio;

        float flagY = transform.Find("RectBottomFlag").transform.position.y;

        // Height available for the grid: half the view height plus the RectBottomFlag marker's
        // distance from y = 0.
        mAreaHeight = mAreaHeight * 0.5f + Mathf.Abs(flagY);  

        for (int i = 1; i <= mTotalPage; ++i)
        {
			LoadButton(i);
        }

        LoadScrollPoint();

        // Opens on the page holding the highest unlocked level; level 30 at 24 per page gives page
        // 2.
        mCurrentPage = (mMaxLevel - 1) / (mColumnNum * mRowNum) + 1;

        if (mCurrentPage > mTotalPage) {
            mCurrentPage = mTotalPage;
        }

        if (mCurrentPage <= 0)
        {
            mCurrentPage = 1;
        }

		
        // To animate into the start page, the layer is first placed on a neighbouring page without
        // animation and then tweened. It starts from the page before, or from page 2 when opening
        // on page 1.
        if (mCurrentPage > 1)
        {
            mCurrentPage--;
            SetPage();
            mCurrentPage++;
            ExcuteMovePage();
        }
		else if (mCurrentPage == 1) 
		{
			mCurrentPage++;
			SetPage();
            mCurrentPage--;
			ExcuteMovePage();      
		}
	}


    private void LoadScrollPoint()
    {
        mWhitePoint = transform.Find("WhitePoint").gameObject;
        GameObject pBlackPoint = transform.Find("BlackPoint").gameObject;
        mPointY = mWhitePoint.transform.position.y;

        // The scene's own BlackPoint becomes the first page's dot; each further page gets a clone
        // at 0.8 scale.
        mWhitePoint.transform.position = GetPointVec(0);
        pBlackPoint.transform.position = GetPointVec(0);

        mBlackPointVec.Add(pBlackPoint);

        for (int i = 1; i < mTotalPage; ++i )
        {
            GameObject pItem = Instantiate(pBlackPoint, GetPointVec(i), Quaternion.identity);
            pItem.transform.SetParent(transform, true);
            pItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            mBlackPointVec.Add(pItem);
        }
    }

    private void UpdateWhitePoint()
    {
        // The white dot moves to the current page, and that page's black dot is hidden so only the
        // white one shows there.
        mWhitePoint.transform.position = GetPointVec(mCurrentPage-1);

        for (int i = 0; i < mTotalPage; ++i)
        {
            mBlackPointVec[i].SetActive(true);
        }

        mBlackPointVec[mCurrentPage - 1].SetActive(false);
    }

    private Vector3 GetPointVec(int i)
    {
        Vector3 pVec = new Vector3(0, mPointY, 90);

        // Dot spacing is mAreaWidth / (2 × pages), centred on x = 0: width 6 with 3 pages gives
        // spacing 1 and dots at x = -1, 0 and 1.
        float pSpace = mAreaWidth / (mTotalPage * 2.0f);
        pVec.x = -(mTotalPage - 1) * 0.5f * pSpace + i * pSpace;

        return pVec;
    }

    private void LoadButton(int pageNum)
    {
        float pOffSet = 0.2f;
        float pBottomOffset = 0.2f;

        float pSpace = (mAreaWidth - pOffSet * 2) / mColumnNum;
        float pSp = (mAreaHeight - pBottomOffset * 2) / mRowNum;

        // The first column's centre is 0.2 in from the left edge plus half a cell, shifted one
        // screen width per page. The first row starts 0.2 plus half a row below the view's top.
        float x = -0.5f * mAreaWidth + pOffSet + pSpace * 0.5f + (pageNum - 1) * mAreaWidth;
        float y = Camera.main.GetComponent<Camera>().orthographicSize - (pBottomOffset + pSp * 0.5f);
        
        for (int j = 0; j < mColumnNum; j++)
        {
            for (int i = 0; i < mRowNum; i++)
            {
                // Levels are numbered across each row, then down. Page 2, row 1, column 2 of a 4×6
                // grid gives 1 × 4 + 2 + 1 + 24 = 31, and cells past kTotalLevelNum stay empty.
                int levelNum = i * mColumnNum + j + 1 + (pageNum - 1) * mColumnNum * mRowNum;

                if (levelNum <= GameDefine.kTotalLevelNum)
                {
                    Vector3 pVec = new Vector3(x + j * pSpace, y - i * pSp, 0);
                    InitButton(pVec, levelNum);
                }

            }
        }

    }

    private void PlayGame(GameObject pButton)
    {
        if (mIsPageMove)
        {
            return;
        }

        TCSound.PlaySound(SoundType.kButtonSound);
        GameDefine.kGameScene = GameScene.kInGame;

        // The button's name holds its level number, set in InitButton; level 7 loads scene
        // "Level007".
        GameDefine.kCurrentGameLevel = int.Parse(pButton.name);
        string pLevelName = string.Format("{0:D3}", GameDefine.kCurrentGameLevel);
        string sceneName = "Level" + pLevelName;
        Debug.Log(sceneName);

        SceneManager.LoadScene(sceneName);
    }

    private void InitButton(Vector3 pVec, int pLevelNum)
    {
        // Levels above the highest unlocked one get the lock object, which gets no click handler
        // here.
        if (pLevelNum > mMaxLevel)
        {
            GameObject pLockButton = Instantiate(mLock, pVec, Quaternion.identity);
            pLockButton.transform.SetParent(mMoveLayer.transform, true);
            pLockButton.transform.localScale = mButtonScale;
        }
        else
        {
            GameObject pButton = Instantiate(mSLButton, pVec, Quaternion.identity);
            pButton.transform.SetParent(mMoveLayer.transform, true);
            pButton.transform.localScale = mButtonScale;
            pButton.name = pLevelNum.ToString();

            pButton.transform.Find("Text").GetComponent<Text>().text = pLevelNum.ToString();

            pButton.GetComponent<Button>().onClick.AddListener(() => { PlayGame(pButton); });

            int pStarNum = GameDefine.GetStarNum(pLevelNum);
            // Shows as many of Star01–Star03 as the stars earned; with 2 stars, only Star03 is
            // hidden.
            for (int i = 1; i <= 3; ++i)
            {
                string pStarString = "Star0" + i.ToString();
                GameObject pGetStarObject = pButton.transform.Find(pStarString).gameObject;

                if (i > pStarNum)
                {
                    pGetStarObject.SetActive(false);
                }
            }
        }
    }

    private void OnClickPre()
    {
        TCSound.PlaySound(SoundType.kButtonSound);
        // The click sound plays even when a running page tween blocks the click.
        if (mIsPageMove)
        {
            return;
        }

        // On the first page the button leaves for the main menu instead of paging back.
        if (mCurrentPage == 1)
        {
            SceneManager.LoadScene("MainMenu");
        }
        else
        {
            mCurrentPage--;
        }

        ExcuteMovePage();
    }

    private void OnClickNext()
    {
        TCSound.PlaySound(SoundType.kButtonSound);
        if (mIsPageMove)
        {
            return;
        }

        if (mCurrentPage == mTotalPage)
        {
            SceneManager.LoadScene("MainMenu");
        }
        else
        {
            mCurrentPage++;
        }

        ExcuteMovePage();
    }

    private void SetPage()
    {
        // Jumps without animation to x = -(page − 1) × width; page 3 with width 6 puts the layer
        // at x = -12.
        Vector3 pVec = new Vector3(-(mCurrentPage - 1) * mAreaWidth, mMoveLayerOriginVec.y, mMoveLayerOriginVec.z);
        mMoveLayer.transform.position = pVec;
        UpdateWhitePoint();
    }

    private void ExcuteMovePage()
    {
        // Blocks page and level clicks until PageMoveOver runs at the end of the 0.5 s tween; the
        // dots switch when the tween starts.
        mIsPageMove = true;
        Vector3 pVec = new Vector3(-(mCurrentPage - 1) * mAreaWidth, mMoveLayerOriginVec.y, mMoveLayerOriginVec.z);

        float pMoveTime = 0.5f;

        mMoveLayer.transform.DOMove(pVec, pMoveTime).OnComplete(PageMoveOver);

        UpdateWhitePoint();
    }

    private void PageMoveOver()
    {
        mIsPageMove = false;
    }
}
