/*
 * A pursuing enemy body. At start it scales speed and health from the tagged player's level. Each
 * physics step it steers toward the player while touching something, adds its own gravity and
 * scrolls a health-bar texture. Touching the player, or being killed through GetHurt, destroys it
 * with an explosion; only the kill through GetHurt also drops bigHealingSphere.
 */
using UnityEngine;

public class BossBehaviour : MonoBehaviour
{
	
    GameObject player;
	public GameObject healthBar;
	
	public GameObject bigHealingSphere;
	public GameObject explosion;
    bool grounded = false;
	
    public float health = 5.0f;
    private float fullHealth = 5.0f;
    public float speed = 80.0f;
    public float gravity = 10.0f;
	
    public int damageAmplitude = 5;
	
    private float maxVelocityChange = 10.0f;

    void Awake()
    {
        rigidbody.freezeRotation = true;
        rigidbody.useGravity = false;
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        int level = player.GetComponent<PlayerStat>().GetLevel();
        // This is integer division: level 7 adds 1 to speed, and levels 0 to 4 add nothing.
        speed += level/5;
        health += level*2;
        fullHealth = health;
    }

    void FixedUpdate()
    {
		
        // OnCollisionStay sets grounded and this step clears it at the end, so steering only runs
        // when a contact was reported since the previous step.
        if (grounded)
        {
            // Calculate how fast we should be moving
			transform.LookAt(player.transform.position);
            Vector3 targetVelocity = new Vector3(0, 0, 1);
            targetVelocity = transform.TransformDirection(targetVelocity);
            targetVelocity *= speed;

            // Apply a force that attempts to reach our target velocity
            Vector3 velocity = rigidbody.velocity;
            Vector3 velocityChange = (targetVelocity - velocity);
            // Each horizontal axis changes by at most 10 per step, and y is zeroed so steering
            // never lifts it or pushes it down.
            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
            velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
            velocityChange.y = 0;
            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
        }
		// Speed keeps growing: with a 0.02 s step this adds 0.002 per step, about 0.1 per second.
		speed += Time.deltaTime/10;
        // We apply gravity manually for more tuning control
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));
		// The offset runs from 0 at full health to 0.5 at zero health; half health gives 0.25.
		healthBar.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, (1-(health/fullHealth))*0.5f));
        grounded = false;

    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerStat>().GetHurt(damageAmplitude);
            KillMe();
        }
    }


    void OnCollisionStay()
    {
        grounded = true;
    }
    
    public void GetHurt(int damage)
    {
        // Already killed this frame: its Destroy has not run yet.
        if (health <= 0)
            return;
        health -= damage;
        if (health <= 0)
        {
			Instantiate(bigHealingSphere, transform.position, Quaternion.identity);
            KillMe();
        }
    }

    void KillMe()
    {
		Instantiate(explosion, transform.position, Quaternion.identity);
		Destroy(gameObject);
    }
}
