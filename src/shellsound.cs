/*
 * Plays its AudioSource on the first three 2D collisions only, and only while BulletDropSound is
 * 1.
 */
using UnityEngine;

public class shellsound : MonoBehaviour {

	float once;

	void Awake(){
		once = 0;
	}

	void OnCollisionEnter2D(Collision2D coll)
    {
		if (once < 3) {
			if (PlayerPrefs.GetInt ("BulletDropSound") == 1)
				GetComponent<AudioSource> ().Play ();
			// Muted collisions also count.
			once++;
		}
	}
}
