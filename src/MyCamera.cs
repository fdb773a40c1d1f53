/*
 * On tall screens, fits the orthographic camera to the sprite tagged MyEdgeSprite. It then
 * stretches the object tagged MyGameEdge to the camera's view and publishes the view size in the
 * static mCameraHeight and mCameraWidth. Screens whose height-to-width ratio is 1.45 or less are
 * left untouched, and the statics keep their default of 1.
 */
using UnityEngine;
public class MyCamera : MonoBehaviour
{
    [HideInInspector]
    static public float mCameraHeight = 1f;
    [HideInInspector]
    static public float mCameraWidth = 1f;
    private GameObject mEdgeSprite;
    private float mAspectRatio;
    private float mEdgeWidth;
    private float mEdgeHeight;
    void Awake()
    {

        mEdgeSprite = GameObject.FindGameObjectWithTag("MyEdgeSprite").gameObject;
        mAspectRatio = Screen.height * 1.0f / Screen.width;
        if(mAspectRatio > 1.45)
        {
            mEdgeWidth = mEdgeSprite.GetComponent<SpriteRenderer>().bounds.size.x;
            mEdgeHeight = mEdgeSprite.GetComponent<SpriteRenderer>().bounds.size.y;
            SetCamera();
            SetGameEdge();
        }

    }
    private void SetCamera()
    {
        // Above 1.8 the width is fitted. For aspect 2.0 and an edge 10 wide, the size is 10, so
        // the view is 20 tall and 10 wide. Otherwise the edge height fills the view.
        if(mAspectRatio > 1.8f)
        {
            float pOrthoSize = mEdgeWidth * 0.5f * mAspectRatio;
            GetComponent<Camera>().orthographicSize = pOrthoSize;
        }
        else
        {
            GetComponent<Camera>().orthographicSize = mEdgeHeight * 0.5f;
        }
        // The camera is then raised so its bottom edge lines up with the bottom of the edge
        // sprite.
        float pDown = mEdgeSprite.transform.position.y - (mEdgeSprite.GetComponent<SpriteRenderer>().bounds.size.y) * 0.5f;
        Vector3 pCameraPosition = transform.position;
        pCameraPosition.y = pDown + GetComponent<Camera>().orthographicSize;
        transform.position = pCameraPosition;
        mCameraHeight = GetComponent<Camera>().orthographicSize * 2.0f;
        mCameraWidth = mCameraHeight / mAspectRatio;
    }
    private void SetGameEdge()
    {
        GameObject pGameEdge = GameObject.FindGameObjectWithTag("MyGameEdge");
        float pDown = -mEdgeHeight * 0.5f;
        float pScaleVarX = mCameraWidth / mEdgeWidth;
        float pScaleVarY = mCameraHeight / mEdgeHeight;
        pGameEdge.transform.localScale = new Vector3(pScaleVarX, pScaleVarY, 1.0f);
        // Keeps the scaled edge's bottom at minus half of mEdgeHeight while it grows upward by
        // pScaleVarY.
        float pNewY = pDown + pScaleVarY * mEdgeHeight * 0.5f;
        pGameEdge.transform.position = new Vector3(0.0f, pNewY, 0.0f);
    }
}
