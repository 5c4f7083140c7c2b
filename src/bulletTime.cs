/*
 * On each physics step, eases Time.timeScale back toward 1 at a rate set by unslow, then drops it
 * to Timeslowfactor whenever a collider on layerMask is within slowRange.
 */
using UnityEngine;

public class bulletTime : MonoBehaviour
{
    public float Timeslowfactor;
    public float slowRange;
    public LayerMask layerMask;
    public float unslow;
    public float unslow2;
    public CharacterController2D characterController;
    void Start()
    {
       
    }

    private void FixedUpdate()
    {

        // The step uses unscaled time, so the slowdown does not slow its own recovery.
        Time.timeScale += (1f / unslow) * Time.unscaledDeltaTime;
        Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f);
        // This keeps each physics step at 0.02 s of real time; timeScale 0.5 gives 0.01.
        Time.fixedDeltaTime = Time.timeScale * .02f;
        // This offsets the shorter steps; at timeScale 0.5 the jump force becomes 1600.
        characterController.m_JumpForce = 800f / Time.timeScale;
        if (Physics2D.OverlapCircle(transform.position, slowRange, layerMask))
        {
            TimeSlow(Timeslowfactor);
        }



    }

    void TimeSlow(float TimeSlowdownFactor)
    {
        Time.timeScale = TimeSlowdownFactor;
        Time.fixedDeltaTime = Time.timeScale * .02f;
    }

}
