// Stand-in of the Unity engine: MonoBehaviour (coroutines, Invoke by method name).
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.CallForRoutine(this, methodName, value);
            if (routine == null) return null;
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine); }
        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        // Calls the method by name after `time` seconds of scaled time.
        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time); }
        public void CancelInvoke() { Invokes.Cancel(this); }
    }
}
