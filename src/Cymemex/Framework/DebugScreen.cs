//
// デバッグコンソール起動スクリプト
//
namespace Cymemex.Framework
{
    using System.Collections.Generic;
    using UnityEngine;

    public class DebugScreen : MonoBehaviour
    {
        /// <summary>
        /// Cap on stored messages. It is also reused as the left and right padding, in pixels, of
        /// the panel style in OnGUI.
        /// </summary>
        private const int LogLineMax = 10;

        /// <summary>
        /// Holds the formatted messages, oldest first. LogCallback drops the head before adding
        /// once ten are stored, and the Close button empties the queue, which hides the panel.
        /// </summary>
        private Queue<string> logStack = new Queue<string>(LogLineMax);
        private Texture2D blackTexture;

        private void Awake()
        {
            // Routes every Unity log message to LogCallback for the life of this component.
            Application.logMessageReceived += LogCallback;
        }

        public void LogCallback(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Exception)
            {
                //システムエラーの場合のみ表示する
                return;
            }

            // データ収集
            string stackTraceStream = null;
            string stackTraceColor = null;
            switch (type)
            {
                case LogType.Warning:
                    // Drops the first line of the stack trace. IndexOf finds the first newline, so
                    // for "A\nB" two characters are removed and "B" is left. With no newline
                    // IndexOf gives -1 and nothing is removed.
                    stackTraceStream = stackTrace.Remove(0, stackTrace.IndexOf("\n") + 1);
                    stackTraceColor = "yellow";
                    break;

                case LogType.Error:
                case LogType.Assert:
                    stackTraceStream = stackTrace.Remove(0, stackTrace.IndexOf("\n") + 1);
                    stackTraceColor = "red";
                    break;

                case LogType.Exception:
                    // Exception traces are kept whole.
                    stackTraceStream = stackTrace;
                    stackTraceColor = "red";
                    break;
            }

            // キューがいっぱいだったらデキュー
            if (logStack.Count == LogLineMax)
            {
                logStack.Dequeue();
            }
            // Builds one entry such as <color=red>message</color> <color=white>on trace</color>,
            // with the message tinted by the chosen color.
            string log = string.Format(
            "<color={0}>{1}</color> <color=white>on {2}</color>", stackTraceColor, condition, stackTraceStream);

            logStack.Enqueue(log);
        }

        private void OnGUI()
        {
            // コールスタックが空のときは何もしない
            if (this.logStack == null || this.logStack.Count == 0)
            {
                return;
            }

            // The 1x1 texture is built once, on the first frame that has something to show, and
            // then reused. Stretched as the area background, it gives a 75% opaque black panel.
            if (this.blackTexture == null)
            {
                this.blackTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                this.blackTexture.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.75f));
                this.blackTexture.Apply();
            }

            // 表示領域を決める
            float marginX = Screen.width * 0.02f;
            float margiyY = Screen.height * 0.9f;
            // The panel spans 96% of the width and 90% of the height and is centered. On a
            // 1920x1080 screen it starts at x 38.4, y 54 and measures 1843.2 by 972.
            Rect screen = new Rect(marginX, (Screen.height - margiyY) / 2f, Screen.width - (marginX * 2), margiyY);

            //背景を黒く塗りつぶす
            GUI.Box(screen, string.Empty);

            // 色とかつける
            GUIStyle style = new GUIStyle();
            style.padding = new RectOffset(LogLineMax, LogLineMax, 5, 5);
            style.normal.background = this.blackTexture;

            // レイアウト開始
            GUILayout.BeginArea(screen, style);

            //文字おおきー！
            GUIStyle labelStyle = new GUIStyle();
            labelStyle.wordWrap = true;
            // The font gets the largest size at which the 50-digit sample still fits the panel
            // width, so about fifty characters fit on each line at any resolution.
            labelStyle.fontSize = GetFontSizeFromWidth(labelStyle, new GUIContent("12345678901234567890123456789012345678901234567890"), screen.width);

            // エラーを表示
            foreach (string errorString in this.logStack)
            {
                GUILayout.Label(errorString, labelStyle);
            }
            // 閉じるボタン
            if (GUILayout.Button("Close", GUILayout.Height(Screen.height / 20)))
            {
                // Emptying the queue makes OnGUI return early from the next frame, which closes
                // the panel until another exception arrives. The button is one twentieth of the
                // screen height by integer division, so 54 pixels at 1080.
                this.logStack.Clear();
            }
            // レイアウト終了
            GUILayout.EndArea();
        }

        /// <summary>
        /// 与えられたStyle・Content・横幅でギリギリフィットするフォントサイズを返す
        /// </summary>
        /// <param name="style">GUIStyle</param>
        /// <param name="contents">contents</param>
        /// <param name="width">width</param>
        /// <returns></returns>
        public static int GetFontSizeFromWidth(GUIStyle style, GUIContent contents, float width)
        {
            int defaultSize = 0;
            // Raises the size from 1 until CalcSize reports a width at or past the limit. The last
            // size that was still narrower is returned, or 0 if even size 1 does not fit. The
            // passed style is left set to the first size that failed.
            for (int size = 1; ; size++)
            {
                style.fontSize = size;
                if (style.CalcSize(contents).x < width)
                {
                    defaultSize = size;
                }
                else
                {
                    break;
                }
            }
            return defaultSize;
        }
    }
}
