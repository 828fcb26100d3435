using System;
using UnityEngine;

[Serializable]
public class ButtonArrowHandler : MonoBehaviour
{
    public int slideDir;
    [NonSerialized]
    public static int SLIDE_LEFT;
    [NonSerialized]
    public static int SLIDE_RIGHT = 1;
    private int slideAnimState;
    private Transform eTransform;
    public float eXPos;
    public ButtonArrowHandler()
    {
        slideAnimState = SLIDE_LEFT;
    }
    public virtual void Start()
    {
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
        float dT = Time.deltaTime;
        if (!(dT < 0.0625f))
            dT = 0.0625f;
        float tV2 = default(float);
        float tV3;
        Vector3 tV4;
        float tV5;
        Vector3 tV6;
        float tV7;
        Vector3 tV8;
        float tV9;
        Vector3 tV10;
        float tV11;
        Vector3 tV12;
        float tV13;
        Vector3 tV14;
        float tV15;
        Vector3 tV16;
        float tV17;
        Vector3 tV18;
        if ((this.slideAnimState == SLIDE_LEFT))
        {
            if ((this.slideDir == 0))
            {
                tV2 = (this.eXPos - 0.15f);
                tV3 = (this.eTransform.position.x - dT);
                tV4 = this.eTransform.position;
                float tV25;
                tV4.x = (tV25 = tV3);
                Vector3 tV26;
                this.eTransform.position = (tV26 = tV4);
                if (!(this.eTransform.position.x > tV2))
                {
                    tV5 = tV2;
                    tV6 = this.eTransform.position;
                    float tV27;
                    tV6.x = (tV27 = tV5);
                    Vector3 tV28;
                    this.eTransform.position = (tV28 = tV6);
                    this.slideAnimState = SLIDE_RIGHT;
                }
            }
            else
            {
                tV2 = (this.eXPos + 0.15f);
                tV7 = (this.eTransform.position.x + dT);
                tV8 = this.eTransform.position;
                float tV29;
                tV8.x = (tV29 = tV7);
                Vector3 tV30;
                this.eTransform.position = (tV30 = tV8);
                if (!(this.eTransform.position.x < tV2))
                {
                    tV9 = tV2;
                    tV10 = this.eTransform.position;
                    float tV31;
                    tV10.x = (tV31 = tV9);
                    Vector3 tV32;
                    this.eTransform.position = (tV32 = tV10);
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
                    tV2 = (this.eXPos + 0.15f);
                    tV11 = (this.eTransform.position.x + (dT * 3));
                    tV12 = this.eTransform.position;
                    float tV33;
                    tV12.x = (tV33 = tV11);
                    Vector3 tV34;
                    this.eTransform.position = (tV34 = tV12);
                    if (!(this.eTransform.position.x < tV2))
                    {
                        tV13 = tV2;
                        tV14 = this.eTransform.position;
                        float tV35;
                        tV14.x = (tV35 = tV13);
                        Vector3 tV36;
                        this.eTransform.position = (tV36 = tV14);
                        this.slideAnimState = SLIDE_LEFT;
                    }
                }
                else
                {
                    tV2 = (this.eXPos - 0.15f);
                    tV15 = (this.eTransform.position.x - (dT * 3));
                    tV16 = this.eTransform.position;
                    float tV37;
                    tV16.x = (tV37 = tV15);
                    Vector3 tV38;
                    this.eTransform.position = (tV38 = tV16);
                    if (!(this.eTransform.position.x > tV2))
                    {
                        tV17 = tV2;
                        tV18 = this.eTransform.position;
                        float tV39;
                        tV18.x = (tV39 = tV17);
                        Vector3 tV40;
                        this.eTransform.position = (tV40 = tV18);
                        this.slideAnimState = SLIDE_LEFT;
                    }
                }
            }
        }
    }
    public virtual void Clear()
    {
        this.enabled = false;
        this.slideAnimState = SLIDE_LEFT;
        if ((this.eTransform == null))
        {
            this.eTransform = this.transform;
            this.eXPos = this.eTransform.position.x;
        }
        float tV2;
        Vector3 tV3;
        float tV4;
        Vector3 tV5;
        if ((this.slideDir == 0))
        {
            tV2 = (this.eXPos - 0.15f);
            tV3 = this.eTransform.position;
            float tV6;
            tV3.x = (tV6 = tV2);
            Vector3 tV7;
            this.eTransform.position = (tV7 = tV3);
        }
        else
        {
            tV4 = (this.eXPos + 0.15f);
            tV5 = this.eTransform.position;
            float tV8;
            tV5.x = (tV8 = tV4);
            Vector3 tV9;
            this.eTransform.position = (tV9 = tV5);
        }
    }
}
