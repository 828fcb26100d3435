using UnityEngine;

// The shoot counter's pop when shots come back: it grows at once, then shrinks back to the scale LoopHandler
// gives it, as ScoreHandler does with the combo text.
[System.Serializable]
public class TextShootCounterHandler : MonoBehaviour {

  Transform counterTransform;

  public virtual void Awake () {
    counterTransform = transform;
  }

  public virtual void Init () {
    enabled = true;
    counterTransform.localScale = new Vector3(ScoreHandler.END_X_SCALE, ScoreHandler.END_Y_SCALE, 1f);
  }

  public virtual void Update () {
    if (LoopHandler.gameInPause) {
      return;
    };
    var dt = Time.deltaTime;
    if (dt >= 0.0625f) {
      dt = 0.0625f;
    };
    Vector3 counterScale = counterTransform.localScale;
    if (counterScale.x > ScoreHandler.START_X_SCALE) {
      counterScale.x -= dt;
    };
    if (counterScale.x <= ScoreHandler.START_X_SCALE) {
      counterScale.x = ScoreHandler.START_X_SCALE;
    };
    if (counterScale.y > ScoreHandler.START_Y_SCALE) {
      counterScale.y -= dt;
    };
    if (counterScale.y <= ScoreHandler.START_Y_SCALE) {
      counterScale.y = ScoreHandler.START_Y_SCALE;
    };
    counterTransform.localScale = counterScale;
    if (counterScale.x == ScoreHandler.START_X_SCALE && counterScale.y == ScoreHandler.START_Y_SCALE) {
      enabled = false;
    };
  }

}
