/*
 * Spawns the stage's falling elements and keeps static state that other scripts read and set:
 * per-colour counters, the destroy-all flags, the spawn requests and the ice freeze. Awake
 * publishes the scene's parents to statics, and LoadInGameAssets must run before any spawn because
 * Spawn needs the prefabs. Init arms a stage from StageHandler.currentStage and the gravity
 * StageHandler set just before it. While the state is LIVE, Update either holds everything frozen
 * under ice or serves pending star and malus requests, then spawns one element each time the
 * interval elapses. Clear thaws, stops and zeroes the counters, and UnloadInGameAssets drops the
 * prefabs.
 */
using UnityEngine;

// Makes the stage's elements appear under the top of the stage view and fall toward the line. The kinds come
// in the order of the how-to panels, each from its first stage in the table below, and faster as the stages go.
[System.Serializable]
public class GeneratorHandler : MonoBehaviour {

  [System.NonSerialized]
  public static int NONE = -1;

  [System.NonSerialized]
  public static int LIVE = 1;

  [System.NonSerialized]
  public static int DEAD = 2;

  /// <summary>
  /// Shared by all instances; only LIVE lets Update spawn.
  /// </summary>
  [System.NonSerialized]
  public static int generatorState = NONE;

  /// <summary>
  /// Live count per colour. Spawn adds one for each standard, king or balloon energy of that
  /// colour, Init and Clear reset the counts, and nothing in this class lowers them.
  /// </summary>
  [System.NonSerialized]
  public static int numBlueEnergy;

  [System.NonSerialized]
  public static int numRedEnergy;

  [System.NonSerialized]
  public static int numGreenEnergy;

  [System.NonSerialized]
  public static int numPurpleEnergy;

  [System.NonSerialized]
  public static int numYellowEnergy;

  /// <summary>
  /// Raised elsewhere during a frame and all lowered again in LateUpdate.
  /// </summary>
  [System.NonSerialized]
  public static bool destroyAllBlue;

  [System.NonSerialized]
  public static bool destroyAllRed;

  [System.NonSerialized]
  public static bool destroyAllGreen;

  [System.NonSerialized]
  public static bool destroyAllPurple;

  [System.NonSerialized]
  public static bool destroyAllYellow;

  /// <summary>
  /// Standard energy prefabs, static so RandomStdEnergy and other scripts can reach them.
  /// LoadInGameAssets sets them, and they are null again after UnloadInGameAssets.
  /// </summary>
  [System.NonSerialized]
  public static Transform stdBlueEnergy;

  [System.NonSerialized]
  public static Transform stdRedEnergy;

  [System.NonSerialized]
  public static Transform stdGreenEnergy;

  [System.NonSerialized]
  public static Transform stdPurpleEnergy;

  [System.NonSerialized]
  public static Transform stdYellowEnergy;

  /// <summary>
  /// The elements' parent: Spawn puts every element under it, and the ice freeze walks its
  /// children.
  /// </summary>
  [System.NonSerialized]
  public static Transform generatorTransform;

  [System.NonSerialized]
  public static Transform effectsTransform;

  [System.NonSerialized]
  public static IceFXHandler iceFXScript;

  /// <summary>
  /// Only ever cleared in this class; while it is set, Update freezes the field and spawns nothing.
  /// </summary>
  [System.NonSerialized]
  public static bool iceActivate;

  [System.NonSerialized]
  public static float iceTimer;

  /// <summary>
  /// A one-shot request, served once by the next Update that runs live and unfrozen, then lowered.
  /// </summary>
  [System.NonSerialized]
  public static bool generateStar;

  [System.NonSerialized]
  public static bool generateMalus;

  /// <summary>
  /// Seconds of frame time, capped per frame as in Update, before the ice thaws.
  /// </summary>
  [System.NonSerialized]
  public static float ICE_TTL = 5f;

  [System.NonSerialized]
  public static int MALUS_ENERGIES = 5;

  /// <summary>
  /// The chance that a spawn is a special kind, once at least one kind is unlocked.
  /// </summary>
  [System.NonSerialized]
  public static float SPECIAL_CHANCE = 0.3f;

  /// <summary>
  /// Spawn x is drawn between -1.5 and 1.5.
  /// </summary>
  [System.NonSerialized]
  public static float SPAWN_MAX_X = 1.5f;

  // below the top of the stage view (CameraHandler.INGAME_POS)
  [System.NonSerialized]
  public static float SPAWN_Y = 2.4f;

  // an element every 0.8 s on stage 1: the field fills, so that a comet meets several of its colour in a row
  [System.NonSerialized]
  public static float BASE_INTERVAL = 0.8f;

  [System.NonSerialized]
  public static float MIN_INTERVAL = 0.5f;

  /// <summary>
  /// Interval = max(0.5, 0.8 - 0.005 × (stage - 1)): stage 21 gives 0.7 s, stage 48 gives 0.565 s,
  /// and the 0.5 floor is first reached at stage 61.
  /// </summary>
  [System.NonSerialized]
  public static float INTERVAL_STEP = 0.005f;

  // the special kinds in the order of their how-to panels, and the stage each first appears in
  [System.NonSerialized]
  public static string[] SPECIAL_KINDS = { "rainbowEnergy", "wall", "king", "generator", "ghostEnergy", "bomb", "laser", "ice", "balloon", "deflector", "multiplier" };

  /// <summary>
  /// Parallel to SPECIAL_KINDS and kept ascending, because PickElement stops counting at the first
  /// stage not yet reached.
  /// </summary>
  [System.NonSerialized]
  public static int[] SPECIAL_FIRST_STAGE = { 3, 5, 7, 9, 12, 15, 18, 21, 25, 29, 33 };

  /// <summary>
  /// This order is used for the king and balloon prefab names and their indices.
  /// </summary>
  [System.NonSerialized]
  public static string[] COLORS = { "Blue", "Red", "Green", "Purple", "Yellow" };

  public Transform elementsParent;

  public Transform effectsParent;

  public IceFXHandler iceFX;

  // one prefab for each special kind; kings and balloons come in the five colours
  Transform[] specialPrefabs;

  /// <summary>
  /// Indexed like COLORS, as is balloonPrefabs.
  /// </summary>
  Transform[] kingPrefabs;

  Transform[] balloonPrefabs;

  Transform starPrefab;

  float genTimer = 0;

  /// <summary>
  /// Seconds between regular spawns, set per stage in Init; genTimer counts up to it.
  /// </summary>
  float genTTL = 0;

  /// <summary>
  /// The stage's gravity, kept so a thaw can restore it.
  /// </summary>
  Vector3 fallGravity;

  public virtual void Awake () {
    generatorTransform = elementsParent;
    effectsTransform = effectsParent;
    iceFXScript = iceFX;
  }

  /// <summary>
  /// Needs the prefab under Resources at Prefabs/Elements; a missing one makes the .transform call
  /// throw.
  /// </summary>
  static Transform LoadElement (string name) {
    return ((GameObject) Resources.Load("Prefabs/Elements/" + name)).transform;
  }

  public virtual void LoadInGameAssets () {
    stdBlueEnergy = LoadElement("stdBlueEnergy");
    stdRedEnergy = LoadElement("stdRedEnergy");
    stdGreenEnergy = LoadElement("stdGreenEnergy");
    stdPurpleEnergy = LoadElement("stdPurpleEnergy");
    stdYellowEnergy = LoadElement("stdYellowEnergy");
    kingPrefabs = new Transform[COLORS.Length];
    balloonPrefabs = new Transform[COLORS.Length];
    for (int i = 0; i < COLORS.Length; i++) {
      // Names are built from COLORS, for example kingRedEnergy and balloonRedEnergy.
      kingPrefabs[i] = LoadElement("king" + COLORS[i] + "Energy");
      balloonPrefabs[i] = LoadElement("balloon" + COLORS[i] + "Energy");
    };
    specialPrefabs = new Transform[SPECIAL_KINDS.Length];
    for (int i = 0; i < SPECIAL_KINDS.Length; i++) {
      // The king and balloon slots stay null; PickElement takes those kinds from the colour arrays
      // instead.
      if (SPECIAL_KINDS[i] != "king" && SPECIAL_KINDS[i] != "balloon") {
        specialPrefabs[i] = LoadElement(SPECIAL_KINDS[i]);
      };
    };
    starPrefab = LoadElement("star");
  }

  public virtual void UnloadInGameAssets () {
    stdBlueEnergy = stdRedEnergy = stdGreenEnergy = stdPurpleEnergy = stdYellowEnergy = null;
    specialPrefabs = kingPrefabs = balloonPrefabs = null;
    starPrefab = null;
  }

  public virtual void Init () {
    enabled = true;
    generatorState = LIVE;
    numBlueEnergy = numRedEnergy = numGreenEnergy = numPurpleEnergy = numYellowEnergy = 0;
    destroyAllBlue = destroyAllRed = destroyAllGreen = destroyAllPurple = destroyAllYellow = false;
    iceActivate = false;
    iceTimer = 0;
    generateStar = false;
    generateMalus = false;
    // Captured after StageHandler.Init has set the stage's gravity, so a thaw restores that value.
    fallGravity = Physics.gravity;
    genTimer = 0;
    genTTL = Mathf.Max(MIN_INTERVAL, BASE_INTERVAL - (INTERVAL_STEP * (StageHandler.currentStage - 1)));
  }

  public virtual void Update () {
    if (LoopHandler.gameInPause) {
      return;
    };
    var dt = Time.deltaTime;
    // Caps a frame's step at 1/16 s, so a 0.2 s hitch advances the timers by only 0.0625.
    if (dt >= 0.0625f) {
      dt = 0.0625f;
    };
    if (generatorState != LIVE) {
      return;
    };
    // Under ice, gravity and every element's velocity are zeroed each frame and nothing spawns, so
    // genTimer and any pending requests wait for the thaw.
    if (iceActivate) {
      iceTimer += dt;
      Physics.gravity = Vector3.zero;
      foreach (Transform element in generatorTransform) {
        if (element.rigidbody != null) {
          element.rigidbody.velocity = Vector3.zero;
        };
      };
      if (iceTimer >= ICE_TTL) {
        ThawIce();
      };
      return;
    };
    if (generateStar) {
      generateStar = false;
      Spawn(starPrefab);
    };
    if (generateMalus) {
      generateMalus = false;
      for (int i = 0; i < MALUS_ENERGIES; i++) {
        Spawn(RandomStdEnergy());
      };
    };
    genTimer += dt;
    // The timer restarts at 0, so time beyond genTTL is dropped rather than carried over.
    if (genTimer >= genTTL) {
      genTimer = 0;
      Spawn(PickElement());
    };
  }

  // the kings' flags serve the frame in which they were raised
  public virtual void LateUpdate () {
    destroyAllBlue = destroyAllRed = destroyAllGreen = destroyAllPurple = destroyAllYellow = false;
  }

  void ThawIce () {
    iceActivate = false;
    iceTimer = 0;
    Physics.gravity = fallGravity;
    iceFXScript.Clear();
  }

  Transform RandomStdEnergy () {
    // The integer upper bound is exclusive, giving 0 to 4, so each colour is picked one time in
    // five.
    switch (Random.Range(0, 5)) {
      case 0 : return stdBlueEnergy;
      case 1 : return stdRedEnergy;
      case 2 : return stdGreenEnergy;
      case 3 : return stdPurpleEnergy;
      default : return stdYellowEnergy;
    }
  }

  Transform PickElement () {
    int available = 0;
    // Counts the unlocked kinds. On stage 10 the first stages 3, 5, 7 and 9 qualify, so available
    // is 4; on stages 1 and 2 it is 0, and every spawn is a standard energy.
    while (available < SPECIAL_KINDS.Length && SPECIAL_FIRST_STAGE[available] <= StageHandler.currentStage) {
      available++;
    };
    if (available == 0 || Random.Range(0f, 1f) >= SPECIAL_CHANCE) {
      return RandomStdEnergy();
    };
    // Each unlocked kind is equally likely, so on stage 10 each one makes up 0.3 / 4 = 0.075 of
    // all spawns.
    int kind = Random.Range(0, available);
    if (SPECIAL_KINDS[kind] == "king") {
      return kingPrefabs[Random.Range(0, COLORS.Length)];
    };
    if (SPECIAL_KINDS[kind] == "balloon") {
      return balloonPrefabs[Random.Range(0, COLORS.Length)];
    };
    return specialPrefabs[kind];
  }

  void Spawn (Transform prefab) {
    // Elements appear at a random x across the view, 2.4 above its centre, and keep the prefab's
    // rotation.
    Vector3 position = new Vector3(Random.Range(-SPAWN_MAX_X, SPAWN_MAX_X), CameraHandler.INGAME_POS.y + SPAWN_Y, 0f);
    Transform element = (Transform) Instantiate(prefab, position, prefab.rotation);
    element.parent = generatorTransform;
    // Every spawned prefab needs an ElementHandler. Its type decides which colour counter goes up,
    // and kinds without a colour are counted nowhere.
    int type = ((ElementHandler) element.GetComponent(typeof(ElementHandler))).elementType;
    if (type == ElementHandler.STD_BLUE_ENERGY || type == ElementHandler.KING_BLUE_ENERGY || type == ElementHandler.BALLOON_BLUE_ENERGY) {
      numBlueEnergy++;
    } else if (type == ElementHandler.STD_RED_ENERGY || type == ElementHandler.KING_RED_ENERGY || type == ElementHandler.BALLOON_RED_ENERGY) {
      numRedEnergy++;
    } else if (type == ElementHandler.STD_GREEN_ENERGY || type == ElementHandler.KING_GREEN_ENERGY || type == ElementHandler.BALLOON_GREEN_ENERGY) {
      numGreenEnergy++;
    } else if (type == ElementHandler.STD_PURPLE_ENERGY || type == ElementHandler.KING_PURPLE_ENERGY || type == ElementHandler.BALLOON_PURPLE_ENERGY) {
      numPurpleEnergy++;
    } else if (type == ElementHandler.STD_YELLOW_ENERGY || type == ElementHandler.KING_YELLOW_ENERGY || type == ElementHandler.BALLOON_YELLOW_ENERGY) {
      numYellowEnergy++;
    };
  }

  public virtual void Clear () {
    // Thawing first restores the stage's gravity and clears the ice overlay before the generator
    // stops.
    if (iceActivate) {
      ThawIce();
    };
    generatorState = DEAD;
    enabled = false;
    numBlueEnergy = numRedEnergy = numGreenEnergy = numPurpleEnergy = numYellowEnergy = 0;
  }

}
