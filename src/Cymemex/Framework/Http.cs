/*
 * Sends HTTP requests with Unity's WWW class and reports each result through a callback. Both
 * Connect overloads start the Get coroutine on the object reached through
 * SingletonMonoBehaviour<Core>.I, since Http is not a MonoBehaviour and cannot run coroutines
 * itself. Get adds an Accept-Language: ja header, logs the outcome, waits for the end of the
 * frame, and then calls the callback on success and on failure alike.
 */
namespace Cymemex.Framework
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using System;

    public class Http
    {
        public Http()
        {
        }

        /**
	    * URLにアクセスして、結果を非同期で返す
	    *
	    * @param url アクセスするURL
	    * @param complete コールバック関数
	    */

        public void Connect(string url, Action<WWW> complete)
        {
            SingletonMonoBehaviour<Core>.I.StartCoroutine(this.Get(url, null, complete));
        }

        /**
        * URLにPOSTのパラメータを送信して、結果を非同期で返す
        *
        * @param url アクセスするURL
        * @param WWWForm文字パラメータなど
        * @param complete コールバック関数
        */

        public void Connect(string url, WWWForm form, Action<WWW> complete)
        {
            SingletonMonoBehaviour<Core>.I.StartCoroutine(this.Get(url, form, complete));
        }

        /**
        * HTTP機能で非同期通信を行う
        *
        * @param url アクセスするURL
        * @param form プロパティ情報
        * @param complete 処理完了後に呼ばれるコールバック
        */
        private IEnumerator Get(string url, WWWForm form, Action<WWW> complete)
        {
            // クエリ送信のためヘッダーを作成
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("Accept-Language", "ja");

            // GET 処理
            using (WWW www = new WWW(url, (form != null) ? form.data : null, header))
            {
                yield return www;

                if (null == www.error)
                {
                    Debug.logger.Log("Success : " + www.url);
                }
                else
                {
                    Debug.logger.Log("Failure");
                    Debug.logger.Log(www.url + " / " + www.error);
                }
                yield return new WaitForEndOfFrame();

                // 処理完了通知コールバックが登録されていれば通知する
                if (null != complete)
                {
                    complete(www);
                }
            }
        }
    }
}
