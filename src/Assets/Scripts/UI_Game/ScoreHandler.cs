/*
 * Keeps the stage score, the running hit chain and end-of-stage combo statistics in static fields
 * that other classes read and write, and drives two combo labels. ComputeScore is called for each
 * scoring event: a combo hit multiplies the points by the chain length, restarts the chain timer
 * and pops the labels to their enlarged scale. Update runs each frame while enabled. It closes a
 * chain after more than HIT_MIN_TIME seconds without a hit, animates the labels, and sets
 * GeneratorHandler.generateStar at up to three score thresholds. Init clears counters but not the
 * star threshold, so ComputeDeltaStar must also run for each stage.
 */
using UnityEngine;

public class ScoreHandler : MonoBehaviour {
	
	/// <summary>
	/// Seconds since the last combo hit, restarted by ComputeScore and compared with HIT_MIN_TIME
	/// in Update.
	/// </summary>
	static public float comboTimer;
	/// <summary>
	/// Length of the current hit chain; zero means no chain is running.
	/// </summary>
	static public int currentHit;
	static public float totalScore;
	static public float lastTotalScore;
	static public float scoreToReach;
	/// <summary>
	/// One sixth of the stage score; the star thresholds are odd multiples of it.
	/// </summary>
	static public float deltaStarBase;
	/// <summary>
	/// Score at which the next star is requested; starts at deltaStarBase and grows by twice that
	/// after each star.
	/// </summary>
	static public float deltaStar;
	
	static public int starsGenerated;
	static public int numCombos;
	static public int numEnergy;
	static public int numStars;
	static public int maxHits;
	
	static public int ENERGY_MAX_COMBO_BONUS = 10;
	static public int ENERGY_MAX_HITS_BONUS = 10;
	static public int ENERGY_BONUS = 10;
	
	static public int STAGE_1_SCORE = 1000;
	static public int STAGE_2_SCORE = 1200;
	static public int STAGE_3_SCORE = 1400;
	static public int STAGE_4_SCORE = 1600;
	static public int STAGE_5_SCORE = 2000;
	static public int STAGE_6_SCORE = 2400;
	static public int STAGE_7_SCORE = 2600;
	static public int STAGE_8_SCORE = 4000;
	static public int STAGE_9_SCORE = 4000;
	static public int STAGE_10_SCORE = 4000;
	static public int STAGE_11_SCORE = 4500;
	static public int STAGE_12_SCORE = 5000;
	
	static public int STAGE_13_SCORE = 6000;
	static public int STAGE_14_SCORE = 7000;
	static public int STAGE_15_SCORE = 15000;
	static public int STAGE_16_SCORE = 10000;
	static public int STAGE_17_SCORE = 10000;
	
	static public int STAGE_18_SCORE = 11000;
	static public int STAGE_19_SCORE = 10000;
	static public int STAGE_20_SCORE = 10000;
	static public int STAGE_21_SCORE = 10000;
	static public int STAGE_22_SCORE = 15000;
	static public int STAGE_23_SCORE = 15000;
	static public int STAGE_24_SCORE = 15000;
	static public int STAGE_25_SCORE = 15000;
	static public int STAGE_26_SCORE = 15000;
	static public int STAGE_27_SCORE = 15000;
	static public int STAGE_28_SCORE = 15000;
	static public int STAGE_29_SCORE = 50000;
	static public int STAGE_30_SCORE = 30000;
	static public int STAGE_31_SCORE = 35000;
	static public int STAGE_32_SCORE = 35000;
	static public int STAGE_33_SCORE = 6000;
	static public int STAGE_34_SCORE = 6000;
	static public int STAGE_35_SCORE = 15000;
	static public int STAGE_36_SCORE = 15000;
	static public int STAGE_37_SCORE = 9000;
	static public int STAGE_38_SCORE = 9000;
	
	static public int STAGE_39_SCORE = 10000;
	static public int STAGE_40_SCORE = 10000;
	static public int STAGE_41_SCORE = 10000;
	static public int STAGE_42_SCORE = 10000;
	static public int STAGE_43_SCORE = 11000;
	static public int STAGE_44_SCORE = 12000;
	static public int STAGE_45_SCORE = 13000;
	static public int STAGE_46_SCORE = 14000;
	static public int STAGE_47_SCORE = 15000;
	
	static public int STAGE_48_SCORE = 18000;
	
	/// <summary>
	/// Label animation states held in textComboState.
	/// </summary>
	static public int SCALE_DOWN = 1;
	static public int FADE = 2;
	static public int IDLE = 3;
	
	static public float START_X_SCALE = 0.24f;
	static public float START_Y_SCALE = 0.16f;
	
	static public float START_X_SCALE2 = 0.45f;
	static public float START_Y_SCALE2 = 0.3f;
	
	/// <summary>
	/// Worked values: the END pair is 0.336 by 0.224 and the END SCALE2 pair is 0.72 by 0.48.
	/// </summary>
	static public float END_X_SCALE = START_X_SCALE * 1.4f;
	static public float END_Y_SCALE = START_Y_SCALE * 1.4f;
	
	static public float END_X_SCALE2 = START_X_SCALE2 * 1.6f;
	static public float END_Y_SCALE2 = START_Y_SCALE2 * 1.6f;
	
	/// <summary>
	/// A chain ends once more than this many seconds pass between hits.
	/// </summary>
	static public float HIT_MIN_TIME = 2f;
	
	static public int textComboState = IDLE;
	
	static public Transform textCombo;
	static public Transform textCombo2;
	
	static public GUIText comboGUIText;
	static public GUIText combo2GUIText;
	
	/// <summary>
	/// Scratch vector reused for the per-frame shrink steps; only x and y are written.
	/// </summary>
	static public Vector3 tmpVector = new Vector3(0,0,1f);
	
	public void Awake () {
		// Both objects must exist in the scene under these names, because the result of Find is
		// dereferenced at once.
		textCombo = GameObject.Find("textCombo").transform;
		textCombo2 = GameObject.Find("textCombo2").transform;
		
		comboGUIText = textCombo.guiText;
		combo2GUIText = textCombo2.guiText;
	}
	
	/// <summary>
	/// Re-enables the component and zeroes every counter for a new stage; scoreToReach stays 0
	/// until ComputeScoreToReach sets it again.
	/// </summary>
	public void Init() {
		enabled = true;
		
		comboTimer = 0;
		currentHit = lastHit = 0;
		
		totalScore = 0;
		lastTotalScore = totalScore;
		
		scoreToReach = 0;
		starsGenerated = 0;
		
		numCombos = 0;
		numEnergy = 0;
		numStars = 0;
		maxHits = 0;
		
		// textCombo goes back to the SCALE2 pair and textCombo2 to the smaller base pair, the same
		// sizes that ComputeScore and the SCALE_DOWN step settle on.
		textCombo.localScale = new Vector3(START_X_SCALE2,START_Y_SCALE2,1f);
		textCombo2.localScale = new Vector3(START_X_SCALE,START_Y_SCALE,1f);
		comboGUIText.text = string.Empty;
		showComboStat = false;
		
		tmpVector = new Vector3(0,0,1f);
	}
	
	/// <summary>
	/// When false, Update neither shrinks nor fades the labels, even if textComboState changes.
	/// </summary>
	static public bool showComboStat;
	/// <summary>
	/// Last chain length written to the label, so the text string is rebuilt only when the count
	/// changes.
	/// </summary>
	int lastHit;
	
	public void Update () {
		if (LoopHandler.gameInPause) return;
		float modifiedDeltaTime = Time.deltaTime;
		// Caps the step at 0.0625 s, so after a long frame the timers and animations advance as if
		// only 0.0625 s passed.
		if (modifiedDeltaTime >= 16f/256f) modifiedDeltaTime = 16f/256f;
		
		if (currentHit >= 1) {
			comboTimer += modifiedDeltaTime;
			
			if (currentHit != lastHit) {
				comboGUIText.text = string.Empty + currentHit;
				lastHit = currentHit;
			}
			
			if (comboTimer > HIT_MIN_TIME) {
				// Only chains of two or more hits count as a combo; a lone hit is dropped without
				// touching numCombos or maxHits.
				if (currentHit > 1) {
					numCombos ++;
					if (currentHit > maxHits) maxHits = currentHit;
				}
				
				comboTimer = 0;
				currentHit = lastHit = 0;
				// Sets the fade state even when showComboStat is false; in that case the state
				// just waits, because the animation block below is skipped.
				textComboState = FADE;
			}
		}
		
		if (showComboStat) {
			if (textComboState == SCALE_DOWN) {
				// Shrinks at 1 scale unit per second on each axis: going from 0.72 by 0.48 down to
				// 0.45 by 0.3 takes about 0.27 s on x and 0.18 s on y.
				tmpVector.x = tmpVector.y = modifiedDeltaTime;
				Vector3 comboScale = textCombo.localScale;
				// A step can overshoot below the target. The next frame's else branch then snaps
				// it to the exact constant, which is what lets the equality test below succeed.
				if (comboScale.x > START_X_SCALE2) comboScale.x -= tmpVector.x;
				else comboScale.x = START_X_SCALE2;
				
				if (comboScale.y > START_Y_SCALE2) comboScale.y -= tmpVector.y;
				else comboScale.y = START_Y_SCALE2;
				textCombo.localScale = comboScale;
				
				if (textCombo.localScale.x == START_X_SCALE2)
				if (textCombo.localScale.y == START_Y_SCALE2)
				textComboState = IDLE;
			}
			else if (textComboState == FADE) {
				// Shrinks at 0.6 units per second: textCombo2 at 0.24 wide reaches zero in about
				// 0.4 s, and textCombo at its resting 0.45 does so in 0.75 s.
				tmpVector.x = tmpVector.y = modifiedDeltaTime * 0.6f;
				Vector3 comboScale = textCombo.localScale;
				if (comboScale.x > 0) comboScale.x -= tmpVector.x;
				else comboScale.x = 0;
				
				if (comboScale.y > 0) comboScale.y -= tmpVector.y;
				else comboScale.y = 0;
				textCombo.localScale = comboScale;
				
				Vector3 combo2Scale = textCombo2.localScale;
				if (combo2Scale.x > 0) combo2Scale.x -= tmpVector.x;
				else combo2Scale.x = 0;
				
				if (combo2Scale.y > 0) combo2Scale.y -= tmpVector.y;
				else combo2Scale.y = 0;
				textCombo2.localScale = combo2Scale;
				
				// All four axes must have been snapped to exactly zero before the labels are
				// hidden and the animation stops.
				if (textCombo.localScale.x == 0)
				if (textCombo.localScale.y == 0)
				if (textCombo2.localScale.x == 0)
				if (textCombo2.localScale.y == 0) {
					tmpVector.x = tmpVector.y = 0f;
					textComboState = IDLE;
					showComboStat = false;
					comboGUIText.enabled = combo2GUIText.enabled = false;
				}
			}
		}
		
		lastTotalScore = totalScore;
		// Example for stage 1: deltaStarBase is 166, so stars are requested at 166, 498 and 830
		// points. At most one star is requested per frame, and none after the third until Init
		// resets starsGenerated.
		if (totalScore >= deltaStar)
		if (starsGenerated < 3) {
			GeneratorHandler.generateStar = true;
			deltaStar += 2 * deltaStarBase;
			starsGenerated++;
		}
	}
	
	/// <summary>
	/// Stops Update and hides the labels, but leaves the score and statistics in place so they can
	/// still be read.
	/// </summary>
	public void Clear() {
		enabled = false;
		
		comboGUIText.enabled = combo2GUIText.enabled = false;
	}
	
	/// <summary>
	/// Adds points for one scoring event. generateCombo takes precedence over isStar, so a call
	/// with both true is scored as a combo hit. Example: a base score of 10 as the third hit of a
	/// chain adds 3 × 10 = 30.
	/// </summary>
	static public void ComputeScore(int score, bool generateCombo, bool isStar) {
		if (generateCombo) {
			comboTimer = 0;
			currentHit++;
			int thisScore = currentHit * score;
			totalScore += thisScore;
			// numEnergy counts each combo hit, not each chain.
			numEnergy ++;
			
			Vector3 comboScale = textCombo.localScale;
			comboScale.x = END_X_SCALE2;
			comboScale.y = END_Y_SCALE2;
			textCombo.localScale = comboScale;
			Vector3 combo2Scale = textCombo2.localScale;
			combo2Scale.x = START_X_SCALE;
			combo2Scale.y = START_Y_SCALE;
			textCombo2.localScale = combo2Scale;
			textComboState = SCALE_DOWN;
			
			// Labels are shown only while the main loop is in its in-game update sub-state;
			// otherwise the points still count but the labels stay hidden.
			if (LoopHandler.loopMainState == LoopHandler.INGAME_STATE)
			if (LoopHandler.loopSubState == LoopHandler.UPDATE_STATE) {
				showComboStat = true;
				comboGUIText.enabled = combo2GUIText.enabled = true;
			}
		}
		else if (isStar) {
			totalScore += score;
			numStars ++;
		}
		else totalScore += score;
	}
	
	/// <summary>
	/// Maps levels 1 to 48 to their target score; any other level leaves scoreToReach unchanged.
	/// </summary>
	static public void ComputeScoreToReach(int level) {
		switch (level) {
		case 1 : scoreToReach = STAGE_1_SCORE; break;
		case 2 : scoreToReach = STAGE_2_SCORE; break;
		case 3 : scoreToReach = STAGE_3_SCORE; break;
		case 4 : scoreToReach = STAGE_4_SCORE; break;
		case 5 : scoreToReach = STAGE_5_SCORE; break;
		case 6 : scoreToReach = STAGE_6_SCORE; break;
		case 7 : scoreToReach = STAGE_7_SCORE; break;
		case 8 : scoreToReach = STAGE_8_SCORE; break;
		case 9 : scoreToReach = STAGE_9_SCORE; break;
		case 10 : scoreToReach = STAGE_10_SCORE; break;
		case 11 : scoreToReach = STAGE_11_SCORE; break;
		case 12 : scoreToReach = STAGE_12_SCORE; break;
		case 13 : scoreToReach = STAGE_13_SCORE; break;
		case 14 : scoreToReach = STAGE_14_SCORE; break;
		case 15 : scoreToReach = STAGE_15_SCORE; break;
		case 16 : scoreToReach = STAGE_16_SCORE; break;
		case 17 : scoreToReach = STAGE_17_SCORE; break;
		case 18 : scoreToReach = STAGE_18_SCORE; break;
		case 19 : scoreToReach = STAGE_19_SCORE; break;
		case 20 : scoreToReach = STAGE_20_SCORE; break;
		case 21 : scoreToReach = STAGE_21_SCORE; break;
		case 22 : scoreToReach = STAGE_22_SCORE; break;
		case 23 : scoreToReach = STAGE_23_SCORE; break;
		case 24 : scoreToReach = STAGE_24_SCORE; break;
		case 25 : scoreToReach = STAGE_25_SCORE; break;
		case 26 : scoreToReach = STAGE_26_SCORE; break;
		case 27 : scoreToReach = STAGE_27_SCORE; break;
		case 28 : scoreToReach = STAGE_28_SCORE; break;
		case 29 : scoreToReach = STAGE_29_SCORE; break;
		case 30 : scoreToReach = STAGE_30_SCORE; break;
		case 31 : scoreToReach = STAGE_31_SCORE; break;
		case 32 : scoreToReach = STAGE_32_SCORE; break;
		case 33 : scoreToReach = STAGE_33_SCORE; break;
		case 34 : scoreToReach = STAGE_34_SCORE; break;
		case 35 : scoreToReach = STAGE_35_SCORE; break;
		case 36 : scoreToReach = STAGE_36_SCORE; break;
		case 37 : scoreToReach = STAGE_37_SCORE; break;
		case 38 : scoreToReach = STAGE_38_SCORE; break;
		case 39 : scoreToReach = STAGE_39_SCORE; break;
		case 40 : scoreToReach = STAGE_40_SCORE; break;
		case 41 : scoreToReach = STAGE_41_SCORE; break;
		case 42 : scoreToReach = STAGE_42_SCORE; break;
		case 43 : scoreToReach = STAGE_43_SCORE; break;
		case 44 : scoreToReach = STAGE_44_SCORE; break;
		case 45 : scoreToReach = STAGE_45_SCORE; break;
		case 46 : scoreToReach = STAGE_46_SCORE; break;
		case 47 : scoreToReach = STAGE_47_SCORE; break;
		case 48 : scoreToReach = STAGE_48_SCORE; break;
		}
	}
	
	/// <summary>
	/// Divides in integers before storing, so STAGE_7_SCORE 2600 gives 433, not 433.33. A level
	/// outside 1 to 48 keeps the previous base but still resets deltaStar to it.
	/// </summary>
	static public void ComputeDeltaStar(int level) {
		switch (level) {
		case 1 : deltaStarBase = STAGE_1_SCORE / 6; break;
		case 2 : deltaStarBase = STAGE_2_SCORE / 6; break;
		case 3 : deltaStarBase = STAGE_3_SCORE / 6; break;
		case 4 : deltaStarBase = STAGE_4_SCORE / 6; break;
		case 5 : deltaStarBase = STAGE_5_SCORE / 6; break;
		case 6 : deltaStarBase = STAGE_6_SCORE / 6; break;
		case 7 : deltaStarBase = STAGE_7_SCORE / 6; break;
		case 8 : deltaStarBase = STAGE_8_SCORE / 6; break;
		case 9 : deltaStarBase = STAGE_9_SCORE / 6; break;
		case 10 : deltaStarBase = STAGE_10_SCORE / 6; break;
		case 11 : deltaStarBase = STAGE_11_SCORE / 6; break;
		case 12 : deltaStarBase = STAGE_12_SCORE / 6; break;
		case 13 : deltaStarBase = STAGE_13_SCORE / 6; break;
		case 14 : deltaStarBase = STAGE_14_SCORE / 6; break;
		case 15 : deltaStarBase = STAGE_15_SCORE / 6; break;
		case 16 : deltaStarBase = STAGE_16_SCORE / 6; break;
		case 17 : deltaStarBase = STAGE_17_SCORE / 6; break;
		case 18 : deltaStarBase = STAGE_18_SCORE / 6; break;
		case 19 : deltaStarBase = STAGE_19_SCORE / 6; break;
		case 20 : deltaStarBase = STAGE_20_SCORE / 6; break;
		case 21 : deltaStarBase = STAGE_21_SCORE / 6; break;
		case 22 : deltaStarBase = STAGE_22_SCORE / 6; break;
		case 23 : deltaStarBase = STAGE_23_SCORE / 6; break;
		case 24 : deltaStarBase = STAGE_24_SCORE / 6; break;
		case 25 : deltaStarBase = STAGE_25_SCORE / 6; break;
		case 26 : deltaStarBase = STAGE_26_SCORE / 6; break;
		case 27 : deltaStarBase = STAGE_27_SCORE / 6; break;
		case 28 : deltaStarBase = STAGE_28_SCORE / 6; break;
		case 29 : deltaStarBase = STAGE_29_SCORE / 6; break;
		case 30 : deltaStarBase = STAGE_30_SCORE / 6; break;
		case 31 : deltaStarBase = STAGE_31_SCORE / 6; break;
		case 32 : deltaStarBase = STAGE_32_SCORE / 6; break;
		case 33 : deltaStarBase = STAGE_33_SCORE / 6; break;
		case 34 : deltaStarBase = STAGE_34_SCORE / 6; break;
		case 35 : deltaStarBase = STAGE_35_SCORE / 6; break;
		case 36 : deltaStarBase = STAGE_36_SCORE / 6; break;
		case 37 : deltaStarBase = STAGE_37_SCORE / 6; break;
		case 38 : deltaStarBase = STAGE_38_SCORE / 6; break;
		case 39 : deltaStarBase = STAGE_39_SCORE / 6; break;
		case 40 : deltaStarBase = STAGE_40_SCORE / 6; break;
		case 41 : deltaStarBase = STAGE_41_SCORE / 6; break;
		case 42 : deltaStarBase = STAGE_42_SCORE / 6; break;
		case 43 : deltaStarBase = STAGE_43_SCORE / 6; break;
		case 44 : deltaStarBase = STAGE_44_SCORE / 6; break;
		case 45 : deltaStarBase = STAGE_45_SCORE / 6; break;
		case 46 : deltaStarBase = STAGE_46_SCORE / 6; break;
		case 47 : deltaStarBase = STAGE_47_SCORE / 6; break;
		case 48 : deltaStarBase = STAGE_48_SCORE / 6; break;
		}
		deltaStar = deltaStarBase;
	}
	
	/// <summary>
	/// Counts a chain that is still running, using the same two-hit rule as Update; it does not
	/// reset currentHit or comboTimer.
	/// </summary>
	static public void FlushCombosStat() {
		if (currentHit > 1) {
			numCombos ++;
			if (currentHit > maxHits) maxHits = currentHit;
		}
	}
}
