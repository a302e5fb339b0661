using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: loads a play scene, runs its frames, passes on pointer releases and button
/// presses, and prints what the screen shows.
/// </summary>
public static class Host
{
    /// <summary>
    /// Loads the scene and runs its first frame; for "main" the stage is stored as the map scene
    /// would store it. The seed fixes the colours of the throw bubbles.
    /// </summary>
    public static void Start(string scene, int stage, int seed)
    {
        SceneManager.build = Scenes.Build;
        UnityEngine.Random.InitState(seed);
        if (scene == "main")
        {
            PlayerPrefs.SetInt("currentStage", stage);
            PlayerPrefs.Save();
        }
        SceneManager.LoadScene(scene);
        PlayerLoop.RunFrame();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            PlayerLoop.RunFrame();
    }

    /// <summary>
    /// Releases the pointer at the world point (x, y) for one frame.
    /// </summary>
    public static void Throw(float x, float y)
    {
        Input.ReleasePointer(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f)));
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// Presses the button wired to the controller's public method of that name, then runs a frame.
    /// </summary>
    public static void Click(string method)
    {
        typeof(BubblesController).GetMethod(method, Type.EmptyTypes).Invoke(BubblesController.instance, null);
        PlayerLoop.RunFrame();
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("scene " + SceneManager.GetActiveScene().name + ", time " + Time.time.ToString("0.00") + "\n");
        BubblesController controller = UnityEngine.Object.FindObjectsOfType<BubblesController>().FirstOrDefault();
        if (controller == null)
            return screen.ToString();
        FieldInfo[] fields = typeof(BubblesController).GetFields();
        screen.Append("texts:").AppendJoin("", fields.Where(f => f.FieldType == typeof(Text) && ((Text)f.GetValue(controller)).text != null).Select(f => " " + f.Name + "=" + ((Text)f.GetValue(controller)).text)).Append(" currentLevel=" + controller.currentLevel + "\n");
        screen.Append("progress bar: " + controller.contentProgressBar.fillAmount.ToString("0.00") + "\n");
        screen.Append("active:").AppendJoin("", fields.Where(f => f.FieldType == typeof(GameObject) && GameObject.Find(((GameObject)f.GetValue(controller)).name) != null).Select(f => " " + f.Name));
        screen.Append("\nanimators:").AppendJoin("", UnityEngine.Object.FindObjectsOfType<Animator>().SelectMany(a => a.bools.Where(b => b.Value).Select(b => " " + a.name + "." + b.Key)));
        screen.Append(controller.rewardedVideoAdsBtn.interactable ? "\n" : " (rewarded ad button disabled)\n");
        foreach (Fading fading in UnityEngine.Object.FindObjectsOfType<Fading>().Where(f => f.alpha > 0f))
            screen.Append("fade: " + fading.alpha.ToString("0.00") + "\n");
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.played.Count > 0))
        {
            screen.Append("sounds: " + string.Join(", ", source.played.Select(c => c.name)) + (source.mute ? " (muted)\n" : "\n"));
            source.played.Clear();
        }
        GameObject[] bubbles = GameObject.FindGameObjectsWithTag("bubble");
        screen.Append("throw:").AppendJoin("", bubbles.Where(b => b.name.EndsWith("_throw") || b.name.EndsWith("_nextbubble")).Select(b => " " + Place(b))).Append('\n');
        screen.Append("field:").AppendJoin("", bubbles.Where(b => !b.name.EndsWith("_throw") && !b.name.EndsWith("_nextbubble")).Select(b => "\n  " + Place(b))).Append('\n');
        screen.Append("heroes:").AppendJoin("", GameObject.FindGameObjectsWithTag("hero").Select(h => " " + Place(h))).Append('\n');
        return screen.ToString();
    }

    static string Place(GameObject g)
    {
        return g.name + " (" + g.transform.position.x.ToString("0.00") + ", " + g.transform.position.y.ToString("0.00") + ")";
    }
}
