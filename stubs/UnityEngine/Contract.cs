// Engine stand-in: the base object types, seeded as a contract (signatures) for the other parts of
// the stand-in. The core owner fills in the bodies and may move these types into their own files.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { throw new NotImplementedException(); }
        public override string ToString() { return name; }
        public static T Instantiate<T>(T original) where T : Object { throw new NotImplementedException(); }
        public static Object Instantiate(Object original) { throw new NotImplementedException(); }
        public static void Destroy(Object obj) { throw new NotImplementedException(); }
        public static void Destroy(Object obj, float t) { throw new NotImplementedException(); }
        public static void DestroyImmediate(Object obj) { throw new NotImplementedException(); }
        public static void DontDestroyOnLoad(Object target) { throw new NotImplementedException(); }
        public static T FindObjectOfType<T>() where T : Object { throw new NotImplementedException(); }
        public static Object FindObjectOfType(Type type) { throw new NotImplementedException(); }
        public static T[] FindObjectsOfType<T>() where T : Object { throw new NotImplementedException(); }
        public static Object[] FindObjectsOfType(Type type) { throw new NotImplementedException(); }
        public static implicit operator bool(Object exists) { throw new NotImplementedException(); }
        public static bool operator ==(Object x, Object y) { throw new NotImplementedException(); }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Component : Object
    {
        public GameObject gameObject { get { throw new NotImplementedException(); } }
        public Transform transform { get { throw new NotImplementedException(); } }
        public string tag { get; set; }
        public bool CompareTag(string tag) { throw new NotImplementedException(); }
        public T GetComponent<T>() { throw new NotImplementedException(); }
        public Component GetComponent(Type type) { throw new NotImplementedException(); }
        public T GetComponentInChildren<T>() { throw new NotImplementedException(); }
        public T GetComponentInParent<T>() { throw new NotImplementedException(); }
        public T[] GetComponents<T>() { throw new NotImplementedException(); }
        public T[] GetComponentsInChildren<T>() { throw new NotImplementedException(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
        public void SendMessage(string methodName) { throw new NotImplementedException(); }
        public void SendMessage(string methodName, object value) { throw new NotImplementedException(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; }
        public bool isActiveAndEnabled { get { throw new NotImplementedException(); } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
        public void StopCoroutine(Coroutine routine) { throw new NotImplementedException(); }
        public void StopCoroutine(IEnumerator routine) { throw new NotImplementedException(); }
        public void StopAllCoroutines() { throw new NotImplementedException(); }
        public void Invoke(string methodName, float time) { throw new NotImplementedException(); }
        public static void print(object message) { throw new NotImplementedException(); }
    }

    public sealed class Coroutine : YieldInstruction { }
    public class YieldInstruction { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { throw new NotImplementedException(); }
        public static ScriptableObject CreateInstance(Type type) { throw new NotImplementedException(); }
    }

    public sealed class GameObject : Object
    {
        public GameObject() { }
        public GameObject(string name) { }
        public GameObject(string name, params Type[] components) { }
        public Transform transform { get { throw new NotImplementedException(); } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { throw new NotImplementedException(); } }
        public bool activeInHierarchy { get { throw new NotImplementedException(); } }
        public string tag { get; set; }
        public int layer { get; set; }
        public void SetActive(bool value) { throw new NotImplementedException(); }
        public T AddComponent<T>() where T : Component { throw new NotImplementedException(); }
        public Component AddComponent(Type componentType) { throw new NotImplementedException(); }
        public T GetComponent<T>() { throw new NotImplementedException(); }
        public Component GetComponent(Type type) { throw new NotImplementedException(); }
        public T GetComponentInChildren<T>() { throw new NotImplementedException(); }
        public T[] GetComponentsInChildren<T>() { throw new NotImplementedException(); }
        public T[] GetComponents<T>() { throw new NotImplementedException(); }
        public void SendMessage(string methodName) { throw new NotImplementedException(); }
        public void SendMessage(string methodName, object value) { throw new NotImplementedException(); }
        public bool CompareTag(string tag) { throw new NotImplementedException(); }
        public static GameObject Find(string name) { throw new NotImplementedException(); }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; }
        public Vector3 lossyScale { get { throw new NotImplementedException(); } }
        public Vector3 right { get; set; }
        public Vector3 up { get; set; }
        public Vector3 forward { get; set; }
        public Transform parent { get; set; }
        public Transform root { get { throw new NotImplementedException(); } }
        public int childCount { get { throw new NotImplementedException(); } }
        public void SetParent(Transform parent) { throw new NotImplementedException(); }
        public void SetParent(Transform parent, bool worldPositionStays) { throw new NotImplementedException(); }
        public Transform GetChild(int index) { throw new NotImplementedException(); }
        public Transform Find(string n) { throw new NotImplementedException(); }
        public void Translate(Vector3 translation) { throw new NotImplementedException(); }
        public void Rotate(Vector3 eulers) { throw new NotImplementedException(); }
        public Vector3 TransformPoint(Vector3 position) { throw new NotImplementedException(); }
        public Vector3 InverseTransformPoint(Vector3 position) { throw new NotImplementedException(); }
        public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
    }
}
