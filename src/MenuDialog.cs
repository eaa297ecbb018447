/*
 * Generic message dialog with a title, a description, an optional cancel button and a bool
 * callback. OnConfirm reports true, while OnCancel and Escape report false. Both clear the
 * callback, so it fires at most once per SetCallback. Show and Hide only switch the canvas and
 * leave the menu stack alone.
 */
using UnityEngine;
using TMPro;

public class MenuDialog : MenuBase
{
    public TextMeshProUGUI mTxtTitle;
    public TextMeshProUGUI mTxtDesc;
    public GameObject mBtnCancel;
    System.Action<bool> mOnConfirm;

    public void SetTitle(string title)
    {
        mTxtTitle.text = title;
    }

    public void SetCallback(System.Action<bool> callback)
    {
        mOnConfirm = callback;
    }

    public void SetDescription(string desc)
    {
        mTxtDesc.text = desc;
    }

    public void ShowCancel(bool flag)
    {
        mBtnCancel.SetActive(flag);
    }

    public void Show()
    {
        mCanvas.enabled = true;
    }

    public void Hide()
    {
        mCanvas.enabled = false;
    }

    // Update is called once per frame
    void Update ()
    {
		if (IsActive())
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnCancel();
			}
		}
	}

    public void OnConfirm()
    {
		AudioManager.Instance.PlayButtonClick();
        // This pops before invoking the callback, whereas OnCancel invokes the callback before
        // popping.
        MenuManager.PopMenu();
        if (mOnConfirm != null)
        {
            mOnConfirm(true);
        }
        mOnConfirm = null;
    }

    public void OnCancel()
    {
		AudioManager.Instance.PlayButtonClick();
        if (mOnConfirm != null)
        {
            mOnConfirm(false);
        }
        mOnConfirm = null;
        MenuManager.PopMenu();
    }
}
