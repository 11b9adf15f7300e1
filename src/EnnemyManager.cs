/*
 * After StartCreateEnnemies has been called, spawns an enemy or a boss at a random point over
 * terrainBounds, on a timer that shortens with the tagged player's level.
 */
using UnityEngine;

public class EnnemyManager : MonoBehaviour
{	
	public GameObject ennemy;
	public GameObject boss;
    public Rect terrainBounds;
    float nextSpawn;
    bool createEnnemies = false;
	
    public int timeToSpawn = 5;
    PlayerStat gameStatScript;
	
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
		
		if(!createEnnemies) {
			return;
		}
        nextSpawn -= Time.deltaTime;
        if (nextSpawn < 0)
        {
			int i = Random.Range(0,100);
			// Random.Range with ints excludes 100, so a roll of 76 to 99 gives a boss 24% of the
			// time.
			if(i>75) {
            	CreateBoss();
			}
			else {
				CreateEnnemy();
			}
            // This is float division: level 9 gives 5 - 2 = 3 seconds. nextSpawn starts at 0, so
            // the first spawn comes at once.
            nextSpawn = timeToSpawn - gameStatScript.GetLevel()/4.5f;
        }

	}
    public void StartCreateEnnemies()
    {
        createEnnemies = true;
        gameStatScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStat>();
    }

	public void CreateEnnemy() {
		// The rect's y range spans world z, and spawns drop from height 10.
		Instantiate(ennemy, new Vector3(Random.Range(terrainBounds.xMin, terrainBounds.xMax),
                                             10,
                                             Random.Range(terrainBounds.yMin, terrainBounds.yMax)), Quaternion.identity);
	}
	public void CreateBoss() {
		Instantiate(boss, new Vector3(Random.Range(terrainBounds.xMin, terrainBounds.xMax),
                                             10,
                                             Random.Range(terrainBounds.yMin, terrainBounds.yMax)), Quaternion.identity);
	}
}
