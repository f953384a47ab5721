// Engine stand-in: UnityEngine Animator (parameters and the state last played or triggered; no clips). With a controller asset it
// plays its states by time: each lasts its length, sends its end event (as a clip's event at its last frame), then goes to its
// next state; a trigger enters the state that names it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    // an animator controller asset (Resources JSON); the first state is the entry state
    public class RuntimeAnimatorController : Object
    {
        [Serializable]
        internal class State
        {
            [SerializeField] internal string name = null;
            [SerializeField] internal float length = 0f;     // seconds; 0: stays until played or triggered away
            [SerializeField] internal string next = null;
            [SerializeField] internal string endEvent = null; // a method sent to the object's scripts when the length has run
            [SerializeField] internal string trigger = null;
            [SerializeField] internal StateMachineBehaviour[] behaviours = null;
        }

        [SerializeField] internal State[] states = null;

        public RuntimeAnimatorController() { }

        internal State find(Func<State, bool> p_match) { return states?.FirstOrDefault(p_match); }
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_hash;

        internal AnimatorStateInfo(int hash) { m_hash = hash; }

        public bool IsName(string name) { return m_hash != 0 && Animator.StringToHash(name) == m_hash; }
    }

    public sealed class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
        private readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        private string m_state;
        private float m_stateTime;
        private RuntimeAnimatorController m_controller;

        public AnimatorUpdateMode updateMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_controller; }
            set { m_controller = value; m_state = value?.states?.FirstOrDefault()?.name; m_stateTime = 0f; }
        }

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

        public void SetTrigger(string name)
        {
            m_params[name] = true;
            if (m_controller == null) m_state = name;
            else if (m_controller.find(st => st.trigger == name) is RuntimeAnimatorController.State entered) { m_params[name] = false; enter(entered.name); }
        }
        public void SetTrigger(int id) { SetTrigger(nameOf(id)); }
        public void SetBool(string name, bool value) { m_params[name] = value; }
        public void SetFloat(string name, float value) { m_params[name] = value; }
        public void SetInteger(string name, int value) { m_params[name] = value; }

        public void Play(string stateName) { enter(stateName); }

        // leaving a state tells its behaviours (OnStateExit), entering one tells its own (OnStateEnter)
        private void enter(string p_state)
        {
            RuntimeAnimatorController.State from = m_controller?.find(st => st.name == m_state), to = m_controller?.find(st => st.name == p_state);
            foreach (StateMachineBehaviour b in from?.behaviours ?? new StateMachineBehaviour[0]) b?.OnStateExit(this, new AnimatorStateInfo(StringToHash(from.name)), 0);
            m_state = p_state;
            m_stateTime = 0f;
            foreach (StateMachineBehaviour b in to?.behaviours ?? new StateMachineBehaviour[0]) b?.OnStateEnter(this, new AnimatorStateInfo(StringToHash(to.name)), 0);
        }

        // after the scripts' Update, as Unity's animation step
        private void LateUpdate()
        {
            RuntimeAnimatorController.State current = m_controller?.find(st => st.name == m_state);
            if (current == null || current.length <= 0f || m_stateTime >= current.length) return;
            m_stateTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
            if (m_stateTime < current.length) return;
            if (!string.IsNullOrEmpty(current.endEvent)) gameObject.SendMessage(current.endEvent, null, SendMessageOptions.RequireReceiver);
            if (!string.IsNullOrEmpty(current.next)) enter(current.next);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(StringToHash(m_state)); }
    }
}
