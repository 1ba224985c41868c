// Stands in for the NGUI widgets the scripts use: plain widgets with no drawing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int lineHeight;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;

	/// <summary>
	/// Does nothing in this stub; NGUI's version resizes the sprite to its pixel dimensions.
	/// </summary>
	public void MakePixelPerfect()
	{
	}
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

public class UITextList : MonoBehaviour
{
	const int linesPerPage = 14;

	public UILabel textLabel;
	public int maxEntries = 50;

	readonly List<string> lines = new List<string>();
	int firstLine;

	public int TotalPage
	{
		get { return Mathf.Max(1, (lines.Count + linesPerPage - 1) / linesPerPage); }
	}

	public void Clear()
	{
		lines.Clear();
		firstLine = 0;
		Show();
	}

	public void Add(string text)
	{
		lines.Add(text);
		while (lines.Count > maxEntries)
		{
			lines.RemoveAt(0);
		}
		Show();
	}

	void pageScroll(float count)
	{
		firstLine += (int)count;
		Show();
	}

	void Show()
	{
		firstLine = Mathf.Clamp(firstLine, 0, (TotalPage - 1) * linesPerPage);
		if (textLabel != null)
		{
			textLabel.text = string.Join("\n", lines.GetRange(firstLine, Mathf.Min(linesPerPage, lines.Count - firstLine)));
		}
	}
}

public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition;

	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		float nearest = float.MaxValue;
		foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
		{
			Vector3 d = box.transform.position - inPos;
			float distance = d.magnitude;
			if (Mathf.Abs(d.x) <= box.size.x / 2 && Mathf.Abs(d.y) <= box.size.y / 2 && distance < nearest)
			{
				nearest = distance;
				hit.collider = box;
			}
		}
		return hit.collider != null;
	}
}

public static class NGUIMath
{
	/// <summary>
	/// Gives a zero-size box at the transform's position in this stub, where NGUI encloses every
	/// widget under the transform.
	/// </summary>
	public static Bounds CalculateAbsoluteWidgetBounds(Transform t)
	{
		return new Bounds(t.position, Vector3.zero);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName);
	}
}

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		target.SetActive(state);
	}
}
