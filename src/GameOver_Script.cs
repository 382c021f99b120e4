/*
 * Shows the game-over panel once the static gameOver flag is set elsewhere; the panel freezes time
 * and offers replay or a return to the main menu. Start clears the flag and restores the time
 * scale, since static values survive a level load. Both buttons reset the player's health to 200
 * and the time scale to 1 before loading a scene.
 */
using UnityEngine;

public class GameOver_Script : MonoBehaviour {

	//Create Vars
	private float originalWidth = 1024.0f;
	private float originalHeight = 768.0f;
	private Vector3 scale;
	private GUISkin skin;
	
	//Buttons Styles
	public GUIStyle bgLayerStyle;
	public GUIStyle replayGamesButtonSyle;
	public GUIStyle mainMenuButtonSyle;
	
	public static bool gameOver = false;
	public bool restarted;
	public bool called_mainMenu;

    public GUIStyle timerstyle;

	void Awake () {
	}
 	
	
	void Start ()
	{
		GameObject.Find("admob").SendMessage("RequestInterstitial");
		gameOver = false;
		Time.timeScale = 1;
	}
	
	//Create GUI
	void OnGUI ()
	{
		// Scaling from a 1024x768 layout lets every rect use fixed coordinates; at 2048x1536 the
		// scale is 2.
		scale.x = Screen.width/originalWidth;
		scale.y = Screen.height/originalHeight;
		scale.z = 1;
		
		Matrix4x4 svMat = GUI.matrix;
		
		GUI.skin = skin;
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);

		GUI.skin.button.fontSize = 20;

		if (gameOver) 
		{
			GameObject.Find("admob").SendMessage("ShowInterstitial");
			Time.timeScale = 0;
			// The 511x475 panel is centred in the reference layout at (256.5, 146.5).
			GUI.Box (new Rect((originalWidth-511)/2,(originalHeight- 475)/2,511, 475), string.Empty, bgLayerStyle);
			
			//Check For Button Click
            if (GUI.Button(new Rect(390, 390, 250, 90), string.Empty, replayGamesButtonSyle))//replay
			 {
                 restarted = true;
			 }
			
            if (GUI.Button(new Rect(390, 500, 250, 90), string.Empty, mainMenuButtonSyle))
			{
                called_mainMenu = true;
			}
			
			if(restarted)
			{
                PlayerController.playerHealtBarWidht = 200;
				Time.timeScale = 1;
				// Reloading the current scene runs Start again, which clears gameOver there as
				// well.
				Application.LoadLevel(Application.loadedLevel);
                restarted = false;
                gameOver = false;
			}
			
			if(called_mainMenu)
			{
				Time.timeScale = 1;
                PlayerController.playerHealtBarWidht = 200;
				Application.LoadLevel("MenuScene");
                GameObject.Find("admob").SendMessage("ShowInterstitial");
                gameOver = false;
                called_mainMenu = false;

			}

            if (StopWatch.timesUp)
            {
                GUI.Label(new Rect((originalWidth/2)-140, 310, 300, 50), "Times Up",timerstyle);
            }
			
			
		}
		
		// Restoring the saved matrix keeps the scaling from carrying over into other OnGUI code.
		GUI.matrix = svMat;
		
	}
	
	
	
}
