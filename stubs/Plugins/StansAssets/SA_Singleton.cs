// Stand-in for Stan's Assets' SA_Singleton<T>: a MonoBehaviour singleton, found in the scene or
// created on a new kept object on first use.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = FindObjectOfType<T>();
            if (s_instance == null)
            {
                GameObject holder = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(holder);
                s_instance = holder.AddComponent<T>();
            }
            return s_instance;
        }
    }
}
