// Stand-in for the Unity engine's UI: RectTransform, Text, Image, Button, Slider, Toggle,
// InputField, the pointer handler interfaces and UnityEvent. Nothing is drawn; the host presses
// buttons and sets values, and the events call their listeners as the scene wired them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>A UI rectangle; its transform's position is in screen pixels.</summary>
    public class RectTransform : Component
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to the rectangle's pivot.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.transform.position;
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    /// <summary>Listeners are calls of a named method on a target object, with fixed arguments or the event's value.</summary>
    public abstract class UnityEventBase
    {
        internal class Call
        {
            public object target;
            public string method;
            public object[] args;
        }

        internal List<Call> calls = new List<Call>();

        /// <summary>For the host: wires a listener as the scene's inspector does.</summary>
        public void AddCall(object target, string method, params object[] args) =>
            calls.Add(new Call { target = target, method = method, args = args });

        internal UnityEventBase Copy(Func<object, object> remap)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(c => new Call { target = remap(c.target), method = c.method, args = c.args.Select(remap).ToArray() }).ToList();
            return copy;
        }

        protected void Fire(object[] value)
        {
            foreach (var c in calls.ToList())
            {
                if (c.target is Object o && o == null) continue;
                object[] args = c.args.Length > 0 ? c.args : value;
                var method = c.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                    .Where(m => m.Name == c.method).OrderByDescending(m => m.GetParameters().Length == args.Length)
                    .FirstOrDefault() ?? throw new MissingMethodException(c.target.GetType().Name, c.method);
                if (method.GetParameters().Length != args.Length) args = new object[0];
                Engine.Guard(() => method.Invoke(c.target, args));
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => Fire(new object[0]);
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 value) => Fire(new object[] { value });
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Setting a new value calls onValueChanged.</summary>
    public class Slider : Selectable
    {
        [SerializeField] float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get => current;
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}
