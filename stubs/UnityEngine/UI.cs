// A plain stand-in for the Unity engine (not Unity's code): the UI components and the event system.

namespace UnityEngine.UI {

    public class Image : Component {
        public Sprite sprite;
    }

    public class Text : Component {
        public string text;
    }
}

namespace UnityEngine.EventSystems {

    // No UI element is ever selected here.
    public class EventSystem : Component {
        public GameObject currentSelectedGameObject => null;
    }
}
