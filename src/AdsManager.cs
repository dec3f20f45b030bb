/*
 * Keeps one persistent AdMob manager across scenes. The first instance to wake becomes the static
 * singleton. It builds one interstitial per configured ID and one bottom smart banner, then starts
 * loading all of them. Other scripts load and show interstitials by index through instance, and
 * showing does nothing until that slot has finished loading. The interstitial open and close
 * callbacks pause and resume game time and reload slots 0 and 1. Every ad request comes from
 * createAdRequest, which in test mode on Android registers a hash of the device's Android ID as a
 * test device.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using System;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys itself, so this refers to the one live
    /// manager.
    /// </summary>
    public static AdsManager instance;

    [HideInInspector]
    public BannerView bannerView;

    [HideInInspector]
    public InterstitialAd[] interstitials;

    public string Banner_Id;

    public string[] Interstitial_Ids;

    public bool test_mode;

    [HideInInspector]
    public int scene_no = 1;

    void Awake()

    {
        if (!PlayerPrefs.HasKey("hit"))
        {
            PlayerPrefs.SetInt("hit", 1);
        }

        // A second AdsManager arriving with a newly loaded scene is destroyed, so the ads are
        // created only once per run.
        if (instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            // Slots match Interstitial_Ids by index and must exist before requestInterstitial
            // indexes into them.
            interstitials = new InterstitialAd[Interstitial_Ids.Length];

            for (int i = 0; i < Interstitial_Ids.Length; i++)
            {
                requestInterstitial(i);
            }
            requestBanner();
        }
    }

    // Set Banner Ads

    void requestBanner()
    {
        // An existing banner is reused, so a repeated request reloads it rather than creating
        // another view.
        if (bannerView == null)
        {
            bannerView = new BannerView(Banner_Id, AdSize.SmartBanner, AdPosition.Bottom);
        }

        loadBanner();
    }

    void loadBanner()
    {
        if (bannerView != null)
        {
            bannerView.LoadAd(createAdRequest());
        }
    }

    public void showBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void hideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    void requestInterstitial(int index)
    {
        // The open and close handlers are attached only when the slot is first created, so
        // reloading an existing ad does not subscribe them twice.
        if (interstitials[index] == null)
        {
            interstitials[index] = new InterstitialAd(Interstitial_Ids[index]);
            interstitials[index].OnAdOpening += HandleInterstitialOpened;
            interstitials[index].OnAdClosed += HandleInterstitialClosed;
        }

        loadInterstitial(index);
    }

    public void loadInterstitial(int index)
    {
        // An ad that is already loaded is not requested again, so callers can call this at any
        // time.
        if (interstitials[index] != null && !interstitials[index].IsLoaded())
        {
            interstitials[index].LoadAd(createAdRequest());
        }
    }

    public void showInterstitial(int index)
    {
        if (interstitials[index] != null && interstitials[index].IsLoaded())
        {
            interstitials[index].Show();
        }
    }

    //Set interstitials Ad Call Back

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        // Gameplay is frozen while the ad covers the screen.
        Time.timeScale = 0f;
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Time.timeScale = 1;
        // Slots 0 and 1 are reloaded after any close, whichever ad closed, so at least two
        // interstitial IDs are needed or these indexes are out of range.
        loadInterstitial(0);
        loadInterstitial(1);
    }

    private AdRequest createAdRequest()
    {
        string androidID = string.Empty;
        if (test_mode && Application.platform == RuntimePlatform.Android)
        {
            // The Java bridge is used only on Android and only in test mode.
            androidID = GetAndroidAdMobID();
        }

        // With test_mode off, or on a platform with no Android activity to read the ID from, an empty
        // ID is passed in place of the device hash.
        return new AdRequest.Builder().AddTestDevice("SIMULATOR")
            .AddTestDevice(test_mode ? androidID : string.Empty).Build();
    }


    private string GetAndroidAdMobID()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaObject secure = new AndroidJavaObject("android.provider.Settings$Secure");
        string android_token = secure.CallStatic<string>("getString", contentResolver, "android_id");
        // The upper-case hex form of the hash serves as this device's test ID.
        return Md5Sum(android_token).ToUpper();
    }

    private string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography
            .MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, and the padding keeps a byte like 0x0a
            // as "0a" rather than "a". MD5's 16 bytes therefore give 32 characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
    }
}
