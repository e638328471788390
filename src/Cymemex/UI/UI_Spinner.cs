/*
 * Keeps an integer within Min..Max, shows it in a Text and fires OnChanged on each Value
 * assignment; the button handlers step it by one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Cymemex.UI
{
	public class UI_Spinner : MonoBehaviour
	{
		/////////////////////////////////////////////////////////////////
		//
		// ロジック変数
		//
		//////////////////////////////////////////////////////////////

		int _value;

		[Tooltip("ループするかどうか")]
		public bool IsLoop = true;

		
		[Tooltip("以上")]
		public int Min;

		[Tooltip("以下")]
		public int Max;

		[Tooltip("値が変更された時")]
		public UnityEvent OnChanged;



		///////////////////////////////////////////////////////////////
		//
		// Reference
		//
		///////////////////////////////////////////////////////////////
		[SerializeField, Header("Private Reference")]
		Text text;


		///////////////////////////////////////////////////////////////
		//
		// Monobehavior Events
		//
		///////////////////////////////////////////////////////////////

		public int Value
		{
			set
			{
				_value = value;

				if(IsLoop)
				{
					// Looping jumps to the opposite bound instead of carrying the excess: with Min
					// 0 and Max 9, 10 becomes 0 and -1 becomes 9.
					if(_value > Max)
					{
						_value = Min;
					}
					if(_value < Min)
					{
						_value = Max;
					}
				}
				else
				{
					_value = Mathf.Max(Min, _value);
					_value = Mathf.Min(Max, _value);
				}

				SetText("" + _value);

				// Raised on every assignment, even when clamping leaves the value as it was.
				OnChanged.Invoke();

			}
			get
			{
				return _value;
			}
		}


		void Awake()
		{
			// Set directly, so the text is not updated and OnChanged stays silent until the first
			// Value assignment.
			_value = Min;
		}


		void Start()
		{
		}


		void Update()
		{
		}


		/// <summary>
		/// テキストをセットする
		/// </summary>
		public void SetText(string str)
		{
			text.text = str;
		}


		/// <summary>
		/// ボタンダウンイベント
		/// </summary>
		public void OnButtonDownClick()
		{
			Value--;
		}


		/// <summary>
		/// ボタンアップイベント
		/// </summary>
		public void OnButtonUpClick()
		{
			Value++;
		}


	}
}
