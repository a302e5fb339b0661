using UnityEngine;

/// <summary>
/// A hero held by the bubbles around it. Once no bubble touches it any more it is saved: the
/// controller counts and shows it, and the hero leaves the field.
/// </summary>
public class Hero : MonoBehaviour
{
    private void FixedUpdate()
    {
        foreach (Collider2D touching in Physics2D.OverlapCircleAll(transform.position, GetComponent<CircleCollider2D>().radius))
        {
            if (touching.CompareTag("bubble"))
                return;
        }
        BubblesController controller = BubblesController.instance;
        controller.numberTargetsSaved++;
        controller.numberOfTargetsText.text = controller.numberTargetsSaved + "/" + controller.numberTargets;
        Destroy(gameObject);
    }
}
