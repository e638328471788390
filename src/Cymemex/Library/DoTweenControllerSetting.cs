using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Cymemex.Library {
	
	/// <summary>
	/// DoTweenコントローラセッティング.
	/// </summary>
	[CreateAssetMenu (menuName = "ScriptableObject/DoTweenControllerSetting", fileName = "DoTweenControllerSetting")]
	public class DoTweenControllerSetting : ScriptableObject {
		
		/// <summary>
		/// 起動時アニメーション開始するか？
		/// </summary>
		[Tooltip("起動時アニメーション開始するか？")]
		public bool playOnAwake;
		
		/// <summary>
		/// ループタイプ.
		/// </summary>
		[Tooltip("ループタイプ")]
		public LoopType loopType;
		
		/// <summary>
		/// ループカウント.
		/// </summary>
		[Tooltip("ループカウント(0:無限 / 1～:ループ回数)")]
		public int loopCount = 1;
		
		/// <summary>
		/// Tweenデータ.
		/// </summary>
		public List<DoTweenController.DoTweenParams> tweenList = new List<DoTweenController.DoTweenParams>();
	}
}
