/*
 * Sets up this scene controller when the scene loads. Awake fixes which menu and in-game sprites
 * and texts start visible and caches each button's transform, collider and handler component. It
 * then sorts the screen into an aspect-ratio class, detects the platform and decides whether the
 * device counts as a tablet. On Android it subscribes the class's own handlers to alert, ad and
 * billing events before starting those services. Finally it sets the frame rate and gravity, loads
 * user data, places and activates the UI, and pre-grows the heap. Start runs after Awake as a
 * coroutine and reads the devicePlatform that Awake computed, so the two must stay in this order.
 */
using System.Collections;
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{

    /// <summary>
    /// Runs once before Start. The component caches below read the renderer fields and each other,
    /// so every serialized renderer and text field must be assigned in the scene, or the first
    /// missing one throws and the rest of Awake never runs.
    /// </summary>
    public virtual void Awake()
    {
        // Initial visibility: the title, world and stage-select art start shown and the in-game
        // pieces start hidden.
        eLogoRenderer.enabled = false;

        eTitleRenderer.enabled = true;
        eWorldStarsCollectedRenderer.enabled = true;
        eWorldPadlockRenderer.enabled = false;

        // Eight stages with three star renderers each, 24 in all, all switched on here.
        eStage01Star1Renderer.enabled = true;
        eStage01Star2Renderer.enabled = true;
        eStage01Star3Renderer.enabled = true;

        eStage02Star1Renderer.enabled = true;
        eStage02Star2Renderer.enabled = true;
        eStage02Star3Renderer.enabled = true;

        eStage03Star1Renderer.enabled = true;
        eStage03Star2Renderer.enabled = true;
        eStage03Star3Renderer.enabled = true;

        eStage04Star1Renderer.enabled = true;
        eStage04Star2Renderer.enabled = true;
        eStage04Star3Renderer.enabled = true;

        eStage05Star1Renderer.enabled = true;
        eStage05Star2Renderer.enabled = true;
        eStage05Star3Renderer.enabled = true;

        eStage06Star1Renderer.enabled = true;
        eStage06Star2Renderer.enabled = true;
        eStage06Star3Renderer.enabled = true;

        eStage07Star1Renderer.enabled = true;
        eStage07Star2Renderer.enabled = true;
        eStage07Star3Renderer.enabled = true;

        eStage08Star1Renderer.enabled = true;
        eStage08Star2Renderer.enabled = true;
        eStage08Star3Renderer.enabled = true;

        // Background layers, including the black one, start visible together.
        bgMain01Renderer.enabled = true;
        bgMain02Renderer.enabled = true;
        bgBlackRenderer.enabled = true;

        // Title and menu buttons are enabled here; the in-game buttons from buttonMenuRenderer
        // down start hidden.
        buttonStartRenderer.enabled = true;
        buttonPurchaseRenderer.enabled = true;
        buttonMoreGamesRenderer.enabled = true;
        buttonOptionsRenderer.enabled = true;
        buttonSocialCometRenderer.enabled = true;
        buttonSocialGamingRenderer.enabled = true;
        buttonQuitRenderer.enabled = true;
        buttonBack1Renderer.enabled = true;
        buttonBack2Renderer.enabled = true;
        buttonBack3Renderer.enabled = true;
        buttonClearRenderer.enabled = true;        
        buttonHowToRenderer.enabled = true;
        buttonMusicRenderer.enabled = true;   
        buttonSoundRenderer.enabled = true;   
        buttonWorldSnapRenderer.enabled = true;
        buttonArrowRXRenderer.enabled = true;
        buttonArrowLXRenderer.enabled = true;
        buttonStage01Renderer.enabled = true;
        buttonStage02Renderer.enabled = true;
        buttonStage03Renderer.enabled = true;
        buttonStage04Renderer.enabled = true;
        buttonStage05Renderer.enabled = true;
        buttonStage06Renderer.enabled = true;
        buttonStage07Renderer.enabled = true;
        buttonStage08Renderer.enabled = true;
        // Menu, resume, retry, next-stage and pause buttons belong to play and pause screens, so
        // their renderers begin disabled.
        buttonMenuRenderer.enabled = false;
        buttonResumeRenderer.enabled = false;
        buttonResume2Renderer.enabled = false;
        buttonRetryRenderer.enabled = false;
        buttonNextStageRenderer.enabled = false;
        buttonPauseRenderer.enabled = false;

        // In-game frame, the three in-game stars and the cup sprite stay hidden until a level is
        // shown.
        eFrameInGameRenderer.enabled = false;
        eStar1InGameRenderer.enabled = false;
        eStar2InGameRenderer.enabled = false;
        eStar3InGameRenderer.enabled = false;
        eCupRenderer.enabled = false;

        // These text objects are switched through their renderer component rather than directly.
        textWorldName.renderer.enabled = true;
        textWorldNumber.renderer.enabled = true;
        textWorldStarsCollected.renderer.enabled = true;
        
        textStages.renderer.enabled = true;
        textStageNumber01.renderer.enabled = true;
        textStageNumber02.renderer.enabled = true;
        textStageNumber03.renderer.enabled = true;
        textStageNumber04.renderer.enabled = true;
        textStageNumber05.renderer.enabled = true;
        textStageNumber06.renderer.enabled = true;
        textStageNumber07.renderer.enabled = true;
        textStageNumber08.renderer.enabled = true;

        // All credit lines start enabled along with the menu texts.
        textCreditsCode.renderer.enabled = true;
        textCreditsCoder1.renderer.enabled = true;
        textCreditsCoder2.renderer.enabled = true;
        textCreditsGraphics.renderer.enabled = true;
        textCreditsArtist1.renderer.enabled = true;
        textCreditsMusic.renderer.enabled = true;
        textCreditsMusician1.renderer.enabled = true;
        textCreditsMusician2.renderer.enabled = true;
        textCreditsSpecialThx.renderer.enabled = true;
        textCreditsThx1.renderer.enabled = true;
        textCreditsThx2.renderer.enabled = true;

        textGameVersion.renderer.enabled = true;

        // Unlike the texts above, these fields are toggled through their own enabled property, and
        // all of the in-game status texts start off.
        textPause.enabled = false;
        textGameOver.enabled = false;
        textStageClear.enabled = false;
        textLevel.enabled = false;        
        textLevelCounter.enabled = false;
        textCombo.enabled = false;
        textCombo2.enabled = false;
        textShootCounter.enabled = false;
        textStatEnergyAbsorb.enabled = false;
        textStatMaxCombo.enabled = false;
        textStatMaxHit.enabled = false;
        textCurrentUnlockedAchievement.enabled = false;

        // Each button's transform is cached once so later code does not repeat the component
        // lookup.
        buttonStartTransform = buttonStartRenderer.transform;
        buttonPurchaseTransform = buttonPurchaseRenderer.transform;
        buttonMoreGamesTransform = buttonMoreGamesRenderer.transform;
        buttonOptionsTransform = buttonOptionsRenderer.transform;
        buttonSocialCometTransform = buttonSocialCometRenderer.transform;
        buttonSocialGamingTransform = buttonSocialGamingRenderer.transform;
        buttonQuitTransform = buttonQuitRenderer.transform;
        buttonBack1Transform = buttonBack1Renderer.transform;
        buttonBack2Transform = buttonBack2Renderer.transform;
        buttonBack3Transform = buttonBack3Renderer.transform;
        buttonClearTransform = buttonClearRenderer.transform;
        buttonHowToTransform = buttonHowToRenderer.transform;
        buttonMusicTransform = buttonMusicRenderer.transform;
        buttonSoundTransform = buttonSoundRenderer.transform;
        buttonWorldSnapTransform = buttonWorldSnapRenderer.transform;
        buttonArrowRXTransform = buttonArrowRXRenderer.transform;
        buttonArrowLXTransform = buttonArrowLXRenderer.transform;
        buttonStage01Transform = buttonStage01Renderer.transform;
        buttonStage02Transform = buttonStage02Renderer.transform;
        buttonStage03Transform = buttonStage03Renderer.transform;
        buttonStage04Transform = buttonStage04Renderer.transform;
        buttonStage05Transform = buttonStage05Renderer.transform;
        buttonStage06Transform = buttonStage06Renderer.transform;
        buttonStage07Transform = buttonStage07Renderer.transform;
        buttonStage08Transform = buttonStage08Renderer.transform;
        buttonMenuTransform = buttonMenuRenderer.transform;
        buttonResumeTransform = buttonResumeRenderer.transform;
        buttonResume2Transform = buttonResume2Renderer.transform;
        buttonRetryTransform = buttonRetryRenderer.transform;
        buttonNextStageTransform = buttonNextStageRenderer.transform;
        buttonPauseTransform = buttonPauseRenderer.transform;

        // Only the in-game frame among the non-button sprites gets a cached transform.
        eFrameInGameTransform = eFrameInGameRenderer.transform;

        // Colliders are read from the same GameObject as each renderer, so a button without a
        // collider yields null here.
        buttonStartCollider = buttonStartRenderer.collider;
        buttonPurchaseCollider = buttonPurchaseRenderer.collider;
        buttonMoreGamesCollider = buttonMoreGamesRenderer.collider;
        buttonOptionsCollider = buttonOptionsRenderer.collider;
        buttonSocialCometCollider = buttonSocialCometRenderer.collider;
        buttonSocialGamingCollider = buttonSocialGamingRenderer.collider;
        buttonQuitCollider = buttonQuitRenderer.collider;
        buttonBack1Collider = buttonBack1Renderer.collider;
        buttonBack2Collider = buttonBack2Renderer.collider;
        buttonBack3Collider = buttonBack3Renderer.collider;
        buttonClearCollider = buttonClearRenderer.collider;
        buttonHowToCollider = buttonHowToRenderer.collider;
        buttonMusicCollider = buttonMusicRenderer.collider;
        buttonSoundCollider = buttonSoundRenderer.collider;
        buttonWorldSnapCollider = buttonWorldSnapRenderer.collider;
        buttonArrowRXCollider = buttonArrowRXRenderer.collider;
        buttonArrowLXCollider = buttonArrowLXRenderer.collider;
        // The stage colliders come from the cached transforms instead of the renderers. They reach
        // the same GameObject, but this depends on the transform assignments above having already
        // run.
        buttonStage01Collider = buttonStage01Transform.collider;
        buttonStage02Collider = buttonStage02Transform.collider;
        buttonStage03Collider = buttonStage03Transform.collider;
        buttonStage04Collider = buttonStage04Transform.collider;
        buttonStage05Collider = buttonStage05Transform.collider;
        buttonStage06Collider = buttonStage06Transform.collider;
        buttonStage07Collider = buttonStage07Transform.collider;
        buttonStage08Collider = buttonStage08Transform.collider;
        buttonMenuCollider = buttonMenuRenderer.collider;
        buttonResumeCollider = buttonResumeRenderer.collider;
        buttonResume2Collider = buttonResume2Renderer.collider;
        buttonRetryCollider = buttonRetryRenderer.collider;
        buttonNextStageCollider = buttonNextStageRenderer.collider;
        buttonPauseCollider = buttonPauseRenderer.collider;

        // GetComponent with a type argument returns null when the component is absent, and the
        // cast of null succeeds, so a missing handler only surfaces when the field is used.
        titleScript = (TitleHandler)eTitleRenderer.transform.GetComponent(typeof(TitleHandler));
        buttonStartScript = (ButtonStandardHandler)buttonStartTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonMoreGamesScript = (ButtonStandardHandler)buttonMoreGamesTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonOptionsScript = (ButtonStandardHandler)buttonOptionsTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonSocialCometScript = (ButtonStandardHandler)buttonSocialCometTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonSocialGamingScript = (ButtonStandardHandler)buttonSocialGamingTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonQuitScript = (ButtonStandardHandler)buttonQuitTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonBack1Script = (ButtonStandardHandler)buttonBack1Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonBack2Script = (ButtonStandardHandler)buttonBack2Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonBack3Script = (ButtonStandardHandler)buttonBack3Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonClearScript = (ButtonStandardHandler)buttonClearTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonHowToScript = (ButtonStandardHandler)buttonHowToTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonMusicScript = (ButtonStandardHandler)buttonMusicTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonSoundScript = (ButtonStandardHandler)buttonSoundTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonWorldSnapScript = (ButtonStandardHandler)buttonWorldSnapTransform.GetComponent(typeof(ButtonStandardHandler));
        // The two arrow buttons carry a different handler type from the other buttons.
        buttonArrowRXScript = (ButtonArrowHandler)buttonArrowRXTransform.GetComponent(typeof(ButtonArrowHandler));
        buttonArrowLXScript = (ButtonArrowHandler)buttonArrowLXTransform.GetComponent(typeof(ButtonArrowHandler));
        buttonStage01Script = (ButtonStandardHandler)buttonStage01Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage02Script = (ButtonStandardHandler)buttonStage02Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage03Script = (ButtonStandardHandler)buttonStage03Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage04Script = (ButtonStandardHandler)buttonStage04Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage05Script = (ButtonStandardHandler)buttonStage05Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage06Script = (ButtonStandardHandler)buttonStage06Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage07Script = (ButtonStandardHandler)buttonStage07Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonStage08Script = (ButtonStandardHandler)buttonStage08Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonMenuScript = (ButtonStandardHandler)buttonMenuTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonResumeScript = (ButtonStandardHandler)buttonResumeTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonResume2Script = (ButtonStandardHandler)buttonResume2Transform.GetComponent(typeof(ButtonStandardHandler));
        buttonRetryScript = (ButtonStandardHandler)buttonRetryTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonNextStageScript = (ButtonStandardHandler)buttonNextStageTransform.GetComponent(typeof(ButtonStandardHandler));
        buttonPauseScript = (ButtonStandardHandler)buttonPauseTransform.GetComponent(typeof(ButtonStandardHandler));

        // The shoot counter's handler is fetched from the text object itself.
        textShootCounterScript = (TextShootCounterHandler)textShootCounter.GetComponent(typeof(TextShootCounterHandler));

        // The longer side always goes into xWidth, so a portrait 768x1024 screen is treated as
        // 1024x768 and the ratio below is never below 1.
        if (Screen.width >= Screen.height)
        {
            xWidth = Screen.width;
            yHeight = Screen.height;
        }
        else
        {
            xWidth = Screen.height;
            yHeight = Screen.width;
        }

        // Long side divided by short side; the chain below turns this raw value into one of a
        // fixed set of ratio constants.
        deviceScreenAR = xWidth / yHeight;

        // Each band's upper bound picks the class. A ratio of 1.6 fails 1.415 and 1.55 and passes
        // 1.63, giving SCREEN_AR_16_10. A ratio of 1.70 passes only 1.735, giving SCREEN_AR_5_3_B.
        // Anything above 1.735 becomes SCREEN_AR_16_9.
        if (deviceScreenAR <= 1.415f) deviceScreenAR = SCREEN_AR_4_3;
        else if (deviceScreenAR <= 1.55f) deviceScreenAR = SCREEN_AR_3_2;
        else if (deviceScreenAR <= 1.63f) deviceScreenAR = SCREEN_AR_16_10;
        else if (deviceScreenAR <= 1.68f) deviceScreenAR = SCREEN_AR_5_3;
        else if (deviceScreenAR <= 1.735f) deviceScreenAR = SCREEN_AR_5_3_B;
        else deviceScreenAR = SCREEN_AR_16_9;

        // The editor and web player also count as desktop. A platform matching none of these tests
        // leaves devicePlatform at whatever value it already held.
        RuntimePlatform platform = Application.platform;
        if (platform == RuntimePlatform.IPhonePlayer) devicePlatform = PLATFORM_IOS;
        else if (platform == RuntimePlatform.Android) devicePlatform = PLATFORM_ANDROID;
        else if (platform == RuntimePlatform.OSXPlayer || // standalone player on the mac
                 platform == RuntimePlatform.WindowsPlayer || // standalone player on the pc
                (Application.isEditor || Application.isWebPlayer)) devicePlatform = PLATFORM_DESKTOP;

        // use the system's sleep setting
        if (devicePlatform == PLATFORM_IOS ||
            devicePlatform == PLATFORM_ANDROID) Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // iOS skips tablet detection, so isTablet keeps its prior value there.
        if (devicePlatform == PLATFORM_IOS)
        {
        }

        // determine if we need to use tablet sprites
        else if (devicePlatform == PLATFORM_ANDROID ||
            devicePlatform == PLATFORM_DESKTOP)
        {
            // Screen.dpi is 0 when Unity cannot report it, so size in pixels is used instead. A
            // screen of at least 1024x600 pixels counts as a tablet.
            if (Screen.dpi <= 0)
            {
                // it's too big to not be a tablet
                if (xWidth >= 1024 &&
                    yHeight >= 600) isTablet = true;
            }

            // determine via diagonal size in inches
            else
            {
                // Pixels divided by dots per inch gives physical inches on each side.
                double xInches = xWidth / Screen.dpi;
                double yInches = yHeight / Screen.dpi;
                // Pythagoras on the two sides gives the diagonal. For 1280x800 at 160 dpi the
                // sides are 8 and 5 inches and the diagonal is about 9.43. For 1920x1080 at 440
                // dpi the diagonal is about 5.0.
                double dInches = Mathf.Sqrt(Mathf.Pow((float)xInches, 2) + Mathf.Pow((float)yInches, 2));

                // Only a diagonal over 6 inches marks a tablet. Nothing here sets isTablet back to
                // false, so smaller devices keep its default.
                if (dInches > 6) isTablet = true;
            }
        }

        // google play services
        if (devicePlatform == PLATFORM_ANDROID)
        {
            // Android sessions use PLAY_GAMES unless isSamsungAndroidMarket is set, in which case
            // they are started with NONE.
            if (!isSamsungAndroidMarket) SocialGaming.InitGameSession(SocialGaming.PLAY_GAMES);
            else SocialGaming.InitGameSession(SocialGaming.NONE);
        }

        // ios gamecenter
        else if (devicePlatform == PLATFORM_IOS)
        {
            // iOS sessions always use GAME_CENTER.
            SocialGaming.InitGameSession(SocialGaming.GAME_CENTER);
        }

        // available only on android
        if (devicePlatform == PLATFORM_ANDROID) EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedEvent;

        // ios specific events
        else if (devicePlatform == PLATFORM_IOS)
        { }

        // android start
        if (devicePlatform == PLATFORM_ANDROID)
        {
            // admob
            AdMobAndroidManager.interstitialReceivedAdEvent += InterstitialReceivedAdEvent;
            // Handlers are attached before init runs, so ad-cached or ad-failed events raised once
            // the service starts already reach this class.
            AdMobAndroidManager.interstitialFailedToReceiveAdEvent += InterstitialFailedToReceiveAdEvent;
            // Initializes the ad service with its publisher identifier once the event hooks exist.
            AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");

            // chartboost
            ChartboostAndroidManager.didCacheInterstitialEvent += DidCacheInterstitialEvent;
            // Caching events for both interstitials and the more-apps list, success and failure,
            // are routed to this class.
            ChartboostAndroidManager.didCacheMoreAppsEvent += DidCacheMoreAppsEvent;
            ChartboostAndroidManager.didFailToCacheInterstitialEvent += DidFailToCacheInterstitialEvent;
            ChartboostAndroidManager.didFailToCacheMoreAppsEvent += DidFailToCacheMoreAppsEvent;
            // Init comes after all four subscriptions for the same reason as the ad service above.
            ChartboostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", false);

            // appbrain
            if (!isSamsungAndroidMarket) AppLift.AppBrain.Init();
        }

        // ios start
        else if (devicePlatform == PLATFORM_IOS)
        { }

        // in-app-billing
        if (devicePlatform == PLATFORM_ANDROID)
        {
            // Every billing outcome, covering support check, success, failure, cancel, refund and
            // restore, has a handler attached before billing starts.
            IABAndroidManager.billingSupportedEvent += BillingSupportedEvent;
            IABAndroidManager.purchaseSucceededEvent += PurchaseSucceededEvent;
            IABAndroidManager.purchaseFailedEvent += PurchaseFailedEvent;
            IABAndroidManager.purchaseCancelledEvent += PurchaseCancelledEvent;
            IABAndroidManager.purchaseRefundedEvent += PurchaseRefundedEvent;
            IABAndroidManager.transactionsRestoredEvent += TransactionsRestoredEvent;

            // Billing is started only after the six handlers are in place, so early results are
            // not lost.
            IABAndroid.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
        }
        else if (devicePlatform == PLATFORM_IOS)
        { }

        // set target fps
        Application.targetFrameRate = 60;

        // init required data for world snap button
        worldsSnapTexList = new Texture2D[6];

        // physics stuffs for falling sparks screen
        Physics.gravity = new Vector3(0,15,0);

        // init user data
        InitUserData();

        // place ui elements
        PlaceUIElementsBasedOnAR();

        // starting ui
        ActivateUI(true, false);

        // lots of heap allocation to avoid gc during playing to the levels
        object[] x = new object[2048];
        // Allocates 2048 arrays of 1024 bytes, 2,097,152 bytes in all, to grow the managed heap up
        // front. Dropping the only reference afterwards makes that space free for later
        // allocations instead of requiring growth during play.
        for (int i=0;i<2048;i++) x[i] = new byte[1024];

        // then release() for the heap to be reused later
        x = null;

        // unload unused assets
        UnloadUnusedGameAssets();
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine after Awake, so devicePlatform is already
    /// set. The request only happens with network access on Android when isSamsungAndroidMarket is
    /// true; in every other case the coroutine ends at once and samsungExtraAds is left untouched.
    /// </summary>
    public virtual IEnumerator Start()
    {
        // STARTGOOGLESHEETSCRIPT
        if (Application.internetReachability != NetworkReachability.NotReachable &&
            devicePlatform == PLATFORM_ANDROID &&
            isSamsungAndroidMarket)
        {
            // define the url we are going to access
            string url01 = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec?value=rainbowtrail-samsung_extra_ads";

            // start a download of the given URL
            WWW www01 = new WWW(url01);

            // wait until the download is done
            yield return www01;

            // Only a reply of exactly "yes" turns the flag on. Any other reply, including empty
            // text from a failed download, leaves samsungExtraAds unchanged.
            if (www01.text == "yes") samsungExtraAds = true;
        }

        // STOPGOOGLESHEETSCRIPT
    }
}
