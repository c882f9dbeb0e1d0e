// Stand-in for Unity's UI, event system and events: Graphic, Text, Image, Button, IPointerClickHandler, PointerEventData, UnityEvent, UnityAction.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		[field: SerializeField] public Color color { get; set; } = Color.white;
		[field: SerializeField] public Material material { get; set; }
	}

	public class Text : Graphic
	{
		[field: SerializeField] public string text { get; set; }
	}

	public class Image : Graphic
	{
		[field: SerializeField] public Sprite sprite { get; set; }
	}

	public class Button : Behaviour
	{
		[field: SerializeField] public UnityEvent onClick { get; set; } = new UnityEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	// Listeners added at run time are not serialized: a copied event starts with none.
	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => _listeners.Add(call);

		public void Invoke()
		{
			foreach (UnityAction call in _listeners.ToArray())
				call();
		}
	}
}
