/*
 * Shows error dialogs and encrypts or decrypts strings with Triple DES under a key derived from
 * the current Windows user name. execEncrypt and execDecrypt build the same key and a fresh IV
 * array of CryptBlockSize bytes in the same way, so data encrypted by one user decrypts only for
 * that same user name.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace WebProxy4
{
	class Common
	{
		internal static void showErrorMsg(string title, string msg)
		{
			MessageBox.Show(msg, title,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
		}
		// 暗号化に使用するキーの取得
		private static byte[] getEncryptKey()
		{
			// MD5 yields 16 bytes, which TripleDES accepts as a two-key key; the same user name
			// always produces the same key.
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			string passKey = System.Environment.UserName;
			return md5.ComputeHash(
				Encoding.ASCII.GetBytes(passKey)
			);
		}

		internal static byte[] execEncrypt(string str)
		{
			TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider();
			byte[] sum = getEncryptKey();
			byte[] iv = new byte[WP4Client.WP4ClientCommon.CryptBlockSize];
			System.IO.MemoryStream msEnc = new System.IO.MemoryStream();
			CryptoStream cs3 = new CryptoStream(msEnc,
				des3.CreateEncryptor(sum, iv),
				CryptoStreamMode.Write);

			//UTF8で文字列をバイト配列に変換
			byte[] bufEnc = Encoding.UTF8.GetBytes(str);

			// 文字列を暗号化する
			cs3.Write(bufEnc, 0, bufEnc.Length);
			// Closing the CryptoStream flushes the final padded block into msEnc, so ToArray must
			// come after Close or the last block is lost.
			cs3.Close();

			byte[] encData = msEnc.ToArray();
			msEnc.Close();

			return encData;
		}

		internal static string execDecrypt(byte[] cryptedData) {
			TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider();
			byte[] sum = getEncryptKey();
			byte[] iv = new byte[WP4Client.WP4ClientCommon.CryptBlockSize];
			System.IO.MemoryStream msDec = new System.IO.MemoryStream();
			CryptoStream cs3 = new CryptoStream(msDec,
				des3.CreateDecryptor(sum, iv),
				CryptoStreamMode.Write);

			//データを復号する
			cs3.Write(cryptedData, 0, cryptedData.Length);
			// Close flushes the last block and strips the padding; data produced under a different
			// key can fail here with a CryptographicException.
			cs3.Close();

			byte[] decData = msDec.ToArray();
			msDec.Close();

			// UTF-8 matches the encoding execEncrypt used to turn the string into bytes.
			return Encoding.UTF8.GetString(decData);
		}
	}
}
