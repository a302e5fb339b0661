// Stand-in for the Unity engine's services: the frame loop, Time, Debug, Random, PlayerPrefs,
// Resources, Application and SceneManager, with only the members the game calls and the few the
// host needs (load a scene, run a frame). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// For the host: one frame is one fixed step of Time.deltaTime.
    /// </summary>
    public static class PlayerLoop
    {
        static int frames;

        public static void RunFrame()
        {
            SceneManager.LoadPending();
            Time.time = ++frames * Time.deltaTime;
            Call("FixedUpdate");
            Physics2D.Step();
            Call("Update");
            MonoBehaviour.ResumeCoroutines();
            Object.DestroyDue();
            SceneManager.LoadPending();
            Input.EndFrame();
        }

        static void Call(string message)
        {
            MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.enabled))
                script.Send(message);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace?.Split('\n')[0].Trim());
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    /// <summary>
    /// Ints in memory; Save writes them as key=value lines to the file that Open read.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string path;

        /// <summary>
        /// For the host: reads the saved prefs back at start.
        /// </summary>
        public static void Open(string file)
        {
            path = file;
            values.Clear();
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Contains('=')) : new string[0])
                values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
        }

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;

        public static void Save()
        {
            if (path != null)
                File.WriteAllLines(path, values.Select(v => v.Key + "=" + v.Value));
        }
    }

    /// <summary>
    /// Load reads Resources/PATH.json beside the program; null when there is none.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
            return (T)JsonSerializer.Deserialize(File.ReadAllText(file), typeof(T), options);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// Reachable when the machine has a network interface up.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static Scene active;
        static string pending;

        /// <summary>
        /// For the host: builds the named scene's objects; a scene it doesn't build loads empty.
        /// </summary>
        public static Action<string> build;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Replaces the scene's objects with the named scene's at the end of the frame.
        /// </summary>
        public static void LoadScene(string name) => pending = name;

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            Object.doomed.Clear();
            Physics2D.contacts.Clear();
            MonoBehaviour.routines.Clear();
            active = new Scene { name = pending };
            pending = null;
            build?.Invoke(active.name);
            GameObject.Wake(objects.ToList());
        }
    }
}
