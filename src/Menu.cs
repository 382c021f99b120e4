/*
 * Main-menu screen drawn with immediate-mode GUI scaled from a 1024x768 layout. The play button
 * plays a sound, resets health to 200 and loads the selection scene, a second button opens a web
 * page, and Escape quits.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	//for Scalling of GUI
	public float originalWidth = 1024.0f;
	public float originalHeight = 768.0f;
	public Vector3 scale;

	//GUI Textures
	public Texture bgTexture;
	public GUIStyle playTexture;
	public GUIStyle settingTexture;
	public GUIStyle moreTexture;
	public GUIStyle rateTexture;
    public StartUpSoundController_Script startUpSoundController;

	// Use this for initialization

	void Start () {
		GameObject.Find("admob").SendMessage("RequestInterstitial");
        startUpSoundController = (StartUpSoundController_Script)FindObjectOfType(typeof(StartUpSoundController_Script)); 

	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown("escape"))
		{
			Application.Quit();
			
		}
	}

	//Create GUI
	void OnGUI ()
	{
		scale.x = Screen.width/originalWidth;
		scale.y = Screen.height/originalHeight;
		scale.z = 1f;
		
		Matrix4x4 svMat = GUI.matrix;
		
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		
		GUI.DrawTexture(new Rect(0, 0,originalWidth , originalHeight ), bgTexture);


		// The play button sits at y = 374 in the reference layout (768/2 - 10), and the second
		// button at y = 614.
		if(GUI.Button(new Rect(200, (originalHeight/2)-10, 256, 85), string.Empty, playTexture))
		{
			startUpSoundController.SendMessage("playButtonSound");
            PlayerController.playerHealtBarWidht = 200;
			Application.LoadLevel("selectionScene");		
			GameObject.Find("admob").SendMessage("ShowInterstitial");
		}




		if(GUI.Button(new Rect(200, originalHeight/2+230, 256, 85), string.Empty, rateTexture))
		{
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shootergame");
		}
		
		
		// Puts back the saved matrix so other GUI drawing is not scaled.
		GUI.matrix = svMat;
		
		
	}







}
