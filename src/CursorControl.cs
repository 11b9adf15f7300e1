/*
 * Keeps the screen cursor lock in step with the Multiplayer component on GUIManager, but only for
 * the local owner or in single player.
 */
using UnityEngine;

public class CursorControl : MonoBehaviour
{

    GameObject multiplayerManager;
    Multiplayer multiplayerScript;
	
	// Use this for initialization
	void Start ()
    {
		bool isSinglePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer;
        if (networkView.isMine || isSinglePlayer)
        {
            multiplayerManager = GameObject.Find("GUIManager");
            multiplayerScript = multiplayerManager.GetComponent<Multiplayer>();
        }
        else
            enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The lock is set every frame to the inverse of cursorLocked.
        Screen.lockCursor = !multiplayerScript.cursorLocked;
	}
}
