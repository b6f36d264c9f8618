// Stand-in for Unity's UnityEngine.EventSystems: EventSystem.current and RaycastAll, which reports the UI objects the host put under a simulated touch (Input.SimulateTouch).
using System.Collections.Generic;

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
            if (ReferenceEquals(current, this)) current = null;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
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
}
