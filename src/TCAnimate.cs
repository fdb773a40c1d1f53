/*
 * Plays a frame-by-frame sprite animation loaded from Resources. CreateAnimate makes a GameObject
 * at a position and calls RunAnimate, which loads the frames and shows the first. Update then
 * advances one frame every pTimeVar seconds while the game is not paused. Playback stops after the
 * given number of full cycles, and a count of zero or less loops forever.
 */
using UnityEngine;
using System.Collections.Generic;

public class TCAnimate : MonoBehaviour {

    bool        mIsAblePlay = false;
    float       mTimeVar = 0.0f;
    float       mTimeIndex = 0.0f;
    int         mCurrentFrame = 0;
    int         mRepeatNum = 1;

    SpriteRenderer              mSpriteRender;
    List<Sprite>                mSpriteList = new List<Sprite>();

    public static GameObject CreateAnimate(GameObject pObject, Vector3 pVec, string pName, int pFrameNum, float pTimeVar, int pReapeatNum)
    {
        GameObject tAni = new GameObject();
        tAni.transform.position = pVec;
        tAni.AddComponent<TCAnimate>();
        tAni.GetComponent<TCAnimate>().RunAnimate(pObject, pName, pFrameNum, pTimeVar, pReapeatNum);

        return tAni;
    }

    void RunAnimate(GameObject pObject, string pName, int pFrameNum, float pTimeVar, int pReapeatNum)
    {
        // With no target object given, this object becomes the target and gets its own renderer on
        // the BallLayer sorting layer. A passed object must already have a SpriteRenderer.
        if (pObject == null)
        {
            pObject = this.gameObject;
            pObject.AddComponent<SpriteRenderer>();
            pObject.GetComponent<SpriteRenderer>().sortingLayerName = "BallLayer";
        }

        mSpriteList.Clear();
        for (int i = 0; i < pFrameNum; i++)
        {
            // Frames are numbered from 01, so the name Boom with 3 frames loads Animate/Boom01 to
            // Animate/Boom03.
            string tStr = string.Format("{0:D2}", (i + 1));
            string tPath = "Animate/" + pName + tStr;
            Sprite tSprite = Resources.Load(tPath, typeof(Sprite)) as Sprite;

            mSpriteList.Add(tSprite);
        }

        mIsAblePlay = true;
        mTimeVar = pTimeVar;

        mTimeIndex = 0;
        mCurrentFrame = 0;
        mRepeatNum = pReapeatNum;

        mSpriteRender = pObject.GetComponent<SpriteRenderer>();
        mSpriteRender.sprite = mSpriteList[mCurrentFrame];
    }

    void Update()
    {
        if (GameDefine.kIsGamePause)
            return;

        if (!mIsAblePlay)
            return;

        if (mSpriteRender && mSpriteList.Count > 0)
        {
            mTimeIndex += Time.deltaTime;

            if (mTimeIndex >= mTimeVar)
            {
                mCurrentFrame++;
                if (mCurrentFrame >= mSpriteList.Count)
                {
                    mCurrentFrame = 0;

                    if (mRepeatNum > 0)
                    {
                        mRepeatNum--;

                        // Playback holds on the last frame, because the sprite is not reset to
                        // frame 0 before returning. With a repeat count of 2, the frames play
                        // twice and then stop.
                        if (mRepeatNum == 0)
                        {
                            mIsAblePlay = false;
                            return;
                        }
                    }
                }

                mSpriteRender.sprite = mSpriteList[mCurrentFrame];

                mTimeIndex = 0;
            }
        }
    }
}
