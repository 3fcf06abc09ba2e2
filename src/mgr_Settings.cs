/*
 * Holds device and session settings in a static instance. Init runs from Awake and registers the
 * instance, sets the sleep timeout, turns off multi-touch and autorotation, caches the screen
 * size, sets a platform code, and starts the Flurry session and the social plugins. Pausing and
 * quitting end the Flurry session, and resuming restarts it. Two coroutines download a link as
 * text and fall back to a fixed link when the request fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mgr_Settings : MonoBehaviour
{
	/// <summary>
	/// Set by Init, so it is null until this component's Awake has run, and the last instance to
	/// run Init replaces any earlier one.
	/// </summary>
	public static mgr_Settings s_Instance;

    public int screenWidth;
    public int screenHeight;
    public int screenWidthHalf;
    public int screenHeightHalf;
    public int iPlatform;

    public float sfxVol;
    public float musVol;
    public bool orangeVO;

    public string aoGameLink;
    public string aoAdLink;

    public bool isFromGame;

    public void Awake()
    {
        Init();
    }

    public void Init()
    {
        s_Instance = this;

		Screen.sleepTimeout = 0f;
		Input.multiTouchEnabled = false;
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeLeft = false;
		iPhoneKeyboard.autorotateToLandscapeRight = false;
		
		screenWidth = Screen.width;
		screenHeight = Screen.height;
        // Integer division rounds down: a width of 1025 gives 512.
        screenWidthHalf = screenWidth/2;
        screenHeightHalf = screenHeight/2;

        // The codes are 1 for iPod touch, 2 for iPhone, 3 for iPad, and 0 for Android and other
        // platforms; an iOS model string that matches none of these exactly leaves the value
        // unchanged.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (SystemInfo.deviceModel == "iPod touch")
            {
                iPlatform = 1;
            }
            else if (SystemInfo.deviceModel == "iPhone")
            {
                iPlatform = 2;
            }
            else if (SystemInfo.deviceModel == "iPad")
            {
                iPlatform = 3;
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            iPlatform = 0;
        }
        else
        {
            iPlatform = 0;
        }

        // The value is in milliseconds, so a return within 60 seconds continues the same session.
        FlurryAndroid.setContinueSessionMillis(60000);
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
        FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");

        isFromGame = false;
    }

    private void LoadAOGameURL()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(GetAOGameURL("http://apps.studio.example/aocarnage/AOGameURL.txt"));
        }
    }

    public IEnumerator GetAOGameURL(string URL)
    {
        WWW gameURL = new WWW(URL);
        // Yielding the WWW object suspends the coroutine until the download finishes; a null error
        // means success, and the whole response text becomes the link.
        yield return gameURL;
        if (gameURL.error == null)
        {
            Debug.Log(gameURL.text);
            aoGameLink = gameURL.text;
        }
        else
        {
            aoGameLink = "http://www.brand.example/";
        }
    }

    private void LoadAOAdURL()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(GetAOAdURL("http://apps.studio.example/aocarnage/AOAdURL.txt"));
        }
    }

    public IEnumerator GetAOAdURL(string URL)
    {
        WWW adURL = new WWW(URL);
        yield return adURL;
        if (adURL.error == null)
        {
            Debug.Log(adURL.text);
            aoAdLink = adURL.text;
        }
        else
        {
            aoAdLink = "http://www.brand.example/";
        }
    }

    private void OnDisable()
    {
    }

    public void OnApplicationPause(bool theState)
    {
        // True means the app is going to the background; false means it is resuming, which repeats
        // the start-up calls from Init.
        if (theState)
        {
            FlurryAndroid.onEndSession();
        }
        else
        {
            FlurryAndroid.setContinueSessionMillis(60000);
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
            TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
            FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
        }
    }

    public void OnApplicationQuit()
    {
        FlurryAndroid.onEndSession();
    }
}
