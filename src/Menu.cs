/*
 * Button handler that loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Menu : MonoBehaviour
{


    public void ChangeToMenu()
    {
        SceneManager.LoadScene("Menu");
    }
}
