/*
 * Shows a scrollable list of achievements, one fixed-height row per entry read by index from the
 * game data, with a cup icon on unlocked rows and a back button to the main menu. The count is
 * read once in Start, so the number of rows stays fixed after that. Touch drags in Update move the
 * same scroll position that GUI.BeginScrollView reads and returns.
 */
using UnityEngine;

public class UIAchievement : MonoBehaviour
{
	public GUISkin m_skinGUI;
	public Texture2D m_texBackground;
	public Texture2D m_texLabel;
	public Texture2D m_texCup;
	public int m_nEscapeHeight;
	
	private int m_nTotalCnt;
	
	// for scroll
	private Vector2 m_vecScrollPos;

	// Use this for initialization
	void Start ()
	{
		m_nTotalCnt = GameController.SharedInstance.Data.GetAchievementCount ();
		m_vecScrollPos = new Vector2(0, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.touchCount > 0) {
			Touch touch = Input.touches [0];
			if (touch.phase == TouchPhase.Moved) {
				// Adds the finger's vertical movement, measured in screen pixels rather than
				// layout units, to the scroll offset.
				m_vecScrollPos.y += touch.deltaPosition.y;
			}
		}
	}
	
	void OnGUI ()
	{
		GUI.skin = m_skinGUI;
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (GameUIControl.SharedInstance.ScaleWidth, GameUIControl.SharedInstance.ScaleHeight, 1));
		
		GUI.DrawTexture (new Rect(0, 0, 640, 960), m_texBackground);
		// The content height is the row count times m_nEscapeHeight; 10 entries at a height of 110
		// make a list 1100 units tall inside a 665-unit view.
		m_vecScrollPos = GUI.BeginScrollView (new Rect (44, 204, 551, 665), m_vecScrollPos, new Rect (0, 0, 500, m_nEscapeHeight * m_nTotalCnt));
		GUILayout.BeginVertical ();
		UserData.stAchievement achievement;
		for (int i = 0; i < m_nTotalCnt; i++) {
	
			achievement = GameController.SharedInstance.Data.GetAchievementByIndex (i);
			
			// draw background
			GUI.Label (new Rect (0, 0 + i * m_nEscapeHeight, 551, 100), m_texLabel);
			if (achievement.bUnlock) {
				GUI.Label (new Rect (21, 9 + i * m_nEscapeHeight, 67, 66), m_texCup);
			}
			GUI.Label (new Rect (130, 16 + i*m_nEscapeHeight, 395, 26), achievement.strTitle, "FontBig");
			GUI.Label (new Rect (130, 50 + i*m_nEscapeHeight, 400, 22), achievement.strContext, "FontSmall");
		}
		GUILayout.EndVertical ();
		GUI.EndScrollView ();
		if (GUI.Button (new Rect (508, 875, 118, 74), string.Empty, "BackButton")) {
			GameController.SharedInstance.PlayAudio (GameController.TypeOfAudio.AudioButton);
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIMain;
		}
	}
	
	public void Show ()
	{
		if (enabled)
			return;
		enabled = true;
		GameController.SharedInstance.State = GameController.GameStatusEnum.Achivement;
	}
	
	public void Hide ()
	{
		enabled = false;
	}
}
