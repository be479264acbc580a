// Stand-in for NGUI, the UI kit: labels, sprites, sliders, event delegates and position tweens, with only
// the members the scripts call.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public float fillAmount = 1f;
}

public class UISlider : MonoBehaviour {
	public float value;
}

public class EventDelegate {
	public delegate void Callback();
	Callback callback;

	public static void Add(List<EventDelegate> list, Callback callback) {
		if (!list.Exists(d => d.callback == callback))
			list.Add(new EventDelegate { callback = callback });
	}
	public static bool Remove(List<EventDelegate> list, Callback callback) { return list.RemoveAll(d => d.callback == callback) > 0; }
	public static void Execute(List<EventDelegate> list) {
		foreach (EventDelegate d in list.ToArray())
			d.callback();
	}
}

/// <summary>After its delay it moves over its duration, unscaled by Time.timeScale, then disables itself
/// and runs onFinished with current set to itself.</summary>
public abstract class UITweener : MonoBehaviour {
	public static UITweener current;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float startTime;

	public void ResetToBeginning() {
		startTime = Time.realtimeSinceStartup + delay;
		Sample(0);
	}
	void Update() {
		float factor = (Time.realtimeSinceStartup - startTime) / duration;
		if (factor < 0)
			return;
		Sample(factor < 1 ? factor : 1);
		if (factor >= 1)
		{
			enabled = false;
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
	}
	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void Sample(float factor) { transform.localPosition = from + (to - from) * factor; }
}

public static class NGUITools {
	public static void PlaySound(AudioClip clip) { AudioSource.Sound(clip); }
}
