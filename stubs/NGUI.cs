// Stand-in for NGUI, the UI toolkit: widgets hold their values, tweens run in the frame loop, and
// Localization reads Resources/<language>.txt (key = value lines).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Setting text here only stores the string, whereas NGUI's UILabel also marks the widget to be
/// rebuilt and drawn again.
/// </summary>
public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UITexture : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIButtonTween : MonoBehaviour
{
	public bool resetOnPlay;
	public int tweenGroup;
}

// Runs for duration seconds while enabled, then disables itself and sends callWhenFinished to eventReceiver.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor;
	bool forward = true;

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	public void Reset()
	{
		factor = forward ? 0f : 1f;
		Sample(factor);
	}

	void Update()
	{
		// The factor moves linearly with no easing, delay or repeat here, unlike NGUI's UITweener,
		// whose method and style fields can curve or loop it.
		factor = Math.Clamp(factor + (forward ? 1 : -1) * Time.deltaTime / duration, 0f, 1f);
		Sample(factor);
		if (factor == (forward ? 1f : 0f)) {
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) {
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f, alpha = 1f;

	protected override void Sample(float factor)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Sample(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

public class Localization
{
	static Localization mInstance;
	readonly Dictionary<string, string> values = new Dictionary<string, string>();
	string language;

	public static Localization instance {
		get {
			if (mInstance == null) {
				mInstance = new Localization();
				mInstance.currentLanguage = "English";
			}
			return mInstance;
		}
	}

	public string currentLanguage {
		get { return language; }
		set {
			language = value;
			values.Clear();
			TextAsset asset = Resources.Load(value) as TextAsset;
			foreach (string line in asset.text.Split('\n')) {
				int split = line.IndexOf(" = ");
				if (split > 0) values[line.Substring(0, split).Trim()] = line.Substring(split + 3).Trim();
			}
		}
	}

	// The key itself when the language has no value for it.
	public string Get(string key)
	{
		string value;
		return values.TryGetValue(key, out value) ? value : key;
	}
}
