/*
 * Loads the scene named in sceneSuivante when the player enters this trigger, and offers a button
 * handler that loads the scene named by quiteSceneString.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    [SerializeField] private string sceneSuivante;
    public string quiteSceneString;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Debug.Log("Changement de scène déclenché vers : " + sceneSuivante);
            SceneManager.LoadScene(sceneSuivante);
        }
    }
    public void QuitButton()
    {
        SceneManager.LoadScene(quiteSceneString);
    }
}
