// Stand-in for UnityEngine.Resources: loads what is shipped under the build output's Resources folder, a .png
// as a Texture2D, a .wav as an AudioClip and a .json as a prefab. A prefab file holds a name, tag, position,
// euler, scale, active flag, components (type plus field or property values, dotted paths allowed: numbers,
// booleans, strings, [x,y,z], [r,g,b,a], a resource path, or "#child/path" for an object inside the prefab)
// and children; it becomes an inactive template, outside the scene, that Instantiate copies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var asset)) return asset;
            string file = Path.Combine(root, path);
            // A .png or .wav file is only checked for existence and never read, so the Texture2D
            // or AudioClip gets no pixel or sample data, unlike Unity, which loads the image or
            // sound. Its name is also the whole path passed in, such as "Sprites/foo", while Unity
            // names the asset by the file name alone, "foo".
            if (File.Exists(file + ".png")) asset = new Texture2D { name = path };
            else if (File.Exists(file + ".wav")) asset = new AudioClip { name = path };
            else if (File.Exists(file + ".json")) asset = Prefab(file + ".json");
            if (asset != null) loaded[path] = asset;
            return asset;
        }

        // Assets are managed memory here: what is no longer referenced goes with the garbage collector.
        public static void UnloadUnusedAssets() { }

        static GameObject Prefab(string file)
        {
            using var json = JsonDocument.Parse(File.ReadAllText(file));
            var pending = new List<(Component, JsonElement)>();
            Player.templateDepth++;
            try
            {
                var prefab = Node(json.RootElement, null, pending);
                foreach (var (component, values) in pending)
                    foreach (var member in values.EnumerateObject().Where(m => m.Name != "type"))
                        Assign(component, member.Name, member.Value, prefab);
                return prefab;
            }
            finally { Player.templateDepth--; }
        }

        static GameObject Node(JsonElement e, Transform parent, List<(Component, JsonElement)> pending)
        {
            var go = new GameObject(e.GetProperty("name").GetString());
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("active", out var active)) go.selfActive = active.GetBoolean();
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            if (e.TryGetProperty("position", out var p)) go.transform.localPosition = (Vector3)Value(p, typeof(Vector3), null);
            if (e.TryGetProperty("euler", out var r)) go.transform.localRotation = Quaternion.Euler((Vector3)Value(r, typeof(Vector3), null));
            if (e.TryGetProperty("scale", out var s)) go.transform.localScale = (Vector3)Value(s, typeof(Vector3), null);
            if (e.TryGetProperty("components", out var components))
                foreach (var c in components.EnumerateArray())
                {
                    var type = FindType(c.GetProperty("type").GetString());
                    var component = type == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(type);
                    if (component != go.transform)
                    {
                        component.gameObject = go;
                        go.components.Add(component);
                    }
                    pending.Add((component, c));
                }
            if (e.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray()) Node(child, go.transform, pending);
            return go;
        }

        static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("UnityEngine." + name) ?? a.GetType(name)).FirstOrDefault(t => t != null)
            ?? throw new InvalidDataException("prefab component type not found: " + name);

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static void Assign(object target, string path, JsonElement value, GameObject prefab)
        {
            int dot = path.IndexOf('.');
            string name = dot < 0 ? path : path.Substring(0, dot);
            var field = target.GetType().GetField(name, Members);
            var property = field == null ? target.GetType().GetProperty(name, Members) : null;
            if (field == null && property == null) throw new InvalidDataException($"prefab member not found: {target.GetType().Name}.{name}");
            if (dot >= 0)
            {
                Assign(field != null ? field.GetValue(target) : property.GetValue(target), path.Substring(dot + 1), value, prefab);
                return;
            }
            var type = field?.FieldType ?? property.PropertyType;
            if (field != null) field.SetValue(target, Value(value, type, prefab));
            else property.SetValue(target, Value(value, type, prefab));
        }

        static object Value(JsonElement v, Type type, GameObject prefab)
        {
            if (v.ValueKind == JsonValueKind.Array)
            {
                var n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
                return new Vector3(n[0], n[1], n[2]);
            }
            if (type == typeof(int)) return v.GetInt32();
            if (type == typeof(float)) return v.GetSingle();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type == typeof(string)) return v.GetString();
            string text = v.GetString();
            object found;
            if (text.StartsWith("#"))
            {
                var go = prefab;
                foreach (var part in text.Substring(1).Split('/', StringSplitOptions.RemoveEmptyEntries))
                    go = go.transform.children.Select(t => t.gameObject).First(c => c.name == part);
                found = go;
            }
            else found = Load(text) ?? throw new InvalidDataException("prefab resource not found: " + text);
            if (found is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return found;
        }
    }
}
