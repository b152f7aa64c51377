// Stand-in for the engine (not on these machines): time, log, input, camera, cursor, sprites,
// colliders and audio, with only the members that the game's scripts and the example call. Nothing is
// drawn and nothing is heard: Debug.Log and AudioSource.Play print a line with the game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine($"[{Time.time,6:0.00}] {message}");
        }

        public static void LogWarning(object message)
        {
            Log("warning: " + message);
        }
    }

    public enum KeyCode { None, Space, Mouse0, Mouse1, Mouse2 }

    /// <summary>
    /// Set by Engine's Press, Release and MoveMouse; a key is down only on the frame it is pressed.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    }

    /// <summary>
    /// An orthographic camera: orthographicSize is half the view's height in world units.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 800, pixelHeight = 600;

        public static Camera main => Object.FindObjectOfType<Camera>();

        float unitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unitsPerPixel, c.y + (p.y - pixelHeight / 2f) * unitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unitsPerPixel + pixelWidth / 2f, (p.y - c.y) / unitsPerPixel + pixelHeight / 2f, p.z - c.z);
        }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D cursor, Vector2 hotspot, CursorMode mode)
        {
            texture = cursor;
        }
    }

    public class Texture2D : Object
    {
    }

    public class Material
    {
        public Color color;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
        public Material material = new Material();
    }

    public class Collider2D : Component
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class AudioSource : Component
    {
        public bool mute;

        /// <summary>
        /// Prints the cue, which is the name of the source's object.
        /// </summary>
        public void Play()
        {
            Console.WriteLine($"[{Time.time,6:0.00}] audio: {name}{(mute ? " (muted)" : "")}");
        }
    }
}
