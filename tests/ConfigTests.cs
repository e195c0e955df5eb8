/*
 * Checks how WP4ConfigTab validates server tabs, converts them to WP4ServConfig objects and names
 * new tabs. The data helper gives a baseline WP4SVConfigDataPack, and each test overrides only the
 * fields it wants to enable or break. The tabs helper loads the packs through loadSVConfigList,
 * which must run before genWP4HTTPSVConfigList or getSVConfigList can see them.
 */
using System.Collections.Generic;
using WebProxy4;
using WebProxy4.WP4Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebProxy4.Tests
{
	public class ConfigTests
	{
		/// <summary>
		/// All credential and proxy-host strings start empty, with a numeric proxy port and a
		/// nonempty key, so that enabling a feature flag alone does not add unrelated errors.
		/// </summary>
		internal static WP4SVConfigDataPack data(string url)
		{
			WP4SVConfigDataPack d = new WP4SVConfigDataPack();
			d.servURL = url;
			d.servUser = d.servPass = d.proxyHost = d.proxyUser = d.proxyPass = "";
			d.proxyPort = "8080";
			d.cryptKey = "key";
			return d;
		}

		internal static WP4ConfigTab tabs(params WP4SVConfigPack[] packs)
		{
			WP4ConfigTab tab = new WP4ConfigTab();
			tab.loadSVConfigList(new List<WP4SVConfigPack>(packs));
			return tab;
		}

		[Fact]
		public void BadTabsThrowOneErrorNamingEachTabAndField()
		{
			// Tab A turns auth on with a password but no user name, so the error must name the
			// user name field.
			WP4SVConfigDataPack a = data("http://127.0.0.1/cgi");
			a.useAuth = true;
			a.servPass = "p";
			// Tab B breaks three sections at once: a non-http URL, port 99999 above 65535, and
			// 3DES with an empty key. The one exception must list all of them under B's name.
			WP4SVConfigDataPack b = data("ftp://host/");
			b.useProxy = true;
			b.proxyHost = "proxy";
			b.proxyPort = "99999";
			b.use3DES = true;
			b.cryptKey = "";

			WP4Exception ex = Assert.Throws<WP4Exception>(() =>
				tabs(new WP4SVConfigPack("A", a), new WP4SVConfigPack("B", b)).genWP4HTTPSVConfigList());
			string msg = ex.ToString();
			foreach (string part in new[] { "設定エラー:A", "認証情報が未入力です/ユーザー名", "設定エラー:B",
				"サーバ設定エラー", "URLが不正です", "プロキシ設定エラー", "ポート番号が不正です", "暗号化設定エラー", "暗号化キーが未入力です" })
			{
				Assert.Contains(part, msg);
			}

			// With valid tabs the list keeps tab order, and the port string is parsed to an int.
			// Tabs whose proxy and crypt flags are off get null ProxyInfo and CryptInfo.
			b = data("http://cgi.example:8000/wp4.cgi?x=1");
			b.useProxy = true;
			b.proxyHost = "proxy";
			b.proxyPort = "3128";
			List<WP4ServConfig> list = tabs(new WP4SVConfigPack("A", data("http://h/")), new WP4SVConfigPack("B", b)).genWP4HTTPSVConfigList();
			Assert.Equal(2, list.Count);
			Assert.Equal("B", list[1].Name);
			Assert.Equal("/wp4.cgi?x=1", list[1].ServInfo.URI.PathAndQuery);
			Assert.Equal(3128, list[1].ProxyInfo.Port);
			Assert.Null(list[0].ProxyInfo);
			Assert.Null(list[0].CryptInfo);
		}

		[Fact]
		public void NewTabTakesFirstFreeNumber()
		{
			// 1 and 3 are taken, so the first add takes the lowest free number, 2, and the second
			// takes 4. New tabs are appended, not sorted.
			WP4ConfigTab tab = tabs(new WP4SVConfigPack("サーバ1", data("")), new WP4SVConfigPack("サーバ3", data("")));
			tab.addNewConfig();
			tab.addNewConfig();
			List<string> names = tab.getSVConfigList().ConvertAll(p => p.name);
			Assert.Equal(new[] { "サーバ1", "サーバ3", "サーバ2", "サーバ4" }, names);
		}
	}
}
