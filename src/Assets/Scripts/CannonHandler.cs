/*
 * Drives the player's cannon through three states held in the static cannonState: BORN, where it
 * swings up into place; LIVE, where it aims at the touch or mouse point and fires coloured comets;
 * and ZOMBIE, where it swings back down before Clear(true) hides it. LoadInGameAssets must run
 * before Init and Update, because both read the textures and comet prefabs it loads. Static fields
 * such as currentCometsOnScreen, maxCometsOnScreen, maxBounces, powerUpTaken and the power-up
 * flags are shared with other classes. The next comet colour is drawn from the colours that
 * GeneratorHandler reports as still having energy.
 */
using UnityEngine;

[System.Serializable]
public class CannonHandler : MonoBehaviour {
	/// <summary>
	/// State codes for cannonState. BORN has no initializer, so it is 0, which keeps it distinct
	/// from NONE (-1), LIVE (1) and ZOMBIE (2).
	/// </summary>
	public static int NONE = -1;
	public static int LIVE = 1;
	public static int BORN;
	public static int ZOMBIE = 2;
	/// <summary>
	/// Degrees per second for the swing in BORN and ZOMBIE. With MAX_ROTATION at 120, a swing takes
	/// 1.2 seconds of unclamped frame time.
	/// </summary>
	private static float ROTATION_SPEED = 100.0f;
	private static float MAX_ROTATION = 120.0f;
	/// <summary>
	/// Aim errors smaller than this are ignored, so the cannon doesn't twitch when the finger or
	/// mouse is almost on its axis.
	/// </summary>
	private static float MIN_TOLERANCE = 4.0f;	// degrees
	
	/// <summary>
	/// Count of comets on screen. Update increments it on every shot and allows a shot only while
	/// it is below maxCometsOnScreen.
	/// </summary>
	public static int currentCometsOnScreen;
	
	/// <summary>
	/// Colour codes. The switch statements below match them by the literals 3 to 7, so changing
	/// these values also means changing those cases.
	/// </summary>
	public static int RED = 3;
	public static int BLUE = 4;
	public static int GREEN = 5;
	public static int PURPLE = 6;
	public static int YELLOW = 7;
	public static int SUPER = 8;
	
	public static bool shootsUp;
	public static float SHOOTS_UP_TTL = 10.0f;	// seconds
	public static float shootsUpTimer;
	/// <summary>
	/// Per-instance copies of the TTL statics, taken when the component is created. Later changes
	/// to the statics don't reach these copies.
	/// </summary>
	private float shootsUpTimerTTL = SHOOTS_UP_TTL;
	public static bool bouncesUp;
	public static float BOUNCES_UP_TTL = 10.0f;	// seconds
	public static float bouncesUpTimer;
	private float bouncesUpTimerTTL = BOUNCES_UP_TTL;
	public static bool superShoot;
	public static float SUPER_SHOOT_TTL = 10.0f;	// seconds
	public static float superShootTimer;
	private float superShootTimerTTL = SUPER_SHOOT_TTL;
	
	/// <summary>
	/// When set, the next touch or mouse release clears it instead of firing a comet.
	/// </summary>
	public static bool powerUpTaken;
	
	/* gameplay protection */
	public static float GAMEPLAY_PROTECTION_TTL = 0.2f;	// seconds
	/// <summary>
	/// A fault is counted when a comet appears within GAMEPLAY_PROTECTION_TTL seconds of the screen
	/// becoming empty. Reaching MAX_FAULTS raises GeneratorHandler.generateMalus.
	/// </summary>
	public static int MAX_FAULTS = 13;

	private int currentColor = NONE;
	/// <summary>
	/// Degrees turned so far during the BORN swing. ZOMBIE counts it back down to zero.
	/// </summary>
	private float rotationCounter = 0.0f;
	
	/* bounce */
	private Vector3 upVector = Vector3.up;
	/// <summary>
	/// Seconds elapsed in the current bounce, running from 0 up to 1.
	/// </summary>
	private float t = 0.0f;
	/// <summary>
	/// Scratch vector reused for every localScale write.
	/// </summary>
	private Vector3 tmpVec = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// BOUNCE scales the phase so that |cos| peaks BOUNCE times in one second. P2_BOUNCE shifts the
	/// phase so the curve starts at 0 and the scale starts at exactly 1.
	/// </summary>
	public static int BOUNCE = 4;
	public static float MAX_SCALE = 0.7f;
	public static float P1_BOUNCE = Mathf.PI * BOUNCE;
	public static float P2_BOUNCE = Mathf.PI * 1.5f;
	private bool bounceCannon;
	
	/* gameplay protection */
	private float gameplayProtectionTimer;
	
	/* player faults */
	private int numPlayerFault;	
	
	/// <summary>
	/// Scratch list of colours with energy left, packed from index 0 with NONE in unused slots.
	/// Five slots fit the five comet colours.
	/// </summary>
	private int[] availableColors = new int[5];
	
	private Transform cannonTransform;
	private Renderer cannonRenderer;
	
	public static int cannonState = CannonHandler.NONE;
	/// <summary>
	/// Defaults restored by Init, and again when shootsUp or bouncesUp expire.
	/// </summary>
	public static int maxCometsOnScreen = 1;
	public static int maxBounces = 2;
	
	/// <summary>
	/// True while the screen has no comet and the protection timer is running.
	/// </summary>
	private bool stopGameplayControl;
		
	/* In game assets */
	/* ************** */
	public MeshFilter cannonMeshFilter;
	/// <summary>
	/// Comet prefab transforms that Instantiate clones on each shot.
	/// </summary>
	private Transform redComet;
	private Transform blueComet;
	private Transform greenComet;
	private Transform purpleComet;
	private Transform yellowComet;
	private Transform superComet;
	
	public static Transform redQuartet;
	public static Transform blueQuartet;
	public static Transform greenQuartet;
	public static Transform purpleQuartet;
	public static Transform yellowQuartet;
	
	private Texture2D cannonRedTex;
	private Texture2D cannonBlueTex;
	private Texture2D cannonGreenTex;
	private Texture2D cannonPurpleTex;
	private Texture2D cannonYellowTex;
	private Texture2D cannonSuperTex;
	/* ************** */
	
	public Transform smokeParticleFXPrefab;
	
	/// <summary>
	/// Caches the transform and renderer, then raises every vertex 0.35 units along local y, so
	/// rotations turn the body about a point 0.35 units below its old centre. MeshFilter.mesh gives
	/// this object its own mesh instance, so the shared mesh asset keeps its vertices.
	/// </summary>
	public virtual void Awake()
	{
		cannonTransform = transform;
		cannonRenderer = renderer;
		
		Mesh mesh = cannonMeshFilter.mesh;
		Vector3[] vertices = mesh.vertices;
        for (int i=0; i<vertices.Length; i++) vertices[i].y += 0.35f;
		mesh.vertices = vertices;
	}

	public virtual void Start()
	{
		// Sets the cannon's world y for the aspect ratio detected by LoopHandler. For 3:2 and any
		// unmatched ratio the scene position is kept, and both 5:3 variants use the same height.
		// This relies on Awake having cached cannonTransform first.
		if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2){
		}
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3){
			float ypos = -20.8f;
			Vector3 pos = cannonTransform.position; pos.y = ypos; cannonTransform.position = pos; 
		}
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3){
			float ypos = -21.18f;
			Vector3 pos = cannonTransform.position; pos.y = ypos; cannonTransform.position = pos; 
		}
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B){
			float ypos = -21.18f;
			Vector3 pos = cannonTransform.position; pos.y = ypos; cannonTransform.position = pos; 
		}
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9){
			float ypos = -21.23f;
			Vector3 pos = cannonTransform.position; pos.y = ypos; cannonTransform.position = pos; 
		}
		else if(LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10){
			float ypos = -20.92f;
			Vector3 pos = cannonTransform.position; pos.y = ypos; cannonTransform.position = pos; 
		}
	}
	
	/* In game assets */
	/* ************** */
	public virtual void LoadInGameAssets()
	{
		/* Textures */
		cannonRedTex = (Texture2D)Resources.Load("Textures/InGame_Elements/cannon_red_256");
		// Textures and prefabs are loaded by path from a Resources folder. Each cast expects the
		// asset at that path to be of that type.
		cannonBlueTex = (Texture2D)Resources.Load("Textures/InGame_Elements/cannon_blue_256");
		cannonGreenTex = (Texture2D)Resources.Load("Textures/InGame_Elements/cannon_green_256");
		cannonPurpleTex = (Texture2D)Resources.Load("Textures/InGame_Elements/cannon_purple_256");
		cannonYellowTex = (Texture2D)Resources.Load("Textures/InGame_Elements/cannon_yellow_256");
		cannonSuperTex = (Texture2D)Resources.Load("Textures/InGame_Elements/cannon_super_256");
		
		/* Prefabs */
		GameObject redCometPrefab = (GameObject)Resources.Load("Prefabs/redComet");
		GameObject blueCometPrefab = (GameObject)Resources.Load("Prefabs/blueComet");
		GameObject greenCometPrefab = (GameObject)Resources.Load("Prefabs/greenComet");
		GameObject purpleCometPrefab = (GameObject)Resources.Load("Prefabs/purpleComet");
		GameObject yellowCometPrefab = (GameObject)Resources.Load("Prefabs/yellowComet");
		GameObject superCometPrefab = (GameObject)Resources.Load("Prefabs/superComet");
		
		GameObject redQuartetPrefab = (GameObject)Resources.Load("Prefabs/redQuartet");
		GameObject blueQuartetPrefab = (GameObject)Resources.Load("Prefabs/blueQuartet");
		GameObject greenQuartetPrefab = (GameObject)Resources.Load("Prefabs/greenQuartet");
		GameObject purpleQuartetPrefab = (GameObject)Resources.Load("Prefabs/purpleQuartet");
		GameObject yellowQuartetPrefab = (GameObject)Resources.Load("Prefabs/yellowQuartet");
		
		// Only the transforms are kept. Instantiate on a Transform clones its whole GameObject and
		// returns the clone's Transform, which is why the shots cast the result to Transform.
		redComet = redCometPrefab.transform;
		blueComet = blueCometPrefab.transform;
		greenComet = greenCometPrefab.transform;
		purpleComet = purpleCometPrefab.transform;
		yellowComet = yellowCometPrefab.transform;
		superComet = superCometPrefab.transform;
		
		redQuartet = redQuartetPrefab.transform;
		blueQuartet = blueQuartetPrefab.transform;
		greenQuartet = greenQuartetPrefab.transform;
		purpleQuartet = purpleQuartetPrefab.transform;
		yellowQuartet = yellowQuartetPrefab.transform;
		
		/* Initial color */
		currentColor = BLUE;
		// currentColor was just set to BLUE, so only case 4 runs here. The same switch maps codes
		// 3 to 7 to textures wherever a colour is picked below.
		switch(currentColor){
			case 3:	cannonRenderer.material.mainTexture = cannonRedTex; break;
			case 4: cannonRenderer.material.mainTexture = cannonBlueTex; break;
			case 5: cannonRenderer.material.mainTexture = cannonGreenTex; break;
			case 6: cannonRenderer.material.mainTexture = cannonPurpleTex; break;
			case 7: cannonRenderer.material.mainTexture = cannonYellowTex; break;
		}
	}
	
	/// <summary>
	/// Drops every texture and prefab reference and clears the material's texture. LoadInGameAssets
	/// must run again before Init or a shot, since both read these fields.
	/// </summary>
	public virtual void UnloadInGameAssets()
	{
		/* Textures */
		cannonRenderer.material.mainTexture = null;
		cannonRedTex = null;
		cannonBlueTex = null;
		cannonGreenTex = null;
		cannonPurpleTex = null;
		cannonYellowTex = null;
		cannonSuperTex = null;
		
		/* Prefabs */
		redComet = null;
		blueComet = null;
		greenComet = null;
		purpleComet = null;
		yellowComet = null;
		superComet = null;
		
		redQuartet = null;
		blueQuartet = null;
		greenQuartet = null;
		purpleQuartet = null;
		yellowQuartet = null;
	}
	/* ************** */
	
	public virtual void Init()
	{
		// Resets the cannon for a new round. It is shown again and enters BORN. Power-ups and
		// their timers are cleared, fault tracking restarts, and the colour returns to blue.
		enabled = true;
		renderer.enabled = true;
		
		CannonHandler.cannonState = CannonHandler.BORN;
				
		maxCometsOnScreen = 1;
		currentCometsOnScreen = 0;
	
		maxBounces = 2;
		CannonHandler.shootsUp = false;
		CannonHandler.bouncesUp = false;
		CannonHandler.superShoot = false;
		
		shootsUpTimer = 0.0f;
		bouncesUpTimer = 0.0f;
		superShootTimer = 0.0f;
		
		rotationCounter = 0.0f;
		bounceCannon = false;
		
		// Start pose for the BORN swing. The 240 degrees on x plus the 120 that Update adds make
		// 360, which matches the (0,180,0) pose that Update snaps to at the end.
		cannonTransform.eulerAngles = new Vector3(240.0f, 180.0f, 0.0f);
		
		gameplayProtectionTimer = 0.0f;
		
		numPlayerFault = 0;
		
		stopGameplayControl = false;
		
		t = 0.0f;
		// Scale is forced back to 1 in case a bounce was still running when the last round ended.
		tmpVec.x = tmpVec.y = tmpVec.z = 1;
		cannonTransform.localScale = tmpVec;
		
		currentColor = BLUE;
		cannonRenderer.material.mainTexture = cannonBlueTex;
	}
	
	public virtual void Update()
	{
		// While paused, nothing moves and no timer advances.
		if(LoopHandler.gameInPause)return;
		
		float dt = Time.deltaTime;
		// Clamps the step to 1/16 s so one long frame can't jump far. For example, a swing step is
		// then at most 100 × 0.0625 = 6.25 degrees.
		if(dt > 0.0625f) dt = 0.0625f;
		
		float rotation;
		
		if(cannonState == BORN){
			// Swings up about x until 120 degrees have been counted. The last step can overshoot,
			// and the snap below corrects that.
			if(rotationCounter < MAX_ROTATION){
				rotation = dt * ROTATION_SPEED;
				rotationCounter += rotation;
				cannonTransform.Rotate(rotation, 0.0f, 0.0f);
			}
			else{
				// Goes LIVE only once the stage reports UPDATING. Until then the cannon waits at
				// the top of its swing, re-checking each frame.
				if(StageHandler.stageState == StageHandler.UPDATING){
					cannonState = LIVE;
					
					// How-to text 1 is shown at most once. Its flag sits at index 0 of the 0-based
					// list; the code sets it to 1, saves it under the PlayerPrefs key howTo1-show
					// and raises needHowToPlayPause.
					int howToTextIndex = 1;
					if(LoopHandler.enableHowToPlay==1){
						if(LoopHandler.howToTextsNeededList[howToTextIndex-1]==0){
							LoopHandler.needHowToPlayPause = true;
							LoopHandler.howToTextsNeededList[howToTextIndex-1] = 1;
							PlayerPrefs.SetInt("howTo"+howToTextIndex+"-show",LoopHandler.howToTextsNeededList[howToTextIndex-1]);
						}
					}
				}
				
				// Overshoot correction. It snaps to the final pose and pins the counter at 120, so
				// ZOMBIE later unwinds exactly 120 degrees and this snap doesn't repeat.
				if(rotationCounter > MAX_ROTATION){
					cannonTransform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
					rotationCounter = MAX_ROTATION;	
				}
			}
		}	
		else if (cannonState == LIVE) {

			// Once started by a shot, the bounce advances every LIVE frame until Bounce clears the
			// flag.
			if(bounceCannon)Bounce(dt);			
			
			Vector3 touchPointWorld;
			
			int candidateColor;
			int availableColorsIndex;
			
			// Counts the colours found by the colour picks below. It starts at 0 each frame.
			int localNumColors = 0;
			
			/* Do not increment player faults if there is no active comet on screen */
			if(currentCometsOnScreen==0){
				// Gap timing. The timer runs while no comet is counted. When a comet appears, a
				// gap of at most 0.2 s adds a fault and a longer gap removes one, never below 0.
				// For example, 13 shots in a row, each coming within 0.2 s after the screen
				// emptied, reach MAX_FAULTS.
				if(!stopGameplayControl)stopGameplayControl = true;
				gameplayProtectionTimer += dt;
			}
			else if(currentCometsOnScreen>0 && stopGameplayControl){
				/* Stop timer and compute number of faults */
				stopGameplayControl = false;
				if(gameplayProtectionTimer <= GAMEPLAY_PROTECTION_TTL)numPlayerFault++;
				else numPlayerFault--;
				if(numPlayerFault<0)numPlayerFault = 0;
				gameplayProtectionTimer = 0.0f;
			}
			
			// On reaching MAX_FAULTS, the count restarts from 0 and GeneratorHandler is flagged to
			// generate a malus.
			if(numPlayerFault >= MAX_FAULTS){
				numPlayerFault = 0;
				GeneratorHandler.generateMalus = true;
			}
						
			// Shows the super texture while superShoot lasts. After it ends, the texture is still
			// the super one for exactly one frame, which triggers a fresh colour pick. From then
			// on the comparison fails, so no further picks happen here.
			if(CannonHandler.superShoot == true){
				if(cannonRenderer.material.mainTexture != cannonSuperTex)
					cannonRenderer.material.mainTexture = cannonSuperTex;
			}
			else{
				if(cannonRenderer.material.mainTexture == cannonSuperTex){
					// Packs each colour with energy into the first free slot: blue always lands at
					// 0, then red, green, purple and yellow follow. For example, if only red and
					// yellow have energy, the array becomes RED, YELLOW, NONE, NONE, NONE with
					// localNumColors 2. Random.Range(0, 2) then returns 0 or 1, since the int
					// overload excludes its upper bound, so each colour has equal odds.
					availableColors[0] = availableColors[1] = availableColors[2] = availableColors[3] = availableColors[4] = CannonHandler.NONE;

					if(GeneratorHandler.numBlueEnergy > 0){
						localNumColors++;
						availableColors[0] = BLUE;
					}
					if(GeneratorHandler.numRedEnergy > 0){
						localNumColors++;
						for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
							if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = RED; break; }
						}
					}
					if(GeneratorHandler.numGreenEnergy > 0){
						localNumColors++;
						for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
							if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = CannonHandler.GREEN; break; }
						}
					}
					if(GeneratorHandler.numPurpleEnergy > 0){
						localNumColors++;
						for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
							if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = CannonHandler.PURPLE; break; }
						}
					}
					if(GeneratorHandler.numYellowEnergy > 0){
						localNumColors++;
						for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
							if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = CannonHandler.YELLOW; break; }
						}
					}
					
					if(localNumColors > 0){
						candidateColor = Random.Range(0, localNumColors);
						currentColor = availableColors[candidateColor];
					}
					else{
						// With no energy in any colour, the cannon falls back to blue.
						currentColor = CannonHandler.BLUE;
					}
					
					switch(currentColor){	
						case 3:	cannonRenderer.material.mainTexture = cannonRedTex; break;
						case 4: cannonRenderer.material.mainTexture = cannonBlueTex; break;
						case 5: cannonRenderer.material.mainTexture = cannonGreenTex; break;
						case 6: cannonRenderer.material.mainTexture = cannonPurpleTex; break;
						case 7: cannonRenderer.material.mainTexture = cannonYellowTex; break;
					}	
				}	
			}
			
			float angle = 0.0f;
			Vector3 v;
			Transform cometTransform = null; 
		
			// On touch platforms only the first touch counts. It aims on Began and Moved and fires
			// on Ended, so one touch can steer and then fire on release.
			if(LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS
			|| LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID){
				/* Update cannon orientation */
				if(Input.touchCount>0){
					if( (Input.GetTouch(0).phase == TouchPhase.Began) ||
						(Input.GetTouch(0).phase == TouchPhase.Moved) ){
							// The z passed to ScreenToWorldPoint is a distance in front of the
							// camera, here the negated z of CameraHandler.INGAME_POS.
							touchPointWorld = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, -CameraHandler.INGAME_POS.z));
							v = touchPointWorld - cannonTransform.position;
							// Signed angle between the aim direction and the cannon's up axis.
							// When it is at least 4 degrees, the cannon turns by the whole negated
							// angle in one frame, with no smoothing; a 3-degree error leaves it
							// still.
							angle = ComputeOrientedAngleFast(v.normalized, cannonTransform.up);
							if(Mathf.Abs(angle) >= MIN_TOLERANCE) cannonTransform.Rotate(0.0f, 0.0f, -angle);
					}	
				}
				
				/* Shoot comet */
				if(Input.touchCount>0){
					if( (Input.GetTouch(0).phase == TouchPhase.Ended) ){
						// Comets are fired only in the in-game main state with the update
						// sub-state.
						if(LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE){
							
							// A release that took a power-up is consumed here instead of firing.
							if(powerUpTaken){ powerUpTaken = false; }
							else if(currentCometsOnScreen < maxCometsOnScreen){
								// Fires: smoke appears 1 unit along the barrel and the comet 0.5
								// units along it. Both are parented to the cannon's parent, so
								// they share its space but don't follow the cannon's later
								// rotation.
								Transform smokeFX = (Transform)Instantiate(smokeParticleFXPrefab, cannonTransform.position + (cannonTransform.up * 1.0f), cannonTransform.rotation);
		    					smokeFX.parent = cannonTransform.parent;
								
		    					AudioManager.PlaySoundFX(AudioManager.CANNON_SHOOT);
							
								// For a normal shot, spawns the comet in the current colour, then
								// picks the next colour with the same packing rule as above. The
								// texture then shows the colour of the next shot.
								if(!CannonHandler.superShoot){
									switch(currentColor){
										case 3:	cometTransform = (Transform)Instantiate(redComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
										case 4:	cometTransform = (Transform)Instantiate(blueComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
										case 5:	cometTransform = (Transform)Instantiate(greenComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
										case 6:	cometTransform = (Transform)Instantiate(purpleComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
										case 7: cometTransform = (Transform)Instantiate(yellowComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
									}
									// The comet is turned a further -90 degrees about its own z
									// relative to the cannon's rotation.
									cometTransform.Rotate(0.0f, 0.0f, -90.0f);
		    						cometTransform.parent = cannonTransform.parent;
									
									availableColors[0] = availableColors[1] = availableColors[2] = availableColors[3] = availableColors[4] = CannonHandler.NONE;
									if(GeneratorHandler.numBlueEnergy > 0){
										localNumColors++;
										availableColors[0] = BLUE; 
									}
									if(GeneratorHandler.numRedEnergy > 0){
										localNumColors++;
										for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
											if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = RED; break; }
										}
									}
									if(GeneratorHandler.numGreenEnergy > 0){
										localNumColors++;
										for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
											if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = CannonHandler.GREEN; break; }
										}
									}
									if(GeneratorHandler.numPurpleEnergy > 0){
										localNumColors++;
										for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
											if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = CannonHandler.PURPLE; break; }
										}
									}
									if(GeneratorHandler.numYellowEnergy > 0){
										localNumColors++;
										for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
											if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = CannonHandler.YELLOW; break; }
										}
									}
									
									if(localNumColors > 0){
										candidateColor = Random.Range(0, localNumColors);
										currentColor = availableColors[candidateColor];
									}
									else{
										currentColor = CannonHandler.BLUE;
									}
									
									switch(currentColor){	
										case 3:	cannonRenderer.material.mainTexture = cannonRedTex; break;
										case 4: cannonRenderer.material.mainTexture = cannonBlueTex; break;
										case 5: cannonRenderer.material.mainTexture = cannonGreenTex; break;
										case 6: cannonRenderer.material.mainTexture = cannonPurpleTex; break;
										case 7: cannonRenderer.material.mainTexture = cannonYellowTex; break;
									}
								}
								else{
									// Super shots use the super comet and don't re-pick
									// currentColor; the colour is picked again once superShoot
									// ends.
									cometTransform = (Transform)Instantiate(superComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation);
									cometTransform.Rotate(0.0f, 0.0f, -90.0f);
		    						cometTransform.parent = cannonTransform.parent;
								}

								// Counted here. The shot check compares this count against
								// maxCometsOnScreen.
								currentCometsOnScreen++;
								
								// Restarts the bounce. tmpVec is zeroed, but Bounce writes all
								// three components before using it.
								t = 0;
								tmpVec = Vector3.zero;
								bounceCannon = true;
							}
						}
					}
				}	
			}
			else if(LoopHandler.devicePlatform == LoopHandler.PLATFORM_DESKTOP){
				/* Shoot comet */
				if(Input.GetMouseButtonUp(0)){
					// The desktop fires on mouse-button release with the same rules as the touch
					// path. Aiming happens only while the button is held, so a shot uses the aim
					// from earlier frames.
					if(LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE){
						
						if(powerUpTaken){ powerUpTaken = false; }
						else if(currentCometsOnScreen < maxCometsOnScreen){
							Transform smokeFX = (Transform)Instantiate(smokeParticleFXPrefab, cannonTransform.position + (cannonTransform.up * 1.0f), cannonTransform.rotation);
					    	smokeFX.parent = cannonTransform.parent;
							
					    	AudioManager.PlaySoundFX(AudioManager.CANNON_SHOOT);
							
							if(!CannonHandler.superShoot){
								switch(currentColor){
									case 3:	cometTransform = (Transform)Instantiate(redComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
									case 4:	cometTransform = (Transform)Instantiate(blueComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
									case 5:	cometTransform = (Transform)Instantiate(greenComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
									case 6:	cometTransform = (Transform)Instantiate(purpleComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
									case 7: cometTransform = (Transform)Instantiate(yellowComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation); break;
								}
								cometTransform.Rotate(0.0f, 0.0f, -90.0f);
		    					cometTransform.parent = cannonTransform.parent;
								
								availableColors[0] = availableColors[1] = availableColors[2] = availableColors[3] = availableColors[4] = CannonHandler.NONE;
								if(GeneratorHandler.numBlueEnergy > 0){
									localNumColors++;
									availableColors[0] = BLUE; 
								}
								if(GeneratorHandler.numRedEnergy > 0){
									localNumColors++;
									for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
										if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = RED; break; }
									}
								}
								if(GeneratorHandler.numGreenEnergy > 0){
									localNumColors++;
									for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
										if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = CannonHandler.GREEN; break; }
									}
								}
								if(GeneratorHandler.numPurpleEnergy > 0){
									localNumColors++;
									for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
										if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = CannonHandler.PURPLE; break; }
									}
								}
								if(GeneratorHandler.numYellowEnergy > 0){
									localNumColors++;
									for(availableColorsIndex=0; availableColorsIndex<5; availableColorsIndex++){
										if(availableColors[availableColorsIndex] == NONE){ availableColors[availableColorsIndex] = CannonHandler.YELLOW; break; }
									}
								}

								if(localNumColors > 0){
									candidateColor = Random.Range(0, localNumColors);
									currentColor = availableColors[candidateColor];
								}
								else{
									currentColor = CannonHandler.BLUE;
								}
								
								switch(currentColor){	
									case 3:	cannonRenderer.material.mainTexture = cannonRedTex; break;
									case 4: cannonRenderer.material.mainTexture = cannonBlueTex; break;
									case 5: cannonRenderer.material.mainTexture = cannonGreenTex; break;
									case 6: cannonRenderer.material.mainTexture = cannonPurpleTex; break;
									case 7: cannonRenderer.material.mainTexture = cannonYellowTex; break;
								}
							}
							else{
								cometTransform = (Transform)Instantiate(superComet, cannonTransform.position + (cannonTransform.up * 0.5f), cannonTransform.rotation);
								cometTransform.Rotate(0.0f, 0.0f, -90.0f);
		    					cometTransform.parent = cannonTransform.parent;							
							}
							
							currentCometsOnScreen++;
							
							t = 0;
							tmpVec = Vector3.zero;
							bounceCannon = true;
						}
					}
				}	
				/* Update cannon orientation */
				if(Input.GetMouseButton(0)){
					// Aims every frame the left button is held, using the same projection and
					// tolerance as the touch path.
					Vector3 mPos = Input.mousePosition;
					touchPointWorld = Camera.main.ScreenToWorldPoint(new Vector3(mPos.x, mPos.y, -CameraHandler.INGAME_POS.z));
					v = touchPointWorld - cannonTransform.position;
					angle = ComputeOrientedAngleFast(v.normalized, cannonTransform.up);
					if(Mathf.Abs(angle) >= MIN_TOLERANCE) cannonTransform.Rotate(0.0f, 0.0f, -angle);
				}
			}
			
			/* Shoots up */
			if(CannonHandler.shootsUp == true){
				// Power-up timers run only while LIVE and unpaused, and Init zeroes them. When
				// shootsUp expires, the comet cap returns to 1.
				shootsUpTimer += dt;
				if(shootsUpTimer >= shootsUpTimerTTL){ 
					CannonHandler.shootsUp = false;
					maxCometsOnScreen = 1; 
				}	
			}
			/* Bounces up */
			if(CannonHandler.bouncesUp == true){
				// When bouncesUp expires, maxBounces returns to its default of 2.
				bouncesUpTimer += dt;
				if(bouncesUpTimer >= bouncesUpTimerTTL){ 
					CannonHandler.bouncesUp = false;
					maxBounces = 2;
				}
			}
			
			/* Super shoot */
			if(CannonHandler.superShoot == true){
				// Only the flag drops here. The texture and colour are restored by the check near
				// the top of the LIVE branch on the next frame.
				superShootTimer += dt;
				if(superShootTimer >= superShootTimerTTL){ 
					CannonHandler.superShoot = false;
				}	
			}
		}
		else if(cannonState == ZOMBIE){
			// Unwinds the swing at the same speed. The last step can take the counter below 0, and
			// the next frame then calls Clear(true).
			if(rotationCounter > 0){
				rotation = dt * ROTATION_SPEED;
				rotationCounter -= rotation;
				cannonTransform.Rotate(-rotation, 0.0f, 0.0f);
			}
			else{
				Clear(true);
			}
		}
	}
	
	/// <summary>
	/// Clear(false) starts the ZOMBIE unwind and leaves the cannon visible. Clear(true) disables
	/// this component and its renderer, so Update stops until Init enables them again, and resets
	/// cannonState and currentColor to NONE.
	/// </summary>
	public virtual void Clear(bool total)
	{
		if(!total){
			cannonState = CannonHandler.ZOMBIE;	
		}
		else{
			enabled = false;
			renderer.enabled = false;
			cannonState = currentColor = CannonHandler.NONE;
			rotationCounter = 0.0f;	
		}
	}
	
	/// <summary>
	/// Returns the signed angle in degrees between v2 and v1 about z. Acos of the dot product gives
	/// the unsigned angle, 0 to 180, for unit vectors, and the sign comes from the z of Cross(v2,
	/// v1). For example, with v2 = up (0,1,0) and v1 = right (1,0,0), the dot is 0, giving 90. The
	/// cross z is 0·0 − 1·1 = −1, so the result is −90. Angles under 0.001 degrees return 0.
	/// </summary>
	public static float ComputeOrientedAngleFast(Vector3 v1, Vector3 v2){
		float angle;
		angle = Mathf.Acos(Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;		
		if(Mathf.Abs(angle) > 0.001f) angle = Vector3.Cross(v2,v1).z<0?-angle:angle;
		else angle = 0.0f;
		return angle;
	}
	
	/// <summary>
	/// Uses the same sign rule, but Vector3.Angle computes the unsigned angle itself, so the inputs
	/// needn't be unit length.
	/// </summary>
	public static float ComputeOrientedAngleSlow(Vector3 v1, Vector3 v2){
		float dotProd = Vector3.Dot(v1, v2);
		float angle = Vector3.Angle(v1, v2);
		if(Mathf.Abs(angle)>0.001f) angle = Vector3.Cross(v2, v1).z < 0.0f?-angle:angle;
		else angle = 0.0f;
		return angle;
	}
	
	/// <summary>
	/// Stretches only x, by 1 + |cos(4πt + 1.5π)| × 0.7 × (1 − t), for one second. At t = 0 the
	/// cosine is 0, so the scale is 1. At t = 0.125 it is cos 2π = 1, giving 1 + 0.7 × 0.875 =
	/// 1.6125. The |cos| peaks four times, each lower than the last, and falls back to 1 at every
	/// quarter second.
	/// </summary>
	private void Bounce(float dt){

		t += dt;
		
		if(t < 1){
			float p1 = P1_BOUNCE * t;
			float p2 = P2_BOUNCE;		

			float cos = Mathf.Cos(p1+p2) * (MAX_SCALE * (1-t));
			if(cos<0)cos = -cos;
			tmpVec.x = 1 + cos;	
			tmpVec.y = 1;
			tmpVec.z = 1;

			cannonTransform.localScale = tmpVec;
		}
		else{
			// After one second the scale is set back to exactly 1 and the bounce stops, since the
			// last frame of the curve seldom lands on 1.
			t = 0;
			tmpVec.x = tmpVec.y = tmpVec.z = 1;
			cannonTransform.localScale = tmpVec;

			bounceCannon = false;
		}
	}
}
