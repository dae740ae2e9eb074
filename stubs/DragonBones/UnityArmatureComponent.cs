// Stand-in for the DragonBones Unity runtime: armatures play named animations, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class EventObject { }

    public class WorldClock { }

    public class Armature
    {
        public Animation animation;
    }

    public class AnimationState
    {
        public string name;
        public int playTimes;
        public float totalTime;
    }

    public class Animation
    {
        // Host side: art data is absent, so a clip lasts 1 s unless the host sets its length.
        public static readonly Dictionary<string, float> Lengths = new Dictionary<string, float>();

        public string lastAnimationName { get; private set; }
        public AnimationState lastAnimationState { get; private set; }

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (animationName == null) animationName = lastAnimationName;
            float length;
            if (!Lengths.TryGetValue(animationName, out length)) length = 1f;
            lastAnimationName = animationName;
            lastAnimationState = new AnimationState { name = animationName, playTimes = playTimes, totalTime = length };
            return lastAnimationState;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour, IArmatureProxy
    {
        readonly Dictionary<string, ListenerDelegate<EventObject>> listeners = new Dictionary<string, ListenerDelegate<EventObject>>();
        Armature armatureValue;
        public int sortingOrder;

        /// <summary>
        /// The stub builds its own empty armature here, so armature and animation are set on every
        /// component; in DragonBones they stay null until a factory builds the armature.
        /// </summary>
        public UnityArmatureComponent()
        {
            armatureValue = new Armature { animation = new Animation() };
        }

        public Armature armature { get { return armatureValue; } }
        public Animation animation { get { return armatureValue == null ? null : armatureValue.animation; } }

        public bool HasEventListener(string type) { return listeners.ContainsKey(type); }

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            listeners.TryGetValue(type, out ListenerDelegate<EventObject> current);
            listeners[type] = current + listener;
        }

        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (!listeners.TryGetValue(type, out ListenerDelegate<EventObject> current)) return;
            current -= listener;
            if (current == null) listeners.Remove(type); else listeners[type] = current;
        }

        public void DispatchEvent(string type, EventObject eventObject)
        {
            if (listeners.TryGetValue(type, out ListenerDelegate<EventObject> current)) current(type, eventObject);
        }

        public void _onClear()
        {
            listeners.Clear();
            armatureValue = null;
        }

        public void Dispose(bool disposeProxy = true)
        {
            _onClear();
            if (disposeProxy) Destroy(gameObject);
        }
    }
}
