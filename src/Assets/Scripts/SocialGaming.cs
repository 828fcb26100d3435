/*
 * Keeps the player's achievement progress in static tables and reports it through Unity's Social
 * API. InitGameSession must run first: it reads the stored energy total, allocates the tables and,
 * unless the service is NONE, starts sign-in, whose callback sets state. Game events feed
 * UpdateLevelProgression or UpdateAchievementsData, which turn the energy total, stages cleared
 * and stars won into percentages and mark LoopHandler.achievementsUnlocked. UpdateSocialGaming
 * then sends only the growth.
 */
using UnityEngine;

// The game's link to the platform's social gaming service (Google Play Games on Android, Game Center on iOS)
// through Unity's Social API: sign-in, achievements from what the game counts, and level progression.
public class SocialGaming {

  [System.NonSerialized]
  public static int NONE = -1;

  [System.NonSerialized]
  public static int CONNECTED = 1;

  [System.NonSerialized]
  public static int PLAY_GAMES = 2;

  [System.NonSerialized]
  public static int GAME_CENTER = 3;

  [System.NonSerialized]
  public static int state = NONE;

  [System.NonSerialized]
  public static int service = NONE;

  // energies absorbed over all the games, kept in PlayerPrefs
  [System.NonSerialized]
  public static int totalEnergy;

  [System.NonSerialized]
  public static string[] ACHIEVEMENT_IDS = { "energy_100", "energy_1000", "energy_5000", "stages_8", "stages_24", "stages_48", "stars_24", "stars_72", "stars_144" };

  /// <summary>
  /// Parallel to ACHIEVEMENT_IDS: three goals each for energy, stages cleared and stars.
  /// </summary>
  [System.NonSerialized]
  public static int[] ACHIEVEMENT_GOALS = { 100, 1000, 5000, 8, 24, 48, 24, 72, 144 };

  // stars won in each stage cleared, -1 while not cleared
  [System.NonSerialized]
  public static int[] levelStars;

  [System.NonSerialized]
  public static double[] progress;

  /// <summary>
  /// The last progress the service confirmed for each achievement.
  /// </summary>
  [System.NonSerialized]
  public static double[] reported;

  public static void InitGameSession (int socialService) {
    service = socialService;
    totalEnergy = PlayerPrefs.GetInt("social_total_energy", 0);
    ClearProgress();
    if (service == NONE) {
      state = NONE;
      return;
    };
    SignIn();
  }

  static void SignIn () {
    // The callback sets state, so a failed sign-in leaves it at NONE, and the next
    // ShowAchievements or CheckConnectionToGooglePlus tries again.
    Social.localUser.Authenticate(success => state = success ? CONNECTED : NONE);
  }

  static void ClearProgress () {
    levelStars = new int[StageHandler.STAGES_COUNT];
    for (int i = 0; i < levelStars.Length; i++) {
      levelStars[i] = -1;
    };
    progress = new double[ACHIEVEMENT_IDS.Length];
    reported = new double[ACHIEVEMENT_IDS.Length];
    LoopHandler.achievementsUnlocked = new bool[ACHIEVEMENT_IDS.Length];
  }

  public static void CheckConnectionToGooglePlus () {
    if (service == PLAY_GAMES && state != CONNECTED) {
      SignIn();
    };
  }

  public static void ShowAchievements () {
    if (state == CONNECTED) {
      Social.ShowAchievementsUI();
    } else {
      SignIn();
    };
  }

  public static void UpdateLevelProgression (int stage, int stars) {
    // Stages count from 1, and only a better star count replaces the stored one.
    if (stars > levelStars[stage - 1]) {
      levelStars[stage - 1] = stars;
    };
    UpdateAchievementsData();
  }

  public static void UpdateAchievementsData () {
    PlayerPrefs.SetInt("social_total_energy", totalEnergy);
    int stagesCleared = 0;
    int stars = 0;
    for (int i = 0; i < levelStars.Length; i++) {
      if (levelStars[i] >= 0) {
        stagesCleared++;
        stars += levelStars[i];
      };
    };
    int[] counts = { totalEnergy, totalEnergy, totalEnergy, stagesCleared, stagesCleared, stagesCleared, stars, stars, stars };
    for (int i = 0; i < progress.Length; i++) {
      // Percent, capped at 100: a total of 250 energy gives 100 for energy_100, 25 for energy_1000
      // and 5 for energy_5000.
      progress[i] = Mathf.Min(100f, 100f * counts[i] / ACHIEVEMENT_GOALS[i]);
      LoopHandler.achievementsUnlocked[i] = progress[i] >= 100;
    };
  }

  // sends what has grown since it was last reported
  public static void UpdateSocialGaming () {
    for (int i = 0; i < progress.Length; i++) {
      if (progress[i] > reported[i]) {
        // A copy of i for the callback, which may run after the loop has moved on.
        int index = i;
        Social.ReportProgress(ACHIEVEMENT_IDS[i], progress[i], success => {
          if (success) {
            reported[index] = progress[index];
          };
        });
      };
    };
  }

  public static void ClearSocialGamingData () {
    totalEnergy = 0;
    if (service != NONE) {
      ClearProgress();
    };
  }

  // without a social service the progress tables are of no use
  public static void UnloadUnusedGameAssets () {
    if (service == NONE) {
      levelStars = null;
      progress = null;
      reported = null;
    };
  }

}
