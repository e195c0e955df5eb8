/*
 * Contracts for connection handlers that the watcher numbers and stops, and for reporting
 * progress.
 */
using System;

namespace WebProxy4.WP4Client.Proc
{
	// WP4HTTPProcWatchが管理する接続処理
	interface IWP4ClientProc
	{
		void doShutdown();
		void setProcID(int procCnt);
	}

	// 進捗をメイン画面へ通知できるもの
	interface IWP4ClientReportable
	{
		void reportProgress(BgWorkerMsg msg);
	}
}
