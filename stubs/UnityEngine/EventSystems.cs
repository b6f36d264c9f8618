// Stand-in for Unity's UnityEngine.EventSystems: EventSystem.current and RaycastAll, which reports the UI objects the host put under a simulated touch (Input.SimulateTouch); the pointer down/up handlers and EventTrigger, whose inspector-bound calls the host's finger sends.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            if (current == null) current = this;
        }

        void OnDisable()
        {
            // Disabling the current EventSystem leaves current null, even while another
            // EventSystem is enabled. Unity's EventSystem falls back to another enabled one.
            if (ReferenceEquals(current, this)) current = null;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // eventData is ignored. Hits come from the host's list, not from raycasting at
            // eventData.position as Unity does.
            foreach (GameObject hit in Input.s_Hits)
                if (hit != null && hit.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = hit });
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

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerUp = 3
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        // Unity's takes the event data; the calls bound here take none.
        [Serializable]
        public class TriggerEvent : UnityEvent { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerDown;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers { get { return m_Delegates; } }

        void Execute(EventTriggerType id)
        {
            foreach (Entry entry in m_Delegates)
                if (entry.eventID == id) entry.callback.Invoke();
        }

        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown); }

        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp); }
    }
}
