/*
 * Drives a car showroom screen: it shows one car at a time, lets the player browse, buy cars and
 * buy two drift upgrades per car, and grants cash from rewarded videos. Ownership, drift upgrades,
 * the selected car index and the cash total all live in static fields of Data_Utility. Every
 * purchase or reward changes those fields, then calls Save_Data followed by Load_Data, then
 * refreshes the cash label. Browsing moves Data_Utility.Current_Player and then re-syncs the
 * visible car, its sound and controller object, the speed meter sprite, the arrow buttons, the
 * start/buy buttons and the spec sliders. Update eases the camera between two anchor objects and
 * spins the selected car's wheel while the speed button is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Store_Manager : MonoBehaviour {

	public Sprite[] images_for_speed_meter;
	public GameObject meter_image;
	public GameObject engineOnImage;
	public GameObject engineOffImage;
	public Transform car_transform_start;
	/// <summary>
	/// Static so other scripts can flip it; when true Update eases the camera toward lerpPosObj,
	/// otherwise back toward lerpPosObjOrg.
	/// </summary>
	public static bool engineonlerpPos = false;
	public GameObject camera_rotation;
	public GameObject lerpPosObj;
	public GameObject lerpPosObjOrg;
	public GameObject store_Engine_on_button;

	/// <summary>
	/// Set by speedDownFunction and cleared by speedUpFunction; while set, Update spins the
	/// selected car's wheel.
	/// </summary>
	bool speedDown;
	bool speedUp;


	/// <summary>
	/// Wheel spin rate in degrees per second, built up in Update and not reset when the button is
	/// released.
	/// </summary>
	float speedWheelRotation;


	public GameObject storePanelOnEngineStart, rccPanelPanelOnEngineStart;
	public GameObject car1Wheel,car2Wheel,car3Wheel,car4Wheel,car5Wheel;
	public GameObject canvas_rcc;
	/// <summary>
	/// Assigned in Start, so it is null until this component has started.
	/// </summary>
	public static Store_Manager st_manager;
	/// <summary>
	/// Indexed by Data_Utility.Current_Player, as are carsforsound, carsforsounds_exhaust,
	/// images_for_speed_meter and Vehicle_Prices, so these arrays must line up car for car.
	/// </summary>
	public GameObject[] PlayerObj;

	public GameObject[] carsforsound;
	public GameObject[] carsforsounds_exhaust;

	public GameObject main_camera;

	public GameObject Menu_Panel;
	public GameObject level_panel;

	public GameObject purchase_AlCars_btn;

	public GameObject snowLevels_Panel;
	public GameObject mountainsLevels_panel;

	public GameObject Start_Btn;
	public GameObject Buy_Btn;

	public GameObject drift_UpgradeObj;
	public GameObject purchased_text;
	public Text Cash_text;
	public Text DriftCash_text1;
	public Text DriftCash_text2;
	public GameObject Next_Btn;
	public GameObject Previous_Btn;

	/// <summary>
	/// Two entries per car, ordered car 0 level 1, car 0 level 2, car 1 level 1 and so on, as read
	/// by Upgrade_Drift and purchased_Drift.
	/// </summary>
	public int[] drift_Prices;
	public Text Vehicle_Price_Text;
	public Text loading_text_Video;

	public int[] Vehicle_Prices;
	public GameObject Not_Enough_Cash;
	public GameObject Not_Enough_CashOnDialogue;
	public Slider Drift_Slider;
	public Slider Speed_Slider;
	public Slider Brake_Slider;

	public Camera mainCamera;
	public Camera menuCamera;

	public GameObject carStartPosition;

	public static bool ok = false;

	/// <summary>
	/// Index used only by leftButton, RightButton and carselection, separate from
	/// Data_Utility.Current_Player.
	/// </summary>
	int count = 0;
	void Start () {
		
		SoundsAll.instance.tap_to_play_button();

		// Publishes this instance through the static st_manager field.
		st_manager = this;

		engineonlerpPos = false;


	speedDown = false;
	speedUp = false;
	speedWheelRotation = 0;


		if (PlayerPrefs.GetInt ("Removeads") == 0) {
			
			AdsManager.Instance.hideBanner1();
		}

		// Defers the car setup out of Start through Invoke instead of calling Getplayer directly.
		this.Invoke("Getplayer", 0f);



	   // The buy-all-cars button is hidden when Data_Utility reports that ads are off.
	   if (null != purchase_AlCars_btn) {
			if (Data_Utility.instance.isShowAds == false) {
				purchase_AlCars_btn.SetActive (false);
			}
		}
		hide_Banner ();
		hide_NativeLarge ();
	}


	/// <summary>
	/// Builds the initial showroom for the stored Current_Player: cash label, meter sprite, the
	/// car's display and controller objects, camera target, arrow buttons, start/buy buttons and
	/// spec sliders.
	/// </summary>
	void Getplayer()
	{
		


		show_Cash ();
		meter_image.GetComponent<Image> ().sprite = images_for_speed_meter [Data_Utility.Current_Player];
		PlayerObj[Data_Utility.Current_Player].SetActive (true);

		carsforsound [Data_Utility.Current_Player].SetActive (true);
		carsforsound [Data_Utility.Current_Player].GetComponent <RCC_CarControllerV3> ().enabled = true;

		if (main_camera) {
			main_camera.GetComponent<SmoothCamera2D> ().target = PlayerObj [Data_Utility.Current_Player].transform;

		}


		// Both arrows are turned on first; the checks below turn one off only at the first or last
		// car, so a middle car keeps both.
		Game_Object_Status (Previous_Btn, true);
		Game_Object_Status (Next_Btn, true);

		if (Data_Utility.Current_Player == 0) {

			Game_Object_Status (Previous_Btn, false);
			Game_Object_Status (Next_Btn, true);
		} else if (Data_Utility.Current_Player == (PlayerObj.Length - 1)) {
			Game_Object_Status (Previous_Btn, true);
			Game_Object_Status (Next_Btn, false);

		}


		// A value of 1 in _Player marks the car as owned, which shows Start instead of Buy.
		if (Data_Utility._Player [Data_Utility.Current_Player] == 1) {
			Game_Object_Status (Start_Btn, true);
			Game_Object_Status (Buy_Btn, false);
		} else {
			Game_Object_Status (Start_Btn, false);
			Game_Object_Status (Buy_Btn, true);
		}
		show_Specs ();

		enable_Objects ();
	

	}
	/// <summary>
	/// Null-guarded SetActive used by most button toggles; a missing reference is logged as an
	/// error instead of throwing.
	/// </summary>
	public void Game_Object_Status(GameObject go, bool status){

		if (go) {

			go.SetActive(status);

		} else {

			Debug.LogError (" Refrence Missing! ");

		}
	}

	/// <summary>
	/// A price of 0 is the signal for an owned item and prints "Owned"; any other price prints as a
	/// plain number.
	/// </summary>
	void Set_Text(Text txt, int price){
		
		if (txt) {
			if (price == 0) {
				txt.text = ("Owned");
			} else {
				txt.text = (price + string.Empty);

			}

		} else {

			Debug.Log (" Refrence Missing!");

		}

	}

	/// <summary>
	/// Opens the drift upgrade panel and fills its two price labels for the current car. Each car
	/// uses three slots in _PlayerDrift starting at car*3, and the code reads slots car*3+1 and
	/// car*3+2; e.g. car 1 checks slots 4 and 5 against drift_Prices[2] and [3].
	/// </summary>
	public void Upgrade_Drift(){


		Game_Object_Status (drift_UpgradeObj, true);


		switch (Data_Utility.Current_Player) {

		case 0:

			if (Data_Utility._PlayerDrift [1] != 1) {
				Set_Text (DriftCash_text1, drift_Prices[0]);
			} else {
				Set_Text (DriftCash_text1, 0);
			}
			if (Data_Utility._PlayerDrift [2] != 1) {
				Set_Text (DriftCash_text2, drift_Prices[1]);
			} else {

				Set_Text (DriftCash_text2, 0);
			}
			break;

		case 1:

			if (Data_Utility._PlayerDrift [4] != 1) {
				Set_Text (DriftCash_text1, drift_Prices[2]);
			} else {
				Set_Text (DriftCash_text1, 0);
			}
			if (Data_Utility._PlayerDrift [5] != 1) {
				Set_Text (DriftCash_text2, drift_Prices[3]);
			} else {

				Set_Text (DriftCash_text2, 0);
			}
			break;

		case 2:

			if (Data_Utility._PlayerDrift [7] != 1) {
				Set_Text (DriftCash_text1, drift_Prices[4]);
			} else {
				Set_Text (DriftCash_text1, 0);
			}
			if (Data_Utility._PlayerDrift [8] != 1) {
				Set_Text (DriftCash_text2, drift_Prices[5]);
			} else {

				Set_Text (DriftCash_text2, 0);
			}
			break;


		case 3:

			if (Data_Utility._PlayerDrift [10] != 1) {
				Set_Text (DriftCash_text1, drift_Prices[6]);
			} else {
				Set_Text (DriftCash_text1, 0);
			}
			if (Data_Utility._PlayerDrift [11] != 1) {
				Set_Text (DriftCash_text2, drift_Prices[7]);
			} else {

				Set_Text (DriftCash_text2, 0);
			}
			break;


		case 4:

			if (Data_Utility._PlayerDrift [13] != 1) {
				Set_Text (DriftCash_text1, drift_Prices[8]);
			} else {
				Set_Text (DriftCash_text1, 0);
			}
			if (Data_Utility._PlayerDrift [14] != 1) {
				Set_Text (DriftCash_text2, drift_Prices[9]);
			} else {

				Set_Text (DriftCash_text2, 0);
			}
			break;


		case 5:

			if (Data_Utility._PlayerDrift [16] != 1) {
				Set_Text (DriftCash_text1, drift_Prices[10]);
			} else {
				Set_Text (DriftCash_text1, 0);
			}
			if (Data_Utility._PlayerDrift [17] != 1) {
				Set_Text (DriftCash_text2, drift_Prices[11]);
			} else {

				Set_Text (DriftCash_text2, 0);
			}
			break;



		}


	}

	public void Close_Drift(){

		Game_Object_Status (drift_UpgradeObj, false);
	}


	void Purchased_Text(GameObject go, string str){

		if (purchased_text) {

			purchased_text.GetComponent<Text> ().text = str;

			StartCoroutine ("disable_Text");


		}
	}
	/// <summary>
	/// Counts up by 0.2 until 5 with a zero-length wait per step, so the message is cleared about
	/// 25 frames after it was shown.
	/// </summary>
	IEnumerator disable_Text(){
		float i = 0;
		while(i < 5) {
			i += 0.2f;
			yield return new WaitForSeconds (0.0f);
		}
		Purchased_Text (purchased_text, string.Empty);
		StopCoroutine ("disable_Text");

	}

	/// <summary>
	/// Only 1 and 2 lead to a purchase; 0 logs an error and resets the current drift to 0, and any
	/// other value does nothing.
	/// </summary>
	public void PurchaseDrift(int NO){

		switch (NO) {

		case 0:
			Debug.LogError ("Alert! Purchse Value Should Be 1 or 2");
			Data_Utility.PlayerCurrentDrift = 0;
			break;
		case 1:
			purchased_Drift(1);
			break;
		case 2:
			purchased_Drift (2);

			break;



		}

	}

	/// <summary>
	/// The outer loop only acts when car equals Current_Player, and the inner loop only when i
	/// equals Item_No, so at most one drift slot is bought.
	/// </summary>
	public void purchased_Drift(int Item_No){
   

		for (int car = 0; car < Data_Utility._Player.Length; car++) {
			if (Data_Utility.Current_Player == car) {

				for (int i = 0; i < 3; i++) {

					if (i == Item_No) {

						// Drift flags use three slots per car; e.g. car 1, item 2 reads slot 2 +
						// 1*3 = 5.
						if (Data_Utility._PlayerDrift [i + car * 3] != 1) {

							// Prices use two entries per car: car 1, item 2 gives (2 + 2) - 1 = 3,
							// the same drift_Prices[3] that Upgrade_Drift shows for slot 5.
							int price = (i + car * 2) - 1;
							if (Data_Utility.Total_Cash >= drift_Prices [price]) {

								Data_Utility.Total_Cash -= drift_Prices [price];
								Data_Utility._PlayerDrift [i + car * 3] = 1;
								Data_Utility.PlayerCurrentDrift = Item_No;
								Purchased_Text (purchased_text, "Purchased Successfully");
								if (Item_No == 1) {
									if (DriftCash_text1) {
										DriftCash_text1.text = string.Empty;
									}
								} else {
									if (DriftCash_text2) {
										DriftCash_text2.text = string.Empty;

									}

								}
							} else {

								Purchased_Text (purchased_text, "Not Enough Cash!");

							}

						} else {
							if (Item_No == 1) {
								Data_Utility.PlayerCurrentDrift = 1;
							} else {
								Data_Utility.PlayerCurrentDrift = 2;

							}
							Purchased_Text (purchased_text, "Already Purchased");

						}


					}

				}

			}

			// Runs once per outer iteration, so the sliders reflect the new drift flag after the
			// loop ends.
			show_Specs ();
		}
		// Saved then reloaded even when nothing was bought.
		Data_Utility.instance.Save_Data ();
		Data_Utility.instance.Load_Data ();
		show_Cash ();
	}


	/// <summary>
	/// Opens the level panel matching Menu_Manager.modeSelectionInt (1 mountains, 2 snow) and hides
	/// the showroom; any other mode only hides it.
	/// </summary>
	public void Start_()
	{
		if(Menu_Manager.modeSelectionInt == 1)
		{
			mountainsLevels_panel.SetActive (true);

		}
		else if (Menu_Manager.modeSelectionInt == 2)
		{
			snowLevels_Panel.SetActive (true);
		}
		this.gameObject.SetActive (false);
	}
	void show_Banner ()
	{
		if (Data_Utility.instance.isShowAds == false) {
			return;
		}
		hide_Banner ();
	}

	void hide_Banner ()
	{
		if (Data_Utility.instance.isShowAds == false) {
			return;
		}
	}

	void hide_NativeLarge ()
	{
		if (Data_Utility.instance.isShowAds == false) {
			return;
		}
	}

	void get_Values ()
	{
		Data_Utility.instance._get_Values ();
	}

	public void leftButton()
	{
		count--;
		carselection ();
	}

	public void RightButton()
	{
		count++;
		carselection ();

	}


	/// <summary>
	/// Activates only the carsforsound entry whose index equals count; when count falls outside the
	/// array every entry is deactivated.
	/// </summary>
	void carselection()
	{

		for (int i = 0; i <= carsforsound.Length - 1; i++) {
			if (i == count) {
				carsforsound [i].SetActive (true);

			} else {
				carsforsound [i].SetActive (false);
			}
		}
		Debug.Log (count);
	}

	/// <summary>
	/// Moves to the next car only when one exists; the spec refresh and the save/load below run
	/// even at the last car.
	/// </summary>
	public void Next_Vehicle() {

		if (Data_Utility.Current_Player < PlayerObj.Length - 1) {
			Data_Utility.Current_Player++;


			PlayerObj [Data_Utility.Current_Player].SetActive (true);
			PlayerObj [Data_Utility.Current_Player - 1].SetActive (false);


			meter_image.GetComponent<Image> ().sprite = images_for_speed_meter [Data_Utility.Current_Player];

            // Enables the new car's controller and disables the previous one so only the shown car
            // reacts.
            carsforsound[Data_Utility.Current_Player].GetComponent<RCC_CarControllerV3>().enabled = true;
            carsforsound[Data_Utility.Current_Player - 1].GetComponent<RCC_CarControllerV3>().enabled = false;

            // When the mobile buttons are in use, they and the dashboard are pointed at the newly
            // shown car's controller.
            if (canvas_rcc.GetComponent<RCC_MobileButtons>().enabled)
            {
               

                    canvas_rcc.GetComponent<RCC_MobileButtons>().carControllers[0] = carsforsound[Data_Utility.Current_Player].GetComponent<RCC_CarControllerV3>();
                    canvas_rcc.GetComponent<RCC_DashboardInputs>().currentCarController = carsforsound[Data_Utility.Current_Player].GetComponent<RCC_CarControllerV3>();
          
            }

            PlayerObj[Data_Utility.Current_Player].GetComponent<AutoRotate>().enabled = true;
            PlayerObj[Data_Utility.Current_Player].GetComponent<HoriPivot>().enabled = true;

            // Expects at least five exhaust entries; all five are switched off before the current
            // car's one is turned back on.
            carsforsounds_exhaust[0].SetActive(false);
            carsforsounds_exhaust[1].SetActive(false);
            carsforsounds_exhaust[2].SetActive(false);
            carsforsounds_exhaust[3].SetActive(false);
            carsforsounds_exhaust[4].SetActive(false);
            carsforsounds_exhaust[Data_Utility.Current_Player].SetActive(true);
            carsforsound[Data_Utility.Current_Player].SetActive(true);

            // The new car is placed at carStartPosition each time it is selected.
            carsforsound[Data_Utility.Current_Player].transform.position = carStartPosition.transform.position;
            carsforsound[Data_Utility.Current_Player].transform.rotation = carStartPosition.transform.rotation;

            carsforsound[Data_Utility.Current_Player - 1].SetActive(false);

            if (Data_Utility.Current_Player == (PlayerObj.Length - 1)) {
				Game_Object_Status (Previous_Btn, true);
				Game_Object_Status (Next_Btn, false);

			} else {
				Game_Object_Status (Previous_Btn, true);
				Game_Object_Status (Next_Btn, true);
			}
			enable_Objects ();

		}
		show_Specs ();
		Data_Utility.instance.Save_Data ();
		Data_Utility.instance.Load_Data ();
	}


	/// <summary>
	/// Mirror of Next_Vehicle that steps back one car, switching off index Current_Player + 1 after
	/// the decrement.
	/// </summary>
	public void Previous_Vehicle()
	{

		if(Data_Utility.Current_Player > 0){
			Data_Utility.Current_Player--;


			PlayerObj [Data_Utility.Current_Player].SetActive (true);
			PlayerObj [Data_Utility.Current_Player + 1].SetActive (false);

			meter_image.GetComponent<Image> ().sprite = images_for_speed_meter [Data_Utility.Current_Player];

            carsforsound[Data_Utility.Current_Player].GetComponent<RCC_CarControllerV3>().enabled = true;
            carsforsound[Data_Utility.Current_Player + 1].GetComponent<RCC_CarControllerV3>().enabled = false;

            if (canvas_rcc.GetComponent<RCC_MobileButtons>().enabled)
            {
           
               
                    canvas_rcc.GetComponent<RCC_MobileButtons>().carControllers[0] = carsforsound[Data_Utility.Current_Player].GetComponent<RCC_CarControllerV3>();
                    canvas_rcc.GetComponent<RCC_DashboardInputs>().currentCarController = carsforsound[Data_Utility.Current_Player].GetComponent<RCC_CarControllerV3>();
            
               
            }


            PlayerObj[Data_Utility.Current_Player].GetComponent<AutoRotate>().enabled = true;
            PlayerObj[Data_Utility.Current_Player].GetComponent<HoriPivot>().enabled = true;

            carsforsounds_exhaust[0].SetActive(false);
            carsforsounds_exhaust[1].SetActive(false);
            carsforsounds_exhaust[2].SetActive(false);
            carsforsounds_exhaust[3].SetActive(false);
            carsforsounds_exhaust[4].SetActive(false);
            carsforsounds_exhaust[Data_Utility.Current_Player].SetActive(true);
            carsforsound[Data_Utility.Current_Player].SetActive(true);

            carsforsound[Data_Utility.Current_Player].transform.position = carStartPosition.transform.position;
            carsforsound[Data_Utility.Current_Player].transform.rotation = carStartPosition.transform.rotation;

            carsforsound[Data_Utility.Current_Player + 1].SetActive(false);


            if (Data_Utility.Current_Player == 0) {
                Game_Object_Status (Previous_Btn, false);
				Game_Object_Status (Next_Btn, true);
			} else {
				Game_Object_Status (Previous_Btn, true);
				Game_Object_Status (Next_Btn, true);
			}
			enable_Objects();
		}
		show_Specs ();
		Data_Utility.instance.Save_Data ();
		Data_Utility.instance.Load_Data ();
	}


	/// <summary>
	/// Buys the current car when cash covers Vehicle_Prices for it; with too little cash nothing
	/// changes and no message is shown.
	/// </summary>
	public void Purchase_Vehicle()
	{
		for (int i = 0; i < PlayerObj.Length; i++) {
			// Matches when i reaches Current_Player, so the owned flag is written to that index.
			if (PlayerObj [i] == PlayerObj [Data_Utility.Current_Player]) {
				if (Data_Utility.Total_Cash >= Vehicle_Prices[Data_Utility.Current_Player]) {
					Data_Utility.Total_Cash -= Vehicle_Prices [Data_Utility.Current_Player];
					Data_Utility._Player [i] = 1;
					Data_Utility.instance.Save_Data ();
					Data_Utility.instance.Load_Data ();
					show_Cash ();
					if (Not_Enough_Cash) {
						Not_Enough_Cash.GetComponent<Text> ().text = "Purchased Successfully";

					}
					StartCoroutine ("disable_NotText");
					Game_Object_Status (Start_Btn, true);
					Game_Object_Status (Buy_Btn, false);

					if (Vehicle_Price_Text) {

						Vehicle_Price_Text.text = string.Empty;
					}

				}

			}
		}
	}

	/// <summary>
	/// Shows Start and clears the price label for an owned car; otherwise shows Buy and the car's
	/// price prefixed with "Price: ".
	/// </summary>
	void enable_Objects()
	{
		if (Data_Utility._Player [Data_Utility.Current_Player] == 1) {
			Game_Object_Status (Start_Btn, true);
			Game_Object_Status (Buy_Btn, false);

			if (Vehicle_Price_Text) {

				Vehicle_Price_Text.text = string.Empty;
			}

		} else {
			Game_Object_Status (Start_Btn, false);
			Game_Object_Status (Buy_Btn, true);
			if (Vehicle_Price_Text) {

				Vehicle_Price_Text.text = "Price: " + Vehicle_Prices[Data_Utility.Current_Player];
			}

		}
	}

	/// <summary>
	/// Same frame-counting wait as disable_Text with a limit of 4, about 20 frames, then clears the
	/// purchase message.
	/// </summary>
	IEnumerator disable_NotText(){
		float i = 0;
		while(i < 4) {
			i += 0.2f;
			yield return new WaitForSeconds (0.0f);
		}
		if (Not_Enough_Cash) {
			Not_Enough_Cash.GetComponent<Text> ().text = string.Empty;
		}
		StopCoroutine ("disable_NotText");

	}




	public void Rewarded_Dialogue()
	{
		if (Not_Enough_CashOnDialogue) {

			Not_Enough_CashOnDialogue.SetActive (false);
		}
		PlaySound.instance.PlayButtonSound ();

	}


	/// <summary>
	/// Opens the watch-video dialog and clears the loading label before any new loading animation
	/// starts.
	/// </summary>
	public void Rewarded_DialogueWithNotCash()
	{
		if (Not_Enough_CashOnDialogue) {

			Not_Enough_CashOnDialogue.SetActive (true);
		}
		set_loading_text (loading_text_Video, string.Empty);
		PlaySound.instance.PlayButtonSound ();

	}
	public void Close_Rewarded_Dialogue()
	{
		if (Not_Enough_CashOnDialogue) {

			Not_Enough_CashOnDialogue.SetActive (false);
		}
		// Stops the loading animation so it cannot write into the label after the dialog closes.
		StopCoroutine ("loadingVideo_text");
		set_loading_text (loading_text_Video, string.Empty);
		PlaySound.instance.PlayButtonSound ();

	}

	/// <summary>
	/// Plays the "rewardedVideo" placement only if the Unity Ads service reports it ready;
	/// otherwise the call does nothing.
	/// </summary>
	public void ShowRewardedAd ()
	{
	        if (Advertisement.IsReady("rewardedVideo")) {
		            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
		            Advertisement.Show("rewardedVideo", options);
		        }
	}

	/// <summary>
	/// Only a fully watched ad grants cash (200); skipped and failed results just log.
	/// </summary>
	void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			Data_Utility.Total_Cash += 200;
			Data_Utility.instance.Save_Data ();
			Data_Utility.instance.Load_Data ();
			show_Cash ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	/// <summary>
	/// Starts the loading animation, then asks AdsManager for a video with Grant_Rewarded as the
	/// reward callback.
	/// </summary>
	public void Watch_Rewarded_Video()
	{
		PlaySound.instance.PlayButtonSound ();
		StartCoroutine ("loadingVideo_text");
		AdsManager.Instance.ShowRewardedVideo (Grant_Rewarded);
	}

	/// <summary>
	/// Adds 1000 cash, persists it, refreshes the label and stops the loading animation.
	/// </summary>
	public void Grant_Rewarded(){
	
		Data_Utility.Total_Cash += 1000;
		Data_Utility.instance.Save_Data ();
		Data_Utility.instance.Load_Data ();
		show_Cash ();
		StopCoroutine ("loadingVideo_text");
		set_loading_text (loading_text_Video, string.Empty);
	}
	/// <summary>
	/// Runs 87 one-frame steps: the label cycles Loading, Loading., Loading.., Loading... every 5
	/// frames, shows "Video Not Found!" at step 61 and clears at step 81 unless Grant_Rewarded or
	/// Close_Rewarded_Dialogue stops it sooner.
	/// </summary>
	IEnumerator loadingVideo_text(){
		float i = 0;
		while(i <= 86) {
			i+= 1;
			if (i == 1) {
				set_loading_text (loading_text_Video, "Loading");
			}
			else if(i == 6){
				
				set_loading_text (loading_text_Video, "Loading.");
			}
			else if(i == 11){
				
				set_loading_text (loading_text_Video, "Loading..");
			}
			else if(i == 16){
				
				set_loading_text (loading_text_Video, "Loading...");
			}
			else if(i == 21){
				
				set_loading_text (loading_text_Video, "Loading");
			}
			else if(i == 26){
				
				set_loading_text (loading_text_Video, "Loading.");
			}
			else if(i == 31){
				
				set_loading_text (loading_text_Video, "Loading..");
			}
			else if(i == 36){
				
				set_loading_text (loading_text_Video, "Loading...");
			}
			else if(i == 41){
				
				set_loading_text (loading_text_Video, "Loading");
			}
			else if(i == 46){
				
				set_loading_text (loading_text_Video, "Loading.");
			}
			else if(i == 51){
				
				set_loading_text (loading_text_Video, "Loading..");
			}
			else if(i == 56){
				
				set_loading_text (loading_text_Video, "Loading...");
			}
			else if(i == 61){
				
				set_loading_text (loading_text_Video, "Video Not Found!");
			}
			else if(i == 81){
				
				set_loading_text (loading_text_Video, string.Empty);
			}
			yield return new WaitForSeconds (0.0f);
		}
		StopCoroutine ("loadingVideo_text");
	}

	void set_loading_text(Text tex , string st){

		// Writes only while the label is active in the hierarchy, so a hidden dialog keeps its old
		// text.
		if (tex.gameObject.activeInHierarchy) {

			tex.text = st;
		}

	}


	/// <summary>
	/// Shows the second banner when the Removeads pref is 0, reopens the mode selection dialog,
	/// hides the showroom and switches from the main camera to the menu camera.
	/// </summary>
	public void back_To_Menu()
	{
		if (PlayerPrefs.GetInt ("Removeads") == 0) {

			AdsManager.Instance.showBanner2 ();
		}

		Menu_Manager.instance.modeSelectionDialog.SetActive(true);
		this.gameObject.SetActive (false);

		if (mainCamera) {
			mainCamera.enabled = false;	
		}
		if (menuCamera) {
			menuCamera.enabled = true;
		}
		PlaySound.instance.PlayButtonSound ();
	}


	void show_Cash(){

	    if (Cash_text) {
			Cash_text.text = string.Empty + Data_Utility.Total_Cash;
		}
	}
	void Update()
	{

		// Lerp with factor 3.5 * deltaTime moves the camera a fixed share of the remaining gap
		// each frame; at 60 fps that is about 0.058 of the distance.
		if (engineonlerpPos)
		{
			camera_rotation.transform.position = Vector3.Lerp (camera_rotation.transform.position, lerpPosObj.transform.position, 3.5f * Time.deltaTime);
			camera_rotation.transform.rotation = Quaternion.Lerp (camera_rotation.transform.rotation, lerpPosObj.transform.rotation, 3.5f * Time.deltaTime);
		}
		else
		{
			camera_rotation.transform.position = Vector3.Lerp (camera_rotation.transform.position, lerpPosObjOrg.transform.position, 3.5f * Time.deltaTime);
			camera_rotation.transform.rotation = Quaternion.Lerp (camera_rotation.transform.rotation, lerpPosObjOrg.transform.rotation, 3.5f * Time.deltaTime);
		}

		if (speedDown)
		{

			// Adds 15 while the rate is between 0 and 175, so it climbs 0, 15, ... 180 and stays
			// at 180 degrees per second.
			if (speedWheelRotation >= 0 && speedWheelRotation <= 175)
			{
				speedWheelRotation = speedWheelRotation + 15;
			}



			// Cars 0 to 4 each have their own wheel object; any other index spins nothing.
			if (Data_Utility.Current_Player == 0)
			{
				car1Wheel.transform.Rotate (speedWheelRotation * Time.deltaTime, 0f, 0f);
			}
			else if (Data_Utility.Current_Player == 1)
			{
				car2Wheel.transform.Rotate (speedWheelRotation * Time.deltaTime, 0f, 0f);
			}
			else if (Data_Utility.Current_Player == 2)
			{
				car3Wheel.transform.Rotate (speedWheelRotation * Time.deltaTime, 0f, 0f);
			}
			else if (Data_Utility.Current_Player == 3)
			{
				car4Wheel.transform.Rotate (speedWheelRotation * Time.deltaTime, 0f, 0f);
			}
			else if (Data_Utility.Current_Player == 4)
			{
				car5Wheel.transform.Rotate (speedWheelRotation * Time.deltaTime, 0f, 0f);
			}
			print ("out of the condition show the speed " + speedWheelRotation);

		}

	}


	/// <summary>
	/// Press handler for the speed button: shows the first child of the current car's exhaust
	/// object and starts the wheel spin.
	/// </summary>
	public void speedDownFunction()
	{
		carsforsounds_exhaust [Data_Utility.Current_Player].transform.GetChild (0).gameObject.SetActive (true);

		speedDown = true;

		print ("check when current player ::: " + Data_Utility.Current_Player);
	}

	/// <summary>
	/// Release handler: hides that exhaust child and stops the spin without resetting the spin
	/// rate.
	/// </summary>
	public void speedUpFunction()
	{
		carsforsounds_exhaust [Data_Utility.Current_Player].transform.GetChild (0).gameObject.SetActive (false);
		speedDown = false;
	}

	public void breakDownFunction()
	{
		speedUp = true;
	}

	public void breakUpFunction()
	{
		speedUp = false;
	}


	/// <summary>
	/// Drift slider reads 1 when the car's second upgrade (slot car*3+2) is owned, 0.6 for only the
	/// first (car*3+1), and 0.2 otherwise; speed and brake sliders are fixed per car for indexes 0
	/// to 4.
	/// </summary>
	void show_Specs(){

		switch (Data_Utility.Current_Player) {

		case 0:
			if (Data_Utility._PlayerDrift [2] == 1) {
				
				Show_DriftVal (1);

			} else if (Data_Utility._PlayerDrift [1] == 1) {
				
				Show_DriftVal (0.6f);

			} else {

				Show_DriftVal (0.2f);

			}
			Speed_Slider.value = 0.5f;
			Brake_Slider.value = 0.3f;

			break;
		case 1:
			if (Data_Utility._PlayerDrift [5] == 1) {
				
				Show_DriftVal (1f);

			} else if (Data_Utility._PlayerDrift [4] == 1) {
				
				Show_DriftVal (0.6f);

			} else {
				
				Show_DriftVal (0.2f);

			}
			Speed_Slider.value = 0.6f;
			Brake_Slider.value = 0.4f;

			break;
		case 2:
			if (Data_Utility._PlayerDrift [8] == 1) {
				
				Show_DriftVal (1f);

			} else if (Data_Utility._PlayerDrift [7] == 1) {
				
				Show_DriftVal (0.6f);

			} else {
				
				Show_DriftVal (0.2f);

			}
			Speed_Slider.value = 0.7f;
			Brake_Slider.value = 0.5f;

			break;
		case 3:
			if (Data_Utility._PlayerDrift [11] == 1) {
				
				Show_DriftVal (1f);

			} else if (Data_Utility._PlayerDrift [10] == 1) {
				
				Show_DriftVal (0.6f);

			} else {

				Show_DriftVal (0.2f);

			}
			Speed_Slider.value = 0.75f;
			Brake_Slider.value = 0.65f;
			break;
		case 4:
			if (Data_Utility._PlayerDrift [14] == 1) {
				
				Show_DriftVal (1);

			} else if (Data_Utility._PlayerDrift [13] == 1) {
				
				Show_DriftVal (0.6f);

			} else {
				
				Show_DriftVal (0.2f);

			}
			Speed_Slider.value = 0.9f;
			Brake_Slider.value = 0.85f;
			break;

		}


	}
	void Show_DriftVal (float val){

		Drift_Slider.value = val;

	}

	/// <summary>
	/// Clears the Menu_Manager remove-ad flag before starting the purchase, then plays the button
	/// sound.
	/// </summary>
	public void Purchase_All_Cars(){
		
		Menu_Manager.isRemoveAd_click = false;
		Purchase_Manager.instance.Buy_Product ();
		PlaySound.instance.PlayButtonSound ();


	}


	/// <summary>
	/// Marks every car as owned and hides the buy-all button, saving and reloading once per car.
	/// </summary>
	public void Purchase_All_Cars_succeed(){
	
		if (purchase_AlCars_btn) {
			purchase_AlCars_btn.SetActive (false);
		}
		for (int i = 0; i < PlayerObj.Length; i++) {
			show_Specs ();
			Data_Utility._Player [i] = 1;
			Data_Utility.instance.Save_Data ();
			Data_Utility.instance.Load_Data ();
		}
	}
}
