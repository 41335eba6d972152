/*
 * Draws the pause overlay with buttons to go to the main menu, restart the level or resume.
 * GameUIControl's Escape handling also switches between this panel and the play panel.
 */
using UnityEngine;

public class UIPause : MonoBehaviour {
	public GUISkin m_skinMenu;
	public Texture2D m_texBackground;
	public Texture2D m_texBg;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI () {
		GUI.skin = m_skinMenu;
		GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3(GameUIControl.SharedInstance.ScaleWidth, GameUIControl.SharedInstance.ScaleHeight, 1));
		
		GUI.DrawTexture(new Rect(0, 0, 640, 960), m_texBackground);
		GUI.DrawTexture( new Rect(77, 301, 478, 276), m_texBg);
		
		if( GUI.Button(new Rect(104, 481, 152, 76), "", "MenuButton") ) {
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIMain;
		}
		
		if( GUI.Button(new Rect(374, 481, 152, 76), "", "RestartButton") ) {
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			GameController.SharedInstance.Restart();
			GameController.SharedInstance.PrepareToStart();
			// Restarting resets and prepares the game before the play panel is shown.
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIPlay;
		}

		if( GUI.Button(new Rect(239, 399, 152, 76), "", "ReturnButton") ) {
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			// Resuming only switches panels, so the game is not reset; the play panel's Show sets
			// the state back to Play.
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIPlay;
		}
	}
	
	public void Show() {
		if (enabled) return;
		enabled = true;		
		GameController.SharedInstance.State = GameController.GameStatusEnum.Pause;
	}
	
	public void Hide() {
		enabled = false;
	}		
}
