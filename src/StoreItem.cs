/*
 * Holds the UI references for one shop entry; ShowPurchase turns on its purchased marker.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StoreItem : MonoBehaviour 
{
	public Image mImage;
	public TextMeshProUGUI mTitle;
	public TextMeshProUGUI mDescription;
	public TextMeshProUGUI mCost;
    public GameObject mPurchased;
    public TextMeshProUGUI mType;

    public void ShowPurchase()
    {
        mPurchased.SetActive(true);
    }
}
