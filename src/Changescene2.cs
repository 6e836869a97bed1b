/*
 * Button handler that loads the SceneOption scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Changescene2 : MonoBehaviour
{



    public void GoToSceneThree()
    {
        SceneManager.LoadScene("SceneOption");
    }


}
