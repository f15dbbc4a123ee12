/*
 * Main menu controller. Start restores ad banners, the sound state and the saved quality level. It
 * then opens either the menu with the menu camera or, when Game_Manager.isLoadingADShow is set,
 * the store panel with the main camera. The button handlers switch between the menu, mode
 * selection, settings and quit dialogs, play the button sound and log Firebase Analytics events.
 * The class publishes itself in the static instance and holds modeSelectionInt, which
 * ModeSelection sets and the level grid reads.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class Menu_Manager : MonoBehaviour {


	public GameObject removeadsBtn;

	/// <summary>
	/// Assigned in Start, so other scripts can use it only after this Start has run.
	/// </summary>
	public static Menu_Manager instance = null;

	/// <summary>
	/// 1 selects mountains and 2 selects snow, as set by ModeSelection.
	/// </summary>
	public static int modeSelectionInt;

	bool isEscape;

	public GameObject modeSelectionDialog;
	public GameObject menu;
	public GameObject quitDialogue;
	public GameObject settingDialogue;
	public GameObject loading_panel;
	public GameObject Store_Panel;
	public GameObject testgameplaypanel;


	public GameObject soundOn;
	public GameObject soundOff;

	public GameObject musicOn;
	public GameObject musicOff;

	public Dropdown quality_dropdown;
	private int current_quality_value;

	/// <summary>
	/// Marks that a purchase was started from the remove-ads button; each Start clears it.
	/// </summary>
	public static bool isRemoveAd_click;

	public bool isRealPurchase = true;
	public Camera mainCamera;
	public Camera menuCamera;
	void Start () 
	{if (PlayerPrefs.GetInt ("Removeads") == 0) {
			
			AdsManager.Instance.showBanner ();
			AdsManager.Instance.showBanner1 ();
		}if (PlayerPrefs.GetInt ("sounds") == 0) {

			// "sounds" 0 is sound on, as sounds() stores it, and a missing key reads as 0, so a
			// first launch has sound. The icons match what sounds() shows for the same key.
			AudioListener.volume = 1;
			soundOff.SetActive (false);
			soundOn.SetActive (true);
		} else if (PlayerPrefs.GetInt ("sounds") == 1) {

			AudioListener.volume = 0;
			soundOff.SetActive (true);
			soundOn.SetActive (false);
		}

		instance = this;
		
		isRemoveAd_click = false;


		// Copies the inspector choice into Data_Utility, so the purchase code reads it from there.
		Data_Utility.instance.isRealPurchase = isRealPurchase;
		// Time.timeScale persists across scene loads, so a scene left paused at 0 would otherwise
		// freeze the menu.
		Time.timeScale = 1.0f;

		isEscape = false;

		// Returning with this flag set skips the menu and reopens the store, switching to the main
		// camera. Both cameras are optional and are null-checked.
		if (Game_Manager.isLoadingADShow) {
			
			menu.SetActive (false);
			Store_Panel.SetActive (true);
			if (mainCamera) {
				mainCamera.enabled = true;
			}
			if (menuCamera) {
				menuCamera.enabled = false;
			}



		} else {
			menu.SetActive (true);
			if (mainCamera) {
				mainCamera.enabled = false;
			}
			if (menuCamera) {
				menuCamera.enabled = true;
			}


		}

		settingDialogue.SetActive (false);

		quitDialogue.SetActive (false);



		// The saved quality is reapplied whenever the engine is at another level.
		if (Data_Utility.instance.quality_value != QualitySettings.GetQualityLevel ()) {

			// The dropdown is set to match, so the settings dialog shows the applied level.
			QualitySettings.SetQualityLevel (Data_Utility.instance.quality_value);

			current_quality_value =Data_Utility.instance.quality_value;
			quality_dropdown.value = current_quality_value;

		}

		// Keeps the device screen from dimming while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}


	void Update()
	{

		

	}
		


	public void quitGame()
	{ 
		
		if (PlayerPrefs.GetInt ("Removeads") == 0) {

			AdsManager.Instance.unityYaInterstitialOnQuit ();
		}

		quitDialogue.SetActive(true);
		FirebaseAnalytics.LogEvent("driftcar_exitbtn");


	}

	void disable_menu()
	{
		menu.SetActive( false);

	}

	void disable_quit()
	{
		quitDialogue.SetActive(false);

	}


	public void remove_Ads()
	{

		isRemoveAd_click =true;
		Purchase_Manager.instance.Buy_Product ();


	}


	public void remove_Ad_Succeed()
	{

		

		// Clears the ad flag in memory and stores "Removeads" 1, which every ad call in the menu
		// checks. The Load that follows Save reloads Data_Utility from storage.
		Data_Utility.instance.isShowAds = false;
		PlayerPrefs.SetInt ("Removeads", 1);
		Data_Utility.instance.Save_Data ();

		Data_Utility.instance.Load_Data ();



	}


	public void play()
	{

		SoundsAll.instance.tap_to_play_button ();
		// Play hides the menu, opens mode selection and swaps the menu banner for the dialog
		// banner.
		GameObject_Status (menu, false);

		GameObject_Status (loading_panel,true);
		modeSelectionDialog.SetActive (true);


		if (PlayerPrefs.GetInt ("Removeads") == 0) {
		
			AdsManager.Instance.hideBanner1 ();
			AdsManager.Instance.showBanner2 ();

		}


		FirebaseAnalytics.LogEvent("driftcar_play");

	}



	//Game Object Status

	public void GameObject_Status(GameObject go, bool status)
	{

		// Null-safe toggle that logs a message instead of throwing on a missing reference.
		if (go) 
		{
			go.SetActive (status);
		} 
		else
		{
			Debug.Log ("Reference Not Found!");
		}


	}


	public void more()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
		PlaySound.instance.PlayButtonSound ();
		FirebaseAnalytics.LogEvent ("driftcar_moregamesbtn");
	}



	public void share()
	{

		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.driftgame");
		PlaySound.instance.PlayButtonSound ();

		FirebaseAnalytics.LogEvent("driftcar_ratebtn");

	}



	public void setting()
	{
		if (settingDialogue) 
		{
			settingDialogue.SetActive(true);
		}
		PlaySound.instance.PlayButtonSound ();


	}




	public void backToMenu()
	{
		settingDialogue.SetActive(false);
		menu.SetActive(true);
		PlaySound.instance.PlayButtonSound ();

	}



	public void noButton()
	{
		if (PlayerPrefs.GetInt ("Removeads") == 0) {
			AdsManager.Instance.ShowInterstitail ();
		}

		isEscape = false;
		quitDialogue.SetActive(false);
		menu.SetActive(true);
		PlaySound.instance.PlayButtonSound ();

		FirebaseAnalytics.LogEvent("driftcar_nobtn");

	}




	public void yesButton()
	{
		// Application.Quit is ignored in the editor, so the sound and event still run there.
		Application.Quit();
		PlaySound.instance.PlayButtonSound ();

		FirebaseAnalytics.LogEvent("driftcar_yesbtn");

	}


	/// <summary>
	/// "soundOn" reads the stored 0, then sets 1 and mutes the volume; Start gives the same volume
	/// for the same stored value.
	/// </summary>
	public void sounds(string sParam)
	{
		if (sParam == "soundOn") {
			if (PlayerPrefs.GetInt ("sounds") == 0) {
				AudioListener.volume = 0;
				soundOff.SetActive (true);
				soundOn.SetActive (false);
				PlayerPrefs.SetInt ("sounds",1);

	
			}

		} else if (sParam == "soundsOff") {
			// Restores the volume before the click plays, so the click is audible. It runs only
			// when the stored value is 1.
			if (PlayerPrefs.GetInt ("sounds") == 1) {
				AudioListener.volume = 1;
				soundOff.SetActive (false);
				soundOn.SetActive (true);
				PlaySound.instance.PlayButtonSound ();
				PlayerPrefs.SetInt ("sounds",0);

			}

		}

	}



	public void quality_Setting()
	{



		// Dropdown index maps one to one to quality levels 0 to 5. Any other index changes
		// nothing, but it is still saved.
		switch (quality_dropdown.value) {

		case 0:

			QualitySettings.SetQualityLevel (0);

			break;

		case 1:

			QualitySettings.SetQualityLevel (1);

			break;

		case 2:


			QualitySettings.SetQualityLevel (2);

			break;

		case 3:

			QualitySettings.SetQualityLevel (3);

			break;

		case 4:

			QualitySettings.SetQualityLevel (4);

			break;

		case 5:

			QualitySettings.SetQualityLevel (5);

			break;




		}


		current_quality_value = quality_dropdown.value;
		// Persisted through Data_Utility, so Start can reapply it on the next launch.
		Data_Utility.instance.quality_value = quality_dropdown.value;
		Data_Utility.instance.Save_Data ();

		Data_Utility.instance.Load_Data ();


		PlaySound.instance.PlayButtonSound ();


	}

  








}
