/*
 * Fills the info panel's image and text fields from the GunSpec of a gun tagged "Gun" each time
 * the panel is enabled.
 */
using UnityEngine;

using UnityEngine.UI;

public class GetShowInfo : MonoBehaviour {

	public Image gunImage;

	public Text name;

	public Text gunType; 

	public Text orgCountry; 

	public Text action;

	public Text descrition; 

	public Text weigth; 

	public Text magCapacity; 

	public Text barrelLength; 

	public Text bulletSize; 

	GunSpec gundetails;

	void OnEnable () {
		gundetails = GameObject.FindGameObjectWithTag("Gun").GetComponent<GunInfo>().gunDetails;
		// When several guns are tagged, the last element of the returned array is shown instead of
		// the first one found.
		if (GameObject.FindGameObjectsWithTag ("Gun").Length > 1) 
		{
			GameObject[] gunArray = GameObject.FindGameObjectsWithTag("Gun");
			gundetails = gunArray[gunArray.Length-1].GetComponent<GunInfo>().gunDetails;
		}
		name.text = gundetails.name;
		gunImage.sprite = gundetails.gunImage;
		gunType.text = gundetails.gunType;
		orgCountry.text = gundetails.orgCountry;
		// GunSpec is a class, so this writes the line breaks back into the gun's own data. Later
		// calls find no commas left and change nothing.
		gundetails.action = gundetails.action.Replace (",", System.Environment.NewLine);
		action.text = gundetails.action;
		descrition.text = gundetails.descrition;
		weigth.text = gundetails.weight;
		magCapacity.text = gundetails.magCapacity;
		barrelLength.text = gundetails.barrelLength;
		bulletSize.text = gundetails.bulletSize;
	}
}
