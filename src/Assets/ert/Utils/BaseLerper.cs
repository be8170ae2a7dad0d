/*
 * Base for timed interpolations. StartLerp sets bEnabled. Each enabled frame, fLerpValue grows by
 * fLerpSpeed times deltaTime and ApplyLerp lets a subclass use it. When CheckEndLerp reports
 * completion, FinishLerp stops the lerp, invokes the callback and resets the counters. With the
 * default speed of 0.5, fLerpValue reaches 1 after about 2 seconds.
 */
using UnityEngine;

public class BaseLerper : MonoBehaviour {


    public GameObject m_target;
    protected float fTimer;
    protected float fLerpValue;

    public float fLerpDuration = 2f;
    public float fLerpSpeed = 0.5f;

    public bool bEnabled = false;

    public LerpEndCallback callbackFunction;

    // Use this for initialization
    public virtual void Start()
    {

    }

    void Update()
    {
        if (!bEnabled)
        {
            return;
        }

        // fTimer counts elapsed seconds, but the default end test reads only fLerpValue.
        fTimer += Time.deltaTime;
        fLerpValue += fLerpSpeed * Time.deltaTime;

        ApplyLerp();
        if (CheckEndLerp())
        {
            FinishLerp();
        }
    }


    public virtual void StartLerp()
    {
        bEnabled = true;
    }

	protected virtual bool CheckEndLerp()
    {
        // A value of 1 or more ends the lerp, so the last frame can overshoot; 0.98 plus a 0.04
        // step gives 1.02.
        if (fLerpValue >= 1.0f)
        {
            return true;
        }

        return false;
    }

    protected virtual void ApplyLerp()
    {
    }
    
    protected virtual void FinishLerp()
    {
        bEnabled = false;

        if (callbackFunction != null)
        {
            callbackFunction();
        }

        // Reset runs after the callback, so the callback still sees the final timer and lerp
        // value.
        Reset();
    }

    protected virtual void Reset()
    {
        fTimer = 0f;
        fLerpValue = 0f;

    }
}
