/*
 * Animates a laser beam that widens, then fades and removes itself, clearing and scoring the
 * elements it touches while it widens. The object starts in LIVE, where Update stretches its x
 * scale from 0 to 10, then destroys the collider and enters ZOMBIE. In ZOMBIE, material alpha
 * drops by 1 per second until Clear(true) destroys the whole object. OnTriggerStay acts only in
 * the in-game or pause loop states while the stage is updating. For each element tagged ET1 or ET2
 * that is past BORN, it clears the element and adds a score picked by the element's type.
 */
using UnityEngine;

[System.Serializable]
public class LaserFXHandler : MonoBehaviour {

  [System.NonSerialized]
  public static int NONE = -1;

  [System.NonSerialized]
  public static int LIVE = 0;

  [System.NonSerialized]
  public static int ZOMBIE = 1;

  [System.NonSerialized]
  public static float SCALE_SPEED = 2f;

  int laserFXState = LIVE;

  /// <summary>
  /// Y and z stay fixed at 2 and 1; only x is animated, starting from zero width.
  /// </summary>
  Vector3 scaleVector = new Vector3(0, 2f, 1);

  Transform lfxTransform;

  Renderer lfxRenderer;

  public virtual void Awake () {
   lfxTransform = transform;
   lfxRenderer = renderer;
  }

  public virtual void Update () {
    if (LoopHandler.gameInPause) {
      return;
    };
    var dt = Time.deltaTime;
    // Caps the step at 1/16 s, so x grows by at most 0.0625 × 10 × 2 = 1.25 per frame.
    if (dt >= 0.0625f) {
      dt = 0.0625f;
    };
    if (laserFXState == LIVE) {
      // Growth is 20 units per second, so reaching 10 takes about half a second. Destroying the
      // collider here ends trigger contacts, so elements are cleared only while the beam widens.
      if (scaleVector.x >= 10f) {
        scaleVector.x = 10f;
        Destroy(collider);
        lfxTransform.localScale = scaleVector;
        laserFXState = ZOMBIE;
      } else {
        var growth = (dt * 10f) * SCALE_SPEED;
        scaleVector.x = scaleVector.x + growth;
        lfxTransform.localScale = scaleVector;
      };
    } else {
      if (laserFXState == ZOMBIE) {
        if (lfxRenderer.material.color.a > 0) {
          float alpha = lfxRenderer.material.color.a - dt;
          Color color = lfxRenderer.material.color;
          color.a = alpha;
          lfxRenderer.material.color = color;
        };
        // Checked after the fade step, so the object is destroyed on the same frame that alpha
        // reaches or passes 0.
        if (!(lfxRenderer.material.color.a > 0)) {
          Clear(true);
        };
      };
    };
  }

  /// <summary>
  /// True destroys the game object at once; false only jumps to the fading ZOMBIE state.
  /// </summary>
  public virtual void Clear (bool total) {
    if (total) {
      Destroy(gameObject);
    } else {
      laserFXState = ZOMBIE;
    };
  }

  public virtual void OnTriggerStay (Collider other) {
    if ((LoopHandler.loopMainState == LoopHandler.INGAME_STATE) || (LoopHandler.loopMainState == LoopHandler.PAUSE_STATE)) {
      if (StageHandler.stageState == StageHandler.UPDATING) {
        if ((other.CompareTag("ET1") || other.CompareTag("ET2"))) {
          
          ElementHandler otherElementHandlerScript = (ElementHandler) other.gameObject.GetComponent(typeof(ElementHandler));
          // Elements still in BORN are skipped, left untouched and unscored.
          if (otherElementHandlerScript.elementState == ElementHandler.BORN) {
            return;
          };
          // STAR elements are neither cleared nor scored; every other type is cleared before its
          // score is chosen.
          if (otherElementHandlerScript.elementType != ElementHandler.STAR) {
            otherElementHandlerScript.Clear(false);
          };
          if (otherElementHandlerScript.elementType == ElementHandler.STD_BLUE_ENERGY || otherElementHandlerScript.elementType == ElementHandler.STD_RED_ENERGY || otherElementHandlerScript.elementType == ElementHandler.STD_GREEN_ENERGY || otherElementHandlerScript.elementType == ElementHandler.STD_PURPLE_ENERGY || otherElementHandlerScript.elementType == ElementHandler.STD_YELLOW_ENERGY) {
            ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
          } else {
            if (otherElementHandlerScript.elementType == ElementHandler.KING_BLUE_ENERGY || otherElementHandlerScript.elementType == ElementHandler.KING_RED_ENERGY || otherElementHandlerScript.elementType == ElementHandler.KING_GREEN_ENERGY || otherElementHandlerScript.elementType == ElementHandler.KING_PURPLE_ENERGY || otherElementHandlerScript.elementType == ElementHandler.KING_YELLOW_ENERGY) {
              ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
            } else {
              if (otherElementHandlerScript.elementType == ElementHandler.BALLOON_BLUE_ENERGY || otherElementHandlerScript.elementType == ElementHandler.BALLOON_RED_ENERGY || otherElementHandlerScript.elementType == ElementHandler.BALLOON_GREEN_ENERGY || otherElementHandlerScript.elementType == ElementHandler.BALLOON_PURPLE_ENERGY || otherElementHandlerScript.elementType == ElementHandler.BALLOON_YELLOW_ENERGY) {
                ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
              } else {
                if (otherElementHandlerScript.elementType == ElementHandler.GHOST_ENERGY) {
                  ScoreHandler.ComputeScore(ElementHandler.GHOST_ENERGY_SCORE, true, false);
                } else {
                  if (otherElementHandlerScript.elementType == ElementHandler.RAINBOW_ENERGY) {
                    ScoreHandler.ComputeScore(ElementHandler.RAINBOW_ENERGY_SCORE, true, false);
                  } else if (otherElementHandlerScript.elementType != ElementHandler.STAR) {
                    // Any type not matched above and not STAR falls through to ET2_SCORE, passed
                    // with false as the second argument where the energy branches pass true.
                    ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
                  };
                };
              };
            };
          };
        };
      };
    };
  }

  public virtual void Main () {
  }

}
