/*
 * Lets the player swipe through a horizontal strip of stage images, buy locked stages with tickets
 * and start the selected one. Update turns a one-finger drag above a bottom band into an offset.
 * On release it moves the current index by one step and reports it to GameController. OnGUI places
 * every image relative to that index and offset, and its buttons act on the current index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISelect : MonoBehaviour {
	// GUI Style
	public GUISkin m_skinMenu;
	public Texture2D m_backTex;
	public Texture2D m_frontTex;
	public Texture2D m_lockBar;
	public List<Texture2D> m_listSelTex;
	public int m_nSpace;
	
	// variables
	private int m_nCurIndex;
	Vector2 m_vecCenterLeft;
	int m_nOffset;
	int m_nWidth;
	int m_nHeight;
	float m_fMoveOff;
	Vector2 m_vecBeginPos;
	bool m_bTouchMoving;
	private float m_fBottomLine;
	
	
	// Use this for initialization
	void Start () {
		// Every stage image is laid out with the first texture's size, so the list must not be
		// empty.
		m_nWidth = m_listSelTex[0].width;
		m_nHeight = m_listSelTex[0].height;
		m_vecCenterLeft = new Vector2((640f - m_nWidth) / 2f, (960f - m_nHeight) / 2f);
		m_nOffset = m_nWidth + m_nSpace;
		m_fMoveOff = 0;
		m_nCurIndex = 0;
		m_bTouchMoving = false;
		// Touch positions are screen pixels with y measured up from the bottom, so this turns the
		// 270-unit bottom band into pixels; touches inside it are ignored.
		m_fBottomLine = GameUIControl.SharedInstance.ScaleHeight * 270; // texture size : 270
	}
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).position.y < m_fBottomLine) {
				return;
			}
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				m_vecBeginPos = Input.GetTouch(0).position;
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				// A drag past half an image width moves one stage: with 300-wide images, a
				// 160-pixel drag to the right gives -1, and the result is clamped to the list.
				if (Mathf.Abs(m_fMoveOff) >= m_nWidth / 2) {
					m_nCurIndex += m_fMoveOff > 0 ? -1 : 1;
					if(m_nCurIndex < 0)
					{
						m_nCurIndex = 0;
					}
					else if(m_nCurIndex > m_listSelTex.Count - 1)
					{
						m_nCurIndex = m_listSelTex.Count - 1;
					}
				}
				// The index is sent on every release, even when it has not changed.
				GameController.SharedInstance.SceneIndex = m_nCurIndex;
				m_fMoveOff = 0;
				m_bTouchMoving = false;
			}
			else if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				// The offset is measured from where the touch began, not added up frame by frame.
				m_fMoveOff = Input.GetTouch(0).position.x - m_vecBeginPos.x;
				m_bTouchMoving = true;
			}
		}
	}
	
	void OnGUI() {
		GUI.skin = m_skinMenu;
		GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3(GameUIControl.SharedInstance.ScaleWidth, GameUIControl.SharedInstance.ScaleHeight, 1));		
		// background, ticket label
		GUI.DrawTexture(new Rect(0, 0, 640, 960), m_backTex);
		GUIContent content = new GUIContent(GameController.SharedInstance.Data.Tickets.ToString());
		GUI.Label( new Rect(354, 152, 135, 23), content, "Title");
		
		// center
		for(int i = 0; i < m_listSelTex.Count; i++)
		{
			// Image i sits (i - current) steps of width plus spacing from the centred slot,
			// shifted live by the drag offset.
			GUI.DrawTexture(new Rect(m_vecCenterLeft.x + m_nOffset * (i - m_nCurIndex) + m_fMoveOff, m_vecCenterLeft.y, m_nWidth, m_nHeight), m_listSelTex[i]);
		}
		// draw front
		if (!m_bTouchMoving) {
			GUI.DrawTexture(new Rect(2, 88, 639, 558), m_frontTex);
		}
		
		// A cost of zero marks the stage as unlocked and shows the play button instead of the lock
		// bar.
		int nUnlockCost = GameController.SharedInstance.Data.GetUnlockCost(m_nCurIndex);
		
		// test lock
		if (nUnlockCost != 0) {
			string strUnlockCost = "LOCK & " + nUnlockCost.ToString() + " TICKETS";
			
			GUI.DrawTexture(new Rect(131, 474, 377, 121), m_lockBar);
			GUI.Label(new Rect(180, 555, 278, 15), strUnlockCost, "LockText");
			if ( GUI.Button ( new Rect(489, 713, 118, 74), "", "BuyButton") ) {
				GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
				// With enough tickets the cost is deducted and the stage unlocked; otherwise the
				// else branch calls BuyItem.
				if ( GameController.SharedInstance.Data.Tickets >= nUnlockCost ) {
					GameController.SharedInstance.Data.Tickets -= nUnlockCost;
					GameController.SharedInstance.Data.UnlockScene(m_nCurIndex);
				} else {
					// jump to app store
					GameController.SharedInstance.BuyItem( m_nCurIndex - 1);
				}
				// Returning ends this OnGUI pass early, so the back and add buttons are not
				// handled in that event.
				return;
			}//锁中
		} else if (!m_bTouchMoving) {
			if (GUI.Button ( new Rect(204, 691, 238, 128), "", "PlayButton") ) {
				GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
				GameController.SharedInstance.Restart();
				GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIPlay;
				GameController.SharedInstance.PrepareToStart();
				return;
			}
		}
		
		if (GUI.Button(new Rect(33, 713, 118, 74), "", "BackButton")) {
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioButton);
			GameUIControl.SharedInstance.GameUI = GameUIControl.GameUIEnum.UIMain;
			return;
		}

		if (GUI.Button(new Rect(473, 135, 47, 70), "", "AddButton")) {
			GameController.SharedInstance.BuyItem( 4);
		}
	}
	
	public void Show() {
		if (enabled) return;
		enabled = true;
		GameController.SharedInstance.State = GameController.GameStatusEnum.Select;
	}
	
	public void Hide() {
		enabled = false;
	}		
}
