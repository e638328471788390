/*
 * Plays sound effects as one-shots on a pool made of this object's AudioSource and those of its
 * children. It also sets the "SeVolume" mixer parameter through baseSource, using the same seLevel
 * mapping as LoopSeManager. mute is public because LoopSeManager drives the same parameter and
 * checks it before raising the level.
 */
using UnityEngine;

namespace Cymemex.Framework
{
    [RequireComponent(typeof(AudioSource))]
    public class SeManager : MonoBehaviour
    {
        public AudioSource baseSource { get; set; }
        public AudioSource[] sources { get; set; }

        public bool mute { get; private set; }
        Coroutine Fade;
        float defaultVolume;

        public float nowVolume
        {
            get
            {
                return Mathf.Lerp(-45.0f, defaultVolume, Core.I.App.user.SoundSetting.seLevel / 5.0f );
            }
        }

        void Awake()
        {
            baseSource = GetComponent<AudioSource>();
            // GetComponentsInChildren includes this object's own source, so baseSource is also
            // part of the pool.
            sources = GetComponentsInChildren<AudioSource>();
            baseSource.outputAudioMixerGroup.audioMixer.GetFloat("SeVolume", out defaultVolume);
        }

        void Start()
        {
            baseSource.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", nowVolume);
            Debug.Log("Se defaultVolume : " + defaultVolume);
        }

        public void Play(AudioClip clip)
        {
            // The first source that is not playing takes the clip; if every source is busy, the
            // clip is dropped.
            foreach (AudioSource source in sources)
            {
                if (source.isPlaying == false)
                {
                    source.PlayOneShot(clip);
                    break;
                }
            }
        }

        public void Mute(bool p)
        {
            if (Fade != null)
            {
                StopCoroutine(Fade);
                Fade = null;
            }

            // -80 dB is used as silence; this changes the level shared with LoopSeManager.
            baseSource.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", (p) ? -80.0f : nowVolume);

            mute = p;
        }

        public void UpdateVolume()
        {
            baseSource.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", (mute) ? -80.0f : nowVolume);
        }
    }
}
