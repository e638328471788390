/*
 * Measures real time elapsed between construction and Result, logging a start message and then the
 * elapsed seconds to five decimals.
 */
using UnityEngine;

/// <summary>
/// 関数の処理時間を計る
/// </summary>
public class FunctionMeasure
{
	float check_time;

	// コンストラクタ
	// msg = 処理出力用
	public FunctionMeasure( string msg = "" )
	{
		string message = string.IsNullOrEmpty(msg) ? string.Empty : " : " + msg;
		Debug.Log( "check start" + message );
		check_time = Time.realtimeSinceStartup;
	}

	public void Result()
	{
		check_time = Time.realtimeSinceStartup - check_time;
		Debug.Log( "check time : " + check_time.ToString( "0.00000" ) );
	}
}
