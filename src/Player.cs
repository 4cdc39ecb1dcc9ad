/*
 * Controls the player character. Before the game starts, FixedUpdate runs idle animations and a
 * scripted jump, and the game begins when the character falls to y <= 0. After that, movement
 * happens only when ChangeState and CurrentState report a change, which adds a horizontal force
 * and picks an animation. Collisions with obstacles track whether the character is hovering, and
 * triggers handle power-ups, trap hits and the border. Pause freezes the physics and the Animator,
 * and resuming restores the last velocity saved in Update.
 */
using UnityEngine;

/// <summary>
/// Player.
/// </summary>
public class Player : MonoBehaviour {
	
	public ParticleSystem Shield{
		get{return _shield;}
	}
	
	public float idleMin, idleMax;
	public float jumpForce;
	public float force;
	public float fastForce;
	public float slowGravityScale;
	
	public bool StartJump{
		set{_startJump = value;}
	}

    public bool DevourByTheUnknown {
        get { return _isDead; }
    }

    public bool isHelp;

	/// <summary>
	/// Writes are ignored before the game starts unless isHelp is set.
	/// </summary>
	public bool ChangeState {
		set{
            if (GameManager.instance.IsGameStart || isHelp) {
                _changeState = value;
            }
        }
	}

    public MoveState CurrentState {
        set { _currentState = value; }
    }

	private float _animationTimeLimit;

	private bool _isJump,
				 _isTurn,
				 _isFacingRight,
				 _isReadyToJump,
				 _changeState,
				 _startJump,
				 _isHover,
                 _isEnteredGame,
                 _isDead;
	
	private Animator _anim;
	private MoveState _currentState;
	private ParticleSystem _shield;
    private Vector2 _currentVelocity;

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    void Start () {
		_anim = GetComponent<Animator>();
		_shield = GetComponentInChildren<ParticleSystem>();
		_isFacingRight = true;
		// The float overload of Random.Range includes both ends; this is the wait until the next
		// idle animation.
		_animationTimeLimit = Random.Range( idleMin, idleMax );
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if( GameManager.instance.IsGameStart ) {
			// Slow motion is detected by exact equality with SlowFactor. It doubles animation
			// speed and uses slowGravityScale; any other timeScale restores normal speed and the
			// GameManager gravity.
			if( Time.timeScale == PowerupManager.instance.SlowFactor ) {
				_anim.speed = 2;
				rigidbody2D.gravityScale = slowGravityScale;
			}else{
				_anim.speed = 1;
				rigidbody2D.gravityScale = GameManager.instance.Gravity;
			}
            // The velocity is saved only while the body is simulated, so after Pause(true) makes
            // it kinematic this keeps the last moving velocity for Pause(false) to restore.
            if (!rigidbody2D.isKinematic) {
                _currentVelocity = rigidbody2D.velocity;
            }
		}	

	}

	/// <summary>
	/// Fixed the update is called at a consistent time.
	/// </summary>
	void FixedUpdate () {
		// In help mode the menu path is skipped and PlayerOnGame runs even before the game has
		// started, as long as the game is not paused.
		if (!GameManager.instance.IsGameStart && !isHelp) {
			PlayerOnMenu();
         }else if(!GameManager.instance.IsPause){
			PlayerOnGame();
		}
	}

	/// <summary>
	/// Raises the collision 2 d enter event.
	/// </summary>
	/// <param name="coll">Collider.</param>
	void OnCollisionEnter2D ( Collision2D coll ) {
		if (GameManager.instance.IsGameStart) {

			if (coll.gameObject.tag.Equals(Tag.Obstacle.ToString())) {
				_isHover = false;
				// Only a hard landing bounces; for example, a relative y velocity of -8 triggers
				// Bounce and -4 does not.
				if( coll.relativeVelocity.y < -6 ) {
					_anim.SetTrigger( Behavior.Bounce.ToString() );
				}
			}
		}
	}

    /// <summary>
    /// Raises the collision2 d stay event.
    /// </summary>
    /// <param name="coll">Coll.</param>
	void OnCollisionStay2D(Collision2D coll){
		if (GameManager.instance.IsGameStart) {
			if (coll.gameObject.tag.Equals (Tag.Obstacle.ToString())) {
				if(_anim.GetCurrentAnimatorStateInfo(0).IsName("Player Tilt")){
					_anim.SetTrigger (Behavior.Straight.ToString ());
				}
			}
		}
	}

	void OnCollisionExit2D(Collision2D coll){
		if (GameManager.instance.IsGameStart) {
			if (coll.gameObject.tag.Equals (Tag.Obstacle.ToString())) {
				// Leaving obstacle contact marks the character as hovering, which PlayerOnGame
				// uses to choose between Tilt and Maneuver.
				_isHover = true;
			}
		}
	}

	/// <summary>
	/// Raises the trigger enter2 d event.
	/// </summary>
	/// <param name="coll">Collider2D.</param>
	void OnTriggerEnter2D ( Collider2D coll ) {
		if( GameManager.instance.IsGameStart ) {
			// Power-ups are recognised by the parent's tag, and the kind by the parent object's
			// name matching a PowerUp enum name.
			var parent = coll.transform.parent;
			// Power ups
			if ( parent.tag.Equals( Tag.PowerUp.ToString() ) ) {
				if (parent.name.Equals (PowerUp.Life.ToString ())) {
					PowerupManager.instance.AquireLife();
				} else if (parent.name.Equals (PowerUp.Slow.ToString ())) {
					PowerupManager.instance.AquireSlowSkill();
				} else if (parent.name.Equals (PowerUp.Teleport.ToString ())) {
					PowerupManager.instance.AquireTeleportSkill();
                } else if (parent.name.Equals (PowerUp.Shield.ToString ())) {
                    PowerupManager.instance.AquireShieldSkill();
                }
			}

			// Player Hit by the traps
			if (_shield != null) {
				// While the shield effect is playing, traps do no harm. The shield is the first
				// ParticleSystem found at Start on this object or its children.
				if (coll.transform.tag.Equals (Tag.Trap.ToString()) && !_shield.isPlaying) {
					PlayerManager.instance.LoseLife();
					_anim.SetTrigger (Behavior.Hit.ToString());
					AudioManager.instance.PlayHurtSound();
				}
			} else {
				UnityEngine.Debug.Log("Shield not found.");
			}

			// ENTERED THE GAME WORLD
			if (!_isEnteredGame) {
				_isEnteredGame = true;
			}else{
				// Hit the border
				if (coll.transform.tag.Equals( Tag.Border.ToString() )) {
					_isDead = true;
					if(!GameManager.instance.IsGameOver)
						GameManager.instance.GameOver();
				}
			}

		}
	}

    /// <summary>
    /// Playeron menu.
    /// </summary>
	void PlayerOnMenu () {

		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so this countdown runs in
		// physics time.
		_animationTimeLimit -= Time.deltaTime;

		if (_isTurn) {
			// The flip runs one step after the Turn trigger was set.
			Flip ();
			_isTurn = false;
		} 

		if( _animationTimeLimit < 0 ) {
			var currentStandbyBehavior = GetRandomEnum<StandbyBehavior> ();
			if( currentStandbyBehavior.Equals( StandbyBehavior.Turn ) ) {
				// A Turn sets _isTurn so the sprite is flipped at the start of the next step.
				_isTurn = true;
				_anim.SetTrigger( Behavior.Turn.ToString() );
			} else if( currentStandbyBehavior.Equals( StandbyBehavior.Blink ) ) {
				_anim.SetTrigger( Behavior.Blink.ToString() );
			} else if( currentStandbyBehavior.Equals( StandbyBehavior.Think ) ) {
				_anim.SetTrigger( Behavior.Think.ToString() );
			}else if(currentStandbyBehavior.Equals( StandbyBehavior.Down )){
				_anim.SetTrigger( Behavior.Down.ToString() );
			}
			_animationTimeLimit = Random.Range( idleMin, idleMax );
		}

		// The jump waits until the character faces right and the Animator is in Player Idle. Until
		// then _startJump stays true, so StartToJump runs every step.
		if (_isFacingRight && _isReadyToJump) {
			if(_anim.GetCurrentAnimatorStateInfo(0).IsName("Player Idle")){
				_anim.SetTrigger( Behavior.Jump.ToString() );
				_isReadyToJump = false;
				_startJump = false;
			}
		} 

		// The force is applied when the Animator first reaches Player Jump. Nothing in this class
		// clears _isJump, so it is applied once.
		if (!_isJump) {
			if (_anim.GetCurrentAnimatorStateInfo (0).IsName ("Player Jump")) {
				_isJump = true;
				// The direction is up and to the right; for example, jumpForce 300 gives a force
				// of (150, 300).
				rigidbody2D.AddForce( new Vector2(0.5f, 1) * jumpForce);
			}
		}

		if (_startJump) {
			StartToJump();
		}

		if (!GameManager.instance.IsGameStart) {
			// Falling to y <= 0 ends the intro: the body stops, the game starts and the character
			// is turned to face right.
			if (transform.position.y <= 0f) {
				rigidbody2D.velocity = Vector2.zero;
                GameManager.instance.IsGameStart = true;

				if(!_isFacingRight){
					Flip();
				}
			}
		}

	}

    /// <summary>
    /// Playeron game.
    /// </summary>
	void PlayerOnGame () {

		if (_isTurn) {
			Flip();
			_isTurn = false;
		}

		if (_currentState.Equals(MoveState.Left) || _currentState.Equals(MoveState.Right)) {
			if(_changeState){
				// Each direction change first zeroes the velocity, so the new force is not added
				// to the old motion.
				rigidbody2D.velocity = Vector2.zero;
				if (_anim.GetCurrentAnimatorStateInfo (0).IsName ("Player Bounce")) {
					_anim.SetTrigger (Behavior.Drop.ToString ());
				}

				if (_currentState.Equals (MoveState.Left)) {
					if (_isFacingRight) {
						_isTurn = true;
					}
					// At normal time the force is used; at any other timeScale, fastForce divided
					// by 1.3 is used instead, so fastForce 13 gives 10.
					if (Time.timeScale == 1) {
						rigidbody2D.AddForce (-Vector2.right * force);
					}else{
						rigidbody2D.AddForce (-(Vector2.right/1.3f) * fastForce);
					}
				} else if (_currentState.Equals (MoveState.Right)) {
					if (!_isFacingRight) {
						_isTurn = true;
					}
					if (Time.timeScale == 1) {
						rigidbody2D.AddForce (Vector2.right * force);
					}else{
						rigidbody2D.AddForce (Vector2.right/1.3f * fastForce);
					}
				}

				// Resting on an obstacle turns Drop into Maneuver. When hovering, Tilt is
				// triggered unless the Animator is already in Tilt or Return.
				if(!_isHover){
					if (_anim.GetCurrentAnimatorStateInfo (0).IsName ("Player Drop")) {
						_anim.SetTrigger (Behavior.Maneuver.ToString ());
					}
				}else if(!_anim.GetCurrentAnimatorStateInfo (0).IsName ("Player Tilt")){
					if(!_anim.GetCurrentAnimatorStateInfo (0).IsName ("Player Return")){
					    _anim.SetTrigger(Behavior.Tilt.ToString());
					}
				}
				// The change is consumed, so the force is applied once per change and not on every
				// physics step.
				_changeState = false;
			}
		}

		// Stopping reverses a Halt or returns from a Tilt; other animation states are left as they
		// are.
		if (_currentState.Equals(MoveState.Idle) && _changeState) {
			if (_anim.GetCurrentAnimatorStateInfo (0).IsName ("Player Halt")) {
				_anim.SetTrigger( Behavior.Reverse.ToString() );
			}else if(_anim.GetCurrentAnimatorStateInfo (0).IsName ("Player Tilt")){
				_anim.SetTrigger( Behavior.Return.ToString() );
			}
			_changeState = false;
		}
	}

	/// <summary>
	/// Flip the direction.
	/// </summary>
	void Flip () {
		_isFacingRight = !_isFacingRight;
		Vector3 theScale = transform.localScale;
		// Negating the x scale mirrors the sprite and its children.
		theScale.x *= -1;
		transform.localScale = theScale;
	}
	
	/// <summary>
	/// Starts to jump.
	/// </summary>
	void StartToJump () {
		// When facing left, a turn is queued first; either way the jump is marked ready, and
		// PlayerOnMenu starts it once facing right in Idle.
		if (!_isFacingRight) {
			_isTurn = true;
			_anim.SetTrigger( Behavior.Turn.ToString() );
			_isReadyToJump = true;
		}else{
			_isReadyToJump = true;
		}
	}
	
	/// <summary>
	/// Gets the random enum.
	/// </summary>
	/// <returns>The random enum.</returns>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	static T GetRandomEnum<T>()
	{
		var values = System.Enum.GetValues( typeof( T ) );
		// The int overload of Random.Range excludes the max, so each enum value is equally likely.
		return (T)values.GetValue( Random.Range( 0, values.Length ) );
	}

	/// <summary>
	/// This function is for changing the Animator.
	/// </summary>
	/// <param name="parameter">Parameter.</param>
	public void TriggerAnimation (string parameter) {
		_anim.SetTrigger(parameter);
	}

	/// <summary>
	/// This function is for on condition to make something.
	/// </summary>
	/// <returns><c>true</c> if this instance check current animation the specified name; otherwise, <c>false</c>.</returns>
	/// <param name="name">Name.</param>
	public bool CheckCurrentAnimation(string name){
		// Only Animator layer 0 is checked.
		if (_anim.GetCurrentAnimatorStateInfo(0).IsName(name)) {
			return true;
		}

		return false;
	}

    /// <summary>
    /// Pause the specified val.
    /// </summary>
    /// <param name="val">Value.</param>
    public void Pause(bool val){
		if (val) {
            // Making the body kinematic stops physics from moving it, and an Animator speed of 0
            // freezes the animation.
            rigidbody2D.isKinematic = true;
            _anim.speed = 0;
		} else {
            rigidbody2D.isKinematic = false;
            // Resuming restores the velocity saved in Update and plays the animation at normal
            // speed, even when it ran at double speed before the pause.
            rigidbody2D.velocity = _currentVelocity;
            _anim.speed = 1;
		}
	}
}
