/*
 * Reveals a string on a sibling UI Text one character at a time; showing the full text takes its
 * length times speed. Pausing shifts the start time forward so the shown count stays put, and Skip
 * sets the total time to zero so the next Update shows everything.
 */
using UnityEngine;
using UnityEngine.UI;

public class LetterText : MonoBehaviour {

	Text mMessageText;

	[SerializeField] public float speed = 0.03f;
	[SerializeField] public string messageText		= string.Empty;
	[SerializeField] public bool   playOnAwake		= true;
	float mLastUpdateTime		= 0f;
	float mTotalDisplayTime		= 0f;
	bool  mIsPause				= false;

	int	  mLastCharCount		= 0;
	
	public bool isPlay { get{ return (mLastCharCount < messageText.Length); } }

	public string text { get { return messageText; } set { SetText(value); } }
	
	void Awake () {
		mMessageText	= this.gameObject.GetComponent<Text>();
		if(!mMessageText){
			this.enabled	= false;
			return;
		}

		SetText( messageText );

		if ( !playOnAwake ) {
			mIsPause = true;
		}
	}
	
	
	void Update () {
		if ( mIsPause ) {
			// Moving the start time forward by each paused frame keeps the elapsed time constant,
			// so the reveal resumes where it stopped.
			mLastUpdateTime += Time.unscaledDeltaTime;
		}

		int currentCharCount;
		if ( mTotalDisplayTime > 0f ) {
			// For example, 40 characters at speed 0.03 take 1.2 seconds; after 0.6 seconds, 0.5 ×
			// 40 = 20 characters are shown.
			currentCharCount	= (int)(Mathf.Clamp01( (Time.realtimeSinceStartup - mLastUpdateTime) / mTotalDisplayTime )*messageText.Length);
		}else{
			currentCharCount	= messageText.Length;
		}

		if ( currentCharCount != mLastCharCount ) {
			mMessageText.text	= messageText.Substring(0, currentCharCount);
			mMessageText.gameObject.SetActive (false);
			mMessageText.gameObject.SetActive (true);
			mLastCharCount		= currentCharCount;
		}
		
	}
	
	public void SetText( string text ){
		mLastUpdateTime = Time.realtimeSinceStartup;
		
		if ( text != null) {
			messageText = text;
		}
		
		// -1 never equals a real count, so the next Update always writes the text, even when it
		// shows 0 characters.
		mLastCharCount = -1;
		mTotalDisplayTime = messageText.Length * speed;
		mIsPause = false;
	}
	
	public void SetPause( bool is_pause){
		mIsPause = is_pause;
	}
	
	public void Skip(){
		mTotalDisplayTime = 0;
	}
}
