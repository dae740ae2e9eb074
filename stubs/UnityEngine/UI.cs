// Stand-in for Unity's events and UI components (UnityEngine.Events, .EventSystems, .UI).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneFor(Dictionary<object, object> map);

        // Listeners aimed at objects inside a cloned hierarchy are aimed at their clones.
        internal static List<D> Remap<D>(List<D> from, Dictionary<object, object> map) where D : Delegate
        {
            List<D> to = new List<D>();
            foreach (D d in from)
            {
                to.Add(d.Target != null && map.TryGetValue(d.Target, out object t) ? (D)Delegate.CreateDelegate(typeof(D), t, d.Method) : d);
            }
            return to;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
        internal override UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            UnityEvent e = (UnityEvent)Activator.CreateInstance(GetType(), true);
            e.calls = Remap(calls, map);
            return e;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
        internal override UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            UnityEvent<T0> e = (UnityEvent<T0>)Activator.CreateInstance(GetType(), true);
            e.calls = Remap(calls, map);
            return e;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
    }
}
