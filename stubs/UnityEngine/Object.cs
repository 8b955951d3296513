// Stand-in for the Unity engine's objects (Object, GameObject, Component, Transform), with only the
// members that src/ calls and the few that host/ and the tests use to drive it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        //Copies the object with its components' field values into the current scene
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject();
            copy.name = original.name + "(Clone)";
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            // Only this object and its own components are copied, each field as is; unlike Unity,
            // which clones the whole hierarchy, children are left out.
            foreach (Component component in original.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component clone = copy.Add((Component)Activator.CreateInstance(component.GetType()));
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(clone, field.GetValue(component));
                    }
                }
            }
            return copy;
        }

        //Removes the object and its children from the scene; their coroutines end
        public static void Destroy(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            // Destruction takes effect at once here, whereas Unity defers it to the end of the
            // frame; a destroyed object also still differs from null here, unlike in Unity.
            obj.destroyed = true;
            SceneManager.sceneObjects.Remove(obj);
            foreach (GameObject child in obj.children)
            {
                Destroy(child);
            }
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public bool activeSelf { get; private set; } = true;

        //New objects land in the current scene
        public GameObject()
        {
            name = "New Game Object";
            AddComponent<Transform>();
            SceneManager.sceneObjects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal List<GameObject> children
        {
            get { return SceneManager.sceneObjects.FindAll(o => o.transform.parent == transform); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        //Only objects active with all their parents are found
        public static GameObject Find(string name)
        {
            // Unlike Unity, a name containing a slash is matched as a whole name, not as a path
            // through the hierarchy.
            return SceneManager.sceneObjects.Find(o => o.name == name && o.activeInHierarchy);
        }

        //A RectTransform takes the place of the Transform
        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(c => c is T);
        }

        //Hidden children are searched too
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (GameObject child in children)
            {
                found = found ?? child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    //Positions are world positions; the parent only counts for activity, children and Destroy
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;

        public Vector3 eulerAngles
        {
            get { return new Vector3(0f, 0f, rotation.angle); }
            set { rotation = Quaternion.Euler(value); }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect
        {
            get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; }
        }
    }

    public struct Rect
    {
        public float width;
        public float height;
    }
}
