/*
 * Pulses an object's scale along Y or X, between a minimum and the scale it starts with, around a
 * chosen pivot inside a child sprite. Awake finds the child named RotateScaleObject, reads its
 * sprite size and the starting scale, then shifts the child and the parent so that scaling happens
 * around the anchor. After SetAwake(true), Update grows and shrinks the scale and counts each turn
 * until the run count is used up.
 */
using UnityEngine;

public class AnchorObject : MonoBehaviour {
    //对象的预设中心点X和Y
    [SerializeField]
    private float mAnchorX = 0.5f; //区域为0~1
    [SerializeField]
    private float mAnchorY = 0.5f;//区域为0~1

    //对象的放大倍数和最小倍数
    [SerializeField] 
    private float mCurrentScale = 1.0f;
    [SerializeField]
    private float mMinScale = 1f;
    //默认反复次数为1，-1为无限次
    [HideInInspector]
    public bool mIsExcuteOver;
    [SerializeField]
    private bool mIsAwake;
    [SerializeField]
    private bool mIsRemoveObject;

    [SerializeField] private bool mIsScaleAdd = true;
    [SerializeField] private bool mIsY_Scale = true;
    [SerializeField] private float mTimeOnce = 1f;
    [SerializeField] private int mExcuteNum = 1;

    //对象的高宽
    private float mHeight = 0f;
    private float mWidth = 0f;
    private float mScaleX = 1.0f;
    private float mScaleY = 1.0f;
    private float mMaxScale = 1.0f;
    private float mScaleSpeed = 1.0f;
    private int mCurrentExcuteNum = 0;

	private Vector3 mOriginPos;
    //子对象
	private GameObject mRotateScaleObject;

    void Awake()
    {
		mRotateScaleObject = transform.Find("RotateScaleObject").gameObject;
        mWidth = mRotateScaleObject.GetComponent<SpriteRenderer>().bounds.size.x;
        mHeight = mRotateScaleObject.GetComponent<SpriteRenderer>().bounds.size.y;
        mScaleX = transform.localScale.x;
        mScaleY = transform.localScale.y;
        if (mIsY_Scale)
            mMaxScale = mScaleY;
        else
            mMaxScale = mScaleX;
        // This is a speed in scale units per second, so each grow or shrink leg takes about
        // mTimeOnce seconds; for example, max 2, min 1 and time 0.5 give 2 per second.
        mScaleSpeed = (mMaxScale - mMinScale) / mTimeOnce;
		mOriginPos = transform.localPosition;
        SetNewAnchor();
    }

    // Use this for initialization
    void Start () {

        // This applies mCurrentScale before any Update, so the object takes that scale even while
        // it is not awake.
        SetNewScale();
	}

    /// <summary>
    /// 设定新中心点
    /// </summary>
    void SetNewAnchor()
    {
        // The child offset is in the parent's local space, so it is divided by the parent's scale;
        // anchor 0.25 with width 4 and scale 2 gives 0.25*4/2 = 0.5.
        float needMoveRotate_XVal = (0.5f - mAnchorX) * mWidth / mScaleX;
        float needMoveRotate_YVal = (0.5f - mAnchorY) * mHeight / mScaleY;
        mRotateScaleObject.transform.localPosition = new Vector3(needMoveRotate_XVal, needMoveRotate_YVal, 0);//调整子对象位置
        float needMoveX = (0.5f - mAnchorX) * mWidth;
        float needMoveY = (0.5f - mAnchorY) * mHeight;
        // The parent moves the opposite way by the full unscaled amount, so the sprite stays where
        // it was placed; Z is reset to 0.
        transform.localPosition = new Vector3(mOriginPos.x - needMoveX,mOriginPos.y - needMoveY , 0); //调整父对象位置，确保子对象位置不变
    }
	
	// Update is called once per frame
	void Update () {
        if (!mIsAwake)
        {
            return;
        }
        // A value of -1 repeats forever. Otherwise each turn counts once, so a count of 1 stops
        // after the first grow leg.
        if (mExcuteNum != -1 && mCurrentExcuteNum >= mExcuteNum)
        {
            //结束
            mIsExcuteOver = true;
            if (mIsRemoveObject)
            {
                Destroy(mRotateScaleObject);
            }
            mRotateScaleObject = null;
            return;
        }
        if (mIsScaleAdd)
        {
            mCurrentScale += mScaleSpeed * Time.deltaTime;
            // The value is not clamped, so it can pass the limit by one frame's step before
            // reversing.
            if (mCurrentScale >= mMaxScale)
            {
                mIsScaleAdd = false;
                mCurrentExcuteNum++;
            }
        }
        else
        {
            mCurrentScale -= mScaleSpeed * Time.deltaTime;
            if (mCurrentScale <= mMinScale)
            {
                mIsScaleAdd = true;
                mCurrentExcuteNum++;
            }
        }
        SetNewScale();
	}

    /// <summary>
    /// 设置新缩放
    /// </summary>
    void SetNewScale()
    {
        if (mIsY_Scale)
        {
            // The other axis keeps the scale read in Awake, and Z is forced to 1.
            transform.localScale = new Vector3(mScaleX, mCurrentScale, 1);
        }
        else
        {
            transform.localScale = new Vector3(mCurrentScale, mScaleY, 1);
        }
        
    }
    /// <summary>
    /// 是否运行动作
    /// </summary>
    public void SetAwake(bool pVar)
    {
        mIsAwake = pVar;
    }
}
