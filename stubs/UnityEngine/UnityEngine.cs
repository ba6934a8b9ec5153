// Stand-in for the parts of Unity's engine API that the game's scripts call: nothing is drawn,
// and the host (example/) loads the scenes and runs the frames. Not Unity itself.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
        }
    }

    public class Object
    {
        public string name { get; set; }
        public bool Kept { get; private set; } // del host: sigue al cargar otra escena

        public static Object Instantiate(Object original)
        {
            return original != null ? original.Copy() : throw new ArgumentException("The Object you want to instantiate is null.");
        }

        public static void DontDestroyOnLoad(Object target)
        {
            target.Kept = true;
        }

        internal virtual Object Copy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class GUIText : Component
    {
        public string text { get; set; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public enum PrimitiveType
    {
        Sphere,
        Cube
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> Scene = new List<GameObject>(); // del host: la escena cargada

        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.Add(this);
        }

        public Transform transform { get; private set; }
        public Renderer renderer { get { return components.Find(c => c is Renderer) as Renderer; } }
        public GUIText guiText { get { return components.Find(c => c is GUIText) as GUIText; } }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Scene.Find(g => g.name == name);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<Renderer>();
            return go;
        }

        internal override Object Copy()
        {
            var copy = CreatePrimitive(PrimitiveType.Cube);
            // Unity copies every component and appends "(Clone)" to the name; this stub builds a
            // new cube and copies only name, position and material.
            copy.name = name;
            copy.transform.position = transform.position;
            copy.renderer.material = renderer.material;
            return copy;
        }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance = null)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Un prefab no esta en la escena hasta que se instancia
            var prefab = File.Exists(file + ".prefab") ? GameObject.CreatePrimitive(PrimitiveType.Cube) : null;
            GameObject.Scene.Remove(prefab);
            // Unity returns the asset stored under Resources; this stub goes by file extension,
            // trying .txt, then .mat, then .prefab, and a prefab always becomes a fresh cube with
            // no material.
            Object found = File.Exists(file + ".txt") ? new TextAsset { text = File.ReadAllText(file + ".txt") }
                : File.Exists(file + ".mat") ? new Material() : prefab;
            if (!(systemTypeInstance ?? typeof(Object)).IsInstanceOfType(found))
            {
                return null;
            }
            found.name = Path.GetFileName(path);
            return found;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        P = 112
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>(); // del host: teclas de este frame
        public static bool anyKeyDown { get { return Down.Count > 0; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return Down.Contains(key);
        }
    }

    public static class Time
    {
        public static float time { get; set; } // la lleva el host
    }

    public static class Application
    {
        public static string LevelToLoad { get; set; } // el host la carga al final del frame

        public static void LoadLevel(string name)
        {
            LevelToLoad = name;
        }
    }
}
