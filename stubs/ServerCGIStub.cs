// Stand-in for the WP4 server CGI, which runs on a remote web server and can't be had here.
// A small console program that plays the CGI on 127.0.0.1: it takes the client's POST,
// checks Basic auth, opens the body (3DES with the key, or the key plus the time within
// ±30 s), relays the inner request to the host of its Host header and answers with the
// inner header and the raw response, encrypted alike.
// Usage: WP4ServerCGIStub.exe <port> [-auth <user> <pass>] [-key <key>] [-time]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace WP4ServerCGIStub
{
	public class ServerCGIStub
	{
		private TcpListener listener;
		private string auth;
		private string key;
		private bool useTime;

		public ServerCGIStub(int port, string user, string pass, string key, bool useTime)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			if (user != null)
			{
				auth = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(user + ":" + pass));
			}
			this.key = key;
			this.useTime = useTime;
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public void start()
		{
			listener.Start();
			Thread t = new Thread(() => {
				while (true)
				{
					TcpClient c;
					try { c = listener.AcceptTcpClient(); }
					catch (Exception) { return; }
					ThreadPool.QueueUserWorkItem(s => handle(c));
				}
			});
			t.IsBackground = true;
			t.Start();
		}

		public void stop()
		{
			listener.Stop();
		}

		private void handle(TcpClient c)
		{
			using (c)
			{
				try
				{
					NetworkStream ns = c.GetStream();
					Dictionary<string, string> head = readHead(ns, out string reqLine);
					Console.WriteLine(reqLine);
					head.TryGetValue("authorization", out string reqAuth);
					if (auth != null && reqAuth != auth)
					{
						reply(ns, "401 Unauthorized", new byte[0]);
						return;
					}
					head.TryGetValue("content-length", out string len);
					byte[] body = readFull(ns, int.Parse(len ?? "0"));

					byte[] desKey;
					byte[] plain = open(body, out desKey);
					if (plain == null)
					{
						reply(ns, "403 Forbidden", new byte[0]);
						return;
					}
					byte[] answer;
					try
					{
						answer = relay(plain);
					}
					catch (Exception e)
					{
						Console.WriteLine("relay failed: " + e.Message);
						answer = innerHeader("e=502 msg=BadGateway");
					}
					reply(ns, "200 OK", desKey == null ? answer : crypt(answer, desKey, true));
				}
				catch (Exception e)
				{
					Console.WriteLine("request failed: " + e.Message);
				}
			}
		}

		// 鍵の候補(時刻付きなら±30秒)で開き，内部ヘッダのチェックサムが合ったものを使う
		private byte[] open(byte[] body, out byte[] desKey)
		{
			desKey = null;
			if (key == null)
			{
				return checkSum(body) ? body : null;
			}
			long now = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / TimeSpan.TicksPerSecond;
			int range = useTime ? 30 : 0;
			for (int d = -range; d <= range; d++)
			{
				string keyStr = key + (useTime ? (now + d).ToString() : "");
				byte[] k = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(keyStr));
				try
				{
					byte[] plain = crypt(body, k, false);
					if (checkSum(plain))
					{
						desKey = k;
						return plain;
					}
				}
				catch (CryptographicException)
				{
				}
			}
			return null;
		}

		private static bool checkSum(byte[] data)
		{
			if (data.Length < 96) return false;
			string sum = Encoding.ASCII.GetString(data, 0, 32);
			return sum == hex(new MD5CryptoServiceProvider().ComputeHash(data, 32, 64));
		}

		private static string hex(byte[] b)
		{
			return BitConverter.ToString(b).Replace("-", "").ToLower();
		}

		private static byte[] innerHeader(string values)
		{
			byte[] val = Encoding.ASCII.GetBytes(("WP4v1 " + values + " \n").PadRight(64));
			byte[] sum = Encoding.ASCII.GetBytes(hex(new MD5CryptoServiceProvider().ComputeHash(val)));
			return concat(sum, val);
		}

		// 内部リクエストを Host ヘッダのホストへ送り，閉じられるまで応答を読む
		private static byte[] relay(byte[] plain)
		{
			Dictionary<string, string> ih = new Dictionary<string, string>();
			foreach (string kv in Encoding.ASCII.GetString(plain, 32, 64).Split('\n')[0].Split(' '))
			{
				string[] p = kv.Split('=');
				if (p.Length == 2) ih[p[0]] = p[1];
			}
			int h = int.Parse(ih["h"]);
			int b = int.Parse(ih["b"]);
			string reqHead = Encoding.ASCII.GetString(plain, 96, h);
			reqHead = reqHead.Substring(0, reqHead.Length - 2) + "Connection: close\r\n\r\n";

			string host = null;
			foreach (string line in reqHead.Split(new[] { "\r\n" }, StringSplitOptions.None))
			{
				if (line.ToLower().StartsWith("host:")) host = line.Substring(5).Trim();
			}
			string[] hp = host.Split(':');
			using (TcpClient target = new TcpClient(hp[0], hp.Length > 1 ? int.Parse(hp[1]) : 80))
			{
				NetworkStream ts = target.GetStream();
				byte[] req = concat(Encoding.ASCII.GetBytes(reqHead), new byte[b]);
				Array.Copy(plain, 96 + h, req, req.Length - b, b);
				ts.Write(req, 0, req.Length);
				MemoryStream res = new MemoryStream();
				ts.CopyTo(res);
				byte[] response = res.ToArray();

				int headLen = response.Length;
				for (int i = 0; i + 4 <= response.Length; i++)
				{
					if (response[i] == '\r' && response[i + 1] == '\n' && response[i + 2] == '\r' && response[i + 3] == '\n')
					{
						headLen = i + 4;
						break;
					}
				}
				return concat(innerHeader("h=" + headLen + " b=" + (response.Length - headLen)), response);
			}
		}

		private static byte[] crypt(byte[] data, byte[] k, bool encrypt)
		{
			TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider();
			ICryptoTransform t = encrypt ? des3.CreateEncryptor(k, new byte[8]) : des3.CreateDecryptor(k, new byte[8]);
			return t.TransformFinalBlock(data, 0, data.Length);
		}

		private static Dictionary<string, string> readHead(Stream s, out string reqLine)
		{
			Dictionary<string, string> head = new Dictionary<string, string>();
			reqLine = readLine(s);
			string line;
			while ((line = readLine(s)) != "")
			{
				int sp = line.IndexOf(':');
				if (sp > 0) head[line.Substring(0, sp).Trim().ToLower()] = line.Substring(sp + 1).Trim();
			}
			return head;
		}

		private static string readLine(Stream s)
		{
			StringBuilder sb = new StringBuilder();
			int c;
			while ((c = s.ReadByte()) != -1 && c != '\n')
			{
				if (c != '\r') sb.Append((char)c);
			}
			return sb.ToString();
		}

		private static byte[] readFull(Stream s, int len)
		{
			byte[] buf = new byte[len];
			int pt = 0;
			while (pt < len)
			{
				int n = s.Read(buf, pt, len - pt);
				if (n <= 0) throw new IOException("body ended at " + pt + " of " + len);
				pt += n;
			}
			return buf;
		}

		private static void reply(Stream s, string status, byte[] body)
		{
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Type: application/octet-stream\r\n"
				+ "Content-Length: " + body.Length + "\r\n\r\n");
			byte[] all = concat(head, body);
			s.Write(all, 0, all.Length);
		}

		private static byte[] concat(byte[] a, byte[] b)
		{
			byte[] r = new byte[a.Length + b.Length];
			Array.Copy(a, r, a.Length);
			Array.Copy(b, 0, r, a.Length, b.Length);
			return r;
		}

		public static void Main(string[] args)
		{
			string user = null, pass = null, key = null;
			bool useTime = false;
			for (int i = 1; i < args.Length; i++)
			{
				if (args[i] == "-auth") { user = args[++i]; pass = args[++i]; }
				else if (args[i] == "-key") key = args[++i];
				else if (args[i] == "-time") useTime = true;
			}
			ServerCGIStub stub = new ServerCGIStub(int.Parse(args[0]), user, pass, key, useTime);
			stub.start();
			Console.WriteLine("server CGI stand-in on 127.0.0.1:" + stub.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
