// Stand-in for the Unity engine's objects: Object, GameObject, Component, Transform and
// MonoBehaviour, with only the members the game calls and the few the host needs. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal static List<(Object obj, float time)> doomed = new List<(Object, float)>();
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject can be copied here, since the original is read as one; Unity also
        /// copies a component together with its object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, (original as GameObject).transform.position, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = GameObject.Copy(original as GameObject, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            GameObject.Wake(copy.Hierarchy().ToList());
            return copy as T;
        }

        /// <summary>
        /// Takes effect at the end of the frame, or of the first frame t seconds on.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => doomed.Add((obj, Time.time + t));

        internal static void DestroyDue()
        {
            var due = doomed.FindAll(d => d.time <= Time.time);
            doomed.RemoveAll(d => d.time <= Time.time);
            due.ForEach(d => d.obj.Remove());
        }

        internal virtual void Remove() => destroyed = true;

        /// <summary>
        /// Components of type T on the active objects of the scene, in scene order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => SceneManager.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A new object joins the active scene, as in Unity.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            SceneManager.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable, and Awake to scripts
        /// that had not yet woken.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// The name is matched whole here, unlike Unity, which reads a name with slashes as a path.
        /// </summary>
        public static GameObject Find(string name) => SceneManager.objects.Find(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => SceneManager.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>
        /// For the host: takes the object and its children out of the scene, so that it serves as
        /// a prefab that only Instantiate brings in.
        /// </summary>
        public GameObject AsPrefab()
        {
            SceneManager.objects.RemoveAll(Hierarchy().Contains);
            return this;
        }

        internal IEnumerable<GameObject> Hierarchy() => new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Hierarchy()));

        internal void Send(string message, params object[] args) => components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send(message, args));

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.components.AddRange(original.components.Select(c => c.CopyTo(copy)));
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        internal static void Wake(List<GameObject> objects)
        {
            foreach (MonoBehaviour script in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                script.Send("Awake");
            }
        }

        internal override void Remove()
        {
            // No OnDestroy is sent here, unlike Unity, which sends it to each script of the
            // destroyed objects.
            foreach (GameObject g in Hierarchy())
                g.destroyed = true;
            SceneManager.objects.RemoveAll(g => g.destroyed);
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }

        internal override void Remove()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// No rotation or scale: the world position is the parent's plus the local one.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Keeps the world position; the child leaves its old parent's list.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public void StartCoroutine(IEnumerator routine) => Step(this, routine);

        static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                // A yield other than WaitForSeconds resumes at the current time, so a routine
                // started in Update runs its next step later in the same frame; Unity waits for
                // the next frame.
                if (routine.MoveNext())
                    routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void ResumeCoroutines()
        {
            // Only routines of destroyed objects are dropped here; Unity also stops them when the
            // object is deactivated.
            var due = routines.FindAll(r => r.resumeAt <= Time.time && !r.owner.gameObject.destroyed);
            routines.RemoveAll(r => r.resumeAt <= Time.time);
            due.ForEach(r => Step(r.owner, r.routine));
        }

        /// <summary>
        /// Calls a message such as Awake or Update by name, private ones too; an exception is
        /// logged and the frame goes on, as in Unity.
        /// </summary>
        internal void Send(string message, params object[] args)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class ScriptableObject : Object
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
