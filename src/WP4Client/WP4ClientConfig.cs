/*
 * Holds the port setting and the server tab list; RandomSVConfig picks a server under a lock
 * because System.Random is not thread-safe.
 */
using System;
using System.Collections.Generic;

namespace WebProxy4.WP4Client
{
	// 実行時の設定一式
	class WP4ClientConfig
	{
		private WP4Generic genericInfo;
		private List<WP4ServConfig> svConfigList;
		private Random random = new Random();

		internal WP4Generic GenericInfo
		{
			get { return genericInfo; }
		}

		// 接続ごとに全タブのサーバからランダムに1つ選ぶ
		internal WP4ServConfig RandomSVConfig
		{
			get {
				lock (random) {
					// An empty list makes Next(0) return 0, and the index then throws.
					return svConfigList[random.Next(svConfigList.Count)];
				}
			}
		}

		internal WP4ClientConfig(WP4Generic genericInfo, List<WP4ServConfig> svConfigList)
		{
			this.genericInfo = genericInfo;
			this.svConfigList = svConfigList;
		}
	}
}
