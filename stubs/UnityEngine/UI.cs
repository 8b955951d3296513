// Stand-in for the Unity engine's UI (Button, Text, Slider) and their events, with only the members
// that src/ calls. onClick.Invoke() clicks a Button.
using System;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : Component
    {
        public string text = "";
    }

    //Its value runs from 0 to 1
    public class Slider : Component
    {
        private float current;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        public float value
        {
            get { return current; }
            set
            {
                current = Math.Clamp(value, 0f, 1f);
                onValueChanged.Invoke(current);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action listeners;

        public void AddListener(Action call)
        {
            listeners += call;
        }

        public void RemoveAllListeners()
        {
            listeners = null;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }

    public class UnityEvent<T>
    {
        private Action<T> listeners;

        public void AddListener(Action<T> call)
        {
            listeners += call;
        }

        public void Invoke(T arg)
        {
            listeners?.Invoke(arg);
        }
    }
}
