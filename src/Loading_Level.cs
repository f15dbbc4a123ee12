using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;




public class Loading_Level : MonoBehaviour {

	public Slider loadingSlider;

	[Range(0.01f,0.2f)]
	public float loading_Speed=0.01f;

	public bool isTempLoading;
	public static bool nextLevelInc;
	void Start () {

		nextLevelInc = false;


	}

	/// <summary>
	/// Static, so only the first loading screen in a run shows an interstitial. Every later one
	/// loads faster instead.
	/// </summary>
	public static bool isInterstitial = true;

	void OnEnable()
	{

		StartCoroutine ("_Update");
		show_interstitial ();

	}

	void OnDisable()
	{

		StopCoroutine ("_Update");

	}


	void show_interstitial()
	{
		if (isInterstitial == true) {
			
			isInterstitial = false;

			Invoke ("show_admob_int", 0.2f);

		} else {

			// Speed 0.1 takes about 11 frames to reach 1.08, while the default 0.01 takes about
			// 108.
			loading_Speed = 0.1f;

		}

	
	}


	void show_admob_int()
	{

		if (!Data_Utility.instance.isShowAds)
			return;

		AdsManager.Instance.ShowInterstitail();

	}


	IEnumerator _Update()
	{

		float j = 0.0f;
		
		// Runs slightly past 1 so the bar stays visibly full for a frame or so before the next
		// scene loads. WaitForSeconds(0) advances one frame per step.
		while (j < 1.08) {

			j += loading_Speed;
			loadingSlider.value = j;
			yield return new WaitForSeconds (0.0f);

		}

		// this temp loading is used to desable the loading sceen once the level is loaded from the mission screen

		if (isTempLoading) {
			gameObject.SetActive (false);
			if (Application.loadedLevelName == "Store") {
				print ("when loading screen completes");
				if (PlayerPrefs.GetInt ("Removeads") == 0) {
					AdsManager.Instance.hideBanner1 ();

				}
			} 

		}


		else if (Game_Manager.homebool == true) {

			SceneManager.LoadScene (Game_Manager.instance.LevelSceneName);
			Game_Manager.homebool = false;

		} else if (Game_Manager.nextbool == true) {

			// Next after Level9, the level that sets a mode's progress to 10, sends the player to the
			// store instead of the next build-index scene.
			if (Application.loadedLevelName == "Level9") {
				
				Application.LoadLevel ("Store");
			} else {
				Application.LoadLevel (Application.loadedLevel + 1);
			}
		

			Game_Manager.nextbool = false;

		}

		StopCoroutine ("_Update");

	}






}
