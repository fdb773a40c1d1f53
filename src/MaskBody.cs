/*
 * Animates a fill effect. A value bounces between about 0.1 and 0.95, and SetShow splits the
 * sprite's height between a mask shrinking from the top and a body growing from the bottom.
 */
using UnityEngine;
public class MaskBody : MonoBehaviour
{
    public GameObject mScaleBody;
    public GameObject mSpriteMask;
    private float mHeight;
    private float mShowVar;
    private bool mIsAdd = true;
    void Start()
    {
        mHeight = GetComponent<SpriteRenderer>().bounds.size.y;
        mScaleBody.GetComponent<SpriteRenderer>().enabled = false;
        // Random.Range with int arguments excludes 9, so the start value is 0.1 to 0.9 in steps of
        // 0.1.
        int iRandom = Random.Range(0, 9) + 1;
        mShowVar = iRandom * 0.1f;
    }
    void Update()
    {
        if (mIsAdd)
        {
            mShowVar += Time.deltaTime;
            if (mShowVar >= 0.95)
            {
                mIsAdd = false;
            }
        }
        else
        {
            mShowVar -= Time.deltaTime;
            if (mShowVar <= 0.1)
            {
                mIsAdd = true;
            }
        }
        SetShow(mShowVar);
    }
    void SetShow(float pVar)
    {
        if (pVar > 1.0f)
        {
            return;
        }
        // With mHeight 2 and pVar 0.3, the mask scales to 0.7 and sits at y 0.3, and the body
        // scales to 0.3 and sits at y -0.7. Their edges then meet at y -0.4.
        float pHeight = (1.0f - pVar) * mHeight;
        mSpriteMask.transform.localScale = new Vector3(1.0f, 1.0f - pVar, 1.0f);
        float pMaskY = 0.5f * mHeight - ((0.5f) * pHeight);
        mSpriteMask.transform.localPosition = new Vector3(0.0f, pMaskY, 0.0f);
        float pHeight2 = pVar * mHeight;
        mScaleBody.transform.localScale = new Vector3(1.0f, pVar, 1.0f);
        float pMaskY2 = -0.5f * mHeight + ((0.5f) * pHeight2);
        mScaleBody.transform.localPosition = new Vector3(0.0f, pMaskY2, 0.0f);
    }
}
