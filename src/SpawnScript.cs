/*
 * Places a player at a random object tagged Spawn, networked when this client connects or locally
 * for single player.
 */
using UnityEngine;

public class SpawnScript : MonoBehaviour {
    public Transform player;

    private GameObject[] spawnPoints;
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    void OnConnectedToServer()
    {
        SpawnPlayer();
    }

    void SpawnPlayer()
    {
        spawnPoints = GameObject.FindGameObjectsWithTag("Spawn");
        GameObject spawn = spawnPoints[Random.Range(0,spawnPoints.Length)];
        Network.Instantiate(player, spawn.transform.position, spawn.transform.rotation,0);
    }

    public void SpawnSinglePlayer()
    {
        spawnPoints = GameObject.FindGameObjectsWithTag("Spawn");
        GameObject spawn = spawnPoints[Random.Range(0,spawnPoints.Length)];
        Instantiate(player, spawn.transform.position, spawn.transform.rotation);

        // The flag is set after Instantiate, but the new player's Start methods run later, so they
        // still read true.
        GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer = true;
    }
}
