/*
 * Revolver HUD. Start hands the bullet prefab and fire rate to the Weapons base Init, then OnGUI
 * fades out the weapon name at the bottom and draws a crosshair. The copy whose networkView is its
 * own disables itself.
 */
using UnityEngine;

public class FireRevolver : Weapons {
	
	public GameObject bullet;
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
	    Vector2 size = myStyle.CalcSize(new GUIContent("Revolver"));
		GUI.Label(new Rect(Screen.width/2 - size.x/2, Screen.height - size.y, size.x, size.y), "Revolver", myStyle);
	    GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b, 1.0f);
	    // The 16-pixel crosshair is centered horizontally by the -8 offset.
	    GUI.DrawTexture(new Rect(Screen.width/2-8, Screen.height/2-topIndent, 16, 16), crosshair);
	}
	
	void Init() {
		Init(bullet, weaponFireRate);
		newAlpha=1;
	}
}
