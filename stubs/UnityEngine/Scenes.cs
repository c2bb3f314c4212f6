// Builds scenes and prefabs from two tables under data/ (scenes are not written: the tables name only the scripts they hold).
//
//   data/scenes.csv   one row per object of a scene:        scene,path,components,active,prefab
//   data/prefabs.csv  one row per object of a prefab:       resourcePath,path,components,active,prefab
//
//   - Lines starting with '#' and blank lines are skipped; fields are split on commas (no quoting); trailing fields may be left out.
//   - path: the object's name, or Parent/Child for an object below an earlier row of the same scene/prefab. A prefab's first row is its root.
//   - components: script or component type names, separated by spaces, found by name in the loaded assemblies (Assembly-CSharp first).
//   - active: empty, true or 1 = active; false or 0 = inactive (as the object was saved in the scene).
//   - prefab: when set, the row is not an object but says that the field named by the last path segment, on the scripts of the
//     parent object, holds the prefab at that Resources path (or the component of the field's type on that prefab's root).
//     A prefab field starting with '=' gives instead the value the scene saved for that field: =@PATH the object at that path of
//     the same scene/prefab (or its component of the field's type), =null a field the scene left empty (not filled below), else a
//     number, boolean, enum name, Vector2 / Vector3 as "X Y" / "X Y Z", LayerMask as its layer names joined by '|', or string.
//     A name that no script of the object has as a field may be a property of its engine component that the scene saved too (a
//     Camera's orthographic, a Transform's localPosition). A path ending in SCRIPT.FIELD sets the field of that script only
//     (several scripts of one object may have a field of the same name); one ending in FIELD[i] sets element i of an array
//     field (kept as saved unless the table lists FIELD[0] ... children).
//     PATH/name gives the object the name the scene saved, after the arrays are filled (an element FIELD[i] of its own name).
//     A path ending in FIELD[i]/MEMBER, where FIELD is a List of [Serializable] objects on the scripts of the object above it (not an
//     object the table lists), sets MEMBER of the list's element i (made as needed): =VALUE (a number, boolean, enum name or string),
//     or the prefab at that path.
//   The order of the distinct scene names is the build index (Application.loadedLevel, LoadLevel(int)).
//
// After the objects exist, each field Unity would fill from the scene (public or [SerializeField], not [HideInInspector] or
// [NonSerialized], of GameObject, a concrete Component type, or an asset type) that is still null gets: the prefab the table names;
// else the child object named after the field (gaining the component if it lacks it); else a fresh child GameObject named after the
// field (holding a new component of the field's type, whose own fields are filled the same way, three levels deep); else, for assets,
// a blank asset. An array (or List) of objects or components holds the child objects named FIELD[0], FIELD[1] ... that the table lists, as the
// scene's array would (an array of assets: a blank asset for each such row); other arrays and lists stay empty (not null); null strings become "" and [Serializable] objects are made, as Unity's loading does. Then the scene's roots are activated: Awake and OnEnable run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scenes
    {
        internal class Row { public string key, path, prefab; public string[] components; public bool active = true; }

        static List<Row> s_SceneRows, s_PrefabRows;
        static readonly Dictionary<string, GameObject> s_PrefabCache = new Dictionary<string, GameObject>();
        const int MaxFillDepth = 3;

        internal static void Reload() { s_SceneRows = null; s_PrefabRows = null; s_PrefabCache.Clear(); }

        static List<Row> Read(string file)
        {
            List<Row> rows = new List<Row>();
            string root = EngineLoop.DataPath;
            string path = root != null ? Path.Combine(root, file) : null;
            if (path == null || !File.Exists(path)) { EngineLoop.Diagnostic("no table " + (path ?? "data/" + file)); return rows; }
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] f = line.Split(',').Select(s => s.Trim()).ToArray();
                if (f.Length < 2 || f[0].Length == 0) continue;
                Row r = new Row { key = f[0], path = f[1].Trim('/') };
                r.components = f.Length > 2 ? f[2].Split(new[] { ' ', ';', '|' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                if (f.Length > 3 && f[3].Length > 0) r.active = !(f[3] == "0" || f[3].Equals("false", StringComparison.OrdinalIgnoreCase));
                if (f.Length > 4 && f[4].Length > 0) r.prefab = f[4];
                rows.Add(r);
            }
            return rows;
        }
        static List<Row> SceneRows { get { return s_SceneRows ?? (s_SceneRows = Read("scenes.csv")); } }
        static List<Row> PrefabRows { get { return s_PrefabRows ?? (s_PrefabRows = Read("prefabs.csv")); } }

        internal static List<string> SceneNames { get { return SceneRows.Select(r => r.key).Distinct().ToList(); } }
        internal static bool HasScene(string name) { return name != null && SceneRows.Any(r => r.key == name); }
        internal static string NameOf(int index) { List<string> n = SceneNames; return index >= 0 && index < n.Count ? n[index] : null; }
        internal static bool HasPrefab(string path) { return PrefabRows.Any(r => r.key == path); }

        // Loads (once) the prefab at a Resources path as an asset: its scripts do not run until it is instantiated.
        internal static GameObject LoadPrefab(string path)
        {
            if (s_PrefabCache.TryGetValue(path, out GameObject cached) && !Object.IsNull(cached)) return cached;
            List<Row> rows = PrefabRows.Where(r => r.key == path).ToList();
            if (rows.Count == 0) return null;
            s_PrefabCache[path] = null;
            GameObject root = Build(rows, true).FirstOrDefault();
            s_PrefabCache[path] = root;
            return root;
        }

        internal static void BuildScene(string name) { Build(SceneRows.Where(r => r.key == name).ToList(), false); }

        static List<GameObject> Build(List<Row> rows, bool asAsset)
        {
            int savedMode = EngineLoop.s_AssetMode;
            EngineLoop.s_AssetMode = asAsset ? savedMode + 1 : 0;
            try
            {
                Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();
                List<GameObject> created = new List<GameObject>();
                List<(GameObject go, bool active)> roots = new List<(GameObject, bool)>();
                Dictionary<(GameObject, string), string> refs = new Dictionary<(GameObject, string), string>();
                List<(GameObject owner, string field, string value)> values = new List<(GameObject, string, string)>();
                foreach (Row r in rows)
                {
                    int slash = r.path.LastIndexOf('/');
                    string leaf = slash >= 0 ? r.path.Substring(slash + 1) : r.path;
                    int above = slash > 0 && r.prefab != null && r.path[slash - 1] == ']' ? r.path.LastIndexOf('/', slash - 1) : -1;
                    if (above > 0 && !byPath.ContainsKey(r.path.Substring(0, slash)))
                    {
                        values.Add((Ensure(r.path.Substring(0, above), byPath, created, roots), r.path.Substring(above + 1), r.prefab));
                        continue;
                    }
                    GameObject parent = slash >= 0 ? Ensure(r.path.Substring(0, slash), byPath, created, roots) : null;
                    if (r.prefab == "=null") { if (parent != null) refs[(parent, leaf)] = null; continue; }
                    if (r.prefab != null && r.prefab.StartsWith("=")) { if (parent != null) values.Add((parent, leaf, r.prefab.Substring(1))); continue; }
                    if (r.prefab != null) { if (parent != null) refs[(parent, leaf)] = r.prefab; continue; }
                    GameObject go = byPath.TryGetValue(r.path, out GameObject known) ? known : Make(r.path, leaf, parent, byPath, created, roots);
                    if (parent == null) { int i = roots.FindIndex(x => x.go == go); roots[i] = (go, r.active); }
                    else go.m_ActiveSelf = r.active;
                    foreach (string cn in r.components)
                    {
                        Type t = EngineLoop.FindType(cn);
                        if (t == null || !typeof(Component).IsAssignableFrom(t)) { EngineLoop.Diagnostic("no script type '" + cn + "' for " + r.key + ":" + r.path); continue; }
                        if (t == typeof(Transform)) continue;
                        go.AddComponent(t);
                    }
                }
                foreach ((GameObject owner, string field, string value) in values.Where(v => v.field != "name")) SetSaved(owner, field, value, byPath);
                foreach (GameObject go in created)
                    foreach (Component c in go.m_Components.ToArray()) FillFields(c, 0, refs);
                foreach ((GameObject owner, string field, string value) in values.Where(v => v.field == "name")) owner.name = value;
                foreach ((GameObject go, bool active) in roots)
                {
                    if (asAsset) go.m_ActiveSelf = active;
                    else if (active) go.SetActive(true);
                }
                return roots.Select(x => x.go).ToList();
            }
            finally { EngineLoop.s_AssetMode = savedMode; }
        }

        // A value the scene saved for a field of the owner's scripts (see the header).
        static void SetSaved(GameObject owner, string field, string value, Dictionary<string, GameObject> byPath)
        {
            if (field.Contains('/')) { SetElement(owner, field, value); return; }
            bool set = false;
            // SCRIPT.FIELD names the field of one script when several scripts of the object have a field of that name.
            int dot = field.IndexOf('.');
            string script = dot > 0 ? field.Substring(0, dot) : null;
            if (dot > 0) field = field.Substring(dot + 1);
            // FIELD[i] sets one element of an array field (a scene's array may hold objects anywhere in the scene).
            int bracket = field.EndsWith("]") ? field.IndexOf('[') : -1;
            int index = bracket > 0 ? int.Parse(field.Substring(bracket + 1, field.Length - bracket - 2)) : -1;
            if (bracket > 0) field = field.Substring(0, bracket);
            foreach (Component c in owner.m_Components)
            {
                if (script != null && c.GetType().Name != script) continue;
                FieldInfo f = Cloner.SerializedFields(c.GetType()).FirstOrDefault(x => x.Name == field);
                if (f == null) continue;
                Type t = index >= 0 ? f.FieldType.GetElementType() : f.FieldType;
                object v;
                if (value.StartsWith("@"))
                {
                    if (!byPath.TryGetValue(value.Substring(1), out GameObject target)) { EngineLoop.Diagnostic("no object '" + value + "' for field " + field); return; }
                    v = t == typeof(GameObject) ? target : (object)target.GetComponent(t);
                }
                else v = Value(t, value);
                if (index >= 0)
                {
                    Array array = (Array)f.GetValue(c);
                    if (array == null || array.Length <= index)
                    {
                        Array longer = Array.CreateInstance(t, index + 1);
                        if (array != null) Array.Copy(array, longer, array.Length);
                        array = longer;
                    }
                    array.SetValue(v, index);
                    v = array;
                }
                f.SetValue(c, v);
                set = true;
            }
            if (!set && script == null && index < 0)
                foreach (Component c in owner.m_Components)
                {
                    PropertyInfo p = c.GetType().Assembly == typeof(Component).Assembly ? c.GetType().GetProperty(field) : null;
                    if (p == null || !p.CanWrite) continue;
                    p.SetValue(c, Value(p.PropertyType, value));
                    set = true;
                }
            if (!set) EngineLoop.Diagnostic("no field '" + field + "' on " + owner.name);
        }

        // FIELD[i]/MEMBER: a member of element i of a List of [Serializable] objects; the value is =VALUE or a prefab path.
        static void SetElement(GameObject owner, string field, string value)
        {
            int bracket = field.IndexOf('['), slash = field.IndexOf('/');
            int index = int.Parse(field.Substring(bracket + 1, slash - bracket - 2));
            string name = field.Substring(0, bracket), member = field.Substring(slash + 1);
            foreach (Component c in owner.m_Components)
            {
                FieldInfo f = Cloner.SerializedFields(c.GetType()).FirstOrDefault(x => x.Name == name);
                if (f == null || !f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() != typeof(List<>)) continue;
                Type t = f.FieldType.GetGenericArguments()[0];
                System.Collections.IList list = (System.Collections.IList)f.GetValue(c) ?? (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                f.SetValue(c, list);
                while (list.Count <= index) list.Add(Activator.CreateInstance(t, true));
                FieldInfo m = t.GetField(member);
                if (m == null) break;
                GameObject prefab = value.StartsWith("=") ? null : LoadPrefab(value);
                m.SetValue(list[index], value.StartsWith("=") ? Value(m.FieldType, value.Substring(1))
                    : prefab == null || m.FieldType == typeof(GameObject) ? prefab : (object)prefab.GetComponent(m.FieldType));
                return;
            }
            EngineLoop.Diagnostic("no list element '" + field + "' on " + owner.name);
        }

        static object Value(Type t, string value)
        {
            if (t.IsEnum) return Enum.Parse(t, value);
            if (t == typeof(Vector2)) { float[] xy = value.Split(' ').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray(); return new Vector2(xy[0], xy[1]); }
            if (t == typeof(Vector3)) { float[] xyz = value.Split(' ').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray(); return new Vector3(xyz[0], xyz[1], xyz[2]); }
            if (t == typeof(LayerMask)) return (LayerMask)LayerMask.GetMask(value.Split('|'));
            return Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        static GameObject Ensure(string path, Dictionary<string, GameObject> byPath, List<GameObject> created, List<(GameObject, bool)> roots)
        {
            if (byPath.TryGetValue(path, out GameObject go)) return go;
            int slash = path.LastIndexOf('/');
            GameObject parent = slash >= 0 ? Ensure(path.Substring(0, slash), byPath, created, roots) : null;
            return Make(path, slash >= 0 ? path.Substring(slash + 1) : path, parent, byPath, created, roots);
        }
        static GameObject Make(string path, string leaf, GameObject parent, Dictionary<string, GameObject> byPath, List<GameObject> created, List<(GameObject, bool)> roots)
        {
            GameObject go = new GameObject(leaf);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            else { go.m_ActiveSelf = false; roots.Add((go, true)); }
            byPath[path] = go;
            created.Add(go);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Fillable = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fillable(Type type)
        {
            lock (s_Fillable)
            {
                if (!s_Fillable.TryGetValue(type, out FieldInfo[] fs))
                    s_Fillable[type] = fs = Cloner.SerializedFields(type)
                        .Where(f => typeof(Object).IsAssignableFrom(f.FieldType) && !f.IsDefined(typeof(HideInInspector), true)
                            && f.FieldType != typeof(Object) && f.FieldType != typeof(Component) && f.FieldType != typeof(Behaviour) && f.FieldType != typeof(MonoBehaviour))
                        .ToArray();
                return fs;
            }
        }

        static void FillFields(Component c, int depth, Dictionary<(GameObject, string), string> refs)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly) return;
            foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
            {
                // As Unity deserializes them: strings, arrays, lists and [Serializable] objects are never null.
                Type t = f.FieldType;
                if (!ReferenceEquals(f.GetValue(c), null))
                {
                    // The scene's array replaces the one the field's initializer made, when the table lists its elements.
                    if (t.IsArray && t.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(t.GetElementType()))
                    {
                        Array listed = MakeArray(c.gameObject, f.Name, t.GetElementType(), depth, refs);
                        if (listed.Length > 0) f.SetValue(c, listed);
                    }
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]))
                    {
                        Array listed = MakeArray(c.gameObject, f.Name, t.GetGenericArguments()[0], depth, refs);
                        if (listed.Length > 0) f.SetValue(c, Activator.CreateInstance(t, listed));
                    }
                    continue;
                }
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, MakeArray(c.gameObject, f.Name, t.GetElementType(), depth, refs));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]) ? Activator.CreateInstance(t, MakeArray(c.gameObject, f.Name, t.GetGenericArguments()[0], depth, refs)) : Activator.CreateInstance(t));
                else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                    && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    try { f.SetValue(c, Activator.CreateInstance(t, true)); } catch (Exception) { }
            }
            foreach (FieldInfo f in Fillable(c.GetType()))
            {
                if (!ReferenceEquals(f.GetValue(c), null)) continue;
                Object v = MakeValue(c.gameObject, f.Name, f.FieldType, depth, refs);
                if (!ReferenceEquals(v, null)) f.SetValue(c, v);
            }
        }

        // An array field holds the children named FIELD[0], FIELD[1] ... that the table lists (their object, or its component of the
        // element type; for an array of assets, a blank asset per listed entry); with none it stays empty.
        static Array MakeArray(GameObject owner, string field, Type element, int depth, Dictionary<(GameObject, string), string> refs)
        {
            List<Object> items = new List<Object>();
            if (typeof(Object).IsAssignableFrom(element))
                while (owner.transform.Find(field + "[" + items.Count + "]") != null)
                    items.Add(MakeValue(owner, field + "[" + items.Count + "]", element, depth, refs));
            Array array = Array.CreateInstance(element, items.Count);
            for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
            return array;
        }

        static Object MakeValue(GameObject owner, string field, Type type, int depth, Dictionary<(GameObject, string), string> refs)
        {
            if (refs.TryGetValue((owner, field), out string prefabPath))
            {
                if (prefabPath == null) return null;
                GameObject prefab = LoadPrefab(prefabPath);
                if (prefab == null) { EngineLoop.Diagnostic("no prefab '" + prefabPath + "' for field " + field); return null; }
                return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            bool isGo = type == typeof(GameObject);
            if (isGo || typeof(Component).IsAssignableFrom(type))
            {
                // An abstract field type: the scene's object of that name holds a component of a concrete subclass.
                if (!isGo && (type.IsAbstract || type.IsGenericTypeDefinition)) return owner.transform.Find(field)?.gameObject.GetComponent(type);
                GameObject go = owner.transform.Find(field)?.gameObject;
                if (go == null)
                {
                    if (depth >= MaxFillDepth) return null;
                    go = new GameObject(field);
                    go.transform.SetParent(owner.transform, false);
                }
                if (isGo) return go;
                if (type == typeof(Transform)) return go.transform;
                Component comp = go.GetComponent(type);
                if (comp == null)
                {
                    comp = go.AddComponent(type);
                    FillFields(comp, depth + 1, refs);
                }
                return comp;
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = field;
            return asset;
        }
    }

    // A LoadLevel waiting for the end of the frame.
    internal sealed class PendingLoad
    {
        readonly string m_Name;
        readonly bool m_Additive;
        internal readonly AsyncOperation Operation = new AsyncOperation();
        internal PendingLoad(string name, bool additive) { m_Name = name; m_Additive = additive; }
        internal void Complete()
        {
            if (!m_Additive) EngineLoop.DestroySceneObjects();
            Application.loadedLevelName = m_Name;
            Application.loadedLevel = Scenes.SceneNames.IndexOf(m_Name);
            Time.LevelLoaded();
            if (!Scenes.HasScene(m_Name)) EngineLoop.Diagnostic("scene '" + m_Name + "' is not in data/scenes.csv");
            Scenes.BuildScene(m_Name);
            Operation.Finish();
            EngineLoop.RaiseSceneLoaded(m_Name);
        }
    }
}
