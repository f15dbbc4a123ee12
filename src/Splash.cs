/*
 * Fills the slider by loading_Speed every frame once the object is enabled, then loads the named
 * level or the Store scene; for five known level names it also logs a Firebase Analytics event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using Firebase.Analytics;
using Firebase;

public class Splash : MonoBehaviour {

    public Slider loadingSlider;
    [Range(0.01f, 0.2f)]
    public float loading_Speed = 0.01f;

    public bool isGameLevel;
    public string level_name;

    void OnEnable()
    {
        StartCoroutine("_Update");
    }

    IEnumerator _Update()
    {
        float loadingProgress = 0f;
        // The limit of 1.08 overshoots the slider's usual 0 to 1 range, so the bar stays full for
        // a few more frames; at 0.01 per step this takes about 108 frames.
        while(loadingProgress < 1.08)
        {
            loadingProgress += loading_Speed;
            loadingSlider.value = loadingProgress;
            yield return new WaitForSeconds(0f);
        }
        
        if(isGameLevel)
        {
            SceneManager.LoadScene(level_name);
            // LoadScene switches scenes only at the end of the frame, so the event below is still
            // logged from this script.
            if (level_name == "Level0"){
                 FirebaseAnalytics.LogEvent("driftcar_levelone");
            } else if (level_name == "Level1") {
                 FirebaseAnalytics.LogEvent("driftcar_leveltwo");
            } else if (level_name == "Level2") {
                 FirebaseAnalytics.LogEvent("driftcar_levelthree");
            } else if (level_name == "Level3") {
                 FirebaseAnalytics.LogEvent("driftcar_levelfour");
            } else if (level_name == "Level4") {
                 FirebaseAnalytics.LogEvent("driftcar_levelcomplfive");
            }
            
        }
        else
        {
            SceneManager.LoadScene("Store");
        }
        StopCoroutine("_Update");
    }

}
