/*
 * Runs the in-game pause, game-over and stage-clear dialog as a two-phase state machine.
 * subMenuState moves from NONE to SHOW_SUBMENU or HIDE_SUBMENU and back to NONE, and the caller
 * calls again each frame with dt until true comes back. Finishing the show phase also records the
 * stage result and unlocks the next stage and world. It saves that progress to PlayerPrefs. Banner
 * ads are scheduled through a coroutine and interstitials are rationed by a counter and timer. The
 * billing, alert and ad-network callbacks feed back into that counter and into the no-ads purchase
 * flag.
 */
using System.Collections;
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
	/// <summary>
	/// Returns true only on the frame the fade-in completes. The first call (state NONE) enables
	/// the widgets, lays out the buttons and fills the stars, and later calls animate. It always
	/// returns false when none of the three state flags is set.
	/// </summary>
	private bool ShowInGameSubMenu(float dt)
	{
		if (needPauseState || needGameoverState || needStageclearState)
		{
			if (subMenuState == NONE)
			{
				bgBlackRenderer.enabled = true;
				buttonMenuRenderer.enabled = true;
				buttonMenuCollider.enabled = true;
				if (needPauseState)
				{
					buttonResumeRenderer.enabled = true;
					buttonResumeCollider.enabled = true;
				}
				buttonRetryRenderer.enabled = true;
				buttonRetryCollider.enabled = true;
				if (needStageclearState && isNextStageAvailable)
				{
					buttonNextStageRenderer.enabled = true;
					buttonNextStageCollider.enabled = true;
				}
				eFrameInGameRenderer.enabled = true;
				eStar1InGameRenderer.enabled = true;
				eStar2InGameRenderer.enabled = true;
				eStar3InGameRenderer.enabled = true;
				if (needPauseState)
				{
					// Three-button layouts (pause, or stage clear with a next stage) sit at -0.75,
					// 0 and 0.75. Two-button layouts sit at -0.5 and 0.5.
					buttonMenuTransform.position = new Vector3(-0.75f, buttonMenuTransform.position.y, buttonMenuTransform.position.z);
					buttonRetryTransform.position = new Vector3(0, buttonRetryTransform.position.y, buttonRetryTransform.position.z);
					buttonResumeTransform.position = new Vector3(0.75f, buttonResumeTransform.position.y, buttonResumeTransform.position.z);
				}
				else if (needGameoverState)
				{
					buttonMenuTransform.position = new Vector3(-0.5f, buttonMenuTransform.position.y, buttonMenuTransform.position.z);
					buttonRetryTransform.position = new Vector3(0.5f, buttonRetryTransform.position.y, buttonRetryTransform.position.z);
				}
				else if (needStageclearState)
				{
					if (isNextStageAvailable)
					{
						buttonMenuTransform.position = new Vector3(-0.75f, buttonMenuTransform.position.y, buttonMenuTransform.position.z);
						buttonRetryTransform.position = new Vector3(0, buttonRetryTransform.position.y, buttonRetryTransform.position.z);
						buttonNextStageTransform.position = new Vector3(0.75f, buttonNextStageTransform.position.y, buttonNextStageTransform.position.z);
					}
					else
					{
						buttonMenuTransform.position = new Vector3(-0.5f, buttonMenuTransform.position.y, buttonMenuTransform.position.z);
						buttonRetryTransform.position = new Vector3(0.5f, buttonRetryTransform.position.y, buttonRetryTransform.position.z);
					}
				}
				// Parks the dialog at y = -24 so the SHOW_SUBMENU phase can slide it up from
				// there.
				buttonDialogTransform.position = new Vector3(buttonDialogTransform.position.x, -24f, buttonDialogTransform.position.z);
				// Only filled textures are set here, because hiding resets all three to empty. A
				// numStars of 0 or above 3 leaves every star empty.
				if (ScoreHandler.numStars == 1)
				{
					eStar1InGameRenderer.material.mainTexture = fillStarTexture;
				}
				else if (ScoreHandler.numStars == 2)
				{
					eStar1InGameRenderer.material.mainTexture = fillStarTexture;
					eStar2InGameRenderer.material.mainTexture = fillStarTexture;
				}
				else if (ScoreHandler.numStars == 3)
				{
					eStar1InGameRenderer.material.mainTexture = fillStarTexture;
					eStar2InGameRenderer.material.mainTexture = fillStarTexture;
					eStar3InGameRenderer.material.mainTexture = fillStarTexture;
				}
				subMenuState = SHOW_SUBMENU;
			}
			else if (subMenuState == SHOW_SUBMENU)
			{
				// The step is proportional to the remaining distance, so the slide eases out.
				// Example: dialog at -24, target y 0, dt 0.02 gives step = 0.02 * 7.5 * 24 = 3.6.
				float step = dt * 7.5f * (0f - buttonDialogTransform.position.y + CameraHandler.INGAME_POS.y);
				if (!(buttonDialogTransform.position.y < CameraHandler.INGAME_POS.y))
				{
					buttonDialogTransform.position = new Vector3(buttonDialogTransform.position.x, CameraHandler.INGAME_POS.y, buttonDialogTransform.position.z);
				}
				else
				{
					buttonDialogTransform.position = new Vector3(buttonDialogTransform.position.x, buttonDialogTransform.position.y + step, buttonDialogTransform.position.z);
				}
				Color color = bgBlackRenderer.material.color;
				// Alpha rises 0.8 per second, so from 0 it reaches 0.6 in 0.75 s. That threshold,
				// not the dialog position, ends the phase, and the dialog is snapped to its target
				// in case it has not arrived.
				color.a = bgBlackRenderer.material.color.a + dt * 0.8f;
				bgBlackRenderer.material.color = color;
				if (!(bgBlackRenderer.material.color.a < 0.6f))
				{
					Color finalColor = bgBlackRenderer.material.color;
					finalColor.a = 0.6f;
					bgBlackRenderer.material.color = finalColor;
					buttonDialogTransform.position = new Vector3(buttonDialogTransform.position.x, CameraHandler.INGAME_POS.y, buttonDialogTransform.position.z);
					if (needPauseState)
					{
						textPause.enabled = true;
					}
					else if (needGameoverState)
					{
						textGameOver.enabled = true;
					}
					else if (needStageclearState)
					{
						textStageClear.enabled = true;
					}
					textStatEnergyAbsorb.enabled = true;
					textStatMaxCombo.enabled = true;
					textStatMaxHit.enabled = true;
					if (needGameoverState || needStageclearState)
					{
						// Combo stats are flushed only for the end states, so pausing does not
						// close an ongoing combo.
						ScoreHandler.FlushCombosStat();
					}
					textStatEnergyAbsorb.text = "energies= " + ScoreHandler.numEnergy;
					textStatMaxCombo.text = "max combos= " + ScoreHandler.numCombos;
					textStatMaxHit.text = "max hits= x" + ScoreHandler.maxHits;
					if (needPauseState)
					{
						if (SocialGaming.state == SocialGaming.CONNECTED)
						{
							SocialGaming.UpdateAchievementsData();
						}
					}
					else if (needGameoverState)
					{
						if (SocialGaming.state == SocialGaming.CONNECTED)
						{
							SocialGaming.UpdateAchievementsData();
						}
					}
					else if (needStageclearState)
					{
						if (SocialGaming.state == SocialGaming.CONNECTED)
						{
							SocialGaming.UpdateLevelProgression(StageHandler.currentStage, ScoreHandler.numStars);
							SocialGaming.UpdateAchievementsData();
						}
						// currentStage is 1-based, so index currentStage - 1 is this stage. A
						// cleared stage is stored as 2. The next stage is raised to 1 only from 0,
						// so a cleared stage is never downgraded.
						if (stagesUnlockedList[StageHandler.currentStage - 1] != 2)
						{
							stagesUnlockedList[StageHandler.currentStage - 1] = 2;
							PlayerPrefs.SetInt("stage" + StageHandler.currentStage + "-unlock", 2);
						}
						if (StageHandler.currentStage < StageHandler.STAGES_COUNT && stagesUnlockedList[StageHandler.currentStage] == 0)
						{
							// Next stages 9, 17, 25, 33 and 41 are the first stages of worlds 2 to
							// 6 (eight stages per world). worldsUnlockedList[currentWorld] is
							// therefore the following world's entry.
							if (StageHandler.currentWorld < 6 && worldsUnlockedList[StageHandler.currentWorld] == 0 && (StageHandler.currentStage + 1 == 9 || StageHandler.currentStage + 1 == 17 || StageHandler.currentStage + 1 == 25 || StageHandler.currentStage + 1 == 33 || StageHandler.currentStage + 1 == 41))
							{
								worldsUnlockedList[StageHandler.currentWorld] = 1;
							}
							stagesUnlockedList[StageHandler.currentStage] = 1;
							PlayerPrefs.SetInt("stage" + (StageHandler.currentStage + 1) + "-unlock", 1);
						}
						// Stars are saved only when they beat the stored best. The world's total
						// is then recomputed from its eight stage entries.
						if (ScoreHandler.numStars > stagesStarsCollectedList[StageHandler.currentStage - 1])
						{
							stagesStarsCollectedList[StageHandler.currentStage - 1] = ScoreHandler.numStars;
							PlayerPrefs.SetInt("stage" + StageHandler.currentStage + "-stars", ScoreHandler.numStars);
							int firstStageIndex = 0;
							// Maps world 1 to 6 to its first stage index, (world - 1) * 8. Any
							// other value keeps 0.
							firstStageIndex = StageHandler.currentWorld switch
							{
								1 => 0, 
								2 => 8, 
								3 => 16, 
								4 => 24, 
								5 => 32, 
								6 => 40, 
								_ => firstStageIndex, 
							};
							// Example: world 2 sums indices 8 through 15.
							int worldStars = stagesStarsCollectedList[firstStageIndex] + stagesStarsCollectedList[firstStageIndex + 1] + stagesStarsCollectedList[firstStageIndex + 2] + stagesStarsCollectedList[firstStageIndex + 3] + stagesStarsCollectedList[firstStageIndex + 4] + stagesStarsCollectedList[firstStageIndex + 5] + stagesStarsCollectedList[firstStageIndex + 6] + stagesStarsCollectedList[firstStageIndex + 7];
							worldsStarsCollectedList[StageHandler.currentWorld - 1] = worldStars;
						}
					}
					// Fewer than three stars gives "Complete!" and three gives "Perfect!".
					if (ScoreHandler.numStars < 3)
					{
						textStageClear.text = "Complete!";
					}
					else
					{
						textStageClear.text = "Perfect!";
					}
					subMenuState = NONE;
					return true;
				}
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Mirrors ShowInGameSubMenu. The first call hides the texts and enters HIDE_SUBMENU. Later
	/// calls slide the dialog down at 15 units per second and fade alpha by 0.8 per second, so from
	/// 0.6 the fade takes 0.75 s. True comes back only once alpha reaches 0.
	/// </summary>
	private bool HideInGameSubMenu(float dt)
	{
		if (needPauseState || needGameoverState || needStageclearState)
		{
			if (subMenuState == NONE)
			{
				if (needPauseState)
				{
					textPause.enabled = false;
				}
				else if (needGameoverState)
				{
					textGameOver.enabled = false;
				}
				else if (needStageclearState)
				{
					textStageClear.enabled = false;
				}
				textStatEnergyAbsorb.enabled = false;
				textStatMaxCombo.enabled = false;
				textStatMaxHit.enabled = false;
				subMenuState = HIDE_SUBMENU;
			}
			else if (subMenuState == HIDE_SUBMENU)
			{
				float step = dt * 15f;
				// The dialog stops descending at -24, but only the alpha decides when the phase
				// ends.
				if (!(buttonDialogTransform.position.y <= -24f))
				{
					buttonDialogTransform.position = new Vector3(buttonDialogTransform.position.x, buttonDialogTransform.position.y - step, buttonDialogTransform.position.z);
				}
				Color color = bgBlackRenderer.material.color;
				color.a = bgBlackRenderer.material.color.a - dt * 0.8f;
				bgBlackRenderer.material.color = color;
				if (!(bgBlackRenderer.material.color.a > 0f))
				{
					Color finalColor = bgBlackRenderer.material.color;
					finalColor.a = 0f;
					bgBlackRenderer.material.color = finalColor;
					bgBlackRenderer.enabled = false;
					buttonMenuRenderer.enabled = false;
					buttonMenuCollider.enabled = false;
					if (needPauseState)
					{
						buttonResumeRenderer.enabled = false;
						buttonResumeCollider.enabled = false;
					}
					buttonRetryRenderer.enabled = false;
					buttonRetryCollider.enabled = false;
					if (needStageclearState && isNextStageAvailable)
					{
						buttonNextStageRenderer.enabled = false;
						buttonNextStageCollider.enabled = false;
					}
					eFrameInGameRenderer.enabled = false;
					eStar1InGameRenderer.enabled = false;
					eStar2InGameRenderer.enabled = false;
					eStar3InGameRenderer.enabled = false;
					// Stars are reset to empty so the next show only needs to fill the earned
					// ones.
					eStar1InGameRenderer.material.mainTexture = emptyStarTexture;
					eStar2InGameRenderer.material.mainTexture = emptyStarTexture;
					eStar3InGameRenderer.material.mainTexture = emptyStarTexture;
					buttonDialogTransform.position = new Vector3(buttonDialogTransform.position.x, -24f, buttonDialogTransform.position.z);
					subMenuState = NONE;
					return true;
				}
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// When waitTime &gt; 0 it records loopMainState and abandons if the state changed during the
	/// wait, so a request made on a screen already left has no effect. Hiding acts only on a
	/// created banner. Showing is skipped while offline.
	/// </summary>
	private IEnumerator ShowBannerAd(bool show, float waitTime)
	{
		if (!(waitTime <= 0f))
		{
			int currentMainState = loopMainState;
			yield return new WaitForSeconds(waitTime);
			if (currentMainState != loopMainState)
			{
				yield break;
			}
		}
		if (!show)
		{
			if (devicePlatform == PLATFORM_ANDROID && isBannerCreated)
			{
				AdMobAndroid.hideBanner(true);
			}
		}
		else
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				yield break;
			}
			if (devicePlatform == PLATFORM_ANDROID)
			{
				if (!isBannerCreated)
				{
					// The flag is set before creation so later calls reuse the banner and unhide
					// it instead of creating another.
					isBannerCreated = true;
					if (!isTablet)
					{
						AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_AD_UNIT_ID", AdMobAndroidAd.phone_320x50, AdMobAdPlacement.bottom_center);
					}
					else
					{
						AdMobAndroid.createBanner("YOUR_ADMOB_BANNER_AD_UNIT_ID", AdMobAndroidAd.tablet_728x90, AdMobAdPlacement.bottom_center);
					}
				}
				else if (isBannerCreated)
				{
					AdMobAndroid.hideBanner(false);
				}
			}
		}
	}

	/// <summary>
	/// A counter of 0 means eligible. A timer of -1 means none shown yet, and otherwise the timer
	/// must be at least INTERSTITIAL_TTL. Showing sets the counter to 1 and the timer to 0. Each
	/// later call increments the counter until it exceeds currentFrequency and returns to 0.
	/// Example with frequency 3: call 1 shows, calls 2 to 4 count 2, 3, 4, and call 4 resets to 0.
	/// Call 5 may show again.
	/// </summary>
	private void ShowExtraInterstitialAd(int serviceType, float currentFrequency)
	{
		if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
		{
			if (interstitialShowInterval == 0 && (interstitialTimer == -1f || !(interstitialTimer < INTERSTITIAL_TTL)))
			{
				interstitialShowInterval++;
				interstitialTimer = 0f;
				if (serviceType == STANDARD)
				{
					// When no ad is ready one is requested instead, and
					// InterstitialReceivedAdEvent displays it on arrival.
					if (AdMobAndroid.isInterstitalReady())
					{
						AdMobAndroid.displayInterstital();
					}
					else
					{
						AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
					}
				}
				else if (serviceType == CHARTBOOST)
				{
					// An empty cache is filled first, and DidCacheInterstitialEvent shows the ad
					// once caching completes.
					if (!ChartboostAndroid.hasCachedInterstitial(null))
					{
						ChartboostAndroid.cacheInterstitial(null);
					}
					else
					{
						ChartboostAndroid.showInterstitial(null);
					}
				}
			}
			else if (interstitialShowInterval > 0)
			{
				interstitialShowInterval++;
				if (!(interstitialShowInterval <= currentFrequency))
				{
					interstitialShowInterval = 0;
				}
			}
		}
	}

	private void RestoreTransactions()
	{
		if (devicePlatform == PLATFORM_ANDROID)
		{
			if (isInAppBillingSupported && Application.internetReachability != NetworkReachability.NotReachable)
			{
				IABAndroid.restoreTransactions();
			}
		}
	}

	/// <summary>
	/// Dispatches on the alert's button label. "Clear" wipes the data and then offers a purchase
	/// restore unless on the Samsung market. "No" offers the restore as well.
	/// </summary>
	private void AlertButtonClickedEvent(string positiveButton)
	{
		if (positiveButton == "Quit")
		{
			Application.Quit();
		}
		else if (positiveButton == "Clear")
		{
			ClearUserData();
			if (!isSamsungAndroidMarket)
			{
				EtceteraAndroid.showAlert("Restore Purchase", "Do you want to restore purchases?", "Restore", "Cancel");
			}
		}
		else if (positiveButton == "Restore")
		{
			RestoreTransactions();
		}
		else if (positiveButton == "No" && !isSamsungAndroidMarket)
		{
			EtceteraAndroid.showAlert("Restore Purchase", "Do you want to restore purchases?", "Restore", "Cancel");
		}
	}

	private void BillingSupportedEvent(bool isSupported)
	{
		isInAppBillingSupported = isSupported;
	}

	/// <summary>
	/// Only the no-ads product is handled. Its flag is saved immediately and any banner is
	/// destroyed. The purchase button is hidden only while the main screen is active.
	/// </summary>
	private void PurchaseSucceededEvent(string productId)
	{
		if (productId == "content_1_no.ads")
		{
			PlayerPrefs.SetInt("content_1_no.ads", 1);
			PlayerPrefs.Save();
			isContent1Unlocked = true;
			if (isBannerCreated)
			{
				isBannerCreated = false;
				AdMobAndroid.destroyBanner();
			}
			if (loopMainState == MAIN_STATE)
			{
				buttonPurchaseRenderer.gameObject.active = false;
			}
			EtceteraAndroid.showAlert("Purchase Done", "Your recent purchased item has been received!", "Ok");
		}
	}

	/// <summary>
	/// Reverts the no-ads flag and re-shows the purchase button. Cancellation and refund route here
	/// too.
	/// </summary>
	private void PurchaseFailedEvent(string productId)
	{
		if (productId == "content_1_no.ads")
		{
			PlayerPrefs.SetInt("content_1_no.ads", 0);
			PlayerPrefs.Save();
			isContent1Unlocked = false;
			if (loopMainState == MAIN_STATE)
			{
				buttonPurchaseRenderer.gameObject.active = true;
			}
			EtceteraAndroid.showAlert("Purchase Failed", "Your recent purchase has failed! Please try later.", "Ok");
		}
	}

	private void PurchaseCancelledEvent(string productId)
	{
		PurchaseFailedEvent(productId);
	}

	private void PurchaseRefundedEvent(string productId)
	{
		PurchaseFailedEvent(productId);
	}

	private void TransactionsRestoredEvent()
	{
	}

	/// <summary>
	/// The ad is shown unless a stage is actively updating. During play it is dropped and the
	/// counter and timer are reset, so the next ShowExtraInterstitialAd call is eligible at once.
	/// </summary>
	private void DidCacheInterstitialEvent(string location)
	{
		if (loopMainState != INGAME_STATE || (loopMainState == INGAME_STATE && StageHandler.stageState != StageHandler.UPDATING))
		{
			ChartboostAndroid.showInterstitial(null);
		}
		else if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
		{
			interstitialShowInterval = 0;
			interstitialTimer = -1f;
		}
	}

	/// <summary>
	/// A Chartboost cache failure falls back to AdMob under the same in-play rule.
	/// </summary>
	private void DidFailToCacheInterstitialEvent(string location)
	{
		if (loopMainState != INGAME_STATE || (loopMainState == INGAME_STATE && StageHandler.stageState != StageHandler.UPDATING))
		{
			if (AdMobAndroid.isInterstitalReady())
			{
				AdMobAndroid.displayInterstital();
			}
			else
			{
				AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
			}
		}
		else if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
		{
			interstitialShowInterval = 0;
			interstitialTimer = -1f;
		}
	}

	private void DidCacheMoreAppsEvent()
	{
		// requestMoreApps is consumed here. The page appears only on the main screen, and caching
		// is restarted for the next request.
		if (requestMoreApps)
		{
			if (loopMainState == MAIN_STATE)
			{
				ChartboostAndroid.showMoreApps();
			}
			requestMoreApps = false;
			ChartboostAndroid.cacheMoreApps();
		}
	}

	private void DidFailToCacheMoreAppsEvent()
	{
		// The fallback opens a store page only when asked from the main screen. The request flag
		// is cleared either way.
		if (requestMoreApps && loopMainState == MAIN_STATE)
		{
			if (!isSamsungAndroidMarket)
			{
				AndroidStoreFacade.OpenAndroidStore("market://search?q=pub:\"Sample Games Studio\"");
			}
			else
			{
				AndroidStoreFacade.OpenAndroidStore("samsungapps://SellerDetail/YOUR_SELLER_ID");
			}
		}
		requestMoreApps = false;
	}

	private void InterstitialReceivedAdEvent()
	{
		if (loopMainState != INGAME_STATE || (loopMainState == INGAME_STATE && StageHandler.stageState != StageHandler.UPDATING))
		{
			AdMobAndroid.displayInterstital();
		}
		else if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
		{
			interstitialShowInterval = 0;
			interstitialTimer = -1f;
		}
	}

	private void InterstitialFailedToReceiveAdEvent()
	{
		// A failed load resets the counter and timer so the next call can try again.
		if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
		{
			interstitialShowInterval = 0;
			interstitialTimer = -1f;
		}
	}

	public virtual void Main()
	{
	}
}
