// データ自動生成ツールを使用して自動生成された
public class MST_SOUND_TYPE	
{
	/// <summary>
	/// カラムのIndex.
	/// </summary>
	public enum COLUMN
	{
		/// <summary>
		/// id
		/// </summary>
		id = 0,
		
	}
	
}
