/*
 * Handles one accepted client connection on its own thread. It reads and analyzes the HTTP
 * request, relays it through HTTPClient to a randomly chosen server configuration, checks the
 * server's inner header and streams the reply back to the client socket. Progress lines go to the
 * shared BackgroundWorker, tagged with procID. The constructor starts the thread at once, so
 * messages reported before setProcID is called carry -0001. closeConnection tears down once,
 * whether it is reached from the thread's end or from doShutdown, and then unregisters the process
 * from the watch.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using WebProxy4.WP4Client;
using System.Threading;
using System.ComponentModel;

namespace WebProxy4.WP4Client.Proc
{
	// 1. HTTP Client -> WebProxy4通信処理
	// 2. WebProxy4 Client -> WebProxy4 Server CGI通信処理
	// 3. Stream返信処理
	class WP4HTTPProc : IWP4ClientProc, IWP4ClientReportable
	{
		private Socket sock;
		private HTTPClient httpClient;
		private WP4ClientConfig conf;
		/// <summary>
		/// Used only as the log prefix; it stays -1 until setProcID assigns it.
		/// </summary>
		private int procID = -1;
		private Thread oThread;
		/// <summary>
		/// Read and set only under lock(this) in closeConnection, so teardown runs once.
		/// </summary>
		private bool isClosed = false;
		private BackgroundWorker bgWorker;
		private WP4HTTPProcWatch watch;

		internal WP4HTTPProc(Socket sock ,WP4ClientConfig conf, BackgroundWorker bgWorker, WP4HTTPProcWatch watch)
		{
			this.sock = sock;
			this.conf = conf;
			this.bgWorker = bgWorker;
			this.isClosed = false;
			this.watch = watch;

			oThread = new Thread(doRun);
			oThread.Start();
		}

		private void doRun() {
			WP4ServConfig pc = this.conf.RandomSVConfig;// サーバーの設定を取得
			reportProgress(new BgWorkerMsg("プロセス開始:"+pc.Name));

			// The accepted socket's timeouts are passed on to HTTPClient for its own connection.
			int orgSendTimeout = sock.SendTimeout;
			int orgReceiveTimeout = sock.ReceiveTimeout;

			// リクエストを解析
			httpClient = null;
			// Set once the server's inner header passes chkError; after that the catch blocks no
			// longer try to send an error response to the client.
			bool headerSendFlg = false;
			WP4ClientReciever wp4rc = null;
			AnalyzedData ad = null;
			try {
				wp4rc = new WP4ClientReciever(sock, this.conf);

				ad = wp4rc.execAnalyzeHeader();

				reportProgress(new BgWorkerMsg("HTTPRequest:"+ad.OriginalMethod));

				// 不許可メソッドなどは除く。
				if (ad.Method == "connect") {
					// CONNECT is refused here; the catch below answers it with 405.
					throw new MissingMethodException(ad.Method);
				}
				
				WP4Header h = ad.createWP4Header(pc);

				// pc.ProxyServ:Do Wおよび問題が無ければルーティングされた先へ投げる
				httpClient = new HTTPClient(pc, this, orgSendTimeout, orgReceiveTimeout);
				// The order matters: header, request bytes, then BodyLen bytes copied from the
				// client socket, then commit, and only after that does receiving begin.
				HTTPClientSender wp4Sender = httpClient.sendHeader(h);

				// リクエストを送信
				wp4Sender.sendData(h.Header);

				// 転送すべきバイナリがあれば転送
				wp4Sender.transferSendData(wp4rc.ClientSocket, h.BodyLen);

				// データを送ったことをサーバーへ通知
				wp4Sender.sendCommit();

				// サーバーからの返事を開始する
				HTTPClientReciever wp4Reciever = httpClient.startRecieve();

				// 内部ヘッダを受信
				byte[] wp4MessageHeaderBin = wp4Reciever.recieveDataBlock(WP4InnerHeader.BlockSize);
				// The fixed-size inner header leads the server reply, and chkError throws before
				// any reply data is written to the client.
				WP4InnerHeader wp4MessageHeader = new WP4InnerHeader(wp4MessageHeaderBin);

				// 問題が生じていないか調査
				wp4MessageHeader.chkError();
				reportProgress(new BgWorkerMsg("WP4ServRC:"+wp4MessageHeader.WP4Header));
				headerSendFlg = true;

				// データを転送
				wp4Reciever.transferRecieveData(wp4rc.ClientSocket, wp4MessageHeader);							
			}
			catch (MissingMethodException ex) {
				reportProgress(new BgWorkerMsg("不正なメソッドです:"+ex.Message));
				try {
					if (!headerSendFlg) {
						wp4rc.sendHTTPError(HTTPMsgCode.NotAllow405);
					}
				}
				catch (WP4Exception wpe) {
					reportProgress(new BgWorkerMsg(wpe.ToString()));
				}
			}
			catch (WP4Exception ex) {
				// WP4Exception.ToString gives the indented multi-line chain, which is both logged
				// and passed to sendErrorMsg; ad is still null if header analysis threw.
				string msg = ex.ToString();
				reportProgress(new BgWorkerMsg(msg));
				try {
					if (!headerSendFlg)wp4rc.sendErrorMsg(msg, ad);
				}
				catch (WP4Exception wpe) {
					reportProgress(new BgWorkerMsg(wpe.ToString()));
				}
			}
			catch (Exception ex) {
				// Other exceptions contribute only their Message.
				string msg = "(例外):" + ex.Message;
				reportProgress(new BgWorkerMsg(msg));
				try {
					if (!headerSendFlg)wp4rc.sendErrorMsg(msg, ad);
				}
				catch (WP4Exception wpe) {
					reportProgress(new BgWorkerMsg(wpe.ToString()));
				}
			}
			reportProgress(new BgWorkerMsg("プロセス終了"));
			closeConnection();
		}

		private void closeConnection() {
			// The check and the set happen under one lock, so when doShutdown and the worker
			// thread both call this, only the first proceeds.
			lock (this) {
				if (this.isClosed)return;
				this.isClosed = true;
			}
			if (httpClient != null) httpClient.close();
			sock.Close();
			reportProgress(new BgWorkerMsg("接続切断"));
			this.watch.removeProc(this);
		}
		public void reportProgress(BgWorkerMsg msg)
		{
			try {//CLI実行のため
				// For procID 7 the prefix is "(0007):".
				msg.setPreMsg("("+procID.ToString("d4")+"):");
				this.bgWorker.ReportProgress(0, msg);
			}
			catch (Exception e) {
				// If ReportProgress throws, for example when the worker does not report progress,
				// the message goes to standard error instead.
				Console.Error.Write(e.Message);
			}
		}
		// 終了処理
		public void doShutdown() {
			// Closing the socket first makes pending socket calls on the worker thread fail, which
			// lets it finish before Join; the worker's own later call then returns at once.
			closeConnection();
			oThread.Join();
		}
		public void setProcID(int procCnt) {
			procID = procCnt;
		}
	}
}
