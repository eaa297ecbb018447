using UnityEngine;

/// <summary>
/// Pixie dust that flies from where it was spawned to its target (the HUD's pixie meter) and is
/// destroyed when it arrives.
/// </summary>
public class PixieDustSeeker : MonoBehaviour
{
    public float mSpeed = 1500.0f;

    Vector3 mTarget;
    bool mSeeking;

    public void SetTarget(Vector3 target)
    {
        mTarget = target;
        mSeeking = true;
    }

    void Update()
    {
        if (!mSeeking) return;

        transform.position = Vector3.MoveTowards(transform.position, mTarget, mSpeed * Time.deltaTime);
        if (transform.position == mTarget)
        {
            mSeeking = false;
            Destroy(gameObject);
        }
    }
}
