using UnityEngine;

/// <summary>
/// Stage-clear screen. The score panel slides in from the left, and the screen offers menu, restart
/// and next stage.
/// </summary>
public class UIStage : MonoBehaviour {
	public GUISkin	m_skinMenu;
	public Texture2D m_texBackground;
	public Texture2D m_texScoreBg;
	private int m_texScoreBgX;
	
	// Use this for initialization
	void Start () {
		// Starts fully off-screen, since the panel is 577 wide.
		m_texScoreBgX = -577;
	}
	
	// Update is called once per frame
	void Update () {
		// The slide runs at about 600 design pixels per second, stops at x=36, and isn't reset, so
		// later visits show the panel already in place. Truncating to int drops fractional steps;
		// at 60 fps each frame adds 10. It steps here, as OnGUI runs for several events a frame.
		m_texScoreBgX += (int)(Time.deltaTime * 600);
		if (m_texScoreBgX > 36) {
			m_texScoreBgX = 36;
		}
	}
	
	void OnGUI () {
		GUI.skin = m_skinMenu;
		GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3(GameUIControl.SharedInstance.ScaleWidth, GameUIControl.SharedInstance.ScaleHeight, 1));
		
		GUI.DrawTexture(new Rect(0, 0, 640, 960), m_texBackground);
		
		GUI.DrawTexture(new Rect(m_texScoreBgX, 154, 577, 546), m_texScoreBg);
		
		string strTitle = GameController.SharedInstance.localScore.ToString();
		GUI.Label( new Rect(361, 204, 230, 34), strTitle, "BigFontLabel");
		strTitle = "+" + GameController.SharedInstance.localTicket.ToString();
		GUI.Label( new Rect(361, 441, 230, 34), strTitle, "BigFontLabel");
		strTitle = GameController.SharedInstance.localTarget.ToString();
		GUI.Label( new Rect(474, 604, 101, 33), strTitle, "BigFontLabel");
		// The level is zero-based; add one to show it.
		strTitle = (GameController.SharedInstance.localLevel + 1).ToString() + " Passed";
		GUI.Label( new Rect(361, 325, 230, 34), strTitle, "SmallFontLabel");
		
		if( GUI.Button(new Rect(44, 744, 152, 75), "", "MenuButton") ) {
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIMain;
		}
		
		if( GUI.Button(new Rect(249, 742, 152, 75), "", "RestartButton") ) {
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			GameController.SharedInstance.Restart();
			GameController.SharedInstance.PrepareToStart();
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIPlay;
		}
		
		if( GUI.Button(new Rect(449, 742, 152, 75), "", "NextButton") ) {
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			// Continue, rather than Restart, moves on to the next stage before play starts.
			GameController.SharedInstance.Continue();
			GameController.SharedInstance.PrepareToStart();
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIPlay;
		}	
	}

	public void Show() {
		if (enabled) return;
		enabled = true;		
		GameController.SharedInstance.State = GameController.GameStatusEnum.StageFinish;
	}
	
	public void Hide() {
		enabled = false;
	}		
}
