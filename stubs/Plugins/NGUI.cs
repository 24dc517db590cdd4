// Stand-in for NGUI (Tasharen's UI kit): the widget, button, slider, panel and helper members the scripts use;
// nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIFilledSprite : UIWidget { }

public class UIButton : MonoBehaviour
{
	bool on = true;

	// As in NGUI, a disabled button turns its collider off, so it takes no tap.
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return c ? c.enabled : on; }
		set { on = value; Collider c = GetComponent<Collider>(); if (c) c.enabled = value; }
	}
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UIPanel : MonoBehaviour
{
	public Bounds clipArea; // the visible area, in the space of the content bounds

	// The shift that brings content [min, max] inside the clip area, or makes it cover the area when larger.
	public Vector3 CalculateConstrainOffset(Vector3 min, Vector3 max)
	{
		return new Vector3(Fit(min.x, max.x, clipArea.min.x, clipArea.max.x), Fit(min.y, max.y, clipArea.min.y, clipArea.max.y), 0);
	}

	static float Fit(float min, float max, float cmin, float cmax)
	{
		float extra = System.Math.Max(0, (max - min) - (cmax - cmin));
		cmin -= extra;
		cmax += extra;
		return min < cmin ? cmin - min : max > cmax ? cmax - max : 0;
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = Vector3.one;
	public Bounds bounds;           // the content's bounds, set by the host
	public Vector3 currentMomentum;
}

public class UICenterOnChild : MonoBehaviour
{
	Vector3 center;
	public GameObject centeredObject { get; private set; }

	// The view's centre stays where this object started; dragging the panel moves the children past it, and
	// the nearest one is centred.
	void Start() { center = transform.position; }

	void Update()
	{
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			float d = Vector3.Distance(child.position, center);
			if (d < best) { best = d; centeredObject = child.gameObject; }
		}
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }

	public static void PlaySound(AudioClip clip) { if (clip) AudioSource.PlayClipAtPoint(clip, Vector3.zero); }
}
