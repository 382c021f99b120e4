using UnityEngine;

/// <summary>
/// Round timer; when the round's seconds run out the game is over with "Times Up".
/// </summary>
public class StopWatch : MonoBehaviour {

	public static bool timesUp;
	public float roundTime = 60.0f;

	void Start () {
		// Static, so it is cleared for the new round.
		timesUp = false;
	}

	void Update () {
		roundTime -= Time.deltaTime;
		if (roundTime <= 0)
		{
			timesUp = true;
			GameOver_Script.gameOver = true;
		}
	}
}
