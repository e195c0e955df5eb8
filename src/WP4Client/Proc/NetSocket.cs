/*
 * Writes go straight to the NetworkStream while reads go through the buffer, so after readLine
 * callers must read through InputStream and not the raw socket, or the buffered bytes are skipped.
 */
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;

namespace WebProxy4.WP4Client.Proc
{
	// Socketの読み込みをバッファリングする．ヘッダの後に読み込んだ分はInputStreamに残る
	class NetSocket
	{
		private Stream inStream;
		private Stream outStream;

		internal Stream InputStream
		{
			get { return inStream; }
		}

		internal Stream OutputStream
		{
			get { return outStream; }
		}

		internal NetSocket(Socket sock)
		{
			this.outStream = new NetworkStream(sock);
			this.inStream = new BufferedStream(outStream);
		}

		// 改行(CRLF)込みの1行．ストリーム終端では空の配列
		internal byte[] readByteLine()
		{
			MemoryStream line = new MemoryStream();
			int c;
			// A last line without a newline is returned as it is, and a closed stream gives an
			// empty array, which readLine turns into an empty string.
			while ((c = inStream.ReadByte()) != -1)
			{
				line.WriteByte((byte)c);
				if (c == '\n')
				{
					break;
				}
			}
			return line.ToArray();
		}

		internal string readLine()
		{
			return Encoding.ASCII.GetString(readByteLine()).TrimEnd('\r', '\n');
		}

		internal void send(string msg)
		{
			send(Encoding.ASCII.GetBytes(msg));
		}

		internal void send(byte[] data)
		{
			outStream.Write(data, 0, data.Length);
		}
	}
}
