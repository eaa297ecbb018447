// Stand-in for DOTween's tweens and the Transform.DOScale shortcut (DG.Tweening), run frame by frame after Update.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        static List<Tween> sActive;
        float mDuration;
        float mElapsed;

        protected void Start(float duration)
        {
            mDuration = duration;
            if (sActive == null)
            {
                sActive = new List<Tween>();
                Engine.AfterUpdate += Step;
            }
            sActive.Add(this);
        }

        static void Step()
        {
            foreach (Tween t in sActive.ToArray())
            {
                t.mElapsed += Time.deltaTime;
                float k = t.mDuration <= 0.0f ? 1.0f : Mathf.Clamp01(t.mElapsed / t.mDuration);
                bool alive = t.Apply(k);
                if (alive && k < 1.0f) continue;
                sActive.Remove(t);
            }
        }

        /// <summary>Sets the target at fraction k (0..1) of the way; false when the target is gone.</summary>
        protected abstract bool Apply(float k);
    }

    public abstract class Tweener : Tween { }

    sealed class ScaleTweener : Tweener
    {
        Transform mTarget;
        Vector3 mFrom;
        Vector3 mTo;

        public ScaleTweener(Transform target, Vector3 to, float duration)
        {
            mTarget = target;
            mFrom = target.localScale;
            mTo = to;
            Start(duration);
        }

        protected override bool Apply(float k)
        {
            if (mTarget == null) return false;
            mTarget.localScale = Vector3.Lerp(mFrom, mTo, k);
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Tweens the transform's localScale to (endValue, endValue, endValue) over duration seconds.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new ScaleTweener(target, new Vector3(endValue, endValue, endValue), duration);
        }
    }
}
