// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions, run by the stand-in's frame loop (Engine.cs).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        // A private method looked up by name and given the one argument.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Engine.Log.WriteLine("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return Engine.Start(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        // Stops every coroutine of this behaviour that was started with this name.
        public void StopCoroutine(string methodName) => Engine.Stop(this, methodName);

        // Calls a method, private ones too, after scaled seconds; a delay of 0 waits for the next frame.
        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Engine.Log.WriteLine("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = m, due = Time.time + time, frame = Time.frameCount });
        }

        public static void print(object message) => Engine.Log.WriteLine(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal int kind, frame;
        internal float due;
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
