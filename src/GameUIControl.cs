/*
 * Keeps one menu panel visible at a time and works out the factors that stretch a 640x960 layout
 * onto the real screen. Assigning GameUI hides every panel and then shows the matching one, whose
 * Show sets GameController's state. Update watches that state to jump to the stage-end or game-end
 * panel. The Escape key switches between play and pause.
 */
using UnityEngine;

public class GameUIControl : MonoBehaviour
{
	public enum GameUIEnum
	{
		Undefinded,
		UIMain,
		UISelect,
		UIAchivement,
		UIPlay,
		UIPause,
		UIFinish,
		UIStageFinish,
	};
	
	// class instance
	private static GameUIControl _instance = null;
	public static GameUIControl SharedInstance {
		get {
			if (_instance == null) {
				// Looked up lazily on first access and cached; it stays null if the scene holds no
				// instance.
				_instance = FindObjectOfType (typeof(GameUIControl)) as GameUIControl;
			}
			return _instance;
		}
	}
	
	// UI arguments
	public Texture2D m_backTex;
	public UIMain m_uiMain;
	public UISelect m_uiSelect;
	public UIPause m_uiPause;
	public UIStage m_uiStageFinish;
	public UIFinish m_uiFinish;
	public UIAchievement m_uiAchieve;
	public UIPlay m_uiPlay;
	
	// UI variables
	private GameUIEnum _gameUI;
	private float m_fScaleWidth;
	private float m_fScaleHeight;
	private float m_fScale;
	
	#region Scale

	public float Scale {
		get {
			return m_fScale;
		}
	}
	
	public float ScaleWidth {
		get {
			return m_fScaleWidth;
		}
	}

	public float ScaleHeight {
		get {
			return m_fScaleHeight;
		}
	}
	#endregion
	
	// method
	void Awake ()
	{
		m_fScaleWidth = Screen.width / 640f;// iphone guiview width
		m_fScaleHeight = Screen.height / 960f;// iphone guiview height
		// The smaller ratio gives a uniform fit: a 1080x1920 screen gives ratios of 1.6875 and
		// 2.0, so Scale is 1.6875.
		m_fScale = Mathf.Min (m_fScaleWidth, m_fScaleHeight);// getting the scale
		// Every panel starts disabled, so none draws before the first Update picks the main menu.
		HideAllUI ();
	}

	void Start ()
	{
	}

	void Update ()
	{
		if (_gameUI == GameUIEnum.Undefinded) {
			GameUI = GameUIEnum.UIMain;
		}
		
		// The inequality stops this from reassigning every frame, which would hide and re-show the
		// panel each time.
		if(GameController.SharedInstance.State == GameController.GameStatusEnum.StageFinish && GameUI != GameUIEnum.UIStageFinish)
		{
			GameUI = GameUIEnum.UIStageFinish;
		}
		else if (GameController.SharedInstance.State == GameController.GameStatusEnum.Finish && GameUI != GameUIEnum.UIFinish)
		{
			GameUI = GameUIEnum.UIFinish;
		}
		CheckBackKey ();
	}

	// Called from Update, once a frame, since the key is down for just that frame.
	void CheckBackKey ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			switch (_gameUI) {
			case GameUIEnum.UIPlay:
				GameUI = GameUIEnum.UIPause;
				break;
			case GameUIEnum.UIPause:
				GameUI = GameUIEnum.UIPlay;
				break;
			default:
				break;
			}
		}
	}

	void OnGUI ()
	{
		// The plain background is drawn only while no panel has been chosen, that is, before the
		// first Update.
		if (_gameUI != GameUIEnum.Undefinded) {
			return;
		}
		GUI.backgroundColor = Color.black;
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), m_backTex, ScaleMode.StretchToFill, true, 0);
	}

	public GameUIEnum GameUI {
		get {
			return _gameUI;
		}
		set {
			_gameUI = value;
			// Hiding first also means the target panel's Show passes its own already-enabled
			// check, so its state change always runs.
			HideAllUI ();
			switch (_gameUI) {
			case GameUIEnum.UIMain:
				m_uiMain.Show ();
				break;
			case GameUIEnum.UISelect:
				m_uiSelect.Show ();
				break;
			case GameUIEnum.UIPlay:
				m_uiPlay.Show ();
				break;
			case GameUIEnum.UIPause:
				m_uiPause.Show ();
				break;
			case GameUIEnum.UIStageFinish:
				m_uiStageFinish.Show ();
				break;
			case GameUIEnum.UIFinish:
				m_uiFinish.Show ();
				break;
			case GameUIEnum.UIAchivement:
				m_uiAchieve.Show ();
				break;
			default:
				break;
			}
		}
	}

	private void HideAllUI ()
	{
		m_uiMain.Hide ();
		m_uiSelect.Hide ();
		m_uiPause.Hide ();
		m_uiStageFinish.Hide ();
		m_uiFinish.Hide ();
		m_uiAchieve.Hide ();
		m_uiPlay.Hide ();
	}
}
