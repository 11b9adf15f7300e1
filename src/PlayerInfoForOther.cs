using UnityEngine;

/// <summary>
/// Shows the name and health of a player that another game owns, as TellEveryOneMyName and
/// TellEveryOneMyHealth fill them. PlayerStat turns it off while that player is dead.
/// </summary>
public class PlayerInfoForOther : MonoBehaviour {
	
	PlayerStat playerStat;
	
	// Use this for initialization
	void Start () {
		bool isSinglePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer;
		// The owner sees its own HUD instead.
		if (networkView.isMine || isSinglePlayer)
			enabled = false;
		playerStat = GetComponent<PlayerStat>();
	}
	
	void OnGUI () {
		GUI.Label(new Rect(10, 10, 200, 20), playerStat.playerName + " : " + playerStat.health);
	}
}
