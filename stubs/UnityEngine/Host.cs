// Engine stand-in, host part: what the Unity program itself does and has no public API for. Runs frames,
// resets the world for a test, loads the data assets from src/Data, builds a component with its
// serialized references filled the way a scene would, and prints the active Texts ("the screen").
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;
        static readonly Dictionary<string, ScriptableObject> assets = new Dictionary<string, ScriptableObject>();
        static readonly List<GameObject> prefabs = new List<GameObject>();

        /// <summary>Where the data assets are read from (the Data folder beside the program).</summary>
        public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

        public static string ProductName { get { return Application.productName; } set { Application.productName = value; } }

        /// <summary>Every line written by Debug.Log and friends (and Application.OpenURL) since the last Reset.</summary>
        public static IReadOnlyList<string> Log { get { lock (Debug.Lines) return Debug.Lines.ToArray(); } }

        /// <summary>The clips an AudioSource has played (Play and PlayOneShot), oldest first.</summary>
        public static IReadOnlyList<AudioClip> Played(AudioSource source) => source.played.ToArray();

        /// <summary>Rays hit the colliders' boxes while set (Physics.Raycast); off after Reset: rays hit nothing.</summary>
        public static bool Raycasts { get { return Physics.castRays; } set { Physics.castRays = value; } }

        public static void Frame(float dt = FrameTime) => World.Frame(dt);

        public static void Run(float seconds, float dt = FrameTime)
        {
            for (float t = 0f; t < seconds - dt * 0.01f; t += dt) World.Frame(dt);
        }

        /// <summary>Runs frames until the condition holds or the time is up; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float dt = FrameTime)
        {
            for (float t = 0f; t <= maxSeconds; t += dt)
            {
                if (condition()) return true;
                World.Frame(dt);
            }
            return condition();
        }

        /// <summary>Raised by Reset: the outside packages' stand-ins drop what they held for the old run.</summary>
        public static event Action Resetting;

        /// <summary>A new program run: no objects, no assets, time at zero, PlayerPrefs read again from their file.</summary>
        public static void Reset()
        {
            World.Clear();
            Physics.castRays = false;
            assets.Clear();
            prefabs.Clear();
            SceneManager.Reset();
            Time.Reset();
            PlayerPrefs.Forget();
            Input.Axes.Clear();
            lock (Debug.Lines) Debug.Lines.Clear();
            Resetting?.Invoke();
        }

        /// <summary>Quits the program as Unity does: the loaded assets get OnDisable.</summary>
        public static void Quit()
        {
            foreach (var asset in assets.Values) Messages.Call(asset, "OnDisable");
        }

        public static void LoadScene(string name) => SceneManager.Load(name);

        /// <summary>The data asset of the type, read from Data/TypeName.json the first time (fields first, then OnEnable).</summary>
        public static T Asset<T>() where T : ScriptableObject => (T)Asset(typeof(T));

        public static ScriptableObject Asset(Type type) => Asset(type, type.Name, type.Name);

        /// <summary>One of several data assets of the type, by its asset name: Data/TypeName/name.json,
        /// for a scene's field to be given the named one as the editor gives it.</summary>
        public static T Asset<T>(string name) where T : ScriptableObject => (T)Asset(typeof(T), name, Path.Combine(typeof(T).Name, name));

        static ScriptableObject Asset(Type type, string name, string path)
        {
            if (assets.TryGetValue(path, out var found)) return found;
            var file = Path.Combine(DataFolder, path + ".json");
            if (!File.Exists(file)) return null;
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = name;
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            assets[path] = asset;
            Messages.Call(asset, "OnEnable");
            return asset;
        }

        public static T Build<T>(params string[] prefabFields) where T : Component => (T)Build(typeof(T), prefabFields);

        /// <summary>A new object with the component, its serialized references filled as a scene would
        /// hold them: null Component/GameObject fields get new child objects (fields whose name says
        /// prefab, or that are named, get an inactive built prefab), plain [Serializable] classes new
        /// instances, assets the loaded data; then Awake and OnEnable run.</summary>
        public static Component Build(Type type, params string[] prefabFields)
        {
            var go = new GameObject(type.Name, true);
            var c = Fill(go, type, new List<Component>(), prefabFields);
            go.FinishClone();
            return c;
        }

        /// <summary>Adds the component to an existing object (one holding several scripts, as a scene's
        /// player does), its serialized references filled as Build fills them; Awake and OnEnable run
        /// if the object is active (build on an inactive object, then SetActive(true), to wake all in order).</summary>
        public static T Add<T>(GameObject go, params string[] prefabFields) where T : Component
        {
            var c = (T)Fill(go, typeof(T), new List<Component>(), prefabFields);
            go.FinishClone();
            if (go.activeInHierarchy) foreach (var added in go.components.ToArray()) World.Wake(added);
            return c;
        }

        /// <summary>A prefab asset: a built object that is never active in the scene, only instantiated.</summary>
        public static T Prefab<T>(string name = null) where T : Component =>
            (T)BuildPrefab(name ?? typeof(T).Name, typeof(T), new List<Component>(), new string[0]);

        static Component BuildPrefab(string name, Type type, List<Component> path, string[] prefabFields)
        {
            var go = new GameObject(name, true);
            go.isPrefab = true;
            var c = Fill(go, type, path, prefabFields);
            go.pending = false;
            prefabs.Add(go);
            return c;
        }

        /// <summary>A prefab asset by name, as PhotonNetwork.Instantiate and Resources find them.</summary>
        public static GameObject FindPrefab(string name) => prefabs.FirstOrDefault(p => p && p.name == name);

        static Component Fill(GameObject go, Type type, List<Component> path, string[] prefabFields)
        {
            if (typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type) || type == typeof(RectTransform)
                || type.GetCustomAttributes<RequireComponent>(true).Any(r => typeof(Graphic).IsAssignableFrom(r.m_Type0)))
                go.ReplaceTransform(new RectTransform());
            foreach (var req in type.GetCustomAttributes<RequireComponent>(true))
                if (go.GetComponent(req.m_Type0) == null && !typeof(Transform).IsAssignableFrom(req.m_Type0)) go.AttachRaw((Component)Activator.CreateInstance(req.m_Type0, true));
            var c = typeof(Transform).IsAssignableFrom(type) ? go.transform : (Component)Activator.CreateInstance(type, true);
            if (!(c is Transform)) go.AttachRaw(c);
            if (c is Button)
            {
                // A button made in the editor has its label as a child Text.
                var label = new GameObject("Text", true);
                label.ReplaceTransform(new RectTransform());
                label.AttachRaw(new Text());
                label.transform.SetParent(go.transform, false);
            }
            if (path.Count < 4)
            {
                path.Add(c);
                FillFields(c, go, path, prefabFields);
                path.RemoveAt(path.Count - 1);
            }
            return c;
        }

        static void FillFields(object target, GameObject owner, List<Component> path, string[] prefabFields)
        {
            foreach (var f in Serialization.SerializedFields(target.GetType()))
            {
                var value = f.GetValue(target);
                var t = f.FieldType;
                if (value != null && !(value is Object o && !o)) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (Serialization.IsPlainClass(t))
                {
                    var plain = Activator.CreateInstance(t, true);
                    f.SetValue(target, plain);
                    if (path.Count < 4) FillFields(plain, owner, path, prefabFields);
                }
                else if (typeof(ScriptableObject).IsAssignableFrom(t)) f.SetValue(target, Asset(t));
                else if (t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(Texture2D) || t == typeof(Texture))
                {
                    var art = (Object)Activator.CreateInstance(t == typeof(Texture) ? typeof(Texture2D) : t, true);
                    art.name = f.Name;
                    f.SetValue(target, art);
                }
                // The editor cannot set a hidden field, so a scene holds no reference there.
                else if ((t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && f.GetCustomAttribute<HideInInspector>() == null)
                    f.SetValue(target, Reference(f, t, owner, path, prefabFields));
            }
        }

        static object Reference(FieldInfo f, Type t, GameObject owner, List<Component> path, string[] prefabFields)
        {
            bool prefab = f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || prefabFields.Contains(f.Name);
            Type made = t == typeof(GameObject) ? typeof(Transform) : t;
            if (made.IsAbstract) return null;
            if (!prefab)
            {
                var ancestor = path.FirstOrDefault(p => made.IsInstanceOfType(p) && !(p is Transform));
                if (ancestor != null) return t == typeof(GameObject) ? (object)ancestor.gameObject : ancestor;
            }
            Component c;
            if (prefab) c = BuildPrefab(f.Name, made, path, prefabFields);
            else
            {
                var child = new GameObject(f.Name, true);
                c = Fill(child, made, path, prefabFields);
                child.transform.SetParent(owner.transform, false);
            }
            return t == typeof(GameObject) ? (object)c.gameObject : c;
        }

        /// <summary>The screen: every active Text of the scene, one "name: text" line each, in hierarchy order.</summary>
        public static string Screen()
        {
            var lines = new List<string>();
            foreach (var root in World.Roots)
                foreach (var t in root.transform.SelfAndDescendants())
                    foreach (var text in t.gameObject.components.OfType<Text>())
                        if (text && text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text)) lines.Add(text.name + ": " + text.text);
            return string.Join(Environment.NewLine, lines);
        }
    }
}
