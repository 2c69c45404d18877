using UnityEngine;

/// <summary>
/// Scene-wide single instance of T: Instance finds the scene's object or creates one. Subclasses
/// declare their own private Awake, so all set-up happens in the getter.
/// </summary>
public class SingleTon<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;
    static bool _doNotDestroyOnLoad;
    static bool _appQuitting;

    // After the application quits Instance gives null, so late callers make no new object.
    public static bool CheckForAppQuitting = true;

    public static bool DoNotDestroyOnLoad
    {
        get { return _doNotDestroyOnLoad; }
        set
        {
            _doNotDestroyOnLoad = value;
            // Set from the subclass's Awake, before the getter has stored the new instance.
            T instance = _instance != null ? _instance : FindObjectOfType<T>();
            if (value && instance != null)
            {
                DontDestroyOnLoad(instance.gameObject);
            }
        }
    }

    public static T Instance
    {
        get
        {
            if (CheckForAppQuitting && _appQuitting)
            {
                return null;
            }
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                if (_doNotDestroyOnLoad)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }

    public static bool IsInstatiated()
    {
        return _instance != null;
    }

    private void OnApplicationQuit()
    {
        _appQuitting = true;
    }
}
