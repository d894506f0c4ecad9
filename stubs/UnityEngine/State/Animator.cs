// Stand-in for UnityEngine's Animator (engine not rebuilt): state only, parameters kept and readable, nothing animated
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class Parameters
        {
            public Dictionary<string, bool> bools = new Dictionary<string, bool>();
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public HashSet<string> triggers = new HashSet<string>();
            public string state = "";
        }

        // Kept outside the component's fields: a cloned Animator starts with fresh parameters, as in Unity.
        static readonly ConditionalWeakTable<Animator, Parameters> table = new ConditionalWeakTable<Animator, Parameters>();
        Parameters p { get { return table.GetValue(this, a => new Parameters()); } }

        public void SetBool(string name, bool value) { p.bools[name] = value; }
        public bool GetBool(string name) { return p.bools.TryGetValue(name, out bool v) && v; }
        public void SetInteger(string name, int value) { p.ints[name] = value; }
        public int GetInteger(string name) { return p.ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetFloat(string name, float value) { p.floats[name] = value; }
        public float GetFloat(string name) { return p.floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetTrigger(string name) { p.triggers.Add(name); }
        public void ResetTrigger(string name) { p.triggers.Remove(name); }
        public void Play(string stateName) { p.state = stateName; }

        // Stand-in extras for tests: a trigger stays set until ResetTrigger; the state last given to Play.
        public bool GetTrigger(string name) { return p.triggers.Contains(name); }
        public string currentState { get { return p.state; } }
    }
}
