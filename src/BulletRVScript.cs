using UnityEngine;
using System.Collections;

/// <summary>
/// Shot that advances itself and raycasts 1.5 units ahead. It removes itself on floor, enemy,
/// boss or player hits, or after five seconds.
/// </summary>
public class BulletRVScript : MonoBehaviour {
	
	public GameObject explosion;
	private Transform myTransform;
	private int ownerId;
		
	//Hit information for raycasting later
	private RaycastHit hit;
	public int damage = 5;
	
	//Defaults of the projectile itself
	private float projectileSpeed = 30.0f;
	private float range = 1.5f;
	private float lifeTime = 5.0f;
		
	void Start() {
		//Set up reference to own transform		
		myTransform = transform;
		
		//Start lifetime countdown
		StartCoroutine(DestroyMeAfterLifeTime());
	}
	
	/// <summary>
	/// The impulse scales with frame time: 30 * 25 = 750 per second at any frame rate, so this shot
	/// accelerates faster than the 20-speed ones.
	/// </summary>
	void Update () {
		
		//Move the projectile forward every update
	    rigidbody.AddForce(myTransform.up * projectileSpeed 
			* Time.deltaTime * 25.0f , ForceMode.Impulse);
		
		//Raycast from this shot along the upwards axis
		if (Physics.Raycast(myTransform.position, myTransform.up, out hit, range))
		{
			//Check what's been hit, hurting it and destroying self
			if (hit.transform.tag == "Floor") {
                KillMe();
            }
            else if (hit.collider.tag == "Ennemy")
            {
                // Ennemy, Boss and Player objects must carry the matching script, or GetComponent
                // returns null.
                hit.collider.GetComponent<EnnemyBehaviour>().GetHurt(damage);
                KillMe();
            }
            else if (hit.collider.tag == "Boss")
            {
                hit.collider.GetComponent<BossBehaviour>().GetHurt(damage);
                KillMe();
            }
            else if (hit.collider.tag == "Player")
            {
                hit.collider.GetComponent<PlayerStat>().GetHurt(damage);
                KillMe();
            }
		}
		
	}
	
    void KillMe()
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        Destroy(transform.gameObject);
    }
	
	/// <summary>
	/// Timing out removes the shot with no explosion.
	/// </summary>
	IEnumerator DestroyMeAfterLifeTime() {
		yield return new WaitForSeconds(lifeTime);		
		Destroy(transform.gameObject);
	}
	
	
}
