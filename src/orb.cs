/*
 * Removes the orb when a collider carrying a Build component touches it.
 */
using UnityEngine;

public class orb : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider2D)
    {
        Build build = collider2D.GetComponent<Build>();
        if (build != null)
        {
            Destroy(gameObject);
        }
    }
}
