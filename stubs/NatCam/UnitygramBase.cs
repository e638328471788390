// Stand-in for NatCam's Unitygram sample base class: a MonoBehaviour holding the preview RawImage, whose
// virtual Start starts the rear camera's preview and, when the preview starts (virtual OnStart), puts
// the preview texture on the RawImage.
using UnityEngine;
using UnityEngine.UI;
using NatCamU;

public class UnitygramBase : MonoBehaviour
{
    [Header("Preview")]
    public RawImage RawImage;

    public virtual void Start()
    {
        NatCam.OnStart -= OnStart;
        NatCam.OnStart += OnStart;
        bool running = NatCam.IsPlaying;
        NatCam.Play(DeviceCamera.RearCamera);
        // Already running, the preview does not start anew: show it all the same.
        if (running) OnStart();
    }

    /// <summary>Called when the preview starts.</summary>
    public virtual void OnStart()
    {
        if (RawImage != null) RawImage.texture = NatCam.Preview;
    }

    protected virtual void OnDestroy()
    {
        NatCam.OnStart -= OnStart;
    }
}
