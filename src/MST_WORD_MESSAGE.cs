// データ自動生成ツールを使用して自動生成された
public class MST_WORD_MESSAGE	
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
			
		/// <summary>
		/// time_type
		/// </summary>
		time_type = 1,
			
		/// <summary>
		/// chara_id
		/// </summary>
		chara_id = 2,
			
		/// <summary>
		/// mssage
		/// </summary>
		mssage = 3,
		
	}
	
}
