/*
 * Wraps the ad SDK's AdManager. It initialises it, preloads rewarded and plain videos with the
 * "default" tag, shows them, and reports results through UnityEvents and the static
 * OnRewardVideoEnded. SDK callbacks are subscribed only while this component is enabled. Off
 * Android and iOS, no SDK call is made to show an ad: an ad is faked with a 0.2 s delayed event,
 * and in the editor fakeResponseInEditor chooses the outcome. runCountSinceLastAd counts Start
 * calls, resets whenever an ad is shown, and gates OnDeathShowAdIfNeeded.
 */
using UnityEngine;

public class TapdaqManager : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent RewardVideoEndedSuccess; //If a player has gotten a reward for seeing a video
    public UnityEngine.Events.UnityEvent RewardVideoEndedFail; //If a player did not get a reward for seeing a video
    public UnityEngine.Events.UnityEvent VideoStartSuccess; //If showRewardVideo or showVideo returned true.
    public UnityEngine.Events.UnityEvent VideoStartFail; //If showRewardVideo or showVideo returned false.
    public UnityEngine.Events.UnityEvent NonRewardVideoEnded;

    public EditorFakeResponse fakeResponseInEditor;

    public enum EditorFakeResponse
    {
        EndedSuccess,
        EndedFail,
        StartFail
    }

    /// <summary>
    /// Static, so listeners get reward results without a reference to this component; true means a
    /// valid reward.
    /// </summary>
    public static System.Action<bool> OnRewardVideoEnded;

    /// <summary>
    /// Static and set only by the config callbacks, so Init is called again on each Start until the
    /// config has loaded once.
    /// </summary>
    private static bool inited = false;
    public static int runCountSinceLastAd = 0;

    void Awake()
    {

    }

    void Start () 
	{
        if (!inited)
            Tapdaq.AdManager.Init ();
        runCountSinceLastAd++;
    }

    public void LoadRewardedVideoIfNeeded() 
    {
    	if (!AdsSupportedOnPlatform)
            return;

        if (!Tapdaq.AdManager.IsRewardedVideoReady("default")) 
        {
            Tapdaq.AdManager.LoadRewardedVideo("default");
        }
    }

    public void LoadVideoIfNeeded() 
    {
      	if (!AdsSupportedOnPlatform)
            return;

        if (!Tapdaq.AdManager.IsVideoReady("default")) 
        {
            Tapdaq.AdManager.LoadVideo("default");
        }
    }

    public bool TryShowRewardVideo() 
	{
        if (!AdsSupportedOnPlatform) 
		{
            if (Application.isEditor)
            {
                if (fakeResponseInEditor == EditorFakeResponse.EndedFail) 
                {
                    VideoStartSuccess?.Invoke();
                    // Invoke looks the method up by its name string, so renaming any sendEvent_
                    // method silently stops these delayed events. This path leaves
                    // runCountSinceLastAd unchanged.
                    Invoke("sendEvent_EndedFail", 0.2f);
                    return true;
                }
                else if (fakeResponseInEditor == EditorFakeResponse.StartFail)
                {
                    VideoStartFail?.Invoke();
                    return false;
                }
            }

            // Reached outside the editor on unsupported platforms, and in the editor when the fake
            // response is EndedSuccess.
            runCountSinceLastAd = 0;

            VideoStartSuccess?.Invoke();

            Invoke ("sendEvent_EndedSuccess", 0.2f);

            return true;
        }

        if (Tapdaq.AdManager.IsRewardedVideoReady ("default")) 
		{
            runCountSinceLastAd = 0;

            // The reward result comes later through OnRewardVideoValidated, not from this call.
            Tapdaq.AdManager.ShowRewardVideo ("default", null);

            VideoStartSuccess?.Invoke();

            return true;
        }
        else 
		{
            // Falls back to a plain video, which fires no reward events, so a true result here
            // only means some video started.
            LoadRewardedVideoIfNeeded();

            //Look, let's just try to show SOME ad if we have it.
            return TryShowVideo();
        }
    }

    public bool TryShowVideo() 
	{
        if (!AdsSupportedOnPlatform) 
		{
            if (Application.isEditor)
            {
                // For plain videos, both fail settings make the fake start fail.
                if (fakeResponseInEditor == EditorFakeResponse.EndedFail || fakeResponseInEditor == EditorFakeResponse.StartFail)
                {
                    VideoStartFail?.Invoke();
                    return false;
                }
            }

            runCountSinceLastAd = 0;

            VideoStartSuccess?.Invoke();

            Invoke ("sendEvent_NonRewardEnded", 0.2f);

            return true;
        }

        if (Tapdaq.AdManager.IsVideoReady ("default")) 
		{
            runCountSinceLastAd = 0;

            Tapdaq.AdManager.ShowVideo ("default");

            VideoStartSuccess?.Invoke();

            return true;
        }
        
        LoadVideoIfNeeded();

        // Reached only when no plain video is ready; a load has just been queued.
        VideoStartFail?.Invoke();

        return false;
    }

    public void OnDeathShowAdIfNeeded() 
    {
        // Example: after two Start calls since the last shown ad, a plain video is attempted on
        // death.
        if (runCountSinceLastAd >= 2)
            TryShowVideo();
    }

    void OnAdClosed(Tapdaq.TDAdEvent adEvent) 
    {
        // Only video-type closes fire NonRewardVideoEnded.
        if (adEvent.IsVideoEvent())
        {
            NonRewardVideoEnded?.Invoke();
        }
    }

    public void SetUserConsentStuff(bool userSubjectToGDPR, bool consentGiven, bool ageRestrictedUser) 
    {
        Tapdaq.AdManager.SetUserSubjectToGDPR(userSubjectToGDPR ? Tapdaq.TDStatus.TRUE : Tapdaq.TDStatus.FALSE); //Important to set this.
        Tapdaq.AdManager.SetConsentGiven(consentGiven); //This is whether the user has given consent or not. You show a popup to check, and use this to pass in the data.
        Tapdaq.AdManager.SetIsAgeRestrictedUser(ageRestrictedUser);
    }

    void OnRewardVideoValidated(Tapdaq.TDVideoReward videoReward) {
        if (videoReward.RewardValid) {
            sendEvent_EndedSuccess();
            return;
        }

        sendEvent_EndedFail();
    }

    void OnApplicationPause(bool pauseStatus) 
    {
        Tapdaq.AdManager.OnApplicationPause(pauseStatus);
    }

    // These events need to be enabled in order to receive ad notifications within the scene
    private void OnEnable()
    {
        Tapdaq.TDCallbacks.AdClosed += OnAdClosed;
        Tapdaq.TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
        Tapdaq.TDCallbacks.TapdaqConfigLoaded += OnTapdaqConfigLoaded;
        Tapdaq.TDCallbacks.TapdaqConfigFailedToLoad += OnTapdaqConfigFailToLoad;
    }

    // Disable all events when the GameObject is disabled to prevent duplicate events.
    private void OnDisable()
    {
        Tapdaq.TDCallbacks.AdClosed -= OnAdClosed;
        Tapdaq.TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
        Tapdaq.TDCallbacks.TapdaqConfigLoaded -= OnTapdaqConfigLoaded;
        Tapdaq.TDCallbacks.TapdaqConfigFailedToLoad -= OnTapdaqConfigFailToLoad;
    }

    /// <summary>
    /// Marks the SDK ready and preloads both video types at once.
    /// </summary>
    void OnTapdaqConfigLoaded() {
        inited = true;

        LoadRewardedVideoIfNeeded();
        LoadVideoIfNeeded();
    }

    void OnTapdaqConfigFailToLoad(Tapdaq.TDAdError error) {
        inited = false;
    }

    void sendEvent_EndedFail() {
        RewardVideoEndedFail?.Invoke();
        OnRewardVideoEnded?.Invoke(false);
    }

    void sendEvent_EndedSuccess() {
        RewardVideoEndedSuccess?.Invoke();
        OnRewardVideoEnded?.Invoke(true);
    }

    void sendEvent_NonRewardEnded()
    {
        NonRewardVideoEnded?.Invoke();
    }

    bool AdsSupportedOnPlatform 
    {
        get 
        {
            // Only Android and iOS players count as supported.
            if (Application.platform == RuntimePlatform.Android)
                return true;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return true;

            return false;
        }
    }
}
