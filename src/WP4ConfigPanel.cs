/*
 * User control that edits one server configuration: the server URL with optional Basic
 * authentication, an optional upstream proxy with its own authentication, and optional 3DES
 * settings. genWP4HTTPServConfig validates the fields into a WP4ServConfig. loadSVConfigDataPack
 * and getSVConfigDataPack copy each field to and from a WP4SVConfigDataPack.
 */
using System.Windows.Forms;
using WebProxy4.WP4Client;

namespace WebProxy4
{
	public partial class WP4ConfigPanel : UserControl
	{

		public WP4ConfigPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The server, proxy and encryption sections are checked separately, so an error in one
		/// does not hide an error in another. Each failure is wrapped with its section name, the
		/// first becomes the exception that is thrown, and any later ones are attached to it with
		/// addWP4Exception. If both server and proxy fail, one exception lists both.
		/// </summary>
		internal WP4ServConfig genWP4HTTPServConfig(string name)
		{
			WP4ServConfig wp4Conf = new WP4ServConfig(name);
			WP4Exception error = null;
			try {
				// サーバー設定
				string servURL = this.txtServURL.Text;
				WP4ServInfo serv = wp4Conf.setWP4Serv(servURL);
				//　認証
				if (this.chkUseAuth.Checked) {
					serv.setBasicAuth(txtServUser.Text, txtServPass.Text);
				}
			}
			catch (WP4Exception ex) {
				// Because ex is a WP4Exception, the overload that keeps its whole tree as the
				// inner error is chosen, not the one-line summary.
				WP4Exception newEx = new WP4Exception("サーバ設定エラー", ex);
				if(error != null){
					error.addWP4Exception(newEx);
				}
				else{
					error = newEx;
				}
			}

			try {
				// プロキシ
				if (this.chkUseProxy.Checked) {
					string proxyHost = this.txtProxyServ.Text;
					string proxyPort = this.txtProxyPort.Text;
					WP4ProxyInfo proxyInfo	= wp4Conf.setUseProxy(proxyHost, proxyPort);
					// プロキシ認証
					if (this.chkUseProxyAuth.Checked) {
						proxyInfo.setBasicAuth(this.txtProxyUser.Text, this.txtProxyPass.Text);
					}
				}
			}
			catch (WP4Exception ex) {
				WP4Exception newEx = new WP4Exception("プロキシ設定エラー", ex);
				if(error != null){
					error.addWP4Exception(newEx);
				}
				else{
					error = newEx;
				}
			}

			// 暗号関連
			try {
				// The key and the time flag are read only when 3DES is enabled.
				if (this.chkUse3DES.Checked) {
					string key = this.txtCryptKey.Text;
					bool usetime = this.chkUseCryptTime.Checked;
					wp4Conf.setCrypt(key, usetime);
				}
			}
			catch (WP4Exception ex) {
				WP4Exception newEx = new WP4Exception("暗号化設定エラー", ex);
				if(error != null){
					error.addWP4Exception(newEx);
				}
				else{
					error = newEx;
				}
			}
			// 失敗してたら
			if (error != null) throw error;

			return wp4Conf;
		}
	
		internal void loadSVConfigDataPack(WP4SVConfigDataPack data) {
			this.txtServURL.Text = data.servURL;
			this.chkUseAuth.Checked = data.useAuth;
			this.txtServUser.Text = data.servUser;
			this.txtServPass.Text = data.servPass;

			this.chkUseProxy.Checked = data.useProxy;
			this.chkUseProxyAuth.Checked = data.useProxyAuth;
			this.txtProxyServ.Text = data.proxyHost;
			this.txtProxyPort.Text = data.proxyPort;
			this.txtProxyUser.Text = data.proxyUser;
			this.txtProxyPass.Text = data.proxyPass;

			this.chkUse3DES.Checked = data.use3DES;
			this.chkUseCryptTime.Checked = data.useCryptTime;
			this.txtCryptKey.Text = data.cryptKey;
		}

		/// <summary>
		/// Every text field is saved even when its section is unchecked, so disabled settings
		/// survive a save and reload through loadSVConfigDataPack.
		/// </summary>
		internal WP4SVConfigDataPack getSVConfigDataPack() {
			WP4SVConfigDataPack data = new WP4SVConfigDataPack();
			data.servURL = this.txtServURL.Text;
			data.useAuth = this.chkUseAuth.Checked;
			data.servUser = this.txtServUser.Text;
			data.servPass = this.txtServPass.Text;

			data.useProxy = this.chkUseProxy.Checked;
			data.useProxyAuth = this.chkUseProxyAuth.Checked;
			data.proxyHost = this.txtProxyServ.Text;
			data.proxyPort = this.txtProxyPort.Text;
			data.proxyUser = this.txtProxyUser.Text;
			data.proxyPass = this.txtProxyPass.Text;

			data.use3DES = this.chkUse3DES.Checked;
			data.useCryptTime = this.chkUseCryptTime.Checked;
			data.cryptKey = this.txtCryptKey.Text;
		
			return	data;
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			MessageBox.Show(
"※暗号化オプションはWebProxy4 ServerCGIと\n　同一設定にする必要があります。"
+"\n※時刻の許容誤差はUTC基準で±30秒です。"
+"\n　これ以上時刻がずれていると暗号通信に失敗します。", 
				"注意！",
					MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
		}
	}
}
