/*
 * Shuttles the object between its start position and its child "Point" using DOTween. Each leg
 * waits, then moves linearly over mDuration, and its OnComplete starts the opposite leg, so the
 * trip repeats.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class MoveGround : MonoBehaviour
{
    private Vector3 mBeginVec;
    private Vector3 mEndVec;
    [SerializeField]
    private float mStayBeginPointTime;
    [SerializeField]
    private float mStayEndPointTime;
    [SerializeField]
    private float mDuration = 1;
    void Start()
    {
        mBeginVec = transform.position;
        // Point's world position is read once, before it is hidden, so the target stays fixed even
        // though Point moves with this object, its parent.
        mEndVec = transform.Find("Point").gameObject.transform.position;
        transform.Find("Point").gameObject.SetActive(false);
        MoveToEndPoint();
    }
    void MoveToEndPoint()
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(mStayBeginPointTime).Append(transform.DOMove(mEndVec, mDuration).SetEase(Ease.Linear)).OnComplete(BackToBeginPoint);
    }
    void BackToBeginPoint()
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(mStayEndPointTime).Append(transform.DOMove(mBeginVec, mDuration).SetEase(Ease.Linear)).OnComplete(MoveToEndPoint);
    }
}
