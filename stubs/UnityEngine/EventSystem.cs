// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the scene's input event hub, current while enabled.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }
    }
}
