/*
 * Pause menu: Escape sets the static paused flag, and while it is set OnGUI stops time and draws a
 * panel with resume, replay and main-menu buttons. Resume only restores the time scale and clears
 * the flag; the other two load a scene. Start resets the flag and time scale because the static
 * value outlives a scene load.
 */
using UnityEngine;

public class PauseController_Script : MonoBehaviour {


	//Create Vars
	private float originalWidth = 1024.0f;
	private float originalHeight = 768.0f;
	private Vector3 scale;
	private GUISkin skin;
	
	
	//Buttons Styles
	public GUIStyle bgLayerStyle;
	public GUIStyle resumeButtonSyle;
	public GUIStyle replayGamesButtonSyle;
	public GUIStyle mainMenuButtonSyle;

	public static bool paused = false;
	public bool resumed;
	public bool restarted;
	public bool called_mainMenu;
	
	
	void Start ()
	{
		GameObject.Find("admob").SendMessage("RequestInterstitial");
		paused = false;
		Time.timeScale = 1;
	}
	
	void Update()
	{

		if (Input.GetKeyDown(KeyCode.Escape))
        {
			paused=true;
		}
    }


	//Create GUI
	void OnGUI ()
	{
		// The rects below use the 1024x768 reference layout, scaled to the actual screen.
		scale.x = Screen.width/originalWidth;
		scale.y = Screen.height/originalHeight;
		scale.z = 1;
		
		GUI.skin = skin;
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);

		GUI.skin.button.fontSize = 20;

		if (paused) 
		{
			// Only on the first pass of a pause; timeScale is 0 after it.
			if (Time.timeScale != 0)
				GameObject.Find("admob").SendMessage("ShowInterstitial");
			// A zero time scale halts time-based game code while OnGUI keeps running, so the
			// buttons still respond.
			Time.timeScale = 0;
			GUI.Box (new Rect((originalWidth-511)/2,(originalHeight- 475)/2,511, 475), string.Empty, bgLayerStyle);
			
			//Check For Button Click
			if (GUI.Button (new Rect (390,320, 240, 90), string.Empty, resumeButtonSyle))
			{

					resumed = true;

			}

			
			if (GUI.Button (new Rect (390, 415, 240, 90), string.Empty, replayGamesButtonSyle))//replay
			{
					restarted = true;
			}
			
			if (GUI.Button (new Rect (390, 510, 240, 90), string.Empty, mainMenuButtonSyle))
			{
					called_mainMenu = true;
			}
			
			if(resumed)
			{
				Time.timeScale = 1;
					resumed = false;
				paused=false;
			}
			
			// paused stays true here; the reloaded scene's Start clears it.
			if(restarted)
			{
					Time.timeScale = 1;
				Application.LoadLevel(Application.loadedLevel);
				
				restarted = false;
			}
			
			if(called_mainMenu)
			{
				Time.timeScale = 1;
				Application.LoadLevel("MenuScene");
				GameObject.Find("admob").SendMessage("ShowInterstitial");
				called_mainMenu = false;
				paused=false;

			}
			
			
		}
		
	}

	
	

}
