/*
 * On any trigger contact, this pickup adds heal to a health component's currentHealth, then
 * destroys itself whether or not one was found.
 */
using UnityEngine;

public class HEal : MonoBehaviour
{
    public float heal;

    void OnTriggerEnter2D(Collider2D collider2D)
    {
        health health = collider2D.GetComponent<health>();
        if (health != null)
        {
            health.currentHealth = health.currentHealth + heal;
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
