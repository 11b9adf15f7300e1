/*
 * Once StartCreateCrates has been called, spawns crates at random spots over terrainBounds on a
 * timer that shortens with the player's level. Networked clients disable it. The server spawns
 * through the network and single player spawns locally.
 */
using UnityEngine;

public class CrateManager : MonoBehaviour
{	
	public GameObject crate;
    public Rect terrainBounds;
    float nextSpawn;
    bool createCrates = false;
	bool isSinglePlayer = false;
	
    public int timeToSpawn = 5;
    PlayerStat gameStatScript;
	int crateGroup = 2;
	
	void Start() {
		if (Network.isClient)
		{
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
        // In multiplayer nothing spawns until a peer is connected.
        if ((Network.connections.Length < 1 && !isSinglePlayer) || !createCrates)
            return;
        nextSpawn -= Time.deltaTime;
        if (nextSpawn < 0)
        {
            CreateCrate();
            // This is integer division: level 8 gives 5 - 2 = 3 seconds. nextSpawn starts at 0, so
            // the first crate comes on the first active frame.
            nextSpawn = timeToSpawn - gameStatScript.GetLevel()/4;
        }
	}

    void CreateCrate()
    {
        Vector3 randomPosition = new Vector3(Random.Range(terrainBounds.xMin, terrainBounds.xMax),
                                             10,
                                             Random.Range(terrainBounds.yMin, terrainBounds.yMax));
		if (Network.isServer)
        	Network.Instantiate(crate, randomPosition, Quaternion.identity, crateGroup);
		else if (isSinglePlayer)
			Instantiate(crate, randomPosition, Quaternion.identity);
    }
    public void StartCreateCrates()
    {
		isSinglePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer;
		if (isSinglePlayer)
			enabled = true;
        createCrates = true;
        gameStatScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStat>();
    }
}
