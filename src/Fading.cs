using UnityEngine;

/// <summary>
/// Sits on "Main Camera" and fades the screen: alpha runs from 0 (clear) to 1 (black) in fadeTime
/// seconds once BeginFade(1) is called, and back with BeginFade(-1).
/// </summary>
public class Fading : MonoBehaviour
{
    public float fadeTime = 0.8f;
    [HideInInspector]
    public float alpha;

    int fadeDir;

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + fadeDir * Time.deltaTime / fadeTime);
    }

    /// <summary>
    /// Starts the fade and returns how long it takes.
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return fadeTime;
    }
}
