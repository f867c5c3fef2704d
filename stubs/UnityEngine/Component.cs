// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (messages, coroutines and Invoke run in PlayerLoop).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken;
        internal bool Started;

        public GameObject gameObject
        {
            get { return Owner; }
        }

        public Transform transform
        {
            get { return Owner.transform; }
        }

        public override string name
        {
            get { return Owner.name; }
            set { Owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return Owner.GetComponentInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return Owner.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool EnabledFlag = true;
        // OnEnable has been sent and OnDisable not yet.
        internal bool EnabledSent;

        public bool enabled
        {
            get { return EnabledFlag; }
            set
            {
                if (EnabledFlag == value)
                {
                    return;
                }
                EnabledFlag = value;
                if (value)
                {
                    GameObject.Enable(this);
                }
                else
                {
                    GameObject.Disable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield now, then on later frames (see PlayerLoop).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        // By method name (any visibility), with one argument or none.
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new object[] { value };
            IEnumerator routine = PlayerLoop.Call(this, methodName, args) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: no coroutine " + GetType().Name + "." + methodName);
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }

        // Calls the method (any visibility) once delay seconds of game time have passed.
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvokes(this, methodName);
        }
    }
}
