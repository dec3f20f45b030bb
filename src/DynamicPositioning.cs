/*
 * Each frame, moves this object to a near or far local preset depending on how far the
 * Player-tagged object is from this hierarchy's root. Setting jeep switches to a second pair of
 * presets.
 */
using UnityEngine;

public class DynamicPositioning : MonoBehaviour {
	
	public GameObject player;

	Vector3 nearpos;
	Vector3 farpos;
	Vector3 nearpos2;
	Vector3 farpos2;
	public bool jeep;	
	void Awake() {
		player = GameObject.FindGameObjectWithTag("Player");
		nearpos = new Vector3(0.53f, 2f, 4.5f);
		farpos = new Vector3(0.53f, 2f, 8.5f);
		nearpos2 = new Vector3(0.53f, 2f, 7.4f);
		farpos2 = new Vector3(0.53f, 2f, 9.5f);

	}
	
	// Update is called once per frame
	void Update () {
		float distance = Vector3.Distance(player.transform.position, transform.root.position);
		// Vector3.Distance is never negative, so the near preset applies whenever the distance is
		// at most 150.
		if(distance <=150 && distance >=-150)
		{
			if(!jeep)
			{
				transform.localPosition = nearpos;
			}
			else{
				transform.localPosition = nearpos2;
			}
		}
		else{
			if(!jeep)
			{
				transform.localPosition = farpos;
			}
			else{
				transform.localPosition = farpos2;
			}
		}
	}
}
