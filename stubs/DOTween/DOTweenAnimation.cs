// Stand-in for DOTween's DOTweenAnimation component (DG.Tweening): a timeline played forwards or backwards over its duration.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1.0f;
        public bool autoPlay = true;
        public UnityEvent onPlay = new UnityEvent();
        public UnityEvent onComplete = new UnityEvent();
        float mElapsed;
        bool mPlaying;
        bool mBackwards;

        void OnEnable()
        {
            if (autoPlay) DORestart();
        }

        void OnDisable()
        {
            mPlaying = false;
        }

        public void DOPlay() { Play(false); }

        public void DOPlayBackwards() { Play(true); }

        public void DORewind()
        {
            mElapsed = 0.0f;
            mPlaying = false;
            mBackwards = false;
        }

        public void DORestart()
        {
            mElapsed = 0.0f;
            mPlaying = false;
            Play(false);
        }

        void Play(bool backwards)
        {
            mBackwards = backwards;
            if (mPlaying || (backwards ? mElapsed <= 0.0f : duration > 0.0f && mElapsed >= duration)) return;
            mPlaying = true;
            onPlay.Invoke();
        }

        /// <summary>
        /// Only the elapsed time moves here, and no object changes; DOTween's own DOTweenAnimation
        /// tweens a property of its target over the duration.
        /// </summary>
        void Update()
        {
            if (!mPlaying) return;
            if (mBackwards)
            {
                mElapsed = Mathf.Max(0.0f, mElapsed - Time.deltaTime);
                if (mElapsed <= 0.0f) mPlaying = false;
                return;
            }
            mElapsed = Mathf.Min(duration, mElapsed + Time.deltaTime);
            if (mElapsed < duration) return;
            mPlaying = false;
            onComplete.Invoke();
        }
    }
}
