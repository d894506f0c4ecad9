// Stand-in for UnityEngine.EventSystems' EventSystem (engine not rebuilt): the selected object only, no input modules
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        static EventSystem active;

        // The EventSystem of the loaded scenes (the first found when none was set or the last one is gone).
        public static EventSystem current
        {
            get
            {
                if (active == null) active = FindObjectOfType<EventSystem>();
                return active;
            }
            set { active = value; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        public void UpdateModules() { }
    }
}
