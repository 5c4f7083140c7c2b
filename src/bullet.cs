/*
 * A projectile that removes itself after timeTillDestroy seconds or on its first trigger contact,
 * spawning a one-second effect and damaging any health component it hits.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{
    public float damage;
    public float timeTillDestroy = 5;
    public GameObject effect;

    void Start()
    {
        Destroy(gameObject, timeTillDestroy);
    }

    void OnTriggerEnter2D(Collider2D collider2D)
    {
        Destroy(Instantiate(effect, transform.position, Quaternion.identity), 1f);
        health health = collider2D.GetComponent<health>();
        if (health != null)
        {
            health.TakeDamage(damage);
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
