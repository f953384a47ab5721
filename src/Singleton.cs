/*
 * Gives MonoBehaviour type T one shared instance. The instance getter reuses the first loaded
 * object of type T and activates it, or creates a new GameObject named after the type. initialize
 * registers the calling object and keeps it across scene loads only when no instance is set yet.
 * dispose clears the reference and destroys the object.
 */
using UnityEngine;
using System;

public abstract class Singleton<T>: MonoBehaviour, ISingleton where T: MonoBehaviour {
    private const string SINGLETON_NAME_FORMAT = "prg_{0}";
    private const string SINGLETON_REGEX_NAME_FORMAT = @"(?<=[A-Z])(?=[A-Z][a-z]) 
    | (?<=[^A-Z])(?=[A-Z]) | (?<=[A-Za-z])(?=[^A-Za-z])";

    private static T s_instance;
    public static T instance {
        get {
            if (null == s_instance) {
                T[] objs = Resources.FindObjectsOfTypeAll(typeof(T)) as T[];
                if (objs != null && objs.Length > 0) {
                    s_instance = (T)objs[0];
                    s_instance.gameObject.SetActive(true);
                }

                if (null == s_instance) {                
                    Type t = typeof(T);
                    string name = t.Name;
                    GameObject inst = new GameObject(name);
                    s_instance = inst.AddComponent<T>();
                }
            }

            return s_instance;      
        }
    }

	/// <summary>
	/// When called on the object returned by instance, s_instance is already set, so only the
	/// activation branch runs.
	/// </summary>
	public virtual void initialize() {
		if (null == s_instance) {
            s_instance = this as T;
            DontDestroyOnLoad(this);
		} else {
			base.gameObject.SetActive(true);
		}
	}

    public virtual void dispose() {
        if (null != s_instance) {
            s_instance = null;
        }

        Destroy(base.gameObject);
    }
}
