/*
 * Plays sound effects, looping effects, BGM and jingles by looking up a file name in column 3 of
 * Core.I.App.SoundDb and loading the clip from Resources on first use. Clips are cached per
 * category in dictionaries keyed by file name. Playback goes through Core.I's Se, LoopSe and Bgm
 * channels, and jingles share the Se channel. nowBgm records the playing BGM row so repeat
 * requests are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;

public class SoundManager : Cymemex.Framework.SingletonMonoBehaviour<SoundManager> {
	private MST_SOUND.ROW nowBgm;

	public Dictionary<string, AudioClip> audioClipListSe = new Dictionary<string, AudioClip> ();
	public Dictionary<string, AudioClip> audioClipListBgm = new Dictionary<string, AudioClip> ();
	public Dictionary<string, AudioClip> audioClipListJingle = new Dictionary<string, AudioClip> ();

	void Awake () {
		// Only the instance that passes checkInstance is kept across scene loads.
		if (checkInstance()) {
			DontDestroyOnLoad(this);
		}
	}

	void Start () {
	}

	/// <summary>SE の再生</summary>
	public void PlaySe (MST_SOUND.ROW row) {
		string filename = Core.I.App.SoundDb.getStr ((int)row, 3);
		if (!audioClipListSe.ContainsKey (filename)) {
			try{
				// The folder depends on the category, so the same file name can be cached
				// separately in the SE, BGM and jingle dictionaries.
				AudioClip clip = Resources.Load ("Sound/se/" + filename) as AudioClip;
				audioClipListSe.Add (filename, clip);
			} catch(NullReferenceException) {
			}
		}
		Core.I.Se.Play(audioClipListSe [filename]);
		
	}

	/// <summary>LoopSE の再生</summary>
	public void PlayLoopSe (MST_SOUND.ROW row) {
		string filename = Core.I.App.SoundDb.getStr ((int)row, 3);
		if (!audioClipListSe.ContainsKey (filename)) {
			try{
				AudioClip clip = Resources.Load ("Sound/se/" + filename) as AudioClip;
				audioClipListSe.Add (filename, clip);
			} catch(NullReferenceException) {
			}
		}
		Core.I.LoopSe.Play(audioClipListSe [filename]);

	}

	/// <summary>LoopSE の停止</summary>
	public void StopLoopSe (){
		Core.I.LoopSe.Stop ();
	}

	/// <summary>BGM の再生</summary>
	/// <param name="filename">ファイル名,拡張子なし</param>
	public void PlayBgm (string filename) {
		// Compares against the file name of the last row-based BGM. After a name-based call nowBgm
		// is NONE, so this compares with the NONE row's name.
		string nowFileName = Core.I.App.SoundDb.getStr ((int)nowBgm, 3);
		if (nowFileName.Equals (filename)) {
			return;
		}
		if (!audioClipListBgm.ContainsKey (filename)) {
			try{
				AudioClip clip = Resources.Load ("Sound/bgm/" + filename) as AudioClip;
				audioClipListBgm.Add (filename, clip);
			} catch(NullReferenceException) {
			}
		}
		// Resetting to NONE means a later PlayBgm(row) for any row except NONE is not skipped as
		// already playing.
		nowBgm = MST_SOUND.ROW.NONE;
		Core.I.Bgm.Play(audioClipListBgm [filename]);
	}

	/// <summary>BGM の再生</summary>
	public void PlayBgm (MST_SOUND.ROW row) {
		// If this row is already playing, the method returns before loading or restarting the
		// clip.
		if (row == nowBgm) {
			return;
		}
		string filename = Core.I.App.SoundDb.getStr ((int)row, 3);
		if (!audioClipListBgm.ContainsKey (filename)) {
			try{
				AudioClip clip = Resources.Load ("Sound/bgm/" + filename) as AudioClip;
				audioClipListBgm.Add (filename, clip);
			} catch(NullReferenceException) {
			}
		}
		nowBgm = row;
		Core.I.Bgm.Play(audioClipListBgm [filename]);
	}

	/// <summary>BGM の停止</summary>
	public void StopBgm (){
		nowBgm = MST_SOUND.ROW.NONE;
		Core.I.Bgm.Stop ();
	}

	/// <summary>BGM をミュートするかどうか</summary>
	public void MuteBgm(bool isMute){
		Core.I.Bgm.Mute (isMute);
	}

	public void PlayJingle (MST_SOUND.ROW row) {
		string filename = Core.I.App.SoundDb.getStr ((int)row, 3);
		if (!audioClipListJingle.ContainsKey (filename)) {
			try{
				AudioClip clip = Resources.Load ("Sound/Jingle/" + filename) as AudioClip;
				audioClipListJingle.Add (filename, clip);
			} catch(NullReferenceException) {
			}
		}
		Core.I.Se.Play(audioClipListJingle [filename ]);
	}
}
