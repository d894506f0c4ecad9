// Stand-in for UnityEngine.UI's Selectable, Button, Toggle and Slider (engine not rebuilt): state and events, nothing drawn
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
    }

    public class Toggle : Selectable
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        // As Unity: a change of value is announced to the listeners.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        float current, min, max = 1f;
        bool whole;

        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public bool wholeNumbers { get { return whole; } set { whole = value; Set(current); } }

        // As Unity: kept within minValue..maxValue (rounded for whole numbers); a change is announced to the listeners.
        public float value { get { return current; } set { Set(value); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (whole) v = Mathf.Round(v);
            if (current == v) return;
            current = v;
            onValueChanged.Invoke(current);
        }
    }
}
