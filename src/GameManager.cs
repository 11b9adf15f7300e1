using UnityEngine;

public class GameManager : MonoBehaviour
{
	public bool isSinglePlayer; //Récupéré dans le main menu ! Mettre à false si lancement depuis une autre scène.
	public int[] crateNeededPerLevel;

	// Use this for initialization
	void Start () {
		isSinglePlayer = false; //par défaut. Pour le test.
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public int GetCrateNeeded(int level) {
		// level indexes the array directly and must be below its length, or this throws.
		return crateNeededPerLevel[level];
	}
	
}
