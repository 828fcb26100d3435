/*
 * Drives each falling element through three stages. In BORN it grows its scale and rigidbody mass
 * from zero up to a size set by its type and resistance. In LIVE it runs per-type behaviour such
 * as lifetimes, ghost fading, balloon growth, star pulsing and colour-wide clears. After Clear it
 * sits in ZOMBIE, fading its alpha until it destroys its own GameObject. Update reads and writes
 * static state shared with LoopHandler, LineHandler, GeneratorHandler, ScoreHandler and
 * SocialGaming, and Awake must run first because Start and Update use the transform and renderer
 * it caches.
 */
using System;
using UnityEngine;

/// <summary>
/// Handles the multiple elements which fall.
/// </summary>
[Serializable]
public class ElementHandler : MonoBehaviour {
    /// <summary>
    /// Life-state value for a newly spawned element. It has no initializer here, so it holds the
    /// int default 0, which differs from NONE, LIVE and ZOMBIE. Start puts every element in this
    /// state.
    /// </summary>
    [NonSerialized]
    public static int BORN;
    /// <summary>
    /// One of the type ids declared below, 3 to 27. It picks the branch taken in Update, Clear and
    /// ActivateFX.
    /// </summary>
    public int elementType;
    /// <summary>
    /// Holds BORN, LIVE or ZOMBIE. Update moves an element from BORN to LIVE, and Clear moves it to
    /// ZOMBIE from whatever state it is in.
    /// </summary>
    public int elementState;
    /// <summary>
    /// Seconds spent in LIVE, shared by walls, generators, effect elements and the star. It is
    /// compared with lifeTimerTTL, or with starTimerTTL for the star.
    /// </summary>
    private float lifeTimer;   // used to get disappear after a time
    private readonly float lifeTimerTTL = 15.0f;
    /// <summary>
    /// Seconds since the ghost last flipped disappear; it goes back to 0 every ghostTimerTTL
    /// seconds.
    /// </summary>
    private float ghostTimer;
    private readonly float ghostTimerTTL = 3.0f;
    /// <summary>
    /// For ghosts, true while fading toward alpha 0.3 and false while fading back to 1.
    /// </summary>
    public bool disappear;
    /// <summary>
    /// Set once a balloon has grown to 2.8, after which its scale is no longer changed.
    /// </summary>
    private bool maxSizeReached;
    /// <summary>
    /// Walls and generators use 1, 2 or 3 to choose their birth size of 1, 1.5 or 1.9. Any value
    /// below 1 while LIVE clears the element.
    /// </summary>
    public int resistance;
    public int currentResistance;
    /// <summary>
    /// A star in LIVE clears itself after 7 seconds, sooner than the 15 used by the other timed
    /// elements.
    /// </summary>
    private readonly float starTimerTTL = 7.0f;
    /// <summary>
    /// The star pulses between these scales at one unit per second, so each half-cycle between 0.8
    /// and 1.2 takes 0.4 seconds.
    /// </summary>
    private readonly float maxStarScale = 1.2f;
    private readonly float minStarScale = 0.8f;
    /// <summary>
    /// Pulse direction for the star; it flips at each scale bound.
    /// </summary>
    private bool scaleUp = true;
    /// <summary>
    /// Seconds into the current cycle of Bounce, set back to 0 when it reaches 1.
    /// </summary>
    private float t = 0;
    /// <summary>
    /// Scratch vector for Bounce, kept apart from scaleVector so the growth and pulse values stored
    /// there are left untouched.
    /// </summary>
    private Vector3 tmpVec = new Vector3(0, 0, 0);
    /// <summary>
    /// Read only in ZOMBIE: when true on a star, the Bounce animation plays while the star fades.
    /// </summary>
    public bool starCatched;

    /// <summary>
    /// Life states stored in elementState.
    /// </summary>
    [NonSerialized]
    public static int NONE = -1;
    [NonSerialized]
    public static int LIVE = 1;
    [NonSerialized]
    public static int ZOMBIE = 2;

    /// Std
    [NonSerialized]
    public static int STD_BLUE_ENERGY = 3;
    [NonSerialized]
    public static int STD_RED_ENERGY = 4;
    [NonSerialized]
    public static int STD_YELLOW_ENERGY = 5;
    [NonSerialized]
    public static int STD_GREEN_ENERGY = 6;
    [NonSerialized]
    public static int STD_PURPLE_ENERGY = 7;

    /// Rainbow
    [NonSerialized]
    public static int RAINBOW_ENERGY = 8;

    // King
    [NonSerialized]
    public static int KING_BLUE_ENERGY = 9;
    [NonSerialized]
    public static int KING_RED_ENERGY = 10;
    [NonSerialized]
    public static int KING_YELLOW_ENERGY = 11;
    [NonSerialized]
    public static int KING_GREEN_ENERGY = 12;
    [NonSerialized]
    public static int KING_PURPLE_ENERGY = 13;

    /// Ghost
    [NonSerialized]
    public static int GHOST_ENERGY = 14;

    /// Balloon
    [NonSerialized]
    public static int BALLOON_BLUE_ENERGY = 15;
    [NonSerialized]
    public static int BALLOON_RED_ENERGY = 16;
    [NonSerialized]
    public static int BALLOON_YELLOW_ENERGY = 17;
    [NonSerialized]
    public static int BALLOON_GREEN_ENERGY = 18;
    [NonSerialized]
    public static int BALLOON_PURPLE_ENERGY = 19;

    /// Elem Effects
    [NonSerialized]
    public static int WALL = 20;
    [NonSerialized]
    public static int LASER = 21;
    [NonSerialized]
    public static int BOMB = 22;
    [NonSerialized]
    public static int ICE = 23;
    [NonSerialized]
    public static int DEFLECTOR = 24;
    [NonSerialized]
    public static int MULTIPLIER = 25;
    [NonSerialized]
    public static int GENERATOR = 26;

    /// Special is unique
    [NonSerialized]
    public static int STAR = 27;

    /// <summary>
    /// Points per element family. Update passes STD_ENERGY_SCORE to ScoreHandler.ComputeScore when
    /// a colour-wide clear removes a standard energy.
    /// </summary>
    [NonSerialized]
    public static int STD_ENERGY_SCORE = 5;
    [NonSerialized]
    public static int RAINBOW_ENERGY_SCORE = 10;
    [NonSerialized]
    public static int KING_ENERGY_SCORE = 15;
    [NonSerialized]
    public static int GHOST_ENERGY_SCORE = 12;
    [NonSerialized]
    public static int BALLOON_ENERGY_SCORE = 13;
    [NonSerialized]
    public static int ET2_SCORE = 10;
    [NonSerialized]
    public static int STAR_SCORE = 100;

    /// <summary>
    /// Bounce parameters: MAX_SCALE is the starting extra scale, which shrinks linearly to 0 when t
    /// reaches 1.
    /// </summary>
    [NonSerialized]
    public static int BOUNCE = 4;
    [NonSerialized]
    public static float MAX_SCALE = 0.7f;

    /// <summary>
    /// A factor of 4π makes the cosine argument sweep two full periods as t goes from 0 to 1, so
    /// its absolute value gives four bumps. The 1.5π phase in P2_BOUNCE makes the cosine start at
    /// 0, so the scale starts at exactly 1.
    /// </summary>
    [NonSerialized]
    public static float P1_BOUNCE = Mathf.PI * BOUNCE;
    [NonSerialized]
    public static float P2_BOUNCE = Mathf.PI * 1.5f;

    /// <summary>
    /// Uniform scale that BORN growth, balloon growth, wall shrinking and star pulsing all
    /// accumulate into. It starts at zero, so every element appears from nothing.
    /// </summary>
    private Vector3 scaleVector = Vector3.zero;
    /// <summary>
    /// Cached in Awake; Start and Update use these instead of the transform and renderer
    /// properties.
    /// </summary>
    private Transform elementTransform;
    private Renderer elementRenderer;
    /// <summary>
    /// Prefabs: ActivateFX spawns laserFX or bombFX, and Clear spawns particlesFX when an energy
    /// element is removed, skipping it when unset.
    /// </summary>
    public Transform laserFX;
    public Transform bombFX;
    public Transform particlesFX;

    public virtual void Awake() {
        elementTransform = transform;
        elementRenderer = renderer;
    }

    /// <summary>
    /// Scale is zeroed and mass made tiny so the element starts invisible and light; BORN then
    /// grows both.
    /// </summary>
    public virtual void Start() {
        elementState = BORN;
        rigidbody.mass = 0.001f;
        elementTransform.localScale = scaleVector;
    }

    public virtual void Update() {
        // While paused no timer, growth or fade advances.
        if (LoopHandler.gameInPause)
            return;

        // Frame time is capped at 0.0625 seconds so a slow frame cannot jump growth or timers: a
        // 0.2 s frame advances them by only 0.0625.
        float dt = Time.deltaTime;
        if (dt > 0.0625f)
            dt = 0.0625f;

        // Born
        if (elementState == BORN) {
            // Id of the how-to-play text to show once the element finishes growing; -1 means none.
            int id = -1;

            // Effect elements grow by one unit per second and reach full size after about one
            // second, with mass tracking scale.
            if (elementType == BOMB || elementType == LASER || elementType == ICE || elementType == DEFLECTOR || elementType == MULTIPLIER) {
                scaleVector.x += dt;
                scaleVector.y = scaleVector.z = scaleVector.x;
                // Skips assigning a zero mass, which happens when dt is 0 while scale is still 0.
                if (scaleVector.x != 0)
                    rigidbody.mass = scaleVector.x;

                // Growth ends by snapping scale and mass to exactly 1, since the last step usually
                // overshoots. Gravity is then switched on so the element starts to fall.
                if (scaleVector.x >= 1) {
                    scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1f;
                    elementTransform.localScale = scaleVector;
                    elementState = LIVE;
                    rigidbody.useGravity = true;

                    // Each type maps to its own how-to text id, for example BOMB to 9.
                    if (elementType == BOMB)
                        id = 9;
                    else if (elementType == LASER)
                        id = 10;
                    else if (elementType == ICE)
                        id = 12;
                    else if (elementType == DEFLECTOR)
                        id = 15;
                    else if (elementType == MULTIPLIER)
                        id = 16;
                }
                else
                    elementTransform.localScale = scaleVector;
            }
            else if (elementType == WALL || elementType == GENERATOR) {
                // Wall and generator size depends on resistance. With 1 it grows to 1 in about a
                // second; with 2 it grows at 1.8 per second to 1.5 in about 0.83 s; with 3 it
                // grows to 1.9 in about 1.06 s. With any other resistance no branch runs and the
                // element stays in BORN.
                if (resistance == 1) {
                    scaleVector.x += dt;
                    scaleVector.y = scaleVector.z = scaleVector.x;
                    if (scaleVector.x != 0)
                        rigidbody.mass = scaleVector.x;

                    if (scaleVector.x >= 1) {
                        scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1f;
                        elementTransform.localScale = scaleVector;
                        elementState = LIVE;
                        rigidbody.useGravity = true;

                        if (elementType == WALL)
                            id = 5;
                        else if (elementType == GENERATOR)
                            id = 7;
                    }
                    else
                        elementTransform.localScale = scaleVector;
                }
                else if (resistance == 2) {
                    scaleVector.x += dt * 1.8f;
                    scaleVector.y = scaleVector.z = scaleVector.x;
                    if (scaleVector.x != 0)
                        rigidbody.mass = scaleVector.x;

                    if (scaleVector.x >= 1.5f) {
                        scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1.5f;
                        elementTransform.localScale = scaleVector;
                        elementState = LIVE;
                        rigidbody.useGravity = true;

                        if (elementType == WALL)
                            id = 5;
                        else if (elementType == GENERATOR)
                            id = 7;
                    }
                    else
                        elementTransform.localScale = scaleVector;
                }
                else if (resistance == 3) {
                    scaleVector.x += dt * 1.8f;
                    scaleVector.y = scaleVector.z = scaleVector.x;
                    if (scaleVector.x != 0)
                        rigidbody.mass = scaleVector.x;

                    if (scaleVector.x >= 1.9f) {
                        scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1.9f;
                        elementTransform.localScale = scaleVector;
                        elementState = LIVE;
                        rigidbody.useGravity = true;

                        if (elementType == WALL)
                            id = 5;
                        else if (elementType == GENERATOR)
                            id = 7;
                    }
                    else
                        elementTransform.localScale = scaleVector;
                }
            }
            else {
                // Any non-star energy already at or below y = -19.5 while still growing switches
                // the shared LineHandler into its warning state and restarts its timer.
                if (elementType != STAR && elementTransform.position.y <= -19.5f) {
                    LineHandler.lineSubState = LineHandler.WARNING;
                    LineHandler.currentColor = LineHandler.gameoverLineRenderer.material.color;
                    LineHandler.currentSpeed = LineHandler.WARNING_SPEED;
                    LineHandler.t = 0;
                    LineHandler.warningZone = true;
                }
                // Energies grow like effect elements, but their mass is five times their scale and
                // ends at 5. Gravity is not switched on in this branch.
                scaleVector.x += dt;
                scaleVector.y = scaleVector.z = scaleVector.x;
                if (scaleVector.x != 0)
                    rigidbody.mass = scaleVector.x * 5;

                if (scaleVector.x >= 1) {
                    rigidbody.mass = 5f;
                    scaleVector.x = scaleVector.y = scaleVector.z = 1f;
                    elementTransform.localScale = scaleVector;
                    elementState = LIVE;

                    if (elementType == STD_BLUE_ENERGY || elementType == STD_RED_ENERGY || 
                        elementType == STD_GREEN_ENERGY || elementType == STD_YELLOW_ENERGY || elementType == STD_PURPLE_ENERGY)
                        id = 2;
                    else if (elementType == STAR)
                        id = 3;
                    else if (elementType == RAINBOW_ENERGY)
                        id = 4;
                    else if (elementType == KING_BLUE_ENERGY || elementType == KING_RED_ENERGY || 
                        elementType == KING_GREEN_ENERGY || elementType == KING_YELLOW_ENERGY || elementType == KING_PURPLE_ENERGY)
                        id = 6;
                    else if (elementType == GHOST_ENERGY)
                        id = 8;
                    else if (elementType == BALLOON_BLUE_ENERGY || elementType == BALLOON_RED_ENERGY ||
                        elementType == BALLOON_GREEN_ENERGY || elementType == BALLOON_YELLOW_ENERGY || elementType == BALLOON_PURPLE_ENERGY)
                        id = 14;
                }
                else
                    elementTransform.localScale = scaleVector;
            }
            // id is 1-based, so slot id-1 holds its flag. The text shows only when how-to is
            // enabled and the slot is still 0. The slot is then set to 1 and saved, for example
            // under key howTo9-show for a bomb, so each text appears once.
            if (id != -1 && LoopHandler.enableHowToPlay == 1 && LoopHandler.howToTextsNeededList[id-1] == 0) {
                LoopHandler.needHowToPlayPause = true;
                LoopHandler.howToTextsNeededList[id-1] = 1;
                PlayerPrefs.SetInt("howTo"+id+"-show", LoopHandler.howToTextsNeededList[id-1]);
            }
        }
        else if (elementState == LIVE) {
            // A dead generator clears every LIVE element each frame. Clear ignores repeat calls
            // once the element is ZOMBIE.
            if (GeneratorHandler.generatorState == GeneratorHandler.DEAD)
                Clear(false);
            else if (elementType == WALL || elementType == GENERATOR) {
                // The lifetime and resistance checks can both call Clear in the same frame; only
                // the first call has an effect, because it sets ZOMBIE.
                lifeTimer += dt;
                if (lifeTimer >= lifeTimerTTL)
                    Clear(false);

                if (resistance < 1)
                    Clear(false);
                else if (resistance == 2 && scaleVector.x != 1.5f) {
                    // When resistance drops, the element shrinks at one unit per second to the
                    // size of the new level, for example from 1.9 to 1.5 in 0.4 s.
                    scaleVector.x -= dt;
                    scaleVector.y = scaleVector.z = scaleVector.x;

                    if (scaleVector.x <= 1.5f) {
                        scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1.5f;
                        elementTransform.localScale = scaleVector;
                    }
                    else
                        elementTransform.localScale = scaleVector;
                }
                else if (resistance == 1 && scaleVector.x != 1f) {
                    scaleVector.x -= dt;
                    scaleVector.y = scaleVector.z = scaleVector.x;

                    if (scaleVector.x <= 1f) {
                        scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 1f;
                        elementTransform.localScale = scaleVector;
                    }
                    else
                        elementTransform.localScale = scaleVector;
                }
            }
            else if (elementType == LASER || elementType == BOMB || elementType == ICE || elementType == DEFLECTOR || elementType == MULTIPLIER) {
                // Effect elements clear themselves after 15 seconds in LIVE.
                lifeTimer += dt;
                if (lifeTimer >= lifeTimerTTL)
                    Clear(false);
            }
            else if (elementType == GHOST_ENERGY) {
                if (elementTransform.position.y <= -19.5f) {
                    LineHandler.lineSubState = LineHandler.WARNING;
                    LineHandler.currentColor = LineHandler.gameoverLineRenderer.material.color;
                    LineHandler.currentSpeed = LineHandler.WARNING_SPEED;
                    LineHandler.t = 0;
                    LineHandler.warningZone = true;
                }
                // Every 3 seconds the ghost flips between fading out and fading in.
                ghostTimer += dt;
                if (ghostTimer >= ghostTimerTTL) {
                    ghostTimer = 0;
                    disappear = !disappear;
                }
                if (disappear) {
                    // Alpha drops by one unit per second toward 0.3, so fading from 1 takes about
                    // 0.7 s. An overshoot below 0.3 is set back to 0.3 on the next frame.
                    if (elementRenderer.material.color.a > 0.3f) {
                        float val = elementRenderer.material.color.a - dt;
                        Color c = elementRenderer.material.color;
                        c.a = val;
                        elementRenderer.material.color = c;
                    }
                    else if (elementRenderer.material.color.a != 0.3f) {
                        float val = 0.3f;
                        Color c = elementRenderer.material.color;
                        c.a = val;
                        elementRenderer.material.color = c;
                    }
                }
                else if (!disappear) {
                    // Alpha rises the same way toward 1, and any overshoot above 1 is set back to
                    // exactly 1.
                    if (elementRenderer.material.color.a < 1.0f) {
                        float val = elementRenderer.material.color.a + dt;
                        Color c = elementRenderer.material.color;
                        c.a = val;
                        elementRenderer.material.color = c;
                    }
                    else if (elementRenderer.material.color.a != 1f) {
                        float val = 1f;
                        Color c = elementRenderer.material.color;
                        c.a = val;
                        elementRenderer.material.color = c;
                    }
                }
            }
            else if (elementType == BALLOON_BLUE_ENERGY || elementType == BALLOON_RED_ENERGY ||
                elementType == BALLOON_YELLOW_ENERGY || elementType == BALLOON_GREEN_ENERGY || elementType == BALLOON_PURPLE_ENERGY) {
                if (elementTransform.position.y <= -19.5f) {
                    LineHandler.lineSubState = LineHandler.WARNING;
                    LineHandler.currentColor = LineHandler.gameoverLineRenderer.material.color;
                    LineHandler.currentSpeed = LineHandler.WARNING_SPEED;
                    LineHandler.t = 0;
                    LineHandler.warningZone = true;
                }
                // Balloons keep growing while LIVE, at 0.3 per second from 1 to 2.8, which takes
                // about 6 seconds. Mass stays at the 5 set in BORN until the cap sets it to 2.8.
                if (!maxSizeReached) {
                    scaleVector.x += dt * 0.3f;
                    scaleVector.y = scaleVector.z = scaleVector.x;

                    if (scaleVector.x >= 2.8f) {
                        scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = 2.8f;
                        elementTransform.localScale = scaleVector;
                        maxSizeReached = true;
                    }
                    else
                        elementTransform.localScale = scaleVector;
                }
            }
            else {
                if (elementType == STAR) {
                    lifeTimer += dt;
                    // The star lives 7 seconds and pulses until then.
                    if (lifeTimer >= starTimerTTL)
                        Clear(false);
                    else {
                        // The first rise starts at 1, so it takes 0.2 s to reach 1.2; later
                        // half-cycles take 0.4 s. Mass is set equal to scale at each bound.
                        if (scaleUp) {
                            scaleVector.x += dt;
                            scaleVector.y = scaleVector.z = scaleVector.x;

                            if (scaleVector.x >= maxStarScale) {
                                scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = maxStarScale;
                                elementTransform.localScale = scaleVector;
                                scaleUp = false;
                            }
                            else
                                elementTransform.localScale = scaleVector;
                        }
                        else {
                            scaleVector.x -= dt;
                            scaleVector.y = scaleVector.z = scaleVector.x;

                            if (scaleVector.x <= minStarScale) {
                                scaleVector.x = scaleVector.y = scaleVector.z = rigidbody.mass = minStarScale;
                                elementTransform.localScale = scaleVector;
                                scaleUp = true;
                            }
                            else
                                elementTransform.localScale = scaleVector;
                        }
                    }
                }
                else {
                    if (elementTransform.position.y <= -19.5f) {
                        LineHandler.lineSubState = LineHandler.WARNING;
                        LineHandler.currentColor = LineHandler.gameoverLineRenderer.material.color;
                        LineHandler.currentSpeed = LineHandler.WARNING_SPEED;
                        LineHandler.t = 0;
                        LineHandler.warningZone = true;
                    }
                }

                // Colour-wide clears remove only standard energies of the flagged colour. Each one
                // scores STD_ENERGY_SCORE and adds one to totalEnergy, and because Clear sets
                // ZOMBIE each element is counted once.
                if (GeneratorHandler.destroyAllRed && elementType == STD_RED_ENERGY) {
                    Clear(false);
                    ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
                    SocialGaming.totalEnergy++;
                }
                else if (GeneratorHandler.destroyAllBlue && elementType == STD_BLUE_ENERGY) {
                    Clear(false);
                    ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
                    SocialGaming.totalEnergy++;
                }
                else if (GeneratorHandler.destroyAllGreen && elementType == STD_GREEN_ENERGY) {
                    Clear(false);
                    ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
                    SocialGaming.totalEnergy++;
                }
                else if (GeneratorHandler.destroyAllPurple && elementType == STD_PURPLE_ENERGY) {
                    Clear(false);
                    ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
                    SocialGaming.totalEnergy++;
                }
                else if (GeneratorHandler.destroyAllYellow && elementType == STD_YELLOW_ENERGY) {
                    Clear(false);
                    ScoreHandler.ComputeScore(STD_ENERGY_SCORE, false, false);
                    SocialGaming.totalEnergy++;
                }
            }
        }
        else if (elementState == ZOMBIE) {
            // A ZOMBIE loses one unit of alpha per second, so from full alpha it is destroyed
            // about a second after Clear.
            float alpha = elementRenderer.material.color.a - dt;
            Color c = elementRenderer.material.color;
            c.a = alpha;
            elementRenderer.material.color = c;

            if (elementRenderer.material.color.a <= 0)
                Clear(true);

            // A caught star swells with Bounce while it fades.
            if (elementType == STAR && starCatched)
                Bounce(dt);
        }
    }


    /// <summary>
    /// With total set, the GameObject is destroyed. Otherwise the element is only retired into
    /// ZOMBIE so Update can fade it out, and a later non-total call on a ZOMBIE does nothing.
    /// </summary>
    public virtual void Clear(bool total) {
        if (total)
            Destroy(gameObject);
        else if (elementState != ZOMBIE) {
            // Removing the collider stops the retired element from touching other objects while it
            // fades.
            Destroy(collider);

            // Walls, generators, effect elements and the star go kinematic, so physics stops
            // moving them.
            if (elementType == WALL || elementType == GENERATOR || elementType == LASER || elementType == BOMB || 
                elementType == ICE || elementType == DEFLECTOR || elementType == MULTIPLIER || elementType == STAR)
                rigidbody.isKinematic = true;
            else {
                //Instantiate particle system
                Transform particle = null;
                // The particle effect is parented under the shared effects transform and is
                // skipped when no prefab is set. Standard, king and balloon energies then lower
                // their colour's counter by one; ghost and rainbow energies change no counter.
                if (particlesFX != null) {
                    particle = (Transform)Instantiate(particlesFX, elementTransform.position, particlesFX.rotation);
                    particle.parent = GeneratorHandler.effectsTransform;
                }

                // Decrease its own color type number of elements
                if (elementType == STD_BLUE_ENERGY || elementType == KING_BLUE_ENERGY || elementType == BALLOON_BLUE_ENERGY)
                    GeneratorHandler.numBlueEnergy--;
                else if (elementType == STD_RED_ENERGY || elementType == KING_RED_ENERGY || elementType == BALLOON_RED_ENERGY)
                    GeneratorHandler.numRedEnergy--;
                else if (elementType == STD_GREEN_ENERGY || elementType == KING_GREEN_ENERGY || elementType == BALLOON_GREEN_ENERGY)
                    GeneratorHandler.numGreenEnergy--;
                else if (elementType == STD_PURPLE_ENERGY || elementType == KING_PURPLE_ENERGY || elementType == BALLOON_PURPLE_ENERGY)
                    GeneratorHandler.numPurpleEnergy--;
                else if (elementType == STD_YELLOW_ENERGY || elementType == KING_YELLOW_ENERGY || elementType == BALLOON_YELLOW_ENERGY)
                    GeneratorHandler.numYellowEnergy--;
            }

            elementState = ZOMBIE;
        }
    }

    /// <summary>
    /// Laser effects copy the element's rotation, while bomb effects keep the prefab's own; both
    /// are parented under the shared effects transform. Ice spawns nothing and instead restarts the
    /// shared ice effect and its timer. Other types do nothing.
    /// </summary>
    public virtual void ActivateFX() {
        if (elementType == LASER) {
            Transform clone = (Transform)Instantiate(laserFX, elementTransform.position, elementTransform.rotation);
            clone.parent = GeneratorHandler.effectsTransform;
        }
        else if (elementType == BOMB) {
            Transform clone = (Transform)Instantiate(bombFX, elementTransform.position, bombFX.rotation);
            clone.parent = GeneratorHandler.effectsTransform;
        }
        else if (elementType == ICE) {
            GeneratorHandler.iceFXScript.Init();
            GeneratorHandler.iceActivate = true;
            GeneratorHandler.iceTimer = 0;
        }
    }

    /// <summary>
    /// Over one second, the x and y scale follow 1 + |cos(4πt + 1.5π)| × 0.7 × (1 − t) while z
    /// stays 1. At t = 0.125 the cosine is 1, so the scale is 1 + 0.7 × 0.875 = 1.6125; at t = 0.25
    /// it is back to 1.
    /// </summary>
    private void Bounce(float dt) {
        t += dt;

        if(t < 1) {
            float x = P1_BOUNCE * t;
            float f = P2_BOUNCE;
            float y = Mathf.Cos(x + f) * (MAX_SCALE * (1 - t));
            // Taking the absolute value keeps the scale at or above 1, so the element only swells.
            if (y < 0)
                y = -y;
            y += 1;

            tmpVec.x = y;
            tmpVec.y = y;
            tmpVec.z = 1;
            elementTransform.localScale = tmpVec;
        }
        else {
            // At one second the cycle restarts from t = 0 with the scale set back to 1.
            t = 0;
            tmpVec.x = 1;
            tmpVec.y = 1;
            tmpVec.z = 1;
            elementTransform.localScale = tmpVec;
        }
    }
}
