/*
 * Loads the music and sound-effect switches from PlayerPrefs into static ints, where 1 is on and 0
 * is off. On first run it stores 1 as the default, and it offers toggles that flip the stored
 * values.
 */
using UnityEngine;

public class MyAudioSettings : MonoBehaviour{

	public static int background=1;
	public static int soundEffects=1;

	void Awake(){

		AudioListener.volume = 0;

		if (PlayerPrefs.HasKey ("SFX")) {
			soundEffects = PlayerPrefs.GetInt ("SFX");

		} else {

			PlayerPrefs.SetInt ("SFX", 1);
			PlayerPrefs.Save ();
			soundEffects = PlayerPrefs.GetInt ("SFX");
		
		}


		if (PlayerPrefs.HasKey ("BackgroundSound")) {
			background = PlayerPrefs.GetInt ("BackgroundSound"); 

		} 
		else {

			PlayerPrefs.SetInt ("BackgroundSound", 1);
			PlayerPrefs.Save ();
			background = PlayerPrefs.GetInt ("BackgroundSound"); 

		
		}
		// The volume ends at 1 whatever the switches say; they act on audio sources elsewhere.
		AudioListener.volume = 1;

	}



	public static int ToggleSaveSoundEffectsSettings() 
	{

		// Stores the opposite of the static value without updating the static, which keeps its old
		// value until a caller assigns the returned one.
		PlayerPrefs.SetInt("SFX", 1 - soundEffects);

		PlayerPrefs.Save ();

		return PlayerPrefs.GetInt("SFX"); 
	}



	public static int ToggleSaveBackgroundSoundSettings() 
	{

		PlayerPrefs.SetInt("BackgroundSound", 1 - background); 

		PlayerPrefs.Save ();

		return PlayerPrefs.GetInt("BackgroundSound"); 
	}


}
