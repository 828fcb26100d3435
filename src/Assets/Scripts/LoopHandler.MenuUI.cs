/*
 * Drives the menu side of LoopHandler: it turns app-pause events into a pause request, refreshes
 * the world and stage select screens from the static progress tables, reports cleared stages to
 * SocialGaming, and drops platform-specific assets. The stage methods share one indexing rule:
 * world w, read from StageHandler.currentWorld and starting at 1, owns eight consecutive slots
 * beginning at (w*8)-8, so world 1 uses 0..7 and world 2 uses 8..15. stagesUnlockedList treats 0
 * as locked and any value of 1 or more as unlocked, while stagesStarsCollectedList holds 0 to 3
 * stars per stage. currentWorld must be set before the stage refreshes run, because all of them
 * read it directly.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
	/// <summary>
	/// Unity calls this when the app is backgrounded or restored. A pause is only requested while
	/// the game is in its in-game update substate and not already paused. The request is skipped if
	/// a game-over, stage-clear or pause transition is already pending, so those transitions are
	/// not overwritten. A call with pause false (the app coming back) changes nothing, so the game
	/// stays paused until it is resumed by other means.
	/// </summary>
	public virtual void OnApplicationPause(bool pause)
	{
		//Pause Toggled Outside Loopcycle
		if(loopMainState == INGAME_STATE && loopSubState == UPDATE_STATE && gameInPause == false)
		{
			//Pause Game Automatically
			if(pause == true && needGameoverState == false && needStageclearState == false && needPauseState == false)
			{
				// Only raises the request flag; the actual pause is not entered inside this
				// callback.
				needPauseState = true;
			}
		}
	}
	
	public virtual void OnApplicationQuit()
	{
		if(devicePlatform == PLATFORM_ANDROID)
		{
			return;
		}
	}
	
	/// <summary>
	/// Only an unlock value of exactly 0 shows the padlock; any other value, including 2, hides it.
	/// The index is currentWorldSnapshot, not StageHandler.currentWorld, so the two values must
	/// point at the same world for the screens to agree.
	/// </summary>
	private void UpdateMenuUIWorldsPadlock()
	{
		if(LoopHandler.worldsUnlockedList[currentWorldSnapshot] == 0)
		{
			eWorldPadlockRenderer.enabled = true;
		}
		else
		{
			eWorldPadlockRenderer.enabled = false;
		}
	}
	
	private void UpdateMenuUIWorldsStarsCollected()
	{
		// The string.Empty prefix forces string concatenation of the count. The fixed 24 equals 8
		// stages times 3 stars, so a world with 5 stars shows "5-24".
		textWorldStarsCollected.text = string.Empty + worldsStarsCollectedList[currentWorldSnapshot] + "-24";
	}
	
	/// <summary>
	/// Sets a locked or unlocked texture on each of the eight stage buttons. Button n reads index
	/// (w*8)-9+n, so in world 2 the buttons read 8 to 15. A currentWorld of 0 would produce indices
	/// -8 to -1 and the lookup would throw.
	/// </summary>
	private void UpdateMenuUIStagesUnlocked()
	{
		//test stage01
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 8] >= 1)
		{
			buttonStage01Renderer.material.mainTexture = buttonStageUnlockedTex;
		}
		else
		{
			// Both branches assign a texture because the material keeps whatever was set last, and
			// the previously shown world would otherwise leave stale textures behind.
			buttonStage01Renderer.material.mainTexture = buttonStageLockedTex;
		}
		//test stage02
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 7] >= 1)
		{
			buttonStage02Renderer.material.mainTexture = buttonStageUnlockedTex;
		}
		else
		{
			buttonStage02Renderer.material.mainTexture = buttonStageLockedTex;
		}
		//test stage03
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 6] >= 1)
		{
			buttonStage03Renderer.material.mainTexture = buttonStageUnlockedTex;
		}
		else
		{
			buttonStage03Renderer.material.mainTexture = buttonStageLockedTex;
		}
		//test stage04
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 5] >= 1)
		{
			buttonStage04Renderer.material.mainTexture = buttonStageUnlockedTex;
		}
		else
		{
			buttonStage04Renderer.material.mainTexture = buttonStageLockedTex;
		}
		//test stage05
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 4] >= 1)
		{
			buttonStage05Renderer.material.mainTexture = buttonStageUnlockedTex;
		}
		else
		{
			buttonStage05Renderer.material.mainTexture = buttonStageLockedTex;
		}
		//test stage06
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 3] >= 1)
		{
			buttonStage06Renderer.material.mainTexture = buttonStageUnlockedTex;
		}
		else
		{
			buttonStage06Renderer.material.mainTexture = buttonStageLockedTex;
		}
		//test stage07
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 2] >= 1)
		{
			buttonStage07Renderer.material.mainTexture = buttonStageUnlockedTex;
		}
		else
		{
			buttonStage07Renderer.material.mainTexture = buttonStageLockedTex;
		}
		//test stage08
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 1] >= 1)
		{
			buttonStage08Renderer.material.mainTexture = buttonStageUnlockedTex;
		}
		else
		{
			buttonStage08Renderer.material.mainTexture = buttonStageLockedTex;
		}
	}
	
	/// <summary>
	/// For each unlocked stage, shows three star renderers and fills the first n of them, where n
	/// is the stored star count. Locked stages have all three renderers hidden. A count outside 0
	/// to 3 enables the renderers but leaves their textures as they were from the last refresh.
	/// </summary>
	private void UpdateMenuUIStagesStars()
	{
		//test stage01star
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 8] >= 1)
		{
			// Renderers are re-enabled on every call because a locked stage from an earlier
			// refresh may have disabled them.
			eStage01Star1Renderer.enabled = true;
			eStage01Star2Renderer.enabled = true;
			eStage01Star3Renderer.enabled = true;
			// Example: in world 1 with 2 stars stored at index 0, the branch below that tests for
			// 2 runs, filling stars 1 and 2 and leaving star 3 empty.
			if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 8] == 0)
			{
				eStage01Star1Renderer.material.mainTexture = emptyStarTexture;
				eStage01Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage01Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 8] == 1)
			{
				eStage01Star1Renderer.material.mainTexture = fillStarTexture;
				eStage01Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage01Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 8] == 2)
			{
				eStage01Star1Renderer.material.mainTexture = fillStarTexture;
				eStage01Star2Renderer.material.mainTexture = fillStarTexture;
				eStage01Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 8] == 3)
			{
				eStage01Star1Renderer.material.mainTexture = fillStarTexture;
				eStage01Star2Renderer.material.mainTexture = fillStarTexture;
				eStage01Star3Renderer.material.mainTexture = fillStarTexture;
			}
		}
		else
		{
			// Locked stages hide their stars instead of showing three empty ones, so the texture
			// assignments are skipped for them.
			eStage01Star1Renderer.enabled = false;
			eStage01Star2Renderer.enabled = false;
			eStage01Star3Renderer.enabled = false;
		}
		//test stage02star
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 7] >= 1)
		{
			eStage02Star1Renderer.enabled = true;
			eStage02Star2Renderer.enabled = true;
			eStage02Star3Renderer.enabled = true;
			if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 7] == 0)
			{
				eStage02Star1Renderer.material.mainTexture = emptyStarTexture;
				eStage02Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage02Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 7] == 1)
			{
				eStage02Star1Renderer.material.mainTexture = fillStarTexture;
				eStage02Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage02Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 7] == 2)
			{
				eStage02Star1Renderer.material.mainTexture = fillStarTexture;
				eStage02Star2Renderer.material.mainTexture = fillStarTexture;
				eStage02Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 7] == 3)
			{
				eStage02Star1Renderer.material.mainTexture = fillStarTexture;
				eStage02Star2Renderer.material.mainTexture = fillStarTexture;
				eStage02Star3Renderer.material.mainTexture = fillStarTexture;
			}
		}
		else
		{
			eStage02Star1Renderer.enabled = false;
			eStage02Star2Renderer.enabled = false;
			eStage02Star3Renderer.enabled = false;
		}
		//test stage03star
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 6] >= 1)
		{
			eStage03Star1Renderer.enabled = true;
			eStage03Star2Renderer.enabled = true;
			eStage03Star3Renderer.enabled = true;
			if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 6] == 0)
			{
				eStage03Star1Renderer.material.mainTexture = emptyStarTexture;
				eStage03Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage03Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 6] == 1)
			{
				eStage03Star1Renderer.material.mainTexture = fillStarTexture;
				eStage03Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage03Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 6] == 2)
			{
				eStage03Star1Renderer.material.mainTexture = fillStarTexture;
				eStage03Star2Renderer.material.mainTexture = fillStarTexture;
				eStage03Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 6] == 3)
			{
				eStage03Star1Renderer.material.mainTexture = fillStarTexture;
				eStage03Star2Renderer.material.mainTexture = fillStarTexture;
				eStage03Star3Renderer.material.mainTexture = fillStarTexture;
			}
		}
		else
		{
			eStage03Star1Renderer.enabled = false;
			eStage03Star2Renderer.enabled = false;
			eStage03Star3Renderer.enabled = false;
		}
		//test stage04star
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 5] >= 1)
		{
			eStage04Star1Renderer.enabled = true;
			eStage04Star2Renderer.enabled = true;
			eStage04Star3Renderer.enabled = true;
			if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 5] == 0)
			{
				eStage04Star1Renderer.material.mainTexture = emptyStarTexture;
				eStage04Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage04Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 5] == 1)
			{
				eStage04Star1Renderer.material.mainTexture = fillStarTexture;
				eStage04Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage04Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 5] == 2)
			{
				eStage04Star1Renderer.material.mainTexture = fillStarTexture;
				eStage04Star2Renderer.material.mainTexture = fillStarTexture;
				eStage04Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 5] == 3)
			{
				eStage04Star1Renderer.material.mainTexture = fillStarTexture;
				eStage04Star2Renderer.material.mainTexture = fillStarTexture;
				eStage04Star3Renderer.material.mainTexture = fillStarTexture;
			}
		}
		else
		{
			eStage04Star1Renderer.enabled = false;
			eStage04Star2Renderer.enabled = false;
			eStage04Star3Renderer.enabled = false;
		}
		//test stage05star
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 4] >= 1)
		{
			eStage05Star1Renderer.enabled = true;
			eStage05Star2Renderer.enabled = true;
			eStage05Star3Renderer.enabled = true;
			if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 4] == 0)
			{
				eStage05Star1Renderer.material.mainTexture = emptyStarTexture;
				eStage05Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage05Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 4] == 1)
			{
				eStage05Star1Renderer.material.mainTexture = fillStarTexture;
				eStage05Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage05Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 4] == 2)
			{
				eStage05Star1Renderer.material.mainTexture = fillStarTexture;
				eStage05Star2Renderer.material.mainTexture = fillStarTexture;
				eStage05Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 4] == 3)
			{
				eStage05Star1Renderer.material.mainTexture = fillStarTexture;
				eStage05Star2Renderer.material.mainTexture = fillStarTexture;
				eStage05Star3Renderer.material.mainTexture = fillStarTexture;
			}
		}
		else
		{
			eStage05Star1Renderer.enabled = false;
			eStage05Star2Renderer.enabled = false;
			eStage05Star3Renderer.enabled = false;
		}
		//test stage06star
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 3] >= 1)
		{
			eStage06Star1Renderer.enabled = true;
			eStage06Star2Renderer.enabled = true;
			eStage06Star3Renderer.enabled = true;
			if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 3] == 0)
			{
				eStage06Star1Renderer.material.mainTexture = emptyStarTexture;
				eStage06Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage06Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 3] == 1)
			{
				eStage06Star1Renderer.material.mainTexture = fillStarTexture;
				eStage06Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage06Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 3] == 2)
			{
				eStage06Star1Renderer.material.mainTexture = fillStarTexture;
				eStage06Star2Renderer.material.mainTexture = fillStarTexture;
				eStage06Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 3] == 3)
			{
				eStage06Star1Renderer.material.mainTexture = fillStarTexture;
				eStage06Star2Renderer.material.mainTexture = fillStarTexture;
				eStage06Star3Renderer.material.mainTexture = fillStarTexture;
			}
		}
		else
		{
			eStage06Star1Renderer.enabled = false;
			eStage06Star2Renderer.enabled = false;
			eStage06Star3Renderer.enabled = false;
		}
		//test stage07star
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 2] >= 1)
		{
			eStage07Star1Renderer.enabled = true;
			eStage07Star2Renderer.enabled = true;
			eStage07Star3Renderer.enabled = true;
			if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 2] == 0)
			{
				eStage07Star1Renderer.material.mainTexture = emptyStarTexture;
				eStage07Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage07Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 2] == 1)
			{
				eStage07Star1Renderer.material.mainTexture = fillStarTexture;
				eStage07Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage07Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 2] == 2)
			{
				eStage07Star1Renderer.material.mainTexture = fillStarTexture;
				eStage07Star2Renderer.material.mainTexture = fillStarTexture;
				eStage07Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 2] == 3)
			{
				eStage07Star1Renderer.material.mainTexture = fillStarTexture;
				eStage07Star2Renderer.material.mainTexture = fillStarTexture;
				eStage07Star3Renderer.material.mainTexture = fillStarTexture;
			}
		}
		else
		{
			eStage07Star1Renderer.enabled = false;
			eStage07Star2Renderer.enabled = false;
			eStage07Star3Renderer.enabled = false;
		}
		//test stage08star
		if(LoopHandler.stagesUnlockedList[(StageHandler.currentWorld * 8) - 1] >= 1)
		{
			eStage08Star1Renderer.enabled = true;
			eStage08Star2Renderer.enabled = true;
			eStage08Star3Renderer.enabled = true;
			if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 1] == 0)
			{
				eStage08Star1Renderer.material.mainTexture = emptyStarTexture;
				eStage08Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage08Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 1] == 1)
			{
				eStage08Star1Renderer.material.mainTexture = fillStarTexture;
				eStage08Star2Renderer.material.mainTexture = emptyStarTexture;
				eStage08Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 1] == 2)
			{
				eStage08Star1Renderer.material.mainTexture = fillStarTexture;
				eStage08Star2Renderer.material.mainTexture = fillStarTexture;
				eStage08Star3Renderer.material.mainTexture = emptyStarTexture;
			}
			else if(LoopHandler.stagesStarsCollectedList[(StageHandler.currentWorld * 8) - 1] == 3)
			{
				eStage08Star1Renderer.material.mainTexture = fillStarTexture;
				eStage08Star2Renderer.material.mainTexture = fillStarTexture;
				eStage08Star3Renderer.material.mainTexture = fillStarTexture;
			}
		}
		else
		{
			eStage08Star1Renderer.enabled = false;
			eStage08Star2Renderer.enabled = false;
			eStage08Star3Renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// The labels are 1-based stage numbers, one higher than the array index the same button reads.
	/// In world 2 the labels run 9 to 16 while the indices run 8 to 15.
	/// </summary>
	private void UpdateMenuUIStagesNumbers()
	{
		//test text stage01
		textStageNumber01.text = string.Empty + ((StageHandler.currentWorld * 8) - 7);
		//test text stage02
		textStageNumber02.text = string.Empty + ((StageHandler.currentWorld * 8) - 6);
		//test text stage03
		textStageNumber03.text = string.Empty + ((StageHandler.currentWorld * 8) - 5);
		//test text stage04
		textStageNumber04.text = string.Empty + ((StageHandler.currentWorld * 8) - 4);
		//test text stage05
		textStageNumber05.text = string.Empty + ((StageHandler.currentWorld * 8) - 3);
		//test text stage06
		textStageNumber06.text = string.Empty + ((StageHandler.currentWorld * 8) - 2);
		//test text stage07
		textStageNumber07.text = string.Empty + ((StageHandler.currentWorld * 8) - 1);
		//test text stage08
		textStageNumber08.text = string.Empty + ((StageHandler.currentWorld * 8) - 0);
	}
	
	/*
	 *	read stage unlock tables -> align level progression
	 */
	private void AlignSocialGamingData()
	{
		// Walks the world's eight stages from last to first: i = 0 reads index (w*8)-1 and i = 7
		// reads (w*8)-8.
		for(int i = 0; i < 8; i++)
		{
			// Only entries equal to exactly 2 are reported; an unlock value of 1 is skipped.
			if(stagesUnlockedList[
								(StageHandler.currentWorld * 8) - (i+1)
								]
								== 2
			 )
			{
				// The level number passed is the array index plus 1, which matches the on-screen
				// label. Example: in world 1 with i = 0, index 7 is read and level 8 is reported
				// along with that stage's star count.
				SocialGaming.UpdateLevelProgression(
													(StageHandler.currentWorld * 8) - i,
													stagesStarsCollectedList[
																			(StageHandler.currentWorld * 8) - (i+1)
																			]
													);
			}
		}
		// Writes any pending PlayerPrefs changes to storage, even when no stage in the loop was
		// reported.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Releases objects the current platform does not use, then hands off to SocialGaming and the
	/// stage script to run their own cleanup, which happens on every platform.
	/// </summary>
	private void UnloadUnusedGameAssets()
	{
		// unload unused textures
		if(devicePlatform == PLATFORM_IOS)
		{
			// Clears these materials' references to their textures. On other platforms the
			// textures stay assigned.
			buttonQuitRenderer.material.mainTexture = null;
			buttonSocialGamingRenderer.material.mainTexture = null;
		}
		
		// unload unused scripts
		GameObject gEmptyHelper = null;
		
		// The Android branch is empty, so the object named IABAndroidManager is kept only on
		// Android and is destroyed on every other platform.
		if(devicePlatform == PLATFORM_ANDROID)
		{
		}
		else if(devicePlatform == PLATFORM_IOS)
		{
			// GameObject.Find returns null when no active object has that name, so the null check
			// makes this step a no-op if the object is absent or already gone.
			gEmptyHelper = GameObject.Find("IABAndroidManager");
			if(gEmptyHelper != null)
			{
				Destroy(gEmptyHelper);
			}
		}
		else
		{
			// Same removal as the iOS branch, applied to any platform that is neither Android nor
			// iOS.
			gEmptyHelper = GameObject.Find("IABAndroidManager");
			if(gEmptyHelper != null)
			{
				Destroy(gEmptyHelper);
			}
		}
		
		SocialGaming.UnloadUnusedGameAssets();
		
		// stageScript must be assigned by this point; a null reference here would throw after the
		// earlier steps have already run.
		stageScript.CleanUp();
	}
	
}
