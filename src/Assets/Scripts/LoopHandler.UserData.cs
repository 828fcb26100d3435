/*
 * Loads saved settings and progress from PlayerPrefs into LoopHandler's fields, and resets them.
 * InitUserData reads stage unlocks and stars, then derives six world values by treating each run
 * of eight consecutive stages as one world, so StageHandler.STAGES_COUNT must be at least 48.
 * ClearUserData wipes PlayerPrefs, keeps the first-launch flag, reloads through InitUserData, then
 * refreshes buttons and audio.
 */
using UnityEngine;

// Handles the loop in which to press the system / sound
// buttons to loop through all states

public partial class LoopHandler : MonoBehaviour {

	void InitUserData ()
	{
		if (PlayerPrefs.GetInt("first_launch", 0) == 0)
			PlayerPrefs.SetInt("first_launch", 1);

		enableHowToPlay = PlayerPrefs.GetInt("howToOn", 1);
		enableMusic = PlayerPrefs.GetInt("musicOn", 1);
		enableSound = PlayerPrefs.GetInt("soundOn", 1);

		int i = 0;

		int k = 0;

		bool allUnlocked = true;
		// A stored 1 is rewritten to 0, so howToOn is switched off only when all 17 entries hold a
		// value other than 0 or 1.
		howToTextsNeededList = new int[17];
		for (i=0; i<howToTextsNeededList.Length; i++)
		{
			// Once this is 0 it stays 0
			howToTextsNeededList[i] = PlayerPrefs.GetInt("howTo" + (i+1) + "-show", 0);

			// Setting to 0, sometimes bool 0 or 1 error
			if (howToTextsNeededList[i] == 1)
				howToTextsNeededList[i] = 0;

			// 1 means display text, 0 means dont
			if (howToTextsNeededList[i] == 0)
				allUnlocked = false;
		}

		// Turn this off since no other texts appear!
		if (allUnlocked)
		{
			enableHowToPlay = 0;
			PlayerPrefs.SetInt("howToOn", enableHowToPlay);
		}

		i=0;

		// STAGES
		stagesUnlockedList = new int[StageHandler.STAGES_COUNT];
		for (i=0; i<stagesUnlockedList.Length; i++)
		{
			stagesUnlockedList[i] = PlayerPrefs.GetInt("stage" + (i+1) + "-unlock", 0);
			// The first stage counts as unlocked even with no saved key.
			if (i==0 && stagesUnlockedList[i] == 0)
				stagesUnlockedList[i] = 1;
		}
		
		i=0;
		k=0;

		// WORLDS
		worldsUnlockedList = new int[6];
		for (i=0; i<worldsUnlockedList.Length; i++)
		{
			// World i takes the unlock state of its first stage, for example i=2 reads index 16,
			// "stage17-unlock".
			worldsUnlockedList[i] = stagesUnlockedList[k];
			if (i==0 && worldsUnlockedList[i] == 0)
				worldsUnlockedList[i] = 1;
			k+=8;
		}

		i=0;

		// STAGES
		stagesStarsCollectedList = new int[StageHandler.STAGES_COUNT];
		for (i=0; i<stagesStarsCollectedList.Length; i++)
			stagesStarsCollectedList[i] = PlayerPrefs.GetInt("stage" + (i+1) + "-stars", 0);
		
		i=0;
		k=0;

		// WORLDS
		worldsStarsCollectedList = new int[6];

		int totalStars = 0;
		for (i=0; i<worldsStarsCollectedList.Length; i++)
		{
			// For i=1 this sums stage indices 8 to 15.
			totalStars = stagesStarsCollectedList[k]+stagesStarsCollectedList[k+1]+stagesStarsCollectedList[k+2]+
				stagesStarsCollectedList[k+3]+stagesStarsCollectedList[k+4]+stagesStarsCollectedList[k+5]+
				stagesStarsCollectedList[k+6]+stagesStarsCollectedList[k+7];	

			worldsStarsCollectedList[i] = totalStars;
			k+=8;
		}

		// On any other platform isContent1Unlocked keeps its current value.
		if (devicePlatform == PLATFORM_ANDROID)
		{
			if (PlayerPrefs.GetInt("content_1_no.ads", 0) == 0)
				isContent1Unlocked = false;
			else
				isContent1Unlocked = true;
		}
		else if (devicePlatform == PLATFORM_IOS)
		{
			if (PlayerPrefs.GetInt("rainbow_trail_content_1_no.ads", 0) == 0)
				isContent1Unlocked = false;
			else
				isContent1Unlocked = true;
		}

		PlayerPrefs.Save();
	}

	void ClearUserData ()
	{
		// first_launch is saved before DeleteAll and written back after it.
		int temp = PlayerPrefs.GetInt("first_launch", 0);
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("first_launch", temp);

		// With the keys deleted, music, sound and how-to default back to 1 here.
		InitUserData();
		
		SocialGaming.ClearSocialGamingData();

		if (devicePlatform == PLATFORM_ANDROID)
		{
			EtceteraAndroid.resetAskForReview();
		}
		else if (devicePlatform == PLATFORM_IOS)
		{
		}

		// Only the on textures are set, so a 0 flag leaves its button texture unchanged.
		if (enableMusic == 1)
			buttonMusicRenderer.material.mainTexture = buttonMusicOnTex;
		if (enableSound == 1)
			buttonSoundRenderer.material.mainTexture = buttonSoundOnTex;
		if (enableHowToPlay == 1)
			buttonHowToRenderer.material.mainTexture = buttonHowToOnTex;

		if (enableSound == 1)
			AudioManager.PlaySoundFX(AudioManager.UI_CLEAR_DATA);
		
		if (enableMusic == 1)
			AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
    
    buttonClearScript.buttonPressed();
	}
}
