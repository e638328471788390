/*
 * Types a message into the required Text one character at a time, and isStop stays false while
 * this runs. With playOnAwake, Start uses the Text's initial content as the message.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI
{
	[RequireComponent(typeof(Text))]
	public class UI_MessageText : MonoBehaviour {
		[Tooltip("起動時に開始する")]
		public bool playOnAwake;
		[Tooltip("メッセージ表示スピード")]
		public float speed = 1.0f;
		public Text text{get;set;}
		public bool isStop{get;private set;}

		void Awake()
		{
			this.isStop = true;
			this.text = this.GetComponent<Text>();
		}

		void Start()
		{
			if (this.playOnAwake) {
				StartCoroutine(MessageProc(this.text.text));
			}
		}

		public IEnumerator MessageProc(string message)
		{
			this.isStop = false;
			this.text.text = string.Empty;
			yield return 0;
			int n = 0;
			// Example: "abc" shows "", "a", "ab" and then "abc", with speed seconds between steps.
			// A speed of 0 or less finishes within a single frame.
			while(this.text.text.Length < message.Length) {
				this.text.text = message.Substring(0, n);
				if (speed > 0.0f) {
					yield return new WaitForSeconds(speed);
				}
				n++;
			}
			this.isStop = true;
		}
	}
}
