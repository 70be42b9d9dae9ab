// A plain stand-in for the Unity engine (see README): the built-in components that src/ uses,
// with only the members it calls; no rendering, sound, real physics or path finding.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component { public Vector3 velocity; }

    // Every collider is a trigger sphere (see Engine.Triggers).
    public class Collider : Behaviour { }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class BoxCollider : Collider { }
    public abstract class Collider2D : Behaviour { }

    public class Renderer : Behaviour { }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Play only sets the flag in this stub: no sound plays and isPlaying never goes back to
        /// false. In Unity, isPlaying clears when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Gradient { }

    public class ParticleSystem : Component
    {
        Gradient gradient;
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { system = this };

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public Gradient color { get => system.gradient; set => system.gradient = value; }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // The camera looks straight down: screen point (x, y) aims at the ground point (x, 0, y).
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, transform.position.y, pos.y), -Vector3.up);
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        record State(string name, float clipLength, StateMachineBehaviour[] behaviours, (float time, string method)[] events);

        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<State> states = new List<State>();
        State current;
        float stateTime;
        public bool applyRootMotion;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        /// <summary>
        /// SetFloat ignores both arguments in this stub, unlike Unity, where it sets the named
        /// float parameter.
        /// </summary>
        public void SetFloat(string name, float value) { }
        public T GetBehaviour<T>() where T : StateMachineBehaviour => states.SelectMany(s => s.behaviours).OfType<T>().FirstOrDefault();

        // Host member: a state, its behaviours and its animation events (method name at a time into the state).
        public void AddState(string name, float clipLength, StateMachineBehaviour[] behaviours, params (float time, string method)[] events) =>
            states.Add(new State(name, clipLength, behaviours, events));

        public void Play(string stateName)
        {
            if (current?.name == stateName) return;
            foreach (var b in current?.behaviours ?? new StateMachineBehaviour[0]) b.OnStateExit(this, default, 0);
            // A name with no added state gives an empty state in this stub. Unity instead logs a
            // warning and keeps the current state.
            current = states.Find(s => s.name == stateName) ?? new State(stateName, 0, new StateMachineBehaviour[0], new (float, string)[0]);
            stateTime = 0;
            foreach (var b in current.behaviours) b.OnStateEnter(this, default, 0);
        }

        internal void Tick(float dt)
        {
            if (current == null) return;
            State state = current;
            foreach (var b in state.behaviours) b.OnStateUpdate(this, default, 0);
            float before = stateTime;
            stateTime += dt;
            foreach (var (time, method) in state.events)
            {
                float from = before - time, to = stateTime - time + 1e-4f;
                bool due = to >= 0 && (from < 0 || state.clipLength > 0 && (int)(to / state.clipLength) > (int)(from / state.clipLength));
                if (due && current == state) gameObject.SendMessage(method);
            }
        }

        internal override void Copied(Dictionary<object, object> map)
        {
            bools = new Dictionary<string, bool>(bools);
            states = states.Select(s => s with { behaviours = s.behaviours.Select(b => (StateMachineBehaviour)CopyBehaviour(b, map)).ToArray() }).ToList();
            current = states.Find(s => s.name == current?.name);
        }

        static Object CopyBehaviour(Object original, Dictionary<object, object> map)
        {
            Object copy = original.Copy();
            Engine.CopyFields(copy, map);
            return copy;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        internal Vector3 destination;
        internal bool hasDestination;

        // As in Unity, a disabled agent leaves the NavMesh and loses its path.
        public new bool enabled
        {
            get => base.enabled;
            set { base.enabled = value; hasDestination &= value; }
        }

        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, destination) : Mathf.Infinity;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // SetDestination always succeeds in this stub, even on a disabled agent. Unity reports
            // an error when it is called on an inactive agent.
            return hasDestination = true;
        }
    }

    public class NavMeshObstacle : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour { public string text = ""; }

    public abstract class TMP_InputValidator : UnityEngine.ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
