using UnityEngine;

public class GrenadeScript : MonoBehaviour {

	public GameObject explosion;
	
	private Transform myTransform;
	private bool hasExplode = false;
	
	public int damage = 15;
	public float radius = 5.0f;
	public float power = 10.0f;
	
	//Defaults of the projectile itself
	private float projectileImpulse = 1000f;
	
	void Start() {
		//Set up reference to own transform		
		myTransform = transform;
		// Applied once, whatever the frame time: the force is 1000 * 10 = 10000.
		rigidbody.AddForce(myTransform.up * projectileImpulse * 10 );
	}
	
	void Update () {
		
		// The explosion field now holds the spawned effect; once that effect is destroyed it
		// compares equal to null and the hidden grenade is removed too.
		if (hasExplode && explosion == null)
		{
			KillMe();
		}
		
	}
	
	void OnCollisionEnter (Collision other) {
		// The hidden projectile keeps its collider: it blows up only once.
		if (hasExplode)
			return;
		Destroy(rigidbody);
		explosion = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
		hasExplode = true;
		renderer.enabled = false;
		
		Collider[] enemies = Physics.OverlapSphere (transform.position, radius);
		
		foreach(Collider enemy in enemies)
		{
			// Only colliders with a rigidbody are hurt or pushed.
			if (enemy && enemy.rigidbody)
			{
				if (enemy.gameObject.tag == "Player")
				{
					// Less damage the farther off; the cast truncates before doubling: distance 2.5
					// gives 15 - 2*2 = 11.
					int damageP = damage - (int)(Vector3.Distance(enemy.gameObject.transform.position, transform.position))*2;
					enemy.gameObject.GetComponent<PlayerStat>().GetHurt(damageP);
				}
            	else if (enemy.gameObject.tag == "Ennemy")
				{
					enemy.gameObject.GetComponent<EnnemyBehaviour>().GetHurt(damage);
				}
				else if (enemy.gameObject.tag == "Boss")
				{
					enemy.gameObject.GetComponent<BossBehaviour>().GetHurt(damage);
				}
				
				enemy.rigidbody.AddExplosionForce(power * 100, transform.position, radius);
			}
		}
		
	}
	
    void KillMe()
    {
        Destroy(transform.gameObject);
    }
}
