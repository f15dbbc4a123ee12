/*
 * Tracks a car's progress around a track through trigger colliders numbered in order, and turns
 * completed laps into race results. An instance with isPlayer set advances the static
 * player_Position, and any other instance advances opponent_Position. Because both counters are
 * static, each car's instance can compare its progress with the other car's. A checkpoint counts
 * only when its number is one past the last one counted. Reaching total_Positions ends a lap,
 * reports to Game_Manager according to the level type and resets the counter to 0. The player's
 * backward moves show a wrong-way image, and flags and snowballs are handled on the same trigger
 * and collision callbacks.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Lap_System : MonoBehaviour {

	/// <summary>
	/// Chooses which static counter this instance advances. Only a player instance hides and
	/// reveals the finish line and runs the wrong-way checks.
	/// </summary>
	public bool isPlayer;

	/// <summary>
	/// Holds the last checkpoint the player passed in order. It is 0 at the start of a race and
	/// after each lap, so the next valid checkpoint is "1".
	/// </summary>
	public static int player_Position=0;
	/// <summary>
	/// Number parsed from the name of the LapCollider most recently entered.
	/// </summary>
	private int temp_Pos=0;

	public static  int opponent_Position=0;

	/// <summary>
	/// Laps counted by this instance, compared with Game_Manager.instance.total_Laps.
	/// </summary>
	private int current_lap=0;
	private int[] track_Moved;


	
	/// <summary>
	/// The object named "finish". It is hidden a second after Awake and shown again when the player
	/// reaches checkpoint 67.
	/// </summary>
	private GameObject finish_line;

	/// <summary>
	/// Set when a Player-tagged car enters a "snowballsInstan" trigger. Start clears it, and
	/// nothing in this class clears it afterwards.
	/// </summary>
	public static bool playerTriggerWithBall =false;




	void Awake () {

		// Static values survive scene loads, so Awake resets them for each new race.
		player_Position=0;
		opponent_Position=0;
		temp_Pos=0;

		current_lap=0;
		if (isPlayer) {

			Invoke ("find_FinishLine",1.0f);

		}

	}


	/// <summary>
	/// A second direction counter, used only when a player checkpoint is neither one above nor one
	/// below player_Position. It starts at total_Positions, so crossing total_Positions-1 first is
	/// flagged as wrong way.
	/// </summary>
	int wrongWay_Position;
	GameObject wrongWayImage;
	Image wrongWayImage_Comp;
	Animator wrongWayAnim_Comp;

	Text Totalflag_text;

	void Start()
	{


		playerTriggerWithBall = false;
		wrongWay_Position=Game_Manager.instance.total_Positions;


		GetWrongWayImage ();

	



	}

	void GetWrongWayImage()
	{


		// Looked up by name. If it is absent, both enable and disable helpers do nothing, because
		// they test wrongWayImage first.
		wrongWayImage = GameObject.Find ("wrongway");
		if (!wrongWayImage) {

			print ("check if condition for text assign");
	

		} else {

			wrongWayImage_Comp = wrongWayImage.GetComponent<Image> ();
			wrongWayAnim_Comp = wrongWayImage.GetComponent<Animator> ();

			// The flag counter text is looked up only in flag-collection mode or in the listed
			// scenes. Elsewhere Totalflag_text stays null and flag pickups only update the count.
			if (Game_Manager.instance.current_Level_Type == Game_Manager.LevelType.flagCollection ||
			   Application.loadedLevelName == "Level2" ||
			   Application.loadedLevelName == "Level3" ||
			    Application.loadedLevelName == "Level4" ||
			    Application.loadedLevelName == "Level5" ||
			    Application.loadedLevelName == "Level6" ||
			    Application.loadedLevelName == "Level7" ||
			    Application.loadedLevelName == "Level8" ||
			    Application.loadedLevelName == "Level9" ||
				Application.loadedLevelName == "Level10" ||
				Application.loadedLevelName == "Level12" ||
				Application.loadedLevelName == "Level13" ||
				Application.loadedLevelName == "Level14")



			{

				Totalflag_text = GameObject.Find ("Totalflagtext").GetComponent<Text> ();
				print ("check total flag text assigned or not");


			}

		}




	}

	void Enable_WrongWayImageAnimation()
	{
		// The Image and its Animator are switched together, so the warning appears and animates as
		// one.
		if (wrongWayImage) {
			wrongWayImage_Comp.enabled = true;
			wrongWayAnim_Comp.enabled = true;

		}

	}

	void Disable_WrongWayImageAnimation()
	{

		if (wrongWayImage) {
			wrongWayImage_Comp.enabled = false;
			wrongWayAnim_Comp.enabled = false;

		}


	}




	void find_FinishLine()
	{
		finish_line = GameObject.Find ("finish");
		if (finish_line) {

			finish_line.SetActive (false);
	
		}




	}


	void Enable_finishLine()
	{


		if (finish_line) {

			finish_line.SetActive (true);

		}

	}





	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "LapCollider") {
		
			// Checkpoints are named by their integer order, for example "12". int.Parse throws on
			// any other name.
			temp_Pos = int.Parse (col.gameObject.name);
			
			

			if (isPlayer) {

				// Example: with player_Position 11, checkpoint "12" is accepted. If
				// total_Positions is 80, reaching "80" adds a lap and resets the counter to 0.
				if (temp_Pos == player_Position + 1) {
					player_Position = temp_Pos;
					Disable_WrongWayImageAnimation ();

		
					// Checkpoint 67 is a fixed number and reveals the finish line whatever
					// total_Positions is.
					if (player_Position == 67) {

						Enable_finishLine ();
	
					}

					if (player_Position == Game_Manager.instance.total_Positions) {

						current_lap++;

						if (Game_Manager.instance.current_Level_Type == Game_Manager.LevelType.flagCollection) {

							// Here player_Position equals total_Positions, so the comparison is
							// false only when the opponent is also at total_Positions. winNumber 0
							// means no car has claimed the win yet.
							if (player_Position > opponent_Position && Game_Manager.instance.winNumber == 0) {

								Game_Manager.instance.winNumber = 1;
								print ("when flag collected mode is on in if condition");
								Game_Manager.instance.Check_Flag_Level (true);

							} else {
								print ("when flag collected mode is on in if condition");
								Game_Manager.instance.Check_Flag_Level (false);

							}
						}

						// Drift races need current_lap to reach total_Laps. The first car to set
						// winNumber decides which Game_Manager check runs.
						if (Game_Manager.instance.current_Level_Type == Game_Manager.LevelType.Opponent_AndDrift && current_lap >= Game_Manager.instance.total_Laps) {
							if (player_Position > opponent_Position && Game_Manager.instance.winNumber == 0) {
								Game_Manager.instance.winNumber = 1;

								Game_Manager.instance.Check_Target_Skid_Points ();
								

							} else {
								Game_Manager.instance.Check_Target_Skid_Points_Lap ();

							}
						}
						// The reset comes after the result checks above because they compare
						// player_Position.
						player_Position = 0;
						if (Game_Manager.instance.current_Level_Type == Game_Manager.LevelType.SimpleDrift && current_lap >= Game_Manager.instance.total_Laps) {

							Game_Manager.instance.Check_Target_Skid_Points ();

					

						}
					}
				}
				else	if (temp_Pos == player_Position - 1) {


					// Stepping back one checkpoint moves player_Position back too, so driving
					// forward again passes that checkpoint in order. The warning is hidden after
					// three seconds.
					Enable_WrongWayImageAnimation ();
					Invoke ("Disable_WrongWayImageAnimation", 3.0f);
					player_Position = temp_Pos;
				} else if (temp_Pos <= Game_Manager.instance.total_Positions) {

					// Example: with wrongWay_Position 80, hitting "79" shows the warning and
					// stores 79, and hitting "80" then hides it. At 1 the counter wraps to
					// total_Positions.
					if (temp_Pos == wrongWay_Position - 1) {
						wrongWay_Position = temp_Pos;
						Enable_WrongWayImageAnimation ();
						Invoke ("Disable_WrongWayImageAnimation", 3.0f);


					} else if (temp_Pos == wrongWay_Position + 1) {
						wrongWay_Position = temp_Pos;
						Disable_WrongWayImageAnimation ();

					} else if (wrongWay_Position == 1) {
						wrongWay_Position = Game_Manager.instance.total_Positions;

					}




				}

			} 
			else {
				// The opponent only advances on in-order checkpoints; any other checkpoint it hits
				// is ignored.
				if (temp_Pos == opponent_Position + 1) {
					opponent_Position = temp_Pos;
					if (opponent_Position == Game_Manager.instance.total_Positions) {

						current_lap++;

						// When the opponent finishes a lap first in flag mode, winNumber becomes
						// 2. That blocks the player's winNumber==0 branch, so the player gets
						// Check_Flag_Level(false).
						if (Game_Manager.instance.current_Level_Type == Game_Manager.LevelType.flagCollection && opponent_Position > player_Position && Game_Manager.instance.winNumber == 0) {

							Game_Manager.instance.winNumber = 2;
						}

						if (Game_Manager.instance.current_Level_Type == Game_Manager.LevelType.Opponent_AndDrift && opponent_Position > player_Position && current_lap >= Game_Manager.instance.total_Laps && Game_Manager.instance.winNumber == 0) {

							Game_Manager.instance.winNumber = 2;
							// Stops the opponent's engine once it has won the race.
							GetComponent<RCC_CarControllerV3>().KillOrStartEngine ();
						}

						opponent_Position = 0;
						// Uses == so the engine is toggled only on the lap that equals total_Laps.
						if (Game_Manager.instance.current_Level_Type == Game_Manager.LevelType.SimpleDrift && Game_Manager.instance.total_Laps == current_lap)
							GetComponent<RCC_CarControllerV3>().KillOrStartEngine ();

					}

				}
			}
		
		}
		else if (col.gameObject.tag == "flag") {
			// Only Player-tagged cars remove flags, and only an isPlayer instance counts them.
			if (this.gameObject.tag == "Player") {

				if (isPlayer) {

					Game_Manager.instance.flagCollected++;
					print ("Flags collected before text condition : " + Game_Manager.instance.flagCollected);
					if (Totalflag_text) {

						Totalflag_text.text = Game_Manager.instance.flagCollected.ToString ();
						print ("Flags collected : " + Game_Manager.instance.flagCollected);

					}

					Destroy (col.gameObject);
				
				} else {
					
					Destroy (col.gameObject);
				}
			}
		}
		else if (col.gameObject.tag == "snowballsInstan") {
			
			if (this.gameObject.tag == "Player") {
				
				playerTriggerWithBall = true;

			}
		}
	}

	void OnCollisionEnter(Collision bodyCol)
	{
		if (bodyCol.gameObject.tag == "snowball") {

			if (this.gameObject.tag == "Player") {
				// Body contact with a "snowball" fails the game directly through current_Status.
				Game_Manager.instance.current_Status = Game_Manager.GameStatus.Game_Failed;
				print ("when player collides with the ball");

			}
		}

	}

}
