/*
 * Drives the game-over line: fades it in, scrolls its texture, tints it between white and red, and
 * fades it out. Init resets the shared state and starts BORN, and Update raises alpha to 1 and
 * enters LIVE. In LIVE, a WARNING sub-state blends the colour toward red, NONE blends it back to
 * white, and the texture offset keeps scrolling. Clear(false) starts the ZOMBIE fade, which ends
 * in Clear(true) disabling everything. The renderer, sub-state, speed and colour are static, so
 * they are shared by class name rather than held per instance.
 */
using UnityEngine;

[System.Serializable]
public class LineHandler : MonoBehaviour {

  [System.NonSerialized]
  public static int NONE = -1;

  [System.NonSerialized]
  public static int BORN = 0;

  [System.NonSerialized]
  public static int LIVE = 1;

  [System.NonSerialized]
  public static int ZOMBIE = 2;

  [System.NonSerialized]
  public static int WARNING = 3;

  [System.NonSerialized]
  public static float NORMAL_SPEED = 0.15f;

  [System.NonSerialized]
  public static float WARNING_SPEED = 0.45f;

  [System.NonSerialized]
  public static float CHANGE_COLOR_SPEED = 1.5f;

  /// <summary>
  /// Static sub-state of LIVE: WARNING makes Update blend the line to red, and NONE blends it back
  /// to white.
  /// </summary>
  [System.NonSerialized]
  public static int lineSubState = NONE;

  [System.NonSerialized]
  public static float currentSpeed = NORMAL_SPEED;

  /// <summary>
  /// Update clears this on every LIVE frame after reading it, so a warning lasts only while the
  /// flag is set again before each Update.
  /// </summary>
  [System.NonSerialized]
  public static bool warningZone = false;

  int lineState = NONE;

  float texOffset = 0;

  [System.NonSerialized]
  public static Renderer gameoverLineRenderer;

  Vector2 offsetVector = Vector2.zero;

  Color normalColor = Color.white;

  Color warningColor = Color.red;

  [System.NonSerialized]
  public static Color currentColor;

  /// <summary>
  /// Elapsed time of the current colour blend; the blend completes when t × 1.5 reaches 1, after
  /// about 0.67 s.
  /// </summary>
  [System.NonSerialized]
  public static float t = 0;

  public StageHandler stageScript;

  public virtual void Awake () {
   gameoverLineRenderer = renderer;
  }

  public virtual void LoadInGameAssets () {
    Texture2D gameoverTexture = (Texture2D) Resources.Load("Textures/UI_InGame/gameover_line_512");
    gameoverLineRenderer.material.mainTexture = gameoverTexture;
  }

  public virtual void UnloadInGameAssets () {
    gameoverLineRenderer.material.mainTexture = null;
  }

  public virtual void Init () {
    enabled = true;
    gameoverLineRenderer.enabled = true;
    lineState = BORN;
    lineSubState = NONE;
    texOffset = 0;
    currentSpeed = NORMAL_SPEED;
    warningZone = false;
    currentColor = normalColor;
    t = 0;
    // Alpha starts at 0, so BORN fades the line in from invisible at 1 per second.
    Color color = gameoverLineRenderer.material.color;
    color.a = 0;
    gameoverLineRenderer.material.color = color;
  }

  public virtual void Update () {
    if (LoopHandler.gameInPause) {
      return;
    };
    var dt = Time.deltaTime;
    if (dt >= 0.0625f) {
      dt = 0.0625f;
    };
    if (lineState == BORN) {
      float bornAlpha = gameoverLineRenderer.material.color.a + dt;
      Color bornColor = gameoverLineRenderer.material.color;
      bornColor.a = bornAlpha;
      gameoverLineRenderer.material.color = bornColor;
      if (gameoverLineRenderer.material.color.a >= 1f) {
        Color fullColor = gameoverLineRenderer.material.color;
        fullColor.a = 1f;
        gameoverLineRenderer.material.color = fullColor;
        lineState = LIVE;
      };
    } else {
      if (lineState == LIVE) {
        if (lineSubState == WARNING) {
          if (gameoverLineRenderer.material.color != warningColor) {
            t += dt;
            // Lerp clamps its factor to 1, so after about 0.67 s the colour equals red exactly and
            // the else branch can run.
            gameoverLineRenderer.material.color = Color.Lerp(currentColor, warningColor, (t * CHANGE_COLOR_SPEED));
          } else {
            if (!warningZone) {
              lineSubState = NONE;
              t = 0;
              // Red becomes the start colour of the return blend, and t restarts at 0, so the NONE
              // branch below fades red to white from the beginning.
              currentColor = warningColor;
              currentSpeed = NORMAL_SPEED;
            };
          };
        };
        if (lineSubState == NONE) {
          if (gameoverLineRenderer.material.color != normalColor) {
            t += dt;
            gameoverLineRenderer.material.color = Color.Lerp(currentColor, normalColor, (t * CHANGE_COLOR_SPEED));
          };
        };
        // Reset after the WARNING check has read it; if it stayed true, the WARNING sub-state
        // could never be left.
        warningZone = false;
        texOffset += dt * currentSpeed;
        // Wrapping keeps the offset within (0, 1]. At 0.15 per second one full scroll takes about
        // 6.7 s; at 0.45 it takes about 2.2 s.
        if (texOffset > 1f) {
          texOffset--;
        };
        offsetVector.x = texOffset;
        gameoverLineRenderer.material.mainTextureOffset = offsetVector;
      } else {
        if (lineState == ZOMBIE) {
          float fadeAlpha = gameoverLineRenderer.material.color.a - dt;
          Color fadeColor = gameoverLineRenderer.material.color;
          fadeColor.a = fadeAlpha;
          gameoverLineRenderer.material.color = fadeColor;
          if (!(gameoverLineRenderer.material.color.a > 0)) {
            Color clearColor = gameoverLineRenderer.material.color;
            clearColor.a = 0;
            gameoverLineRenderer.material.color = clearColor;
            Clear(true);
          };
        };
      };
    };
  }

  public virtual void Clear (bool total) {
    if (total) {
      enabled = false;
      gameoverLineRenderer.enabled = false;
      lineState = NONE;
      lineSubState = NONE;
      // Restores white at full alpha, so the alpha reset in Init is what hides the line until it
      // fades in again.
      gameoverLineRenderer.material.color = normalColor;
      offsetVector = Vector2.zero;
      gameoverLineRenderer.material.mainTextureOffset = offsetVector;
    } else {
      lineState = ZOMBIE;
    };
  }

  public virtual void OnTriggerStay (Collider other) {
    if (other.CompareTag("ET1")) {
      // Game over is requested only when no game over, stage clear or pause is already pending, so
      // repeated trigger contacts do not stack requests.
      if (LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE && !LoopHandler.needGameoverState && !LoopHandler.needStageclearState && !LoopHandler.needPauseState) {
        LoopHandler.needGameoverState = true;
      };
    } else {
      // ET2 and PU elements that reach the line are cleared without any score.
      if (other.CompareTag("ET2") || other.CompareTag("PU")) {
        ((ElementHandler) other.gameObject.GetComponent(typeof(ElementHandler))).Clear(false);
      };
    };
  }

  public virtual void Main () {
  }

}
