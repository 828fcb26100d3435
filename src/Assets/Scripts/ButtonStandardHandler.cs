/*
 * Flashes a button red for CHANGECOLOR_TIMER_TTL (0.2 s) after a press, then restores white and
 * disables itself; buttonPressed starts the flash through Init.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonStandardHandler : MonoBehaviour
{
    [NonSerialized]
    public static int RELEASED;
    [NonSerialized]
    public static int PRESSED = 1;
    [NonSerialized]
    public static float CHANGECOLOR_TIMER_TTL = 0.2f;
    private Color baseColor;
    private Color pressedColor;
    private int state;
    private float changeColorTimer;
    private Renderer buttonRenderer;
    public ButtonStandardHandler()
    {
        baseColor = Color.white;
        pressedColor = Color.red;
    }
    public virtual void Awake()
    {
        this.buttonRenderer = this.renderer;
    }
    public virtual void Init()
    {
        this.enabled = true;
        this.changeColorTimer = 0;
        this.renderer.material.color = this.pressedColor;
    }
    public virtual void Update()
    {
        if (LoopHandler.gameInPause)
            return;
        float dT = Time.deltaTime;
        if (!(dT < 0.0625f))
            dT = 0.0625f;
        // The timer uses scaled time capped at 0.0625 s and stops while the game is paused, so the
        // button stays red until play resumes.
        if ((this.state == PRESSED))
        {
            this.changeColorTimer += dT;
            if (!(this.changeColorTimer < CHANGECOLOR_TIMER_TTL))
            {
                // Clear does not reset state, so RELEASED is set here after it.
                this.Clear();
                this.state = RELEASED;
            }
        }
    }
    public virtual void buttonPressed()
    {
        this.Init();
        this.state = PRESSED;
    }
    public virtual void Clear()
    {
        this.enabled = false;
        this.changeColorTimer = 0;
        this.renderer.material.color = this.baseColor;
    }
}
