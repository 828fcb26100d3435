/*
 * Fades an ice effect's material alpha through a small state machine driven by Update. Init shows
 * the renderer and enters BORN, where alpha rises to 1 and switches to LIVE. LIVE lowers alpha to
 * 0.5 and holds it there. Clear switches to ZOMBIE, which fades alpha to 0, disables both the
 * component and the renderer, and returns to NONE. No update happens while the game is paused.
 */
using UnityEngine;

[System.Serializable]
public class IceFXHandler : MonoBehaviour {

  [System.NonSerialized]
  public static int NONE = -1;

  [System.NonSerialized]
  public static int BORN = 0;

  [System.NonSerialized]
  public static int LIVE = 1;

  [System.NonSerialized]
  public static int ZOMBIE = 2;

  [System.NonSerialized]
  public static float ALPHA_SPEED = 3f;

  public int iceFXState = NONE;

  Renderer iceFXRenderer;

  public virtual void Awake () {
   iceFXRenderer = renderer;
  }

  public virtual void Init () {
    enabled = true;
    iceFXRenderer.enabled = true;
    iceFXState = BORN;
  }

  public virtual void Update () {
    if (LoopHandler.gameInPause) {
      return;
    };
    var dt = Time.deltaTime;
    // Caps the step at 1/16 s, so one long frame moves alpha by at most 0.0625 × 3 = 0.1875
    // instead of jumping.
    if (dt >= 0.0625f) {
      dt = 0.0625f;
    };
    if (iceFXState == BORN) {
      // Init does not reset alpha, so the rise starts from whatever alpha the material already
      // holds. At 3 per second, a rise from 0 to 1 takes about a third of a second.
      if (iceFXRenderer.material.color.a >= 1f) {
        Color color = iceFXRenderer.material.color;
        color.a = 1f;
        iceFXRenderer.material.color = color;
        iceFXState = LIVE;
      } else {
        float alpha = iceFXRenderer.material.color.a + (dt * ALPHA_SPEED);
        Color color = iceFXRenderer.material.color;
        color.a = alpha;
        iceFXRenderer.material.color = color;
      };
    } else {
      if (iceFXState == LIVE) {
        if (iceFXRenderer.material.color.a <= 0.5f) {
          Color color = iceFXRenderer.material.color;
          color.a = 0.5f;
          iceFXRenderer.material.color = color;
        } else {
          float alpha = iceFXRenderer.material.color.a - (dt * ALPHA_SPEED);
          Color color = iceFXRenderer.material.color;
          color.a = alpha;
          iceFXRenderer.material.color = color;
        };
      } else {
        if (iceFXState == ZOMBIE) {
          // The last fade frame can push alpha below 0, so this branch sets it back to exactly 0
          // before the effect is switched off.
          if (iceFXRenderer.material.color.a <= 0) {
            enabled = false;
            iceFXRenderer.enabled = false;
            iceFXState = NONE;
            Color color = iceFXRenderer.material.color;
            color.a = 0;
            iceFXRenderer.material.color = color;
          } else {
            float alpha = iceFXRenderer.material.color.a - (dt * ALPHA_SPEED);
            Color color = iceFXRenderer.material.color;
            color.a = alpha;
            iceFXRenderer.material.color = color;
          };
        };
      };
    };
  }

  public virtual void Clear () {
    iceFXState = ZOMBIE;
  }

  public virtual void Main () {
  }

}
