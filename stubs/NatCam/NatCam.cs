// Stand-in for the NatCam camera plug-in (namespace NatCamU; not the real device camera): a front and a
// rear DeviceCamera, NatCam.ActiveCamera switchable, a blank preview texture, flash mode and exposure
// bias kept, CapturePhoto answering its callback with a blank Texture2D of the preview size.
// Called members only.
using System;
using UnityEngine;

namespace NatCamU
{
    public enum FlashMode { Auto = 0, On = 1, Off = 2 }

    /// <summary>A delegate receiving the photo CapturePhoto takes.</summary>
    public delegate void PhotoCallback(Texture2D photo);

    /// <summary>A barcode a query yields (named by the game's BarcodeCallback only).</summary>
    public sealed class Barcode { }

    /// <summary>A camera of the device: the rear one has a flash, the front one none.</summary>
    public sealed class DeviceCamera
    {
        public static readonly DeviceCamera RearCamera = new DeviceCamera("RearCamera", true);
        public static readonly DeviceCamera FrontCamera = new DeviceCamera("FrontCamera", false);

        static DeviceCamera() { Host.Resetting += () => { RearCamera.ResetSettings(); FrontCamera.ResetSettings(); }; }

        readonly string label;
        readonly bool flash;
        float exposureBias;

        DeviceCamera(string label, bool flash) { this.label = label; this.flash = flash; ResetSettings(); }
        void ResetSettings() { FlashMode = FlashMode.Off; exposureBias = 0; }

        public bool IsFlashSupported { get { return flash; } }
        /// <summary>Kept as set (on the front camera too, where it lights nothing).</summary>
        public FlashMode FlashMode { get; set; }
        public float MinExposureBias { get { return -6f; } }
        public float MaxExposureBias { get { return 6f; } }
        /// <summary>Kept as set, within MinExposureBias..MaxExposureBias.</summary>
        public float ExposureBias
        {
            get { return exposureBias; }
            set { exposureBias = Mathf.Clamp(value, MinExposureBias, MaxExposureBias); }
        }
        public override string ToString() { return label; }
    }

    /// <summary>
    /// The camera service. Play starts the preview at once (the first frame counts as received and
    /// OnStart is raised); Pause keeps the preview, Release drops it.
    /// </summary>
    public static class NatCam
    {
        /// <summary>Size of the blank preview (portrait, as the app runs).</summary>
        public const int PreviewWidth = 720, PreviewHeight = 1280;

        static DeviceCamera activeCamera;
        static Texture2D preview;
        static bool playing;

        static NatCam() { Host.Resetting += Reset; }
        static void Reset()
        {
            activeCamera = null; preview = null; playing = false; OnStart = null;
            Internals.NatCamNativeInterface.FirstFrameReceived = false;
        }

        /// <summary>Raised when the preview starts.</summary>
        public static event Action OnStart;

        public static bool IsPlaying { get { return playing; } }
        /// <summary>The blank preview texture while the camera runs or is paused; null before Play or after Release.</summary>
        public static Texture Preview { get { return preview; } }

        /// <summary>The camera in use; setting it switches the running preview to that camera.</summary>
        public static DeviceCamera ActiveCamera
        {
            get { return activeCamera; }
            set { activeCamera = value; }
        }

        public static void Play(DeviceCamera camera) { activeCamera = camera; Play(); }
        public static void Play()
        {
            if (activeCamera == null) activeCamera = DeviceCamera.RearCamera;
            if (playing) return;
            if (preview == null) preview = new Texture2D(PreviewWidth, PreviewHeight) { name = "NatCam Preview" };
            playing = true;
            Internals.NatCamNativeInterface.FirstFrameReceived = true;
            if (OnStart != null) OnStart();
        }

        public static void Pause() { playing = false; }

        public static void Release()
        {
            playing = false;
            preview = null;
            Internals.NatCamNativeInterface.FirstFrameReceived = false;
        }

        /// <summary>Answers at once with a blank photo of the preview size; nothing while the camera is not running.</summary>
        public static void CapturePhoto(PhotoCallback callback)
        {
            if (!playing) { Debug.LogWarning("NatCam: cannot capture a photo while the camera is not running"); return; }
            if (callback != null) callback(new Texture2D(preview.width, preview.height) { name = "NatCam Photo" });
        }
    }
}

namespace NatCamU.Internals
{
    /// <summary>The native side's state the game reads.</summary>
    public static class NatCamNativeInterface
    {
        /// <summary>True once the running preview has delivered a frame; false again after Release.</summary>
        public static bool FirstFrameReceived { get; internal set; }
    }

    /// <summary>NatCam's documentation tag (no effect).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class NCDocAttribute : Attribute
    {
        public NCDocAttribute(int id) { }
    }
}
