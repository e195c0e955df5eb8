/*
 * Exception type that builds a tree of short messages. Each instance keeps its own text, at most
 * one inner WP4Exception and a list of sibling errors added afterwards. Ordinary exceptions and
 * socket errors become inner nodes holding a one-line summary, and ToString renders the tree as
 * indented lines.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace WebProxy4.WP4Client
{
	class WP4Exception:Exception
	{
		private WP4Exception innerError;
		private List<WP4Exception> exList = new List<WP4Exception>();
		private string msg;
		public WP4Exception(string msg)
			: base("WP4例外:" + msg)
		{
			this.msg = msg;
		}

		public WP4Exception(string msg, Exception ex)
			: base("WP4例外:" + msg)
		{
			this.msg = msg;
			string exMsg = ex.Message;
			// Only the first line of a multi-line message is kept, so "a\nb" becomes "a".
			if (exMsg.IndexOf("\n") != -1) {
				exMsg = exMsg.Split('\n')[0];
			}
			this.innerError = new WP4Exception("例外/" + exMsg);
		}

		public WP4Exception(string msg, WP4Exception innerError)
			: base("WP4例外:" + msg)
		{
			this.msg = msg;
			this.innerError = innerError;
		}

		public WP4Exception(string msg, SocketException sockEx)
		{
			this.msg = msg;
			string sockMsg = "";
			SocketError errorCode = sockEx.SocketErrorCode;
			switch (errorCode) {
				case SocketError.AddressAlreadyInUse: sockMsg = "指定アドレス・ポートは既に使用されています";
					break;
				case SocketError.HostNotFound: sockMsg = "ホスト名が見つかりません";
					break;
				// Codes without a custom text fall back to the enum name, such as
				// ConnectionRefused.
				default: sockMsg = System.Enum.GetName(typeof(SocketError), errorCode);
					break;
			}
			this.innerError = new WP4Exception("通信エラー/" + sockMsg);
		}
		public void addWP4Exception(WP4Exception ex) {
			this.exList.Add(ex);
		}
		override public string ToString(){
			string str = this.ToString("");
			return str.TrimEnd();
		}
		/// <summary>
		/// Each inner level is indented two more spaces, and siblings in exList start at the
		/// caller's padding. For msg "A" with inner "B", this returns "A\n  B\n", which ToString()
		/// trims to "A\n  B".
		/// </summary>
		public string ToString(string padding) {
			string str = padding;
			str += this.msg+"\n";
			if (innerError != null) {
				str += padding+innerError.ToString(padding+"  ");
			}

			foreach (WP4Exception ex in exList) {
				str += padding+ex.ToString("");
			}
			return str;
		}

	}
}
