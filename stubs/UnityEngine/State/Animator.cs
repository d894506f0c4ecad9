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
            public HashSet<string> triggers = new HashSet<string>();
        }

        // Kept outside the component's fields: a cloned Animator starts with fresh parameters, as in Unity.
        static readonly ConditionalWeakTable<Animator, Parameters> table = new ConditionalWeakTable<Animator, Parameters>();
        Parameters p { get { return table.GetValue(this, a => new Parameters()); } }

        public void SetBool(string name, bool value) { p.bools[name] = value; }
        public bool GetBool(string name) { return p.bools.TryGetValue(name, out bool v) && v; }
        public void SetInteger(string name, int value) { p.ints[name] = value; }
        public int GetInteger(string name) { return p.ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetTrigger(string name) { p.triggers.Add(name); }
        public void Play(string stateName) { }

        // Stand-in extra for tests: a trigger stays set.
        public bool GetTrigger(string name) { return p.triggers.Contains(name); }
    }
}
