/*
 * Dialog that lists 50 generated records in a scroll view. Start hands the inspector-set OK event
 * to the required window controller and then builds the data. masterList holds the records by id,
 * and filterList maps a row index to an id for OnItemChanged, which labels each row object.
 * ButtonOk_Click closes this dialog through the base class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Cymemex.UI.Sample {

	/// <summary>
	/// ダイアログスクロールビュー.
	/// </summary>
	[RequireComponent(typeof(UI_WindowController))]
	public class UI_DialogScrollView : UI_Dialog {

		// //////////////////////////////
		// MARK:インスペクタ
		
		[SerializeField]
		private UI_ScrollExt scrEx;

		/// <summary>
		/// Assigned in the inspector; handed to the window controller's onOK in Start.
		/// </summary>
		public UnityEvent onButtonOkClick;
		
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
			UI_WindowController window = GetComponent<UI_WindowController>();
			// The event is passed to the window in Start, so changes made to onButtonOkClick after
			// Start are not passed again.
			window.onOK = onButtonOkClick;
			
			initialize();
		}
		
		// //////////////////////////////
		// MARK:初期化
		
		/// 初期化
		private void initialize() {
			
			// ////////
			// ダミーデータ生成

			this.masterList = new Dictionary<int, SampleData>();

			// Ids run from 1 to 50 (id = i + 1).
			for (var i = 0; i < 50; ++i) {
				var id = i+1;
				this.masterList[id] = new SampleData() {
					Id = id,
					Name = "SampleData" + id,
				};
			}
			
			// ////////
			// 一覧表示
			
			this.filterList = new List<int>();
			
			foreach (var id in this.masterList.Keys) {
				this.filterList.Add(id);
			}
			
			// The callback is set before Initialize and Reload, and the row count is the filter
			// list length, 50.
			scrEx.OnChanged = OnItemChanged;
			scrEx.Initialize(this.filterList.Count);
			scrEx.Reload();
		}

		// //////////////////////////////
		// MARK:アクセサ
		
		/// <summary>
		/// アイテムが変更.
		/// </summary>
		public void OnItemChanged(int index, GameObject obj) {
			
			// Row index maps through filterList to an id; an index outside filterList throws.
			SampleData data = this.masterList[this.filterList[index]];

			obj.name = "Item" + index;
			
			Text name = obj.GetComponentInChildren<Text>();
			
			if (name != null) {
				name.text = "アイテム" + data.Id;
			}
		}

		public void ButtonOk_Click() {
			// Closes this dialog through the static helper it inherits from UI_Dialog.
			CloseDialog(this);
		}
	}
}
