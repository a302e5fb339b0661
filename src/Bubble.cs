using UnityEngine;

/// <summary>
/// A bubble of the field, or one waiting to be thrown. On a pointer release the one named
/// "_throw" flies toward the pointer; the first field bubble it touches stops it, and it joins the
/// field and marks the matched group that the controller then clears or puts back.
/// </summary>
public class Bubble : MonoBehaviour
{
    public bool isBubbleForThrown;
    public bool isBubbleChecked;

    bool isFlying;

    void Update()
    {
        BubblesController controller = BubblesController.instance;
        if (Input.GetMouseButtonUp(0) && name.EndsWith("_throw") && controller.throwNewBubble && !controller.pause)
        {
            Vector2 target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GetComponent<CircleCollider2D>().enabled = true;
            GetComponent<Rigidbody2D>().velocity = (target - (Vector2)transform.position).normalized * controller.speedThrow;
            isFlying = true;
            controller.throwNewBubble = false;
            controller.numberOfBubbleThrown++;
            controller.numberOfBubblesText.text = controller.numberOfBubbleThrown + "/" + controller.numberOfBubbleForThrowing;
            controller.PlaySound(controller.throwBubble);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!isFlying || collision.gameObject.tag != "bubble")
            return;
        BubblesController controller = BubblesController.instance;
        isFlying = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        isBubbleForThrown = false;
        name = controller.currentBubble;
        transform.SetParent(GameObject.Find("Bubbles").transform);
        controller.PlaySound(controller.bubbleTouch);
        MarkMatchedGroup(name);
        controller.generateNewBubble = true;
        controller.timer = Time.time + 0.1f;
        controller.throwNewBubble = true;
    }

    /// <summary>
    /// Names this bubble and every bubble of its colour connected to it "target" and sets their
    /// isBubbleChecked; bubbles connect where their colliders meet.
    /// </summary>
    void MarkMatchedGroup(string colour)
    {
        name = "target";
        isBubbleChecked = true;
        foreach (Collider2D touching in Physics2D.OverlapCircleAll(transform.position, GetComponent<CircleCollider2D>().radius))
        {
            Bubble bubble = touching.GetComponent<Bubble>();
            if (bubble != null && !bubble.isBubbleChecked && bubble.name == colour)
                bubble.MarkMatchedGroup(colour);
        }
    }
}
