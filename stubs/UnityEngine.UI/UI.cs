// Stand-in for Unity's UI (not Unity's code): images, buttons and texts keep what the scripts set;
// nothing is drawn, and the host calls the methods a button's click or a pointer event would.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Text : Behaviour
    {
        public Color color = Color.white;
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    // The selected object, for the host to read; there is no navigation between buttons.
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public bool sendNavigationEvents = true;
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        public void SetSelectedGameObject(GameObject selected, object eventData) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace and use nothing in it; this type only makes it exist.
    public struct Scene { }
}
