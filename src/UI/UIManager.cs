using UnityEngine;

namespace UI
{
    public class UIManager : UnityDoDesSingle<UIManager>
    {
        /// <summary>
        /// Opens panel T with the data, in the one already open if there is one.
        /// </summary>
        public T OpenUI<T>(BaseUIData data) where T : BaseUI, new()
        {
            var panel = transform.Find(typeof(T).Name)?.GetComponent<T>();
            if (panel == null)
            {
                panel = BaseUI.AddChild<T>(transform, typeof(T).Name);
            }
            panel.Open(data);
            return panel;
        }
    }
}
