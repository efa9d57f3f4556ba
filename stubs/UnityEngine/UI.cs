// Stand-in for the Unity engine (not Unity): UI holders (Graphic, Text, Image, RawImage, Toggle),
// RectTransformUtility, the EventSystems pointer interfaces and UnityEvent (with the scene's wired
// calls). Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>The point relative to the rectangle's pivot, taking the rect at anchoredPosition in screen pixels.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores the camera and the rect's size, pivot and transform, and always returns
            // true; Unity projects through the camera onto the rect's plane and can return false.
            localPoint = screenPoint - rect.anchoredPosition;
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        readonly List<(Object target, string method, object[] args)> wired = new List<(Object, string, object[])>();
        public void AddListener(Action a) => listeners.Add(a);
        public void RemoveListener(Action a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        /// <summary>Host side: a call wired in the scene (the Inspector's persistent listener), a target's
        /// public method by name. Instantiate points a copy's wired calls at the copied targets.</summary>
        public void AddPersistentListener(Object target, string method, params object[] args) => wired.Add((target, method, args));
        public void Invoke()
        {
            // Runtime listeners run before the wired calls here; Unity's UnityEvent invokes
            // persistent calls first.
            foreach (var l in listeners.ToArray()) l();
            foreach (var (target, method, args) in wired.ToArray())
                if (target != null) target.GetType().GetMethod(method).Invoke(target, args.Length == 0 ? null : args);
        }
        internal UnityEvent CopyWired(Func<object, object> copy)
        {
            var clone = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var (target, method, args) in wired) clone.wired.Add(((Object)copy(target), method, Array.ConvertAll(args, a => copy(a))));
            return clone;
        }
    }
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> a) => listeners.Add(a);
        public void RemoveListener(Action<T> a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T v) { foreach (var l in listeners.ToArray()) l(v); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Camera pressEventCamera;
    }
    public interface IEventSystemHandler { }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => gameObject.transform as RectTransform ?? (RectTransform)gameObject.AddComponent(typeof(RectTransform));
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic
    {
        public string text = "";
    }
    public class Image : MaskableGraphic
    {
    }
    public class RawImage : MaskableGraphic
    {
    }
    public class Selectable : MonoBehaviour { public bool interactable = true; }
    public class Toggle : Selectable
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }
}
