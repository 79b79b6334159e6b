// A plain stand-in for the Unity engine (not Unity's code): the camera, the pointer and the ray that picks a box.
using System;

namespace UnityEngine {

    public struct Ray {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction){
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            this.origin = origin;
            this.direction = new Vector3(direction.x / length, direction.y / length, direction.z / length);
        }
    }

    public struct RaycastHit {
        public Collider collider { get; internal set; }
    }

    public class Collider : Component {
        public bool enabled = true;
    }

    // Its box is transform.position plus or minus half of localScale.
    public class BoxCollider : Collider {
    }

    public class Camera : Component {
        public float fieldOfView = 60f;

        // The first camera of the loaded scene.
        public static Camera main {
            get {
                foreach(GameObject obj in GameObject.Scene){
                    Camera camera = obj.GetComponent<Camera>();
                    if(obj.activeSelf && camera != null){
                        return camera;
                    }
                }
                return null;
            }
        }

        // Nothing is drawn: the pointer is a point in the world, and the ray goes from the camera toward it.
        public Ray ScreenPointToRay(Vector3 pos){
            return new Ray(transform.position, pos - transform.position);
        }
    }

    public static class Physics {
        // The nearest enabled box collider of an active object, of a layer in the mask, that the ray crosses.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask){
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach(GameObject obj in GameObject.Scene){
                BoxCollider box = obj.GetComponent<BoxCollider>();
                if(obj.activeSelf && box != null && box.enabled && (layerMask & (1 << obj.layer)) != 0
                        && Enter(ray, obj.transform) is float distance && distance <= nearest){
                    nearest = distance;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        // How far along the ray it enters the box, or null where it misses it.
        private static float? Enter(Ray ray, Transform box){
            float enter = 0, exit = float.MaxValue;
            for(int i=0; i<3; i++){
                float origin = ray.origin[i], direction = ray.direction[i];
                float low = box.position[i] - box.localScale[i] / 2, high = box.position[i] + box.localScale[i] / 2;
                if(direction == 0){
                    if(origin < low || origin > high){
                        return null;
                    }
                    continue;
                }
                float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : null;
        }
    }

    public static class Input {
        private static bool mouseButtonUp;
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonUp(int button){
            return button == 0 && mouseButtonUp;
        }

        // For the host: the button is up in this frame.
        public static void SetMouseButtonUp(bool up){
            mouseButtonUp = up;
        }
    }
}
