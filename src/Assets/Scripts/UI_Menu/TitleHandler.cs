/*
 * Each unpaused frame, angle grows by the frame time (capped at 0.0625 s) times PULSE_SPEED, and
 * the x and y scale become the Awake scale times 1 plus sin(angle) times PULSE_SIZE.
 */
using UnityEngine;

// Animates the main menu's title while LoopHandler keeps it enabled: the title breathes.
[System.Serializable]
public class TitleHandler : MonoBehaviour {

  [System.NonSerialized]
  public static float PULSE_SPEED = 2f;

  [System.NonSerialized]
  public static float PULSE_SIZE = 0.04f;

  Transform titleTransform;

  Vector3 baseScale;

  float angle = 0;

  public virtual void Awake () {
    titleTransform = transform;
    baseScale = titleTransform.localScale;
  }

  public virtual void Update () {
    if (LoopHandler.gameInPause) {
      return;
    };
    var dt = Time.deltaTime;
    if (dt >= 0.0625f) {
      dt = 0.0625f;
    };
    angle += dt * PULSE_SPEED;
    // At PULSE_SIZE 0.04 the factor swings from 0.96 to 1.04, while z keeps its base value.
    float pulse = 1f + (Mathf.Sin(angle) * PULSE_SIZE);
    titleTransform.localScale = new Vector3(baseScale.x * pulse, baseScale.y * pulse, baseScale.z);
  }

}
