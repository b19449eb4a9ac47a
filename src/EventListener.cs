/*
 * Relays Unity EventSystem callbacks on one GameObject to public delegate fields, so other code
 * can subscribe with plain methods. Callers get the component through Get, assign delegates, and
 * each handler calls its delegate only when one is set. Click, down and up pass the owning
 * GameObject; submit and drag pass the event data itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventListener : MonoBehaviour, 
	IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
	IBeginDragHandler, IDragHandler, IEndDragHandler,
	ISubmitHandler
{
	/// <summary>
	/// Reuses an existing listener, so repeated calls on one object share a single component and
	/// its delegate assignments. A listener is added only when none exists.
	/// </summary>
	static public EventListener Get (GameObject go)
	{
		EventListener listener = go.GetComponent<EventListener>();
		if (listener == null) listener = go.AddComponent<EventListener>();
		return listener;
	}

	public delegate void VoidDelegate (GameObject go);
	/// <summary>
	/// Assigning with = replaces any earlier subscribers; += adds to them.
	/// </summary>
	public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onEnter;
	public VoidDelegate onExit;
	public VoidDelegate onUp;
	public VoidDelegate onSelect;
	public VoidDelegate onUpdateSelect;


	public void OnPointerClick (PointerEventData eventData) { if (onClick != null) onClick(gameObject); }
	public void OnPointerDown (PointerEventData eventData) { if (onDown != null) onDown(gameObject); }
	public void OnPointerEnter (PointerEventData eventData) { if (onEnter != null) onEnter(gameObject); }
	public void OnPointerExit (PointerEventData eventData) { if (onExit != null) onExit(gameObject); }
	public void OnPointerUp (PointerEventData eventData) { if (onUp != null) onUp(gameObject); }
	public void OnSelect (BaseEventData eventData) { if (onSelect != null) onSelect(gameObject); }

	/// <summary>
	/// These forward the event data instead of the GameObject, so subscribers can read pointer
	/// position and delta.
	/// </summary>
	public void OnSubmit (BaseEventData eventData) { if (onSubmit != null) onSubmit(eventData); }
	public void OnBeginDrag (PointerEventData eventData) { if (onBeginDrag != null) onBeginDrag(eventData); }
	public void OnDrag (PointerEventData eventData) { if (onDrag != null) onDrag(eventData); }
	public void OnEndDrag (PointerEventData eventData) { if (onEndDrag != null) onEndDrag(eventData); }

	public delegate void BaseEventDelegate (BaseEventData eventData);
	public delegate void PointerEventDelegate (PointerEventData eventData);
	public BaseEventDelegate onSubmit;
	public PointerEventDelegate onBeginDrag;
	public PointerEventDelegate onDrag;
	public PointerEventDelegate onEndDrag;
}
