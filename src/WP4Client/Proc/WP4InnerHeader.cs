/*
 * Encodes and decodes the fixed 96-byte block in front of each WP4 message. The first 32 bytes
 * hold the lowercase hex MD5 of the other 64 bytes. Those 64 bytes hold a text line made of the
 * version and space-separated key=value pairs, padded with spaces. The length constructor seeds h
 * and b for sending, and createInnerHeader produces the block. The byte constructor checks the
 * size and checksum, then parses the text through the WP4Header setter, after which getIHead and
 * chkError read the pairs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace WebProxy4.WP4Client.Proc
{
    class WP4InnerHeader
    {
        internal const int BlockSize = 96;     //必ずこのサイズとすること

        private int headLen;
        private long bodyLen;

        /// <summary>
        /// 32 because the 16-byte digest is stored as two hex characters per byte; the text area
        /// takes the other 64 bytes.
        /// </summary>
        private int BlockMD5
        {
            get
            {
                return 32;  //固定 MD5=16バイト
            }
        }
        private int BlockVal
        {
            get
            {
                return BlockSize - BlockMD5;
            }
        }

        internal string WP4Header
        {
            get
            {
                // Each pair is followed by a space and the line ends in a single newline; for
                // h=120 and b=0 that is "WP4v1 h=120 b=0 " plus a newline, 17 characters.
                String ret = wp4Version + " ";

                foreach (KeyValuePair<String, String> kv in iHeadValue)
                {
                    ret += kv.Key + "=" + kv.Value + " ";
                }

                ret += "\n";	//標準Unixの改行コードとする
                return ret;
            }

            set
            {
                // Only the first line is read, so text after the newline, such as the space
                // padding, is ignored.
                String[] line = value.Split('\n');
                String[] main = line[0].Split(' ');

                Boolean firstApp = true;

                //先頭に「WP4v1」が要る前提の分割処理
                iHeadValue.Clear();
                foreach (String item in main)
                {
                    if (firstApp)
                    {
                        wp4Version = item;
                        firstApp = false;
                    }
                    else
                    {
                        String[] keyVal = item.Split('=');
                        // Tokens without exactly one '=', including empty ones from repeated
                        // spaces, are skipped; a repeated key makes Add throw ArgumentException.
                        if (keyVal.Length == 2)
                        {
                            iHeadValue.Add(keyVal[0], keyVal[1]);
                        }
                    }
                }
            }
        }


        String wp4Version = "";

        Dictionary<String, String> iHeadValue = new Dictionary<String, String>();

        internal Boolean isError
        {
            get
            {
                return iHeadValue.ContainsKey("e");
            }
        }


        internal WP4InnerHeader(int headLen, long bodyLen)
        {
            this.headLen = headLen;
            this.bodyLen = bodyLen;
            wp4Version = "WP4v1";
            iHeadValue.Add("h", "" + headLen);
            iHeadValue.Add("b", "" + bodyLen);
        }

        internal WP4InnerHeader(byte[] block)
        {
            if (block.Length != WP4InnerHeader.BlockSize)
            {
                throw new WP4Exception("WP4InnerHeader:WP4プロトコルヘッダが不正です/InvalidSize - " + block.Length);
            }

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            
            String chkSum = Encoding.ASCII.GetString(block, 0, this.BlockMD5);
            // The comparison is case-sensitive and toHexString yields lowercase, so the stored
            // checksum must be lowercase hex.
            String calcSum = WP4ClientCommon.toHexString(md5.ComputeHash(block, this.BlockMD5, this.BlockVal));

            if (chkSum != calcSum)
            {
                throw new WP4Exception("WP4InnerHeader:WP4プロトコルヘッダが不正です/ChecksumError");
            }

            // The 64-byte text area is decoded as UTF-8 and passed to the setter, which replaces
            // the version and all pairs.
            String headStr = Encoding.UTF8.GetString(block, this.BlockMD5, this.BlockVal);

            //変数に入れつつ，各ヘッダ項目を分解
            this.WP4Header = headStr;
        }

        internal void chkError()
        {
            if (this.isError)
            {
                String iVal = iHeadValue["e"];
                String msg = "";
                // If msg is absent, TryGetValue leaves it null, and it concatenates as empty text.
                iHeadValue.TryGetValue("msg", out msg);

                throw new WP4Exception("WP4InnerHeader:WP4サーバエラーです", new WP4Exception(iVal +" "+msg));
            }
        }

        internal byte[] createInnerHeader()
        {
            byte[] ret = new byte[WP4InnerHeader.BlockSize];
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            
            // Left-aligns the text in a field of 64 characters, padding it with spaces on the
            // right.
            String hHeader = String.Format("{0,-" + this.BlockVal + "}" , this.WP4Header);

            byte[] cipherBinNoMD5 = Encoding.ASCII.GetBytes(hHeader);
            // The checksum covers the padded text, which matches the 64 bytes the parsing
            // constructor hashes.
            String cipherHexNoMD5 = WP4ClientCommon.toHexString(md5.ComputeHash(cipherBinNoMD5));
            byte[] cipherHexNoMD5Bin = Encoding.ASCII.GetBytes(cipherHexNoMD5);

            Array.Copy(cipherHexNoMD5Bin, ret, this.BlockMD5);
            Array.Copy(cipherBinNoMD5, 0, ret, this.BlockMD5, this.BlockVal);

            return ret;
        }

        internal String getIHead(String key)
        {
            if (iHeadValue.ContainsKey(key))
            {
                return iHeadValue[key];
            }

            // A missing key gives an empty string rather than an exception.
            return "";
        }

        internal void addIHead(Dictionary<String, String> iHeadOpt)
        {
            // A null option set adds nothing.
            if (iHeadOpt == null)
            {
                return;
            }

            foreach (KeyValuePair<String , String> kv in iHeadOpt)
            {
                iHeadValue.Add(kv.Key, kv.Value);
            }
        }
    }
}
