/*
 * Runs the store screen. On every Activate it reloads the buyable item list from the
 * "Databases/BuyableData" resource and shows the buy button if any item is still purchasable;
 * otherwise it shows the no-items notice. Escape and OnMap fade back to the map, and OnBuyItems
 * pushes the buy dialog.
 */
using DG.Tweening;
using UnityEngine;
using I2.Loc;
using TMPro;
using UnityEngine.UI;

public class MenuStore : MenuBase
{
    private BuyableInfoList mBuyableInfoList;
    public GameObject mBtnBuyItems;
    public GameObject mNoItems;

    public override void Activate()
    {
        base.Activate();

        mBuyableInfoList = BuyableInfoList.CreateFromResource("Databases/BuyableData");

        bool bEnableBuyButton = false;

        for (int i = 0; i < mBuyableInfoList.GetNumItems(); ++i)
        {
            BuyableInfo info = mBuyableInfoList.GetItem(i);

            // An item counts only if it is not owned and the profile's mMaxLevel is at least its
            // mMinLevel. For example, an item with mMinLevel 5 stays hidden at mMaxLevel 4.
            if(!mGame.GetProfile().HasItem(info.mUuid) && mGame.GetProfile().mMaxLevel >= info.mMinLevel)
            {
                bEnableBuyButton = true;
            }
        }

        if(bEnableBuyButton)
        {
            mBtnBuyItems.SetActive(true);
            mNoItems.SetActive(false);
        }
        else
        {
            mBtnBuyItems.SetActive(false);
            mNoItems.SetActive(true);
        }        
    }

    private void Update()
    {
        if (IsActive() && Input.GetKeyDown(KeyCode.Escape))
        {
            OnMap();
        }
    }

    public void OnMap()
    {
        AudioManager.Instance.PlayButtonClick();
        MenuManager.FadeToMenu("MenuMap", null);
    }

    public void OnBuyItems()
    {
        AudioManager.Instance.PlayButtonClick();
        MenuManager.PushMenu("MenuBuyDialog");
    }
}
