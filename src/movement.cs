/*
 * Reads horizontal input and jump presses each frame and forwards them to con.Move on physics
 * steps, never asking for a crouch.
 */
using UnityEngine;

public class movement : MonoBehaviour
{
    public CharacterController2D con;

    float HorizontalMove = 0f;
    public float speed;

    bool jump = false;



    // Update is called once per frame
    void Update()
    {
        HorizontalMove = Input.GetAxisRaw("Horizontal");
        if (Input.GetButtonDown("Jump"))
        {
            // The flag stays set until the next FixedUpdate uses it, so a press on a frame with no
            // physics step is not lost.
            jump = true;

        }
    }

    private void FixedUpdate()
    {
        con.Move(HorizontalMove * speed * Time.fixedDeltaTime, false, jump);
        jump = false;
    }




}
