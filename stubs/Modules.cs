// Stand-in for the Unity engine (not the engine): events, UI, text and scenes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public int listenerCount => calls.Count;

        /// <summary>
        /// Calls each listener in order, skipping one whose target is a destroyed object.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                if (!(call.Target is Object o) || o)
                    call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        /// <summary>
        /// A click, as the event system would send it.
        /// </summary>
        public void Press()
        {
            if (interactable && gameObject.activeInHierarchy)
                onClick.Invoke();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// The start registers each scene's builder under its name, as build settings list scenes.
    /// </summary>
    public static class SceneManager
    {
        public static Dictionary<string, Func<GameObject>> scenes = new Dictionary<string, Func<GameObject>>();
        internal static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static void LoadScene(string sceneName, LoadSceneMode mode) => loaded[sceneName] = scenes[sceneName]();

        public static void UnloadSceneAsync(string sceneName)
        {
            if (loaded.Remove(sceneName, out GameObject root))
                Object.Destroy(root);
        }
    }
}
