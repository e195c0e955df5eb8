/*
 * Serves one accepted client connection: it reads and filters the incoming HTTP request header
 * into an AnalyzedData, and writes locally generated HTML responses back on the same socket.
 * execAnalyzeHeader runs first, and its result feeds either createWP4Header or the echo and error
 * pages here. Each response method builds a UTF-8 body, sends a header carrying that body's byte
 * length through HTTPCommon, then sends the body. Each failure is rethrown as a WP4Exception whose
 * message names the step and which wraps the cause.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Web;


namespace WebProxy4.WP4Client.Proc
{
    class WP4ClientReciever
    {
        private NetSocket clientSock;
        private WP4Generic genConf;

        //このクラスで扱うリクエストサイズは，実行時のみ（ヘッダの再構成時に必要）で
        //リクエスト側から送られてくるPOSTデータはそのままrelayクラスへ送ることから
        //結局実行時にのみ必要な値であるのでここに置いておく
        long postLen;

        //Getterによるフィールド取得
        internal NetSocket ClientSocket
        {
            get
            {
                return this.clientSock;
            }
        }

        internal WP4ClientReciever(Socket sock, WP4ClientConfig conf)
        {
            // All reads and writes go through this wrapper around the accepted socket.
            this.clientSock = new NetSocket(sock);
            // Only the generic settings are kept; they decide which header lines survive.
            this.genConf = conf.GenericInfo;
        }

        internal AnalyzedData execAnalyzeHeader()
        {
            AnalyzedData ret = new AnalyzedData();
            
            try
            {
                // The first line must be the request line; setMethod throws if it does not split
                // into three parts.
                String firstLine = clientSock.readLine();

                ret.setMethod(firstLine);

                // Records whether the last named header was kept, so continuation lines share the
                // fate of the header they extend.
                Boolean flagKeptPrevHeader = false;

                while (true)
                {
                    byte[] byteLine = clientSock.readByteLine();
                    // An empty read ends the header, as does a blank line just below.
                    if (byteLine.Length == 0)
                    {
                        break;
                    }

                    // Decoded as ASCII only for inspection; the original bytes are what gets
                    // stored.
                    firstLine = Encoding.ASCII.GetString(byteLine).TrimEnd();
                    if (firstLine == "")
                    {
                        break;
                    }
                    int sp = firstLine.IndexOf(":");
                    // A line without a colon is treated as a continuation of the previous header.
                    if (sp == -1)
                    {
                        if (flagKeptPrevHeader == true)
                        {
                            ret.addHeader(byteLine);
                        }
                        continue;

                    }
                    // Lowercased so that "Content-Length" and "content-length" both match the
                    // checks below and isThrowHeader sees a single spelling.
                    String key = firstLine.Substring(0, sp).ToLower();
                    
                    String val = firstLine.Substring(sp + 1);
                    // Content-Length and Host are parsed whether or not the line itself is kept.
                    if (key == "content-length")
                    {
                        this.postLen = ret.setLength(val);
                    }
                    else if (key == "host")
                    {
                        ret.setHost(val);
                    }

                    // A key that starts with a space marks a folded continuation line that happens
                    // to contain a colon.
                    if (key.IndexOf(" ") == 0)
                    {
                        //空白ヘッダについては直前の処理結果に従う
                        if (flagKeptPrevHeader == true)
                        {
                            //値を付け加え
                            ret.addHeader(byteLine);
                        }
                    }
                    else if (this.genConf.isThrowHeader(key))
                    {
                        //受け取るヘッダならば
                        ret.addHeader(byteLine);
                        flagKeptPrevHeader = true;
                    }
                    else
                    {
                        //受け取らないヘッダならば
                        flagKeptPrevHeader = false;
                    }
                }
                
            }
            catch (SocketException e)
            {
                throw new WP4Exception("WP4ClientRc:ヘッダ受信エラー", e);
            }
            catch (WP4Exception e)
            {
                throw new WP4Exception("WP4ClientRc:ヘッダ受信エラー", e);
            }
            catch (Exception e)
            {
                throw new WP4Exception("WP4ClientRc:ヘッダ受信エラー", e);
            }
            return ret;
        }

        private void sendHeaderForInternalMsg(int len, String type, HTTPMsgCode code)
        {
            try
            {
                // HTTPCommon builds the status line and headers from the byte length, content type
                // and status code.
                String msg = HTTPCommon.generateHttpHeader(len, type, code);

                clientSock.send(msg);
            }
            catch (SocketException e)
            {
                throw new WP4Exception("WP4ClientRc:内部メッセージヘッダ送信エラー", e);
            }
            catch (Exception e)
            {
                throw new WP4Exception("WP4ClientRc:内部メッセージヘッダ送信エラー", e);
            }
        }

        internal void sendHTTPError(HTTPMsgCode code)
        {
            try
            {
                String msg = HTTPCommon.generateHttpMsg(code);
                // Length is counted on the encoded bytes rather than on characters, since the body
                // may hold multi-byte text.
                byte[] postMsg = Encoding.UTF8.GetBytes(msg);

                // The header goes out before the body, with a content type that names no charset.
                sendHeaderForInternalMsg(postMsg.Length, "text/html", code);
                clientSock.send(postMsg);

            }
            catch (SocketException e)
            {
                throw new WP4Exception("WP4ClientRc:HTTPエラーメッセージ送信エラー", e);
            }
            catch (WP4Exception e)
            {
                throw new WP4Exception("WP4ClientRc:HTTPエラーメッセージ送信エラー", e);
            }
            catch (Exception e)
            {
                throw new WP4Exception("WP4ClientRc:HTTPエラーメッセージ送信エラー", e);
            }
        }

        internal void sendEcho(AnalyzedData clientInfo)
        {
            String msg = "";
            
            msg += "<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML 2.0//EN\">\r\n";
            msg += "<html><head>";
            msg += "<title>WebProxy4内部メッセージ(Echo)</title>";
            msg += "</head><body>";
            msg += "<p>WebProxy4内部メッセージ(Echo)</p>";
            msg += "<hr>";

            msg += "<table><td>ヘッダ情報</td></tr>";
            msg += "<tr><td><hr></td></tr>";
            // ToStringHTML already HTML-encodes the request values, so its output is inserted as
            // is.
            msg += "<tr><td>" + clientInfo.ToStringHTML() + "</td></tr>";
            msg += "<tr><td><hr></td></tr>";
            msg += "</table>";
            msg += "</body></html>\r\n";

            try {
                byte[] postMsg = Encoding.UTF8.GetBytes(msg);

                // Sent with status 200 and an explicit UTF-8 charset, matching the encoding used
                // for the body.
                sendHeaderForInternalMsg(postMsg.Length, "text/html; charset=UTF-8", HTTPMsgCode.OK200);
                clientSock.send(postMsg);

            }
            catch (SocketException e)
            {
                throw new WP4Exception("WP4ClientRc:内部メッセージ送信エラー", e);
            }
            catch (WP4Exception e)
            {
                throw new WP4Exception("WP4ClientRc:内部メッセージ送信エラー", e);
            }
            catch (Exception e)
            {
                throw new WP4Exception("WP4ClientRc:内部メッセージ送信エラー", e);
            }
        }

        internal void sendErrorMsg(String msg, AnalyzedData clientInfo)
        {
            
            String rMsg = "";
            rMsg += "<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML 2.0//EN\">\r\n";
            rMsg += "<html><head>";
            rMsg += "<title>WebProxy4エラー</title>";
            rMsg += "</head><body>";
            rMsg += "<p>WebProxy4エラー</p>";
            rMsg += "<hr>";

            rMsg += "<table>";
            // The message is HTML-encoded so characters like < appear literally instead of as
            // markup.
            rMsg += "<tr><td><pre>" + HttpUtility.HtmlEncode(msg) + "</pre></td></tr>";
            rMsg += "<tr><td><hr></td></tr>";
            rMsg += "<tr><td>リクエスト情報</td></tr>";
            rMsg += "<tr><td><hr></td></tr>";
            // A null clientInfo is allowed and is shown as (不明) in place of the request details.
            if (clientInfo == null)
            {
                rMsg += "<tr><td>(不明)</td></tr>";
            }
            else
            {
                rMsg += "<tr><td>" + clientInfo.ToStringHTML() + "</td></tr>";
            }
            rMsg += "<tr><td><hr></td></tr>";
            rMsg += "</table>";
            rMsg += "</body></html>\r\n";

            try
            {
                byte[] postMsg = Encoding.UTF8.GetBytes(rMsg);

                // The error page is sent with status 200 and the same UTF-8 content type as the
                // echo page.
                this.sendHeaderForInternalMsg(postMsg.Length, "text/html; charset=UTF-8", HTTPMsgCode.OK200);
                clientSock.send(postMsg);
            }
            catch (SocketException e)
            {
                throw new WP4Exception("WP4ClientRc:エラーメッセージ転送エラー", e);
            }
            catch (Exception e)
            {
                throw new WP4Exception("WP4ClientRc:エラーメッセージ転送エラー", e);
            }
        }

    }
}
