using UnityEngine;
using UnityEngine.UI;

public class Quit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void quit()
    {
        // Application.Quit has no effect in the editor, so the log is the only sign there.
        Application.Quit();
        Debug.Log("C parti ");
    }
}
