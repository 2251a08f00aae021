// A stand-in for the Unity engine, not the engine: its UI parts and scene loading, with only the
// members that the game's scripts and the player call.
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }

    /// <summary>Its onClick is wired to a handler by the scene, as a Unity scene does.</summary>
    public class Button : Component
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every object is destroyed and the scene's builder runs.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
