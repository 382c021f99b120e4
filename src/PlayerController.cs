using UnityEngine;

/// <summary>
/// Player's health bar and fire button on a 1024x768 virtual canvas scaled to the screen.
/// </summary>
public class PlayerController : MonoBehaviour {

	//for Scalling of GUI
	private float originalWidth = 1024.0f;
	private float originalHeight = 768.0f;
	private Vector3 scale;

	/// <summary>
	/// Static so enemies, the pickup and the menus reach it; Start leaves it alone, since those
	/// refill it before a load.
	/// </summary>
	public static float playerHealtBarWidht = 200;

	public GUIStyle healthBarStyle;
	public GUIStyle fireButtonStyle;
	public Transform playerCamera;
	public RaycastHit hit;

	void Update () {
		if (playerHealtBarWidht <= 0)
		{
			GameOver_Script.gameOver = true;
		}
	}

	void Fire () {
		MuzzulFlash.playerMuzzulFlash = true;

		if (Physics.Raycast(playerCamera.position, playerCamera.forward, out hit, Mathf.Infinity))
		{
			// The head is a child of the enemy and holds HeadShot; the body holds EnemyAI.
			if (hit.transform.GetComponent<HeadShot>())
			{
				hit.transform.parent.GetComponent<EnemyAI>().EnemyHeadShot();
			}
			else if (hit.transform.GetComponent<EnemyAI>())
			{
				hit.transform.GetComponent<EnemyAI>().EnemyBodyShot();
			}
		}
	}

	void OnGUI () {
		scale.x = Screen.width/originalWidth;
		scale.y = Screen.height/originalHeight;
		scale.z = 1;

		Matrix4x4 svMat = GUI.matrix;

		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);

		GUI.Box (new Rect(20, 20, playerHealtBarWidht, 30), string.Empty, healthBarStyle);

		if (GUI.Button (new Rect(originalWidth - 200, originalHeight - 200, 150, 150), string.Empty, fireButtonStyle))
		{
			Fire();
		}

		GUI.matrix = svMat;
	}
}
