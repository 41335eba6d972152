/*
 * Turns finger gestures into picking up, dragging and throwing the ball that GameController holds.
 * Handlers are added in OnEnable and removed in OnDisable, and each one returns early outside the
 * Play state. Finger down or drag start asks PickUpBall to grab the ball and pins it at height
 * MIN_Y or above and depth MAX_Z. Drag moves keep it under the finger, drop it near the bottom
 * edge or past the sides, and throw it straight up above a third of screen height. Ending a drag
 * throws along the recent drag direction, and every throw goes through ShootBall and then
 * LeaveBall.
 */
using UnityEngine;

public class FingerEvent : MonoBehaviour 
{
	private GameController		_gameController;
	/// <summary>
	/// Multiplier on the throw direction passed to AddForce; larger values throw harder.
	/// </summary>
	public int					m_nShootForce = 400;
	private bool				m_bReady;

	private Vector2				_fingerDownPos;
	/// <summary>
	/// Angle in degrees of the last drag segment from horizontal; zero means none stored yet.
	/// </summary>
	private float				_fingerMoveAngle;
	
	/// <summary>
	/// Screen size relative to 640x960, taking the larger ratio, used to scale the drop zone at the
	/// bottom edge; a 1280x1920 screen gives 2, so the zone is 40 pixels high.
	/// </summary>
	private float 				_fScale;

	private static float		MIN_Y;
	private static float 		MAX_Z;                                       	//当前在手中准备发射的篮球位置的最低点和最大z轴位置
	
	private bool 				m_bDrag;
	void Awake () 
	{
		// Static, yet set again by each instance's Awake.
		MIN_Y = 0.5f;
		MAX_Z = -1.3f;
		m_bDrag = false;
	}
	
	void Start ()
	{
		_gameController = GameController.SharedInstance;
		_fScale = Mathf.Max(Screen.width / 640f, Screen.height/960f);
	}
	
	void Update () 
	{
	
	}
	
	void OnPostRender()
	{
	}

	void OnEnable()
	{
        FingerGestures.OnFingerDragBegin 			+= OnFingerDragBegin;          // to detect finger drag beginning
        FingerGestures.OnFingerDragMove 			+= OnFingerDragMove ;          // to detect finger drag movement
        FingerGestures.OnFingerDragEnd 				+= OnFingerDragEnd;            // to detect finger drag ending
		FingerGestures.OnFingerDown         		+= OnFingerDown;
		FingerGestures.OnFingerUp 					+= OnFingerUp;
	}

	void OnDisable()
	{
		FingerGestures.OnFingerDragBegin 			-= OnFingerDragBegin;          // to detect finger drag beginning
        FingerGestures.OnFingerDragMove 			-= OnFingerDragMove ;          // to detect finger drag movement
        FingerGestures.OnFingerDragEnd 				-= OnFingerDragEnd;            // to detect finger drag ending
		
		FingerGestures.OnFingerDown         		-= OnFingerDown;
		FingerGestures.OnFingerUp 					-= OnFingerUp;
	}
	
	void OnFingerDown( int fingerIndex, Vector2 fingerPos )
	{
		if( _gameController.State != GameController.GameStatusEnum.Play )
			return;
		
		// PickUpBall receives the raw screen position with z set to 0.
		if( _gameController.PickUpBall(new Vector3(fingerPos.x, fingerPos.y, 0 )) == true )
		{
			GameObject basketBall = _gameController.GetBasketball();
			Vector3 ballPos = basketBall.transform.position;
			ballPos.y = MIN_Y;
			ballPos.z = MAX_Z;
			
			basketBall.transform.position = ballPos;
		}
	}
	
	void OnFingerUp( int fingerIndex, Vector2 fingerPos, float timeHeldDown )
	{
		if( _gameController.State != GameController.GameStatusEnum.Play )
			return;
		// Lifts during a drag are left to OnFingerDragEnd, which does the throw for drags.
		if (m_bDrag==true)
			return;
		
		GameObject basketBall = _gameController.GetBasketball();
		if (basketBall){
			// Drag is zeroed so the thrown ball's motion is not damped.
			basketBall.rigidbody.angularDrag = 0;
			basketBall.rigidbody.drag = 0;
			
			ShootBall(new Vector2(0, 1));
			_gameController.LeaveBall();
		}
	}

	void OnFingerDragBegin( int fingerIndex, Vector2 fingerPos, Vector2 startPos )
	{
		if( _gameController.State != GameController.GameStatusEnum.Play )
			return;
		
		m_bDrag = true;
		
		if( _gameController.PickUpBall(new Vector3(fingerPos.x, fingerPos.y, 0 )) == true )
		{
			GameObject basketBall = _gameController.GetBasketball();
			Camera camera = Camera.main;
			// Projects the finger onto the world plane at the camera's distance from the
			// GetOrgPosition transform, so the ball follows the finger at that depth.
			Vector3 Pos = camera.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, Mathf.Abs(_gameController.GetOrgPosition().position.z - camera.transform.position.z)));
			
			//Y轴最小值
			if( Pos.y < MIN_Y )
				Pos.y = MIN_Y;
			Pos.z = MAX_Z;
			basketBall.transform.position = Pos;
			
			// Start of the throw direction; OnFingerDragMove moves it forward whenever the drag
			// turns.
			_fingerDownPos = fingerPos;
		}
	}
	
	void OnFingerDragEnd( int fingerIndex, Vector2 fingerPos )
	{
		if( _gameController.State != GameController.GameStatusEnum.Play )
			return;

		m_bDrag = false;
		
		GameObject basketBall = _gameController.GetBasketball();
		if (basketBall && basketBall.rigidbody!=null)
		{
			basketBall.rigidbody.angularDrag = 0;
			basketBall.rigidbody.drag = 0;
			
			Vector2 dir = fingerPos - _fingerDownPos;
			// Above mid-screen the raw drag vector is used; below it a flat drag becomes straight
			// up, so dir (50, 0) turns into (0, 1).
			if( fingerPos.y > Screen.height/2 )
				ShootBall(dir);
			else
			{
				if (dir.y == 0)
					dir.Set(0, 1);
				ShootBall(dir);
			}
			
			_gameController.LeaveBall();
		}
	}
	
	void OnFingerDragMove( int fingerIndex, Vector2 fingerPos, Vector2 delta )
	{
		if( _gameController.State != GameController.GameStatusEnum.Play )
			return;
		
		GameObject basketBall = _gameController.GetBasketball();
		if(basketBall)
		{
			//超出边界篮球落地
			if(fingerPos.x < 0 || fingerPos.x > Screen.width)
			{
				// Leaving the screen sideways drops the ball only when it has a rigidbody;
				// otherwise the drag goes on.
				if(basketBall.rigidbody != null)
				{
					basketBall.rigidbody.angularDrag = 0;
					basketBall.rigidbody.drag = 0;
					_gameController.LeaveBall();
					return;
				}
			}
			
			// Only moves of over 10 pixels rightward or upward in one event can move the direction
			// start.
			if(delta.x > 10f || delta.y > 10f)
			{
				Vector2 dir = fingerPos - _fingerDownPos;
				float fAngle = Vector2.Angle(new Vector2(dir.x, 0), dir);
				
				// Re-anchors when no angle is stored or the drag turns by more than 15 degrees, so
				// the throw uses the latest straight stretch; stored 80 and new 60 differ by 20
				// and re-anchor.
				if( _fingerMoveAngle == 0 || Mathf.Abs(fAngle - _fingerMoveAngle) > 15f )
				{
					_fingerMoveAngle = fAngle;
					_fingerDownPos = fingerPos;
				}
			}
			
			//低于指定区域 放下球
			if(fingerPos.y < 20f*_fScale)
			{
				basketBall.rigidbody.angularDrag = 0;
				basketBall.rigidbody.drag = 0;
				_gameController.LeaveBall();
				return;
			}
			
			//发射
			if( fingerPos.y > Screen.height/3 )
			{
				basketBall.rigidbody.angularDrag = 0;
				basketBall.rigidbody.drag = 0;
                ShootBall(new Vector2(0, 1));
                _gameController.LeaveBall();
			}
			
			Camera camera = Camera.main;

            Vector3 Pos = camera.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, Mathf.Abs(_gameController.GetOrgPosition().position.z - camera.transform.position.z)));
            
            if (Pos.y < MIN_Y)
                Pos.y = MIN_Y;
            Pos.z = MAX_Z;
            basketBall.transform.position = Pos;
		}

	}
	
	private void ShootBall(Vector2 dir)
	{
		GameObject basketBall = _gameController.GetBasketball();

        if (basketBall)
        {
            // Unsigned angle of dir from horizontal, 0 to 90 degrees. Shallower directions get dy
            // set to |dx|·tan 70, about 2.75|dx|, so dir (10, 5) at 26.6 degrees becomes (10,
            // 27.5).
            float fAngle = Vector2.Angle(dir, new Vector2(dir.x, 0));
            //球的入射角度最小70度
            if (fAngle < 70f)
                dir.y = Mathf.Abs(dir.x) * Mathf.Tan(70f * Mathf.Deg2Rad);
            
			// Vertical part is scaled by 0.6 and forward z is fixed at 0.35; dir (0, 1) with the
			// default force 400 gives (0, 240, 140).
			Vector3 fDir = new Vector3(dir.normalized.x, dir.normalized.y * 0.6f, 0.35f);
			basketBall.rigidbody.AddForce(fDir * m_nShootForce);
			// The same spin about the world x axis is added on every throw.
			basketBall.rigidbody.AddTorque(Vector3.right * 15f);
			
			GameController.SharedInstance.PlayAudio(GameController.TypeOfAudio.AudioShoot);
        }

	}
	
    void OnFingerSwipe( int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity )
	{
		Debug.Log( "OnFingerSwipe" );
	}
	void OnFingerTap( int fingerIndex, Vector2 fingerPos, int tapCount )
	{
		Debug.Log( "OnFingerTap " + tapCount + " times with finger " + fingerIndex );
	}
	void OnFingerStationaryBegin( int fingerIndex, Vector2 fingerPos )
	{
	}
	void OnFingerStationary( int fingerIndex, Vector2 fingerPos, float elapsedTime )
	{
	}
	void OnFingerStationaryEnd( int fingerIndex, Vector2 fingerPos, float elapsedTime )
	{
	}
	void OnFingerLongPress( int fingerIndex, Vector2 fingerPos )
	{
		Debug.Log( "OnFingerLongPress " + fingerPos );	
	}
	#region Utility Functions
	
	Vector3 GetWorldPos( Vector2 screenPos )
	{
		// we solve for intersection with z = 0 plane
		Camera camera = Camera.main;
		// Projects the screen point at this object's distance from the camera along z.
		return camera.ScreenToWorldPoint( new Vector3( screenPos.x, screenPos.y, Mathf.Abs( transform.position.z - camera.transform.position.z ) ) );
	}
	
	#endregion
}
