/*
 * Runs a match between two line players and a ball: a countdown starts the first round, and then
 * each physics step grows the progress bar on the ball's side and shrinks the other. A bar passing
 * scale 1 wins the round, hides the ball and shows the tally, and rounds restart until one side
 * reaches matchAmount, after which a result and a second countdown come before scene 0 loads. The
 * static playerIsWhite flag picks in Awake which player is human and which is AI, and which side's
 * win reads as the player's.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityStandardAssets._2D;

public class Game : MonoBehaviour {

	public Thing playerWhite;
	public Thing playerBlack;

	public int matchAmount = 3;

	public int leftWins = 0;
	public int rightWins = 0;

	public Transform leftProgress;
	public Transform rightProgress;

	public GameObject controls;

	public Vector3 lowestLeftScale = Vector3.zero;
	public Vector3 maxLeftScale;
	public Vector3 lowestRightScale;
	public Vector3 maxRightScale;

	public GameObject ball;
	public Text score;
	public Text result;
	private Round currentRound;

	public static Game instance;
	public bool isPlaying;

	public string playerWinsString = "YOU WIN";
	public string playerLoseString = "YOU LOSE";

	public Camera2DFollow cam;

	/// <summary>
	/// Seconds shown before the first round; LoadMenu reuses it, resetting it to 5 from a negative
	/// value.
	/// </summary>
	private int countDown = 3;

	void Awake(){
		instance = this;
		if (playerIsWhite){
			playerBlack.controlType = Control.AI;
			playerWhite.controlType = Control.Human;
		}
		else {
			playerBlack.controlType = Control.Human;
			playerWhite.controlType = Control.AI;
		}
	}

	public float leftScore = 0;
	public float rightScore = 0;

	public static bool playerIsWhite;

	void Start () {
		ShowTimer();
		result.gameObject.SetActive(false);
		controls.SetActive(false);
		playerWhite.canMove = false;
		playerBlack.canMove = false;
	}

	private void ShowTimer(){
		score.text = countDown != 0 ? countDown.ToString() : "GO!";



		countDown--;
		// Shows 3, 2, 1, GO!; after GO! the value drops to -1, and the round starts a second
		// later.
		if (countDown < 0) {
			Invoke("StartNewRound", 1f);
		} else {
			Invoke("ShowTimer", 1f);
		}
	}

	void OnLevelWasLoaded(){
		Advertisement.Show("on1LevelLoaded");
	}

	void FixedUpdate(){

		if (isPlaying){
			if (ball.transform.position.x < 0){
				// The score rises 0.15 per step on the ball's side and falls 0.1 on the other
				// side, floored at 0 below; at x exactly 0 both fall.
				leftScore += 0.15f;
			}
			else {
				leftScore -= 0.1f;
			}

			if (ball.transform.position.x > 0){
				rightScore += 0.15f;
			}
			else {
				rightScore -= 0.1f;
			}

			if (leftScore < 0)
				leftScore = 0;
			if (rightScore < 0)
				rightScore = 0;

			// The target scale is the score times 0.01, so a score above 100 is needed; the bar
			// moves at most 0.01 per step, lagging the score, and the left x is negated to mirror
			// it.
			Vector3 leftScale = new Vector3(leftScore, leftScore, 0)* 0.01f;
			leftScale.x = - leftScale.x;
			leftScale.z = leftProgress.transform.localScale.z;
			leftProgress.localScale = Vector3.MoveTowards(leftProgress.localScale ,leftScale, 0.01f);

			Vector3 rightScale = new Vector3(rightScore, rightScore, 0)* 0.01f;
			rightScale.z = rightProgress.transform.localScale.z;
			rightProgress.localScale = Vector3.MoveTowards(rightProgress.localScale, rightScale, 0.01f);

			if (Mathf.Abs(leftProgress.localScale.y) > 1f){
				LeftWin();
			}

			if (Mathf.Abs(rightProgress.localScale.y) > 1f){
				RightWin();
			}
		}

		// Runs between rounds too, so the camera keeps framing every head and the ball.
		List<Transform> transforms = new List<Transform>();
		transforms.AddRange(playerWhite.line.ConvertAll<Transform>(GetTransform));
		transforms.AddRange(playerBlack.line.ConvertAll<Transform>(GetTransform));
		transforms.Add(ball.transform);
		cam.targets = transforms.ToArray();
	}

	private Transform GetTransform(MonoBehaviour mb){
		return mb.transform;
	}

	public void LeftWin(){
		leftWins++;
		SomebodyWin();
	}

	public void RightWin(){
		rightWins++;
		SomebodyWin();
	}

	private void SomebodyWin(){
		isPlaying = false;
		
		ball.gameObject.SetActive(false);

		ShowScore();
	}

	private void StartNewRound(){
		AdsControl();
		
		ball.SetActive(true);
		
		ball.transform.position = Vector3.zero;
		
		rightScore = 0;
		leftScore = 0;
		
		isPlaying = true;
		
		result.gameObject.SetActive(false);
		
		controls.SetActive(true);
		
		playerWhite.canMove = true;
		playerBlack.canMove = true;
		
		score.gameObject.SetActive(false);
	}

	private void ShowScore(){
		score.text = leftWins.ToString() + " : " + rightWins.ToString();
		score.gameObject.SetActive(true);
		
		if (leftWins < matchAmount && rightWins < matchAmount){
			Invoke("HideScore", 2);
		}
		else {
			if (playerIsWhite){
				result.text = (leftWins > rightWins) ? playerWinsString : playerLoseString;
			}
			else{
				result.text = (leftWins > rightWins) ? playerLoseString : playerWinsString;
				
			}
			result.gameObject.SetActive(true);
			
			result.text += System.Environment.NewLine;
			
			Invoke("LoadMenu", 1f);
		}
	}

	private void HideScore(){
		StartNewRound();
	}

	private void LoadMenu(){
		// countDown is -1 after the intro, so the first call resets it to 5 and drops it to 4; it
		// appends 4, 3, 2 and 1, then loads the menu when it falls below 1.
		if (countDown < 0)
			countDown = 5;
		
		countDown --;
		
		if (countDown < 1) {
			Application.LoadLevel(0);
		} else {
			result.text += countDown.ToString() + "... ";
			Invoke("LoadMenu", 1f);
		}
	}

	private void AdsControl(){
		// Shows a numbered placement after the first through fifth finished rounds, each only if
		// ads report ready.
		if (leftWins + rightWins == 1 && Advertisement.IsReady()){
			Advertisement.Show("on1Win");
		}
		if (leftWins + rightWins == 2 && Advertisement.IsReady()){
			Advertisement.Show("on2Win");
		}
		
		if (leftWins + rightWins == 3 && Advertisement.IsReady()){
			Advertisement.Show("on3Win");
		}
		
		if (leftWins + rightWins == 4 && Advertisement.IsReady()){
			Advertisement.Show("on4Win");
		}
		
		if (leftWins + rightWins == 5 && Advertisement.IsReady()){
			Advertisement.Show("on5Win");
		}
	}
}
