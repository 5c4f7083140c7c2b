/*
 * Holds a float health value that starts at maxhealth. TakeDamage lowers it and pickups raise it
 * directly. Each frame it is capped at maxhealth. At zero or below, the object is destroyed and
 * the assigned game-over texts, buttons and images are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class health : MonoBehaviour
{
    public float maxhealth;
    public float currentHealth;
    public Text text;
    public Text text1;
    public Button button;
    public Text text12;
    public Button button2;
    public AudioSource audio;
    public Image image1;
    public Image image12;

    // Start is called before the first frame update
    void Start()
    {
        
        currentHealth = maxhealth;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (currentHealth > maxhealth)
        {
            currentHealth = maxhealth;
        }
        if (currentHealth <= 0)
        {
            // Destroy takes effect at the end of the frame, so the UI lines below still run.
            Destroy(gameObject);
            text.enabled = true;
            text1.enabled = true;
            button.enabled = true;
            text12.enabled = true;
            button2.enabled = true;
            image1.enabled = true;
            image12.enabled = true;
        }
    }

    public void TakeDamage(float Damage)
    {
        // The hit sound plays on every call, even for zero damage.
        audio.Play();
        currentHealth -= Damage;
    }
}
