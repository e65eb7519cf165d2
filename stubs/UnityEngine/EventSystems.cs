// Part of the plain Unity engine stand-in written for this project: UnityEngine.EventSystems
// (UIBehaviour, EventSystem, event data and the pointer/drag handler interfaces). There is no
// raycasting: the host calls a handler itself with the PointerEventData it would have produced.
namespace UnityEngine.EventSystems
{
	// Base of the UI components. The engine calls OnEnable/OnDisable by reflection.
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable () { }
		protected virtual void OnDisable () { }

		public virtual bool IsActive ()
		{
			return this && isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour
	{
		// The EventSystem enabled last (a scene has one); the host may also set it.
		public static EventSystem current { get; set; }

		public void SetSelectedGameObject (GameObject selected, BaseEventData pointer)
		{
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			current = this;
		}

		protected override void OnDisable ()
		{
			if (current == this) current = null;
			base.OnDisable ();
		}
	}

	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;

		public BaseEventData (EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData (EventSystem eventSystem) : base (eventSystem) { }

		// The object the pointer is over.
		public GameObject pointerEnter { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp (PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag (PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag (PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag (PointerEventData eventData); }
}
