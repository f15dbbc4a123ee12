using UnityEngine;
using Billing;

/// <summary>
/// Buys remove ads or all cars through the store's billing, and hands a bought product on to the
/// screen that sells it. One instance is kept across scene loads.
/// </summary>
public class Purchase_Manager : MonoBehaviour {

	public static Purchase_Manager instance = null;

	void Start () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else
			DestroyImmediate (gameObject);
	}

	/// <summary>
	/// Remove ads when Menu_Manager.isRemoveAd_click is set, else all cars; the test product
	/// instead when the purchase is not real.
	/// </summary>
	public void Buy_Product () {
		string product_Id = Menu_Manager.isRemoveAd_click ? Data_Utility.instance.removeAdsId : Data_Utility.instance.purchase_all_carsId;
		if (!Data_Utility.instance.isRealPurchase) {
			product_Id = Data_Utility.instance.test_purchaseId;
		}
		BillingStore.Purchase (product_Id, Purchase_Result);
	}

	void Purchase_Result (string product_Id, bool bought) {
		if (!bought) {
			Debug.Log ("Purchase not completed: " + product_Id);
			return;
		}
		if (Menu_Manager.isRemoveAd_click) {
			Menu_Manager.instance.remove_Ad_Succeed ();
		} else {
			Data_Utility.instance.isAll_CarPurchased = true;
			Store_Manager.st_manager.Purchase_All_Cars_succeed ();
		}
	}
}
