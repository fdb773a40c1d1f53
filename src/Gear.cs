using UnityEngine;

/// <summary>
/// Starts turning when first hit and stops once mMaxAngle is reached.
/// </summary>
public class Gear : MonoBehaviour
{

    [SerializeField]
    private float mMaxAngle = 90f;

    [SerializeField]
    private float mRotateSpeed = 50f;

    [HideInInspector]
    public bool mIsRotateOver;

    private bool mIsAbleRotate = false;

    private float mAngle = 0f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (mIsAbleRotate == false)
        {
            return;
        }
        mAngle += Time.deltaTime * mRotateSpeed;
        transform.eulerAngles = new Vector3(0, 0, mAngle);

        // The last frame may overshoot mMaxAngle by up to one frame of rotation.
        if (mAngle >= mMaxAngle)
        {
            mIsRotateOver = true;
            mIsAbleRotate = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision starts the turn; hits after it has finished do not restart it.
        if (mIsRotateOver == false)
        {
            mIsAbleRotate = true;
        }
    }
}
