// Stand-in for Unity's UI and event system (Text, Image, Button, Slider, GraphicRaycaster,
// EventSystem). Not Unity: a plain replacement written for this project. There is no layout or
// drawing; the start program lists what is shown and presses buttons by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent
		{
			List<Action> listeners = new List<Action>();
			public void AddListener(Action call) { listeners.Add(call); }
			public void RemoveAllListeners() { listeners.Clear(); }
			public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
		}

		[NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public Image image { get { return GetComponent<Image>(); } }
	}

	/// <summary>With no layout here, no graphic is ever under a point: it finds nothing.</summary>
	public class GraphicRaycaster : MonoBehaviour
	{
		public void Raycast(EventSystems.PointerEventData eventData, List<EventSystems.RaycastResult> resultAppendList) { }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}
}
