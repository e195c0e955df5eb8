/*
 * Sends one request to the WP4 server CGI as an HTTP/1.0 POST, directly or through an upstream
 * proxy, and opens the reply. The constructor connects at once. sendHeader comes next and returns
 * the body sender, and startRecieve follows the body and returns the reader. The TripleDES made in
 * sendHeader stays in a field so that the reply is decrypted with the same key.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace WebProxy4.WP4Client.Proc
{
	// WP4 Server CGIへのHTTP POST(上位プロキシ経由も可)
	class HTTPClient
	{
		private WP4ServConfig servConfig;
		private IWP4ClientReportable reportable;
		private TcpClient client;
		private NetSocket netSock;
		private TripleDES crypt = null;

		internal HTTPClient(WP4ServConfig servConfig, IWP4ClientReportable reportable, int sendTimeout, int receiveTimeout)
		{
			this.servConfig = servConfig;
			this.reportable = reportable;

			WP4HostInfo dest = servConfig.ServInfo;
			if (servConfig.ProxyInfo != null)
			{
				// The socket then goes to the proxy, and the server appears only in the request
				// line and the Host header.
				dest = servConfig.ProxyInfo;
			}
			try
			{
				client = new TcpClient(dest.Host, dest.Port);
			}
			catch (SocketException e)
			{
				throw new WP4Exception("HTTPClient:接続エラー/" + dest.Host + ":" + dest.Port, e);
			}
			client.SendTimeout = sendTimeout;
			client.ReceiveTimeout = receiveTimeout;
			netSock = new NetSocket(client.Client);
			reportable.reportProgress(new BgWorkerMsg("WP4Serv接続:" + dest.Host + ":" + dest.Port));
		}

		internal HTTPClientSender sendHeader(WP4Header h)
		{
			WP4ServInfo serv = servConfig.ServInfo;
			WP4ProxyInfo proxy = servConfig.ProxyInfo;

			// A proxy gets the absolute URI, while a direct server gets only PathAndQuery, such as
			// /cgi/wp4.cgi?x.
			string head = "POST " + (proxy != null ? serv.URI.AbsoluteUri : serv.URI.PathAndQuery) + " HTTP/1.0\r\n";
			head += "Host: " + serv.URI.Authority + "\r\n";
			head += "Content-Type: application/octet-stream\r\n";
			head += "Content-Length: " + h.TotalLen + "\r\n";
			if (serv.Auth != null)
			{
				head += "Authorization: " + serv.Auth.getAuthString() + "\r\n";
			}
			if (proxy != null && proxy.Auth != null)
			{
				head += "Proxy-Authorization: " + proxy.Auth.getAuthString() + "\r\n";
			}
			head += "\r\n";

			try
			{
				netSock.send(head);
			}
			catch (IOException e)
			{
				throw new WP4Exception("HTTPClient:ヘッダ送信エラー", e);
			}

			Stream output = netSock.OutputStream;
			if (h.CryptInfo != null)
			{
				// 返信の復号にも同じキーを使う
				crypt = h.CryptInfo.createCrypt();
				output = new CryptoStream(output, crypt.CreateEncryptor(), CryptoStreamMode.Write);
			}
			return new HTTPClientSender(output);
		}

		internal HTTPClientReciever startRecieve()
		{
			string status;
			long len = -1;
			try
			{
				status = netSock.readLine();
				string line;
				// readLine also returns an empty string at end of stream, so a cut-off header ends
				// this loop too.
				while ((line = netSock.readLine()) != "")
				{
					int sp = line.IndexOf(":");
					if (sp != -1 && line.Substring(0, sp).Trim().ToLower() == "content-length")
					{
						len = long.Parse(line.Substring(sp + 1).Trim());
					}
				}
			}
			catch (Exception e)
			{
				throw new WP4Exception("HTTPClient:応答受信エラー", e);
			}

			string[] statusLine = status.Split(' ');
			// An empty status line from a closed connection splits into one element and fails
			// here.
			if (statusLine.Length < 2 || statusLine[1] != "200")
			{
				throw new WP4Exception("HTTPClient:WP4サーバ応答エラー/" + status);
			}

			Stream input = netSock.InputStream;
			// With no Content-Length the body runs until the connection closes.
			if (len >= 0)
			{
				input = new HTTPClientReciever.LengthStream(input, len);
			}
			if (crypt != null)
			{
				input = new CryptoStream(input, crypt.CreateDecryptor(), CryptoStreamMode.Read);
			}
			return new HTTPClientReciever(input);
		}

		internal void close()
		{
			client.Close();
		}
	}
}
