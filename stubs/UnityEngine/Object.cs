// A plain stand-in for the Unity engine (not Unity's code): the scene's objects and components,
// with only the members that the game's scripts and the example call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    public class Object {
        public string name { get; set; }

        // Takes the object out of the scene at once; a second call does nothing.
        public static void Destroy(Object obj){
            GameObject.Scene.Remove(obj as GameObject);
        }

        // Keeps the object through SceneManager.LoadScene.
        public static void DontDestroyOnLoad(Object target){
            ((GameObject)target).Kept = true;
        }
    }

    public class GameObject : Object {
        // The objects of the loaded scene, in the order they were made.
        internal static List<GameObject> Scene = new List<GameObject>();
        internal bool Kept;
        private List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name){
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.Add(this);
        }

        public void SetActive(bool value){
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new(){
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            foreach(Component component in components){
                if(component is T found){
                    return found;
                }
            }
            return null;
        }

        // Active objects of the loaded scene only.
        public static GameObject Find(string name){
            return Scene.Find(o => o.activeSelf && o.name == name);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    // Stored as set: no hierarchy.
    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class MonoBehaviour : Component {
        // Runs the coroutine to its end at once; each yield is one frame of Time.deltaTime.
        public void StartCoroutine(IEnumerator routine){
            while(routine.MoveNext()){
            }
        }
    }
}
