// Engine stand-in (not Unity): textures (pixels kept, real PNG via BigGustave), audio (state kept, no
// output), the mixer (float parameters kept), cameras, GUI (draws nothing) and WWW (real HTTP).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color32[width * height];
        }
        /// <summary>
        /// Indexes the array directly, so coordinates outside the texture throw, unlike Unity,
        /// which clamps or wraps them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
        public void Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; }
        /// <summary>
        /// Does nothing, since pixels are read straight from the array; in Unity, SetPixel changes
        /// reach the GPU only after Apply.
        /// </summary>
        public void Apply() { }
        /// <summary>Reads a blank screen: the area becomes opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height && destY + j < height; j++)
                for (int i = 0; i < (int)source.width && destX + i < width; i++) pixels[(destY + j) * width + destX + i] = new Color32(0, 0, 0, 255);
        }
        public byte[] EncodeToPNG()
        {
            var b = BigGustave.PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[(height - 1 - y) * width + x];
                    b.SetPixel(new BigGustave.Pixel(p.r, p.g, p.b, p.a, false), x, y);
                }
            return b.Save();
        }
        public bool LoadImage(byte[] data)
        {
            var png = BigGustave.Png.Open(data);
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) { var p = png.GetPixel(x, y); pixels[(height - 1 - y) * width + x] = new Color32(p.R, p.G, p.B, p.A); }
            return true;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake;
        public float time;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        /// <summary>
        /// Stays true until Stop or Pause, unlike Unity, where it turns false once a non-looping
        /// clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        /// <summary>
        /// The delay is ignored and play starts at once; Unity waits that many samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public AudioClip lastOneShot { get; private set; }
        public void PlayOneShot(AudioClip c) { lastOneShot = c; }
        /// <summary>
        /// volumeScale is ignored; only the clip is recorded.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns any Camera found, unlike Unity, which returns the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1;
        public void SetTrigger(string n) { parameters[n] = true; }
        public void SetFloat(string n, float v) { parameters[n] = v; }
        public void Play(string state) { parameters["state"] = state; }
        public void Play(string state, int layer, float time) { Play(state); }
    }

    public class Collider2D : Behaviour { public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } } }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }
        public Vector2 offset { get; set; }
        /// <summary>The box around the transform's position (plus offset), scaled by lossyScale.</summary>
        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored; Unity's bounds enclose the rotated box.
                var s = transform.lossyScale;
                return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0), new Vector3(size.x * s.x, size.y * s.y, 0));
            }
        }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// The style to copy is ignored, so the new style starts with default values, unlike Unity,
        /// which copies it.
        /// </summary>
        public GUIStyle(GUIStyle o) { }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public bool wordWrap { get; set; }
        public RectOffset padding { get; set; } = new RectOffset();
        /// <summary>Each character fontSize wide, each line fontSize high.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            var lines = (content == null || content.text == null ? "" : content.text).Split('\n');
            int w = 0; foreach (var l in lines) w = Math.Max(w, l.Length);
            return new Vector2(w * fontSize, lines.Length * fontSize);
        }
    }
    public class GUIStyleState { public Color textColor { get; set; } public Texture2D background { get; set; } }
    public class GUILayoutOption { }

    /// <summary>IMGUI draws nothing here (no renderer); the host's pass (Host.OnGUI) reads the layout texts and presses a button.</summary>
    public static class GUI
    {
        internal static List<string> drawn = new List<string>();
        internal static string press;
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static void DrawTexture(Rect r, Texture t) { }
        public static void Box(Rect r, string s) { }
        public static void Label(Rect r, string s) { }
        public static void Label(Rect r, string s, GUIStyle st) { }
        /// <summary>
        /// Never reports a press; only the GUILayout buttons answer the press text of Host.OnGUI.
        /// </summary>
        public static bool Button(Rect r, string s) { return false; }
    }
    public static class GUILayout
    {
        public static void BeginArea(Rect r) { }
        public static void BeginArea(Rect r, GUIStyle style) { }
        public static void EndArea() { }
        public static void Label(string s, params GUILayoutOption[] o) { GUI.drawn.Add(s); }
        public static void Label(string s, GUIStyle st, params GUILayoutOption[] o) { GUI.drawn.Add(s); }
        public static bool Button(string s, params GUILayoutOption[] o) { GUI.drawn.Add(s); return s == GUI.press; }
        public static bool Button(string s, GUIStyle st, params GUILayoutOption[] o) { GUI.drawn.Add(s); return s == GUI.press; }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
    }

    public sealed class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
        public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
    }

    /// <summary>Real HTTP through HttpClient; post data goes as a form unless the caller names a Content-Type.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        Task task;
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public float progress { get { return isDone ? 1 : 0; } }
        public AssetBundle assetBundle { get { return error == null && bytes != null ? AssetBundle.LoadFromMemory(bytes) : null; } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers = null)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (headers != null) foreach (var h in headers) if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(headers != null && headers.ContainsKey("Content-Type") ? headers["Content-Type"] : "application/x-www-form-urlencoded");
                    }
                    var res = await client.SendAsync(req);
                    bytes = await res.Content.ReadAsByteArrayAsync();
                    if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
            });
        }
        /// <summary>
        /// The hash and crc are ignored and nothing is cached, so each call downloads afresh,
        /// unlike Unity.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc = 0) { return new WWW(url); }
        public void Dispose() { }
    }

    public struct Hash128
    {
        string value;
        public static Hash128 Parse(string s) { return new Hash128 { value = s }; }
        public bool isValid { get { return !string.IsNullOrEmpty(value); } }
        public override string ToString() { return value; }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
    /// <summary>Keeps its exposed float parameters.</summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Accepts any name and always returns true, whereas Unity returns false for a parameter
        /// the mixer does not expose; GetFloat gives false until that name has been set here.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
