/*
 * Thin wrapper that fires named Animator triggers for the cat's states. Awake fetches the Animator
 * on the same object and fires Idle straight away.
 */
using UnityEngine;

public class CatHelper : MonoBehaviour {

    public Animator mCatAnimator;

    void Awake() {
        mCatAnimator = GetComponent<Animator>();
        Idle();
    }

    public void Idle() {
        mCatAnimator.SetTrigger("Idle");
    }

    public void Idle2() {
        mCatAnimator.SetTrigger("Idle2");
    }

    public void Lose() {
        mCatAnimator.SetTrigger("Lose");
    }

    public void Sleeping() {
        mCatAnimator.SetTrigger("Sleeping");
    }

    public void Wakeup() {
        mCatAnimator.SetTrigger("Wakeup");
    }

    public void Yarn() {
        mCatAnimator.SetTrigger("Yarn");
    }
}
