// Stand-in for the Unity engine's modules: UI, the audio mixer, scene loading, and Unity Ads, an ad
// service that here is always ready and reports every ad as watched to the end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override Component Copy()
        {
            Button b = (Button)base.Copy();
            b.onClick = new ButtonClickedEvent();
            return b;
        }

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void RemoveAllListeners() { listeners.Clear(); }
            public void Invoke() { listeners.ToList().ForEach(l => l()); }
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is returned, where Unity returns false for a parameter the
        /// mixer does not expose; GetFloat here finds only names set earlier.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int? pending;
        internal static bool loading;

        // The host registers each scene's builder under its build index.
        public static void Register(int index, Action build) { scenes[index] = build; }

        public static void LoadScene(int index) { pending = index; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            int index = pending.Value;
            pending = null;
            GameObject.all.ToList().ForEach(Object.DestroyNow);
            PlayerLoop.Clear();
            loading = true;
            scenes[index]();
            loading = false;
            foreach (GameObject g in GameObject.all.ToList())
                if (g.transform.parent == null && g.activeSelf) GameObject.Activate(g, true);
            PlayerLoop.StartPass();
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get { return true; } }
        public static bool IsReady(string placementId) { return true; }
        /// <summary>
        /// The callback runs at once, inside Show, whereas Unity Ads reports the result only after
        /// the ad closes.
        /// </summary>
        public static void Show(string placementId, ShowOptions options) { options.resultCallback?.Invoke(ShowResult.Finished); }
    }
}
