/*
 * Rocket launcher HUD. Start hands the rocket prefab and fire rate to the Weapons base Init, then
 * OnGUI fades out the weapon name at the bottom and draws a crosshair. The copy whose networkView
 * is its own disables itself.
 */
using UnityEngine;

public class FireRocket : Weapons {
	
	public GameObject rocket;
	public Texture crosshair;
	
	//Defaults of the projectile itself
	public float weaponFireRate = 1f;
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
		// Each call removes that fraction of alpha: at 0.02 s, 1 becomes 0.98.
		if(newAlpha>0)
			newAlpha -= newAlpha * Time.deltaTime;
		
	    GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b, newAlpha);
	    Vector2 size = myStyle.CalcSize(new GUIContent("Rocket Launcher"));
		GUI.Label(new Rect(Screen.width/2 - size.x/2, Screen.height - size.y, size.x, size.y), "Rocket Launcher", myStyle);
	    GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b, 1.0f);
	    GUI.DrawTexture(new Rect(Screen.width/2-8, Screen.height/2-topIndent, 16, 16), crosshair);
	}
	
	void Init() {
		Init(rocket, weaponFireRate);
		newAlpha=1;
	}
}
