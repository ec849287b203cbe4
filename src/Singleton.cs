using UnityEngine;

/// <summary>
/// Base of a behaviour that has one instance. Instance is the registered one, or a new one on its
/// own GameObject when none has registered yet.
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
                GameObject go = new GameObject(typeof(T).Name);
                T t = go.AddComponent<T>();
                // Awake registers it; an override that skips base.Awake() still gets it here.
                if (_inst == null)
                {
                    _inst = t;
                }
            }
            return _inst;
        }
    }

    public virtual void Awake()
    {
        _inst = (T)this;
    }
}
