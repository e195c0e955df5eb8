/*
 * Drives the WebProxy4Client form in-process. The constructor points XDG_DATA_HOME at a fresh
 * folder and installs a Windows Forms synchronization context. One test closes a form and reads
 * its settings back in a new instance. The other starts the proxy on a port that is already held,
 * closing dialogs with a UI timer and pumping messages until the form recovers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WebProxy4.Tests
{
	public class MainWindowTests : IDisposable
	{
		/// <summary>
		/// The GUID makes the folder unique for each test instance, and Dispose removes it.
		/// </summary>
		private string dataHome = Path.Combine(Path.GetTempPath(), "wp4test-" + Guid.NewGuid());

		public MainWindowTests()
		{
			// 設定ファイルを一時フォルダへ
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
			// Callbacks posted through SynchronizationContext.Current are then delivered by the
			// message loop that the test pumps with Application.DoEvents.
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
		}

		public void Dispose()
		{
			// Deleted recursively. The folder exists only if something was written under it.
			if (Directory.Exists(dataHome)) Directory.Delete(dataHome, true);
		}

		[Fact]
		public void SettingsSurviveClosingTheWindow()
		{
			WP4SVConfigDataPack a = ConfigTests.data("http://cgi.example/wp4.cgi");
			a.useAuth = true;
			a.servUser = "user";
			a.servPass = "パス";
			a.use3DES = true;
			a.cryptKey = "秘密";
			WP4SVConfigDataPack b = ConfigTests.data("http://127.0.0.1:8000/");
			b.useProxy = b.useProxyAuth = true;
			b.proxyHost = "proxy";
			b.proxyPort = "3128";
			b.proxyUser = "pu";
			b.proxyPass = "pp";

			// Show followed by Close runs the first form's lifecycle. The second instance is
			// checked right after construction, without Show.
			WebProxy4Client first = new WebProxy4Client();
			first.wp4ConfigTab.loadSVConfigList(new List<WP4SVConfigPack> { new WP4SVConfigPack("本番", a), new WP4SVConfigPack("予備", b) });
			first.txtPort.Text = "18080";
			first.Show();
			first.Close();

			WebProxy4Client second = new WebProxy4Client();
			Assert.Equal("18080", second.txtPort.Text);
			List<WP4SVConfigPack> list = second.wp4ConfigTab.getSVConfigList();
			Assert.Equal(2, list.Count);
			Assert.Equal("本番", list[0].name);
			Assert.Equal("予備", list[1].name);
			// Comparing every public field by reflection also covers the passwords and keys,
			// including the non-ASCII ones.
			foreach (System.Reflection.FieldInfo f in typeof(WP4SVConfigDataPack).GetFields())
			{
				Assert.Equal(f.GetValue(a), f.GetValue(list[0].data));
				Assert.Equal(f.GetValue(b), f.GetValue(list[1].data));
			}
			second.Dispose();
		}

		[Fact]
		public void StartOnTakenPortTellsSoAndKeepsSettingsEnabled()
		{
			// Port 0 lets the OS pick a free port. The listener stays open so that the form's
			// start fails with address in use.
			TcpListener taken = new TcpListener(IPAddress.Loopback, 0);
			taken.Start();
			WebProxy4Client form = new WebProxy4Client();
			form.wp4ConfigTab.loadSVConfigList(new List<WP4SVConfigPack> { new WP4SVConfigPack("サーバ1", ConfigTests.data("http://127.0.0.1/")) });
			form.txtPort.Text = ((IPEndPoint)taken.LocalEndpoint).Port.ToString();
			form.Show();

			// エラーダイアログを閉じる
			int boxes = 0;
			// A Forms timer ticks on this thread even while a modal dialog runs its own loop. It
			// closes and counts every open form other than the main one, and exactly one is
			// expected.
			System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
			closer.Interval = 100;
			closer.Tick += (s, e) => {
				// The snapshot is needed because closing a form changes Application.OpenForms
				// during the loop.
				foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
				{
					if (f != form) { boxes++; f.Close(); }
				}
			};
			closer.Start();

			// Right after the click the port box is disabled. The loop then pumps messages for up
			// to 10 seconds until Start is enabled again.
			form.btnStart.PerformClick();
			Assert.False(form.txtPort.Enabled);
			DateTime limit = DateTime.Now.AddSeconds(10);
			while (!form.btnStart.Enabled && DateTime.Now < limit)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.Contains("指定アドレス・ポートは既に使用されています", form.txtLog.Text);
			Assert.True(form.txtPort.Enabled);
			Assert.True(form.btnStart.Enabled);
			Assert.False(form.btnStop.Enabled);
			Assert.Equal(1, boxes);
			closer.Stop();
			form.Close();
			taken.Stop();
		}
	}
}
