/*
 * Holds one client HTTP request as the proxy parsed it: the request line split into method, path
 * and version, the target host and port, the Content-Length, and the kept header lines as raw
 * bytes. A reader calls setMethod first, then setHost, setLength and addHeader as header lines
 * arrive. A later setHost overrides any host taken from an absolute request URI. createWP4Header
 * rebuilds the request line, adds a Host line if none was seen, and hands everything to WP4Header.
 * ToStringHTML renders the same state as an HTML fragment for diagnostic pages.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text;

namespace WebProxy4.WP4Client.Proc
{
    class AnalyzedData
    {
        private String method;
        private String path;
        private String version;
        private String host;
        /// <summary>
        /// Default port for origin-form request lines and for Host values that carry no port.
        /// </summary>
        private int port = 80;

        private String originalMethod;
        private long length;

        /// <summary>
        /// Set once a Host value is stored, so createWP4Header appends a synthesized Host line at
        /// most once.
        /// </summary>
        private bool existHost = false;

        /// <summary>
        /// Each entry is one header line with its own line ending, because createHeader and
        /// ToStringHTML join the entries with no separator.
        /// </summary>
        private List<byte[] > headers = new List<byte[]>();

        internal String OriginalMethod
        {
            get 
            { 
                return originalMethod;
            }
        }

        internal long ContentLength
        {
            get
            {
                return length;
            }
        }

        internal string Method
        {
            get
            {
                // Lowercased for comparisons; setMethod must have run first, since method is null
                // until then.
                return method.ToLower();
            }
        }

        internal long setLength(String len)
        {
            try
            {
                // long.Parse tolerates the space left after the colon, so " 1234" yields 1234.
                this.length = long.Parse(len);
            }
            catch (FormatException e)
            {
                throw new WP4Exception("AnalyzedData:Content-Lengthが不正です/Length - " + len ,e);
            }
            return this.length;

        }

        internal void setHost(String host)
        {
            try
            {
                this.host = host.Trim();
                // For example "h:8080" becomes host h and port 8080; a non-numeric port throws
                // FormatException, which is reported as WP4Exception.
                if (this.host.IndexOf(":") != -1)
                {
                    String[] addr = this.host.Split(':');
                    this.host = addr[0];
                    this.port = int.Parse(addr[1]);
                }

                this.existHost = true;
            }
            catch (FormatException e)
            {
                throw new WP4Exception("AnalyzedData:Hostが不正です/" + host, e);
            }
        }

        internal void setMethod(String line)
        {
            // Trailing CR and LF are trimmed first; anything other than exactly three
            // space-separated parts, such as a doubled space, is rejected.
            line = line.TrimEnd();

            String[] method = line.Split(' ');

            if (method.Length != 3)
            {
                throw new WP4Exception("AnalyzedData:ヘッダが不正です/" + line);
            }

            this.originalMethod = line;


            this.method = method[0];
            this.path = method[1];
            this.version = method[2];


            if (this.path.IndexOf("http://") == 0)
            {
                Uri uri = new Uri(this.path);
                this.host = uri.Host;
                this.port = uri.Port;

                this.path = uri.PathAndQuery;
            }
            else
            {
                this.host = "";
                this.port = 80;
            }
        }

        internal void addHeader(byte[] byteLine)
        {
            headers.Add(byteLine);
        }

        internal String ToStringHTML()
        {
            String str = "";
            str += "<table><tr><td>";
            str += "<table>";
            str += "<tr><td>" + HttpUtility.HtmlEncode(method) + "</td><td>" + HttpUtility.HtmlEncode(path) + "</td><td>" + HttpUtility.HtmlEncode(version) + "</td></tr>";
            str += "<tr><td>Port:</td><td colspan=2>" + port + "</td></tr>";
            str += "<tr><td>Host:</td><td colspan=2>" + HttpUtility.HtmlEncode(host) + "</td></tr>";
            str += "<tr><td>Content-Length:</td><td colspan=2>" + length + "</td></tr>";
            str += "</table>";
            str += "</td></tr><tr><td><hr></td></tr><tr><td>";
            str += "<pre>";
            foreach (byte[] b in headers)
            {
                str += HttpUtility.HtmlEncode(Encoding.ASCII.GetString(b));
            }
            str += "</pre></td></tr>";
            str += "</table>";

            return str;
        }

        internal WP4Header createWP4Header(WP4ServConfig svConf)
        {
            //WebProxyアプリのバグを防ぐため，ここで問合せコマンド等を再構成
            String rMethod = "";
            rMethod += this.method + " " + this.path + " " + this.version + "\r\n";

            if (!existHost)
            {
                String addHost;

                //Hostヘッダを追加
                addHost = "Host: " + this.host;
                // Port 80 stays implicit, matching the default used when no port was given.
                if (this.port != 80)
                {
                    addHost += ":" + this.port;
                }
                addHost += "\r\n";

                // Added with its own CRLF, so it joins the stored lines like any received header.
                this.addHeader(Encoding.ASCII.GetBytes(addHost));
                this.existHost = true;
            }
            
            


            // The body length passed on is the Content-Length, which is 0 if none was set.
            return new WP4Header(rMethod, this.headers, this.ContentLength, svConf.CryptInfo);
        }
    }
}
