using UnityEngine;

// The life of a stage: starts the score, the cannon, the line and the generator, asks for the stage-clear
// panel once the score reaches the stage's target, and takes them all down again.
[System.Serializable]
public class StageHandler : MonoBehaviour {

  [System.NonSerialized]
  public static int NONE = -1;

  [System.NonSerialized]
  public static int UPDATING = 1;

  [System.NonSerialized]
  public static int ZOMBIE = 2;

  [System.NonSerialized]
  public static int STAGES_COUNT = 48;

  // the gravity that makes the elements fall, stronger as the stages go; with the elements' drag of 3 an energy
  // takes about 40 s from the top of the stage to the line on stage 1, and about 25 s on stage 48
  [System.NonSerialized]
  public static float FALL_GRAVITY = 0.3f;

  [System.NonSerialized]
  public static float FALL_GRAVITY_STEP = 0.005f;

  [System.NonSerialized]
  public static int stageState = NONE;

  [System.NonSerialized]
  public static int currentWorld = NONE;

  [System.NonSerialized]
  public static int currentStage = NONE;

  public ScoreHandler scoreScript;

  public CannonHandler cannonScript;

  public LineHandler lineScript;

  public GeneratorHandler generatorScript;

  // the menus give the stage's number in its world (1-8): from here on it is the stage itself (1-48)
  public virtual void Init (bool loadAssets) {
    currentStage += 8 * (currentWorld - 1);
    if (loadAssets) {
      AudioManager.LoadInGameAssets();
      cannonScript.LoadInGameAssets();
      lineScript.LoadInGameAssets();
      generatorScript.LoadInGameAssets();
    }
    scoreScript.Init();
    ScoreHandler.ComputeScoreToReach(currentStage);
    ScoreHandler.ComputeDeltaStar(currentStage);
    Physics.gravity = new Vector3(0f, -(FALL_GRAVITY + FALL_GRAVITY_STEP * currentStage), 0f);
    cannonScript.Init();
    lineScript.Init();
    generatorScript.Init();
    stageState = UPDATING;
  }

  public virtual void Update () {
    if (LoopHandler.gameInPause) {
      return;
    };
    if (stageState == UPDATING) {
      if (ScoreHandler.totalScore >= ScoreHandler.scoreToReach && LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE && !LoopHandler.needGameoverState && !LoopHandler.needStageclearState && !LoopHandler.needPauseState) {
        LoopHandler.needStageclearState = true;
      };
    } else {
      if (stageState == ZOMBIE && CannonHandler.cannonState == CannonHandler.NONE && !lineScript.enabled) {
        stageState = NONE;
      };
    };
  }

  public virtual void Clear () {
    scoreScript.Clear();
    cannonScript.Clear(false);
    lineScript.Clear(false);
    generatorScript.Clear();
    stageState = ZOMBIE;
  }

  // on the way to the menu the in-game assets go; a retry keeps them
  public virtual void ClearFinal (bool toMenu) {
    if (toMenu) {
      AudioManager.UnloadInGameAssets();
      cannonScript.UnloadInGameAssets();
      lineScript.UnloadInGameAssets();
      generatorScript.UnloadInGameAssets();
    };
  }

  public virtual void CleanUp () {
    Resources.UnloadUnusedAssets();
    System.GC.Collect();
  }

}
