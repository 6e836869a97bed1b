using UnityEngine;
using UnityEngine.UI;

public class QuitterMenuOption : MonoBehaviour
{
    //Option du menue pause quit

    public GameObject Panel;
    private bool visible;
    // Update is called once per frame
    void Update()
    {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
            // The flag starts false and tracks the panel itself, without reading the panel's
            // actual state.
            visible = !visible;
               Panel.SetActive (visible);
            }
    }


   
}
