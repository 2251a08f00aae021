// A stand-in for the Unity engine, not the engine: its values, sound, input, camera and physics,
// with only the members that the game's scripts and the player call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt(Dot(a - b, a - b));

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public static readonly Color red;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>From min up to max, max left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    /// <summary>Editor-only drawing: does nothing here.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>The stand-in for the speaker: what plays is printed by its clip's name.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        public float volume = 1;

        public void Play()
        {
            PlayOneShot(clip);
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("sound: " + oneShot.name);

        public void Stop() => isPlaying = false;
    }

    public static class Input
    {
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>Orthographic and top-down: screen points are world x and y, and rays look along +z.</summary>
    public class Camera : Component
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = new Vector3(pos.x, pos.y, transform.position.z), direction = new Vector3(0, 0, 1) };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>The nearest active sphere collider, on a layer in the mask, that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            foreach (SphereCollider s in Object.FindObjectsOfType<SphereCollider>())
            {
                Vector3 v = s.transform.position - ray.origin;
                float along = Vector3.Dot(v, ray.direction);
                float depth = s.radius * s.radius - Vector3.Dot(v, v) + along * along;
                float distance = along - (float)Math.Sqrt(depth);
                if ((layerMask & (1 << s.gameObject.layer)) != 0 && depth >= 0 && distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.collider = s;
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>Layer names are numbered on first use: the stand-in for the project's layer settings.</summary>
    public struct LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
    }
}
