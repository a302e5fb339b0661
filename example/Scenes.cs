using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the play scenes in code, as the editor would have saved them: the objects the controller
/// finds by name, its inspector fields and the prefabs. Other scenes ("map", "menu") load empty.
/// </summary>
public static class Scenes
{
    // The prefab order that CreateLevel's indexes name.
    static readonly string[] colours = { "red", "pink", "blue", "green", "yellow", "rose" };
    static readonly string[] heroes = { "banana", "carrot", "pear", "plum" };

    public static void Build(string scene)
    {
        if (scene != "main" && scene != "endless")
            return;
        bool endless = scene == "endless";
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>().orthographicSize = 13.5f;
        camera.AddComponent<Fading>();
        camera.AddComponent<CameraController>();
        new GameObject("ServicesManager").AddComponent<ServicesManager>();
        new GameObject("FacebookScript").AddComponent<FacebookScript>();
        new GameObject("BackgroundMusic").AddComponent<AudioSource>();
        new GameObject("Character").AddComponent<Animator>();
        new GameObject("bottom_border").transform.position = new Vector3(0f, -10f, 0f);

        BubbleControllerBase editor = new GameObject("LEVEL EDITOR").AddComponent<BubbleControllerBase>();
        editor.bubbles = Array.ConvertAll(colours, c => Prefab(c, "bubble", typeof(Bubble)));
        editor.heroes = Array.ConvertAll(heroes, h => Prefab(h, "hero", typeof(Hero)));

        Transform stage = new GameObject("Stage").transform;
        Transform bubbles = new GameObject("Bubbles").transform;
        bubbles.SetParent(stage);
        new GameObject("Heroes").transform.SetParent(stage);
        GameObject border = new GameObject(endless ? "border_top" : "top_border");
        border.transform.SetParent(stage);
        border.transform.position = new Vector3(0f, endless ? 12.75f : 8f, 0f);

        BubblesController controller = new GameObject("BubblesController").AddComponent<BubblesController>();
        controller.gameObject.AddComponent<AudioSource>();
        controller.priceForPlus5Moves = 50;
        controller.speedThrow = 15f;
        controller.numberTargets = 1;
        controller.numberOfBubbleForThrowing = 30;
        controller.scoreForOneDestroyedBubble = 10;
        controller.topBorder = border;
        controller.youLosePannel = new GameObject("youLosePannel");
        controller.youLosePannel.AddComponent<Animator>();
        if (endless)
        {
            // The endless field: four rows whose top row sits at 11; the clone holds the two rows
            // that go above the top row once it has crept down to 9.573.
            Fill(bubbles, editor.bubbles, 11f, 0, 4);
            GameObject clone = new GameObject("bubblesClone");
            Fill(clone.transform, editor.bubbles, 9.573f, -2, 0);
            controller.bubblesClone = clone.AsPrefab();
        }
        foreach (FieldInfo field in typeof(BubblesController).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(controller, new AudioClip { name = field.Name });
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
                field.SetValue(controller, new GameObject(field.Name).AddComponent(field.FieldType));
            else if (field.FieldType == typeof(GameObject) && field.GetValue(controller) == null)
            {
                // The backgrounds of the panels start hidden.
                GameObject panel = new GameObject(field.Name);
                panel.SetActive(false);
                field.SetValue(controller, panel);
            }
        }
    }

    static GameObject Prefab(string name, string tag, Type script)
    {
        GameObject prefab = new GameObject(name) { tag = tag };
        prefab.AddComponent(script);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<CircleCollider2D>().radius = 0.82f;
        prefab.AddComponent<Animator>();
        return prefab.AsPrefab();
    }

    /// <summary>
    /// Rows 1.35 apart below y, every other one shifted by half a bubble, in blocks of two colours.
    /// </summary>
    static void Fill(Transform parent, GameObject[] prefabs, float y, int fromRow, int toRow)
    {
        for (int row = fromRow; row < toRow; row++)
        {
            for (int i = 0; i < 7 - (row & 1); i++)
            {
                GameObject bubble = UnityEngine.Object.Instantiate(prefabs[(i / 2 + (row + 2) / 2) % 4]);
                bubble.transform.position = new Vector3(-4.8f + 0.8f * (row & 1) + 1.6f * i, y - 1.35f * row, 0f);
                bubble.transform.SetParent(parent);
            }
        }
    }
}
