using UnityEngine;
using System.Collections.Generic;

//-------------------------------------------------------------------
// Ball - implements the movement of the balls.
//
// Input is reconfigured to a directional vector and power is applied [such as jump]
//-------------------------------------------------------------------
	
// Requires the rigid body
[RequireComponent(typeof(Rigidbody))]
public class Ball : MonoBehaviour, IRewindable
{
	#region Ball Data Members
	// TheBall - this is a cached pointer to the local ball, it is usually 
	// not going to be correct in network games or hot seat.
	public static Ball TheBall;
	// TrailVelocityThreshold
	public float TrailVelocityThreshold = 30f;
	// forward direction for movement 
	public Vector3 Facing;
	// current velocity
	public Vector3 Velocity;
	// ball deceleration inside the collider 
	public float Deceleration;
	// Owning Container
	public GameObject Container { get; set; }
	// Stop facing perturbation
	public bool FacingLocked { get; set; }
	
	// audio source
	public AudioSource Sound;	
	// audio bump
	public AudioClip AudioStrikeFloor;
	// audio setup
	public AudioClip AudioSetup;
	// audio serve 
	public AudioClip AudioSwinging;
	// audio movement
	public AudioClip AudioFlying;
	// trail textures, one per bot
	public Texture2D[] Trails;
	// score plume
	public GameObject scoreFloater;
	// The ball mesh child object
	public GameObject BallMesh;
		
	// wall hits in a rally result in an extra score.
	public int wallHitScore = 10;		
		
	// ball health
	public int MaxHealth = 100;
	private float _health = 0;
	
	
	// ball energy level
	private float _energy = 0;				
	// raycasting collision mask
	private int _layerMask;
	private float _originalDrag;			
	private float _originalAngularDrag;	
	// 0.1f Length by which the raycast from ball is shortened. Don't set it to 0, 
	// or balls with the same velocity as colliders will slide alongside the collider.
	private float skinWidth = 0.1f; 
	private float _basicVolume;
	private TrailRenderer _trailRenderer;
		
	// a growing list of objects being collided with - triggers and real colliders
	private HashSet<Collider> _colliding = new HashSet<Collider>();	
	private float _trailTime = 0;	
		
	#region Damage Flasher
	// damage indicator flasher
	private float _lastDamageFloaterTime = 0;			
	// damage floater accumulator
	private float _damageDisplayAccumulator = 0;		
	#endregion
	
	#region FixedUpdate Computation
	// keep track of position in fixupdate
	public int _velocityDebugCount = 0;					
	private Vector3 _lastFixedPos = new Vector3();		
	// partialExtent is ball radius with skinwidth considered
	private float partialExtent;	
	// minimumExtent is the ball radius
	private float minimumExtent;
	// sqrMinimumExtent still used for comparing distance we moved this tick
	private float sqrMinimumExtent;
	#endregion
	
	#region Tap Response Computation
	// when did it start
	private float _timeDown = 0;						
	// when did it end 
	private float _timeUp = 0;							
	// where did it start
	private Vector2 _pointDown = new Vector2();			
	// where did it end
	private Vector2 _pointUp = new Vector2();			
	// resolved tap event
	private bool _didTap = false;						
	#endregion
	
	#region Rewind Data
	private Vector3 _rewindPosition;
	#endregion
	#endregion
	

	
	#region Unity Overridden Methods
	// Awake - caches the ball, the basic volume and the trail time.
	void Awake()
	{
		TheBall = this;
		
		_basicVolume = GetComponent<AudioSource>().volume;
		
		// record the time that the trail should use. reset this when flying
		_trailRenderer = gameObject.GetComponent<TrailRenderer>();
		if( _trailRenderer != null )
		{
			_trailTime = _trailRenderer.time;
		}
	}
	
	// Start - this method is invoked after awake.
	void Start()
	{
		// save the drag values with which we start, 
		_originalDrag = GetComponent<Rigidbody>().drag;
		_originalAngularDrag = GetComponent<Rigidbody>().angularDrag;
		
		// continuous collision detection doesn't seem to do what we want - it causes some problems,
		// and fixes some. Probably it is a problem about angular velocity created by collision.
		// so we use interpolation.
		GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
			
		// we determine the half extent at start, and compute our raycast length by comparing the ball
		// center point delta to this. So if our delta is bigger than the partial extent then we should
		// fire a raycast forward that ray-length beyond our current point.
		
		minimumExtent = Mathf.Min( Mathf.Min( GetComponent<Collider>().bounds.extents.x, GetComponent<Collider>().bounds.extents.y ), GetComponent<Collider>().bounds.extents.z );
		partialExtent = minimumExtent * ( 1f - skinWidth );
		sqrMinimumExtent = minimumExtent * minimumExtent;
		
		// Caching the layer mask saves making these calculations every fixed update.
		int myLayerMask = 1 << gameObject.layer; 	// we calculate the ball's layer mask here
		_layerMask = ~myLayerMask;					// raycast needs an inverted layer mask to ignore that same layer
		
		_lastFixedPos = GetComponent<Rigidbody>().position;
		
		// set up the ball health, which gets wiped out when the locator places the ball
		SetHealth( MaxHealth );
		
		// Get the loadedball's meshproperties. If we have one, we can set the correct widget if any
		// is to be used.
		LoadBall l = GoFamily.GetComponentInFamily< LoadBall >( gameObject );
		MeshRenderer r = GoFamily.GetComponentInFamily<MeshRenderer>( l.gameObject );	
		Texture2D maptex = null;
		
		int botId = GameStats.CurrentBotIdP;
		
		int trailIndex = botId - 1;
		if( trailIndex < Trails.Length )
		{
			maptex = Trails[trailIndex];
		}
	
		// If none, use the default for the current mesh
		if( maptex == null ) 
		{
			maptex = r.material.mainTexture as Texture2D;
		}
		if( maptex != null )       
		{
			_trailRenderer.material.mainTexture = maptex; 
		}
	}

	#region Update
	// Update is called once per frame
	void Update()
	{
		// tweak the ball trail time with velocity. The dampest dev friendly thing I could create
		// was e^x-n.
		
		float speed = Velocity.magnitude;
		_trailRenderer.time = _trailTime * ( 1.0f / ( 1.0f + Mathf.Exp( TrailVelocityThreshold - speed ) ) );

			// initialize for this update
		_userControlled = false;
		
		DoBrakesSteering( );
		
		bool jump = false;
		if( _didTap )
		{
			jump = true;
			_didTap = false;
		}
		
		if( CanJump )
		{
			// roll in a jump command or two.
			if( Input.GetKeyDown( KeyCode.UpArrow ) )
			{
				jump = true;
			}
		
			if( jump )
			{
				float jumpPower = PluginDatas.GetPower( PluginKind.Jump );
				DoJump( jumpPower );
			}
		}
		
		// Display collision damage floaters, cumulative, if over their allocated time, to keep the simulation at some
		// baseline speed.
		if( _damageDisplayAccumulator >= 1.0f && Time.time > _lastDamageFloaterTime + 0.5f )
		{
			_lastDamageFloaterTime = Time.time;
			
			int value = ( int )_damageDisplayAccumulator;
			GameObject o = Instantiate( scoreFloater, transform.position, transform.rotation ) as GameObject;
			TextMesh textmesh = o.GetComponent< TextMesh >( );
		
			Material scoreMaterial = textmesh.GetComponent< Renderer >( ).material;
			scoreMaterial.color = Color.red;
			textmesh.GetComponent< Renderer >( ).material = scoreMaterial;
			textmesh.text = "-" + value;
		
			_damageDisplayAccumulator -= value;
		}
	}
	
	bool _userControlled = false;
	
	// Sample the velocity to tweak for shot options
	private Vector3 _lastVelocity = new Vector3( );
	
	// CanJump - this measure is slightly different. If the ball is in contact with something, it can jump, else no.
	public bool CanJump
	{
		get
		{
			return Colliding && BallHit.TheBallHit.HitState == HitState.BallFlying;
		}
	}
	#endregion
	
	#region FixedUpdate
	// this is the guts of the motion determination for the ball
	
	void FixedUpdate()
	{
		// skip simulation if physics say so
		if( GetComponent<Rigidbody>().isKinematic )
		{
			return;
		}
		
		// velocity debug run
		if( _velocityDebugCount > 0 )
		{
			Debug.LogWarning( _velocityDebugCount + ": Velocity is now " + GetComponent<Rigidbody>().velocity );
			_velocityDebugCount -= 1;
		}
		
		Vector3 positionDelta = GetComponent<Rigidbody>().position - _lastFixedPos;
		float sqrDistance = positionDelta.sqrMagnitude;
		if( sqrDistance > sqrMinimumExtent )
		{
			float safeSeek = Mathf.Sqrt( sqrDistance );
			
			List< RaycastHit > hits = Geometry.GetRaycastHits( _lastFixedPos, positionDelta, safeSeek, _layerMask, true );
			if( hits.Count > 0 )
			{
				foreach( RaycastHit hit in hits )
				{
					Striker striker = null;
					if( hit.collider.isTrigger )
					{
						striker = hit.collider.gameObject.GetComponent< Striker >( );
						if( striker == null )
						{
							continue;
						}
					}

										
					Vector3 hitPoint = hit.point;
					GetComponent<Rigidbody>().MovePosition( hitPoint );
					transform.position = hitPoint;
					
					if( striker != null && striker.State == StrikerState.Waiting )
					{
						// In the case that the ball is still moving very fast, we need to generate another
						// series of contacts including our reaction. We can do this by simply applying the
						// strike to this ball
						Debug.LogWarning( "FAST STRIKE!" );
						GetComponent<Rigidbody>().AddForce( GetComponent<Rigidbody>().velocity * -1f, ForceMode.VelocityChange );
						striker.ApplyStrike( this );
						Debug.LogWarning( "Ball velocity is now " + GetComponent<Rigidbody>().velocity );
					}

					break;
				}
			}
		}

		// Compute velocity from Unity3d documentation.
		Velocity = ( transform.position - _lastFixedPos ) / Time.fixedDeltaTime;

		if( Colliding )
		{
			// in the first algorithm, we do the simple thing and squash velocity to zero direct.
			// this has the advantage of having the ball "atatch" to a floating object, I messed with
			// it for a while trying to make it slide off gentling, not able to ensure that without
			// giving it a horizontal force against up. Why not lose the 3d component ? Not that easy.
			// determine whether we need to zero it , or damp it.

			float vm = Velocity.magnitude;

			if( vm > 0f )
			{
				float damp = Deceleration * Time.fixedDeltaTime;

				if( damp > vm ) 
				{
					damp = vm;
				}
				AddVelocity( -GetComponent<Rigidbody>().velocity.normalized * damp );
			}

			float angularSpeed = GetComponent<Rigidbody>().angularVelocity.magnitude;
			if( angularSpeed > 0f )
			{
				float damp = Deceleration * Time.fixedDeltaTime;

				if( damp > angularSpeed ) 
				{
					damp = angularSpeed;
				}
				GetComponent<Rigidbody>().angularVelocity -= GetComponent<Rigidbody>().angularVelocity.normalized * damp;
			}
		}

		#region Orientation
		// determine orientation - user input and velocity can contribute to this, but
		// if the ball is moving in the facing direction it remains constant.

		if( !FacingLocked )
		{
			if( _userControlled )
			{
				Facing = Velocity.normalized;
			}
			else
			{
				if( Velocity.magnitude > 10.0f )
				{
					Facing = Velocity.normalized;
				}
			}
		}
		#endregion
		
		// remember this, to compare when we next tick in the fixed loop.
		_lastFixedPos = GetComponent<Rigidbody>().position;
	}
	#endregion
	#endregion
	
	#region Events and Event Management
	#region Tap and Steering
	// OnEnable - register for tap events
	void OnEnable() 
	{ 
		MouseEvents.NonGuiMouseDownEvent += OnTapDown;
		MouseEvents.NonGuiMouseUpEvent += OnTapUp;
	}
	// OnDisable - unregister for tap events
	void OnDisable() 
	{ 
		MouseEvents.NonGuiMouseDownEvent -= OnTapDown;
		MouseEvents.NonGuiMouseUpEvent -= OnTapUp;
	}
	#endregion
	#endregion
	
	#region Sound Management
	public void SetSoundStrikeFloor()
	{
		GetComponent<AudioSource>().clip = AudioStrikeFloor;
		GetComponent<AudioSource>().loop = false;
		
		float adjustedHitVolume = Mathf.Clamp01( Velocity.magnitude / 50.0f + 0.1f );
		
		GetComponent<AudioSource>().volume = adjustedHitVolume;
		GetComponent<AudioSource>().pitch = 1.0f;
		GetComponent<AudioSource>().time = 0.0f;
		GetComponent<AudioSource>().Play( );
	}
	
	public void SetSoundSetup()
	{
		if( GetComponent<AudioSource>().clip != AudioSetup )
		{
			GetComponent<AudioSource>().clip = AudioSetup;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().Play( );
			GetComponent<AudioSource>().volume = _basicVolume;
		}
	}
	
	public void SetSoundSwinging()
	{
		if( GetComponent<AudioSource>().clip != AudioSwinging )
		{
			GetComponent<AudioSource>().clip = AudioSwinging;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().Play( );
			GetComponent<AudioSource>().volume = _basicVolume;
		}
	}
	
	public void SetSoundFlying()
	{
		if( GetComponent<AudioSource>().clip != AudioFlying )
		{
			GetComponent<AudioSource>().clip = AudioFlying;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().Play( );
			GetComponent<AudioSource>().volume = _basicVolume;
		}
	}

	#endregion
	
	#region Tap Handling
	void OnTapDown(MouseEventArgs args) 
	{ 
		_timeDown = Time.time;
		_pointDown = args.Point;
	}

	void OnTapUp(MouseEventArgs args) 
	{ 
		_timeUp = Time.time;
		_pointUp = args.Point;
		
		// a tap must move less than a thirtieth of the screen height vertically and
		// take less than 200ms.
		
		if( Mathf.Abs( _pointUp.y - _pointDown.y ) < ( Screen.height / 30 ) && ( _timeUp - _timeDown ) < 0.200f )
		{
			_didTap = true;
		}
	}
	#endregion
		
	#region Collision Management

	bool Colliding
	{
		get
		{
			return _colliding.Count > 0;
		}
	}
	
	void OnCollisionEnter( Collision collision )
	{
		if( !collision.collider.isTrigger )
		{
			if( !_colliding.Contains( collision.collider ) )
			{
				SetSoundStrikeFloor( );
				_colliding.Add( collision.collider );
			}
		}
	}
	
	void OnCollisionStay( Collision collision )
	{
		if( !collision.collider.isTrigger )
		{
			if( !_colliding.Contains( collision.collider ) )
			{
				SetSoundStrikeFloor( );
				_colliding.Add( collision.collider );
			}
		}
	}
	
	void OnCollisionExit( Collision collision )
	{
		if( !collision.collider.isTrigger )
		{
			_colliding.Remove( collision.collider );
		}
	}
	#endregion
	
	#region Motion Methods
	// DoBrakesSteering - use either keyboard or swipe
	private void DoBrakesSteering( )
	{
		float inputhori = 0;	// positive to right
		float inputvert = 0;	// positive forward
		float inputalti = 0;	// positive up
	
		// We can do this two ways, with the Horizontal and Vertical axes, and necessarily, we need to clarify
		// what these things are. The formulation below is better than the previous ones, which interpret screen
		// gestures into horizontal control. However, we still donm't know which way is up.
		if( Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.Android )
		{
			if( Input.touchCount == 1 )
			{
				Touch touch = Input.touches[0];
				Vector2 distance = touch.deltaPosition;
				if( distance != Vector2.zero ) 
				{
					distance.Normalize( );
					inputhori = distance.x;
					inputvert = 0;
					inputalti = distance.y;
				}
			}
		}
		else // USE KEYBOARD
		{
			inputhori = Input.GetAxis( "Horizontal" );
			inputvert = 0;
			inputalti = Input.GetAxis("Vertical");
		}
	
		// change the input axis to turn down arrow into brake.
		bool brake = inputalti < 0;
		inputalti = 0;
	
		if( Input.GetKey( KeyCode.B ) ) 
		{
			brake = true;
		}

		if( inputhori != 0.0f && BallHit.TheBallHit.HitState == HitState.BallFlying )
		{
			float steering = PluginDatas.GetPower( PluginKind.Steering );
			if( steering > 0.0f )
			{
				// compute rotation
				float angleX = steering * inputhori * Time.deltaTime;
				Steer( angleX );
			}
		}

		if( brake && Velocity.magnitude > 0.0f )
		{
			float power = PluginDatas.GetPower( PluginKind.Brakes );
			DoBrake( power );
		}	
	}
	
	// TeleportTo - sets the position and updates our cache so that fixup doesn't mess it up
	public void TeleportTo(Vector3 position)
	{
		transform.position = position;
		_lastFixedPos = GetComponent<Rigidbody>().position;
	}

	// TeleportTo - standard locations
	public void TeleportTo(BallPosition position)
	{
		transform.position = position.GetPosition( );
		_lastFixedPos = GetComponent<Rigidbody>().position;
		CameraBallFollow.TheCameraBallFollow.StartReturn( );
	}
	#endregion
	
	#region Ball Interface
	
	// SetHealth - how long before ball can't continue the game? currently multiplied by
	// some basic time factor elsewhere.
	public void SetHealth(float h) 
	{ 
		_health = h; 
		if( _health < 0 ) 
		{ 
			_health = 0;
		}
		if( _health > MaxHealth ) 
		{
			_health = MaxHealth;
		}
	}
	
	// RemoveScore - subtract from score
	public void RemoveScore(float d)
	{
		GameStats.TheGameStats.AddPoints( -d );
		
	}
	
	// AddForce - force with a personal origin in a specific direction - no friction, unlike
	// THE BALL's methods
	public void AddPersonalVelocity(Vector3 personalForce)
	{
		GetComponent<Rigidbody>().AddForce( personalForce / Time.timeScale, ForceMode.VelocityChange );
	}
	
	// AddLife - currently has no effect.
	public void AddLife(float health) 
	{ 
	}
	
	// AddEnergy - currently has no effect.
	public void AddEnergy(float energy) 
	{ 
	}
	
	// TakeDamage - does damage. For now it can have a floatery effect, or should we use
	// unity events for that? We have the effect manager running that event list elsewhere.
	public void TakeDamage(float damage) 
	{ 
		float shieldPower = PluginDatas.GetPower( PluginKind.Shields ) / 100f;
		damage *= ( 1.0f - shieldPower );
		
		if( damage == 0 )
		{
			return;
		}
		
		// give the damage floater time to appear-
		if( _damageDisplayAccumulator <= 1 )
		{
			_lastDamageFloaterTime = Time.time;
		}
			
		_damageDisplayAccumulator += damage;
		
		// update this score now, because otherwise we might game the score by not passing through
		// the attractor while damage exists.
		RemoveScore(damage);		
	}

	// Explode - the ball has expended it's health, do whatever it takes to get it right
	public void Explode()
	{
		// Backing the ball up may avoid the problem of this ball clipping through the feature
		// again or finding another wall in the wall.
		BallHit.TheBallHit.PositionNotViable( transform.position );
		BallHit.TheBallHit.UndoHit( );
		
		// restore health.
		SetHealth( MaxHealth );
	}
	
	// RestoreDrag - reset the drag values to original.
	public void RestoreDrag( )
	{
		GetComponent<Rigidbody>().angularDrag = _originalAngularDrag;
		GetComponent<Rigidbody>().drag = _originalDrag;
	}
	#endregion
	
	#region Steering Methods
	
	// Steer - steers the ball by rotating its current velocity around the up axis.
	public void Steer(float x) 
	{ 
		if( x == 0 )
		{
			return;
		}
		
		Debug.Log( "Steering power" + x );
		
		// issue this so we can use the velocity calculation
		_userControlled = true;
		
		// Keep the current velocity and apply spin to it
		Vector3 facing = Facing;
		Quaternion rotation = Quaternion.Euler( new Vector3( 0, x, 0 ) );
		Vector3 velocity = rotation * GetComponent<Rigidbody>().velocity;
		SetVelocity( velocity );
	}
	
	// DoBrake - braking, just subtracts from velocity
	public void DoBrake(float power) 
	{ 
		// power is given as a percentage
		power /= 100.0f;
		float velocityMagnitude = GetComponent<Rigidbody>().velocity.magnitude;
		
		// HARD BRAKING YIEKS
		if( velocityMagnitude > 0.0f )
		{
			float slowdown = (velocityMagnitude + 20.0f) * power * Time.deltaTime;
			
			// not so hard we start spinning...
			if( slowdown > velocityMagnitude ) 
			{
				slowdown = velocityMagnitude;
			}
		
			Debug.Log( "Braking: " + slowdown );
			
			// stop only the forward motion
			GetComponent<Rigidbody>().AddForce( GetComponent<Rigidbody>().velocity.normalized * -slowdown, ForceMode.VelocityChange );
		}
	}
	
	// DoJump - works as separate axis.
	public void DoJump(float power) 
	{ 
		AddVelocity( Vector3.up * power );
	}
	
	// applies a velocity to the ball
	public void AddVelocity(Vector3 velocity) 
	{
		GetComponent<Rigidbody>().AddForce( velocity, ForceMode.VelocityChange ); 
	}
		
	// forces velocity to a given direction
	public void SetVelocity(Vector3 velocity)
	{
		GetComponent<Rigidbody>().AddForce( velocity + GetComponent<Rigidbody>().velocity * -1.0f, ForceMode.VelocityChange );
	}
	
	#endregion
	
	#region IRewindable Implementation
	public void SetRewindMark( )
	{
		_rewindPosition = transform.position;
	}
	
	public void Rewind( )
	{
		TeleportTo( _rewindPosition );
		CameraBallFollow.TheCameraBallFollow.StartReturn( );
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	}
	#endregion
}
