/*
 * Shop entry view that fills its icon, text and localized price label from its BuyableInfo, then
 * can mark the item as bought. Refresh redraws from the data, and Purchased switches the entry to
 * its bought state.
 */
using I2.Loc;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Buyable : MonoBehaviour {

    public Image mIcon;
    public TextMeshProUGUI mName;
    public TextMeshProUGUI mDescription;
    public Button mBuyButton;
    public TextMeshProUGUI mBuyButtonText;
    public TextMeshProUGUI mBuyButtonCost;
    public BuyableInfo mBuyableData;
    public GameObject mPurchased;

    public void Refresh() {
        mIcon.sprite = mBuyableData.mIconSpriteRef;
        // The translated name and description are joined by a newline into the one description
        // text.
        mDescription.text = LocalizationManager.GetTermTranslation(mBuyableData.mNameKey) + "\n" + LocalizationManager.GetTermTranslation(mBuyableData.mDescriptionKey);
        mBuyButtonText.text = LocalizationManager.GetTermTranslation("Buy");
        // Shows the price followed by a space and the translated Gold term, for example 50 then
        // that term.
        mBuyButtonCost.text = mBuyableData.mPrice + " " + LocalizationManager.GetTermTranslation("Gold");
        mBuyButton.enabled = true;
        mPurchased.SetActive(false);
    }

    /// <summary>
    /// Shows the purchased marker and stops the buy button from accepting clicks.
    /// </summary>
    public void Purchased() {
        mPurchased.SetActive(true);
        mBuyButton.interactable = false;
    }

}
