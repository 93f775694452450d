// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): the state the scripts set, for the host's screen.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    // The value stays between minValue and maxValue.
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        float current;
        public float value { get { return Mathf.Clamp(current, minValue, maxValue); } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        // The host clicks buttons by name, so a press on the screen is never over a UI element.
        public bool IsPointerOverGameObject() { return false; }
    }
}
