/*
 * Turns to face the object named Player and fires boltprefab copies from firePoint1 at firerate
 * shots per second. Each shot is pushed along the fire point's up axis with an impulse of
 * bulletforce.
 */
using UnityEngine;

public class turret : MonoBehaviour
{

    public float bulletforce = 20f;
    public float firerate = 5;
    /// <summary>
    /// Starting at 1 means no shot fires before one second of game time.
    /// </summary>
    private float timetoshoot = 1;
    public Transform firePoint1;
    public GameObject boltprefab;
    Transform player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
            Quaternion lookRotation = Quaternion.LookRotation(player.position - transform.position, transform.TransformDirection(Vector3.up));
            // Keeping only the z and w parts leaves a turn about the z axis, so the turret stays
            // in the 2D plane.
            transform.rotation = new Quaternion(0, 0, lookRotation.z, lookRotation.w);



            if (Time.time >= timetoshoot)
            {
                // With firerate 5, the next shot comes 0.2 s later.
                timetoshoot = Time.time + 1f / firerate;
                Shoot();
            }
        }


    }

    void Shoot()
    {
        GameObject bolt = Instantiate(boltprefab, firePoint1.position, firePoint1.rotation);
        Rigidbody2D rb = bolt.GetComponent<Rigidbody2D>();
        rb.AddForce(firePoint1.up * bulletforce, ForceMode2D.Impulse);
    }
}
