/*
 * Removes each block object one second after it first becomes active.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject, 1f);
    }
}
