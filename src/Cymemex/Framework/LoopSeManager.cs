/*
 * Plays one clip at a time on its AudioSource and drives the "SeVolume" mixer parameter, which
 * SeManager sets as well. The level maps the user's seLevel from -45 dB up to the mixer's value at
 * Awake. Because the parameter is shared, Play and UpdateVolume keep it at silence while either
 * this manager or SeManager is muted.
 */
using UnityEngine;

namespace Cymemex.Framework
{
    [RequireComponent(typeof(AudioSource))]
    public class LoopSeManager : MonoBehaviour
    {
        public AudioSource source { get; set; }

        bool mute;
        Coroutine Fade;
        float defaultVolume;

        public float nowVolume
        {
            get
            {
                return Mathf.Lerp(-45.0f, defaultVolume, Core.I.App.user.SoundSetting.seLevel / 5.0f);
            }
        }

        void Awake()
        {
            source = GetComponent<AudioSource>();
            source.outputAudioMixerGroup.audioMixer.GetFloat("SeVolume", out defaultVolume);
        }

        void Start()
        {
            source.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", nowVolume);
            Debug.Log("SE defaultVolume : " + defaultVolume);
        }

        public void Play(AudioClip clip)
        {
            if (Fade != null)
            {
                StopCoroutine(Fade);
                Fade = null;
            }

            // The level is shared, so SeManager's mute holds it down too.
            if (mute == false && Core.I.Se.mute == false)
            {
                source.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", nowVolume);
            }

            source.clip = clip;
            source.Play();
        }

        public void Stop()
        {
            // Stops at once, without a fade.
            source.Stop();
        }

        public void Mute(bool p)
        {
            if (Fade != null)
            {
                StopCoroutine(Fade);
                Fade = null;
            }

            source.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", (p) ? -80.0f : nowVolume);

            mute = p;
        }

        public void UpdateVolume()
        {
            // Silent if either this manager or SeManager is muted; otherwise the user's seLevel
            // applies.
            source.outputAudioMixerGroup.audioMixer.SetFloat("SeVolume", (mute || Core.I.Se.mute) ? -80.0f : nowVolume);
        }
    }
}
