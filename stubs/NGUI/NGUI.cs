// Stand-in for NGUI, the HUD widgets: small working replacement. Widgets keep their text, colour
// and value; TweenAlpha fades a widget's alpha over time.
using UnityEngine;

public class UICamera : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1);
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget { }

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1;
	public UIWidget foregroundWidget;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class TweenAlpha : MonoBehaviour
{
	UIWidget widget;
	float from, to, duration, elapsed;

	// Fades the widget on that object to alpha over duration, at once for 0.
	public static TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.widget = go.GetComponent<UIWidget>();
		tween.from = tween.widget.color.a;
		tween.to = alpha;
		tween.duration = duration;
		tween.elapsed = 0;
		tween.Apply();
		return tween;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		Apply();
	}

	void Apply ()
	{
		float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
		widget.color = widget.color with { a = from + (to - from) * t };
	}
}
