using UnityEngine;

public class Deathbox : MonoBehaviour
{
   
    public Vector2 respawnPoint; // Reference to the respawn point, set in Unity inspector
    /// <summary>
    /// Hides Component.transform. After a trigger it holds the entering object's transform, not
    /// this one's.
    /// </summary>
    private new Transform transform;
    public Transform transform1;
    public Transform transform2;

    void OnTriggerEnter2D(Collider2D collider)// If an object enters the trigger
    {
         transform = collider.GetComponent<Transform>(); // Get the transform component of the object entering the trigger

        if (transform != null) // If the object has a transform
        {
            // Any collider entering the trigger is moved, not only the player.
            transform.position = respawnPoint; // Set the position of that object to the respawn point
            transform1.rotation = Quaternion.identity;
            transform2.rotation = Quaternion.Euler(0f, 0f, -90f);

        }
    }
}
