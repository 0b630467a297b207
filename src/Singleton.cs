using UnityEngine;

/// <summary>
/// 单例基类
/// Instance is the live instance if there is one, else the first T in the scene, else a new GameObject
/// with a T. A destroyed instance compares equal to null, so it is looked up again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
