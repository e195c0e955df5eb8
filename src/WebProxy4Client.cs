/*
 * Main window: it loads the encrypted settings at start, saves them on close and runs the local
 * proxy on the BackgroundWorker. btnStart builds a WP4ClientConfig from the form, disables editing
 * and starts doListen on the worker. btnStop and closing the window call stop, which makes
 * doListen return. RunWorkerCompleted then re-enables the form and shows any error.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WebProxy4.WP4Client;
using WebProxy4.WP4Client.Proc;

namespace WebProxy4
{
	public partial class WebProxy4Client : Form
	{
		private WP4HTTPProcWatch watch = null;

		public WebProxy4Client()
		{
			InitializeComponent();
			loadConfig();
		}

		// 設定ファイル(ユーザーのローカルアプリケーションデータ)
		private static string getConfigPath()
		{
			string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			return Path.Combine(Path.Combine(dir, "WebProxy4"), "config.dat");
		}

		private void loadConfig()
		{
			string path = getConfigPath();
			if (File.Exists(path)) {
				try {
					// Any read, decrypt or parse failure shows a message and falls through to a
					// new default tab, as a missing file does.
					WP4ConfigPack pack = WP4ConfigPack.getDeserializedObj(Common.execDecrypt(File.ReadAllBytes(path)));
					this.wp4ConfigTab.loadSVConfigList(pack.svList);
					this.txtPort.Text = pack.genConf.port;
					return;
				}
				catch (Exception ex) {
					Common.showErrorMsg("設定読込エラー", ex.Message);
				}
			}
			this.wp4ConfigTab.addNewConfig();
		}

		private void saveConfig()
		{
			WP4ConfigGeneric genConf = new WP4ConfigGeneric();
			genConf.port = this.txtPort.Text;
			WP4ConfigPack pack = new WP4ConfigPack(genConf);
			pack.setConfigTab(this.wp4ConfigTab.getSVConfigList());

			string path = getConfigPath();
			// CreateDirectory does nothing if the folder exists, so it also covers the first save.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, Common.execEncrypt(pack.getSerializedData()));
		}

		private void chStatus(bool enabled)
		{
			this.wp4ConfigTab.chStatus(enabled);
			this.txtPort.Enabled = enabled;
			this.btnStart.Enabled = enabled;
			this.btnStop.Enabled = !enabled;
		}

		private void btnStart_Click(object sender, EventArgs e)
		{
			WP4ClientConfig conf;
			try {
				// Invalid input makes these constructors throw WP4Exception before anything
				// starts, leaving the form enabled.
				conf = new WP4ClientConfig(new WP4Generic(this.txtPort.Text), this.wp4ConfigTab.genWP4HTTPSVConfigList());
			}
			catch (WP4Exception ex) {
				Common.showErrorMsg("設定エラー", ex.ToString());
				return;
			}
			chStatus(false);
			this.txtLog.AppendText("開始:127.0.0.1:" + conf.GenericInfo.Port + "\r\n");
			watch = new WP4HTTPProcWatch(conf, this.bgWorker);
			this.bgWorker.RunWorkerAsync(watch);
		}

		private void btnStop_Click(object sender, EventArgs e)
		{
			if (watch != null) watch.stop();
		}

		private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			((WP4HTTPProcWatch)e.Argument).doListen();
		}

		private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			this.txtLog.AppendText(e.UserState + "\r\n");
		}

		private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Runs on the UI thread after doListen returns or throws; an exception from doListen
			// arrives as e.Error.
			watch = null;
			chStatus(true);
			this.txtLog.AppendText("停止\r\n");
			if (e.Error != null) {
				string msg = e.Error.ToString();
				this.txtLog.AppendText(msg + "\r\n");
				Common.showErrorMsg("開始エラー", msg);
			}
		}

		private void WebProxy4Client_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (watch != null) watch.stop();
			saveConfig();
		}
	}
}
