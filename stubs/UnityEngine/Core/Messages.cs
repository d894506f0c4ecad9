// Stand-in for Unity's message dispatch (engine not rebuilt): Awake/Start/Update... found by name via reflection, any access
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        // The most derived parameterless method of that name declared below MonoBehaviour, or null.
        static MethodInfo FindMessage(Type type, string name)
        {
            var key = (type, name);
            if (cache.TryGetValue(key, out MethodInfo m)) return m;
            m = FindMethod(type, name, 0);
            if (m != null && m.GetParameters().Length != 0) m = null;
            cache[key] = m;
            return m;
        }

        // A method of that name, preferring one that takes argCount parameters.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            MethodInfo any = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (m.GetParameters().Length == argCount) return m;
                    if (any == null) any = m;
                }
            return any;
        }

        internal static object Send(MonoBehaviour target, string message)
        {
            MethodInfo m = FindMessage(target.GetType(), message);
            return m == null ? null : Invoke(target, m, null);
        }

        // As Unity, an exception in a script is printed and the frame goes on.
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // The argument of StartCoroutine(name, value) made to fit the parameter (implicit operators, numbers, enums).
        internal static object Convert(object value, Type to)
        {
            if (value == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(value)) return value;
            foreach (Type owner in new[] { value.GetType(), to })
                foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    if (m.Name == "op_Implicit" && m.ReturnType == to && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                        return m.Invoke(null, new[] { value });
            if (to.IsEnum) return Enum.ToObject(to, value);
            if (value is IConvertible) return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
    }
}
