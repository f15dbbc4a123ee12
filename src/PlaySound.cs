/*
 * Scene audio hub, published as the static instance in Awake. Looping music sources follow
 * MyAudioSettings.background, and effect sources are enabled or disabled by soundEffects.
 * PlayButtonSound plays the click clip on the first effect source. PlayEffect is the shared player
 * behind all of these.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

	public GameObject[] gameplaySounds;

	public GameObject previousBtn;
	public GameObject playPause;
	public GameObject pausePlay;
	public GameObject nextBtn;

	private int count_Music;
	private bool music_onoff;

	public AudioSource[] awakeAudioSources;
	public AudioSource [] awakeSoundSources;


	public AudioClip buttonClickSound;
	public AudioClip countDownClip;
	public AudioClip LetsGoClip;

	public static PlaySound instance;


	public GameObject main_camera;



	void Awake()
	{
		music_onoff = false;
		count_Music = 2;
		instance =this;
		BgMusicCheck ();
		soundCheck ();

	}


	void Start () {



			// Running the check again in Start does not restart music that is already playing,
			// because of the isPlaying guard.
			BgMusicCheck ();


		// Key "sounds" 1 is muted, as Menu_Manager stores it.
		AudioListener.volume = PlayerPrefs.GetInt ("sounds") == 1 ? 0 : 1;

	}
		
	
	public static void PlayEffect(AudioSource audioSrc, AudioClip clip = null, float volume = 1.0f, bool loop = false)
	{
		// With loop true the clip argument is ignored and the source plays its own clip. If
		// neither a clip nor the source's clip is set, nothing plays.
		if (loop)
		{
			audioSrc.Play ();
		}
		else if(clip)
		{
			audioSrc.PlayOneShot (clip, volume);
		}
		else if(audioSrc.clip)
		{
			audioSrc.PlayOneShot (audioSrc.clip, volume);
		}

	}



	public static void PlayOneShot(AudioSource audioSrc, AudioClip clip = null, float volume = 1.0f, bool loop = false)
	{
		PlayEffect (audioSrc, clip, volume, loop);
	}



	public void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1.0f)
	{
		if (clip) 
		{
			AudioSource.PlayClipAtPoint (clip, position, volume);
		}	
	}





	public void BgMusicCheck()
	{
		for (int i = 0; i < awakeAudioSources.Length; i++) {
			if (MyAudioSettings.background == 1) {
				if (!awakeAudioSources [i].isPlaying)
					PlayEffect (awakeAudioSources [i], null, 1.0f, true);
			} else {
				// Stop rather than Pause, so music that is switched back on restarts from the
				// beginning.
				awakeAudioSources [i].Stop ();
			}
		}
	}



	public void soundCheck()
	{
		for (int i = 0; i < awakeSoundSources.Length; i++) {
			awakeSoundSources [i].enabled = MyAudioSettings.soundEffects == 1;
		}
	}


	public void PauseBgMusic()
	{
				for (int i = 0; i < awakeAudioSources.Length; i++) {
			
					awakeAudioSources [i].Pause ();
				}
	}



	public void PlayButtonSound()
	{
		// Needs at least one effect source, and is skipped while effects are off.
		if (MyAudioSettings.soundEffects == 1)
			PlayEffect (awakeSoundSources [0], buttonClickSound);
	}

	public void PlayCountDownSound()
	{
	}

	public void PlayLetsGoSound()
	{
	}








}
