/*
 * Runs a help screen by polling public flags every frame. The flags, set from outside this class,
 * start or stop particle effects and choose the next help step. A tap calls TappingToContinue,
 * which fires the Animator trigger for that step. The step is held in _state, which starts at snow
 * and moves only when a change flag is set. The home step reloads the Game scene instead of
 * animating.
 */
using UnityEngine;

/// <summary>
/// Help manager.
/// </summary>
public class HelpManager : MonoBehaviour {

	public GameObject slow, 
				   	  teleport, 
				   	  shield, 
				   	  wisp, 
				      helpAnim, 
				      eyes;

	/// <summary>
	/// Flags are polled every frame, so a set flag reissues Play or Stop each frame until it is
	/// cleared; for slow, teleport, shield, wisp and eyes, Stop wins when both are set.
	/// </summary>
	public bool startSlow, 
					stopSlow, 
				    startTele, 
					stopTele, 
				    startShield, 
				    stopShield, 
				    startWisp, 
				    stopWisp, 
					startEyes, 
					stopEyes;

	/// <summary>
	/// Update checks these in the order shield, tele, life, obstacle, avoid, skills, home, so when
	/// several are set in one frame the later one wins; for example, changeShield with returnHome
	/// leaves _state at home.
	/// </summary>
	public bool changeSkills, 
				    changeShield, 
				    changeTele, 
				    changeLife, 
				    changeObstacle, 
					changeAvoid,
				    returnHome;

	private Animator _anim;
	public bool isAlowToTap;

	private enum HelpState{
		skill,
		snow,
		tele,
		shield,
		life,
		obstacle,
		avoid,
		home
	}

	private HelpState _state;

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () {
		// Only the slow, teleport and shield flags are cleared here; the wisp and eyes flags keep
		// whatever values they were given.
		startSlow = stopSlow = false;
		startTele = stopTele = false;
		startShield = stopShield = false;
		isAlowToTap = false;

		_anim = helpAnim.GetComponent<Animator>();
		slow.GetComponent<ParticleSystem>().Stop();
		teleport.GetComponent<ParticleSystem>().Stop();
		shield.GetComponent<ParticleSystem>().Stop();
		wisp.GetComponent<ParticleSystem>().Stop();

		// No change flag leads back to snow, so it is reached only as this starting step, and the
		// first allowed tap fires toSnow.
		_state = HelpState.snow;
		AudioManager.instance.PlayHelpClip();
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {

		if (startSlow) {
			slow.GetComponent<ParticleSystem>().Play();
		}

		if (stopSlow) {
			slow.GetComponent<ParticleSystem>().Stop();
		}

		if (startShield) {
			shield.GetComponent<ParticleSystem>().Play();
		}

		if (stopShield) {
			shield.GetComponent<ParticleSystem>().Stop();
		}

		if (startTele) {
			teleport.GetComponent<ParticleSystem>().Play();
		}

		if (stopTele) {
			teleport.GetComponent<ParticleSystem>().Stop();
		}

		if (startWisp) {
			wisp.GetComponent<ParticleSystem>().Play();
		}

		if (stopWisp) {
			wisp.GetComponent<ParticleSystem>().Stop();
		}

		if (changeShield) {
			_state = HelpState.shield;
		}

		if (changeTele) {
			_state = HelpState.tele;
		}

		if (changeLife) {
			_state = HelpState.life;
		}

		if (changeObstacle) {
			_state = HelpState.obstacle;
		}

		if (changeAvoid) {
			_state = HelpState.avoid;
		}

		if (changeSkills) {
			_state = HelpState.skill;
		}

		if (returnHome) {
			_state = HelpState.home;
		}

		if (startEyes) {
			// The eyes object holds several effects as direct children, and each child is played
			// or stopped on its own.
			foreach (Transform child in eyes.transform) {
				child.GetComponent<ParticleSystem>().Play();
			}
		}

		if (stopEyes) {
			foreach (Transform child in eyes.transform) {
				child.GetComponent<ParticleSystem>().Stop();
			}
		}
	}

	/// <summary>
	/// Returns to home.
	/// </summary>
	public void ReturnHome ()
	{
		Application.LoadLevel( "Game" );
	}

	/// <summary>
	/// Tappings to continue.
	/// </summary>
	public void TappingToContinue(){
		// Taps do nothing until isAlowToTap is set true from outside, since Start clears it. Each
		// state maps to exactly one trigger, and the home state leaves the scene instead.
		if (isAlowToTap) {
			if(_state == HelpState.skill){
				_anim.SetTrigger("toSkill");
			}
			if(_state == HelpState.snow){
				_anim.SetTrigger("toSnow");
			}
			if(_state == HelpState.shield){
				_anim.SetTrigger("toShield");
			}
			if(_state == HelpState.tele){
				_anim.SetTrigger("toTele");
			}
			if(_state == HelpState.life){
				_anim.SetTrigger("toLife");
			}
			if(_state == HelpState.obstacle){
				_anim.SetTrigger("toObstacle");
			}
			if(_state == HelpState.avoid){
				_anim.SetTrigger("toAvoid");
			}
			if(_state == HelpState.home){
				ReturnHome();
			}
		}
	}
}
