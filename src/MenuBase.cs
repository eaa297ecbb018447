/*
 * Base for menu screens. Awake finds the Canvas and CanvasGroup among the children, including
 * inactive ones, registers them with MenuManager under the GameObject's name, and caches the Game.
 * Activate and Deactivate switch CanvasGroup interactivity and the active flag together.
 */
using UnityEngine;

public class MenuBase : MonoBehaviour
{
    protected Game mGame;
    protected Canvas mCanvas;
    protected CanvasGroup mCanvasGroup;
    /// <summary>
    /// Subclasses read this flag through IsActive so that Escape is ignored while the menu is not
    /// active.
    /// </summary>
    protected bool mIsActive;
    protected virtual void Awake()
    {
        mCanvasGroup = GetComponentInChildren<CanvasGroup>(true);
        mCanvas = GetComponentInChildren<Canvas>(true);
        MenuManager.Register(gameObject.name, mCanvas, mCanvasGroup, this);
        mGame = FindObjectOfType<Game>();
    }

    public virtual void Activate()
    {
        if (mGame == null)
        {
            mGame = FindObjectOfType<Game>();
        }
        if (mCanvasGroup != null)
        {
            mCanvasGroup.interactable = true;
        }
        mIsActive = true;
    }

    public virtual void Deactivate()
    {
        if (mCanvasGroup != null)
        {
            mCanvasGroup.interactable = false;
        }
        mIsActive = false;
    }

    public bool IsActive()
    {
        return mIsActive;
    }
}
