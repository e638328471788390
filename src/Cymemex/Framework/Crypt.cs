/*
 * Encrypts and decrypts byte arrays with AES, using 128-bit blocks in CBC mode and a key and IV
 * built from the constants below. Encrypt and Decrypt set up their cipher in the same way, and a
 * round trip depends on that. Nothing is kept between calls, because each call builds its own
 * cipher object.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Cymemex.Framework
{
	public class Crypt
	{
		//AES暗号のIV初期ベクタ. "_"(ハイフン)は16文字必要. 小文字、大文字、数字を混ぜた16字以上推奨.任意に変更OK.
		const string AesInitVector = "YOUR_AES_IV_16CH";

		//AES暗号の共通鍵. "_"(ハイフン)は32文字必要. 小文字、大文字、数字を混ぜた32字以上推奨.任意に変更OK.
		const string AesKey = "YOUR_AES_KEY_32_CHARACTERS_HERE_";

		//AES暗号のサイズキー. 任意に変更OK. 128,192,256のいずれか.
		const int KeySize = 256;

		//AES暗号のブロックサイズ. 任意に変更OK. 128,192,256のいずれか.
		const int BlockSize = 128;


		/// <summary>
		/// AES暗号化
		/// </summary>
		public byte[] Encrypt(byte[] binData)
		{
			RijndaelManaged aes = new RijndaelManaged();

			//RijndaelManagedオブジェクトにCBCモード, Zero詰め, キーサイズ, ブロックサイズをセットする
			aes.Padding = PaddingMode.Zeros;
			aes.Mode = CipherMode.CBC;
			aes.KeySize = KeySize;
			aes.BlockSize = BlockSize;



			//初期ベクタをバイト配列にして、インスタンスにセットする
			byte[] aesKeyBytes = new byte[0];
			byte[] aesIVBytes = new byte[0];
			// With KeySize 256 and BlockSize 128, the UTF-8 bytes of AesKey must number 32 and
			// those of AesInitVector must number 16, or creating the transform fails.
			aesKeyBytes = Encoding.UTF8.GetBytes(AesKey);
			aesIVBytes = Encoding.UTF8.GetBytes(AesInitVector);

			//AES暗号変換のインスタンスを作成
			ICryptoTransform encryptor = aes.CreateEncryptor(aesKeyBytes, aesIVBytes);



			// メモリストリーム
			System.IO.MemoryStream encryptStream = new System.IO.MemoryStream();
			// 暗号化ストリーム
			CryptoStream encryptCrypt = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write);
			// 暗合化
			byte[] bSrcBytes = binData;
			encryptCrypt.Write(bSrcBytes, 0, bSrcBytes.Length);
			// FlushFinalBlock writes the last partial block filled with zeros up to 16 bytes, so a
			// 20-byte input gives 32 bytes of ciphertext.
			encryptCrypt.FlushFinalBlock();

			byte[] retBytes = encryptStream.ToArray();


			return retBytes;
		}

		/// <summary>
		/// AES復号化
		/// </summary>
		public byte[] Decrypt(byte[] binData)
		{
			//AES暗号のサポートクラス: RijndaelManagedオブジェクトを作成
			RijndaelManaged aes = new RijndaelManaged();

			//RijndaelManagedオブジェクトにCBCモード, Zero詰め, キーサイズ, ブロックサイズをセットする
			aes.Padding = PaddingMode.Zeros;
			aes.Mode = CipherMode.CBC;
			aes.KeySize = KeySize;
			aes.BlockSize = BlockSize;



			//初期ベクタをバイト配列にして, インスタンスにセットする
			byte[] aesKeyBytes = new byte[0];
			byte[] aesIVBytes = new byte[0];
			aesKeyBytes = Encoding.UTF8.GetBytes(AesKey);
			aesIVBytes = Encoding.UTF8.GetBytes(AesInitVector);

			//AES暗号変換のインスタンスを作成。
			ICryptoTransform decryptor = aes.CreateDecryptor(aesKeyBytes, aesIVBytes);


			// 取り出し ///////////////////////////////

			byte[] src = binData;
			// The output buffer is as long as the ciphertext, and the zero fill is not stripped:
			// 32 bytes made from 20 come back as those 20 bytes followed by 12 zeros.
			byte[] bBinData = new byte[src.Length];

			// メモリストリーム
			System.IO.MemoryStream decryptStream = new System.IO.MemoryStream(src);
			// 復号化ストリーム
			CryptoStream decryptoCrypt = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read);

			//復号化
			decryptoCrypt.Read(bBinData, 0, bBinData.Length);

			return bBinData;
		}


	}
}
