using UnityEngine;

/// <summary>
/// Running score of the analytics example scene: each target hit adds to it, and the game over
/// reports the final score.
/// </summary>
public class GA_ExampleHighScore : MonoBehaviour {

	static int score;

	public static void AddScore(int points, string targetName, Vector3 position){
		score += points;
		Debug.Log("Hit " + targetName + " at " + position + ": +" + points + ", score " + score);
	}

	public static void GameOver(Vector3 position){
		Debug.Log("Game over at " + position + ", final score " + score);
	}
}
