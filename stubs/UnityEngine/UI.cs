// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events). Not Unity: a plain version of only what the scripts and the player call.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;

        public void AddListener(Action call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        Action<T> listeners;

        public void AddListener(Action<T> call) => listeners += call;

        public void Invoke(T arg) => listeners?.Invoke(arg);
    }
}

namespace UnityEngine.EventSystems
{
    // While it is off or inactive, the host lets no pointer event reach the game.
    public class EventSystem : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public readonly UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    // A new value fires the change event, as in Unity.
    public class Slider : MonoBehaviour
    {
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get => current;
            set
            {
                value = Math.Clamp(value, 0f, 1f);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData) => isOn = !isOn;
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1;
    }
}
