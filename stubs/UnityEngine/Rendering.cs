// Stand-in for the Unity engine's sprites, camera, screen and Resources, with only the members that
// src/ calls. Nothing is drawn: host/ prints the visible sprites.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    //Size is in world units
    public class Sprite : Object
    {
        public Vector2 size;
    }

    public abstract class Renderer : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public int sortingOrder;

        public override Bounds bounds
        {
            get { return new Bounds { size = new Vector3(sprite.size.x * transform.localScale.x, sprite.size.y * transform.localScale.y, 0f) }; }
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public static Camera main
        {
            get { return SceneManager.sceneObjects.Find(o => o.activeInHierarchy && o.GetComponent<Camera>() != null)?.GetComponent<Camera>(); }
        }
    }

    //A landscape screen
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    //Assets lie in the Resources folder the build copies from src/Resources
    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
            {
                return new T[0];
            }
            return new T[] { new T { name = Path.GetFileName(path) } };
        }
    }
}
