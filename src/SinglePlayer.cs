using UnityEngine;

/// <summary>
/// Empty behaviour; all single-player logic runs through the isSinglePlayer flag.
/// </summary>
public class SinglePlayer : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	void OnGUI () {
	}

	// Update is called once per frame
	void Update () {
	
	}
}
