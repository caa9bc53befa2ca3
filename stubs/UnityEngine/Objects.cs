// Stand-in for the Unity engine, written for this game: objects, the scene tree and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        // clones a prefab into the scene, children included
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject clone = original.Clone(parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        // takes an object and its children out of the scene; a second call does nothing
        public static void Destroy(Object obj)
        {
            // Unity removes the object at the end of the frame and also destroys components passed
            // to it; this stub takes only a GameObject out, at once, and ignores anything else.
            if (obj is GameObject go && go.InScene)
            {
                go.transform.Siblings.Remove(go.transform);
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<Transform> Roots = new();
        internal readonly List<Component> components = new();
        public string name;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Roots.Add(transform);
        }

        // a template outside the scene: not found, not updated, no triggers
        public static GameObject Prefab(string name, string tag = "Untagged")
        {
            var prefab = new GameObject(name) { tag = tag };
            Roots.Remove(prefab.transform);
            return prefab;
        }

        internal bool InScene => transform.parent == null ? Roots.Contains(transform) : transform.parent.gameObject.InScene;

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Unity also calls OnEnable or OnDisable on the object's scripts; this stub only sets the
        /// flag.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        // the scene's active objects
        internal static List<GameObject> Active() => Roots.SelectMany(Walk).ToList();
        static IEnumerable<GameObject> Walk(Transform t) => t.gameObject.activeSelf ? t.children.SelectMany(Walk).Prepend(t.gameObject) : new GameObject[0];

        public static GameObject Find(string name) => Active().FirstOrDefault(go => go.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Active().FirstOrDefault(go => go.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active().Where(go => go.tag == tag).ToArray();

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            clone.transform.SetParent(parent);
            clone.transform.localPosition = transform.localPosition;
            components.ForEach(component => clone.Attach(component.Copy()));
            transform.children.ForEach(child => child.gameObject.Clone(clone.transform));
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Quaternion rotation;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        internal List<Transform> Siblings => parent == null ? GameObject.Roots : parent.children;

        // a child keeps its offset from its parent
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            // Unlike Unity, the parent's rotation and scale are ignored; only the parent's
            // position is offset.
            set => localPosition = parent == null ? value : value + parent.position * -1;
        }

        public void SetParent(Transform newParent)
        {
            Siblings.Remove(this);
            parent = newParent;
            Siblings.Add(this);
        }

        // moves along the object's own axes
        public void Translate(Vector3 v)
        {
            float angle = rotation.z * MathF.PI / 180, cos = MathF.Cos(angle), sin = MathF.Sin(angle);
            position += new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    // Unity's player loop, one frame a Step
    public static class Engine
    {
        static float _clock;
        static List<(MonoBehaviour owner, IEnumerator routine, float until)> _routines = new();
        static HashSet<(Collider2D, Collider2D)> _touching = new();

        // runs a coroutine to its next yield
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                _routines.Add((owner, routine, _clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        static void Call(MonoBehaviour script, string message, params object[] args)
        {
            if (script.enabled && script.gameObject.InScene)
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
        }

        static List<T> All<T>() => GameObject.Active().SelectMany(go => go.components.OfType<T>()).ToList();

        public static void Step(float seconds)
        {
            float dt = Time.deltaTime = seconds * Time.timeScale;
            _clock += dt;
            List<MonoBehaviour> scripts = All<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started).ToList())
            {
                script.started = true;
                Call(script, "Start");
            }
            // Unity calls FixedUpdate zero or more times per frame on its fixed timestep; this
            // stub calls it exactly once per Step with the frame's deltaTime.
            scripts.ForEach(s => Call(s, "FixedUpdate"));

            // physics, then triggers where boxes begin to overlap
            foreach (Rigidbody2D body in All<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                body.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt);
            }
            foreach (HingeJoint2D joint in All<HingeJoint2D>().Where(j => j.enabled && j.useMotor))
            {
                joint.jointAngle += joint.motor.motorSpeed * dt;
                joint.jointAngle = joint.useLimits ? Math.Clamp(joint.jointAngle, joint.limits.min, joint.limits.max) : joint.jointAngle;
            }
            List<BoxCollider2D> boxes = All<BoxCollider2D>();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    // Unity raises triggers only when one of the colliders is marked isTrigger and
                    // otherwise reports collisions; this stub raises OnTriggerEnter2D for any
                    // newly overlapping boxes where either one has a Rigidbody2D.
                    if ((a.gameObject.GetComponent<Rigidbody2D>() ?? b.gameObject.GetComponent<Rigidbody2D>()) != null && a.Overlaps(b) && touching.Add((a, b)) && !_touching.Contains((a, b)))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, "OnTriggerEnter2D", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, "OnTriggerEnter2D", a));
                    }
                }
            }
            _touching = touching;

            scripts.ForEach(s => Call(s, "Update"));
            var due = _routines.Where(r => r.owner.gameObject.InScene && r.until <= _clock).ToList();
            _routines = _routines.Except(due).ToList();
            due.ForEach(r => Resume(r.owner, r.routine));
        }
    }
}
