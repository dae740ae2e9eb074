// Stand-in for Unity's events and UI components (UnityEngine.Events, .EventSystems, .UI).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }

        // Listeners aimed at objects inside a cloned hierarchy are aimed at their clones.
        internal UnityEvent CloneFor(Dictionary<object, object> map)
        {
            UnityEvent e = (UnityEvent)Activator.CreateInstance(GetType(), true);
            // Every runtime listener is carried over here, whereas Unity's cloning keeps only
            // persistent, serialized listeners and drops those added with AddListener.
            foreach (UnityAction a in calls)
            {
                e.calls.Add(a.Target != null && map.TryGetValue(a.Target, out object t) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), t, a.Method) : a);
            }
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
        public bool isOn = true;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
    }
}
