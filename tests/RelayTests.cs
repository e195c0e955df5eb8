/*
 * Runs the relay end to end, with the test acting as a browser. browse builds one server config
 * from a WP4ConfigPanel and starts WP4HTTPProcWatch on a free port. It then sends a raw request,
 * which is forwarded to a ServerCGIStub or a fake upstream proxy, and from there to a one-shot
 * target server. Shared state: log collects progress messages, targetRequest holds what the target
 * received, and cleanup gathers stop actions that Dispose runs. Targets and stubs must be started
 * before browse so that their ports can go into the URLs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using WebProxy4.WP4Client;
using WebProxy4.WP4Client.Proc;
using WP4ServerCGIStub;
using Xunit;

namespace WebProxy4.Tests
{
	public class RelayTests : IDisposable
	{
		/// <summary>
		/// Each entry is a ProgressChanged UserState as text. Tests poll it for step names.
		/// </summary>
		private List<string> log = new List<string>();
		private List<Action> cleanup = new List<Action>();
		/// <summary>
		/// Written by the target's thread once it has read the full request. Read after browse
		/// returns.
		/// </summary>
		private string targetRequest;

		public void Dispose()
		{
			cleanup.ForEach(a => a());
		}

		// 1回だけ応答する取得先サーバ(受け取ったリクエストを記録)
		private int startTarget(string reply)
		{
			// The listener is already listening when the port is returned, so a connection made
			// before the thread calls AcceptTcpClient still queues.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			cleanup.Add(l.Stop);
			new Thread(() => {
				using (TcpClient c = l.AcceptTcpClient())
				{
					NetworkStream s = c.GetStream();
					string req = "";
					int len = 0;
					while (!req.EndsWith("\r\n\r\n")) req += (char)s.ReadByte();
					// The headers are read byte by byte up to the blank line. Then the
					// Content-Length value (the text after its 15-character prefix) sets how many
					// body bytes to read, e.g. "Content-Length: 11" reads 11 more.
					foreach (string line in req.Split('\n'))
					{
						if (line.StartsWith("Content-Length:")) len = int.Parse(line.Substring(15).Trim());
					}
					for (int i = 0; i < len; i++) req += (char)s.ReadByte();
					targetRequest = req;
					// Disposing the client after the write closes the socket, which marks the end
					// of the reply for a reader.
					byte[] res = Encoding.ASCII.GetBytes(reply);
					s.Write(res, 0, res.Length);
				}
			}) { IsBackground = true }.Start();
			return ((IPEndPoint)l.LocalEndpoint).Port;
		}

		private int startStub(string user, string pass, string key, bool useTime)
		{
			// Created with port 0, and Port is returned for the CGI URL. Tests pass null for the
			// checks they don't use.
			ServerCGIStub stub = new ServerCGIStub(0, user, pass, key, useTime);
			stub.start();
			cleanup.Add(stub.stop);
			return stub.Port;
		}

		private static int freePort()
		{
			// Binds port 0, reads the assigned port and releases it so that another listener can
			// take it.
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		// タブの設定で待ち受けを開始し，ブラウザとしてrequestを送って応答を読む
		private string browse(WP4SVConfigDataPack data, string request)
		{
			WP4ConfigPanel panel = new WP4ConfigPanel();
			panel.loadSVConfigDataPack(data);
			// The tab name given here appears in the progress log as the process name.
			List<WP4ServConfig> servs = new List<WP4ServConfig> { panel.genWP4HTTPServConfig("サーバ1") };
			int port = freePort();
			BackgroundWorker bg = new BackgroundWorker();
			bg.WorkerReportsProgress = true;
			bg.ProgressChanged += (s, e) => { lock (log) log.Add(e.UserState.ToString()); };
			WP4HTTPProcWatch watch = new WP4HTTPProcWatch(new WP4ClientConfig(new WP4Generic(port.ToString()), servs), bg);
			// doListen blocks, so it runs on a background thread, and its stop action is queued
			// for Dispose.
			new Thread(watch.doListen) { IsBackground = true }.Start();
			cleanup.Add(watch.stop);

			// Retries every 50 ms while the listener may not be up yet. Once i reaches 50 the
			// filter fails and the SocketException propagates, about 2.5 seconds in all.
			for (int i = 0; ; i++)
			{
				try
				{
					using (TcpClient c = new TcpClient("127.0.0.1", port))
					{
						NetworkStream s = c.GetStream();
						byte[] req = Encoding.ASCII.GetBytes(request);
						s.Write(req, 0, req.Length);
						// ReadToEnd returns only when the relay closes the connection.
						return new StreamReader(s, Encoding.UTF8).ReadToEnd();
					}
				}
				catch (SocketException) when (i < 50)
				{
					Thread.Sleep(50);
				}
			}
		}

		private static string get(int port)
		{
			// An absolute-form request line as a browser sends it to a proxy, with a
			// Proxy-Connection header that must not reach the target.
			return "GET http://127.0.0.1:" + port + "/file?q=1 HTTP/1.1\r\nHost: 127.0.0.1:" + port
				+ "\r\nProxy-Connection: keep-alive\r\nUser-Agent: test\r\n\r\n";
		}

		[Fact]
		public void GetIsRelayedWithBasicAuth()
		{
			int target = startTarget("HTTP/1.0 200 OK\r\nContent-Length: 5\r\n\r\nhello");
			WP4SVConfigDataPack d = ConfigTests.data("http://127.0.0.1:" + startStub("user", "pass", null, false) + "/cgi-bin/wp4.cgi");
			d.useAuth = true;
			d.servUser = "user";
			d.servPass = "pass";

			Assert.Equal("HTTP/1.0 200 OK\r\nContent-Length: 5\r\n\r\nhello", browse(d, get(target)));
			Assert.StartsWith("GET /file?q=1 HTTP/1.1\r\n", targetRequest);
			Assert.Contains("User-Agent: test\r\n", targetRequest);
			Assert.Contains("Connection: close\r\n", targetRequest);
			Assert.DoesNotContain("Proxy-Connection", targetRequest);
			// Log entries can arrive after the response, so the test waits up to 100 × 20 ms for
			// the disconnect entry.
			for (int i = 0; i < 100 && !string.Join("\n", log.ToArray()).Contains("接続切断"); i++) Thread.Sleep(20);
			string text = string.Join("\n", log.ToArray());
			foreach (string step in new[] { "プロセス開始:サーバ1", "HTTPRequest:GET", "WP4ServRC:WP4v1 h=", "プロセス終了", "接続切断" })
			{
				Assert.Contains(step, text);
			}

			// The same stub with a wrong password: the relay sends back an error page carrying
			// 401.
			d.servPass = "wrong";
			string page = browse(d, get(target));
			Assert.Contains("WebProxy4エラー", page);
			Assert.Contains("401 Unauthorized", page);
		}

		[Fact]
		public void PostBodyIsRelayed()
		{
			int target = startTarget("HTTP/1.0 200 OK\r\n\r\nposted");
			WP4SVConfigDataPack d = ConfigTests.data("http://127.0.0.1:" + startStub(null, null, null, false) + "/wp4.cgi");
			// An origin-form request, so the target is taken from the Host header. The 11-byte
			// body must arrive intact.
			string page = browse(d, "POST /form HTTP/1.0\r\nHost: 127.0.0.1:" + target + "\r\nContent-Length: 11\r\n\r\nhello=world");

			Assert.EndsWith("posted", page);
			Assert.StartsWith("POST /form HTTP/1.0\r\n", targetRequest);
			Assert.EndsWith("\r\n\r\nhello=world", targetRequest);
		}

		[Fact]
		public void TripleDesWithTimeIsRelayedAndWrongKeyGetsErrorPage()
		{
			int target = startTarget("HTTP/1.0 200 OK\r\n\r\n" + new string('x', 3000));
			WP4SVConfigDataPack d = ConfigTests.data("http://127.0.0.1:" + startStub(null, null, "鍵key", true) + "/wp4.cgi");
			d.use3DES = d.useCryptTime = true;
			d.cryptKey = "鍵key";
			// This request has no Host header, yet the target must receive one built from the
			// absolute URL.
			string page = browse(d, "POST http://127.0.0.1:" + target + "/ HTTP/1.0\r\nContent-Length: 3\r\n\r\nabc");

			Assert.Equal("HTTP/1.0 200 OK\r\n\r\n" + new string('x', 3000), page);
			Assert.EndsWith("\r\n\r\nabc", targetRequest);
			Assert.Contains("Host: 127.0.0.1:" + target + "\r\n", targetRequest);

			// The stub keeps its own key, so the mismatch ends in a 403 error page.
			d.cryptKey = "other";
			page = browse(d, get(target));
			Assert.Contains("WebProxy4エラー", page);
			Assert.Contains("403 Forbidden", page);
		}

		[Fact]
		public void UpstreamProxyGetsAbsoluteUrlWithProxyAuth()
		{
			TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
			proxy.Start();
			cleanup.Add(proxy.Stop);
			string proxyRequest = "";
			// The fake proxy reads only the headers and answers 407, so that status must reach the
			// browser unchanged.
			new Thread(() => {
				using (TcpClient c = proxy.AcceptTcpClient())
				{
					NetworkStream s = c.GetStream();
					while (!proxyRequest.EndsWith("\r\n\r\n")) proxyRequest += (char)s.ReadByte();
					byte[] res = Encoding.ASCII.GetBytes("HTTP/1.0 407 Proxy Authentication Required\r\n\r\n");
					s.Write(res, 0, res.Length);
				}
			}) { IsBackground = true }.Start();

			WP4SVConfigDataPack d = ConfigTests.data("http://cgi.example:8000/cgi-bin/wp4.cgi?a=b");
			d.useProxy = d.useProxyAuth = true;
			d.proxyHost = "127.0.0.1";
			d.proxyPort = ((IPEndPoint)proxy.LocalEndpoint).Port.ToString();
			d.proxyUser = "pu";
			d.proxyPass = "pp";
			// Target port 1 is never contacted, because the proxy answers first.
			string page = browse(d, get(1));

			// The CGI URL goes to the proxy in absolute form, with Host taken from it.
			// Authorization is absent because useAuth is off in the baseline.
			Assert.StartsWith("POST http://cgi.example:8000/cgi-bin/wp4.cgi?a=b HTTP/1.0\r\nHost: cgi.example:8000\r\n", proxyRequest);
			Assert.Contains("Proxy-Authorization: Basic cHU6cHA=\r\n", proxyRequest);
			Assert.DoesNotContain("\r\nAuthorization:", proxyRequest);
			Assert.Contains("407 Proxy Authentication Required", page);
		}

		[Fact]
		public void ConnectIsAnswered405()
		{
			// The CGI at port 1 is never contacted. CONNECT is refused locally with 405.
			string page = browse(ConfigTests.data("http://127.0.0.1:1/"), "CONNECT example.com:443 HTTP/1.1\r\nHost: example.com:443\r\n\r\n");
			Assert.StartsWith("HTTP/1.0 405 Method Not Allowed\r\n", page);
		}

		[Fact]
		public void ServerErrorsBecomeErrorPages()
		{
			WP4SVConfigDataPack d = ConfigTests.data("http://127.0.0.1:" + startStub(null, null, null, false) + "/wp4.cgi");
			// The target port was released, so the stub's fetch fails and comes back as a 502
			// page.
			string page = browse(d, get(freePort()));
			Assert.Contains("WP4サーバエラーです", page);
			Assert.Contains("502 BadGateway", page);

			// リクエストの内容はエスケープして載せる
			page = browse(d, "GET /<b>p</b> HTTP/1.0\r\nHost: 127.0.0.1:" + freePort() + "\r\nUser-Agent: <i>ua</i>\r\n\r\n");
			Assert.Contains("<td>/&lt;b&gt;p&lt;/b&gt;</td>", page);
			Assert.Contains("User-Agent: &lt;i&gt;ua&lt;/i&gt;", page);
			// A request line with an extra token is rejected as a bad header and echoed escaped.
			page = browse(d, "GET /<b>p</b> x HTTP/1.0\r\n\r\n");
			Assert.Contains("ヘッダが不正です/GET /&lt;b&gt;p&lt;/b&gt; x HTTP/1.0", page);

			// Nothing listens on this port, so the connection to the CGI is refused and the page
			// names that address.
			int closed = freePort();
			page = browse(ConfigTests.data("http://127.0.0.1:" + closed + "/wp4.cgi"), get(freePort()));
			Assert.Contains("HTTPClient:接続エラー/127.0.0.1:" + closed, page);
			Assert.Contains("通信エラー/ConnectionRefused", page);
		}
	}
}
