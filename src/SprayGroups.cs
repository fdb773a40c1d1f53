/*
 * Fires spray particles one at a time from a row of marker positions once the player's ball
 * touches a trigger. Awake caches the positions of children named Spray1 to SprayN and hides them.
 * Update polls for contact between the trigger collider and the ball; the first contact fires one
 * particle at once, and the rest follow one every mTimeVar seconds until every position is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class SprayGroups : MonoBehaviour {

    bool                mIsTrigged = false;
    [SerializeField]
    float               mTimeVar = 0.3f;
    float               mTimeIndex;
    int                 mParticleIndex;
    int                 mSprayNum = 1;
    GameObject          mTrigger;
    Collider2D          mCollider2D;
    List<Vector3>       mPosList = new List<Vector3>();

    private void Awake()
    {
        // Every child except the trigger counts as a spray point, so with five children the points
        // are Spray1 to Spray4.
        mSprayNum = this.transform.childCount - 1;

        for (int i = 0; i < mSprayNum; i++ )
        {
            string tStr = "Spray" + (i + 1).ToString();
            Vector3 tVec = this.transform.Find(tStr).transform.position;
            mPosList.Add(tVec);

            this.transform.Find(tStr).gameObject.SetActive(false);
        }

        mTrigger = this.transform.Find("SprayTrigger").gameObject;
        mCollider2D = mTrigger.GetComponent<Collider2D>();
    }

    void FireParticle()
    {
        if (mParticleIndex >= mSprayNum)
            return;

        Vector3 tVec = mPosList[mParticleIndex++];

        TCParticle.CreateParticle(ParticleType.kSprayParticle, tVec);
    }

    void Update()
    {
        // Once every position has fired, the component stops both the contact check and the timer.
        if (mParticleIndex >= mSprayNum)
            return;

        ListenCollision();
        TimeIndex();
    }

    void TimeIndex()
    {
        if (mIsTrigged)
        {
            mTimeIndex += Time.deltaTime;
            if (mTimeIndex >= mTimeVar)
            {
                mTimeIndex = 0;
                FireParticle();
            }
        }
    }

    void ListenCollision()
    {
        if (mIsTrigged)
            return;

        if (PlayerTouch.GetInstance().mBall && Physics2D.IsTouching(mCollider2D, PlayerTouch.GetInstance().mBall.GetComponent<Collider2D>()))
        {
            FireParticle();
            mIsTrigged = true;
        }
    }
}
