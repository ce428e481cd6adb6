// Part of the host's handle (no Unity counterpart): presses, releases and clicks an on-screen control as Unity's
// EventSystem does for a touch on it.
using System;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static void PointerDown(GameObject target) { Execute<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e)); }
        public static void PointerUp(GameObject target) { Execute<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e)); }
        public static void Click(GameObject target)
        {
            PointerDown(target);
            PointerUp(target);
            Execute<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));
        }

        // The event goes to every active and enabled handler on the nearest object, from the target up, that has one.
        static void Execute<T>(GameObject target, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            var data = new PointerEventData(EventSystem.current);
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
                if (handlers.Length == 0) continue;
                foreach (T h in handlers) Safe(() => call(h, data));
                return;
            }
        }
    }
}
