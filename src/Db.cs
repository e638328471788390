/*
 * Loads a compact binary table into memory, lets callers read, search, edit, sort and delete rows,
 * and writes the table back in the same layout. The layout is a little-endian 16-bit column count
 * and row count, then one type byte per column. The fixed-width numeric cells follow row by row,
 * then every string cell as null-terminated UTF-8 in row-major order. load appends a hidden INT
 * column holding each row's load position; getData leaves it out, so a reloaded table numbers its
 * rows afresh. DataConv does the byte conversions and ByteArrayOutputStream collects the output.
 */
using System.Text;
using System.IO;
using UnityEngine;
using System;
using System.Collections.Generic;

/**
* 
* @brief DBのデータ操作のクラスクラス
*/
public class Db
{
	/// <summary>
	/// Column type codes as stored in the file's type bytes. A string column takes no bytes in the
	/// numeric area.
	/// </summary>
	const int DB_FIELD_SHORT  = 0;
	const int DB_FIELD_BYTE   = 1;
	const int DB_FIELD_STRING = 2;
	const int DB_FIELD_INT    = 3;

	/// <summary>
	/// Count is the number of live rows. Data may be longer after deleteRecord, so loops stop at
	/// Count. OidClm is the index of the hidden column, and OID is the next number to assign while
	/// loading.
	/// </summary>
	private int Count;
	private int OidClm;
	private int OID;
	/// <summary>
	/// Holds the type code of each column. It is one longer than the file's column count, for the
	/// hidden INT column.
	/// </summary>
	private int[]     Field;
	private DbVal[][] Data;

	/**
	* @brief コンストラクタ
	*/
	public Db(string name)
	{
		Count   = 0;
		OidClm  = 0;
		OID     = 0;
		init(name);
	}

    /// <summary>
    /// Null data leaves the table empty, with Field and Data unset.
    /// </summary>
    public Db(byte[] data, int offset = 0)
    {
        Count = 0;
        OidClm = 0;
        OID = 0;
        if (data != null)
        {
            load(data, offset);
        }
    }

    public int count { get { return Count; } }

    /**
    * @brief データベース初期化
    */
    public bool init(string name)
	{
		if (string.IsNullOrEmpty(name)) {
			return false;
		}
		// Reads a TextAsset from a Resources folder. A missing asset or an empty name returns
		// false and leaves the table unchanged.
		TextAsset t = Resources.Load(name) as TextAsset;
		if (t == null || t.bytes == null)
		{
			return false;
		}
		load(t.bytes, 0);
		t = null;
		return true;
	}

	/**
	* @brief データベース破棄
	*/
	public void release()
	{
		Field = null;
		Data  = null;
	}

	/**
	* @brief データ取得（num）
	**/
	public int getInt(int r, int c)
	{
		// Row indices wrap by Count: with 5 rows, r 7 reads row 2. An empty table makes the modulo
		// divide by zero, and a negative r gives a negative index.
		return Data[r % Count][c].mInt;
	}

	/**
	* @brief データ取得（文字）
	**/
	public string getStr(int r, int c)
	{
		return Data[r % Count][c].mStr;
	}

	/**
	* @brief 数値検索（開始位置で）（存在確認に）
	*/
	public int strInt(int rStart, int c, int val)
	{
		// Linear scan from rStart that returns the first matching row or -1. Passing the last hit
		// plus one finds the next match.
		for (int i = rStart; i < Count; ++i)
		{
			if (Data[i][c].mInt == val)
			{
				return i;
			}
		}
		return -1;
	}

	/**
	* @brief 文字列検索（開始位置で、で）
	*/
	public int strStr(int rStart, int c, string str)
	{
		// Only string columns are searched. Null or empty cells never match, so searching for an
		// empty string always gives -1. CompareTo is culture-aware rather than ordinal.
		if (Field[c] == DB_FIELD_STRING)
		{
			for (int i = rStart; i < Count; ++i)
			{
				if (!string.IsNullOrEmpty(Data[i][c].mStr) && Data[i][c].mStr.CompareTo(str) == 0)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/**
	* @brief 数値検索（開始位置で）（存在確認に）
	*/
	public int countInt(int rStart, int c, int val)
	{
		int count = 0;
		for (int i = rStart; i < Count; ++i)
		{
			if (Data[i][c].mInt == val)
			{
				++count;
			}
		}
		return count;
	}

	/**
	* @brief 文字列検索（開始位置で、で）
	*/
	public int countStr(int rStart, int c, string str)
	{
		int count = 0;
		if (Field[c] == DB_FIELD_STRING)
		{
			for (int i = rStart; i < Count; ++i)
			{
				if (!string.IsNullOrEmpty(Data[i][c].mStr) && Data[i][c].mStr.CompareTo(str) == 0)
				{
					++count;
				}
			}
		}
		return count;
	}

	/**
	* @brief 数値検索（開始位置で）（一致していない位置）
	*/
	public int strNotInt(int rStart, int c, int val)
	{
		for (int i = rStart; i < Count; ++i)
		{
			if (Data[i][c].mInt != val)
			{
				return i;
			}
		}
		return -1;
	}

	/**
	* @brief 文字列検索（開始位置で、で）（一致していない位置）
	*/
	public int strNotStr(int rStart, int c, string str)
	{
		if (Field[c] == DB_FIELD_STRING)
		{
			for (int i = rStart; i < Count; ++i)
			{
				// Empty cells are skipped, so they never count as differing.
				if (!string.IsNullOrEmpty(Data[i][c].mStr) && Data[i][c].mStr.CompareTo(str) != 0)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/**
	* @brief (num)設定
	*/
	public bool setInt(int r, int c, int val)
	{
		// The column check allows the OID column, the last of Field.
		if (0 <= r && r < Count && 0 <= c && c < Field.Length)
		{
			Data[r][c].mInt = val;
			return true;
		}
		return false;
	}

	/**
	* @brief (文字)設定
	*/
	public bool setStr(int r, int c, string str)
	{
		if (0 <= r && r < Count && 0 <= c && c < Field.Length && Field[c] == DB_FIELD_STRING)
		{
			Data[r][c].mStr = str;
			return true;
		}
		return false;
	}

	/**
	* @brief クイックソート（数字でソートします）
	*/
	public void sort(int c, int rVal)
	{
		if (Count > 0)
		{
			// sortSub takes a half-open range, so the whole table is [0, Count).
			sortSub(0, Count, c, rVal);
		}
	}

	/// <summary>
	/// Quicksort on the int values of column sCol. The sign of each difference times rVal sets the
	/// direction: 1 sorts ascending and -1 descending. Whole row arrays are swapped, so every cell,
	/// including the hidden load-position column, moves with its row.
	/// </summary>
	public void sortSub(int fIdx, int lIdx, int sCol, int rVal)
	{
		--lIdx;
		if (fIdx != lIdx) {
			// The pivot is the middle row's array. Swaps move only references, so sVal keeps the
			// same values throughout partitioning.
			DbVal[] sVal = Data[(fIdx + lIdx) / 2];
			int i = fIdx;
			int j = lIdx;
			while (true)
			{
				while ((Data[i][sCol].mInt - sVal[sCol].mInt) * rVal < 0) ++i;
				while ((Data[j][sCol].mInt - sVal[sCol].mInt) * rVal > 0) --j;
				if (i >= j)
				{
					break;
				}
				DbVal[] v = Data[i];
				Data[i]   = Data[j];
				Data[j]   = v;
				++i;
				--j;
			}
			--i;
			++j;
			// The +1 turns the inclusive bounds back into the half-open form that sortSub expects.
			if (fIdx < i) sortSub(fIdx, i+1, sCol, rVal);
			if (j < lIdx) sortSub(j, lIdx+1, sCol, rVal);
		}
	}

	/**
	* @brief 全て破棄
	*/
	public void deleteAll()
	{
		// Field is kept, so the column types survive and getData still writes them with zero rows.
		Data  = null;
		Count = 0;
	}

	/**
	* @brief 指定のレコード削除
	*/
	public void deleteRecord(int rStart, int num)
	{
		// Shifts later rows down over the removed block. With 5 rows, rStart 1 and num 2, old rows
		// 0, 3 and 4 end up at 0, 1 and 2, and Count becomes 3. The array keeps its length.
		for (int r = rStart; r < Count - num; ++r)
		{
			Data[r] = Data[r + num];
			Data[r + num] = null;
		}
		Count -= num;
	}

	/**
	* @brief ロード
	*/
	public bool load(byte[] data, int offset)
	{
		int size;
		bool ret = true;
		Count = 0;
		OidClm = 0;
		OID = 0;

		// Clears Field and Data first, so an empty or failed load never leaves old rows behind.
		release();

		if (data != null)
		{
			int bPoss = offset;
			// Header: the column count, then the row count, each a signed little-endian 16-bit
			// value, then one type byte per column.
			int Num = DataConv.byteToShort(data, bPoss);
			bPoss += 2;
			size = DataConv.byteToShort(data, bPoss);
			Count = size;
			bPoss += 2;
			Field = new int[Num+1];
			for (int idx = 0; idx < Num; ++idx)
			{
				Field[idx] = data[bPoss] & 0xff;
				bPoss += 1;
			}
			OidClm = Num;
			Field[OidClm] = DB_FIELD_INT;
			// A row count of 0 or below reads as an empty table.
			if (size > 0)
			{
				int sPoss = 0;
				for (int idx = 0; idx < Num; ++idx)
				{
					switch (Field[idx])
					{
						case DB_FIELD_SHORT:
							sPoss += 2;
							break;
						case DB_FIELD_BYTE:
							sPoss++;
							break;
						case DB_FIELD_STRING:
							break;
						case DB_FIELD_INT:
							sPoss += 4;
							break;
					}
				}
				// sPoss becomes the start of the string area: the per-row numeric width times the
				// row count, past the type bytes. Columns SHORT, STRING and INT with 3 rows give a
				// width of 6, numeric cells from byte 7, and strings from byte 25.
				sPoss = sPoss * size + bPoss;

				Data = new DbVal[size][];
				for (int idx = 0; idx < size; ++idx) {
					Data[idx] = new DbVal[Num+1];
				}
				for (int r = 0; r < size; ++r)
				{
					// The hidden column records the row's position in the file, counting from 0.
					Data[r][Num].mInt = OID;
					OID++;
					for (int c = 0; c < Num; ++c)
					{
						switch (Field[c])
						{
							case DB_FIELD_SHORT:
								Data[r][c].mInt = DataConv.byteToShort(data, bPoss);
								bPoss += 2;
								break;
							case DB_FIELD_BYTE:
								Data[r][c].mInt = data[bPoss] & 0xff;
								bPoss += 1;
								break;
							case DB_FIELD_STRING:
								{
									int ssPoss = sPoss;
									// A lone terminator gives an empty string, never null.
									// Otherwise ssPoss scans to the next zero byte and the bytes
									// before it are decoded as UTF-8. Data that ends before a
									// terminator throws IndexOutOfRangeException.
									if (data[sPoss] == 0)
									{
										Data[r][c].mStr = string.Empty;
									}
									else
									{
										do {
											ssPoss++;
										} while (data[ssPoss] != 0);

										Data[r][c].mStr = Encoding.UTF8.GetString(data, sPoss, ssPoss - sPoss);
									}
									sPoss = ssPoss + 1;
								}
								break;
							case DB_FIELD_INT:
								Data[r][c].mInt = DataConv.byteToInt(data, bPoss);
								bPoss += 4;
								break;
						}
					}
				}
			}
			else
			{
				Data  = null;
				Count = 0;
			}
		}
		else
		{
			// Only null data makes load return false.
			ret = false;
		}

		return ret;
	}

	/**
	* @brief ロード
	*/
	public byte[] getData()
	{
		byte[] ret = null;
		ByteArrayOutputStream buff = null;
		byte[] tmp = null;

		try {
			buff = new ByteArrayOutputStream();
			tmp = new byte[4];

			// フィールド数書き込み
			DataConv.shortToByte(ref tmp, 0, Field.Length-1);
			// Field.Length - 1 excludes the hidden column, so the written count matches what load
			// reads.
			buff.write(tmp, 0, 2);

			// レコード数書き込み
			DataConv.shortToByte(ref tmp, 0, count);
			buff.write(tmp, 0, 2);

			// フィールドタイプ一覧書き込み
			for (int idx = 0; idx < Field.Length-1; ++idx) {
				buff.write((byte)(Field[idx] & 0xff));
			}

			// 基本情報書き込み
			for (int r = 0; r < count; ++r)
			{
				for (int c = 0; c < Field.Length-1; ++c)
				{
					switch (Field[c])
					{
						case DB_FIELD_SHORT:
							DataConv.shortToByte(ref tmp, 0, Data[r][c].mInt);
							buff.write(tmp, 0, 2);
							break;
						case DB_FIELD_BYTE:
							buff.write((byte)(Data[r][c].mInt & 0xff));
							break;
						case DB_FIELD_INT:
							DataConv.intToByte(ref tmp, 0, Data[r][c].mInt);
							buff.write(tmp, 0, 4);
							break;
						case DB_FIELD_STRING:
							// String cells take no space here; they follow in the string area.
							break;
					}
				}
			}

			// 文字書き込み
			for (int r = 0; r < count; ++r)
			{
				for (int c = 0; c < Field.Length -1; ++c)
				{
					if (Field[c] == DB_FIELD_STRING)
					{
						// A null string is written as a bare terminator, so it reloads as an empty
						// string.
						if (Data[r][c].mStr != null)
						{
							byte[] _bytes = Encoding.UTF8.GetBytes(Data[r][c].mStr);
							buff.write(_bytes, 0, _bytes.Length);
						}
						buff.write(0);
					}
				}
			}
			ret = buff.toByteArray();
		}
		catch (Exception ex) {
			// Any exception, such as the one from a table whose Field is null, is logged and makes
			// getData return null.
			Debug.logger.LogError("DB ERROR getData", ex.ToString());
			ret = null;
		}
		finally {
			if (buff != null) {
				try {
					buff.close();
				}
				catch (Exception ex2) {
					Debug.logger.LogError("DB ERROR getData", ex2.ToString());
				}
			}
			tmp = null;
		}

		return ret;
	}

	/**
	* @brief 保存
	*/
	public bool save(string name)
	{
		byte[] data = getData();
		bool ret = (data != null);
		if (ret)
		{
			FileStream fs = null;
			try{
				// name is used as a file path exactly as given, and Create truncates an existing
				// file.
				fs = new FileStream(name, FileMode.Create, FileAccess.Write);
				fs.Write(data, 0, data.Length);
				ret = true;
			} catch (Exception ex) {
				Debug.logger.LogError("DB ERROR save", ex.ToString());
				ret = false;
			} finally {
				if (fs != null) {
					fs.Close();
				}
				data = null;
				fs = null;
			}
		}
		return ret;
	}

	public void printDebug(string name)
	{
	}

	/**
	* @class DataConv
	* @brief DBコンバータ
	*/
	private class DataConv {

		/**
		* @brief string→int
		*/
		public static int stringToInt(string s) {
			try {
				// A parse failure is logged and becomes 0, which the caller cannot tell apart from
				// a real 0.
				return int.Parse(s);

			} catch(Exception ex) {
				Debug.logger.LogError("DB ERROR stringToInt", ex.ToString());
				return 0;
			}
		}

		/**
		* @brief string→long
		*/
		public static long stringToLong(string s) {
			try {
				return long.Parse(s);
			} catch(Exception ex) {
				Debug.logger.LogError("DB ERROR stringToLong", ex.ToString());
				return 0;
			}
		}

		/**
		* @brief byte[]→short
		*/
		public static int byteToShort(byte[] data, int idx)
		{
			// The first byte goes into bits 16-23 and the second into bits 24-31. The arithmetic
			// shift right by 16 then yields a sign-extended little-endian value: bytes 0x34 0x12
			// give 4660, and 0xFF 0xFF give -1.
			int rtn = (data[idx++] & 0x0ff) << 16;
			rtn |= (data[idx++] & 0x0ff) << 24;
			return (rtn >> 16);
		}

		/**
		* @brief byte[]→short(unsigned)
		*/
		public static int byteToUShort(byte[] data, int idx) {
			// Same byte order as byteToShort but without the sign, so 0xFF 0xFF gives 65535.
			int rtn = (data[idx++] & 0x0ff);
			rtn |= (data[idx++] & 0x0ff) << 8;
			return rtn;
		}

		/**
		* @brief short→byte[]
		* @param byte[] 出力
		* @param int    出力位置
		* @param int    入力値
		*/
		public static int shortToByte(ref byte[] data, int idx, int value) {
			// Writes the low 16 bits, low byte first, and returns the index just after them.
			// Higher bits are dropped.
			data[idx++] = (byte)(value & 0x0ff);
			data[idx++] = (byte)((value >> 8) & 0x0ff);
			return idx;
		}
		public static byte[] shortToByte(int value) {
			byte[] ret = new byte[2];
			int idx = 0;
			ret[idx++] = (byte)(value & 0x0ff);
			ret[idx++] = (byte)((value >> 8) & 0x0ff);
			return ret;
		}

		/**
		* @brief byte[]→int
		*/
		public static int byteToInt(byte[] data, int idx) {
			// Little-endian 32-bit read: the byte at idx is the lowest.
			int rtn = (data[idx++] & 0x0ff);
			rtn |= (data[idx++] & 0x0ff) << 8;
			rtn |= (data[idx++] & 0x0ff) << 16;
			rtn |= (data[idx++] & 0x0ff) << 24;
			return rtn;
		}

		/**
		* @brief int→byte[]
		* @param byte[] 出力
		* @param int    出力位置
		* @param int    入力値
		*/
		public static int intToByte(ref byte[] data, int idx, int value) {
			data[idx++] = (byte)(value & 0x0ff);
			data[idx++] = (byte)((value >> 8) & 0x0ff);
			data[idx++] = (byte)((value >> 16) & 0x0ff);
			data[idx++] = (byte)((value >> 24) & 0x0ff);
			return idx;
		}
		public static byte[] intToByte(int value) {
			byte[] ret = new byte[4];
			int idx = 0;
			ret[idx++] = (byte)(value & 0x0ff);
			ret[idx++] = (byte)((value >> 8) & 0x0ff);
			ret[idx++] = (byte)((value >> 16) & 0x0ff);
			ret[idx++] = (byte)((value >> 24) & 0x0ff);
			return ret;
		}
	}

	/**
	* @class ByteArrayOutputStream
	* @brief バイト配列を出力するクラス
	*/
	private class ByteArrayOutputStream
	{
		public ByteArrayOutputStream()
		{
			m_buff = null;
		}
		public void close()
		{
			if (m_buff != null)
			{
				m_buff.Clear();
			}
			m_buff = null;
		}
		public void write(byte b)
		{
			if (m_buff == null) {
				m_buff = new List<byte>();
			}
			m_buff.Add(b);
		}
		/// <summary>
		/// e is an end index, not a length; the callers shown pass 0 and the array length.
		/// </summary>
		public void write(byte[] bs, int s, int e) 
		{
			if (m_buff == null) {
				m_buff = new List<byte>();
			}
			for (int i = s; i < e; ++i) {
				m_buff.Add(bs[i]);
			}
		}

		public byte[] toByteArray()
		{
			// m_buff is null until the first write, so this and Count throw if nothing was
			// written. getData always writes the header first.
			return m_buff.ToArray();
		}
		public int Count {
			get {
				return m_buff.Count;
			}
		}
		private List<byte> m_buff;
	}

	/**
	* @struct DbVal
	* @brief データベース取り扱い内容
	*/
	private struct DbVal
	{
		/// <summary>
		/// Each cell holds both members: numeric columns use mInt and string columns use mStr.
		/// Because DbVal is a struct stored in the array, assignments through Data[r][c] change the
		/// cell in place.
		/// </summary>
		public int mInt;
		public string mStr;
	}
}
