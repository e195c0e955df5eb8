/*
 * Writes the request body to the CGI through the stream sendHeader returned, which encrypts when
 * set; callers write with sendData or transferSendData and must finish with sendCommit.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace WebProxy4.WP4Client.Proc
{
	// WP4 Server CGIへのリクエスト本文の送信
	class HTTPClientSender
	{
		private Stream output;

		internal HTTPClientSender(Stream output)
		{
			this.output = output;
		}

		internal void sendData(byte[] data)
		{
			try
			{
				output.Write(data, 0, data.Length);
			}
			catch (IOException e)
			{
				throw new WP4Exception("HTTPClientSender:送信エラー", e);
			}
		}

		// ブラウザからのリクエストボディをlenバイト転送する
		internal void transferSendData(NetSocket src, long len)
		{
			try
			{
				HTTPCommon.transferData(src.InputStream, output, len, "HTTPClientSender:リクエストボディが途中で終わりました");
			}
			catch (IOException e)
			{
				throw new WP4Exception("HTTPClientSender:転送エラー", e);
			}
		}

		// 送信完了(暗号化していれば最終ブロックを送る)
		internal void sendCommit()
		{
			try
			{
				CryptoStream cs = output as CryptoStream;
				if (cs != null)
				{
					// FlushFinalBlock writes the padded last block; without it the body ends short
					// of a whole cipher block.
					cs.FlushFinalBlock();
				}
				output.Flush();
			}
			catch (IOException e)
			{
				throw new WP4Exception("HTTPClientSender:送信エラー", e);
			}
		}
	}
}
