/*
 * Loads the next scene by build index when this object's trigger touches the assigned goal
 * collider. It reloads the current scene when the object leaves the main camera's viewport.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerSceneLoader : MonoBehaviour
{
    [SerializeField] private Collider2D goal;


    private void OnTriggerEnter2D(Collider2D col)
    {
        // Only the one assigned collider counts; other triggers are ignored.
        if (col == goal)
        {
            //goto next scene
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

    private void LateUpdate()
    {
        //if player is off screen, reload the scene
        if (CheckIfOffScreen())
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    private bool CheckIfOffScreen()
    {
        Vector3 tempPos = Camera.main.WorldToViewportPoint(transform.position);

        // Viewport coordinates run from 0 to 1 across the visible screen, so for example an x of
        // -0.1 lies just past the left edge.
        if (tempPos.x < 0 || tempPos.x > 1 || tempPos.y < 0 || tempPos.y > 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
