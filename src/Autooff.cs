/*
 * Short-lived muzzle flash. When enabled in fire type 1 or 2, it turns itself off after 0.1 s.
 * While active, it ramps the sprite alpha or the light intensity each frame and wraps the value
 * back when it reaches its limit.
 */
using UnityEngine;

public class Autooff : MonoBehaviour {
	
	float alpha,intensity;
	public bool image;
	ButtonHandler buttonhandler;

	void awake()
	{
		buttonhandler = GameObject.Find("ButtonHandler").GetComponent<ButtonHandler>();
	}

	// Use this for initialization
	void OnEnable () {
		alpha = 0.2f;
		if(PlayerPrefs.GetInt("firetype") == 1 || PlayerPrefs.GetInt("firetype") ==2)
		{
			Invoke("off",0.1f);
		}
		
	}

	public void off()
	{
		gameObject.SetActive( false);
	
	}
	// Update is called once per frame
	void Update () {
		
		
		if(image == true)
		{
			if(alpha <1)
			{
				// Alpha climbs 12 per second and drops back to 0 once it reaches 1, which makes
				// the flash flicker.
				alpha+=12*Time.deltaTime;
			}
			else
			{	
				alpha = 0;
			}
				GetComponent<SpriteRenderer>().color = new Color(255,255,255,alpha);
		}
		if(image ==false)
		{
			if(intensity <5)
			{
				intensity += 20 * Time.deltaTime; 
			}
			else
			{
				intensity = 4.3f;
			}
			GetComponent<Light>().intensity = intensity;
		}
		
	}

	
}
