/*
 * Base for weapons that fire projectiles. A subclass calls Init with its projectile prefab and
 * fire rate, and Update then fires while Fire1 is held and the cursor is locked. Only the copy
 * whose parent's view is owned stays enabled, or any copy in single player. In multiplayer the
 * shot goes by RPC to all copies, the shooter included, so each one instantiates the projectile
 * itself.
 */
using UnityEngine;

[RequireComponent (typeof(NetworkView))]
public class Weapons : MonoBehaviour {
    protected GUIStyle myStyle = new GUIStyle();

    Transform shootingPointTransform;
    float       fireRate = 0.2f;
    Transform myTransform;
    float nextFire;
    Vector3 launchPosition = new Vector3();
    GameObject projectile;

	bool       isSinglePlayer;
    // Use this for initialization
	void Start () {
        myStyle.normal.textColor = Color.white;
        myStyle.fontSize = 25;
        myStyle.fontStyle = FontStyle.Bold;
	}

    protected void Init(GameObject pProjectile ,float pFireRate)
    {
		isSinglePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer;
       projectile = pProjectile;
        fireRate = pFireRate;
        if (transform.parent.networkView.isMine || isSinglePlayer == true)
        {
            myTransform         = transform;
            shootingPointTransform = transform.FindChild("ShootingPoint");
        }
        else
            this.enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetButton("Fire1") && Time.time > nextFire && Screen.lockCursor == true)
        {
            // With a 0.2 s rate, a shot at 1.0 s blocks the next one until after 1.2 s.
            nextFire = Time.time + fireRate;
            // The launch point is half a unit ahead along the shooting point's local z axis, and
            // the projectile is turned by -90 degrees about z.
            launchPosition = shootingPointTransform.TransformPoint(0,0,0.5F);
            if (isSinglePlayer == true)
            {
                SpawnProjectile(launchPosition, Quaternion.Euler(shootingPointTransform.eulerAngles.x, shootingPointTransform.eulerAngles.y, shootingPointTransform.eulerAngles.z - 90));
            }
            else
            {
                // Not buffered: a game that joins later does not replay past projectiles.
                networkView.RPC("SpawnProjectile", RPCMode.All, launchPosition, Quaternion.Euler(shootingPointTransform.eulerAngles.x, shootingPointTransform.eulerAngles.y, shootingPointTransform.eulerAngles.z - 90));           
            }
        }
	}
    
    [RPC]
    void SpawnProjectile(Vector3 position, Quaternion rotation)
    {
       Instantiate(projectile, position, rotation);
    }
}
