using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// テクスチャをスクロールさせるスクリプト
/// アタッチするには必ずRawImageをつけているGameObjectを対象にする必要がある
/// </summary>
[RequireComponent(typeof(RawImage))]
public class UVScroll : MonoBehaviour
{
	/// <summary>キャッシュ用RawImage</summary>
	private RawImage _image;

	/// <summary>
	/// Y方向にずらす為の値
	/// </summary>
	[SerializeField,Range( -3, 3 )]
	private	float			speedY = 0.2f;

	/// <summary>
	/// X方向にずらす為の値
	/// </summary>
	[SerializeField,Range( -3, 3 )]
	private	float			speedX = 0.2f;


	/// <summary>
	/// RawImageにアクセスする為のプロパティ
	/// </summary>
	private RawImage		image
	{
		get
		{
			if( _image == null )
			{
				_image = GetComponent<RawImage>();
			}
			return _image;
		}
	}

	/// <summary>
	/// 使用しない
	/// </summary>
	void Start(){
		
	}

	/// <summary>
	/// Y方向とX方向のUV値をずらしている
	/// repeatは毎回値を0～1を返してくる
	/// 0.0f	1.0f	0.0f	1.0f・・・繰り返す
	///</summary>
	void Update()
	{
		// Repeat keeps the offset in 0..1. At speed 0.2 and time 7s, the offset is 0.4.
		var x = Mathf.Repeat(Time.time * speedX, 1);
		var y = Mathf.Repeat(Time.time * speedY, 1);	
		// The width and height are kept, so only the offset moves.
		var uvRect = new Rect(x, y, image.uvRect.width, image.uvRect.height);
		image.uvRect = uvRect;
	}
}
