// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): Text, Image and Button
// hold what a screen would show; a tap is the host calling onClick.Invoke().
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) Engine.Guard(() => listener());
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }
}
