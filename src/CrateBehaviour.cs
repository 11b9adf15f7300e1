/*
 * A pickup crate whose physics and removal depend on network ownership or on single-player mode,
 * which it reads from GameManager at start.
 */
using UnityEngine;

public class CrateBehaviour : MonoBehaviour
{
	
	bool isSinglePlayer;
	
    void Start()
    {
		isSinglePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer;
        if (!networkView.isMine && !isSinglePlayer)
        {
            // Copies owned by another peer drop their Rigidbody, so only the owner simulates it.
            Destroy(GetComponent<Rigidbody>());
        }
    }

    public void GetAWeapon()
    {
        if (networkView.isMine && !isSinglePlayer)
        {
            Network.Destroy(gameObject);
        }
		else if (isSinglePlayer)
		{
            Destroy(gameObject);
		}
    }

    void Update()
    {
    }
		
	
	
    [RPC]
    void DestroyCrate()
    {
        Destroy(gameObject);
    }
}
