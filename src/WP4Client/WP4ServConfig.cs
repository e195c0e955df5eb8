/*
 * Holds one server tab's settings: the CGI URL, an optional upstream proxy and optional
 * encryption. Each is built by its set method, which can throw WP4Exception on bad input.
 * WP4ServInfo and WP4ProxyInfo share WP4HostInfo for host, port and Basic auth. HTTPClient
 * connects to one of these two hosts.
 */
using System;

namespace WebProxy4.WP4Client
{
	// サーバタブ1つ分の実行時設定
	class WP4ServConfig
	{
		private string name;
		/// <summary>
		/// Stays null until setWP4Serv, which must run before HTTPClient uses this setting.
		/// </summary>
		private WP4ServInfo servInfo = null;
		private WP4ProxyInfo proxyInfo = null;
		private WP4CryptInfo cryptInfo = null;

		internal string Name
		{
			get { return name; }
		}

		internal WP4ServInfo ServInfo
		{
			get { return servInfo; }
		}

		// プロキシを使わない場合はnull
		internal WP4ProxyInfo ProxyInfo
		{
			get { return proxyInfo; }
		}

		// 暗号化しない場合はnull
		internal WP4CryptInfo CryptInfo
		{
			get { return cryptInfo; }
		}

		internal WP4ServConfig(string name)
		{
			this.name = name;
		}

		internal WP4ServInfo setWP4Serv(string url)
		{
			servInfo = new WP4ServInfo(url);
			return servInfo;
		}

		internal WP4ProxyInfo setUseProxy(string host, string port)
		{
			proxyInfo = new WP4ProxyInfo(host, port);
			return proxyInfo;
		}

		internal void setCrypt(string key, bool useTime)
		{
			cryptInfo = new WP4CryptInfo(key, useTime);
		}
	}

	// 接続先ホストとそのBasic認証
	class WP4HostInfo
	{
		protected string host;
		protected int port;
		private BasicAuth auth = null;

		internal string Host
		{
			get { return host; }
		}

		internal int Port
		{
			get { return port; }
		}

		// 認証しない場合はnull
		internal BasicAuth Auth
		{
			get { return auth; }
		}

		internal void setBasicAuth(string user, string pass)
		{
			try {
				auth = new BasicAuth(user, pass);
			}
			catch (ArgumentNullException e) {
				throw new WP4Exception("認証情報が未入力です/" + e.ParamName.Trim());
			}
		}
	}

	// WP4 Server CGIのURL
	class WP4ServInfo : WP4HostInfo
	{
		private Uri uri;

		internal Uri URI
		{
			get { return uri; }
		}

		internal WP4ServInfo(string url)
		{
			// Only absolute http URLs with a host pass, so an https URL or a relative path such as
			// /cgi/x fails.
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Scheme != Uri.UriSchemeHttp || uri.Host == "") {
				throw new WP4Exception("URLが不正です(http://ホスト名/パス)/" + url);
			}
			this.host = uri.Host;
			// uri.Port is 80 when the URL gives no port.
			this.port = uri.Port;
		}
	}

	// 上位HTTPプロキシ
	class WP4ProxyInfo : WP4HostInfo
	{
		internal WP4ProxyInfo(string host, string port)
		{
			// The host is trimmed before the check and before it is stored, so a host of only
			// spaces counts as empty.
			if (host.Trim() == "") {
				throw new WP4Exception("プロキシのホスト名が未入力です");
			}
			this.host = host.Trim();
			this.port = WP4ClientCommon.parsePort(port);
		}
	}
}
