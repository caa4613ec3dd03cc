// Stand-in for the game engine (Unity): scenes and the scene manager. Scenes are built by code that
// the host registers by name, as the engine would load them from its scene files.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal sealed class Data
        {
            public readonly string name;
            public bool loaded;
            public Data(string name) { this.name = name; }
        }

        internal readonly Data m_Data;
        internal Scene(Data data) { m_Data = data; }

        public string name { get { return m_Data?.name; } }
        public bool isLoaded { get { return m_Data != null && m_Data.loaded; } }
        /// <summary>
        /// Only a loaded scene counts as valid here; in the engine a scene can be valid before it
        /// has finished loading.
        /// </summary>
        public bool IsValid() { return isLoaded; }

        /// <summary>The scene's root objects, inactive ones too.</summary>
        public GameObject[] GetRootGameObjects()
        {
            Data data = m_Data;
            return Engine.AllObjects().Where(go => go.transform.parent == null && data != null && go.m_Scene == data).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return m_Data == null ? 0 : m_Data.GetHashCode(); }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        /// <summary>The build settings' scene list: the scenes in the order the host registered them.</summary>
        internal static readonly List<string> s_BuildOrder = new List<string>();
        internal static readonly List<Scene.Data> s_Loaded = new List<Scene.Data>();
        internal static readonly Scene.Data s_DontDestroy = new Scene.Data("DontDestroyOnLoad") { loaded = true };
        internal static Scene.Data s_Active;

        public static int sceneCount { get { return s_Loaded.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene(s_Loaded[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(s_Loaded.FirstOrDefault(s => s.name == name)); }
        public static Scene GetActiveScene() { return new Scene(s_Active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) return false;
            s_Active = scene.m_Data;
            return true;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (!scene.IsValid()) throw new ArgumentException("Scene to move to is invalid.");
            if (go.transform.parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
            go.m_Scene = scene.m_Data;
        }

        /// <summary>Unloads every loaded scene and loads this one, at the end of the frame; objects
        /// kept with DontDestroyOnLoad stay.</summary>
        public static void LoadScene(string sceneName)
        {
            // An unknown name throws here, where the engine only logs an error and loads nothing;
            // the build index overload likewise throws for an index outside the list.
            if (!s_Builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            Engine.s_PendingLoad = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(s_BuildOrder[sceneBuildIndex]); }

        internal static Scene.Data Load(string name)
        {
            var data = new Scene.Data(name);
            s_Loaded.Add(data);
            if (s_Active == null) s_Active = data;
            Engine.s_Loading = data;
            try { s_Builders[name](); }
            finally { Engine.s_Loading = null; }
            data.loaded = true;
            foreach (GameObject root in new Scene(data).GetRootGameObjects()) Engine.Wake(root);
            return data;
        }

        internal static void LoadSingle(string name)
        {
            foreach (Scene.Data scene in s_Loaded)
            {
                foreach (GameObject root in new Scene(scene).GetRootGameObjects()) Engine.DestroyNow(root);
                scene.loaded = false;
            }
            Clear();
            Load(name);
        }

        internal static void Clear()
        {
            s_Loaded.Clear();
            s_Active = null;
        }
    }
}
