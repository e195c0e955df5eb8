/*
 * Shared constants and small helpers: Unix-time seconds, port validation, hex parsing, and the
 * lowercase hex formatting used for checksums.
 */
using System;
using System.Text;

namespace WebProxy4.WP4Client
{
    class WP4ClientCommon
    {
        internal static long nowUTC()
        {
            TimeSpan now = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Whole seconds since the Unix epoch; integer division drops the fraction.
            return now.Ticks / TimeSpan.TicksPerSecond;
        }

        internal const int CryptBlockSize = 8;	//イニシャルベクトル8バイト
        internal const int TransferBufSize = 0x100000;   //通信用バッファサイズ
        internal const int BackLogSize = 100;           //LISTENバックログ数
        internal const int BlockedChunkedSize = 8;   //Blocked Chunked Encoding / 1回に書き出すサイズ


        internal const int TunnelShutdownWait = 10 * 1000; //ミリ秒

        internal static int parsePort(string str)
        {
            int port;
            // Accepts only integers from 1 to 65535; text such as "0" or "http" throws
            // WP4Exception.
            if (!int.TryParse(str, out port) || port < 1 || port > 65535)
            {
                throw new WP4Exception("ポート番号が不正です(1～65535)/" + str);
            }
            return port;
        }

        internal static long hex2int(string str)
        {
            char[] c = str.ToCharArray();
            int right = c.Length - 1;
            int i;
            long n = 0;
            long keta = 1;

            // Walks from the rightmost character. Each hex digit raises the place value by 16, and
            // spaces are skipped without moving it, so "1A" and "1 A" both give 26. An empty
            // string gives 0.
            for (i = 0; i < c.Length; i++)
            {
                if (Uri.IsHexDigit(c[right - i]))
                {
                    n += Uri.FromHex(c[right - i]) * keta;
                    keta *= 16;
                }else if(c[right - i].CompareTo(' ') == 0 )
                {
                    //無視
                }else{
                    throw new FormatException("hexコードが不正です");
                }
            }
            return n;
        }

        internal static String toHexString(byte[] b)
        {
            String str = "";
            foreach (byte value in b)
            {
                // Pads each byte to two lowercase digits, so 0x0F becomes "0f".
                String hex = value.ToString("x");
                if (hex.Length == 1)
                {
                    hex = "0" + hex;
                }

                str += hex;
            }

            return str;
        }

        
    }
}
