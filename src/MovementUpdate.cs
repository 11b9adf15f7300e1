using UnityEngine;

/// <summary>
/// Walks the player from the input axes. Only the copy this game owns walks, or the single-player one;
/// PlayerStat turns it off on death and back on at respawn.
/// </summary>
public class MovementUpdate : MonoBehaviour {
	
	public float speed = 6.0f;
	
	// Use this for initialization
	void Start () {
		bool isSinglePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().isSinglePlayer;
		if (!networkView.isMine && !isSinglePlayer)
			enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		transform.position = transform.position + transform.TransformDirection(direction) * speed * Time.deltaTime;
	}
}
