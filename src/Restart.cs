/*
 * Public methods that reload the "lab" scene, load the "menu" scene, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour
{
    public void dieath()
    {
        SceneManager.LoadScene("lab");
    }

    public void exit()
    {
        Application.Quit();
    }

    public void Return1()
    {
        SceneManager.LoadScene("menu");
    }
}
