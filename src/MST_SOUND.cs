// データ自動生成ツールを使用して自動生成された
public class MST_SOUND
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
		/// text
		/// </summary>
		TEXT = 1,
			
		/// <summary>
		/// type
		/// </summary>
		TYPE = 2,
			
		/// <summary>
		/// file_name
		/// </summary>
		FILE_NAME = 3,
		
	}
	
	/// <summary>
	/// 行詳細.
	/// </summary>
	public enum ROW
	{
		/// <summary>
		/// Non.
		/// </summary>
		NONE = 0,
			
		/// <summary>
		/// BGM_000
		/// </summary>
		BGM_000 = 1,
			
		/// <summary>
		/// BGM_001
		/// </summary>
		BGM_001 = 2,
			
		/// <summary>
		/// GINGLE_000
		/// </summary>
		GINGLE_000 = 3,
			
		/// <summary>
		/// SE_000
		/// </summary>
		SE_000 = 4,
			
		/// <summary>
		/// SE_001
		/// </summary>
		SE_001 = 5,
			
		/// <summary>
		/// SE_002
		/// </summary>
		SE_002 = 6,
			
		/// <summary>
		/// SE_003
		/// </summary>
		SE_003 = 7,
			
		/// <summary>
		/// SE_004
		/// </summary>
		SE_004 = 8,
			
		/// <summary>
		/// SE_005
		/// </summary>
		SE_005 = 9,
			
		/// <summary>
		/// SE_006
		/// </summary>
		SE_006 = 10,
			
		/// <summary>
		/// BGM_003
		/// </summary>
		BGM_003 = 11,
			
		/// <summary>
		/// BGM_004
		/// </summary>
		BGM_004 = 12,
			
		/// <summary>
		/// BGM_005
		/// </summary>
		BGM_005 = 13,
			
		/// <summary>
		/// BGM_006
		/// </summary>
		BGM_006 = 14,
			
		/// <summary>
		/// BGM_007
		/// </summary>
		BGM_007 = 15,
			
		/// <summary>
		/// BGM_008
		/// </summary>
		BGM_008 = 16,
			
		/// <summary>
		/// BGM_009
		/// </summary>
		BGM_009 = 17,
			
		/// <summary>
		/// BGM_010
		/// </summary>
		BGM_010 = 18,
			
		/// <summary>
		/// BGM_011
		/// </summary>
		BGM_011 = 19,
			
		/// <summary>
		/// BGM_012
		/// </summary>
		BGM_012 = 20,
		
	}
	
}
