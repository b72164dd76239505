using UnityEngine;
using System.Collections;

/// <summary>
/// The player: runs, jumps, aims and dashes in slow motion, slams down and slides on walls,
/// scoring stunts and reporting actions to the current tutorial. Needs a Rigidbody2D.
/// </summary>
public class Player : MonoBehaviour
{
	#region Variables
	[Header("Health")]
	[Tooltip("Health at start and after a respawn")]
	public int maxHealth = 100;
	[Tooltip("Seconds between health running out and the respawn")]
	public float respawnDelay = 1f;

	[Header("Movement")]
	[Tooltip("Horizontal speed while running")]
	public float runSpeed = 6f;
	[Tooltip("Upward speed given by a jump")]
	public float jumpSpeed = 9f;
	[Tooltip("Fastest fall while sliding down a wall")]
	public float slideSpeed = 2f;

	[Header("Dash")]
	[Tooltip("Speed given by a dash")]
	public float dashSpeed = 18f;
	[Tooltip("Seconds after a dash before time runs normally again")]
	public float revertDelay = 0.5f;

	[Header("Ground Slam")]
	[Tooltip("Downward speed of a ground slam")]
	public float slamSpeed = 20f;

	private Rigidbody2D body;
	private int currentHealth;
	private Vector2 respawnPos;
	private CheckPoint respawnCheckpoint;

	private bool isDash;
	private Vector2 dashDirection;
	private float facing = 1f;
	private bool isSlamming;
	private bool wasSliding;
	private float lastHorizontal;
	private float lastVertical;

	// Set by the collision messages before Update, cleared at the end of Update.
	private bool grounded;
	private bool touchingWall;
	#endregion

	#region Methods
	#region Unity Default
	void Awake()
	{
		body = GetComponent<Rigidbody2D>();
		currentHealth = maxHealth;
		respawnPos = transform.position;
	}

	void Update()
	{
		float horizontal = Input.GetAxisRaw("Horizontal");
		float vertical = Input.GetAxisRaw("Vertical");

		// A dash keeps its speed until RevertTimeScale clears its direction.
		if(dashDirection == Vector2.zero)
		{
			body.velocity = new Vector2(horizontal * runSpeed, body.velocity.y);
		}
		if(horizontal != 0)
		{
			if(lastHorizontal == 0)
			{
				ReportAction(Tutorial.ActionChecks.MOVEMENT);
			}
			facing = Mathf.Sign(horizontal);
		}
		lastHorizontal = horizontal;

		if(grounded && Input.GetButtonDown("Jump"))
		{
			body.velocity = new Vector2(body.velocity.x, jumpSpeed);
			ReportAction(Tutorial.ActionChecks.JUMP);
		}

		// Checked before the dash, so releasing Fire1 with Down held does not slam as well.
		if(vertical == -1 && lastVertical != -1 && !grounded && !isDash)
		{
			isSlamming = true;
			body.velocity = new Vector2(0f, -slamSpeed);
		}
		lastVertical = vertical;

		if(Input.GetButton("Fire1"))
		{
			// Set every frame, since a pending RevertTimeScale from the last dash clears it.
			GameManager.ModifyTimeScale = true;
			if(!isDash)
			{
				isDash = true;
				GameManager.instance.SceneCam.ModifyZoom = true;
			}
		}
		else if(Input.GetButtonUp("Fire1") && isDash)
		{
			Dash(horizontal, vertical);
		}

		if(grounded && isSlamming)
		{
			isSlamming = false;
			GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.GROUNDSLAM);
			GameManager.instance.SpawnFeedback(GameManager.instance.GroundSlamFeedback, transform.position, 2f);
			GameManager.instance.SceneCam.Shake(0.2f, 0.3f);
			ReportAction(Tutorial.ActionChecks.GROUND_SLAM);
		}

		bool sliding = !grounded && touchingWall && body.velocity.y < 0;
		if(sliding)
		{
			body.velocity = new Vector2(body.velocity.x, Mathf.Max(body.velocity.y, -slideSpeed));
			GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.SLIDE);
			if(!wasSliding)
			{
				ReportAction(Tutorial.ActionChecks.WALL_SLIDE);
			}
		}
		else if(!grounded && !isDash && dashDirection == Vector2.zero)
		{
			GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.AIRTIME);
		}
		wasSliding = sliding;

		grounded = false;
		touchingWall = false;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// Only on the first frame of contact, since Break restarts the break animation.
		if(dashDirection != Vector2.zero)
		{
			BreakableObject breakable = coll.gameObject.GetComponent<BreakableObject>();
			if(breakable)
			{
				breakable.Break();
			}
		}
		CheckContacts(coll);
	}

	void OnCollisionStay2D(Collision2D coll)
	{
		CheckContacts(coll);
	}
	#endregion

	#region Movement
	/// <summary>
	/// Dashes toward the arrows held, or the way the player faces, and starts the slow time's end.
	/// </summary>
	private void Dash(float horizontal, float vertical)
	{
		Vector2 direction = new Vector2(horizontal, vertical);
		if(direction == Vector2.zero)
		{
			direction = new Vector2(facing, 0f);
		}
		direction = direction.normalized;

		isDash = false;
		isSlamming = false;
		GameManager.instance.SceneCam.ModifyZoom = false;

		// Against the last dash's direction before it is cleared: a counter-dash.
		if(dashDirection != Vector2.zero && Vector2.Dot(direction, dashDirection) < 0)
		{
			GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.BACKFLIP);
			GameManager.instance.SpawnFeedback(GameManager.instance.DashChangeFeedback, transform.position, 2f);
			ReportAction(Tutorial.ActionChecks.COUNTER_DASH);
		}
		else
		{
			GameManager.ScoreManager.IncreaseScore(ScoreManager.StuntTypes.DASH);
			ReportAction(Tutorial.ActionChecks.DASH);
		}

		dashDirection = direction;
		body.velocity = direction * dashSpeed;
		StartCoroutine(GameManager.instance.RevertTimeScale(revertDelay));
	}

	/// <summary>
	/// Marks ground under the player (normal up) and walls beside it (normal to the side).
	/// </summary>
	private void CheckContacts(Collision2D coll)
	{
		foreach(ContactPoint2D contact in coll.contacts)
		{
			if(contact.normal.y > 0.5f)
			{
				grounded = true;
			}
			else if(Mathf.Abs(contact.normal.x) > 0.5f)
			{
				touchingWall = true;
			}
		}
	}

	public void ResetDashDirection()
	{
		dashDirection = Vector2.zero;
	}
	#endregion

	#region Health & Respawn
	public void Damage(int amount)
	{
		bool wasAlive = currentHealth > 0;
		CurrentHealth -= amount;
		GameManager.instance.ActivateDamageFeedback();

		// Only the hit that empties health starts the respawn.
		if(wasAlive && currentHealth <= 0)
		{
			StartCoroutine(RespawnPlayer(respawnDelay));
		}
	}

	public IEnumerator RespawnPlayer(float delay)
	{
		yield return new WaitForSeconds(delay);
		body.velocity = Vector2.zero;
		currentHealth = maxHealth;
		isSlamming = false;

		if(respawnCheckpoint)
		{
			respawnCheckpoint.Respawn(transform, respawnPos);
		}
		else
		{
			transform.position = respawnPos;
		}
	}
	#endregion

	private void ReportAction(Tutorial.ActionChecks action)
	{
		if(GameManager.instance.CurrentTutorial)
		{
			GameManager.instance.CurrentTutorial.CheckAction(action);
		}
	}
	#endregion

	#region Getter & Setters
	public bool IsDash
	{
		get{return isDash;}
	}

	/// <summary>
	/// Never above maxHealth, so orbs cannot overfill it.
	/// </summary>
	public int CurrentHealth
	{
		get{return currentHealth;}
		set{currentHealth = Mathf.Min(value, maxHealth);}
	}

	public Vector2 RespawnPos
	{
		get{return respawnPos;}
		set{respawnPos = value;}
	}

	public CheckPoint RespawnCheckpoint
	{
		get{return respawnCheckpoint;}
		set{respawnCheckpoint = value;}
	}
	#endregion
}
