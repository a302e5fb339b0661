// Stand-in for the Unity engine's built-in components (Animator, AudioSource, Camera,
// Rigidbody2D) and the UI's Text, Image and Button, with only the members the game calls and the
// few the host reads. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the bools set on it.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        internal override Component CopyTo(GameObject owner)
        {
            Animator copy = (Animator)base.CopyTo(owner);
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Keeps the clips it played, for the host to print; a muted source plays silently.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public AudioClip clip { get; set; }
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() => played.Add(clip);
    }

    /// <summary>
    /// An orthographic camera of pixelWidth x pixelHeight pixels, centred on its position.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        float unitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(transform.position.x + (position.x - pixelWidth / 2f) * unitsPerPixel, transform.position.y + (position.y - pixelHeight / 2f) * unitsPerPixel, 0f);
        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3((position.x - transform.position.x) / unitsPerPixel + pixelWidth / 2f, (position.y - transform.position.y) / unitsPerPixel + pixelHeight / 2f, 0f);
    }

    public enum RigidbodyConstraints2D
    {
        None
    }

    /// <summary>
    /// Plain physics: no gravity and no bounce; the velocity moves the body each step.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public Vector2 velocity { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}
