/*
 * Opens the store web page for assetStoreID when VisitStore is called.
 */
using UnityEngine;

public class AssetStoreLink : MonoBehaviour 
{
	public string assetStoreID = "74356";

	public void VisitStore()
	{
		Application.OpenURL("https://www.assetstore.unity3d.com/en/#!/content/" + assetStoreID);
	}
}
