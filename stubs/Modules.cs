// Stand-in for Unity (UnityEngine.Events, UnityEngine.SceneManagement, UnityEngine.UI).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke() => calls.ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0) => calls.ForEach(call => call(arg0));
    }
}

namespace UnityEngine.SceneManagement
{
    // Scenes are not files: the host builds the one whose name sceneLoaded hands it.
    public static class SceneManager
    {
        public static event Action<string> sceneLoaded;

        /// <summary>
        /// Loads during the call and passes only the name; Unity finishes loading in the next frame
        /// and passes a Scene and a mode.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            GameObject.all.ToList().ForEach(PlayerLoop.Kill);
            PlayerLoop.destroys.Clear();
            sceneLoaded?.Invoke(sceneName);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
    }

    public class Image : Behaviour
    {
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new();
    }
}
