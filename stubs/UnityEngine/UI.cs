// Stand-in for Unity's UI (Button, Image) and event system (the UI raycast under the pointer).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

		// The copy keeps the scene's persistent calls, pointed into the copy, and no runtime listener.
		internal override void Cloned(Dictionary<Object, Object> map)
		{
			ButtonClickedEvent copy = new ButtonClickedEvent();
			foreach (KeyValuePair<Object, string> call in onClick.persistent)
				copy.AddPersistentListener(map.TryGetValue(call.Key, out Object target) ? target : call.Key, call.Value);
			onClick = copy;
		}

		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			internal readonly List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();

			public void AddListener(Action call) { listeners.Add(call); }

			/// <summary>A call set up in the scene: the target component's method, by name.</summary>
			public void AddPersistentListener(Object target, string method) { persistent.Add(new KeyValuePair<Object, string>(target, method)); }

			public void Invoke()
			{
				foreach (KeyValuePair<Object, string> call in persistent.ToList()) Engine.Call((Component)call.Key, call.Value);
				foreach (Action call in listeners.ToList()) call();
			}
		}
	}

	public class Image : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current { get; } = new EventSystem();

		// Every active object with a RectTransform whose rectangle (anchoredPosition ± sizeDelta/2, in
		// screen pixels) holds the pointer.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			foreach (GameObject o in Engine.Objects)
				if (o.activeInHierarchy && o.transform is RectTransform rt
				    && Math.Abs(eventData.position.x - rt.anchoredPosition.x) < rt.sizeDelta.x / 2
				    && Math.Abs(eventData.position.y - rt.anchoredPosition.y) < rt.sizeDelta.y / 2)
					raycastResults.Add(new RaycastResult { gameObject = o });
		}
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}
}
