// A plain stand-in for the Unity engine (not Unity's code): vectors, angles, time, screen and log.
using System;
using System.Globalization;

namespace UnityEngine {

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z){
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float this[int index] => index == 0 ? x : index == 1 ? y : z;

        public static Vector3 operator -(Vector3 a, Vector3 b){
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString(){
            return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
        }
    }

    // Keeps the Euler angles it was made from.
    public struct Quaternion {
        public Vector3 eulerAngles { get; private set; }

        public static Quaternion Euler(float x, float y, float z){
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;

        public static float Tan(float f){
            return (float)Math.Tan(f);
        }
    }

    public static class Time {
        /// <summary>
        /// Always one sixtieth of a second here, where Unity gives the last frame's real length.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    /// <summary>
    /// Fixed at 1080 by 1920, not Unity's actual screen size.
    /// </summary>
    public static class Screen {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug {
        public static void Log(object message){
            Console.WriteLine(message);
        }
    }
}
