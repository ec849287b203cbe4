using UnityEngine;

/// <summary>
/// Base of a behaviour that has one instance, made on its own GameObject when none is registered.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    private static T _inst;

    public static T Instance
    {
        get
        {
            if (_inst == null)
            {
                // Awake registers it.
                new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _inst;
        }
    }

    public virtual void Awake()
    {
        _inst = (T)this;
    }
}
