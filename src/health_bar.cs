/*
 * Drives five heart Animators from the exact value of health.currentHealth, setting each heart's
 * "health lost" bool. For a value n from 0 to 5, hearts 1 through 5 − n show as lost and the rest
 * show as full. This runs in two passes each frame: the first marks the lost hearts and the second
 * clears the ones above them.
 */
using UnityEngine;

public class health_bar : MonoBehaviour
{
    public Animator heart1;
    public Animator heart2;
    public Animator heart3;
    public Animator heart4;
    public Animator heart5;
    public health health;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
            // Each == test matches only an exact whole value, so a value such as 2.5 or 7 leaves
            // every heart as it was.
            if (health.currentHealth == 4)
            {
            
                heart1.SetBool("health lost", true);

            }
            if (health.currentHealth == 3)
            {

                heart2.SetBool("health lost", true);
                heart1.SetBool("health lost", true);

            }
            if (health.currentHealth == 2)
            {

                heart3.SetBool("health lost", true);
                heart1.SetBool("health lost", true);
                heart2.SetBool("health lost", true);

            }
            if(health.currentHealth == 1)
            {

                heart2.SetBool("health lost", true);
                heart3.SetBool("health lost", true);
                heart4.SetBool("health lost", true);
                heart1.SetBool("health lost", true);

            }
            if (health.currentHealth == 0)
            {

                heart1.SetBool("health lost", true);
                heart2.SetBool("health lost", true);
                heart3.SetBool("health lost", true);
                heart4.SetBool("health lost", true);
                heart5.SetBool("health lost", true);

            }
            // A full value of 5 restores all five hearts at once.
            if (health.currentHealth == 5)
            {

                heart1.SetBool("health lost", false);
                heart2.SetBool("health lost", false);
                heart3.SetBool("health lost", false);
                heart4.SetBool("health lost", false);
                heart5.SetBool("health lost", false);

            }
        
            // The second pass refills the hearts above the lost ones. Healing from 2 to 4 clears
            // hearts 2 and 3, which were lost at 2, while heart1 stays lost.
            if (health.currentHealth == 4)
            {

                heart2.SetBool("health lost", false);
                heart3.SetBool("health lost", false);
                heart4.SetBool("health lost", false);
                heart5.SetBool("health lost", false);

            }
            if (health.currentHealth == 3)
            {

                heart3.SetBool("health lost", false);
                heart4.SetBool("health lost", false);
                heart5.SetBool("health lost", false);

            }
            if (health.currentHealth == 2)
            {

                heart4.SetBool("health lost", false);
                heart5.SetBool("health lost", false);

            }
            if(health.currentHealth == 1)
            {

                heart5.SetBool("health lost", false);

            }



    }
}
