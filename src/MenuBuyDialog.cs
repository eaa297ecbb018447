/*
 * Shop dialog that lists catalogue items the current profile does not own and whose minimum level
 * it has reached. Items are split into an Upgrades page, holding power-ups and upgrades, and a
 * Deserts page. Activate refreshes the gold label and opens Upgrades. Each page destroys the
 * previous item views, instantiates a Buyable per entry and wires its button to OnPurchase.
 * OnPurchase either charges the profile and saves it, or shows how much gold is missing. Escape or
 * OnCancel plays the dialog tween backwards and pops the menu one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using I2.Loc;

public class MenuBuyDialog : MenuBase
{
	public TextMeshProUGUI mTxtHeader;
	public GameObject mBuyableContentRoot;
	public Buyable mBuyablePrefab;
	public AudioClip mSndPurchase;
	public AudioClip mSndFail;
	public GameObject mDlgRoot;
	public TextMeshProUGUI mAvailGold;
    public Button mBtnUpgrade;
    public Button mBtnDesert;
    public TextMeshProUGUI mNotEnoughGoldValue;
    public GameObject mNotEnoughGold;
    public RectTransform mContentSize;

    [System.Serializable]
    public class BuyImages
    {
        public int uuid;
        public Sprite sprite;

        public BuyImages()
        {
        }
    }
    List<Buyable> mBuyables = new List<Buyable>();
    BuyableInfoList mBuyableInfoList;

    void Start ()
    {
        // The catalogue is loaded once in Start, and ShowUpgrades, ShowDeserts and OnPurchase all
        // read it.
        mBuyableInfoList = BuyableInfoList.CreateFromResource("Databases/BuyableData");
	}

	void UpdateGoldBalance()
	{
		// The gold amount gets thousands separators, followed by the localized word for gold.
		mAvailGold.text = Helpers.AddCommas(mGame.GetProfile().mGold) + " " + LocalizationManager.GetTermTranslation("Gold");
	}

	public override void Activate()
	{
		base.Activate();
		UpdateGoldBalance();
        ShowUpgrades();
	}

    struct PageItem
    {
        public int uuid;
        public StoreItem item;
        public PageItem(int _uuid, StoreItem _storeItem)
        {
            uuid = _uuid;
            item = _storeItem;
        }
    }

    void ShowUpgrades()
    {
        DestroyItems();
        mTxtHeader.text = LocalizationManager.GetTermTranslation("Upgrades");
        for (int i = 0; i < mBuyableInfoList.GetNumItems(); i++)
        {
            BuyableInfo b = mBuyableInfoList.GetItem(i);
            // Owned items are skipped, so a bought item no longer appears the next time the page
            // is built.
            if (mGame.GetProfile().HasItem(b.mUuid))
            {
                continue;
            }
            if ((BuyableInfo.PAGE_TYPE)b.mType == BuyableInfo.PAGE_TYPE.POWERUP || (BuyableInfo.PAGE_TYPE)b.mType == BuyableInfo.PAGE_TYPE.UPGRADE)
            {
                // With a max level of 4, an entry with mMinLevel 4 is shown and one with mMinLevel
                // 5 is hidden.
                if (mGame.GetProfile().GetMaxLevel() >= b.mMinLevel)
                {
                    Buyable buyable = Instantiate(mBuyablePrefab, mBuyableContentRoot.transform);

                    buyable.mIcon.sprite = LoadSpriteByName(b.mIconSheet, b.mIconSprite);
                    buyable.mName.text = LocalizationManager.GetTermTranslation(b.mNameKey);
                    buyable.mDescription.text = LocalizationManager.GetTermTranslation(b.mDescriptionKey);
                    buyable.mBuyButtonCost.text = b.mPrice + " " + LocalizationManager.GetTermTranslation("Gold");
                    // b and buyable are declared inside the loop body, so each listener captures
                    // its own entry rather than the last one in the loop.
                    buyable.mBuyButton.onClick.AddListener(() => { OnPurchase(b.mUuid, buyable); });

                    mBuyables.Add(buyable);
                }
            }
        }
        // The page buttons act as tabs: the button for the page being shown is disabled and the
        // other is enabled.
        mBtnUpgrade.interactable = false;
        mBtnDesert.interactable = true;
    }

    void ShowDeserts()
    {
        DestroyItems();
        mTxtHeader.text = LocalizationManager.GetTermTranslation("Deserts");
        for (int i = 0; i < mBuyableInfoList.GetNumItems(); i++)
        {
            BuyableInfo b = mBuyableInfoList.GetItem(i);
            if (mGame.GetProfile().HasItem(b.mUuid))
            {
                continue;
            }
            if ((BuyableInfo.PAGE_TYPE)b.mType == BuyableInfo.PAGE_TYPE.DESERT)
            {
                if (mGame.GetProfile().GetMaxLevel() >= b.mMinLevel)
                {
                    Buyable buyable = Instantiate(mBuyablePrefab, mBuyableContentRoot.transform);

                    buyable.mIcon.sprite = LoadSpriteByName(b.mIconSheet, b.mIconSprite);
                    buyable.mName.text = LocalizationManager.GetTermTranslation(b.mNameKey);
                    buyable.mDescription.text = LocalizationManager.GetTermTranslation(b.mDescriptionKey);
                    buyable.mBuyButtonCost.text = b.mPrice + " " + LocalizationManager.GetTermTranslation("Gold");
                    buyable.mBuyButton.onClick.AddListener(() => { OnPurchase(b.mUuid, buyable); });
                }
            }
        }
        // Mirror of the Upgrades page: the Upgrades button becomes clickable and the Deserts
        // button is disabled.
        mBtnUpgrade.interactable = true;
        mBtnDesert.interactable = false;
    }

	void Update()
	{
		if (IsActive())
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
                OnCancel();
			}
		}
	}

    public void OnPurchase(int uuid, Buyable buyable)
    {
        BuyableInfo buyableInfo = mBuyableInfoList.FindItemByUuid(uuid);
        // Returning early on an owned item turns repeat clicks on an already bought entry into
        // no-ops.
        if (mGame.GetProfile().HasItem(buyableInfo.mUuid))
        {
            return;
        }
        // A balance exactly equal to the price is enough to buy.
        if (mGame.GetProfile().mGold >= buyableInfo.mPrice)
        {
            AudioManager.Instance.PlayOnce(mSndPurchase);
            mGame.GetProfile().Purchase(uuid, buyableInfo.mPrice);
            Analytics.CustomEvent("Purchased Item Success", new Dictionary<string, object>
        {
            { "name", buyableInfo.mNameKey }
        });
            // The label is rebuilt after Purchase by reading mGold again, so it shows whatever
            // balance Purchase left.
            mAvailGold.text = Helpers.AddCommas(mGame.GetProfile().mGold) + " " + LocalizationManager.GetTermTranslation("Gold");
            // The achievement call fires only when the owned count equals exactly 3 right after
            // this purchase.
            if (mGame.GetProfile().NumItemsOwned() == 3)
            {
                SteamAchievements.PurchasedFirstItem();
            }
            buyable.Purchased();
            // Listeners receive the bought uuid before the profile is saved.
            com.ootii.Messages.MessageDispatcher.SendMessageData("PURCHASED_PRODUCT", buyableInfo.mUuid);
            mGame.SaveProfile();
        }
        else
        {
            Analytics.CustomEvent("Purchased Item Fail", new Dictionary<string, object>
        {
            { "name", buyableInfo.mNameKey },
            { "coins", mGame.CurProfile.mGold }
        });
            AudioManager.Instance.PlayOnce(mSndFail);
            // For a price of 500 and a balance of 320, goldNeeded is 180, which replaces [AMOUNT]
            // in the localized message.
            int goldNeeded = buyableInfo.mPrice - mGame.GetProfile().mGold;
            mNotEnoughGoldValue.text = LocalizationManager.GetTermTranslation("NotEnoughGold").Replace("[AMOUNT]", goldNeeded.ToString());
            mNotEnoughGold.SetActive(true);
        }
    }

	public void OnDeserts()
	{
		ShowDeserts();
	}

	public void OnUpgrades()
	{
		ShowUpgrades();
	}

	public void OnCancel()
	{
		AudioManager.Instance.PlayButtonClick();
        StartCoroutine(CoBack());
	}

    IEnumerator CoBack()
    {
        // Deactivating first makes IsActive false, so pressing Escape during the wait does not
        // start another CoBack. The one-second wait gives the reversed tween time to play before
        // the item views are destroyed and the menu is popped.
        Deactivate();
        mDlgRoot.GetComponent<DOTweenAnimation>().DOPlayBackwards();
        yield return new WaitForSeconds(1);
        DestroyItems();
        MenuManager.PopMenu();
    }

    void DestroyItems()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same while this
        // loop walks the children by index.
        for (int i = 0; i < mBuyableContentRoot.transform.childCount; i++)
        {
            Destroy(mBuyableContentRoot.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Returns null for an empty sheet path or when no sprite matches. Otherwise it returns the
    /// first sprite whose name equals the given one.
    /// </summary>
    public Sprite LoadSpriteByName(string spriteSheet, string sprite)
    {
        if (string.IsNullOrEmpty(spriteSheet))
        {
            return null;
        }
        // Every call loads all sprites at the given Resources path.
        var sprites = Resources.LoadAll<Sprite>(spriteSheet);
        foreach (var sheetSprite in sprites)
        {
            if (sheetSprite.name == sprite)
            {
                return sheetSprite;
            }
        }
        return null;
    }
}
