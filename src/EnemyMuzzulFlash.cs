using UnityEngine;

/// <summary>
/// Shows the enemy muzzle flash for one frame each time EnemyAI sets the flag.
/// </summary>
public class EnemyMuzzulFlash : MonoBehaviour {
	public bool enemyMuzzulFlash = false;
	// Use this for initialization
	void Start () {
	enemyMuzzulFlash = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(enemyMuzzulFlash)
		{

			gameObject.renderer.enabled = true;
			// Cleared after one frame so each shot flashes exactly once.
			enemyMuzzulFlash =false;
		}
		else
		{
			gameObject.renderer.enabled = false;
		}
	}
}
