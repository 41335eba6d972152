/*
 * Shows a help overlay when the play panel opens, until the player presses OK, which starts the
 * game.
 */
using UnityEngine;

public class UIPlay : MonoBehaviour {
	// GUI Style
	public GUISkin m_skinGUI;
	public Texture2D m_texHelp;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnGUI() {
		// Nothing is drawn once ShowHelp is true, and the OK button below sets it.
		if (GameController.SharedInstance.ShowHelp) return;
		
		GUI.skin = m_skinGUI;
		GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3(GameUIControl.SharedInstance.ScaleWidth, GameUIControl.SharedInstance.ScaleHeight, 1));
		GUI.DrawTexture(new Rect(67, 71, 525, 812), m_texHelp);
		
		if( GUI.Button (new Rect(412, 770, 109, 54), "", "ButtonOK") ) {
			// OK disables this panel, which stops its OnGUI, and then sets StartGame.
			Hide();
			GameController.SharedInstance.StartGame = true;
			GameController.SharedInstance.ShowHelp = true;
		}
	}
	
	public void Show() {
		if (enabled) return;
		enabled = true;	
		GameController.SharedInstance.State = GameController.GameStatusEnum.Play;
	}
	
	public void Hide() {
		enabled = false;
	}		
}
