using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers that load fixed scene names. Each name must be in the build settings.
/// </summary>
public class Changescene : MonoBehaviour
{
    // Font de changement de scene accéder au menu option

    public void GoToSceneTwo()
    {
        SceneManager.LoadScene("Generique");
    }
    public void GoToSceneThree()
    {
        SceneManager.LoadScene("SceneOption");
    }
    public void GoToSceneFour()
    {
        SceneManager.LoadScene("Menu");
    }




}
