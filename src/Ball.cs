/*
 * Scores shots and reports landings to the shared GameController. Passing the "HoopNet1" trigger
 * scores 3 if the ball hit no "Basket" since the last score, otherwise 2, and marks a goal. The
 * first "Floor" hit after a goal calls ContinueGoal(true), and a floor hit without a goal calls
 * ContinueGoal(false). Collisions are ignored outside the Play state, but the trigger is not.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Ball : MonoBehaviour
{
	public delegate void Net();
	
	private Transform 					_transform;
	private SphereCollider 				_sphereCollider;
	public Net 							OnNet;
	private GameController 				_gameController;
	
	/// <summary>
	/// True until the ball hits "Basket", and set back to true after each score, so a shot that
	/// touches the basket scores 2 instead of 3.
	/// </summary>
	private bool						m_bClearShot;
	private bool						m_bGoal;
	/// <summary>
	/// Keeps later floor bounces after the same goal from calling ContinueGoal(true) again.
	/// </summary>
	private bool 						m_bGotGoal;
	private bool 						m_bInAir;
	
	// Use this for initialization
	void Awake () 
	{
		_transform = GetComponent<Transform>();
		_sphereCollider = GetComponent<SphereCollider>();

		// Read in Awake, so GameController.SharedInstance must already be set when this ball
		// wakes.
		_gameController = GameController.SharedInstance;
		
		m_bGotGoal = false;
		m_bGoal = false;
		
		m_bInAir = false;
	}

	void Start()
	{
		m_bClearShot = true;
	}
	
	void Update () 
	{
	
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if( _gameController.State != GameController.GameStatusEnum.Play )
			return;
		
		if(collision.transform.name.Equals("Basket"))
		{
			_gameController.PlayAudio(GameController.TypeOfAudio.AudioBasket);
			m_bClearShot = false;
		}
		else if(collision.transform.name.Equals("NetWall")) 
		{
			//音效
			_gameController.PlayAudio(GameController.TypeOfAudio.AudioNetWall);
		}
		else if( collision.transform.name.Equals("Floor") )
		{
			m_bInAir = false;
			
			if( m_bGoal )
			{
				if( !m_bGotGoal )
				{
					_gameController.ContinueGoal(true);
					m_bGotGoal = true;
				}
			}
			else
			{
				// Runs on every floor hit while no goal is marked, bounces included.
				_gameController.ContinueGoal(false);
			}
			
			//音效
			_gameController.PlayAudio(GameController.TypeOfAudio.AudioCollide);
		}
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		if(collider.transform.name.Equals("HoopNet1"))
		{
			_gameController.PlayAudio(GameController.TypeOfAudio.AudioNet);
			_gameController.SetScore(m_bClearShot == true ? 3 : 2);
			
			m_bClearShot = true;
			
			m_bGoal = true;
			m_bGotGoal = false;
			
			if(OnNet != null)
				OnNet();
		}
	}
	
	public Transform 			BallTransform	{	get	{	return 	_transform;	}	}
	/// <summary>
	/// Looked up on each access, while the collider is cached in Awake.
	/// </summary>
	public Rigidbody 			BallRigidbody	{	get	{	return 	GetComponent<Rigidbody>();	}	}
	public SphereCollider 		BallCollider	{	get {	return	_sphereCollider;	}	}
	public bool 				InAir			{	get	{ 	return 	m_bInAir;			}	set	{	m_bInAir  = value;	}	}
	public bool 				BeGoal			{	get	{	return	m_bGoal;			}	set	{	m_bGoal = value;	}	}
}
