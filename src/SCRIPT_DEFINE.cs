// データ自動生成ツールを使用して自動生成された
public class SCRIPT_DEFINE	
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
		/// type
		/// </summary>
		type = 1,
			
		/// <summary>
		/// name
		/// </summary>
		name = 2,
			
		/// <summary>
		/// message
		/// </summary>
		message = 3,
			
		/// <summary>
		/// pose_type
		/// </summary>
		pose_type = 4,
			
		/// <summary>
		/// expression_type
		/// </summary>
		expression_type = 5,
			
		/// <summary>
		/// filename
		/// </summary>
		filename = 6,
			
		/// <summary>
		/// se
		/// </summary>
		se = 7,
			
		/// <summary>
		/// se_loop
		/// </summary>
		se_loop = 8,
		
	}
	
}
