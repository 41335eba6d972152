/*
 * Draws the game-over screen with the round's score, the stored best score and a ticket total,
 * plus buttons to return to the main menu or retry. Show sets GameController's state to Finish.
 * GameUIControl also checks that state to switch to this panel.
 */
using UnityEngine;

public class UIFinish : MonoBehaviour {
	public GUISkin m_skinMenu;
	public Texture2D m_texBackground;
	public Texture2D m_texTitle;
	public Texture2D m_texScoreBg;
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
		
		GUI.DrawTexture(new Rect(0, 76, 640, 134), m_texTitle);
		
		GUI.DrawTexture(new Rect(43, 322, 559, 324), m_texScoreBg);
		
		// Coordinates are in the 640x960 layout and are stretched on each axis by the matrix set
		// above.
		GUI.Label( new Rect(420, 381, 153, 39), GameController.SharedInstance.localScore.ToString(), "FontLabel");
		GUI.Label( new Rect(420, 479, 153, 39), GameController.SharedInstance.Data.BestScore.ToString(), "FontLabel");
		GUI.Label( new Rect(420, 565, 153, 39), GameController.SharedInstance.localTicketTotal.ToString(), "FontLabel");
		
		if( GUI.Button(new Rect(68, 741, 152, 75), "", "MenuButton") ) {
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIMain;
		}
		if( GUI.Button(new Rect(362, 741, 210, 74), "", "RetryButton") ) {
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			// Restart and then PrepareToStart run before the switch to the play panel, the same
			// order the pause and stage screens use for a retry.
			GameController.SharedInstance.Restart();
			GameController.SharedInstance.PrepareToStart();
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIPlay;
		}

	}

	public void Show() {
		if (enabled) return;
		enabled = true;
		GameController.SharedInstance.State = GameController.GameStatusEnum.Finish;
	}
	
	public void Hide() {
		enabled = false;
	}		
}
