// Stand-in for Unity's scene management, UI, Rendering, UnityEvents, TextMeshPro and the SimpleFileBrowser
// plug-in, not the real packages: only the members that the game's scripts and its start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex);

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static int? pending;
        private static Dictionary<int, Action> scenes;

        internal static void Start(Dictionary<int, Action> buildIndexes)
        {
            scenes = buildIndexes;
            sceneLoaded = null;
            Load(0);
        }

        // At the start of the next frame.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(buildIndex);

        internal static void Load(int index)
        {
            pending = null;
            List<GameObject> kept = GameObject.all.FindAll(o => o.kept);
            GameObject.all.Clear();
            Engine.coroutines.RemoveAll(c => !c.owner.gameObject.kept);
            scenes[index]();
            List<GameObject> loaded = new List<GameObject>(GameObject.all);
            GameObject.all.AddRange(kept);
            Engine.Wake(loaded);
            sceneLoaded?.Invoke(new Scene(index), LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action listeners;

        public void AddListener(Action call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T0>
    {
        private Action<T0> listeners;

        public void AddListener(Action<T0> call) => listeners += call;

        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class RawImage : Component
    {
        public Texture texture;
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Component
    {
        public int sortingOrder;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.Component
    {
        public string text;
        public readonly UnityEvent<string> onSubmit = new UnityEvent<string>();
    }
}

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        public enum PickMode { Files }

        public static bool Success { get; private set; }
        public static string[] Result { get; private set; }
        private static string defaultFilter;
        private static bool open;

        public static void SetDefaultFilter(string filter) => defaultFilter = filter;

        // Open until the host answers.
        public static IEnumerator WaitForLoadDialog(PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string loadButtonText)
        {
            // This stub ignores every argument, unlike SimpleFileBrowser, whose dialog uses the
            // pick mode, multi-selection, start path, file name, title and button text.
            open = true;
            Success = false;
            while (open)
                yield return null;
        }

        // The host's answer: a file's path, or null to cancel. False, and the dialog stays as it was, when none is
        // open or the file does not exist or lacks the default filter's extension.
        public static bool Answer(string path)
        {
            if (!open || path != null && (!File.Exists(path) || !path.EndsWith(defaultFilter, StringComparison.OrdinalIgnoreCase)))
                return false;
            open = false;
            Success = path != null;
            Result = new[] { path };
            return true;
        }
    }
}
