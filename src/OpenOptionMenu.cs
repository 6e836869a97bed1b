/*
 * Escape toggles the options panel. While the panel is open, the game is paused, the cursor is
 * freed and the slider shows the saved volume. Closing the panel saves the slider value to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;


public class OpenOptionMenu : MonoBehaviour
{
    public GameObject gameObject;
    public Slider slideVolume;
    public AudioSource[] audios;
    
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        
        {
            gameObject.SetActive(!gameObject.activeSelf);
            if(gameObject.activeSelf)
            {
                
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
                Time.timeScale = 0;
                slideVolume.value = PlayerPrefs.GetFloat("volume",1);
            }
            else
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                Time.timeScale = 1;
                PlayerPrefs.SetFloat("volume", slideVolume.value);
            }
        }
        // Every frame, each listed audio source takes the saved volume, so slider changes take
        // effect only once the panel is closed.
        foreach (var audio in audios)
        {
                audio.volume = PlayerPrefs.GetFloat("volume", 1);
            }
    }
   
}
