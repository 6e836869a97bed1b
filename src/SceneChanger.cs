/*
 * Loads nextSceneName delay seconds after Start, 180 by default; if the name is empty, it only
 * logs a warning.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    [SerializeField]
    private float delay = 180f;

    [SerializeField] 
    private string nextSceneName; 

    void Start()
    {
        Invoke("ChangeScene", delay);
    }

    private void ChangeScene()
    {
        if (!string.IsNullOrEmpty(nextSceneName))
        {
            SceneManager.LoadScene(nextSceneName);
        }
        else
        {
            Debug.LogWarning("Nom de la scène suivante non défini !");
        }
    }
}
