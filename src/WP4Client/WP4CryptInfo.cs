/*
 * Keeps the key text and the time option, and builds a new TripleDES from them for each request.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace WebProxy4.WP4Client
{
	// 通信の暗号化(3DES)設定
	class WP4CryptInfo
	{
		private string key;
		private bool useTime;

		internal WP4CryptInfo(string key, bool useTime)
		{
			if (key == "") {
				throw new WP4Exception("暗号化キーが未入力です");
			}
			this.key = key;
			this.useTime = useTime;
		}

		// 1リクエスト分の3DES(キー=MD5(キー文字列[+現在時刻]), IV=0, CBC, PKCS7)
		internal TripleDES createCrypt()
		{
			string keyStr = key;
			if (useTime) {
				// With useTime the hashed text, and so the key, changes with nowUTC, so both ends
				// must agree on the clock.
				keyStr += WP4ClientCommon.nowUTC().ToString();
			}
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider();
			// MD5 gives 16 bytes, which is a two-key 3DES key.
			des3.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(keyStr));
			des3.IV = new byte[WP4ClientCommon.CryptBlockSize];
			des3.Mode = CipherMode.CBC;
			des3.Padding = PaddingMode.PKCS7;
			return des3;
		}
	}
}
