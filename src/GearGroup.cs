/*
 * Wakes a row of AnchorObject children one after another once the Gear1 child has finished
 * turning. Update starts the chain when Gear reports mIsRotateOver, and ExcuteObjectScale wakes
 * the next anchor, waits mExcuteTimeVar seconds and calls itself until the last one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class GearGroup : MonoBehaviour {

    [SerializeField]
    private float mExcuteTimeVar = 1f;

    private List<GameObject> mScaleObjectList;

    private GameObject mGear;

    private int mCurrentPlayNum = -1;

    private int mScaleObjectNum = 1;
    // Use this for initialization
    void Awake () {
        // Every child except Gear1 is taken as an anchor, named AnchorObject1 upward.
        mScaleObjectNum = transform.childCount - 1;
        mScaleObjectList = new List<GameObject>();
        mGear = transform.Find("Gear1").gameObject;
        for (int i = 0; i < mScaleObjectNum; i++)
        {
            string pTemp = "AnchorObject" + (i+1);
            GameObject pObj = transform.Find(pTemp).gameObject;
            mScaleObjectList.Add(pObj);
        }
    }
    private IEnumerator ExcuteObjectScale()
    {
        // Incrementing first moves mCurrentPlayNum off -1, so Update never starts a second chain;
        // with three anchors and 1 second, they wake at 0, 1 and 2 seconds.
        mCurrentPlayNum += 1;
        mScaleObjectList[mCurrentPlayNum].GetComponent<AnchorObject>().SetAwake(true);

        yield return new WaitForSeconds(mExcuteTimeVar);

        if (mCurrentPlayNum < mScaleObjectList.Count - 1)
        {
            StartCoroutine(ExcuteObjectScale());
        }

    }
    private void Update()
    {
        if (mCurrentPlayNum == -1 && mGear.GetComponent<Gear>().mIsRotateOver)
        {
            StartCoroutine(ExcuteObjectScale());
        }
    }
}
