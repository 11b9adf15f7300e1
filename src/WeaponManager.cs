/*
 * Gives the player a random weapon when it touches a crate and mounts that weapon under the
 * CameraHead child. Only the server or a single-player game handles the pickup. It credits the
 * crate to PlayerStat, then equips the weapon directly in single player or, in multiplayer,
 * through a buffered RPC to every client.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {
    public GameObject[] weapons;

    private GameObject _myWeapon;

    private bool       isSinglePlayer;
    // Use this for initialization
    void Start () {
        isSinglePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer;
        _myWeapon = null;
    }

    void Update () {
    }
    
    void OnCollisionEnter(Collision hit)
    {
        if (hit.collider.tag == "Crate")
        {
            if (Network.isServer || isSinglePlayer == true)
            {
                hit.collider.GetComponent<CrateBehaviour>().GetAWeapon();
                gameObject.GetComponent<PlayerStat>().AddCrate();
                int randomWeapon = Random.Range(0, weapons.Length);
                
                if (isSinglePlayer == true)
                {
                // In single player the pool grows with the level, capped at the number of weapons:
                // at level 1 the range is 2, so Random.Range picks index 0 or 1.
                int weaponRange = GetComponent<PlayerStat>().GetLevel() + 1;
				if (weaponRange > weapons.Length)
					weaponRange = weapons.Length;
				   
				randomWeapon = Random.Range(0,weaponRange);
                ChangeWeapon(randomWeapon, NetworkViewID.unassigned);
                }
                else
                {
                randomWeapon = Random.Range(0,weapons.Length);
                // AllBuffered so every client, including late joiners, equips the same weapon, whose
                // NetworkView takes one view ID on every copy so that its shots reach them all.
                networkView.RPC("ChangeWeapon", RPCMode.AllBuffered, randomWeapon, Network.AllocateViewID());
                }
            }            
        }
    }
	
	#region Getters
	public string GetWeaponsName(int forLevel)
	{
		int index = forLevel;
		// Levels past the last weapon reuse it: with 3 weapons, level 5 gives index 2.
		if (index >= weapons.Length)
			index = weapons.Length - 1;
			
		return weapons[index].name;
	}
	#endregion
	
    [RPC]
    void ChangeWeapon(int weaponIndex, NetworkViewID viewID)
    {
        // An index received by RPC that falls outside the array is ignored.
        if (weapons == null || weaponIndex < 0 || weaponIndex >= weapons.Length)
            return;

        GameObject newWeapon = weapons[weaponIndex];
        // Only one weapon is held at a time, so the previous one is destroyed first.
        if (_myWeapon != null)
        {
            Destroy(_myWeapon);
        }
        _myWeapon = Instantiate(newWeapon) as GameObject;
        _myWeapon.GetComponent<NetworkView>().viewID = viewID;

        
        Transform cameraHead = transform.FindChild("CameraHead");

        _myWeapon.transform.parent = cameraHead;
        _myWeapon.transform.position = new Vector3(cameraHead.position.x,cameraHead.position.y- 0.2f,cameraHead.position.z);
        _myWeapon.transform.rotation = cameraHead.rotation;
    }
}
