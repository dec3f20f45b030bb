/*
 * Each time the box is enabled, it sets its Image and child "Text" to full opacity and calls
 * HideCall 3 seconds later. Update then lowers both alphas by deltaTime per frame, a fade of about
 * one second. Once the alpha drops below zero, the box deactivates itself.
 */
using UnityEngine;

using UnityEngine.UI;

public class hideMessageBox : MonoBehaviour {
	Image img;
	Text text;
	bool hide;
	// Use this for initialization
	void OnEnable ()
	{
		hide = false;
		img = GetComponent<Image> ();
		text = transform.Find ("Text").GetComponent<Text> ();
		img.color = new Color (img.color.r, img.color.g, img.color.b, 1);
		text.color = new Color (text.color.r, text.color.g, text.color.b, 1);
		Invoke ("HideCall", 3f);
	}
	void Update()
	{
		if (hide) 
		{
			if (img.color.a >= 0) {
				float fade = Time.deltaTime;
				img.color = new Color (img.color.r, img.color.g, img.color.b, img.color.a - fade);
				text.color = new Color (text.color.r, text.color.g, text.color.b, text.color.a - fade);
			} else {
				this.gameObject.SetActive (false);
			}
		}
	}
	void HideCall()
	{
		hide = true;
	}
}
