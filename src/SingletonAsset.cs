/*
 * Gives ScriptableObject type T one shared instance loaded from Resources. The getter creates a
 * temporary T only to call its getFolder override through reflection. It then loads the asset
 * named after the type from that folder, or from the Resources root when the folder is empty. If
 * nothing loads, the temporary instance is used. updateInstance swaps the instance, and dispose
 * only drops the reference.
 */
using UnityEngine;
using System.Reflection;
using System;

public abstract class SingletonAsset<T> : ScriptableObject, ISingleton where T : ScriptableObject, new ()
{
    protected const string ASSET_RESOURCE_PATH = "Resources";
    protected const string ASSET_EXT = ".asset";

    protected static T s_instance;

    public static T instance {
        get {
            if (null == s_instance) {
                Type type = typeof(T);
                string name = type.Name;

                T settings = CreateInstance<T>();
                MethodInfo info = type.GetMethod("getFolder");
                string parentFolder = info.Invoke(settings, new object[]{}).ToString();

                if(string.IsNullOrEmpty(parentFolder))
                {
                    s_instance = Resources.Load(name) as T;
                }
                else
                {
                    s_instance = Resources.Load(parentFolder + "/" + name) as T;
                }
                
                if (null == s_instance) {
                    s_instance = settings;
                }
                else {
                    // The probe instance is destroyed only when a real asset was loaded.
                    DestroyImmediate(settings);
                    settings = null;
                }
            }

            return s_instance;

        }
    }

    public static void updateInstance(T p_instance)
    {
        s_instance = p_instance;
    }

    public void initialize() {
    }

    public void dispose() {
        if (null != s_instance) {
            s_instance = null;
        }
    }

    public virtual string getFolder()
    {
        return string.Empty;
    }
}
