/*
 * Scrolls the map vertically by mouse drag with inertia after release, keeping its y between
 * mTop.y and mBot.y, and can animate to a given LevelDot. Dragging is off after each enable until
 * OnMapReady is called or a ScrollTo animation finishes. HandleScroll runs every LateUpdate, while
 * ScrollTo starts a coroutine that eases the position toward the dot.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapScroller : MonoBehaviour {

    public Vector3 mTop = new Vector3(0, -2080, 0);
    public Vector3 mBot = new Vector3(0, 2153, 0);
    private bool mCanScroll = false;
    private bool mPressing = false;
    private float mLastY = 0f;
    private float mAcc = 0f;
    private float mDrag = 10f;

    private float mSmoothTime = 1f;
    private Vector3 mCurVel = Vector3.zero;
    private Vector3 mTargetPos;
    private Vector3 mTargetPosBot = new Vector3(0, 2080, 0);

    void OnEnable() {
        mCanScroll = false;
    }

    public void OnMapReady() {
        mCanScroll = true;
    }

    void LateUpdate() {
        HandleScroll();
    }

    void HandleScroll() {
        if(!mCanScroll)
            return;

        // While held, the map moves by each frame's mouse y delta, and that delta is kept in mAcc
        // as the release velocity.
        if(Input.GetMouseButton(0)) {
            if(!mPressing) {
                mPressing = true;
                mLastY = Input.mousePosition.y;
            }

            transform.position += new Vector3(0, Input.mousePosition.y - mLastY, 0);
            mAcc = Input.mousePosition.y - mLastY;
            mLastY = Input.mousePosition.y;

        }else {
            mPressing = false;

            // After release mAcc decays toward zero by mDrag per second and is capped at 15 units
            // a frame; e.g. a 20-unit flick moves 15 on the first frame, then shrinks about 10
            // units per second until within 0.1 of zero.
            if(mAcc > 0.1f || mAcc < -0.1f) {
                if(mAcc > 0) {
                    mAcc -= Time.deltaTime * mDrag;
                }else {
                    mAcc += Time.deltaTime * mDrag;
                }
                mAcc = Mathf.Clamp(mAcc, -15f, 15f);
                transform.position += new Vector3(0, mAcc, 0);
            }
        }

        // Out-of-range positions snap to the whole bound vector, which also sets x and z to those
        // of mTop or mBot.
        if(transform.position.y < mTop.y) {
            transform.position = mTop;
        }
        if(transform.position.y > mBot.y) {
            transform.position = mBot;
        }
    }

    public void ScrollTo(LevelDot dot) {

        // Target y is the negated anchored y of the dot, clamped to the same bounds as dragging.
        mTargetPos = new Vector3(0, -dot.GetComponent<RectTransform>().anchoredPosition.y);
        if(mTargetPos.y < mTop.y) {
            mTargetPos = mTop;
        }
        if(mTargetPos.y > mBot.y) {
            mTargetPos = mBot;
        }

        StartCoroutine(ScrollMap());
    }

    IEnumerator ScrollMap() {
        // Waits one second, then eases with SmoothDamp for mSmoothTime × 5 seconds (5 s at the
        // default) before enabling drag.
        yield return new WaitForSeconds(1f);
        float time = mSmoothTime * 5f;
        while(time > 0f) {
            time -= Time.deltaTime;
            transform.position = Vector3.SmoothDamp(transform.position, mTargetPos, ref mCurVel, mSmoothTime);
            yield return null;
        }
        mCanScroll = true;
        yield return null;
    }
}
