// データ自動生成ツールを使用して自動生成された
public class SCRIPT_SE_LOOP	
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
