// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenScale, TweenTransform) and EventDelegate.Callback.
using UnityEngine;

// Holds the type of the callbacks a tween calls when it finishes.
public class EventDelegate
{
	public delegate void Callback();
}

// Base of the tweens: while enabled, moves a factor from 0 to 1 over duration seconds and applies the value.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;

	// Where the tween is: 0 at the start, 1 at the end.
	float mFactor = 0f;
	// 1 forwards, -1 on the way back of a ping-pong.
	float mDir = 1f;
	// False until the first frame of a play, when the tween takes its start.
	bool mStarted = false;
	// Set when a Once tween has reached its end; enabling it again plays it from the start.
	bool mFinished = false;
	// The finished callbacks, one multicast delegate (immutable, so a copied tween never shares a list).
	EventDelegate.Callback mOnFinished = null;

	// Replaces the finished callbacks with this one.
	public void SetOnFinished(EventDelegate.Callback callback)
	{
		mOnFinished = callback;
	}

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		mOnFinished += callback;
	}

	// The current value becomes the start; a tween about to play keeps it instead of taking its own.
	public void SetStartToCurrentValue()
	{
		if (mFinished) ResetToBeginning();
		mStarted = true;
		SetStartToCurrent();
	}

	// Back to the start, taking the start now.
	protected void PlayFromStart()
	{
		ResetToBeginning();
		mStarted = true;
		OnPlayStart();
	}

	void ResetToBeginning()
	{
		mFactor = 0f;
		mDir = 1f;
		mStarted = false;
		mFinished = false;
	}

	// Called on the first frame of a play, before any value is applied.
	protected virtual void OnPlayStart() {}
	protected abstract void SetStartToCurrent();
	// Applies the value at factor f (0..1).
	protected abstract void OnUpdate(float f);

	void Update()
	{
		// Turned off earlier in this frame.
		if (!enabled) return;
		if (mFinished) ResetToBeginning();
		if (!mStarted)
		{
			mStarted = true;
			OnPlayStart();
		}
		if (style != Style.PingPong) mDir = 1f;
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += step * mDir;
		if (style == Style.Once)
		{
			// (The tolerance keeps float sums from adding a frame: 1 s at 30 frames a second ends on frame 30.)
			if (mFactor >= 1f - 1e-4f)
			{
				// The end: last value, off, then the callbacks (which may enable it again).
				mFactor = 1f;
				OnUpdate(1f);
				mFinished = true;
				enabled = false;
				if (mOnFinished != null) mOnFinished();
				return;
			}
		}
		else if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else
		{
			// Bounces at either end.
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDir = -1f; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDir = 1f; }
			if (mFactor < 0f) mFactor = 0f;
			if (mFactor > 1f) mFactor = 1f;
		}
		OnUpdate(mFactor);
	}
}

// Fades the alpha of the widget on its object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	// The alpha applied; kept here too when the object has no widget.
	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
		}
	}

	protected override void SetStartToCurrent() { from = value; }
	protected override void OnUpdate(float f) { value = from + (to - from) * f; }
}

// Changes the colour of the widget on its object.
public class TweenColor : UITweener
{
	public Color from = new Color(1f, 1f, 1f, 1f);
	public Color to = new Color(1f, 1f, 1f, 1f);
	Color mColor = new Color(1f, 1f, 1f, 1f);

	public Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : mColor;
		}
		set
		{
			mColor = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
		}
	}

	protected override void SetStartToCurrent() { from = value; }
	protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }
}

// Scales its object (localScale).
public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void SetStartToCurrent() { from = transform.localScale; }
	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

// Moves its object from the place "from" had when the play started onto the place of "to".
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;
	Vector3 mPos;
	Quaternion mRot;
	Vector3 mScale;

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform tw = go.GetComponent<TweenTransform>();
		if (tw == null) tw = go.AddComponent<TweenTransform>();
		tw.duration = duration;
		tw.from = from;
		tw.to = to;
		tw.PlayFromStart();
		tw.enabled = true;
		return tw;
	}

	// Takes the start from "from", or from its own place without one.
	protected override void OnPlayStart() { Capture(from != null ? from : transform); }
	protected override void SetStartToCurrent() { Capture(transform); }

	void Capture(Transform t)
	{
		mPos = t.position;
		mRot = t.rotation;
		mScale = t.localScale;
	}

	protected override void OnUpdate(float f)
	{
		if (to == null) return;
		transform.position = Vector3.Lerp(mPos, to.position, f);
		transform.rotation = Quaternion.Lerp(mRot, to.rotation, f);
		transform.localScale = Vector3.Lerp(mScale, to.localScale, f);
	}
}
