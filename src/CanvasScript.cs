/*
 * Static helpers that switch UI panels by name under two roots, "Canvas" and "Canvas1". The hide
 * methods deactivate every direct child of a root, the show methods activate one named child, and
 * isActive reports that child's own active flag. Start also restores normal speed if a previous
 * scene left time slowed or paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScript : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		// start in full speed 
			if(Time.timeScale <1)
			{
				Time.timeScale = 1;
			}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	//Panel SHift method
	
	public static void HideAllPanels(){

		int Count = 0;
		// GameObject.Find returns only active objects, so the root must be active; its children
		// are switched off, but the root stays on.
		Count = GameObject.Find("Canvas").transform.childCount;	
		for(int i = 0; i < Count; i++)
		{
			GameObject.Find("Canvas").transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	public static void showPanel(string panelName)
	{
		// panelName may also be a path such as "PlayPanel/FireBtn". An unknown name makes Find
		// return null, and this line then throws.
		GameObject.Find("Canvas").transform.Find(panelName).gameObject.SetActive(true);
	}

	public static bool isActive(string panelName)
	{
		if(GameObject.Find("Canvas").transform.Find(panelName).gameObject.activeSelf)
		{
			return true;
		}
		else{
			return false;
		}
	}

		public static void HideAllPanels1(){

		int Count = 0;
		Count = GameObject.Find("Canvas1").transform.childCount;	
		for(int i = 0; i < Count; i++)
		{
			GameObject.Find("Canvas1").transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	public static void showPanel1(string panelName)
	{
		GameObject.Find("Canvas1").transform.Find(panelName).gameObject.SetActive(true);
	}

	public static bool isActive1(string panelName)
	{
		if(GameObject.Find("Canvas1").transform.Find(panelName).gameObject.activeSelf)
		{
			return true;
		}
		else{
			return false;
		}
	}

	


}
