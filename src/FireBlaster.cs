/*
 * Blaster HUD. Start hands the blaster prefab and fire rate to the Weapons base Init, then OnGUI
 * fades out the weapon name at the bottom and draws a crosshair. The copy whose networkView is its
 * own disables itself.
 */
using UnityEngine;

public class FireBlaster : Weapons {
	
	public GameObject blaster;
	public Texture crosshair;

	//Defaults of the projectile itself
	public float weaponFireRate = 0.2f;

	public int topIndent = -32;
	private float newAlpha=1;
	
	void Start () {
		Init();
		if(networkView.isMine)
		{
			enabled = false;
		}
	}
	
	void OnGUI () {
		if(newAlpha>0)
			newAlpha -= newAlpha * Time.deltaTime;
		
	    GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b, newAlpha);
	    Vector2 size = myStyle.CalcSize(new GUIContent("Blaster Rifle"));
		GUI.Label(new Rect(Screen.width/2 - size.x/2, Screen.height - size.y, size.x, size.y), "Blaster Rifle", myStyle);
	    GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b, 1.0f);
	    // With topIndent at -32, the crosshair sits 32 pixels below center.
	    GUI.DrawTexture(new Rect(Screen.width/2-8, Screen.height/2-topIndent, 16, 16), crosshair);
	}
	
	void Init() {
		Init(blaster, weaponFireRate);
		newAlpha=1;
	}
}
