// Stand-in for Unity (not Unity itself): scene loading, resources, PlayerPrefs in
// PlayerPrefs.txt, and the device and application facts that the scripts read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    // Loads happen at the end of the frame: every scene object is destroyed, the name changes and
    // sceneLoaded lets the host build the scene.
    public static class SceneManager
    {
        // The host's build list: LoadScene(i) loads buildList[i].
        public static string[] buildList = new string[0];
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        static Scene active;
        static string pending;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            if (Array.IndexOf(buildList, sceneName) < 0)
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it is not in the build list");
                return;
            }
            pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(buildList[sceneBuildIndex]);
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            Engine.Clear();
            active.name = pending;
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName
        {
            get { return SceneManager.GetActiveScene().name; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName; }
        }
    }

    // An asset is a blank GameObject, made on first load and cached; it is not in the scene.
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            GameObject asset;
            if (!assets.TryGetValue(path, out asset))
            {
                assets[path] = asset = new GameObject(path, false);
            }
            return asset;
        }
    }

    // One key=value a line in PlayerPrefs.txt in the working directory, read on first use and
    // written by Save.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> loaded;

        static Dictionary<string, string> values
        {
            get
            {
                if (loaded == null)
                {
                    loaded = new Dictionary<string, string>();
                    foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                    {
                        int split = line.IndexOf('=');
                        if (split > 0)
                        {
                            loaded[line.Substring(0, split)] = line.Substring(split + 1);
                        }
                    }
                }
                return loaded;
            }
        }

        public static int GetInt(string key)
        {
            int value;
            return values.ContainsKey(key) && int.TryParse(values[key], out value) ? value : 0;
        }

        public static string GetString(string key)
        {
            return values.ContainsKey(key) ? values[key] : "";
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value.ToString();
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
