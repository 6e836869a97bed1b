/*
 * Reloads the current scene by name when the player enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LeGrandVide : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
