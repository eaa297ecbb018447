/*
 * Runs a prize wheel with 16 slots. Activate shuffles mSpinValues onto the mValues labels. OnSpin
 * spends one of the profile's spins and starts Spin, which turns mSpinner through four full turns
 * plus 22.5 degrees for each slot of a random target. It then enlarges the winning label and adds
 * its number to mTotGold. That gold reaches the profile only in OnClose, and mSpinning blocks
 * overlapping spins and closes. When no spins are left after a spin, the window closes by itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuSpinningWheel : MenuBase
{
	public List<DOTweenAnimation> mTweenAnims;
	/// <summary>
	/// These values are reordered on every Activate, and the list needs at least as many entries as
	/// mValues.
	/// </summary>
	public List<int> mSpinValues = new List<int>();
	public List<TMPro.TextMeshProUGUI> mValues = new List<TMPro.TextMeshProUGUI>();
	public ParticleSystem mParticles;
	public Transform mSpinner;
	public AnimationCurve mSpinCurve;
    public float mSpinSpeed;
    public float mSpinTime;
	/// <summary>
	/// Holds the slot offset of the latest spin, kept from one spin to the next; its inspector
	/// value counts as the wheel's offset before the first spin.
	/// </summary>
	public int mSpinTarget;
    public Button mBtnSpin;
    public TickerText mGoldValue;
    public TMPro.TextMeshProUGUI mSpinsValue;

	private Quaternion mRotSpinner;
	private float mCurRotZ;
	private bool mSpinning = false;
	/// <summary>
	/// The running sum of earlier targets, so the wheel's total offset is known while each spin
	/// only adds to the current rotation.
	/// </summary>
	private int mLastAccumIndex = 0;
	/// <summary>
	/// Gold won during this opening of the window, not yet added to the profile.
	/// </summary>
	private int mTotGold = 0;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start () 
	{
        mGoldValue.SetValue(0);
	}

    public override void Activate()
    {
        base.Activate();

        mTotGold = 0;

        mSpinsValue.text = Game.Instance.CurProfile.GetSpins().ToString();

        // Randomize spin value display text
        mSpinValues = mSpinValues.OrderBy((item) => { return UnityEngine.Random.Range(0, 50); }).ToList();

        for (int i = 0; i < mValues.Count; i++)
        {
            mValues[i].text = mSpinValues[i].ToString();
        }

        // Whatever the shuffle produced, the label at index 9 always shows 100.
        mValues[9].text = "100";

        mGoldValue.SetValue(0);

        AudioManager.Instance.PlaySpinWheelOpen();

    }

    public void OnClose()
    {
        // A close during a spin is ignored, so that spin's prize is not lost, and so is a second
        // close (a click, or the close after the last spin) once the window is closing.
        if (mSpinning || !IsActive())
        {
            return;
        }

        AudioManager.Instance.PlayButtonClick();

        mGame.CurProfile.IncGold(mTotGold);
        mTotGold = 0;
        MessageDispatcher.SendMessage("PROFILE_UPDATED", 0f);

        StartCoroutine(CoCloseWindow());
    }

    IEnumerator CoCloseWindow()
    {
        Deactivate();

        // Close dialog window
        foreach (var tween in mTweenAnims)
        {
            tween.DOPlayBackwards();
        }

        // This waits 1.25 seconds for the reversed tweens before the menu is popped.
        yield return new WaitForSeconds(1.25f);

        MenuManager.PopMenu();
    }

	public void OnSpin()
	{
        AudioManager.Instance.PlaySpinWheel();

        int numSpins = Game.Instance.CurProfile.GetSpins();
		if (numSpins <= 0)
		{
			return;
		}

		if (mSpinning == true)
		{
			return;
		}

        // The spin is spent before the animation starts, so leaving partway through does not
        // refund it.
        Game.Instance.CurProfile.DecSpins(1);
        mSpinsValue.text = Game.Instance.CurProfile.GetSpins().ToString();

        mBtnSpin.interactable = false;
		// This undoes the enlargement left on the label that won the previous spin.
		foreach (TMPro.TextMeshProUGUI text in mValues)
		{
			text.rectTransform.localScale = Vector3.one;
		}

        StartCoroutine(Spin());
    }

    private IEnumerator Spin()
    {
		float spinTime = mSpinTime;
		mSpinning = true;
        // The upper bound is exclusive, so the index falls in 0..15, one of 16 slots of 22.5
        // degrees each.
        int index = UnityEngine.Random.Range(0, 16);

		// Calculate rotation target
		mLastAccumIndex += mSpinTarget;
        // The previous target was just added to mLastAccumIndex, because the wheel already sits
        // that far round before this spin.
        mSpinTarget = index;
		
		Quaternion startRot = mSpinner.rotation;
	    while (spinTime > 0)
	    {
			// The counter drops by mSpinSpeed per second, so the spin lasts mSpinTime / mSpinSpeed
			// seconds, for example 3 / 1.5 = 2 seconds.
			spinTime -= Time.deltaTime * mSpinSpeed;
			if (spinTime < 0)
				spinTime = 0;

			// Calculate rotation value
		    float numCycles = 4f;
			// Progress runs from 0 to 1 and is eased by mSpinCurve; the curve must end at 1 for
			// the wheel to stop exactly on the slot.
			float linearTarget = mSpinCurve.Evaluate(1f - spinTime / mSpinTime);
			// For a target of 5 this gives 4 * 360 + 5 * 22.5 = 1552.5 degrees, applied as a
			// negative Z turn from startRot.
			float rotTarget = numCycles * 360 + mSpinTarget * 22.5f;
			mRotSpinner = Quaternion.Euler(0, 0, linearTarget * -rotTarget);

	        // Apply rotation
	        mSpinner.rotation = startRot * mRotSpinner;
	
	        yield return null;
	    }

		// Calculate spin target result
		int curIndex = (mSpinTarget + mLastAccumIndex + 15) % 16;
	    Debug.Log(15 - curIndex);
	    spinTime = 0.25f;
        while (spinTime > 0)
        {
            spinTime -= Time.deltaTime;

            // Scale up the wheel text
            float t = 1 - (spinTime / 0.25f);
            float maxScale = 0.5f;
		    float scale = t * maxScale;
		    Transform tr = mValues[15 - curIndex].rectTransform;
		    tr.localScale = new Vector3(1 + scale, 1 + scale, 1);

            yield return null;
        }

		// Award points
		mTotGold += int.Parse(mValues[15 - curIndex].text);
		mGoldValue.RollTo(mTotGold);

        AudioManager.Instance.PlaySpinWheelWin();
        mParticles.Play(true);

        yield return null;

		// Enable spin button
        mBtnSpin.interactable = true;
		// The flag is cleared before the automatic close, because OnClose returns at once while a
		// spin is running.
		mSpinning = false;

		// Check for last free spin
        if (Game.Instance.CurProfile.GetSpins() <= 0)
        {
            // After a pause, the tweens are reversed here, and then OnClose credits the gold and
            // runs CoCloseWindow.
            yield return new WaitForSeconds(1.25f);

            // Close dialog window
            foreach (var tween in mTweenAnims)
            {
                tween.DOPlayBackwards();
            }

            yield return new WaitForSeconds(1.25f);

            OnClose();
        }

    }

}
