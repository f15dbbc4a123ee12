/*
 * Level grid for two modes. On Start it makes the snow or mountains buttons interactable up to the
 * progress saved under "ALLLEVELSSNOW" or "ALLLEVELSHILL". Which grid is used depends on
 * Menu_Manager.modeSelectionInt (2 for snow, 1 for mountains) and on which grid is active.
 * Load_Level records the chosen number, swaps the store for the loading panel and names the scene
 * for Splash.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level_ScreenSimple : MonoBehaviour {

	/// <summary>
	/// Static copy of the chosen level number, reset to 0 on each Start.
	/// </summary>
	public static int levelsNumberF;

	public int Last_LevelNumber = 10;

	public GameObject snowAllLevels;
	public GameObject mountainsAllLevels;

	public GameObject[] locked_Images;

	public GameObject[] Levels_Images;

	public GameObject more_levels_text;

	public GameObject store_Panel;

	public GameObject loadingPanel;
	public GameObject morelevels_text;

	public GameObject unlockAllLevelsBtn;
	void Start () 
	{

		levelsNumberF = 0;
		if (snowAllLevels.activeSelf == true && Menu_Manager.modeSelectionInt == 2) {


			// The loop is inclusive, so saved progress 3 unlocks children 0 to 3. Children past
			// index 14 are never touched, which caps this at 15 buttons.
			for (int i = 0; i <= PlayerPrefs.GetInt ("ALLLEVELSSNOW"); i++) {

				if (i <= 14) {

					snowAllLevels.transform.GetChild (i).GetComponent<Button> ().
						interactable = true;

				}

				print ("level complete check for hill on level selection panel : " + PlayerPrefs.GetInt ("ALLLEVELSHILL"));

			}
		
		} else if (mountainsAllLevels.activeSelf == true && Menu_Manager.modeSelectionInt == 1) {
			for (int i = 0; i <= PlayerPrefs.GetInt ("ALLLEVELSHILL"); i++) {

				if (i <= 14) {
					print ("i value check : " + i);

					mountainsAllLevels.transform.GetChild (i).GetComponent<Button> ().
						interactable = true;

				}

			}
		}
	}

	void Update () {
		
	
	}

	public void Load_Level(int level_No)
	{
		levelsNumberF = level_No;

		store_Panel.SetActive(false);
		loadingPanel.SetActive(true);

		// "Removeads" 0, which is also the value when the key is missing, means ads are still
		// shown.
		if (PlayerPrefs.GetInt ("Removeads") == 0) {
			AdsManager.Instance.showBanner1 ();
			AdsManager.Instance.ShowInterstitail ();
		}


	

		loadingPanel.GetComponent<Splash> ().level_name = "Level" + level_No;


		}


	IEnumerator hide_morelevels_text()
	{

		// Counts up in 0.2 steps to 6.0, yielding a zero-second wait each time. That is about 30
		// frames before the text is hidden.
		float j = 0.0f;

		while (j < 6.0f) {

			j += 0.2f;

			yield return new WaitForSeconds (0.0f);

		}

		if (morelevels_text) {
			
			morelevels_text.SetActive (false);

		}

	}



	void initialize_banner_Left()
	{

		hide_Banner ();


	}


	void show_admob_int()
	{



			//Call AdMob Interstitial

		AdsManager.Instance.ShowInterstitail();




	}


	void hide_NativeLarge()
	{
	


	}


	void hide_Banner()
	{




	}

	public void Back_To_Store(){

	
		store_Panel.SetActive(true);
		gameObject.SetActive (false);
		PlaySound.instance.PlayButtonSound();
		// The interstitial on leaving is skipped once ads are removed.
		if (PlayerPrefs.GetInt ("Removeads") == 0) {
			AdsManager.Instance.ShowInterstitail();
		}
	}

}
