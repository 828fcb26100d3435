/*
 * Runs the game's per-frame screen flow as a two-level state machine. Each frame it first turns
 * touches or mouse clicks into one-frame button flags by ray-casting from the main camera. It then
 * runs the handler for the current loopMainState (splash, main menu, options, worlds, stages,
 * in-game, pause, game over, stage clear). Each handler has ENTER, UPDATE and EXIT sub-states:
 * UPDATE picks a target in loopNewState and switches to EXIT, and EXIT moves loopMainState,
 * records loopPrevState and clears loopNewState. Later ENTER branches read loopPrevState to choose
 * between a fresh start and a return from an in-game submenu.
 */
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
	// Update is called once per frame
	public virtual void Update ()
	{
		// Caps the step at 0.0625 s (1/16 s), so a 0.2 s hitch advances fades and cooldown timers
		// by only 0.0625 s. Time.deltaTime is scaled by Time.timeScale, so dt is 0 while a submenu
		// has frozen time.
		float dt = Time.deltaTime;
		if(dt > 0.0625f) dt = 0.0625f;
		// -1 marks the interstitial timer as stopped; entering a stage on mobile resets it to -1,
		// and any other value counts up with the clamped dt.
		if(interstitialTimer != -1) interstitialTimer += dt;
		
		// Shared out parameter for every ray test below; only the desktop path reads it, to
		// compare the collider that was hit.
		RaycastHit hit = new RaycastHit();
		
		// Buttons Pressed vars
		bool needInteractionStartButton=false,needInteractionPurchaseButton=false,needInteractionMoreGamesButton=false,needInteractionSocialComet=false,needInteractionSocialGaming=false;
		// All of these flags start false every frame, are set at most by the input block below,
		// and are consumed by the state handlers further down, so a press lasts only for the frame
		// that detects it.
		bool needInteractionOptions=false,needInteractionQuitButton=false,needInteractionBack1Button=false,needInteractionBack2Button=false,needInteractionBack3Button=false;
		bool needInteractionClearButton=false,needInteractionHowToButton=false,needInteractionMusicButton=false,needInteractionSoundButton=false;
		bool needInteractionWorldSnapButton=false,needInteractionArrowRXButton=false,needInteractionArrowLXButton=false;
		bool needInteractionStage01Button=false,needInteractionStage02Button=false,needInteractionStage03Button=false,needInteractionStage04Button=false;
		bool needInteractionStage05Button=false,needInteractionStage06Button=false,needInteractionStage07Button=false,needInteractionStage08Button=false;
		bool needInteractionMenuButton=false,needInteractionResumeButton=false,needInteractionRetryButton=false,needInteractionNextStageButton=false;
		bool needInteractionPauseButton=false,needInteractionResumeButton2=false;
		
		// Verify Button Hit
		if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
		{
			// Every path through the loop body ends in break, so only touches[0] is examined each
			// frame.
			for(int touchI=0;touchI<Input.touches.Length && touchI < 2;touchI++)
			{
				
				// The same ray is tested against each candidate collider in turn.
				Ray ray = Camera.main.ScreenPointToRay(Input.touches[touchI].position);
				
				// On the frame a touch begins, only the pause/resume overlay (in game) or the
				// one-shot menu buttons are tested; the break below then skips the second button
				// group for that touch.
				if(Input.touches[touchI].phase == TouchPhase.Began)
				{	
					if(loopMainState == INGAME_STATE)
					{
						// Collider.Raycast tests this collider alone, ignoring anything in front
						// of it, within 20 units; the else-if chain keeps only the first match.
						if(buttonPauseCollider.Raycast(ray, out hit, 20)) needInteractionPauseButton=true; else
						if(buttonResume2Collider.Raycast(ray, out hit, 20)) needInteractionResumeButton2=true;
					}
					else if(loopMainState != INGAME_STATE && loopMainState != PAUSE_STATE && loopMainState != GAMEOVER_STATE && loopMainState != STAGECLEAR_STATE)
					{
						// Runs in every state except the four in-game ones, so these buttons are
						// tested on splash, main, options, worlds and stages screens alike; each
						// handler decides whether the flag matters.
						if(buttonPurchaseCollider.Raycast(ray, out hit, 20)) needInteractionPurchaseButton=true; else
						if(buttonMoreGamesCollider.Raycast(ray, out hit, 20)) needInteractionMoreGamesButton=true; else
						if(buttonSocialCometCollider.Raycast(ray, out hit, 20)) needInteractionSocialComet=true; else
						if(buttonSocialGamingCollider.Raycast(ray, out hit, 20)) needInteractionSocialGaming=true; else
						if(buttonQuitCollider.Raycast(ray, out hit, 20)) needInteractionQuitButton=true; else
						if(buttonClearCollider.Raycast(ray, out hit, 20)) needInteractionClearButton=true; else
						if(buttonHowToCollider.Raycast(ray, out hit, 20)) needInteractionHowToButton=true; else
						if(buttonMusicCollider.Raycast(ray, out hit, 20)) needInteractionMusicButton=true; else
						if(buttonSoundCollider.Raycast(ray, out hit, 20)) needInteractionSoundButton=true; else
						if(buttonArrowRXCollider.Raycast(ray, out hit, 20)) needInteractionArrowRXButton=true; else
						if(buttonArrowLXCollider.Raycast(ray, out hit, 20)) needInteractionArrowLXButton=true;
					}
					else if(loopMainState != PAUSE_STATE && loopMainState != GAMEOVER_STATE && loopMainState == STAGECLEAR_STATE)
					{
					}
					
					// Stops after the Began frame, so the button group below is never tested on
					// the frame a touch starts.
					break;
				}
				
				// For touches that are moving, stationary or ending, these buttons are flagged on
				// every frame the finger stays over them; handlers avoid repeated actions by
				// leaving UPDATE right away or gating on loopNewState.
				if(loopMainState != INGAME_STATE && loopMainState != PAUSE_STATE && loopMainState != GAMEOVER_STATE && loopMainState != STAGECLEAR_STATE)
				{
					if(buttonStartCollider.Raycast(ray, out hit, 20)) needInteractionStartButton=true; else
					if(buttonOptionsCollider.Raycast(ray, out hit, 20)) needInteractionOptions=true; else
					if(buttonBack1Collider.Raycast(ray, out hit, 20)) needInteractionBack1Button=true; else
					if(buttonBack2Collider.Raycast(ray, out hit, 20)) needInteractionBack2Button=true; else
					if(buttonBack3Collider.Raycast(ray, out hit, 20)) needInteractionBack3Button=true; else
					if(buttonWorldSnapCollider.Raycast(ray, out hit, 20)) needInteractionWorldSnapButton=true; else
					if(buttonStage01Collider.Raycast(ray, out hit, 20)) needInteractionStage01Button=true; else
					if(buttonStage02Collider.Raycast(ray, out hit, 20)) needInteractionStage02Button=true; else
					if(buttonStage03Collider.Raycast(ray, out hit, 20)) needInteractionStage03Button=true; else
					if(buttonStage04Collider.Raycast(ray, out hit, 20)) needInteractionStage04Button=true; else
					if(buttonStage05Collider.Raycast(ray, out hit, 20)) needInteractionStage05Button=true; else
					if(buttonStage06Collider.Raycast(ray, out hit, 20)) needInteractionStage06Button=true; else
					if(buttonStage07Collider.Raycast(ray, out hit, 20)) needInteractionStage07Button=true; else
					if(buttonStage08Collider.Raycast(ray, out hit, 20)) needInteractionStage08Button=true;
				}
				else if(loopMainState == PAUSE_STATE || loopMainState == GAMEOVER_STATE || loopMainState == STAGECLEAR_STATE)
				if(buttonMenuCollider.Raycast(ray, out hit, 20)) needInteractionMenuButton=true; else
				if(buttonResumeCollider.Raycast(ray, out hit, 20)) needInteractionResumeButton=true; else
				if(buttonRetryCollider.Raycast(ray, out hit, 20)) needInteractionRetryButton=true; else
				if(buttonNextStageCollider.Raycast(ray, out hit, 20)) needInteractionNextStageButton=true;
				
				// Ends the loop after the first touch whatever its phase.
				break;
			}
		}
		else if(devicePlatform == PLATFORM_DESKTOP)
		{
			// On the press frame, Physics.Raycast returns only the nearest collider within 20
			// units, so a button counts only if nothing else is in front of it.
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				if(Physics.Raycast(ray, out hit, 20))
				if(hit.collider == buttonPurchaseCollider) needInteractionPurchaseButton=true; else
				if(hit.collider == buttonMoreGamesCollider) needInteractionMoreGamesButton=true; else
				if(hit.collider == buttonSocialCometCollider) needInteractionSocialComet=true; else
				if(hit.collider == buttonSocialGamingCollider) needInteractionSocialGaming=true; else
				if(hit.collider == buttonQuitCollider) needInteractionQuitButton=true; else
				if(hit.collider == buttonClearCollider) needInteractionClearButton=true; else
				if(hit.collider == buttonHowToCollider) needInteractionHowToButton=true; else
				if(hit.collider == buttonMusicCollider) needInteractionMusicButton=true; else
				if(hit.collider == buttonSoundCollider) needInteractionSoundButton=true; else
				if(hit.collider == buttonArrowRXCollider) needInteractionArrowRXButton=true; else
				if(hit.collider == buttonArrowLXCollider) needInteractionArrowLXButton=true; else
				if(hit.collider == buttonPauseCollider) needInteractionPauseButton=true; else
				if(hit.collider == buttonResume2Collider) needInteractionResumeButton2=true;
			}
			else if(Input.GetMouseButton(0))
			{
				// This branch is an else-if, so it never runs on the press frame; these buttons
				// are flagged from the next frame onward for as long as the button is held.
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				if(Physics.Raycast(ray, out hit, 20))
				if(hit.collider == buttonStartCollider) needInteractionStartButton=true; else
				if(hit.collider == buttonOptionsCollider) needInteractionOptions=true; else
				if(hit.collider == buttonBack1Collider) needInteractionBack1Button=true; else
				if(hit.collider == buttonBack2Collider) needInteractionBack2Button=true; else
				if(hit.collider == buttonBack3Collider) needInteractionBack3Button=true; else
				if(hit.collider == buttonWorldSnapCollider) needInteractionWorldSnapButton=true; else
				if(hit.collider == buttonStage01Collider) needInteractionStage01Button=true; else
				if(hit.collider == buttonStage02Collider) needInteractionStage02Button=true; else
				if(hit.collider == buttonStage03Collider) needInteractionStage03Button=true; else
				if(hit.collider == buttonStage04Collider) needInteractionStage04Button=true; else
				if(hit.collider == buttonStage05Collider) needInteractionStage05Button=true; else
				if(hit.collider == buttonStage06Collider) needInteractionStage06Button=true; else
				if(hit.collider == buttonStage07Collider) needInteractionStage07Button=true; else
				if(hit.collider == buttonStage08Collider) needInteractionStage08Button=true; else
				if(hit.collider == buttonMenuCollider) needInteractionMenuButton=true; else
				if(hit.collider == buttonResumeCollider) needInteractionResumeButton=true; else
				if(hit.collider == buttonRetryCollider) needInteractionRetryButton=true; else
				if(hit.collider == buttonNextStageCollider) needInteractionNextStageButton=true;
			}
		}
		
		
		// SPLASH_STATE
		if(loopMainState == SPLASH_STATE)
		{
			// ENTER_STATE
			if(loopSubState == ENTER_STATE)
			{
				// A disabled logo marks the first splash frame: menu assets load, the camera
				// starts, and the logo is shown at alpha 0 so it can fade in.
				if(!eLogoRenderer.enabled)
				{
					LoadMenuAssets();
					camScript.Init(false);
					
					eLogoRenderer.enabled = true;
					
					float alpha = 0; Color color = eLogoRenderer.material.color; color.a = alpha;eLogoRenderer.material.color = color;
				}
				else
				{
					// The fade starts only once the camera is idle. At 0.75 alpha per second, 0 to
					// 1 takes about 1.33 s; the alpha is then pinned to exactly 1 before moving to
					// UPDATE.
					if(camScript.camState == CameraHandler.IDLE)
					{
						float alpha = eLogoRenderer.material.color.a + dt * 0.75f; Color color = eLogoRenderer.material.color; color.a = alpha;eLogoRenderer.material.color = color;
						
						if(!(eLogoRenderer.material.color.a < 1.0f))
						{
							timer1 = 0;
							
							float finalAlpha = 1.0f; Color finalColor = eLogoRenderer.material.color; finalColor.a = finalAlpha;eLogoRenderer.material.color = finalColor;
							
							loopSubState = UPDATE_STATE;
						}
					}
				}
			}
			// UPDATE_STATE
			else if(loopSubState == UPDATE_STATE)
			{
				// Holds the logo for 2 s, and only once isAppLicensed is true; until then timer1
				// keeps growing and the splash stays on screen.
				if(timer1 >= 2.0f && isAppLicensed)
				{
					timer1 = 0;
					textLoading.gameObject.active = true;
					textLoading.enabled = true;
					
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				}
				else
				{
					timer1 += dt;
				}
			}
			// EXIT_STATE
			else if(loopSubState == EXIT_STATE)
			{
				// Fades the logo out at the same 0.75 per second. When it reaches 0, menu audio
				// and the shooting-star effect start, and the state jumps straight to MAIN.
				float alpha = eLogoRenderer.material.color.a - dt * 0.75f; Color color = eLogoRenderer.material.color; color.a = alpha;eLogoRenderer.material.color = color;
				
				if(!(eLogoRenderer.material.color.a > 0))
				{
					timer1 = 0;
					
					AudioManager.LoadMenuAssets();
					AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
					
					shootingStarGeneratorScript.Init();
					
					// The banner is requested only while isContent1Unlocked is false, the same
					// gate every ad call here uses.
					if(!isContent1Unlocked) StartCoroutine(ShowBannerAd(true, 0));
					
					textLoading.gameObject.active = false;
					textLoading.enabled = false;
					
					loopMainState = MAIN_STATE;
					loopSubState = ENTER_STATE;
					// Because loopPrevState is SPLASH, MAIN's ENTER takes its immediate branch,
					// not the black-screen fade-out.
					loopPrevState = SPLASH_STATE;
					loopNewState = NONE;
				}
			}
		}
		
		// MAIN_STATE
		else if(loopMainState == MAIN_STATE)
		{
			// ENTER_STATE
			if(loopSubState == ENTER_STATE)
			{
				// When coming back from pause, game over or stage clear, the screen is black. It
				// fades out at 0.5 per second (2 s from opaque), with ActivateUI called every
				// frame until the fade ends.
				if(loopPrevState == PAUSE_STATE || loopPrevState == GAMEOVER_STATE || loopPrevState == STAGECLEAR_STATE)
				{
					textLoading.enabled = false;
					
					ActivateUI(true, false);
					
					float alpha = bgBlackRenderer.material.color.a - dt * 0.5f; Color color = bgBlackRenderer.material.color; color.a = alpha;bgBlackRenderer.material.color = color;
					
					if(!(bgBlackRenderer.material.color.a > 0))
					{
						// Pins alpha to 0 so the overlay does not keep a small negative value that
						// later fades would start from.
						float finalAlpha = 0; Color finalColor = bgBlackRenderer.material.color; finalColor.a = finalAlpha;bgBlackRenderer.material.color = finalColor;
						
						shootingStarGeneratorScript.Init();
						
						titleScript.enabled = true;
						
						// Seeding every cooldown timer at 2 lets the first press of each
						// rate-limited button pass the !(timer < 2) checks at once.
						timer1 = 2.0f; timer2 = 2.0f; timer3 = 2.0f; timer4 = 2.0f; timer5 = 2.0f; timer6 = 2.0f;
						
						// The menu interstitial needs the game not unlocked, a network connection,
						// and either !isSamsungAndroidMarket or samsungExtraAds.
						if(!isContent1Unlocked && Application.internetReachability != NetworkReachability.NotReachable) if(!isSamsungAndroidMarket || samsungExtraAds) ShowExtraInterstitialAd(STANDARD, INTERSTITIAL_MENU_FREQUENCY);
						// Any more-apps request left pending from an earlier visit is dropped on
						// entering the main menu.
						if(requestMoreApps) requestMoreApps=false;
						if(devicePlatform == PLATFORM_ANDROID)
						{
							if(!isSamsungAndroidMarket || samsungExtraAds) ChartboostAndroid.cacheMoreApps();
						}
						else if(devicePlatform == PLATFORM_IOS)
						{
						}
						if(devicePlatform == PLATFORM_ANDROID) if(!isSamsungAndroidMarket) SocialGaming.CheckConnectionToGooglePlus();

						loopSubState = UPDATE_STATE;
					}
				}
				else
				{
					// Direct entry (from splash, options or worlds) does the same setup with no
					// fade, and resets angleRot1 so the button pulse starts from sine 0.
					titleScript.enabled = true;
					
					timer1 = 2.0f; timer2 = 2.0f; timer3 = 2.0f; timer4 = 2.0f; timer5 = 2.0f; timer6 = 2.0f;
					
					angleRot1 = 0.0f;
					
					if(!isContent1Unlocked && Application.internetReachability != NetworkReachability.NotReachable) if(!isSamsungAndroidMarket || samsungExtraAds) ShowExtraInterstitialAd(STANDARD, INTERSTITIAL_MENU_FREQUENCY);
					if(requestMoreApps) requestMoreApps=false;
					if(devicePlatform == PLATFORM_ANDROID)
					{
						if(!isSamsungAndroidMarket || samsungExtraAds) ChartboostAndroid.cacheMoreApps();
					}
					else if(devicePlatform == PLATFORM_IOS)
					{
					}
					if(devicePlatform == PLATFORM_ANDROID) if(!isSamsungAndroidMarket) SocialGaming.CheckConnectionToGooglePlus();
					
					loopSubState = UPDATE_STATE;
				}
			}
			// UPDATE_STATE
			else if(loopSubState == UPDATE_STATE)
			{
				float pulse = 0.0f;
				
				// Each timer counts up from its last reset and works as a 2-second cooldown for
				// its button.
				timer1 += dt;
				timer2 += dt;
				timer3 += dt;
				timer4 += dt;
				timer5 += dt;
				timer6 += dt;
				
				angleRot1 += dt;
				
				// Scales oscillate around their defaults: the first button by ±0.25 at 4 rad/s of
				// angleRot1, the purchase button by ±0.5 at 6 rad/s; at angleRot1 = 0 both sit at
				// their default scale.
				pulse = Mathf.Sin(angleRot1 * 4) * 0.25f;
				buttonSocialCometTransform.localScale = defaultSCButtonScale + new Vector3(pulse, pulse, 0);
				pulse = Mathf.Sin(angleRot1 * 6) * 0.5f;
				buttonPurchaseTransform.localScale = defaultPurchaseButtonScale + new Vector3(pulse, pulse, 0);
				
				// Button Pressed: PLAY
				if(needInteractionStartButton && camScript.camState == CameraHandler.IDLE)
				{
					buttonStartScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// The actual state change happens in EXIT on the next frame, using
					// loopNewState.
					loopSubState = EXIT_STATE;
					loopNewState = WORLDS_STATE;
				}
				// Button Pressed: OPTIONS
				else if(needInteractionOptions && camScript.camState == CameraHandler.IDLE)
				{
					buttonOptionsScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					loopSubState = EXIT_STATE;
					loopNewState = OPTIONS_STATE;
				}
				// Button Pressed: QUIT
				else if((needInteractionQuitButton || Input.GetKeyDown(KeyCode.Escape)) && camScript.camState == CameraHandler.IDLE && !(timer1 < 2.0f))
				{
					timer1 = 0;
					buttonQuitScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					if(devicePlatform == PLATFORM_ANDROID)
					{
						// On Android, a free, online build on the regular store shows an
						// interstitial; otherwise a confirm dialog opens and its answer is handled
						// elsewhere. Desktop quits at once.
						if(!isContent1Unlocked && Application.internetReachability != NetworkReachability.NotReachable){if(!isSamsungAndroidMarket) AppLift.AppBrain.GetAds().ShowInterstitial(true);else EtceteraAndroid.showAlert("Quit Game","Do you really want to quit?","Quit","Cancel");}
						else EtceteraAndroid.showAlert("Quit Game","Do you really want to quit?","Quit","Cancel");
					}
					else if(devicePlatform == PLATFORM_IOS)
					{
					}
					else if(devicePlatform == PLATFORM_DESKTOP)
					{
						Application.Quit();
					}
				}
				// Button Pressed: PURCHASE WEB
				else if(needInteractionPurchaseButton && !(timer2 < 2.0f))
				{
					timer2 = 0;
					
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					if(devicePlatform == PLATFORM_ANDROID)
				{
					// Starts the in-app purchase when billing is supported; otherwise it shows an
					// alert.
					if(isInAppBillingSupported) IABAndroid.purchaseProduct("content_1_no.ads");else EtceteraAndroid.showAlert("Service Unavailable",
						"In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok");
				}
				else if(devicePlatform == PLATFORM_IOS)
				{
				}
				}
				// Button Pressed: MOREGAMES
				else if(needInteractionMoreGamesButton && camScript.camState == CameraHandler.IDLE && !(timer2 < 2.0f))
				{
					timer2 = 0;
					buttonMoreGamesScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// The flag stays true while the more-apps cache is still loading. Showing the
					// list clears it, and so does the next entry into MAIN.
					if(!requestMoreApps) requestMoreApps = true;
					if(devicePlatform == PLATFORM_ANDROID)
					{
						if(!isSamsungAndroidMarket)
						{
							// The first press may only start caching. Once the cache is ready, a
							// later press (after the 2 s cooldown) shows the list and starts
							// caching again for next time.
							if(!ChartboostAndroid.hasCachedMoreApps()) ChartboostAndroid.cacheMoreApps();
							else {requestMoreApps=false; ChartboostAndroid.showMoreApps(); ChartboostAndroid.cacheMoreApps();}
						}
						else
						{
							// With isSamsungAndroidMarket set and samsungExtraAds off, the button
							// opens a store page instead of the more-apps list.
							if(!samsungExtraAds) AndroidStoreFacade.OpenAndroidStore("samsungapps://SellerDetail/SELLER_ID");
							else
							{
								if(!ChartboostAndroid.hasCachedMoreApps()) ChartboostAndroid.cacheMoreApps();
								else {requestMoreApps=false; ChartboostAndroid.showMoreApps(); ChartboostAndroid.cacheMoreApps();}
							}
						}
					}
					else if(devicePlatform == PLATFORM_IOS)
					{
					}
				}
				// Button Pressed: SOCIAL COMET
				else if(needInteractionSocialComet && camScript.camState == CameraHandler.IDLE && !(timer3 < 2.0f))
				{
					timer3 = 0;
					buttonSocialCometScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					if(devicePlatform == PLATFORM_ANDROID)
					{
						if(!isSamsungAndroidMarket) AndroidStoreFacade.OpenAndroidStore("market://details?id=com.CyroLin.TinyComet");
						else AndroidStoreFacade.OpenAndroidStore("samsungapps://ProductDetail/com.CyroLin.Samsung.Free.TinyComet");
					}
					else if(devicePlatform == PLATFORM_IOS)
					{
						AppStoreFacade.OpenAppStore("itms-apps://itunes.com/apps/TinyComet");
					}
				}
				// Button Pressed: SOCIAL GAMING
				else if(needInteractionSocialGaming && camScript.camState == CameraHandler.IDLE && !(timer4 < 2.0f))
				{
					// timer4 is this button's cooldown; MAIN's EXIT sets it to -1 instead of 0.
					timer4 = 0;
					buttonSocialGamingScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					if(devicePlatform == PLATFORM_ANDROID)
					{
						SocialGaming.ShowAchievements();
					}
					else if(devicePlatform == PLATFORM_IOS)
					{
						SocialGaming.ShowAchievements();
					}
				}

				// Removes the splash objects once the camera settles. After destruction, Unity's
				// overloaded null check makes this condition false, so the cleanup stops
				// repeating.
				if(eLogoRenderer != null && bgMain01Renderer != null && camScript.camState == CameraHandler.IDLE)
				{
					// Destroy objects created temporaly.
					Object.Destroy(eLogoRenderer.gameObject); Object.Destroy(bgMain01Renderer.gameObject);
					
					// Destroy comets's temporaly objects.
					stageScript.CleanUp();
				}
			}
			// EXIT_STATE
			else if(loopSubState == EXIT_STATE)
			{
				// Leaving the main menu turns off the title script, resets the cooldown timers and
				// routes to worlds or options according to loopNewState.
				titleScript.enabled = false;
				timer1 = 0;timer2 = 0;timer3 = 0;timer4 = -1.0f;timer5 = 0;timer6 = 0;
				
				if(loopNewState == WORLDS_STATE) loopMainState = WORLDS_STATE;
				else if(loopNewState == OPTIONS_STATE) loopMainState = OPTIONS_STATE;
				
				loopSubState = ENTER_STATE;
				loopPrevState = MAIN_STATE;
				loopNewState = NONE;
			}
		}
		// OPTIONS_STATE
		else if(loopMainState == OPTIONS_STATE)
		{
			// ENTER_STATE
			if(loopSubState == ENTER_STATE)
			{
				// Starts timer1 at 2 so the Clear button's 2-second cooldown is already satisfied
				// on arrival.
				timer1 = 2.0f;
				
				loopSubState = UPDATE_STATE;
			}
			// UPDATE_STATE
			else if(loopSubState == UPDATE_STATE)
			{
				timer1 += dt;
				
				// Button Pressed: MUSIC
				if(needInteractionMusicButton && camScript.camState == CameraHandler.IDLE)
				{
					// enableMusic is stored as 1 or 0. Turning it off stops the music; turning it
					// on restarts the menu track.
					if(enableMusic == 1)
					{
						enableMusic = 0;
						buttonMusicRenderer.material.mainTexture = buttonMusicOffTex;
						AudioManager.StopMusic();
					}
					else
					{
						enableMusic = 1;
						buttonMusicRenderer.material.mainTexture = buttonMusicOnTex;
						AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
					}
					buttonMusicScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					// Written each time the setting changes, so it survives a restart.
					PlayerPrefs.SetInt("musicOn", enableMusic);
				}
				else if(needInteractionSoundButton && camScript.camState == CameraHandler.IDLE)
				{
					// The sound toggle changes only the flag and the icon here; whatever plays
					// effects must read enableSound.
					if(enableSound == 1)
					{
						enableSound = 0;
						buttonSoundRenderer.material.mainTexture = buttonSoundOffTex;
					}
					else
					{
						enableSound = 1;
						buttonSoundRenderer.material.mainTexture = buttonSoundOnTex;
					}
					buttonSoundScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					PlayerPrefs.SetInt("soundOn", enableSound);
				}
				else if(needInteractionHowToButton && camScript.camState == CameraHandler.IDLE)
				{
					// Turning help off writes 2 into every howToTextsNeededList entry and turning
					// it on writes 0. Each entry is saved under a 1-based key, so a length-3 list
					// writes howTo1-show to howTo3-show.
					if(enableHowToPlay == 1)
					{
						enableHowToPlay = 0;
						buttonHowToRenderer.material.mainTexture = buttonHowToOffTex;
						
						for(int i1=0;i1<howToTextsNeededList.Length;++i1)
						{
							howToTextsNeededList[i1] = 2;
							
							PlayerPrefs.SetInt("howTo" + (i1 + 1) + "-show", howToTextsNeededList[i1]);
						}
					}
					else
					{
						enableHowToPlay = 1;
						buttonHowToRenderer.material.mainTexture = buttonHowToOnTex;
						
						for(int i1=0;i1<howToTextsNeededList.Length;++i1)
						{
							howToTextsNeededList[i1] = 0;
							
							PlayerPrefs.SetInt("howTo" + (i1 + 1) + "-show", howToTextsNeededList[i1]);
						}
					}
					buttonHowToScript.buttonPressed();
					AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					
					PlayerPrefs.SetInt("howToOn", enableHowToPlay);
				}
				// Button Pressed: CLEAR
				else if(needInteractionClearButton && camScript.camState == CameraHandler.IDLE && !(timer1 < 2.0f))
				{
					timer1 = 0;
					
					if(devicePlatform == PLATFORM_ANDROID)
					{
						EtceteraAndroid.showAlert("Clear Data","Do you really want to clear all the game's data?","Clear","No");
					}
					else if(devicePlatform == PLATFORM_IOS)
					{
					}
					else if(devicePlatform == PLATFORM_DESKTOP)
					{
						ClearUserData();
					}

				}
				// Button Pressed: BACK
				else if((needInteractionBack3Button || Input.GetKeyDown(KeyCode.Escape)) && camScript.camState == CameraHandler.IDLE)
				{
					if(needInteractionBack3Button)
					{
						buttonBack3Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					}
					
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				}
			}
			// EXIT_STATE
			else if(loopSubState == EXIT_STATE)
			{
				timer1 = 0;
				
				// Only MAIN is a valid target from options, so any other loopNewState leaves
				// loopMainState unchanged while the sub-states still reset.
				if(loopNewState == MAIN_STATE) loopMainState = MAIN_STATE;
				
				loopSubState = ENTER_STATE;
				loopPrevState = OPTIONS_STATE;
				loopNewState = NONE;
			}
		}
		
		// WORLDS_STATE
		else if(loopMainState == WORLDS_STATE)
		{
			// ENTER_STATE
			if(loopSubState == ENTER_STATE)
			{
				// Each arrow is shown only if there is a world in its direction; e.g. with six
				// snapshot textures, index 0 hides the left arrow and index 5 hides the right.
				if(currentWorldSnapshot > 0) 
				{
					buttonArrowLXScript.Init();
				}
				else buttonArrowLXScript.Clear();
				
				if(currentWorldSnapshot < worldsSnapTexList.Length - 1) buttonArrowRXScript.Init(); else buttonArrowRXScript.Clear();
				
				// Refreshes the lock and star display for the world shown on entry.
				UpdateMenuUIWorldsPadlock();
				
				UpdateMenuUIWorldsStarsCollected();
				
				// The review prompt needs Android, a network connection and
				// interstitialShowInterval other than 1.
				if(devicePlatform == PLATFORM_ANDROID && Application.internetReachability != NetworkReachability.NotReachable && interstitialShowInterval != 1)
				{
					if(!isSamsungAndroidMarket) EtceteraAndroid.askForReview(2, 0, 1, "Rate Rainbow Trail!", "Support this game and rate it on Google Play! Thank You!", false);
				}
				else if(devicePlatform == PLATFORM_IOS && Application.internetReachability != NetworkReachability.NotReachable && interstitialShowInterval != 1)
				{
				}
				
				loopSubState = UPDATE_STATE;
			}
			// UPDATE_STATE
			else if(loopSubState == UPDATE_STATE)
			{
				// Button Pressed: BACK
				if((needInteractionBack1Button || Input.GetKeyDown(KeyCode.Escape)) && camScript.camState == CameraHandler.IDLE)
				{
					if(needInteractionBack1Button)
					{
						buttonBack1Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					}
					
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				}
				// Button Pressed: WORLDS SNAP
				else if(needInteractionWorldSnapButton && camScript.camState == CameraHandler.IDLE)
				{
					// A world with a zero entry in worldsUnlockedList cannot be opened; the tap is
					// ignored without any sound.
					if(worldsUnlockedList[currentWorldSnapshot] != 0)
					{
						buttonWorldSnapScript.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						
						loopSubState = EXIT_STATE;
						loopNewState = STAGES_STATE;
					}
				}
				// Button Pressed: ARROW RX
				else if(needInteractionArrowRXButton && camScript.camState == CameraHandler.IDLE)
				{
					// At the last world this returns from Update entirely, so the arrow validation
					// below is skipped for this frame.
					if(currentWorldSnapshot < worldsSnapTexList.Length - 1) AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED); else return;
					
					currentWorldSnapshot ++;
					
					// Clamps to the last index and hides the right arrow when it is reached.
					if(currentWorldSnapshot >= worldsSnapTexList.Length - 1)
					{
						currentWorldSnapshot = worldsSnapTexList.Length - 1;
						if(buttonArrowRXScript.enabled) buttonArrowRXScript.Clear();
					}
					
					// The snapshot texture, padlock and star counters are refreshed after each
					// move.
					buttonWorldSnapRenderer.material.mainTexture = worldsSnapTexList[currentWorldSnapshot];
					
					UpdateMenuUIWorldsPadlock();
					
					UpdateMenuUIWorldsStarsCollected();
					
					// Titles are fixed for indexes 0 to 5; any other index leaves the previous
					// text.
					if(currentWorldSnapshot == 0)
					{
						textWorldNumber.text = "World-1";
						textWorldName.text = "Dark Hills";
					}
					else if(currentWorldSnapshot == 1)
					{
						textWorldNumber.text = "World-2";
						textWorldName.text = "Spectral Ocean";
					}
					else if(currentWorldSnapshot == 2)
					{
						textWorldNumber.text = "World-3";
						textWorldName.text = "Black Jungle";
					}
					else if(currentWorldSnapshot == 3)
					{
						textWorldNumber.text = "World-4";
						textWorldName.text = "Cold Desert";
					}
					else if(currentWorldSnapshot == 4)
					{
						textWorldNumber.text = "World-5";
						textWorldName.text = "Winter Peaks";
					}
					else if(currentWorldSnapshot == 5)
					{
						textWorldNumber.text = "World-6";
						textWorldName.text = "Beyond Earth";
					}
					
				}
				// Button Pressed: ARROW LX
				else if(needInteractionArrowLXButton && camScript.camState == CameraHandler.IDLE)
				{
					// Mirror of the right arrow: at index 0 it returns from Update; otherwise it
					// steps left and clamps at 0.
					if(currentWorldSnapshot > 0) AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED); else return;
					
					currentWorldSnapshot --;
					
					if(currentWorldSnapshot <= 0)
					{
						currentWorldSnapshot = 0;
						if(buttonArrowLXScript.enabled) buttonArrowLXScript.Clear();
					}
					
					buttonWorldSnapRenderer.material.mainTexture = worldsSnapTexList[currentWorldSnapshot];
					
					UpdateMenuUIWorldsPadlock();
					
					UpdateMenuUIWorldsStarsCollected();
					
					if(currentWorldSnapshot == 0)
					{
						textWorldNumber.text = "World-1";
						textWorldName.text = "Dark Hills";
					}
					else if(currentWorldSnapshot == 1)
					{
						textWorldNumber.text = "World-2";
						textWorldName.text = "Spectral Ocean";
					}
					else if(currentWorldSnapshot == 2)
					{
						textWorldNumber.text = "World-3";
						textWorldName.text = "Black Jungle";
					}
					else if(currentWorldSnapshot == 3)
					{
						textWorldNumber.text = "World-4";
						textWorldName.text = "Cold Desert";
					}
					else if(currentWorldSnapshot == 4)
					{
						textWorldNumber.text = "World-5";
						textWorldName.text = "Winter Peaks";
					}
					else if(currentWorldSnapshot == 5)
					{
						textWorldNumber.text = "World-6";
						textWorldName.text = "Beyond Earth";
					}
				}
				
				// Validation
				if(currentWorldSnapshot > 0 && !buttonArrowLXScript.enabled)
				{
					if(buttonArrowRXTransform.position.x > (buttonArrowRXScript.eXPos - 0.14f)) buttonArrowLXScript.Init();
				}
				
				// Mirror check: the right arrow reappears once the left arrow's x is below its
				// eXPos plus 0.14.
				if(currentWorldSnapshot < worldsSnapTexList.Length - 1 && !buttonArrowRXScript.enabled)
				{
					if(buttonArrowLXTransform.position.x < (buttonArrowLXScript.eXPos + 0.14f)) buttonArrowRXScript.Init();
				}
			}
			// EXIT_STATE
			else if(loopSubState == EXIT_STATE)
			{
				// Going back clears currentWorld. Going forward sets it to the 1-based world
				// (snapshot 0 becomes world 1) before the stage numbers are refreshed.
				if(loopNewState == MAIN_STATE)
				{
					loopMainState = MAIN_STATE;
					StageHandler.currentWorld = StageHandler.NONE;
				}
				else if(loopNewState == STAGES_STATE)
				{
					loopMainState = STAGES_STATE;
					
					StageHandler.currentWorld = currentWorldSnapshot + 1;
					
					UpdateMenuUIStagesNumbers();
				}
				
				loopSubState = ENTER_STATE;
				loopPrevState = WORLDS_STATE;
				loopNewState = NONE;
			}
		}
		// STAGES_STATE
		else if(loopMainState == STAGES_STATE)
		{
			// ENTER_STATE
			if(loopSubState == ENTER_STATE)
			{
				// Stage locks and stars are read for StageHandler.currentWorld, which WORLDS' EXIT
				// set.
				UpdateMenuUIStagesUnlocked();
				
				UpdateMenuUIStagesStars();
				
				// Social data is aligned only while SocialGaming reports CONNECTED.
				if(SocialGaming.state == SocialGaming.CONNECTED) AlignSocialGamingData();
				
				loopSubState = UPDATE_STATE;
			}
			// UPDATE_STATE
			else if(loopSubState == UPDATE_STATE)
			{
				// Button Pressed: BACK
				if((needInteractionBack2Button || Input.GetKeyDown(KeyCode.Escape)) && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					if(needInteractionBack2Button)
					{
						buttonBack2Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
					}
					
					loopSubState = EXIT_STATE;
					loopNewState = WORLDS_STATE;
				}
				// Button Pressed: STAGE 1
				else if(needInteractionStage01Button && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					// stagesUnlockedList holds eight entries per world, one after another. Stage 1
					// of world 2 reads index 2*8-8 = 8, and stage 8 of world 2 reads 2*8-1 = 15;
					// an entry of at least 1 allows play.
					if(stagesUnlockedList[(StageHandler.currentWorld * 8) - 8] >= 1)
					{
						buttonStage01Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						AudioManager.StopMusic();
						
						// currentStage is stored as 1 to 8 within the world. Setting loopNewState
						// while staying in UPDATE starts the fade below instead of exiting at
						// once.
						StageHandler.currentStage = 1;
						loopNewState = INGAME_STATE;
					}
				}
				// Button Pressed: STAGE 2
				else if(needInteractionStage02Button && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					if(stagesUnlockedList[(StageHandler.currentWorld * 8) - 7] >= 1)
					{
						buttonStage02Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						AudioManager.StopMusic();
						
						StageHandler.currentStage = 2;
						loopNewState = INGAME_STATE;
					}
				}
				// Button Pressed: STAGE 3
				else if(needInteractionStage03Button && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					if(stagesUnlockedList[(StageHandler.currentWorld * 8) - 6] >= 1)
					{
						buttonStage03Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						AudioManager.StopMusic();
						
						StageHandler.currentStage = 3;
						loopNewState = INGAME_STATE;
					}
				}
				// Button Pressed: STAGE 4
				else if(needInteractionStage04Button && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					if(stagesUnlockedList[(StageHandler.currentWorld * 8) - 5] >= 1)
					{
						buttonStage04Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						AudioManager.StopMusic();
						
						StageHandler.currentStage = 4;
						loopNewState = INGAME_STATE;
					}
				}
				// Button Pressed: STAGE 5
				else if(needInteractionStage05Button && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					if(stagesUnlockedList[(StageHandler.currentWorld * 8) - 4] >= 1)
					{
						buttonStage05Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						AudioManager.StopMusic();
						
						StageHandler.currentStage = 5;
						loopNewState = INGAME_STATE;
					}
				}
				// Button Pressed: STAGE 6
				else if(needInteractionStage06Button && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					if(stagesUnlockedList[(StageHandler.currentWorld * 8) - 3] >= 1)
					{
						buttonStage06Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						AudioManager.StopMusic();
						
						StageHandler.currentStage = 6;
						loopNewState = INGAME_STATE;
					}
				}
				// Button Pressed: STAGE 7
				else if(needInteractionStage07Button && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					if(stagesUnlockedList[(StageHandler.currentWorld * 8) - 2] >= 1)
					{
						buttonStage07Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						AudioManager.StopMusic();
						
						StageHandler.currentStage = 7;
						loopNewState = INGAME_STATE;
					}
				}
				// Button Pressed: STAGE 8
				else if(needInteractionStage08Button && camScript.camState == CameraHandler.IDLE && loopNewState != INGAME_STATE)
				{
					if(stagesUnlockedList[(StageHandler.currentWorld * 8) - 1] >= 1)
					{
						buttonStage08Script.buttonPressed();
						AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_PRESSED);
						AudioManager.StopMusic();
						
						StageHandler.currentStage = 8;
						loopNewState = INGAME_STATE;
					}
				}

				// Transitioning
				if(loopNewState == INGAME_STATE)
				{
					// Fades the black overlay in at 0.5 per second (2 s). When it is opaque,
					// in-game fade-in is queued, the menu UI is swapped out and EXIT is entered.
					float alpha = bgBlackRenderer.material.color.a + dt * 0.5f; Color color = bgBlackRenderer.material.color; color.a = alpha;bgBlackRenderer.material.color = color;
					
					if(!(bgBlackRenderer.material.color.a < 1.0f))
					{
						needInGameFadeIn = true;
						
						float finalAlpha = 1.0f; Color finalColor = bgBlackRenderer.material.color; finalColor.a = finalAlpha;bgBlackRenderer.material.color = finalColor;

						textLoading.enabled = true;
						
						ActivateUI(false, true);
						
						shootingStarGeneratorScript.Clear();
						
						loopSubState = EXIT_STATE;
					}
				}
			}
			// EXIT_STATE
			else if(loopSubState == EXIT_STATE)
			{
				// Backing out clears currentStage before returning to the worlds screen.
				if(loopNewState == WORLDS_STATE)
				{
					loopMainState = WORLDS_STATE;
					StageHandler.currentStage = StageHandler.NONE;
				}
				else if(loopNewState == INGAME_STATE)
				{
					// The arrows are cleared and menu assets unloaded before in-game assets load,
					// so both sets are never loaded at once.
					loopMainState = INGAME_STATE;
					
					buttonArrowLXScript.Clear();buttonArrowRXScript.Clear();
					
					UnloadMenuAssets();
					
					stageScript.CleanUp();
					
					LoadInGameAssets();
					
					if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
					{
						// On mobile the interstitial counters restart for each new play session,
						// with the timer stopped at -1.
						interstitialShowInterval = 0;
						interstitialTimer = -1.0f;
					}
					if(devicePlatform == PLATFORM_ANDROID) if(!isSamsungAndroidMarket) SocialGaming.CheckConnectionToGooglePlus();
				}
				
				loopSubState = ENTER_STATE;
				loopPrevState = STAGES_STATE;
				loopNewState = NONE;
			}
		}
		// INGAME_STATE
		else if(loopMainState == INGAME_STATE)
		{
			// ENTER_STATE
			if(loopSubState == ENTER_STATE)
			{
				// A stageState of NONE means a stage must be built. Init(true) is used only when
				// coming from the stage list; retry and next-stage arrive here through the submenu
				// states.
				if(StageHandler.stageState == StageHandler.NONE)
				{
					if(loopPrevState == STAGES_STATE) stageScript.Init(true); else stageScript.Init(false);
					
					// Music starts here only from the stage list; the submenu states' exits start
					// the in-game track themselves before returning.
					if(loopPrevState == STAGES_STATE) AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
					
					textLevelCounter.text = "" + StageHandler.currentStage;
					textShootCounter.text = "x 0";
					textShootCounter.material.color = new Color(1.0f,0.0f,0.0f);
					textShootCounter.transform.localScale = new Vector3(0.24f,0.16f,1.0f);
					// -1 never matches a real count, so the first UPDATE frame always refreshes
					// the counter text and runs its Init.
					lastShootCounterValue = -1;
					
					textLevel.enabled = true;
					textLevelCounter.enabled = true;
					textLoading.enabled = false;
					textShootCounter.enabled = true;
					
					buttonPauseRenderer.enabled = true;
					buttonPauseCollider.enabled = true;
					
					// The in-game banner is requested with a 4 s delay on a fresh stage and 2 s on
					// resume.
					if(!isContent1Unlocked) StartCoroutine(ShowBannerAd(false, 4.0f));
					
					if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
					{
						// Keeps mobile screens awake during play; EXIT restores the system
						// setting.
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
					}
					
					// A retry or next stage begins behind the black overlay, so it must be faded
					// out in UPDATE.
					if(loopPrevState == PAUSE_STATE || loopPrevState == GAMEOVER_STATE || loopPrevState == STAGECLEAR_STATE) needInGameFadeIn = true;
					
					loopSubState = UPDATE_STATE;
				}
				else if(StageHandler.stageState == StageHandler.UPDATING)
				{
					// stageState UPDATING means a resume from pause: the HUD is restored, with
					// combo visibility taken from needTextCombo as saved on exit. If stageState is
					// neither NONE nor UPDATING, ENTER repeats on the next frame.
					AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
					
					textLevel.enabled = true;
					textLevelCounter.enabled = true;
					textCombo.enabled = needTextCombo;
					textCombo2.enabled = needTextCombo;
					textShootCounter.enabled = true;
					
					buttonPauseRenderer.enabled = true;
					buttonPauseCollider.enabled = true;
					
					if(!isContent1Unlocked) StartCoroutine(ShowBannerAd(false, 2.0f));
					
					if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
					{
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
					}
					
					loopSubState = UPDATE_STATE;
				}
			}
			// UPDATE_STATE
			else if(loopSubState == UPDATE_STATE)
			{
				// The order matters: a pending fade-in runs before game over, which comes before
				// stage clear, which comes before any HUD input.
				if(needInGameFadeIn)
				{
					// Fades the overlay out at 0.75 per second, then disables it and pins alpha to
					// 0.
					float alpha = bgBlackRenderer.material.color.a - dt * 0.75f; Color color = bgBlackRenderer.material.color; color.a = alpha;bgBlackRenderer.material.color = color;
					
					if(!(bgBlackRenderer.material.color.a > 0))
					{
						needInGameFadeIn = false;
						bgBlackRenderer.enabled = false;
						
						float finalAlpha = 0; Color finalColor = bgBlackRenderer.material.color; finalColor.a = finalAlpha;bgBlackRenderer.material.color = finalColor;
					}
				}
				else if(needGameoverState)
				{
					AudioManager.StopMusic();
					
					loopSubState = EXIT_STATE;
					loopNewState = GAMEOVER_STATE;
				}
				else if(needStageclearState)
				{
					// Next Stage is offered only while currentStage is below STAGES_COUNT.
					if(StageHandler.currentStage < StageHandler.STAGES_COUNT) isNextStageAvailable = true; else isNextStageAvailable = false;
					
					loopSubState = EXIT_STATE;
					loopNewState = STAGECLEAR_STATE;
				}
				else
				{
					// Button Pressed: PAUSE
					if(!gameInPause && (needPauseState || needInteractionPauseButton || Input.GetKeyDown(KeyCode.Escape)))
					{
						if(!needPauseState) needPauseState = true;
						if(needInteractionPauseButton) buttonPauseScript.buttonPressed();
						
						AudioManager.PauseMusic();
						
						loopSubState = EXIT_STATE;
						loopNewState = PAUSE_STATE;
					}
					else if(needInteractionResumeButton2 && gameInPause == true)
					{
						howToScript.Clear();
						
						gameInPause = false;
						Time.timeScale = 1;
						
						textCombo.enabled = needTextCombo;
						textCombo2.enabled = needTextCombo;
						textShootCounter.enabled = true;
						
						buttonResume2Renderer.enabled = false;
						buttonResume2Collider.enabled = false;
						buttonPauseRenderer.enabled = true;
						buttonPauseCollider.enabled = true;

					}
					else if(needHowToPlayPause && !gameInPause)
					{
						// The how-to pause freezes time and swaps the pause button for the overlay
						// resume button; it saves combo visibility first so resuming restores it.
						howToScript.Init();
						needHowToPlayPause = false;
						gameInPause = true;
						Time.timeScale = 0;
						
						needTextCombo = textCombo.enabled;
						textCombo.enabled = false;
						textCombo2.enabled = false;
						textShootCounter.enabled = false;
						
						buttonResume2Renderer.enabled = true;
						buttonResume2Collider.enabled = true;
						buttonPauseRenderer.enabled = false;
						buttonPauseCollider.enabled = false;
					}
					
					// Shows the remaining shots: max 3 with 1 on screen shows 2 in green, 3 on
					// screen shows 0 in red, and an overshoot to 4 is clamped to 0.
					int shootCounterValue = CannonHandler.maxCometsOnScreen - CannonHandler.currentCometsOnScreen; if(shootCounterValue < 0) shootCounterValue = 0;
					if(shootCounterValue != lastShootCounterValue)
					{
						// The counter's animation restarts when the previous value was 0 or the -1
						// starting value.
						if(lastShootCounterValue <= 0) textShootCounterScript.Init();
						
						lastShootCounterValue = shootCounterValue;
						
						if(lastShootCounterValue == 0) textShootCounter.material.color = new Color(1.0f,0.0f,0.0f);
						else if(lastShootCounterValue == 1) textShootCounter.material.color = new Color(1.0f,1.0f,0.0f);
						else textShootCounter.material.color = new Color(0.0f,1.0f,0.0f);

						// Text and color change only when the value changes, not every frame.
						textShootCounter.text = "x " + shootCounterValue;
					}
				}

				// Social updates keep running during play while connected; the submenu states do
				// the same.
				if(SocialGaming.state == SocialGaming.CONNECTED) SocialGaming.UpdateSocialGaming();
			}
			// EXIT_STATE
			else if(loopSubState == EXIT_STATE)
			{
				textLevel.enabled = false;
				textLevelCounter.enabled = false;
				// Combo visibility is saved before hiding it, so ENTER's resume branch can restore
				// it.
				needTextCombo = textCombo.enabled;
				textCombo.enabled = false;
				textCombo2.enabled = false;
				textShootCounter.enabled = false;
				
				buttonPauseRenderer.enabled = false;
				buttonPauseCollider.enabled = false;
				
				if(!isContent1Unlocked) StartCoroutine(ShowBannerAd(true, 0));
				
				if(devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
				{
					// Restores the system sleep timeout that was overridden on entering play.
					Screen.sleepTimeout = SleepTimeout.SystemSetting;
				}
				
				if(loopNewState == PAUSE_STATE) loopMainState = PAUSE_STATE;
				else if(loopNewState == GAMEOVER_STATE) loopMainState = GAMEOVER_STATE;
				else if(loopNewState == STAGECLEAR_STATE) loopMainState = STAGECLEAR_STATE;
				
				loopSubState = ENTER_STATE;
				loopPrevState = INGAME_STATE;
				loopNewState = NONE;
			}
		}
		
		// PAUSE_STATE
		else if(loopMainState == PAUSE_STATE)
		{
			// ENTER_STATE
			if(loopSubState == ENTER_STATE)
			{
				// ShowInGameSubMenu is called each frame with dt until it returns true. Only then
				// is time frozen, stage temporaries removed and preferences saved to disk.
				if(ShowInGameSubMenu(dt))
				{
					gameInPause = true;
					Time.timeScale = 0;
					
					stageScript.CleanUp();
					
					PlayerPrefs.Save();
					
					loopSubState = UPDATE_STATE;
				}
			}
			// UPDATE_STATE
			else if(loopSubState == UPDATE_STATE)
			{
				// Button Pressed: RESUME
				if(needInteractionResumeButton || Input.GetKeyDown(KeyCode.Escape))
				{
					// Time.timeScale goes back to 1 before EXIT, so the hide animation and fades
					// that follow get nonzero dt.
					gameInPause = false;
					Time.timeScale = 1;
					
					if(needInteractionResumeButton) buttonResumeScript.buttonPressed();

					loopSubState = EXIT_STATE;
					loopNewState = INGAME_STATE;
				}
				// Button Pressed: MENU
				else if(needInteractionMenuButton)
				{
					gameInPause = false;
					Time.timeScale = 1;
					buttonMenuScript.buttonPressed();

					// Going to the menu ends the stage and clears both the world and stage
					// selection.
					stageScript.Clear();
					StageHandler.currentWorld = StageHandler.NONE;
					StageHandler.currentStage = StageHandler.NONE;
					
					AudioManager.StopMusic();
					
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				}
				// Button Pressed: RETRY
				else if(needInteractionRetryButton)
				{
					gameInPause = false;
					Time.timeScale = 1;
					buttonRetryScript.buttonPressed();
					
					stageScript.Clear();
					// Subtracts eight stages for each earlier world: in world 2 a currentStage of
					// 11 becomes 3, and in world 1 nothing changes.
					StageHandler.currentStage -= 8 * (StageHandler.currentWorld - 1);
					
					AudioManager.StopMusic();
					
					loopSubState = EXIT_STATE;
					loopNewState = INGAME_STATE;
				}

				if(SocialGaming.state == SocialGaming.CONNECTED) SocialGaming.UpdateSocialGaming();
			}
			// EXIT_STATE
			else if(loopSubState == EXIT_STATE)
			{
				// Each frame the submenu is hidden a bit more. Once it is gone and the stage is
				// still UPDATING, this is a plain resume back to INGAME's ENTER. Otherwise the
				// black overlay is re-enabled for the fade below.
				if(HideInGameSubMenu(dt))
				{
					needPauseState = false;
					
					if(StageHandler.stageState == StageHandler.UPDATING)
					{
						if(loopNewState == INGAME_STATE) loopMainState = INGAME_STATE;
						
						loopSubState = ENTER_STATE;
						loopPrevState = PAUSE_STATE;
						loopNewState = NONE;
					}
					else bgBlackRenderer.enabled = true;
				}
				else if(!needPauseState)
				{
					// Raises overlay alpha by 0.5 per second; past 1 it is clamped to exactly 1,
					// and the loading text appears once alpha passes 0.8.
					float alpha = bgBlackRenderer.material.color.a + dt * 0.5f; Color color = bgBlackRenderer.material.color; color.a = alpha;bgBlackRenderer.material.color = color;
					
					if(!(bgBlackRenderer.material.color.a <= 1))
					{
						float finalAlpha = 1.0f; Color finalColor = bgBlackRenderer.material.color; finalColor.a = finalAlpha;bgBlackRenderer.material.color = finalColor;
						
						textLoading.enabled = true;
					}
					else if(!(bgBlackRenderer.material.color.a <= 0.8f)) textLoading.enabled = true;
					
					// Waits for both the stage to reach NONE and the overlay to be exactly 1, a
					// value only the clamp above produces.
					if(StageHandler.stageState == NONE && bgBlackRenderer.material.color.a == 1.0f)
					{
						if(loopNewState == MAIN_STATE)
						{
							// To the menu: the camera and stage are torn down, in-game assets are
							// swapped for menu assets and menu music starts. MAIN's ENTER then
							// fades the black out because loopPrevState is PAUSE.
							loopMainState = MAIN_STATE;
							
							camScript.Clear(false);
							stageScript.ClearFinal(true);
							
							UnloadInGameAssets();
							
							stageScript.CleanUp();

							LoadMenuAssets();
							
							AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
						}
						else if(loopNewState == INGAME_STATE)
						{
							// Retry: the camera and stage are reset with true/false flags and
							// in-game music restarts. INGAME's ENTER then finds stageState NONE
							// and calls Init(false).
							loopMainState = INGAME_STATE;
							
							camScript.Clear(true);
							stageScript.ClearFinal(false);
							
							stageScript.CleanUp();
							
							AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
						}
						
						loopSubState = ENTER_STATE;
						loopPrevState = PAUSE_STATE;
						loopNewState = NONE;
					}
				}
			}
		}
		
		// GAMEOVER_STATE
		else if(loopMainState == GAMEOVER_STATE)
		{
			// ENTER_STATE
			if(loopSubState == ENTER_STATE)
			{
				if(ShowInGameSubMenu(dt))
				{
					gameInPause = true;
					Time.timeScale = 0;
					
					stageScript.CleanUp();
					
					PlayerPrefs.Save();
					
					// After game over, the in-game interstitial is tried under the same
					// free-and-online checks as the menu one.
					if(!isContent1Unlocked && Application.internetReachability != NetworkReachability.NotReachable) if(!isSamsungAndroidMarket || samsungExtraAds) ShowExtraInterstitialAd(CHARTBOOST, INTERSTITIAL_INGAME_FREQUENCY);
					
					loopSubState = UPDATE_STATE;
				}
			}
			// UPDATE_STATE
			else if(loopSubState == UPDATE_STATE)
			{
				// Button Pressed: MENU
				if(needInteractionMenuButton)
				{
					// Same teardown as the pause menu's Menu button, except music is not stopped
					// here.
					gameInPause = false;
					Time.timeScale = 1;
					buttonMenuScript.buttonPressed();
					
					stageScript.Clear();
					StageHandler.currentWorld = StageHandler.NONE;
					StageHandler.currentStage = StageHandler.NONE;
					
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				}
				// Button Pressed: RETRY
				else if(needInteractionRetryButton || Input.GetKeyDown(KeyCode.Escape))
				{
					gameInPause = false;
					Time.timeScale = 1;
					buttonRetryScript.buttonPressed();
					
					stageScript.Clear();
					StageHandler.currentStage -= 8 * (StageHandler.currentWorld - 1);
					
					loopSubState = EXIT_STATE;
					loopNewState = INGAME_STATE;
				}

				if(SocialGaming.state == SocialGaming.CONNECTED) SocialGaming.UpdateSocialGaming();
			}
			// EXIT_STATE
			else if(loopSubState == EXIT_STATE)
			{
				// Unlike pause, game over has no resume path: hiding the submenu always re-enables
				// the overlay and leads into the fade to black.
				if(HideInGameSubMenu(dt))
				{
					needGameoverState = false;
					bgBlackRenderer.enabled = true;
				}
				else if(!needGameoverState)
				{
					float alpha = bgBlackRenderer.material.color.a + dt * 0.5f; Color color = bgBlackRenderer.material.color; color.a = alpha;bgBlackRenderer.material.color = color;
					
					if(!(bgBlackRenderer.material.color.a <= 1))
					{
						float finalAlpha = 1.0f; Color finalColor = bgBlackRenderer.material.color; finalColor.a = finalAlpha;bgBlackRenderer.material.color = finalColor;
						
						textLoading.enabled = true;
					}
					else if(!(bgBlackRenderer.material.color.a <= 0.8f)) textLoading.enabled = true;
					
					// Same wait as pause: the stage must be NONE and the overlay clamped to
					// exactly 1 before the state changes.
					if(StageHandler.stageState == NONE && bgBlackRenderer.material.color.a == 1.0f)
					{
						if(loopNewState == MAIN_STATE)
						{
							loopMainState = MAIN_STATE;
							
							camScript.Clear(false);
							stageScript.ClearFinal(true);
							
							UnloadInGameAssets();
							
							stageScript.CleanUp();
							
							LoadMenuAssets();
							
							AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
						}
						else if(loopNewState == INGAME_STATE)
						{
							loopMainState = INGAME_STATE;
							
							camScript.Clear(true);
							stageScript.ClearFinal(false);
							
							stageScript.CleanUp();
							
							AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
						}
						
						loopSubState = ENTER_STATE;
						loopPrevState = GAMEOVER_STATE;
						loopNewState = NONE;
					}
				}
			}
		}
		
		// STAGECLEAR_STATE
		else if(loopMainState == STAGECLEAR_STATE)
		{
			// ENTER_STATE
			if(loopSubState == ENTER_STATE)
			{
				if(ShowInGameSubMenu(dt))
				{
					gameInPause = true;
					Time.timeScale = 0;
					
					stageScript.CleanUp();
					
					PlayerPrefs.Save();
					
					// Stage clear tries the same in-game interstitial as game over.
					if(!isContent1Unlocked && Application.internetReachability != NetworkReachability.NotReachable) if(!isSamsungAndroidMarket || samsungExtraAds) ShowExtraInterstitialAd(CHARTBOOST, INTERSTITIAL_INGAME_FREQUENCY);
					
					loopSubState = UPDATE_STATE;
				}
			}
			// UPDATE_STATE
			else if(loopSubState == UPDATE_STATE)
			{
				// Button Pressed: MENU
				if(needInteractionMenuButton)
				{
					gameInPause = false;
					Time.timeScale = 1;
					buttonMenuScript.buttonPressed();
					
					stageScript.Clear();
					StageHandler.currentWorld = StageHandler.NONE;
					StageHandler.currentStage = StageHandler.NONE;
					
					loopSubState = EXIT_STATE;
					loopNewState = MAIN_STATE;
				}
				// Button Pressed: RETRY
				else if(needInteractionRetryButton)
				{
					gameInPause = false;
					Time.timeScale = 1;
					buttonRetryScript.buttonPressed();
					
					stageScript.Clear();
					StageHandler.currentStage -= 8 * (StageHandler.currentWorld - 1);
					
					loopSubState = EXIT_STATE;
					loopNewState = INGAME_STATE;
				}
				// Button Pressed: NEXT STAGE
				else if((needInteractionNextStageButton || Input.GetKeyDown(KeyCode.Escape)) && isNextStageAvailable)
				{
					gameInPause = false;
					Time.timeScale = 1;
					buttonNextStageScript.buttonPressed();
					
					stageScript.Clear();
					// After converting to a within-world number, stage 8 wraps to stage 1 of the
					// next world (world 1 stage 8 becomes world 2 stage 1); any other stage simply
					// increments.
					StageHandler.currentStage -= 8 * (StageHandler.currentWorld - 1);
					
					if(StageHandler.currentStage == 8)
					{
						StageHandler.currentWorld++;
						StageHandler.currentStage = 1;
					}
					else
						StageHandler.currentStage++;
					
					loopSubState = EXIT_STATE;
					loopNewState = INGAME_STATE;
				}

				if(SocialGaming.state == SocialGaming.CONNECTED) SocialGaming.UpdateSocialGaming();
			}
			// EXIT_STATE
			else if(loopSubState == EXIT_STATE)
			{
				// Once hidden, both the stage-clear flag and next-stage availability are reset
				// before the overlay fade.
				if(HideInGameSubMenu(dt))
				{
					needStageclearState = false;
					isNextStageAvailable = false;
					bgBlackRenderer.enabled = true;
				}
				else if(!needStageclearState)
				{
					float alpha = bgBlackRenderer.material.color.a + dt * 0.5f; Color color = bgBlackRenderer.material.color; color.a = alpha;bgBlackRenderer.material.color = color;
					
					if(!(bgBlackRenderer.material.color.a <= 1))
					{
						float finalAlpha = 1.0f; Color finalColor = bgBlackRenderer.material.color; finalColor.a = finalAlpha;bgBlackRenderer.material.color = finalColor;
						
						textLoading.enabled = true;
					}
					else if(!(bgBlackRenderer.material.color.a <= 0.8f)) textLoading.enabled = true;
					
					// Same exit as game over: after the fade, the state goes to the menu with a
					// full asset swap, or back into play with the camera and stage reset.
					if(StageHandler.stageState == NONE && bgBlackRenderer.material.color.a == 1.0f)
					{
						if(loopNewState == MAIN_STATE)
						{
							loopMainState = MAIN_STATE;
							
							camScript.Clear(false);
							stageScript.ClearFinal(true);
							
							UnloadInGameAssets();
							
							stageScript.CleanUp();
							
							LoadMenuAssets();
							
							AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
						}
						else if(loopNewState == INGAME_STATE)
						{
							loopMainState = INGAME_STATE;
							
							camScript.Clear(true);
							stageScript.ClearFinal(false);
							
							stageScript.CleanUp();
						}
						
						loopSubState = ENTER_STATE;
						loopPrevState = STAGECLEAR_STATE;
						loopNewState = NONE;
					}
				}
			}
		}
	}
}
