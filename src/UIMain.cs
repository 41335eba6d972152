/*
 * Draws the main menu and routes its buttons. Start goes to stage selection and the achievement
 * button opens the achievement list. The leaderboard button calls into the Android activity, and
 * the last button asks GameController to show more games. Each press first plays the button sound.
 */
using UnityEngine;

public class UIMain : MonoBehaviour {
	public GUISkin	m_skinMenu;
	public Texture2D m_texBackground;
	public Texture2D m_titleTex;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI () {
		GUI.skin = m_skinMenu;
		// Scaling each axis separately stretches the 640x960 layout to fill the screen, so the
		// aspect ratio is not kept.
		GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3(GameUIControl.SharedInstance.ScaleWidth, GameUIControl.SharedInstance.ScaleHeight, 1));
		GUI.DrawTexture(new Rect(0, 0, 640, 960), m_texBackground);
		GUI.DrawTexture(new Rect(0, 38, 640, 279), m_titleTex);
		
		if( GUI.Button(new Rect(0, 585, 325, 98), "", "StartButton") )
		{
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UISelect;
		}
		if( GUI.Button(new Rect(231, 717, 409, 90), "", "AchieveButton") )
		{
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIAchivement;
		}
		if( GUI.Button(new Rect(293, 590, 347, 87), "", "HeighestButton") )
		{
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);

			// On other platforms this button only plays the sound.
			if (Application.platform == RuntimePlatform.Android) {
				AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
				// Calls a LeaderBoard method on the current Unity activity through the Java
				// bridge.
				currentActivity.Call("LeaderBoard");
			}
		}
		if( GUI.Button(new Rect(0, 710, 266, 98), "", "MoretButton") )
		{
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			GameController.SharedInstance.ShowMoreGame ();
		}
	}
	
	public void Show() {
		if (enabled) return;
		enabled = true;		
		GameController.SharedInstance.State = GameController.GameStatusEnum.Main;
	}
	
	public void Hide() {
		enabled = false;
	}		
}
