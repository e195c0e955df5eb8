/*
 * doListen runs on the BackgroundWorker, accepting browser connections on the loopback port and
 * starting a WP4HTTPProc for each one, which stays in procList until it calls removeProc. stop,
 * called from the UI thread, sets isStopped and closes the socket so the blocked Accept throws and
 * doListen returns quietly. stop then shuts down the listed procs. Every change to procList
 * happens under its lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;

namespace WebProxy4.WP4Client.Proc
{
	// ローカルプロキシの待ち受けと，接続中のWP4HTTPProcの管理
	class WP4HTTPProcWatch
	{
		private WP4ClientConfig conf;
		private BackgroundWorker bgWorker;
		private Socket listenSock;
		private List<IWP4ClientProc> procList = new List<IWP4ClientProc>();
		private int procCnt = 0;
		private bool isStopped = false;

		internal WP4HTTPProcWatch(WP4ClientConfig conf, BackgroundWorker bgWorker)
		{
			this.conf = conf;
			this.bgWorker = bgWorker;
			this.listenSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		}

		// 127.0.0.1で待ち受け，stopされるまで接続を受け付ける
		internal void doListen()
		{
			try
			{
				listenSock.Bind(new IPEndPoint(IPAddress.Loopback, conf.GenericInfo.Port));
				listenSock.Listen(WP4ClientCommon.BackLogSize);
			}
			catch (SocketException e)
			{
				throw new WP4Exception("待ち受け開始エラー/127.0.0.1:" + conf.GenericInfo.Port, e);
			}
			catch (ObjectDisposedException)
			{
				return;	// 開始前にstopされた
			}

			while (true)
			{
				Socket sock;
				try
				{
					sock = listenSock.Accept();
				}
				catch (Exception e)
				{
					// After stop the Accept error is expected, so it ends the loop instead of
					// failing.
					if (isStopped) return;
					if (e is SocketException) throw new WP4Exception("接続受付エラー", (SocketException)e);
					throw;
				}
				lock (procList)
				{
					procCnt++;
					WP4HTTPProc proc = new WP4HTTPProc(sock, conf, bgWorker, this);
					proc.setProcID(procCnt);
					procList.Add(proc);
				}
			}
		}

		internal void removeProc(IWP4ClientProc proc)
		{
			lock (procList)
			{
				procList.Remove(proc);
			}
		}

		// 待ち受けを閉じ，接続中の処理を終了させる
		internal void stop()
		{
			isStopped = true;
			listenSock.Close();

			List<IWP4ClientProc> procs;
			lock (procList)
			{
				// Looping over a copy outside the lock means a proc that removes itself during
				// doShutdown does not change the list being walked.
				procs = new List<IWP4ClientProc>(procList);
			}
			foreach (IWP4ClientProc proc in procs)
			{
				proc.doShutdown();
			}
		}
	}
}
