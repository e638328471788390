// Engine stand-in (not Unity): small engine types the game names that no other file holds
// (ICanvasRaycastFilter, GUIContent, Rigidbody2D, CreateAssetMenuAttribute, Bounds, SystemInfo,
// UnityEngine.SocialPlatforms). Members as called.
using System;

namespace UnityEngine
{
    /// <summary>Lets a UI element decide which points hit it (no raycasts run here).</summary>
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    /// <summary>IMGUI content: a text.</summary>
    public class GUIContent
    {
        public string text;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    /// <summary>2D physics body (no physics runs here).</summary>
    public class Rigidbody2D : Component { }

    /// <summary>Editor menu entry for a ScriptableObject (no effect).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The local player of the social platform (none here).</summary>
    public interface ILocalUser { }
}

namespace UnityEngine
{
    /// <summary>An axis-aligned box.</summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get { return extents * 2; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    /// <summary>The device's description (this machine).</summary>
    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }
}
