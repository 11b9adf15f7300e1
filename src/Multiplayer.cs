using UnityEngine;

/// <summary>
/// The main menu, on GUIManager: starts a single-player game, hosts a game or joins one.
/// </summary>
public class Multiplayer : MonoBehaviour {
	
	public bool cursorLocked = false;
	public string playerName = "Player";
	
	public string serverAddress = "127.0.0.1";
	public int serverPort = 25000;
	public int maxConnections = 8;
	
	private bool inMenu = true;
	private bool waitingForPlayer = false;
	
	// Update is called once per frame
	void Update () {
		// StartCreateCrates reads the player's level, so the host waits for a player to arrive.
		if (waitingForPlayer && GameObject.FindGameObjectWithTag("Player") != null)
		{
			waitingForPlayer = false;
			GameObject.Find("GameManager").GetComponent<CrateManager>().StartCreateCrates();
		}
	}
	
	void OnGUI () {
		if (!inMenu)
			return;
		
		if (GUI.Button(new Rect(Screen.width / 2 - 100, 200, 200, 30), "Single Player"))
		{
			inMenu = false;
			GameObject.Find("GameManager").GetComponent<SpawnScript>().SpawnSinglePlayer();
			GameObject.Find("GameManager").GetComponent<CrateManager>().StartCreateCrates();
			GameObject.Find("GameManager").GetComponent<EnnemyManager>().StartCreateEnnemies();
		}
		if (GUI.Button(new Rect(Screen.width / 2 - 100, 240, 200, 30), "Host Game"))
		{
			inMenu = false;
			PlayerPrefs.SetString("playerName", playerName);
			Network.InitializeServer(maxConnections, serverPort, false);
			waitingForPlayer = true;
		}
		if (GUI.Button(new Rect(Screen.width / 2 - 100, 280, 200, 30), "Join Game"))
		{
			inMenu = false;
			PlayerPrefs.SetString("playerName", playerName);
			Network.Connect(serverAddress, serverPort);
		}
	}
}
