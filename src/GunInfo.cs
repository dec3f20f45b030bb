/*
 * GunSpec holds the inspector-set data for one gun, which the info panel reads. GunInfo animates
 * the gun. While enable is true it moves toward (1, 0, -0.1) and shrinks toward half scale. When
 * enable is false it flies back beside the gun button stored in Awake. Once it reaches that spot
 * and scale, it turns the button back on and destroys itself.
 */
using UnityEngine;

using UnityEngine.UI;

[System.Serializable]
public class GunSpec
{
	public Sprite gunImage;

	public string name;
	
	public string gunType; 
	
	public string orgCountry; 
	
	public string action; 
	
	public string descrition; 
	
	public string weight; 
	
	public string magCapacity; 
	
	public string barrelLength; 
	
	public string bulletSize; 

	public bool noAuto;
	
	public bool noSingle;

	public float soundRepeatPoint;

	public GameObject shell;
}

public class GunInfo : MonoBehaviour 
{

	public GunSpec gunDetails;

	public AudioClip SingleShot;

	private ButtonHandler buttonHandler;
	
	public Sprite fireImage;
	
	private Vector3 previosPosition;

	private Button activeGunButton;
	
	private Vector3 bending = Vector3.up;
	
	private float timeToTravel = 10f;
	
	public Sprite spark;
	
	public AudioClip simiShot;

	public bool enable;

	void Awake(){
		enable = true;
		buttonHandler = GameObject.Find("ButtonHandler").GetComponent<ButtonHandler> ();
		// This is read once, so the gun always returns to the button that was previous when it
		// woke.
		activeGunButton = buttonHandler.previousBtn;
	}
	
	void Update()
	{
		if (enable) {
			// MoveTowards steps at most 3 units per second and can land exactly on its target,
			// while Lerp only gets closer each frame.
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (1f, 0f, -0.1f), 3f * Time.deltaTime);
			transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (0.5f, 0.5f, 1), 3f * Time.deltaTime);
		} else {
			previosPosition = activeGunButton.transform.position;
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (previosPosition.x + 0.45023536f, previosPosition.y + 0.080996f, activeGunButton.transform.position.z), 3f * Time.deltaTime);
			transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (0.2053f, 0.2053f, 1), 8f * Time.deltaTime);
		}
		float returnX = previosPosition.x + 0.45023536f;
		// Vector3 == compares within a small tolerance, so the Lerp-driven scale can pass this
		// test. The x position must match exactly.
		if (transform.position.x == returnX  && transform.localScale == new Vector3 (0.2053f, 0.2053f, 1)) 
		{
			activeGunButton.gameObject.SetActive(true);
			
			Destroy(this.gameObject);
		}
	}
}
