/*
 * Moves a Unity camera between fixed anchor positions for the splash, main, options, worlds and
 * stages menus, and places it for gameplay. Each frame Update reads the shared state in
 * LoopHandler and runs a two-step machine: when camState is IDLE and the camera sits on an anchor
 * that the current state accepts as a start point, it stores a unit direction and switches to
 * UPDATING; later frames move along that direction until the target axis is passed, then snap to
 * it and return to IDLE. Awake must cache the transform before Init, Update or Clear run. Init and
 * Clear reset the state and the shared menuSpeed.
 */
using UnityEngine;

[System.Serializable]
public class CameraHandler : MonoBehaviour
{
    /// <summary>
    /// camState takes IDLE, UPDATING or NONE; only IDLE on an accepted anchor starts a move, and
    /// NONE makes every menu branch ignore the camera.
    /// </summary>
    [System.NonSerialized]
    public static int IDLE = 0;
    /// <summary>
    /// The initialiser is NONE, so no menu move starts until Init(false) or Clear sets IDLE.
    /// </summary>
    public int camState = NONE;
    /// <summary>
    /// Unit vector from the anchor where the current move began toward its target; it is set once
    /// per move and reused every frame.
    /// </summary>
    private Vector3 dirVector;
    [System.NonSerialized]
    public static float menuSpeed = 0.0f;
    private Transform cameraTransform;
    /// <summary>
    /// bgMain02 is reparented under this transform when the splash-to-main move ends.
    /// </summary>
    public Transform uiExtraTransform;
    public Transform bgMain02;
    [System.NonSerialized]
    public static Vector3 INITIAL_POS = new Vector3(0, 6, -5);
    [System.NonSerialized]
    public static Vector3 SPLASH_POS = new Vector3(0, 0, -5);
    [System.NonSerialized]
    public static Vector3 MAIN_POS = new Vector3(0, -6, -5);
    [System.NonSerialized]
    public static Vector3 OPTIONS_POS = new Vector3(6, -6, -5);
    [System.NonSerialized]
    public static Vector3 WORLDS_POS = new Vector3(0, -12, -5);
    [System.NonSerialized]
    public static Vector3 STAGES_POS = new Vector3(0, -18, -5);
    /// <summary>
    /// Starts equal to STAGES_POS; Start may change only its z.
    /// </summary>
    [System.NonSerialized]
    public static Vector3 INGAME_POS = new Vector3(0, -18, -5);
    [System.NonSerialized]
    public static int NONE = (-1);
    [System.NonSerialized]
    public static int UPDATING = 1;
    /// <summary>
    /// The max and min speeds clamp menuSpeed; the ACC values are steps added or removed once per
    /// frame, not scaled by dt.
    /// </summary>
    [System.NonSerialized]
    public static float MENU_MAX_SPEED = 18.0f;
    [System.NonSerialized]
    public static float MENU_MIN_SPEED = 1.3f;
    [System.NonSerialized]
    public static float MENU_V_ACC = 0.8f;
    [System.NonSerialized]
    public static float MENU_H_ACC = 0.8f;
    /// <summary>
    /// Distance from the target inside which the camera stops accelerating and starts braking.
    /// </summary>
    [System.NonSerialized]
    public static float ACC_RANGE_V = 3.0f;
    [System.NonSerialized]
    public static float ACC_RANGE_H = 3.0f;

    /// <summary>
    /// Caches the transform; Unity calls Awake before Start and Update, which both depend on
    /// cameraTransform.
    /// </summary>
    public virtual void Awake()
    {
        this.cameraTransform = this.transform;
    }

    /// <summary>
    /// Picks the in-game camera depth from the screen aspect ratio that LoopHandler reports; 3:2
    /// and any ratio not listed keep z at -5. The static value persists for later Init(true) calls.
    /// </summary>
    public virtual void Start()
    {
        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2)
            return;

        if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
            INGAME_POS.z = -4.85f;
        else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3)
            INGAME_POS.z = -5.5f;
        else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B)
            INGAME_POS.z = -5.5f;
        else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9)
            INGAME_POS.z = -5.6f;
        else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10)
            INGAME_POS.z = -5.05f;
    }

    /// <summary>
    /// In game, parks the camera at INGAME_POS with camState NONE so no menu branch moves it;
    /// otherwise puts it at INITIAL_POS, IDLE, with speed 0, ready for the splash move.
    /// </summary>
    public virtual void Init(bool inGame)
    {
        if (inGame)
        {
            this.camState = NONE;
            this.cameraTransform.position = INGAME_POS;
        }
        else
        {
            this.camState = IDLE;
            this.cameraTransform.position = INITIAL_POS;
            CameraHandler.menuSpeed = 0;
        }
    }

    public virtual void Update()
    {
        // While paused, no move starts or advances, and the camera holds its position.
        if (LoopHandler.gameInPause) return;
        var dt = Time.deltaTime;
        // Caps the step at 1/16 s; after a 0.2 s hitch the splash move advances only 0.0625 * 2 =
        // 0.125 units instead of 0.4.
        if (dt > 0.0625f) dt = 0.0625f;

        /* Camera */
        if (LoopHandler.loopMainState == LoopHandler.SPLASH_STATE)
        {
            // Unity compares Vector3 with == approximately, so a camera snapped onto an anchor
            // matches it even with tiny float error.
            if (this.camState == IDLE && this.cameraTransform.position == INITIAL_POS)
            {
                this.camState = UPDATING;
                this.dirVector = SPLASH_POS - this.cameraTransform.position;
                this.dirVector.Normalize();
            }
            else if (this.camState == UPDATING && this.cameraTransform.position != SPLASH_POS)
            {
                // Constant 2 units per second with no ramp; the 6-unit drop from INITIAL_POS to
                // SPLASH_POS takes about 3 seconds.
                this.cameraTransform.position += this.dirVector * dt * 2.0f;
                // Once y passes the target, y is snapped exactly, which lets a later state's ==
                // check match this anchor.
                if (this.cameraTransform.position.y <= SPLASH_POS.y)
                {
                    this.camState = IDLE;
                    var y = SPLASH_POS.y;
                    var position = this.cameraTransform.position;
                    position.y = y;
                    this.cameraTransform.position = position;
                }
            }
        }
        else if (LoopHandler.loopMainState == LoopHandler.MAIN_STATE)
        {
            // MAIN can be entered from SPLASH, OPTIONS or WORLDS anchors; the direction is
            // computed from whichever one the camera is on.
            if (this.camState == IDLE && (this.cameraTransform.position == SPLASH_POS || this.cameraTransform.position == OPTIONS_POS || this.cameraTransform.position == WORLDS_POS))
            {
                this.camState = UPDATING;
                this.dirVector = MAIN_POS - this.cameraTransform.position;
                this.dirVector.Normalize();
            }
            else if (this.camState == UPDATING && this.cameraTransform.position != MAIN_POS)
            {
                // loopPrevState chooses the motion profile: a constant 2 units per second from
                // splash, and an accelerate-then-brake ramp from options or worlds.
                if (LoopHandler.loopPrevState == LoopHandler.SPLASH_STATE)
                {
                    this.cameraTransform.position += this.dirVector * dt * 2.0f;
                    if (this.cameraTransform.position.y <= MAIN_POS.y)
                    {
                        this.camState = IDLE;
                        var y = MAIN_POS.y;
                        var position = this.cameraTransform.position;
                        position.y = y;
                        this.cameraTransform.position = position;
                        // Reparents the background only at the end of the splash-to-main move, not
                        // on moves from options or worlds.
                        this.bgMain02.parent = this.uiExtraTransform;
                    }
                }
                else if (LoopHandler.loopPrevState == LoopHandler.OPTIONS_STATE)
                {
                    // Moving left from x 6 toward 0: while x >= 3 the speed rises 0.8 per frame
                    // (0.8, 1.6, 2.4 ...) up to the maximum.
                    if (this.cameraTransform.position.x >= (MAIN_POS.x + CameraHandler.ACC_RANGE_H))
                    {
                        if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED) CameraHandler.menuSpeed += CameraHandler.MENU_H_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                        this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                    }
                    else if (this.cameraTransform.position.x >= MAIN_POS.x)
                    {
                        if (this.cameraTransform.position.x < (MAIN_POS.x + CameraHandler.ACC_RANGE_H))
                        {
                            // Within 3 units of the target the speed drops 0.8 per frame, never
                            // below 1.3, so the camera eases in and then creeps at 1.3 units per
                            // second.
                            if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED) CameraHandler.menuSpeed -= CameraHandler.MENU_H_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                            this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                        }
                    }
                    // This check is separate from the branches above, so a step that crosses x 0
                    // is snapped in the same frame, and menuSpeed is cleared for the next move.
                    if (this.cameraTransform.position.x < MAIN_POS.x)
                    {
                        this.camState = IDLE;
                        var x = MAIN_POS.x;
                        var position = this.cameraTransform.position;
                        position.x = x;
                        this.cameraTransform.position = position;
                        CameraHandler.menuSpeed = 0;
                    }
                }
                else if (LoopHandler.loopPrevState == LoopHandler.WORLDS_STATE)
                {
                    // Returning up from WORLDS at y -12: the camera accelerates while y <= -9,
                    // brakes between -9 and -6, and finishes once y rises above -6.
                    if (this.cameraTransform.position.y <= (MAIN_POS.y - ACC_RANGE_V))
                    {
                        if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED) CameraHandler.menuSpeed += CameraHandler.MENU_V_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                        this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                    }
                    else if (this.cameraTransform.position.y <= MAIN_POS.y)
                    {
                        if (this.cameraTransform.position.y > (MAIN_POS.y - CameraHandler.ACC_RANGE_V))
                        {
                            if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED) CameraHandler.menuSpeed -= CameraHandler.MENU_V_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                            this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                        }
                    }
                    // Only y is snapped; x and z are unchanged because the direction here is
                    // purely vertical.
                    if (this.cameraTransform.position.y > MAIN_POS.y)
                    {
                        this.camState = IDLE;
                        var y = MAIN_POS.y;
                        var position = this.cameraTransform.position;
                        position.y = y;
                        this.cameraTransform.position = position;
                        CameraHandler.menuSpeed = 0;
                    }
                }
            }
        }
        else if (LoopHandler.loopMainState == LoopHandler.OPTIONS_STATE)
        {
            // OPTIONS is reached only from the MAIN anchor; any other position leaves the camera
            // idle in this state.
            if (this.camState == IDLE && this.cameraTransform.position == MAIN_POS)
            {
                this.camState = UPDATING;
                this.dirVector = OPTIONS_POS - this.cameraTransform.position;
                this.dirVector.Normalize();
            }
            else if (this.camState == UPDATING && this.cameraTransform.position != OPTIONS_POS)
            {
                // Moving right from x 0: the camera accelerates while x <= 3, brakes from 3 to 6,
                // and snaps once x exceeds 6.
                if (this.cameraTransform.position.x <= (OPTIONS_POS.x - CameraHandler.ACC_RANGE_H))
                {
                    if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED) CameraHandler.menuSpeed += CameraHandler.MENU_H_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                    this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                }
                else if (this.cameraTransform.position.x <= OPTIONS_POS.x)
                {
                    if (this.cameraTransform.position.x > (OPTIONS_POS.x - CameraHandler.ACC_RANGE_H))
                    {
                        if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED) CameraHandler.menuSpeed -= CameraHandler.MENU_H_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                        this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                    }
                }
                if (this.cameraTransform.position.x > OPTIONS_POS.x)
                {
                    this.camState = IDLE;
                    var x = OPTIONS_POS.x;
                    var position = this.cameraTransform.position;
                    position.x = x;
                    this.cameraTransform.position = position;
                    CameraHandler.menuSpeed = 0;
                }
            }
        }
        else if (LoopHandler.loopMainState == LoopHandler.WORLDS_STATE)
        {
            // WORLDS is entered from MAIN above or STAGES below, so the profile below mirrors on
            // loopPrevState.
            if (this.camState == IDLE && (this.cameraTransform.position == MAIN_POS || this.cameraTransform.position == STAGES_POS))
            {
                this.camState = UPDATING;
                this.dirVector = WORLDS_POS - this.cameraTransform.position;
                this.dirVector.Normalize();
            }
            else if (this.camState == UPDATING && this.cameraTransform.position != WORLDS_POS)
            {
                if (LoopHandler.loopPrevState == LoopHandler.MAIN_STATE)
                {
                    // Coming down from MAIN at y -6: the camera accelerates while y >= -9, brakes
                    // until -12, and snaps when y drops below -12.
                    if (this.cameraTransform.position.y >= (WORLDS_POS.y + CameraHandler.ACC_RANGE_V))
                    {
                        if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED) CameraHandler.menuSpeed += CameraHandler.MENU_V_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                        this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                    }
                    else if (this.cameraTransform.position.y >= WORLDS_POS.y)
                    {
                        if (this.cameraTransform.position.y < (WORLDS_POS.y + CameraHandler.ACC_RANGE_V))
                        {
                            if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED) CameraHandler.menuSpeed -= CameraHandler.MENU_V_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                            this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                        }
                    }
                    if (this.cameraTransform.position.y < WORLDS_POS.y)
                    {
                        this.camState = IDLE;
                        var y = WORLDS_POS.y;
                        var position = this.cameraTransform.position;
                        position.y = y;
                        this.cameraTransform.position = position;
                        CameraHandler.menuSpeed = 0;
                    }
                }
                else if (LoopHandler.loopPrevState == LoopHandler.STAGES_STATE)
                {
                    // Coming up from STAGES at y -18: the camera accelerates while y <= -15,
                    // brakes until -12, and snaps when y rises above -12.
                    if (this.cameraTransform.position.y <= (WORLDS_POS.y - CameraHandler.ACC_RANGE_V))
                    {
                        if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED) CameraHandler.menuSpeed += CameraHandler.MENU_V_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                        this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                    }
                    else if (this.cameraTransform.position.y <= WORLDS_POS.y)
                    {
                        if (this.cameraTransform.position.y > (WORLDS_POS.y - CameraHandler.ACC_RANGE_V))
                        {
                            if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED) CameraHandler.menuSpeed -= CameraHandler.MENU_V_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                            this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                        }
                    }
                    if (this.cameraTransform.position.y > WORLDS_POS.y)
                    {
                        this.camState = IDLE;
                        var y = WORLDS_POS.y;
                        var position = this.cameraTransform.position;
                        position.y = y;
                        this.cameraTransform.position = position;
                        CameraHandler.menuSpeed = 0;
                    }
                }
            }
        }
        else if (LoopHandler.loopMainState == LoopHandler.STAGES_STATE)
        {
            // STAGES is entered only from the WORLDS anchor.
            if (this.camState == IDLE && this.cameraTransform.position == WORLDS_POS)
            {
                this.camState = UPDATING;
                this.dirVector = STAGES_POS - this.cameraTransform.position;
                this.dirVector.Normalize();
            }
            else if (this.camState == UPDATING && this.cameraTransform.position != STAGES_POS)
            {
                // Moving down from y -12: the camera accelerates while y >= -15, brakes until -18,
                // and snaps below -18.
                if (this.cameraTransform.position.y >= (STAGES_POS.y + CameraHandler.ACC_RANGE_V))
                {
                    if (CameraHandler.menuSpeed <= CameraHandler.MENU_MAX_SPEED) CameraHandler.menuSpeed += CameraHandler.MENU_V_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MAX_SPEED;
                    this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                }
                else if (this.cameraTransform.position.y >= STAGES_POS.y)
                {
                    if (this.cameraTransform.position.y < (STAGES_POS.y + CameraHandler.ACC_RANGE_V))
                    {
                        if (CameraHandler.menuSpeed > CameraHandler.MENU_MIN_SPEED) CameraHandler.menuSpeed -= CameraHandler.MENU_V_ACC; else CameraHandler.menuSpeed = CameraHandler.MENU_MIN_SPEED;
                        this.cameraTransform.position += this.dirVector * dt * CameraHandler.menuSpeed;
                    }
                }
                if (this.cameraTransform.position.y < STAGES_POS.y)
                {
                    this.camState = IDLE;
                    var y = STAGES_POS.y;
                    var position = this.cameraTransform.position;
                    position.y = y;
                    this.cameraTransform.position = position;
                    CameraHandler.menuSpeed = 0;
                }
            }
        }
        else if (LoopHandler.loopMainState == LoopHandler.INGAME_STATE)
        {
            // Entering gameplay from an idle menu camera moves it straight to INGAME_POS, with no
            // animation.
            if (LoopHandler.loopSubState == LoopHandler.ENTER_STATE)
            {
                if (this.camState == IDLE)
                {
                    // Init(true) sets camState to NONE, so this runs once per entry until Clear or
                    // Init(false) makes the camera IDLE again.
                    this.Init(true);
                }
            }
        }
    }

    /// <summary>
    /// Makes the camera IDLE and clears menuSpeed; outside the game it also jumps to MAIN_POS, the
    /// anchor from which the OPTIONS and WORLDS moves can start.
    /// </summary>
    public virtual void Clear(bool inGame)
    {
        this.camState = IDLE;
        if (!inGame)
            this.cameraTransform.position = MAIN_POS;
        CameraHandler.menuSpeed = 0;
    }
}
