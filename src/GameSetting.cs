/*
 * Restores the saved settings into the settings panel when it wakes, and saves each later change
 * to PlayerPrefs. Awake reads the master volume into the slider and turns each named toggle on
 * only when its int preference is exactly 1. The UI calls SetMusicLevel when the slider moves and
 * ToggleBtnClick when a toggle changes. The preference keys written there must match the ones
 * Awake reads.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class GameSetting : MonoBehaviour {
	public AudioMixer masterMixer;
	public Slider volumeslider;
	float vol;

	void Awake(){
		// A missing key returns 0, so on first run the slider starts at 0.
		volumeslider.value = PlayerPrefs.GetFloat ("MasterVolPrefs");
		// Each toggle is found by its full hierarchy path, so renaming or moving these panel
		// children breaks the lookup.
		if(PlayerPrefs.GetInt ("BulletDropSound") == 1)
			GameObject.Find ("SettingPanel/SettingBg/BulletDropSoundToggle").GetComponent<Toggle>().isOn = true;
		else
			GameObject.Find ("SettingPanel/SettingBg/BulletDropSoundToggle").GetComponent<Toggle>().isOn = false;
		if(PlayerPrefs.GetInt ("Smoke") == 1)
			GameObject.Find ("SettingPanel/SettingBg/SmokeToggle").GetComponent<Toggle>().isOn = true;
		else
			GameObject.Find ("SettingPanel/SettingBg/SmokeToggle").GetComponent<Toggle>().isOn = false;
		if(PlayerPrefs.GetInt ("Vib") == 1)
			GameObject.Find ("SettingPanel/SettingBg/VibToggle").GetComponent<Toggle>().isOn = true;
		else
			GameObject.Find ("SettingPanel/SettingBg/VibToggle").GetComponent<Toggle>().isOn = false;
		if (PlayerPrefs.GetInt ("BulletDrop") == 1)
			GameObject.Find ("SettingPanel/SettingBg/BulletDropToggle").GetComponent<Toggle> ().isOn = true;
		else
			GameObject.Find ("SettingPanel/SettingBg/BulletDropToggle").GetComponent<Toggle> ().isOn = false;
	}
	public void SetMusicLevel () {
		// The slider value goes to the mixer's exposed "MasterVol" parameter unchanged, so the
		// slider's range must suit that parameter.
		masterMixer.SetFloat("MasterVol", volumeslider.value);
		PlayerPrefs.SetFloat("MasterVolPrefs", volumeslider.value);
	}
	public void ToggleBtnClick(Toggle toggle){
		// Each branch is a separate if, matched on the toggle's GameObject name. A name that
		// matches no branch is ignored.
		if (toggle.name == "BulletDropSoundToggle") 
		{
			if (toggle.isOn)
			{
				// 0 leaves the exposed bullet-drop group at full level, and -80, the mixer's
				// lowest attenuation, silences it.
				masterMixer.SetFloat ("BulletDropSound", 0);
				PlayerPrefs.SetInt ("BulletDropSound", 1);
				toggle.transform.Find ("On").gameObject.SetActive (true);
				toggle.transform.Find ("Off").gameObject.SetActive (false);
			}
			else
			{
				PlayerPrefs.SetInt ("BulletDropSound", 0);
				masterMixer.SetFloat ("BulletDropSound", -80);
				toggle.transform.Find ("On").gameObject.SetActive (false);
				toggle.transform.Find ("Off").gameObject.SetActive (true);
			}
		}
		if (toggle.name == "SmokeToggle") 
		{
			if (toggle.isOn)
			{
				PlayerPrefs.SetInt ("Smoke", 1);
				toggle.transform.Find ("On").gameObject.SetActive (true);
				toggle.transform.Find ("Off").gameObject.SetActive (false);
			}
			else 
			{
				PlayerPrefs.SetInt ("Smoke", 0);
				toggle.transform.Find ("On").gameObject.SetActive (false);
				toggle.transform.Find ("Off").gameObject.SetActive (true);
			}
		}
		if (toggle.name == "VibToggle") 
		{
			if (toggle.isOn)
			{
				PlayerPrefs.SetInt ("Vib", 1);
				toggle.transform.Find ("On").gameObject.SetActive (true);
				toggle.transform.Find ("Off").gameObject.SetActive (false);
			}
			else 
			{
				PlayerPrefs.SetInt ("Vib", 0);
				toggle.transform.Find ("On").gameObject.SetActive (false);
				toggle.transform.Find ("Off").gameObject.SetActive (true);
			}
		}
		// This toggle is saved but is not restored in Awake, and it swaps no On/Off children.
		if (toggle.name == "FlashToggle") 
		{
			if (toggle.isOn) 
				PlayerPrefs.SetInt ("Flash", 1);
			else 
				PlayerPrefs.SetInt ("Flash", 0);
			
		}
		if (toggle.name == "BulletDropToggle") 
		{
			if (toggle.isOn) 
			{
				PlayerPrefs.SetInt ("BulletDrop", 1);
				toggle.transform.Find ("On").gameObject.SetActive (true);
				toggle.transform.Find ("Off").gameObject.SetActive (false);
			}
			else 
			{
				PlayerPrefs.SetInt ("BulletDrop", 0);
				toggle.transform.Find ("On").gameObject.SetActive (false);
				toggle.transform.Find ("Off").gameObject.SetActive (true);
			}
		}
	}
}
