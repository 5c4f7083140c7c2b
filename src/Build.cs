/*
 * Every frame, converts the mouse screen position to world space through cam and spawns a
 * BlockNorm copy at that point.
 */
using UnityEngine;

public class Build : MonoBehaviour
{
    public Camera cam;

    Vector2 mousePos;

    public GameObject BlockNorm;

    void Update()
    {
        mousePos = cam.ScreenToWorldPoint(Input.mousePosition);

        Instantiate(BlockNorm, mousePos, Quaternion.identity);

    }


    System.Collections.IEnumerator Block()
    {
        yield return new WaitForSeconds(2f);
    }

}
