/*
 * Handles the mode dialog's three buttons. "mountains" and "snow" set
 * Menu_Manager.modeSelectionInt to 1 or 2 and open the store panel, and "modebackbtn" returns to
 * the menu. Unless ads are removed, each one shows an interstitial and hides the dialog banner. It
 * depends on Menu_Manager.instance already being set.
 */
using UnityEngine;
using UnityEngine.UI;
public class ModeSelection : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void modeSelectionPanel(string param)
	{
		if (param == "mountains") {
			if (PlayerPrefs.GetInt ("Removeads") == 0) {

				AdsManager.Instance.ShowInterstitail();
				AdsManager.Instance.hideBanner2();

			}
			Menu_Manager.modeSelectionInt = 1;
			Menu_Manager.instance.modeSelectionDialog.SetActive (false);
			Menu_Manager.instance.GameObject_Status (Menu_Manager.instance.Store_Panel, true);

		} else if (param == "snow") {
			if (PlayerPrefs.GetInt ("Removeads") == 0) {

				AdsManager.Instance.ShowInterstitail();
				AdsManager.Instance.hideBanner2();

			}
			Menu_Manager.modeSelectionInt =2;
		
			Menu_Manager.instance.modeSelectionDialog.SetActive (false);
			Menu_Manager.instance.GameObject_Status (Menu_Manager.instance.Store_Panel, true);

		}else if (param == "modebackbtn") {
			if (PlayerPrefs.GetInt ("Removeads") == 0) {

				AdsManager.Instance.ShowInterstitail();
				AdsManager.Instance.hideBanner2();
				// Going back restores the menu banner that Menu_Manager.play hid.
				AdsManager.Instance.showBanner1 ();

			}
			Menu_Manager.instance.modeSelectionDialog.SetActive (false);
			Menu_Manager.instance.GameObject_Status (Menu_Manager.instance.menu, true);

		}

	}
}
