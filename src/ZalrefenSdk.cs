/*
 * Keeps one scene-surviving component that sets up ad networks and analytics, then shows ads on
 * request. Awake keeps the first instance and runs initialize once, which copies the Google Play
 * settings into the active fields, creates the cross-promo object, starts MobileAds and
 * GameAnalytics, and preloads every network listed in adSequences and RewPriority. ShowSequence
 * walks one configured list of networks through showAdNetwork until one reports success. For
 * rewarded ads, Update polls AdMob and Unity Ads until one is ready and enables the found
 * RewardButtons once. A finished Unity rewarded ad calls the player's SecondLife and restarts the
 * polling.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Facebook.Unity;
using GoogleMobileAds.Api;
using GameAnalyticsSDK;
using Fabric.Crashlytics;
using Fabric;
using Fabric.Answers;
using UnityEngine.SceneManagement;
using static ConstantVariables;

public class ZalrefenSdk : MonoBehaviour {

    public BannerSize admobBannerSize = BannerSize.SmartBanner;

    [Header("Google Play")]
    [Tooltip("Google Play: More Fun URL")]
    public string gpMoreFunURL;
    [Tooltip("Google Play: Rate Us URL")]
    string gpRateUsURL = "https://play.google.com/store/apps/details?id=";
    [Tooltip("ADMOB APP ID (please also add in AndroidManifest.xml file in the Assets/Plugins/Android/GoogleMobileAdsPlugin)")]
    public string gpAdmobAppID;
    [Tooltip("Google Play: Admob Banner ID")]
    public string gpAdmobBannerID;
    [Tooltip("Google Play: Admob Interstitial ID")]
    public string gpAdmobInterstitialID;
    [Tooltip("Google Play: Admob House Interstitial ID")]
    public string gpAdmobRewardedID;
    [Tooltip("Google Play: Unity Ads ID")]
    public string gpUnityAdsID;
    public string gpFbInterstitialID;
    public string gpFbRewardedID;

    [Header("Apple Store")]
    public string aSMoreFunURL;
    [Tooltip("Apple Store: Rate Us URL")]
    public string aSRateUsURL;
    [Header("Must add AppID in PListProcessor.cs")]
    [Tooltip("Apple Store: Admob Application ID")]
    public string aSAdmobAppID;
    [Tooltip("Apple IOS: Admob Banner ID")]
    public string aSAdmobBannerID;
    [Tooltip("Apple IOS: Admob Interstitial ID")]
    public string aSAdmobInterstitialID;
    [Tooltip("Apple IOS: Admob House Interstitial ID")]
    public string aSAdmobRewardedID;
    [Tooltip("Apple IOS: Unity Ads ID")]
    public string aSUnityAdsID;
    public string aSFbInterstitialID;
    public string aSFbRewardedID;

    /// <summary>
    /// These are the active settings read by the request and show methods, and initialize fills
    /// them from the gp fields.
    /// </summary>
    private string moreFunURL;
    private string rateUsURL;
    private string admobAppID;
    private string admobBannerID;
    private string admobInterstitialID;
    private string admobRewardedID;
    private string unityAdsID;
    private string fbInterstitialID;
    private string fbRewardedID;
    [Header("ZalrefenSDK Version 3.3 Android IOS (tested) ")]
    [Header("Crashlytics,   audience-network-unity-sdk-5.2.0,    facebook-unity-sdk-7.13.0,    Zalrefen Interstitial,    Game Analytics  09-apr-19,    Googel Mobile Ads 05-Apr-19 (3.16),    Fabric Crashlytics 05-Apr-18,    Unity Ads required services),    ")]
    [Header("All Ads Data")]
    public AdSequence[] adSequences;
    /// <summary>
    /// When true, the banner is requested during initialize; otherwise the first ShowBanner call
    /// requests it.
    /// </summary>
    public bool admobBanner;
    public AdPosition admobBannerPosition;
    private bool initialized;
    /// <summary>
    /// Once set, the matching initializer skips its request, so a network listed in several
    /// sequences is requested only once.
    /// </summary>
    private bool initAdmobBanner;
    private bool initAdmobInterstitial;
    private bool initAdmobHouseInterstitial;
    private bool initAdmobRewarded;
    public AdMob adMob = new AdMob();
    /// <summary>
    /// Set by Awake, or on demand by Instance, and kept across scene loads.
    /// </summary>
    private static ZalrefenSdk _instance;
    private bool initFB;

    public GameObject ZalrefenCrossPromo;
    CrossPromo crossPromo;
    public FBInterstitialAd fbInterstitialAd;
    public FBRewardedVideoAd fbRewardedVideoAd;
    /// <summary>
    /// Holds the network ShowSequence is currently trying; the parameter of showAdNetwork hides it
    /// inside that method.
    /// </summary>
    AdNetwork currNetwork;
    /// <summary>
    /// Its networks are preloaded at startup. showRewPriority itself checks AdMob and then Unity
    /// directly.
    /// </summary>
    public AdSequence RewPriority;
    public RewardButton[] rewardButtons;
    /// <summary>
    /// While true, Update skips polling. It is set once the buttons are enabled and cleared by
    /// FindRewardedButtons and after a granted reward.
    /// </summary>
    bool checkAgain;
    /// <summary>
    /// Holds the button that last asked showRewPriority for an ad.
    /// </summary>
    RewardButton rewardCallerReference;

    [Tooltip("The application identifier. Example value: com.company.app.")]
    string bundleIdentifier;


    /// <summary>
    /// A later copy destroys its whole GameObject, so a scene that contains another instance does
    /// not initialize the networks a second time.
    /// </summary>
    private void Awake()
    {
        // This must run before initialize, which uses the identifier to build rateUsURL.
        bundleIdentifier = Application.identifier;
        if(_instance == null || _instance == this) {
            _instance = this;
            initialize();
            DontDestroyOnLoad(this);
        }
        else {
            if(this != _instance) {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Facebook logging in the Log methods is gated on initFB, so events logged before this Start
    /// reach only GameAnalytics and Answers.
    /// </summary>
    private void Start() {
        if (!initFB) {
           FB.Init();
            initFB = true;
        }
        // Builds the button list and lets Update start polling.
        FindRewardedButtons();
    }


    /// <summary>
    /// Falls back to a scene search when accessed before any Awake has run; returns null if no
    /// ZalrefenSdk exists.
    /// </summary>
    public static ZalrefenSdk Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ZalrefenSdk>();

                if(_instance && _instance.gameObject)
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

   /// <summary>
   /// Sends the same title to GameAnalytics as a design event, to Facebook once it is initialized,
   /// and to Answers as a custom event.
   /// </summary>
   public void LogScreen(string title)
    {
        GameAnalytics.NewDesignEvent(title);

        if (initFB) {
            FB.LogAppEvent(title);
        }

        Answers.LogCustom(title);

    }

    /// <summary>
    /// Closes one level and opens the next in each service. For level 3, GameAnalytics gets "Level
    /// Completed 3" and "Level Start 4", and Answers ends "3" with success and starts "4".
    /// </summary>
    public void LogLevelUp(int levelNo)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level Completed " + levelNo);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level Start " + (levelNo + 1));

        if (initFB) {
            FB.LogAppEvent("Level Up "+ levelNo);
        }

        Answers.LogLevelEnd(levelNo.ToString(), 0, true);
        Answers.LogLevelStart((levelNo+1).ToString());
    }

    /// <summary>
    /// For level 3, GameAnalytics receives "Level Fail3" and Facebook receives "Level Fail 3",
    /// while Answers ends the level with success false.
    /// </summary>
    public void LogLevelFail(int levelNo)
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level Fail" + levelNo);

        if (initFB) {
            FB.LogAppEvent("Level Fail " + levelNo);
        }

        Answers.LogLevelEnd(levelNo.ToString(), 0, false);
    }

    public void SetGenderAge(UnityEngine.Analytics.Gender gender, int age)
    {
        UnityEngine.Analytics.Analytics.SetUserGender(gender);
        // The birth year is the current year minus age, without regard to whether the birthday has
        // passed.
        UnityEngine.Analytics.Analytics.SetUserBirthYear(System.DateTime.Now.Year - age);
    }

    public string MoreFunURL()
    {
        return moreFunURL;
    }


    public string RateUsURL()
    {
        return rateUsURL;
    }

    /// <summary>
    /// The initialized flag makes this run once. The order matters: IDs are copied before anything
    /// uses them, and MobileAds starts before the banner and the other AdMob requests. The Facebook
    /// request methods have no flag, so they run once for each time they are listed.
    /// </summary>
    void initialize()
    {
        if (!initialized)
        {
            moreFunURL = gpMoreFunURL;
            rateUsURL = gpRateUsURL + bundleIdentifier;
            admobAppID = gpAdmobAppID;

            admobBannerID = gpAdmobBannerID;

            admobInterstitialID = gpAdmobInterstitialID;
            admobRewardedID = gpAdmobRewardedID;

            fbInterstitialID = gpFbInterstitialID;
            fbRewardedID = gpFbRewardedID;

            unityAdsID = gpUnityAdsID;

            // ZalrefenCrossPromo must be assigned. The copy is parented here so it shares this
            // object's scene-surviving lifetime.
            GameObject zalrefenCP = Instantiate(ZalrefenCrossPromo, Vector3.zero, Quaternion.identity);
            zalrefenCP.transform.SetParent(this.transform);
            crossPromo = zalrefenCP.GetComponentInChildren<CrossPromo>();


            MobileAds.Initialize(admobAppID);
         
            GameAnalytics.Initialize();
            // This opens the first GameAnalytics progression; LogLevelUp continues the chain.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Game Start");

            if (admobBanner)
            {
                initializeAdmobBanner();
            }

            foreach (AdSequence currentSeq in adSequences)
            {
                foreach (AdNetwork adNet in currentSeq.adSequence)
                {
                    initAdNetwork(adNet);
                }
            }

            // RewPriority networks go through the same initializer, so AdMob flags and Unity's
            // isInitialized check skip any already started by a sequence.
            initRewPriority();
            initialized = true;

        }
    }

    /// <summary>
    /// Maps a network to its preload step. Both Unity entries share one SDK initialization, and the
    /// cross-promo entry needs no preload because its object is created in initialize.
    /// </summary>
    void initAdNetwork(AdNetwork adNetwork)
    {
        switch (adNetwork) 
        {
            case AdNetwork.ADMOBINTERSTITIAL:
                initializeAdmobInterstitial();
                break;
            case AdNetwork.ADMOBREWARDEDVIDEO:
                initializeAdmobRewardedVideo();
                break;
            case AdNetwork.SABLOINTERSTITIAL:
                //nothing ...
                break;
            case AdNetwork.UnityVideo:
                initializeUnityAds();
                break;
            case AdNetwork.UnityRewardedVideo:
                initializeUnityAds();
                break;
            case AdNetwork.FBInterstitial:
                initializeFbInterstitial();
                break;
            case AdNetwork.FBRewardedVideo:
                initializeFbRewarded();
                break;
        }
    }


    /// <summary>
    /// An id past the last sequence does nothing. When the sequence's skipFirst is set, nothing is
    /// shown while its IsFirst holds.
    /// </summary>
    public void ShowSequence(int sequenceId)
    {
        if (adSequences.Length - 1 >= sequenceId)
        {
            AdSequence currentSeq = adSequences[sequenceId];
            // Resetting Count means every call starts from the first entry, not from where the
            // last call stopped.
            currentSeq.Count = 0;
            if (!currentSeq.skipFirst || !currentSeq.IsFirst)
            {
                currNetwork = currentSeq.adSequence[currentSeq.Count];
                // Each entry gets at most one attempt, wrapping modulo the length. With three
                // entries where 0 and 1 fail, index 2 is tried. If all fail, nothing is shown.
                // A network that throws has failed too.
                for (int tryCount = 0; tryCount < currentSeq.adSequence.Length; tryCount++)
                {
                    try
                    {
                        if (!showAdNetwork(currNetwork))
                        {
                            currentSeq.Count = (currentSeq.Count + 1) % currentSeq.adSequence.Length;
                            currNetwork = currentSeq.adSequence[currentSeq.Count];
                            Debug.Log("NO Network : trying next");
                        }
                        else
                        {
                            Debug.Log("Network Successful : Break");
                            break;
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(e,this);
                        Crashlytics.RecordCustomException("showAdnetwork", "at ZalrefenSDK.cs", e.ToString());
                        currentSeq.Count = (currentSeq.Count + 1) % currentSeq.adSequence.Length;
                        currNetwork = currentSeq.adSequence[currentSeq.Count];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns whether the network accepted the show request. A value not covered by the switch
    /// keeps the default of true.
    /// </summary>
    public bool showAdNetwork(AdNetwork currNetwork)
    {
        bool showSuccessful = true;
        switch (currNetwork)
        {
            case AdNetwork.ADMOBINTERSTITIAL:
                Debug.Log("Looking for Admob Interstitial");
                showSuccessful = ShowAdmobInterstitial();
                break;
            case AdNetwork.ADMOBREWARDEDVIDEO:
                Debug.Log("Looking for Admob Rewarded");
                showSuccessful = ShowAdmobRewardedVideo();
                break;
            case AdNetwork.SABLOINTERSTITIAL:
                Debug.Log("Looking for Zalrefen Interstitial");
                showSuccessful = showZalrefenInterstitial();
                break;
            case AdNetwork.UnityVideo:
                Debug.Log("Looking for Looking for Unity Video");
                showSuccessful = ShowUnityAd();
                break;
            case AdNetwork.UnityRewardedVideo:
                Debug.Log("Looking for Looking for Unity Rewarded");
                showSuccessful = ShowUnityRewardedAd();
                break;
            case AdNetwork.FBInterstitial:
                Debug.Log("Looking for FB interstitial");
                showSuccessful = ShowFbInterstitial();
                break;
            case AdNetwork.FBRewardedVideo:
                Debug.Log("Looking for FB Rewarded");
                showSuccessful = ShowFbRewardedVideo();
                break;

        }
        return showSuccessful;
    }









    /// <summary>
    /// Requests at most one banner, in the chosen size, at admobBannerPosition. A size outside the
    /// five cases still sets the flag without making a request.
    /// </summary>
    public void initializeAdmobBanner()
    {
        if (!initAdmobBanner)
        {
            switch (admobBannerSize) { 
                case BannerSize.Banner:
                    adMob.RequestBanner(admobBannerID, AdSize.Banner, admobBannerPosition);
                    break;
                case BannerSize.IABBanner:
                    adMob.RequestBanner(admobBannerID, AdSize.IABBanner, admobBannerPosition);
                    break;
                case BannerSize.Leaderboard:
                    adMob.RequestBanner(admobBannerID, AdSize.Leaderboard, admobBannerPosition);
                    break;
                case BannerSize.MediumRectangle:
                    adMob.RequestBanner(admobBannerID, AdSize.MediumRectangle, admobBannerPosition);
                    break;
                case BannerSize.SmartBanner:
                    adMob.RequestBanner(admobBannerID, AdSize.SmartBanner, admobBannerPosition);
                    break;
            }
            initAdmobBanner = true;
        }
    }
    /// <summary>
    /// This always reports success, so once a sequence reaches this entry the entries after it are
    /// not tried.
    /// </summary>
    bool showZalrefenInterstitial()
    {
        bool showSuccessful = true;
        crossPromo.showZalrefenAds();

        return showSuccessful;
    }

    void initializeAdmobInterstitial()
    {
        if (!initAdmobInterstitial)
        {
            adMob.RequestInterstitial(admobInterstitialID);
            initAdmobInterstitial = true;
        }
    }

    /// <summary>
    /// There is no guard, so each call issues a fresh request; the delayed reload relies on this to
    /// refresh the ad.
    /// </summary>
    void initializeFbInterstitial()
    {
        fbInterstitialAd.RequestInterstitial(fbInterstitialID);
    }

    void initializeFbRewarded()
    {
        fbRewardedVideoAd.RequestRewardedVideo(fbRewardedID);
    }

    void initializeAdmobRewardedVideo()
    {
        if (!initAdmobRewarded)
        {
            adMob.InitRewardBasedVideo(admobRewardedID);
            initAdmobRewarded = true;
        }
    }

    /// <summary>
    /// This is skipped when the platform does not support Unity Ads or the SDK is already started,
    /// so listing both Unity entries initializes it once.
    /// </summary>
    void initializeUnityAds()
    {
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(unityAdsID);
        }
    }

    bool ShowAdmobInterstitial()
    {
        bool showSuccessful = true;
        showSuccessful = adMob.ShowInterstitial();
        // Invoke looks the method up by its name string, so renaming
        // DelayedAdmobInterstitialReload would stop the reload silently. The reload is scheduled 5
        // seconds later whether or not the show succeeded.
        Invoke("DelayedAdmobInterstitialReload", 5);
        return showSuccessful;
    }

    void DelayedAdmobInterstitialReload()
    {
        adMob.RequestInterstitial(admobInterstitialID);
    }



    bool ShowFbInterstitial()
    {
        bool showSuccessful = true;
        showSuccessful = fbInterstitialAd.ShowInterstitial();
        // Just like the AdMob interstitial, a new request follows 5 seconds later through the
        // method named in the string, shown or not.
        Invoke("DelayedFbInterstitialReload", 5);
        return showSuccessful;
    }

    void DelayedFbInterstitialReload()
    {
        initializeFbInterstitial();
    }



    bool ShowFbRewardedVideo()
    {
        bool showSuccessful = true;
        showSuccessful = fbRewardedVideoAd.ShowRewardedVideo();
        // After 5 seconds a new rewarded request is made, shown or not, so the next call has an ad
        // to try.
        Invoke("DelayedFbRewardedReload", 5);
        return showSuccessful;
    }

    void DelayedFbRewardedReload()
    {
        initializeFbRewarded();
    }





    /// <summary>
    /// Returns false when no rewarded video is loaded. Unlike the interstitial paths, no reload is
    /// scheduled here.
    /// </summary>
    public bool ShowAdmobRewardedVideo()
    {

        bool showSuccessful = true;
        if (adMob.rewardBasedVideo.IsLoaded())
        {
            adMob.rewardBasedVideo.Show();
        }
        else
        {
            showSuccessful = false;
        }

        return showSuccessful;
    }

    /// <summary>
    /// Does nothing if no banner has been requested yet.
    /// </summary>
    public void HideBanner()
    {
        if (adMob != null && adMob.bannerView != null)
        {
            adMob.HideAdmobBanner();
        }
       
    }

    /// <summary>
    /// Requests the banner first when none was requested at start; the init flag keeps
    /// initializeAdmobBanner from requesting a second banner.
    /// </summary>
    public void ShowBanner()
    {
        if (adMob != null)
        {
            initializeAdmobBanner();
            adMob.ShowAdmobBanner();

        }
    }



    /// <summary>
    /// Uses the "video" placement and returns false when it is not ready, so a sequence moves on to
    /// its next network.
    /// </summary>
    public bool ShowUnityAd()
    {

        bool showSuccessful = true;
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }

        else
        {
            showSuccessful = false;
        }
        Debug.Log("Unity ID: " + unityAdsID);
        return showSuccessful;
    }


    public bool isUnityRewardedAvailable() {
        bool isRew = true;
        if (Advertisement.IsReady("rewardedVideo")){
            isRew = true;
          
        }
        else {
            isRew = false;
        }

        return isRew;
    }

   public  bool ShowUnityRewardedAd()
    {
        bool showSuccessful = true;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            // This is the only show path that attaches HandleShowResult, so it is the path shown
            // here that leads to rewardedCompletedSuccessfulyGiveReward.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            showSuccessful = false;
        }
        Debug.Log("Unity ID: " + unityAdsID);
        return showSuccessful;
    }

    /// <summary>
    /// Only Finished grants the reward. Skipped and Failed just log, leaving checkAgain unchanged.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Unity rewarded ad was successfully shown.");
                rewardedCompletedSuccessfulyGiveReward();
                break;
            case ShowResult.Skipped:
                Debug.Log("Unity ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Unity ad failed to be shown.");
                break;
        }
    }

    void ShowFailover(AdNetwork current, AdNetwork failOver, AdNetwork failOver2)
    {
        Debug.Log("Failed: " + current);
        // failOver is tried only when it differs from current, and failOver2 only when it differs
        // again and failOver did not succeed.
        if(current!= failOver) {
            showAdNetwork(failOver);
            bool wasSuccesssful = showAdNetwork(failOver);
            Debug.Log("fail over result " + wasSuccesssful);
            if (failOver != failOver2 && !wasSuccesssful)
            {
                showAdNetwork(failOver2);
            }
        }
    }


    #region Rew Priority

    /// <summary>
    /// Captures only the RewardButtons that exist right now; buttons created later are not enabled
    /// until this runs again. Clearing checkAgain lets Update poll and enable the new set.
    /// </summary>
    public void FindRewardedButtons() {
        Debug.Log("Finding rewarded buttons");
        rewardButtons = FindObjectsOfType<RewardButton>();
        checkAgain = false;
    }


    /// <summary>
    /// RewPriority must be assigned, because its list is read without a check.
    /// </summary>
    void initRewPriority() {
        foreach (AdNetwork adNet in RewPriority.adSequence) {
            Debug.Log("initializing RwPriority: "+adNet);
            initAdNetwork(adNet);
        }
    }


 

     /// <summary>
     /// Polls every frame until a rewarded ad is ready, enables every found button once, and then
     /// stops until checkAgain is cleared.
     /// </summary>
     void Update()
        {
            if (checkAgain) {
                return;
            }

            if (isRewAvailable()) {
            checkAgain = true;

            foreach (RewardButton button in rewardButtons) {
                button.enableMe();
            }
        }
        }

        /// <summary>
        /// AdMob is checked first and Unity's "rewardedVideo" placement second; Facebook rewarded
        /// is not considered.
        /// </summary>
        public bool isRewAvailable() {
            if (adMob.rewardBasedVideo.IsLoaded()) {
            Debug.Log("Checking isAdmobRew available");
            return true;
        }
        else if (Advertisement.IsReady("rewardedVideo")) {
            Debug.Log("Checking isUnityRew available");
            return true;
        }


        return false;
    }

    /// <summary>
    /// Uses the same order as isRewAvailable. If neither network is ready, nothing is shown.
    /// </summary>
    public void showRewPriority(RewardButton rewardCaller) {
        rewardCallerReference = rewardCaller;

        bool wasShown = false;
        if (adMob.rewardBasedVideo.IsLoaded())
        {
            Debug.Log("showing isAdmobRew available");
            wasShown =ShowAdmobRewardedVideo();
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log("showing isUnityRew available");
             wasShown = ShowUnityRewardedAd();
        }
    }

    /// <summary>
    /// Called from HandleShowResult, so a PlyerController must be in the loaded scene. Clearing
    /// checkAgain makes Update enable the buttons again once the next rewarded ad is ready.
    /// </summary>
    public void rewardedCompletedSuccessfulyGiveReward() {
        Debug.Log("any network Completed! give me reward: ");
       FindObjectOfType<PlyerController>().SecondLife();
        checkAgain = false;
    }
    #endregion
}
