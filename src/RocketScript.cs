using UnityEngine;

public class RocketScript : MonoBehaviour {

	public GameObject explosion;
	
	private Transform myTransform;
	private bool hasExplode = false;
	
	public int damage = 40;
	public float radius = 5.0f;
	public float power = 10.0f;
	
	//Defaults of the projectile itself
	private float projectileImpulse = 10f;
	
	void Start() {
		//Set up reference to own transform		
		myTransform = transform;
		// This is a single impulse scaled by the first frame's time: at 0.02 s it is 10 * 0.02 *
		// 500 = 100.
		rigidbody.AddForce(myTransform.up * projectileImpulse * Time.deltaTime * 500 , ForceMode.Impulse);
	}
	
	void Update () {
		
		// The explosion field holds the spawned effect; once that effect is destroyed it equals
		// null and the hidden rocket is removed.
		if (hasExplode && explosion == null)
		{
			KillMe();
		}
		
	}
	
	void OnCollisionEnter (Collision other) {
		Destroy(rigidbody);
		explosion = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
		hasExplode = true;
		renderer.enabled = false;
		
		Collider[] enemies = Physics.OverlapSphere (transform.position, radius);
		
		foreach(Collider enemy in enemies)
		{
			// Only colliders with a rigidbody are damaged or pushed.
			if (enemy && enemy.rigidbody)
			{
				if (enemy.gameObject.tag == "Player")
				{
					// The cast truncates before doubling: radius 5 at distance 2 gives 40 - 3*2 =
					// 34.
					int damageP = damage - (int)(radius - Vector3.Distance(enemy.gameObject.transform.position, transform.position))*2;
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
