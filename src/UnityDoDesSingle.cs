using UnityEngine;

/// <summary>
/// The one T of the scene, else a new GameObject named after T with T added. It is kept across
/// scenes.
/// </summary>
public class UnityDoDesSingle<T> : MonoBehaviour where T : UnityDoDesSingle<T>, new()
{
    private static T _instance;

    public static T Get
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }
}
