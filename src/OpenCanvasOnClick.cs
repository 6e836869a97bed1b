using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OpenCanvasOnClick : MonoBehaviour
{
    [SerializeField] private GameObject canvasToOpen;  // Le Canvas à ouvrir
    [SerializeField] private Button openButton;        // Le bouton déclencheur

    /// <summary>
    /// Both references are optional, and a missing canvas or button is skipped.
    /// </summary>
    private void Start()
    {
        // Désactive le Canvas au début (optionnel)
        if (canvasToOpen != null)
            canvasToOpen.SetActive(false);

        // Vérifie que le bouton est attaché
        if (openButton != null)
        {
            // The listener is added at runtime, so the button's inspector OnClick list can stay
            // empty.
            openButton.onClick.AddListener(OpenCanvas);  // Ajoute l'action au clic
        }
    }

    private void OpenCanvas()
    {
        if (canvasToOpen != null)
            canvasToOpen.SetActive(true);  // Active le Canvas
    }
}
