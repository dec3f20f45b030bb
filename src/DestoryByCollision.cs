/*
 * Destroys a shell casing 2 seconds after it hits this object's collider.
 */
using UnityEngine;

public class DestoryByCollision : MonoBehaviour {
	
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.collider.tag == "shell")
		{
			Destroy(coll.gameObject,2f);
		}
	}
}
