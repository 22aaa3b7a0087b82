// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenRotation, TweenColor): they play over frames in Update and then run their onFinished delegates.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// There is no style (loop or ping-pong), easing method or animation curve, so each tween plays
/// once and its factor is the elapsed fraction of duration.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool mTweenStarted;
    float mWait;
    float mFactor;
    float mAmountPerDelta = 1000f;
    float mDuration;

    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = System.Math.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    protected virtual void Start()
    {
        Update();
    }

    protected void Update()
    {
        float delta = ignoreTimeScale ? NGUITools.RealDelta : Time.deltaTime;
        if (!mTweenStarted)
        {
            delta = 0f;
            mTweenStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= delta;
            return;
        }
        mFactor += duration == 0f ? 1f : amountPerDelta * delta;
        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
            if (current == this) return;
            UITweener before = current;
            current = this;
            List<EventDelegate> fired = onFinished;
            onFinished = new List<EventDelegate>();
            try
            {
                EventDelegate.Execute(fired);
            }
            finally
            {
                foreach (EventDelegate ed in fired)
                {
                    if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed);
                }
                current = before;
            }
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }

    public void Play(bool forward)
    {
        mAmountPerDelta = System.Math.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        mTweenStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Without a UIRect nothing fades here; NGUI's TweenAlpha falls back to a SpriteRenderer or
        // a material.
        UIRect rect = NGUITools.Find<UIRect>(gameObject);
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Only a UIWidget is tinted; NGUI's TweenColor also tints a SpriteRenderer, a Light or a
        // renderer's material.
        UIWidget w = NGUITools.Find<UIWidget>(gameObject);
        if (w != null) w.color = Color.Lerp(from, to, factor);
    }
}
