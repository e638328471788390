/*
 * Draws a full-screen colored overlay whose opacity is driven by the transition coroutines, fading
 * the screen in and out. transitionClose raises fadeAlpha from 0 to 1 over the given number of
 * seconds, and transitionOpen lowers it from 1 to 0. OnGUI tints a white 1x1 texture with the
 * current color and alpha, stretches it over the screen, and skips drawing once alpha reaches 0.
 * IsOpen is true when the overlay is fully clear.
 */
using UnityEngine;
using System.Collections;

namespace Cymemex.Framework
{
    public class TransitionBase : MonoBehaviour
    {
        //loadingが完了していなくて転送命令が来ているときのパラメータ用
        public int count = 0;

        Texture2D blackTexture;

        float fadeAlpha = 0.0f;
        Color color;

        public bool IsOpen
        {
            get
            {
                return this.fadeAlpha <= 0f;
            }
        }

        void Start()
        {
        }

        void Update()
        {

        }

        public void OnGUI()
        {
            // A very low depth draws this GUI above other OnGUI output.
            GUI.depth = -1024;
            
            if (null == blackTexture)
            {
                blackTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                blackTexture.SetPixel(0, 0, Color.white);
                blackTexture.Apply();
            }


            if (this.fadeAlpha <= 0.0f)
            {
                return;
            }

            // alpha値の更新
            GUI.color = new Color(color.r, color.g, color.b, this.fadeAlpha);
            // 描画
            GUI.DrawTexture(
                new Rect(0, 0, Screen.width, Screen.height),
                blackTexture
            );
        }

        //自動でカーテンがあく用の処理
        public IEnumerator transitionOpen(float interval)
        {
            // Reuses the last color set by a transition rather than a fixed one. That color starts
            // all zero, so its color channels are black.
            yield return StartCoroutine(this.transitionOpen(interval, this.color));
        }
        public IEnumerator transitionOpen(float interval, Color c)
        {
            this.color = c;

            float time = 0;
            while (true)
            {
                // Alpha is computed before time advances, so the first frame shows full cover.
                // Lerp clamps its factor, so alpha reaches exactly 0 once time reaches interval.
                // For example, an interval of 0.5 and a time of 0.25 give an alpha of 0.5.
                fadeAlpha = Mathf.Lerp(1, 0, time / interval);
                time += Time.deltaTime;

                // count drops by one on each frame of either transition. transitionOpen resets it
                // to 0 when it ends; transitionClose leaves it where it stopped.
                count--;
                if (fadeAlpha <= 0)
                {
                    break;
                }
                yield return 0;
            }
            count = 0;
            yield break;
        }
        //自動でカーテンがしまる用の処理
        public IEnumerator transitionClose(float interval)
        {
            // Without a color, the curtain closes to black.
            yield return StartCoroutine(this.transitionClose(interval, Color.black));
        }
        public IEnumerator transitionClose(float interval, Color c)
        {
            this.color = c;

            float time = 0;
            while (true)
            {
                fadeAlpha = Mathf.Lerp(0, 1, time / interval);
                time += Time.deltaTime;

                count--;
                if (fadeAlpha >= 1)
                {
                    break;
                }
                yield return 0;
            }
            yield break;
        }
    }
}
