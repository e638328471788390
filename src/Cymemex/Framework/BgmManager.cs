/*
 * Plays background music on one AudioSource and drives the "BgmVolume" mixer parameter. The level
 * maps the user's bgmLevel onto a range from -45 dB up to the value the mixer held at Awake, and
 * -80 dB stands for silence. Stop fades out over one second unless muted; Play and Mute cancel any
 * running fade.
 */
using System.Collections;
using UnityEngine;

namespace Cymemex.Framework
{
    [RequireComponent(typeof(AudioSource))]
    public class BgmManager : MonoBehaviour
    {
        public AudioSource source { get; set; }

        bool mute;
        Coroutine Fade;
        float defaultVolume;

        public float nowVolume
        {
            get
            {
                // Example: with defaultVolume 0 and bgmLevel 3, Lerp(-45, 0, 0.6) = -18 dB; Lerp
                // clamps, so levels above 5 give defaultVolume.
                return Mathf.Lerp(-45.0f, defaultVolume, Core.I.App.user.SoundSetting.bgmLevel / 5.0f);
            }
        }

        void Awake()
        {
            source = GetComponent<AudioSource>();
            // Read in Awake, before Start writes the user level, so the mixer asset's own value
            // becomes the top of the range.
            source.outputAudioMixerGroup.audioMixer.GetFloat("BgmVolume", out defaultVolume);
        }

        void Start()
        {
            source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", nowVolume);
            Debug.Log("BGM defaultVolume : " + defaultVolume);
        }

        public void Play(AudioClip clip)
        {
            if (Fade != null)
            {
                StopCoroutine(Fade);
                Fade = null;
            }

            // While muted, the parameter stays at -80 dB, so the new clip plays silently until it
            // is unmuted.
            if (mute == false)
            {
                source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", nowVolume);
            }

            source.clip = clip;
            source.Play();
        }

        public void Stop()
        {
            if (mute == false)
            {
                // A Stop during a running fade does nothing more.
                if (Fade == null)
                {
                    Fade = StartCoroutine(FadeOut(1.0f));
                }
            }
            else
            {
                // Muted, there is nothing to fade, so the source stops at once.
                source.Stop();
            }
        }

        public IEnumerator FadeOut(float interval)
        {
            var time = 0.0f;
            var volume = 0.0f;

            while (true)
            {
                // volume runs from 1 to 0 over interval seconds, moving the mixer from nowVolume
                // toward -80 dB; for example, halfway through gives Lerp(-80, nowVolume, 0.5). The
                // loop ends on the first frame where time has reached interval.
                volume = Mathf.Lerp(1.0f, 0.0f, time / interval);
                source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", Mathf.Lerp(-80.0f, nowVolume, volume));

                time += Time.deltaTime;

                if (volume <= 0) break;

                yield return 0;
            }

            source.Stop();

            Fade = null;
        }

        public void Mute(bool p)
        {
            if (Fade != null)
            {
                StopCoroutine(Fade);
                Fade = null;
                // The fade was a Stop, so the source stops here in its place.
                source.Stop();
            }

            // -80 dB is used as silence.
            source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", (p) ? -80.0f : nowVolume);

            mute = p;
        }

        public void UpdateVolume()
        {
            // Call this after bgmLevel changes; a muted manager stays at -80 dB.
            source.outputAudioMixerGroup.audioMixer.SetFloat("BgmVolume", (mute) ? -80.0f : nowVolume);
        }
    }
}
