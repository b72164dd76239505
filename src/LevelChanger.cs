/*
 * End-of-level trigger: a collider on the player's layer entering it sets GameManager.EndGame
 * once. Afterwards, each frame Return loads levelToChange and R reloads the scene, and every 0.5 s
 * a particle burst spawns within 5 units.
 */
using UnityEngine;

public class LevelChanger : MonoBehaviour 
{
	#region Variables
	private int playerLayer;
	bool isActivated;

	public string levelToChange;
	private float currentTimeDelay;
	#endregion

	#region Methods
	void Start () 
	{
		// Read in Start, after GameManager.Awake has set instance and Player.
		playerLayer = GameManager.instance.Player.gameObject.layer;
	}
	
	void Update () 
	{
		if(isActivated)
		{
			if(Input.GetKeyDown(KeyCode.Return))
			{
				Application.LoadLevel(levelToChange);
			}
			else if (Input.GetKeyDown(KeyCode.R))
			{
				Application.LoadLevel(Application.loadedLevel);
			}

			currentTimeDelay -= Time.deltaTime;
			if(currentTimeDelay <= 0)
			{
				currentTimeDelay = 0.5f;
				GameManager.instance.SpawnFeedback(GameManager.instance.CollectCollectibleFeedback, transform.position + (Vector3)Random.insideUnitCircle * 5f, 3f);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(isActivated == false && col.gameObject.layer == playerLayer)
		{
			GameManager.instance.EndGame = true;
			isActivated = true;
		}
	}
	#endregion
}
