/*
 * The tests drive the game through Program's text commands, then check the scene, PlayerPrefs, the
 * audio mixer and the captured console output. The constructor gives every test a clean start, and
 * the static helpers look objects up afresh on each use, so they follow gun swaps, restarts and
 * scene loads. Effects with no scene state, such as ad shows, vibration, store links and quitting,
 * are counted as printed lines. Parallel runs are turned off because the tests share process-wide
 * state: Console output, PlayerPrefs, Application.platform and Time.timeScale.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, driven through the example's Main scene with the example's commands.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Because Console is redirected here before Program.Start, lines printed during start-up are
	/// counted too.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test. Prefs must be
	/// cleared before Start so the defaults get applied, and the platform must be set first so the
	/// ads read the Android device id.
	/// </summary>
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		Application.platform = RuntimePlatform.Android;
		Console.SetOut(output);
		Program.Start();
	}

	/// <summary>
	/// Not cached, since Program.Start and scene loads replace the handler.
	/// </summary>
	static ButtonHandler Handler => GameObject.Find("ButtonHandler").GetComponent<ButtonHandler>();

	static GameObject Gun => Handler.currentActiveGun;

	static int Shells => GameObject.FindGameObjectsWithTag("shell").Length;

	/// <summary>
	/// ToArray makes every command run in order. Last on the lazy Select alone may run only the
	/// final element's selector. Only the last reply is returned.
	/// </summary>
	static string Run(params string[] commands) => commands.Select(Program.Command).ToArray().Last();

	static bool Shown(string path) => GameObject.Find(path) != null;

	/// <summary>
	/// Both must hold: a system that plays with emission off does not count as smoking.
	/// </summary>
	static bool Smoking(string name)
	{
		ParticleSystem smoke = Gun.transform.Find(name).GetComponent<ParticleSystem>();
		return smoke.isPlaying && smoke.enableEmission;
	}

	static (bool spark, bool flash) Fire => (Gun.transform.Find("ak47Spark").gameObject.activeSelf, Handler.firelight.gameObject.activeSelf);

	/// <summary>
	/// Taps mode the given number of times and records the label after each tap. For example,
	/// Modes(3) from Single on the AK-47 gives Semi, Auto, Single.
	/// </summary>
	static string[] Modes(int taps) => Enumerable.Range(0, taps).Select(tap =>
	{
		Run("mode");
		return Handler.firetypetext.text;
	}).ToArray();

	/// <summary>
	/// Matches whole lines exactly, so a line that only contains the text is not counted.
	/// </summary>
	int Lines(string text) => output.ToString().Split(Environment.NewLine).Count(line => line == text);

	[Fact]
	public void StartAppliesTheDefaultsShowsTheAk47AndLoadsTheAds()
	{
		// A clean start sets sound, smoke and bullet drop on and vibration off.
		Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { "BulletDropSound", "Smoke", "Vib", "BulletDrop" }.Select(PlayerPrefs.GetInt));
		Assert.Equal("Ak47(Clone)", Gun.name);
		Assert.False(Shown("Canvas1/PlayPanel/Scroller/Ak47"));
		Assert.Equal("AK-47", Handler.DisplayName.text);
		Assert.Equal("Single", Handler.firetypetext.text);
		Assert.All(AdsManager.instance.interstitials, ad => Assert.True(ad.IsLoaded()));
		// A saved master volume is pushed into the mixer's MasterVol on the next start.
		PlayerPrefs.SetFloat("MasterVolPrefs", -20);
		Program.Start();
		Assert.True(Handler.masterMixer.GetFloat("MasterVol", out float volume));
		Assert.Equal(-20, volume);
	}

	[Fact]
	public void SelectingAGunShowsItAndSendsThePreviousOneBackToItsButton()
	{
		Run("gun Pistol");
		Assert.False(Shown("Canvas1/PlayPanel/Scroller/Pistol"));
		Assert.Equal("Pistol(Clone)", Gun.name);
		Assert.Equal("Pistol", Handler.DisplayName.text);
		// The previous gun stays in the scene while it flies back, and is gone within 3 seconds.
		Assert.True(Shown("Ak47(Clone)"));
		Run("wait 3");
		Assert.False(Shown("Ak47(Clone)"));
		Assert.True(Shown("Canvas1/PlayPanel/Scroller/Ak47"));

		// The interstitial shows on the player's 1st, 5th and 9th selection.
		int[] ads = new[] { "Minigun", "Ak47", "Pistol", "Minigun", "Ak47", "Pistol", "Minigun", "Ak47" }
			.Select(name =>
			{
				// Pistol above was the 1st selection, so these are selections 2 to 9. The count
				// reaches 2 at the 4th entry (5th selection) and 3 at the 8th (9th selection).
				Run("gun " + name, "wait 3");
				return Lines("Interstitial interstitial-0-placeholder shown");
			}).ToArray();
		Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 2, 3 }, ads);
	}

	[Fact]
	public void SingleFireShootsOnceThenSmokesAndFollowsTheSettings()
	{
		Run("wait 2", "fire");
		Assert.True(Gun.GetComponent<Animator>().GetBool("Fire"));
		Assert.Equal(1, Shells);
		Assert.Equal(Gun.transform.Find("SpawnPoint").position, GameObject.Find("Shell(Clone)").transform.position);
		Assert.Equal("Ak47 single", Handler.audioSource.clip.name);
		Assert.True(Handler.audioSource.isPlaying);
		Assert.Equal((true, true), Fire);
		Assert.False(Smoking("Smoke"));
		// After 0.1 s the spark and light go out and the smoke starts.
		Run("wait 0.1");
		Assert.Equal((false, false), Fire);
		Assert.True(Smoking("Smoke"));
		Assert.Equal(0, Lines("Handheld.Vibrate"));

		PlayerPrefs.SetInt("Vib", 1);
		PlayerPrefs.SetInt("BulletDrop", 0);
		PlayerPrefs.SetInt("Smoke", 0);
		// Release and the 0.3 s wait bring the fire button back before the next shot. With
		// BulletDrop at 0 the shot adds no shell, and with Smoke at 0 no smoke follows.
		Run("release", "wait 0.3", "fire", "wait 0.2");
		Assert.Equal(1, Lines("Handheld.Vibrate"));
		Assert.Equal(1, Shells);
		Assert.False(Smoking("Smoke"));
	}

	[Fact]
	public void FireButtonComesBackAfterRelease()
	{
		Run("fire", "release");
		// The fire button is hidden right after release and is back within 0.2 s.
		Assert.False(Shown("Canvas1/PlayPanel/FireBtn"));
		Run("wait 0.2");
		Assert.True(Shown("Canvas1/PlayPanel/FireBtn"));
		Run("fire");
		Assert.Equal(2, Shells);
	}

	[Fact]
	public void SemiFireShootsEveryFourTenthsWhileHeldThenSmokes()
	{
		// One tap sets Semi. Held for 1 s, it fires at 0, 0.4 and 0.8 s, giving 3 shells.
		Run("mode", "fire", "wait 1", "release");
		Assert.Equal(3, Shells);
		Assert.False(Smoking("Smoke"));
		Run("wait 0.4");
		Assert.True(Smoking("Smoke"));
		Assert.Equal(3, Shells);
	}

	[Fact]
	public void AutoFireBurstsThirtyShotsPastReleaseWithLoopingSoundAndFlicker()
	{
		// Two taps set Auto. The burst goes on after the immediate release, at roughly one shell
		// per tenth of a second.
		Run("mode", "mode", "wait 2", "fire", "release", "wait 1");
		Assert.InRange(Shells, 9, 12);
		Assert.Equal((true, true), Fire);
		Light light = Handler.firelight;
		SpriteRenderer spark = Gun.transform.Find("ak47Spark").GetComponent<SpriteRenderer>();
		(float intensity, float alpha) = (light.intensity, spark.color.a);
		// The light intensity and spark alpha change between readings, which is the flicker.
		Run("fire");
		Assert.NotEqual(intensity, light.intensity);
		Assert.NotEqual(alpha, spark.color.a);
		Run("wait 1.8");
		Assert.True(Handler.audioSource.isPlaying);
		Assert.InRange(Handler.audioSource.time, 1, 2.5f);
		Assert.Equal((true, true), Fire);
		Run("wait 0.5");
		// The burst ends at 30 shells whatever the release, and it is followed by Smoke2 rather
		// than Smoke.
		Assert.Equal(30, Shells);
		Assert.Equal((false, false), Fire);
		Assert.True(Smoking("Smoke2"));
		Assert.False(Handler.audioSource.isPlaying);
	}

	[Fact]
	public void FireTypeCyclesWithinWhatTheGunAllowsAndStopsABurst()
	{
		Assert.Equal(new[] { "Semi", "Auto", "Single" }, Modes(3));
		// The cycle ends back on Single, which is saved as firetype 1.
		Assert.Equal(1, PlayerPrefs.GetInt("firetype"));
		// Changing mode mid-burst stops it, so the shell count stays fixed afterwards.
		Run("mode", "mode", "fire", "wait 0.5", "mode");
		int shells = Shells;
		Run("wait 1");
		Assert.Equal(shells, Shells);
		Assert.Equal("Single", Handler.firetypetext.text);

		// Auto is carried to the Pistol, which lacks it. The label falls back to lowercase single,
		// and the Pistol only cycles Semi and single.
		Run("mode", "mode", "gun Pistol");
		Assert.Equal("single", Handler.firetypetext.text);
		Assert.Equal(new[] { "Semi", "single" }, Modes(2));
		// The Minigun is fixed on Auto. Tapping mode leaves it there and saves firetype 3.
		Run("gun Minigun");
		Assert.Equal("Auto", Handler.firetypetext.text);
		Run("mode");
		Assert.Equal("Auto", Handler.firetypetext.text);
		Assert.Equal(3, PlayerPrefs.GetInt("firetype"));
	}

	[Fact]
	public void ZoomEasesTheCameraInAndOut()
	{
		Run("zoom", "wait 3");
		// Zoom eases the orthographic size from 2.5 to 1.5 and hides the gun scroller, then back
		// again.
		Assert.Equal(1.5f, Camera.main.orthographicSize, 0.01f);
		Assert.False(Shown("Canvas1/PlayPanel/Scroller"));
		Run("zoom", "wait 3");
		Assert.Equal(2.5f, Camera.main.orthographicSize, 0.01f);
		Assert.True(Shown("Canvas1/PlayPanel/Scroller"));
	}

	[Fact]
	public void SlowMotionSlowsTimeUntilTappedAgain()
	{
		Run("slow");
		Assert.Equal(0.4f, Time.timeScale);
		Run("slow");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SettingsRestoreFromThePrefsAndSaveEachChange()
	{
		// Set before opening, so the slider is filled from the prefs.
		PlayerPrefs.SetFloat("MasterVolPrefs", -5);
		Run("settings");
		Assert.True(Shown("Canvas/SettingPanel"));
		Assert.False(Shown("Canvas1/PlayPanel"));
		Assert.Equal(-5, GameObject.Find("Canvas/SettingPanel/VolumeSlider").GetComponent<Slider>().value);
		Assert.Equal(new[] { true, true, false, true }, new[] { "BulletDropSound", "Smoke", "Vib", "BulletDrop" }
			.Select(name => GameObject.Find("SettingBg/" + name + "Toggle").GetComponent<Toggle>().isOn));
		Assert.True(Shown("VibToggle/Off") && !Shown("VibToggle/On"));

		// Each toggle saves its pref at once and swaps its On and Off children.
		Run("toggle VibToggle");
		Assert.Equal(1, PlayerPrefs.GetInt("Vib"));
		Assert.True(Shown("VibToggle/On") && !Shown("VibToggle/Off"));
		Run("toggle BulletDropSoundToggle");
		Assert.Equal(0, PlayerPrefs.GetInt("BulletDropSound"));
		// Turning off the bullet drop sound sets its mixer level to -80, and turning it on again
		// sets it to 0.
		Assert.True(Handler.masterMixer.GetFloat("BulletDropSound", out float level) && level == -80);
		Run("toggle BulletDropSoundToggle");
		Assert.True(Handler.masterMixer.GetFloat("BulletDropSound", out level) && level == 0);
		Run("volume -10");
		Assert.True(Handler.masterMixer.GetFloat("MasterVol", out float volume) && volume == -10);
		Run("save");
		Assert.True(Shown("Canvas1/PlayPanel"));
		Assert.False(Shown("Canvas/SettingPanel"));

		// The restart reads back the -10 saved by the slider.
		Program.Start();
		Assert.True(Handler.masterMixer.GetFloat("MasterVol", out volume) && volume == -10);
	}

	[Fact]
	public void InfoShowsTheShownGunsSpecs()
	{
		Run("info");
		Assert.False(Shown("Canvas1/PlayPanel"));
		GetShowInfo info = GameObject.Find("Canvas/InfoPanel").GetComponent<GetShowInfo>();
		Assert.Equal("AK-47", info.name.text);
		Assert.Equal("Gas-operated" + Environment.NewLine + "Rotating bolt", info.action.text);
		Run("closeinfo");
		Assert.True(Shown("Canvas1/PlayPanel"));
		Assert.False(Shown("Canvas/InfoPanel"));

		// While the previous gun flies back, the newest one is shown.
		Run("gun Minigun", "info");
		Assert.Equal("Minigun", info.name.text);
		Assert.Equal("Machine gun", info.gunType.text);
	}

	[Fact]
	public void RatePromptShowsEveryFifthStartUntilRatedOrDeclined()
	{
		// The constructor made start 1. The prompt shows at starts 5, 10 and 20. Later keeps Rate
		// at 1; no thanks sets it to 0, so start 15 shows nothing. Setting Rate back to 1 brings
		// the prompt back at 20.
		for (int start = 2; start <= 20; start++)
		{
			Program.Start();
			Assert.Equal(start % 5 == 0 && start != 15, Shown("Canvas/RateUsPopUp"));
			if (start == 5)
				Run("later");
			if (start == 10)
				Run("nothanks");
			if (start == 15)
				PlayerPrefs.SetInt("Rate", 1);
			Assert.Equal(start < 10 || start >= 15 ? 1 : 0, PlayerPrefs.GetInt("Rate"));
		}
		// Rating opens the store link and sets Rate to 0.
		Run("rate");
		Assert.False(Shown("Canvas/RateUsPopUp"));
		Assert.Equal(1, Lines("Application.OpenURL market://details?id=placeholder"));
		Assert.Equal(0, PlayerPrefs.GetInt("Rate"));
	}

	[Fact]
	public void BackAsksToExitAndYesQuits()
	{
		Run("back");
		Assert.True(Shown("Canvas/Exit"));
		Run("no");
		Assert.False(Shown("Canvas/Exit"));
		Run("back", "yes");
		// Yes both logs the quit and sets Host.quit.
		Assert.Equal(1, Lines("Application.Quit"));
		Assert.True(Host.quit);
	}

	[Fact]
	public void BazookaPopupClosesAfterItsAnimation()
	{
		Run("bazooka-no");
		// The close animation is triggered at once, but the popup stays until between 0.6 and 0.7
		// s.
		Assert.False(GameObject.Find("Canvas/PlayBazookaPopUp").GetComponent<Animator>().GetBool("BazookaOpen"));
		Run("wait 0.6");
		Assert.True(Shown("Canvas/PlayBazookaPopUp"));
		Run("wait 0.1");
		Assert.False(Shown("Canvas/PlayBazookaPopUp"));
	}

	[Fact]
	public void MenuStopsFiringShowsAnAdAndLoadsTheSecondScene()
	{
		Run("fire", "menu");
		// Menu stops the firing sound and shows the second interstitial.
		Assert.False(Handler.audioSource.isPlaying);
		Assert.Equal(1, Lines("Interstitial interstitial-1-placeholder shown"));
		Loading loading = GameObject.Find("Canvas/LoadingPanel").GetComponent<Loading>();
		Run("wait 1");
		Assert.False(Smoking("Smoke"));
		// Pause freezes the progress, checked over a further second.
		loading.Pause();
		float held = loading.GetProgress();
		Run("wait 1");
		Assert.True(held > 0 && held == loading.GetProgress());
		// The panel is turned off and on again before the loop, which then allows at most 100
		// steps of 0.1 s for RocketScene to become active.
		loading.gameObject.SetActive(false);
		loading.gameObject.SetActive(true);

		for (int step = 0; step < 100 && SceneManager.GetActiveScene().name == "Main"; step++)
			Run("wait 0.1");
		Assert.Equal("100 %", loading.loadingText.text);
		Assert.Equal("RocketScene", SceneManager.GetActiveScene().name);
		// AdsManager carries over to the new scene, while ButtonHandler does not.
		Assert.True(AdsManager.instance);
		Assert.False(Shown("ButtonHandler"));
	}

	[Fact]
	public void InterstitialsPauseTimeAndCarryTheHashedDeviceIdOnAndroidOnly()
	{
		InterstitialAd ad = AdsManager.instance.interstitials[0];
		float opened = -1, closed = -1;
		bool reloaded = false;
		ad.OnAdOpening += (sender, args) => opened = Time.timeScale;
		ad.OnAdClosed += (sender, args) => (closed, reloaded) = (Time.timeScale, AdsManager.instance.interstitials.All(each => each.IsLoaded()));
		Run("gun Pistol");
		// An interstitial sets timeScale to 0 while open and 1 once closed, and all interstitials
		// are loaded again by the time it closes.
		Assert.Equal((0, 1, true), (opened, closed, reloaded));

		string androidId = new AndroidJavaObject("android.provider.Settings$Secure").CallStatic<string>("getString", null, "android_id");
		// The test devices are SIMULATOR plus the uppercase hex MD5 of the UTF-8 Android id.
		Assert.Equal(new[] { "SIMULATOR", Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(androidId))) }, ad.Request.TestDevices);

		AdsManager.instance.interstitials[1] = new InterstitialAd("not-loaded");
		// An ad that isn't loaded is skipped, so no shown line is printed.
		AdsManager.instance.showInterstitial(1);
		Assert.Equal(0, Lines("Interstitial not-loaded shown"));

		// With no Android activity to read the id from, the ads still load, with an empty id.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Program.Start();
		Assert.All(AdsManager.instance.interstitials, each => Assert.Equal(new[] { "SIMULATOR", "" }, each.Request.TestDevices));
	}

	[Fact]
	public void BannerIsRequestedAtStartSoItShowsAndHides()
	{
		AdsManager.instance.showBanner();
		AdsManager.instance.hideBanner();
		Assert.Equal(1, Lines("Banner banner-placeholder shown at Bottom"));
		Assert.Equal(1, Lines("Banner banner-placeholder hidden"));
	}

	[Fact]
	public void ShellsSoundOnTheirFirstThreeContactsAndGoTwoSecondsAfterLanding()
	{
		Run("fire");
		AudioSource drop = GameObject.Find("Shell(Clone)").GetComponent<AudioSource>();
		bool[] sounded = Enumerable.Range(0, 4).Select(contact =>
		{
			Run("land");
			bool playing = drop.isPlaying;
			Run("wait 0.3");
			return playing;
		}).ToArray();
		// Landings come 0.3 s apart. Only the first three contacts play the drop sound.
		Assert.Equal(new[] { true, true, true, false }, sounded);
		// Counting from the first contact, the shell is still there at 1.8 s and gone at 2.0 s.
		Run("wait 0.6");
		Assert.Equal(1, Shells);
		Run("wait 0.2");
		Assert.Equal(0, Shells);

		PlayerPrefs.SetInt("BulletDropSound", 0);
		// With BulletDropSound at 0, a new shell lands silently.
		Run("release", "wait 0.3", "fire", "land");
		Assert.False(GameObject.Find("Shell(Clone)").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void MessageBoxFadesAfterThreeSeconds()
	{
		Transform box = GameObject.Find("Canvas1/PlayPanel/MessageBox").transform;
		Image image = box.GetComponent<Image>();
		// The box stays fully opaque up to 3 s, is part-faded at 3.4 s and inactive by 4.4 s.
		Run("wait 2.9");
		Assert.Equal(1, image.color.a);
		Run("wait 0.5");
		Assert.InRange(image.color.a, 0.01f, 0.99f);
		Assert.True(box.gameObject.activeSelf);
		Run("wait 1");
		Assert.False(box.gameObject.activeSelf);
	}

	[Fact]
	public void FpsSettlesToTheFrameStep()
	{
		Run("wait 2");
		// With a 60 fps frame step, 1000 / 60 gives 16.7 ms.
		Assert.Equal("16.7 ms (60 fps)", GameObject.Find("Canvas1/PlayPanel/FPS").GetComponent<Text>().text);
	}

	[Fact]
	public void SeatsTakeTheNearOrFarOffsetByDistanceToThePlayer()
	{
		SceneManager.LoadScene("RocketScene");
		// Run returns the wait reply, which lists each seat's z. Moving the player to x 300
		// switches each seat to its other offset.
		Assert.Equal("scene RocketScene | Truck/Seat z 4.5 | Jeep/Seat z 9.5", Run("wait 0.1"));
		GameObject.FindWithTag("Player").transform.position = new Vector3(300, 0, 0);
		Assert.Equal("scene RocketScene | Truck/Seat z 8.5 | Jeep/Seat z 7.4", Run("wait 0.1"));
	}
}
