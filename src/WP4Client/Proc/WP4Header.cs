/*
 * Builds the byte block sent ahead of a request body to the WP4 server: a fixed-size inner header
 * carrying lengths and options, then the HTTP request line, the header lines and a closing CRLF.
 * Both constructors build the block at once and record its length. TotalLen adds the body length
 * and, when encryption info is present, pads the sum to a whole number of cipher blocks.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WebProxy4.WP4Client.Proc
{
    class WP4Header
    {

        private long bodyLen;
        /// <summary>
        /// Length of the whole built block, inner header included.
        /// </summary>
        private int headLen;
        private byte[] header = null;
        private WP4CryptInfo cryptInfo = null;


        public byte[] Header
        {
            get
            {
                return header;
            }
        }

        internal WP4CryptInfo CryptInfo
        {
            get { return cryptInfo; }
        }


        /// <summary>
        /// ボディ長とヘッダ長からトータルのサイズを算出する
        /// </summary>
        internal long TotalLen
        {
            get
            {
                long total = bodyLen + headLen;

                
                if (cryptInfo != null)
                {
                    // For example head 200 plus body 100 is 300, remainder 4, so the total becomes
                    // 304; a total of 296 leaves remainder 0 and still gains a full block, giving
                    // 304.
                    int remain = (int)(total % WP4ClientCommon.CryptBlockSize);
                    if (remain == 0)
                    {
                        //常時８バイト足す
                        total += WP4ClientCommon.CryptBlockSize;
                    }
                    else
                    {
                        total += WP4ClientCommon.CryptBlockSize - remain;
                    }
                }

                return total;
            }
        }

        internal long BodyLen
        {
            get { return bodyLen; }
        }

        /// <summary>
        /// ヘッダを作成する
        /// </summary>
        /// <param name="method">メソッド</param>
        /// <param name="headers">ヘッダ</param>
        /// <param name="bodyLen">メッセージごとに異なる固定長メッセージ長</param>
        /// <param name="cryptInfo">暗号化情報</param>
        internal WP4Header(String method, List<byte[]> headers, long bodyLen, WP4CryptInfo cryptInfo, Dictionary<String, String> iHeadOpt)
        {
            this.bodyLen = bodyLen;
            this.cryptInfo = cryptInfo;

            // The inner header's h value counts only the HTTP part, while headLen below also
            // counts the inner header block.
            this.header = createHeader(method, headers, bodyLen, iHeadOpt);
            this.headLen = header.Length;
            
        }

        /// <summary>
        /// ヘッダを作成する
        /// </summary>
        /// <param name="method">メソッド</param>
        /// <param name="headers">ヘッダ</param>
        /// <param name="bodyLen">メッセージごとに異なる固定長メッセージ長</param>
        /// <param name="cryptInfo">暗号化情報</param>
        internal WP4Header(String method, List<byte[]> headers, long bodyLen, WP4CryptInfo cryptInfo)
        {
            this.bodyLen = bodyLen;
            this.cryptInfo = cryptInfo;

            // With no options, the inner header carries only the version and the h and b lengths.
            this.header = createHeader(method, headers, bodyLen, null);
            this.headLen = header.Length;

        }

        private byte[] createHeader(String method, List<byte[]> headers, long bodyLen, Dictionary<String , String> iHeadOpt)
        {
            WP4InnerHeader ihead;

            //HTTPの固定メソッド
            byte[] mtd = Encoding.ASCII.GetBytes(method);

            //HTTPのヘッダ可変項目
            int iAddHeaderLen = 0;
            foreach (byte[] line in headers)
            {
                iAddHeaderLen += line.Length;
            }

            //HTTPのヘッダ長
            int hLen = mtd.Length + iAddHeaderLen + 2; //CRLF固定
            int pt = 0;

            byte[] iHeader = new byte[hLen + WP4InnerHeader.BlockSize];

            //ヘッダの固定部分
            ihead = new WP4InnerHeader(hLen, bodyLen);
            // Options are added after h and b, so an option named h or b makes Dictionary.Add
            // throw ArgumentException.
            ihead.addIHead(iHeadOpt);

            byte[] binIHeader = ihead.createInnerHeader();

            // The inner block fills exactly BlockSize bytes, so the HTTP text starts at offset 96.
            Array.Copy(binIHeader, 0, iHeader, pt, binIHeader.Length);
            pt += binIHeader.Length;

            Array.Copy(mtd, 0, iHeader , pt , mtd.Length);
            pt += mtd.Length;
            
            //HTTPの可変項目
            foreach (byte[] line in headers)
            {
                Array.Copy(line, 0, iHeader, pt, line.Length);
                pt += line.Length;
            }
            //CRLF
            byte[] crlf = Encoding.ASCII.GetBytes("\r\n");
            // pt ends at hLen + BlockSize, which fills the array exactly.
            Array.Copy(crlf, 0, iHeader, pt, 2);
            pt += 2;
            

            return iHeader;
        }
    }
}
