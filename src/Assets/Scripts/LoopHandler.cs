/*
 * Declares the data of a partial MonoBehaviour that drives the game's splash, menus, stage select
 * and in-game screens; only fields are declared here. Public static fields hold state codes,
 * platform codes, aspect-ratio reference values and the player's unlock and star progress, so
 * every instance and any other class can read or change them without a reference. Instance fields
 * hold the timers, ad and store flags, and the component's links to renderers, transforms,
 * colliders, text objects, textures and helper scripts. Static initializers run in declaration
 * order, so the loop-state variables lower down depend on the constants declared above them.
 */
using UnityEngine;

[System.Serializable]
public partial class LoopHandler : MonoBehaviour
{
	/// <summary>
	/// The five platform codes run 0 to 4 with no repeats, so one int such as devicePlatform can
	/// hold any of them; they are static fields and not const, so any code can reassign them at
	/// runtime.
	/// </summary>
	[System.NonSerialized] public static int PLATFORM_ANDROID = 1;
	[System.NonSerialized] public static int PLATFORM_IOS = 0;
	[System.NonSerialized] public static int PLATFORM_WINPHONE = 2;
	[System.NonSerialized] public static int PLATFORM_PSVITA = 3;
	[System.NonSerialized] public static int PLATFORM_DESKTOP = 4;
	
	/// <summary>
	/// SPLASH_STATE, ENTER_STATE and SHOW_SUBMENU all equal 0; they go into different variables
	/// (main state, sub-state, submenu state), so the same number means different things depending
	/// on where it is stored.
	/// </summary>
	[System.NonSerialized] public static int SPLASH_STATE = 0;
	[System.NonSerialized] public static int ENTER_STATE = 0;
	
	[System.NonSerialized] public static int SHOW_SUBMENU = 0;
	
	/// <summary>
	/// Both start at 0 until assigned, so dividing by them before then gives infinity or NaN rather
	/// than an exception.
	/// </summary>
	[System.NonSerialized] public static float xWidth;
	[System.NonSerialized] public static float yHeight;
	
	[System.NonSerialized]	public static int devicePlatform;
	[System.NonSerialized]	public static float deviceScreenAR;
	/// <summary>
	/// Each value is width divided by height, cut to two decimals: 4/3 is stored as 1.33 and 16/9
	/// as 1.77. A 1920x1080 screen gives 1.777..., just above 1.77, so an exact equality test
	/// against these values would not match; they only work as thresholds or with a tolerance.
	/// </summary>
	[System.NonSerialized]	public static float SCREEN_AR_3_2 = 1.5f;
	[System.NonSerialized]	public static float SCREEN_AR_4_3 = 1.33f;
	[System.NonSerialized]	public static float SCREEN_AR_5_3 = 1.66f;
	[System.NonSerialized]	public static float SCREEN_AR_5_3_B = 1.7f;
	[System.NonSerialized]	public static float SCREEN_AR_16_9 = 1.77f;
	[System.NonSerialized]	public static float SCREEN_AR_16_10 = 1.6f;
	[System.NonSerialized]	public static float SCREEN_AR_9_5 = 1.8f;
	
	/// <summary>
	/// Main states use 1 to 5 and then 7 to 9, with SPLASH_STATE at 0. MAIN_STATE and UPDATE_STATE
	/// are both 1, so a code only has meaning next to the variable it is compared with.
	/// </summary>
	[System.NonSerialized]	public static int MAIN_STATE = 1;
	[System.NonSerialized]	public static int WORLDS_STATE = 2;
	[System.NonSerialized]	public static int STAGES_STATE = 3;
	[System.NonSerialized]	public static int INGAME_STATE = 4;
	[System.NonSerialized]	public static int OPTIONS_STATE = 5;
	[System.NonSerialized]	public static int PAUSE_STATE = 7;
	[System.NonSerialized]	public static int GAMEOVER_STATE = 8;
	[System.NonSerialized]	public static int STAGECLEAR_STATE = 9;
	/// <summary>
	/// These flags start false, the default for an unassigned static bool.
	/// </summary>
	[System.NonSerialized]	public static bool gameInPause;
	[System.NonSerialized]	public static bool needPauseState;
	[System.NonSerialized]	public static bool needGameoverState;
	[System.NonSerialized]	public static bool needStageclearState;
	
	[System.NonSerialized]	public static bool needHowToPlayPause;
	
	//some states of the TitleHandler
	[System.NonSerialized] public static int UPDATE_STATE = 1;
	/// <summary>
	/// Together with ENTER_STATE, these give the sub-state the values 0, 1 and 2.
	/// </summary>
	[System.NonSerialized] public static int EXIT_STATE = 2;
	
	//sometates for the subMenu
	[System.NonSerialized] public static int HIDE_SUBMENU = 1;
	
	//needed for howToList question
	[System.NonSerialized] public static int[] howToTextsNeededList;
	
	//default state
	[System.NonSerialized] public static int NONE = -1;
	
	//loop variable states
	[System.NonSerialized] public static int loopMainState = SPLASH_STATE;
	/// <summary>
	/// Static fields are initialized in textual order, so loopPrevState and loopNewState read NONE
	/// only because it is declared above them; moving NONE below this block would make them start
	/// at 0 instead of -1. Each variable copies the constant's value once, so reassigning
	/// SPLASH_STATE later does not change loopMainState.
	/// </summary>
	[System.NonSerialized] public static int loopSubState = ENTER_STATE;
	[System.NonSerialized] public static int loopPrevState = NONE;
	[System.NonSerialized] public static int loopNewState = NONE;
	
	/// <summary>
	/// Private instance fields are not serialized by Unity, so these six timers start at 0 for each
	/// new instance of the component.
	/// </summary>
	private float timer1 = 0.0f;
	private float timer2 = 0.0f;
	private float timer3 = 0.0f;
	private float timer4 = 0.0f;
	private float timer5 = 0.0f;
	private float timer6 = 0.0f;
	private bool isNextStageAvailable = false;
	private bool needInGameFadeIn = false;
	private bool needTextCombo = false;
	private int currentWorldSnapshot = 0;
	/// <summary>
	/// Both start at -1, a value outside any array index.
	/// </summary>
	private int currentAchievementIndex = -1;
	private int lastShootCounterValue = -1;
	/// <summary>
	/// Starting at NONE (-1) matches neither SHOW_SUBMENU (0) nor HIDE_SUBMENU (1).
	/// </summary>
	private int subMenuState = NONE;
	private float angleRot1 = 0f;
	/// <summary>
	/// The two scales stay at zero until assigned; a zero scale applied to a transform makes the
	/// object invisible.
	/// </summary>
	private Vector3 defaultSCButtonScale = Vector3.zero;
	private Vector3 defaultPurchaseButtonScale = Vector3.zero;
	
	/// <summary>
	/// Only isAppLicensed starts true; the other five flags start false.
	/// </summary>
	private bool isAppLicensed = true;
	private bool isTablet = false;
	private bool isBannerCreated = false;
	private bool isIADAvailable = false;
	private bool isInAppBillingSupported = false;
	private bool isContent1Unlocked = false;
	
	/// <summary>
	/// Two static codes, 0 and 1, kept as ints like the other state codes.
	/// </summary>
	[System.NonSerialized]	public static int STANDARD = 0;
	[System.NonSerialized]	public static int CHARTBOOST = 1;
	
	private bool requestMoreApps = false;
	/// <summary>
	/// The interval starts at 0 and the timer at -1, below any elapsed time. INTERSTITIAL_TTL is
	/// 100 and both frequencies are 2; as instance fields, each copy of the component keeps its own
	/// values.
	/// </summary>
	private int interstitialShowInterval = 0;
	private float interstitialTimer = -1f;
	private float INTERSTITIAL_TTL = 100f;
	private int INTERSTITIAL_MENU_FREQUENCY = 2;
	private int INTERSTITIAL_INGAME_FREQUENCY = 2;
	
	/// <summary>
	/// All three flags start false.
	/// </summary>
	private bool isSamsungAndroidMarket = false;
	private bool samsungExtraAds = false;
	private bool samsungSocialGaming = false;
	
	//most of the game assets
	public Renderer eLogoRenderer;
	/// <summary>
	/// Public Renderer fields are serialized and filled in the Inspector; any slot left empty is
	/// null at runtime.
	/// </summary>
	public Renderer eTitleRenderer;
	public Renderer eWorldStarsCollectedRenderer;
	public Renderer eWorldPadlockRenderer;
	/// <summary>
	/// The star renderers come in groups of three for eight stages, 24 in all, following the order
	/// of the stage buttons.
	/// </summary>
	public Renderer eStage01Star1Renderer;
	public Renderer eStage01Star2Renderer;
	public Renderer eStage01Star3Renderer;
	public Renderer eStage02Star1Renderer;
	public Renderer eStage02Star2Renderer;
	public Renderer eStage02Star3Renderer;
	public Renderer eStage03Star1Renderer;
	public Renderer eStage03Star2Renderer;
	public Renderer eStage03Star3Renderer;
	public Renderer eStage04Star1Renderer;
	public Renderer eStage04Star2Renderer;
	public Renderer eStage04Star3Renderer;
	public Renderer eStage05Star1Renderer;
	public Renderer eStage05Star2Renderer;
	public Renderer eStage05Star3Renderer;
	public Renderer eStage06Star1Renderer;
	public Renderer eStage06Star2Renderer;
	public Renderer eStage06Star3Renderer;
	public Renderer eStage07Star1Renderer;
	public Renderer eStage07Star2Renderer;
	public Renderer eStage07Star3Renderer;
	public Renderer eStage08Star1Renderer;
	public Renderer eStage08Star2Renderer;
	public Renderer eStage08Star3Renderer;
	public Renderer eCupRenderer;
	
	public Renderer bgMain01Renderer;
	public Renderer bgMain02Renderer;
	public Renderer bgBlackRenderer;
	
	public Renderer buttonStartRenderer;
	/// <summary>
	/// buttonPurchaseRenderer is typed MeshRenderer rather than Renderer, so its Inspector slot
	/// accepts only a MeshRenderer.
	/// </summary>
	public MeshRenderer buttonPurchaseRenderer;
	public Renderer buttonMoreGamesRenderer;
	public Renderer buttonOptionsRenderer;
	public Renderer buttonSocialCometRenderer;
	public Renderer buttonSocialGamingRenderer;
	public Renderer buttonQuitRenderer;
	public Renderer buttonBack1Renderer;
	public Renderer buttonBack2Renderer;
	public Renderer buttonBack3Renderer;
	public Renderer buttonClearRenderer;
	public Renderer buttonHowToRenderer;
	public Renderer buttonMusicRenderer;
	public Renderer buttonSoundRenderer;
	public Renderer buttonWorldSnapRenderer;
	public Renderer buttonArrowRXRenderer;
	public Renderer buttonArrowLXRenderer;
	
	/// <summary>
	/// Stage buttons 01 to 08 each have a matching renderer, transform, collider, handler script
	/// and stage-number text.
	/// </summary>
	public Renderer buttonStage01Renderer;
	public Renderer buttonStage02Renderer;
	public Renderer buttonStage03Renderer;
	public Renderer buttonStage04Renderer;
	public Renderer buttonStage05Renderer;
	public Renderer buttonStage06Renderer;
	public Renderer buttonStage07Renderer;
	public Renderer buttonStage08Renderer;
	
	public Renderer buttonMenuRenderer;
	public Renderer buttonResumeRenderer;
	public Renderer buttonResume2Renderer;
	public Renderer buttonRetryRenderer;
	public Renderer buttonNextStageRenderer;
	public Renderer buttonPauseRenderer;
	
	public Renderer eFrameInGameRenderer;
	public Renderer eStar1InGameRenderer;
	public Renderer eStar2InGameRenderer;
	public Renderer eStar3InGameRenderer;
	
	/// <summary>
	/// buttonDialogTransform is public and set in the Inspector. The transforms below are private,
	/// so they are null until code assigns them.
	/// </summary>
	public Transform buttonDialogTransform;
	private Transform buttonStartTransform;
	private Transform buttonPurchaseTransform;
	private Transform buttonMoreGamesTransform;
	private Transform buttonOptionsTransform;
	private Transform buttonSocialCometTransform;
	private Transform buttonSocialGamingTransform;
	private Transform buttonQuitTransform;
	private Transform buttonBack1Transform;
	private Transform buttonBack2Transform;
	private Transform buttonBack3Transform;
	private Transform buttonClearTransform;
	private Transform buttonHowToTransform;
	private Transform buttonMusicTransform;
	private Transform buttonSoundTransform;
	private Transform buttonWorldSnapTransform;
	private Transform buttonArrowRXTransform;
	private Transform buttonArrowLXTransform;
	
	private Transform buttonStage01Transform;
	private Transform buttonStage02Transform;
	private Transform buttonStage03Transform;
	private Transform buttonStage04Transform;
	private Transform buttonStage05Transform;
	private Transform buttonStage06Transform;
	private Transform buttonStage07Transform;
	private Transform buttonStage08Transform;
	
	private Transform buttonMenuTransform;
	private Transform buttonResumeTransform;
	private Transform buttonResume2Transform;
	private Transform buttonRetryTransform;
	private Transform buttonNextStageTransform;
	private Transform buttonPauseTransform;
	private Transform eFrameInGameTransform;
	
	//the colliders we use
	private Collider buttonStartCollider;
	/// <summary>
	/// Like the transforms, these colliders are private and null until assigned. Each button
	/// renderer above has a collider of the same name; eFrameInGameTransform has none.
	/// </summary>
	private Collider buttonPurchaseCollider;
	private Collider buttonMoreGamesCollider;
	private Collider buttonOptionsCollider;
	private Collider buttonSocialCometCollider;
	private Collider buttonSocialGamingCollider;
	private Collider buttonQuitCollider;
	private Collider buttonBack1Collider;
	private Collider buttonBack2Collider;
	private Collider buttonBack3Collider;
	private Collider buttonClearCollider;
	private Collider buttonHowToCollider;
	private Collider buttonMusicCollider;
	private Collider buttonSoundCollider;
	private Collider buttonWorldSnapCollider;
	private Collider buttonArrowRXCollider;
	private Collider buttonArrowLXCollider;
	private Collider buttonStage01Collider;
	private Collider buttonStage02Collider;
	private Collider buttonStage03Collider;
	private Collider buttonStage04Collider;
	private Collider buttonStage05Collider;
	private Collider buttonStage06Collider;
	private Collider buttonStage07Collider;
	private Collider buttonStage08Collider;
	private Collider buttonMenuCollider;
	private Collider buttonResumeCollider;
	private Collider buttonResume2Collider;
	private Collider buttonRetryCollider;
	private Collider buttonNextStageCollider;
	private Collider buttonPauseCollider;
	
	//other strings of the game we need to use
	public TextMesh textWorldName;
	public TextMesh textWorldNumber;
	public TextMesh textWorldStarsCollected;
	public TextMesh textStages;
	/// <summary>
	/// Eight number labels, one per stage button.
	/// </summary>
	public TextMesh textStageNumber01;
	public TextMesh textStageNumber02;
	public TextMesh textStageNumber03;
	public TextMesh textStageNumber04;
	public TextMesh textStageNumber05;
	public TextMesh textStageNumber06;
	public TextMesh textStageNumber07;
	public TextMesh textStageNumber08;
	
	public TextMesh textCreditsCode;
	public TextMesh textCreditsCoder1;
	public TextMesh textCreditsCoder2;
	public TextMesh textCreditsGraphics;
	public TextMesh textCreditsArtist1;
	public TextMesh textCreditsMusic;
	public TextMesh textCreditsMusician1;
	public TextMesh textCreditsMusician2;
	public TextMesh textCreditsSpecialThx;
	public TextMesh textCreditsThx1;
	public TextMesh textCreditsThx2;
	public TextMesh textGameVersion;
	
	/// <summary>
	/// GUIText is Unity's legacy screen-space text component, while the TextMesh fields above draw
	/// text as meshes in the scene.
	/// </summary>
	public GUIText textPause;
	public GUIText textGameOver;
	public GUIText textStageClear;
	public GUIText textLevel;
	public GUIText textLevelCounter;
	public GUIText textCombo;
	public GUIText textCombo2;
	public GUIText textLoading;
	public GUIText textShootCounter;
    
    /// <summary>
    /// These three labels and the achievement label below are GUIText, like the pause and game-over
    /// texts.
    /// </summary>
    public GUIText textStatEnergyAbsorb;
    public GUIText textStatMaxCombo;
    public GUIText textStatMaxHit;
    
    public GUIText textCurrentUnlockedAchievement;
    
	//style contents
	private Texture2D fillStarTexture;
	/// <summary>
	/// The textures are private, so the Inspector cannot fill them; they stay null until loaded or
	/// assigned in code.
	/// </summary>
	private Texture2D emptyStarTexture;
    
    private Texture2D cupTex;
    
    /// <summary>
    /// The array is null until allocated, so indexing it earlier throws a NullReferenceException.
    /// </summary>
    private Texture2D[] worldsSnapTexList;

	private Texture2D buttonStageUnlockedTex;
	private Texture2D buttonStageLockedTex;
	/// <summary>
	/// Music, sound and how-to each get an on/off texture pair, and stage buttons get an
	/// unlocked/locked pair.
	/// </summary>
	private Texture2D buttonMusicOnTex;
	private Texture2D buttonMusicOffTex;
	private Texture2D buttonSoundOnTex;
	private Texture2D buttonSoundOffTex;
	private Texture2D buttonHowToOnTex;
	private Texture2D buttonHowToOffTex;
	
	/// <summary>
	/// These three scripts and howToScript are public and set in the Inspector; titleScript and the
	/// button scripts below are private.
	/// </summary>
	public CameraHandler camScript;
	public StageHandler stageScript;
	public ShootingStarGenerator shootingStarGeneratorScript;
	
	//our neededscripts - in-game
	public HowToManager howToScript;
	private TitleHandler titleScript;
	/// <summary>
	/// Most buttons use ButtonStandardHandler, while the two arrows use ButtonArrowHandler; the
	/// purchase button has a renderer, transform and collider but no handler script.
	/// </summary>
	private ButtonStandardHandler buttonStartScript;
	private ButtonStandardHandler buttonMoreGamesScript;
	private ButtonStandardHandler buttonOptionsScript;
	private ButtonStandardHandler buttonSocialCometScript;
	private ButtonStandardHandler buttonSocialGamingScript;
	private ButtonStandardHandler buttonQuitScript;
	private ButtonStandardHandler buttonBack1Script;
	private ButtonStandardHandler buttonBack2Script;
	private ButtonStandardHandler buttonBack3Script;
	private ButtonStandardHandler buttonClearScript;
	private ButtonStandardHandler buttonHowToScript;
	private ButtonStandardHandler buttonMusicScript;
	private ButtonStandardHandler buttonSoundScript;
	private ButtonStandardHandler buttonWorldSnapScript;
	private ButtonArrowHandler buttonArrowRXScript;
	private ButtonArrowHandler buttonArrowLXScript;
	
	private ButtonStandardHandler buttonStage01Script;
	private ButtonStandardHandler buttonStage02Script;
	private ButtonStandardHandler buttonStage03Script;
	private ButtonStandardHandler buttonStage04Script;
	private ButtonStandardHandler buttonStage05Script;
	private ButtonStandardHandler buttonStage06Script;
	private ButtonStandardHandler buttonStage07Script;
	private ButtonStandardHandler buttonStage08Script;
	
	private ButtonStandardHandler buttonMenuScript;
	private ButtonStandardHandler buttonResumeScript;
	private ButtonStandardHandler buttonResume2Script;
	private ButtonStandardHandler buttonRetryScript;
	private ButtonStandardHandler buttonNextStageScript;
	private ButtonStandardHandler buttonPauseScript;
	
	private TextShootCounterHandler textShootCounterScript;
	
	/// <summary>
	/// The three switches are ints and all start at 1.
	/// </summary>
	[System.NonSerialized] public static int enableHowToPlay = 1;
	[System.NonSerialized] public static int enableMusic = 1;
	[System.NonSerialized] public static int enableSound = 1;
	
		//needed for unlocking
	[System.NonSerialized] public static int[] worldsUnlockedList;
	[System.NonSerialized] public static int[] stagesUnlockedList;
	
	[System.NonSerialized] public static int[] worldsStarsCollectedList;
	[System.NonSerialized] public static int[] stagesStarsCollectedList;
	
	/// <summary>
	/// achievementsUnlocked is likewise null until allocated; its entries default to false once
	/// allocated.
	/// </summary>
	[System.NonSerialized] public static bool[] achievementsUnlocked;
}
