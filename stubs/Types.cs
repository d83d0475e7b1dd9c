// Stand-in for the Unity engine: the values, components and static classes that the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;
        public static Color white => new Color(1, 1, 1, 1);

        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        /// <summary>
        /// Math.Clamp throws an ArgumentException when min is greater than max; Unity's Mathf.Clamp
        /// does not throw.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    // The host sets the axes and buttons held in each frame.
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldBefore.Contains(buttonName);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        internal static HashSet<(Collider2D, Collider2D)> ignoredColliders = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) => Ignore(ignoredLayers, layer1, layer2, ignore);
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Contains((layer1, layer2));
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore) => Ignore(ignoredColliders, collider1, collider2, ignore);
        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => ignoredColliders.Contains((collider1, collider2));

        static void Ignore<T>(HashSet<(T, T)> pairs, T a, T b, bool ignore)
        {
            if (ignore) pairs.UnionWith(new[] { (a, b), (b, a) });
            else pairs.ExceptWith(new[] { (a, b), (b, a) });
        }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// velocity is a plain field here: nothing moves the body or applies gravity, as Unity's
        /// physics step would.
        /// </summary>
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        /// <summary>
        /// Colliders have no shape in this stub, and contacts arise only from Host.Contact; Unity
        /// detects them from overlapping shapes.
        /// </summary>
        public bool isTrigger;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public Color color = Color.white;
    }

    public class Animator : Component
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        public string state { get; private set; }

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => parameters.GetValueOrDefault(name) != 0;
        /// <summary>
        /// A trigger here stays set until SetBool clears it; Unity resets a trigger once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // A clip plays until Stop, or while looping, or until its length has passed.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        float end = -1;
        public bool isPlaying => Time.time < end;

        public void Play() => end = loop ? float.PositiveInfinity : Time.time + clip.length;
        public void Stop() => end = -1;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class ScriptableObject : Object { }

    public class SerializeField : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string dataPath;
        public static Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}
