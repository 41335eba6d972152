using UnityEngine;

/// <summary>
/// Runs the game: the state the screens follow, the run's figures, the stage timer, the ball in
/// hand, scoring, missions, sounds and the store calls.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GameController : MonoBehaviour
{
	public enum GameStatusEnum
	{
		Main,
		Select,
		Achivement,
		Play,
		Pause,
		StageFinish,
		Finish,
	};

	// m_arrAudio holds one clip per entry, in this order.
	public enum TypeOfAudio
	{
		AudioButton,
		AudioShoot,
		AudioNet,
		AudioBasket,
		AudioNetWall,
		AudioCollide,
	};

	// class instance
	private static GameController _instance = null;
	public static GameController SharedInstance {
		get {
			if (_instance == null) {
				// Looked up once on first access and cached, as GameUIControl does.
				_instance = FindObjectOfType (typeof(GameController)) as GameController;
			}
			return _instance;
		}
	}

	public Ball m_ball;
	public Transform m_orgPosition;
	public AudioClip[] m_arrAudio;
	public float m_fStageTime = 60f;
	public int m_nTargetStep = 30;
	public int m_nTicketStep = 10;

	// the run's figures
	public int localScore;
	public int localTicket;
	public int localTarget;
	public int localLevel;
	public int localTicketTotal;

	private float m_fTimeLeft;
	private bool m_bHoldBall;
	private int m_nContinueGoal;
	private int m_nClearShot;

	public GameStatusEnum State { get; set; }
	public int SceneIndex { get; set; }
	// Set by the help's OK button: the help shows once a launch.
	public bool ShowHelp { get; set; }
	public bool StartGame { get; set; }
	public UserData Data { get; private set; }

	void Awake ()
	{
		Data = GetComponent<UserData> ();
	}

	void Update ()
	{
		if (State != GameStatusEnum.Play || !StartGame)
			return;
		m_fTimeLeft -= Time.deltaTime;
		if (m_fTimeLeft > 0)
			return;

		// the stage ends
		if (localScore > Data.BestScore)
			Data.BestScore = localScore;
		if (localScore >= localTarget) {
			localTicket = m_nTicketStep * (localLevel + 1);
			localTicketTotal += localTicket;
			Data.Tickets += localTicket;
			State = GameStatusEnum.StageFinish;
		} else {
			State = GameStatusEnum.Finish;
		}
		Data.IsAchievementCompleted (localScore, UserData.AchievementType.eATScore);
		Data.IsAchievementCompleted (Data.Tickets, UserData.AchievementType.eATTicket);
		Data.IsAchievementCompleted (Data.BestClearShot, UserData.AchievementType.eATClearShot);
		Data.IsAchievementCompleted (Data.BestContinueGoal, UserData.AchievementType.eATContinueGoal);
		Data.IsAchievementCompleted (localLevel + 1, UserData.AchievementType.eATToStage);
		Data.SaveData ();
	}

	public void PlayAudio (TypeOfAudio type)
	{
		audio.PlayOneShot (m_arrAudio[(int)type]);
	}

	// A new run from stage 1.
	public void Restart ()
	{
		localLevel = 0;
		localScore = 0;
		localTicketTotal = 0;
		localTarget = m_nTargetStep;
		m_nContinueGoal = 0;
		m_nClearShot = 0;
	}

	// The next stage; the score carries on.
	public void Continue ()
	{
		localLevel++;
		localTarget += m_nTargetStep;
	}

	public void PrepareToStart ()
	{
		m_fTimeLeft = m_fStageTime;
		PlaceBall (false);
		m_ball.InAir = false;
		StartGame = ShowHelp;
	}

	// The ball back at its origin, stopped and without gravity.
	private void PlaceBall (bool hold)
	{
		m_ball.BallTransform.position = m_orgPosition.position;
		m_ball.BallRigidbody.velocity = Vector3.zero;
		m_ball.BallRigidbody.useGravity = false;
		m_ball.BeGoal = false;
		m_bHoldBall = hold;
	}

	// Only a touch in the lower third of the screen picks the ball up, once it is down again.
	public bool PickUpBall (Vector3 screenPos)
	{
		if (m_bHoldBall)
			return true;
		if (State != GameStatusEnum.Play || !StartGame || m_ball.InAir || screenPos.y >= Screen.height / 3)
			return false;
		PlaceBall (true);
		return true;
	}

	public GameObject GetBasketball ()
	{
		return m_bHoldBall ? m_ball.gameObject : null;
	}

	public void LeaveBall ()
	{
		m_bHoldBall = false;
		m_ball.BallRigidbody.useGravity = true;
		m_ball.InAir = true;
	}

	public Transform GetOrgPosition ()
	{
		return m_orgPosition;
	}

	// A 3 is a clear shot.
	public void SetScore (int points)
	{
		localScore += points;
		if (points == 3) {
			m_nClearShot++;
			if (m_nClearShot > Data.BestClearShot)
				Data.BestClearShot = m_nClearShot;
		}
	}

	public void ContinueGoal (bool goal)
	{
		if (!goal) {
			m_nContinueGoal = 0;
			return;
		}
		m_nContinueGoal++;
		if (m_nContinueGoal > Data.BestContinueGoal)
			Data.BestContinueGoal = m_nContinueGoal;
	}

	public void BuyItem (int nIndex)
	{
		CallActivity ("BuyItem", nIndex);
	}

	public void ShowMoreGame ()
	{
		CallActivity ("ShowMoreGame");
	}

	// The store and more games are on the current Unity activity, on Android only.
	private void CallActivity (string method, params object[] args)
	{
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call(method, args);
		}
	}
}
