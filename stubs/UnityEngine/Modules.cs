// A plain stand-in for the Unity engine: UI, events, scenes, video and text.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }
    public class Slider : Behaviour { public float value; }
    public class Button : Behaviour { public UnityEvent onClick = new UnityEvent(); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public readonly string name;
        public readonly int buildIndex;
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        static string[] scenes = new string[0];
        static Scene active;
        static Scene? next;
        /// <summary>
        /// Unity's sceneLoaded passes a Scene and a LoadSceneMode; this one passes only the Scene.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        public static void SetBuildScenes(params string[] names) => scenes = names;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(scenes, sceneName));
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Length)
                Debug.LogError("The scene is not in the game's list of scenes");
            else
                next = new Scene(scenes[sceneBuildIndex], sceneBuildIndex);
        }

        internal static void Finish()
        {
            if (next == null) return;
            active = next.Value;
            next = null;
            foreach (var o in Engine.objects) o.destroyed = true;
            sceneLoaded?.Invoke(active);
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public double length;
        public double time;
        public bool isPlaying;

        /// <summary>
        /// Nothing here starts playback on its own, unlike Unity, where playOnAwake is true by
        /// default.
        /// </summary>
        public void Play() => isPlaying = true;
        void Update()
        {
            if (!isPlaying) return;
            time += Time.unscaledDeltaTime;
            if (time < length) return;
            isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour { public string text; }
}
