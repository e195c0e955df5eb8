/*
 * Builds the small HTTP/1.0 replies the client sends itself, and copies a fixed number of bytes
 * between streams.
 */
using System;
using System.IO;

namespace WebProxy4.WP4Client.Proc
{
	enum HTTPMsgCode
	{
		OK200 = 200,
		NotAllow405 = 405
	}

	class HTTPCommon
	{
		private static string getStatus(HTTPMsgCode code)
		{
			switch (code)
			{
				case HTTPMsgCode.NotAllow405: return "405 Method Not Allowed";
				// Any code other than 405 gives 200 OK.
				default: return "200 OK";
			}
		}

		// 内部メッセージ用の応答ヘッダ
		internal static string generateHttpHeader(int len, string type, HTTPMsgCode code)
		{
			string ret = "HTTP/1.0 " + getStatus(code) + "\r\n";
			ret += "Content-Type: " + type + "\r\n";
			ret += "Content-Length: " + len + "\r\n";
			ret += "Connection: close\r\n";
			ret += "\r\n";
			return ret;
		}

		// 内部メッセージ用の応答本文
		internal static string generateHttpMsg(HTTPMsgCode code)
		{
			string status = getStatus(code);
			return "<html><head><title>" + status + "</title></head><body><h1>" + status + "</h1></body></html>\r\n";
		}

		// srcからlenバイトをdstへ転送する．途中で終わればendMsgのWP4Exception
		internal static void transferData(Stream src, Stream dst, long len, string endMsg)
		{
			// The buffer is never larger than len, so a short copy allocates little; with len 0 it
			// is empty and the loop does not run.
			byte[] buf = new byte[Math.Min(len, WP4ClientCommon.TransferBufSize)];
			while (len > 0)
			{
				// Each read asks for at most the remaining count, so no byte past len is taken
				// from src.
				int n = src.Read(buf, 0, (int)Math.Min(len, buf.Length));
				if (n <= 0)
				{
					throw new WP4Exception(endMsg);
				}
				dst.Write(buf, 0, n);
				len -= n;
			}
		}
	}
}
