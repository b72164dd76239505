/*
 * Drives a pipe through hot, cooling, cool and heating phases on timers, tinting its sprite
 * between red and white and playing steam only while hot. Update advances the state machine, and
 * the collision callbacks damage a Player-tagged body touching the pipe in the hot phase once per
 * damageDelay. A static pipe skips the cycle and keeps the state chosen in Start.
 */
using UnityEngine;

public class HotPipesScript : MonoBehaviour
{
	enum PIPESTATE
	{
		/// <summary>
		/// HOT is declared first, so it is the default; non-static pipes begin hot with a zero
		/// timer, and steam first plays on the heating-to-hot change.
		/// </summary>
		HOT, TRANSITIONHC, TRANSITIONCH, COOL
	}

	#region Variables
	private const float damageDelay = 0.2f;

	[Header("Variables for Heat Cycle")]
	public float HotInterval;
	public float CoolInterval;
	public float TransitInterval;
	public bool StaticPipe;
	
	[Header("Variables for Logic")]
	PIPESTATE PipeState;
	float timer;
	float lerptimer;
	float damageTimer;
	ParticleSystem steamParticle;
	#endregion

	#region Methods
	void Start () 
	{
		steamParticle = GetComponentInChildren<ParticleSystem>();

		if(StaticPipe)
		{
			// A static pipe is cool when HotInterval is 0 and hot otherwise, and it never changes
			// state afterward because UpdatePipeStates returns early.
			PipeState = HotInterval == 0 ? PIPESTATE.COOL : PIPESTATE.HOT;
			if(PipeState == PIPESTATE.HOT)
			{
				steamParticle.Play();
				GetComponent<SpriteRenderer>().color = Color.red;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdatePipeStates();
	}

	void UpdatePipeStates()
	{
		if(StaticPipe)
			return;

		switch(PipeState)
		{
		case PIPESTATE.HOT:
			if(timer < HotInterval)
			{
				GetComponent<SpriteRenderer>().color = Color.red;
			}
			else
			{
				timer = 0;					
				PipeState = PIPESTATE.TRANSITIONHC;
			}
			break;


		case PIPESTATE.TRANSITIONCH:
			if(timer < TransitInterval)
			{
				// The factor runs from 0 toward 1 over the transition; e.g. TransitInterval 2 and
				// timer 0.5 give a color a quarter of the way from white to red.
				GetComponent<SpriteRenderer>().color = Color.Lerp(Color.white,Color.red,timer / TransitInterval);
			}
			else
			{
				timer = 0;
				PipeState = PIPESTATE.HOT;
				steamParticle.Play();
			}		
			break;

		case PIPESTATE.TRANSITIONHC:
			if(timer < TransitInterval)
			{
				GetComponent<SpriteRenderer>().color = Color.Lerp(Color.red,Color.white,timer / TransitInterval);
			}
			else
			{
				timer = 0;
				PipeState = PIPESTATE.COOL;
				steamParticle.Stop();
			}
			break;

		case PIPESTATE.COOL:
			if(timer <CoolInterval)
			{
				GetComponent<SpriteRenderer>().color = Color.white;
			}
			else
			{
				timer = 0;
				PipeState = PIPESTATE.TRANSITIONCH;
			}						
			break;


		}
		// Added after the switch, so after a state change the timer restarts from 0 and the new
		// state's first frame only accumulates time.
		timer += Time.deltaTime;
	}

	void OnCollisionStay2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "Player" && PipeState == PIPESTATE.HOT)
		{
			// Inside physics callbacks Time.deltaTime reports the fixed step. damageTimer starts
			// at 0, so the first hot contact hurts at once, then again every 0.2 s.
			damageTimer -= Time.deltaTime;
			if(damageTimer <= 0)
			{
				damageTimer = damageDelay;
				coll.gameObject.GetComponent<Player>().Damage(2);
			}			
		}
	}

	void OnCollisionExit2D(Collision2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			// Resetting to 0 makes the next contact damage immediately.
			damageTimer = 0;
		}
	}
	#endregion
}
