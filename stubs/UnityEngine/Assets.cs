// A plain stand-in for the Unity engine (not Unity's code): art and sound as named objects,
// the components that hold them, and the GUI calls of a fade. Nothing is drawn or heard here.
using System;

namespace UnityEngine {

    public class Sprite : Object {
    }

    public class Material : Object {
    }

    public class AudioClip : Object {
    }

    public class Texture2D : Object {
        public static Texture2D whiteTexture { get; } = new Texture2D { name = "white" };
    }

    public class MeshRenderer : Component {
        public Material material;
    }

    public class TextMesh : Component {
        public string text;
    }

    // No animation here.
    public class Animator : Component {
        public void SetTrigger(string name){
        }
    }

    // Writes a line naming the clip.
    public class AudioSource : Component {
        public void PlayOneShot(AudioClip clip){
            Console.WriteLine("AudioSource: " + clip.name);
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a){
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height){
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI {
        public static Color color { get; set; }

        /// <summary>
        /// Empty body, so nothing is painted, whereas Unity's GUI.DrawTexture draws the texture
        /// over the rect.
        /// </summary>
        public static void DrawTexture(Rect position, Texture2D image){
        }
    }
}
