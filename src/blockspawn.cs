/*
 * On start, replaces itself with a copy of block if any collider overlaps a box of size vector2 at
 * its position; otherwise it just removes itself.
 */
using UnityEngine;

public class blockspawn : MonoBehaviour
{
    public GameObject block;
    public Vector2 vector2;
    public ContactFilter2D contactFilter;
    private int Int;
    void Start()
    {
        // The box is axis-aligned (angle 0) and tested on the default layers.
        if (Physics2D.OverlapBox(transform.position, vector2, 0))
        {
            Instantiate(block, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
