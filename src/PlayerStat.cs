/*
 * Holds one player's health, crate count, level and death state, draws that player's HUD, and
 * keeps the other copies of the player in step. In multiplayer only the owning copy stays enabled.
 * It sends its name, crate count, health, death and respawn by RPC, and the receiving methods
 * overwrite the fields on the other copies. In single player, Update raises the level from the
 * crate count and unlocks a weapon at each level-up, and death leads to a game-over screen with no
 * respawn.
 */
using UnityEngine;

public class PlayerStat : MonoBehaviour {
	
	public int health                = 100;
	public string playerName		 = string.Empty;
	
	public int timeToRespawn		 = 5;	
	/// <summary>
	/// Running countdown for the respawn screen, reloaded from timeToRespawn on Start, on death and
	/// after each respawn.
	/// </summary>
	private float _timeToRespawn	 = 5;
	
	public Texture bigHealthBarTexture;
	public Texture hurtTexture;
	
	public Font GUIFont;
	
	private int crateNumber;
	private bool dead				 = false;

	
	private float alphaHurt			 = 0;
	private float alphaWeapon		 = 0;
	
	private int level;
	private int crateNeeded;
	
	private bool isSinglePlayer;
	
	private bool iLose = false;
	private bool iWin  = false;
	
	private string newWeapon		 = string.Empty;
	// Use this for initialization
	void Start () {		
		// Requires an object named GameManager. The flag is read once here and decides which
		// branch Update, OnGUI and AddCrate take.
		isSinglePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer;
		
		_timeToRespawn = timeToRespawn;
		if (!isSinglePlayer) {
			// Only the owner publishes its saved name, buffered so that players who join later
			// still receive it.
			if (networkView.isMine) {
				playerName = PlayerPrefs.GetString("playerName");
				networkView.RPC("TellEveryOneMyName", RPCMode.OthersBuffered, playerName);
			}
			else
				this.enabled = false;
		}
		UnlockWeapon();
	
	}
	
	
	void OnGUI () {
		
		GUIStyle style = new GUIStyle();
		style.font = GUIFont;
		style.fontSize = 20;
		
		Vector2 size;
		
		if (dead == true) 
		{
		if (isSinglePlayer == false)
		{	
			// OnGUI can fire several times per frame, so the countdown runs on the repaint alone.
			if (Event.current.type == EventType.Repaint)
				_timeToRespawn -= Time.deltaTime;
			// The cast truncates, so 4.7 seconds left shows as 4, and the label reads 0 for the
			// whole last second.
			size = style.CalcSize(new GUIContent("Respawn Time : " + ((int)_timeToRespawn)));
			GUI.Label(new Rect(Screen.width / 2 - size.x / 2, 
				               Screen.height / 2,
			                   size.x,
			                   size.y),
			          "Respawn Time : " + ((int)_timeToRespawn),  style);
			
			if (_timeToRespawn <= 0)
			{
				dead = false;
				Screen.lockCursor = false;
				health = 100; // reset health
				// At least one object tagged Spawn must exist. Random.Range with int bounds
				// excludes the upper bound, so every spawn point can be picked.
				GameObject[] arraySpawn = GameObject.FindGameObjectsWithTag("Spawn");
				
				GameObject spawn = arraySpawn[Random.Range(0,arraySpawn.Length)];
				transform.position = spawn.transform.position;
								
				this.GetComponent<MovementUpdate>().enabled = true;
				_timeToRespawn = timeToRespawn;
				networkView.RPC("TellEveryOneIAmAlive", RPCMode.Others);
				
				// The other copies already cleared their count when the death RPC arrived; this
				// clears the owner's.
				crateNumber = 0;
			}
		}
		else 
		{
			Screen.lockCursor = false;
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
			style.normal.textColor = new Color(1,1,1,1);

			size = style.CalcSize(new GUIContent("game over"));
			GUI.Label(new Rect(Screen.width / 2 - size.x / 2, 
				               Screen.height / 2 - size.y/2,
			                   size.x,
			                   size.y),
			          "game over",  style);
			
			size = style.CalcSize(new GUIContent("Total crates : " + crateNumber));
			GUI.Label(new Rect(Screen.width / 2 - size.x / 2, 
				               Screen.height / 2 + size.y/2,
			                   size.x,
			                   size.y),
			          "Total crates : " + crateNumber,  style);
		}
		}
		else {
		// Hurt
		if (alphaHurt > 0)
		{
			// Decays by a fraction of itself, so the overlay fades fast and then slowly: at a 0.02
			// s step, 1.0 becomes 0.98.
			alphaHurt -= alphaHurt * Time.deltaTime;
		}
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alphaHurt);	
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), hurtTexture);
		
		
		
		// Health
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
		GUI.Box(new Rect(0,Screen.height - 100, 20, 100), string.Empty);
		// One pixel per health point, growing up from the bottom of the 100-pixel box: 60 health
		// draws 60 pixels starting at Screen.height - 60.
		GUI.DrawTexture(new Rect(0, Screen.height - health, 20, health), bigHealthBarTexture);
		
		if (isSinglePlayer)
		{
		// New weapon alert
		if (alphaWeapon > 0)
		{
			// Dividing the step by ten times alpha makes the fade speed up as alpha drops: at a
			// 0.02 s step, 1.0 becomes 0.998 but 0.1 becomes 0.08.
			alphaWeapon -= Time.deltaTime /(alphaWeapon * 10);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alphaWeapon);	
			style.normal.textColor = new Color(1,1,1,alphaWeapon);
			size = style.CalcSize(new GUIContent(newWeapon + " unlocked"));
			GUI.Label(new Rect(Screen.width / 2 - size.x / 2, 
				               Screen.height / 2,
			                   size.x,
			                   size.y),
			          newWeapon + " unlocked",  style);
		}

		// level
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
		size = style.CalcSize(new GUIContent("Level : " + level));
		GUI.Label(new Rect(Screen.width - size.x - 5, 
			               10,
		                   size.x,
		                   size.y),
		          "Level : " + level,  style);
		
		// Makes the crate counter smaller than the level label. The style is rebuilt on every
		// call, so each call starts again at 20.
		style.fontSize = 12;
		size = style.CalcSize(new GUIContent("Crates : " + crateNumber + "/" + crateNeeded));
		GUI.Label(new Rect(Screen.width - size.x - 5, 
			               size.y + 20,
		                   size.x,
		                   size.y),
		          "Crates : " + crateNumber + "/" + crateNeeded,  style);
		}
		else
		{
			size = style.CalcSize(new GUIContent("Crates : " + crateNumber));
			GUI.Label(new Rect(Screen.width - size.x - 5, 
				               10,
			                   size.x,
			                   size.y),
			          "Crates : " + crateNumber,  style);
		}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Health is sent every frame, unbuffered, so late joiners get it on the next one.
		if (networkView.isMine && isSinglePlayer == false)
			networkView.RPC("TellEveryOneMyHealth", RPCMode.Others, health);
		else 
		{
			// SinglePlayer and other logic
			crateNeeded = GameObject.Find("GameManager").GetComponent<GameManager>().GetCrateNeeded(level);
			// Level-up check runs in single player, up to the last level of crateNeededPerLevel; with
			// crateNumber never reset here, it can also fire on consecutive frames until crateNeeded
			// grows past it.
			if (crateNumber >= crateNeeded && level < GameObject.Find("GameManager").GetComponent<GameManager>().crateNeededPerLevel.Length - 1)
			{
				// Each level-up restores 50 health, capped at 100, and announces the weapon for
				// the new level.
				level++;
				health += 50;
				if (health > 100)
				{
					health = 100;
				}
				GameObject.Find("GameManager").GetComponent<GameManager>().GetCrateNeeded(level);
				
				UnlockWeapon();
			}
		}
	}
	
	
	#region Stat Functions
	public void AddCrate()
	{
		crateNumber++;
		if (isSinglePlayer == false)
			networkView.RPC("TellEveryOneNumberOfCrate", RPCMode.OthersBuffered, crateNumber);
	}
	
	public void GetHurt(int damage)
	{
		// This local copy hides the field and rereads the flag from GameManager on every hit.
		bool isSinglePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer;
		
		alphaHurt = 1.0f;
		if (networkView.isMine || isSinglePlayer == true)
		{
			health -= damage;
			// Death needs health to go below zero: at 10 health, a 10-damage hit leaves 0 and the
			// player alive, and only the next hit kills.
			if (health < 0)
			{
				health = 0;
				dead   = true;
				
				// The countdown, the movement stop and the death RPC run only on the owning copy.
				// Setting dead above is what switches OnGUI to the respawn or game-over screen.
				if (networkView.isMine)
				{
				Screen.lockCursor = true;
				_timeToRespawn = timeToRespawn;
				networkView.RPC("TellEveryOneIAmDead", RPCMode.Others);
				this.GetComponent<MovementUpdate>().enabled = false;
				}
			}
		}
	}
	
	public void Heal()
	{
		health += 2;
		if (health > 100)
		{
			health = 100;
		}
	}
	
	public void BigHeal()
	{
		health += 20;
		if (health > 100)
		{
			health = 100;
		}
	}
	
	public int GetLevel()
	{
		return level;
	}
	
	public void UnlockWeapon()
	{
		newWeapon = GetComponent<WeaponManager>().GetWeaponsName(level);
		alphaWeapon = 1.0f;
	}
	#endregion	
	
	#region RPC
	
	[RPC]
	void TellEveryOneMyHealth(int newhealth)
	{
		health = newhealth;
	}
	
	[RPC]
	void TellEveryOneMyName(string playername)
	{
		this.playerName = playername;
	}
	
	[RPC]
	void TellEveryOneNumberOfCrate(int cratenumber)
	{
		this.crateNumber = cratenumber;
	}
	
	[RPC]
	void TellEveryOneIWon()
	{
		iLose = true;
	}
	
	[RPC]
	void TellEveryOneIAmDead()
	{
		dead = true;
		
		// Hides the dead player's mesh and PlayerInfoForOther on the other copies until
		// TellEveryOneIAmAlive turns them back on.
		GetComponentInChildren<Renderer>().enabled = false;
		GetComponent<PlayerInfoForOther>().enabled = false;
		
		crateNumber = 0;
	}
	
	[RPC]
	void TellEveryOneIAmAlive()
	{
		dead = false;
		GetComponentInChildren<Renderer>().enabled = true;
		GetComponent<PlayerInfoForOther>().enabled = true;
	}
	#endregion
}
