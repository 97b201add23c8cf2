// Stand-in for NGUI: widgets that keep what is set on them, tweens that really move, scale and
// fade over their duration, grids, the touch position, and buttons whose click runs the handler
// that the scene wired to them (as UIButton and EventDelegate do).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100, height = 100;
	public Color color = new Color(1, 1, 1);
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1;
	public override void MakePixelPerfect() { width = 100; height = 100; }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	public override void MakePixelPerfect() { if (sprite2D != null) { width = (int)sprite2D.rect.width; height = (int)sprite2D.rect.height; } }
}

public static class UICamera
{
	public static Vector2 lastEventPosition;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	/// <summary>Lays the active children out in a row, one cell apart.</summary>
	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
			if (transform.GetChild(c).gameObject.activeSelf) transform.GetChild(c).localPosition = new Vector3(cellWidth * i++, 0, 0);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float factor;
	int direction;

	public void ResetToBeginning() { factor = direction < 0 ? 1 : 0; Sample(factor); }
	public void PlayForward() { direction = 1; }
	public void PlayReverse() { direction = -1; }

	void Update()
	{
		if (direction == 0) return;
		factor += direction * (duration > 0 ? Time.deltaTime / duration : 1);
		if (factor >= 1 || factor <= 0) { factor = Mathf.Lerp(0, 1, factor); direction = 0; }
		Sample(factor);
	}
	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.position = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.zero, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
	public float from = 0, to = 1, value;
	protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }
}

public class EventDelegate
{
	readonly MonoBehaviour target;
	readonly string methodName;
	readonly System.Action action;
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
	/// <summary>A call the Inspector can wire without a script, such as GameObject.SetActive.</summary>
	public EventDelegate(System.Action action) { this.action = action; }
	public void Execute() { if (action != null) action(); else if (target) Engine.Call(target, methodName); }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>NGUI sends OnClick to the touched object; a hidden button gets no touch.</summary>
	void OnClick()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		foreach (var d in onClick) d.Execute();
	}
}
