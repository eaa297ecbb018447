using System.Collections.Generic;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

public class MenuBakery : MenuBase
{
	public Camera mCamera;				// Reference to camera
	public List<Transform> mCamSpots;	// Camera positions/rotations
	public float mSmoothTime;			// How long for the moving smoothing
	public float mCamRotTime;			// Time to lerp for rotation
	public Button mBtnRight;			// Rightarrow button
	public Button mBtnLeft;				// Leftarrow button
    public Button mBtnBuy;
    public GameObject mWarning;
    public AudioClip mBakeryMusic;

    public GameObject m3dRoot;

	/// <summary>
	/// Starting at index 1 means mCamSpots needs at least two entries, or UpdateCamPos indexes out
	/// of range.
	/// </summary>
	private int mCamIndex = 1;			// Starting camera index
	private Vector3 curVel;				// Current velocity of the moving camera
	private bool mCamPos = true;		// Camera position flag
	private float mTime;				// Current elapsed time (for camera)

    /// <summary>
    /// Set when the buy dialog is pushed so that Deactivate leaves the 3D scene visible behind it.
    /// Activate clears it again.
    /// </summary>
    private bool mGoingToPurchaseMenu = false;
    private BuyableInfoList mBuyableInfoList;

    private void Start()
    {
        mBuyableInfoList = BuyableInfoList.CreateFromResource("Databases/BuyableData");
    }

    public override void Activate()
    {
        base.Activate();

        MusicManager.Instance.CrossFadeTo(mBakeryMusic);

        bool bEnableBuyButton = false;

        // The buy button appears only if at least one item is both unowned and unlocked by the
        // profile's max level. An empty list hides the button and shows the warning.
        for (int i = 0; i < mBuyableInfoList.GetNumItems(); i++)
        {
            BuyableInfo info = mBuyableInfoList.GetItem(i);
            if (mGame.GetProfile().HasItem(info.mUuid) == false &&
                mGame.GetProfile().mMaxLevel >= info.mMinLevel)
            {
                bEnableBuyButton = true;
            }
        }

        if (bEnableBuyButton == true)
        {
            mBtnBuy.gameObject.SetActive(true);

            mWarning.SetActive(false);
        }
        else
        {
            mBtnBuy.gameObject.SetActive(false);

            mWarning.SetActive(true);
        }

        m3dRoot.SetActive(true);

        mGoingToPurchaseMenu = false;
    }

    public override void Deactivate()
    {
        if (mGoingToPurchaseMenu == false)
        {
            m3dRoot.SetActive(false);
        }

        base.Deactivate();
    }

	// Select the left camera position
	public void OnCamLeft()
	{
		mTime = 0;
		mCamIndex--;
		// The index is clamped to 0..Count-1, so pressing at an end only restarts the rotation
		// timer.
		if (mCamIndex < 0) 
			mCamIndex = 0;

		UpdateCamButtonState();
	}

	// Select the right camera position
	public void OnCamRight()
	{
		mTime = 0;
		mCamIndex++;
		if (mCamIndex >= mCamSpots.Count)
			mCamIndex = mCamSpots.Count - 1;

		UpdateCamButtonState();
	}

	// Simple state machine to toggle the left/right arrow buttons
	// based upon which camera position we're at.
	private void UpdateCamButtonState()
	{
		if (mCamIndex == mCamSpots.Count - 1)
			mBtnRight.interactable = false;
		else
			mBtnRight.interactable = true;
		
		if (mCamIndex == 0)
			mBtnLeft.interactable = false;
		else
			mBtnLeft.interactable = true;
		
	}

	// This function does the smoothing/lerping for our camera position and rotation
	// controlled by mSmoothTime
	private void UpdateCamPos()
	{
		mTime += Time.deltaTime;
		// mTime restarts at 0 on each arrow press, so the slerp factor ramps again. With
		// mCamRotTime 0.5, after 0.25s the factor is 0.5. Slerp clamps factors above 1.
		if (mTime > mSmoothTime)
			mTime = mSmoothTime;

		mCamera.transform.position = Vector3.SmoothDamp( 
			mCamera.transform.position, mCamSpots[mCamIndex].position, 
			ref curVel, mSmoothTime);

		mCamera.transform.rotation = Quaternion.Slerp( 
			mCamera.transform.rotation, mCamSpots[mCamIndex].rotation, 
			mTime / mCamRotTime);
	}

	// For updating our camera state
	private void Update()
	{
		// The camera is only driven while it is active in the hierarchy.
		if (mCamera.gameObject.activeInHierarchy)
			UpdateCamPos();
	}

	// Map Menu action
	public void OnMap()
	{
        AudioManager.Instance.PlayButtonClick();

        MusicManager.Instance.CrossFadeTo(mGame.GetMenuMusic());

        MenuManager.FadeToMenu("MenuMap", null);
	}

    public void OnBuy()
    {
        AudioManager.Instance.PlayButtonClick();

        mGoingToPurchaseMenu = true;

        MenuManager.PushMenu("MenuBuyDialog");
    }

    public void OnMoveAnItem()
    {

    }
}
