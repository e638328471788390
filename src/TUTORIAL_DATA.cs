// データ自動生成ツールを使用して自動生成された
public class TUTORIAL_DATA	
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
		/// action
		/// </summary>
		action = 1,
			
		/// <summary>
		/// str0
		/// </summary>
		str0 = 2,
			
		/// <summary>
		/// str1
		/// </summary>
		str1 = 3,
			
		/// <summary>
		/// int1
		/// </summary>
		int1 = 4,
			
		/// <summary>
		/// float1
		/// </summary>
		float1 = 5,
			
		/// <summary>
		/// pos1
		/// </summary>
		pos1 = 6,
			
		/// <summary>
		/// scale1
		/// </summary>
		scale1 = 7,
		
	}
	
	/// <summary>
	/// 行詳細.
	/// </summary>
	public enum ROW
	{
		/// <summary>
		/// HOME_000_000
		/// </summary>
		HOME_000_000 = 0,
			
		/// <summary>
		/// HOME_000_001
		/// </summary>
		HOME_000_001 = 1,
			
		/// <summary>
		/// HOME_000_002
		/// </summary>
		HOME_000_002 = 2,
			
		/// <summary>
		/// HOME_000_003
		/// </summary>
		HOME_000_003 = 3,
			
		/// <summary>
		/// HOME_000_999
		/// </summary>
		HOME_000_999 = 4,
			
		/// <summary>
		/// SHOP_000_000
		/// </summary>
		SHOP_000_000 = 5,
			
		/// <summary>
		/// SHOP_000_001
		/// </summary>
		SHOP_000_001 = 6,
			
		/// <summary>
		/// SHOP_000_002
		/// </summary>
		SHOP_000_002 = 7,
			
		/// <summary>
		/// SHOP_000_003
		/// </summary>
		SHOP_000_003 = 8,
			
		/// <summary>
		/// SHOP_000_004
		/// </summary>
		SHOP_000_004 = 9,
			
		/// <summary>
		/// HOME_001_000
		/// </summary>
		HOME_001_000 = 10,
			
		/// <summary>
		/// HOME_001_001
		/// </summary>
		HOME_001_001 = 11,
			
		/// <summary>
		/// HOME_001_002
		/// </summary>
		HOME_001_002 = 12,
			
		/// <summary>
		/// HOME_001_003
		/// </summary>
		HOME_001_003 = 13,
			
		/// <summary>
		/// HOME_001_004
		/// </summary>
		HOME_001_004 = 14,
			
		/// <summary>
		/// HOME_001_005
		/// </summary>
		HOME_001_005 = 15,
			
		/// <summary>
		/// HOME_001_006
		/// </summary>
		HOME_001_006 = 16,
			
		/// <summary>
		/// HOME_001_007
		/// </summary>
		HOME_001_007 = 17,
			
		/// <summary>
		/// HOME_001_008
		/// </summary>
		HOME_001_008 = 18,
			
		/// <summary>
		/// HOME_001_999
		/// </summary>
		HOME_001_999 = 19,
			
		/// <summary>
		/// Adventure_000_000
		/// </summary>
		Adventure_000_000 = 20,
			
		/// <summary>
		/// Adventure_000_999
		/// </summary>
		Adventure_000_999 = 21,
		
	}
	
}
