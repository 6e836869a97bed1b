/*
 * Plays the assigned video at start and loads nextSceneName when playback reaches its end; if no
 * VideoPlayer is set, it logs an error and does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class VideoPlayerSceneManager : MonoBehaviour
{
    public VideoPlayer videoPlayer; 
    public string nextSceneName; 
    void Start()
    {
        if (videoPlayer == null)
        {
            Debug.LogError("No VideoPlayer assigned to the script!");
            return;
        }
        videoPlayer.loopPointReached += OnVideoEnd;
        videoPlayer.Play();
    }
    void OnVideoEnd(VideoPlayer vp)
    {
        SceneManager.LoadScene(nextSceneName);
    }
}
