/*
 * Drives a one-at-a-time level picker around the shared cursor Data_Utility._Current_Level.
 * Next_Level and Previous_Level move the cursor within Data_Utility._Level, and
 * get_unlocked_levels refreshes the preview sprite, lock overlay, arrow buttons and objective text
 * from it. Load_level refuses a locked level and otherwise hands a "Level" plus index scene name
 * to the loading panel's Splash. Start schedules Set_Objectives at 0.1 s before
 * get_unlocked_levels at 0.11 s, because the refresh reads Objective.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Level_Screen : MonoBehaviour {

	public Image level_Image;
	public Sprite[] levels_Sprites;

	public GameObject locked_Image;

	public Text level_Objective_Text;

	public string[] Objective;


	public GameObject loadingPanel;

	public GameObject more_levels_text;

	public GameObject Previous_Btn,Next_Btn,start_button;
	int levelscreen_=1;

	public Text missions_text;

	public GameObject store_Panel;



	void Start () 
	{
		
			// Runs 0.01 s after Set_Objectives, so Objective is filled before level_Switch_Btns
			// indexes it.
			Invoke ("get_unlocked_levels",0.11f);
		
	
		Invoke ("Set_Objectives", 0.1f);

	}

	void Set_Objectives()
	{


		// Sized by the level count, but only the first ten entries get text; any later entries
		// stay null.
		Objective = new string[Data_Utility._Level.Length];


		Objective [0] = "Objective 1";

		Objective [1] = "Objective 2";

		Objective [2] = "Objective 3";

		Objective [3] = "Objective 4";

		Objective [4] = "Objective 5";

		Objective [5] = "Objective 6";

		Objective [6] = "Objective 7";
		
		Objective [7] = "Objective 8";

		Objective [8] = "Objective 9";

		Objective [9] = "Objective 10";


	}


	void get_unlocked_levels()
	{
		
		
		// levels_Sprites is indexed by the level number, so it needs one sprite per level.
		level_Image.sprite = levels_Sprites [Data_Utility._Current_Level];
		

		// A stored 1 means unlocked; any other value shows the lock overlay.
		if (Data_Utility._Level [Data_Utility._Current_Level] == 1) {
			locked_Image.SetActive (false);


		}
	

		else
		{
			locked_Image.SetActive (true);
		}

		level_Switch_Btns ();


	}

	void level_Switch_Btns()
	{


		// Example: with 11 levels, index 0 hides Previous, index 10 hides Next, and indices 1 to 9
		// show both.
		if (Data_Utility._Current_Level == 0) {

			Previous_Btn.SetActive (false);
			Next_Btn.SetActive (true);


		} else if (Data_Utility._Current_Level == Data_Utility._Level.Length - 1) {


			Previous_Btn.SetActive (true);
			Next_Btn.SetActive (false);
		} else {
			Previous_Btn.SetActive (true);
			Next_Btn.SetActive (true);


		}


		if (level_Objective_Text) {

			level_Objective_Text.text = Objective [Data_Utility._Current_Level];

		}

	}






	void hide_text()
	{
		if (more_levels_text) {
		
			more_levels_text.SetActive (false);
		
		}
	}


	public void Load_level()
	{
		// Each case returns early when its level is not unlocked. An index outside 0 to 10 matches
		// no case and loads without a check.
		switch (Data_Utility._Current_Level) {

		case 0:
			

			if (Data_Utility._Level [0] != 1) {
		
				return;
		
			}


			break;


		case 1:
			

			if (Data_Utility._Level [1] != 1) {
			
				return;
			}

			break;



		case 2:
			

			if (Data_Utility._Level [2] != 1) {
			
				return;
			}


			break;


		case 3:

			if (Data_Utility._Level [3] != 1) {
			
				return;
			}

			break;




		case 4:

			if (Data_Utility._Level [4] != 1) {
				
				return;
			}

			break;



		case 5:

			if (Data_Utility._Level [5] != 1) {
				
				return;
			}

			break;


		case 6:

			if (Data_Utility._Level [6] != 1) {
			
				return;
			}

			// Level 6 also shows the more-levels text, which hide_text removes one second later.
			if (more_levels_text) {
				
				more_levels_text.SetActive (true);
				
			}

			Invoke ("hide_text", 1f);


			break;


		case 7:

			if (Data_Utility._Level [7] != 1) {
				
				return;
			}

			break;



		case 8:

			if (Data_Utility._Level [8] != 1) {
				
				return;
			}

			break;


		case 9:

			if (Data_Utility._Level [9] != 1) {
				
				return;
			}

			break;



		case 10:

			if (Data_Utility._Level [10] != 1) {
				
				return;
			}

	 


			break;
		}

		if (loadingPanel) {

			loadingPanel.SetActive (true);


		}

		// The scene name comes from the index, so index 3 gives "Level3".
		loadingPanel.GetComponent<Splash> ().level_name = "Level" + Data_Utility._Current_Level;

		if (Game_Manager.isLoadingADShow) {
		
			// Clears the flag Menu_Manager.Start reads to decide whether to open straight on the
			// store.
			Game_Manager.isLoadingADShow = false;

		}

		hide_NativeLarge ();


		PlaySound.instance.PlayButtonSound ();

	}


	public void Next_Level()
	{



		// Clamped so the cursor never passes the last level; the button sound plays even when the
		// cursor does not move.
		if (Data_Utility._Current_Level < Data_Utility._Level.Length-1 ) {
			Data_Utility._Current_Level++;
			get_unlocked_levels ();

		}
		PlaySound.instance.PlayButtonSound ();


	}


	public void Previous_Level()
	{
	


		if (Data_Utility._Current_Level > 0) {
			Data_Utility._Current_Level--;
			get_unlocked_levels ();

		}


		PlaySound.instance.PlayButtonSound ();
	}

	void Update () {
		
	
	}




	void show_admob_int()
	{
		
		if (!Data_Utility.instance.isShowAds)
			return;




	}


	void hide_NativeLarge()
	{
		
		if (!Data_Utility.instance.isShowAds)
			return;
	


	}


	void hide_Banner()
	{


		if (!Data_Utility.instance.isShowAds)
			return;




	}



	public void Back_To_Store(){
	
		// Hands control back to the store panel and hides this picker.
		store_Panel.SetActive (true);
		gameObject.SetActive (false);
		PlaySound.instance.PlayButtonSound();

	}

}
