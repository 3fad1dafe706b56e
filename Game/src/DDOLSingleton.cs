using UnityEngine;

/// <summary>
/// MonoBehaviour singleton kept across scene loads; a later copy (from a reloaded scene) removes
/// itself.
/// </summary>
public class DDOLSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
}
