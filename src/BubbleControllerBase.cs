using UnityEngine;

/// <summary>
/// Sits on the "LEVEL EDITOR" object and holds the prefabs: bubbles in the order red, pink, blue,
/// green, yellow, rose and heroes in the order banana, carrot, pear, plum, as CreateLevel indexes
/// them.
/// </summary>
public class BubbleControllerBase : MonoBehaviour
{
    public static BubbleControllerBase instance { get; set; }

    public GameObject[] bubbles;
    public GameObject[] heroes;

    private void Awake()
    {
        instance = this;
    }
}
