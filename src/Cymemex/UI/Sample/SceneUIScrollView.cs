/*
 * Fills two scroll views, one horizontal and one vertical, with the same 300 generated records.
 * masterList holds the records by id, and filterList maps a row index to an id. Both views are
 * given OnItemChanged and the row count, then reloaded. OnItemChanged looks up the record for a
 * row index and writes a label onto the row object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Cymemex.UI.Sample {

	/// <summary>
	/// サンプルシーン・ユーザーインターフェース・スクロールビュー.
	/// </summary>
	public class SceneUIScrollView : MonoBehaviour {
		
		// //////////////////////////////
		// MARK:インスペクタ
		
		[SerializeField]
		private UI_ScrollExt scrExH;
		
		[SerializeField]
		private UI_ScrollExt scrExV;
		
		// //////////////////////////////
		// MARK:ローカルクラス
		
		class SampleData {
			public int Id;
			public string Name = string.Empty;
		}

		// //////////////////////////////
		// MARK:プロパティ
		
		private Dictionary<int, SampleData> masterList {
			get;
			set;
		}

		private List<int> filterList {
			get;
			set;
		}
		
		// //////////////////////////////
		// MARK:イベントハンドラ
		
		private void Start() {
			initialize();
		}

		private void Update() {
			
		}
		
		// //////////////////////////////
		// MARK:初期化
		
		/// <summary>
		/// 初期化
		/// </summary>
		private void initialize() {
			
			// ////////
			// ダミーデータ生成

			this.masterList = new Dictionary<int, SampleData>();

			// Ids run from 1 to 300, so id = i + 1 and no key is 0.
			for (var i = 0; i < 300; ++i) {
				var id = i+1;
				this.masterList[id] = new SampleData() {
					Id = id,
					Name = "SampleData" + id,
				};
			}
			
			// ////////
			// 一覧表示
			
			this.filterList = new List<int>();
			
			// Every id goes into the list, so the row count equals the number of records.
			foreach (var id in this.masterList.Keys) {
				this.filterList.Add(id);
			}
			
			// OnChanged is assigned before Initialize and Reload, and both views share the same
			// handler and data.
			scrExH.OnChanged = OnItemChanged;
			scrExH.Initialize(this.filterList.Count);
			scrExH.Reload();
			

			scrExV.OnChanged = OnItemChanged;
			scrExV.Initialize(this.filterList.Count);
			scrExV.Reload();
		}

		// //////////////////////////////
		// MARK:アクセサ
		
		public void OnItemChanged(int index, GameObject obj) {

			// Index goes through filterList to an id and then to the record; an index outside
			// filterList's range throws.
			SampleData data = this.masterList[this.filterList[index]];

			obj.name = "Item " + index;
			
			// Rows without a Text child keep their old label; only the object name is updated.
			Text name = obj.GetComponentInChildren<Text>();
			
			if (name != null) {
				name.text = "アイテム\n" + data.Id;
			}
		}
	}
}
