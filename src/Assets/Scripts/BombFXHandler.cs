/*
 * Drives a short-lived expanding blast. While live, its trigger collider clears and scores the
 * game elements it overlaps, and Update grows it uniformly from zero to scale 4 while spinning it.
 * At scale 4 the collider is destroyed and the object enters the ZOMBIE state, where it shrinks
 * back to zero and fades its material alpha. Once alpha reaches zero it destroys its GameObject.
 * Clear lets other code cut the blast short or remove it at once.
 */
using System;
using UnityEngine;

[Serializable]
public class BombFXHandler : MonoBehaviour
{
    [NonSerialized]
    public static int LIVE;
    [NonSerialized]
    public static int ZOMBIE = 1;
    [NonSerialized]
    public static int NONE = -1;
    [NonSerialized]
    public static float SCALE_SPEED = 6f;
    private int bombFXState;
    private Vector3 scaleVector;
    private Transform bombFXTransform;
    private Renderer bombFXRenderer;
    public BombFXHandler()
    {
        bombFXState = LIVE;
        // Only x matters at start: the first Update copies x into y and z, so the blast grows from
        // scale 0.
        scaleVector = new Vector3(0f, 2f, 1f);
    }
    public virtual void Awake()
    {
        this.bombFXTransform = this.transform;
        this.bombFXRenderer = this.renderer;
    }
    public virtual void Update()
    {
        if (LoopHandler.gameInPause)
            return;
        // Scaled time, capped at 0.0625 s per frame. At SCALE_SPEED 6 the growth from 0 to 4 takes
        // about 0.67 s, and so does the shrink.
        float dT = Time.deltaTime;
        if (!(dT < 0.0625f))
            dT = 0.0625f;
        float scaleAdd = default(float);
        float alpha;
        Color color;
        if ((this.bombFXState == LIVE))
        {
            if (!(this.scaleVector.x < 4f))
            {
                this.scaleVector.x = (this.scaleVector.y = (this.scaleVector.z = 4f));
                // Removing the collider ends scoring once full size is reached. This happens only
                // on this transition, so a blast sent to ZOMBIE early by Clear(false) keeps its
                // collider while it shrinks.
                Destroy(this.collider);
                this.bombFXTransform.localScale = this.scaleVector;
                this.bombFXState = ZOMBIE;
            }
            else
            {
                scaleAdd = (dT * SCALE_SPEED);
                this.scaleVector.x = (this.scaleVector.x + scaleAdd);
                this.scaleVector.y = (this.scaleVector.z = this.scaleVector.x);
                this.bombFXTransform.localScale = this.scaleVector;
            }
        }
        else if ((this.bombFXState == ZOMBIE))
        {
            scaleAdd = (dT * SCALE_SPEED);
            this.scaleVector.x = (this.scaleVector.x - scaleAdd);
            this.scaleVector.y = (this.scaleVector.z = this.scaleVector.x);
            if (!(this.scaleVector.x >= 0))
                this.scaleVector.x = (this.scaleVector.y = (this.scaleVector.z = 0));
            this.bombFXTransform.localScale = this.scaleVector;
            // Reading material gives this renderer its own material instance, so the fade does not
            // touch other objects sharing the asset. Alpha drops one unit per second from the
            // material's starting value; at alpha 1 the fade lasts about a second, longer than the
            // 0.67 s shrink.
            if (!(this.bombFXRenderer.material.color.a <= 0))
            {
                alpha = (this.bombFXRenderer.material.color.a - dT);
                color = this.bombFXRenderer.material.color;
                color.a = alpha;
                this.bombFXRenderer.material.color = color;
            }
            else
            {
                if (!(this.bombFXRenderer.material.color.a > 0))
                    this.Clear(true);
            }
        }
        // Spins at 200 degrees per second around z in both states.
        this.bombFXTransform.Rotate(0f, 0f, (dT * 200f));
    }
    /// <summary>
    /// Clear(false) starts the shrink-and-fade from the current size; Clear(true) destroys the
    /// object immediately.
    /// </summary>
    public virtual void Clear(bool total)
    {
        if (!total)
            this.bombFXState = ZOMBIE;
        else
            Destroy(this.gameObject);
    }
    public virtual void OnTriggerStay(Collider other)
    {
        // Runs on each physics step while an element overlaps, only during play or pause and while
        // the stage is updating, so the same element can be handled on several steps. Elements
        // still in their BORN state are skipped.
        if (((LoopHandler.loopMainState == LoopHandler.INGAME_STATE) || (LoopHandler.loopMainState == LoopHandler.PAUSE_STATE)))
        {
            if ((StageHandler.stageState == StageHandler.UPDATING))
            {
                if ((other.CompareTag("ET1") || other.CompareTag("ET2")))
                {
                    ElementHandler eH = ((ElementHandler)other.gameObject.GetComponent(typeof(ElementHandler)));
                    if ((eH.elementState == ElementHandler.BORN))
                        return;
                    // Stars are neither cleared nor scored. Standard, king, balloon, ghost and
                    // rainbow energies score with the second argument true, and any other non-star
                    // element scores ET2_SCORE with false.
                    if ((eH.elementType != ElementHandler.STAR))
                        eH.Clear(false);
                    if (((((eH.elementType == ElementHandler.STD_BLUE_ENERGY) || (eH.elementType == ElementHandler.STD_RED_ENERGY)) || (eH.elementType == ElementHandler.STD_GREEN_ENERGY)) || (eH.elementType == ElementHandler.STD_PURPLE_ENERGY)) || (eH.elementType == ElementHandler.STD_YELLOW_ENERGY))
                        ScoreHandler.ComputeScore(ElementHandler.STD_ENERGY_SCORE, true, false);
                    else if (((((eH.elementType == ElementHandler.KING_BLUE_ENERGY) || (eH.elementType == ElementHandler.KING_RED_ENERGY)) || (eH.elementType == ElementHandler.KING_GREEN_ENERGY)) || (eH.elementType == ElementHandler.KING_PURPLE_ENERGY)) || (eH.elementType == ElementHandler.KING_YELLOW_ENERGY))
                        ScoreHandler.ComputeScore(ElementHandler.KING_ENERGY_SCORE, true, false);
                    else if (((((eH.elementType == ElementHandler.BALLOON_BLUE_ENERGY) || (eH.elementType == ElementHandler.BALLOON_RED_ENERGY)) || (eH.elementType == ElementHandler.BALLOON_GREEN_ENERGY)) || (eH.elementType == ElementHandler.BALLOON_PURPLE_ENERGY)) || (eH.elementType == ElementHandler.BALLOON_YELLOW_ENERGY))
                        ScoreHandler.ComputeScore(ElementHandler.BALLOON_ENERGY_SCORE, true, false);
                    else if ((eH.elementType == ElementHandler.GHOST_ENERGY))
                        ScoreHandler.ComputeScore(ElementHandler.GHOST_ENERGY_SCORE, true, false);
                    else if ((eH.elementType == ElementHandler.RAINBOW_ENERGY))
                        ScoreHandler.ComputeScore(ElementHandler.RAINBOW_ENERGY_SCORE, true, false);
                    else if ((eH.elementType != ElementHandler.STAR))
                        ScoreHandler.ComputeScore(ElementHandler.ET2_SCORE, false, false);
                }
            }
        }
    }
}
