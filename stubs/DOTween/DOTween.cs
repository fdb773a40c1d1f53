// Small working replacement of the DOTween tween library (DG.Tweening): only the members the
// game's scripts call. Not DOTween's code. Tweens run from one kept object's Update, like the
// library's own, and a tween whose object was destroyed is dropped.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps tweens in one static list, and a single runner object, made on the first Add and kept
    /// across scene loads, advances them from its Update. A Sequence takes each appended tween off
    /// that list and steps its items one at a time, calling each item's callback as it ends.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// Only two of DOTween's eases exist here; OutQuad is the default, as it is in DOTween.
    /// </summary>
    public enum Ease { OutQuad, Linear }

    public class Tween
    {
        internal TweenCallback mOnComplete;
        internal Ease mEase = Ease.OutQuad;
        internal float mDuration;
        internal float mElapsed;

        /// <summary>True once done; a tween whose target is gone ends without its callback.</summary>
        internal virtual bool Step(float pDeltaTime, out bool pKilled)
        {
            pKilled = false;
            mElapsed += pDeltaTime;
            return mElapsed >= mDuration;
        }

        internal bool Run(float pDeltaTime)
        {
            bool tKilled;
            bool tDone = Step(pDeltaTime, out tKilled);
            if (tDone && !tKilled && mOnComplete != null)
                mOnComplete();
            return tDone || tKilled;
        }
    }

    public class Tweener : Tween
    {
        Transform mTarget;
        bool mIsScale;
        bool mStarted;
        Vector3 mFrom;
        Vector3 mTo;

        internal Tweener(Transform pTarget, bool pIsScale, Vector3 pTo, float pDuration)
        {
            mTarget = pTarget;
            mIsScale = pIsScale;
            mTo = pTo;
            mDuration = pDuration;
        }

        internal override bool Step(float pDeltaTime, out bool pKilled)
        {
            pKilled = mTarget == null;
            if (pKilled)
                return false;
            if (!mStarted)
            {
                // Starts from where the object is when the tween begins.
                mStarted = true;
                mFrom = mIsScale ? mTarget.localScale : mTarget.position;
            }
            mElapsed += pDeltaTime;
            float t = mDuration <= 0f || mElapsed >= mDuration ? 1f : mElapsed / mDuration;
            if (mEase == Ease.OutQuad)
                t = 1f - (1f - t) * (1f - t);
            if (mIsScale)
                mTarget.localScale = Vector3.Lerp(mFrom, mTo, t);
            else
                mTarget.position = Vector3.Lerp(mFrom, mTo, t);
            return mElapsed >= mDuration;
        }
    }

    public class Sequence : Tween
    {
        List<Tween> mItems = new List<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.sTweens.Remove(t);
            mItems.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            Tween tWait = new Tween();
            tWait.mDuration = interval;
            mItems.Add(tWait);
            return this;
        }

        internal override bool Step(float pDeltaTime, out bool pKilled)
        {
            pKilled = false;
            while (mItems.Count > 0)
            {
                bool tKilled;
                bool tDone = mItems[0].Step(pDeltaTime, out tKilled);
                if (tKilled)
                {
                    pKilled = true;
                    return false;
                }
                if (!tDone)
                    return false;
                if (mItems[0].mOnComplete != null)
                    mItems[0].mOnComplete();
                mItems.RemoveAt(0);
                pDeltaTime = 0f;
            }
            return true;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> sTweens = new List<Tween>();
        static GameObject sRunner;

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T pTween) where T : Tween
        {
            if (!sRunner)
            {
                sRunner = new GameObject("[DOTween]");
                sRunner.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(sRunner);
            }
            sTweens.Add(pTween);
            return pTween;
        }

        internal class DOTweenComponent : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween tTween in sTweens.ToArray())
                {
                    if (sTweens.Contains(tTween) && tTween.Run(Time.deltaTime))
                        sTweens.Remove(tTween);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.mOnComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.mEase = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, false, endValue, duration));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, true, endValue, duration));
        }
    }
}
