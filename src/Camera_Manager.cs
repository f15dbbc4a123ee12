using UnityEngine;

/// <summary>
/// Sits on the car. camera_NO is static, so the chosen view carries over to the next car.
/// </summary>
public class Camera_Manager : MonoBehaviour {

	public static int camera_NO;

	public GameObject[] player_Cameras;

	public void switch_camera () {
		for (int i = 0; i < player_Cameras.Length; i++) {
			player_Cameras [i].SetActive (i == camera_NO);
		}
	}
}
