/*
 * Runs a level's shooting input. Awake sets up shared services and counts the stars to collect,
 * and Update turns each new touch or left click into a Touch call. Touch spends one ball to fire a
 * fresh Ball prefab from BallPoint toward the touched world point. Shots are limited to one per
 * second, and GameUI's ball count is refreshed after each shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class PlayerTouch : MonoBehaviour
{
	[SerializeField] private GameObject mBallPrefabs;
    [HideInInspector]
    public GameObject mBall;
    static private PlayerTouch pIntance;
    public int mBallNum = 10;
    private bool mIsAbleTouch;
    [HideInInspector]
    public Vector3 mBallPos;
    [HideInInspector]
    static public Vector3 mTouchBoundsVec;
    [HideInInspector]
    public float mGameTime;
    [HideInInspector]
    public int mFireBallNum;
    [HideInInspector]
    public int mTargetStarNum;
    [HideInInspector]
    public int mEatStarNum;
    public static PlayerTouch GetInstance()
    {
        return pIntance;
    }
    void Awake()
    {
        GameDefine.kGameScene = GameScene.kInGame;
        GameNet.CreateGameNet();
        UnityCall.CreateUnityCall();
        GameUI.CreateGameUI();
        if (GameDefine.kCurrentGameLevel == 1)
        {
            TCDlg.CreateDlg(DlgType.kDlgNewerTip, string.Empty);
        }
        pIntance = this;
        mBallPos = transform.Find("BallPoint").transform.position;
        mIsAbleTouch = true;
        // The star target is fixed at the number of MyStar-tagged objects present when the level
        // wakes.
        mTargetStarNum = GameObject.FindGameObjectsWithTag("MyStar").Length;
        Application.targetFrameRate = 60;
        GameDefine.kIsGamePause = false;
        GameDefine.kIsGameOver = false;
        mBall = null;
        GameDefine.LoadInstlAd();
        if (GameDefine.kUserCountry == "UK")
        {
            SendMsg.SendCountry();
        }
    }
    void Test()
    {
        TCAnimate.CreateAnimate(null, new Vector3(0, 1.0f, 0), "Test", 4, 0.5f, 0);
    }
    void Start()
    {
        SetBallNum();
        GameUI.GetIntance().UpdateBallNumTextPos(new Vector3(mBallPos.x + 0.30f, mBallPos.y, 0));
    }
    void Update()
    {
        // While the game is over or paused, no input is read and mGameTime stops advancing.
        if (GameDefine.kIsGameOver || GameDefine.kIsGamePause)
        {
            return;
        }
        Touch[] pTouchBuffers = Input.touches;
        int iTouchNums = pTouchBuffers.Length;
        for (int i = 0; i < iTouchNums; i++)
        {
            if (pTouchBuffers[i].phase == TouchPhase.Began)
            {
                Touch(pTouchBuffers[i].position);
            }
        }
        // Mouse clicks are handled too. If a touch and a click arrive in the same frame, the
        // one-second cooldown set by the first blocks the second.
        if (Input.GetMouseButtonDown(0))
        {
            Touch(Input.mousePosition);
        }
        mGameTime += Time.deltaTime;
    }
    IEnumerator WaitAndSetTouchAble()
    {
        yield return new WaitForSeconds(1.0f);
        mIsAbleTouch = true;
    }
    private void Touch(Vector2 pVec)
    {
        // Guards run in order: dialog, excluded screen area, cooldown, then remaining balls. A
        // touch rejected by any of them does not start the cooldown.
        if (GameDefine.kIsShowDlg)
        {
            return;
        }
        if (!IsPointAble(pVec))
        {
            return;
        }
        if (!mIsAbleTouch)
        {
            return;
        }
        if (mBallNum <= 0)
        {
            return;
        }
        // The cooldown starts before the prefab check, so even a shot that is not fired blocks
        // touches for one second.
        mIsAbleTouch = false;
        StartCoroutine(WaitAndSetTouchAble());
        // Any existing ball gets DestroyBall before the new one is created, and mBall is then
        // overwritten.
        if (mBall)
        {
            mBall.GetComponent<Ball>().DestroyBall();
        }
        Vector3 pBoundsVec = new Vector3(pVec.x, pVec.y, 0.0f);
        // Converts screen pixels to world space; only x and y are kept for the aim point.
        Vector3 wp = Camera.main.ScreenToWorldPoint(pBoundsVec);
        pVec.x = wp.x;
        pVec.y = wp.y;
        if (mBallPrefabs)
        {
            mBall = Instantiate(mBallPrefabs, mBallPos, Quaternion.identity);
            mBall.GetComponent<Ball>().BallFire(new Vector3(pVec.x, pVec.y, 0.0f));
            mBallNum--;
            SetBallNum();
            mFireBallNum++;
        }
    }
    private bool IsPointAble(Vector2 pVec)
    {
        // Rejects only screen points where both x and y exceed mTouchBoundsVec, that is, its
        // upper-right region. With bounds (900, 1700), the point (950, 1800) is rejected and (950,
        // 100) is accepted.
        if (pVec.x > mTouchBoundsVec.x && pVec.y > mTouchBoundsVec.y)
        {
            return false;
        }
        return true;
    }
    void SetBallNum()
    {
        GameUI.GetIntance().SetBallNum(mBallNum);
    }
}
/// <summary>
/// Plain holder of a player's name, country and reached level.
/// </summary>
class PlayerRankInfo { public string mName; public string mCountry; public int mGameLevel; }
