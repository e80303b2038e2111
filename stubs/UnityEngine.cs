// A plain stand-in for Unity, not the engine: only the members that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        bool destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            GameObject.all.Remove(o as GameObject);
        }
        public static T[] FindObjectsOfType<T>() => GameObject.all.SelectMany(g => g.components).OfType<T>().ToArray();
    }
    public class Component : Object
    {
        public GameObject gameObject;
        /// <summary>
        /// Calls a non-public method of this component only, unlike Unity, which sends the message
        /// to every script on the GameObject.
        /// </summary>
        public void SendMessage(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
    }
    public class MonoBehaviour : Component { }
    public class Transform { public Vector3 localPosition; }
    public class GameObject : Object
    {
        public static List<GameObject> all = new List<GameObject>();
        internal Component[] components;
        public GameObject(string name, params Type[] types)
        {
            all.Add(this);
            components = Array.ConvertAll(types, type => (Component)Activator.CreateInstance(type));
            foreach (Component component in components) component.gameObject = this;
        }
        public Transform transform = new Transform();
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class MeshCollider : Component { public Mesh sharedMesh; }
    public class LineRenderer : Component
    {
        public int positionCount;
        public void SetPositions(Vector3[] positions) { }
        public void BakeMesh(Mesh mesh, bool useTransform) { }
    }
    public class Camera
    {
        public static Camera main = new Camera();
        /// <summary>
        /// Returns the position unchanged, unlike Unity, which converts screen to world coordinates
        /// through the camera, so input numbers are world coordinates here.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld, mouseDown;
        public static KeyCode key;
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetKey(KeyCode code) => code == key;
        public static bool GetKeyDown(KeyCode code) => code == key;
    }
    public enum KeyCode { None, Escape, U, I, M, P, X, L }
    public static class Application
    {
        public static bool quit;
        public static void Quit() => quit = true;
    }
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}
namespace UnityEngine.UI
{
    public class Image { public Sprite sprite; }
}
