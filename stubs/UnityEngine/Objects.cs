// A stand-in for Unity's scene objects and its frame loop: objects with components, scripts that get
// Unity's messages (Awake, Start, Update, LateUpdate) and coroutines. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Destroyed objects still compare unequal to null here; Unity's overloaded equality reports a
    /// destroyed object as null.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Only sets a flag: a flagged GameObject is dropped at the start of the next Frame, and a
        /// flagged component stays attached and keeps getting messages; Unity removes either later
        /// in the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        private readonly List<Component> _components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            All.Add(this);
        }

        /// <summary>
        /// Only sets the flag, with no OnEnable or OnDisable as Unity sends.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Awake runs at once, as in Unity; Start waits for the next frame.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is sent even on an inactive object, where Unity waits until it is first
            // activated.
            var component = new T { gameObject = this, name = name };
            _components.Add(component);
            if (component is MonoBehaviour behaviour)
                behaviour.Send("Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => _components.OfType<T>().FirstOrDefault();

        internal IEnumerable<MonoBehaviour> Behaviours => _components.OfType<MonoBehaviour>();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Quaternion _rotation = Quaternion.identity;

        public Vector3 position { get; set; }
        public Quaternion rotation { get => _rotation; set => _rotation = value; }
        public Vector3 eulerAngles => _rotation.ToEuler();
        public Vector3 up => _rotation * Vector3.up;
        public Vector3 right => _rotation * Vector3.right;
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, _rotation);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            _rotation = q * _rotation;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Returns nothing, and the coroutine keeps running after its object is deactivated or
        /// destroyed; Unity returns a Coroutine and stops it then.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = this, Body = routine, Frame = Time.frameCount };
            if (routine.MoveNext())
                Engine.Coroutines.Add(coroutine);
        }

        public void StopAllCoroutines() => Engine.Coroutines.RemoveAll(c => c.Owner == this);

        internal void Send(string message)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, null);
            // A script's exception leaves Frame wrapped by reflection, so later scripts miss that
            // message; Unity logs it and goes on.
            method?.Invoke(this, null);
        }
    }

    internal class Coroutine
    {
        public MonoBehaviour Owner;
        public IEnumerator Body;
        public int Frame;
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForSeconds
    {
        internal readonly float Until;
        public WaitForSeconds(float seconds) => Until = Time.time + seconds;
    }

    /// <summary>
    /// The frame loop that the host runs: Start for scripts new since the last frame, then Update,
    /// coroutines, LateUpdate, and coroutines waiting for the end of the frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            GameObject.All.RemoveAll(o => o.destroyed);
            var live = GameObject.All.Where(o => o.activeSelf).SelectMany(o => o.Behaviours).ToList();
            foreach (var behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Send(live, "Update");
            Resume(false);
            Send(live, "LateUpdate");
            Resume(true);
        }

        private static void Send(List<MonoBehaviour> behaviours, string message)
        {
            foreach (var behaviour in behaviours.Where(b => b.gameObject.activeSelf))
                behaviour.Send(message);
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToList())
            {
                var due = c.Body.Current is WaitForEndOfFrame
                    ? endOfFrame
                    : !endOfFrame && c.Frame < Time.frameCount && !(c.Body.Current is WaitForSeconds w && Time.time < w.Until);
                if (!due || !Coroutines.Contains(c))
                    continue;
                c.Frame = Time.frameCount;
                if (!c.Body.MoveNext())
                    Coroutines.Remove(c);
            }
        }
    }
}
