using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// A panel. It makes the child objects it uses when it is added, and binds its data when opened.
    /// </summary>
    public abstract class BaseUI : MonoBehaviour
    {
        public abstract void Open(BaseUIData data);

        public virtual void Close()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// A new child object named name.
        /// </summary>
        public static Transform AddChild(Transform parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent);
            return child.transform;
        }

        public static T AddChild<T>(Transform parent, string name) where T : Component, new()
        {
            return AddChild(parent, name).gameObject.AddComponent<T>();
        }

        public static Button AddButton(Transform parent, string name, UnityAction onClick)
        {
            var button = AddChild<Button>(parent, name);
            button.onClick.AddListener(onClick);
            return button;
        }
    }
}
