/*
 * Makes an arrow button bob horizontally around its resting x. It moves toward one side at 1 unit
 * per second, then back past the rest point at 3 units per second, and repeats; slideDir chooses
 * the side. Init switches the animation on, and Clear switches it off and parks the arrow at its
 * slow-leg limit.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonArrowHandler : MonoBehaviour
{
    /// <summary>
    /// 0 moves first to the left; any other value mirrors the motion.
    /// </summary>
    public int slideDir;
    [NonSerialized]
    public static int SLIDE_LEFT;
    [NonSerialized]
    public static int SLIDE_RIGHT = 1;
    private int slideAnimState;
    private Transform eTransform;
    /// <summary>
    /// Resting x in world space, taken from the transform the first time Start or Clear runs; any
    /// inspector value is overwritten then.
    /// </summary>
    public float eXPos;
    public ButtonArrowHandler()
    {
        slideAnimState = SLIDE_LEFT;
    }
    public virtual void Start()
    {
        // The null check lets Clear run before Start without the rest point being captured again
        // from the moved position.
        if ((this.eTransform == null))
        {
            this.eTransform = this.transform;
            this.eXPos = this.eTransform.position.x;
        }
    }
    public virtual void Init()
    {
        this.enabled = true;
    }
    public virtual void Update()
    {
        if (LoopHandler.gameInPause)
            return;
        // Scaled time capped at 0.0625 s, so one long frame moves the arrow at most 0.0625 on the
        // slow leg or 0.1875 on the fast leg.
        float dT = Time.deltaTime;
        if (!(dT < 0.0625f))
            dT = 0.0625f;
        float limitX = default(float);
        float newX;
        Vector3 position;
        // For slideDir 0 and eXPos 2, the first slow leg moves left to 1.85 in 0.15 s. The fast
        // leg then goes right to 2.15 in 0.1 s, and later slow legs cover the full 0.3 in 0.3 s.
        // Each leg clamps to its limit before switching.
        if ((this.slideAnimState == SLIDE_LEFT))
        {
            if ((this.slideDir == 0))
            {
                limitX = (this.eXPos - 0.15f);
                newX = (this.eTransform.position.x - dT);
                position = this.eTransform.position;
                position.x = newX;
                this.eTransform.position = position;
                if (!(this.eTransform.position.x > limitX))
                {
                    position = this.eTransform.position;
                    position.x = limitX;
                    this.eTransform.position = position;
                    this.slideAnimState = SLIDE_RIGHT;
                }
            }
            else
            {
                limitX = (this.eXPos + 0.15f);
                newX = (this.eTransform.position.x + dT);
                position = this.eTransform.position;
                position.x = newX;
                this.eTransform.position = position;
                if (!(this.eTransform.position.x < limitX))
                {
                    position = this.eTransform.position;
                    position.x = limitX;
                    this.eTransform.position = position;
                    this.slideAnimState = SLIDE_RIGHT;
                }
            }
        }
        else
        {
            if ((this.slideAnimState == SLIDE_RIGHT))
            {
                if ((this.slideDir == 0))
                {
                    limitX = (this.eXPos + 0.15f);
                    newX = (this.eTransform.position.x + (dT * 3));
                    position = this.eTransform.position;
                    position.x = newX;
                    this.eTransform.position = position;
                    if (!(this.eTransform.position.x < limitX))
                    {
                        position = this.eTransform.position;
                        position.x = limitX;
                        this.eTransform.position = position;
                        this.slideAnimState = SLIDE_LEFT;
                    }
                }
                else
                {
                    limitX = (this.eXPos - 0.15f);
                    newX = (this.eTransform.position.x - (dT * 3));
                    position = this.eTransform.position;
                    position.x = newX;
                    this.eTransform.position = position;
                    if (!(this.eTransform.position.x > limitX))
                    {
                        position = this.eTransform.position;
                        position.x = limitX;
                        this.eTransform.position = position;
                        this.slideAnimState = SLIDE_LEFT;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Disabling stops Update. The arrow is parked at the slow leg's end limit with the slow-leg
    /// state, so after Init the first Update clamps there at once and the cycle goes on with the
    /// fast leg.
    /// </summary>
    public virtual void Clear()
    {
        this.enabled = false;
        this.slideAnimState = SLIDE_LEFT;
        if ((this.eTransform == null))
        {
            this.eTransform = this.transform;
            this.eXPos = this.eTransform.position.x;
        }
        float limitX;
        Vector3 position;
        if ((this.slideDir == 0))
        {
            limitX = (this.eXPos - 0.15f);
            position = this.eTransform.position;
            position.x = limitX;
            this.eTransform.position = position;
        }
        else
        {
            limitX = (this.eXPos + 0.15f);
            position = this.eTransform.position;
            position.x = limitX;
            this.eTransform.position = position;
        }
    }
}
