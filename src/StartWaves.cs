using UnityEngine;

/// <summary>
/// Spawns a wave, one enemy per spawn point, each time the last one is counted dead.
/// </summary>
public class StartWaves : MonoBehaviour {

	public static int EnemiesCounter;
	public static int EnemiesDie;

	public GameObject enemy;
	public Transform[] spawnPoints;

	void Start () {
		// Statics survive scene loads.
		EnemiesCounter = 0;
		EnemiesDie = 0;
	}

	void Update () {
		if (EnemiesCounter == 0)
		{
			foreach (Transform spawnPoint in spawnPoints)
			{
				Instantiate(enemy, spawnPoint.position, spawnPoint.rotation);
			}
			EnemiesCounter = spawnPoints.Length;
		}
	}
}
