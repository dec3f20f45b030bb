/*
 * Runs the gun screen. Picking a gun button spawns that gun's prefab, switches off the other
 * spawned guns and counts picks to time interstitials. The fire button starts one of three
 * coroutines, chosen by the saved "firetype" (1 Single, 2 Semi, 3 Auto). Fire type, smoke, shell
 * drop and vibration settings live in PlayerPrefs. Each frame, Update forces the fire type to one
 * the current gun allows and drives zoom and slow motion. The coroutines are kept in fields so
 * that a gun change, a fire type change or a scene exit can stop them and replace them with fresh
 * ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
public class ButtonHandler : MonoBehaviour {

	public Vector3 spawnPosition;
	public GameObject[] Guns;
	
	public Light firelight;
	GameObject Shell,cobject;
     public Animation gunFireAni;
	public Button previousBtn;
	public Text firetypetext;
	bool fireHeld;
	bool fireStarted;
	bool autoFiring;
	public GameObject currentActiveGun;
	int singleShots,autoShots,adscount;
	public AudioSource audioSource;
	bool zoomin;
	bool slowMotion;
	bool repeatsound;
	IEnumerator singalC;
	IEnumerator SimiC;
	IEnumerator AutoC;
	ParticleSystem smoke;
	ParticleSystem smoke2;
    GameObject smokeObj;
    public AudioMixer masterMixer;
	GameObject zoomInOutBtn;

    public Text DisplayName;
	public GameObject scrollerbar;

	public string rateuslink;

	public GameObject RateUsPopUp;
	public GameObject LoadingPanel;
	public GameObject DMenuPanel;

	void setVol(float level)
	{
		// Clearing first drops any snapshot override before the exposed "MasterVol" parameter is
		// written.
		masterMixer.ClearFloat("MasterVol");
		masterMixer.SetFloat("MasterVol", level);
	}

	void Start()
	{
		bazookaPopupCount = 0;
		// Returns 0 if the level was never saved, so the mixer then starts at that level.
		float PlayerPref_Level = PlayerPrefs.GetFloat("MasterVolPrefs");
		setVol(PlayerPref_Level);

		// AdsManager must already exist, since instance is read without a check.
		AdsManager.instance.loadInterstitial(0);
		AdsManager.instance.loadInterstitial(1);
		if(!PlayerPrefs.HasKey("Rate"))
		{
			PlayerPrefs.SetInt("Rate",1);
		}
		// The play count grows on every start, and the rate prompt appears on every fifth start
		// until "Rate" is set to 0 by the rate or no-thanks buttons.
		PlayerPrefs.SetInt("Played",PlayerPrefs.GetInt("Played")+1); 
		
		if(PlayerPrefs.GetInt("Rate") ==1  && PlayerPrefs.GetInt("Played") % 5 == 0) 
		{
			RateUsPopUp.SetActive(true);
		}
	}
	bool gameopen;
	void Awake() {
		gameopen = true;
		// Defaults are written only when a key is missing, so saved choices survive restarts.
		if(!PlayerPrefs.HasKey("BulletDropSound"))
		{
			PlayerPrefs.SetInt("BulletDropSound",1);
		}
		
		if(!PlayerPrefs.HasKey("Smoke"))
		{
			PlayerPrefs.SetInt("Smoke",1);
		}

		if(!PlayerPrefs.HasKey("Vib"))
		{
			PlayerPrefs.SetInt("Vib",0);
		}

		if(!PlayerPrefs.HasKey("BulletDrop"))
		{
			PlayerPrefs.SetInt("BulletDrop",1);
		}
		
        adscount = 0;
		zoomInOutBtn = GameObject.Find("Canvas1/PlayPanel/ZoomInOut").gameObject;
        autoFiring = false;
		zoomin = false;
		slowMotion = false;
		// Selecting the Ak47 button here spawns that gun and raises adscount from 0 to 1 without
		// showing an ad.
		ClickBtn(GameObject.FindWithTag("Ak47").GetComponent<Button>());
		
		audioSource = GetComponent<AudioSource>();
		// A missing value and 1 both mean Single; a value outside 1–3 leaves the label as it is.
		if(!PlayerPrefs.HasKey("firetype") || PlayerPrefs.GetInt("firetype") ==1)
		{
			PlayerPrefs.SetInt("firetype",1);	
			firetypetext.text = "Single";		
		}
		else if(PlayerPrefs.GetInt("firetype") ==2)
		{
			firetypetext.text = "Semi";
		}
		else if(PlayerPrefs.GetInt("firetype") ==3)
		{
			firetypetext.text = "Auto";
		}

		// These are created but not started; press starts the one matching the current fire type.
		singalC = single();
		SimiC = simi();
		AutoC = auto();
	}

	public void ChangeFireType()
	{
		if(currentActiveGun != null)
		{
			currentActiveGun.transform.Find("ak47Spark").GetComponent<Autooff>().off();
            if (currentActiveGun.GetComponent<Animator>().GetBool("simi"))
            {
                currentActiveGun.GetComponent<Animator>().SetBool("simi", false);
            }
        }
        
        if (GameObject.Find ("Lights/GunFlashLight") != null && currentActiveGun != null) {
		  GameObject.Find ("Lights/GunFlashLight").GetComponent<Autooff>().off();
        }
		if(smoke && smoke.isPlaying)
		{
			smoke.enableEmission = false;
			smoke.Clear();
		}
		if(smoke2 && smoke2.isPlaying)
		{
			smoke2.enableEmission = false;
			smoke2.Clear();
		}
		if(previousBtn)
		{
				audioSource.Stop();
			StopCoroutine(SimiC);
			StopCoroutine(singalC);
			StopCoroutine(AutoC);
			// A stopped IEnumerator cannot be restarted, so fresh ones are created for the next
			// press.
			singalC = single();
			SimiC = simi();
			AutoC = auto();
			autoFiring =false;
		}
		// The cycle is 1→2→3→1 with unsupported modes skipped. For example, a noAuto gun
		// alternates 1→2→1, and a noSingle gun stays on 3.
		if(PlayerPrefs.GetInt("firetype") == 1)
		{
			if(currentActiveGun.GetComponent<GunInfo>().gunDetails.noSingle)
			{
				PlayerPrefs.SetInt("firetype",3);
				firetypetext.text = "Auto";
			}
			else
			{
				PlayerPrefs.SetInt("firetype",2);
				firetypetext.text = "Semi";
			}
		}
		else if(PlayerPrefs.GetInt("firetype") == 2)
		{
			
			if(currentActiveGun.GetComponent<GunInfo>().gunDetails.noAuto)
			{
				PlayerPrefs.SetInt("firetype",1);
				firetypetext.text = "single";		
			}
			else{
				PlayerPrefs.SetInt("firetype",3);
				firetypetext.text = "Auto";
			}		
		}
		else if(PlayerPrefs.GetInt("firetype") == 3)
		{
			
			if(currentActiveGun.GetComponent<GunInfo>().gunDetails.noSingle)
			{
				PlayerPrefs.SetInt("firetype",3);
				firetypetext.text = "Auto";
			}
			else{
				PlayerPrefs.SetInt("firetype",1);
				firetypetext.text = "Single";		
			}
		}
	}

	int bazookaPopupCount;
    public GameObject bazookaPopupPanel;
	public void ClickBtn(Button current) {

		// After the startup pick leaves adscount at 1, the first user pick shows interstitial 0.
		// Each later pick raises the count, and reaching 6 resets it to 2 and shows again, so an
		// ad appears on every fourth pick after the first.
		if (adscount == 1 && gameopen) {
			AdsManager.instance.showInterstitial (0);
			print ("first time ads show");
			gameopen = false;
		}
		if (adscount < 6) {
			adscount++;
		}
		if(adscount ==6) { 
			adscount =2;
            print("after three time ads show");
            AdsManager.instance.showInterstitial (0);
		}
		if(currentActiveGun != null)
		{
			currentActiveGun.transform.Find("ak47Spark").GetComponent<Autooff>().off();
		}
		
        if (GameObject.Find ("Lights/GunFlashLight") != null && currentActiveGun != null) {
            GameObject.Find ("Lights/GunFlashLight").GetComponent<Autooff>().off();
        }
		if(smoke && smoke.isPlaying)
		{
			smoke.enableEmission = false;
			smoke.Clear();
		}
		if(smoke2 && smoke2.isPlaying)
		{
			smoke2.enableEmission = false;
			smoke2.Clear();
		}
		if(previousBtn)
		{
			

			audioSource.Stop();
			StopCoroutine(SimiC);
			StopCoroutine(singalC);
			StopCoroutine(AutoC);
			singalC = single();
			SimiC = simi();
			AutoC = auto();
			autoFiring =false;
		}
		previousBtn = current;
		for(int i = 0; i < Guns.Length ; i++)
		{
			// Spawned guns are found by prefab name plus "(Clone)", so the chosen button's name
			// must match its prefab's name.
			cobject = GameObject.Find(Guns[i].name+"(Clone)");
			if(current.name != Guns[i].name)
			{
				
				// Other spawned guns stay in the scene but have their Animator and GunInfo.enable
				// switched off.
				if(cobject !=null) 
				{
					if(cobject.gameObject.GetComponent<Animator>().enabled == true)
					{
						cobject.gameObject.GetComponent<Animator>().enabled = false;
					}
					cobject.GetComponent<GunInfo>().enable = false;
				}
			}
			else
			{
				// A gun is spawned only the first time it is picked. Its button is hidden, and the
				// clone is placed at the button's x and y at one tenth scale.
				if (cobject == null)
					{
						current.gameObject.SetActive(false);
						currentActiveGun = Instantiate(Guns[i], new Vector3(current.transform.position.x, current.transform.position.y, 0),Quaternion.identity) as GameObject;
						currentActiveGun.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					}
			}
			
		}
		
		string gunName = currentActiveGun.GetComponent<GunInfo>().gunDetails.name;
		 gunName = gunName.ToLower();
		print(gunName);

		DisplayName.text = currentActiveGun.GetComponent<GunInfo>().gunDetails.name;
		// Shell is the prefab that the fire coroutines spawn at SpawnPoint when BulletDrop is on.
		Shell = currentActiveGun.GetComponent<GunInfo>().gunDetails.shell;
	}

	// Fire Button Press Method
	public void press()
	{
		// The semi and single routines are always replaced. The auto routine is replaced only when
		// no burst is running, so a burst in progress keeps its shot count.
		if(SimiC !=null)
		StopCoroutine(SimiC);
		
		if(singalC !=null)
		StopCoroutine(singalC);

		if( !autoFiring)
		{
			autoShots=0;
			AutoC = auto();
		}
		fireHeld = true;
		singleShots=0;
		currentActiveGun.gameObject.GetComponent<Animator>().enabled = true;
		singalC = single();
		SimiC = simi();
		// fireStarted stays true from press until unpress, so extra press events before release start
		// nothing.
		if(fireStarted == false)
		{
			if(smoke && smoke.isPlaying)
			{
				smoke.enableEmission = false;
				smoke.Clear();
			}
			if(smoke2 && smoke2.isPlaying)
			{
				smoke2.enableEmission = false;
				smoke2.Clear();
			}
			// For example, with firetype 3 and a burst still running, nothing new starts;
			// autoFiring clears when the burst ends or the gun or fire type changes.
			if(PlayerPrefs.GetInt("firetype") == 1)
			{
				StartCoroutine(singalC);
			}
			else if(PlayerPrefs.GetInt("firetype") == 2)
			{
				StartCoroutine(SimiC);
			}
			else if(PlayerPrefs.GetInt("firetype") == 3 && !autoFiring)
			{
				StartCoroutine(AutoC);
				autoFiring = true;
			}
			
			fireStarted = true;
		}
		
	}
	// On Release Btn Release
	public void unpress() {
		// The fire button is hidden and returns 0.2 s later through interactable, which blocks an
		// immediate re-press.
		GameObject.Find ("Canvas1/PlayPanel/FireBtn").GetComponent<Button>().gameObject.SetActive(false);
		// Clearing fireHeld is what lets the semi loop end.
		fireHeld = false;
		fireStarted = false;
   		Invoke("interactable",0.2f);
    }

	void interactable() {
		GameObject.Find ("Canvas1").transform.Find ("PlayPanel/FireBtn").GetComponent<Button>().gameObject.SetActive(true);
	}

    /// <summary>
    /// Fires once, because singleShots goes from 0 to 1, then starts the smoke after a 0.1 s wait.
    /// </summary>
    IEnumerator single(){
		
		audioSource.Play();
		while(singleShots<1)
		{
				currentActiveGun.gameObject.GetComponent<Animator>().SetTrigger("Fire");
				currentActiveGun.transform.Find("ak47Spark").gameObject.SetActive(true);
				firelight.gameObject.SetActive(true);
				audioSource.clip = currentActiveGun.gameObject.GetComponent<GunInfo>().SingleShot;
				audioSource.time = 0;
				audioSource.Play();
				if(PlayerPrefs.GetInt("BulletDrop") ==1)
				{
					//bullet spawnning
					Instantiate(Shell, currentActiveGun.transform.Find("SpawnPoint").transform.position, Quaternion.identity);
				}
					if(PlayerPrefs.GetInt("Vib") ==1)
					{
                    	Handheld.Vibrate();
					}
					yield return new WaitForSeconds(0.1f);
				singleShots++;
		}
		
			// Clears any auto-fire animation state left on the gun before the smoke starts.
			currentActiveGun.gameObject.GetComponent<Animator>().SetBool("simi",false);
            
			if(PlayerPrefs.GetInt("Smoke") == 1)
			{
				smoke = currentActiveGun.gameObject.transform.Find("Smoke").GetComponent<ParticleSystem>();
				smoke.enableEmission = true;
				smoke.Play();
			}
		StopCoroutine(singalC);
    }

	/// <summary>
	/// Fires every 0.4 s while fireHeld is set. Once unpress clears it, the loop ends after the
	/// current wait and the smoke starts.
	/// </summary>
	IEnumerator simi()
	{
		while (fireHeld == true)
        {
			currentActiveGun.gameObject.GetComponent<Animator>().SetTrigger("Fire");
			currentActiveGun.transform.Find("ak47Spark").gameObject.SetActive(true);
			firelight.gameObject.SetActive(true);
				audioSource.clip = currentActiveGun.gameObject.GetComponent<GunInfo>().SingleShot;
				audioSource.time = 0;
				audioSource.Play();
				if(PlayerPrefs.GetInt("BulletDrop") ==1)
				{
					//bullet spawnning
					Instantiate(Shell, currentActiveGun.transform.Find("SpawnPoint").transform.position, Quaternion.identity);
				}
				if(PlayerPrefs.GetInt("Vib") ==1)
				{
               		Handheld.Vibrate();
				}
            yield return new WaitForSeconds(0.4f);
        }
        if(PlayerPrefs.GetInt("Smoke") == 1)
				{
					smoke = currentActiveGun.gameObject.transform.Find("Smoke").GetComponent<ParticleSystem>();
					smoke.enableEmission = true;
					smoke.Play();
				}
		StopCoroutine(SimiC);
	}

	IEnumerator auto()																																		
	{
		// One burst is 30 steps 0.1 s apart, about 3 s, and releasing the button does not cut it
		// short. The waits use scaled time, so at slow motion 0.4 each step takes 0.25 s.
		audioSource.clip = currentActiveGun.gameObject.GetComponent<GunInfo>().simiShot;
		audioSource.time = 0;
		audioSource.Play();		
		repeatsound = true;
		
		firelight.gameObject.SetActive(true);
		currentActiveGun.transform.Find("ak47Spark").gameObject.SetActive(true);
		while(autoShots<30)
		{	
			// Once playback is within 1 s of the clip's end, it jumps back to the gun's
			// soundRepeatPoint, so the firing sound keeps looping for the whole burst.
			if(audioSource.time >= audioSource.clip.length -1)
			{
				audioSource.time = currentActiveGun.GetComponent<GunInfo>().gunDetails.soundRepeatPoint;
			}
			
			currentActiveGun.gameObject.GetComponent<Animator>().SetBool("simi",true);
			
				if(PlayerPrefs.GetInt("BulletDrop") ==1)
				{
					//bullet spawnning
					Instantiate(Shell, currentActiveGun.transform.Find("SpawnPoint").transform.position, Quaternion.identity);
				}
				if(PlayerPrefs.GetInt("Vib") ==1)
				{
                	Handheld.Vibrate();
				}
				yield return new WaitForSeconds(0.1f);
			autoShots++;
		}
			
			audioSource.Stop();
			currentActiveGun.gameObject.GetComponent<Animator>().SetBool("simi",false);
			if(PlayerPrefs.GetInt("Smoke") == 1)
			{
				smoke2 = currentActiveGun.gameObject.transform.Find("Smoke2").GetComponent<ParticleSystem>();
				smoke2.enableEmission = true;
				smoke2.Play();
			}
			// Clearing this lets the next press start a new burst.
			autoFiring = false;
		firelight.gameObject.SetActive(false);
		currentActiveGun.transform.Find("ak47Spark").gameObject.SetActive(false);
		StopCoroutine(AutoC);
	}
	//Zoom inout slow Motion Button Acttion

	public void ZoomInOut(){
		if(!zoomin)
		{
			zoomin = true;
		}
		else{
			zoomin = false;
		}
	}

	public void SlowMotion()
	{
		if(!slowMotion)
		{
			slowMotion = true;
		}
		else
		{
			slowMotion = false;
		}
	}
	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CanvasScript.showPanel("Exit");
        }
        // currentActiveGun must be set, which Awake does. For example, switching to a noAuto gun
        // while on Auto drops the mode to Single on the next frame.
        if (currentActiveGun.GetComponent<GunInfo>().gunDetails.noAuto)
		{
			if(PlayerPrefs.GetInt("firetype") == 3)
			{
				PlayerPrefs.SetInt("firetype",1);
				firetypetext.text = "single";
			}
		}

		if(currentActiveGun.GetComponent<GunInfo>().gunDetails.noSingle)
		{
			if(PlayerPrefs.GetInt("firetype") == 1 || PlayerPrefs.GetInt("firetype") == 2)
			{
				PlayerPrefs.SetInt("firetype",3);
				firetypetext.text = "Auto";
			}
		}
		if(zoomin)
		{
			scrollerbar.SetActive(false);
			// Each frame the button moves 2·deltaTime of the way toward a point one unit further
			// along, about 0.033 units at 60 fps. Zooming in moves it right and shrinks it until x
			// passes -2, and the camera size eases toward 1.5.
			if(zoomInOutBtn.transform.position.x <= -2)
			{
				zoomInOutBtn.transform.position = Vector3.Lerp(zoomInOutBtn.transform.position, new Vector3(zoomInOutBtn.transform.position.x+ 1, zoomInOutBtn.transform.position.y , 0), Time.deltaTime *2);
				zoomInOutBtn.transform.localScale = Vector3.Lerp(zoomInOutBtn.transform.localScale,new Vector3(zoomInOutBtn.transform.localScale.x-0.2f,zoomInOutBtn.transform.localScale.y-0.2f,0), Time.deltaTime *2);
			}
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 1.5f, 2f * Time.deltaTime);
		}
		else{
			scrollerbar.SetActive(true);
			// Zooming out moves the button left and grows it until x drops below -3.7, and the
			// camera size eases back toward 2.5.
			if(zoomInOutBtn.transform.position.x >= -3.7f)
			{
				zoomInOutBtn.transform.position = Vector3.Lerp(zoomInOutBtn.transform.position, new Vector3(zoomInOutBtn.transform.position.x -1, zoomInOutBtn.transform.position.y , 0), Time.deltaTime *2);
				zoomInOutBtn.transform.localScale = Vector3.Lerp(zoomInOutBtn.transform.localScale,new Vector3(zoomInOutBtn.transform.localScale.x +0.2f,zoomInOutBtn.transform.localScale.y+ 0.2f,0), Time.deltaTime *2);
			}
			Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 2.5f, 2f * Time.deltaTime);
		}
		if(slowMotion)
		{
			// Time.timeScale is rewritten every frame, so it is always 0.4 or 1 here, whatever
			// other code set earlier in the frame.
			Time.timeScale = 0.4f;
		}
		else{
			Time.timeScale = 1;
		}
	}
	public void Setting()
	{
		CanvasScript.HideAllPanels1();
		CanvasScript.showPanel("SettingPanel");
	}
	public void SaveSetting()
	{
		CanvasScript.HideAllPanels();
		CanvasScript.showPanel1("PlayPanel");
    }
    public void ShowInfo()
    {
        CanvasScript.HideAllPanels1();
        CanvasScript.showPanel("InfoPanel");
    }
    public void ClossInfo()
    {
        CanvasScript.HideAllPanels();
        CanvasScript.showPanel1("PlayPanel");
    }
	public void ratepressed()
	{
		PlayerPrefs.SetInt("Rate",0);
		RateUsPopUp.SetActive(false);
		// "Rate" is cleared first so the prompt never appears again.
		Application.OpenURL(rateuslink);
	}
	public void laterpressed()
	{
		RateUsPopUp.SetActive(false);
	}
    public void Nothanks()
    {
        GameObject.Find("Canvas/PlayBazookaPopUp").GetComponent<Animator>().SetBool("BazookaOpen", false);
        // The delay is 40 times the current frame time, about 0.67 s at 60 fps, which gives the
        // close animation time to play before the popup is deactivated.
        Invoke("disableBazookaPopup", 40 * Time.deltaTime);
    }
    void disableBazookaPopup()
    {
        GameObject.Find("Canvas/PlayBazookaPopUp").SetActive(false);
    }
    public void nothankspressed()
	{
		PlayerPrefs.SetInt("Rate",0);
		RateUsPopUp.SetActive(false);
		
	}
	public void yes() {
		print ("Quit1");
		Application.Quit();
	}

	public void No() {
		GameObject.Find ("Canvas/Exit").gameObject.SetActive(false);
	}

	/// <summary>
	/// N is ignored; every menu choice goes through RocketScene.
	/// </summary>
	public void MenuPanel(int N) {
		RocketScene();
	}

	public void RocketScene(){
		audioSource.Stop();
		// All firing routines are stopped before interstitial 1, if it is loaded, and the loading
		// panel appear.
		StopCoroutine(SimiC);
		StopCoroutine(singalC);
		StopCoroutine(AutoC);


		AdsManager.instance.showInterstitial(1);
		LoadingPanel.gameObject.SetActive(true);
	}
}
