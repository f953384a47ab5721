// Engine stand-in: UnityEngine Animator (parameters and the state last played or triggered; no clips, no transitions).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_hash;

        internal AnimatorStateInfo(int hash) { m_hash = hash; }

        public int shortNameHash { get { return m_hash; } }
        public int fullPathHash { get { return m_hash; } }
        public float normalizedTime { get { return 0f; } }
        public float length { get { return 0f; } }
        public bool IsName(string name) { return m_hash != 0 && Animator.StringToHash(name) == m_hash; }
    }

    public sealed class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
        private readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        private string m_state;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // a stable hash (FNV-1a of the name); hashes map back to the names they came from
        public static int StringToHash(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            uint h = 2166136261;
            foreach (char c in name) { h ^= c; h *= 16777619; }
            lock (s_names) s_names[(int)h] = name;
            return (int)h;
        }

        private static string nameOf(int id)
        {
            lock (s_names) return s_names.TryGetValue(id, out string n) ? n : id.ToString();
        }

        private T get<T>(string name) { return m_params.TryGetValue(name, out object v) && v is T t ? t : default(T); }

        public void SetTrigger(string name) { m_params[name] = true; m_state = name; }
        public void SetTrigger(int id) { SetTrigger(nameOf(id)); }
        public void ResetTrigger(string name) { m_params[name] = false; }
        public void ResetTrigger(int id) { ResetTrigger(nameOf(id)); }
        public void SetBool(string name, bool value) { m_params[name] = value; }
        public void SetBool(int id, bool value) { SetBool(nameOf(id), value); }
        public bool GetBool(string name) { return get<bool>(name); }
        public bool GetBool(int id) { return GetBool(nameOf(id)); }
        public void SetFloat(string name, float value) { m_params[name] = value; }
        public void SetFloat(int id, float value) { SetFloat(nameOf(id), value); }
        public float GetFloat(string name) { return get<float>(name); }
        public float GetFloat(int id) { return GetFloat(nameOf(id)); }
        public void SetInteger(string name, int value) { m_params[name] = value; }
        public void SetInteger(int id, int value) { SetInteger(nameOf(id), value); }
        public int GetInteger(string name) { return get<int>(name); }
        public int GetInteger(int id) { return GetInteger(nameOf(id)); }

        public void Play(string stateName) { m_state = stateName; }
        public void Play(string stateName, int layer) { m_state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { m_state = stateName; }
        public void Play(int stateNameHash) { m_state = nameOf(stateNameHash); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(StringToHash(m_state)); }
    }
}
