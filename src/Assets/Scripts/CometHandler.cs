/*
 * Runs one comet from spawn to removal: it grows in, flies along its negative local x axis, reacts
 * to the elements and screen borders it touches, then fades out and destroys itself. Start sets
 * the comet's bounce budget and picks the group prefab used by multipliers. Update runs a
 * three-state machine (growing, live, fading) on each unpaused frame. OnTriggerEnter scores and
 * clears elements, reflects the comet off borders and counts bounces. Clear(false) is the only way
 * into the fading state and does nothing after its first call; Clear(true) removes the object once
 * fading ends. Throughout, it reads and writes static game state held by CannonHandler,
 * GeneratorHandler, LoopHandler, StageHandler, ScoreHandler, SocialGaming and AudioManager.
 */
using UnityEngine;

[System.Serializable]
public class CometHandler : MonoBehaviour
{

    /// <summary>
    /// Comet states. Update's switch matches the literal values 0, 1 and 2, so these numbers must
    /// stay in step with its case labels. NONE is the value held before Start runs, and no case
    /// handles it.
    /// </summary>
    private static  int BORN = 0;
    static private int NONE = -1;
    static private int LIVE = 1;
    static private int ZOMBIE = 2;
    /// <summary>
    /// Target scales for the grow-in. Start always sets cometSize to NORMAL_SIZE, so any value
    /// assigned to the public field beforehand is overwritten.
    /// </summary>
    static private float SMALL_SIZE = 2;
    static private float NORMAL_SIZE = 3;
    static private float LARGE_SIZE = 4;
    private float GNAM_EXP_TTL = 0.4f;
    /// <summary>
    /// SCALE_SPEED is the growth in scale units per second while BORN; ALPHA_SPEED is the alpha
    /// lost per second while ZOMBIE. From alpha 1 a fade lasts about a third of a second.
    /// </summary>
    static private float SCALE_SPEED = 10;
    static private float ALPHA_SPEED = 3;
    /// <summary>
    /// Inward-pointing normals of the right, left and upper borders, used to reflect the travel
    /// direction. The right border's normal points left, the left border's points right and the top
    /// border's points down.
    /// </summary>
    static private Vector3 RB_NORMAL = new Vector3(-1, 0, 0);
    static private Vector3 LB_NORMAL = new Vector3(1, 0, 0);
    static private Vector3 UB_NORMAL = new Vector3(0, -1, 0);
    /// <summary>
    /// Travel speed in world units per second along -right. At the 0.0625 s frame cap a comet moves
    /// 0.3125 units in one frame.
    /// </summary>
    static private float COMET_SPEED = 5;
    /// <summary>
    /// Only Clear sets ZOMBIE, and Clear's guard reads this field, so the fade-out and the
    /// on-screen counter decrement happen once per comet.
    /// </summary>
    private int cometState = NONE;
    public int cometType = NONE;
    public float cometSize = NORMAL_SIZE;
    /// <summary>
    /// Bounces left before the comet is retired. Each border bounce subtracts one, and LIVE retires
    /// the comet when the count reaches exactly -1.
    /// </summary>
    public int numBounces = 0;
    /// <summary>
    /// Set by the first border bounce after an Update and cleared at the start of each Update.
    /// Several border triggers between two Updates, such as hitting a corner, therefore cost only
    /// one bounce and spawn one particle effect.
    /// </summary>
    private bool computedBounce = false;
    /// <summary>
    /// Marks a comet spawned from a multiplier group. Such comets start with 2 bounces, are not
    /// counted in CannonHandler.currentCometsOnScreen, and place new groups under their
    /// grandparent.
    /// </summary>
    public bool moltiplicatedComet = false;
    /// <summary>
    /// While showExpression is true the face shows gnamTex; Update adds frame time to
    /// showExpressionTimer and restores normalTex once it reaches 0.4 s. Each new absorb resets the
    /// timer to zero, so a fresh absorb restarts the full 0.4 s.
    /// </summary>
    private bool showExpression = false;
    private float showExpressionTimer = 0;
    private float showExpressionTimerTTL = 0.4f;
    /// <summary>
    /// Cached in Awake, which Unity calls before Start, so Start and every later method can use it.
    /// </summary>
    private Transform cometTransform;
    public Transform rotationTransform;
    public Renderer rotationRenderer;
    public Renderer faceRenderer;
    public TrailRenderer tr;
    public Color trailColor;
    public Transform particlesBounceFXPrefab;
    /// <summary>
    /// Group prefab spawned when this comet hits a multiplier. Start picks it from the comet's
    /// colour; any type other than the five colours leaves it unset.
    /// </summary>
    private Transform cometQuartetPrefab;
    public Texture2D normalTex;
    public Texture2D gnamTex;
    /// <summary>
    /// Uniform scale that grows while BORN. Its z component carries the growth from frame to frame.
    /// </summary>
    private Vector3 scaleVector = Vector3.zero;

    public void Awake()
    {
        // Start reads cometTransform right away, so the cache must be filled here first.
        cometTransform = transform;
    }
    // Use this for initialization
    public void Start()
    {
        // The comet starts invisible at scale zero and grows to cometSize in the BORN state.
        cometTransform.localScale = Vector3.zero;
        tr.material.color = trailColor;
        // Picks the colour-matched group prefab that Start's caller has exposed on CannonHandler.
        // A SUPER comet matches none of these branches.
        if (cometType == CannonHandler.RED)
            cometQuartetPrefab = CannonHandler.redQuartet;
        else if (cometType == CannonHandler.BLUE)
            cometQuartetPrefab = CannonHandler.blueQuartet;
        else if (cometType == CannonHandler.GREEN)
            cometQuartetPrefab = CannonHandler.greenQuartet;
        else if (cometType == CannonHandler.PURPLE)
            cometQuartetPrefab = CannonHandler.purpleQuartet;
        else if (cometType == CannonHandler.YELLOW)
            cometQuartetPrefab = CannonHandler.yellowQuartet;
        cometState = BORN;
        // This state and size take effect before the first Update, which then grows the comet from
        // zero toward this size.
        cometSize = NORMAL_SIZE;
        if (!moltiplicatedComet)
        {
            // A cannon-fired comet takes the shared bounce budget. With maxBounces = 3 it survives
            // three border bounces and is retired on the fourth, when the count goes 0 → -1.
            numBounces = CannonHandler.maxBounces;
            // A cannon-fired comet that starts heading downward (negative y on its travel
            // direction) goes straight to the fading state. Clear decrements the on-screen count
            // it was added to.
            if (-cometTransform.right.y < 0)
            {
                Clear(false);
            }
        }
        else
        {
            // Comets from a multiplier group get a fixed budget of 2, so they are retired on their
            // third border bounce.
            numBounces = 2;
        }
        // The visual child is flipped when the comet travels left, so the artwork faces the
        // direction of motion. Deflector and side-border hits repeat this flip whenever the
        // horizontal direction changes sign.
        if (-cometTransform.right.x < 0)
        {
            rotationTransform.Rotate(0, 180, 180);
        }
    }
	
	// Update is called once per frame
    public void Update()
    {
        // While paused, nothing here moves, grows, fades or times out. Trigger handling below
        // still accepts the pause state.
        if (LoopHandler.gameInPause)
            return;
        float deltaTime = Time.deltaTime;
        // Caps the step at 1/16 s so a long frame cannot make the comet jump far. At 10 fps the
        // raw 0.1 s step is cut to 0.0625 s.
        if (deltaTime > 0.0625f) deltaTime = 0.0625f;
        // Reopens the bounce counter for the physics steps that run before the next Update; see
        // computedBounce.
        computedBounce = false;
        if (showExpression)
        {
            showExpressionTimer += deltaTime;
            // Once 0.4 s of unpaused time has passed since the last absorb, the normal face
            // texture returns.
            if (showExpressionTimer >= showExpressionTimerTTL)
            {
                faceRenderer.material.mainTexture = normalTex;
                showExpression = false;
            }
        }
        switch (cometState)
        {
            case 0://BORN
                // Growth stops when the x scale reaches the target. The last growth step can
                // overshoot, for example 2.9 + 0.167 = 3.067, so the scale is snapped back to
                // exactly cometSize before going LIVE.
                if (cometTransform.localScale.x >= cometSize)
                {
                    //fix scale
                    scaleVector.x = scaleVector.y = scaleVector.z = cometSize;
                    // localScale is a struct property, so each component is changed on a copy and
                    // written back. After the three writes the scale is uniform at cometSize.
                    Vector3 tmpScale = cometTransform.localScale;
                    tmpScale.z = scaleVector.x;
                    cometTransform.localScale = tmpScale;
                    tmpScale = cometTransform.localScale;
                    tmpScale.y = scaleVector.x;
                    cometTransform.localScale = tmpScale;
                    tmpScale = cometTransform.localScale;
                    tmpScale.x = scaleVector.x;
                    cometTransform.localScale = tmpScale;
                    cometState = LIVE;
                }
                else
                {
                    // The scale grows by deltaTime × 10 each frame. At 60 fps that is about 0.167
                    // per frame, so it reaches 3 after roughly 18 frames, about 0.3 s.
                    scaleVector.x = scaleVector.y = scaleVector.z = scaleVector.z + (deltaTime * SCALE_SPEED);
                    cometTransform.localScale = scaleVector;
                }
                // A comet moves during its grow-in as well. Travel is always along -right, which
                // rotations and bounces change.
                cometTransform.position = cometTransform.position + (-cometTransform.right * deltaTime * COMET_SPEED);
                break;
            case 1://LIVE
                // Three ways to retire a live comet: its visual renderer is no longer seen by any
                // camera, the generator has reached its DEAD state, or the bounce budget has run
                // out. Clear ignores repeat calls, so more than one of these can hold in the same
                // frame.
                if (!rotationRenderer.isVisible) Clear(false);
                if (GeneratorHandler.generatorState == GeneratorHandler.DEAD) Clear(false);
                // This is an exact equality test. The budget reaches -1 on the bounce after it
                // hits 0.
                if (numBounces == -1) Clear(false);
                cometTransform.position = cometTransform.position + (-cometTransform.right * deltaTime * COMET_SPEED);
                break;
            case 2://ZOMBIE
                // A fading comet keeps flying while it becomes transparent.
                cometTransform.position = cometTransform.position + (-cometTransform.right * deltaTime * COMET_SPEED);                
                // One alpha, taken from the face material, is written to the face, trail and
                // visual materials so they fade together. From alpha 1 at 60 fps it drops about
                // 0.05 per frame.
                float alphaFloat = faceRenderer.material.color.a - (deltaTime * ALPHA_SPEED);
                Color tmpColor = faceRenderer.material.color;
                tmpColor.a = alphaFloat;
                faceRenderer.material.color = tmpColor;
                tmpColor = tr.material.color;
                tmpColor.a = alphaFloat;
                tr.material.color = tmpColor;
                tmpColor = rotationRenderer.material.color;
                tmpColor.a = alphaFloat;
                rotationRenderer.material.color = tmpColor;
                // When the visual material's alpha reaches zero, the whole object is destroyed.
                if (rotationRenderer.material.color.a <= 0) Clear(true);
                break;
        }
    }

    /// <summary>
    /// Clear(false) moves the comet into the fading state and only acts on its first call.
    /// Clear(true) destroys the GameObject at once, whatever the state, and is called from Update
    /// when the fade completes.
    /// </summary>
    public void Clear(bool total)
    {
        if (!total)
        {
            // The guard makes this step idempotent. Elements, borders, visibility and Update can
            // all call Clear(false) for the same comet, but the counter is decremented only once.
            if (cometState != ZOMBIE)
            {
                // Removing the collider stops the comet from raising further trigger events while
                // it fades.
                Destroy(collider);
                // Only cannon-fired comets count toward currentCometsOnScreen, matching the comets
                // that took maxBounces in Start.
                if (!moltiplicatedComet) CannonHandler.currentCometsOnScreen--;
                cometState = ZOMBIE;
            }
        }
        else
        {
            // Ends the comet outright. Any children, such as the trail and visual parts, go with
            // it.
            Destroy(gameObject);
        }
    }
    public void OnTriggerEnter(Collider other)
    {
		// Collisions count only while the main loop is in game or paused and the stage is
		// updating. Every other state ignores all touches, including border bounces.
		if(LoopHandler.loopMainState == LoopHandler.INGAME_STATE || LoopHandler.loopMainState == LoopHandler.PAUSE_STATE) 
			if (StageHandler.stageState == StageHandler.UPDATING) 
			{
				#region comet-elementEnergy triggers
	        	// angle is shared by the deflector and border branches; randomValue is used only
	        	// by the generator branch.
	        	float angle = 0;
		        float randomValue = 0;
				// Tags ET1 and ET2 both mark elements carrying an ElementHandler. Any other tag
				// falls through to the border checks below.
				if(other.CompareTag("ET1") || other.CompareTag("ET2"))
				{
					ElementHandler tmpElementHandler = (ElementHandler)other.gameObject.GetComponent(typeof(ElementHandler));
		            // An element that is still spawning cannot be hit. The comet passes through it
		            // untouched.
		            if (tmpElementHandler.elementState == ElementHandler.BORN) return;
		            int elementType = tmpElementHandler.elementType;
		            // A SUPER comet takes every element of any colour, scores it, clears it, and
		            // keeps flying: nothing in this branch clears the comet itself.
		            if (cometType == CannonHandler.SUPER)
		            {
		                if (elementType == ElementHandler.STD_RED_ENERGY)
		                {
		                        // Each energy type passes true as the second score argument and
		                        // raises the lifetime energy tally by one. The obstacle types that
		                        // follow pass false and leave the tally alone.
		                        ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;	
		                }
		                else if (elementType == ElementHandler.STD_BLUE_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;	
		                }
		                else if (elementType == ElementHandler.STD_GREEN_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.STD_PURPLE_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.STD_YELLOW_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.RAINBOW_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.RAINBOW_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.KING_RED_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.KING_BLUE_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.KING_GREEN_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.KING_PURPLE_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.KING_YELLOW_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.GHOST_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.GHOST_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.BALLOON_RED_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.BALLOON_BLUE_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.BALLOON_GREEN_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.BALLOON_PURPLE_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.BALLOON_YELLOW_ENERGY)
		                {
		                        ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
		                }
		                else if (elementType == ElementHandler.WALL)
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                else if (elementType == ElementHandler.LASER)
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                else if (elementType == ElementHandler.BOMB)
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                else if (elementType == ElementHandler.ICE)
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                else if (elementType == ElementHandler.DEFLECTOR)
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                else if (elementType == ElementHandler.MULTIPLIER)
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                else if (elementType == ElementHandler.GENERATOR)
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                else if (elementType == ElementHandler.STAR)
		                {
		                        // A star alone passes true as the third score argument and is
		                        // flagged as caught before it is cleared.
		                        ScoreHandler.ComputeScore(ElementHandler.STAR_SCORE, false, true);
		                        tmpElementHandler.starCatched = true;
		                }
		                // The element is cleared whatever its type, including types none of the
		                // branches above matched.
		                tmpElementHandler.Clear(false);        
		                // The type is read again after Clear; star elements get the star sound and
		                // everything else the absorb sound.
		                if (tmpElementHandler.elementType == ElementHandler.STAR)
		                    AudioManager.PlaySoundFX(AudioManager.STAR_CATCH);
		                else
		                    AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
		            }
		            else
		            {
		                // Non-SUPER comets. A colour energy of a different colour has no effect,
		                // and the comet passes straight through it.
		                if (elementType == ElementHandler.STD_RED_ENERGY)
		                {
		                        // Same-colour standard energy is eaten: the element is cleared,
		                        // the face switches to gnamTex for 0.4 s, and the comet carries
		                        // on.
		                        if (cometType == CannonHandler.RED) // same colour
		                        {
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.STD_BLUE_ENERGY)
		                {
		                        if (cometType == CannonHandler.BLUE) // same colour
		                        {
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.STD_GREEN_ENERGY)
		                {
		                        if (cometType == CannonHandler.GREEN) // same colour
		                        {
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.STD_PURPLE_ENERGY)
		                {
		                        if (cometType == CannonHandler.PURPLE) // same colour
		                        {
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.STD_YELLOW_ENERGY)
		                {
		                        if (cometType == CannonHandler.YELLOW) // same colour
		                        {
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.RAINBOW_ENERGY)
		                {
		                        // A rainbow energy is eaten by a comet of any colour, and the
		                        // comet carries on.
		                        tmpElementHandler.Clear(false);
		                        showExpression = true;
		                        showExpressionTimer = 0;
		                        faceRenderer.material.mainTexture = gnamTex;
		                        ScoreHandler.ComputeScore(ElementHandler.RAINBOW_ENERGY_SCORE, true, false);
								SocialGaming.totalEnergy++;
								AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
		                }
		                else if (elementType == ElementHandler.KING_RED_ENERGY)
		                {
		                        if (cometType == CannonHandler.RED) // same colour
		                        {
		                            // A same-colour king raises the generator's destroy-all flag
		                            // for that colour, and the comet fades out after eating it.
		                            // The face is set after Clear, so the fading comet shows the
		                            // eating face.
		                            GeneratorHandler.destroyAllRed = true;
		                            tmpElementHandler.Clear(false);
		                            Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.KING_BLUE_ENERGY)
		                {
		                        if (cometType == CannonHandler.BLUE) // same colour
		                        {
		                            GeneratorHandler.destroyAllBlue = true;
		                            tmpElementHandler.Clear(false);
		                            Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.KING_GREEN_ENERGY)
		                {
		                        if (cometType == CannonHandler.GREEN) // same colour
		                        {
		                            GeneratorHandler.destroyAllGreen = true;
		                            tmpElementHandler.Clear(false);
		                            Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.KING_PURPLE_ENERGY)
		                {
		                        if (cometType == CannonHandler.PURPLE) // same colour
		                        {
		                            GeneratorHandler.destroyAllPurple = true;
		                            tmpElementHandler.Clear(false);
		                            Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.KING_YELLOW_ENERGY)
		                {
		                        if (cometType == CannonHandler.YELLOW) // same colour
		                        {
		                            GeneratorHandler.destroyAllYellow = true;
		                            tmpElementHandler.Clear(false);
		                            Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.KING_ABSORB);
		                        }
		                }
		                else if (elementType == ElementHandler.GHOST_ENERGY)
		                {
		                        // A ghost can be eaten by a comet of any colour, but only while
		                        // its disappear flag is false. While the ghost has disappeared,
		                        // the comet passes through it.
		                        if (!tmpElementHandler.disappear) // ghost not disappeared!
		                        {
		                            tmpElementHandler.Clear(false);
		                            Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.GHOST_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_GHOST);
		                        }
		                }
		                else if (elementType == ElementHandler.BALLOON_RED_ENERGY)
		                {
		                        // A same-colour balloon is eaten and ends the comet. Here the
		                        // comet is cleared before the element, the reverse of the king
		                        // branches.
		                        if (cometType == CannonHandler.RED) // same colour
		                        {
		                            Clear(false);
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
		                        }
		                }
		                else if (elementType == ElementHandler.BALLOON_BLUE_ENERGY)
		                {
		                        if (cometType == CannonHandler.BLUE) // same colour
		                        {
		                            Clear(false);
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
		                        }
		                }
		                else if (elementType == ElementHandler.BALLOON_GREEN_ENERGY)
		                {
		                        if (cometType == CannonHandler.GREEN) // same colour
		                        {
		                            Clear(false);
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
		                        }
		                }
		                else if (elementType == ElementHandler.BALLOON_PURPLE_ENERGY)
		                {
		                        if (cometType == CannonHandler.PURPLE) // same colour
		                        {
		                            Clear(false);
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
		                        }
		                }
		                else if (elementType == ElementHandler.BALLOON_YELLOW_ENERGY)
		                {
		                        if (cometType == CannonHandler.YELLOW) // same colour
		                        {
		                            Clear(false);
		                            tmpElementHandler.Clear(false);
		                            showExpression = true;
		                            showExpressionTimer = 0;
		                            faceRenderer.material.mainTexture = gnamTex;
		                            ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
									SocialGaming.totalEnergy++;
									AudioManager.PlaySoundFX(AudioManager.ENERGY_BALLOON);
		                        }
		                }
		                else if (elementType == ElementHandler.WALL)
		                {
		                        // A wall loses one point of resistance and stops the comet. The
		                        // wall element is not cleared here.
		                        tmpElementHandler.resistance--;
		                        Clear(false);
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                        AudioManager.PlaySoundFX(AudioManager.WALL_IMPACT);
		                }
		                else if (elementType == ElementHandler.LASER)
		                {
		                        // Laser, bomb and ice each trigger the element's effect, are used
		                        // up, and stop the comet; only their sound differs.
		                        tmpElementHandler.ActivateFX();
		                        tmpElementHandler.Clear(false);
		                        Clear(false);
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                        AudioManager.PlaySoundFX(AudioManager.LASER_BEAM);
		                }
		                else if (elementType == ElementHandler.BOMB)
		                {
		                        tmpElementHandler.ActivateFX();
		                        tmpElementHandler.Clear(false);
		                        Clear(false);
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                        AudioManager.PlaySoundFX(AudioManager.VORTEX_BOMB);
		                }
		                else if (elementType == ElementHandler.ICE)
		                {
		                        tmpElementHandler.ActivateFX();
		                        tmpElementHandler.Clear(false);
		                        Clear(false);
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                        AudioManager.PlaySoundFX(AudioManager.SCREEN_FREEZE);						                        
		                }
		                else if (elementType == ElementHandler.DEFLECTOR)
		                {
		                        // Keeps the old horizontal direction so the visual flip below can
		                        // tell whether the deflection reversed it.
		                        float oldDsx = -cometTransform.right.x;
		                        // The comet is turned about z by the angle
		                        // CannonHandler.ComputeOrientedAngleSlow returns for its travel
		                        // direction and the deflector's up vector. The comet survives and
		                        // the deflector is used up.
		                        angle = CannonHandler.ComputeOrientedAngleSlow(-cometTransform.right, tmpElementHandler.transform.up);
		                        cometTransform.Rotate(0, 0, angle);
		                        tmpElementHandler.Clear(false);                        
		                        // Mathf.Sign returns 1 for zero, so a travel direction with x
		                        // exactly 0 counts as rightward in this comparison.
		                        if (Mathf.Sign(-cometTransform.right.x) != Mathf.Sign(oldDsx))
		                            rotationTransform.Rotate(0, 180, 180);
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                        AudioManager.PlaySoundFX(AudioManager.POWER_UP);
		                }
		                else if (elementType == ElementHandler.MULTIPLIER)
		                {
		                        // The element's transform is kept in a local so the group can be
		                        // placed at its position and rotation after both Clear calls.
		                        Transform tmpElementHandlerTransform = tmpElementHandler.transform;
		                        tmpElementHandler.Clear(false);
		                        Clear(false);
		                        // Spawns this comet's colour group. It needs cometQuartetPrefab
		                        // from Start, which only the five colours set.
		                        Transform newMultiplierComet = (Transform)Transform.Instantiate(cometQuartetPrefab, tmpElementHandlerTransform.position, tmpElementHandlerTransform.rotation);
		                        // A comet flagged as multiplied places the new group under its
		                        // grandparent; a cannon-fired comet places it under its own
		                        // parent.
		                        if (moltiplicatedComet)
		                            newMultiplierComet.parent = cometTransform.parent.parent;
		                        else
		                            newMultiplierComet.parent = cometTransform.parent;
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                        AudioManager.PlaySoundFX(AudioManager.POWER_UP);
		                }
		                else if (elementType == ElementHandler.GENERATOR)
		                {
		                        randomValue = 0;
		                        Transform newEnergy = null;
		                        // A generator hit spawns six standard energies at the generator's
		                        // position, each colour chosen independently.
		                        for (int i = 0; i < 6; i++)
		                        {
		                            // Random.Range with float arguments can return both 0 and 1.
		                            // The five bands each cover 0.2, and the last also includes 1;
		                            // for example 0.45 picks green and 0.8 picks yellow.
		                            randomValue = Random.Range(0, 1f);
		                            if (randomValue >= 0 && randomValue < 0.2f)
		                            {
		                                // Each new energy is parented to the shared generator
		                                // transform, and that colour's generator counter goes up
		                                // by one.
		                                newEnergy = (Transform)Transform.Instantiate(GeneratorHandler.stdBlueEnergy, tmpElementHandler.transform.position, GeneratorHandler.stdBlueEnergy.rotation);
		                                newEnergy.parent = GeneratorHandler.generatorTransform;
		                                GeneratorHandler.numBlueEnergy++;
		                            }
		                            else if (randomValue >= 0.2f && randomValue < 0.4f)
		                            {
		                                newEnergy = (Transform)Transform.Instantiate(GeneratorHandler.stdRedEnergy, tmpElementHandler.transform.position, GeneratorHandler.stdRedEnergy.rotation);
		                                newEnergy.parent = GeneratorHandler.generatorTransform;
		                                GeneratorHandler.numRedEnergy++;
		                            }
		                            else if (randomValue >= 0.4f && randomValue < 0.6f)
		                            {
		                                newEnergy = (Transform)Transform.Instantiate(GeneratorHandler.stdGreenEnergy, tmpElementHandler.transform.position, GeneratorHandler.stdGreenEnergy.rotation);
		                                newEnergy.parent = GeneratorHandler.generatorTransform;
		                                GeneratorHandler.numGreenEnergy++;
		                            }
		                            else if (randomValue >= 0.6f && randomValue < 0.8f)
		                            {
		                                newEnergy = (Transform)Transform.Instantiate(GeneratorHandler.stdPurpleEnergy, tmpElementHandler.transform.position, GeneratorHandler.stdPurpleEnergy.rotation);
		                                newEnergy.parent = GeneratorHandler.generatorTransform;
		                                GeneratorHandler.numPurpleEnergy++;
		                            }
		                            else if (randomValue >= 0.8f && randomValue <= 1)
		                            {
		                                newEnergy = (Transform)Transform.Instantiate(GeneratorHandler.stdYellowEnergy, tmpElementHandler.transform.position, GeneratorHandler.stdYellowEnergy.rotation);
		                                newEnergy.parent = GeneratorHandler.generatorTransform;
		                                GeneratorHandler.numYellowEnergy++;
		                            }
		                        }
		                        // The generator loses one point of resistance but is not cleared
		                        // here, and the comet stops.
		                        tmpElementHandler.resistance--;
		                        Clear(false);
		                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
		                        AudioManager.PlaySoundFX(AudioManager.GENERATOR);
		                }
		                else if (elementType == ElementHandler.STAR)
		                {
		                        // A star scores with the third argument set, is flagged as caught,
		                        // and stops a non-SUPER comet.
		                        ScoreHandler.ComputeScore(ElementHandler.STAR_SCORE, false, true);
		                        AudioManager.PlaySoundFX(AudioManager.STAR_CATCH);
		                        tmpElementHandler.Clear(false);
		                        tmpElementHandler.starCatched = true;
		                        Clear(false);
		                }
		            }
				}
		        #endregion
		        #region comet-border triggers
		        else
		        {
		            // Border reflection takes the travel direction v and its component n along the
		            // inward normal. It forms the tangential part r = v - n and the reflected
		            // direction final = r - n, which equals v - 2n.
		            Vector3 n = new Vector3();
		            Vector3 r = new Vector3();
		            Vector3 final = new Vector3();
		            Transform particles = null;
		            if (other.CompareTag("BU"))
		            {
		                // Example for the top border, normal (0,-1,0): v = (0.6,0.8,0) gives a dot
		                // product of -0.8, so n = (0,0.8,0), r = (0.6,0,0) and final =
		                // (0.6,-0.8,0). The comet then heads down at the same horizontal speed.
		                n = UB_NORMAL * Vector3.Dot(-cometTransform.right, UB_NORMAL);
		                r = -cometTransform.right - n;
		                final = r - n;
		                angle = CannonHandler.ComputeOrientedAngleFast(-cometTransform.right, final);
		                // A zero angle would leave the comet heading the same way into the border,
		                // so it is turned fully around instead.
		                if (Mathf.Abs(angle) == 0) angle = 180;
		                cometTransform.Rotate(0, 0, angle);
		                // Rotation and sound happen on every top-border touch, but the bounce
		                // charge and particles happen only once between two Updates.
		                if (!computedBounce)
		                {
		                    numBounces--;
		                    computedBounce = true;
		                    // Bounce particles are parented to the shared effects transform, not
		                    // the comet, so they stay behind after the comet is destroyed.
		                    particles = (Transform)Transform.Instantiate(particlesBounceFXPrefab, cometTransform.position, particlesBounceFXPrefab.rotation);
		                    particles.parent = GeneratorHandler.effectsTransform;
		                }		                            
		                AudioManager.PlaySoundFX(AudioManager.COMET_BOUNCE);
		            }
		            else if (other.CompareTag("BL"))
		            {
		                // The left border uses the same reflection as the top. Its normal is
		                // horizontal, so the horizontal direction flips.
		                n = LB_NORMAL * Vector3.Dot(-cometTransform.right, LB_NORMAL);
		                r = -cometTransform.right - n;
		                final = r - n;
		                angle = CannonHandler.ComputeOrientedAngleFast(-cometTransform.right, final);
		                if (Mathf.Abs(angle) == 0) angle = 180;
		                cometTransform.Rotate(0, 0, angle);
		                // Hitting a side border always reverses horizontal travel, so the visual
		                // is mirrored again to keep facing forward.
		                rotationTransform.Rotate(0, 180, 180);
		                if (!computedBounce)
		                {
		                    numBounces--;
		                    computedBounce = true;
		                    particles = (Transform)Transform.Instantiate(particlesBounceFXPrefab, cometTransform.position, particlesBounceFXPrefab.rotation);
		                    particles.parent = GeneratorHandler.effectsTransform;
		                }
		                AudioManager.PlaySoundFX(AudioManager.COMET_BOUNCE);
		            }
		            else if (other.CompareTag("BR"))
		            {
		                // The right border repeats the left-border reflection with the opposite
		                // normal, again mirroring the visual and charging at most one bounce
		                // between Updates.
		                n = RB_NORMAL * Vector3.Dot(-cometTransform.right, RB_NORMAL);
		                r = -cometTransform.right - n;
		                final = r - n;
		                angle = CannonHandler.ComputeOrientedAngleFast(-cometTransform.right, final);
		                if (Mathf.Abs(angle) == 0) angle = 180;
		                cometTransform.Rotate(0, 0, angle);
		                rotationTransform.Rotate(0, 180, 180);
		                if (!computedBounce)
		                {
		                    numBounces--;
		                    computedBounce = true;
		                    particles = (Transform)Transform.Instantiate(particlesBounceFXPrefab, cometTransform.position, particlesBounceFXPrefab.rotation);
		                    particles.parent = GeneratorHandler.effectsTransform;
		                }
		                AudioManager.PlaySoundFX(AudioManager.COMET_BOUNCE);
		            }
		            else if (other.CompareTag("BD"))
		            {
		                // The bottom border never bounces. A comet heading downward through it is
		                // retired; one moving upward across it is ignored.
		                if (-cometTransform.right.y < 0)
		                {
		                    Clear(false);
		                }
		            }
		        }
		        #endregion
			}
    }

    /// <summary>
    /// Unity calls this when the renderer on this GameObject is no longer seen by any camera. It
    /// retires the comet the same way LIVE does when the visual renderer goes out of view.
    /// </summary>
    public void OnBecameInvisible()
    {
        //remove!
        Clear(false);
    }
}
