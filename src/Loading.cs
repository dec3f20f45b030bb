using System.Collections;

using UnityEngine;

using UnityEngine.UI;

using GoogleMobileAds.Api;

/// <summary>
/// Shows a progress bar that rises at a random rate, unrelated to real load progress. The scene is
/// held unactivated and switches only after the bar reaches 100 and a 0.4 s wait.
/// </summary>
public class Loading : MonoBehaviour
{
	public string sceneName;
	
	private AsyncOperation async = null;	// When assigned, load is in progress.
	
	private bool loadStarted = false;
	
	private int i = 0;
	
	private float time = 0;

	public bool showing = true;
	
	private float percentage;
	
	public Text loadingText;
	
	public Image loadingBar;
	
	public void Pause ()
	{
		
		// Halts the bar. The scene load is not started until showing is true again, which OnEnable
		// restores.
		showing = false;
	}
	
	public void OnEnable ()
	{
		
		showing = true;
	}
	
	void Update()
	{
		if (gameObject.activeSelf && showing)
		{

			// The bar uses deltaTime and EndLoading uses scaled WaitForSeconds, so a timeScale of
			// 0 would freeze both.
			if (Time.timeScale != 1)
				Time.timeScale = 1;
			
			loadingBar.fillAmount = percentage / 100;
			if (loadingText)
				loadingText.text = ((int)percentage).ToString()+" %";
			
			if (!loadStarted)
			{
				StartCoroutine(BeginLoading(sceneName));
				
				loadStarted = true;
			}
			
			if (loadStarted)
			{
				if(percentage < 100)
					percentage = percentage + Random.Range(5f,30f) * Time.deltaTime;
				else 
				{
					percentage = 100;
				}
				
				// Starts another EndLoading every frame. Each one activates the scene only if the
				// bar has reached 100 when its wait ends.
				StartCoroutine(EndLoading());
			}
		}
	}
	
	IEnumerator BeginLoading (string levelName)
	{
		async = Application.LoadLevelAsync(levelName); // Start the load and keep a reference to the returned object
		
		async.allowSceneActivation = false; // Stop it from activating when it's done
		
		yield return async;
	}
	
	IEnumerator EndLoading ()
	{
		yield return new WaitForSeconds(0.1f); // Simulate "cutscene"
		
		yield return new WaitForSeconds(0.3f); // Simulate "cutscene"
		
		// Check to make sure it's true, activate will do nothing otherwise
		if (async != null && percentage >= 100)
		{
			async.allowSceneActivation = true; // Activate the scene
		}
		
	}
	
	public float GetProgress () { return percentage; }
}
