/*
 * Holds the listening port, parsed by parsePort, and decides which request headers are passed on.
 */
using System;

namespace WebProxy4.WP4Client
{
	// 実行時の一般設定
	class WP4Generic
	{
		private int port;

		// 待ち受けポート
		internal int Port
		{
			get { return port; }
		}

		internal WP4Generic(string port)
		{
			this.port = WP4ClientCommon.parsePort(port);
		}

		// 転送するヘッダならtrue(keyは小文字)．ホップ間ヘッダは転送しない
		internal bool isThrowHeader(string key)
		{
			return key != "proxy-connection" && key != "connection" && key != "keep-alive";
		}
	}
}
