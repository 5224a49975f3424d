// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvent (UnityEngine.Events): the components'
// values only; the host reads them to print the screen and presses buttons through onClick.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>
	/// Keeps only listeners added at run time. Unity's UnityEvent also stores persistent listeners
	/// set in the editor and calls them on Invoke.
	/// </summary>
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class ScrollRect : MonoBehaviour
	{
		public bool horizontal = true, vertical = true;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class HorizontalLayoutGroup : MonoBehaviour
	{
		public RectOffset padding;
		public bool childForceExpandHeight, childForceExpandWidth;
	}
}

namespace UnityEngine.UI.Extensions { }
namespace Mkey { }
