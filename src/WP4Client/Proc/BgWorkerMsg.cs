/*
 * Holds one log line for the main window; ToString puts the prefix, empty unless setPreMsg is
 * called, before the message.
 */
using System;

namespace WebProxy4.WP4Client.Proc
{
	// BackgroundWorkerでメイン画面のログへ送るメッセージ
	class BgWorkerMsg
	{
		private string preMsg = "";
		private string msg;

		internal BgWorkerMsg(string msg)
		{
			this.msg = msg;
		}

		internal void setPreMsg(string preMsg)
		{
			this.preMsg = preMsg;
		}

		public override string ToString()
		{
			return preMsg + msg;
		}
	}
}
