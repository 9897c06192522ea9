// Stand-in for Unity's UI components (UnityEngine.UI), events (UnityEngine.Events) and scene
// manager (UnityEngine.SceneManagement). Nothing is laid out or drawn, and scenes are not files
// here: a load raises sceneLoaded, through which the host builds what the scene would hold.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            listeners.ForEach(call => call());
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding;
        public float spacing;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public RectOffset padding;
        public Vector2 cellSize;
        public Vector2 spacing;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The event fires at once, and in Single mode nothing is unloaded. Unity completes the
            // load on the next frame and destroys the old scene's objects.
            sceneLoaded?.Invoke(new Scene { name = sceneName }, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation();
        }

        internal static void Reset()
        {
            sceneLoaded = null;
        }
    }
}
