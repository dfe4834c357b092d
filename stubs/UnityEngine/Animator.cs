// Stand-in for the Unity engine: an Animator that keeps bools and plays named states. SetTrigger
// enters the state of that name (or queues it while another clip plays); each state lasts a fixed
// clip length and then returns to the entry state. No animation graph.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public const string EntryState = "Entry";

        /// <summary>How long every state other than the entry state lasts, in seconds.</summary>
        public float clipLength = 1f;

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = EntryState, queued;
        float stateTime;

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetTrigger(string name)
        {
            if (state == EntryState)
                Enter(name);
            else if (state != name)
                queued = name;
        }

        public void ResetTrigger(string name)
        {
            if (queued == name)
                queued = null;
        }

        /// <summary>For the host: the current state, then the bools that are true ("Entry, Open").</summary>
        public string Describe() => string.Join(", ", bools.Where(b => b.Value).Select(b => b.Key).Prepend(state));

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        void Enter(string name)
        {
            state = name;
            stateTime = 0f;
        }

        internal override void EngineUpdate()
        {
            if (state == EntryState)
                return;
            stateTime += Time.deltaTime;
            if (stateTime < clipLength)
                return;
            Enter(queued ?? EntryState);
            queued = null;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        public bool IsName(string stateName) => name == stateName;
    }
}
