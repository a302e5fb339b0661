// Stand-in for Facebook: share and game request are logged; nothing is sent.
using UnityEngine;

public class FacebookScript : MonoBehaviour
{
    public static FacebookScript instance { get; set; }

    void Awake()
    {
        instance = this;
    }

    public void FacebookShare()
    {
        Debug.Log("Facebook stand-in: FacebookShare (nothing sent)");
    }

    public void FacebookGameRequest()
    {
        Debug.Log("Facebook stand-in: FacebookGameRequest (nothing sent)");
    }
}
